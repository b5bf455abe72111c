/*
 * Loads one mesh from a file into the root frame's mesh container and draws it in opaque, blended,
 * transparent-overlay, wireframe-glow and glow modes. CreateAnimation replaces the container's
 * mesh, copies diffuse into ambient for each material, and loads textures from disk when importing
 * or from already-open texture streams otherwise. It also fills textureAlphaStates, then closes
 * every stream it used. The drawing paths all read materials, textures and textureAlphaStates by
 * the same subset index, so those collections must stay parallel to the mesh's subsets.
 * RenderBegin runs once per call and makes exactly one DrawMesh call, and DrawMesh picks the
 * renderers from the transparency, wireframe and modifying flags.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;



using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	//
	// The class for loading and drawing single mesh characters
	//
	[Character("StandardSingleObject", IsMeshObject = true, CanExportToXFile = true)]
	public class StandardSingleMeshCharacter : Character
	{
		// constructor
		//
		public StandardSingleMeshCharacter()
			: base()
		{
			// Both constructors set these same two flags, so every instance is treated as
			// single-mesh by the base class whichever constructor built it.
			isSingleMesh = true;

			notMaintainBaseMatixOnBindingAtAll = false;
		}


		/// <summary>
		/// Every identity, file and window argument is passed unchanged to the base constructor;
		/// only the two single-mesh flags are set here.
		/// </summary>
		public StandardSingleMeshCharacter(int characterID, int meshID, string meshGUID, bool isMeshIntrinsic,
						string characterName, string typeName, string characterGroupName, string characterGuid, bool isCharacterIntrinsic,
						string bodyMeshPath, string bodyMeshFileName,
						AbstractGraphicWindow graphicWindow,
						bool isInDesignMode, bool isInModifying)
			: base(characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, characterGuid, isCharacterIntrinsic, 
						bodyMeshPath, bodyMeshFileName,
						graphicWindow,
						isInDesignMode, isInModifying)
		{
			isSingleMesh = true;

			notMaintainBaseMatixOnBindingAtAll = false;
		}


		//
		// This is a clone method that copies reference to frameRoot
		//
		public override Character Clone()
		{
			// The parameterless constructor gives the new instance the single-mesh flags before
			// base.Clone fills in the rest of its state from this object.
			StandardSingleMeshCharacter newCharacter = new StandardSingleMeshCharacter();

			return base.Clone(newCharacter);
		}


		//
		// override method to get numVertices and numFaces
		//
		public override void GetProperties(out int numVertices, out int numFaces)
		{
			// A null container casts to null, and the check below then leaves both outputs at 0,
			// just as it does for a container whose mesh is null.
			MeshContainerDerived matchBoneMeshContainer = (MeshContainerDerived)frameRoot.MeshContainer;

			numVertices = 0;
			numFaces = 0;
			if(matchBoneMeshContainer != null && matchBoneMeshContainer.MeshData.Mesh != null)
			{
				numVertices = matchBoneMeshContainer.MeshData.Mesh.VertexCount;
				numFaces = matchBoneMeshContainer.MeshData.Mesh.FaceCount;
			}

		}


		/// <summary>
		/// Replaces the root container's mesh with the one read from file, then builds materials,
		/// textures and per-material alpha flags. On success and on a failed disk texture, the mesh
		/// stream, xFileStream and all texture streams are closed before the method leaves.
		/// </summary>
		protected override void CreateAnimation(string file)
		{
			SlimDX.Direct3D9.Mesh originalMesh;
			SlimDX.Direct3D9.ExtendedMaterial[] originalMaterials;
			SlimDX.DataStream originalStream;

			//
			// load the mesh from the file in "file" string 
			//
			CreateAnimationSingleMesh(file, true, out originalMesh, out originalStream, out originalMaterials);


			//
			// empty all mesh containers which are already in this object
			//
			EmptyMeshContainers();

			// clear the first meshContainer forcefully as it is empty now
			//
			SlimDX.Direct3D9.Mesh oldMesh;

			oldMesh = originalMesh;

			// The old mesh is disposed before the new MeshData replaces it, so its device
			// resources are released rather than left unreferenced.
			if (frameRoot.MeshContainer.MeshData.Mesh != null)
			{
				frameRoot.MeshContainer.MeshData.Mesh.Dispose();
			}
			frameRoot.MeshContainer.MeshData = new MeshData(oldMesh);

			//
			// set material and texture
			//
			{
				// The threshold is 254 out of 255: a diffuse alpha of 200 sets
				// hasTransparentMaterial, while 254 or 255 counts as opaque.
				for (int i = 0; i < originalMaterials.Length; i++)
				{
					// this is temp code to fix missing ambient value from the file
					//
					SlimDX.Direct3D9.Material mat = originalMaterials[i].MaterialD3D;
					mat.Ambient = mat.Diffuse;
					// Material is a struct, so the edited copy must be written back into the array
					// or the ambient change would be lost.
					originalMaterials[i].MaterialD3D = mat;

					if (originalMaterials[i].MaterialD3D.Diffuse.ToColor().A < 254)
					{
						hasTransparentMaterial = true;
					}
				}
				// The same array goes both to the active material list and to the container's
				// original-material copy.
				frameRoot.MeshContainer.SetMaterials(originalMaterials);
				((MeshContainerDerived)frameRoot.MeshContainer).SetOriginalMaterial(originalMaterials);

				//
				// if importing character, copy originalMaterials to rootFrame
				//
				if (isImportingCharacter)
				{
					// When importing, textureAlphaStates is rebuilt with one false entry per
					// material. Later code indexes it by material number, and only textures found
					// to contain alpha switch an entry to true.
					textureAlphaStates = new System.Collections.ArrayList();
					for (int i = 0; i < originalMaterials.Length; i++)
					{
						textureAlphaStates.Add( false);
					}
				}

				// Slot i matches material i and stays null when the material names no texture or
				// its stream fails to decode.
				Texture[] textures = new Texture[originalMaterials.Length];
				for (int i = 0; i < originalMaterials.Length; i++)
				{
					if (originalMaterials[i].TextureFileName != null)
					{
						if (isImportingCharacter)
						{
							string name;

							// The names are joined without inserting a separator, so bodyMeshPath
							// must already end with one for the path to resolve.
							name = bodyMeshPath + (string)originalMaterials[i].TextureFileName;
							try
							{
                                // The value -1 requests the D3DX defaults for width, height and
                                // mip levels. Every texture is converted to A8R8G8B8 in the
                                // managed pool, with triangle filtering and mirror addressing, and
                                // a colour key of 0 turns colour keying off.
                                textures[i] = SlimDX.Direct3D9.Texture.FromFile(device, name, -1, -1, -1
                                                            , SlimDX.Direct3D9.Usage.None
                                                            , SlimDX.Direct3D9.Format.A8R8G8B8
                                                            , SlimDX.Direct3D9.Pool.Managed
                                                            , SlimDX.Direct3D9.Filter.Triangle | SlimDX.Direct3D9.Filter.Mirror
                                                            , SlimDX.Direct3D9.Filter.Triangle | SlimDX.Direct3D9.Filter.Mirror
                                                            , 0);

                                // The result is stored at index i so the drawing passes can send
                                // material i to the blended call instead of the opaque one.
                                bool containsAlpha = My3DUtil.TextureContainesAlpha(textures[i]);
                                if (textureAlphaStates == null)
                                {
                                    textureAlphaStates = new System.Collections.ArrayList();
                                }
                                textureAlphaStates[i] = containsAlpha;

                                if (textureFileNames == null)
                                {
                                    textureFileNames = new System.Collections.ArrayList();
                                }
                                // Only successfully loaded textures are added. When some materials
                                // have no texture, positions in textureFileNames therefore do not
                                // match material indices.
                                textureFileNames.Add(name);
                            }
							catch
							{
								// Any failure in loading or inspecting the texture shows the path
								// to the user. All open streams are then closed and nulled before
								// FileNotFoundException carries the path to the caller.
								System.Windows.Forms.MessageBox.Show("Can not find file: " + name);
								originalStream.Close();
								if (xFileStream != null)
								{
									xFileStream.Close();
									xFileStream = null;
								}
								if (textureStreams != null)
								{
									for (int k = 0; k < textureStreams.Count; k++)
									{
										((Stream)textureStreams[k]).Close();
									}
									textureStreams = null;
								}
								throw new FileNotFoundException(name);
							}
						}
						else
						{
							// Without importing, textures come from open streams paired by index
							// with textureFileNames_FromSourceFile. A material's texture name must
							// match a list entry exactly, and only the first match is used.
							if (textureFileNames_FromSourceFile != null && textureStreams != null && textureStreams.Count > 0)
							{
								for (int j = 0; j < textureFileNames_FromSourceFile.Count; j++)
								{
									if (originalMaterials[i].TextureFileName == (string)textureFileNames_FromSourceFile[j])
									{
										try
										{
                                            // A stream that fails to decode leaves textures[i]
                                            // null without any error. The break then stops the
                                            // search whether or not decoding succeeded.
                                            textures[i] = SlimDX.Direct3D9.Texture.FromStream(device, (Stream)textureStreams[j], -1, -1, -1
                                                                , SlimDX.Direct3D9.Usage.None
                                                                , SlimDX.Direct3D9.Format.A8R8G8B8
                                                                , SlimDX.Direct3D9.Pool.Managed
                                                                , SlimDX.Direct3D9.Filter.Triangle | SlimDX.Direct3D9.Filter.Mirror
                                                                , SlimDX.Direct3D9.Filter.Triangle | SlimDX.Direct3D9.Filter.Mirror
                                                                , 0);
										}
										catch
										{
										}
										break;
									}
								}
							}
						}
					}
				}
				((MeshContainerDerived)frameRoot.MeshContainer).SetTextures(textures);

				// Once textures are known, a material counts as transparent if its diffuse alpha
				// is below 254 or its texture's alpha flag is true, and the first such material
				// ends the scan. The flag is never cleared here, so a true value set earlier
				// remains.
				for (int i = 0; i < originalMaterials.Length; i++)
				{
					if (originalMaterials[i].MaterialD3D.Diffuse.ToColor().A < 254)
					{
						hasTransparentMaterial = true;
						break;
					}
					else if (!(textures[i] == null) && (bool)textureAlphaStates[i])
					{
						hasTransparentMaterial = true;
						break;
					}
				}

				// These fields are nulled after closing so that a later load cannot reuse streams
				// that are already closed.
				originalStream.Close();
				if(xFileStream != null)
				{
					xFileStream.Close();
					xFileStream = null;
				}

				textureFileNames_FromSourceFile = null;
				if (textureStreams != null)
				{
					for (int i = 0; i < textureStreams.Count; i++)
					{
						((Stream)textureStreams[i]).Close();
					}
					textureStreams = null;
				}
			}
		}

		/// <summary>
		/// The two conditions are mutually exclusive, so each visible call draws once. It draws
		/// either the opaque subsets (false) or the blended subsets (true), and only the blended
		/// call also renders boneAction's effect.
		/// </summary>
		protected override void RenderBegin()
		{
			if (skinVisible)
			{

				if (renderSolidMaterials)
				{
					DrawMesh(false);
				}

				if (!renderSolidMaterials)
				{
					DrawMesh(true);


					if (boneAction != null)
					{
						boneAction.RenderEffect();
					}
				}

			}
		}

		private void DrawMesh(bool drawMaterialWithTransparent)
		{
			MeshContainerDerived meshContainer = (MeshContainerDerived)frameRoot.MeshContainer;

			// Bone modification does not count as modifying here, so it renders with the same
			// rules as plain viewing.
			bool modifying = isInModifying && !isInBoneModifying;


			// Trace with T = drawInTransparent and W = drawInWireFrame. When not modifying: no
			// flags or W alone draws normally, T alone gives only the transparent overlay, and T
			// with W gives only the wire glow. When modifying, normal drawing happens unless both
			// flags are set, and the glow is added whenever T is set.
			if ((!modifying && (!drawInTransparent && !drawInWireFrame)
						|| !drawInTransparent && drawInWireFrame)
				|| modifying && ((!drawInTransparent && !drawInWireFrame)
						|| drawInTransparent && !drawInWireFrame
						|| !drawInTransparent && drawInWireFrame))		// This is modification mode for strip region design rendering
			{
				DrawMeshInNormal(drawMaterialWithTransparent);
			}


			if (!modifying && (drawInTransparent && !drawInWireFrame))
			{
				// The overlay is drawn only in the blended call, so it appears once per frame and
				// lies over the opaque content drawn earlier.
				if (drawMaterialWithTransparent)
				{
					DrawMeshInTransparent();
				}
			}

			// The glow is drawn only in the opaque call, so a frame that makes both calls draws
			// the wireframe once.
			if (!drawMaterialWithTransparent)
			{
				if ((!modifying && (drawInWireFrame && drawInTransparent))
					|| modifying && (drawInTransparent
								|| (drawInWireFrame && drawInTransparent)))
				{
					DrawMeshInWireGlow();
				}
			}




		}


		private void DrawMeshInNormal(bool drawMaterialWithTransparent)
		{
			FrameDerived curFrame = frameRoot;

			MeshContainerDerived mesh = (MeshContainerDerived)curFrame.MeshContainer;
			if (mesh.visible)
			{
				SlimDX.Direct3D9.ExtendedMaterial[] materials;
				// With moves disabled, the swing pivot matrix replaces the frame's combined
				// matrix, and any explosion offset is ignored.
				if (isMeshMoveDisabled)
				{
					device.SetTransform(SlimDX.Direct3D9.TransformState.World, curFrame.swingPivotMat.matrix);
				}
				else
				{
					if (mesh.explosionSize == 0.0f)
					{
						device.SetTransform(SlimDX.Direct3D9.TransformState.World, curFrame.CombinedTransformationMatrix);
					}
					else
					{
						// With row vectors, the vertex is first placed by the combined matrix,
						// then moved into object space by the inverse ObjectMatrix. There the
						// explosion offset is applied before ObjectMatrix moves it back, so the
						// mesh shifts relative to the object's own origin.
						device.SetTransform(SlimDX.Direct3D9.TransformState.World, 
								curFrame.CombinedTransformationMatrix
									* SlimDX.Matrix.Invert(ObjectMatrix)
									* mesh.explodeMatrice * ObjectMatrix);
					}
				}

				materials = mesh.GetMaterials();
				// The opaque call draws only subsets with diffuse alpha of 254 or more and a false
				// alpha flag, which is the exact complement of the blended call. Each subset is
				// therefore drawn in exactly one of the two calls, and textureAlphaStates needs an
				// entry for every material.
				if (!drawMaterialWithTransparent)
				{
					for (int i = 0; i < materials.Length; i++)
					{
						SlimDX.Direct3D9.Material material = materials[i].MaterialD3D;
						if (material.Diffuse.ToColor().A >= 254)
						{
							if (!(bool)textureAlphaStates[i])
							{
								if (RenderingInGrayMaterial)
								{
									device.Material = Character.GetGrayMaterial(this);
									device.SetTexture(0, null);
								}
								else
								{
									device.Material = material;
									device.SetTexture(0, ((MeshContainerDerived)mesh).GetTextures()[i]);
									// Specular lighting is switched on only for materials whose
									// specular colour is not black, so no highlight work is done
									// for materials that would show none.
									if (material.Specular.Red != 0
										|| material.Specular.Green != 0
										|| material.Specular.Blue != 0)
									{
										device.SetRenderState(RenderState.SpecularEnable, true);
									}
									else
									{
										device.SetRenderState(RenderState.SpecularEnable, false);
									}
								}

								try
								{
									// Errors are caught for each subset, so a subset that fails to
									// draw does not stop the remaining subsets.
									mesh.MeshData.Mesh.DrawSubset(i);
								}
								catch
								{
								}
							}
						}
					}
				}
				else
				{
					// Standard alpha blending gives result = source × alpha + destination × (1 −
					// alpha), so a material with alpha 128 contributes roughly half of the final
					// colour.
					device.SetRenderState(RenderState.AlphaBlendEnable, true);
					device.SetRenderState(RenderState.SourceBlend, (int)SlimDX.Direct3D9.Blend.SourceAlpha);
					device.SetRenderState(RenderState.DestinationBlend, (int)SlimDX.Direct3D9.Blend.InverseSourceAlpha);

					for (int i = 0; i < materials.Length; i++)
					{
						SlimDX.Direct3D9.Material material = materials[i].MaterialD3D;
						if ((material.Diffuse.ToColor().A < 254) || ((bool)textureAlphaStates[i]))
						{
							if (RenderingInGrayMaterial)
							{
								device.Material = Character.GetGrayMaterial(this);
								device.SetTexture(0, null);
							}
							else
							{
								device.Material = material;
								device.SetTexture(0, ((MeshContainerDerived)mesh).GetTextures()[i]);
								// Enable specular if material has specular component
								if (material.Specular.Red != 0
									|| material.Specular.Green != 0
									|| material.Specular.Blue != 0)
								{
									device.SetRenderState(RenderState.SpecularEnable, true);
								}
								else
								{
									device.SetRenderState(RenderState.SpecularEnable, false);
								}
							}

							try
							{
								mesh.MeshData.Mesh.DrawSubset(i);
							}
							catch
							{
							}

						}
					}

                    //
                    // see if there is texture animation to be used
                    //
                    DrawMeshSecondPass(mesh);
				}

				// Specular and alpha blending are reset after either call so that the next draw
				// starts with both off.
				device.SetRenderState(RenderState.SpecularEnable, false);
				device.SetRenderState(RenderState.AlphaBlendEnable, false);
			}

		}


        //
        // second pass is used for texture animation
        // calculate second texture for the mesh
        //
        private void DrawMeshSecondPass(MeshContainerDerived mesh)
        {
            // Redraws every subset with an animated texture when not drawing transparent, when
            // boneAction has a texture animation object, and when that object returns a texture
            // for this mesh GUID, container name and animationTexturePos.
            bool isAdditive;
            bool isOverlay;
            float transparencyLevel;
            Texture texture;

            if (!drawInTransparent && boneAction != null && boneAction.textureAnimationObject != null)
            {
                if (boneAction.textureAnimationObject.GetTextureAnimation(meshGUID, mesh.Name, animationTexturePos, out texture, out isAdditive, out isOverlay, out transparencyLevel))
                {
                    SlimDX.Direct3D9.ExtendedMaterial[] materials;

                    materials = mesh.GetMaterials();

                    device.SetRenderState(RenderState.AlphaBlendEnable, true);
                    device.SetRenderState(RenderState.SourceBlend, (int)SlimDX.Direct3D9.Blend.SourceAlpha);
                    device.SetRenderState(RenderState.DestinationBlend, (int)SlimDX.Direct3D9.Blend.InverseSourceAlpha);

                    for (int i = 0; i < materials.Length; i++)
                    {
                        SlimDX.Direct3D9.Material material = materials[i].MaterialD3D;
                        SlimDX.Direct3D9.Material pass2Material;

                        pass2Material = new SlimDX.Direct3D9.Material();
                        // The transparency level becomes a rounded alpha byte capped at 255: 0.5
                        // gives (int)(127.5 + 0.5) = 128, and 1.0 gives min(255, 255) = 255.
                        pass2Material.Diffuse = (SlimDX.Color4)Color.FromArgb(Math.Min((int)(transparencyLevel * 255 + 0.5f), 255), Color.White);
                        // Additive mode uses One as the destination factor, so the animated
                        // texture brightens what is already drawn; otherwise it blends over it
                        // with standard alpha.
                        if (isAdditive)
                        {
                            device.SetRenderState(RenderState.SourceBlend, (int)SlimDX.Direct3D9.Blend.SourceAlpha);
                            device.SetRenderState(RenderState.DestinationBlend, (int)SlimDX.Direct3D9.Blend.One);
                        }
                        else
                        {
                            device.SetRenderState(RenderState.SourceBlend, (int)SlimDX.Direct3D9.Blend.SourceAlpha);
                            device.SetRenderState(RenderState.DestinationBlend, (int)SlimDX.Direct3D9.Blend.InverseSourceAlpha);
                        }
                        // Overlay mode removes the ambient contribution and switches off lights 1
                        // and 2. They stay off when this method returns.
                        if (isOverlay)
                        {
                            pass2Material.Ambient = (SlimDX.Color4)Color.Black;
                            device.EnableLight(1, false);
                            device.EnableLight(2, false);
                        }
                        else
                        {
                            pass2Material.Ambient = (SlimDX.Color4)Color.White;
                        }
                        pass2Material.Specular = material.Specular;
                        pass2Material.Power = material.Power;
                        device.Material = pass2Material;
                        device.SetTexture(0, texture);
                        // Enable specular if material has specular component
                        if (material.Specular.Red != 0
                            || material.Specular.Green != 0
                            || material.Specular.Blue != 0)
                        {
                            device.SetRenderState(RenderState.SpecularEnable, true);
                        }
                        else
                        {
                            device.SetRenderState(RenderState.SpecularEnable, false);
                        }
                        try
                        {
                            mesh.MeshData.Mesh.DrawSubset(i);
                        }
                        catch
                        {
                        }
                    }

                    // Specular and blending are switched off again only when the animated pass
                    // actually ran.
                    device.SetRenderState(RenderState.SpecularEnable, false);
                    device.SetRenderState(RenderState.AlphaBlendEnable, false);
                }
            }
        }


		/// <summary>
		/// Draws every subset with a single shared translucent material and no texture. The
		/// material is the selected variant when the character is selected for animation design,
		/// and the unselected one otherwise.
		/// </summary>
		private void DrawMeshInTransparent()
		{
			MeshContainerDerived curMesh = (MeshContainerDerived)frameRoot.MeshContainer;

			device.SetRenderState(RenderState.AlphaBlendEnable, true);
			device.SetRenderState(RenderState.SourceBlend, (int)SlimDX.Direct3D9.Blend.SourceAlpha);
			device.SetRenderState(RenderState.DestinationBlend, (int)SlimDX.Direct3D9.Blend.InverseSourceAlpha);

			device.SetTexture(0, null);

			SlimDX.Direct3D9.Material localMat;
			if (isSelectedForAnimationDesign)
			{
				localMat = Character.transParentMaterialSelected;
			}
			else
			{
				localMat = Character.transparentMaterialUnselected;
			}


			device.Material = localMat;


			SlimDX.Direct3D9.ExtendedMaterial[] materials = frameRoot.MeshContainer.GetMaterials();
			for (int i = 0; i < materials.Length; i++)
			{
				try
				{
					curMesh.MeshData.Mesh.DrawSubset(i);
				}
				catch
				{
				}
			}

			device.SetRenderState(RenderState.AlphaBlendEnable, false);
		}

		private void DrawMeshInWire_Obselete()
		{
			MeshContainerDerived curMesh = (MeshContainerDerived)frameRoot.MeshContainer;

			// The current fill mode is saved here and restored after drawing, so wireframe does
			// not carry over to later draws.
			SlimDX.Direct3D9.FillMode curFillMode = (SlimDX.Direct3D9.FillMode)device.GetRenderState(RenderState.FillMode);
			device.SetRenderState(RenderState.FillMode, (int)FillMode.Wireframe);
			
			// Alpha blending is switched on only when drawing transparent, and it is switched off
			// at the end either way.
			if (drawInTransparent)
			{
				device.SetRenderState(RenderState.AlphaBlendEnable, true);
				device.SetRenderState(RenderState.SourceBlend, (int)SlimDX.Direct3D9.Blend.SourceAlpha);
				device.SetRenderState(RenderState.DestinationBlend, (int)SlimDX.Direct3D9.Blend.InverseSourceAlpha);
			}

			SlimDX.Direct3D9.ExtendedMaterial[] materials = curMesh.GetMaterials();
			for (int i = 0; i < materials.Length; i++)
			{
				device.Material = Character.WireFrameMaterial;
				device.SetTexture(0, null);
				
				try
				{
					curMesh.MeshData.Mesh.DrawSubset(i);
				}
				catch
				{
				}
			}

			device.SetRenderState(RenderState.FillMode, curFillMode);
			device.SetRenderState(RenderState.AlphaBlendEnable, false);		// just in case it is set
		}


		/// <summary>
		/// Chooses the world matrix the same way as the normal pass, then draws each subset in
		/// wireframe through staticSkinGlowEffect, running one Begin/End of the effect per subset.
		/// </summary>
		private void DrawMeshInWireGlow()
		{
			FrameDerived curFrame = frameRoot;

			MeshContainerDerived mesh = (MeshContainerDerived)curFrame.MeshContainer;

			SlimDX.Direct3D9.FillMode curFillMode = (SlimDX.Direct3D9.FillMode)device.GetRenderState(RenderState.FillMode);
			device.SetRenderState(RenderState.FillMode, (int)FillMode.Wireframe);

			SlimDX.Direct3D9.Material glowMaterial;
			glowMaterial = new SlimDX.Direct3D9.Material();
			glowMaterial.Emissive = (SlimDX.Color4)Color.White;

			Matrix combinedMatrix;

			if (isMeshMoveDisabled)
			{
				combinedMatrix = curFrame.swingPivotMat.matrix;
			}
			else
			{
				if (mesh.explosionSize == 0.0f)
				{
					combinedMatrix = curFrame.CombinedTransformationMatrix;
				}
				else
				{
					combinedMatrix = curFrame.CombinedTransformationMatrix
										* SlimDX.Matrix.Invert(ObjectMatrix)
										* mesh.explodeMatrice * ObjectMatrix;
				}
			}
			device.SetTransform(SlimDX.Direct3D9.TransformState.World, combinedMatrix);


			device.SetTexture(0, null);

			SlimDX.Direct3D9.ExtendedMaterial[] materials = mesh.GetMaterials();
			for (int i = 0; i < materials.Length; i++)
			{
				int numPasses;

				try
				{
					// Every effect parameter is set again for each subset. If any SetValue throws,
					// the effect reference is dropped, the effect container rebuilds it for the
					// device, and the loop ends, so nothing more is drawn with it in this call.
					staticSkinGlowEffect.SetValue("World", combinedMatrix);
					// The view matrix is multiplied before the projection matrix to match the
					// row-vector order used for the world matrix.
					staticSkinGlowEffect.SetValue("ViewProj", graphicWindow.matView * graphicWindow.matProj);
					staticSkinGlowEffect.SetValue("Diffuse", new SlimDX.Vector4(glowMaterial.Emissive.Red, glowMaterial.Emissive.Green, glowMaterial.Emissive.Blue, glowMaterial.Emissive.Alpha));
					staticSkinGlowEffect.SetValue("ObjectRadius", ObjectRadius);
					staticSkinGlowEffect.SetValue("OrthographicView", graphicWindow.orthographicView);
					staticSkinGlowEffect.SetValue("NearPlane", graphicWindow.nearViewPlanePos);
					staticSkinGlowEffect.SetValue("FarPlane", graphicWindow.farViewPlanePos);

					// Passing a glow size of 0 to the effect means this path draws only the wire
					// lines, with no extra glow width.
					float glowSize = 0;
					staticSkinGlowEffect.SetValue("GlowSize", glowSize);

				}
				catch
				{
					staticSkinGlowEffect = null;
					Character.staticSkinGlowEffectContainer.BuildEffect(device);
					break;
				}


                staticSkinGlowEffect.Technique = staticSkinGlowEffectHandle;
				{
					// Begin returns the number of passes in the technique, and each pass draws the
					// same subset once more.
					numPasses = staticSkinGlowEffect.Begin(0);

					for (int pass = 0; pass < numPasses; pass++)
					{
						staticSkinGlowEffect.BeginPass(pass);

						try
						{
							mesh.MeshData.Mesh.DrawSubset(i);
						}
						catch
						{
						}

						staticSkinGlowEffect.EndPass();
					}
				}
				staticSkinGlowEffect.End();
			}

			// The saved fill mode is restored after all subsets, including when the loop ended
			// early after an effect failure.
			device.SetRenderState(RenderState.FillMode, curFillMode);
			device.SetRenderState(RenderState.AlphaBlendEnable, false);		// just in case it is set
		}



		/// <summary>
		/// Does nothing while drawing transparent. A cull mode of None is replaced by
		/// counterclockwise culling; otherwise the character's own cull mode is used.
		/// </summary>
		public override void DrawGlow(SlimDX.Direct3D9.Material glowMaterial, float glowSize, bool isGlowBright)
		{
			if (!drawInTransparent)
			{
				if (FaceCullMode == SlimDX.Direct3D9.Cull.None)
				{
					device.SetRenderState(RenderState.CullMode, (int)SlimDX.Direct3D9.Cull.Counterclockwise);
				}
				else
				{
					device.SetRenderState(RenderState.CullMode, (int)FaceCullMode);
				}

				device.Material = glowMaterial;

				device.SetTexture(0, null);

				device.SetRenderState(RenderState.Lighting, true);
				device.SetRenderState(RenderState.AlphaBlendEnable, true);
				device.SetRenderState(RenderState.SourceBlend, (int)SlimDX.Direct3D9.Blend.SourceAlpha);
				
				// Bright glow adds onto the destination (destination factor One), while normal
				// glow blends with standard alpha.
				if (isGlowBright)
				{
					device.SetRenderState(RenderState.DestinationBlend, (int)SlimDX.Direct3D9.Blend.One);
				}
				else
				{
					device.SetRenderState(RenderState.DestinationBlend, (int)SlimDX.Direct3D9.Blend.InverseSourceAlpha);
				}



				RenderGlow(glowMaterial);


				device.SetRenderState(RenderState.AlphaBlendEnable, false);
			}
		}

		/// <summary>
		/// Draws every subset with whatever material the device currently holds. Its world matrix
		/// uses the explosion rule but, unlike the normal and wire paths, not the swing pivot for
		/// move-disabled meshes.
		/// </summary>
		private void RenderGlow(SlimDX.Direct3D9.Material glowMaterial)
		{
			FrameDerived curFrame = frameRoot;
			MeshContainerDerived mesh = (MeshContainerDerived)curFrame.MeshContainer;

			Matrix combinedMatrix;

			if (mesh.explosionSize == 0.0f)
			{
				combinedMatrix = curFrame.CombinedTransformationMatrix;
			}
			else
			{
				combinedMatrix = curFrame.CombinedTransformationMatrix
									* SlimDX.Matrix.Invert(ObjectMatrix)
									* mesh.explodeMatrice * ObjectMatrix;
			}


			device.SetTransform(SlimDX.Direct3D9.TransformState.World, combinedMatrix);

			SlimDX.Direct3D9.ExtendedMaterial[] materials = mesh.GetMaterials();
			for (int i = 0; i < materials.Length; i++)
			{
				try
				{
					mesh.MeshData.Mesh.DrawSubset(i);
				}
				catch
				{
				}
			}
		}



	}
}
