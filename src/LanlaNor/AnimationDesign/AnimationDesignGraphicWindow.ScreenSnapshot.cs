/*
 * Renders the current scene off screen into textures for a screen snapshot: a normal map, a depth
 * map, and an ambient-occlusion (AO) map built from those two. The normal and depth passes share
 * the same steps: save the view and projection matrices, point the selected present target at the
 * snapshot size, begin a RenderToSurface scene on level 0 of a new managed texture, rebuild the
 * projection for that size, call RenderObjects, then restore everything and return the texture or
 * null. The AO pass takes the depth and normal textures as inputs and draws a screen quad through
 * an effect eight times, averaging the results. Failures go back to the caller through ref flags
 * and the msgErrorScreenSnapshot fields.
 */
using System;
using System.IO;
using System.Timers;




using System.Security;

using System.Xml.Serialization;


using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;

using CustomVertex = SlimDX.Direct3D9.VertexFormat;

using D3D = SlimDX.Direct3D9;



using LanlaNor;






using D3DFX = SlimDX.Direct3D9.Effect;

namespace LanlaNor.AnimationDesign
{
    //**************************************************************************************************************
    //Screen SnapShot
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Renders the scene once into a new sw x sh A8R8G8B8 texture while renderingNormalMap is
        /// set. Returns that texture, which the caller then owns, or null if the device was lost or
        /// an exception was caught. The ref flags are only ever set to true here, never cleared, so
        /// a flag that is already true on entry also makes the method return null.
        /// </summary>
        private Texture RenderScreenSnapShot_NormalTexture(int sw, int sh, ref bool resetDeviceRequired, ref bool textureFailedToCreate)
        {
            // Lowered again near the end, after the catch block, so a caught exception still
            // clears it.
            this.renderingNormalMap = true;
            RenderToSurface renderToSurface = null;
            Surface surface = null;
            Texture renderToTexture = null;

            // The present target holds the snapshot size only while this method runs and is set
            // back to null before it returns.
            base.SelectedPresentTarget.refBackBufferWidth = new ReferenceInt(sw);
            base.SelectedPresentTarget.refBackBufferHeight = new ReferenceInt(sh);

            Matrix matView;
            Matrix matProj;

            // Copies taken on entry so the fields and device transforms can be put back after the
            // projection is replaced below.
            matView = this.matView;
            matProj = this.matProj;

            try
            {
                // These three fields stay set for the rest of the render; only the flag is cleared
                // afterwards.
                this.usingNonDeviceRenderParameters = true;
                this.nonDevicePresentationParameterWidth = sw;
                this.nonDevicePresentationParameterHeight = sh;

                System.Drawing.Size sz = new System.Drawing.Size(sw, sh);

                // The RenderToSurface helper has its own 16-bit depth buffer and draws into level
                // 0 of the managed texture, which is fetched as a surface on the next lines.
                renderToSurface = new RenderToSurface(this.device, sz.Width, sz.Height, Format.A8R8G8B8, Format.D16);
                renderToTexture = new Texture(this.device, sw, sh, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                surface = renderToTexture.GetSurfaceLevel(0);

                Viewport viewport = new Viewport();
                viewport.Width = sz.Width;
                viewport.Height = sz.Height;
                viewport.MaxZ = 1;

                // UpdateEffectValues runs before the result is checked, so it is called even when
                // the device turns out to be lost.
                Result result = renderToSurface.BeginScene(surface, viewport);
                Character.UpdateEffectValues(this);

                // A lost device skips clearing, drawing and EndScene and only reports back through
                // the flag and message.
                if (result == ResultCode.DeviceLost)
                {
                    resetDeviceRequired = true;
                    this.msgErrorScreenSnapshot = "Device lost when generating normal map.";
                }
                else
                {
                    // Clears colour to Color.Transparent and depth to 1.0, the far end of the 0..1
                    // depth range.
                    System.Drawing.Color c = System.Drawing.Color.Transparent;
                    this.device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, c, 1.0F, 0);

                    // Keeps the current M11 and M22 scale (1/(1/M11) gives back M11) and maps view
                    // depth linearly to 0..1. Example: near 1 and far 101 give M33 = 0.01 and M43
                    // = -0.01, so z = 1 maps to 0 and z = 101 maps to 1.
                    if (this.orthographicView)
                    {
                        float tempx, tempy;
                        Matrix matProjTemp;
                        tempx = 1.0F / this.matProj.M11;
                        tempy = 1.0F / this.matProj.M22;
                        matProjTemp = Matrix.Identity;
                        matProjTemp.M11 = 1.0F / tempx;
                        matProjTemp.M22 = 1.0F / tempy;
                        matProjTemp.M33 = 1.0F / (this.farViewPlanePos - this.nearViewPlanePos);
                        matProjTemp.M43 = -this.nearViewPlanePos / (this.farViewPlanePos - this.nearViewPlanePos);

                        this.device.SetTransform(TransformState.Projection, matProjTemp);
                        this.matProj = matProjTemp;
                    }
                    else
                    {
                        // The aspect ratio comes from the snapshot size rather than the window,
                        // e.g. 1024 x 512 gives 2.0.
                        Matrix matProjTemp = Matrix.PerspectiveFovLH(this.eyeViewAngle, (float)sz.Width / (float)sz.Height, this.nearViewPlanePos, this.farViewPlanePos);

                        this.device.SetTransform(TransformState.Projection, matProjTemp);
                        this.matProj = matProjTemp;
                    }

                    RenderObjects();


                    // Device loss can also show up at EndScene, after drawing; the texture is then
                    // released by the null-return branch at the end.
                    if (renderToSurface.EndScene(Filter.None) == ResultCode.DeviceLost)
                    {
                        resetDeviceRequired = true;
                        msgErrorScreenSnapshot = "Device lost when generating normal map.";
                    }
                }
            }
            catch (System.Exception e)
            {
                // The texture is not released here; the null-return branch below handles that once
                // textureFailedToCreate is set.
                this.myMessageBox.Show("Failed to create normal map.\r" + e.Message + "\r" + e.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                if (AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(e.ToString());
                textureFailedToCreate = true;
                this.msgErrorScreenSnapshot_Texture = "Failed when generating normal map.";
            }

            // Runs on every path that leaves the try block, so later frames draw with the matrices
            // captured on entry.
            this.matView = matView;
            this.device.SetTransform(TransformState.View, matView);
            this.matProj = matProj;
            this.device.SetTransform(TransformState.Projection, matProj);


            // Only the render helper and the surface wrapper are released here; the texture is
            // either returned or released just below.
            if (renderToSurface != null)
                renderToSurface.Dispose();

            if (surface != null)
                surface.Dispose();

            this.usingNonDeviceRenderParameters = false;
            base.SelectedPresentTarget.refBackBufferWidth = null;
            base.SelectedPresentTarget.refBackBufferHeight = null;

            this.renderingNormalMap = false;

            // Null tells the caller to check the flags and error messages; it never receives a
            // partly rendered texture.
            if (resetDeviceRequired || textureFailedToCreate)
            {
                if (renderToTexture != null)
                    renderToTexture.Dispose();

                return null;
            }

            return renderToTexture;
        }

        /// <summary>
        /// Same steps as the normal-map render but with renderingDepthMap set and cullFrontFace
        /// stored in renderingDepthMap_CullFrontFace for the duration. This method takes no
        /// textureFailedToCreate flag: an exception shows up only as a null return and a message.
        /// </summary>
        private Texture RenderScreenSnapShot_DepthTexture2(int sw, int sh, bool cullFrontFace, ref bool resetDeviceRequired)
        {
            this.renderingDepthMap = true;
            this.renderingDepthMap_CullFrontFace = cullFrontFace;

            
            RenderToSurface renderToSurface = null;
            Surface surface = null;
            Texture renderToTexture = null;

            base.SelectedPresentTarget.refBackBufferWidth = new ReferenceInt(sw);
            base.SelectedPresentTarget.refBackBufferHeight = new ReferenceInt(sh);

            Matrix matView;
            Matrix matProj;

            matView = this.matView;
            matProj = this.matProj;

            try
            {
                this.usingNonDeviceRenderParameters = true;
                this.nonDevicePresentationParameterWidth = sw;
                this.nonDevicePresentationParameterHeight = sh;

                System.Drawing.Size sz = new System.Drawing.Size(sw, sh);

                renderToSurface = new RenderToSurface(this.device, sz.Width, sz.Height, Format.A8R8G8B8, Format.D16);
                renderToTexture = new Texture(this.device, sw, sh, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                surface = renderToTexture.GetSurfaceLevel(0);

                Viewport viewport = new Viewport();
                viewport.Width = sz.Width;
                viewport.Height = sz.Height;
                viewport.MaxZ = 1;

                Result result = renderToSurface.BeginScene(surface, viewport);
                Character.UpdateEffectValues(this);

                if (result == ResultCode.DeviceLost)
                {
                    resetDeviceRequired = true;
                    this.msgErrorScreenSnapshot = "Device lost when generating normal map.";
                }
                else
                {
                    // Clears to opaque black, not the transparent clear used for the normal map.
                    System.Drawing.Color c = System.Drawing.Color.FromArgb(255, 0, 0, 0);
                    this.device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, c, 1.0F, 0);

                    if (this.orthographicView)
                    {
                        float tempx, tempy;
                        Matrix matProjTemp;
                        tempx = 1.0F / this.matProj.M11;
                        tempy = 1.0F / this.matProj.M22;
                        matProjTemp = Matrix.Identity;
                        matProjTemp.M11 = 1.0F / tempx;
                        matProjTemp.M22 = 1.0F / tempy;
                        matProjTemp.M33 = 1.0F / (this.farViewPlanePos - this.nearViewPlanePos);
                        matProjTemp.M43 = -this.nearViewPlanePos / (this.farViewPlanePos - this.nearViewPlanePos);

                        this.device.SetTransform(TransformState.Projection, matProjTemp);
                        this.matProj = matProjTemp;
                    }
                    else
                    {
                        Matrix matProjTemp = Matrix.PerspectiveFovLH(this.eyeViewAngle, (float)sz.Width / (float)sz.Height, this.nearViewPlanePos, this.farViewPlanePos);

                        this.device.SetTransform(TransformState.Projection, matProjTemp);
                        this.matProj = matProjTemp;
                    }

                    RenderObjects();


                    if (renderToSurface.EndScene(Filter.None) == ResultCode.DeviceLost)
                    {
                        resetDeviceRequired = true;
                        msgErrorScreenSnapshot = "Device lost when generating normal map.";
                        // Released here and nulled, so the resetDeviceRequired branch at the end
                        // finds nothing left to dispose.
                        renderToTexture.Dispose();
                        renderToTexture = null;
                    }
                }
            }
            catch (System.Exception e)
            {
                // Releases and nulls the texture, so the method returns null even when
                // resetDeviceRequired is still false.
                this.myMessageBox.Show("Failed to create normal map.\r" + e.Message + "\r" + e.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                if (AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(e.ToString());

                msgErrorScreenSnapshot = "Device lost when generating normal map.";

                if (renderToTexture != null)
                    renderToTexture.Dispose();
                renderToTexture = null;
            }

            this.matView = matView;
            this.device.SetTransform(TransformState.View, matView);
            this.matProj = matProj;
            this.device.SetTransform(TransformState.Projection, matProj);


            if (renderToSurface != null)
                renderToSurface.Dispose();

            if (surface != null)
                surface.Dispose();

            this.usingNonDeviceRenderParameters = false;
            base.SelectedPresentTarget.refBackBufferWidth = null;
            base.SelectedPresentTarget.refBackBufferHeight = null;

            this.renderingDepthMap = false;

            // Reached with a null texture after a caught exception too, so both failure kinds
            // return null.
            if (resetDeviceRequired)
            {
                if (renderToTexture != null)
                    renderToTexture.Dispose();

                return null;
            }

            return renderToTexture;
        }

        /// <summary>
        /// Reads level 0 of a texture that stores one 4-byte float per texel and projects every
        /// non-background texel back into world space using the inverse projection and view
        /// matrices. It then shows the smallest and largest world Y in a message box. It keeps the
        /// level locked while it reads and unlocks it only at the end.
        /// </summary>
        private void TestDepthData(Texture texture)
        {
            Surface lastSurface = texture.GetSurfaceLevel(0);
            int width = lastSurface.Description.Width;
            int height = lastSurface.Description.Height;
            lastSurface.Dispose();

            // col2 keeps every depth value read, in row-major order.
            float[] col2 = new float[width * height];
            DataRectangle data = texture.LockRectangle(0, LockFlags.None);

            float minv = float.MaxValue;
            float maxv = float.MinValue;

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    byte[] b = new byte[4];
                    // Uses data.Pitch per row, so row padding in the locked level is skipped.
                    data.Data.Seek(y * data.Pitch + x * 4, SeekOrigin.Begin);
                    data.Data.Read(b, 0, 4);
                    col2[y * width + x] = BitConverter.ToSingle(b, 0);

                    float d2 = col2[y * width + x];

                    // Depths of 0.99999 or more count as background and are left out of the range.
                    if (d2 < 0.99999f)
                    {
                        Vector3 screenCoord2;
                        screenCoord2 = new Vector3();

                        screenCoord2.Z = d2;
                        // Maps texel indices to normalized device coordinates with Y flipped.
                        // Example: width 4 gives rx2 = 0.5, so x = 0 maps to -1 and x = 2 maps to
                        // 0.
                        float rx2 = 2.0f / (float)width;
                        float ry2 = 2.0f / (float)height;
                        screenCoord2.X = rx2 * (float)x - 1.0f;
                        screenCoord2.Y = 1.0f - ry2 * (float)y;

                        // Undoes the projection, divides by W to leave homogeneous space, then
                        // undoes the view transform to reach world space.
                        Vector4 r3 = Vector4.Transform(new Vector4(screenCoord2.X, screenCoord2.Y, screenCoord2.Z, 1), Matrix.Invert(this.matProj));
                        Vector3 worldPoint = Vector3.TransformCoordinate((1.0f / r3.W) * new Vector3(r3.X, r3.Y, r3.Z), Matrix.Invert(this.matView));

                        if (minv > worldPoint.Y)
                            minv = worldPoint.Y;

                        if (maxv < worldPoint.Y)
                            maxv = worldPoint.Y;
                    }
                }
            }

            // If no texel passes the threshold, this shows float.MaxValue and float.MinValue
            // unchanged.
            MessageBox.Show(minv + "\r" + maxv);

            texture.UnlockRectangle(0);
        }

        /// <summary>
        /// Builds an R32F depth texture from a float array stored earlier in
        /// snapShot_DepthsBackFace (cullFrontFace true) or snapShot_Depths. It renders nothing
        /// itself. Returns null without setting any flag when the chosen array is null.
        /// </summary>
        private Texture RenderScreenSnapShot_DepthTexture_New(int sw, int sh, bool cullFrontFace, ref bool resetDeviceRequired, ref bool textureFailedToCreate)
        {
            float[] depths = null;
         
            // The field is set to null once it is read, so each stored array produces at most one
            // texture, and a second call returns null.
            if (cullFrontFace == true)
            {
                if (this.snapShot_DepthsBackFace == null)
                    return null;
                depths = this.snapShot_DepthsBackFace;
                this.snapShot_DepthsBackFace = null;
            }
            else
            {
                if (this.snapShot_Depths == null)
                    return null;
                depths = this.snapShot_Depths;
                this.snapShot_Depths = null;
            }

            
            Texture renderToTexture = null;
            
            try
            {
                // Progress is marked once before the upload starts and once after it has finished.
                this.renderingScrSnapShot_DepthMapDone1 = true;
                this.snapshotForm.UpdateProgress();

                // The texture has a single 32-bit float channel, so each array element fills one
                // texel.
                renderToTexture = new Texture(this.device, sw, sh, 1, Usage.None, Format.R32F, Pool.Managed);

                //Get a pointer to the data:
                DataRectangle data = renderToTexture.LockRectangle(0, LockFlags.None);

                data.Data.Seek(0, SeekOrigin.Begin);

                // The float array is copied as one block starting at the first texel, in the order
                // it is stored.
                data.Data.WriteRange(depths);

                //Now unlock so that we can use it back in VRAM
                renderToTexture.UnlockRectangle(0);

                this.renderingScrSnapShot_DepthMapDone2 = true;
                this.snapshotForm.UpdateProgress();
            }
            catch (System.Exception e)
            {
                this.myMessageBox.Show("Failed to create snapshot depth buffer.\r" + e.Message + "\r" + e.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                if (AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(e.ToString());
                textureFailedToCreate = true;
                this.msgErrorScreenSnapshot_Texture = "Failed when generating depth map.";
            }

            // resetDeviceRequired is only read here; if it was already true on entry, the new
            // texture is released and null is returned.
            if (resetDeviceRequired || textureFailedToCreate)
            {
                if (renderToTexture != null)
                    renderToTexture.Dispose();

                return null;
            }

            return renderToTexture;
        }

        /// <summary>
        /// Forwards to the RenderToSurface depth render. textureFailedToCreate is passed in but
        /// never touched, so failure shows only as a null return.
        /// </summary>
        private Texture RenderScreenSnapShot_DepthTexture(int sw, int sh, bool cullFrontFace, ref bool resetDeviceRequired, ref bool textureFailedToCreate)
        {
            return this.RenderScreenSnapShot_DepthTexture2(sw, sh, cullFrontFace, ref resetDeviceRequired);
        }

        /// <summary>
        /// Draws the screen quad through the AO effect loopMax times. Each pass reads the two depth
        /// textures and the normal texture. The red channel of each pass is summed per pixel, and
        /// the average is written back into renderToTexture. blurTexture is created here and handed
        /// back through the out parameter; nothing is drawn into it in this method. Returns null
        /// after device loss or an exception.
        /// </summary>
        private Texture RenderScreenSnapShot_AOTexture(int sw, int sh, ref bool resetDeviceRequired, ref bool textureFailedToCreate, Texture txDepth, Texture txDepth2, Texture txNormal, VertexBuffer squareVertexBuffer, out Texture blurTexture)
        {
            RenderToSurface renderToSurface = null;
            Surface surface = null;
            Texture renderToTexture = null;

            blurTexture = null;

            Matrix matView;
            Matrix matProj;

            matView = this.matView;
            matProj = this.matProj;

            System.Drawing.Size sz;
            Viewport viewport;

            int numPixels;
            int[] pixelsMerge;
            byte[] pixels;

            // Number of AO passes that get averaged; the sums and the divisor both depend on it.
            int loopMax = 8;

            SlimDX.Direct3D9.Effect effect = null;
            EffectHandle technique = null;

            try
            {
                sz = new System.Drawing.Size(sw, sh);

                renderToSurface = new RenderToSurface(this.device, sz.Width, sz.Height, Format.A8R8G8B8, Format.D16);
                // Allocated before the render target, so a failure on the following lines still
                // leaves it to be released by the null-return branch.
                blurTexture = new Texture(this.device, sw, sh, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                renderToTexture = new Texture(this.device, sw, sh, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                surface = renderToTexture.GetSurfaceLevel(0);

                viewport = new Viewport();
                viewport.Width = sz.Width;
                viewport.Height = sz.Height;
                viewport.MaxZ = 1;


                // pixelsMerge holds one running sum per pixel, and pixels holds one pass read back
                // as 4 bytes per pixel.
                numPixels = sw * sh;
                pixelsMerge = new int[numPixels];
                pixels = new byte[4 * numPixels];

                // Each pass starts a new scene on the same surface and overwrites the previous
                // pass, which is why its values are summed right after EndScene.
                for (int loop = 0; loop < loopMax; loop++)
                {
                    Result result = renderToSurface.BeginScene(surface, viewport);
                    Character.UpdateEffectValues(this);

                    if (result == ResultCode.DeviceLost)
                    {
                        resetDeviceRequired = true;
                        this.msgErrorScreenSnapshot = "Device lost when generating AO map.";
                        break;
                    }

                    // If the effect is missing, nothing is drawn, so the pass reads back zeros and
                    // lowers the average.
                    System.Drawing.Color c = System.Drawing.Color.FromArgb(0, 0, 0, 0);
                    this.device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, c, 1.0F, 0);

                    // From the second pass on, this.matProj already holds the matrix built here,
                    // and its M11 and M22 are unchanged, so every pass gets the same orthographic
                    // matrix.
                    if (this.orthographicView)
                    {
                        float tempx, tempy;
                        Matrix matProjTemp;
                        tempx = 1.0F / this.matProj.M11;
                        tempy = 1.0F / this.matProj.M22;
                        matProjTemp = Matrix.Identity;
                        matProjTemp.M11 = 1.0F / tempx;
                        matProjTemp.M22 = 1.0F / tempy;
                        matProjTemp.M33 = 1.0F / (this.farViewPlanePos - this.nearViewPlanePos);
                        matProjTemp.M43 = -this.nearViewPlanePos / (this.farViewPlanePos - this.nearViewPlanePos);

                        this.device.SetTransform(TransformState.Projection, matProjTemp);
                        this.matProj = matProjTemp;
                    }
                    else
                    {
                        Matrix matProjTemp = Matrix.PerspectiveFovLH(this.eyeViewAngle, (float)sz.Width / (float)sz.Height, this.nearViewPlanePos, this.farViewPlanePos);

                        this.device.SetTransform(TransformState.Projection, matProjTemp);
                        this.matProj = matProjTemp;
                    }

                    Character.GetAOTextureEffect(this.device, out effect, out technique);

                    if (effect != null)
                    {
                        // The far-plane corners are computed from selectedPresentTarget settings.
                        // Example: far plane 100, view angle π/2 and a 1024 x 512 snapshot give y
                        // = 100 · tan(π/4) = 100 and x = 2 · 100 = 200. In orthographic view both
                        // stay 0.
                        float _cam_far_width = ((float)sw / (float)sh);

                        float _cam_far_height = selectedPresentTarget.farViewPlanePos;

                        float _cam_far_x = 0.0f;
                        float _cam_far_y = 0.0f;

                        if (selectedPresentTarget.orthographicView == false)
                        {
                            _cam_far_y = _cam_far_height * (float)Math.Tan(0.5f * selectedPresentTarget.eyeViewAngle);
                            _cam_far_x = _cam_far_width * _cam_far_y;
                        }

                        // The four corners are (±x, ±y, far, 0); in orthographic view all four are
                        // (0, 0, far, 0).
                        Vector4[] RayTemp = new Vector4[4];
                        RayTemp[0] = new Vector4(-_cam_far_x, -_cam_far_y, _cam_far_height, 0);
                        RayTemp[1] = new Vector4(-_cam_far_x, _cam_far_y, _cam_far_height, 0);
                        RayTemp[2] = new Vector4(_cam_far_x, -_cam_far_y, _cam_far_height, 0);
                        RayTemp[3] = new Vector4(_cam_far_x, _cam_far_y, _cam_far_height, 0);

                        effect.Technique = technique;
                        // The quad comes from squareVertexBuffer in SCRVertex format and is drawn
                        // as a two-triangle strip below.
                        this.device.VertexFormat = SCRVertex.Format;
                        this.device.SetStreamSource(0, squareVertexBuffer, 0, SCRVertex.Size);

                        Texture randomTexture = AnimationDesignGraphicWindow.SnapShotFormDerived.GetRandomNormalMap(this.device);

                        effect.SetTexture("DepthMap", txDepth);
                        effect.SetTexture("DepthMapBackFace", txDepth2);

                        // Tells the effect whether a back-face depth texture was passed at all.
                        effect.SetValue("DepthMapBackFaceExists", (txDepth2 != null));

                        effect.SetTexture("g_random", randomTexture);
                        effect.SetTexture("g_normal", txNormal);

                        // Computed from the projection set for this pass, not the one restored
                        // after the loop.
                        effect.SetValue("ProjInvert", Matrix.Invert(this.matProj));
                        effect.SetValue("gFrustumCorners0",  RayTemp[0]);
                        effect.SetValue("gFrustumCorners1",  RayTemp[1]);
                        effect.SetValue("gFrustumCorners2",  RayTemp[2]);
                        effect.SetValue("gFrustumCorners3",  RayTemp[3]);
                        // Texel-to-NDC and texel-size steps. Example: sw = 1024 gives 2/1024 =
                        // 0.001953125 and 1/1024 = 0.0009765625.
                        effect.SetValue("BackBufferWidthFactor",   (float)2.0f / (float)sw);
                        effect.SetValue("BackBufferHeightFactor",  (float)2.0f / (float)sh);

                        effect.SetValue("BackBufferWidthFactorOne", (float)(1.0f / (float)sw));
                        effect.SetValue("BackBufferHeightFactorOne",(float)(1.0f / (float)sh));

                        effect.SetValue("g_screen_sizeW", sw);
                        effect.SetValue("g_screen_sizeH", sh);

                        System.Drawing.SizeF viewSize = selectedPresentTarget.GetViewSize();

                        // The mean of the view width and view height.
                        effect.SetValue("ViewSize", 0.5f * (viewSize.Width + viewSize.Height));

                        effect.SetValue("OrthoView", this.orthographicView);

                        effect.SetValue("Zn", this.nearViewPlanePos);
                        effect.SetValue("Zf", this.farViewPlanePos);
                        // View-space Z of the eye look-at point under the current view matrix.
                        effect.SetValue("Ze", Vector3.TransformCoordinate(vEyeLookAtPt, this.matView).Z);

                        effect.SetValue("ShowRawAO", SnapShotForm.ShowRawAO);
                        effect.SetValue("ShowNormalMap", SnapShotForm.ShowNormalMap);
                        effect.SetValue("ShowNormalMapWorld", SnapShotForm.ShowNormalMapWorld);
                        effect.SetValue("xi", SnapShotForm.xi);
                        effect.SetValue("yi", SnapShotForm.yi);
                        effect.SetValue("zi", SnapShotForm.zi);

                        // The sample radius works out to g_sample_rad on every pass.
                        float loopRad = (loop < (loopMax / 4)) ? 1.0f * SnapShotForm.g_sample_rad : SnapShotForm.g_sample_rad;

                        effect.SetValue("g_sample_rad", loopRad);
                        effect.SetValue("g_intensity", SnapShotForm.g_intensity);
                        effect.SetValue("g_scale", SnapShotForm.g_scale);
                        effect.SetValue("g_bias", SnapShotForm.g_bias);

                        // The seed is the current millisecond plus the pass index, so passes started
                        // within the same millisecond still get different random values.
                        Random rand = new Random(System.DateTime.Now.Millisecond + loop);

                        // randX and randY fall in [0, 1), and the four randRd values in [0.5,
                        // 1.5).
                        effect.SetValue("randX", (float)rand.NextDouble());
                        effect.SetValue("randY", (float)rand.NextDouble());

                        effect.SetValue("randRd0", 0.5f + (float)rand.NextDouble());
                        effect.SetValue("randRd1", 0.5f + (float)rand.NextDouble());
                        effect.SetValue("randRd2", 0.5f + (float)rand.NextDouble());
                        effect.SetValue("randRd3", 0.5f + (float)rand.NextDouble());


                        int cPasses = effect.Begin(FX.None);

                        for (int iPass = 0; iPass < cPasses; iPass++)
                        {
                            // Begin the pass.
                            effect.BeginPass(iPass);
                            // Two primitives from a triangle strip use the four vertices of
                            // squareVertexBuffer.
                            this.device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                            // End the pass.
                            effect.EndPass();
                        }
                        effect.End();
                    }

                    // On device loss both textures are released and nulled before leaving the
                    // loop, so the branch at the end does not release them again.
                    if (renderToSurface.EndScene(Filter.None) == ResultCode.DeviceLost)
                    {
                        resetDeviceRequired = true;
                        this.msgErrorScreenSnapshot = "Device lost when generating AO map.";

                        renderToTexture.Dispose();
                        renderToTexture = null;

                        blurTexture.Dispose();
                        blurTexture = null;
                        break;
                    }
                    else
                    {
                        // Reads the finished pass as one block of 4 bytes per pixel, starting at
                        // the first texel.
                        DataRectangle data = renderToTexture.LockRectangle(0, LockFlags.ReadOnly | LockFlags.NoSystemLock | LockFlags.DoNotCopyData);

                        data.Data.Seek(0, SeekOrigin.Begin);
                        data.Data.Read(pixels, 0, pixels.Length);

                        renderToTexture.UnlockRectangle(0);

                        for (int index = 0; index < numPixels; index++)
                        {
                            int byteOffset = 4 * index;
                            // In A8R8G8B8 memory order (B, G, R, A), offset 2 is red. Eight passes
                            // add up to at most 8 · 255 = 2040 per pixel.
                            pixelsMerge[index] += pixels[byteOffset + 2];
                        }
                    }
                }

                // Skipped when the loop stopped on device loss, because the sums are then
                // incomplete.
                if (!resetDeviceRequired)
                {
                    for (int index = 0; index < numPixels; index++)
                    {
                        int byteOffset = 4 * index;

                        // Rounds the mean to the nearest value. Example: a sum of 1004 over 8
                        // passes gives 125.5 + 0.5 = 126, and a sum of 1003 gives 125.875, which
                        // truncates to 125.
                        byte c = (byte)(((float)pixelsMerge[index] / (float)loopMax) + 0.5f);

                        // The result keeps only red; blue, green and alpha are written as 0.
                        pixels[byteOffset + 0] = 0;
                        pixels[byteOffset + 1] = 0;
                        pixels[byteOffset + 2] = c;
                        pixels[byteOffset + 3] = 0;
                    }

                    DataRectangle data = renderToTexture.LockRectangle(0, LockFlags.None);

                    data.Data.Seek(0, SeekOrigin.Begin);
                    data.Data.WriteRange(pixels, 0, pixels.Length);

                    renderToTexture.UnlockRectangle(0);
                }
            }
            catch (System.Exception e)
            {
                // Textures created before the exception are left for the null-return branch below
                // to release.
                this.myMessageBox.Show("Failed to create AO map.\r" + e.Message + "\r" + e.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                if (AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(e.ToString());
                textureFailedToCreate = true;
                this.msgErrorScreenSnapshot_Texture = "Failed when generating AO map.";
            }

            // Puts the fields and device transforms back to the values captured on entry, whatever
            // happened in the try block.
            this.matView = matView;
            this.device.SetTransform(TransformState.View, matView);
            this.matProj = matProj;
            this.device.SetTransform(TransformState.Projection, matProj);



            if (renderToSurface != null)
                renderToSurface.Dispose();

            if (surface != null)
                surface.Dispose();

            // Any texture still held is released, so the caller gets null and no texture to
            // dispose.
            if (resetDeviceRequired || textureFailedToCreate)
            {
                if (renderToTexture != null)
                    renderToTexture.Dispose();

                if (blurTexture != null)
                    blurTexture.Dispose();

                return null;
            }

            // The caller owns both the averaged AO texture and the blurTexture passed out.
            return renderToTexture;
        }
    }
}
