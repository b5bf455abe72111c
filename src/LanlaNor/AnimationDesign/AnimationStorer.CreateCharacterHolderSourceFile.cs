/*
 * Converts an in-memory character, either a mesh or a curve, into two records: a source record
 * holding model data and a media record holding texture and background image bytes. The method
 * runs in a fixed order: model-wide settings and matrices, then polygon, edge and vertex group
 * numbering, frame envelopes, then a mesh branch (materials, components, vertices, edges,
 * polygons) or a curve branch, and finally background images. Group and material index fields are
 * assigned on the live objects before the mesh code reads them back into per-vertex, per-edge and
 * per-polygon index arrays, so that numbering must stay ahead of the writes. The method also
 * changes the character it saves: it renames material texture files, removes vertices that have no
 * edges, rebuilds some vertex smooth and attaching groups, and overwrites index fields. The
 * previously stored media file is loaded lazily at most once and reused by both the texture and
 * background-image lookups.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationStorer
    {
        /// <summary>
        /// Fills both out records from the given character. Nothing is written to disk here. A
        /// frame lookup failure throws a plain Exception partway through, leaving sf and mf only
        /// partly filled and the character already partly changed.
        /// </summary>
        public static void CreateCharacterHolderSourceFile(BaseCharacterHolder character, out FileManagerTwoPointThree.CharacterSourceFile sf, out FileManagerTwoPointThree.CharacterMediaFile mf)
        {
            // Both records and the model info are created fresh on every call, so nothing from an
            // earlier save carries over into the new pair.
            sf = new FileManagerTwoPointThree.CharacterSourceFile();
            mf = new FileManagerTwoPointThree.CharacterMediaFile();
            sf.modelInfo = new FileManagerTwoPointThree.ModelInfo();

            // The curve flag is simply the negation of isMeshObject. The same flag later selects
            // between the mesh branch and the curve branch.
            sf.modelInfo.modelMiscInfo.isCurveObject = !character.isMeshObject;
            sf.modelInfo.modelMiscInfo.NormalModifier = character.normalModifier;
            // Colors are stored as packed ARGB integers through Color.ToArgb, so they survive as
            // plain ints in the record.
            sf.modelInfo.modelMiscInfo.UVWrapingLineColor = character.UVWrapingLineColor.ToArgb();
            sf.modelInfo.modelMiscInfo.UVWrapingBgColor = character.UVWrapingBgColor.ToArgb();
            sf.modelInfo.modelMiscInfo.UVWrapingSelectionColor = character.UVWrapingSelectionColor.ToArgb();
            sf.modelInfo.modelMiscInfo.UVWrapingUnselectionColor = character.UVWrapingUnselectionColor.ToArgb();
            sf.modelInfo.modelMiscInfo.UVWrapingGridColor = character.UVWrpingGridColor.ToArgb();
            sf.modelInfo.modelMiscInfo.paintColors = character.paintColors;
            // Crease group names and weights go into two parallel arrays of equal length, in the
            // order of edgeSubdCreaseGroups. Position i in one array pairs with position i in the
            // other. An empty group list yields two zero-length arrays rather than null.
            sf.modelInfo.modelMiscInfo.edgeSubdCreaseGroupNames = new string[character.edgeSubdCreaseGroups.Count];
            sf.modelInfo.modelMiscInfo.edgeSubdCreaseGroupWeights= new float[character.edgeSubdCreaseGroups.Count];
            int i;
            for (i = 0; i < character.edgeSubdCreaseGroups.Count; i ++)
            {
                // Each element of the untyped list is cast to EdgeSubdCreaseGroup. Any other
                // element type throws InvalidCastException here.
                sf.modelInfo.modelMiscInfo.edgeSubdCreaseGroupNames[i] = ((BaseCharacterHolder.EdgeSubdCreaseGroup)character.edgeSubdCreaseGroups[i]).name;
                sf.modelInfo.modelMiscInfo.edgeSubdCreaseGroupWeights[i] = ((BaseCharacterHolder.EdgeSubdCreaseGroup)character.edgeSubdCreaseGroups[i]).weight;
            }
            
            sf.modelInfo.modelMiscInfo.ModelRadiusStatic = character.CharacterObject.objectRadiusStatic;

            // The base matrix of the character object is flattened into sixteen separate fields,
            // row by row, from M11 through M44.
            SlimDX.Matrix t_mat= ((BasicVisibleObject)(character.CharacterObject)).baseMatrix;
            sf.modelInfo.modelMiscInfo.ModelMatrixM11 = t_mat.M11;
            sf.modelInfo.modelMiscInfo.ModelMatrixM12 = t_mat.M12;
            sf.modelInfo.modelMiscInfo.ModelMatrixM13 = t_mat.M13;
            sf.modelInfo.modelMiscInfo.ModelMatrixM14 = t_mat.M14;
            sf.modelInfo.modelMiscInfo.ModelMatrixM21 = t_mat.M21;
            sf.modelInfo.modelMiscInfo.ModelMatrixM22 = t_mat.M22;
            sf.modelInfo.modelMiscInfo.ModelMatrixM23 = t_mat.M23;
            sf.modelInfo.modelMiscInfo.ModelMatrixM24 = t_mat.M24;
            sf.modelInfo.modelMiscInfo.ModelMatrixM31 = t_mat.M31;
            sf.modelInfo.modelMiscInfo.ModelMatrixM32 = t_mat.M32;
            sf.modelInfo.modelMiscInfo.ModelMatrixM33 = t_mat.M33;
            sf.modelInfo.modelMiscInfo.ModelMatrixM34 = t_mat.M34;
            sf.modelInfo.modelMiscInfo.ModelMatrixM41 = t_mat.M41;
            sf.modelInfo.modelMiscInfo.ModelMatrixM42 = t_mat.M42;
            sf.modelInfo.modelMiscInfo.ModelMatrixM43 = t_mat.M43;
            sf.modelInfo.modelMiscInfo.ModelMatrixM44 = t_mat.M44;

            // The scale is read from the character member, cast to BasicVisibleObject, whereas the
            // matrix above is read from CharacterObject.
            sf.modelInfo.modelMiscInfo.ModelScaleX = ((BasicVisibleObject)(character.character)).vScale.X;
            sf.modelInfo.modelMiscInfo.ModelScaleY = ((BasicVisibleObject)(character.character)).vScale.Y;
            sf.modelInfo.modelMiscInfo.ModelScaleZ = ((BasicVisibleObject)(character.character)).vScale.Z;

            // These counters are shared by many of the loops below. Each loop resets its counter
            // in its own for header.
            int i2, j, j2, k, l;
            #region ployGroup
            // Polygon groups are gathered once each, in first-seen order: components in list
            // order, then polygons, then each polygon's holder order. For example, if polygon P1
            // is in groups {G2, G1} and P2 is in {G1, G3}, the list becomes G2, G1, G3.
            ArrayList uniqueGroups = new ArrayList();
            foreach (BaseComponent comp in character.components)
            {
                foreach (BasePolygon poly in comp.ar_Polys)
                {
                    if (poly.polygonGroupHolder != null)
                    {
                        foreach (GeneralGroup g in poly.polygonGroupHolder.groups)
                        {
                            if (!uniqueGroups.Contains(g))
                            {
                                uniqueGroups.Add(g);
                            }
                        }
                    }
                }
            }
            // Each collected group's index is set to its position in the list, for example G2=0,
            // G1=1, G3=2. The polygon records written later copy these numbers into
            // polyGroupIndices, so this step must run before the polygon loop.
            for (i = 0; i < uniqueGroups.Count; i++)
            {
                ((GeneralGroup)uniqueGroups[i]).index = i;
            }

            // When no polygon has a group, polygonGroupInfos is not assigned at all, and the frame
            // info pass below is skipped as well.
            if (uniqueGroups.Count > 0)
            {
                // The polygon group table holds only the group names, in the same order as the
                // indices assigned above, so index k in a polygon record names entry k here.
                sf.modelInfo.modelMiscInfo.polygonGroupInfos = new FileManagerTwoPointThree.ModelPolygonGroupInfo[uniqueGroups.Count];
                for (i = 0; i < uniqueGroups.Count; i++)
                {
                    GeneralGroup gr = (GeneralGroup)uniqueGroups[i];
                    sf.modelInfo.modelMiscInfo.polygonGroupInfos[i] = new FileManagerTwoPointThree.ModelPolygonGroupInfo();
                    sf.modelInfo.modelMiscInfo.polygonGroupInfos[i].name = gr.name;
                }


                //------------frames
                ArrayList frames = new ArrayList();
                // BuildFrameInfos fills the list by walking from the frame root. Each resulting
                // FrameInfo then gets its position in that list as its index.
                character.BuildFrameInfos((SlimDX.Direct3D9.Frame)character.CharacterObject.frameRoot, null, frames);
                for (i = 0; i < frames.Count; i++)
                {
                    ((BaseCharacterHolder.FrameInfo)frames[i]).index = i;
                }
            }
            #endregion

            #region edge
            // Edge groups are numbered the same way as polygon groups, but from each component's
            // ar_Edges and edgeGroupHolder. The edge group records written in the mesh branch read
            // back these indices.
            ArrayList uniqueGroupsForEdges = new ArrayList();
            foreach (BaseComponent comp in character.components)
            {
                foreach (BaseEdge edge in comp.ar_Edges)
                {
                    if (edge.edgeGroupHolder != null)
                    {
                        foreach (GeneralGroup g in edge.edgeGroupHolder.groups)
                        {
                            if (!uniqueGroupsForEdges.Contains(g))
                            {
                                uniqueGroupsForEdges.Add(g);
                            }
                        }
                    }
                }
            }
            // These indices become the values of edgeGroupIndices in the per-edge group records
            // further down.
            for (i = 0; i < uniqueGroupsForEdges.Count; i++)
            {
                ((GeneralGroup)uniqueGroupsForEdges[i]).index = i;
            }
            // When no edge carries a group, edgeGroupInfos is not assigned. The table element type
            // is the same as the one used for polygon groups.
            if (uniqueGroupsForEdges.Count > 0)
            {
                sf.modelInfo.modelMiscInfo.edgeGroupInfos = new FileManagerTwoPointThree.ModelPolygonGroupInfo[uniqueGroupsForEdges.Count];
                for (i = 0; i < uniqueGroupsForEdges.Count; i++)
                {
                    GeneralGroup gr = (GeneralGroup)uniqueGroupsForEdges[i];
                    sf.modelInfo.modelMiscInfo.edgeGroupInfos[i] = new FileManagerTwoPointThree.ModelPolygonGroupInfo();
                    sf.modelInfo.modelMiscInfo.edgeGroupInfos[i].name = gr.name;
                }
            }
            #endregion

            #region vertex
            // Vertex groups are collected and numbered in the same pattern. Each vertex record's
            // vertexGroupIndices refers to these positions.
            ArrayList uniqueGroupsForVertexs = new ArrayList();
            foreach (BaseComponent comp in character.components)
            {
                foreach (BaseVertex vertex in comp.ar_Vertexs)
                {
                    if (vertex.vertexGroupHolder != null)
                    {
                        foreach (GeneralGroup g in vertex.vertexGroupHolder.groups)
                        {
                            if (!uniqueGroupsForVertexs.Contains(g))
                            {
                                uniqueGroupsForVertexs.Add(g);
                            }
                        }
                    }
                }
            }
            for (i = 0; i < uniqueGroupsForVertexs.Count; i++)
            {
                ((GeneralGroup)uniqueGroupsForVertexs[i]).index = i;
            }
            if (uniqueGroupsForVertexs.Count > 0)
            {
                // The vertex group table is created only when at least one vertex group exists.
                // Otherwise the field is left unset.
                sf.modelInfo.modelMiscInfo.vertexGroupInfos = new FileManagerTwoPointThree.ModelPolygonGroupInfo[uniqueGroupsForVertexs.Count];
                for (i = 0; i < uniqueGroupsForVertexs.Count; i++)
                {
                    GeneralGroup gr = (GeneralGroup)uniqueGroupsForVertexs[i];
                    sf.modelInfo.modelMiscInfo.vertexGroupInfos[i] = new FileManagerTwoPointThree.ModelPolygonGroupInfo();
                    sf.modelInfo.modelMiscInfo.vertexGroupInfos[i].name = gr.name;
                }
            }
            #endregion

            #region frame envelope
            FrameDerived frame;
            // The envelope table has one slot per entry in allFrames, in the same order, so a
            // frame index also works as a table index. Slots for frames without design properties,
            // without an envelope, or with a default envelope stay null.
            sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos = new FileManagerTwoPointThree.ModelFrameEnvelopeInfo[character.CharacterObject.allFrames.Length];
            for (i2 = 0; i2 < character.CharacterObject.allFrames.Length; i2 ++)
            {
                // Every entry of allFrames is cast to FrameDerived. A frame of any other type
                // throws InvalidCastException.
                frame = (FrameDerived)character.CharacterObject.allFrames[i2];                
                if (frame.designPurposeProperties != null && frame.designPurposeProperties.skinEnvelope != null
                    && !frame.designPurposeProperties.skinEnvelope.isDefault)
                {
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2] = new FileManagerTwoPointThree.ModelFrameEnvelopeInfo();
                    // The envelope matrix is flattened into sixteen fields, and the length and the
                    // inner and outer radii follow below.
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM11 = frame.designPurposeProperties.skinEnvelope.matrix.M11;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM12 = frame.designPurposeProperties.skinEnvelope.matrix.M12;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM13 = frame.designPurposeProperties.skinEnvelope.matrix.M13;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM14 = frame.designPurposeProperties.skinEnvelope.matrix.M14;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM21 = frame.designPurposeProperties.skinEnvelope.matrix.M21;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM22 = frame.designPurposeProperties.skinEnvelope.matrix.M22;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM23 = frame.designPurposeProperties.skinEnvelope.matrix.M23;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM24 = frame.designPurposeProperties.skinEnvelope.matrix.M24;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM31 = frame.designPurposeProperties.skinEnvelope.matrix.M31;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM32 = frame.designPurposeProperties.skinEnvelope.matrix.M32;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM33 = frame.designPurposeProperties.skinEnvelope.matrix.M33;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM34 = frame.designPurposeProperties.skinEnvelope.matrix.M34;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM41 = frame.designPurposeProperties.skinEnvelope.matrix.M41;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM42 = frame.designPurposeProperties.skinEnvelope.matrix.M42;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM43 = frame.designPurposeProperties.skinEnvelope.matrix.M43;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].MatrixM44 = frame.designPurposeProperties.skinEnvelope.matrix.M44;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].Length= frame.designPurposeProperties.skinEnvelope.length;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].R1Inner= frame.designPurposeProperties.skinEnvelope.r1Inner;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].R2Inner = frame.designPurposeProperties.skinEnvelope.r2Inner;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].R1Outer= frame.designPurposeProperties.skinEnvelope.r1Outer;
                    sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i2].R2Outer = frame.designPurposeProperties.skinEnvelope.r2Outer;
                }
            }
            #endregion

            #region texture/material/component/vertex/polygon
            // This holds the stored media file for this character. It is fetched lazily by the
            // texture fallback and the background-image fallback, and shared between them, so it
            // is loaded at most once per call.
            FileManagerTwoPointThree.CharacterMediaFile cMediaFile = null;
            if (character.isMeshObject)
            {
                #region materials
                // The order of this list decides each material's index, assigned further down.
                // Polygons refer to their material by that index.
                ArrayList materials = character.GetUsedMaterialList();
                foreach (SkinMaterial skinMat in materials)
                {
                    // Only materials with a non-empty file name reach the media record. Materials
                    // without one still get an entry in the material table below.
                    if ((skinMat.fileNameOnObject != null)
                        && (skinMat.fileNameOnObject != String.Empty))
                    {
                        string tFileBodyName;
                        string tFileExtension;
                        // The file name is split into body and extension. The extension is used
                        // below to decide whether the file must be renamed to .bmp.
                        GetFileBodyAndFileExtensionFromFileName(skinMat.fileNameOnObject, out tFileBodyName, out tFileExtension);

                        bool isAlpha = skinMat.alphaState;
                        byte[] textureBytes;
                        bool needChange;
                        // isAlpha goes in by ref and the possibly updated value is written back to
                        // the material. Any null textureBytes returned here starts the
                        // stored-media fallback below.
                        GetSkinMaterialFileBytes(skinMat, character.characterID, maxNameLength, ref isAlpha, out textureBytes, out needChange);
                        skinMat.alphaState = isAlpha;
                        // The fallback runs only when no bytes were produced, both the character
                        // ID and the mesh ID are set (not -1), and the material still has a source
                        // file name to look up.
                        if ((textureBytes == null) && (character.characterID != -1)
                            && (character.meshID != -1) && (skinMat.fileNameOnSource!=null))
                        {
                            if (cMediaFile == null)
                            {
                                cMediaFile = CharacterSourceClerk.GetMediaFile(character.characterID, maxNameLength);
                            }
                            if (cMediaFile != null)
                            {
                                // The stored texture names are searched linearly with string
                                // equality, which is ordinal and case-sensitive. The first match
                                // supplies the bytes. If nothing matches, textureBytes stays null
                                // and the name is cleared just below.
                                for (j = 0; j < cMediaFile.arTexturFileNames.Count; j++)
                                {
                                    if ((string)cMediaFile.arTexturFileNames[j] == skinMat.fileNameOnSource)
                                    {
                                        textureBytes = (byte[])cMediaFile.arBytes[j];
                                        string tFileName = skinMat.fileNameOnSource;
                                        // The source name is made unique against the character's
                                        // current texture file names before it becomes the
                                        // material's object file name.
                                        ArrayList materialTextures = character.GetTexutureFileNames(false);
                                        tFileName = GetUniqueFileName(tFileName, materialTextures, null);
                                        skinMat.fileNameOnObject = tFileName;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (needChange && string.Compare(".bmp", tFileExtension, true) != 0)
                        {
                            string tFileName = tFileBodyName + ".bmp";
                            ArrayList materialTextures = character.GetTexutureFileNames(false);
                            tFileName = GetUniqueFileName(tFileName, materialTextures, null);
                            skinMat.fileNameOnObject = tFileName;
                        }

                        // A material that ends with no bytes loses its file name. Its media entry
                        // therefore holds a null name alongside null bytes.
                        if (textureBytes == null)
                        {
                            skinMat.fileNameOnObject = null;
                        }

                        // The source name is brought in line with the final object name, so a
                        // later save of this character finds the texture under that name in the
                        // stored media file.
                        skinMat.fileNameOnSource = skinMat.fileNameOnObject;
                        // The three media lists are parallel: entry n of the bytes, names and
                        // alpha-state lists all describe the same material. One entry is added for
                        // each material that passed the name check.
                        mf.arBytes.Add(textureBytes);
                        mf.arTexturFileNames.Add(skinMat.fileNameOnObject);
                        mf.arTextureAlphaState.Add(skinMat.alphaState);
                    }
                }

                // The material table has one entry per used material, including those without a
                // texture file. Each material's index is set to its position here, and that index
                // is the value the polygon records store.
                sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos = new FileManagerTwoPointThree.ModelSkinMaterialInfo[materials.Count];
                for (i = 0; i < materials.Count; i++)
                {
                    SkinMaterial skinMat = (SkinMaterial)materials[i];
                    skinMat.index = i;
                    sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos[i] = new FileManagerTwoPointThree.ModelSkinMaterialInfo();
                    sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos[i].name = skinMat.name;
                    sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos[i].textureFileName = skinMat.fileNameOnObject;
                    // The diffuse, ambient, emissive and specular colors are packed as ARGB ints,
                    // and Power is stored as the specular sharpness.
                    sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos[i].diffuse = skinMat.material.Diffuse.ToArgb();
                    sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos[i].ambient = skinMat.material.Ambient.ToArgb();
                    sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos[i].emissive = skinMat.material.Emissive.ToArgb();
                    sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos[i].specular = skinMat.material.Specular.ToArgb();
                    sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos[i].specularSharpness = skinMat.material.Power;
                }
                #endregion

                #region components
                // There is one component record per entry in character.components. Most data is
                // read from each component's baseMeshComponent, while the subdivision level comes
                // from the component itself.
                sf.modelInfo.componentInfoTable.componentInfos = new FileManagerTwoPointThree.ModelComponentInfo[character.components.Count];
                for (i = 0; i < character.components.Count; i++)
                {
                    BaseComponent component = (BaseComponent)character.components[i];
                    BaseComponent baseComponent = component.baseMeshComponent;

                    // Vertices with no edges are first gathered and then removed in a second loop,
                    // so the vertex collection is not changed while it is being enumerated. This
                    // removal changes the live base component before any of its counts are read
                    // below.
                    ArrayList NoConnectionIndices = new ArrayList();
                    foreach (BaseVertex vertex in baseComponent.ar_Vertexs)
                    {
                        int edgeCount = BaseVertex.NumVertexEdges(vertex);
                        if (edgeCount == 0)
                        {
                            NoConnectionIndices.Add(vertex);
                        }
                    }
                    foreach (BaseVertex vertex in NoConnectionIndices)
                    {
                        baseComponent.RemoveVertexFromArray(vertex);
                    }

                    ArrayList textureGroups = new ArrayList();
                    for (j = 0; j < textureGroups.Count; j++)
                    {
                        ((PolygonTextureGroup)textureGroups[j]).index = j;
                    }

                    FileManagerTwoPointThree.ModelComponentInfo cInfo;
                    sf.modelInfo.componentInfoTable.componentInfos[i] = new FileManagerTwoPointThree.ModelComponentInfo();
                    cInfo = sf.modelInfo.componentInfoTable.componentInfos[i];
                    // The component name comes from the mesh container of the component's frame,
                    // cast to a Direct3D9 Frame.
                    cInfo.name = ((SlimDX.Direct3D9.Frame)baseComponent.frame).MeshContainer.Name;
                    // frameIndex is the position of the component's frame in allFrames, found by
                    // comparing with ==. If the frame is not found, the value stays -1 and the
                    // next check throws, which aborts the whole conversion.
                    cInfo.frameIndex = -1;
                    for (j = 0; j < character.CharacterObject.allFrames.Length; j++)
                    {
                        if (((SlimDX.Direct3D9.Frame)character.CharacterObject.allFrames[j]) == ((SlimDX.Direct3D9.Frame)(baseComponent.frame)))
                        {
                            cInfo.frameIndex = j;
                            break;
                        }
                    }
                    if (cInfo.frameIndex == -1)
                    {
                        throw new Exception();
                    }
                    cInfo.freezed = baseComponent.freezed;
                    cInfo.hidden = baseComponent.meshHidden;
                    cInfo.inVertexColorMode = baseComponent.inVertexColorMode;
                    cInfo.symmetryAxis = baseComponent.symmetryAxis;
                    cInfo.symmetryWeld = baseComponent.symmetryWeld;
                    // The subdivision level is taken from the outer component, not from
                    // baseComponent like the other settings.
                    cInfo.subdivisionLevel = component.subdivisionLevel;

                    // The normals are split into three parallel float arrays. When RetrieveNormals
                    // returns null, the three arrays are left unset on the record.
                    ArrayList normalList = baseComponent.RetrieveNormals();
                    if (normalList != null)
                    {
                        cInfo.normalsX = new float[normalList.Count];
                        cInfo.normalsY = new float[normalList.Count];
                        cInfo.normalsZ = new float[normalList.Count];
                        for (j = 0; j < normalList.Count; j++)
                        {
                            SlimDX.Vector3 t = (SlimDX.Vector3)normalList[j];
                            cInfo.normalsX[j] = t.X;
                            cInfo.normalsY[j] = t.Y;
                            cInfo.normalsZ[j] = t.Z;
                        }
                    }

                    // For skinning, each frame returned by GetFrames is mapped to its position in
                    // allFrames. Its offset matrix, taken from GetOffsetMatrices at the same
                    // position, is split across sixteen parallel arrays. Entry j in all seventeen
                    // arrays describes the same frame.
                    SlimDX.Direct3D9.Frame[] tankFrames = baseComponent.GetFrames();
                    if ((tankFrames != null) && (tankFrames.Length > 0))
                    {
                        cInfo.blendingFrameIndices = new int[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM11s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM12s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM13s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM14s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM21s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM22s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM23s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM24s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM31s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM32s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM33s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM34s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM41s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM42s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM43s = new float[tankFrames.Length];
                        cInfo.blendingOffsetMatrixM44s = new float[tankFrames.Length];
                        SlimDX.Matrix[] tM = baseComponent.GetOffsetMatrices();
                        for (j = 0; j < tankFrames.Length; j++)
                        {
                            int tIndex = -1;
                            // This is a linear search for the frame in allFrames. A frame that is
                            // not part of the character throws, just as an unmatched component
                            // frame does.
                            for (j2 = 0; j2 < character.CharacterObject.allFrames.Length; j2++)
                            {
                                if (((SlimDX.Direct3D9.Frame)character.CharacterObject.allFrames[j2]) == ((SlimDX.Direct3D9.Frame)(tankFrames[j])))
                                {
                                    tIndex = j2;
                                    break;
                                }
                            }
                            if (tIndex == -1)
                            {
                                throw new Exception();
                            }

                            cInfo.blendingFrameIndices[j] = tIndex;
                            cInfo.blendingOffsetMatrixM11s[j] = tM[j].M11;
                            cInfo.blendingOffsetMatrixM12s[j] = tM[j].M12;
                            cInfo.blendingOffsetMatrixM13s[j] = tM[j].M13;
                            cInfo.blendingOffsetMatrixM14s[j] = tM[j].M14;
                            cInfo.blendingOffsetMatrixM21s[j] = tM[j].M21;
                            cInfo.blendingOffsetMatrixM22s[j] = tM[j].M22;
                            cInfo.blendingOffsetMatrixM23s[j] = tM[j].M23;
                            cInfo.blendingOffsetMatrixM24s[j] = tM[j].M24;
                            cInfo.blendingOffsetMatrixM31s[j] = tM[j].M31;
                            cInfo.blendingOffsetMatrixM32s[j] = tM[j].M32;
                            cInfo.blendingOffsetMatrixM33s[j] = tM[j].M33;
                            cInfo.blendingOffsetMatrixM34s[j] = tM[j].M34;
                            cInfo.blendingOffsetMatrixM41s[j] = tM[j].M41;
                            cInfo.blendingOffsetMatrixM42s[j] = tM[j].M42;
                            cInfo.blendingOffsetMatrixM43s[j] = tM[j].M43;
                            cInfo.blendingOffsetMatrixM44s[j] = tM[j].M44;
                        }
                    }

                    // Isolated vertices store only their reference position and their two hidden
                    // flags. The count comes from totalNumISOVertexs rather than from the array
                    // length.
                    cInfo.isolatedVertexInfos = new FileManagerTwoPointThree.ModelVertexInfo[baseComponent.totalNumISOVertexs];
                    for (j = 0; j < baseComponent.totalNumISOVertexs; j++)
                    {
                        BaseVertex vertex = baseComponent.ar_ISOVertexs[j];
                        cInfo.isolatedVertexInfos[j] = new FileManagerTwoPointThree.ModelVertexInfo();
                        cInfo.isolatedVertexInfos[j].x = vertex.refVPos.v.X;
                        cInfo.isolatedVertexInfos[j].y = vertex.refVPos.v.Y;
                        cInfo.isolatedVertexInfos[j].z = vertex.refVPos.v.Z;
                        cInfo.isolatedVertexInfos[j].selfHidden = vertex.selfHidden;
                        cInfo.isolatedVertexInfos[j].polyHidden = vertex.polyHidden;
                    }

                    cInfo.textureGroupInfos = new FileManagerTwoPointThree.ModelTextureGroupInfo[textureGroups.Count];
                    for (j = 0; j < textureGroups.Count; j++)
                    {
                        PolygonTextureGroup tptGroup = (PolygonTextureGroup)textureGroups[j];
                        cInfo.textureGroupInfos[j] = new FileManagerTwoPointThree.ModelTextureGroupInfo();
                        cInfo.textureGroupInfos[j].name = tptGroup.groupName;
                    }

                    cInfo.vertexInfos = new FileManagerTwoPointThree.ModelVertexInfo[baseComponent.totalNumVertexs];

                    //check geometry information for each vertex polygons
                    foreach(BaseVertex vertex in baseComponent.ar_Vertexs){
                        ArrayList ar_edgePolys = BaseVertex.GetAllPolysFromEdges(vertex);
                        ArrayList ar_smoothPolys = BaseVertex.GetAllPolysFromSmoothGroups(vertex);
                        ArrayList ar_attachingPolys = BaseVertex.GetAllPolysFromAttachingGroups(vertex);
                        // invalid stays true only when the sets agree. It is set to false on a
                        // count mismatch or on any polygon missing from the edge set, and false is
                        // the value that triggers the rebuild.
                        bool invalid = true;
                        if(ar_edgePolys.Count!=ar_smoothPolys.Count
                            || ar_edgePolys.Count!=ar_attachingPolys.Count){
                            invalid = false;
                        }else{
                            // generalFlag is used as shared scratch state on polygons. Clearing
                            // the flags of smooth and attaching polygons and then setting them on
                            // edge polygons leaves false exactly on polygons that are absent from
                            // the edge set. The flags are left set after the check.
                            foreach(BasePolygon p in ar_smoothPolys){
                                p.generalFlag = false;
                            }
                            foreach(BasePolygon p in ar_attachingPolys){
                                p.generalFlag = false;
                            }
                            foreach(BasePolygon p in ar_edgePolys){
                                p.generalFlag = true;
                            }
                            foreach(BasePolygon p in ar_smoothPolys){
                                if(!p.generalFlag){
                                    invalid = false;
                                    break;
                                }
                            }
                            foreach(BasePolygon p in ar_attachingPolys){
                                if(!p.generalFlag){
                                    invalid = false;
                                    break;
                                }
                            }
                        }
                        // For example, with edge polygons {A,B,C} and smooth polygons {A,B}, the
                        // counts differ. The vertex then ends up with one smooth group {A,B,C} and
                        // one attaching group {A,B,C}.
                        if(!invalid){
                            BaseVertex.ClearSmoothGroups(vertex);
                            VertexSmoothGroup sgp = new VertexSmoothGroup();
                            VertexSmoothGroup.AddPolys(ref sgp, ar_edgePolys);
                            BaseVertex.AddSmoothGroup(vertex, ref sgp);
                            BaseVertex.ClearAttachingGroups(vertex);
                            VertexAttachingGroup ag = new VertexAttachingGroup();
                            VertexAttachingGroup.AssignPolys(ref ag, ar_edgePolys);
                            BaseVertex.AddAttachingGroup(vertex, ref ag);
                        }
                    }

                    // Vertex records follow the order of ar_Vertexs after the removal above. Group
                    // indices come from the vertex group numbering done earlier, and the array
                    // stays null for a vertex that has no groups.
                    for (j = 0; j < baseComponent.totalNumVertexs; j++)
                    {
                        BaseVertex vertex = baseComponent.ar_Vertexs[j];
                        cInfo.vertexInfos[j] = new FileManagerTwoPointThree.ModelVertexInfo();
                        if ((vertex.vertexGroupHolder != null) && (vertex.vertexGroupHolder.groups.Count > 0))
                        {
                            cInfo.vertexInfos[j].vertexGroupIndices = new int[vertex.vertexGroupHolder.groups.Count];
                            for (j2 = 0; j2 < vertex.vertexGroupHolder.groups.Count; j2++)
                            {
                                cInfo.vertexInfos[j].vertexGroupIndices[j2] = ((GeneralGroup)vertex.vertexGroupHolder.groups[j2]).index;
                            }
                        }
                        // The position, color and hard-corner flag are read from
                        // ar_VertexGeometryInfos through vertexIndexInArray, not through the loop
                        // position j.
                        cInfo.vertexInfos[j].x = baseComponent.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.X;
                        cInfo.vertexInfos[j].y = baseComponent.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Y;
                        cInfo.vertexInfos[j].z = baseComponent.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Z;
                        cInfo.vertexInfos[j].vertexColor = baseComponent.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vertexColor;
                        cInfo.vertexInfos[j].isSubdHardCorner = baseComponent.ar_VertexGeometryInfos[vertex.vertexIndexInArray].isSubdHardCorner;
                        cInfo.vertexInfos[j].normalCustomized = vertex.normalCustomized;

                        #region blending weight
                        // Blend data is copied only when the base component has skin infos and
                        // this vertex has frame indices. The weight array has the same length as
                        // the index array, and each weight is cast to float.
                        if ((baseComponent.ar_VertexSkinInfos != null)
                            && (vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices != null))
                        {
                            cInfo.vertexInfos[j].blendingIndices = new int[vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices.Length];
                            cInfo.vertexInfos[j].blendingWeights = new float[vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices.Length];
                            for (j2 = 0; j2 < vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices.Length; j2++)
                            {
                                cInfo.vertexInfos[j].blendingIndices[j2] = vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices[j2];
                                cInfo.vertexInfos[j].blendingWeights[j2] = (float)vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights[j2];
                            }
                        }
                        #endregion

                        cInfo.vertexInfos[j].selfHidden = vertex.selfHidden;
                        cInfo.vertexInfos[j].polyHidden = vertex.polyHidden;
                        // The symmetry settings are read from the vertex's own component, again
                        // through vertexIndexInArray.
                        cInfo.vertexInfos[j].symmetryNone = vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone;
                        cInfo.vertexInfos[j].symmetryCenter = vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter;
                        cInfo.vertexInfos[j].symmetryPositive = vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive;
                        cInfo.vertexInfos[j].symmetryVertexIndex= vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryVertexIndex;

                        #region edge
                        // The edge index array is sized by NumVertexEdges and filled from
                        // GetEdgeArray. Each entry stores the edge's edgeIndexInArray.
                        cInfo.vertexInfos[j].edgeIndices = new int[BaseVertex.NumVertexEdges(vertex)];
                        BaseEdge[] tEdges = BaseVertex.GetEdgeArray(vertex);
                        for (j2 = 0; j2 < tEdges.Length; j2++)
                        {
                            cInfo.vertexInfos[j].edgeIndices[j2] = tEdges[j2].edgeIndexInArray;
                        }
                        #endregion

                        #region smoothGroup
                        // The first smooth group is stored inline as smoothGroup0, and further
                        // groups sit in smoothGroupsExtended at position j2-1. Within a group, the
                        // first eight polygon indices are the fields poly0 to poly7, and the rest
                        // are in polysExtended at i2-8. For example, the 10th polygon (i2=9) of
                        // the second group (j2=1) is smoothGroupsExtended[0].polysExtended[1].
                        cInfo.vertexInfos[j].smoothGroupInfos = new FileManagerTwoPointThree.ModelVertexSmoothGroupInfo[vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups];
                        for (j2 = 0; j2 < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; j2++)
                        {
                            if (j2 == 0)
                            {
                                cInfo.vertexInfos[j].smoothGroupInfos[j2] = new FileManagerTwoPointThree.ModelVertexSmoothGroupInfo();
                                cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices = new int[vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.numPolys];
                                for (i2 = 0; i2 < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.numPolys; i2++)
                                {
                                    switch (i2)
                                    {
                                        case 0:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly0;
                                            break;
                                        case 1:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly1;
                                            break;
                                        case 2:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly2;
                                            break;
                                        case 3:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly3;
                                            break;
                                        case 4:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly4;
                                            break;
                                        case 5:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly5;
                                            break;
                                        case 6:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly6;
                                            break;
                                        case 7:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly7;
                                            break;
                                        default:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.polysExtended[i2-8];
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                cInfo.vertexInfos[j].smoothGroupInfos[j2] = new FileManagerTwoPointThree.ModelVertexSmoothGroupInfo();
                                cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices = new int[vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j2 - 1].numPolys];
                                for (i2 = 0; i2 < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j2 - 1].numPolys; i2++)
                                {
                                    switch (i2)
                                    {
                                        case 0:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j2 - 1].poly0;
                                            break;
                                        case 1:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j2 - 1].poly1;
                                            break;
                                        case 2:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j2 - 1].poly2;
                                            break;
                                        case 3:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j2 - 1].poly3;
                                            break;
                                        case 4:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j2 - 1].poly4;
                                            break;
                                        case 5:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j2 - 1].poly5;
                                            break;
                                        case 6:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j2 - 1].poly6;
                                            break;
                                        case 7:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j2 - 1].poly7;
                                            break;
                                        default:
                                            cInfo.vertexInfos[j].smoothGroupInfos[j2].polygonIndices[i2] = vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j2 - 1].polysExtended[i2-8];
                                            break;
                                    }
                                }
                            }
                        }
                        #endregion

                        #region attachingGroup
                        // Each attaching group keeps its u and v values. Its polygons are resolved
                        // through GetPolyArray, which uses the component and the vertex's first
                        // smooth group, and are written as polyIndexInArray values.
                        VertexAttachingGroup[] ags = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);
                        cInfo.vertexInfos[j].attachingGroupInfos = new FileManagerTwoPointThree.ModelVertexAttachingGroupInfo[ags.Length];
                        for (j2 = 0; j2 < ags.Length; j2++)
                        {
                            cInfo.vertexInfos[j].attachingGroupInfos[j2] = new FileManagerTwoPointThree.ModelVertexAttachingGroupInfo();
                            cInfo.vertexInfos[j].attachingGroupInfos[j2].u = ags[j2].u;
                            cInfo.vertexInfos[j].attachingGroupInfos[j2].v = ags[j2].v;
                            BasePolygon[] tPolys = VertexAttachingGroup.GetPolyArray(baseComponent,
                                ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0,
                                ref ags[j2]);
                            cInfo.vertexInfos[j].attachingGroupInfos[j2].polygonIndices = new int[tPolys.Length];
                            for (i2 = 0; i2 < tPolys.Length; i2++)
                            {
                                cInfo.vertexInfos[j].attachingGroupInfos[j2].polygonIndices[i2] = tPolys[i2].polyIndexInArray;
                            }
                        }
                        #endregion
                    }

                    // numEdges records the full edge count, while edgeInfos below lists only edges
                    // with a nonzero crease weight. Edges with a zero weight are not written
                    // individually.
                    cInfo.numEdges = baseComponent.totalNumEdges;

                    ArrayList ar_edgesAvailable = new ArrayList();
                    foreach (BaseEdge edge in baseComponent.ar_Edges)
                    {
                        if (baseComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight != 0)
                        {
                            ar_edgesAvailable.Add(edge);
                        }
                    }
                    // edgeInfos and edgeCreaseInfos are parallel arrays of equal length in the
                    // same edge order. Each edge is identified by its two endpoint vertex indices
                    // rather than by its edge index.
                    cInfo.edgeInfos = new FileManagerTwoPointThree.ModelEdgeInfo[ar_edgesAvailable.Count];
                    cInfo.edgeCreaseInfos = new FileManagerTwoPointThree.ModelEdgeCreaseInfo[ar_edgesAvailable.Count];
                    for (j = 0; j < ar_edgesAvailable.Count; j++)
                    {
                        BaseEdge tedge = (BaseEdge)ar_edgesAvailable[j];
                        cInfo.edgeInfos[j] = new FileManagerTwoPointThree.ModelEdgeInfo();
                        cInfo.edgeInfos[j].vertexAIndex = BaseEdge.GetVertA(tedge).vertexIndexInArray;
                        cInfo.edgeInfos[j].vertexBIndex = BaseEdge.GetVertB(tedge).vertexIndexInArray;
                        cInfo.edgeInfos[j].creaseWeight = baseComponent.ar_EdgeSubdCreaseValues[tedge.edgeIndexInArray].creaseWeight;
                        cInfo.edgeInfos[j].creaseGroup = baseComponent.ar_EdgeSubdCreaseValues[tedge.edgeIndexInArray].creaseGroup;

                        cInfo.edgeCreaseInfos[j] = new FileManagerTwoPointThree.ModelEdgeCreaseInfo();
                        cInfo.edgeCreaseInfos[j].creaseBias = baseComponent.ar_EdgeSubdCreaseValues[tedge.edgeIndexInArray].creaseBias;
                        cInfo.edgeCreaseInfos[j].creaseBiasWeightA = baseComponent.ar_EdgeSubdCreaseValues[tedge.edgeIndexInArray].creaseBiasWeightA;
                        cInfo.edgeCreaseInfos[j].creaseBiasWeightB = baseComponent.ar_EdgeSubdCreaseValues[tedge.edgeIndexInArray].creaseBiasWeightB;
                    }
                    ar_edgesAvailable.Clear();

                    // Only edges belonging to at least one edge group are listed. Their group
                    // indices come from the edge group numbering done before the mesh branch.
                    ArrayList ar_groupEdgesAvailable = new ArrayList();
                    foreach (BaseEdge edge in baseComponent.ar_Edges)
                    {
                        if (edge.edgeGroupHolder!=null && edge.edgeGroupHolder.groups.Count>0)
                        {
                            ar_groupEdgesAvailable.Add(edge);
                        }
                    }
                    cInfo.edgeGroupInfos = new FileManagerTwoPointThree.ModelEdgeGroupInfo[ar_groupEdgesAvailable.Count];
                    for (j = 0; j < ar_groupEdgesAvailable.Count; j++)
                    {
                        BaseEdge tedge = (BaseEdge)ar_groupEdgesAvailable[j];
                        cInfo.edgeGroupInfos[j] = new FileManagerTwoPointThree.ModelEdgeGroupInfo();
                        cInfo.edgeGroupInfos[j].vertexAIndex = BaseEdge.GetVertA(tedge).vertexIndexInArray;
                        cInfo.edgeGroupInfos[j].vertexBIndex = BaseEdge.GetVertB(tedge).vertexIndexInArray;
                        cInfo.edgeGroupInfos[j].edgeGroupIndices = new int[tedge.edgeGroupHolder.groups.Count];
                        for (k = 0; k < tedge.edgeGroupHolder.groups.Count; k++)
                        {
                            cInfo.edgeGroupInfos[j].edgeGroupIndices[k] = ((GeneralGroup)tedge.edgeGroupHolder.groups[k]).index;
                        }
                    }
                    ar_groupEdgesAvailable.Clear();

                    // There is one polygon record per polygon, in ar_Polys order, so a
                    // polyIndexInArray stored elsewhere matches a position here whenever it equals
                    // the array position. symmetryPolyIndex is always written as -1.
                    cInfo.polyInfos = new FileManagerTwoPointThree.ModelPolygonInfo[baseComponent.totalNumPolys];
                    for (j = 0; j < baseComponent.totalNumPolys; j++)
                    {
                        BasePolygon poly = baseComponent.ar_Polys[j];
                        cInfo.polyInfos[j] = new FileManagerTwoPointThree.ModelPolygonInfo();
                        cInfo.polyInfos[j].hidden = poly.hidden;
                        cInfo.polyInfos[j].symmetryPolyIndex = -1;
                        // A polygon with no material, or with the shared default material, stores
                        // -1. Any other polygon stores the index assigned in the material table
                        // above.
                        if ((poly.skinMaterial != null) && (poly.skinMaterial != SkinMaterial.DefaultMaterial))
                        {
                            cInfo.polyInfos[j].skinMaterialIndex = poly.skinMaterial.index;
                        }
                        else
                        {
                            cInfo.polyInfos[j].skinMaterialIndex = -1;
                        }

                        // The polygon group indices use the numbering from the polygon group pass
                        // at the top. A polygon without groups leaves this array null.
                        if ((poly.polygonGroupHolder != null) && (poly.polygonGroupHolder.groups.Count > 0))
                        {
                            cInfo.polyInfos[j].polyGroupIndices = new int[poly.polygonGroupHolder.groups.Count];
                            for (k = 0; k < poly.polygonGroupHolder.groups.Count; k++)
                            {
                                cInfo.polyInfos[j].polyGroupIndices[k] = ((GeneralGroup)poly.polygonGroupHolder.groups[k]).index;
                            }
                        }
                        cInfo.polyInfos[j].textureGroupIndex = -1;
                        cInfo.polyInfos[j].smoothFlags = poly.smoothFlags;
                        // The vertex and edge index arrays follow the polygon's own vertex and
                        // edge order as returned by GetVertexArray and GetEdgeArray.
                        BaseVertex[] tVertices = BasePolygon.GetVertexArray(poly);
                        cInfo.polyInfos[j].vertexIndices = new int[tVertices.Length];
                        for (l = 0; l < tVertices.Length; l++)
                        {
                            cInfo.polyInfos[j].vertexIndices[l] = tVertices[l].vertexIndexInArray;
                        }
                        BaseEdge[] tEdges = BasePolygon.GetEdgeArray(poly);
                        cInfo.polyInfos[j].edgeIndices = new int[tEdges.Length];
                        for (l = 0; l < tEdges.Length; l++)
                        {
                            cInfo.polyInfos[j].edgeIndices[l] = tEdges[l].edgeIndexInArray;
                        }
                    }
                }
                #endregion
            }
            else
            {
                #region Curve Story
                // The curve branch casts the character object to CurveCharacter and saves only its
                // first curve. An empty curve list throws here.
                CurveCharacter t = (CurveCharacter)character.CharacterObject;
                Curve tc = (Curve)t.curves[0];
                sf.modelInfo.curveInfo = new FileManagerTwoPointThree.ModelCurveInfo();
                sf.modelInfo.curveInfo.lineList = t.lineList;
                sf.modelInfo.curveInfo.enclosed = tc.IsEnclosed;
                sf.modelInfo.curveInfo.lineListFlowStyle = tc.lineListFlowStyle;
                sf.modelInfo.curveInfo.autoAdjustTangentFlow = tc.autoAdjustTangentFlow;
                if (tc.breakPts != null)
                {
                    sf.modelInfo.curveInfo.breakPts = new int[tc.breakPts.Count];
                    for (i = 0; i < tc.breakPts.Count; i++)
                    {
                        // Each break point is unboxed with (int), so the list elements must be
                        // boxed ints.
                        sf.modelInfo.curveInfo.breakPts[i] = (int)tc.breakPts[i];
                    }
                }
                // The point count comes from NumPoints, and each entry of points is cast to
                // CubicPoint.
                sf.modelInfo.curveInfo.curvePointInfos = new FileManagerTwoPointThree.ModelCurvePointInfo[tc.NumPoints];
                for (i = 0; i < tc.NumPoints; i++)
                {
                    CubicPoint cp = (CubicPoint)tc.points[i];
                    sf.modelInfo.curveInfo.curvePointInfos[i] = new FileManagerTwoPointThree.ModelCurvePointInfo();
                    sf.modelInfo.curveInfo.curvePointInfos[i].x = cp.vPos.X;
                    sf.modelInfo.curveInfo.curvePointInfos[i].y = cp.vPos.Y;
                    sf.modelInfo.curveInfo.curvePointInfos[i].z = cp.vPos.Z;
                    sf.modelInfo.curveInfo.curvePointInfos[i].isCBSubPt = cp.isCBSubPt;
                    sf.modelInfo.curveInfo.curvePointInfos[i].inTgnX = cp.inTangent.X;
                    sf.modelInfo.curveInfo.curvePointInfos[i].inTgnY = cp.inTangent.Y;
                    sf.modelInfo.curveInfo.curvePointInfos[i].inTgnZ = cp.inTangent.Z;
                    sf.modelInfo.curveInfo.curvePointInfos[i].outTgnX = cp.outTangent.X;
                    sf.modelInfo.curveInfo.curvePointInfos[i].outTgnY = cp.outTangent.Y;
                    sf.modelInfo.curveInfo.curvePointInfos[i].outTgnZ = cp.outTangent.Z;

                    // Each optional user tangent is paired with a bool that records whether it
                    // exists. Its components are written only when it does, and otherwise keep the
                    // record's defaults.
                    sf.modelInfo.curveInfo.curvePointInfos[i].inTgnUser = (cp.inTangentUser != null);
                    if (cp.inTangentUser != null)
                    {
                        sf.modelInfo.curveInfo.curvePointInfos[i].inTgnXUser = cp.inTangentUser.v.X;
                        sf.modelInfo.curveInfo.curvePointInfos[i].inTgnYUser = cp.inTangentUser.v.Y;
                        sf.modelInfo.curveInfo.curvePointInfos[i].inTgnZUser = cp.inTangentUser.v.Z;
                    }
                    sf.modelInfo.curveInfo.curvePointInfos[i].outTgnUser = (cp.outTangentUser != null);
                    if (cp.outTangentUser != null)
                    {
                        sf.modelInfo.curveInfo.curvePointInfos[i].outTgnXUser = cp.outTangentUser.v.X;
                        sf.modelInfo.curveInfo.curvePointInfos[i].outTgnYUser = cp.outTangentUser.v.Y;
                        sf.modelInfo.curveInfo.curvePointInfos[i].outTgnZUser = cp.outTangentUser.v.Z;
                    }
                    
                    sf.modelInfo.curveInfo.curvePointInfos[i].inTgnDTUser = (cp.inTangentDTUser != null);
                    if (cp.inTangentDTUser != null)
                    {
                        sf.modelInfo.curveInfo.curvePointInfos[i].inTgnXDTUser = cp.inTangentDTUser.v.X;
                        sf.modelInfo.curveInfo.curvePointInfos[i].inTgnYDTUser = cp.inTangentDTUser.v.Y;
                        sf.modelInfo.curveInfo.curvePointInfos[i].inTgnZDTUser = cp.inTangentDTUser.v.Z;
                    }
                    sf.modelInfo.curveInfo.curvePointInfos[i].outTgnDTUser = (cp.outTangentDTUser != null);
                    if (cp.outTangentDTUser != null)
                    {
                        sf.modelInfo.curveInfo.curvePointInfos[i].outTgnXDTUser = cp.outTangentDTUser.v.X;
                        sf.modelInfo.curveInfo.curvePointInfos[i].outTgnYDTUser = cp.outTangentDTUser.v.Y;
                        sf.modelInfo.curveInfo.curvePointInfos[i].outTgnZDTUser = cp.outTangentDTUser.v.Z;
                    }

                    sf.modelInfo.curveInfo.curvePointInfos[i].inTwist = cp.inTwist;
                    sf.modelInfo.curveInfo.curvePointInfos[i].outTwist = cp.outTwist;
                    // Bi-tangents have no presence flag. When absent, their components are simply
                    // not written.
                    if (cp.inBiTangent != null)
                    {
                        sf.modelInfo.curveInfo.curvePointInfos[i].inBiTangentX = cp.inBiTangent.v.X;
                        sf.modelInfo.curveInfo.curvePointInfos[i].inBiTangentY = cp.inBiTangent.v.Y;
                        sf.modelInfo.curveInfo.curvePointInfos[i].inBiTangentZ = cp.inBiTangent.v.Z;
                    }
                    if (cp.outBiTangent != null)
                    {
                        sf.modelInfo.curveInfo.curvePointInfos[i].outBiTangentX = cp.outBiTangent.v.X;
                        sf.modelInfo.curveInfo.curvePointInfos[i].outBiTangentY = cp.outBiTangent.v.Y;
                        sf.modelInfo.curveInfo.curvePointInfos[i].outBiTangentZ = cp.outBiTangent.v.Z;
                    }

                    sf.modelInfo.curveInfo.curvePointInfos[i].inTangentCutomed= cp.inTangentCutomedInternal;
                    sf.modelInfo.curveInfo.curvePointInfos[i].outTangentCutomed = cp.outTangentCutomedInternal;
                }
                // The CB points and curve units are saved only when their lists exist. Otherwise
                // the record arrays stay unset.
                if (tc.curveCBPts != null)
                {
                    sf.modelInfo.curveInfo.CBCurvePointInfos = new FileManagerTwoPointThree.CBCurvePointInfo[tc.curveCBPts.Count];
                    for (i = 0; i < tc.curveCBPts.Count; i++)
                    {
                        CBCurvePoint tp = (CBCurvePoint)tc.curveCBPts[i];
                        sf.modelInfo.curveInfo.CBCurvePointInfos[i] = new FileManagerTwoPointThree.CBCurvePointInfo();
                        sf.modelInfo.curveInfo.CBCurvePointInfos[i].x = tp.vPos.X;
                        sf.modelInfo.curveInfo.CBCurvePointInfos[i].y = tp.vPos.Y;
                        sf.modelInfo.curveInfo.CBCurvePointInfos[i].z = tp.vPos.Z;
                        sf.modelInfo.curveInfo.CBCurvePointInfos[i].tangentTwist= tp.tangentTwist;
                        sf.modelInfo.curveInfo.CBCurvePointInfos[i].isCirclePt = tp.isCirclePt;
                        sf.modelInfo.curveInfo.CBCurvePointInfos[i].isControlPt = tp.isControlPt;
                    }
                }
                if (tc.curveUnits != null)
                {
                    sf.modelInfo.curveInfo.CBCurveUnitInfos = new FileManagerTwoPointThree.CBCurveUnitInfo[tc.curveUnits.Count];
                    for (i = 0; i < tc.curveUnits.Count; i++)
                    {
                        CBCurveUnit tp = (CBCurveUnit)tc.curveUnits[i];
                        sf.modelInfo.curveInfo.CBCurveUnitInfos[i] = new FileManagerTwoPointThree.CBCurveUnitInfo();
                        sf.modelInfo.curveInfo.CBCurveUnitInfos[i].startCBIndexInCurve = tp.startCBIndexInCurve;
                        sf.modelInfo.curveInfo.CBCurveUnitInfos[i].endCBIndexInCurve = tp.endCBIndexInCurve;
                        sf.modelInfo.curveInfo.CBCurveUnitInfos[i].startIndexInCurve = tp.startIndexInCurve;
                        sf.modelInfo.curveInfo.CBCurveUnitInfos[i].endIndexInCurve= tp.endIndexInCurve;
                    }
                }
                #endregion
            }
            #endregion

            #region BackgroundImage
            // Only image sets with at least one of the three views are kept. Positions in the
            // media lists refer to this filtered list, not to backGroundImageSets.
            ArrayList tImageSets = new ArrayList();
            foreach (BaseCharacterHolder.ViewBackgroundImageSet imageSet in character.backGroundImageSets)
            {
                if ((imageSet.backgroundImageFrontBack != null)
                    || (imageSet.backgroundImageRightLeft != null)
                    || (imageSet.backgroundImageTopBottom != null))
                {
                    tImageSets.Add(imageSet);
                }
            }
            if (tImageSets.Count > 0)
            {
                // selectedIndex ends as the filtered position of the last selected set, or -1 when
                // none is selected.
                int selectedIndex = -1;
                ArrayList tNames = new ArrayList();
                ArrayList tVisbiles = new ArrayList();
                ArrayList tColor = new ArrayList();
                ArrayList tSCalesX = new ArrayList();
                ArrayList tSCalesY = new ArrayList();
                ArrayList tSCalesZ = new ArrayList();
                ArrayList tTransX = new ArrayList();
                ArrayList tTransY = new ArrayList();
                ArrayList tTransZ = new ArrayList();
                // Each kept set adds exactly three entries to this list: front/back, then
                // right/left, then top/bottom, with null for a missing view. The bytes of set i
                // therefore sit at 3i, 3i+1 and 3i+2. For example, the right/left image of the
                // second set is at index 4, matching the j*3 offsets used when reading the stored
                // media file.
                ArrayList tImageBytes = new ArrayList();

                for (i = 0; i < tImageSets.Count; i++)
                {
                    BaseCharacterHolder.ViewBackgroundImageSet tImageSets1
                        = (BaseCharacterHolder.ViewBackgroundImageSet)tImageSets[i];
                    if (tImageSets1.selected)
                    {
                        selectedIndex = i;
                    }
                    tNames.Add(tImageSets1.name);
                    tVisbiles.Add(tImageSets1.visible);
                    // Each set gets its own three-slot arrays for color, scale and position. The
                    // slots use the same view order as the bytes, and slots for missing views stay
                    // zero.
                    int[] rgb = new int[3];
                    tColor.Add(rgb);
                    float[] scaleX = new float[3];
                    float[] scaleY = new float[3];
                    float[] scaleZ = new float[3];
                    tSCalesX.Add(scaleX);
                    tSCalesY.Add(scaleY);
                    tSCalesZ.Add(scaleZ);
                    float[] transX = new float[3];
                    float[] transY = new float[3];
                    float[] transZ = new float[3];
                    tTransX.Add(transX);
                    tTransY.Add(transY);
                    tTransZ.Add(transZ);
                    if (tImageSets1.backgroundImageFrontBack != null)
                    {
                        rgb[0] = tImageSets1.backgroundImageFrontBack.color;
                        scaleX[0] = tImageSets1.backgroundImageFrontBack.vScale.X;
                        scaleY[0] = tImageSets1.backgroundImageFrontBack.vScale.Y;
                        scaleZ[0] = tImageSets1.backgroundImageFrontBack.vScale.Z;
                        transX[0] = tImageSets1.backgroundImageFrontBack.vPos.X;
                        transY[0] = tImageSets1.backgroundImageFrontBack.vPos.Y;
                        transZ[0] = tImageSets1.backgroundImageFrontBack.vPos.Z;

                        BaseCharacterHolder.ViewBackgroundImage tImage = tImageSets1.backgroundImageFrontBack;
                        // fileBytes already held in memory take priority over every other source
                        // of image bytes.
                        byte[] dataBytes = tImage.fileBytes;
                        // Bytes come from memory first, then from the original file on disk, then
                        // from the stored media file by set name. The stored copy is consulted
                        // whenever the disk route leaves no bytes.
                        if ((dataBytes == null) && (tImage.fileNameOriginal != null))
                        {
                            string tPath = tImage.fileNameOriginal;
                            var fileinfo = new FileInfo(tPath);
                            if (fileinfo.Exists)
                            {
                                Bitmap tBitmap;
                                bool alphaState;
                                string alphaSource, sourceInfo;
                                float ratio;
                                string formatDescription;

                                // The return value is not checked. dataBytes holds whatever the
                                // out argument delivers, and a null result falls through to the
                                // stored-media lookup.
                                if (ImageFileFetcher.GetTextureFromSource(tPath,
                                    true, null, false,
                                    (BaseGraphicWindow)character.CharacterObject.graphicWindow,
                                    ((BasicVisibleObject)character.CharacterObject).graphicWindow.device,
                                    64,
                                    64,
                                    System.Drawing.Color.Gray,
                                    out dataBytes,
                                    out tBitmap, out alphaState, out alphaSource, out sourceInfo, out ratio,
                                    out formatDescription))
                                {
                                }
                            }
                        }
                        // Unlike the texture fallback, this lookup does not check characterID
                        // before fetching the stored media file. The lazily loaded file is shared
                        // with the texture code above.
                        if ((dataBytes == null) && (tImage.imageSetNameOnSource != null))
                        {
                            if (cMediaFile == null)
                            {
                                cMediaFile = CharacterSourceClerk.GetMediaFile(character.characterID, maxNameLength);
                            }
                            if (cMediaFile != null)
                            {
                                for (j = 0; j < cMediaFile.arBackgroundImageNames.Count; j++)
                                {
                                    if ((string)cMediaFile.arBackgroundImageNames[j] == tImage.imageSetNameOnSource)
                                    {
                                        // The stored bytes are in the same three-per-set layout,
                                        // so the front/back image of matched set j is at j*3.
                                        dataBytes = (byte[])cMediaFile.arBackgroundImageBytes[j * 3];
                                        break;
                                    }
                                }
                            }
                        }
                        tImageBytes.Add(dataBytes);
                    }
                    else
                    {
                        tImageBytes.Add(null);
                    }
                    // The right/left view follows the same three-step byte lookup and writes into
                    // slot 1 of each per-set array.
                    if (tImageSets1.backgroundImageRightLeft != null)
                    {
                        rgb[1] = tImageSets1.backgroundImageRightLeft.color;
                        scaleX[1] = tImageSets1.backgroundImageRightLeft.vScale.X;
                        scaleY[1] = tImageSets1.backgroundImageRightLeft.vScale.Y;
                        scaleZ[1] = tImageSets1.backgroundImageRightLeft.vScale.Z;
                        transX[1] = tImageSets1.backgroundImageRightLeft.vPos.X;
                        transY[1] = tImageSets1.backgroundImageRightLeft.vPos.Y;
                        transZ[1] = tImageSets1.backgroundImageRightLeft.vPos.Z;

                        BaseCharacterHolder.ViewBackgroundImage tImage = tImageSets1.backgroundImageRightLeft;
                        byte[] dataBytes = tImage.fileBytes;
                        if ((dataBytes == null) && (tImage.fileNameOriginal != null))
                        {
                            string tPath = tImage.fileNameOriginal;
                            var fileinfo = new FileInfo(tPath);
                            if (fileinfo.Exists)
                            {
                                Bitmap tBitmap;
                                bool alphaState;
                                string alphaSource, sourceInfo;
                                float ratio;
                                string formatDescription;

                                // As with the front/back view, the return value is ignored and
                                // only the out bytes matter.
                                if (ImageFileFetcher.GetTextureFromSource(tPath,
                                    true, null, false,
                                    (BaseGraphicWindow)character.CharacterObject.graphicWindow,
                                    ((BasicVisibleObject)character.CharacterObject).graphicWindow.device,
                                    64,
                                    64,
                                    System.Drawing.Color.Gray,
                                    out dataBytes,
                                    out tBitmap, out alphaState, out alphaSource, out sourceInfo, out ratio,
                                    out formatDescription))
                                {

                                }
                            }
                        }
                        if ((dataBytes == null) && (tImage.imageSetNameOnSource != null))
                        {
                            if (cMediaFile == null)
                            {
                                cMediaFile = CharacterSourceClerk.GetMediaFile(character.characterID, maxNameLength);
                            }
                            if (cMediaFile != null)
                            {
                                for (j = 0; j < cMediaFile.arBackgroundImageNames.Count; j++)
                                {
                                    if ((string)cMediaFile.arBackgroundImageNames[j] == tImage.imageSetNameOnSource)
                                    {
                                        // The right/left image of stored set j is at j*3+1.
                                        dataBytes = (byte[])cMediaFile.arBackgroundImageBytes[j * 3 + 1];
                                        break;
                                    }
                                }
                            }
                        }
                        tImageBytes.Add(dataBytes);
                    }
                    else
                    {
                        tImageBytes.Add(null);
                    }
                    // The top/bottom view follows the same three-step lookup and writes into slot
                    // 2 of each per-set array.
                    if (tImageSets1.backgroundImageTopBottom != null)
                    {
                        rgb[2] = tImageSets1.backgroundImageTopBottom.color;
                        scaleX[2] = tImageSets1.backgroundImageTopBottom.vScale.X;
                        scaleY[2] = tImageSets1.backgroundImageTopBottom.vScale.Y;
                        scaleZ[2] = tImageSets1.backgroundImageTopBottom.vScale.Z;
                        transX[2] = tImageSets1.backgroundImageTopBottom.vPos.X;
                        transY[2] = tImageSets1.backgroundImageTopBottom.vPos.Y;
                        transZ[2] = tImageSets1.backgroundImageTopBottom.vPos.Z;

                        BaseCharacterHolder.ViewBackgroundImage tImage = tImageSets1.backgroundImageTopBottom;
                        byte[] dataBytes = tImage.fileBytes;
                        if ((dataBytes == null) && (tImage.fileNameOriginal != null))
                        {
                            string tPath = tImage.fileNameOriginal;
                            var fileinfo = new FileInfo(tPath);
                            if (fileinfo.Exists)
                            {
                                Bitmap tBitmap;
                                bool alphaState;
                                string alphaSource, sourceInfo;
                                float ratio;
                                string formatDescription;

                                if (ImageFileFetcher.GetTextureFromSource(tPath,
                                    true, null, false,
                                    (BaseGraphicWindow)character.CharacterObject.graphicWindow,
                                    ((BasicVisibleObject)character.CharacterObject).graphicWindow.device,
                                    64,
                                    64,
                                    System.Drawing.Color.Gray,
                                    out dataBytes,
                                    out tBitmap, out alphaState, out alphaSource, out sourceInfo, out ratio,
                                    out formatDescription))
                                {

                                }
                            }
                        }
                        if ((dataBytes == null) && (tImage.imageSetNameOnSource != null))
                        {
                            if (cMediaFile == null)
                            {
                                cMediaFile = CharacterSourceClerk.GetMediaFile(character.characterID, maxNameLength);
                            }
                            if (cMediaFile != null)
                            {
                                for (j = 0; j < cMediaFile.arBackgroundImageNames.Count; j++)
                                {
                                    if ((string)cMediaFile.arBackgroundImageNames[j] == tImage.imageSetNameOnSource)
                                    {
                                        // The top/bottom image of stored set j is at j*3+2.
                                        dataBytes = (byte[])cMediaFile.arBackgroundImageBytes[j * 3 + 2];
                                        break;
                                    }
                                }
                            }
                        }
                        tImageBytes.Add(dataBytes);
                    }
                    else
                    {
                        tImageBytes.Add(null);
                    }
                }

                // The new lists replace the media record's background fields in one step. When no
                // set qualifies, this block is skipped and those fields keep whatever the new
                // record started with.
                mf.selectedBackgroundImageIndex = selectedIndex;
                mf.arBackgroundImageNames = tNames;
                mf.arBackgroundImageVisibles = tVisbiles;
                mf.arBackgroundImageColors = tColor;
                mf.arBackgroundImageScalesX = tSCalesX;
                mf.arBackgroundImageScalesY = tSCalesY;
                mf.arBackgroundImageScalesZ = tSCalesZ;
                mf.arBackgroundImagePosesX = tTransX;
                mf.arBackgroundImagePosesY = tTransY;
                mf.arBackgroundImagePosesZ = tTransZ;
                mf.arBackgroundImageBytes = tImageBytes;
            }
            #endregion
        }
    }
}
