using System;
using System.Collections;
using System.Data;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            #region OBJ objects
            /// <summary>
            /// Builds the mesh of one OBJ object on the frame: positions (times scale), polygons
            /// with their material (smIn for faces without one), polygon groups, smoothing groups
            /// (by the file's normals when it has them, else by its "s" groups) and texture
            /// coordinates. A CC3 style object keeps the file's point order. usedSkinMaterial tells
            /// whether smIn was given to some face; the object lists the faces' materials.
            /// </summary>
            protected void BuildComponentFromOBJ(BaseCharacterHolder characterHolder, FrameDerived frame, float scale,
                Object_OBJ object_OBJ, int index, SkinMaterial smIn, bool isCC3Style, out bool usedSkinMaterial)
            {
                usedSkinMaterial = false;
                ArrayList faces = (ArrayList)object_OBJ.ar_arFaceIndices[index];
                ArrayList faceUVWs = (ArrayList)object_OBJ.ar_arFaceUVWs[index];
                ArrayList faceNormals = (ArrayList)object_OBJ.ar_arFaceNormals[index];
                ArrayList faceSmoothGroups = (ArrayList)object_OBJ.ar_faceSmoothGroups[index];
                ArrayList polyGroups = (ArrayList)object_OBJ.ar_arPolyGroups[index];
                ArrayList faceMaterials = (ArrayList)object_OBJ.ar_faceMaterials[index];

                if (frame.MeshContainer == null)
                {
                    frame.MeshContainer = BaseCharacterHolder.CreateNewMeshContainer(false, (AbstractGraphicWindow)this.graphicWindow);
                }
                BaseComponent component;
                if (characterHolder is CharacterHolder)
                {
                    Component meshComponent = new Component();
                    meshComponent.characterHolder = (CharacterHolder)characterHolder;
                    component = meshComponent;
                }
                else
                {
                    component = new BaseComponent();
                    component.characterHolder = characterHolder;
                }
                characterHolder.components.Add(component);
                component.frame = frame;
                component.Name = frame.Name;
                component.isCC3StyleImport = isCC3Style;

                // The builder rebases the indices in place, so it works on copies.
                ArrayList faceIndices = new ArrayList();
                foreach (int[] face in faces)
                {
                    faceIndices.Add(face.Clone());
                }
                ArrayList[] vertexMappings;
                int[] faceMappings;
                ConstructComponentGeometryContent_OBJ(component, scale, object_OBJ.vPoints, null, null, faceIndices, !isCC3Style,
                    out vertexMappings, out faceMappings);

                // Polygon data.
                for (int f = 0; f < faceIndices.Count; f++)
                {
                    if (faceMappings[f] < 0)
                    {
                        continue;
                    }
                    BasePolygon poly = component.ar_Polys[faceMappings[f]];
                    SkinMaterial material = faceMaterials != null ? faceMaterials[f] as SkinMaterial : null;
                    if (material == null && smIn != null)
                    {
                        material = smIn;
                        usedSkinMaterial = true;
                    }
                    poly.skinMaterial = material;
                    if (material != null)
                    {
                        characterHolder.AddMaterial(material);
                    }
                    ArrayList groups = polyGroups != null ? polyGroups[f] as ArrayList : null;
                    if (groups != null && groups.Count > 0)
                    {
                        poly.polygonGroupHolder = new GeneralGroupHolder();
                        poly.polygonGroupHolder.groups.AddRange(groups);
                    }
                    int smoothGroup = faceSmoothGroups != null ? (int)faceSmoothGroups[f] : 0;
                    poly.smoothFlags = smoothGroup > 0 ? 1 << ((smoothGroup - 1) % 32) : 0;
                }

                // Smoothing and texture groups of each vertex, from the corners it has in the faces.
                for (int k = 0; k < vertexMappings.Length; k++)
                {
                    foreach (int vertexIndex in vertexMappings[k])
                    {
                        BaseVertex vertex = component.ar_Vertexs[vertexIndex];
                        ArrayList polys = BaseVertex.GetAllPolysFromEdges(vertex);
                        if (polys.Count == 0)
                        {
                            continue;
                        }
                        Hashtable poly_normalIndex = new Hashtable();
                        Hashtable poly_uvIndex = new Hashtable();
                        for (int f = 0; f < faceIndices.Count; f++)
                        {
                            if (faceMappings[f] < 0 || !polys.Contains(component.ar_Polys[faceMappings[f]]))
                            {
                                continue;
                            }
                            int corner = Array.IndexOf((int[])faceIndices[f], k);
                            if (corner < 0)
                            {
                                continue;
                            }
                            BasePolygon poly = component.ar_Polys[faceMappings[f]];
                            int[] normalIndices = faceNormals != null ? faceNormals[f] as int[] : null;
                            if (normalIndices != null && object_OBJ.vNormals != null && normalIndices[corner] > -1 && normalIndices[corner] < object_OBJ.vNormals.Length)
                            {
                                poly_normalIndex[poly] = normalIndices[corner];
                            }
                            int[] uvIndices = faceUVWs != null ? faceUVWs[f] as int[] : null;
                            if (uvIndices != null && object_OBJ.vTexturePoints != null && uvIndices[corner] > -1 && uvIndices[corner] < object_OBJ.vTexturePoints.Length)
                            {
                                poly_uvIndex[poly] = uvIndices[corner];
                            }
                        }

                        if (poly_normalIndex.Count == polys.Count)
                        {
                            // Polygons sharing a normal of the file share a smoothing group.
                            BaseVertex.ClearSmoothGroups(vertex);
                            ArrayList smoothGroups = new ArrayList();
                            foreach (ArrayList sameNormal in GroupPolysByIndex(polys, poly_normalIndex))
                            {
                                VertexSmoothGroup sg = new VertexSmoothGroup();
                                sg.normal = object_OBJ.vNormals[(int)poly_normalIndex[sameNormal[0]]];
                                VertexSmoothGroup.AddPolys(ref sg, sameNormal);
                                smoothGroups.Add(sg);
                            }
                            BaseVertex.AddSmoothGroups(vertex, smoothGroups);
                            component.normalsModified = true;
                        }
                        else
                        {
                            BaseVertex.AssignSmoothGroupNew(vertex, new ArrayList(polys));
                        }

                        if (poly_uvIndex.Count == polys.Count)
                        {
                            // Polygons sharing a texture point of the file share a texture group.
                            BaseVertex.ClearAttachingGroups(vertex);
                            ArrayList attachingGroups = new ArrayList();
                            foreach (ArrayList sameUV in GroupPolysByIndex(polys, poly_uvIndex))
                            {
                                Vector3 vt = object_OBJ.vTexturePoints[(int)poly_uvIndex[sameUV[0]]];
                                VertexAttachingGroup ag = new VertexAttachingGroup();
                                ag.u = vt.X;
                                ag.v = vt.Y;
                                VertexAttachingGroup.AddPolys(ref ag, sameUV);
                                attachingGroups.Add(ag);
                            }
                            BaseVertex.AddAttachingGroups(vertex, attachingGroups);
                        }
                        BaseVertex.AssignAttachingSmoothGroup(vertex);
                    }
                }
                component.TidyUpSubobjectArrays();
            }

            /// <summary>The object at index at the world scale, not CC3 style.</summary>
            protected void BuildComponentFromOBJ(BaseCharacterHolder characterHolder, FrameDerived frame,
                Object_OBJ object_OBJ, int index, SkinMaterial smIn, out bool usedSkinMaterial)
            {
                BuildComponentFromOBJ(characterHolder, frame, worldScale, object_OBJ, index, smIn, false, out usedSkinMaterial);
            }

            /// <summary>
            /// Gives the material the texture of its map_Kd line, looked for as written, in the
            /// material file's folder (pathString) and then in alternativeTextureFilePath. The
            /// material then points at a temporary copy of the image and keeps the file name and
            /// the file found, which the scene file keeps and the export copies.
            /// </summary>
            static void CreateTexture(BaseGraphicWindow graphicWindow, string pathString, string alternativeTextureFilePath,
                string textureName, SkinMaterial material)
            {
                string fileName = AnimationStorer.GetFileNameFromFullName(textureName.Trim());
                ArrayList candidates = new ArrayList();
                candidates.Add(textureName.Trim());
                if (!string.IsNullOrEmpty(pathString))
                {
                    candidates.Add(System.IO.Path.Combine(pathString, textureName.Trim()));
                    candidates.Add(System.IO.Path.Combine(pathString, fileName));
                }
                if (!string.IsNullOrEmpty(alternativeTextureFilePath))
                {
                    candidates.Add(System.IO.Path.Combine(alternativeTextureFilePath, fileName));
                }
                foreach (string candidate in candidates)
                {
                    if (!System.IO.File.Exists(candidate))
                    {
                        continue;
                    }
                    byte[] fileContentInBytes;
                    System.Drawing.Bitmap bitmap;
                    bool hasAlphaInformation, hasTransparentPixel;
                    float heightWidthRatio;
                    if (ImageFileFetcher.Fetch(candidate, graphicWindow.device, 64, 64, System.Drawing.Color.Gray, true,
                        out fileContentInBytes, out bitmap, out hasAlphaInformation, out hasTransparentPixel, out heightWidthRatio))
                    {
                        if (bitmap != null)
                        {
                            bitmap.Dispose();
                        }
                        if (fileContentInBytes != null)
                        {
                            material.fileNameOnObject = fileName;
                            material.alphaState |= hasAlphaInformation;
                            material.fileNameOnMachine = AnimationStorer.WriteTemperaryTextureFile(fileContentInBytes);
                            material.fileNameOriginal = System.IO.Path.GetFullPath(candidate);
                        }
                    }
                    return;
                }
            }

            // The polygons split into lists of those with the same index, in first-seen order.
            private static ArrayList GroupPolysByIndex(ArrayList polys, Hashtable poly_index)
            {
                ArrayList lists = new ArrayList();
                Hashtable index_list = new Hashtable();
                foreach (BasePolygon poly in polys)
                {
                    object key = poly_index[poly];
                    ArrayList list = (ArrayList)index_list[key];
                    if (list == null)
                    {
                        list = new ArrayList();
                        index_list[key] = list;
                        lists.Add(list);
                    }
                    list.Add(poly);
                }
                return lists;
            }
            #endregion

            #region common import steps
            /// <summary>
            /// Brings an imported holder into the program's space. With bakeConversion the
            /// conversion matrix goes into the frames and the mesh points (the root stays as it
            /// is); otherwise the root frame takes it on. Data of a right-handed file
            /// (convertRHToLH) has its polygon windings reversed, so front faces stay in front.
            /// With computeNormals the polygon normals are worked out again.
            /// </summary>
            public void DoCommonImportTask(BaseCharacterHolder characterHolder, bool convertRHToLH, Matrix convertMatrix,
                bool bakeConversion, bool computeNormals)
            {
                Character character = characterHolder.CharacterObject;
                if (bakeConversion)
                {
                    ConvertToLeftHandedSystem(character, characterHolder, convertMatrix);
                    foreach (BaseComponent component in characterHolder.components)
                    {
                        TransformComponentPoints(component, convertMatrix);
                    }
                }
                else
                {
                    FrameDerived root = character.frameRoot;
                    root.TransformMatrixPrev = root.TransformMatrixPrev * convertMatrix;
                    root.TransformationMatrix = root.TransformMatrixPrev;
                }

                foreach (BaseComponent component in characterHolder.components)
                {
                    if (convertRHToLH)
                    {
                        foreach (BasePolygon poly in component.ar_Polys)
                        {
                            if (poly != null)
                            {
                                ReverseWinding(poly);
                            }
                        }
                    }
                    if (computeNormals)
                    {
                        for (int i = 0; i < component.ar_PolygonFlags.Length; i++)
                        {
                            component.ar_PolygonFlags[i].normalUpdateFlag = true;
                        }
                        for (int i = 0; i < component.ar_VertexFlags.Length; i++)
                        {
                            component.ar_VertexFlags[i].normalUpdateFlag = true;
                        }
                        component.ComputeNormals();
                    }
                }
                character.UpdateFrameMatrices();
            }

            /// <summary>
            /// Expresses every frame's local matrix in the space the conversion matrix leads to
            /// (inverse(c) * m * c, row vectors). Only the frames change, so it can be applied
            /// again to poses read from the file.
            /// </summary>
            public void ConvertToLeftHandedSystem(Character character, BaseCharacterHolder characterHolder, Matrix convertMatrix)
            {
                Matrix inverse = Matrix.Invert(convertMatrix);
                foreach (FrameDerived frame in GetFrames(character.frameRoot))
                {
                    frame.TransformMatrixPrev = inverse * frame.TransformMatrixPrev * convertMatrix;
                    frame.TransformationMatrix = frame.TransformMatrixPrev;
                }
            }

            // The frame and all frames below it.
            private static ArrayList GetFrames(FrameDerived frame)
            {
                ArrayList frames = new ArrayList();
                if (frame != null)
                {
                    frames.Add(frame);
                    for (FrameDerived child = (FrameDerived)frame.FirstChild; child != null; child = (FrameDerived)child.Sibling)
                    {
                        frames.AddRange(GetFrames(child));
                    }
                }
                return frames;
            }

            // Points (in their frame's space) and the normals given by the file go through the matrix.
            private static void TransformComponentPoints(BaseComponent component, Matrix m)
            {
                // A normal turns by the inverse transpose, which keeps it upright on a non-uniformly scaled face.
                Matrix normalMatrix = Matrix.Transpose(Matrix.Invert(m));
                foreach (BaseVertex vertex in component.ar_Vertexs)
                {
                    if (vertex == null)
                    {
                        continue;
                    }
                    int i = vertex.vertexIndexInArray;
                    component.ar_VertexGeometryInfos[i].vPos_XXX = Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[i].vPos_XXX, m);
                    for (int g = 0; g < component.ar_VertexSmoothGroupInfos[i].numSmoothGroups; g++)
                    {
                        Vector3 n = BaseVertex.GetNormal(vertex, g);
                        if (n != Vector3.Zero)
                        {
                            BaseVertex.SetNormal(vertex, g, My3DUtil.NormalizeVector3(Vector3.TransformNormal(n, normalMatrix)));
                        }
                    }
                }
            }

            // Keeps the first corner and reverses the rest: 0,1,2,3 becomes 0,3,2,1.
            private static void ReverseWinding(BasePolygon poly)
            {
                BaseVertex[] vertices = BasePolygon.GetVertexArray(poly);
                ArrayList reversedVertices = new ArrayList();
                reversedVertices.Add(vertices[0]);
                for (int i = vertices.Length - 1; i > 0; i--)
                {
                    reversedVertices.Add(vertices[i]);
                }
                BasePolygon.AssignVertexs(poly, reversedVertices);

                BaseEdge[] edges = BasePolygon.GetEdgeArray(poly);
                ArrayList reversedEdges = new ArrayList();
                for (int i = edges.Length - 1; i > -1; i--)
                {
                    reversedEdges.Add(edges[i]);
                }
                BasePolygon.AssignEdges(poly, reversedEdges);
            }
            #endregion

            #region animations of imported models
            /// <summary>
            /// Stores the imported holder's frames and meshes in the library under the given name
            /// as an animation object (an X file character, the one the imported animations are
            /// saved on) and returns it loaded as a character; null when it cannot be stored or
            /// loaded.
            /// </summary>
            public static Character CreateAnimationCharacter(BaseGraphicWindow graphicWindow, BaseCharacterHolder characterHolder,
                DataSet dsCharacterList, string studioName, string projectName, string groupName, string characterName)
            {
                string xFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".x");
                try
                {
                    AnimationStorer.SaveHierarchyToXFile(graphicWindow.device, xFile, characterHolder.CharacterObject.frameRoot, SlimDX.Direct3D9.XFileFormat.Text, null);
                    StandardCharacter stored;
                    if (!AnimationStorer.ImportCharacterStatic(dsCharacterList, graphicWindow, xFile, out stored, AnimationStorer.GeneratCharacterThumbneilImage(xFile, graphicWindow),
                        studioName, projectName, groupName, characterName, string.Empty))
                    {
                        return null;
                    }
                    Character character = AnimationStorer.CreateCharacter(dsCharacterList, stored.characterID, stored.meshID, graphicWindow, null);
                    if (character == null || !character.InitializeCharacter(graphicWindow.device))
                    {
                        return null;
                    }
                    character.characterName = characterName;
                    return character;
                }
                finally
                {
                    System.IO.File.Delete(xFile);
                }
            }

            /// <summary>
            /// Links each frame of a character to the frame of the same name of its copy (the
            /// frame at the same place when the names do not match).
            /// </summary>
            public static Hashtable BuildFrameLinkTableBTWTwoIdeticalCharacters(Character character, Character characterCopy)
            {
                Hashtable table = new Hashtable();
                for (int i = 0; i < character.allFrames.Length; i++)
                {
                    FrameDerived frame = character.allFrames[i];
                    FrameDerived frameCopy = frame.Name != null ? characterCopy.GetFrame(frame.Name) : null;
                    if (frameCopy == null && i < characterCopy.allFrames.Length)
                    {
                        frameCopy = characterCopy.allFrames[i];
                    }
                    table[frame] = frameCopy;
                }
                return table;
            }

            /// <summary>
            /// Gives the character a new standard action with the given seconds per time scale: one
            /// position key at 0 holding its placement and no frame keys (the importer adds them).
            /// </summary>
            public static BoneAction CreateBoneAction(Character character, float secondsPerTimeScale)
            {
                BoneAction boneAction = new BoneAction(character, BoneAction.Type.Standard, character.ActionLevelScale);
                boneAction.secondsPerTimeScale = secondsPerTimeScale;
                BoneActionStep positionStep = new BoneActionStep(0);
                positionStep.parent = boneAction.positionAction;
                positionStep.BaseMatrixStatic = character.baseMatrix;
                positionStep.baseMatrixStaticFixed = character.baseMatrix;
                boneAction.positionAction.steps.Add(positionStep);
                character.boneAction = boneAction;
                return boneAction;
            }
            #endregion
        }
    }
}
