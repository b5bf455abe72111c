/*
 * Lets the user lay an image over the 3D view as a screen-space quad, then move, rotate, scale and
 * flip it, and finally paint it onto the current mesh's textures or merge the painted layers into
 * them. The settings control drives it through delegates bound in the constructor.
 * ComputImageMatrix builds imageMatrix from the viewport size, the image's aspect ratio and the
 * user's scale, angle and offset. RenderTwo uses that matrix to draw the quad, and PaintImage
 * passes its inverse to map the screen back onto the image. PaintImage and CollapseStack both copy
 * the materials' pixel stacks into a TexturePaintRecord before changing anything, so an undo key
 * can be created afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;
using static LanlaNor.CustomVertex;

namespace LanlaNor.AnimationDesign
{
	public class TextureImagePaintOp : BaseModelingOperation
	{
		/// <summary>
		/// Four pretransformed corners of the overlay quad. RenderTwo rewrites their positions on
		/// every draw, while only FlipImage changes their texture coordinates.
		/// </summary>
		private TransformedColoredTextured[] imageVerts;
		/// <summary>
		/// Two triangles, 0-1-2 and 0-2-3, that share the 0-2 diagonal and together cover the quad.
		/// </summary>
		private UInt16[] imageRenderIndices;

		/// <summary>
		/// Holds parallel devices and textures lists. Index 0 is read for the image size and for
		/// its pixels when painting.
		/// </summary>
		public DeviceTextureBundle txBundle;
		/// <summary>
		/// User scale that multiplies the fit-to-viewport scale. Scale keeps each component within
		/// 0.001 to 1000.
		/// </summary>
		private Vector3 vScale = new Vector3(1, 1, 1);
		/// <summary>
		/// Pixel size of the texture's top surface level. It stays zero until SetImage runs, and
		/// while it is zero ComputImageMatrix falls back to the identity matrix.
		/// </summary>
		private Vector2 imageSize;

		/// <summary>
		/// These flags mirror the UV swaps made in FlipImage. PaintImage reads raw texture pixels
		/// rather than the quad's UVs, so it needs them to mirror the pixel data the same way.
		/// </summary>
		private bool flippedV = false;
		private bool flippedH = false;
		/// <summary>
		/// Accumulated rotation about the screen Z axis, in radians as Matrix.RotationZ expects.
		/// </summary>
		private float angle = 0;
		/// <summary>
		/// Screen-pixel offset of the quad centre from the viewport centre. Only X and Y are used.
		/// </summary>
		private Vector3 offset = new Vector3();
		/// <summary>
		/// Viewport size cached by ComputImageMatrix. OnViewChanged compares against it to detect a
		/// resize.
		/// </summary>
		private int scrW, scrH;

		/// <summary>
		/// Maps the unit square spanning -0.5 to 0.5 onto screen pixels.
		/// </summary>
		private Matrix imageMatrix = Matrix.Identity;

		private bool keepImageVisibleInAllModes
		{
			get { return modelDesigner.mainForm.paintModControl.textureImagePaintCtrl.cbxVisibleAllModes.Checked; }
		}
		public LanlaNor.SkinMaterial.PixelPaintStack.TextrueOperation textrueOperation
		{
			get { return modelDesigner.mainForm.paintModControl.textureImagePaintCtrl.textrueOperation; }
		}
		private float opacity
		{
			get { return modelDesigner.mainForm.paintModControl.textureImagePaintCtrl.Opacity; }
		}
		private int numStacksInternal = 0;
		private int numStacks
		{
			get { return numStacksInternal; }
			// The setter also pushes the count to the settings control, so every assignment keeps
			// the UI in step.
			set
			{
				this.numStacksInternal = value;
				this.modelDesigner.mainForm.paintModControl.textureImagePaintCtrl.NumStacks = this.numStacks;
			}
		}

		/// <summary>
		/// Binds the control's delegates to this instance's private handlers. It also sets each
		/// corner's UVs so that corner 0, at (-0.5,-0.5), samples texel (0,0).
		/// </summary>
		public TextureImagePaintOp(ModelDesigner modelDesigner)
			: base(modelDesigner, modelDesigner.mainForm.paintModControl.cbxImgPaint, modelDesigner.mainForm.paintModControl.textureImagePaintCtrl)
		{
			this.helpKeyString = "Topics\\Modeling\\Texture Paint Section\\Texture Paint Image.htm";

			gbxSettings = this.modelDesigner.mainForm.paintModControl.textureImagePaintCtrl.gbxMain;

			// Keeps selection mode locked and the transform gizmo on for the whole time this
			// operation runs.
			this.itemSelectionOpLocked = true;
			this.itemTransformOpOnAllTime = true;

			modelDesigner.mainForm.paintModControl.textureImagePaintCtrl.setImage = this.SetImage;
			modelDesigner.mainForm.paintModControl.textureImagePaintCtrl.clearImage = this.ClearImage;
			modelDesigner.mainForm.paintModControl.textureImagePaintCtrl.flipImage = this.FlipImage;
			modelDesigner.mainForm.paintModControl.textureImagePaintCtrl.paintImage = this.PaintImage;
			modelDesigner.mainForm.paintModControl.textureImagePaintCtrl.collapseStack = this.CollapseStack;
			modelDesigner.mainForm.paintModControl.textureImagePaintCtrl.resetImageShape = this.ResetImageShape;

			imageRenderIndices = new UInt16[] { 0, 1, 2, 0, 2, 3 };

			imageVerts = new TransformedColoredTextured[4];
			imageVerts[0].Tu = 0f; imageVerts[0].Tv = 0f;
			imageVerts[1].Tu = 1f; imageVerts[1].Tv = 0f;
			imageVerts[2].Tu = 1f; imageVerts[2].Tv = 1f;
			imageVerts[3].Tu = 0f; imageVerts[3].Tv = 1f;
		}

		public override void Begin()
		{
			if (modelDesigner.characterCurrent != null)
			{
				foreach (Component component in modelDesigner.characterCurrent.components)
				{
					component.ClearPixelPointScrContainers();
				}
			}

			// Refreshes the stack count from the current character before the base class starts
			// the operation.
			UpdateImageStackNumberFromObject();
			base.Begin();
		}
		public override void Exit()
		{
			// Merges the painted layers into the textures before leaving, which also resets the
			// count to zero.
			this.CollapseStack();
			base.Exit();
		}
		public override void BeforeAddCharacterFromStore()
		{
			// Merges the current character's layers before another character is added, so the
			// stack count never refers to the wrong object.
			this.CollapseStack();
		}
		public override void OnCharacterChanged()
		{
			this.UpdateImageStackNumberFromObject();
			base.OnCharacterChanged();
		}
		public override void OnUndoRedo()
		{
			this.UpdateImageStackNumberFromObject();
			base.OnUndoRedo();
		}
		public override void RenderTwo()
		{
			// The overlay draws while the operation is active or when the checkbox keeps it
			// visible in other modes. base.Render still runs in every case.
			if (!active && !keepImageVisibleInAllModes) return;

			if (graphicWindow.IsCurrentPresentTargetSelected && txBundle != null)
			{
				float distance = 0.5f;

				// Example: opacity 0.5 gives 0.5*255+0.5 = 128 alpha. Values above 1 are capped at
				// 255.
				int cWhite = System.Drawing.Color.FromArgb(Math.Min(255, (int)(opacity * 255.0f + 0.5f)), System.Drawing.Color.White).ToArgb();

				// Corners lie at plus or minus 0.5, so the scaling in imageMatrix maps this unit
				// square to the full fitted image size.
				SlimDX.Vector3 vTransformedP0 = new SlimDX.Vector3(-distance, -distance, 0);
				SlimDX.Vector3 vTransformedP1 = new SlimDX.Vector3(distance, -distance, 0);
				SlimDX.Vector3 vTransformedP2 = new SlimDX.Vector3(distance, distance, 0);
				SlimDX.Vector3 vTransformedP3 = new SlimDX.Vector3(-distance, distance, 0);
				vTransformedP0 = SlimDX.Vector3.TransformCoordinate(vTransformedP0, imageMatrix);
				vTransformedP1 = SlimDX.Vector3.TransformCoordinate(vTransformedP1, imageMatrix);
				vTransformedP2 = SlimDX.Vector3.TransformCoordinate(vTransformedP2, imageMatrix);
				vTransformedP3 = SlimDX.Vector3.TransformCoordinate(vTransformedP3, imageMatrix);

				// Z is 0 and W is 1 because these vertices are already in screen space.
				imageVerts[0].SetPosition(new Vector4(vTransformedP0.X, vTransformedP0.Y, 0, 1));
				imageVerts[0].Color = cWhite;
				imageVerts[1].SetPosition(new Vector4(vTransformedP1.X, vTransformedP1.Y, 0, 1));
				imageVerts[1].Color = cWhite;
				imageVerts[2].SetPosition(new Vector4(vTransformedP2.X, vTransformedP2.Y, 0, 1));
				imageVerts[2].Color = cWhite;
				imageVerts[3].SetPosition(new Vector4(vTransformedP3.X, vTransformedP3.Y, 0, 1));
				imageVerts[3].Color = cWhite;

				Device device = graphicWindow.selectedPresentTarget.device;

				// Picks the texture created for the target's device. If none matches, a null
				// texture is bound.
				Texture currentTexture = null;
				for (int i = 0; i < txBundle.devices.Count; i++)
				{
					if (((Device)txBundle.devices[i]) == device)
					{
						currentTexture = (Texture)txBundle.textures[i];
						break;
					}
				}
				device.SetTexture(0, currentTexture);
				device.VertexFormat = TransformedColoredTextured.Format;
				// Alpha blending lets the vertex alpha apply the opacity. It is switched off again
				// after the draw so later draws are not blended.
				device.SetRenderState(RenderState.AlphaBlendEnable, true);
				device.SetRenderState<Blend>(RenderState.SourceBlend, Blend.SourceAlpha);
				device.SetRenderState<Blend>(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
				device.DrawIndexedUserPrimitives(PrimitiveType.TriangleList, 0, imageVerts.Length, 2, imageRenderIndices, SlimDX.Direct3D9.Format.Index16, imageVerts, TransformedColoredTextured.Size);
				device.SetRenderState(RenderState.AlphaBlendEnable, false);
			}

			base.Render();
		}

		public void Dispose()
		{
			ClearImage();
		}

		/// <summary>
		/// Builds the gizmo frame at the camera's look-at point. The third axis points from the
		/// look-at point toward the eye. Up is the image's rotated Y axis mapped into world space.
		/// Right is up crossed with look, and up is then recomputed so the three axes are
		/// orthonormal. The translation set by Matrix.Translation stays in place.
		/// </summary>
		public Matrix GetManipulateMatrix()
		{
			Matrix matResult = Matrix.Translation(graphicWindow.selectedPresentTarget.vEyeLookAtPt);

			Vector3 vLook = graphicWindow.selectedPresentTarget.vEyePt - graphicWindow.selectedPresentTarget.vEyeLookAtPt;
			vLook.Normalize();

			Vector3 vUp = SlimDX.Vector3.TransformNormal(new SlimDX.Vector3(0, 1, 0), imageMatrix);
			vUp = graphicWindow.selectedPresentTarget.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(new SlimDX.Vector2(vUp.X, vUp.Y));
			vUp.Normalize();

			Vector3 vRight = SlimDX.Vector3.Cross(vUp, vLook);
			vRight.Normalize();
			vUp = SlimDX.Vector3.Cross(vLook, vRight);
			vUp.Normalize();

			matResult.M11 = vRight.X; matResult.M12 = vRight.Y; matResult.M13 = vRight.Z;
			matResult.M21 = vUp.X; matResult.M22 = vUp.Y; matResult.M23 = vUp.Z;
			matResult.M31 = vLook.X; matResult.M32 = vLook.Y; matResult.M33 = vLook.Z;

			return matResult;
		}

		public void Move(Vector2 vMoved, int gizmoSelectedIndex1, int gizmoSelectedIndex2)
		{
			if (txBundle == null) return;
			// A second index of -1 means one axis was picked: index 1 selects Y, anything else X.
			// The drag is projected onto that axis's screen direction. Example: with an axis
			// direction of (1,0), a drag of (3,4) becomes (3,0).
			if (gizmoSelectedIndex2 == -1)
			{
				Vector3 vLocal = new SlimDX.Vector3(1, 0, 0);
				if (gizmoSelectedIndex1 == 1) vLocal = new SlimDX.Vector3(0, 1, 0);

				SlimDX.Matrix matTranformed = modelDesigner.transformManager.MatTransform;
				SlimDX.Vector3 vTOrg = SlimDX.Vector3.TransformCoordinate(SlimDX.Vector3.Zero, matTranformed);
				SlimDX.Vector3 vTPt = SlimDX.Vector3.TransformCoordinate(vLocal, matTranformed);
				SlimDX.Vector2 vO = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(vTOrg);
				SlimDX.Vector2 vP = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(vTPt) - vO;
				vP.Normalize();
				vMoved = Vector2.Dot(vMoved, vP) * vP;
			}

			// The offset is in screen pixels, the same units as the drag.
			offset += new SlimDX.Vector3(vMoved.X, vMoved.Y, 0);

			ComputImageMatrix();
		}

		public void Rotate(float angle)
		{
			// Unlike Move and Scale, this accumulates even when no image is loaded.
			this.angle += angle;
			ComputImageMatrix();
		}

		public void Scale(SlimDX.Vector3 vScale)
		{
			if (this.txBundle == null) return;

			// Each delta is relative. Example: a current 2 with a delta of 0.1 gives 2.2, and a
			// delta of -1 gives 0, which is clamped to 0.001.
			SlimDX.Vector3 vScaleNew = new SlimDX.Vector3(
				this.vScale.X * (1.0f + vScale.X),
				this.vScale.Y * (1.0f + vScale.Y),
				this.vScale.Z * (1.0f + vScale.Z));

			float maxScale = 1000.0f;
			float minScale = 0.001f;

			vScaleNew.X = Math.Min(maxScale, vScaleNew.X);
			vScaleNew.X = Math.Max(minScale, vScaleNew.X);

			vScaleNew.Y = Math.Min(maxScale, vScaleNew.Y);
			vScaleNew.Y = Math.Max(minScale, vScaleNew.Y);

			vScaleNew.Z = Math.Min(maxScale, vScaleNew.Z);
			vScaleNew.Z = Math.Max(minScale, vScaleNew.Z);

			this.vScale = vScaleNew;

			ComputImageMatrix();
		}

		private void ResetImageShape()
		{
			vScale = new SlimDX.Vector3(1, 1, 1);
			angle = 0f;
			offset = SlimDX.Vector3.Zero;

			ComputImageMatrix();
			// Redraws the views even when ComputImageMatrix has returned early.
			modelDesigner.graphicWindow.UpdateAllViews();
		}

		/// <summary>
		/// Picks the fit that keeps the whole image inside the viewport. s0 fills the width and s1
		/// fills the height, and the one with the smaller largest side wins. Example: an 800x600
		/// viewport and a 400x400 image give s0 = 800x800 and s1 = 600x600, so s1 is used. The
		/// product applies fit, user scale, rotation, then translation to the centre plus offset.
		/// </summary>
		private void ComputImageMatrix()
		{
			if (graphicWindow.selectedPresentTarget != null && graphicWindow.selectedPresentTarget.device != null)
			{
				Device device = graphicWindow.selectedPresentTarget.device;
				// The viewport size is cached before the image check, so OnViewChanged has a valid
				// baseline even when no image is loaded.
				scrW = device.Viewport.Width; scrH = device.Viewport.Height;
				if (txBundle == null) return;

				if (imageSize.X > 0 && imageSize.Y > 0)
				{
					Vector3 s0 = new Vector3(device.Viewport.Width, imageSize.Y * device.Viewport.Width / imageSize.X, 1);
					Vector3 s1 = new Vector3(imageSize.X * device.Viewport.Height / imageSize.Y, device.Viewport.Height, 1);

					float vmax0 = Math.Max(s0.X, s0.Y);
					float vmax1 = Math.Max(s1.X, s1.Y);
					Vector3 vToUse = s0;
					if (vmax0 > vmax1) vToUse = s1;
					imageMatrix = Matrix.Scaling(vToUse) * Matrix.Scaling(vScale) * Matrix.RotationZ(angle) *
						Matrix.Translation(device.Viewport.Width / 2.0f + offset.X, device.Viewport.Height / 2.0f + offset.Y, 0);
				}
				else
				{
					imageMatrix = Matrix.Identity;
				}
				graphicWindow.UpdateAllViews();
			}
		}

		public void OnViewChanged()
		{
			if (!active && !keepImageVisibleInAllModes) return;

			if (graphicWindow.selectedPresentTarget != null && graphicWindow.selectedPresentTarget.device != null)
			{
				Device device = graphicWindow.selectedPresentTarget.device;
				int wNew = device.Viewport.Width, hNew = device.Viewport.Height;
				// Scales the offset with the viewport. Example: an X offset of 100 at width 800
				// becomes 50 at width 400. A cached size of zero produces infinity or NaN, which
				// resets that offset to 0.
				if (wNew != scrW || hNew != scrH)
				{
					float newOffsetX = offset.X * wNew / scrW;
					if (float.IsInfinity(newOffsetX) || float.IsNaN(newOffsetX)) newOffsetX = 0f;
					float newOffsetY = offset.Y * hNew / scrH;
					if (float.IsInfinity(newOffsetY) || float.IsNaN(newOffsetY)) newOffsetY = 0f;
					this.offset = new Vector3(newOffsetX, newOffsetY, 0);
				}
				ComputImageMatrix();
			}
		}

		/// <summary>
		/// A null bundle leaves the current image in place, though selectionChanged is still set. A
		/// new bundle disposes the old one first, because this instance owns the bundle it holds.
		/// </summary>
		private void SetImage(DeviceTextureBundle txBundle)
		{
			if (txBundle != null)
			{
				if (this.txBundle != null) this.txBundle.Dispose();

				this.txBundle = txBundle;
				if (this.txBundle != null)
				{
					Surface sf = ((Texture)this.txBundle.textures[0]).GetSurfaceLevel(0);

					imageSize = new Vector2(sf.Description.Width, sf.Description.Height);
					sf.Dispose();

					ComputImageMatrix();
				}

				this.graphicWindow.UpdateAllViews();
			}
			this.modelDesigner.changeFlags.selectionChanged = true;
		}
		/// <summary>
		/// Disposes the bundle and drops the reference, so the rendering, move and scale paths see
		/// no image.
		/// </summary>
		private void ClearImage()
		{
			if (txBundle != null)
			{
				this.txBundle.Dispose();
				this.txBundle = null;

				this.graphicWindow.UpdateAllViews();
			}
		}
		/// <summary>
		/// Toggles the flag and swaps each corner's coordinate between 0 and 1, using 0.5 as the
		/// threshold.
		/// </summary>
		private void FlipImage(bool vertical)
		{
			if (vertical)
			{
				flippedV = !flippedV;
				for (int i = 0; i < 4; i++)
				{
					if (imageVerts[i].Tv > 0.5f) imageVerts[i].Tv = 0f;
					else imageVerts[i].Tv = 1f;
				}
			}
			else
			{
				flippedH = !flippedH;
				for (int i = 0; i < 4; i++)
				{
					if (imageVerts[i].Tu > 0.5f) imageVerts[i].Tu = 0f;
					else imageVerts[i].Tu = 1f;
				}
			}
			this.graphicWindow.UpdateAllViews();
		}
		private void UpdateImageStackNumberFromObject()
		{
			int num = 0;
			// The count stays 0 when the graphic window has terminated or the character is not a
			// mesh.
			if (!modelDesigner.graphicWindow.terminated && modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
			{
				num = this.modelDesigner.characterCurrent.GetImagePaintStackNumber();
			}

			this.numStacks = num;
		}
		private void PaintImage()
		{
			// Painting also requires at least one material with both a texture and paint-on data.
			// Otherwise it returns before changing the cursor.
			if (txBundle != null && opacity > 0 && modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
			{
				bool hasPaintOn = false;

				ArrayList alSM = modelDesigner.characterCurrent.GetMaterialList();
				foreach (SkinMaterial sm in alSM)
				{
					if (sm.textureBundle != null && sm.dataPaintOn != null)
					{
						hasPaintOn = true;
						break;
					}
				}

				if (!hasPaintOn) return;

				Cursor cOld = modelDesigner.mainForm.Cursor;
				modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

				Texture texture = (Texture)txBundle.textures[0];
				Surface surface = texture.GetSurfaceLevel(0);

				int w = surface.Description.Width;
				int h = surface.Description.Height;
				surface.Dispose();

				System.Drawing.Color[,] colors = new System.Drawing.Color[w, h];
				// The array is row-major. Example: with w=4, the pixel at c=1, r=2 is read from
				// index 2*4+1 = 9.
				int[] intArray = My3DUtil.GetColorIntArrayFromTexture(texture);
				
				for (int c = 0; c < w; ++c)
				{
					for (int r = 0; r < h; ++r)
					{
						colors[c, r] = System.Drawing.Color.FromArgb(intArray[r * w + c]);
					}
				}

				texture.UnlockRectangle(0);

				if (flippedH)
				{
					System.Drawing.Color[,] cNew = new System.Drawing.Color[w, h];
					for (int c = 0; c < w; c++)
					{
						for (int r = 0; r < h; r++)
						{
							cNew[c, r] = colors[w - 1 - c, r];
						}
					}
					colors = cNew;
				}
				if (flippedV)
				{
					System.Drawing.Color[,] cNew = new System.Drawing.Color[w, h];
					for (int c = 0; c < w; c++)
					{
						for (int r = 0; r < h; r++)
						{
							cNew[c, r] = colors[c, h - 1 - r];
						}
					}
					colors = cNew;
				}

				// Copies each textured material's pixel stacks into its matching record entry. If
				// any material's paint-on size differs from its stack size, the whole paint is
				// abandoned with the cursor restored and nothing painted.
				TexturePaintRecord tpr = new TexturePaintRecord(modelDesigner.characterCurrent, TexturePaintRecord.RecordType.imag);

				foreach (SkinMaterial sm in alSM)
				{
					if (sm.textureBundle != null)
					{
						foreach (TexturePaintRecord.TexturePaintInfo tpi in tpr.texturePaintInfos)
						{
							if (tpi.skinMaterial == sm)
							{
								int W = sm.dataPaintOn.GetLength(0);
								int H = sm.dataPaintOn.GetLength(1);

								if (sm.pixelPaintStacks == null) break;

								int Ws = sm.pixelPaintStacks.GetLength(0);
								int Hs = sm.pixelPaintStacks.GetLength(1);

								if (W == Ws && H == Hs)
								{
									tpi.pixelPaintStacks = new SkinMaterial.PixelPaintStack[W, H];
									for (int x = 0; x < W; x++)
									{
										for (int y = 0; y < H; y++)
										{
											if (sm.pixelPaintStacks[x, y] != null) tpi.pixelPaintStacks[x, y] = sm.pixelPaintStacks[x, y].Clone();
										}
									}
								}
								else
								{
									this.modelDesigner.mainForm.Cursor = cOld;
									return;
								}
								break;
							}
						}
					}
				}
				// The inverse matrix maps screen positions back into the image's unit square. The
				// current stack count and the blend operation chosen in the control are passed
				// along with it.
				if (modelDesigner.characterCurrent.PaintImage(numStacks, colors, Matrix.Invert(imageMatrix), opacity, textrueOperation))
				{
					// Keeps only the entries whose material has generalFlag set. The undo key is
					// created only if any remain, but the count rises on every successful paint.
					ArrayList toRemove = new ArrayList();
					foreach (TexturePaintRecord.TexturePaintInfo tpi in tpr.texturePaintInfos)
					{
						foreach (SkinMaterial sm in alSM)
						{
							if (tpi.skinMaterial == sm)
							{
								if (sm.generalFlag) break;
								toRemove.Add(tpi);
								break;
							}
						}
					}
					foreach (object o in toRemove)
					{
						tpr.texturePaintInfos.Remove(o);
					}
					if (tpr.texturePaintInfos.Count > 0)
					{
						string s = "Image paint";
						modelDesigner.undoRedoManager.CreateTexturePaintKey(s, tpr);
					}

					this.numStacks++;
				}
				this.graphicWindow.UpdateAllViews();
				modelDesigner.mainForm.Cursor = cOld;
			}
		}
		private void CollapseStack()
		{
			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
			{
				Cursor cOld = modelDesigner.mainForm.Cursor;
				modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

				// Before merging, each material's stacks are copied as in PaintImage. A size
				// mismatch again aborts the operation before any change is made.
				TexturePaintRecord tpr = new TexturePaintRecord(modelDesigner.characterCurrent, TexturePaintRecord.RecordType.stack);

				ArrayList alSM = modelDesigner.characterCurrent.GetMaterialList();
				foreach (SkinMaterial sm in alSM)
				{
					if (sm.textureBundle != null)
					{
						foreach (TexturePaintRecord.TexturePaintInfo tpi in tpr.texturePaintInfos)
						{
							if (tpi.skinMaterial == sm)
							{
								int W = sm.dataPaintOn.GetLength(0);
								int H = sm.dataPaintOn.GetLength(1);

								if (sm.pixelPaintStacks != null)
								{
									int Ws = sm.pixelPaintStacks.GetLength(0);
									int Hs = sm.pixelPaintStacks.GetLength(1);

									if (W == Ws && H == Hs)
									{
										tpi.pixelPaintStacks = new SkinMaterial.PixelPaintStack[W, H];
										for (int x = 0; x < W; x++)
										{
											for (int y = 0; y < H; y++)
											{
												if (sm.pixelPaintStacks[x, y] != null) tpi.pixelPaintStacks[x, y] = sm.pixelPaintStacks[x, y].Clone();
											}
										}
									}
									else
									{
										modelDesigner.mainForm.Cursor = cOld;
										return;
									}
								}

								// Records each pixel's previous dataCompare value for the undo
								// key. Both dataCompare and dataPaintOn then take the texture's
								// current pixel, read row-major as y*W+x.
								ArrayList alPixelInfos = new ArrayList();
								Texture texture = (Texture)sm.textureBundle.textures[0];
								int[] intArray = My3DUtil.GetColorIntArrayFromTexture(texture);
								for (int x = 0; x < W; x++)
								{
									for (int y = 0; y < H; y++)
									{
										alPixelInfos.Add(new TexturePaintRecord.TexturePaintInfo.PixelInfo(x, y, sm.dataCompare[x, y]));
										sm.dataCompare[x, y] = intArray[y * W + x];
										sm.dataPaintOn[x, y] = sm.dataCompare[x, y];
									}
								}
								texture.UnlockRectangle(0);
								tpi.textureBrushPaintInfos = alPixelInfos;

								break;
							}
						}
					}
				}

				if (modelDesigner.characterCurrent.CollapseImagePaintStack())
				{
					string s = "Collapse image paint stack";
					modelDesigner.undoRedoManager.CreateTexturePaintKey(s, tpr);
				}

				modelDesigner.mainForm.Cursor = cOld;
			}
			// The count is reset even when there is no mesh character to collapse.
			this.numStacks = 0;
		}
	}
}
