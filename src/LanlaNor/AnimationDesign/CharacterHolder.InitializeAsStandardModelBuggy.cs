/*
 * Builds an editable standard character from a parsed source file, a media file of texture bytes
 * and a frame table. Frames are made first, then the base matrix, scale, per-frame skin envelopes,
 * named groups, colors and skin materials, because components later look these up by the indices
 * stored in the file. Each component is rebuilt from its vertices and polygons, with edges found
 * or created around each polygon outline, then given smooth and attaching groups, crease values
 * and edge groups. Polygons that fail the orientation checks trigger a cleanup pass, and a stored
 * subdivision level replaces the component with its subdivided form.
 */
namespace LanlaNor.AnimationDesign
{
    using System.Collections;
    using System.Data;
    using System.Windows.Forms;
    using LanlaNor.FileManagerTwoPointThree;
    using SlimDX;

    public partial class CharacterHolder : LanlaNor.BaseCharacterHolder
    {
        /// <summary>
        /// Fills this holder's character, materials and components from the given data and returns
        /// nothing. It throws a plain Exception when a component or blending frame index falls
        /// outside the built frames, and any state set before the throw stays in place. characterID
        /// and characterName are copied onto the character, and objectName goes to the
        /// StandardCharacter constructor. The designer's graphic window is used for the character
        /// itself and for texture and mesh creation.
        /// </summary>
        private void InitializeAsStandardModel_Buggy(
            string characterName,
            string objectName,
            CharacterSourceFile sf,
            CharacterMediaFile mf,
            DataTable frameTable,
            int characterID)
        {
            this.isMeshObject = true;
            // The character gets a freshly generated GUID string and the designer's graphic
            // window; every other constructor argument is -1, null or false.
            this.character = new StandardCharacter(
                -1, -1,
                null, false, objectName, null, null,
                System.Guid.NewGuid().ToString(), false, null, null,
                this.modelDesigner.graphicWindow, false, false);
            
            this.character.genericName = characterName;
            this.character.isInModeling = true;
            this.character.characterID = characterID;
            this.character.meshID = 100;

            // Create frame hierachy
            LanlaNor.FrameDerived[] allFrames = null;
            // The frames are built from the table and linked to this character, and the first
            // element of the returned array is taken as the root. Indexing element 0 requires the
            // table to yield at least one frame.
            allFrames = LanlaNor.AnimationDesign.AnimationStorer.BuildFramesFromeFrameTable(
                                                            frameTable, this.character);
            this.character.frameRoot = allFrames[0];

            // Initialize characters basic info
            this.character.InitializeBasicInfo();

            // Set BaseMatrix (2003-03-17)
            Matrix baseMatrix = Matrix.Identity;
            // All sixteen elements are overwritten from the file, so the Identity start value does
            // not survive into the stored base matrix.
            baseMatrix.M11 = sf.modelInfo.modelMiscInfo.ModelMatrixM11;
            baseMatrix.M12 = sf.modelInfo.modelMiscInfo.ModelMatrixM12;
            baseMatrix.M13 = sf.modelInfo.modelMiscInfo.ModelMatrixM13;
            baseMatrix.M14 = sf.modelInfo.modelMiscInfo.ModelMatrixM14;
            baseMatrix.M21 = sf.modelInfo.modelMiscInfo.ModelMatrixM21;
            baseMatrix.M22 = sf.modelInfo.modelMiscInfo.ModelMatrixM22;
            baseMatrix.M23 = sf.modelInfo.modelMiscInfo.ModelMatrixM23;
            baseMatrix.M24 = sf.modelInfo.modelMiscInfo.ModelMatrixM24;
            baseMatrix.M31 = sf.modelInfo.modelMiscInfo.ModelMatrixM31;
            baseMatrix.M32 = sf.modelInfo.modelMiscInfo.ModelMatrixM32;
            baseMatrix.M33 = sf.modelInfo.modelMiscInfo.ModelMatrixM33;
            baseMatrix.M34 = sf.modelInfo.modelMiscInfo.ModelMatrixM34;
            baseMatrix.M41 = sf.modelInfo.modelMiscInfo.ModelMatrixM41;
            baseMatrix.M42 = sf.modelInfo.modelMiscInfo.ModelMatrixM42;
            baseMatrix.M43 = sf.modelInfo.modelMiscInfo.ModelMatrixM43;
            baseMatrix.M44 = sf.modelInfo.modelMiscInfo.ModelMatrixM44;

            // Scale is stored separately from the base matrix, and both are assigned before
            // UpdateFrameMatrices runs below.
            this.character.vScale = new Vector3(
                sf.modelInfo.modelMiscInfo.ModelScaleX,
                sf.modelInfo.modelMiscInfo.ModelScaleY,
                sf.modelInfo.modelMiscInfo.ModelScaleZ);
            this.character.baseMatrix = baseMatrix;

            // Called only after baseMatrix and vScale hold the file's values, so the frame update
            // works from them rather than from the defaults set at construction.
            this.character.UpdateFrameMatrices();

			#region -------------------- Initialize GeneralGroups --------------------

            // Prepare polygonGroups.
            GeneralGroup[] polygonGroups = null;
            // Each group list becomes an array of GeneralGroup objects in file order, so a polygon
            // group index of 2 refers to the third name. A null or empty info array leaves the
            // local null, and later lookups then skip polygon group assignment entirely.
            if(sf.modelInfo.modelMiscInfo.polygonGroupInfos != null && sf.modelInfo.modelMiscInfo.polygonGroupInfos.Length > 0)
            {
                polygonGroups = new GeneralGroup[sf.modelInfo.modelMiscInfo.polygonGroupInfos.Length];
                for(int i=0; i<polygonGroups.Length; i++)
                {
                    polygonGroups[i] = new GeneralGroup(
                        sf.modelInfo.modelMiscInfo.polygonGroupInfos[i].name);
                }
            }

            // Prepare edgeGroups.
            GeneralGroup[] edgeGroups = null;
            // Edge groups follow the same rule; edgeGroups stays null when the file defines none,
            // which turns off the edge group pass near the end of each component.
            if(sf.modelInfo.modelMiscInfo.edgeGroupInfos != null && sf.modelInfo.modelMiscInfo.edgeGroupInfos.Length > 0)
            {
                edgeGroups = new GeneralGroup[sf.modelInfo.modelMiscInfo.edgeGroupInfos.Length];
                for(int i=0; i<edgeGroups.Length; i++)
                {
                    edgeGroups[i] = new GeneralGroup(
                        sf.modelInfo.modelMiscInfo.edgeGroupInfos[i].name);
                }
            }

            // Prepare vertexGroups.
            GeneralGroup[] vertexGroups = null;
            // Vertex groups are resolved the same way, through each vertex's vertexGroupIndices.
            if(sf.modelInfo.modelMiscInfo.vertexGroupInfos != null && sf.modelInfo.modelMiscInfo.vertexGroupInfos.Length > 0)
            {
                vertexGroups = new GeneralGroup[sf.modelInfo.modelMiscInfo.vertexGroupInfos.Length];
                for(int i=0; i<vertexGroups.Length; i++)
                {
                    vertexGroups[i] = new GeneralGroup(
                        sf.modelInfo.modelMiscInfo.vertexGroupInfos[i].name);
                }
            }

			#endregion ------------------------------------------------

			#region ------------------- Set envelope denifition for frames -------------------

            // Envelope entries are matched to character frames by position, so entry 3 applies to
            // allFrames[3]. Frames past the end of the table, or whose entry is null, keep the
            // envelope they already had, and a null table skips the whole loop.
            if(sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos != null)
            {
                for (int i = 0; i < this.character.allFrames.Length; i++)
                {
                    if(i < sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos.Length && sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i] != null)
                    {
                        FrameDerived frame = this.character.allFrames[i];
                        // Each frame with data gets a new SkinEnvelope with isDefault cleared; its
                        // matrix starts at Identity, but all sixteen elements are then overwritten
                        // from the stored entry.
                        frame.designPurposeProperties.skinEnvelope = new FrameDerived.SkinEnvelope();

                        frame.designPurposeProperties.skinEnvelope.isDefault = false;
                        frame.designPurposeProperties.skinEnvelope.matrix = Matrix.Identity;
                        frame.designPurposeProperties.skinEnvelope.matrix.M11 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM11;
                        frame.designPurposeProperties.skinEnvelope.matrix.M12 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM12;
                        frame.designPurposeProperties.skinEnvelope.matrix.M13 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM13;
                        frame.designPurposeProperties.skinEnvelope.matrix.M14 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM14;
                        frame.designPurposeProperties.skinEnvelope.matrix.M21 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM21;
                        frame.designPurposeProperties.skinEnvelope.matrix.M22 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM22;
                        frame.designPurposeProperties.skinEnvelope.matrix.M23 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM23;
                        frame.designPurposeProperties.skinEnvelope.matrix.M24 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM24;
                        frame.designPurposeProperties.skinEnvelope.matrix.M31 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM31;
                        frame.designPurposeProperties.skinEnvelope.matrix.M32 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM32;
                        frame.designPurposeProperties.skinEnvelope.matrix.M33 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM33;
                        frame.designPurposeProperties.skinEnvelope.matrix.M34 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM34;
                        frame.designPurposeProperties.skinEnvelope.matrix.M41 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM41;
                        frame.designPurposeProperties.skinEnvelope.matrix.M42 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM42;
                        frame.designPurposeProperties.skinEnvelope.matrix.M43 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM43;
                        frame.designPurposeProperties.skinEnvelope.matrix.M44 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM44;

                        // Length and the inner and outer r1 and r2 values are copied unchanged
                        // from the same entry.
                        frame.designPurposeProperties.skinEnvelope.length = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].Length;
                        frame.designPurposeProperties.skinEnvelope.r1Inner = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].R1Inner;
                        frame.designPurposeProperties.skinEnvelope.r2Inner = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].R2Inner;
                        frame.designPurposeProperties.skinEnvelope.r1Outer = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].R1Outer;
                        frame.designPurposeProperties.skinEnvelope.r2Outer = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].R2Outer;
                    }
                }
            }
			#endregion --------------------------------------------------------------------
			
			#region -------------------- Initialize Miscellaneous components --------------------

            this.normalModifier = sf.modelInfo.modelMiscInfo.NormalModifier;
            // The colors are stored as packed 32-bit ARGB integers and turned back into
            // System.Drawing.Color with FromArgb; for example, 0xFF0000FF gives opaque blue.
            this.UVWrapingLineColor    = System.Drawing.Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingLineColor);
            this.UVWrapingBgColor      = System.Drawing.Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingBgColor);
            this.UVWrapingSelectionColor   = System.Drawing.Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingSelectionColor);
            this.UVWrapingUnselectionColor = System.Drawing.Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingUnselectionColor);
            this.UVWrpingGridColor     = System.Drawing.Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingGridColor);

			this.paintColors = sf.modelInfo.modelMiscInfo.paintColors;

			// Crease group names and weights are parallel arrays paired by index, so the weights
			// array must be at least as long as the names array. New groups are appended after
			// whatever edgeSubdCreaseGroups already holds.
			for (int i = 0; i < sf.modelInfo.modelMiscInfo.edgeSubdCreaseGroupNames.Length; i++)
			{
				this.edgeSubdCreaseGroups.Add(new EdgeSubdCreaseGroup(
					sf.modelInfo.modelMiscInfo.edgeSubdCreaseGroupNames[i], sf.modelInfo.modelMiscInfo.edgeSubdCreaseGroupWeights[i]));
			}

			#endregion -----------------------------------------------------------------------

			#region -------------------- Initialize skinMaterials --------------------

            // skinMaterials keeps the new materials in file order so that a polygon's
            // skinMaterialIndex can be resolved against it later; AddMaterial separately registers
            // each material with the holder.
            ArrayList skinMaterials = new ArrayList();
            if(sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos != null)
            {
                foreach(ModelSkinMaterialInfo eachInfo in sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos)
                {
                    SkinMaterial newIncomingSkinMaterial = new SkinMaterial(eachInfo.name);
                    newIncomingSkinMaterial.name = eachInfo.name;

					// Material colors are packed ARGB integers, converted through
					// System.Drawing.Color into SlimDX Color4; specularSharpness becomes the
					// material Power.
					newIncomingSkinMaterial.material.Diffuse = (Color4)System.Drawing.Color.FromArgb(eachInfo.diffuse);
					newIncomingSkinMaterial.material.Ambient = (Color4)System.Drawing.Color.FromArgb(eachInfo.ambient);
					newIncomingSkinMaterial.material.Emissive = (Color4)System.Drawing.Color.FromArgb(eachInfo.emissive);
					newIncomingSkinMaterial.material.Specular = (Color4)System.Drawing.Color.FromArgb(eachInfo.specular);
					
					newIncomingSkinMaterial.material.Power    = eachInfo.specularSharpness;

                    // The texture is looked up by exact, case-sensitive name in the media file
                    // list, and the first match wins. arTexturFileNames, arTextureAlphaState and
                    // arBytes are parallel lists that share index i. When nothing matches, the
                    // material keeps the texture fields its constructor gave it.
                    for(int i=0; i<mf.arTexturFileNames.Count; i++)
                    {
                        if(eachInfo.textureFileName == (string) mf.arTexturFileNames[i])
                        {
                            newIncomingSkinMaterial.fileNameOnObject = eachInfo.textureFileName;
                            newIncomingSkinMaterial.fileNameOnSource = newIncomingSkinMaterial.fileNameOnObject;
                            
                            newIncomingSkinMaterial.alphaState = (bool) mf.arTextureAlphaState[i];

                            // A device texture is built only outside export, and only when the
                            // matching byte entry is non-null and non-empty.
                            if(mf.arBytes[i] != null && ((byte[])mf.arBytes[i]).Length > 0 && !this.exporting)
                            {
                                newIncomingSkinMaterial.textureBundle = AnimationStorer.CreateDeviceTextureBundle(
                                    this.modelDesigner.graphicWindow, (byte[]) mf.arBytes[i]);
                            }
                                  
                            // Outside export, an absent texture bundle clears the names and the
                            // alpha state, so the material carries no texture reference. This
                            // covers both empty bytes and a creation call that returned null.
                            // During export the names are kept even though no bundle was created.
                            if(newIncomingSkinMaterial.textureBundle == null && !this.exporting)
                            {
                                newIncomingSkinMaterial.fileNameOnObject = null;
                                newIncomingSkinMaterial.fileNameOnSource = null;
                                newIncomingSkinMaterial.alphaState       = false;
                            }

                            // The bytes are consumed by the first matching material, so any later
                            // material with the same file name finds a null entry at this index.
                            mf.arBytes[i] = null; // make sure into garbage collection....
                            
                            break;
                        }
                    }
                    this.AddMaterial(newIncomingSkinMaterial);
                    skinMaterials.Add(newIncomingSkinMaterial);
                }
            }

            // When exporting without textures, the file names are cleared on every material that
            // GetMaterialList returns.
            if(this.exporting && !this.exportTexture)
            {
                foreach(SkinMaterial eachSkinMaterial in this.GetMaterialList())
                {
                    eachSkinMaterial.fileNameOnObject = null;
                    eachSkinMaterial.fileNameOnSource = null;
                }
            }
			#endregion --------------------------------------------------------

			#region -------------------- Set radius of the character --------------------

            // A stored radius of zero or less falls back to 50, so a file value of -1 gives 50
            // while 12.5 is kept. SetBoneProperties runs after the radius is set.
            this.CharacterObject.objectRadiusStatic = sf.modelInfo.modelMiscInfo.ModelRadiusStatic > 0.0f ? sf.modelInfo.modelMiscInfo.ModelRadiusStatic : 50.0f;
            this.SetBoneProperties();

			#endregion -------------------------------------------------------------------

			#region -------------------- Initialize components --------------------

            // Each component info becomes one Component hung on the frame at its frameIndex, which
            // is why the frames must already have been built above.
            if(sf.modelInfo.componentInfoTable.componentInfos != null)
            {
                foreach(ModelComponentInfo eachComponentInfo in sf.modelInfo.componentInfoTable.componentInfos)
                {
                    Component newComponent = new Component();
                    newComponent.characterHolder = this;
                    // An index outside allFrames aborts the whole initialization; with three
                    // frames, only indices 0 to 2 are accepted.
                    if(eachComponentInfo.frameIndex < 0 || eachComponentInfo.frameIndex >= this.CharacterObject.allFrames.Length)
                    {
                        throw new System.Exception();
                    }
                    newComponent.frame = this.CharacterObject.allFrames[eachComponentInfo.frameIndex];
                    MeshContainerDerived newMeshContainer = CreateNewMeshContainer(this.exporting, this.modelDesigner.graphicWindow);
                    newMeshContainer.Name = eachComponentInfo.name;

                    // A fresh mesh container, named after the component, is installed on the frame
                    // and replaces any container the frame already held.
                    newComponent.frame.MeshContainer = newMeshContainer;

                    newComponent.hidden = eachComponentInfo.hidden;
                    newComponent.freezed = eachComponentInfo.freezed;
                    newComponent.inVertexColorMode = eachComponentInfo.inVertexColorMode;
                    newComponent.symmetryAxis      = eachComponentInfo.symmetryAxis;
                    newComponent.symmetryWeld      = eachComponentInfo.symmetryWeld;
                    // subdLevel is kept for the end of the loop. There, a positive value swaps in
                    // a subdivided component and stops the stored normals from being applied.
                    int subdLevel = eachComponentInfo.subdivisionLevel;

					#region -------------------------------- Assign component normals (2003-04-07) --------------------------------
                    ArrayList arNormals = null;
                    // Normals come as three parallel coordinate arrays, so normalsY and normalsZ
                    // must be at least as long as normalsX. arNormals stays null when there are
                    // none, and it is only used when subdLevel is zero.
                    if(eachComponentInfo.normalsX != null && eachComponentInfo.normalsX.Length > 0)
                    {
                        arNormals = new ArrayList();

                        for(int i=0; i<eachComponentInfo.normalsX.Length; i++)
                        {
                            arNormals.Add(new Vector3(eachComponentInfo.normalsX[i], eachComponentInfo.normalsY[i], eachComponentInfo.normalsZ[i]));
                        }
                    }
					#endregion ----------------------------- Assign component normals (2003-04-07) --------------------------------

					#region -------------------------- Prepare bone info -------------------------- (2003-04-08)
                    // Each blending index selects a frame in allFrames and pairs it with an offset
                    // matrix built from sixteen parallel arrays at the same position i. Every
                    // offset array must therefore be at least as long as blendingFrameIndices.
                    // Without blending indices, SetFrames and SetOffsetMatrices are not called.
                    if(eachComponentInfo.blendingFrameIndices != null && eachComponentInfo.blendingFrameIndices.Length > 0)
                    {
                        FrameDerived[] blendingFrames = new FrameDerived[eachComponentInfo.blendingFrameIndices.Length];
                        Matrix[] blendingOffsetMatrices = new Matrix[eachComponentInfo.blendingFrameIndices.Length];
                        for(int i=0; i<eachComponentInfo.blendingFrameIndices.Length; i++)
                        {
                            // Out-of-range indices and null frames both abort initialization with
                            // a plain Exception.
                            if(eachComponentInfo.blendingFrameIndices[i] < 0 || eachComponentInfo.blendingFrameIndices[i] >= this.CharacterObject.allFrames.Length)
                            {
                                throw new System.Exception();
                            }
                            blendingFrames[i] = this.CharacterObject.allFrames[eachComponentInfo.blendingFrameIndices[i]];
                            if(blendingFrames[i] == null)
                            {
                                throw new System.Exception();
                            }
                            // Matrix is a struct that starts as all zeros, and every element is
                            // overwritten here from the file.
                            blendingOffsetMatrices[i].M11 = eachComponentInfo.blendingOffsetMatrixM11s[i];
                            blendingOffsetMatrices[i].M12 = eachComponentInfo.blendingOffsetMatrixM12s[i];
                            blendingOffsetMatrices[i].M13 = eachComponentInfo.blendingOffsetMatrixM13s[i];
                            blendingOffsetMatrices[i].M14 = eachComponentInfo.blendingOffsetMatrixM14s[i];
                            blendingOffsetMatrices[i].M21 = eachComponentInfo.blendingOffsetMatrixM21s[i];
                            blendingOffsetMatrices[i].M22 = eachComponentInfo.blendingOffsetMatrixM22s[i];
                            blendingOffsetMatrices[i].M23 = eachComponentInfo.blendingOffsetMatrixM23s[i];
                            blendingOffsetMatrices[i].M24 = eachComponentInfo.blendingOffsetMatrixM24s[i];
                            blendingOffsetMatrices[i].M31 = eachComponentInfo.blendingOffsetMatrixM31s[i];
                            blendingOffsetMatrices[i].M32 = eachComponentInfo.blendingOffsetMatrixM32s[i];
                            blendingOffsetMatrices[i].M33 = eachComponentInfo.blendingOffsetMatrixM33s[i];
                            blendingOffsetMatrices[i].M34 = eachComponentInfo.blendingOffsetMatrixM34s[i];
                            blendingOffsetMatrices[i].M41 = eachComponentInfo.blendingOffsetMatrixM41s[i];
                            blendingOffsetMatrices[i].M42 = eachComponentInfo.blendingOffsetMatrixM42s[i];
                            blendingOffsetMatrices[i].M43 = eachComponentInfo.blendingOffsetMatrixM43s[i];
                            blendingOffsetMatrices[i].M44 = eachComponentInfo.blendingOffsetMatrixM44s[i];
                        }
                        newComponent.SetFrames(blendingFrames);
                        newComponent.SetOffsetMatrices(blendingOffsetMatrices);
                    }
				
					#endregion ---------------------- Prepare bone info ----------------------

					#region -------------------- Input isolated vertexInfos and vertexInfos --------------------

                    // The isolated-vertex array is sized to the stored count before vertices are
                    // added one at a time with their positions; isolatedVertexInfos must be
                    // non-null.
                    newComponent.ExpandISOVertexArray(eachComponentInfo.isolatedVertexInfos.Length);
                    foreach (ModelVertexInfo eachISOVertexInfo in eachComponentInfo.isolatedVertexInfos)
                    {
                        Vertex isolatedVertex = new Vertex(newComponent);
                        newComponent.AddISOVertexIntoArray(isolatedVertex, new Vector3(eachISOVertexInfo.x, eachISOVertexInfo.y, eachISOVertexInfo.z));

                        isolatedVertex.selfHidden = eachISOVertexInfo.selfHidden;
                        isolatedVertex.polyHidden = eachISOVertexInfo.polyHidden;
                    }

                    // Regular vertices are appended in file order. The code below reads
                    // ar_Vertexs[i] as the vertex of vertexInfos[i], both for polygon vertex
                    // indices and for the per-vertex group pass.
                    newComponent.ExpandVertexArray(eachComponentInfo.vertexInfos.Length);
                    foreach (ModelVertexInfo eachVertexInfo in eachComponentInfo.vertexInfos)
                    {
                        Vertex newVertex = new Vertex(newComponent);
                        newComponent.AddVertexIntoArray(newVertex);

                        // The position is written through the component's geometry info array at
                        // the index that AddVertexIntoArray has just given the vertex; the
                        // symmetry and color data below use the same index.
                        newVertex.component.ar_VertexGeometryInfos[newVertex.vertexIndexInArray].vPos_XXX = new Vector3(eachVertexInfo.x, eachVertexInfo.y, eachVertexInfo.z);
                        
                        newVertex.selfHidden = eachVertexInfo.selfHidden;
                        newVertex.polyHidden = eachVertexInfo.polyHidden;
                        
                        // Symmetry flags and the partner index are copied as stored; the cleanup
                        // pass may later reset every partner index to -1.
                        newComponent.ar_VertexSymmetryInfos[newVertex.vertexIndexInArray].symmetryNone = eachVertexInfo.symmetryNone;
                        newComponent.ar_VertexSymmetryInfos[newVertex.vertexIndexInArray].symmetryCenter = eachVertexInfo.symmetryCenter;
                        newComponent.ar_VertexSymmetryInfos[newVertex.vertexIndexInArray].symmetryPositive = eachVertexInfo.symmetryPositive;
                        newComponent.ar_VertexSymmetryInfos[newVertex.vertexIndexInArray].symmetryVertexIndex = eachVertexInfo.symmetryVertexIndex;
                        
                        newComponent.ar_VertexGeometryInfos[newVertex.vertexIndexInArray].vertexColor = eachVertexInfo.vertexColor;
                        newComponent.ar_VertexGeometryInfos[newVertex.vertexIndexInArray].isSubdHardCorner = eachVertexInfo.isSubdHardCorner;                        

						GeneralGroupHolder vertexGroupHolder = null;
						// Group indices outside vertexGroups are skipped. The holder stays null
						// when the vertex lists no indices or the file defines no vertex groups,
						// and it can be empty when every index is out of range.
						if(eachVertexInfo.vertexGroupIndices != null && eachVertexInfo.vertexGroupIndices.Length > 0 && vertexGroups != null)
						{
							vertexGroupHolder = new GeneralGroupHolder();
							foreach(int index in eachVertexInfo.vertexGroupIndices)
							{
								if(index > -1 && index < vertexGroups.Length)
								{
									vertexGroupHolder.groups.Add(vertexGroups[index]);
								}
							}
						}
						newVertex.vertexGroupHolder = vertexGroupHolder;
                    }
					#endregion --------------------- Input isolated vertexInfos and vertexInfos ----------------------

					#region -------------------- Input polyInfos and edgeInfos ------------------------------------
                    PolygonTextureGroup[] textureGroups = new PolygonTextureGroup[eachComponentInfo.textureGroupInfos.Length];
                    for(int i=0; i<textureGroups.Length; i++)
                    {
                        textureGroups[i] = new PolygonTextureGroup(eachComponentInfo.textureGroupInfos[i].name);
                    }
                    
                    // A stored edge count below 1 is replaced by the sum of polygon side counts,
                    // which counts each shared edge once per polygon. For example, two quads
                    // sharing a side give 8, although they have only 7 edges.
                    int numEdges = eachComponentInfo.numEdges;
                    // ※Needed to make valid edges....
                    // ※If there is a extra extension required in the component
                    // to reduce uneeded copying tasks (especially in skining cases),
                    // this code should be replaced with new implementing
                    if(numEdges < 1)
                    {
                        numEdges = 0;
                        foreach(ModelPolygonInfo eachPolyInfo in eachComponentInfo.polyInfos)
                        {
                            numEdges += eachPolyInfo.vertexIndices.Length;
                        }
                    }
                    // The edge and polygon arrays are both sized before any polygon is added.
                    newComponent.ExpandEdgeArray(numEdges);

                    newComponent.ExpandPolyArray(eachComponentInfo.polyInfos.Length);
                    // cwPolygons records one bool per polygon in polyInfos order. The per-vertex
                    // pass and the cleanup pass read it by polygon index to skip or remove
                    // polygons that failed the checks.
                    ArrayList cwPolygons = new ArrayList();
                    
                    // When set, existsIllegalPolygon turns on the cleanup pass that runs after the
                    // per-vertex groups have been assigned.
                    bool existsIllegalPolygon = false;
                    
                    foreach(ModelPolygonInfo eachPolyInfo in eachComponentInfo.polyInfos)
                    {
                        GeneralGroupHolder polygonGroupHolder = null;
						// Polygon group indices are filtered the same way as vertex group indices:
						// out-of-range values are dropped, and the holder is null without indices
						// or groups.
						if(eachPolyInfo.polyGroupIndices != null && eachPolyInfo.polyGroupIndices.Length > 0 && polygonGroups != null)
						{
							polygonGroupHolder = new GeneralGroupHolder();
							foreach(int index in eachPolyInfo.polyGroupIndices)
							{
								if(index > -1 && index < polygonGroups.Length)
								{
									polygonGroupHolder.groups.Add(polygonGroups[index]);
								}
							}
						}
                    
                        if(eachPolyInfo.textureGroupIndex > -1 && eachPolyInfo.textureGroupIndex < textureGroups.Length)
                        {
                            PolygonTextureGroup textureGroup = textureGroups[eachPolyInfo.textureGroupIndex];
                        }

                        // The polygon is added to the component before its vertices are checked,
                        // so even a polygon that fails gets a slot and an index.
                        Polygon newPoly = new Polygon(newComponent);
                        newComponent.AddPolyIntoArray(newPoly);
                            
                        newPoly.SetPolygonGroupHolder(polygonGroupHolder);

						#region ------------------------- Check polygon orientation (2003-05-04) -------------------------
                        Vertex[] arVertices = new Vertex[eachPolyInfo.vertexIndices.Length];
                        // isCW starts true and, once cleared, stays false for the remaining
                        // vertices of this polygon.
                        bool isCW = true;
                        {
                            for(int i=0; i<eachPolyInfo.vertexIndices.Length; i++)
                            {
                                int vertexIndex = eachPolyInfo.vertexIndices[i];
                                // A vertex index fails if it is negative, is at or past
                                // totalNumVertexs, or its vertex's Contains check against the
                                // vertices gathered so far succeeds. The bounds tests come first,
                                // so Contains is reached only with a valid index.
                                if(vertexIndex < 0 || vertexIndex >= newComponent.totalNumVertexs || newComponent.ar_Vertexs[vertexIndex].Contains(arVertices))
                                {
                                    isCW = false;
                                    existsIllegalPolygon = true;
                                }
                                // After a failure, every later slot is filled with vertex 0
                                // instead of the stored index. For indices 4, 9, 99, 5 with ten
                                // vertices, the array holds vertices 4, 9, 0, 0.
                                arVertices[i] = (Vertex) newComponent.ar_Vertexs[isCW ? vertexIndex : 0];
                            }
                            // Three or more vertices go through SetPolygonVertices; fewer than
                            // three mark the polygon illegal and store the vertices with
                            // AssignVertexs instead.
                            if(arVertices.Length > 2)
                            {
                                newPoly.SetPolygonVertices(arVertices);
                            }
                            else
                            {
                                isCW = false;
                                existsIllegalPolygon = true;
                                newPoly.AssignVertexs(arVertices);
                            }
                        }
					#endregion -------------------- Check polygon orientation (2003-05-04) -------------------------

						#region ------------------------------------ Split into edge slices ------------------------------------
                        // Edges are built only for polygons that passed. A failed polygon keeps an
                        // array of nulls, one per vertex, which AssignEdges still receives.
                        Edge[] arEdges = new Edge[arVertices.Length];
                        if(isCW)
                        {
                            for(int i=0; i<arVertices.Length; i++)
                            {
                                Vertex currentVertex = arVertices[i];
                                // The modulo closes the outline, so for four vertices the last
                                // step pairs vertex 3 with vertex 0.
                                Vertex nextVertex    = arVertices[(i+1)%arVertices.Length];
                                Edge edge = null;
                                // An existing edge between the two vertices is reused only while
                                // one of its polygon sides is still free. A vertex pair already
                                // used by two polygons therefore gets a new edge for the next
                                // polygon.
                                foreach(Edge eachEdge in currentVertex.GetEdgeArray())
                                {
                                    if(eachEdge.GetVertA() == nextVertex || eachEdge.GetVertB() == nextVertex)
                                    {
                                        if(eachEdge.GetPolyA() == null ||eachEdge.GetPolyB() == null)
                                        {
                                            edge = eachEdge;
                                            break;
                                        }
                                    }
                                }

                                if(edge == null)
                                {
                                    edge = new Edge(newComponent);

                                    // A new edge runs from the current vertex to the next one in
                                    // outline order. It is registered on both endpoints before
                                    // being added to the component array.
                                    newComponent.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = currentVertex.vertexIndexInArray;
                                    newComponent.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = nextVertex.vertexIndexInArray;

                                    edge.GetVertA().AddEdge(edge);
                                    edge.GetVertB().AddEdge(edge);
                                        
                                    newComponent.AddEdgeIntoArray(edge);
                                }
                                // The first polygon that uses an edge fills polyA, and the second
                                // fills polyB.
                                if(newComponent.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA == -1)
                                {
                                    newComponent.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA = (newPoly == null ? -1 : newPoly.polyIndexInArray);
                                }
                                else
                                {
                                    newComponent.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB = (newPoly == null ? -1 : newPoly.polyIndexInArray);
                                }
                                arEdges[i] = edge;
                            }
                        }
						#endregion --------------------------------- Split into edge slices ------------------------------------
                        
                        newPoly.AssignEdges(arEdges);

                        // -1 means no material. Other indices outside the file's material list are
                        // also ignored, which leaves the polygon's skinMaterial unchanged.
                        if(eachPolyInfo.skinMaterialIndex != -1)
                        {
                            if(eachPolyInfo.skinMaterialIndex > -1 && eachPolyInfo.skinMaterialIndex < skinMaterials.Count)
                            {
                                newPoly.skinMaterial = (SkinMaterial) skinMaterials[eachPolyInfo.skinMaterialIndex];
                            }
                        }

                        newPoly.smoothFlags = eachPolyInfo.smoothFlags;
                        newPoly.SetPolygonHiddenStatus(eachPolyInfo.hidden);
                        
                        cwPolygons.Add(isCW);
                    }
					#endregion ------------------------ Input polyInfos and edgeInfos ------------------------------------
                    
					#region -------------------------------- Make polys array tidy --------------------------------
                    newComponent.TidyUpSubobjectArrays();
					#endregion -------------------------------- Make polys array tidy --------------------------------

					#region -------------------------------- Set edge buffer info to each vertex --------------------------------
                    // This pass checks each vertex's stored smooth and attaching groups against
                    // the polygons actually connected to it through its edges. Vertices with no
                    // edges are skipped, including those used only by failed polygons.
                    for(int i=0; i<eachComponentInfo.vertexInfos.Length; i++)
                    {
                        Vertex vert = (Vertex) newComponent.ar_Vertexs[i];
                        if(vert.NumVertexEdges() != 0)
                        {
                            ModelVertexInfo modelVertexInfo = eachComponentInfo.vertexInfos[i];
                            ArrayList connectedPolygons = vert.GetAllPolysFromEdges();

                            // generalFlag marks each connected polygon as unclaimed. A group can
                            // take a polygon only while its flag is set and then clears it, so no
                            // polygon lands in two groups of the same kind.
                            foreach(BasePolygon poly in connectedPolygons)
                            {
                                poly.generalFlag = true;
                            }
                        
                            int numValidPolys = 0;
                        
							#region -------------------------------- Set vertex smooth setting --------------------------------
                            {
                                ArrayList vertexSmoothGroups = new ArrayList();
                                foreach(ModelVertexSmoothGroupInfo eachSmoothGroupInfo in modelVertexInfo.smoothGroupInfos)
                                {
                                    VertexSmoothGroup newVertexSmoothGroup = new VertexSmoothGroup();

                                    ArrayList containedPolygons = new ArrayList();
                                    foreach(int index in eachSmoothGroupInfo.polygonIndices)
                                    {
                                        if(index > -1 && index < newComponent.totalNumPolys)
                                        {
                                            BasePolygon poly = newComponent.ar_Polys[index];
                                            // A stored polygon is accepted only if it passed the
                                            // orientation checks, contains this vertex, is among
                                            // the connected polygons, is still unclaimed and is
                                            // not already listed. Out-of-range indices are dropped
                                            // before this test.
                                            if((bool) cwPolygons[index] && poly.ContainsVertex(vert) && connectedPolygons.Contains(poly) && poly.generalFlag && !containedPolygons.Contains(poly))
                                            {
                                                containedPolygons.Add(poly);
                                                poly.generalFlag = false;
                                                numValidPolys++;
                                            }
                                        }
                                    }
                                    newVertexSmoothGroup.AddPolys(containedPolygons);
                                
                                    // Smooth groups that end up with no accepted polygon are
                                    // dropped.
                                    if(newVertexSmoothGroup.numPolys > 0)
                                    {
                                        vertexSmoothGroups.Add(newVertexSmoothGroup);
                                    }
                                }
                                vert.AddSmoothGroups(vertexSmoothGroups);

                                // If the stored groups left polygons unclaimed, the leftovers form
                                // one extra group. For example, four connected polygons with
                                // groups covering three give numValidPolys 3, so the fourth gets
                                // its own group. The message box appears only when DebugingStatic
                                // is set.
                                if(numValidPolys != connectedPolygons.Count)
                                {
                                    if(AbstractGraphicWindow.DebugingStatic)
                                    {
                                        MessageBox.Show("Invalid vertex smooth setting found in characterholder initialinzing. " + numValidPolys.ToString() + " : " + connectedPolygons.Count.ToString());
                                    }
                                    
                                    ArrayList groupedPolygons = new ArrayList();
                                    foreach(BasePolygon poly in connectedPolygons)
                                    {
                                        if(poly.generalFlag)
                                        {
                                            groupedPolygons.Add(poly);
                                        }
                                    }
                                    
                                    if(groupedPolygons.Count > 0)
                                    {
                                        VertexSmoothGroup newVertexSmoothGroup = new VertexSmoothGroup();

                                        newVertexSmoothGroup.AssignPolys(groupedPolygons);
                                        
                                        vert.AddSmoothGroup(ref newVertexSmoothGroup);
                                    }
                                }

                                // All connected flags are set back to true so that the attaching
                                // pass starts from the same unclaimed state.
                                foreach(BasePolygon poly in connectedPolygons)
                                {
                                    poly.generalFlag = true;
                                }
                            }
					#endregion -------------------------------------------------------------------------------
                        
							#region -------------------------------- Set Vertex attaching setting --------------------------------

                            // The attaching pass repeats the claim-and-count scheme, and each
                            // group also carries the u and v values from the file.
                            numValidPolys = 0;
							
							ArrayList vertAttachGroups = new ArrayList();
                            foreach (ModelVertexAttachingGroupInfo eachAttachingGroupInfo in modelVertexInfo.attachingGroupInfos)
							{
							    VertexAttachingGroup newVertexAttachingGroup = new VertexAttachingGroup();
							    newVertexAttachingGroup.u = eachAttachingGroupInfo.u;
							    newVertexAttachingGroup.v = eachAttachingGroupInfo.v;
							
							    ArrayList containedPolygons = new ArrayList();
							    foreach (int index in eachAttachingGroupInfo.polygonIndices)
							    {
							        if (index > -1 && index < newComponent.totalNumPolys)
							        {
								        BasePolygon poly = newComponent.ar_Polys[index];
								        if ((bool) cwPolygons[index] && poly.ContainsVertex(vert)
                                            && connectedPolygons.Contains(poly) 
                                            && poly.generalFlag && !containedPolygons.Contains(poly))
								        {
								            containedPolygons.Add(poly);
								            poly.generalFlag = false;
								            numValidPolys++;
								        }
							        }
							    }
							
                                newVertexAttachingGroup.AssignPolys(containedPolygons);
                                if (containedPolygons.Count > 0)
							    {
							        vertAttachGroups.Add(newVertexAttachingGroup);
							    }
							}
                            vert.AddAttachingGroups(vertAttachGroups);
							
							// Unclaimed polygons again form one extra attaching group, whose u and
							// v are not assigned here.
							if (numValidPolys != connectedPolygons.Count)
							{
							    if (AbstractGraphicWindow.DebugingStatic)
							    {
							        MessageBox.Show("Invalid vertex attaching setting found in characterholder initialinzing");
							    }

							    ArrayList groupedPolygons = new ArrayList();
							    foreach (BasePolygon poly in connectedPolygons)
							    {
							        if (poly.generalFlag)
							        {
							            groupedPolygons.Add(poly);
							        }
							    }
							
                                if (groupedPolygons.Count > 0)
							    {
							        VertexAttachingGroup newVertexAttachingGroup = new VertexAttachingGroup();
							        newVertexAttachingGroup.AssignPolys(groupedPolygons);
                                    vert.AddAttachingGroup(ref newVertexAttachingGroup);
							    }
							}
                            // Called once both the smooth groups and the attaching groups are in
                            // place on the vertex.
                            vert.AssignAttachingSmoothGroup();
							#endregion -------------------------------------------------------------------------------
                        }
                    }
					#endregion -------------------------------- Set edge buffer info to each vertex --------------------------------

                    // Cleanup runs only when some polygon failed, in this order: symmetry partners
                    // are cleared, vertices left without edges move to the isolated array, and
                    // failed polygons are removed.
                    if(existsIllegalPolygon)
                    {
                        if(AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show("Invalid poly found in characterholder initialinzing");
                        }
						#region -------------------------------- Set symetry info to isolated vertexIndices --------------------------------
                        {
                            // Every vertex loses its symmetry partner index, not only the affected
                            // ones, before any vertex moves between arrays.
                            foreach(Vertex eachVertex in newComponent.ar_Vertexs)
                            {
                                newComponent.ar_VertexSymmetryInfos[eachVertex.vertexIndexInArray].symmetryVertexIndex = -1;
                            }
                        }
						#endregion -------------------------------- Set symetry info to isolated vertexIndices --------------------------------

						#region -------------------------------- Move arrembled vertex to isolated vertex array --------------------------------
                        {
                            ArrayList invalidVertexs = new ArrayList();
                            foreach(Vertex eachVertex in newComponent.ar_Vertexs)
                            {
                                // Edgeless vertices are collected first and moved in a second
                                // loop, so ar_Vertexs is not changed while it is being enumerated.
                                if(eachVertex.NumVertexEdges() == 0)
                                {
                                    invalidVertexs.Add(eachVertex);
                                }
                            }

                            // Add vertexs into array

                            newComponent.ExpandISOVertexArray(invalidVertexs.Count);
                            foreach(Vertex eachVertex in invalidVertexs)
                            {
                                // Each vertex is copied into the isolated array and then turned
                                // into an isolated vertex; TidyUpISOVertexArray runs once, after
                                // all the moves.
                                newComponent.AddISOVertexIntoArrayFromVertexArray(eachVertex);
                                Vertex.MakeAsIsolated(eachVertex);
                            }
                            newComponent.TidyUpISOVertexArray();
                        }
						#endregion -------------------------------- Move arrembled vertex to isolated vertex array --------------------------------

						#region -------------------------------- Remove arrembled polys --------------------------------
                        {
                            ArrayList invalidPolygons = new ArrayList();
                            for(int i=0; i<newComponent.totalNumPolys; i++)
                            {
                                // cwPolygons is read by position here, so this step relies on
                                // polygon i still matching the i-th polygon in polyInfos.
                                if(!((bool) cwPolygons[i]))
                                {
                                    invalidPolygons.Add(newComponent.ar_Polys[i]);
                                }
                            }
                            newComponent.RemovePolysFromArray(invalidPolygons);
                        }
						#endregion -------------------------------- Remove arrembled polys --------------------------------
                    }

					#region -------------------------------- Set edge creasing weight --------------------------------
                    // Crease data is matched to an edge by its two vertex indices, not by edge
                    // index. edgeCreaseInfos is a parallel array read at the same position i when
                    // it is long enough.
                    if(eachComponentInfo.edgeInfos != null && eachComponentInfo.edgeInfos.Length > 0)
                    {
                        for(int i=0; i<eachComponentInfo.edgeInfos.Length; i++)
                        {
                            int vertexAIndex = eachComponentInfo.edgeInfos[i].vertexAIndex;
                            int vertexBIndex = eachComponentInfo.edgeInfos[i].vertexBIndex;
                            if(vertexAIndex > -1 && vertexAIndex < newComponent.totalNumVertexs && vertexBIndex > -1 && vertexBIndex < newComponent.totalNumVertexs)
                            {
                                Vertex vertA = (Vertex) newComponent.ar_Vertexs[vertexAIndex];
                                Vertex vertB = (Vertex) newComponent.ar_Vertexs[vertexBIndex];
                                foreach(Edge edge in vertA.GetEdgeArray())
                                {
                                    BaseVertex tmpA = edge.GetVertA();
                                    BaseVertex tmpB = edge.GetVertB();
                                    // Reverse if needed
                                    if(tmpA == vertB || tmpB == vertB)
                                    {
                                        // When the edge's stored vertA is the file's vertexB, the
                                        // ends are swapped in the geometry info, with vertA taken
                                        // from tmpB. The edge then runs in the order the crease
                                        // entry lists its vertices.
                                        if(tmpA == vertB)
                                        {
                                            BaseVertex swap = tmpA;
                                            newComponent.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = tmpB.vertexIndexInArray;
                                            newComponent.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = swap.vertexIndexInArray;
                                        }
                                        
                                        // Weight and group come from edgeInfos, and the automatic
                                        // weight flag is cleared. Bias values are added only when
                                        // edgeCreaseInfos has an entry at i.
                                        newComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight = eachComponentInfo.edgeInfos[i].creaseWeight;
                                        newComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseGroup = eachComponentInfo.edgeInfos[i].creaseGroup;
                                        newComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseGroup = eachComponentInfo.edgeInfos[i].creaseGroup;
                                        newComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].autCreaseWeightSet = false;

                                        if(eachComponentInfo.edgeCreaseInfos != null && i < eachComponentInfo.edgeCreaseInfos.Length)
                                        {
                                            newComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBias         = eachComponentInfo.edgeCreaseInfos[i].creaseBias;
                                            newComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBiasWeightA  = eachComponentInfo.edgeCreaseInfos[i].creaseBiasWeightA;
                                            newComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBiasWeightB  = eachComponentInfo.edgeCreaseInfos[i].creaseBiasWeightB;
                                        }
                                    }
                                }
                            }
                        }
                    }
					#endregion ----------------------------- Set edge creasing weight --------------------------------

					#region -------------------------------- Set edgeGroupInfos --------------------------------
                    // Each entry names an edge by its vertex pair and lists edge group indices.
                    // Out-of-range indices are skipped, and every matching edge from vertA gets a
                    // fresh holder that replaces any earlier one.
                    if(eachComponentInfo.edgeGroupInfos != null && eachComponentInfo.edgeGroupInfos.Length > 0)
                    {
                        for(int i=0; i<eachComponentInfo.edgeGroupInfos.Length; i++)
                        {
                            if(eachComponentInfo.edgeGroupInfos[i].edgeGroupIndices != null && eachComponentInfo.edgeGroupInfos[i].edgeGroupIndices.Length > 0 && edgeGroups != null)
                            {
                                int vertexAIndex = eachComponentInfo.edgeGroupInfos[i].vertexAIndex;
                                int vertexBIndex = eachComponentInfo.edgeGroupInfos[i].vertexBIndex;
                                if(vertexAIndex > -1 && vertexAIndex < newComponent.totalNumVertexs && vertexBIndex > -1 && vertexBIndex < newComponent.totalNumVertexs)
                                {
                                    Vertex vertA = (Vertex) newComponent.ar_Vertexs[vertexAIndex];
                                    Vertex vertB = (Vertex) newComponent.ar_Vertexs[vertexBIndex];
                                    foreach(Edge edge in vertA.GetEdgeArray())
                                    {
                                        if(edge.GetVertA() == vertB || edge.GetVertB() == vertB)
                                        {
                                            GeneralGroupHolder groupHolder = new GeneralGroupHolder();
                                            foreach(int index in eachComponentInfo.edgeGroupInfos[i].edgeGroupIndices)
                                            {
                                                if(index > -1 && index < edgeGroups.Length)
                                                {
                                                    groupHolder.groups.Add(edgeGroups[index]);
                                                }
                                            }
                                            edge.edgeGroupHolder = groupHolder;
                                        }
                                    }
                                }
                            }
                        }
                    }
					#endregion -------------------------------- Set edgeGroupInfos --------------------------------
                    
                    // Runs after cleanup, crease values and edge groups have all been applied to
                    // the component.
                    newComponent.UpdateVertexPolygonHiddenState();

                    // A positive level is recorded on the base component, which is then replaced
                    // by the result of SubDivideComponent. The subdivided component is the one
                    // added to components and meshed.
                    if(subdLevel > 0)
                    {
                        Component subdivided;
                        Component.SubDivideComponent(newComponent, subdLevel, out subdivided);
                        newComponent.stateSubdivisionLevel = subdLevel;
                        newComponent = subdivided;
                    }

                    this.components.Add(newComponent);
                    newComponent.UpdateMesh();
                    // Stored normals are applied only to an unsubdivided component, after its mesh
                    // has been built; a null arNormals is passed when the file had none.
                    if(subdLevel == 0)
                    {
                        newComponent.ApplyNormals(arNormals);
                    }
                }
            }
			#endregion --------------------- Initialize components --------------------

			#region -------------------- Determine profile vertexs--------------------
            // Runs once every component has been added to components.
            this.ComputeProfileData();
			#endregion ------------------------------------------------------------------
            #region -------------------- Setup helping frame infos --------------------
            // Helper frame setup is the last step and works on the finished character.
            Character.SetupHelpingFrameInfos(this.character);
			#endregion -------------------------------------------------------------------
        }
    }
}
