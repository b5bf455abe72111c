/*
 * Rebuilds one mesh object from a loaded ModelInfo. It creates a StandardCharacter and its frame
 * hierarchy, then restores the base matrix and scale, guide lines, display flags, groups, skin
 * envelopes and materials. Each saved component then becomes vertices, polygons, edges and
 * per-vertex smooth and attaching groups. Group references point either to groups built locally
 * from the ModelInfo or, when the owning SceneManager already holds polygonGroups, to the
 * scene-wide lists, whose per-group character lists then record this character. Materials are
 * added before components because polygons pick their material by index, and ModelInfo's geometry
 * is cleared only after the last read.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using LanlaNor.AnimationDesign;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor.FileManagerTwoPointThree;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner:IVertexSelector
	{
		private partial class SceneManager
		{
			private partial class ObjectInfo : LanlaNor.FileManager.ChunkUnit
			{
                /// <summary>
                /// Fills the given CharacterHolder in place and returns nothing. The
                /// modelFrameInfoTable, modelMiscInfo, frameEnvelopeInfoTable,
                /// skinMaterialInfoTable, modelTextureFileTable and componentInfoTable of modelInfo
                /// are dereferenced without null tests, so they must be present. objectName is
                /// passed to the StandardCharacter constructor, and the character receives a
                /// freshly generated Guid string, so two loads of the same data give two characters
                /// with distinct Guids.
                /// </summary>
                private void InitializeAsStandardModel(CharacterHolder character, ModelInfo modelInfo, string objectName)
                {
                    // Set before anything else because the display-flag block further down tests
                    // isMeshObject together with the camera and guide-line flags.
                    character.isMeshObject = true;
                    // The new character is bound to the graphic window of the holder's
                    // modelDesigner, and its identifier is a new Guid string made on every call.
                    character.CharacterObject = (Character)new StandardCharacter(-1, -1, (string)null, false, objectName, (string)null, (string)null, Guid.NewGuid().ToString(), false, (string)null, (string)null, (AbstractGraphicWindow)character.modelDesigner.graphicWindow, false, false);
                    character.CharacterObject.isInModeling = true;
                    FrameDerived[] frames = (FrameDerived[])null;
                    // The frames come back as an array whose element 0 is taken as the root, so
                    // the saved frame table must yield at least one frame. An empty result throws
                    // here, before anything else on the character is set.
                    frames = AnimationStorer.BuildFramesFromeFrameTable(modelInfo.modelFrameInfoTable.frameTable, character.CharacterObject);
                    character.CharacterObject.frameRoot = frames[0];
                    // Called only after frameRoot has been assigned, so it works on the loaded
                    // hierarchy and not on an empty one.
                    character.CharacterObject.InitializeBasicInfo();
                    // Starts from identity, but all sixteen elements are then overwritten from the
                    // saved ModelMatrix fields, so the identity start only sets the type.
                    Matrix modelMatrix = Matrix.Identity;
                    modelMatrix.M11 = modelInfo.modelMiscInfo.ModelMatrixM11;
                    modelMatrix.M12 = modelInfo.modelMiscInfo.ModelMatrixM12;
                    modelMatrix.M13 = modelInfo.modelMiscInfo.ModelMatrixM13;
                    modelMatrix.M14 = modelInfo.modelMiscInfo.ModelMatrixM14;
                    modelMatrix.M21 = modelInfo.modelMiscInfo.ModelMatrixM21;
                    modelMatrix.M22 = modelInfo.modelMiscInfo.ModelMatrixM22;
                    modelMatrix.M23 = modelInfo.modelMiscInfo.ModelMatrixM23;
                    modelMatrix.M24 = modelInfo.modelMiscInfo.ModelMatrixM24;
                    modelMatrix.M31 = modelInfo.modelMiscInfo.ModelMatrixM31;
                    modelMatrix.M32 = modelInfo.modelMiscInfo.ModelMatrixM32;
                    modelMatrix.M33 = modelInfo.modelMiscInfo.ModelMatrixM33;
                    modelMatrix.M34 = modelInfo.modelMiscInfo.ModelMatrixM34;
                    modelMatrix.M41 = modelInfo.modelMiscInfo.ModelMatrixM41;
                    modelMatrix.M42 = modelInfo.modelMiscInfo.ModelMatrixM42;
                    modelMatrix.M43 = modelInfo.modelMiscInfo.ModelMatrixM43;
                    modelMatrix.M44 = modelInfo.modelMiscInfo.ModelMatrixM44;
                    // The matrix passes through RegulateMatrix by reference before any row length
                    // is measured. All later tests and the stored base matrix see the adjusted
                    // values.
                    SceneManager.RegulateMatrix(ref modelMatrix);
                    // The guide-line arrays (point A X/Y/Z, point B X/Y/Z and guidLineHiddens) are
                    // parallel and read at the same index. Each must hold at least numGuidLines
                    // entries, and a count of zero adds no lines.
                    for (int index = 0; index < modelInfo.modelMiscInfo.numGuidLines; ++index)
                    {
                        GuidLine guidLine = new GuidLine(character, new Vector3(modelInfo.modelMiscInfo.guidLinePtAX[index], modelInfo.modelMiscInfo.guidLinePtAY[index], modelInfo.modelMiscInfo.guidLinePtAZ[index]), new Vector3(modelInfo.modelMiscInfo.guidLinePtBX[index], modelInfo.modelMiscInfo.guidLinePtBY[index], modelInfo.modelMiscInfo.guidLinePtBZ[index]));
                        guidLine.hidden = modelInfo.modelMiscInfo.guidLineHiddens[index];
                        // Guide lines are appended to the holder's existing list, so a holder that
                        // already has lines keeps them in front of the loaded ones.
                        character.guidLines.Add((object)guidLine);
                    }
                    // The three rows of the upper 3x3 block are measured to see whether the saved
                    // matrix carries scale. A pure rotation has rows of length 1.
                    Vector3 row1 = new Vector3(modelMatrix.M11, modelMatrix.M12, modelMatrix.M13);
                    Vector3 row2 = new Vector3(modelMatrix.M21, modelMatrix.M22, modelMatrix.M23);
                    Vector3 row3 = new Vector3(modelMatrix.M31, modelMatrix.M32, modelMatrix.M33);
                    // Takes the normalizing path when any row length differs from 1 by more than
                    // 0.01. For example, lengths (1.005, 1, 1) go to the plain branch below, while
                    // (2, 1, 1) come here. If any of the nested checks here fails, this method
                    // assigns neither baseMatrix nor vScale.
                    if ((double)Math.Abs(row1.Length() - 1f) > 0.0100000007450581 || (double)Math.Abs(row2.Length() - 1f) > 0.0100000007450581 || (double)Math.Abs(row3.Length() - 1f) > 0.0100000007450581)
                    {
                        // Reciprocal row lengths. A zero-length row gives 1 / 0 = +Infinity, and a
                        // NaN length gives NaN, which the next test rejects.
                        float invLength1 = 1f / row1.Length();
                        float invLength2 = 1f / row2.Length();
                        float invLength3 = 1f / row3.Length();
                        // All three reciprocals must be finite. For example, row 1 = (0, 0, 0)
                        // makes invLength1 infinite and the whole normalization is skipped.
                        if (!float.IsInfinity(invLength1) && !float.IsNaN(invLength1) && !float.IsInfinity(invLength2) && !float.IsNaN(invLength2) && !float.IsInfinity(invLength3) && !float.IsNaN(invLength3))
                        {
                            // Matrix is a value type, so this is a separate copy. The rows of
                            // modelMatrix stay as loaded while normalizedMatrix is scaled.
                            Matrix normalizedMatrix = modelMatrix;
                            normalizedMatrix.M11 *= invLength1;
                            normalizedMatrix.M12 *= invLength1;
                            normalizedMatrix.M13 *= invLength1;
                            normalizedMatrix.M21 *= invLength2;
                            normalizedMatrix.M22 *= invLength2;
                            normalizedMatrix.M23 *= invLength2;
                            normalizedMatrix.M31 *= invLength3;
                            normalizedMatrix.M32 *= invLength3;
                            normalizedMatrix.M33 *= invLength3;
                            // Each scaled element of the 3x3 block is checked for Infinity and
                            // NaN. One bad element stops the matrix from being used.
                            if (!float.IsInfinity(normalizedMatrix.M11) && !float.IsNaN(normalizedMatrix.M11) && !float.IsInfinity(normalizedMatrix.M12) && !float.IsNaN(normalizedMatrix.M12) && (!float.IsInfinity(normalizedMatrix.M13) && !float.IsNaN(normalizedMatrix.M13)) && (!float.IsInfinity(normalizedMatrix.M21) && !float.IsNaN(normalizedMatrix.M21) && (!float.IsInfinity(normalizedMatrix.M22) && !float.IsNaN(normalizedMatrix.M22) && !float.IsInfinity(normalizedMatrix.M23)) && !float.IsNaN(normalizedMatrix.M23)) && (!float.IsInfinity(normalizedMatrix.M31) && !float.IsNaN(normalizedMatrix.M31) && (!float.IsInfinity(normalizedMatrix.M32) && !float.IsNaN(normalizedMatrix.M32) && !float.IsInfinity(normalizedMatrix.M33)) && !float.IsNaN(normalizedMatrix.M33)))
                            {
                                row1 = new Vector3(normalizedMatrix.M11, normalizedMatrix.M12, normalizedMatrix.M13);
                                row2 = new Vector3(normalizedMatrix.M21, normalizedMatrix.M22, normalizedMatrix.M23);
                                row3 = new Vector3(normalizedMatrix.M31, normalizedMatrix.M32, normalizedMatrix.M33);
                                // After scaling, every row must be within 0.01 of unit length
                                // before the basis is rebuilt. Otherwise neither baseMatrix nor
                                // vScale is changed here.
                                if ((double)Math.Abs(row1.Length() - 1f) < 0.0100000007450581 && (double)Math.Abs(row2.Length() - 1f) < 0.0100000007450581 && (double)Math.Abs(row3.Length() - 1f) < 0.0100000007450581)
                                {
                                    // This rebuilds an orthonormal basis with row 1 held fixed.
                                    // rowNormal is the normal to rows 1 and 2. newRow2 is that
                                    // normal crossed with row 1, giving a new row 2 at right
                                    // angles to row 1. newRow3 is row 1 crossed with the new row
                                    // 2, giving a new row 3. Any shear in the saved matrix is
                                    // dropped.
                                    Vector3 rowNormal = Vector3.Cross(row1, row2);
                                    Vector3 newRow2 = Vector3.Cross(rowNormal, row1);
                                    Vector3 newRow3 = Vector3.Cross(row1, newRow2);
                                    normalizedMatrix.M21 = newRow2.X;
                                    normalizedMatrix.M22 = newRow2.Y;
                                    normalizedMatrix.M23 = newRow2.Z;
                                    normalizedMatrix.M31 = newRow3.X;
                                    normalizedMatrix.M32 = newRow3.Y;
                                    normalizedMatrix.M33 = newRow3.Z;
                                    // The fourth column becomes (0, 0, 0, 1), while M41 to M43
                                    // keep the translation copied from the saved matrix.
                                    normalizedMatrix.M14 = 0f;
                                    normalizedMatrix.M24 = 0f;
                                    normalizedMatrix.M34 = 0f;
                                    normalizedMatrix.M44 = 1f;
                                    character.CharacterObject.baseMatrix = normalizedMatrix;
                                    // The stripped length is folded back into the scale. For
                                    // example, a row 1 of length 2 gives invLength1 = 0.5, so vScale.X =
                                    // ModelScaleX / 0.5 = 2 * ModelScaleX. Placement on screen
                                    // stays the same while the matrix becomes pure rotation.
                                    character.character.vScale = new Vector3(modelInfo.modelMiscInfo.ModelScaleX / invLength1, modelInfo.modelMiscInfo.ModelScaleY / invLength2, modelInfo.modelMiscInfo.ModelScaleZ / invLength3);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Rows already near unit length: the regulated matrix is stored as it is,
                        // and the saved scale is taken without folding any row length into it.
                        character.CharacterObject.baseMatrix = modelMatrix;
                        character.character.vScale = new Vector3(modelInfo.modelMiscInfo.ModelScaleX, modelInfo.modelMiscInfo.ModelScaleY, modelInfo.modelMiscInfo.ModelScaleZ);
                    }
                    // isMeshObject was set true at the start, so in practice this test depends on
                    // the camera and guide-line flags of the holder.
                    if (character.isMeshObject && !character.IsCameraObject && !character.isGuidLineObject)
                    {
                        character.character.drawInTransparent = modelInfo.modelMiscInfo.drawInTransparent;
                        character.character.drawInGray = modelInfo.modelMiscInfo.drawInGray;
                        character.character.drawInWireFrame = modelInfo.modelMiscInfo.drawInWireFrame;
                        character.renderInSharpEdges = modelInfo.modelMiscInfo.renderInSharpEdges;
                        character.renderInSoftEdges = modelInfo.modelMiscInfo.renderInSoftEdges;
                        character.ShowSubdCage = modelInfo.modelMiscInfo.showSubdCage;
                        character.character.canRenderInMatCap = modelInfo.modelMiscInfo.canRenderInMatCap;
                        character.character.isShadowAcceptor = modelInfo.modelMiscInfo.isShadowAcceptor;
                        character.character.staticCubeMapUVScale = modelInfo.modelMiscInfo.staticCubeMapUVScale;
                        // A matcap is looked up only when a name was saved. The lookup goes
                        // through the main form's matCapControl with both the name and the saved
                        // file, and its result becomes assignedEnvMapUnit.
                        if (modelInfo.modelMiscInfo.matCapIdName != null)
                            character.character.assignedEnvMapUnit = this.sceneManager.modelDesigner.mainForm.matCapControl.RetrieveMatCap(modelInfo.modelMiscInfo.matCapIdName, modelInfo.modelMiscInfo.matCapFile);
                    }
                    // Runs once the base matrix and scale are in place. The component code below
                    // later reads the frame's CombinedTransformationMatrix.
                    character.CharacterObject.UpdateFrameMatrices();
                    // These stay null when the scene supplies its own groups or when the model
                    // saved none. The vertex, polygon and edge group code below tests them for
                    // null before indexing.
                    GeneralGroup[] localPolyGroups = (GeneralGroup[])null;
                    GeneralGroup[] localEdgeGroups = (GeneralGroup[])null;
                    GeneralGroup[] localVertexGroups = (GeneralGroup[])null;
                    // A null scene polygonGroups selects local mode for all three group kinds. The
                    // scene branches further down use sceneManager.vertexGroups and edgeGroups,
                    // but they are selected by this same polygonGroups test.
                    if (this.sceneManager.polygonGroups == null)
                    {
                        if (modelInfo.modelMiscInfo.polygonGroupInfos != null && modelInfo.modelMiscInfo.polygonGroupInfos.Length > 0)
                        {
                            // One group per saved info, in saved order, so saved group indices
                            // address this array directly. For example, polyGroupIndices {0, 2}
                            // resolve to localPolyGroups[0] and localPolyGroups[2].
                            localPolyGroups = new GeneralGroup[modelInfo.modelMiscInfo.polygonGroupInfos.Length];
                            for (int index = 0; index < localPolyGroups.Length; ++index)
                                localPolyGroups[index] = new GeneralGroup(modelInfo.modelMiscInfo.polygonGroupInfos[index].name);
                        }
                        // Assigned even when null, which leaves the holder with no polygon groups
                        // when none were saved.
                        character.polyGroups = localPolyGroups;
                        if (modelInfo.modelMiscInfo.edgeGroupInfos != null && modelInfo.modelMiscInfo.edgeGroupInfos.Length > 0)
                        {
                            localEdgeGroups = new GeneralGroup[modelInfo.modelMiscInfo.edgeGroupInfos.Length];
                            for (int index = 0; index < localEdgeGroups.Length; ++index)
                                localEdgeGroups[index] = new GeneralGroup(modelInfo.modelMiscInfo.edgeGroupInfos[index].name);
                        }
                        character.edgeGroups = localEdgeGroups;
                        if (modelInfo.modelMiscInfo.vertexGroupInfos != null && modelInfo.modelMiscInfo.vertexGroupInfos.Length > 0)
                        {
                            localVertexGroups = new GeneralGroup[modelInfo.modelMiscInfo.vertexGroupInfos.Length];
                            for (int index = 0; index < localVertexGroups.Length; ++index)
                                localVertexGroups[index] = new GeneralGroup(modelInfo.modelMiscInfo.vertexGroupInfos[index].name);
                        }
                        character.vertexGroups = localVertexGroups;
                    }
                    // modelFrameEnvelopeInfos is indexed by position in allFrames, so it must have
                    // at least allFrames.Length entries. A null entry leaves that frame's envelope
                    // untouched.
                    if (modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos != null)
                    {
                        for (int index = 0; index < character.CharacterObject.allFrames.Length; ++index)
                        {
                            if (modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index] != null)
                            {
                                FrameDerived envelopeFrame = character.CharacterObject.allFrames[index];
                                // A new envelope replaces whatever the frame had. isDefault false
                                // marks it as coming from saved data.
                                envelopeFrame.designPurposeProperties.skinEnvelope = new FrameDerived.SkinEnvelope();
                                envelopeFrame.designPurposeProperties.skinEnvelope.isDefault = false;
                                // Built like the model matrix: identity first, then all sixteen
                                // saved elements, then RegulateMatrix by reference.
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix = Matrix.Identity;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M11 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM11;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M12 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM12;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M13 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM13;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M14 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM14;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M21 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM21;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M22 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM22;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M23 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM23;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M24 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM24;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M31 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM31;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M32 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM32;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M33 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM33;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M34 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM34;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M41 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM41;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M42 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM42;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M43 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM43;
                                envelopeFrame.designPurposeProperties.skinEnvelope.matrix.M44 = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].MatrixM44;
                                SceneManager.RegulateMatrix(ref envelopeFrame.designPurposeProperties.skinEnvelope.matrix);
                                // Length and the inner and outer radii at both ends are copied
                                // without range checks.
                                envelopeFrame.designPurposeProperties.skinEnvelope.length = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].Length;
                                envelopeFrame.designPurposeProperties.skinEnvelope.r1Inner = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].R1Inner;
                                envelopeFrame.designPurposeProperties.skinEnvelope.r2Inner = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].R2Inner;
                                envelopeFrame.designPurposeProperties.skinEnvelope.r1Outer = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].R1Outer;
                                envelopeFrame.designPurposeProperties.skinEnvelope.r2Outer = modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[index].R2Outer;
                            }
                        }
                    }
                    character.normalModifier = modelInfo.modelMiscInfo.NormalModifier;
                    // The colors are stored as packed ARGB integers, and Color.FromArgb(int)
                    // unpacks alpha, red, green and blue from them.
                    character.UVWrapingLineColor = Color.FromArgb(modelInfo.modelMiscInfo.UVWrapingLineColor);
                    character.UVWrapingBgColor = Color.FromArgb(modelInfo.modelMiscInfo.UVWrapingBgColor);
                    character.UVWrapingSelectionColor = Color.FromArgb(modelInfo.modelMiscInfo.UVWrapingSelectionColor);
                    character.UVWrapingUnselectionColor = Color.FromArgb(modelInfo.modelMiscInfo.UVWrapingUnselectionColor);
                    character.UVWrpingGridColor = Color.FromArgb(modelInfo.modelMiscInfo.UVWrapingGridColor);
                    // The saved array is assigned by reference, so the holder and modelInfo share
                    // the same paintColors array.
                    character.paintColors = modelInfo.modelMiscInfo.paintColors;
                    // Names and weights are parallel arrays read at the same index. Names must be
                    // non-null, and weights must be at least as long. The groups are appended
                    // after any existing ones.
                    for (int index = 0; index < modelInfo.modelMiscInfo.edgeSubdCreaseGroupNames.Length; ++index)
                        character.edgeSubdCreaseGroups.Add((object)new BaseCharacterHolder.EdgeSubdCreaseGroup(modelInfo.modelMiscInfo.edgeSubdCreaseGroupNames[index], modelInfo.modelMiscInfo.edgeSubdCreaseGroupWeights[index]));
                    if (modelInfo.skinMaterialInfoTable.skinMaterialInfos != null)
                    {
                        // When isForPolyCopyInfo is set, a message box shows the saved material
                        // count.
                        if (this.isForPolyCopyInfo)
                            MessageBox.Show("m " + modelInfo.skinMaterialInfoTable.skinMaterialInfos.Length.ToString());
                        // Texture file names are stored in the same order as the materials, so
                        // entry i of arTexturOriginalFileNames belongs to material i.
                        ModelTextureFileTable modelTextureFileTable = modelInfo.modelTextureFileTable;
                        for (int materialIndex = 0; materialIndex < modelInfo.skinMaterialInfoTable.skinMaterialInfos.Length; ++materialIndex)
                        {
                            ModelSkinMaterialInfo materialInfo = modelInfo.skinMaterialInfoTable.skinMaterialInfos[materialIndex];
                            // Each material is created and then added at the end of the loop
                            // whatever happens to its texture. This keeps the list position equal
                            // to the saved index that polygons use in skinMaterialIndex.
                            SkinMaterial skinMaterial = new SkinMaterial(materialInfo.name);
                            skinMaterial.name = materialInfo.name;
                            // Saved colors are packed ARGB integers, converted to Color first and
                            // then to Color4 for the Direct3D material.
                            skinMaterial.material.Diffuse = (Color4)Color.FromArgb(materialInfo.diffuse);
                            skinMaterial.material.Ambient = (Color4)Color.FromArgb(materialInfo.ambient);
                            skinMaterial.material.Emissive = (Color4)Color.FromArgb(materialInfo.emissive);
                            skinMaterial.material.Specular = (Color4)Color.FromArgb(materialInfo.specular);
                            skinMaterial.material.Power = materialInfo.specularSharpness;
                            // Any exception in texture loading, such as a missing table entry or
                            // an unreadable file, is caught here. The material then stays without
                            // a texture, and only debug mode shows the exception text.
                            try
                            {
                                // A null file name means the material had no texture, and the
                                // material stays color-only.
                                if ((string)modelTextureFileTable.arTexturOriginalFileNames[materialIndex] != null)
                                {
                                    string texturePath = (string)modelTextureFileTable.arTexturOriginalFileNames[materialIndex];
                                    // When the saved path no longer exists, the same file name is
                                    // looked for in sceneManager.destFilePath. For example, a
                                    // saved old/skin.png that is missing is retried as skin.png
                                    // inside destFilePath.
                                    if (!new FileInfo(texturePath).Exists)
                                    {
                                        AnimationStorer.GetFilePathAndFileNameFromFullPath(texturePath, out string _, out string fileNameOriginal);
                                        texturePath = Path.Combine(this.sceneManager.destFilePath, fileNameOriginal);
                                    }
                                    if (new FileInfo(texturePath).Exists)
                                    {
                                        // Only the raw bytes and the alpha state from this call
                                        // are used. The other outputs are discarded or, for the
                                        // preview bitmap, disposed at once.
                                        if (ImageFileFetcher.GetTextureFromSource(texturePath, true, (FrontOperationForm)null, false, (BaseGraphicWindow)this.sceneManager.modelDesigner.graphicWindow, this.sceneManager.modelDesigner.graphicWindow.device, 64, 64, Color.Gray, out byte[] OriginalRAWData, out Bitmap previewBitmap, out bool OriginalAlphaState, out string _, out string fileName2, out float _, out string _))
                                        {
                                            // The preview bitmap is not needed here, so its GDI
                                            // resources are released right away.
                                            if (previewBitmap != null)
                                                previewBitmap.Dispose();
                                            if (OriginalRAWData != null)
                                            {
                                                // The texture bundle is created from the raw bytes
                                                // through a MemoryStream on the designer's graphic
                                                // window.
                                                DeviceTextureBundle textureBundle = DeviceTextureBundle.Create((Stream)new MemoryStream(OriginalRAWData), (AbstractGraphicWindow)this.sceneManager.modelDesigner.graphicWindow);
                                                // fileNameOnObject takes the name stored with the
                                                // material, while fileNameOriginal below takes the
                                                // path that was actually found on disk, which can be
                                                // the destFilePath fallback.
                                                string textureFileName = materialInfo.textureFileName;
                                                // A loaded material starts unbound, with IDs of -1,
                                                // with every paint and compare buffer null and with
                                                // both painted flags false.
                                                skinMaterial.characterID = -1;
                                                skinMaterial.meshID = -1;
                                                skinMaterial.fileNameOnObject = textureFileName;
                                                skinMaterial.textureBundle = textureBundle;
                                                skinMaterial.dataCompare = null;
                                                skinMaterial.dataCompare2 = null;
                                                skinMaterial.dataPaintOn = null;
                                                skinMaterial.dataWeight = null;
                                                skinMaterial.dataPaintFlags = null;
                                                skinMaterial.alphaState = OriginalAlphaState;
                                                // The raw bytes are written to a temporary file, and
                                                // the returned path is kept as fileNameOnMachine.
                                                skinMaterial.fileNameOnMachine = AnimationStorer.WriteTemperaryTextureFile(OriginalRAWData);
                                                skinMaterial.fileNameOriginal = texturePath;
                                                skinMaterial.fileNameOnSource = (string)null;
                                                skinMaterial.painted = false;
                                                skinMaterial.paintedLately = false;
                                                // Drops the local reference to the raw bytes once
                                                // the bundle and the temporary file have been made
                                                // from them.
                                                OriginalRAWData = (byte[])null;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                if (AbstractGraphicWindow.DebugingStatic)
                                    MessageBox.Show(ex.ToString());
                            }
                            character.AddMaterial(skinMaterial);
                        }
                    }
                    // A positive saved radius is used as it is. Otherwise 50 is used: 12.5 stays
                    // 12.5, while 0, a negative value or NaN (NaN > 0 is false) all give 50.
                    character.CharacterObject.objectRadiusStatic = (double)modelInfo.modelMiscInfo.ModelRadiusStatic > 0.0 ? modelInfo.modelMiscInfo.ModelRadiusStatic : 50f;
                    // Runs after the frames and envelopes are loaded and before any component is
                    // attached to a frame.
                    character.SetBoneProperties();
                    if (modelInfo.componentInfoTable.componentInfos != null)
                    {
                        foreach (ModelComponentInfo componentInfo in modelInfo.componentInfoTable.componentInfos)
                        {
                            // Each component is attached to the frame at the saved frameIndex in
                            // allFrames. A new mesh container, named after the component, replaces
                            // any mesh container that frame already had.
                            Component loadedComponent = new Component();
                            loadedComponent.characterHolder = character;
                            loadedComponent.frame = character.CharacterObject.allFrames[componentInfo.frameIndex];
                            // meshOwnerComponent is only a second name for loadedComponent, so the
                            // frame set above is the one whose MeshContainer is replaced.
                            Component meshOwnerComponent = loadedComponent;
                            MeshContainerDerived meshContainerDerived = BaseCharacterHolder.CreateNewMeshContainer(character.exporting, (AbstractGraphicWindow)character.modelDesigner.graphicWindow);
                            meshContainerDerived.Name = componentInfo.name;
                            meshOwnerComponent.frame.MeshContainer = (MeshContainer)meshContainerDerived;
                            loadedComponent.meshHidden = componentInfo.hidden;
                            loadedComponent.freezed = componentInfo.freezed;
                            loadedComponent.inVertexColorMode = componentInfo.inVertexColorMode;
                            loadedComponent.symmetryAxis = componentInfo.symmetryAxis;
                            loadedComponent.symmetryWeld = componentInfo.symmetryWeld;
                            // The subdivision level and the even-edge-spacing flag are held until
                            // the topology is complete, because subdivision at the end works on
                            // the finished base mesh.
                            int componentInfosubdivisionLevel = componentInfo.subdivisionLevel;
                            int subdivToggleLevel = componentInfo.evenEdgeSpacingOnCreaseSubdivisionFlag;
                            loadedComponent.subdToggleLevel = componentInfo.subdToggleLevel;
                            loadedComponent.isCC3StyleImport = componentInfo.isCC3StyleImport;
                            loadedComponent.vLength = componentInfo.vLength;
                            // The index maps, extra coordinate arrays and curvature and AO data
                            // are taken by reference from componentInfo, not copied.
                            loadedComponent.vIndexMap = componentInfo.vIndexMap;
                            loadedComponent.vIndexMap2 = componentInfo.vIndexMap2;
                            loadedComponent.vsExtraX = componentInfo.vsExtraX;
                            loadedComponent.vsExtraY = componentInfo.vsExtraY;
                            loadedComponent.vsExtraZ = componentInfo.vsExtraZ;
                            loadedComponent.vtLength = componentInfo.vtLength;
                            loadedComponent.vtIndexMap = componentInfo.vtIndexMap;
                            loadedComponent.vtIndexMap2 = componentInfo.vtIndexMap2;
                            loadedComponent.vtsExtraX = componentInfo.vtsExtraX;
                            loadedComponent.vtsExtraY = componentInfo.vtsExtraY;
                            loadedComponent.vnLength = componentInfo.vnLength;
                            loadedComponent.vnIndexMap = componentInfo.vnIndexMap;
                            loadedComponent.vnIndexMap2 = componentInfo.vnIndexMap2;
                            loadedComponent.vnsExtraX = componentInfo.vnsExtraX;
                            loadedComponent.vnsExtraY = componentInfo.vnsExtraY;
                            loadedComponent.vnsExtraZ = componentInfo.vnsExtraZ;
                            loadedComponent.vertexCurvatures = componentInfo.vertexCurvatures;
                            loadedComponent.vertexCurvatureColorContrastEnabled = componentInfo.vertexCurvatureColorContrastEnabled;
                            loadedComponent.vertexCurvatureMapScale = componentInfo.vertexCurvatureMapScale;
                            loadedComponent.vertexCurvatureConvexColor = componentInfo.vertexCurvatureConvexColor;
                            loadedComponent.vertexCurvatureConcaveColor = componentInfo.vertexCurvatureConcaveColor;
                            loadedComponent.vertexCurvatureFlatColor = componentInfo.vertexCurvatureFlatColor;
                            loadedComponent.vertexAOs = componentInfo.vertexAOs;
                            loadedComponent.vertexAOScale = componentInfo.vertexAOScale;
                            loadedComponent.vertexCurvatureColorIncludeAO = componentInfo.vertexCurvatureColorIncludeAO;
                            loadedComponent.vertexAOColorIncludeCurvature = componentInfo.vertexAOColorIncludeCurvature;
                            loadedComponent.vertexAOColorDarker = componentInfo.vertexAOColorDarker;
                            loadedComponent.vertexColorIncludeCurvature = componentInfo.vertexColorIncludeCurvature;
                            loadedComponent.vertexColorIncludeAO = componentInfo.vertexColorIncludeAO;
                            // Saved normals are rebuilt from the parallel X, Y and Z arrays, which
                            // must be equally long. The list stays null when normalsX is null or
                            // empty, and that null drives the normal handling after UpdateMesh.
                            ArrayList savedNormals = (ArrayList)null;
                            if (componentInfo.normalsX != null && componentInfo.normalsX.Length != 0)
                            {
                                savedNormals = new ArrayList();
                                for (int index = 0; index < componentInfo.normalsX.Length; ++index)
                                {
                                    Vector3 savedNormal = new Vector3(componentInfo.normalsX[index], componentInfo.normalsY[index], componentInfo.normalsZ[index]);
                                    savedNormals.Add((object)savedNormal);
                                }
                            }
                            // Isolated vertices go into their own array, sized first by
                            // ExpandISOVertexArray, and each is added together with its saved
                            // position.
                            loadedComponent.ExpandISOVertexArray(componentInfo.isolatedVertexInfos.Length);
                            foreach (ModelVertexInfo isolatedVertexInfo in componentInfo.isolatedVertexInfos)
                            {
                                Vertex isolatedVertex = new Vertex(loadedComponent);
                                loadedComponent.AddISOVertexIntoArray((BaseVertex)isolatedVertex, new Vector3(isolatedVertexInfo.x, isolatedVertexInfo.y, isolatedVertexInfo.z));
                                isolatedVertex.selfHidden = isolatedVertexInfo.selfHidden;
                                isolatedVertex.polyHidden = isolatedVertexInfo.polyHidden;
                            }
                            // Regular vertices are appended in saved order, so a vertex's place in
                            // ar_Vertexs equals its saved index. Polygons and edge infos below
                            // rely on that when they look vertices up by index.
                            loadedComponent.ExpandVertexArray(componentInfo.vertexInfos.Length);
                            for (int index = 0; index < componentInfo.vertexInfos.Length; ++index)
                            {
                                ModelVertexInfo vertexInfo = componentInfo.vertexInfos[index];
                                Vertex vertex = new Vertex(loadedComponent);
                                loadedComponent.AddVertexIntoArray((BaseVertex)vertex);
                                vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = new Vector3(vertexInfo.x, vertexInfo.y, vertexInfo.z);
                                // Lattice data is used only when there is exactly one lattice
                                // entry per vertex. Any other length ignores it for every vertex.
                                if (componentInfo.vertexInfos_Lattice != null && componentInfo.vertexInfos_Lattice.Length == componentInfo.vertexInfos.Length)
                                {
                                    ModelVertexInfo_Lattice modelVertexInfoLattice = componentInfo.vertexInfos_Lattice[index];
                                    vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_LatticeSet = modelVertexInfoLattice.vPos_LatticeSet;
                                    vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_Lattice = new Vector3(modelVertexInfoLattice.x, modelVertexInfoLattice.y, modelVertexInfoLattice.z);
                                }
                                vertex.selfHidden = vertexInfo.selfHidden;
                                vertex.polyHidden = vertexInfo.polyHidden;
                                // Symmetry flags and the partner index are stored per vertex. The
                                // partner indices are reset to -1 later if any invalid polygon is
                                // found.
                                loadedComponent.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = vertexInfo.symmetryNone;
                                loadedComponent.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = vertexInfo.symmetryCenter;
                                loadedComponent.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive = vertexInfo.symmetryPositive;
                                loadedComponent.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryVertexIndex = vertexInfo.symmetryVertexIndex;
                                loadedComponent.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vertexColor = vertexInfo.vertexColor;
                                loadedComponent.ar_VertexGeometryInfos[vertex.vertexIndexInArray].isSubdHardCorner = vertexInfo.isSubdHardCorner;
                                vertex.normalCustomized = vertexInfo.normalCustomized;
                                // In local mode the saved indices go into localVertexGroups
                                // without bounds checks. In scene mode indices outside the scene
                                // list are skipped, and this character is added once to each valid
                                // group's entry in vertexChs. For example, indices {1, 7} with
                                // three scene groups keep only group 1.
                                GeneralGroupHolder vertexGroupHolder = (GeneralGroupHolder)null;
                                if (this.sceneManager.polygonGroups == null)
                                {
                                    if (vertexInfo.vertexGroupIndices != null && vertexInfo.vertexGroupIndices.Length > 0 && localVertexGroups != null)
                                    {
                                        vertexGroupHolder = new GeneralGroupHolder();
                                        foreach (int vertexGroupIndex in vertexInfo.vertexGroupIndices)
                                            vertexGroupHolder.groups.Add((object)localVertexGroups[vertexGroupIndex]);
                                    }
                                }
                                else if (this.sceneManager.vertexGroups.Count > 0 && vertexInfo.vertexGroupIndices != null && vertexInfo.vertexGroupIndices.Length > 0)
                                {
                                    vertexGroupHolder = new GeneralGroupHolder();
                                    foreach (int vertexGroupIndex in vertexInfo.vertexGroupIndices)
                                    {
                                        if (vertexGroupIndex > -1 && vertexGroupIndex < this.sceneManager.vertexGroups.Count)
                                        {
                                            vertexGroupHolder.groups.Add(this.sceneManager.vertexGroups[vertexGroupIndex]);
                                            ArrayList vertexCharacters = (ArrayList)this.sceneManager.vertexChs[vertexGroupIndex];
                                            if (!vertexCharacters.Contains((object)character))
                                                vertexCharacters.Add((object)character);
                                        }
                                    }
                                    // A holder with no valid group is dropped, so the vertex ends
                                    // up with null and not an empty holder.
                                    if (vertexGroupHolder.groups.Count == 0)
                                        vertexGroupHolder = (GeneralGroupHolder)null;
                                }
                                vertex.vertexGroupHolder = vertexGroupHolder;
                            }
                            // One texture group is created per saved texture group info, using its
                            // saved name.
                            PolygonTextureGroup[] polygonTextureGroupArray = new PolygonTextureGroup[componentInfo.textureGroupInfos.Length];
                            for (int index = 0; index < polygonTextureGroupArray.Length; ++index)
                                polygonTextureGroupArray[index] = new PolygonTextureGroup(componentInfo.textureGroupInfos[index].name);
                            // numEdges is used when positive. Otherwise the capacity is the sum of
                            // corner counts, which bounds the edge count because each polygon side
                            // makes at most one new edge. For example, two quads give 8.
                            int capacity = componentInfo.numEdges;
                            if (capacity < 1)
                            {
                                capacity = 0;
                                foreach (ModelPolygonInfo polyInfo in componentInfo.polyInfos)
                                    capacity += polyInfo.vertexIndices.Length;
                            }
                            loadedComponent.ExpandEdgeArray(capacity);
                            loadedComponent.ExpandPolyArray(componentInfo.polyInfos.Length);
                            // Polygons take their material from the character's own list unless
                            // the scene holds a non-empty skinMaterials list, which is then used
                            // instead. The list is copied to an array for indexed lookup.
                            ArrayList skinMaterialList = character.GetMaterialList();
                            if (this.sceneManager.skinMaterials != null && this.sceneManager.skinMaterials.Count > 0)
                                skinMaterialList = this.sceneManager.skinMaterials;
                            SkinMaterial[] skinMaterialArray = new SkinMaterial[skinMaterialList.Count];
                            for (int index = 0; index < skinMaterialArray.Length; ++index)
                                skinMaterialArray[index] = (SkinMaterial)skinMaterialList[index];
                            ArrayList polygonValidFlags = new ArrayList();
                            bool invalidPolyFound = false;
                            for (int index = 0; index < componentInfo.polyInfos.Length; ++index)
                            {
                                ModelPolygonInfo polyInfo = componentInfo.polyInfos[index];
                                GeneralGroupHolder polyGroupHolder = (GeneralGroupHolder)null;
                                if (this.sceneManager.polygonGroups == null)
                                {
                                    if (polyInfo.polyGroupIndices != null && polyInfo.polyGroupIndices.Length > 0 && localPolyGroups != null)
                                    {
                                        polyGroupHolder = new GeneralGroupHolder();
                                        foreach (int polyGroupIndex in polyInfo.polyGroupIndices)
                                            polyGroupHolder.groups.Add((object)localPolyGroups[polyGroupIndex]);
                                    }
                                }
                                else if (this.sceneManager.polygonGroups.Count > 0 && polyInfo.polyGroupIndices != null && polyInfo.polyGroupIndices.Length > 0)
                                {
                                    polyGroupHolder = new GeneralGroupHolder();
                                    foreach (int polyGroupIndex in polyInfo.polyGroupIndices)
                                    {
                                        if (polyGroupIndex > -1 && polyGroupIndex < this.sceneManager.polygonGroups.Count)
                                        {
                                            polyGroupHolder.groups.Add(this.sceneManager.polygonGroups[polyGroupIndex]);
                                            ArrayList polygonCharacters = (ArrayList)this.sceneManager.polygonChs[polyGroupIndex];
                                            if (!polygonCharacters.Contains((object)character))
                                                polygonCharacters.Add((object)character);
                                        }
                                    }
                                    if (polyGroupHolder.groups.Count == 0)
                                        polyGroupHolder = (GeneralGroupHolder)null;
                                }
                                if (polyInfo.textureGroupIndex != -1)
                                    _ = polygonTextureGroupArray[polyInfo.textureGroupIndex];
                                // The polygon is added to the array before its corners are
                                // resolved, so polyIndexInArray is already valid when edges record
                                // it.
                                Polygon newPolygon = new Polygon(loadedComponent);
                                if (componentInfo.polyIsolatedHiddenFlags != null)
                                    newPolygon.isolatedHidden = componentInfo.polyIsolatedHiddenFlags[index];
                                if (!this.newScene)
                                    newPolygon.isolatedHidden = false;
                                loadedComponent.AddPolyIntoArray((BasePolygon)newPolygon);
                                BasePolygon.SetPolygonGroupHolder((BasePolygon)newPolygon, polyGroupHolder);
                                Vertex[] polygonVertices = new Vertex[polyInfo.vertexIndices.Length];
                                bool assigningOK = true;
                                // A corner is bad when its index is not below totalNumVertexs or
                                // its vertex already occurs earlier in this polygon. From the
                                // first bad corner on, every later slot is filled with vertex 0.
                                // For example, corners {4, 5, 4} mark the polygon invalid and fill
                                // the third slot with vertex 0.
                                for (int vertexIndex = 0; vertexIndex < polyInfo.vertexIndices.Length; ++vertexIndex)
                                {
                                    int cornerVertexIndex = polyInfo.vertexIndices[vertexIndex];
                                    if (cornerVertexIndex >= loadedComponent.totalNumVertexs || BaseVertex.Contains((BaseVertex)loadedComponent.ar_Vertexs[cornerVertexIndex], polygonVertices))
                                    {
                                        assigningOK = false;
                                        invalidPolyFound = true;
                                    }
                                    polygonVertices[vertexIndex] = (Vertex)loadedComponent.ar_Vertexs[assigningOK ? cornerVertexIndex : 0];
                                }
                                // A polygon with fewer than three corners is marked invalid and
                                // receives its vertices through AssignVertexs instead of
                                // SetPolygonVertices.
                                if (polygonVertices.Length > 2)
                                    BasePolygon.SetPolygonVertices((BasePolygon)newPolygon, (BaseVertex[])polygonVertices);
                                else
                                {
                                    assigningOK = false;
                                    invalidPolyFound = true;
                                    BasePolygon.AssignVertexs((BasePolygon)newPolygon, (BaseVertex[])polygonVertices);
                                }
                                BaseEdge[] polygonEdges = new BaseEdge[polygonVertices.Length];
                                // Only valid polygons get edges. Invalid ones stay edgeless and
                                // are removed further down when invalidPolyFound is set.
                                if (assigningOK)
                                {
                                    for (int sideIndex = 0; sideIndex < polygonVertices.Length; ++sideIndex)
                                    {
                                        Vertex vertex = polygonVertices[sideIndex];
                                        // Sides run from corner i to corner i + 1, wrapping to
                                        // corner 0. A quad gives the sides 0-1, 1-2, 2-3 and 3-0.
                                        Vertex nextVertex = polygonVertices[(sideIndex + 1) % polygonVertices.Length];
                                        Edge sideEdge = (Edge)null;
                                        // An existing edge between the same two vertices is reused
                                        // only while one of its two polygon slots is free. A third
                                        // polygon on the same vertex pair therefore gets a second
                                        // edge.
                                        foreach (Edge edge in BaseVertex.GetEdgeArray((BaseVertex)vertex))
                                        {
                                            if (((object)BaseEdge.GetVertA((BaseEdge)edge) == nextVertex || (object)BaseEdge.GetVertB((BaseEdge)edge) == nextVertex) && (BaseEdge.GetPolyA((BaseEdge)edge) == null || BaseEdge.GetPolyB((BaseEdge)edge) == null))
                                            {
                                                sideEdge = edge;
                                                break;
                                            }
                                        }
                                        if (sideEdge == null)
                                        {
                                            sideEdge = new Edge(loadedComponent);
                                            loadedComponent.AddEdgeIntoArray((BaseEdge)sideEdge);
                                            // A new edge stores its ends by vertex index and is
                                            // registered with both vertices. Later polygons
                                            // sharing the side then find it in the search above.
                                            loadedComponent.ar_EdgeGeometryInfos[sideEdge.edgeIndexInArray].vertA = vertex.vertexIndexInArray;
                                            loadedComponent.ar_EdgeGeometryInfos[sideEdge.edgeIndexInArray].vertB = nextVertex.vertexIndexInArray;
                                            BaseVertex.AddEdge(BaseEdge.GetVertA((BaseEdge)sideEdge), (BaseEdge)sideEdge);
                                            BaseVertex.AddEdge(BaseEdge.GetVertB((BaseEdge)sideEdge), (BaseEdge)sideEdge);
                                        }
                                        // The polygon fills the first free slot, polyA before
                                        // polyB, so the first polygon to use an edge is always
                                        // polyA.
                                        if (BaseEdge.GetPolyA((BaseEdge)sideEdge) == null)
                                            loadedComponent.ar_EdgeGeometryInfos[sideEdge.edgeIndexInArray].polyA = newPolygon != null ? newPolygon.polyIndexInArray : -1;
                                        else
                                            loadedComponent.ar_EdgeGeometryInfos[sideEdge.edgeIndexInArray].polyB = newPolygon != null ? newPolygon.polyIndexInArray : -1;
                                        polygonEdges[sideIndex] = (BaseEdge)sideEdge;
                                    }
                                    BasePolygon.AssignEdges((BasePolygon)newPolygon, polygonEdges);
                                }
                                // A material index of -1 or one past the end of the array leaves
                                // the polygon's material unset.
                                if (polyInfo.skinMaterialIndex != -1 && polyInfo.skinMaterialIndex < skinMaterialArray.Length)
                                    newPolygon.skinMaterial = skinMaterialArray[polyInfo.skinMaterialIndex];
                                newPolygon.smoothFlags = polyInfo.smoothFlags;
                                newPolygon.isUVTopoCopySrc = polyInfo.isUVTopoCopySrc;
                                BasePolygon.SetPolygonHiddenStatus((BasePolygon)newPolygon, polyInfo.hidden);
                                // The final isolatedHidden comes from the scene's newScene flag
                                // together with the saved per-polygon flag, and this assignment is
                                // the last one the polygon receives here.
                                newPolygon.isolatedHidden = this.sceneManager.newScene && polyInfo.isolatedHidden;
                                // polygonValidFlags holds one validity flag per polygon, in the same
                                // order as polyInfos and ar_Polys. The smoothing pass, the
                                // attaching pass and the removal of invalid polygons below all
                                // index it by polygon index. Polygons must not be reordered before
                                // the removal step.
                                polygonValidFlags.Add((object)assigningOK);
                            }
                            // Runs after every polygon has been added, before the smoothing pass
                            // reads polygons back by their saved indices.
                            loadedComponent.TidyUpSubobjectArrays();
                            // Only vertices that have edges get smooth and attaching groups.
                            // Isolated and unused vertices are skipped.
                            for (int loadedVertexIndex = 0; loadedVertexIndex < componentInfo.vertexInfos.Length; ++loadedVertexIndex)
                            {
                                Vertex vertex = (Vertex)loadedComponent.ar_Vertexs[loadedVertexIndex];
                                if (BaseVertex.NumVertexEdges((BaseVertex)vertex) != 0)
                                {
                                    ModelVertexInfo vertexInfo = componentInfo.vertexInfos[loadedVertexIndex];
                                    // generalFlag marks a surrounding polygon as not yet claimed.
                                    // It is set on all of them, cleared when a group takes the
                                    // polygon, and so lets each polygon join at most one smooth
                                    // group at this vertex.
                                    ArrayList attachingPolys = BaseVertex.GetAllPolysFromEdges((BaseVertex)vertex);
                                    foreach (BasePolygon basePolygon in attachingPolys)
                                        basePolygon.generalFlag = true;
                                    int smoothClaimedCount = 0;
                                    ArrayList smoothGroups = new ArrayList();
                                    if (vertexInfo.smoothGroupInfos != null)
                                    {
                                        foreach (ModelVertexSmoothGroupInfo smoothGroupInfo in vertexInfo.smoothGroupInfos)
                                        {
                                            VertexSmoothGroup SmoothingGroup = new VertexSmoothGroup();
                                            ArrayList savedSmoothPolys = new ArrayList();
                                            foreach (int polygonIndex in smoothGroupInfo.polygonIndices)
                                            {
                                                // Saved polygon indices are bounded above only. A
                                                // polygon is taken when it is valid, contains this
                                                // vertex, surrounds it, is unclaimed and is not
                                                // already in this group.
                                                if (polygonIndex < loadedComponent.totalNumPolys)
                                                {
                                                    BasePolygon savedPoly = loadedComponent.ar_Polys[polygonIndex];
                                                    if ((bool)polygonValidFlags[polygonIndex] && BasePolygon.ContainsVertex(savedPoly, (BaseVertex)vertex) && (attachingPolys.Contains((object)savedPoly) && savedPoly.generalFlag) && !savedSmoothPolys.Contains((object)savedPoly))
                                                    {
                                                        savedSmoothPolys.Add((object)savedPoly);
                                                        savedPoly.generalFlag = false;
                                                        ++smoothClaimedCount;
                                                    }
                                                }
                                            }
                                            VertexSmoothGroup.AssignPolys(ref SmoothingGroup, savedSmoothPolys);
                                            // Groups that claimed no polygon are not kept.
                                            if (SmoothingGroup.numPolys > 0)
                                                smoothGroups.Add((object)SmoothingGroup);
                                        }
                                    }
                                    BaseVertex.AddSmoothGroups((BaseVertex)vertex, smoothGroups);
                                    // Polygons no saved group claimed form one extra group. For
                                    // example, with four surrounding polygons and saved groups
                                    // covering three, the fourth gets a group of its own.
                                    if (smoothClaimedCount != attachingPolys.Count)
                                    {
                                        ArrayList leftoverSmoothPolys = new ArrayList();
                                        foreach (BasePolygon basePolygon in attachingPolys)
                                        {
                                            if (basePolygon.generalFlag)
                                                leftoverSmoothPolys.Add((object)basePolygon);
                                        }
                                        if (leftoverSmoothPolys.Count > 0)
                                        {
                                            VertexSmoothGroup SmoothingGroup = new VertexSmoothGroup();
                                            VertexSmoothGroup.AssignPolys(ref SmoothingGroup, leftoverSmoothPolys);
                                            BaseVertex.AddSmoothGroup((BaseVertex)vertex, ref SmoothingGroup);
                                        }
                                    }
                                    // Every surrounding polygon is marked unclaimed again so the
                                    // attaching pass starts fresh, independent of the smoothing
                                    // pass.
                                    foreach (BasePolygon basePolygon in attachingPolys)
                                        basePolygon.generalFlag = true;
                                    int attachClaimedCount = 0;
                                    ArrayList attachingGroups = new ArrayList();
                                    // attachingGroupInfos is iterated without a null test, so
                                    // every saved vertex with edges must carry this array. Each
                                    // group keeps its saved u and v.
                                    foreach (ModelVertexAttachingGroupInfo attachingGroupInfo in vertexInfo.attachingGroupInfos)
                                    {
                                        VertexAttachingGroup attachingGroup = new VertexAttachingGroup()
                                        {
                                            u = attachingGroupInfo.u,
                                            v = attachingGroupInfo.v
                                        };
                                        ArrayList savedAttachPolys = new ArrayList();
                                        // An attaching group with no saved polygon list takes all
                                        // polygons around the vertex. Setting attachClaimedCount to the full
                                        // count stops the leftover group below from being created.
                                        if (attachingGroupInfo.polygonIndices == null || attachingGroupInfo.polygonIndices.Length == 0)
                                        {
                                            savedAttachPolys = attachingPolys;
                                            attachClaimedCount = attachingPolys.Count;
                                        }
                                        else
                                        {
                                            foreach (int polygonIndex in attachingGroupInfo.polygonIndices)
                                            {
                                                if (polygonIndex < loadedComponent.totalNumPolys)
                                                {
                                                    BasePolygon savedPoly = loadedComponent.ar_Polys[polygonIndex];
                                                    if ((bool)polygonValidFlags[polygonIndex] && BasePolygon.ContainsVertex(savedPoly, (BaseVertex)vertex) && (attachingPolys.Contains((object)savedPoly) && savedPoly.generalFlag) && !savedAttachPolys.Contains((object)savedPoly))
                                                    {
                                                        savedAttachPolys.Add((object)savedPoly);
                                                        savedPoly.generalFlag = false;
                                                        ++attachClaimedCount;
                                                    }
                                                }
                                            }
                                        }
                                        VertexAttachingGroup.AssignPolys(ref attachingGroup, savedAttachPolys);
                                        if (savedAttachPolys.Count > 0)
                                            attachingGroups.Add((object)attachingGroup);
                                    }
                                    BaseVertex.AddAttachingGroups((BaseVertex)vertex, attachingGroups);
                                    if (attachClaimedCount != attachingPolys.Count)
                                    {
                                        ArrayList leftoverAttachPolys = new ArrayList();
                                        foreach (BasePolygon basePolygon in attachingPolys)
                                        {
                                            if (basePolygon.generalFlag)
                                                leftoverAttachPolys.Add((object)basePolygon);
                                        }
                                        if (leftoverAttachPolys.Count > 0)
                                        {
                                            VertexAttachingGroup attachingGroup = new VertexAttachingGroup();
                                            VertexAttachingGroup.AssignPolys(ref attachingGroup, leftoverAttachPolys);
                                            BaseVertex.AddAttachingGroup((BaseVertex)vertex, ref attachingGroup);
                                        }
                                    }
                                    // Runs only after both the smooth groups and the attaching
                                    // groups of this vertex are in place.
                                    BaseVertex.AssignAttachingSmoothGroup((BaseVertex)vertex);
                                }
                            }
                            // Cleanup for invalid polygons: symmetry pairing is cleared for the
                            // whole component, vertices left without edges become isolated, and
                            // the invalid polygons are removed.
                            if (invalidPolyFound)
                            {
                                if (AbstractGraphicWindow.DebugingStatic)
                                    MessageBox.Show("Invalid poly found in characterholder initialinzing");
                                // Every vertex loses its symmetry partner, not only the vertices
                                // of invalid polygons.
                                foreach (BaseVertex baseVertex in loadedComponent.ar_Vertexs)
                                    loadedComponent.ar_VertexSymmetryInfos[baseVertex.vertexIndexInArray].symmetryVertexIndex = -1;
                                ArrayList isolatedVertices = new ArrayList();
                                foreach (BaseVertex baseVertex in loadedComponent.ar_Vertexs)
                                {
                                    if (BaseVertex.NumVertexEdges(baseVertex) == 0)
                                        isolatedVertices.Add((object)baseVertex);
                                }
                                // The isolated array is grown by the number of vertices that ended
                                // up edgeless. Each one is then moved into it and marked isolated.
                                loadedComponent.ExpandISOVertexArray(isolatedVertices.Count);
                                foreach (BaseVertex baseVertex in isolatedVertices)
                                {
                                    loadedComponent.AddISOVertexIntoArrayFromVertexArray(baseVertex);
                                    Vertex.MakeAsIsolated((Vertex)baseVertex);
                                }
                                loadedComponent.TidyUpISOVertexArray();
                                // This relies on polygonValidFlags still matching ar_Polys index for
                                // index. That holds because no polygon has been removed before
                                // this point.
                                ArrayList invalidPolys = new ArrayList();
                                for (int index = 0; index < loadedComponent.totalNumPolys; ++index)
                                {
                                    if (!(bool)polygonValidFlags[index])
                                        invalidPolys.Add((object)loadedComponent.ar_Polys[index]);
                                }
                                // The removal happens only after the validity flags have been read
                                // by index, and the arrays are tidied afterwards.
                                loadedComponent.RemovePolysFromArray(invalidPolys);
                                loadedComponent.TidyUpSubobjectArrays();
                            }
                            // Edge infos are matched by their two vertex indices, both of which
                            // must lie in range. An info whose vertices have no edge between them
                            // is ignored.
                            if (componentInfo.edgeInfos != null && componentInfo.edgeInfos.Length != 0)
                            {
                                for (int index = 0; index < componentInfo.edgeInfos.Length; ++index)
                                {
                                    int edgeInfosvertexAIndex = componentInfo.edgeInfos[index].vertexAIndex;
                                    int edgeInfosvertexBIndex = componentInfo.edgeInfos[index].vertexBIndex;
                                    if (edgeInfosvertexAIndex > -1 && edgeInfosvertexAIndex < loadedComponent.totalNumVertexs && (edgeInfosvertexBIndex > -1 && edgeInfosvertexBIndex < loadedComponent.totalNumVertexs))
                                    {
                                        Vertex edgeVertA = (Vertex)loadedComponent.ar_Vertexs[edgeInfosvertexAIndex];
                                        Vertex edgeVertB = (Vertex)loadedComponent.ar_Vertexs[edgeInfosvertexBIndex];
                                        foreach (Edge edgeAtVertA in BaseVertex.GetEdgeArray((BaseVertex)edgeVertA))
                                        {
                                            BaseVertex vertA = BaseEdge.GetVertA((BaseEdge)edgeAtVertA);
                                            BaseVertex vertB = BaseEdge.GetVertB((BaseEdge)edgeAtVertA);
                                            if ((object)vertA == edgeVertB || (object)vertB == edgeVertB)
                                            {
                                                // The edge is turned to match the saved direction.
                                                // For example, saved A = 3 and B = 7 with an edge
                                                // stored as (7, 3) becomes (3, 7).
                                                if ((object)vertA == edgeVertB)
                                                {
                                                    BaseVertex vertex = vertA;
                                                    loadedComponent.ar_EdgeGeometryInfos[edgeAtVertA.edgeIndexInArray].vertA = vertB.vertexIndexInArray;
                                                    loadedComponent.ar_EdgeGeometryInfos[edgeAtVertA.edgeIndexInArray].vertB = vertex.vertexIndexInArray;
                                                }
                                                loadedComponent.ar_EdgeSubdCreaseValues[edgeAtVertA.edgeIndexInArray].creaseWeight = componentInfo.edgeInfos[index].creaseWeight;
                                                loadedComponent.ar_EdgeSubdCreaseValues[edgeAtVertA.edgeIndexInArray].creaseGroup = componentInfo.edgeInfos[index].creaseGroup;
                                                loadedComponent.ar_EdgeModelingAidInfos[edgeAtVertA.edgeIndexInArray].hardenFlag = componentInfo.edgeInfos[index].hardenFlag;
                                                loadedComponent.ar_EdgeModelingAidInfos[edgeAtVertA.edgeIndexInArray].softenFlag = componentInfo.edgeInfos[index].softenFlag;
                                                // edgeCreaseInfos, when present, is read at the same
                                                // index as edgeInfos, so it must be at least as
                                                // long.
                                                if (componentInfo.edgeCreaseInfos != null)
                                                {
                                                    loadedComponent.ar_EdgeSubdCreaseValues[edgeAtVertA.edgeIndexInArray].creaseBias = componentInfo.edgeCreaseInfos[index].creaseBias;
                                                    loadedComponent.ar_EdgeSubdCreaseValues[edgeAtVertA.edgeIndexInArray].creaseBiasWeightA = componentInfo.edgeCreaseInfos[index].creaseBiasWeightA;
                                                    loadedComponent.ar_EdgeSubdCreaseValues[edgeAtVertA.edgeIndexInArray].creaseBiasWeightB = componentInfo.edgeCreaseInfos[index].creaseBiasWeightB;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Edge groups follow the vertex-group scheme. Local mode indexes
                            // localEdgeGroups without checks, and an edge gets a holder only when
                            // localEdgeGroups exists. Scene mode skips out-of-range indices and
                            // records this character in edgeChs.
                            if (componentInfo.edgeGroupInfos != null && componentInfo.edgeGroupInfos.Length != 0)
                            {
                                for (int index = 0; index < componentInfo.edgeGroupInfos.Length; ++index)
                                {
                                    if (componentInfo.edgeGroupInfos[index].edgeGroupIndices != null && componentInfo.edgeGroupInfos[index].edgeGroupIndices.Length != 0)
                                    {
                                        int edgeGroupInfosvertexAIndex = componentInfo.edgeGroupInfos[index].vertexAIndex;
                                        int edgeGroupInfosvertexBIndex = componentInfo.edgeGroupInfos[index].vertexBIndex;
                                        if (edgeGroupInfosvertexAIndex > -1 && edgeGroupInfosvertexAIndex < loadedComponent.totalNumVertexs && (edgeGroupInfosvertexBIndex > -1 && edgeGroupInfosvertexBIndex < loadedComponent.totalNumVertexs))
                                        {
                                            Vertex edgeGroupVertA = (Vertex)loadedComponent.ar_Vertexs[edgeGroupInfosvertexAIndex];
                                            Vertex edgeGroupVertB = (Vertex)loadedComponent.ar_Vertexs[edgeGroupInfosvertexBIndex];
                                            foreach (Edge edgeAtGroupVertA in BaseVertex.GetEdgeArray((BaseVertex)edgeGroupVertA))
                                            {
                                                if ((object)BaseEdge.GetVertA((BaseEdge)edgeAtGroupVertA) == edgeGroupVertB || (object)BaseEdge.GetVertB((BaseEdge)edgeAtGroupVertA) == edgeGroupVertB)
                                                {
                                                    if (this.sceneManager.polygonGroups == null)
                                                    {
                                                        if (localEdgeGroups != null)
                                                        {
                                                            GeneralGroupHolder edgeGroupHolder = new GeneralGroupHolder();
                                                            foreach (int edgeGroupIndex in componentInfo.edgeGroupInfos[index].edgeGroupIndices)
                                                                edgeGroupHolder.groups.Add((object)localEdgeGroups[edgeGroupIndex]);
                                                            edgeAtGroupVertA.edgeGroupHolder = edgeGroupHolder;
                                                        }
                                                    }
                                                    else if (this.sceneManager.edgeGroups.Count > 0 && componentInfo.edgeGroupInfos[index].edgeGroupIndices != null && componentInfo.edgeGroupInfos[index].edgeGroupIndices.Length != 0)
                                                    {
                                                        GeneralGroupHolder edgeGroupHolder = new GeneralGroupHolder();
                                                        foreach (int edgeGroupIndex in componentInfo.edgeGroupInfos[index].edgeGroupIndices)
                                                        {
                                                            if (edgeGroupIndex > -1 && edgeGroupIndex < this.sceneManager.edgeGroups.Count)
                                                            {
                                                                edgeGroupHolder.groups.Add(this.sceneManager.edgeGroups[edgeGroupIndex]);
                                                                ArrayList edgeCharacters = (ArrayList)this.sceneManager.edgeChs[edgeGroupIndex];
                                                                if (!edgeCharacters.Contains((object)character))
                                                                    edgeCharacters.Add((object)character);
                                                            }
                                                        }
                                                        if (edgeGroupHolder.groups.Count > 0)
                                                            edgeAtGroupVertA.edgeGroupHolder = edgeGroupHolder;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Both run after all topology, cleanup and edge attributes are in
                            // place.
                            loadedComponent.CleanUpStrayVertices();
                            loadedComponent.UpdateVertexPolygonHiddenState();
                            // When autoSubdCrease is set on the holder, normals are updated for
                            // every vertex of the component.
                            if (loadedComponent.characterHolder.autoSubdCrease)
                            {
                                ArrayList upatingVerts = new ArrayList();
                                foreach (Vertex ar_Vertex in loadedComponent.ar_Vertexs)
                                    upatingVerts.Add((object)ar_Vertex);
                                loadedComponent.UpdateNormals(upatingVerts);
                            }
                            // Subdivision is skipped when the saved level is 0 or the loading
                            // options ignore it. The even-edge-spacing setting is a static value:
                            // a positive saved flag turns it on, a negative one off, and 0
                            // restores the saved default. It therefore also affects later
                            // subdivisions.
                            if (componentInfosubdivisionLevel > 0 && !ModelDesigner.SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.IgnoreSubdOnloading)
                            {
                                if (subdivToggleLevel != 0)
                                    AnimationDesignGraphicWindow.evenEdgeSpacingOnCreaseSubdivision = subdivToggleLevel > 0;
                                else
                                    AnimationDesignGraphicWindow.evenEdgeSpacingOnCreaseSubdivision = AnimationDesignGraphicWindow.evenEdgeSpacingOnCreaseSubdivisionSave;
                                Component dividedComponent;
                                // The base component records the level, and from here on
                                // loadedComponent refers to the subdivided result, which is the
                                // one added to the character.
                                Component.SubDivideComponent(loadedComponent, componentInfosubdivisionLevel, out dividedComponent);
                                loadedComponent.stateSubdivisionLevel = componentInfosubdivisionLevel;
                                loadedComponent = dividedComponent;
                            }
                            character.components.Add((object)loadedComponent);
                            // The mesh is built (and its normals computed) before the saved
                            // normals are applied, as the other loaders do.
                            loadedComponent.UpdateMesh();
                            // With no saved normals, custom normals are turned off and the
                            // custom-normal info is synchronized to match.
                            if (savedNormals == null || savedNormals.Count == 0)
                            {
                                loadedComponent.normalsModified = false;
                                BaseComponent.SynclonizeCustomNormalInfo((BaseComponent)loadedComponent);
                            }
                            if (!componentInfo.individualVertexNormalCustomizedInfoFound)
                            {
                                // Without per-vertex customization info, any saved normals mark
                                // the whole component as modified and are applied to the base
                                // mesh.
                                if (savedNormals != null && savedNormals.Count > 0)
                                {
                                    loadedComponent.normalsModified = true;
                                    BaseComponent.SynclonizeCustomNormalInfo((BaseComponent)loadedComponent);
                                    loadedComponent.baseMeshComponent.ApplyNormals(savedNormals);
                                }
                            }
                            else
                            {
                                // With per-vertex info, the saved normals are applied, and the
                                // modified flag is cleared again if no vertex is marked
                                // normalCustomized.
                                loadedComponent.baseMeshComponent.ApplyNormals(savedNormals);
                                if (loadedComponent.normalsModified)
                                {
                                    bool anyNormalCustomized = false;
                                    foreach (Vertex ar_Vertex in loadedComponent.ar_Vertexs)
                                    {
                                        if (ar_Vertex.normalCustomized)
                                        {
                                            anyNormalCustomized = true;
                                            break;
                                        }
                                    }
                                    if (!anyNormalCustomized)
                                    {
                                        loadedComponent.normalsModified = false;
                                        BaseComponent.SynclonizeCustomNormalInfo((BaseComponent)loadedComponent);
                                    }
                                }
                            }
                            // Face bindings are copied by reference only when at least one bound
                            // character name was saved.
                            if (componentInfo.modelComponentFaceBaryBindingInfo != null && componentInfo.modelComponentFaceBaryBindingInfo.faceBaryBindingInfoCharacterNames != null && componentInfo.modelComponentFaceBaryBindingInfo.faceBaryBindingInfoCharacterNames.Count > 0)
                            {
                                loadedComponent.baseMeshComponent.faceBaryBindingInfoCharacterNames = componentInfo.modelComponentFaceBaryBindingInfo.faceBaryBindingInfoCharacterNames;
                                loadedComponent.baseMeshComponent.faceBaryBindingInfoComponentNames = componentInfo.modelComponentFaceBaryBindingInfo.faceBaryBindingInfoComponentNames;
                                loadedComponent.baseMeshComponent.rAr_FaceBaryBindingInfo = componentInfo.modelComponentFaceBaryBindingInfo.rAr_FaceBaryBindingInfos;
                                loadedComponent.baseMeshComponent.rAr_FaceBaryBindingDirectionInfo = componentInfo.modelComponentFaceBaryBindingInfo.rAr_FaceBaryBindingDirectionInfos;
                            }
                            if (componentInfo.modelComponentVertexBaryBindingInfo != null && componentInfo.modelComponentVertexBaryBindingInfo.vertexBaryBindingInfoCharacterName != null)
                            {
                                // Original positions saved in world space are moved into the
                                // component's frame space with the inverse of the frame's combined
                                // matrix. This rewrites the array inside componentInfo, which is
                                // then shared with the base mesh.
                                if (componentInfo.modelComponentVertexBaryBindingInfo.isOriginalPosInWorldSpace && componentInfo.modelComponentVertexBaryBindingInfo.ar_VertexBaryBindingInfos != null)
                                {
                                    Matrix worldToFrameMatrix = Matrix.Invert(loadedComponent.frame.CombinedTransformationMatrix);
                                    for (int index = 0; index < componentInfo.modelComponentVertexBaryBindingInfo.ar_VertexBaryBindingInfos.Length; ++index)
                                        componentInfo.modelComponentVertexBaryBindingInfo.ar_VertexBaryBindingInfos[index].vPosOriginal = Vector3.TransformCoordinate(componentInfo.modelComponentVertexBaryBindingInfo.ar_VertexBaryBindingInfos[index].vPosOriginal, worldToFrameMatrix);
                                }
                                loadedComponent.baseMeshComponent.ar_VertexBaryBindingInfos = componentInfo.modelComponentVertexBaryBindingInfo.ar_VertexBaryBindingInfos;
                                loadedComponent.baseMeshComponent.vertexBaryBindingInfoCharacterName = componentInfo.modelComponentVertexBaryBindingInfo.vertexBaryBindingInfoCharacterName;
                                loadedComponent.baseMeshComponent.vertexBaryBindingInfoComponentName = componentInfo.modelComponentVertexBaryBindingInfo.vertexBaryBindingInfoComponentName;
                            }
                        }
                    }
                    // A character that ends up with no components gets its profile data computed
                    // instead.
                    if (character.components.Count == 0)
                        character.ComputeProfileData();
                    // Runs after every component is attached to its frame.
                    Character.SetupHelpingFrameInfos(character.CharacterObject);
                    // Called only after the last read from modelInfo, so nothing above sees its
                    // geometry cleared.
                    modelInfo.ClearGeoContents();
                }
            }
        }
	}
}
