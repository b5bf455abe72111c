/*
 * Renders off-screen snapshot layers for the graphic window: a normal pass, a depth pass with
 * optional front-face culling, an R32F depth texture filled from cached float arrays, and an
 * ambient-occlusion texture averaged over several full-screen shader passes. Each render method
 * saves matView and matProj and sets shared window state for the requested width and height. That
 * state is the mode flags, usingNonDeviceRenderParameters and the present target's back-buffer
 * size references. It then draws into a RenderToSurface bound to a new managed texture and
 * afterwards restores matrices and state. Failures surface through the ref flags
 * resetDeviceRequired and textureFailedToCreate and the message fields, and a failed call returns
 * null.
 */
#define PrintScreen
#define AllowSnapshot

using DevExpress.XtraEditors;
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Draws the scene at sw by sh into a new A8R8G8B8 texture while renderingNormalMap is set,
        /// and returns it for the caller to own. It returns null if the device is lost at
        /// BeginScene or EndScene or if any step throws.
        /// </summary>
        private Texture RenderScreenSnapShot_NormalTexture(int sw, int sh, ref bool resetDeviceRequired, ref bool textureFailedToCreate)
        {
            renderingNormalMap = true;
            RenderToSurface renderToSurface = null;
            Surface renderToSurfaceBackBuffer = null;
            Texture renderingTexture = null;
            // The present target's back-buffer size references point at sw and sh only for this
            // call and are reset to null at the end, so code that reads them during RenderObjects
            // sees the snapshot size rather than the window's.
            SelectedPresentTarget.refBackBufferWidth = new ReferenceInt(sw);
            SelectedPresentTarget.refBackBufferHeight = new ReferenceInt(sh);
            // The projection is rebuilt below, so both matrices are saved here and written back to
            // the fields and the device after the try/catch, whether rendering succeeded or not.
            Matrix captureMatViewOrg = matView;
            Matrix captureMatProjOrg = matProj;
            try
            {
                usingNonDeviceRenderParameters = true;
                nonDevicePresentationParameterWidth = sw;
                nonDevicePresentationParameterHeight = sh;
                Size a = new Size(sw, sh);
                // RenderToSurface supplies a D16 depth buffer of the same size, and level 0 of the
                // managed texture is the colour target it draws into.
                renderToSurface = new RenderToSurface(device, a.Width, a.Height, Format.A8R8G8B8, Format.D16);
                renderingTexture = new Texture(device, sw, sh, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                renderToSurfaceBackBuffer = renderingTexture.GetSurfaceLevel(0);
                // The viewport covers the whole texture, and its X, Y and MinZ keep their default
                // of zero, so depth spans 0 to 1.
                Viewport viewport = default(Viewport);
                viewport.Width = a.Width;
                viewport.Height = a.Height;
                viewport.MaxZ = 1;
                Result result = renderToSurface.BeginScene(renderToSurfaceBackBuffer, viewport);
                Character.UpdateEffectValues(this);
                // When BeginScene reports device loss the scene is never drawn or ended, and the
                // texture is disposed at the end because resetDeviceRequired is now true.
                if (result == ResultCode.DeviceLost)
                {
                    resetDeviceRequired = true;
                    msgErrorScreenSnapshot = "Device lost when generating normal map.";
                }
                else
                {
                    // The target is cleared to alpha 0 and depth to 1, so pixels that
                    // RenderObjects leaves untouched stay fully transparent.
                    Color bg = Color.Transparent;
                    device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, bg, 1, 0);
                    // The orthographic branch keeps the current projection's x and y scales,
                    // because the two reciprocals cancel. It only rebuilds the depth mapping so
                    // that near maps to 0 and far maps to 1. With near 1 and far 11, M33 is 0.1
                    // and M43 is -0.1, so z = 1 gives 0 and z = 11 gives 1.
                    if (orthographicView)
                    {
                        float xScale, yScale;
                        float scaleX = 1 / matProj.M11;
                        float scaleY = 1 / matProj.M22;
                        xScale = scaleX;
                        yScale = scaleY;
                        Matrix mp = Matrix.Identity;
                        mp.M11 = 1 / xScale;
                        mp.M22 = 1 / yScale;
                        mp.M33 = 1 / (farViewPlanePos - nearViewPlanePos);
                        mp.M43 = -nearViewPlanePos / (farViewPlanePos - nearViewPlanePos);
                        device.SetTransform(TransformState.Projection, mp);
                        matProj = mp;
                    }
                    else
                    {
                        // The perspective projection takes its aspect ratio from the snapshot
                        // size, not from the window. For example, 1920 by 1080 gives 1.777, so a
                        // snapshot whose shape differs from the window is not stretched.
                        Matrix mp = Matrix.PerspectiveFovLH(eyeViewAngle, (float)a.Width / (float)a.Height, nearViewPlanePos, farViewPlanePos);
                        device.SetTransform(TransformState.Projection, mp);
                        matProj = mp;
                    }
                    RenderObjects();
                    if (renderToSurface.EndScene(Filter.None) == ResultCode.DeviceLost)
                    {
                        resetDeviceRequired = true;
                        msgErrorScreenSnapshot = "Device lost when generating normal map.";
                    }
                }
            }
            catch (Exception e)
            {
                // The error is shown to the user and recorded in textureFailedToCreate, and the
                // restore and dispose steps below still run because they follow the catch block.
                myMessageBox.Show("Failed to create normal map." + "\r" + e.Message + "\r" + e.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                if (DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
                textureFailedToCreate = true;
                msgErrorScreenSnapshot_Texture = "Failed when generating normal map.";
            }
            matView = captureMatViewOrg;
            device.SetTransform(TransformState.View, captureMatViewOrg);
            matProj = captureMatProjOrg;
            device.SetTransform(TransformState.Projection, captureMatProjOrg);
            // Only the helper objects are released here. The texture itself is disposed only on
            // failure; otherwise ownership passes to the caller.
            if (renderToSurface != null)
            {
                renderToSurface.Dispose();
            }
            if (renderToSurfaceBackBuffer != null)
            {
                renderToSurfaceBackBuffer.Dispose();
            }
            usingNonDeviceRenderParameters = false;
            SelectedPresentTarget.refBackBufferWidth = null;
            SelectedPresentTarget.refBackBufferHeight = null;
            renderingNormalMap = false;
            // Both flags are ref parameters, so a true value passed in by the caller also makes
            // this call drop its texture and return null.
            if (resetDeviceRequired || textureFailedToCreate)
            {
                if (renderingTexture != null)
                {
                    renderingTexture.Dispose();
                }
                return null;
            }
            return renderingTexture;
        }

        /// <summary>
        /// Follows the same steps as the normal pass, but renderingDepthMap and
        /// renderingDepthMap_CullFrontFace are set for RenderObjects and the target is cleared to
        /// opaque black. There is no textureFailedToCreate parameter. On an exception the texture
        /// is disposed and set to null, so the caller gets null while resetDeviceRequired stays
        /// unchanged.
        /// </summary>
        private Texture RenderScreenSnapShot_DepthTexture2(int sw, int sh, bool cullFrontFace, ref bool resetDeviceRequired)
        {
            renderingDepthMap = true;
            renderingDepthMap_CullFrontFace = cullFrontFace;
            RenderToSurface renderToSurface = null;
            Surface renderToSurfaceBackBuffer = null;
            Texture renderingTexture = null;
            SelectedPresentTarget.refBackBufferWidth = new ReferenceInt(sw);
            SelectedPresentTarget.refBackBufferHeight = new ReferenceInt(sh);
            Matrix captureMatViewOrg = matView;
            Matrix captureMatProjOrg = matProj;
            try
            {
                usingNonDeviceRenderParameters = true;
                nonDevicePresentationParameterWidth = sw;
                nonDevicePresentationParameterHeight = sh;
                Size a = new Size(sw, sh);
                renderToSurface = new RenderToSurface(device, a.Width, a.Height, Format.A8R8G8B8, Format.D16);
                renderingTexture = new Texture(device, sw, sh, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                renderToSurfaceBackBuffer = renderingTexture.GetSurfaceLevel(0);
                Viewport viewport = default(Viewport);
                viewport.Width = a.Width;
                viewport.Height = a.Height;
                viewport.MaxZ = 1;
                Result result = renderToSurface.BeginScene(renderToSurfaceBackBuffer, viewport);
                Character.UpdateEffectValues(this);
                if (result == ResultCode.DeviceLost)
                {
                    resetDeviceRequired = true;
                    msgErrorScreenSnapshot = "Device lost when generating normal map.";
                }
                else
                {
                    // The clear colour has alpha 255 with zero colour channels, which differs from
                    // the transparent clear used by the normal pass.
                    Color bg = Color.FromArgb(255, 0, 0, 0);
                    device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, bg, 1, 0);
                    if (orthographicView)
                    {
                        float xScale, yScale;
                        float scaleX = 1 / matProj.M11;
                        float scaleY = 1 / matProj.M22;
                        xScale = scaleX;
                        yScale = scaleY;
                        Matrix mp = Matrix.Identity;
                        mp.M11 = 1 / xScale;
                        mp.M22 = 1 / yScale;
                        mp.M33 = 1 / (farViewPlanePos - nearViewPlanePos);
                        mp.M43 = -nearViewPlanePos / (farViewPlanePos - nearViewPlanePos);
                        device.SetTransform(TransformState.Projection, mp);
                        matProj = mp;
                    }
                    else
                    {
                        Matrix mp = Matrix.PerspectiveFovLH(eyeViewAngle, (float)a.Width / (float)a.Height, nearViewPlanePos, farViewPlanePos);
                        device.SetTransform(TransformState.Projection, mp);
                        matProj = mp;
                    }
                    RenderObjects();
                    // If the device is lost at EndScene, the texture is disposed at once and set
                    // to null, so the final check has nothing left to dispose.
                    if (renderToSurface.EndScene(Filter.None) == ResultCode.DeviceLost)
                    {
                        resetDeviceRequired = true;
                        msgErrorScreenSnapshot = "Device lost when generating normal map.";
                        renderingTexture.Dispose();
                        renderingTexture = null;
                    }
                }
            }
            catch (Exception e)
            {
                myMessageBox.Show("Failed to create normal map." + "\r" + e.Message + "\r" + e.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                if (DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
                msgErrorScreenSnapshot = "Device lost when generating normal map.";
                if (renderingTexture != null)
                {
                    renderingTexture.Dispose();
                }
                renderingTexture = null;
            }
            matView = captureMatViewOrg;
            device.SetTransform(TransformState.View, captureMatViewOrg);
            matProj = captureMatProjOrg;
            device.SetTransform(TransformState.Projection, captureMatProjOrg);
            if (renderToSurface != null)
            {
                renderToSurface.Dispose();
            }
            if (renderToSurfaceBackBuffer != null)
            {
                renderToSurfaceBackBuffer.Dispose();
            }
            usingNonDeviceRenderParameters = false;
            SelectedPresentTarget.refBackBufferWidth = null;
            SelectedPresentTarget.refBackBufferHeight = null;
            renderingDepthMap = false;
            // A resetDeviceRequired that was already true on entry also yields null here.
            if (resetDeviceRequired)
            {
                if (renderingTexture != null)
                {
                    renderingTexture.Dispose();
                }
                return null;
            }
            return renderingTexture;
        }

        /// <summary>
        /// Reads level 0 of the texture as one 4-byte float per pixel and unprojects every pixel
        /// whose value is below 0.99999 through the inverse projection and view. It then shows the
        /// smallest and largest world-space Y. Pixel (w = 2, h = 1) of a 4 by 2 texture maps to x =
        /// 2 · 0.25 · 2 − 1 = 0 and y = 1 − 2 · 0.5 · 1 = 0.
        /// </summary>
        private void TestDepthData(Texture texture)
        {
            Surface bbSurface = texture.GetSurfaceLevel(0);
            int bbWidth = bbSurface.Description.Width;
            int bbHeight = bbSurface.Description.Height;
            bbSurface.Dispose();
            // fdata holds one value per pixel in row order, at index h * bbWidth + w.
            float[] fdata = new float[bbWidth * bbHeight];
            DataRectangle data = texture.LockRectangle(0, LockFlags.None);
            float min = float.MaxValue;
            float max = float.MinValue;
            for (int h = 0; h < bbHeight; ++h)
            {
                for (int w = 0; w < bbWidth; ++w)
                {
                    byte[] rgba = new byte[4];
                    // Rows are located with data.Pitch rather than bbWidth * 4, because a locked
                    // row can be wider than its pixels.
                    data.Data.Seek(h * data.Pitch + w * 4, System.IO.SeekOrigin.Begin);
                    data.Data.Read(rgba, 0, 4);
                    fdata[h * bbWidth + w] = BitConverter.ToSingle(rgba, 0);
                    float pixelValue = fdata[h * bbWidth + w];
                    // Values of 0.99999 or more are skipped and do not affect min or max.
                    if (pixelValue < 0.99999f)
                    {
                        Vector3 pixelCoordinates = new Vector3();
                        pixelCoordinates.Z = pixelValue;
                        float xLocation = 2.0f * (1.0f / bbWidth);
                        float yLocation = 2.0f * (1.0f / bbHeight);
                        pixelCoordinates.X = xLocation * w - 1.0f;
                        pixelCoordinates.Y = 1.0f - yLocation * h;
                        Vector4 tmp = new Vector4(pixelCoordinates.X, pixelCoordinates.Y, pixelCoordinates.Z, 1.0f);
                        // Multiplying by the inverse projection gives a homogeneous point.
                        // Dividing by W yields view space, and the inverse view then takes tmp4
                        // into world space, whose Y feeds min and max.
                        Vector4 tmp2 = Vector4.Transform(tmp, Matrix.Invert(matProj));
                        Vector3 tmp3 = (1.0f / tmp2.W) * new Vector3(tmp2.X, tmp2.Y, tmp2.Z);
                        Vector3 tmp4 = Vector3.TransformCoordinate(tmp3, Matrix.Invert(matView));
                        Vector3 tmp5 = Vector3.TransformCoordinate(pixelCoordinates, Matrix.Invert(matProj));
                        Vector3 tmp6 = Vector3.TransformCoordinate(tmp5, Matrix.Invert(matView));
                        if (min > tmp4.Y)
                        {
                            min = tmp4.Y;
                        }
                        if (max < tmp4.Y)
                        {
                            max = tmp4.Y;
                        }
                    }
                }
            }
            MessageBox.Show(min.ToString() + "\r" + max.ToString());
            // The rectangle stays locked while the message box is open and is only released
            // afterwards.
            texture.UnlockRectangle(0);
        }

        /// <summary>
        /// Builds an R32F texture without rendering, from the cached float array
        /// snapShot_DepthsBackFace when cullFrontFace is set and from snapShot_Depths otherwise.
        /// The field is cleared as it is taken, so each cached array is used once. If nothing is
        /// cached, null is returned and neither flag is touched.
        /// </summary>
        private Texture RenderScreenSnapShot_DepthTexture_New(int sw, int sh, bool cullFrontFace,
                ref bool resetDeviceRequired, ref bool textureFailedToCreate)
        {
            float[] fdata = null;
            if (cullFrontFace)
            {
                if (snapShot_DepthsBackFace == null)
                {
                    return null;
                }
                fdata = snapShot_DepthsBackFace;
                snapShot_DepthsBackFace = null;
            }
            else
            {
                if (snapShot_Depths == null)
                {
                    return null;
                }
                fdata = snapShot_Depths;
                snapShot_Depths = null;
            }


            Texture depthTexture = null;
            try
            {
                // The two progress flags are set around the texture upload, and snapshotForm is
                // refreshed after each one so its progress display can advance.
                renderingScrSnapShot_DepthMapDone1 = true;
                snapshotForm.UpdateProgress();

                depthTexture = new Texture(device, sw, sh, 1, Usage.None, Format.R32F, Pool.Managed);
                DataRectangle data = depthTexture.LockRectangle(0, LockFlags.None);
                data.Data.Seek(0, System.IO.SeekOrigin.Begin);
                // The array is written as one contiguous run from the start of level 0, so it is
                // expected to hold sw * sh floats in row order.
                data.Data.WriteRange(fdata);
                depthTexture.UnlockRectangle(0);

                renderingScrSnapShot_DepthMapDone2 = true;
                snapshotForm.UpdateProgress();
            }
            catch (Exception e)
            {
                myMessageBox.Show("Failed to create snapshot depth buffer." + "\r" + e.Message + "\r" + e.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                if (DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
                textureFailedToCreate = true;
                msgErrorScreenSnapshot_Texture = "Failed when generating depth map.";
            }

            // As in the render passes, a reset flag the caller already set also discards the
            // texture.
            if (resetDeviceRequired || textureFailedToCreate)
            {
                if (depthTexture != null)
                {
                    depthTexture.Dispose();
                }
                return null;
            }
            return depthTexture;
        }

        /// <summary>
        /// Callers reach the depth pass through here, and it forwards to
        /// RenderScreenSnapShot_DepthTexture2. textureFailedToCreate is therefore never set by this
        /// path; a failure shows up only as a null result.
        /// </summary>
        private Texture RenderScreenSnapShot_DepthTexture(int sw, int sh, bool cullFrontFace,
            ref bool resetDeviceRequired, ref bool textureFailedToCreate)
        {
            return RenderScreenSnapShot_DepthTexture2(sw, sh, cullFrontFace, ref resetDeviceRequired);
        }

        /// <summary>
        /// Runs numIters full-screen passes of the AO effect over squareVertexBuffer, each with new
        /// random offsets and radius factors. After each pass it reads the target back and adds its
        /// red byte per pixel, then writes the rounded average into the texture as red only.
        /// blurTexture is allocated at the same size and handed out through the out parameter, but
        /// nothing here draws into it.
        /// </summary>
        private Texture RenderScreenSnapShot_AOTexture(int sw, int sh,
                ref bool resetDeviceRequired, ref bool textureFailedToCreate,
                Texture txDepth, Texture txDepth2, Texture txNormal,
                VertexBuffer squareVertexBuffer, out Texture blurTexture)
        {
            RenderToSurface renderToSurface = null;
            Bitmap bitmap = null;
            Surface renderToSurfaceBackBuffer = null;
            Texture renderingTexture = null;
            blurTexture = null;
            Matrix captureMatViewOrg = matView;
            Matrix captureMatProjOrg = matProj;
            try
            {
                Size a = new Size(sw, sh);
                renderToSurface = new RenderToSurface(device, a.Width, a.Height, Format.A8R8G8B8, Format.D16);
                blurTexture = new Texture(device, sw, sh, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                renderingTexture = new Texture(device, sw, sh, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                renderToSurfaceBackBuffer = renderingTexture.GetSurfaceLevel(0);
                Viewport viewport = default(Viewport);
                viewport.Width = a.Width;
                viewport.Height = a.Height;
                viewport.MaxZ = 1;

                // fdata holds per-pixel sums of red bytes, which can reach at most 8 · 255 = 2040,
                // so an int is enough.
                int numSamples = sw * sh;
                int[] fdata = new int[numSamples];
                byte[] rgba32;
                rgba32 = new byte[4 * numSamples];
                // The seed is the current millisecond (0 to 999), so the random offsets differ
                // between runs.
                Random rand = new Random(DateTime.Now.Millisecond);

                int numIters = 8;
                for (int i = 0; i < numIters; i++)
                {
                    Result result = renderToSurface.BeginScene(renderToSurfaceBackBuffer, viewport);

                    Character.UpdateEffectValues(this);
                    // Device loss at BeginScene leaves the loop early. Because resetDeviceRequired
                    // is then set, averaging is skipped and both textures are disposed at the end.
                    if (result == ResultCode.DeviceLost)
                    {
                        resetDeviceRequired = true;
                        msgErrorScreenSnapshot = "Device lost when generating AO map.";
                        break;
                    }
                    Color bg = Color.FromArgb(0, 0, 0, 0);
                    device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, bg, 1, 0);
                    // The projection is rebuilt on every iteration. In orthographic mode M11 and
                    // M22 are read back from the matrix set by the previous iteration, and since
                    // the reciprocals cancel, the scales stay the same each time.
                    if (orthographicView)
                    {
                        float xScale, yScale;
                        float scaleX = 1 / matProj.M11;
                        float scaleY = 1 / matProj.M22;
                        xScale = scaleX;
                        yScale = scaleY;
                        Matrix mp = Matrix.Identity;
                        mp.M11 = 1 / xScale;
                        mp.M22 = 1 / yScale;
                        mp.M33 = 1 / (farViewPlanePos - nearViewPlanePos);
                        mp.M43 = -nearViewPlanePos / (farViewPlanePos - nearViewPlanePos);
                        device.SetTransform(TransformState.Projection, mp);
                        matProj = mp;
                    }
                    else
                    {
                        Matrix mp = Matrix.PerspectiveFovLH(eyeViewAngle, (float)a.Width / (float)a.Height, nearViewPlanePos, farViewPlanePos);
                        device.SetTransform(TransformState.Projection, mp);
                        matProj = mp;
                    }

                    Effect effect;
                    EffectHandle technique;
                    // If no effect is returned, nothing is drawn in that iteration. The cleared
                    // target, with red 0, is still read back and adds zero to every sum, which
                    // lowers the average.
                    Character.GetAOTextureEffect(device, out effect, out technique);
                    if (effect != null)
                    {
                        // The frustum corners lie on the far plane, at half height zFog · tan(fov
                        // / 2) and half width aspect times that. With far 100, a 90° field of view
                        // and aspect 1.5, the half height is 100 and the half width is 150. In
                        // orthographic mode both stay 0, so all four corners are (0, 0, far).
                        float aspectRatio = (float)sw / (float)sh;
                        float zFog = selectedPresentTarget.farViewPlanePos;
                        float tanFovDiv2 = 0.0f;
                        float halfWidth = 0.0f;
                        if (!selectedPresentTarget.orthographicView)
                        {
                            tanFovDiv2 = zFog * (float)Math.Tan(0.5f * selectedPresentTarget.eyeViewAngle);
                            halfWidth = aspectRatio * tanFovDiv2;
                        }
                        // The corners are ordered bottom-left, top-left, bottom-right, top-right,
                        // and each has W = 0.
                        Vector4[] frustumCorners = new Vector4[4];
                        frustumCorners[0] = new Vector4(-halfWidth, -tanFovDiv2, zFog, 0.0f);
                        frustumCorners[1] = new Vector4(-halfWidth, +tanFovDiv2, zFog, 0.0f);
                        frustumCorners[2] = new Vector4(+halfWidth, -tanFovDiv2, zFog, 0.0f);
                        frustumCorners[3] = new Vector4(+halfWidth, +tanFovDiv2, zFog, 0.0f);
                        effect.Technique = technique;
                        // The quad is drawn as a two-triangle strip from stream 0, so
                        // squareVertexBuffer must hold at least four SCRVertex entries laid out in
                        // that format.
                        device.VertexFormat = AbstractGraphicWindow.SCRVertex.Format;
                        device.SetStreamSource(0, squareVertexBuffer, 0, AbstractGraphicWindow.SCRVertex.Size);
                        Texture randomTexture = SnapShotFormDerived.GetRandomNormalMap(device);
                        effect.SetTexture("DepthMap", txDepth);
                        effect.SetTexture("DepthMapBackFace", txDepth2);
                        effect.SetValue("DepthMapBackFaceExists", txDepth2 != null);
                        effect.SetTexture("g_random", randomTexture);
                        effect.SetTexture("g_normal", txNormal);
                        // Provide the projection inversion
                        effect.SetValue("ProjInvert", Matrix.Invert(matProj));
                        effect.SetValue("gFrustumCorners0", frustumCorners[0]);
                        effect.SetValue("gFrustumCorners1", frustumCorners[1]);
                        effect.SetValue("gFrustumCorners2", frustumCorners[2]);
                        effect.SetValue("gFrustumCorners3", frustumCorners[3]);
                        // These are one pixel's size in clip space (2/size) and in texture space
                        // (1/size). For sw = 800 they are 0.0025 and 0.00125.
                        effect.SetValue("BackBufferWidthFactor", 2f / sw);
                        effect.SetValue("BackBufferHeightFactor", 2f / sh);
                        effect.SetValue("BackBufferWidthFactorOne", 1f / sw);
                        effect.SetValue("BackBufferHeightFactorOne", 1f / sh);
                        effect.SetValue("g_screen_sizeW", sw);
                        effect.SetValue("g_screen_sizeH", sh);
                        SizeF viewSize = selectedPresentTarget.GetViewSize();
                        // A single size is passed to the effect, the mean of the view's width and
                        // height.
                        effect.SetValue("ViewSize", 0.5f * (viewSize.Width + viewSize.Height));
                        effect.SetValue("OrthoView", orthographicView);
                        effect.SetValue("Zn", nearViewPlanePos);
                        effect.SetValue("Zf", farViewPlanePos);
                        // The look-at point is taken into view space, so Ze is its depth along the
                        // view axis.
                        effect.SetValue("Ze", Vector3.TransformCoordinate(vEyeLookAtPt, matView).Z);
                        effect.SetValue("ShowRawAO", SnapShotForm.ShowRawAO);
                        effect.SetValue("ShowNormalMap", SnapShotForm.ShowNormalMap);
                        effect.SetValue("ShowNormalMapWorld", SnapShotForm.ShowNormalMapWorld);
                        effect.SetValue("xi", SnapShotForm.xi);
                        effect.SetValue("yi", SnapShotForm.yi);
                        effect.SetValue("zi", SnapShotForm.zi);
                        effect.SetValue("g_sample_rad", i < numIters / 4 ? 1f * SnapShotForm.g_sample_rad : SnapShotForm.g_sample_rad);
                        effect.SetValue("g_intensity", SnapShotForm.g_intensity);
                        effect.SetValue("g_scale", SnapShotForm.g_scale);
                        effect.SetValue("g_bias", SnapShotForm.g_bias);
                        // One generator is shared by all passes, so each pass gets its own
                        // offsets and radii. The randRd values lie in [0.5, 1.5).
                        effect.SetValue("randX", (float)rand.NextDouble());
                        effect.SetValue("randY", (float)rand.NextDouble());
                        // Each randRd value is drawn independently, so the four radius factors
                        // differ within a pass as well as between passes.
                        effect.SetValue("randRd0", .5f + (float)rand.NextDouble());
                        effect.SetValue("randRd1", .5f + (float)rand.NextDouble());
                        effect.SetValue("randRd2", .5f + (float)rand.NextDouble());
                        effect.SetValue("randRd3", .5f + (float)rand.NextDouble());
                        // Every pass the effect reports is run in order, and each one draws the
                        // same full-screen quad.
                        int numPasses = effect.Begin(FX.None);
                        for (int p = 0; p < numPasses; ++p)
                        {
                            effect.BeginPass(p);
                            device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
                            effect.EndPass();
                        }
                        effect.End();
                    }
                    if (renderToSurface.EndScene(Filter.None) == ResultCode.DeviceLost)
                    {
                        resetDeviceRequired = true;
                        msgErrorScreenSnapshot = "Device lost when generating AO map.";
                        renderingTexture.Dispose();
                        renderingTexture = null;
                        blurTexture.Dispose();
                        blurTexture = null;
                        break;
                    }
                    else
                    {
                        // In A8R8G8B8 memory order each pixel is B, G, R, A, so byte s + 2 is red,
                        // the only channel added to the sums.
                        DataRectangle data = renderingTexture.LockRectangle(0, LockFlags.DoNotCopyData | LockFlags.NoSystemLock | LockFlags.ReadOnly);
                        data.Data.Seek(0, System.IO.SeekOrigin.Begin);
                        data.Data.Read(rgba32, 0, rgba32.Length);
                        renderingTexture.UnlockRectangle(0);
                        for (int n = 0; n < numSamples; n++)
                        {
                            int s = 4 * n;
                            fdata[n] += rgba32[s + 2];
                        }
                    }
                }
                // After device loss the partial sums are discarded. Otherwise the readback of the
                // last pass is overwritten with the average.
                if (!resetDeviceRequired)
                {
                    for (int n = 0; n < numSamples; n++)
                    {
                        int s = 4 * n;
                        // The mean is rounded half up. Sums totalling 1020 over 8 passes give
                        // 127.5 + 0.5 = 128.
                        byte ao = (byte)((float)fdata[n] / (float)numIters + 0.5f);
                        // Blue, green and alpha are zeroed, so only red carries the AO value.
                        rgba32[s] = 0;
                        rgba32[s + 1] = 0;
                        rgba32[s + 2] = ao;
                        rgba32[s + 3] = 0;
                    }
                    DataRectangle data = renderingTexture.LockRectangle(0, LockFlags.None);
                    data.Data.Seek(0, System.IO.SeekOrigin.Begin);
                    data.Data.WriteRange(rgba32);
                    renderingTexture.UnlockRectangle(0);
                }
            }
            catch (Exception e)
            {
                myMessageBox.Show("Failed to create AO map." + "\r" + e.Message + "\r" + e.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                if (DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
                textureFailedToCreate = true;
                msgErrorScreenSnapshot_Texture = "Failed when generating AO map.";
            }
            // The matrices are restored whether the loop finished, broke early or threw.
            matView = captureMatViewOrg;
            device.SetTransform(TransformState.View, captureMatViewOrg);
            matProj = captureMatProjOrg;
            device.SetTransform(TransformState.Projection, captureMatProjOrg);
            if (renderToSurface != null)
            {
                renderToSurface.Dispose();
            }
            if (bitmap != null)
            {
                bitmap.Dispose();
            }
            if (renderToSurfaceBackBuffer != null)
            {
                renderToSurfaceBackBuffer.Dispose();
            }

            // On any failure, including a flag that was already set on entry, both the AO texture
            // and blurTexture are disposed and null is returned.
            if (resetDeviceRequired || textureFailedToCreate)
            {
                if (renderingTexture != null)
                {
                    renderingTexture.Dispose();
                }
                if (blurTexture != null)
                {
                    blurTexture.Dispose();
                }
                return null;
            }
            // On success the caller owns both the returned AO texture and blurTexture.
            return renderingTexture;
        }



    }
}
