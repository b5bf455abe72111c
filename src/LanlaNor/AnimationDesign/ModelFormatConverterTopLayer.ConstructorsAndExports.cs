using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            /// <summary>A converter of the designer's scene: models are built for it and use its window.</summary>
            public ModelFormatConverterTopLayer(ModelDesigner modelDesigner)
            {
                this.modelDesigner = modelDesigner;
                this.graphicWindow = modelDesigner.graphicWindow;
            }

            /// <summary>A converter of the object library, which has the window but no designer.</summary>
            protected ModelFormatConverterTopLayer(BaseGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }

            #region scene import / export

            /// <summary>
            /// Reads an OBJ file into scene objects, one per file object that has faces, scaled by
            /// scale and turned from the options' OBJ import up axis into the program's space,
            /// named as in the file (or after the file) under a name not among names (by default
            /// those of the scene's objects). Empty list when the file has no faces. With the options'
            /// Ignore materials in file every face gets the default material.
            /// </summary>
            public ArrayList ImportOBJ(string fileName, float scale, ArrayList names = null)
            {
                bool ignoreMaterials = SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.objImport_ignoreMaterialsInFile;
                SkinMaterial smIn = ignoreMaterials ? CreateBasicObjectOp.GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials) : new SkinMaterial("Default");
                bool objectNameExistsInFile;
                Object_OBJ object_OBJ = this.ReadOBJ(this.graphicWindow, fileName, null, out objectNameExistsInFile, smIn);
                ArrayList characters = new ArrayList();
                if (object_OBJ == null)
                {
                    return characters;
                }
                ToFaceLists(object_OBJ, ignoreMaterials);
                string baseName = AnimationStorer.GetFileNameNoExtensionFromFullName(fileName);
                if (names == null)
                {
                    names = modelDesigner.AllExitingCharacterNames;
                }
                for (int i = 0; i < object_OBJ.objectNames.Count; i++)
                {
                    ArrayList faces = (ArrayList)object_OBJ.ar_arFaceIndices[i];
                    if (faces == null || faces.Count == 0)
                    {
                        continue;
                    }
                    string name = My3DUtil.GetUniqueName(names, objectNameExistsInFile ? (string)object_OBJ.objectNames[i] : baseName);
                    names.Add(name);
                    characters.Add(this.ConvertOBJObjectToCharacterHolder(object_OBJ, i, name, scale, smIn, false));
                }
                return characters;
            }

            /// <summary>
            /// The scene reader keeps each object's faces as FaceInts arrays with per-face numbers;
            /// BuildComponentFromOBJ reads them as the library reader gives them: lists of index
            /// arrays, smoothing groups, group lists and materials (none with ignoreMaterials), over
            /// one point list.
            /// </summary>
            private static void ToFaceLists(Object_OBJ obj, bool ignoreMaterials)
            {
                obj.vPoints = (Vector3[])obj.ar_vPoints[0];
                obj.vTexturePoints = (Vector3[])obj.ar_vTexturePoints[0];
                obj.vNormals = (Vector3[])obj.ar_vNormals[0];
                for (int i = 0; i < obj.objectNames.Count; i++)
                {
                    FaceInts[] faces = (FaceInts[])obj.ar_arFaceIndices[i], uvws = (FaceInts[])obj.ar_arFaceUVWs[i], normals = (FaceInts[])obj.ar_arFaceNormals[i];
                    int[] smooth = (int[])obj.ar_faceSmoothGroups[i], groups = (int[])obj.ar_arPolyGroups[i], materials = (int[])obj.ar_faceMaterials[i];
                    ArrayList existingGroups = (ArrayList)obj.ar_existingPolyGroups[i];
                    ArrayList lFaces = new ArrayList(), lUVWs = new ArrayList(), lNormals = new ArrayList(), lSmooth = new ArrayList(), lGroups = new ArrayList(), lMaterials = new ArrayList();
                    for (int f = 0; faces != null && f < faces.Length; f++)
                    {
                        lFaces.Add(FaceInts.GetPoints(ref faces[f]));
                        lUVWs.Add(uvws != null ? FaceInts.GetPoints(ref uvws[f]) : null);
                        lNormals.Add(normals != null ? FaceInts.GetPoints(ref normals[f]) : null);
                        lSmooth.Add(smooth != null ? smooth[f] : 0);
                        lGroups.Add(groups != null && groups[f] > -1 ? new ArrayList { existingGroups[groups[f]] } : null);
                        int m = materials != null && !ignoreMaterials ? materials[f] : 0;
                        lMaterials.Add(m > 0 ? obj.skinMaterials[m - 1] : (m < 0 ? obj.skinMaterialsInPending[-m - 1] : null));
                    }
                    obj.ar_arFaceIndices[i] = lFaces;
                    obj.ar_arFaceUVWs[i] = lUVWs;
                    obj.ar_arFaceNormals[i] = lNormals;
                    obj.ar_faceSmoothGroups[i] = lSmooth;
                    obj.ar_arPolyGroups[i] = lGroups;
                    obj.ar_faceMaterials[i] = lMaterials;
                }
            }

            /// <summary>
            /// Writes the holders' meshes to one 3DS file: a node per mesh under an unwritten root,
            /// points in file space (Z up, right-handed), triangles fanned from each polygon's first
            /// vertex, smoothing flags and faces bundled by material. With exportTexture the points
            /// are split by texture coordinate and the textures are copied beside the file.
            /// The library keeps Direct3D's v, written as 1 - v; scene objects (fromScene) keep
            /// the file's v, written as it is.
            /// </summary>
            public void Export3ds(ArrayList characterHolders, string fileName, bool exportTexture, bool fromScene = false)
            {
                // Swapping Y and Z is its own inverse; the importer applies the same matrix.
                Matrix axis = Matrix.Identity;
                axis.M22 = 0f; axis.M23 = 1f;
                axis.M32 = 1f; axis.M33 = 0f;

                Object_3ds object_3ds = new Object_3ds();
                object_3ds.filename = fileName;
                object_3ds.rootFrame = new FrameDerived();
                object_3ds.rootFrame.Name = "Root";
                object_3ds.rootFrame.TransformationMatrix = Matrix.Identity;
                object_3ds.rootFrame.CombinedTransformationMatrix = Matrix.Identity;
                ArrayList meshNames = new ArrayList();
                string folder = AnimationStorer.GetFilePathFromFileFullName(fileName);

                foreach (BaseCharacterHolder characterHolder in characterHolders)
                {
                    ArrayList usedMaterials = new ArrayList();
                    foreach (BaseComponent component in characterHolder.components)
                    {
                        if (component.ar_Polys == null || component.totalNumPolys == 0)
                        {
                            continue;
                        }
                        Matrix world = component.frame.CombinedTransformationMatrix;
                        Mesh_3ds mesh = new Mesh_3ds();
                        mesh.name = My3DUtil.GetUniqueName(meshNames, component.Name);
                        meshNames.Add(mesh.name);

                        FrameDerived frame = new FrameDerived();
                        frame.Name = mesh.name;
                        FrameDerived.AppendChild(object_3ds.rootFrame, frame);
                        frame.TransformationMatrix = axis * world * axis;
                        frame.CombinedTransformationMatrix = frame.TransformationMatrix;
                        frame.transformPrev = frame.TransformationMatrix;
                        mesh.frame_3ds = new Frame_3ds();
                        mesh.frame_3ds.frame = frame;

                        ArrayList points = new ArrayList();
                        ArrayList us = new ArrayList();
                        ArrayList vs = new ArrayList();
                        Hashtable pointIndex = new Hashtable();
                        ArrayList faceIndices = new ArrayList();
                        ArrayList faceSmooths = new ArrayList();
                        Hashtable materialFaces = new Hashtable();
                        ArrayList materials = new ArrayList();
                        foreach (BasePolygon poly in component.ar_Polys)
                        {
                            if (poly == null)
                            {
                                continue;
                            }
                            BaseVertex[] vertexs = BasePolygon.GetVertexArray(poly);
                            int[] corners = new int[vertexs.Length];
                            for (int i = 0; i < vertexs.Length; i++)
                            {
                                BaseVertex vertex = vertexs[i];
                                int vag = 0;
                                float u = 0f, v = 0f;
                                if (exportTexture)
                                {
                                    GetTextureCoord(vertex, poly, out vag, out u, out v);
                                }
                                string key = vertex.vertexIndexInArray + "/" + vag;
                                if (pointIndex[key] == null)
                                {
                                    pointIndex[key] = points.Count;
                                    points.Add(Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, world * axis));
                                    us.Add(u);
                                    vs.Add(fromScene ? v : 1f - v);
                                }
                                corners[i] = (int)pointIndex[key];
                            }
                            SkinMaterial material = poly.skinMaterial != null ? poly.skinMaterial : SkinMaterial.DefaultMaterial;
                            ArrayList bundle = (ArrayList)materialFaces[material];
                            if (bundle == null)
                            {
                                bundle = new ArrayList();
                                materialFaces[material] = bundle;
                                materials.Add(material);
                            }
                            // The axis swap mirrors the mesh, so every triangle is written reversed.
                            for (int i = 1; i + 1 < corners.Length; i++)
                            {
                                bundle.Add((ushort)(faceIndices.Count / 3));
                                faceIndices.Add(corners[0]);
                                faceIndices.Add(corners[i + 1]);
                                faceIndices.Add(corners[i]);
                                faceSmooths.Add(poly.smoothFlags);
                            }
                        }
                        mesh.points = (Vector3[])points.ToArray(typeof(Vector3));
                        if (exportTexture)
                        {
                            mesh.mappingUs = (float[])us.ToArray(typeof(float));
                            mesh.mappingVs = (float[])vs.ToArray(typeof(float));
                        }
                        mesh.faceIndices = (int[])faceIndices.ToArray(typeof(int));
                        mesh.faceSmooths = (int[])faceSmooths.ToArray(typeof(int));
                        foreach (SkinMaterial material in materials)
                        {
                            MaterialFaceBundle_3ds bundle = new MaterialFaceBundle_3ds();
                            bundle.materialName = material.name;
                            bundle.faceIndcies = (ushort[])((ArrayList)materialFaces[material]).ToArray(typeof(ushort));
                            mesh.materialFaceBundles.Add(bundle);
                            if (!object_3ds.skinMaterials.Contains(material))
                            {
                                object_3ds.skinMaterials.Add(material);
                            }
                            if (!usedMaterials.Contains(material))
                            {
                                usedMaterials.Add(material);
                            }
                        }
                        object_3ds.meshes.Add(mesh);
                    }
                    if (exportTexture)
                    {
                        CopyTextureFiles(characterHolder, usedMaterials, folder);
                    }
                }

                using (FileStream st = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
                {
                    BinaryWriter writer = new BinaryWriter(st, Encoding.Default);
                    ChunkInfo_3ds mainInfo = this.WriteChunkInfoStart((short)ChunkType.MAIN3DS, st, writer);
                    this.WriteMainChunk(object_3ds, st, writer);
                    this.WriteChunkInfoEnd(mainInfo, st, writer);
                    writer.Flush();
                }
            }

            /// <summary>
            /// The texture coordinate the vertex has in the polygon, and the number of its
            /// attaching group (0 when none contains the polygon).
            /// </summary>
            private static void GetTextureCoord(BaseVertex vertex, BasePolygon poly, out int vag, out float u, out float v)
            {
                BaseComponent component = vertex.component;
                int index = vertex.vertexIndexInArray;
                vag = 0;
                u = component.ar_VertexAttachingGroupInfos[index].attachingGroup0.u;
                v = component.ar_VertexAttachingGroupInfos[index].attachingGroup0.v;
                if (VertexAttachingGroup.ContainsPoly(ref component.ar_VertexSmoothGroupInfos[index].smoothGroup0, ref component.ar_VertexAttachingGroupInfos[index].attachingGroup0, poly))
                {
                    return;
                }
                for (int j = 1; j < component.ar_VertexAttachingGroupInfos[index].numAttachingGroups; j++)
                {
                    if (VertexAttachingGroup.ContainsPoly(ref component.ar_VertexAttachingGroupInfos[index].attachingGroupsExtended[j - 1], poly))
                    {
                        vag = j;
                        u = component.ar_VertexAttachingGroupInfos[index].attachingGroupsExtended[j - 1].u;
                        v = component.ar_VertexAttachingGroupInfos[index].attachingGroupsExtended[j - 1].v;
                        return;
                    }
                }
            }

            /// <summary>
            /// Puts the materials' texture files into folder under their fileNameOnObject: a scene
            /// object (characterID -1) copies them from their original files, a library model takes
            /// them from its stored source. Failures are shown only in debug mode.
            /// </summary>
            internal static void CopyTextureFiles(BaseCharacterHolder characterHolder, ArrayList materials, string folder)
            {
                ArrayList fileNames = null, fileBuffers = null, bufLens = null;
                if (characterHolder.CharacterObject.characterID != -1)
                {
                    AnimationStorer.CharacterSourceClerk.GetTextureFileInfo(characterHolder.CharacterObject.characterID, characterHolder.CharacterObject.meshID, out fileNames, out fileBuffers, out bufLens);
                }
                foreach (SkinMaterial material in materials)
                {
                    if (material.fileNameOnObject == null)
                    {
                        continue;
                    }
                    try
                    {
                        if (fileNames == null)
                        {
                            // a texture already in folder stays as it is: Mono empties a file copied onto itself
                            if (material.fileNameOriginal != null && File.Exists(material.fileNameOriginal)
                                && Path.GetFullPath(material.fileNameOriginal) != Path.GetFullPath(folder + material.fileNameOnObject))
                            {
                                File.Copy(material.fileNameOriginal, folder + material.fileNameOnObject, true);
                            }
                            continue;
                        }
                        int i = fileNames.IndexOf(material.fileNameOnSource != null ? material.fileNameOnSource : material.fileNameOnObject);
                        if (i >= 0)
                        {
                            File.WriteAllBytes(folder + material.fileNameOnObject, (byte[])fileBuffers[i]);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
            }

            #endregion

            #region library export

            /// <summary>
            /// Asks for a file and writes the stored model there in the format of extensionWithDot
            /// through write. The model is loaded for export and dropped afterwards.
            /// </summary>
            protected void ExportLibraryModel(Form activatingForm, int characterID, string characterName, string extensionWithDot, bool exportTexture, Action<BaseCharacterHolder, string> write)
            {
                MySaveFileDialog mySaveFileDialog = new MySaveFileDialog(characterName, this.graphicWindow, null, true, AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\My Models", extensionWithDot + " files (*" + extensionWithDot + ")|*" + extensionWithDot, 0, false);
                if (mySaveFileDialog.ShowMyDialog() != DialogResult.OK)
                {
                    return;
                }
                string fileName = AnimationStorer.CorrectFileName(mySaveFileDialog.FileName, extensionWithDot);
                Cursor formCursor = activatingForm.Cursor;
                Cursor mainFormCursor = this.graphicWindow.mainForm.Cursor;
                activatingForm.Cursor = Cursors.WaitCursor;
                this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
                try
                {
                    LanlaNor.FileManagerTwoPointThree.CharacterMediaFile mf;
                    BaseCharacterHolder characterHolder = AnimationStorer.CreateCharacterHolderFromFile(this.graphicWindow, characterID, true, false, false, exportTexture, out mf, exportTexture);
                    if (characterHolder == null)
                    {
                        throw new Exception("The model could not be loaded.");
                    }
                    characterHolder.CharacterObject.UpdateFrameMatrices();
                    write(characterHolder, fileName);
                    MessageBox.Show("Exporting completed.", "Exporting", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (Exception ex)
                {
                    if (this.graphicWindow.Debuging)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    MessageBox.Show("Exporting failed.", "Exporting", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                finally
                {
                    activatingForm.Cursor = formCursor;
                    this.graphicWindow.mainForm.Cursor = mainFormCursor;
                }
            }

            /// <summary>Exports a stored mesh model to a 3DS file the user picks.</summary>
            public void ExportTo3ds(Form activatingForm, int characterID, string characterName, bool exportTexture)
            {
                this.ExportLibraryModel(activatingForm, characterID, characterName, ".3ds", exportTexture,
                    (characterHolder, fileName) => this.Export3ds(new ArrayList { characterHolder }, fileName, exportTexture));
            }

            /// <summary>
            /// Exports a stored mesh model to an .md5mesh file the user picks, with its textures
            /// beside it; no animation is written (no animation set is chosen here).
            /// </summary>
            public void ExportToMD5(bool productRegistered, string generatorName, Form activatingForm, int characterID, string characterName,
                string studioName, string projectName, string groupName)
            {
                this.ExportLibraryModel(activatingForm, characterID, characterName, ".md5mesh", true, (characterHolder, fileName) =>
                {
                    Hashtable frame_name_talble, frame_component_table, component_name_talble, skinMaterial_name_talble, txFileName_imageName_table, txFileName_txFilenameNew_table;
                    ArrayList usedMaterials;
                    BaseCharacterHolder.CollectCommonExportingData(characterHolder, false, out frame_name_talble, out frame_component_table, out component_name_talble,
                        out skinMaterial_name_talble, out txFileName_imageName_table, out txFileName_txFilenameNew_table, out usedMaterials);
                    MD5Exporter.exportMiscInfo = new MD5Exporter.ExportMiscInfo();
                    MD5Exporter.exportMiscInfo.productRegistered = productRegistered;
                    MD5Exporter.exportMiscInfo.characterHolder = characterHolder;
                    MD5Exporter.exportMiscInfo.txFileName_txFilenameNew_table = txFileName_txFilenameNew_table;
                    // A holder loaded for export keeps no built meshes, so its frames' bone nature
                    // (sorted out before the parts were attached) took each part's frame for an end
                    // (virtual) bone, which then had no joint; the parts' frames carry meshes.
                    // Its meshes are built again for MD5, which keeps their face indices (exportToMD5).
                    characterHolder.exportToMD5 = true;
                    foreach (BaseComponent component in characterHolder.components)
                    {
                        component.frame.hasMesh = true;
                        component.UpdateMesh(this.graphicWindow);
                    }
                    Character.SetBoneNature(characterHolder.CharacterObject);
                    Character.SetVirtualBone(characterHolder.CharacterObject);
                    new Object_md5(this.graphicWindow, fileName).Export();
                });
            }


            /// <summary>
            /// Exports a stored mesh model with its skeleton and skinning to a Collada file the user
            /// picks, using the up axis, rotation style, unit and face style last chosen in the
            /// Collada export options, with the textures beside it. No animation is written.
            /// </summary>
            public void ExportToCollada(bool productRegistered, string generatorName, Form activatingForm, int characterID, string characterName,
                string studioName, string projectName, string groupName)
            {
                ColladaExportForm.CustInfo custInfo = ColladaExportForm.custInfo != null ? ColladaExportForm.custInfo : new ColladaExportForm.CustInfo();
                this.ExportLibraryModel(activatingForm, characterID, characterName, ".dae", true, (characterHolder, fileName) =>
                {
                    Collada.ExportMiscInfo info = CreateColladaExportInfo(characterHolder, false, custInfo.polylist, custInfo.rotationStyleIndex, custInfo.upAxisIndex);
                    // The stored model has the program's space and Direct3D's v: as the library's OBJ
                    // export does, its points turn into the file's right-handed space of the up axis
                    // (the writer writes them in their frame's space, so the frames turn with them,
                    // as in the scene's ExportToColladaFile) and v turns back to the file's.
                    Matrix convertTo = GetConvertMatrix(info.upAxisType);
                    Matrix convertFrom = Matrix.Invert(convertTo);
                    foreach (BaseComponent component in characterHolder.components)
                    {
                        TransformComponentPoints(component, convertFrom);
                        // Every up axis's turn is a mirror, so the winding turns, as in the OBJ export.
                        foreach (BasePolygon poly in component.ar_Polys)
                        {
                            if (poly != null)
                            {
                                ReverseWinding(poly);
                            }
                        }
                        foreach (BaseVertex vertex in component.ar_Vertexs)
                        {
                            for (int j = 0; vertex != null && j < component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; j++)
                            {
                                Vector2 uv = BaseVertex.GetUVValue(vertex, j);
                                BaseVertex.AssignUVValue(vertex, j, uv.X, 1f - uv.Y);
                            }
                        }
                    }
                    foreach (FrameDerived frame in characterHolder.CharacterObject.allFrames)
                    {
                        frame.TransformMatrixPrev = frame.TransformationMatrix = convertTo * frame.TransformMatrixPrev * convertFrom;
                        frame.CombinedTransformationMatrix = convertTo * frame.CombinedTransformationMatrix * convertFrom;
                    }
                    info.exportTexture = true;
                    info.exportGrouping = true;
                    info.traditionalAnimationScaling = custInfo.animationScalingStyleIndex == 0;
                    Collada.exportMiscInfo = info;
                    string[] unitNames = { "centimeter", "meter", "inch", "foot" };
                    new Collada().Export(fileName, generatorName, unitNames[Math.Max(0, Math.Min(3, custInfo.meterNameIndex))], custInfo.meterValue);

                    // The images refer to the texture files by their new names, written beside the file.
                    ArrayList textureFileNames, textureFileContents, textureFullFilePaths;
                    AnimationStorer.CharacterSourceClerk.GetTextureFileInfo(characterHolder.CharacterObject.characterID, characterHolder.CharacterObject.meshID, out textureFileNames, out textureFileContents, out textureFullFilePaths);
                    string folder = AnimationStorer.GetFilePathFromFileFullName(fileName);
                    for (int i = 0; i < textureFileNames.Count; i++)
                    {
                        string newName = (string)info.txFileName_txFilenameNew_table[(string)textureFileNames[i]];
                        if (newName != null && textureFileContents[i] != null)
                        {
                            File.WriteAllBytes(folder + newName, (byte[])textureFileContents[i]);
                        }
                    }
                });
            }

            /// <summary>
            /// Exports a stored mesh model to a Valve SMD reference file the user picks (Z up): its
            /// frames as nodes, their rest pose as the skeleton at time 0, and its polygons fanned
            /// into triangles, each corner bound to its part's frame; textures go beside it.
            /// </summary>
            public void ExportToSMD(bool productRegistered, string generatorName, Form activatingForm, int characterID, string characterName,
                string studioName, string projectName, string groupName)
            {
                this.ExportLibraryModel(activatingForm, characterID, characterName, ".smd", true, (characterHolder, fileName) =>
                {
                    Matrix axis = Matrix.Identity;
                    axis.M22 = 0f; axis.M23 = 1f;
                    axis.M32 = 1f; axis.M33 = 0f;
                    ArrayList frames = new ArrayList(characterHolder.CharacterObject.allFrames);
                    ArrayList usedMaterials = new ArrayList();
                    using (StreamWriter sw = new StreamWriter(fileName, false, Encoding.ASCII))
                    {
                        sw.WriteLine("version 1");
                        sw.WriteLine("nodes");
                        for (int i = 0; i < frames.Count; i++)
                        {
                            FrameDerived frame = (FrameDerived)frames[i];
                            sw.WriteLine(i + " \"" + frame.Name + "\" " + frames.IndexOf(frame.parentFrame));
                        }
                        sw.WriteLine("end");
                        sw.WriteLine("skeleton");
                        sw.WriteLine("time 0");
                        for (int i = 0; i < frames.Count; i++)
                        {
                            FrameDerived frame = (FrameDerived)frames[i];
                            Matrix m = frame.parentFrame == null ? frame.CombinedTransformationMatrix : frame.TransformationMatrix;
                            m = axis * m * axis;
                            Matrix r = My3DUtil.NormalizeMatrix(m);
                            // The rotation is taken as X, then Y, then Z: m = Rx * Ry * Rz (row vectors).
                            float ry = (float)Math.Asin(Math.Max(-1f, Math.Min(1f, -r.M13)));
                            float rz = (float)Math.Atan2(r.M12, r.M11);
                            float rx = (float)Math.Atan2(r.M23, r.M33);
                            sw.WriteLine(i + " " + GetNoneTrimedFloatString(m.M41) + " " + GetNoneTrimedFloatString(m.M42) + " " + GetNoneTrimedFloatString(m.M43) + " " +
                                GetNoneTrimedFloatString(rx) + " " + GetNoneTrimedFloatString(ry) + " " + GetNoneTrimedFloatString(rz));
                        }
                        sw.WriteLine("end");
                        sw.WriteLine("triangles");
                        foreach (BaseComponent component in characterHolder.components)
                        {
                            Matrix world = component.frame.CombinedTransformationMatrix * axis;
                            int bone = frames.IndexOf(component.frame);
                            foreach (BasePolygon poly in component.ar_Polys)
                            {
                                if (poly == null)
                                {
                                    continue;
                                }
                                SkinMaterial material = poly.skinMaterial != null ? poly.skinMaterial : SkinMaterial.DefaultMaterial;
                                if (!usedMaterials.Contains(material))
                                {
                                    usedMaterials.Add(material);
                                }
                                string materialName = material.fileNameOnObject != null ? material.fileNameOnObject : material.name + ".bmp";
                                BaseVertex[] vertexs = BasePolygon.GetVertexArray(poly);
                                // The axis swap mirrors the mesh, so every triangle is written reversed.
                                for (int i = 1; i + 1 < vertexs.Length; i++)
                                {
                                    sw.WriteLine(materialName);
                                    foreach (BaseVertex vertex in new BaseVertex[] { vertexs[0], vertexs[i + 1], vertexs[i] })
                                    {
                                        int vag;
                                        float u, v;
                                        GetTextureCoord(vertex, poly, out vag, out u, out v);
                                        Vector3 p = Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, world);
                                        Vector3 n = My3DUtil.NormalizeVector3(Vector3.TransformNormal(VertexNormalInPolygon(vertex, poly), world));
                                        sw.WriteLine(bone + " " + GetNoneTrimedFloatString(p.X) + " " + GetNoneTrimedFloatString(p.Y) + " " + GetNoneTrimedFloatString(p.Z) + " " +
                                            GetNoneTrimedFloatString(n.X) + " " + GetNoneTrimedFloatString(n.Y) + " " + GetNoneTrimedFloatString(n.Z) + " " +
                                            GetNoneTrimedFloatString(u) + " " + GetNoneTrimedFloatString(1f - v));
                                    }
                                }
                            }
                        }
                        sw.WriteLine("end");
                    }
                    CopyTextureFiles(characterHolder, usedMaterials, AnimationStorer.GetFilePathFromFileFullName(fileName));
                });
            }

            private partial class Collada
            {
                /// <summary>
                /// Writes the document of exportMiscInfo: the asset (tool, dates, unit as "value
                /// units per scene unit", up axis), the image, material, effect, geometry, controller
                /// and (for a scene) light libraries, the visual scene and the scene that uses it.
                /// </summary>
                public void Export(string fileName, string generatorName, string unitName, string unitValue)
                {
                    float value;
                    if (!float.TryParse(unitValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) || value <= 0f)
                    {
                        value = 1f;
                    }
                    float meterPerUnit = (unitName == "centimeter" ? 0.01f : unitName == "inch" ? 0.0254f : unitName == "foot" ? 0.3048f : 1f) * value;
                    using (System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(fileName, Encoding.UTF8))
                    {
                        writer.Formatting = System.Xml.Formatting.Indented;
                        writer.WriteStartDocument();
                        writer.WriteStartElement("COLLADA", "http://www.collada.org/2005/11/COLLADASchema");
                        writer.WriteAttributeString("version", "1.4.1");

                        writer.WriteStartElement("asset");
                        writer.WriteStartElement("contributor");
                        if (!string.IsNullOrEmpty(exportMiscInfo.author))
                        {
                            writer.WriteElementString("author", exportMiscInfo.author);
                        }
                        writer.WriteElementString("authoring_tool", generatorName);
                        writer.WriteEndElement();
                        string now = DateTime.Now.ToString("s");
                        writer.WriteElementString("created", now);
                        writer.WriteElementString("modified", now);
                        writer.WriteStartElement("unit");
                        writer.WriteAttributeString("name", unitName);
                        writer.WriteAttributeString("meter", GetTrimedFloatString(meterPerUnit));
                        writer.WriteEndElement();
                        writer.WriteElementString("up_axis", exportMiscInfo.upAxisType.ToString());
                        writer.WriteEndElement();

                        Write_library_images_Element(writer);
                        Write_library_materials_Element(writer);
                        Write_library_effects_Element(writer);
                        if (exportMiscInfo.forSceneExporting)
                        {
                            Write_library_lights_Element(writer);
                        }
                        else
                        {
                            Write_library_geometries_Element(writer);
                            Write_library_controllers_Element(writer);
                        }
                        Write_library_visual_scenes_Element(writer);

                        writer.WriteStartElement("scene");
                        writer.WriteStartElement("instance_visual_scene");
                        writer.WriteAttributeString("url", "#DefaultScene");
                        writer.WriteEndElement();
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                }
            }
            #endregion
        }
    }
}
