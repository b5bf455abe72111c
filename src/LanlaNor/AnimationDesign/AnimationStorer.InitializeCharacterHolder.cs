/*
 * Rebuilds an editable character from a loaded source file, a media file and a frame table, but
 * only for mesh models; curve objects are converted and then left untouched. The frame hierarchy
 * is built first and given its base matrix, scale and per-frame skin envelopes. Materials and
 * device textures come next, then one component per stored component record, each with its
 * vertices, edges, polygons, smoothing and attaching groups. Polygons refer to materials and
 * groups by position, so the material list and the polygon group array must be filled before any
 * component is read. Profile data and helper frame information are computed last, once all
 * components exist.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor.FileManagerTwoPointThree;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationStorer
	{
        #region AnimationStorer Methods

        private static void InitializeCharacterHolder(BaseGraphicWindow graphicWindow, BaseCharacterHolder characterHolder, string characterName, CharacterSourceFile sf, CharacterMediaFile mf, System.Data.DataTable frameTable, int characterID)
        {
            // The conversion fills sf.modelInfo, and every later step reads from it, so this call
            // must stay first.
            sf.ConvertFileToModelInfo();

            // When the model is a curve object, this whole branch is skipped and the holder
            // receives no character, materials or components.
            if (!sf.modelInfo.modelMiscInfo.isCurveObject) // arbitrary mesh model
            {
                characterHolder.isMeshObject = true;

                // The character starts almost empty: negative ids, null references and a fresh
                // GUID string. Name, mode, id and frames are filled in on the following lines.
                characterHolder.CharacterObject = new StandardCharacter
                    (-1, -1, null, false, characterName, null, null, System.Guid.NewGuid().ToString(), false, null,
                    null, graphicWindow, false, false);
                characterHolder.CharacterObject.genericName = characterName;
                characterHolder.CharacterObject.isInModeling = true;
                characterHolder.CharacterObject.characterID = characterID;
                characterHolder.CharacterObject.meshID = maxNameLength;

                FrameDerived[] allLoadingFrames = null;
                // Element 0 of the built array is used as the root, so the first row of the frame
                // table must hold the root frame.
                allLoadingFrames = BuildFramesFromeFrameTable(frameTable, characterHolder.CharacterObject);
                characterHolder.CharacterObject.frameRoot = allLoadingFrames[0];

                characterHolder.CharacterObject.InitializeBasicInfo();

                // ok, we can create the real character now
                Matrix matrix = Matrix.Identity;
                // The sixteen stored floats are copied one by one into a Matrix that starts as
                // identity. Every element is overwritten, so the identity start only gives the
                // other fields a defined value.
                matrix.M11 = sf.modelInfo.modelMiscInfo.ModelMatrixM11;
                matrix.M12 = sf.modelInfo.modelMiscInfo.ModelMatrixM12;
                matrix.M13 = sf.modelInfo.modelMiscInfo.ModelMatrixM13;
                matrix.M14 = sf.modelInfo.modelMiscInfo.ModelMatrixM14;
                matrix.M21 = sf.modelInfo.modelMiscInfo.ModelMatrixM21;
                matrix.M22 = sf.modelInfo.modelMiscInfo.ModelMatrixM22;
                matrix.M23 = sf.modelInfo.modelMiscInfo.ModelMatrixM23;
                matrix.M24 = sf.modelInfo.modelMiscInfo.ModelMatrixM24;
                matrix.M31 = sf.modelInfo.modelMiscInfo.ModelMatrixM31;
                matrix.M32 = sf.modelInfo.modelMiscInfo.ModelMatrixM32;
                matrix.M33 = sf.modelInfo.modelMiscInfo.ModelMatrixM33;
                matrix.M34 = sf.modelInfo.modelMiscInfo.ModelMatrixM34;
                matrix.M41 = sf.modelInfo.modelMiscInfo.ModelMatrixM41;
                matrix.M42 = sf.modelInfo.modelMiscInfo.ModelMatrixM42;
                matrix.M43 = sf.modelInfo.modelMiscInfo.ModelMatrixM43;
                matrix.M44 = sf.modelInfo.modelMiscInfo.ModelMatrixM44;

                characterHolder.CharacterObject.baseMatrix = matrix;

                characterHolder.character.vScale = new Vector3(sf.modelInfo.modelMiscInfo.ModelScaleX, sf.modelInfo.modelMiscInfo.ModelScaleY, sf.modelInfo.modelMiscInfo.ModelScaleZ);

                // Runs after baseMatrix and the scale vector are set, so the frame matrices are
                // computed from the loaded values.
                characterHolder.CharacterObject.UpdateFrameMatrices();

                GeneralGroup[] lgs = null;
                // One GeneralGroup is created per stored polygon group name, and all components
                // share them. Polygons pick them by index later. If the file has no groups, lgs
                // stays null and every polygon's group indices are ignored.
                if (sf.modelInfo.modelMiscInfo.polygonGroupInfos != null && sf.modelInfo.modelMiscInfo.polygonGroupInfos.Length > 0)
                {
                    lgs = new GeneralGroup[sf.modelInfo.modelMiscInfo.polygonGroupInfos.Length];
                    for (int i = 0; i < lgs.Length; i++)
                    {
                        lgs[i] = new GeneralGroup(sf.modelInfo.modelMiscInfo.polygonGroupInfos[i].name);
                    }
                }

                // Envelope records are read with the same index as allFrames, so the envelope
                // table must run parallel to the frame array. Frames whose record is null keep
                // whatever skin envelope they already had.
                for (int i = 0; i < characterHolder.CharacterObject.allFrames.Length; i++)
                {
                     if (sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i] != null)
                    {
                        FrameDerived lf = characterHolder.CharacterObject.allFrames[i];
                        // A new envelope with isDefault false marks it as loaded from the file.
                        // Its matrix, bone length and the inner and outer radii at both ends are
                        // then copied one by one.
                        lf.designPurposeProperties.skinEnvelope = new FrameDerived.SkinEnvelope();
                        lf.designPurposeProperties.skinEnvelope.isDefault = false;
                        lf.designPurposeProperties.skinEnvelope.matrix = Matrix.Identity;
                        lf.designPurposeProperties.skinEnvelope.matrix.M11 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM11;
                        lf.designPurposeProperties.skinEnvelope.matrix.M12 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM12;
                        lf.designPurposeProperties.skinEnvelope.matrix.M13 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM13;
                        lf.designPurposeProperties.skinEnvelope.matrix.M14 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM14;
                        lf.designPurposeProperties.skinEnvelope.matrix.M21 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM21;
                        lf.designPurposeProperties.skinEnvelope.matrix.M22 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM22;
                        lf.designPurposeProperties.skinEnvelope.matrix.M23 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM23;
                        lf.designPurposeProperties.skinEnvelope.matrix.M24 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM24;
                        lf.designPurposeProperties.skinEnvelope.matrix.M31 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM31;
                        lf.designPurposeProperties.skinEnvelope.matrix.M32 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM32;
                        lf.designPurposeProperties.skinEnvelope.matrix.M33 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM33;
                        lf.designPurposeProperties.skinEnvelope.matrix.M34 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM34;
                        lf.designPurposeProperties.skinEnvelope.matrix.M41 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM41;
                        lf.designPurposeProperties.skinEnvelope.matrix.M42 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM42;
                        lf.designPurposeProperties.skinEnvelope.matrix.M43 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM43;
                        lf.designPurposeProperties.skinEnvelope.matrix.M44 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM44;
                        lf.designPurposeProperties.skinEnvelope.length = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].Length;
                        lf.designPurposeProperties.skinEnvelope.r1Inner = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].R1Inner;
                        lf.designPurposeProperties.skinEnvelope.r2Inner = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].R2Inner;
                        lf.designPurposeProperties.skinEnvelope.r1Outer = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].R1Outer;
                        lf.designPurposeProperties.skinEnvelope.r2Outer = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].R2Outer;
                    }
                }

                characterHolder.normalModifier = sf.modelInfo.modelMiscInfo.NormalModifier;

                // The colours are stored as packed 32-bit ARGB integers and unpacked with
                // Color.FromArgb.
                characterHolder.UVWrapingLineColor = Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingLineColor);
                characterHolder.UVWrapingBgColor = Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingBgColor);
                characterHolder.UVWrapingSelectionColor = Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingSelectionColor);
                characterHolder.UVWrapingUnselectionColor = Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingUnselectionColor);
                characterHolder.UVWrpingGridColor = Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingGridColor);
                characterHolder.paintColors = sf.modelInfo.modelMiscInfo.paintColors;

                // The list is cleared before filling, because polygons later take their material
                // by position in this list (mpi.skinMaterialIndex). Leftover entries would shift
                // those indices.
                characterHolder.ClearMaterialList();
                foreach (ModelSkinMaterialInfo li in sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos)
                {
                    SkinMaterial lm = new SkinMaterial(li.name);
                    lm.name = li.name;
                    lm.material.Diffuse = (Color4)Color.FromArgb(li.diffuse);
                    lm.material.Ambient = (Color4)Color.FromArgb(li.ambient);
                    lm.material.Emissive = (Color4)Color.FromArgb(li.emissive);
                    lm.material.Specular = (Color4)Color.FromArgb(li.specular);
                    lm.material.Power = li.specularSharpness;

                    // A linear search links the material to the media file's texture slot with the
                    // same file name, and the first match wins. A material whose name matches no
                    // slot keeps no texture file name or alpha state.
                    for (int i = 0; i < mf.arTexturFileNames.Count; i++)
                    {
                        if (li.textureFileName == (string)mf.arTexturFileNames[i])
                        {
                            lm.fileNameOnObject = li.textureFileName;
                            lm.fileNameOnSource = lm.fileNameOnObject;
                            lm.alphaState = (bool)mf.arTextureAlphaState[i];
                            // During export, only the file names and alpha state are kept. The
                            // loop stops before any device texture is made and before the slot's
                            // bytes are released.
                            if (characterHolder.exporting)
                                break;
                            // A device texture is built only from a non-empty byte array. After
                            // that the slot's bytes are set to null, so each stored image feeds at
                            // most one device texture. A second material with the same file name
                            // finds null bytes and gets no texture bundle.
                            if (mf.arBytes[i] != null && ((byte[])mf.arBytes[i]).Length > 0 && characterHolder.exporting == false)
                            {
                                lm.textureBundle = CreateDeviceTextureBundle(graphicWindow, (byte[])mf.arBytes[i]);
                            }

                            mf.arBytes[i] = null;
                            break;
                        }
                    }
                    characterHolder.AddMaterial(lm);
                }
                // When exporting without textures, the file names are cleared on every material
                // after they were matched, so the export carries materials without texture
                // references.
                if (characterHolder.exporting)
                {
                    if (characterHolder.exportTexture == false)
                    {
                        foreach (SkinMaterial lm in characterHolder.GetMaterialList())
                        {
                            lm.fileNameOnObject = null;
                            lm.fileNameOnSource = null;
                        }
                    }
                }
                // A stored radius of zero or less falls back to 50. For example, a saved 0 gives
                // 50, and a saved 12.5 is kept as 12.5.
                characterHolder.CharacterObject.objectRadiusStatic = sf.modelInfo.modelMiscInfo.ModelRadiusStatic > 0f ? sf.modelInfo.modelMiscInfo.ModelRadiusStatic : 50f;
                characterHolder.SetBoneProperties();

                // Each component record becomes one BaseComponent attached to the frame at
                // lc.frameIndex. That frame gets a newly created mesh container named after the
                // component.
                if (sf.modelInfo.componentInfoTable.componentInfos != null)
                {
                    foreach (ModelComponentInfo lc in sf.modelInfo.componentInfoTable.componentInfos)
                    {
                        BaseComponent lbc = new BaseComponent();
                        lbc.characterHolder = characterHolder;
                        lbc.frame = characterHolder.CharacterObject.allFrames[lc.frameIndex];

                        MeshContainerDerived lmcd = BaseCharacterHolder.CreateNewMeshContainer(characterHolder.exporting, graphicWindow);
                        lmcd.Name = lc.name;
                        lbc.frame.MeshContainer = lmcd;
                        lbc.hidden = lc.hidden;
                        lbc.freezed = lc.freezed;
                        lbc.inVertexColorMode = lc.inVertexColorMode;
                        lbc.symmetryAxis = lc.symmetryAxis;
                        lbc.symmetryWeld = lc.symmetryWeld;

                        ArrayList lvvns = null;
                        // Normals are stored as three parallel arrays (normalsX, normalsY,
                        // normalsZ) of the same length. They are collected here and applied only
                        // after UpdateMesh at the end of the component. Without stored normals,
                        // lvvns stays null.
                        if (lc.normalsX != null && lc.normalsX.Length > 0)
                        {
                            lvvns = new ArrayList();
                            for (int i = 0; i < lc.normalsX.Length; i++)
                            {
                                lvvns.Add(new Vector3(lc.normalsX[i], lc.normalsY[i], lc.normalsZ[i]));
                            }
                        }

                        // Each blending entry pairs a frame, looked up by index in allFrames, with
                        // an offset matrix taken from sixteen parallel arrays at the same position
                        // i.
                        if (lc.blendingFrameIndices != null && lc.blendingFrameIndices.Length > 0)
                        {
                            FrameDerived[] larfds = new FrameDerived[lc.blendingFrameIndices.Length];
                            Matrix[] larms = new Matrix[lc.blendingFrameIndices.Length];

                            for (int i = 0; i < lc.blendingFrameIndices.Length; i++)
                            {
                                larfds[i] = characterHolder.CharacterObject.allFrames[lc.blendingFrameIndices[i]];
                                // A missing frame at a referenced index throws a bare Exception,
                                // which stops loading the whole character.
                                if (larfds[i] == null)
                                    throw (new Exception());
                                larms[i].M11 = lc.blendingOffsetMatrixM11s[i];
                                larms[i].M12 = lc.blendingOffsetMatrixM12s[i];
                                larms[i].M13 = lc.blendingOffsetMatrixM13s[i];
                                larms[i].M14 = lc.blendingOffsetMatrixM14s[i];
                                larms[i].M21 = lc.blendingOffsetMatrixM21s[i];
                                larms[i].M22 = lc.blendingOffsetMatrixM22s[i];
                                larms[i].M23 = lc.blendingOffsetMatrixM23s[i];
                                larms[i].M24 = lc.blendingOffsetMatrixM24s[i];
                                larms[i].M31 = lc.blendingOffsetMatrixM31s[i];
                                larms[i].M32 = lc.blendingOffsetMatrixM32s[i];
                                larms[i].M33 = lc.blendingOffsetMatrixM33s[i];
                                larms[i].M34 = lc.blendingOffsetMatrixM34s[i];
                                larms[i].M41 = lc.blendingOffsetMatrixM41s[i];
                                larms[i].M42 = lc.blendingOffsetMatrixM42s[i];
                                larms[i].M43 = lc.blendingOffsetMatrixM43s[i];
                                larms[i].M44 = lc.blendingOffsetMatrixM44s[i];
                            }
                            lbc.SetFrames(larfds);
                            lbc.SetOffsetMatrices(larms);
                        }

                        // The array is sized once for all isolated vertices before they are added.
                        // Isolated vertices get a position and hidden flags, but no skin or
                        // symmetry data.
                        lbc.ExpandISOVertexArray(lc.isolatedVertexInfos.Length);
                        foreach (ModelVertexInfo lvi in lc.isolatedVertexInfos)
                        {
                            BaseVertex lv = new BaseVertex(lbc);
                            lbc.AddISOVertexIntoArray(lv, new Vector3(lvi.x, lvi.y, lvi.z));
                            lv.selfHidden = lvi.selfHidden;
                            lv.polyHidden = lvi.polyHidden;
                        }

                        lbc.ExpandVertexArray(lc.vertexInfos.Length);

                        // The skin info array is allocated only when the component has none yet.
                        // It is sized to the vertex count, so vertexIndexInArray can index it
                        // directly.
                        if (lbc.ar_VertexSkinInfos == null)
                            lbc.ar_VertexSkinInfos = new VertexSkinInfo[lc.vertexInfos.Length];

                        foreach (ModelVertexInfo lvi in lc.vertexInfos)
                        {
                            BaseVertex lv = new BaseVertex(lbc);
                            lbc.AddVertexIntoArray(lv);
                            // The slot written here is the one AddVertexIntoArray has just
                            // assigned, so vertex info i from the file ends up at the vertex's
                            // array position.
                            lbc.ar_VertexGeometryInfos[lv.vertexIndexInArray].vPos_XXX = new Vector3(lvi.x, lvi.y, lvi.z);

                            // Weights and frame indices are copied as pairs. The index array's
                            // length drives the loop, so both stored arrays are expected to have
                            // the same length. A vertex without weights keeps an empty skin info.
                            if (lvi.blendingWeights != null)
                            {
                                lv.component.ar_VertexSkinInfos[lv.vertexIndexInArray].blendingWeights = new float[lvi.blendingWeights.Length];
                                lv.component.ar_VertexSkinInfos[lv.vertexIndexInArray].blendingFrameIndices = new int[lvi.blendingIndices.Length];
                                for (int i = 0; i < lvi.blendingIndices.Length; i++)
                                {
                                    lv.component.ar_VertexSkinInfos[lv.vertexIndexInArray].blendingWeights[i] = lvi.blendingWeights[i];
                                    lv.component.ar_VertexSkinInfos[lv.vertexIndexInArray].blendingFrameIndices[i] = lvi.blendingIndices[i];
                                }
                            }

                            lv.selfHidden = lvi.selfHidden;
                            lv.polyHidden = lvi.polyHidden;
                            // These symmetry fields store the mirrored partner's index. The
                            // invalid-polygon cleanup at the end resets that index to -1 on every
                            // vertex.
                            lv.component.ar_VertexSymmetryInfos[lv.vertexIndexInArray].symmetryNone = lvi.symmetryNone;
                            lv.component.ar_VertexSymmetryInfos[lv.vertexIndexInArray].symmetryCenter = lvi.symmetryCenter;
                            lv.component.ar_VertexSymmetryInfos[lv.vertexIndexInArray].symmetryPositive = lvi.symmetryPositive;
                            lv.component.ar_VertexSymmetryInfos[lv.vertexIndexInArray].symmetryVertexIndex = lvi.symmetryVertexIndex;
                            lbc.ar_VertexGeometryInfos[lv.vertexIndexInArray].vertexColor = lvi.vertexColor;

                            lbc.ar_VertexGeometryInfos[lv.vertexIndexInArray].isSubdHardCorner = lvi.isSubdHardCorner;
                        }

                        PolygonTextureGroup[] larptgs = new PolygonTextureGroup[lc.textureGroupInfos.Length];
                        for (int i = 0; i < larptgs.Length; i++)
                        {
                            larptgs[i] = new PolygonTextureGroup(lc.textureGroupInfos[i].name);
                        }

                        // When the file has no edge count, an upper bound is used: the sum of all
                        // polygon vertex counts. For two triangles sharing one edge this gives 6,
                        // although only 5 edges are created, because a shared edge is counted once
                        // per polygon.
                        int leNum = lc.numEdges;

                        if (leNum < 1)
                        {
                            leNum = 0;
                            foreach (ModelPolygonInfo mpi in lc.polyInfos)
                                leNum += mpi.vertexIndices.Length;
                        }
                        lbc.ExpandEdgeArray(leNum);

                        lbc.ExpandPolyArray(lc.polyInfos.Length);

                        // The list holds the materials in the order they were added above, which
                        // is the order that mpi.skinMaterialIndex refers to.
                        ArrayList larss = characterHolder.GetMaterialList();

                        // larbs gets one bool per polygon, in file order, telling whether the
                        // polygon was built validly. Smoothing, attaching and cleanup all look
                        // polygons up in it by the same index. seriousBroken records whether any
                        // polygon failed.
                        ArrayList larbs = new ArrayList();
                        bool seriousBroken = false;
                        foreach (ModelPolygonInfo mpi in lc.polyInfos)
                        {
                            GeneralGroupHolder lpgh = null;
                            if (mpi.polyGroupIndices != null && mpi.polyGroupIndices.Length > 0 && lgs != null)
                            {
                                lpgh = new GeneralGroupHolder();
                                foreach (int i in mpi.polyGroupIndices)
                                {
                                    lpgh.groups.Add(lgs[i]);
                                }
                            }

                            PolygonTextureGroup lptg = null;
                            if (mpi.textureGroupIndex != -1)
                            {
                                lptg = larptgs[mpi.textureGroupIndex];
                            }

                            // The polygon is added even when its data turns out invalid, so
                            // polygon positions keep matching file indices and larbs. Invalid ones
                            // are removed only in the final cleanup.
                            BasePolygon lp = new BasePolygon(lbc);
                            lbc.AddPolyIntoArray(lp);

                            BasePolygon.SetPolygonGroupHolder(lp, lpgh);

                            BaseVertex[] a_lv = new BaseVertex[mpi.vertexIndices.Length];
                            bool valid = true;

                            // An index is rejected when it is past the vertex count or repeats a
                            // vertex already in the polygon. The || check stops ar_Vertexs from
                            // being read out of range.
                            for (int i = 0; i < mpi.vertexIndices.Length; i++)
                            {
                                int li = mpi.vertexIndices[i];
                                if (li >= lbc.totalNumVertexs || BaseVertex.Contains(lbc.ar_Vertexs[li], a_lv))
                                {
                                    valid = false;
                                    seriousBroken = true;
                                }
                                // Once valid is false, this slot and all later ones receive vertex
                                // 0, so the array is fully filled without out-of-range reads.
                                a_lv[i] = lbc.ar_Vertexs[valid == true ? li : 0];
                            }
                            BasePolygon.SetPolygonVertices(lp, a_lv);

                            // Fewer than three corners cannot form a face, so such a polygon is
                            // marked invalid as well.
                            if (a_lv.Length < 3)
                            {
                                valid = false;
                                seriousBroken = true;
                            }

                            BaseEdge[] edgs = new BaseEdge[a_lv.Length];

                            // Invalid polygons get no edges. Their edge array stays full of nulls,
                            // so they never join the mesh connectivity.
                            if (valid == true)
                            {
                                for (int i = 0; i < a_lv.Length; i++)
                                {

                                    BaseVertex lv = a_lv[i];
                                    // The modulo closes the loop: for a triangle with corners 0,
                                    // 1, 2, the pairs are (0,1), (1,2) and (2,0).
                                    BaseVertex lv_n = a_lv[(i + 1) % a_lv.Length];

                                    BaseEdge le = null;
                                    // An existing edge from lv that reaches lv_n is reused only if
                                    // one of its two polygon slots is still free. For example, the
                                    // first triangle on a shared edge creates it with polyA set;
                                    // the second finds it with polyB still null and fills polyB.
                                    foreach (BaseEdge e in BaseVertex.GetEdgeArray(lv))

                                        if (BaseEdge.GetVertA(e) == lv_n || BaseEdge.GetVertB(e) == lv_n)
                                            if (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null)
                                            {
                                                le = e;
                                                break;
                                            }
                                    // When no edge can be reused, a new edge is created from lv to
                                    // lv_n and registered on both end vertices, so later polygons
                                    // can find it through either end.
                                    if (le == null)
                                    {
                                        le = new BaseEdge(lbc);
                                        lbc.AddEdgeIntoArray(le);
                                        lbc.ar_EdgeGeometryInfos[le.edgeIndexInArray].vertA = (lv.vertexIndexInArray);
                                        lbc.ar_EdgeGeometryInfos[le.edgeIndexInArray].vertB = (lv_n.vertexIndexInArray);

                                        BaseVertex.AddEdge(BaseEdge.GetVertA(le), le);
                                        BaseVertex.AddEdge(BaseEdge.GetVertB(le), le);
                                    }
                                    // A new edge's polyA starts at -1, so the first polygon takes
                                    // polyA and the next polygon takes polyB.
                                    if (lbc.ar_EdgeGeometryInfos[le.edgeIndexInArray].polyA == -1)
                                    {
                                        lbc.ar_EdgeGeometryInfos[le.edgeIndexInArray].polyA = lp == null ? -1 : lp.polyIndexInArray;
                                    }
                                    else
                                    {
                                        lbc.ar_EdgeGeometryInfos[le.edgeIndexInArray].polyB = lp == null ? -1 : lp.polyIndexInArray;
                                    }
                                    edgs[i] = le;
                                }
                            }
			    BasePolygon.AssignEdges(lp,edgs);

                            // A material index of -1 means no material. Any other value is a
                            // position in larss.
                            if (mpi.skinMaterialIndex != -1)
                                lp.skinMaterial = (SkinMaterial)larss[mpi.skinMaterialIndex];
                            lp.smoothFlags = mpi.smoothFlags;
			    BasePolygon.SetPolygonHiddenStatus(lp,mpi.hidden);
                            larbs.Add(valid);
                        }

                        // Called once all polygons and edges exist, before vertex positions are
                        // used to index ar_Vertexs against vertexInfos in the loop below.
                        lbc.TidyUpSubobjectArrays();

                        // Vertices without edges are skipped, because they touch no polygon to
                        // group. For every other vertex, generalFlag on each touching polygon
                        // marks it as not yet claimed by a group.
                        for (int i = 0; i < lc.vertexInfos.Length; i++)
                        {
                            BaseVertex lv = lbc.ar_Vertexs[i];
                            if (BaseVertex.NumVertexEdges(lv) == 0)
                                continue;
                            ModelVertexInfo mvi = lc.vertexInfos[i];
                            ArrayList aRelatedPolys = BaseVertex.GetAllPolysFromEdges(lv);
                            foreach (BasePolygon lbp in aRelatedPolys)
                            {
                                lbp.generalFlag = true;
                            }

                            int numAggregatedPolys = 0;

                            ArrayList lvsgs = new ArrayList();
                            foreach (ModelVertexSmoothGroupInfo mvsgi in mvi.smoothGroupInfos)
                            {

                                VertexSmoothGroup lvsg = new VertexSmoothGroup();

                                ArrayList newMsgPolys = new ArrayList();
                                // A stored polygon index is accepted only if it is in range,
                                // valid, really contains this vertex, is one of the edge-related
                                // polygons, is still unclaimed and is not yet in this group.
                                // Claiming it clears its flag, so a polygon ends up in at most one
                                // smooth group per vertex.
                                foreach (int li in mvsgi.polygonIndices)
                                {
                                    if (li >= lbc.totalNumPolys)
                                        continue;
                                    BasePolygon lbp = lbc.ar_Polys[li];

                                    if ((bool)larbs[li] == false)
                                        continue;

                                    if (BasePolygon.ContainsVertex(lbp, lv))
                                    {
                                        if (aRelatedPolys.Contains(lbp) == false)
                                            continue;
                                        if (lbp.generalFlag == false)
                                            continue;
                                        if (newMsgPolys.Contains(lbp) == true)
                                            continue;

                                        newMsgPolys.Add(lbp);
                                        lbp.generalFlag = false;
                                        numAggregatedPolys++;
                                    }
                                }
                                VertexSmoothGroup.AddPolys(ref lvsg, newMsgPolys);
                                // Stored smooth groups that end up with no accepted polygon are
                                // dropped.
                                if (lvsg.numPolys > 0)
                                {
                                    lvsgs.Add(lvsg);
                                }
                            }
                            BaseVertex.AddSmoothGroups(lv, lvsgs);

                            // When the stored groups missed some touching polygons, the leftover
                            // polygons, still flagged true, are collected into one extra smooth
                            // group. For example, if a vertex touches 4 polygons and the file's
                            // groups cover 3, the fourth forms its own group.
                            if (numAggregatedPolys != aRelatedPolys.Count)
                            {
                                if (AbstractGraphicWindow.DebugingStatic == true)
                                    MessageBox.Show("Invalid vertex smooth setting found in characterholder initialinzing");


                                ArrayList lvsg = new ArrayList();
                                foreach (BasePolygon lbp in aRelatedPolys)
                                {
                                    if (lbp.generalFlag == true)
                                        lvsg.Add(lbp);
                                }
                                if (lvsg.Count > 0)
                                {
                                    VertexSmoothGroup newVertexSmoothGroup = new VertexSmoothGroup();
                                    VertexSmoothGroup.AssignPolys(ref newVertexSmoothGroup, lvsg);
                                    BaseVertex.AddSmoothGroup(lv, ref newVertexSmoothGroup);
                                }
                            }
                            // All flags are set back to true, so the attaching group pass starts
                            // with every related polygon unclaimed again.
                            foreach (BasePolygon lbp in aRelatedPolys)
                            {
                                lbp.generalFlag = true;
                            }


                            numAggregatedPolys = 0;
                            ArrayList aalvags = new ArrayList();
                            // When the vertex has exactly one smooth group and one attaching
                            // group, the stored group is kept with its u and v but no polygons are
                            // gathered. numAggregatedPolys then stays 0, so the check below puts
                            // all related polygons into an added attaching group.
                            bool vertexInSingleSmoothGroup = (lvsgs.Count == 1 && mvi.attachingGroupInfos.Length == 1);

                            foreach (ModelVertexAttachingGroupInfo mvags in mvi.attachingGroupInfos)
                            {
                                VertexAttachingGroup lvag = new VertexAttachingGroup();

                                lvag.u = mvags.u;
                                lvag.v = mvags.v;
                                if (vertexInSingleSmoothGroup == false)
                                {
                                    ArrayList newMagPolys = new ArrayList();
                                    // Polygons are accepted by the same rules as in the smooth
                                    // group pass. Each claimed polygon is unflagged, so it belongs
                                    // to at most one attaching group for this vertex.
                                    foreach (int li in mvags.polygonIndices)
                                    {
                                        if (li >= lbc.totalNumPolys)
                                            continue;
                                        BasePolygon lbp = lbc.ar_Polys[li];

                                        if ((bool)larbs[li] == false)
                                            continue;

                                        if (BasePolygon.ContainsVertex(lbp, lv))
                                        {
                                            if (aRelatedPolys.Contains(lbp) == false)
                                                continue;

                                            if (lbp.generalFlag == false)
                                                continue;
                                            if (newMagPolys.Contains(lbp) == true)
                                                continue;

                                            newMagPolys.Add(lbp);
                                            lbp.generalFlag = false;
                                            numAggregatedPolys++;
                                        }
                                    }
                                    VertexAttachingGroup.AddPolys(ref lvag, newMagPolys);

                                    if (lvag.polysExtended != null && lvag.polysExtended.Length > 0)
                                    {
                                        aalvags.Add(lvag);
                                    }
                                }
                                else
                                    aalvags.Add(lvag);
                            }
                            BaseVertex.AddAttachingGroups(lv, aalvags);

                            // Any related polygon left unclaimed goes into one extra attaching
                            // group. This group gets no u and v values from the file.
                            if (numAggregatedPolys != aRelatedPolys.Count)
                            {
                                if (AbstractGraphicWindow.DebugingStatic == true)
                                    MessageBox.Show("Invalid vertex attaching setting found in characterholder initialinzing");


                                ArrayList lvsg = new ArrayList();
                                foreach (BasePolygon lbp in aRelatedPolys)
                                {
                                    if (lbp.generalFlag == true)
                                        lvsg.Add(lbp);
                                }
                                if (lvsg.Count > 0)
                                {
                                    VertexAttachingGroup newVertexAttachingGroup = new VertexAttachingGroup();
                                    VertexAttachingGroup.AssignPolys(ref newVertexAttachingGroup, lvsg);
                                    BaseVertex.AddAttachingGroup(lv, ref newVertexAttachingGroup);
                                }
                            }
                            // Runs only after both the smooth groups and the attaching groups have
                            // been added to the vertex.
                            BaseVertex.AssignAttachingSmoothGroup(lv);
                        }
                        // If any polygon was invalid, all symmetry pairing in the component is
                        // cleared. Vertices left without edges are then removed, and after them
                        // every polygon whose larbs entry is false.
                        if (seriousBroken == true)
                        {

                            if (AbstractGraphicWindow.DebugingStatic == true)
                                MessageBox.Show("Invalid poly found in characterholder initialinzing");
                            foreach (BaseVertex lv in lbc.ar_Vertexs)
                            {
				lbc.ar_VertexSymmetryInfos[lv.vertexIndexInArray].symmetryVertexIndex= -1;
                            }

                            ArrayList aloneVerts = new ArrayList();
                            foreach (BaseVertex lv in lbc.ar_Vertexs)
                            {
                                if (BaseVertex.NumVertexEdges(lv) == 0)
                                    aloneVerts.Add(lv);
                            }
                            foreach (BaseVertex lv in aloneVerts)
                            {
                                lbc.RemoveVertexFromArray(lv);
                            }

                            ArrayList aDeleteBPs = new ArrayList();
                            // Doomed polygons are first collected by index, while i still matches
                            // larbs, and are removed in a separate pass.
                            for (int i = 0; i < lbc.totalNumPolys; i++)
                            {
                                if ((bool)larbs[i] == false)
                                    aDeleteBPs.Add(lbc.ar_Polys[i]);
                            }
                            foreach (object lbp in aDeleteBPs)
                            {
                                lbc.RemovePolyFromArray((BasePolygon)lbp);
                            }
                        }
                        // The component is registered before its mesh is built. The stored normals
                        // are applied only after UpdateMesh has created the mesh from the loaded
                        // geometry.
                        characterHolder.components.Add(lbc);

                        lbc.UpdateMesh(graphicWindow);

                        lbc.ApplyNormals(lvvns);
                    }
                }
                // Runs once every component has been added, so the profile covers the whole
                // character.
                characterHolder.ComputeProfileData();

                Character.SetupHelpingFrameInfos(characterHolder.CharacterObject);
            }
        }

        #endregion
    }
}
