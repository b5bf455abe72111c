/*
 * Renders the whole scene once into a new sw-by-sh A8R8G8B8 texture for a screen snapshot. While
 * it draws, the present target's back-buffer size and the non-device render parameters are
 * switched to the snapshot size, and afterwards they are switched back along with the saved view
 * and projection. The background is either a transparent clear or the scene colour plus the
 * gradient, then optional background images are drawn, then RenderObjects. The caller owns the
 * returned texture; on device loss or an exception it is disposed and null is returned.
 */
using System;
using System.Drawing;
using SlimDX.Direct3D9;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SlimDX;


namespace LanlaNor.AnimationDesign {
	public partial class AnimationDesignGraphicWindow : BaseGraphicWindow {
		Texture RenderScreenSnapShot_SceneTexture(int sw, int sh, ref bool resetDeviceRequired, ref bool textureFailedToCreate) {
			RenderToSurface rts = null;
			Surface srfTexture = null;
			Texture textureOut = null;
			// These are set before rendering so that code reading the present target sees the
			// snapshot size, and they are cleared to null at the end.
			SelectedPresentTarget.refBackBufferWidth = new ReferenceInt(sw);
			SelectedPresentTarget.refBackBufferHeight = new ReferenceInt(sh);
			Matrix originalView = matView;
			Matrix saveProj = matProj;
			try {
				usingNonDeviceRenderParameters = true;
				nonDevicePresentationParameterWidth = sw;
				nonDevicePresentationParameterHeight = sh;
				var defaultDrawSize = new Size(sw, sh);
				rts = new RenderToSurface(device, defaultDrawSize.Width, defaultDrawSize.Height, Format.A8R8G8B8, Format.D16);
				// A new texture with one mip level is created on each call, and this is the
				// texture handed back on success.
				textureOut = new Texture(device, sw, sh, 1, 0, Format.A8R8G8B8, Pool.Managed);
				srfTexture = textureOut.GetSurfaceLevel(0);
				Viewport viewPort = new Viewport();
				viewPort.Width = defaultDrawSize.Width;
				viewPort.Height = defaultDrawSize.Height;
				viewPort.MaxZ = 1.0f;
				Result r = rts.BeginScene(srfTexture, viewPort);
				Character.UpdateEffectValues(this);
				if (r == ResultCode.DeviceLost) {
					resetDeviceRequired = true;
					msgErrorScreenSnapshot = "Device lost when generating scene map.";
				}
				else {
					Color origBackColor = sceneWindowBackColor;
					if (SnapShotForm.transparentBackgroundUsed) {
						origBackColor = Color.Transparent;
					}
					device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, origBackColor, 1.0f, 0);

					// ORTHO 
					if (orthographicView) {
						float fFovX, fFovY;
						float backBufferWidth = 1.0f / matProj.M11;
						float backBufferHeight = 1.0f / matProj.M22;
						fFovX = backBufferWidth;
						fFovY = backBufferHeight;
						Matrix matLProj;
						matLProj = Matrix.Identity;
						matLProj.M11 = 1.0f / fFovX;
						matLProj.M22 = 1.0f / fFovY;
						matLProj.M33 = 1.0f / (farViewPlanePos - nearViewPlanePos);
						matLProj.M43 = -nearViewPlanePos;
						matLProj.M43 /= (farViewPlanePos - nearViewPlanePos);
						Matrix matOrthoLH = matLProj;




						device.SetTransform(TransformState.Projection, matOrthoLH);
						matProj = matOrthoLH;
					}
					else {
						Matrix matProj = Matrix.PerspectiveFovLH(eyeViewAngle, (float)defaultDrawSize.Width / (float)defaultDrawSize.Height, nearViewPlanePos, farViewPlanePos);
						device.SetTransform(TransformState.Projection, matProj);
						this.matProj = matProj;
					}
					// The gradient is drawn only for an opaque background, because otherwise the
					// transparent clear is kept. It is given half the snapshot size, for example
					// 400 and 300 for 800 by 600.
					if (!SnapShotForm.transparentBackgroundUsed) {
						gradientBG.Draw(0.5f * sw, 0.5f * sh);
					}
					if (SnapShotForm.showBackgroundImg) {
						modelDesigner.backGroundImageManager.DrawBackgroundImages(false, false);
					}
					// Scene objects are drawn after the gradient and background images.
					RenderObjects();
					if (rts.EndScene(Filter.None) == ResultCode.DeviceLost) {
						resetDeviceRequired = true;
						msgErrorScreenSnapshot_Texture = "Device lost when generating scene map.";
						textureOut.Dispose();
						textureOut = null;
					}
				}
			}
			catch (Exception x) {
				myMessageBox.Show("Failed to create scene map." + "\r" + x.Message + "\r" + x.ToString(),
					"", MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (DebugingStatic) {
					MessageBox.Show(x.ToString());
				}
				textureFailedToCreate = true;
				msgErrorScreenSnapshot = "Failed when generating scene map.";
				if (textureOut != null) {
					textureOut.Dispose();
				}
				textureOut = null;
				// catch here in the event, there is some kind of failure of a texture when video card memory is 
				// insufficient to create such texture
			}
			matView = originalView;
			device.SetTransform(TransformState.View, originalView);
			matProj = saveProj;
			device.SetTransform(TransformState.Projection, saveProj);

			if (rts != null) {
				rts.Dispose();
			}

			if (srfTexture != null) {
				srfTexture.Dispose();
			}
			usingNonDeviceRenderParameters = false;
			SelectedPresentTarget.refBackBufferWidth = null;
			SelectedPresentTarget.refBackBufferHeight = null;
			// The flags are ref parameters and this method only ever sets them to true. If the
			// caller passes either one in already true, even a successful render is disposed and
			// null is returned.
			if (resetDeviceRequired || textureFailedToCreate) {
				if (textureOut != null) {
					textureOut.Dispose();
				}
				return null;
			}
			return textureOut;
		}
	}
}
