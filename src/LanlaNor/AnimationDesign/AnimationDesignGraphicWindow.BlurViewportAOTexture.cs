/*
 * Renders screen-space ambient occlusion and shadow snapshot textures for the animation design
 * window, using Direct3D 9 through SlimDX. The depth/normal pass draws the mesh. The AO and blur
 * passes each draw a two-triangle strip from a shared square vertex buffer with an effect that
 * reads the depth, normal, random or AO textures kept on prt.aoObject. The shadow snapshot renders
 * the scene off-screen at a given size, then adds stencil shadow volumes for up to three light
 * channels. All methods share the window's device, matProj, matView and view-plane fields. Device
 * loss is reported through the ref resetDeviceRequired flag rather than thrown; other exceptions
 * are caught and shown only when DebugingStatic is set.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : LanlaNor.BaseGraphicWindow
    {
        #region Rendering Methods

        /// <summary>
        /// Draws one blur pass of txAO into level 0 of blureTexture through prt.aoObject.rts;
        /// gHorizontalBlur is handed to the shader to pick the direction. Device loss at BeginScene
        /// or EndScene sets resetDeviceRequired and returns at once, and the finally block disposes
        /// whichever surface surf holds on every path.
        /// </summary>
        private void BlurViewportAOTexture(
            PresentTarget prt,
            Texture txAO,
            Texture blureTexture,
            bool gHorizontalBlur,
            ref bool resetDeviceRequired)
        {
            // surface we are rendering to
            Texture tx = blureTexture;

            // Declared outside the try so the finally block can reach the surface whether or not
            // an exception or early return happens.
            Surface surf = null;
            try
            {
                // Level 0 is read first only for its size. For example, a 1024x768 texture gives w
                // = 1024 and h = 768 for the shader values below.
                surf = tx.GetSurfaceLevel(0);
                SurfaceDescription desc = surf.Description;
                Size textureSize = new Size(desc.Width, desc.Height);

                // get the texture dimensions
                int w = textureSize.Width;
                int h = textureSize.Height;

                RenderToSurface rts = prt.aoObject.rts;

                // The first reference is released before surf is reassigned; without this Dispose
                // that reference would never be released, because the finally block only sees the
                // second one.
                surf.Dispose();
                surf = tx.GetSurfaceLevel(0);
                // Starts rendering into surf with the AO viewport. The result is only tested after
                // UpdateEffectValues has run, so effect values are refreshed even when the device
                // is lost.
                Result r = rts.BeginScene(surf, prt.aoObject.viewport);

                // update all effect shader values
                Character.UpdateEffectValues(this);

                if (r == ResultCode.DeviceLost)
                {
                    resetDeviceRequired = true;
                    return;
                }

                // Clear the backbuffer 
                Color backColor = Color.Transparent;
                // Colour is cleared to transparent and depth to the far value 1.0 before the quad
                // is drawn.
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer,
                        backColor, 1.0f, 0);

                // When GetAOBlurEffect yields a null effect, nothing is drawn but EndScene still
                // runs, so the target is left cleared.
                Effect effect;
                EffectHandle hTechique;

                Character.GetAOBlurEffect(
                    device, out effect, out hTechique);

                if (effect != null)
                {
                    // Set the shader
                    effect.Technique = hTechique;

                    // Begin Device
                    device.VertexFormat = SCRVertex.Format;
                    // The strip of two triangles drawn below uses four SCRVertex entries from this
                    // shared square buffer.
                    device.SetStreamSource(0, prt.aoObject.squareVertexBuffer, 0, SCRVertex.Size);

                    // STEP 0.5 current depth and normals

                    // Surface of current render
                    effect.SetTexture("DepthMap", prt.aoObject.txDepth);

                    // Set the get the normal map
                    effect.SetTexture("g_normal", prt.aoObject.txNormal);

                    // pass in the ao texture
                    effect.SetTexture("g_ao", txAO);

                    // set screen size
                    effect.SetValue("g_screen_sizeW", w);
                    effect.SetValue("g_screen_sizeH", h);

                    // Passed as a bool so the same technique serves both the horizontal and the
                    // vertical pass; the caller runs it once per direction with its own target.
                    effect.SetValue<bool>("gHorizontalBlur", gHorizontalBlur);

                    // set these vectors
                    effect.SetValue("BackBufferWidthFactorOne", 1.0f / (float)w);
                    // These reciprocals are one texel in 0..1 texture space; for w = 1024 that is
                    // about 0.000977.
                    effect.SetValue("BackBufferHeightFactorOne", 1.0f / (float)h);


                    // Each pass draws the quad once between BeginPass and EndPass, and End must
                    // follow the loop to close the effect.
                    int cPasses = effect.Begin(0); // calling begin sets the technique we declared earlier
                    for (int pass = 0; pass < cPasses; ++pass)
                    {
                        effect.BeginPass(pass);
                        device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                        effect.EndPass();
                    }
                    effect.End();
                }

                // Finishes the render-to-surface so the drawn pixels end up in blureTexture.
                r = rts.EndScene(Filter.None);

                if (r == ResultCode.DeviceLost)
                {
                    resetDeviceRequired = true;
                    return;
                }

            }
            catch (Exception e)
            {
                // Any exception other than a device loss is swallowed, and its text is shown only
                // when DebugingStatic is set.
                if (DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
            finally
            {
                if (surf != null) surf.Dispose();
            }
        }



        /// <summary>
        /// Draws the mesh into whatever render target is current, for the depth and normal map. No
        /// scene is begun here, so rts and tx are only checked for null and the caller must have
        /// set the target already. prt is not read, and resetDeviceRequired is never set.
        /// </summary>
        private void RenderViewportDepthNormalMap2(
            PresentTarget prt,
            RenderToSurface rts,
            Texture tx,
            ref bool resetDeviceRequired)
        {

            // use custom surface
            if (rts == null || tx == null) return;

            // The clear is to opaque red with depth 1.0, so pixels the mesh does not cover stay
            // red in the map.
            try
            {
                // to fix this strange resizing bug. Clear depth buffer on 
                // resize

                Color backColor = Color.Red;
                // non alpha
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer,
                        backColor, 1.0f, 0);

                // The current cull mode is copied into Character.DeviceCull before the meshes
                // draw, so their rendering can read it.
                Character.DeviceCull = (Cull)device.GetRenderState(RenderState.CullMode);

                // only called by model designer and we do not render 
                // the axis display because the entire screen will be
                // used for the normal map and depth.
                modelDesigner.RenderMesh(true, false);
                // Two RenderMesh calls run in this order, first with true and then with false as
                // the first argument. Both pass false for the second argument.
                modelDesigner.RenderMesh(false, false);

            }
            catch (Exception e)
            {
                if (DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>
        /// Computes the AO term into whatever render target is current by drawing the shared quad
        /// with the viewport AO effect. Like the depth pass, it begins no scene: tx is used only
        /// for its size and rts only in the null check. The shader gets the depth, normal and
        /// random textures, the inverse projection, four far-plane corner rays and fixed tuning
        /// constants.
        /// </summary>
        private void RenderViewportAOTexture2(
            PresentTarget prt, 
            RenderToSurface rts,
            Texture tx, 
            ref bool resetDeviceRequired)
        {
            // use custom surface
            if (rts == null || tx == null) return;

            try
            {
                // The surface is disposed as soon as its description is read, because only the
                // dimensions are needed.
                Surface surf = tx.GetSurfaceLevel(0);
                SurfaceDescription desc = surf.Description;
                surf.Dispose();
                Size textureSize = new Size(desc.Width, desc.Height);

                // get the texture dimensions
                int w = textureSize.Width;
                int h = textureSize.Height;

                Color backColor = Color.Transparent;
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer,
                        backColor, 1.0f, 0);

                Effect effect;
                EffectHandle hTechique;

                Character.GetViewportAOTextureEffect(device, out effect, out hTechique);

                // If the effect is null, the target is only cleared.
                if (effect != null)
                {
                    // pass viewing angle, calcualte frustum coefficents
                    float ar = (float)w / (float)h;

                    // The corners use prt's far plane and eye angle. The Zn, Zf and OrthoView
                    // values below come from this window's own fields instead.
                    float far_Z = prt.farViewPlanePos;
                    float tan_y = 0.0f;
                    float tan_x = 0.0f;
                    // In orthographic view both tangents stay 0, so all four rays collapse to (0,
                    // 0, far_Z).
                    if (!prt.orthographicView)
                    {
                        // The ray extents are worked out here. With eyeViewAngle = π/2 radians and
                        // far_Z = 100, tan(π/4) = 1, so tan_y = 100. With w/h = 1024/768 ≈ 1.333,
                        // tan_x ≈ 133.3. This is the half-size of the far plane in view space.
                        tan_y = far_Z * (float)Math.Tan(0.5f * prt.eyeViewAngle);
                        tan_x = ar * tan_y;
                    }

                    // The corners go in this order: (-x,-y), (-x,+y), (+x,-y), (+x,+y). Their w is
                    // 0, so they are directions, not points.
                    Vector4[] frustumRays = new Vector4[4];
                    frustumRays[0] = new Vector4(-tan_x, -tan_y, far_Z, 0);
                    frustumRays[1] = new Vector4(-tan_x, tan_y, far_Z, 0);
                    frustumRays[2] = new Vector4(tan_x, -tan_y, far_Z, 0);
                    frustumRays[3] = new Vector4(tan_x, tan_y, far_Z, 0);

                    // Set the shader
                    effect.Technique = hTechique;

                    // Begin Device
                    device.VertexFormat = SCRVertex.Format;
                    device.SetStreamSource(0, prt.aoObject.squareVertexBuffer, 0, SCRVertex.Size);

                    // Surface of current render
                    effect.SetTexture("DepthMap", prt.aoObject.txDepth);

                    // The random, depth and normal textures all come from prt.aoObject. ProjInvert
                    // below is the inverse of the window's current matProj.
                    effect.SetTexture("g_random", prt.aoObject.txRandom);

                    // Set the get the normal map
                    effect.SetTexture("g_normal", prt.aoObject.txNormal);

                    // set project inverter for normals
                    effect.SetValue("ProjInvert", Matrix.Invert(matProj));

                    // set frame stuff
                    effect.SetValue("gFrustumCorners0", frustumRays[0]);
                    effect.SetValue("gFrustumCorners1", frustumRays[1]);
                    effect.SetValue("gFrustumCorners2", frustumRays[2]);
                    effect.SetValue("gFrustumCorners3", frustumRays[3]);

                    // set screen size
                    effect.SetValue("BackBufferWidthFactor", 2.0f / (float)w);
                    // Here 2/w and 2/h give one pixel in the -1..1 clip range, and 1/w and 1/h
                    // give one texel in 0..1 texture space. For w = 800 these are 0.0025 and
                    // 0.00125.
                    effect.SetValue("BackBufferHeightFactor", 2.0f / (float)h);
                    effect.SetValue("BackBufferWidthFactorOne", 1.0f / (float)w);
                    effect.SetValue("BackBufferHeightFactorOne", 1.0f / (float)h);
                    effect.SetValue("g_screen_sizeW", w);
                    effect.SetValue("g_screen_sizeH", h);

                    // set view details
                    SizeF szF = selectedPresentTarget.GetViewSize();
                    // ViewSize is the mean of the selected target's view width and height. A 10 by
                    // 6 view gives 8. It reads selectedPresentTarget, not prt.
                    effect.SetValue("ViewSize", 0.5f * (szF.Width + szF.Height));

                    effect.SetValue("OrthoView", orthographicView); // view
                    effect.SetValue("Zn", nearViewPlanePos);
                    effect.SetValue("Zf", farViewPlanePos);

                    // Ze is the view-space depth of the look-at point. If the eye sits at the view
                    // origin looking down +Z at a point 5 units away, Ze = 5.
                    Vector3 eyeViewPos = Vector3.TransformCoordinate(
                        vEyeLookAtPt,
                        matView);
                    effect.SetValue("Ze", eyeViewPos.Z);

                    // The display switches are fixed: raw AO off, normal-map view off,
                    // world-normal view on.
                    effect.SetValue("ShowRawAO", false);
                    effect.SetValue("ShowNormalMap", false);
                    effect.SetValue("ShowNormalMapWorld", true);

                    // The axis indices 0, 1 and 2 are passed in this fixed order.
                    effect.SetValue("xi", 0);
                    effect.SetValue("yi", 1);
                    effect.SetValue("zi", 2);

                    // These are fixed AO tuning values: sample radius 0.5, intensity 2, scale 1
                    // and bias 0.
                    effect.SetValue("g_sample_rad", .5f);
                    effect.SetValue("g_intensity", 2.0f);
                    effect.SetValue("g_scale", 1f);
                    effect.SetValue("g_bias", 0f);

                    int cPasses = effect.Begin(0); // calling begin sets the technique we declared earlier
                    for (int pass = 0; pass < cPasses; ++pass)
                    {
                        effect.BeginPass(pass);
                        device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                        effect.EndPass();
                    }
                    effect.End();
                }
            }
            catch (Exception e)
            {
                if (DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }


        /// <summary>
        /// Runs the same blur as BlurViewportAOTexture, but into whatever render target is current.
        /// blureTexture is read only for its size, no scene is begun or ended, and
        /// resetDeviceRequired is never set.
        /// </summary>
        private void BlurViewportAOTexture2(
            PresentTarget prt,
            Texture txAO,
            Texture blureTexture,
            bool gHorizontalBlur,
            ref bool resetDeviceRequired)
        {
            // surface we are rendering to
            Texture tx = blureTexture;

            try
            {
                // The surface is released right after its description is read, so no finally block
                // holds it.
                Surface surf = tx.GetSurfaceLevel(0);
                SurfaceDescription desc = surf.Description;
                surf.Dispose();
                Size textureSize = new Size(desc.Width, desc.Height);

                // get the texture dimensions
                int w = textureSize.Width;
                int h = textureSize.Height;

                // Clear the backbuffer 
                Color backColor = Color.Transparent;
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer,
                        backColor, 1.0f, 0);

                Effect effect;
                EffectHandle hTechique;

                // If no effect comes back, only the clear above takes effect.
                Character.GetAOBlurEffect(device, out effect, out hTechique);

                if (effect != null)
                {
                    // Set the shader
                    effect.Technique = hTechique;

                    // Begin Device
                    device.VertexFormat = SCRVertex.Format;
                    device.SetStreamSource(0, prt.aoObject.squareVertexBuffer, 0, SCRVertex.Size);

                    // STEP 0.5 current depth and normals

                    // Surface of current render
                    effect.SetTexture("DepthMap", prt.aoObject.txDepth);

                    // Set the get the normal map
                    effect.SetTexture("g_normal", prt.aoObject.txNormal);

                    // pass in the ao texture
                    effect.SetTexture("g_ao", txAO);

                    // set screen size
                    effect.SetValue("g_screen_sizeW", w);
                    effect.SetValue("g_screen_sizeH", h);

                    effect.SetValue<bool>("gHorizontalBlur", gHorizontalBlur);

                    // set these vectors
                    effect.SetValue("BackBufferWidthFactorOne", 1.0f / (float)w);
                    effect.SetValue("BackBufferHeightFactorOne", 1.0f / (float)h);

                    int cPasses = effect.Begin(0); // calling begin sets the technique we declared earlier
                    for (int pass = 0; pass < cPasses; ++pass)
                    {
                        effect.BeginPass(pass);
                        device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                        effect.EndPass();
                    }
                    effect.End();
                }

            }
            catch (Exception e)
            {
                if (DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        #region ShadowTextureRender

        /// <summary>
        /// Renders the scene at sw x sh into a new managed texture, then adds stencil shadow
        /// volumes for each light channel whose strength is at least 0.001. It returns that texture
        /// and also hands out an empty blurTexture of the same size and format. The caller owns
        /// both. On device loss or a caught exception, both are disposed and null is returned.
        /// </summary>
        private Texture RenderScreenSnapShot_ShadowTexture(
            int sw,
            int sh,
            ref bool resetDeviceRequired, 
            ref bool textureFailedToCreate,
            VertexBuffer squareVertexBuffer,
            out Texture blurTexture)
        {
            // The flag is cleared after RenderObjects and again after the try/catch, so it is
            // reset on an exception path too.
            renderingShadowMap = true;

            RenderToSurface rts = null;

            Surface surf = null;
            Texture outputTexture = null;
            blurTexture = null;

            // let the rendering system know to use these clipping settings
            // being render camara settings
            SelectedPresentTarget.refBackBufferWidth = new ReferenceInt(sw);
            // These reference sizes are set to sw and sh for the render and set back to null after
            // the try/catch.
            SelectedPresentTarget.refBackBufferHeight = new ReferenceInt(sh);

            // copy off the camera stuff and set these to non in the shadow
            // window, apply to a render to texture of the backbuffers dimensions
            // at that point we can enable it to have the roght clipping as well.
            Matrix old_Matrix_View = matView;
            // The saved matrices are written back to the fields and to the device after the
            // try/catch, because the projection is replaced below.
            Matrix old_Matrix_Proj = matProj;

            try
            {
                // The non-device size flag and the width and height are set for the duration of
                // this render; the flag is cleared after the try/catch.
                usingNonDeviceRenderParameters = true;
                nonDevicePresentationParameterWidth = sw;
                nonDevicePresentationParameterHeight = sh;

                Size size = new Size(sw, sh);

                // create surfaces to draw the scene we want to make shadows from
                rts = new RenderToSurface(
                    device,
                    size.Width,
                    size.Height,
                    Format.A8R8G8B8,
                    Format.D24S8);

                // Both textures have one mip level, A8R8G8B8 format and the managed pool. Neither
                // is disposed in the cleanup unless the method fails.
                blurTexture = new Texture(
                    device,
                    sw,
                    sh,
                    1,
                    Usage.None,
                    Format.A8R8G8B8,
                    Pool.Managed);

                outputTexture = new Texture(
                    device,
                    sw,
                    sh,
                    1,
                    Usage.None,
                    Format.A8R8G8B8,
                    Pool.Managed);

                // Level 0 of outputTexture is the render target for rts; it is disposed after the
                // try/catch.
                surf = outputTexture.GetSurfaceLevel(0);

                // The viewport covers the whole surface. X, Y and MinZ keep their default of 0.
                Viewport vp = new Viewport();
                vp.Width = size.Width;
                vp.Height = size.Height;
                vp.MaxZ = 1.0f;

                Result r = rts.BeginScene(surf, vp);

                // update all effect shader values
                Character.UpdateEffectValues(this);

                // On device loss the drawing and EndScene are skipped. Cleanup still runs, and the
                // set flag makes the method return null.
                if (r == ResultCode.DeviceLost)
                {
                    resetDeviceRequired = true;
                    msgErrorScreenSnapshot = "Device lost when generating shadow map.";
                }
                else
                {
                    // clear
                    Color backColor = Color.FromArgb(0, 0, 0, 0);
                    // Target, depth and stencil are all cleared, the colour to fully transparent
                    // black.
                    device.Clear(ClearFlags.Target | ClearFlags.ZBuffer
                                | ClearFlags.Stencil, backColor, 1.0f, 0);

                    // Set perspective projection to a fit for the surface
                    if (orthographicView == true)
                    {
                        // The half-extents are recovered from the current orthographic matrix, so
                        // the scale stays as on screen and sw/sh does not enter. Example: M11 =
                        // 0.1 gives width_side = 10 and a new M11 of 0.1 again. With near 1 and
                        // far 101, M33 = 0.01 and M43 = -0.01, mapping z = 1 to 0 and z = 101 to
                        // 1.
                        float width_side = 1.0f / matProj.M11;
                        float height_side = 1.0f / matProj.M22;

                        // calculate ortho matrix
                        float right = 0.0f + width_side;
                        float btt = 0.0f + height_side;


                        Matrix newMatrix = Matrix.Identity;
                        newMatrix.M11 = 1.0f / right;
                        newMatrix.M22 = 1.0f / btt;
                        newMatrix.M33 = 1.0f / (farViewPlanePos - nearViewPlanePos);
                        newMatrix.M43 = (-nearViewPlanePos) / (farViewPlanePos - nearViewPlanePos);

                        // final ortho matrix
                        Matrix matOrtho = newMatrix;


                        device.SetTransform(TransformState.Projection, matOrtho);
                        matProj = matOrtho;
                    }
                    else
                    {
                        // The perspective is rebuilt with the snapshot's own aspect, so a
                        // 1920x1080 snapshot uses 1.778 and is not stretched. matProj is updated
                        // too, so code reading it sees the new matrix.
                        Matrix matrixEyeView =
                            Matrix.PerspectiveFovLH(eyeViewAngle,
                            (float)size.Width / (float)size.Height,
                            nearViewPlanePos, farViewPlanePos);

                        device.SetTransform(TransformState.Projection, matrixEyeView);
                        matProj = matrixEyeView;
                    }


                    // The scene is drawn with renderingShadowMap still true and the projection set
                    // above.
                    RenderObjects();

                    // revert
                    renderingShadowMap = false;

                    // turn off depth writes while
                    // were working the stencil buffer shadow volume
                    // stuff
                    device.SetRenderState(RenderState.ZWriteEnable, false);

                    // Three light channels are handled; a channel with strength below 0.001 is
                    // skipped, so ShadowStrength2 = 0 skips i = 1. Depth writes stay off for the
                    // whole loop, so volume faces test against the scene depth without changing
                    // it.
                    for (int i = 0; i < 3; i++)
                    {
                        if (
                            (i == 0 && SnapShotForm.ShadowStrength1 < 0.001f)
                            ||
                            (i == 1 && SnapShotForm.ShadowStrength2 < 0.001f)
                            ||
                            (i == 2 && SnapShotForm.ShadowStrength3 < 0.001f)
                            )
                        {
                            // if this shadow channel will not represent any darkness
                            // then do not created a shadow for it
                            continue;
                        }


                        // Each channel runs two rounds. Only the first round passes true as
                        // RenderMeshObjects' last argument.
                        for (int shadow = 0; shadow < 2; shadow++)
                        {
                            // clear stencil buffer
                            device.Clear(ClearFlags.Stencil,
                               backColor, 1.0f, 0);

                            // make this technique aware that it is rendering a shadow
                            renderingShadowVolume = true;
                            // renderingShadowVolume and the light index are set for the mesh
                            // drawing below, and renderingShadowVolume is cleared before the quad
                            // pass.
                            renderingShadowVolume_Light = i;

                            // PRIMARY OBJECT SHADOW
                            // set the gfx for the object what will project the shadow
                            // stencil test for the z pass algorithm
                            device.SetRenderState(RenderState.StencilEnable, true);
                            device.SetRenderState(RenderState.ShadeMode, (int)ShadeMode.Flat);

                            device.SetRenderState(RenderState.StencilFunc, (int)Compare.Always);
                            device.SetRenderState(RenderState.StencilFunc, (int)Compare.Always);
                            device.SetRenderState(RenderState.StencilZFail, (int)StencilOperation.Keep);
                            device.SetRenderState(RenderState.StencilFail, (int)StencilOperation.Keep);
                            device.SetRenderState(RenderState.StencilRef, 0x1);
                            device.SetRenderState(RenderState.StencilMask, unchecked((int)0xffffffff));
                            device.SetRenderState(RenderState.StencilWriteMask, unchecked((int)0xffffffff));
                            // The stencil test always passes. Only faces that pass the depth test
                            // change the stencil, with reference 1 and full masks. This is
                            // depth-pass volume counting.
                            device.SetRenderState(RenderState.StencilPass, (int)StencilOperation.Increment);

                            // The Zero/One blend gives src*0 + dest*1, so volume drawing leaves
                            // colour untouched and only changes the stencil.
                            device.SetRenderState(RenderState.AlphaBlendEnable, true);
                            device.SetRenderState(RenderState.SourceBlend, (int)Blend.Zero);
                            device.SetRenderState(RenderState.DestinationBlend, (int)Blend.One);
                            device.SetRenderState(RenderState.BlendOperation, (int)BlendOperation.Add);



                            // The cull mode is saved here and restored once both face sets are
                            // drawn.
                            Cull dc = (Cull)device.GetRenderState(RenderState.CullMode);

                            // front faces increment the stencil
                            device.SetRenderState(RenderState.CullMode, (int)Cull.Counterclockwise);
                            // Culling counterclockwise faces draws the clockwise ones, which
                            // increment the stencil.
                            modelDesigner.RenderMeshObjects(
                                true,
                                false,
                                true,
                                shadow == 0);

                            // back faces decrement the stencil
                            device.SetRenderState(RenderState.StencilPass, (int)StencilOperation.Decrement);
                            // The back faces now decrement the stencil. A volume face in front of
                            // a surface whose back lies behind it leaves stencil 1; a surface in
                            // front of the whole volume leaves 0.
                            device.SetRenderState(RenderState.CullMode, (int)Cull.Clockwise);
                            modelDesigner.RenderMeshObjects(
                                true,
                                false,
                                true,
                                shadow == 0);

                            // Gouraud shading, the saved cull mode and the disabled stencil and
                            // blending are put back before the quad pass.
                            device.SetRenderState(RenderState.ShadeMode, (int)ShadeMode.Gouraud);

                            device.SetRenderState(RenderState.CullMode, dc);
                            device.SetRenderState(RenderState.StencilEnable, false);
                            device.SetRenderState(RenderState.AlphaBlendEnable, false);

                            // wire this bool in shader hlsl to know when were not drawing the scene
                            // this is used to inform the shader hlsl code when to ignore a vertex (a shadow attribute change)
                            renderingShadowVolume = false;
                            // turn off depth testing while
                            // were working the stencil buffer shadow volume
                            // stuff
                            device.SetRenderState(RenderState.ZEnable, false);

                            // shadow
                            device.SetRenderState(RenderState.StencilEnable, true);
                            // Depth testing is off for the quad, and fog is disabled so it does
                            // not tint the added colour.
                            device.SetRenderState(RenderState.FogEnable, false);
                            device.SetRenderState(RenderState.AlphaBlendEnable, true);
                            // The One/One blend adds the t_Shadow quad's colour onto the scene.
                            device.SetRenderState(RenderState.SourceBlend, (int)Blend.One);
                            device.SetRenderState(RenderState.DestinationBlend, (int)Blend.One);
                            device.SetRenderState(RenderState.BlendOperation, (int)BlendOperation.Add);

                            device.SetRenderState(RenderState.StencilRef, 0x1);
                            // With LessEqual and reference 1, the test passes where 1 <= stencil,
                            // so only pixels inside a volume are touched.
                            device.SetRenderState(RenderState.StencilFunc, (int)Compare.LessEqual);
                            device.SetRenderState(RenderState.StencilPass, (int)StencilOperation.Keep);


                            // execute technique
                            Effect effect =
                                Character.staticModelAOEffectContainer.GetEffect(device);

                            // If the effect is null the quad is skipped, but the states below are
                            // still reset.
                            if (effect != null)
                            {
                                // Set the shader
                                effect.Technique = effect.GetTechnique("t_Shadow");

                                // Begin Device
                                device.VertexFormat = SCRVertex.Format;
                                // This quad uses the squareVertexBuffer argument, not
                                // prt.aoObject's buffer.
                                device.SetStreamSource(
                                    0,
                                    squareVertexBuffer,
                                    0,
                                    SCRVertex.Size);

                                int light = i;
                                // The shader gets the channel index 0, 1 or 2.
                                effect.SetValue("shadowLight", light);

                                int cPasses = effect.Begin(0); // calling begin sets the technique we declared earlier
                                for (int pass = 0; pass < cPasses; ++pass)
                                {
                                    effect.BeginPass(pass);
                                    device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                                    effect.EndPass();
                                }
                                effect.End();
                            }

                            // The depth test, stencil and blending are reset after every round.
                            device.SetRenderState(RenderState.ZEnable, true);

                            device.SetRenderState(RenderState.StencilEnable, false);
                            device.SetRenderState(RenderState.AlphaBlendEnable, false);
                        }
                    }
                    // Depth writes come back on after all channels and before EndScene.
                    device.SetRenderState(RenderState.ZWriteEnable, true);

                    r = rts.EndScene(Filter.None);

                    if (r == ResultCode.DeviceLost)
                    {
                        resetDeviceRequired = true;
                        msgErrorScreenSnapshot = "Device lost when generating shadow map.";
                    }
                }
            }
            catch (Exception e13)
            {
                // Failures are reported in a message box and flagged through
                // textureFailedToCreate. Execution then falls through to the cleanup below.
                myMessageBox.Show("Failed to create shadow map.\r"
                    + e13.Message + "\r" + e13.ToString(),
                    "",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (DebugingStatic)
                {
                    MessageBox.Show(e13.ToString());
                }

                textureFailedToCreate = true;
                msgErrorScreenSnapshot_Texture = "Failed when generating shadow map.";
            }

            // return matrix' back to our render view
            matView = old_Matrix_View;
            // The view and projection are restored in both the fields and the device.
            device.SetTransform(TransformState.View, old_Matrix_View);

            matProj = old_Matrix_Proj;
            device.SetTransform(TransformState.Projection, old_Matrix_Proj);

            // The render-to-surface helper and the surface are released on every path that reaches
            // this point.
            if (rts != null) { rts.Dispose(); }
            if (surf != null) { surf.Dispose(); }


            usingNonDeviceRenderParameters = false;

            // let the rendering system know to use these clipping settings
            // being render camara settings
            SelectedPresentTarget.refBackBufferWidth = null;
            SelectedPresentTarget.refBackBufferHeight = null;

            renderingShadowMap = false;


            // Both ref flags are only ever set to true here, so a caller passing true in either
            // also gets null back, with both textures disposed.
            if (resetDeviceRequired || textureFailedToCreate == true)
            {
                if (outputTexture != null) { outputTexture.Dispose(); }

                if (blurTexture != null) { blurTexture.Dispose(); }
                return null;
            }


            return outputTexture;
        }

        #endregion
        #endregion
    }
}
