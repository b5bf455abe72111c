/*
 * Renders an off-screen snapshot of the design scene at the size set in the snapshot form, with
 * optional ambient occlusion and shadow. One method runs a staged pipeline. Depth, optional
 * back-face depth, normal, AO and shadow textures are rendered at the snapshot size, and the AO
 * and shadow results are blurred in alternating passes over a shared quad vertex buffer. The final
 * image is either the scene rendered with those textures handed over through static Character
 * fields, or the plain scene, composited with AO in a separate full-screen effect pass when AO is
 * on. Stage flags and snapshotForm.UpdateProgress report progress, the result lands in
 * scrSnapShotTexture with its width and height, and renderingScrSnapShot guards against re-entry
 * until the state flags are reset at the end.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.IO;

using System.Timers;

using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Does all of its work in one call once a ready snapshot form exists, and leaves the
        /// result or null in scrSnapShotTexture.
        /// </summary>
        private void RenderScreenSnapShot()
        {
            // Without an open snapshot form that is ready for rendering, the request is dropped
            // and every state flag is reset, so a later request starts fresh.
            if (snapshotForm == null || !snapshotForm.renderCanBeProcessed)
            {
                snapshotForm = null;
                renderingScrSnapShot = false;
                takingScreenSnapShot = false;
                return;
            }
            // With these result codes set to AlwaysIgnore, SlimDX returns DeviceLost and
            // WasStillDrawing as results instead of throwing, which the BeginScene and EndScene
            // checks below rely on.
            Configuration.AddResultWatch(SlimDX.Direct3D9.ResultCode.DeviceLost, ResultWatchFlags.AlwaysIgnore);
            Configuration.AddResultWatch(SlimDX.Direct3D9.ResultCode.WasStillDrawing, ResultWatchFlags.AlwaysIgnore);
            // While renderingScrSnapShot is set, further calls only add the result watches and
            // return.
            if (!renderingScrSnapShot)
            {
                renderingScrSnapShot = true;
                // Clears the static Character effect state so the auxiliary passes below render
                // without AO or shadow textures left over from an earlier snapshot.
                Character.renderingAOEffect = false;
                Character.renderingShadowEffect = false;
                Character.tx_DepthMap = null;
                Character.tx_DepthMapBackFace = null;
                Character.tx_normal = null;
                Character.tx_ao = null;
                Character.tx_shadow = null;
                // Stage flags read by the snapshot form for its progress display; each is set when
                // its stage finishes.
                renderingScrSnapShot_DepthMapDone1 = false;
                renderingScrSnapShot_DepthMapDone2 = false;
                renderingScrSnapShot_DepthMapDone3 = false;
                renderingScrSnapShot_NormalMapDone = false;
                renderingScrSnapShot_AOMapDone = false;
                renderingScrSnapShot_AOBlurMapDone = false;
                bool cancled = false;
                msgErrorScreenSnapshot = null;
                bool failured = false;
                msgErrorScreenSnapshot_Texture = null;
                // line_WDX draws with the snapshot edge width during this render.
                line_WDX.Width = (float)renderingScrSnapShot_edgeWidth;
                scrSnapShotTexture = null;
                scrSnapShotBitmap = null;
                scrSnapShotBitmapData = null;
                int prWidth = screenSnapShotSize;
                int prHeight = screenSnapShotSizeH;
                // The three form settings are saved and overridden so the depth, normal, AO and
                // shadow passes see only scene objects on a transparent background without edges;
                // they are restored after those passes, before the final scene render.
                bool keepSceneObjectsOnly = SnapShotForm.keepSceneObjectsOnly;
                bool transparentBackground = SnapShotForm.transparentBackground;
                bool showEdges = SnapShotForm.showEdges;
                SnapShotForm.keepSceneObjectsOnly = true;
                SnapShotForm.transparentBackground = true;
                SnapShotForm.showEdges = false;
                VertexBuffer buffer = null;
                // Quad shared by the blur and AO composite passes, allocated for five vertices,
                // filled for the snapshot size and drawn as a two-triangle strip.
                buffer = new VertexBuffer(device, 5 * SCRVertex.Size, Usage.WriteOnly, SCRVertex.Format, Pool.Managed);
                BuildSqareVertexBuffer(buffer, prWidth, prHeight);

                // Each local owns its texture until it is handed to scrSnapShotTexture or disposed
                // below; nulling a local after a handoff keeps the later cleanup from disposing it
                // a second time.
                Texture tx_DepthMapTemp = null, tx_DepthMapBackFaceTemp = null, tx_normalTemp = null, tx_aoTemp = null, tx_shadowTemp = null, tx_sceneTemp2 = null;
                Texture tx_blurTemp = null, tx_BlurAOTemp2;
                // Auxiliary textures are made only when AO or shadow is on; with both off every
                // texture stays null, and the plain scene becomes the snapshot below.
                if (SnapShotForm.AOEnabled || SnapShotForm.ShadowEnabled)
                {

                    // Front-face depth comes first; a null result skips the normal and AO stages.
                    tx_DepthMapTemp = RenderScreenSnapShot_DepthTexture(prWidth, prHeight, false, ref cancled, ref failured);
                    renderingScrSnapShot_DepthMapDone3 = true;
                    snapshotForm.UpdateProgress();
                    if (tx_DepthMapTemp != null)
                    {
                        // A back-face depth texture is rendered only when the model designer draws
                        // with culling off; otherwise it stays null and is passed to the AO pass
                        // as null.
                        if (modelDesigner.ObjectCullMode == Cull.None)
                            tx_DepthMapBackFaceTemp = RenderScreenSnapShot_DepthTexture(prWidth, prHeight, true, ref cancled, ref failured);
                        if (!cancled && !failured)
                        {
                            // The normal texture is required for AO; without it the AO stage is
                            // skipped.
                            tx_normalTemp = RenderScreenSnapShot_NormalTexture(prWidth, prHeight, ref cancled, ref failured);
                            renderingScrSnapShot_NormalMapDone = true;
                            snapshotForm.UpdateProgress();
                            if (tx_normalTemp != null && SnapShotForm.AOEnabled)
                            {
                                Texture tx = null;
                                // Besides the AO texture, the AO pass hands back a second texture
                                // through tx, which serves as the other buffer of the blur passes.
                                tx_aoTemp = RenderScreenSnapShot_AOTexture(prWidth, prHeight, ref cancled, ref failured, tx_DepthMapTemp, tx_DepthMapBackFaceTemp, tx_normalTemp, buffer, out tx);
                                renderingScrSnapShot_AOMapDone = true;
                                snapshotForm.UpdateProgress();
                                if (tx_aoTemp != null && tx != null)
                                {
                                    // Two rounds of two blur passes, the first of each pair called
                                    // with the extra true argument. After each pass the result
                                    // becomes tx_aoTemp and the previous tx_aoTemp moves into tx;
                                    // after pass one, for example, tx holds the unblurred AO and
                                    // tx_aoTemp the blurred output. A cancel or failure skips the
                                    // remaining passes.
                                    for (int blurCnt = 0; blurCnt < 2; blurCnt++)
                                    {
                                        if (!cancled && !failured)
                                        {
                                            tx_BlurAOTemp2 = RenderScreenSnapShot_BlurAOTexture(prWidth, prHeight, ref cancled, ref failured, tx_DepthMapTemp, tx_normalTemp, tx_aoTemp, tx, buffer, true);
                                            tx = tx_aoTemp; tx_aoTemp = tx_BlurAOTemp2;
                                            if (!cancled && !failured)
                                            {
                                                tx_BlurAOTemp2 = RenderScreenSnapShot_BlurAOTexture(prWidth, prHeight, ref cancled, ref failured, tx_DepthMapTemp, tx_normalTemp, tx_aoTemp, tx, buffer);
                                                tx = tx_aoTemp; tx_aoTemp = tx_BlurAOTemp2;
                                            }
                                        }
                                    }
                                    // tx holds the last pass's input rather than its result, so
                                    // only it is released here.
                                    tx.Dispose();
                                }
                                // Marked done even when the AO texture or its blur was not
                                // produced, so progress still advances.
                                renderingScrSnapShot_AOBlurMapDone = true;
                                snapshotForm.UpdateProgress();
                            }
                        }
                    }
                }

                // The shadow texture needs the new shader and is not made for wireframe-only
                // snapshots, nor when AO is on together with the raw AO or normal-map display.
                if (Character.useNewShader && SnapShotForm.ShadowEnabled && !RenderingScrSnapShot_wireFrameOnly)
                {
                    if (!SnapShotForm.AOEnabled || (!renderingScrSnapShot_ShowRawAO && !renderingScrSnapShot_ShowNormalMap))
                    {
                        Texture tx = null;
                        // The shadow result is blurred with the same two-round alternation as AO
                        // and reuses the depth and normal textures, which are null if those stages
                        // produced nothing.
                        tx_shadowTemp = RenderScreenSnapShot_ShadowTexture(prWidth, prHeight, ref cancled, ref failured, buffer, out tx);
                        if (tx_shadowTemp != null && tx != null)
                        {
                            for (int blurCnt = 0; blurCnt < 2; blurCnt++)
                            {
                                if (!cancled && !failured)
                                {
                                    tx_blurTemp = RenderScreenSnapShot_BlurAOTexture(prWidth, prHeight, ref cancled, ref failured, tx_DepthMapTemp, tx_normalTemp, tx_shadowTemp, tx, buffer, true);
                                    tx = tx_shadowTemp; tx_shadowTemp = tx_blurTemp;
                                    if (!cancled && !failured)
                                    {
                                        tx_blurTemp = RenderScreenSnapShot_BlurAOTexture(prWidth, prHeight, ref cancled, ref failured, tx_DepthMapTemp, tx_normalTemp, tx_shadowTemp, tx, buffer);
                                        tx = tx_shadowTemp; tx_shadowTemp = tx_blurTemp;
                                    }
                                }
                            }
                            tx.Dispose();
                        }
                    }
                }

                // After a cancel or failure every intermediate texture is freed and nulled, so
                // nothing below uses or frees it again.
                if (cancled || failured)
                {
                    if (tx_DepthMapTemp != null) tx_DepthMapTemp.Dispose();
                    tx_DepthMapTemp = null;
                    if (tx_DepthMapBackFaceTemp != null) tx_DepthMapBackFaceTemp.Dispose();
                    tx_DepthMapBackFaceTemp = null;
                    if (tx_normalTemp != null) tx_normalTemp.Dispose();
                    tx_normalTemp = null;
                    if (tx_aoTemp != null) tx_aoTemp.Dispose();
                    tx_aoTemp = null;
                    if (tx_shadowTemp != null) tx_shadowTemp.Dispose();
                    tx_shadowTemp = null;
                }
                // All stages are marked complete whichever of them ran, so the form shows the
                // preparation as finished before the final render.
                renderingScrSnapShot_DepthMapDone1 = true; renderingScrSnapShot_DepthMapDone2 = true; renderingScrSnapShot_DepthMapDone3 = true; renderingScrSnapShot_NormalMapDone = true; renderingScrSnapShot_AOMapDone = true; renderingScrSnapShot_AOBlurMapDone = true;
                snapshotForm.UpdateProgress();
                // Restores the user's settings so the final scene render uses them.
                SnapShotForm.keepSceneObjectsOnly = keepSceneObjectsOnly;
                SnapShotForm.transparentBackground = transparentBackground;
                SnapShotForm.showEdges = showEdges;

                if (!cancled && !failured)
                {
                    // New-shader path: the scene render applies AO and shadow itself, reading the
                    // textures and back-buffer size from these static Character fields, so they
                    // are set just before the render and cleared right after it.
                    if (Character.useNewShader && (SnapShotForm.AOEnabled || SnapShotForm.ShadowEnabled))
                    {
                        Character.renderingAOEffect = SnapShotForm.AOEnabled;
                        Character.renderingShadowEffect = SnapShotForm.ShadowEnabled;

                        Character.renderAO_backBufferWidth = prWidth;
                        Character.renderAO_backBufferHeight = prHeight;

                        Character.tx_DepthMap = tx_DepthMapTemp;
                        Character.tx_DepthMapBackFace = tx_DepthMapBackFaceTemp;
                        Character.tx_normal = tx_normalTemp;
                        Character.tx_ao = tx_aoTemp;
                        Character.tx_shadow = tx_shadowTemp;

                        Texture tx_sceneTemp = RenderScreenSnapShot_SceneTexture(prWidth, prHeight, ref cancled, ref failured);

                        // On a cancel or failure the partial scene texture is dropped and
                        // scrSnapShotTexture stays null.
                        if (cancled || failured)
                        {
                            if (tx_sceneTemp != null) tx_sceneTemp.Dispose();
                        }
                        else if (tx_sceneTemp != null)
                        {
                            scrSnapShotTexture = tx_sceneTemp;
                            scrSnapShotBitmapDataWidth = prWidth;
                            scrSnapShotBitmapDataHeight = prHeight;
                        }
                        // Clearing the static fields keeps later rendering from reading
                        // snapshot-sized textures that are about to be disposed.
                        Character.renderingAOEffect = false;
                        Character.renderingShadowEffect = false;
                        Character.tx_DepthMap = null;
                        Character.tx_DepthMapBackFace = null;
                        Character.tx_normal = null;
                        Character.tx_ao = null;
                        Character.tx_shadow = null;
                        // Disposed and nulled here so the general cleanup after this branch skips
                        // them; tx_aoTemp and tx_shadowTemp stay alive for that cleanup and for
                        // the shadow-map display.
                        if (buffer != null) buffer.Dispose(); buffer = null;
                        if (tx_DepthMapTemp != null) tx_DepthMapTemp.Dispose(); tx_DepthMapTemp = null;
                        if (tx_DepthMapBackFaceTemp != null) tx_DepthMapBackFaceTemp.Dispose(); tx_DepthMapBackFaceTemp = null;
                        if (tx_normalTemp != null) tx_normalTemp.Dispose(); tx_normalTemp = null;
                    }
                    else
                    {
                        // Otherwise the plain scene is rendered first and, when AO is on,
                        // composited with the AO texture in a separate full-screen pass.
                        tx_sceneTemp2 = RenderScreenSnapShot_SceneTexture(prWidth, prHeight, ref cancled, ref failured);
                        if (cancled || failured)
                        {
                            if (tx_sceneTemp2 != null) tx_sceneTemp2.Dispose();
                            tx_sceneTemp2 = null;
                        }
                        else if (tx_sceneTemp2 != null)
                        {
                            Texture txFinal = null;
                            if (!SnapShotForm.AOEnabled)
                            {
                                // Ownership moves to txFinal; nulling tx_sceneTemp2 keeps the
                                // cleanup below from disposing the snapshot.
                                txFinal = tx_sceneTemp2;
                                tx_sceneTemp2 = null;
                            }
                            else if (SnapShotForm.AOEnabled && tx_DepthMapTemp != null && tx_normalTemp != null && tx_aoTemp != null)
                            {
                                RenderToSurface rendToSuf = null; Bitmap img = null; Surface t8s = null;
                                // These overrides let the present target and gizmo drawing work at
                                // the snapshot size. imgScale is snapshot width over the window's
                                // back-buffer width, so a 2048-wide snapshot from a 1024-wide
                                // window gives 2. All are reset to null after the pass.
                                SelectedPresentTarget.refBackBufferWidth = new ReferenceInt(prWidth); SelectedPresentTarget.refBackBufferHeight = new ReferenceInt(prHeight);
                                BaseGismo.imgScale = new ReferenceFloat((float)prWidth / (float)((AbstractGraphicWindow)this).selectedPresentTarget.backBufferWidth);
                                // The current view and projection are kept so they can be restored
                                // after the pass replaces the projection, whether or not it
                                // throws.
                                Matrix matView = base.matView;
                                Matrix matProj = base.matProj;
                                try
                                {
                                    ((AbstractGraphicWindow)this).usingNonDeviceRenderParameters = true;
                                    ((AbstractGraphicWindow)this).nonDevicePresentationParameterWidth = prWidth;
                                    ((AbstractGraphicWindow)this).nonDevicePresentationParameterHeight = prHeight;

                                    Size imgSize = new Size(prWidth, prHeight);
                                    // Renders through a RenderToSurface helper with a 16-bit depth
                                    // buffer into a system-memory A8R8G8B8 texture, which the
                                    // shadow-map step below locks and reads on the CPU.
                                    rendToSuf = new RenderToSurface(device, imgSize.Width, imgSize.Height, Format.A8R8G8B8, Format.D16);
                                    txFinal = new Texture(device, prWidth, prHeight, 1, Usage.None, Format.A8R8G8B8, Pool.SystemMemory);
                                    t8s = txFinal.GetSurfaceLevel(0);
                                    Viewport viewPort = new Viewport();
                                    viewPort.Width = imgSize.Width; viewPort.Height = imgSize.Height;
                                    viewPort.MaxZ = 1f;
                                    Result res = rendToSuf.BeginScene(t8s, viewPort);
                                    Character.UpdateEffectValues(this);
                                    // A lost device cancels the snapshot; the cancel branch at the
                                    // end reports it and flags the device as lost.
                                    if (res == SlimDX.Direct3D9.ResultCode.DeviceLost)
                                    {
                                        txFinal.Dispose(); txFinal = null;
                                        cancled = true;
                                        msgErrorScreenSnapshot = "Device lost when taking snapshot.";
                                    }
                                    else
                                    {
                                        Color color = sceneWindowBackColor;
                                        // A transparent clear leaves alpha 0 wherever the
                                        // composite draws nothing.
                                        if (SnapShotForm.transparentBackgroundUsed) color = Color.Transparent;
                                        device.Clear(ClearFlags.ZBuffer | ClearFlags.Target, color, 1, 0);
                                        // Orthographic case: 1/(1/M11) gives back M11, so M11 and
                                        // M22 carry over from the current projection and only
                                        // depth is remapped, taking z = near to 0 and z = far to
                                        // 1. With near 1 and far 101, M33 = 0.01 and M43 = -0.01,
                                        // so z = 51 maps to 0.5.
                                        if (orthographicView)
                                        {
                                            float r_w, r_h;
                                            float backBufferWidth1_2 = 1f / matProj.M11;
                                            float backBufferHeight1_2 = 1f / matProj.M22;

                                            r_w = backBufferWidth1_2; r_h = backBufferHeight1_2;
                                            Matrix matrix = Matrix.Identity;
                                            matrix.M11 = 1f / r_w;
                                            matrix.M22 = 1f / r_h;
                                            matrix.M33 = 1f / (farViewPlanePos - nearViewPlanePos);
                                            matrix.M43 = -nearViewPlanePos / (farViewPlanePos - nearViewPlanePos);
                                            Matrix matTmp = matrix;
                                            device.SetTransform(TransformState.Projection, matTmp);
                                            base.matProj = matTmp;
                                        }
                                        else
                                        {
                                            // The perspective projection is rebuilt with the
                                            // snapshot's own aspect ratio, for example 1920 by
                                            // 1080 gives about 1.778, so a snapshot whose shape
                                            // differs from the window is not stretched.
                                            Matrix proj = Matrix.PerspectiveFovLH(eyeViewAngle, (float)imgSize.Width / (float)imgSize.Height, nearViewPlanePos, farViewPlanePos);
                                            device.SetTransform(TransformState.Projection, proj);
                                            base.matProj = proj;
                                        }


                                        if (tx_DepthMapTemp != null && tx_normalTemp != null)
                                        {

                                            Effect aoEffect;
                                            EffectHandle technique;

                                            // If no AO effect is returned, nothing is drawn and
                                            // the target keeps only its clear colour.
                                            Character.GetAOEffect(device, out aoEffect, out technique);
                                            if (aoEffect != null)
                                            {
                                                aoEffect.Technique = technique;
                                                device.VertexFormat = SCRVertex.Format;
                                                device.SetStreamSource(0, buffer, 0, SCRVertex.Size);
                                                aoEffect.SetTexture("DepthMap", tx_DepthMapTemp);
                                                aoEffect.SetTexture("g_normal", tx_normalTemp);
                                                aoEffect.SetTexture("g_ao", tx_aoTemp);
                                                aoEffect.SetTexture("g_scene", tx_sceneTemp2);

                                                aoEffect.SetValue("ViewInvert", Matrix.Invert(matView));
                                                // Proj and its inverse come from base.matProj, which
                                                // now holds the snapshot projection set above.
                                                aoEffect.SetValue("ProjInvert", Matrix.Invert(base.matProj));
                                                aoEffect.SetValue("Proj", base.matProj);
                                                // Clip space runs from -1 to 1, so one pixel spans
                                                // 2/width there and 1/width in texture space; a
                                                // 1024-wide snapshot gives about 0.00195 and
                                                // 0.00098.
                                                float backBufferWidthFactor = 2.0f / (float)prWidth;
                                                float backBufferHeightFactor = 2.0f / (float)prHeight;
                                                aoEffect.SetValue("BackBufferWidthFactor", backBufferWidthFactor);
                                                aoEffect.SetValue("BackBufferHeightFactor", backBufferHeightFactor);
                                                aoEffect.SetValue("BackBufferWidthFactorOne", 1.0f / (float)prWidth);
                                                aoEffect.SetValue("BackBufferHeightFactorOne", 1.0f / (float)prHeight);
                                                aoEffect.SetValue("g_screen_sizeW", prWidth);
                                                aoEffect.SetValue("g_screen_sizeH", prHeight);
                                                SizeF viewSize = ((AbstractGraphicWindow)this).selectedPresentTarget.GetViewSize();
                                                // ViewSize is the mean of the present target's view
                                                // width and height.
                                                aoEffect.SetValue("ViewSize", 0.5f * (viewSize.Width + viewSize.Height));
                                                aoEffect.SetValue("OrthoView", orthographicView);
                                                aoEffect.SetValue("Zn", nearViewPlanePos);
                                                aoEffect.SetValue("Zf", farViewPlanePos);
                                                // Ze is the depth of the look-at point in view
                                                // space.
                                                Vector3 v1 = Vector3.TransformCoordinate(vEyeLookAtPt, matView);
                                                aoEffect.SetValue("Ze", v1.Z);
                                                aoEffect.SetValue("ShowRawAO", SnapShotForm.ShowRawAO);
                                                aoEffect.SetValue("ShowNormalMap", SnapShotForm.ShowNormalMap);
                                                aoEffect.SetValue("ShowNormalMapWorld", SnapShotForm.ShowNormalMapWorld);
                                                aoEffect.SetValue("xi", SnapShotForm.xi);
                                                aoEffect.SetValue("yi", SnapShotForm.yi);
                                                aoEffect.SetValue("zi", SnapShotForm.zi);
                                                aoEffect.SetValue("g_sample_rad", SnapShotForm.g_sample_rad);
                                                aoEffect.SetValue("g_intensity", SnapShotForm.g_intensity);
                                                aoEffect.SetValue("g_scale", SnapShotForm.g_scale);
                                                aoEffect.SetValue("g_bias", SnapShotForm.g_bias);
                                                // Each effect pass draws the whole quad as a
                                                // two-triangle strip.
                                                int passCount = aoEffect.Begin(FX.None);
                                                for (int i = 0; i < passCount; i++)
                                                {
                                                    aoEffect.BeginPass(i);
                                                    device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                                                    aoEffect.EndPass();
                                                }
                                                aoEffect.End();
                                            }
                                        }
                                        // A lost device at EndScene also cancels the snapshot and
                                        // discards txFinal.
                                        res = rendToSuf.EndScene(Filter.None);
                                        if (res == SlimDX.Direct3D9.ResultCode.DeviceLost)
                                        {
                                            txFinal.Dispose(); txFinal = null;
                                            cancled = true;
                                            msgErrorScreenSnapshot = "Device lost when taking snapshot.";
                                        }
                                    }
                                }
                                catch (Exception e1)
                                {
                                    // Any exception discards the texture, reports it and marks the
                                    // snapshot as failed; the code after the catch still restores
                                    // the saved state.
                                    if (txFinal != null) txFinal.Dispose(); txFinal = null;
                                    myMessageBox.Show("Failed to render snapshot.\r" + e1.Message + "\r" + e1.ToString(),
                                        "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    if (DebugingStatic) System.Windows.Forms.MessageBox.Show(e1.ToString());
                                    failured = true;
                                    msgErrorScreenSnapshot_Texture = "Failed when taking snapshot.";
                                }
                                // Runs after both success and exception, restoring the saved view
                                // and projection on the window and on the device.
                                base.matView = matView;
                                device.SetTransform(TransformState.View, matView);
                                base.matProj = matProj;
                                device.SetTransform(TransformState.Projection, matProj);
                                // Frees the helper and the surface obtained from txFinal; txFinal
                                // itself survives as the snapshot.
                                if (rendToSuf != null) rendToSuf.Dispose(); if (img != null) img.Dispose(); if (t8s != null) t8s.Dispose();
                                ((AbstractGraphicWindow)this).usingNonDeviceRenderParameters = false;
                                SelectedPresentTarget.refBackBufferWidth = null; SelectedPresentTarget.refBackBufferHeight = null;
                                BaseGismo.imgScale = null;
                            }
                            // After a failure or lost device txFinal is null here, so the stored
                            // snapshot is null while the size fields are still set.
                            scrSnapShotTexture = txFinal;
                            scrSnapShotBitmapDataWidth = prWidth;
                            scrSnapShotBitmapDataHeight = prHeight;
                        }
                    }
                }
                // General cleanup of intermediates that were not handed off; tx_aoTemp is released
                // here on every path that still holds it.
                if (buffer != null) buffer.Dispose();
                if (tx_DepthMapTemp != null) tx_DepthMapTemp.Dispose();
                if (tx_DepthMapBackFaceTemp != null) tx_DepthMapBackFaceTemp.Dispose();
                if (tx_normalTemp != null) tx_normalTemp.Dispose();
                if (tx_aoTemp != null) tx_aoTemp.Dispose();
                if (tx_sceneTemp2 != null) tx_sceneTemp2.Dispose();
                // In the shadow-map display the shadow texture replaces the snapshot as the
                // result; otherwise the shadow texture is only an intermediate and is disposed.
                if (SnapShotForm.ShowShadowMap && SnapShotForm.ShadowEnabled)
                {
                    // With shadow-acceptor-only set, shadow pixels are cleared wherever the scene
                    // snapshot has alpha 0; in A8R8G8B8 data, byte 3 of each 4-byte pixel is
                    // alpha.
                    if (renderingScrSnapShot_ShadowAcceptorOnly && tx_shadowTemp != null && scrSnapShotTexture != null)
                    {
                        DataRectangle dtRect1 = scrSnapShotTexture.LockRectangle(0, LockFlags.None);
                        byte[] data1 = new byte[4 * prWidth * prHeight];
                        dtRect1.Data.Seek(0, SeekOrigin.Begin); dtRect1.Data.Read(data1, 0, data1.Length);
                        scrSnapShotTexture.UnlockRectangle(0);

                        DataRectangle dtRect2 = tx_shadowTemp.LockRectangle(0, LockFlags.None);
                        byte[] data2 = new byte[4 * prWidth * prHeight];
                        dtRect2.Data.Seek(0, SeekOrigin.Begin); dtRect2.Data.Read(data2, 0, data2.Length);

                        // For pixel 10, for example, alpha sits at byte 43 of the scene data; if
                        // it is 0, bytes 40 to 43 of the shadow data become 0, making that shadow
                        // pixel fully transparent.
                        for (int i = 0, len = prWidth * prHeight; i < len; i++)
                        {
                            if (data1[4 * i + 3] == 0)
                            {
                                data2[4 * i] = 0;
                                data2[4 * i + 1] = 0;
                                data2[4 * i + 2] = 0;
                                data2[4 * i + 3] = 0;
                            }
                        }
                        dtRect2.Data.Seek(0, SeekOrigin.Begin);
                        dtRect2.Data.WriteRange(data2);
                        tx_shadowTemp.UnlockRectangle(0);
                    }

                    // The previous snapshot texture is disposed and the shadow texture takes its
                    // place; with no shadow texture the result becomes null.
                    if (scrSnapShotTexture != null) scrSnapShotTexture.Dispose();
                    scrSnapShotTexture = tx_shadowTemp; tx_shadowTemp = null;
                }
                else if (tx_shadowTemp != null) tx_shadowTemp.Dispose(); tx_shadowTemp = null;
                // A cancel is reported, the present target is flagged as lost, all views are
                // updated, and the form is told the action was cancelled.
                if (cancled)
                {
                    try
                    {
                        myMessageBox.Show("Failed to take snapshot.\r" + msgErrorScreenSnapshot,
                            "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        CurrentPresentTarget.SetDeviceLostFlag();
                        UpdateAllViews();
                        if (snapshotForm != null) snapshotForm.actionCancled = true;
                        snapshotForm = null;
                        renderingScrSnapShot = false;
                        takingScreenSnapShot = false;
                    }
                    catch (Exception e2)
                    {
                        // If even the reporting throws, the flags are reset and the application
                        // closes with that message; this path returns without reaching the final
                        // reset.
                        renderingScrSnapShot = false;
                        takingScreenSnapShot = false;
                        CloseApplication(e2.Message);
                        return;
                    }
                }
                else if (failured)
                {
                    // A failure is reported with the texture error message and the form is told
                    // the action was cancelled.
                    myMessageBox.Show("Failed to take snapshot.\r" + msgErrorScreenSnapshot_Texture,
                            "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    if (snapshotForm != null) snapshotForm.actionCancled = true;
                    snapshotForm = null;
                    renderingScrSnapShot = false;
                    takingScreenSnapShot = false;
                }
                else
                {
                    snapshotForm = null;
                    renderingScrSnapShot = false;
                }
                // Each path that reaches here ends with the form released and both flags cleared,
                // including the success path, which above leaves takingScreenSnapShot set.
                snapshotForm = null;
                renderingScrSnapShot = false;
                takingScreenSnapShot = false;
            }
        }
    }
}
