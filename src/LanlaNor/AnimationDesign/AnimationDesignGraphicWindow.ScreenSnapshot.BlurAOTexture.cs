/*
 * Runs one pass of a screen-space blur over an ambient-occlusion map and draws the result into the
 * caller's blureTexture through a RenderToSurface of size sw by sh. The depth, normal and AO
 * textures are bound to the effect from Character.GetAOBlurEffect, and the square in
 * squareVertexBuffer is drawn once per effect pass, with gHorizontalBlur passed through to the
 * effect. Device loss and exceptions are reported through the ref flags and error-message fields
 * instead of being thrown.
 */
using System;
using System.Drawing;
using SlimDX.Direct3D9;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SlimDX;


namespace LanlaNor.AnimationDesign {
	public partial class AnimationDesignGraphicWindow : BaseGraphicWindow {
		/// <summary>
		/// Returns blureTexture itself in every case, even after a failure, and the caller keeps
		/// ownership of it; only the RenderToSurface and the level-0 surface are disposed here.
		/// </summary>
		Texture RenderScreenSnapShot_BlurAOTexture(int sw, int sh, ref bool resetDeviceRequired, ref bool textureFailedToCreate,
			Texture txDepth, Texture txNormal, Texture txAO,
			Texture blureTexture, VertexBuffer squareVertexBuffer, bool gHorizontalBlur) {
			RenderToSurface rts = null;
			Bitmap bmp = null;
			Surface srfTexture = null;
			Texture textureOut = null;
			Matrix originalView = matView;
			Matrix saveProj = matProj;
			try {
				var defaultDrawSize = new Size(sw, sh);
				rts = new RenderToSurface(device, defaultDrawSize.Width, defaultDrawSize.Height, Format.A8R8G8B8, Format.D16);
				textureOut = blureTexture;
				srfTexture = textureOut.GetSurfaceLevel(0);
				Viewport viewPort = new Viewport();
				viewPort.Width = defaultDrawSize.Width;
				viewPort.Height = defaultDrawSize.Height;
				viewPort.MaxZ = 1.0f;
				Result r = rts.BeginScene(srfTexture, viewPort);
				Character.UpdateEffectValues(this);
				if (r == ResultCode.DeviceLost) {				
					resetDeviceRequired = true;
					msgErrorScreenSnapshot = "Device lost when bluring AO map.";
				}
				else {
					// Must clear screen transparent
					Color origBackColor = sceneWindowBackColor;
					origBackColor = Color.Transparent;
					device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, origBackColor, 1.0f, 0);

					// ORTHO
					float fFovX, fFovY;
					if (orthographicView) {
						// The orthographic branch reuses the current scale terms, because taking
						// 1/M11 and then 1/fFovX gives back the same M11. Depth maps linearly:
						// with near 1 and far 11, M33 is 0.1 and M43 is -0.1, so z 1 maps to 0 and
						// z 11 maps to 1.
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
						// This local shadows the matProj field, so the field is assigned
						// explicitly two lines below. The aspect comes from the snapshot size, for
						// example 1920/1080 ≈ 1.78.
						Matrix matProj = Matrix.PerspectiveFovLH(eyeViewAngle, (float)defaultDrawSize.Width / (float)defaultDrawSize.Height, nearViewPlanePos, farViewPlanePos);
						device.SetTransform(TransformState.Projection, matProj);
						this.matProj = matProj;
					}

					Effect effectBlur;
					EffectHandle ehBlur;
					Character.GetAOBlurEffect(device, out effectBlur, out ehBlur);

					if (effectBlur != null) {
						effectBlur.Technique = ehBlur;
						// Render the scene
						device.VertexFormat = AbstractGraphicWindow.SCRVertex.Format;
						device.SetStreamSource(0, squareVertexBuffer, 0, AbstractGraphicWindow.SCRVertex.Size);

						effectBlur.SetTexture("DepthMap", txDepth);
						effectBlur.SetTexture("g_normal", txNormal);
						effectBlur.SetTexture("g_ao", txAO);
						effectBlur.SetValue("g_screen_sizeW", sw);
						effectBlur.SetValue("g_screen_sizeH", sh);
						effectBlur.SetValue("gHorizontalBlur", gHorizontalBlur);
						// These are the reciprocals of the snapshot size, for example 1/800 =
						// 0.00125. They are computed in float because the literal is 1.0f.
						effectBlur.SetValue("BackBufferWidthFactorOne", 1.0f /  sw);
						effectBlur.SetValue("BackBufferHeightFactorOne", 1.0f / sh);
						int numPasses = effectBlur.Begin(0);
						for (int a = 0; a < numPasses; a++) {
							effectBlur.BeginPass(a);
							// Two triangles in a strip cover the four vertices of the square.
							device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
							effectBlur.EndPass();
						}
						effectBlur.End();
					}
					if (rts.EndScene(Filter.None) == ResultCode.DeviceLost) {
						resetDeviceRequired = true;
						msgErrorScreenSnapshot = "Device lost when bluring AO map.";
					}
			
				}

			}
			catch (Exception x) {
				myMessageBox.Show("Failed to create AO map." + "\r" + x.Message + "\r" + x.ToString(),
					"", MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (DebugingStatic) {
					MessageBox.Show(x.ToString());
				}
				// Exceptions are shown to the user and then turned into this flag and message
				// instead of propagating to the caller.
				textureFailedToCreate = true;
				msgErrorScreenSnapshot_Texture = "Failed when bluring AO map.";

			}
			matView = originalView;
			device.SetTransform(TransformState.View, originalView);
			matProj = saveProj;
			device.SetTransform(TransformState.Projection, saveProj);
			if (rts != null) {
				rts.Dispose();
			}

			if (bmp != null) {
				bmp.Dispose();
			}
			if (srfTexture != null) {
				srfTexture.Dispose();
			}
			return textureOut;
		}
	}
}
