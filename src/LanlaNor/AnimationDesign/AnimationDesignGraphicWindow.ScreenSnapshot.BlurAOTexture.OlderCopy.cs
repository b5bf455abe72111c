/*
 * Two offscreen Direct3D9 render passes for a screen snapshot, both drawn through a
 * RenderToSurface of size sw by sh. The scene pass draws the background and scene objects into a
 * new managed texture. The blur pass draws a screen quad with the AO blur effect into a texture
 * the caller supplies, sampling depth, normal and AO textures. Each pass saves matView and
 * matProj, sets a projection that matches the target size, and restores both on the device
 * afterwards. Device loss or an exception is reported through the ref flags and the snapshot error
 * message fields.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Timers;

using System.Management;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
  public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
  {

    #region Methods


    /// <summary>
    /// Renders one AO blur pass into blureTexture and returns that same texture, not a new one. It
    /// is returned even when resetDeviceRequired or textureFailedToCreate has been set, so the
    /// caller must check the flags. It returns null only if the RenderToSurface constructor throws
    /// before the assignment.
    /// </summary>
    Texture RenderScreenSnapShot_BlurAOTexture(int sw, int sh, ref bool resetDeviceRequired, ref bool textureFailedToCreate, Texture txDepth, Texture txNormal, Texture txAO, Texture blureTexture, VertexBuffer squareVertexBuffer, bool gHorizontalBlur)
    {
      RenderToSurface renderTarget = null;
      System.Drawing.Bitmap bitmap = null;
      Surface texSurface = null;
      Texture newTexture = null;



      // The restore after the try/catch puts these back on the device on success, on device loss
      // and after a caught exception.
      Matrix oldViewMatrix = matView;
      Matrix oldArbitraryProjectionMatrix = matProj;

      try
      {

        System.Drawing.Size newClientSize = new Size(sw, sh);
        renderTarget = new RenderToSurface(device, newClientSize.Width, newClientSize.Height, SlimDX.Direct3D9.Format.A8R8G8B8, SlimDX.Direct3D9.Format.D16);


        // Create the scene surface. This is where we will render our final image.
        newTexture = blureTexture;
        // Only this surface reference is disposed at the end; the texture itself stays with the
        // caller.
        texSurface = newTexture.GetSurfaceLevel(0);
        Viewport vp = new Viewport();
        vp.Width = newClientSize.Width;
        vp.Height = newClientSize.Height;
        vp.MaxZ = 1;



        //// start the recording of custom graphics
        Result rr = renderTarget.BeginScene(texSurface, vp);
        Character.UpdateEffectValues(this);


        // On device loss the scene is not ended and nothing is drawn; only the flag and the
        // message are set.
        if (rr == SlimDX.Direct3D9.ResultCode.DeviceLost)
        {
          resetDeviceRequired = true;
          msgErrorScreenSnapshot = "Device lost when bluring AO map.";
        }
        else
        {

          // Clear the render buffer
          System.Drawing.Color m_sceneWindowBackColor = sceneWindowBackColor;
          // The blur target is always cleared to transparent, whatever sceneWindowBackColor holds.
          m_sceneWindowBackColor = System.Drawing.Color.Transparent;

          device.Clear(SlimDX.Direct3D9.ClearFlags.Target | SlimDX.Direct3D9.ClearFlags.ZBuffer, m_sceneWindowBackColor, 1.0F, 0);


          if (orthographicView)
          {
            // The X and Y scales are read back from the current projection and rebuilt unchanged:
            // M11 = 0.5 gives cx = 2, and M11 = 1/2 = 0.5 again. Only the depth terms are
            // replaced.
            float cx = 1.0f / matProj.M11;
            float cy = 1.0f / matProj.M22;
            float viewWidth = cx;
            float viewHeight = cy;

            Matrix mat = Matrix.Identity;
            mat.M11 = 1.0f / viewWidth;
            mat.M22 = 1.0f / viewHeight;
            // Depth maps linearly from near to far into 0 to 1. With near = 1 and far = 101, M33 =
            // 0.01 and M43 = -0.01, so z = 1 gives 0 and z = 101 gives 1.
            mat.M33 = 1.0f / (farViewPlanePos - nearViewPlanePos);
            mat.M43 = -nearViewPlanePos / (farViewPlanePos - nearViewPlanePos);

            device.SetTransform(SlimDX.Direct3D9.TransformState.Projection, mat);
            matProj = mat;
          }
          else
          {
            // Set the app view matrix for normal rendering
            Matrix matProj = Matrix.PerspectiveFovLH(this.eyeViewAngle, (float)newClientSize.Width / (float)newClientSize.Height,
                 this.nearViewPlanePos, this.farViewPlanePos);
            // The aspect comes from the target size, not the window: 800 by 600 gives 1.333. The
            // local matProj shadows the field, which is why the next line writes this.matProj.
            device.SetTransform(SlimDX.Direct3D9.TransformState.Projection, matProj);
            this.matProj = matProj;
          }


          Effect depthEffect_MapBlur;
          EffectHandle technique_MapBlur;
          // If no effect is returned, the target stays cleared to transparent and the scene is
          // still ended.
          Character.GetAOBlurEffect(device, out depthEffect_MapBlur, out technique_MapBlur);
          if (depthEffect_MapBlur != null)
          {
            // Setup the shader to use 

            depthEffect_MapBlur.Technique = technique_MapBlur;

            device.VertexFormat = SCRVertex.Format;
            // The quad is drawn as a triangle strip of two triangles, so squareVertexBuffer must
            // hold at least four SCRVertex entries.
            device.SetStreamSource(0, squareVertexBuffer, 0, SCRVertex.Size);


            depthEffect_MapBlur.SetTexture("DepthMap", txDepth);
            depthEffect_MapBlur.SetTexture("g_normal", txNormal);
            depthEffect_MapBlur.SetTexture("g_ao", txAO);
            depthEffect_MapBlur.SetValue("g_screen_sizeW", sw);
            depthEffect_MapBlur.SetValue("g_screen_sizeH", sh);

            depthEffect_MapBlur.SetValue("gHorizontalBlur", gHorizontalBlur);
            // These are texel sizes for the shader's sample offsets; a width of 800 gives 0.00125.
            depthEffect_MapBlur.SetValue("BackBufferWidthFactorOne", 1.0f / sw);
            depthEffect_MapBlur.SetValue("BackBufferHeightFactorOne", 1.0f / sh);


            // Begin returns the number of passes in the technique, and the full-screen quad is
            // drawn once per pass.
            int passcount = depthEffect_MapBlur.Begin(FX.None);
            for (int pass = 0; pass < passcount; pass++)
            {
              depthEffect_MapBlur.BeginPass(pass);
              device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);

              depthEffect_MapBlur.EndPass();
            }
            depthEffect_MapBlur.End();



          }

          // Filter.None means no mipmap filtering is applied when the scene is resolved into the
          // surface.
          Result rrr = renderTarget.EndScene(SlimDX.Direct3D9.Filter.None);
          if (rrr == SlimDX.Direct3D9.ResultCode.DeviceLost)
          {
            resetDeviceRequired = true;
            msgErrorScreenSnapshot = "Device lost when bluring AO map.";
          }

        }//device lost

      }
      catch (Exception exc)
      {
        // A caught exception is shown to the user, and the full trace is shown again when
        // DebugingStatic is set. Rendering then falls through to the matrix restore and resource
        // disposal.
        myMessageBox.Show("Failed to create AO map." + "\r" + exc.Message + "\r" + exc.ToString(), "",
                          MessageBoxButtons.OK, MessageBoxIcon.Error);

        if (DebugingStatic)
        {
          System.Windows.Forms.MessageBox.Show(exc.ToString());
        }

        textureFailedToCreate = true;
        msgErrorScreenSnapshot_Texture = "Failed when bluring AO map.";
      }



      matView = oldViewMatrix;
      this.device.SetTransform(SlimDX.Direct3D9.TransformState.View, oldViewMatrix);
      matProj = oldArbitraryProjectionMatrix;
      device.SetTransform(SlimDX.Direct3D9.TransformState.Projection, oldArbitraryProjectionMatrix);


      if (renderTarget != null)
      {
        renderTarget.Dispose();
      }

      if (bitmap != null)
      {
        bitmap.Dispose();
      }

      if (texSurface != null)
      {
        texSurface.Dispose();
      }

      return newTexture;

    }//end of method define




    /// <summary>
    /// Renders the full scene into a new sw by sh A8R8G8B8 managed texture. It returns null and
    /// disposes that texture on device loss, on an exception, or when either ref flag is true at
    /// the end.
    /// </summary>
    Texture RenderScreenSnapShot_SceneTexture(int sw, int sh, ref bool resetDeviceRequired, ref bool textureFailedToCreate)
    {

      RenderToSurface renderTarget = null;
      Surface nonDeviceSurface = null;
      Texture newTexture = null;


      // The back buffer size references and the non-device parameters below hold sw and sh only
      // for the duration of this render. They are cleared again after the try/catch.
      this.SelectedPresentTarget.refBackBufferWidth = new ReferenceInt(sw);
      this.SelectedPresentTarget.refBackBufferHeight = new ReferenceInt(sh);

      Matrix oldViewMatrix = matView;
      Matrix oldArbitraryProjectionMatrix = matProj;


      try
      {

        usingNonDeviceRenderParameters = true;
        nonDevicePresentationParameterWidth = sw;
        nonDevicePresentationParameterHeight = sh;

        System.Drawing.Size newClientSize = new Size(sw, sh);
        renderTarget = new RenderToSurface(device, newClientSize.Width, newClientSize.Height, SlimDX.Direct3D9.Format.A8R8G8B8, SlimDX.Direct3D9.Format.D16);


        // One mip level with no usage flags, in the managed pool; the caller owns the returned
        // texture.
        newTexture = new SlimDX.Direct3D9.Texture(device, sw, sh, 1, 0, SlimDX.Direct3D9.Format.A8R8G8B8, SlimDX.Direct3D9.Pool.Managed);

        // Create the scene surface. This is where we will render our final image.
        nonDeviceSurface = newTexture.GetSurfaceLevel(0);
        Viewport vp = new Viewport();
        vp.Width = newClientSize.Width;
        vp.Height = newClientSize.Height;
        vp.MaxZ = 1;

        ////// start the recording of custom graphics
        Result rr = renderTarget.BeginScene(nonDeviceSurface, vp);
        Character.UpdateEffectValues(this);


        if (rr == SlimDX.Direct3D9.ResultCode.DeviceLost)
        {
          resetDeviceRequired = true;
          msgErrorScreenSnapshot = "Device lost when generating scene map.";
        }
        else
        {

          //// Clear the render buffer
          System.Drawing.Color m_sceneWindowBackColor = sceneWindowBackColor;
          // The transparent background option both clears to transparent and skips the gradient
          // below.
          if (SnapShotForm.transparentBackgroundUsed)
          {
            m_sceneWindowBackColor = System.Drawing.Color.Transparent;
          }

          device.Clear(SlimDX.Direct3D9.ClearFlags.Target | SlimDX.Direct3D9.ClearFlags.ZBuffer, m_sceneWindowBackColor, 1.0F, 0);


          if (orthographicView)
          {
            float cx = 1.0f / matProj.M11;
            float cy = 1.0f / matProj.M22;
            float viewWidth = cx;
            float viewHeight = cy;

            Matrix mat = Matrix.Identity;
            mat.M11 = 1.0f / viewWidth;
            mat.M22 = 1.0f / viewHeight;
            mat.M33 = 1.0f / (farViewPlanePos - nearViewPlanePos);
            mat.M43 = -nearViewPlanePos / (farViewPlanePos - nearViewPlanePos);

            device.SetTransform(SlimDX.Direct3D9.TransformState.Projection, mat);
            matProj = mat;
          }
          else
          {
            // Set the app view matrix for normal rendering
            Matrix matProj = Matrix.PerspectiveFovLH(this.eyeViewAngle, (float)newClientSize.Width / (float)newClientSize.Height,
                 this.nearViewPlanePos, this.farViewPlanePos);
            device.SetTransform(SlimDX.Direct3D9.TransformState.Projection, matProj);
            this.matProj = matProj;
          }


          // Back Ground
          if (SnapShotForm.transparentBackgroundUsed == false)
          {
            // The gradient is given half the target size, for example 400 and 300 for an 800 by
            // 600 snapshot.
            gradientBG.Draw(0.5f * sw, 0.5f * sh);
          }

          if (SnapShotForm.showBackgroundImg)
          {
            modelDesigner.backGroundImageManager.DrawBackgroundImages(false, false);
          }


          // Objects are drawn under the projection set above and the current view matrix.
          RenderObjects();

          Result rrr = renderTarget.EndScene(SlimDX.Direct3D9.Filter.None);
          if (rrr == SlimDX.Direct3D9.ResultCode.DeviceLost)
          {
            resetDeviceRequired = true;
            msgErrorScreenSnapshot_Texture = "Device lost when generating scene map.";
            // The texture is released at once and set to null, so the later null return does not
            // dispose it a second time.
            newTexture.Dispose();
            newTexture = null;
          }

        }//device lost

      }
      catch (Exception exc)
      {
        myMessageBox.Show("Failed to create scene map." + "\r" + exc.Message + "\r" + exc.ToString(), "",
                          MessageBoxButtons.OK, MessageBoxIcon.Error);

        if (DebugingStatic)
        {
          System.Windows.Forms.MessageBox.Show(exc.ToString());
        }
        textureFailedToCreate = true;
        msgErrorScreenSnapshot = "Failed when generating scene map.";
        // newTexture may still be null here if the exception came before or during its
        // construction.
        if (newTexture != null)
        {
          newTexture.Dispose();
        }
        newTexture = null;
      }



      matView = oldViewMatrix;
      this.device.SetTransform(SlimDX.Direct3D9.TransformState.View, oldViewMatrix);
      matProj = oldArbitraryProjectionMatrix;
      device.SetTransform(SlimDX.Direct3D9.TransformState.Projection, oldArbitraryProjectionMatrix);

      if (renderTarget != null)
      {
        renderTarget.Dispose();
      }

      if (nonDeviceSurface != null)
      {
        nonDeviceSurface.Dispose();
      }


      // These are reset after the try/catch so later normal rendering does not use the snapshot
      // size, even after a failure.
      usingNonDeviceRenderParameters = false;
      this.SelectedPresentTarget.refBackBufferWidth = null;
      this.SelectedPresentTarget.refBackBufferHeight = null;


      // The flags are ref and are never set back to false here, so a true value passed in by the
      // caller also discards a successful render.
      if (resetDeviceRequired || textureFailedToCreate)
      {
        if (newTexture != null)
        {
          newTexture.Dispose();
        }
        return null;
      }

      return newTexture;
    }//end of method define




    #endregion Methods
  }
}
