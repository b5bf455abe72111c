/*
 * Renders screen-space ambient occlusion, blur and shadow passes for the animation design window
 * through Direct3D 9 via SlimDX. RenderViewportAOTexture2 draws a screen-covering quad with the AO
 * effect, which reads the depth, normal and random textures held in prt.aoObject. The blur methods
 * draw the same quad with a blur effect over an AO texture, and the gHorizontalBlur flag chooses
 * the direction. BlurViewportAOTexture wraps its pass in BeginScene/EndScene on the target's
 * RenderToSurface, while the methods ending in "2" draw into whatever render target is already
 * active on the device. RenderScreenSnapShot_ShadowTexture renders the scene offscreen and adds
 * stencil shadow volumes for up to three lights, then restores the view, projection and window
 * state fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;


using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow: LanlaNor.BaseGraphicWindow
    {
        /// <summary>
        /// Blurs txAO into level 0 of blureTexture through the AO object's RenderToSurface and
        /// viewport, and reports a lost device through resetDeviceRequired rather than an
        /// exception.
        /// </summary>
        private void BlurViewportAOTexture(PresentTarget prt, Texture txAO, Texture blureTexture, bool gHorizontalBlur, ref bool resetDeviceRequired) {
            Texture texture = null;
          
            Surface blurSurface = null;
            try {
                texture = blureTexture;

                // This first surface is fetched only to read the destination's dimensions; it is
                // disposed and fetched again just before BeginScene.
                blurSurface = texture.GetSurfaceLevel(0);
                Size sz = new Size(blurSurface.Description.Width, blurSurface.Description.Height);

                int sizeW = sz.Width;
                int sizeH = sz.Height;

                RenderToSurface r_s_blur = prt.aoObject.rts;
                blurSurface.Dispose();
                blurSurface = texture.GetSurfaceLevel(0);
                // Between BeginScene and EndScene every draw call lands in blurSurface instead of
                // the window's back buffer.
                Result rez = r_s_blur.BeginScene(blurSurface, prt.aoObject.viewport);

                Character.UpdateEffectValues(this);

                // On a lost device the method returns at once and leaves the reset to the caller;
                // the finally block still releases the surface.
                if (rez == ResultCode.DeviceLost) {
                    resetDeviceRequired = true;
                    return;
                }

                Color clBlack = Color.Transparent;
                // Clears color to alpha 0 and depth to 1, so any texel the blur does not write
                // stays fully transparent.
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, clBlack, 1, 0);

                Effect effectBlur;
                EffectHandle tech;
                // The effect and technique come from Character; when the effect is null nothing is
                // drawn, but the scene is still ended below.
                Character.GetAOBlurEffect(device, out effectBlur, out tech);

                if (effectBlur != null) {

                    effectBlur.Technique = tech;

                    device.VertexFormat = SCRVertex.Format;

                    // squareVertexBuffer holds the screen-covering quad, drawn as a two-triangle
                    // strip by DrawPrimitives(TriangleStrip, 0, 2).
                    device.SetStreamSource(0, prt.aoObject.squareVertexBuffer, 0, SCRVertex.Size);
                    effectBlur.SetTexture("DepthMap", prt.aoObject.txDepth);
                    effectBlur.SetTexture("g_normal", prt.aoObject.txNormal);
                    effectBlur.SetTexture("g_ao", txAO);          
                    // Texel steps come from the destination's size, not from txAO; for 1024×768
                    // the One factors are 1/1024 ≈ 0.00098 and 1/768 ≈ 0.0013.
                    effectBlur.SetValue("g_screen_sizeW", sizeW);
                    effectBlur.SetValue("g_screen_sizeH", sizeH);
                    effectBlur.SetValue("gHorizontalBlur", gHorizontalBlur);
                    effectBlur.SetValue("BackBufferWidthFactorOne", 1.0f / (float)sizeW);
                    effectBlur.SetValue("BackBufferHeightFactorOne", 1.0f / (float)sizeH);
                    
                    // Begin returns the technique's pass count, and each pass redraws the whole
                    // quad.
                    int numPasses = effectBlur.Begin(); // begin
                    for (int i = 0; i < numPasses; i++) {

                        effectBlur.BeginPass(i);
                        device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                        effectBlur.EndPass();
                    }
                    effectBlur.End(); //end

                }

                rez = r_s_blur.EndScene(Filter.None);

                if (rez == ResultCode.DeviceLost) {
                    resetDeviceRequired = true;
                }
            } catch (Exception exc) {
                // Exceptions are swallowed here; a message box appears only when DebugingStatic is
                // set.
                if (DebugingStatic) MessageBox.Show(exc.ToString());
            } finally {
                if (blurSurface != null) blurSurface.Dispose();
            }
        }

        /// <summary>
        /// Clears the active render target to red and draws the model twice, first with
        /// RenderMesh(true, false) and then with RenderMesh(false, false); rts and tx are checked
        /// for null but nothing is drawn into them here.
        /// </summary>
        private void RenderViewportDepthNormalMap2(PresentTarget prt, RenderToSurface rts, Texture tx, ref bool resetDeviceRequired) {
            if (rts == null || tx == null) return;

            try {
                
                Color clRed = Color.Red;
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, clRed, 1, 0);

                // Character.DeviceCull is set before the RenderMesh calls so they see the cull
                // mode active on the device at this point.
                Character.DeviceCull = (Cull)device.GetRenderState(RenderState.CullMode);

                modelDesigner.RenderMesh(true, false);
                
                modelDesigner.RenderMesh(false, false);

            } catch (Exception exc) {
                if (DebugingStatic) MessageBox.Show(exc.ToString());
            }
        }
       
        /// <summary>
        /// Computes AO into the active render target with a screen-covering quad; tx only supplies
        /// the dimensions used for the size constants.
        /// </summary>
        private void RenderViewportAOTexture2(PresentTarget prt, RenderToSurface rts, Texture tx, ref bool resetDeviceRequired) {
            if (rts == null || tx == null) return;
            try {
                Surface aoSurface = tx.GetSurfaceLevel(0);
                Size sz = new Size(aoSurface.Description.Width, aoSurface.Description.Height);
                aoSurface.Dispose();
                int sizeW = sz.Width;
                int sizeH = sz.Height;

                Color clWhite = Color.Transparent;
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, clWhite, 1.0f, 0);

                Effect effectAO;
                EffectHandle techAO;

                Character.GetViewportAOTextureEffect(device, out effectAO, out techAO);
                
                if (effectAO != null) {
                    // Far-plane corners in view space: with 800×600, Zf 100 and a 90°
                    // eyeViewAngle, top = 100·tan(45°) = 100 and right = 1.333·100 ≈ 133.3.
                    float asp = (float)sizeW / (float)sizeH;
                    float FarPlaneZ = prt.farViewPlanePos;
                    float FarPlaneTop = 0;
                    float FarPlaneRight = 0;

                    // In orthographic mode top and right stay 0, so all four corners collapse to
                    // (0, 0, Zf).
                    if (!prt.orthographicView) {
                        FarPlaneTop = FarPlaneZ * (float)Math.Tan(0.5f * prt.eyeViewAngle);
                        FarPlaneRight = asp * FarPlaneTop;
                    }

                    Vector4[] f = new Vector4[4];

                    // Corner order follows the signs: left-bottom, left-top, right-bottom,
                    // right-top.
                    f[0] = new Vector4(-FarPlaneRight, -FarPlaneTop, FarPlaneZ, 0);
                    f[1] = new Vector4(-FarPlaneRight, FarPlaneTop, FarPlaneZ, 0);
                    f[2] = new Vector4(FarPlaneRight, -FarPlaneTop, FarPlaneZ, 0);
                    f[3] = new Vector4(FarPlaneRight, FarPlaneTop, FarPlaneZ, 0);

                    effectAO.Technique = techAO;
                    device.VertexFormat = SCRVertex.Format;

                    device.SetStreamSource(0, prt.aoObject.squareVertexBuffer, 0, SCRVertex.Size);
                    effectAO.SetTexture("DepthMap", prt.aoObject.txDepth);
                    effectAO.SetTexture("g_random", prt.aoObject.txRandom);
                    effectAO.SetTexture("g_normal", prt.aoObject.txNormal);
                    // Inverts the window's matProj field, so it matches the projection last stored
                    // there rather than anything read from the device.
                    effectAO.SetValue<Matrix>("ProjInvert", Matrix.Invert(matProj));

                    effectAO.SetValue("gFrustumCorners0", f[0]);
                    effectAO.SetValue("gFrustumCorners1", f[1]);
                    effectAO.SetValue("gFrustumCorners2", f[2]);
                    effectAO.SetValue("gFrustumCorners3", f[3]);

                    // 2/size is one pixel's step across the -1..1 clip range and 1/size its step
                    // in texture coordinates; 800 wide gives 0.0025 and 0.00125.
                    effectAO.SetValue("BackBufferWidthFactor", (float)2.0f / (float)sizeW);
                    effectAO.SetValue("BackBufferHeightFactor", (float)2.0f / (float)sizeH);
                    effectAO.SetValue("BackBufferWidthFactorOne", 1.0f/(float)sizeW);
                    effectAO.SetValue("BackBufferHeightFactorOne", 1.0f / (float)sizeH);

                    effectAO.SetValue("g_screen_sizeW", sizeW);
                    effectAO.SetValue("g_screen_sizeH", sizeH);

                    // ViewSize is the mean of the selected present target's view width and height,
                    // not of prt's.
                    SizeF vsf = this.selectedPresentTarget.GetViewSize();
                    effectAO.SetValue("ViewSize", 0.5f * (vsf.Width + vsf.Height));
              

                    // These values come from the window's own fields, while the corner values
                    // above read prt's farViewPlanePos, orthographicView and eyeViewAngle.
                    effectAO.SetValue("OrthoView", this.orthographicView);
                    effectAO.SetValue("Zn", this.nearViewPlanePos);
                    effectAO.SetValue("Zf", this.farViewPlanePos);
                    // The look-at point is transformed by the view matrix, and its Z is that
                    // point's depth in view space.
                    effectAO.SetValue("Ze", Vector3.TransformCoordinate(vEyeLookAtPt, this.matView).Z);
                    
                    // Display switches and axis indices are fixed here, not taken from settings.
                    effectAO.SetValue("ShowRawAO", false);
                    effectAO.SetValue("ShowNormalMap", false);
                    effectAO.SetValue("ShowNormalMapWorld", true);
                    effectAO.SetValue("xi", 0);
                    effectAO.SetValue("yi", 1);
                    effectAO.SetValue("zi", 2);
                 
                    // The AO sampling constants are fixed values.
                    effectAO.SetValue("g_sample_rad", 0.5f);
                    effectAO.SetValue("g_intensity", 2.0f);
                    effectAO.SetValue("g_scale", 1.0f);
                    effectAO.SetValue("g_bias", 0.0f);

                    int numPasses = effectAO.Begin(); // begin
                    for (int i = 0; i < numPasses; i++) {

                        effectAO.BeginPass(i);
                        device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                        effectAO.EndPass();
                    }
                    effectAO.End(); //end

                }    

            } catch (Exception exc) {
                if (DebugingStatic) MessageBox.Show(exc.ToString());
            }       
        }

        /// <summary>
        /// Does the same blur as BlurViewportAOTexture, but with no BeginScene/EndScene of its own
        /// and no device-lost check, so resetDeviceRequired is never changed; blureTexture only
        /// supplies the size.
        /// </summary>
        private void BlurViewportAOTexture2(PresentTarget prt, Texture txAO, Texture blureTexture, bool gHorizontalBlur, ref bool resetDeviceRequired) {
            Texture texture = null;

            try {

                texture = blureTexture;

                Surface blurSurface = texture.GetSurfaceLevel(0);
                Size sz = new Size(blurSurface.Description.Width, blurSurface.Description.Height);

                int sizeW = sz.Width;
                int sizeH = sz.Height;
                blurSurface.Dispose();

                Color clBlack = Color.Transparent;

                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, clBlack, 1, 0);

                Effect effectBlur;
                EffectHandle tech;
                Character.GetAOBlurEffect(device, out effectBlur, out tech);

                if (effectBlur != null) {

                    effectBlur.Technique = tech;

                    device.VertexFormat = SCRVertex.Format;

                    device.SetStreamSource(0, prt.aoObject.squareVertexBuffer, 0, SCRVertex.Size);
                    effectBlur.SetTexture("DepthMap", prt.aoObject.txDepth);
                    effectBlur.SetTexture("g_normal", prt.aoObject.txNormal);
                    effectBlur.SetTexture("g_ao", txAO);

                    effectBlur.SetValue("g_screen_sizeW", sizeW);
                    effectBlur.SetValue("g_screen_sizeH", sizeH);
                    effectBlur.SetValue("gHorizontalBlur", gHorizontalBlur);
                    effectBlur.SetValue("BackBufferWidthFactorOne", 1.0f / (float)sizeW);
                    effectBlur.SetValue("BackBufferHeightFactorOne", 1.0f / (float)sizeH);

                    int numPasses = effectBlur.Begin(); // begin
                    for (int i = 0; i < numPasses; i++) {

                        effectBlur.BeginPass(i);
                        device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                        effectBlur.EndPass();
                    }
                    effectBlur.End(); //end

                }

            } catch (Exception exc) {
                if (DebugingStatic) MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Renders a sw×sh snapshot with stencil shadows into a new texture and returns it, or null
        /// on failure; blurTexture is only allocated at the same size for the caller, and nothing
        /// is drawn into it here.
        /// </summary>
        private Texture RenderScreenSnapShot_ShadowTexture(int sw, int sh, ref bool resetDeviceRequired, ref bool textureFailedToCreate, VertexBuffer squareVertexBuffer, out Texture blurTexture) {
            // Set for the RenderObjects call, then cleared after it and again at the end, so the
            // flag is false on every exit because the catch does not return.
            renderingShadowMap = true;

            RenderToSurface r_s = null;



            Surface surface = null;
            Texture shadowTexture = null;
            blurTexture = null;

            // Publishes the snapshot size on the selected target while rendering; both references
            // are set back to null at the end.
            SelectedPresentTarget.refBackBufferWidth = new ReferenceInt(sw);
            SelectedPresentTarget.refBackBufferHeight = new ReferenceInt(sh);

            // Matrix is a value type, so these hold copies that are put back on the fields and the
            // device after the try block, whether or not it fails.
            Matrix oldView = matView;
            Matrix oldProj = matProj;  
            try {
                this.usingNonDeviceRenderParameters = true;
                this.nonDevicePresentationParameterWidth = sw;
                this.nonDevicePresentationParameterHeight = sh;

                Size sz = new Size(sw, sh);
                // The D24S8 depth-stencil format supplies the stencil bits the shadow-volume
                // passes below count in.
                r_s = new RenderToSurface(device, sz.Width, sz.Height, Format.A8R8G8B8, Format.D24S8);
                blurTexture = new Texture(device, sw, sh, 1, Usage.None, Format.A8R8G8B8, Pool.Default);

                shadowTexture = new Texture(device, sw, sh, 1, Usage.None, Format.A8R8G8B8, Pool.Default);
                surface = shadowTexture.GetSurfaceLevel(0);

                Viewport vp;
                vp = new Viewport();
                vp.Width = sz.Width;
                vp.Height = sz.Height;
                // X, Y and MinZ keep their default 0, so the viewport covers the whole texture
                // with depth 0..1.
                vp.MaxZ = 1;

                Result rez = r_s.BeginScene(surface, vp);
                Character.UpdateEffectValues(this);

                // On a lost device nothing is drawn and EndScene is skipped, but the restoration
                // and disposal after the try block still run.
                if (rez == ResultCode.DeviceLost) {
                    resetDeviceRequired = true;
                    msgErrorScreenSnapshot = "Device lost when generating shadow map.";
                } else {

                    Color c = Color.FromArgb(0, 0, 0, 0);               

                    device.Clear(ClearFlags.Target | ClearFlags.ZBuffer | ClearFlags.Stencil, c, 1, 0);

                    if (this.orthographicView) {
                        float orthoWidth, orthoHeight;

                        // Reads the half extents back from the current projection, so x and y
                        // scaling stay unchanged (M11 = 1/(1/M11)).
                        float backupWidth = 1.0f / (matProj.M11);
                        float backupHeight = 1.0f / (matProj.M22);
                        orthoWidth = backupWidth;
                        orthoHeight = backupHeight;

                        Matrix m = Matrix.Identity;
                        m.M11 = 1 / orthoWidth;
                        m.M22 = 1 / orthoHeight;
                        // Maps view z from near to far onto 0..1: with near 1 and far 101, M33 =
                        // 0.01 and M43 = -0.01, so z = 1 gives 0 and z = 101 gives 1.
                        m.M33 = 1 / (farViewPlanePos - nearViewPlanePos);
                        m.M43 = -nearViewPlanePos /
                                (farViewPlanePos - nearViewPlanePos);

                        device.SetTransform(TransformState.Projection, m);
                        // The field is updated along with the device, so code that reads matProj
                        // during this render sees the snapshot projection.
                        this.matProj = m;

                    } else {

                        // The projection is rebuilt with the snapshot's aspect, e.g. 1920×1080
                        // gives 1.778, so the image follows sw×sh rather than the window's shape.
                        Matrix projectionMatrix = Matrix.PerspectiveFovLH(
                            eyeViewAngle, (float)sz.Width / (float)sz.Height, nearViewPlanePos, farViewPlanePos);
                        device.SetTransform(TransformState.Projection, projectionMatrix);
                        this.matProj = projectionMatrix;
                    }



                    RenderObjects();
                    renderingShadowMap = false;

                    // With depth writes off, the volumes and the overlay test against the scene's
                    // depth without changing it.
                    device.SetRenderState(RenderState.ZWriteEnable, false);

                    
                    // i is the light index 0..2, and a light whose SnapShotForm strength is below
                    // 0.001 gets no shadow pass.
                    for (int i = 0; i <= 2;i++)
                    { 

                        if (i == 0 && SnapShotForm.ShadowStrength1 < 0.001f) continue;
                        if (i == 1 && SnapShotForm.ShadowStrength2 < 0.001f) continue;
                        if (i == 2 && SnapShotForm.ShadowStrength3 < 0.001f) continue;

                        // Two passes per light, and j == 0 is passed to RenderMeshObjects as its
                        // last argument; the stencil is cleared first so counts never carry
                        // between passes.
                        for (int j=0; j<2;j++)
                        {

                            device.Clear(ClearFlags.Stencil, c, 1, 0);

                            this.renderingShadowVolume = true;

                            this.renderingShadowVolume_Light = i;

                            device.SetRenderState(RenderState.StencilEnable, true);
                            device.SetRenderState(RenderState.ShadeMode, ShadeMode.Flat);
                            device.SetRenderState(RenderState.StencilFunc, Compare.Always);
                            device.SetRenderState(RenderState.StencilFunc, Compare.Always);                    

                            device.SetRenderState(RenderState.StencilZFail, StencilOperation.Keep);
                            device.SetRenderState(RenderState.StencilFail, StencilOperation.Keep);
                            device.SetRenderState(RenderState.StencilRef, 1);
                            device.SetRenderState(RenderState.StencilMask, -1);
                            device.SetRenderState(RenderState.StencilWriteMask, -1);
                            device.SetRenderState(RenderState.StencilPass, StencilOperation.Increment);

                            // Zero/One blending leaves the color buffer unchanged, so these volume
                            // draws only change the stencil.
                            device.SetRenderState(RenderState.AlphaBlendEnable, true);
                            device.SetRenderState(RenderState.SourceBlend, Blend.Zero);
                            device.SetRenderState(RenderState.DestinationBlend, Blend.One);
                            device.SetRenderState(RenderState.BlendOperation, BlendOperation.Add);

                            Cull oldCull = (Cull)device.GetRenderState(RenderState.CullMode);
                            // With Direct3D's default clockwise front faces, culling
                            // counterclockwise draws front faces and increments stencil where they
                            // pass depth; the clockwise cull below then draws back faces and
                            // decrements, leaving a count of 1 or more inside a volume.
                            device.SetRenderState(RenderState.CullMode, Cull.Counterclockwise);
                            
                            modelDesigner.RenderMeshObjects(true, false, true,j==0);

                            device.SetRenderState(RenderState.StencilPass, StencilOperation.Decrement);
                            device.SetRenderState(RenderState.CullMode, Cull.Clockwise);

                            modelDesigner.RenderMeshObjects(true, false, true, j == 0);


                            device.SetRenderState(RenderState.ShadeMode, ShadeMode.Gouraud);
                            device.SetRenderState(RenderState.CullMode, oldCull);
                            
                            device.SetRenderState(RenderState.StencilEnable, false);
                            device.SetRenderState(RenderState.AlphaBlendEnable, false);

                            this.renderingShadowVolume = false;

                            // Overlay state: depth test off, and the stencil test passes where 1
                            // <= stored value, i.e. only shadowed pixels; One/One blending adds
                            // the t_Shadow output there.
                            device.SetRenderState(RenderState.ZEnable, false);
                            device.SetRenderState(RenderState.StencilEnable, true);
                            device.SetRenderState(RenderState.FogEnable, false);
                            device.SetRenderState(RenderState.AlphaBlendEnable, true);
                            device.SetRenderState(RenderState.SourceBlend, Blend.One);
                            device.SetRenderState(RenderState.DestinationBlend, Blend.One);
                            device.SetRenderState(RenderState.BlendOperation, BlendOperation.Add);
                            device.SetRenderState(RenderState.StencilRef, 1);
                            device.SetRenderState(RenderState.StencilFunc, Compare.LessEqual);
                            device.SetRenderState(RenderState.StencilPass, StencilOperation.Keep);
                            
                            Effect effectShadow = Character.staticModelAOEffectContainer.GetEffect(device);
                            if (effectShadow != null) {
                                effectShadow.Technique = effectShadow.GetTechnique("t_Shadow");

                                device.VertexFormat = SCRVertex.Format;

                                device.SetStreamSource(0, squareVertexBuffer, 0, SCRVertex.Size);
                                // shadowLight passes the current light index 0..2 to the shadow
                                // technique.
                                effectShadow.SetValue("shadowLight", i);

                                int numPasses = effectShadow.Begin(); // begin
                                for (int k = 0; k < numPasses; k++) {

                                    effectShadow.BeginPass(k);
                                    device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                                    effectShadow.EndPass();
                                }
                                effectShadow.End(); //end

                            }

                            // States are set to fixed values here, not to what they were before,
                            // ahead of the next pass.
                            device.SetRenderState(RenderState.ZEnable, true);
                            device.SetRenderState(RenderState.StencilEnable, false);
                            device.SetRenderState(RenderState.AlphaBlendEnable, false);

                        }
                        
                    }

                    // Depth writes come back on only after every light and pass is done.
                    device.SetRenderState(RenderState.ZWriteEnable, true);                 

                    rez = r_s.EndScene(Filter.None);

                    if (rez == ResultCode.DeviceLost) {
                        resetDeviceRequired = true;
                        msgErrorScreenSnapshot = "Device lost when generating shadow map.";
                    }
                }

            } catch (Exception exc) {
                
                
                // This failure is always shown to the user, unlike the view methods above, which
                // show errors only under DebugingStatic.
                myMessageBox.Show(
                    "Failed to create shadow map.\r" + exc.Message + "\r" + exc.ToString(),
                    string.Empty

                    , MessageBoxButtons.OK, MessageBoxIcon.Error);

                if (DebugingStatic) MessageBox.Show(exc.ToString());
                textureFailedToCreate = true;
                msgErrorScreenSnapshot_Texture = "Failed when generating shadow map.";
            }

            // Puts back the matrices saved before the try block on both the fields and the device,
            // after success or failure alike.
            matView = oldView;
            device.SetTransform(TransformState.View, oldView);

            matProj = oldProj;
            device.SetTransform(TransformState.Projection, oldProj);

            // Only the level-0 surface is released; shadowTexture itself is kept for the return.
            if (r_s != null) r_s.Dispose();
            if (surface != null) surface.Dispose();
            usingNonDeviceRenderParameters = false;
            SelectedPresentTarget.refBackBufferWidth = null;
            SelectedPresentTarget.refBackBufferHeight = null;

            renderingShadowMap = false;

            // The check also catches a resetDeviceRequired that was already true on entry; in
            // either case both textures are disposed and null is returned.
            if (resetDeviceRequired || textureFailedToCreate) {
                if (shadowTexture != null) shadowTexture.Dispose();
                if (blurTexture != null) blurTexture.Dispose();
                return null;
            } else {
                return shadowTexture;
            }
        }

    }
}
