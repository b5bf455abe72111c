/*
 * Turns the component's polygon data into a Direct3D 9 mesh and a per-triangle adjacency array. It
 * first checks the vertex and face limits, computes normals and lays out the mesh vertices. It
 * then groups polygons by skin material: hidden polygons are skipped unless exporting, and
 * unassigned polygons go into one final group. One of four vertex-array formats is reused from the
 * mesh container when its length still fits, otherwise allocated, and is filled per source vertex
 * in one of three edge styles. Every polygon becomes numVertexs - 2 triangles, whose indices,
 * attribute ranges and optional adjacency, shadow data and export copies are passed to the
 * BuildMesh overload that takes them.
 */
namespace LanlaNor {
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using SlimDX;
using SlimDX.Direct3D9;

public partial class BaseComponent {

/// <summary>
/// Returns the mesh built by the overload at the end, or null on two paths: when a subdivision
/// component exists, or when no polygon ends up in any material group. On both null paths adjOut
/// stays null; otherwise the overload assigns it. Limit violations show a message box where the
/// code has one and throw NumVerticesOutOfRangeException or NumFacesOutOfRangeException. The catch
/// block rethrows every exception after an optional debug message.
/// </summary>
public Mesh BuildMesh(AbstractGraphicWindow graphicWindow, out int[] adjOut) {

// Stores the value DXUtil.Timer returns for DirectXTimer.GetAbsoluteTime in meshBuildTime before
// any build work starts.
meshBuildTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);

            BuildMeshUpdateThreadLoaders();

            TidyUpSubobjectArrays();

            // initialize edgeIndexInPolyInfos array
            edgeIndexInPolyInfos = new EdgeIndexInPolyInfo[ar_Edges.Length];
            
            // Collect some polygon information from the new optimized polygon layout
            OptimizePolygonFaceLayout();

            // Calculate some extra informations which is needed to build a mesh
            numNgons = 0;
            // Counts polygons with more than four vertices into the numNgons field. Triangles and
            // quads are not counted, so a mesh of 10 quads and 2 pentagons gives numNgons = 2.
            for (int i = 0; i < ar_Polys.Length; i++) {
                if (ar_PolyVertexInfos[i].numVertexs_XXX > 4) { 
                    numNgons++;
                }
            }

// Both results start as null so every early return leaves them defined; the out parameter must be
// assigned before any return.
Mesh returnMesh = null;
            adjOut = null;

// Render buffers may be constructed only when the flag allows it and no export (any of the three
// export modes) or mesh fetch is running. This value is passed to every container setter below and
// to the final BuildMesh overload.
bool canConstructBuffer = canCreateRenderBuffers && (!characterHolder.exporting && !characterHolder.exportingToXNew 
&& !characterHolder.exportToMD5 && !fetchingMesh);

            try {
                // Do some overall limitation test for the numVertexs and numFaces
                    // Check number vertexs
                    if (totalNumVertexs > maxNumberVertices) {

                        // The first limit check uses the source vertex count and runs before any
                        // arrays are built. The exception's second argument is false here; the
                        // check after BuildMeshVertexInfo passes true.
                        MessageBox.Show("Number vertices is over the limit of " + maxNumberVertices,
                            "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        throw new NumVerticesOutOfRangeException(totalNumVertexs, false);
                    }
                    
                    // Check number faces
                    int numFaces_noHide = 0;
                    // Each polygon of n vertices contributes n - 2 triangles, and this sum covers
                    // every polygon, hidden or not. For example, 10 quads and 2 triangles give
                    // 10*2 + 2*1 = 22 faces. Unlike the vertex check, going over the limit here
                    // throws without a message box.
                    for (int i = 0; i < ar_Polys.Length; i++) {
                        numFaces_noHide += ar_PolyVertexInfos[i].numVertexs_XXX - 2;
                    }
                    if (numFaces_noHide > maxNumberFaces) {
                        throw new NumFacesOutOfRangeException(numFaces_noHide, false);
                    }

                // With sharp-edge or soft-edge rendering on, the stored normals are dropped before
                // ComputeNormals(false) runs below.
                if (renderInSharpEdgesUsed || characterHolder.renderInSoftEdges) {
                    normals = null;
                }

                // for exporting
                if (characterHolder.exporting && !characterHolder.exportTexture) {
                    // Only when exporting without textures, each source vertex has its attaching
                    // groups sorted before normals and mesh vertices are built.
                    foreach (BaseVertex v in ar_Vertexs) {
                        BaseVertex.SortAttachingGroupsForExporting(v);
                    }
                }   // end if

                // At this moment, the normal has some relationship with the color
                ComputeNormals(false);

                // Security check
                if (subdivisionComponent != null) {
                    // Returns before any mesh data is touched. edgeIndexInPolyInfos is cleared
                    // here as on the normal exit, and normalsModified keeps its value because its
                    // reset is skipped.
                    edgeIndexInPolyInfos = null;
                    return null;
                }

int[] arrayStartForPolygons;
int[] meshPointArray;

                // Produces two arrays that later map polygon corners to mesh vertex indices.
                // arrayStartForPolygons[p] is the start of polygon p's block inside
                // meshPointArray. The check that follows reads numMeshVertices and numFaces after
                // this call.
                BuildMeshVertexInfo(out arrayStartForPolygons, out meshPointArray);

                // Security check again
                if (numMeshVertices > maxNumberVertices || numFaces > maxNumberFaces) {
                    // The vertex limit is tested first and throws, so the face-limit message is
                    // shown only when the vertex count is within its limit.
                    if (numMeshVertices > maxNumberVertices) {
                        MessageBox.Show("Number vertices is over the limit of " + maxNumberVertices,
                            "", MessageBoxButtons.OK, MessageBoxIcon.Error);

throw new NumVerticesOutOfRangeException(numMeshVertices, true);
                    }

                    MessageBox.Show("Number faces is over the limit of " + maxNumberFaces,
                        "", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    throw new NumFacesOutOfRangeException(numFaces, true);
                }
                
                // emulate sort
                int numMaterialsUsed = 0;
                // The skinMaterialsUsed field is reused across builds. It ends up holding one
                // entry per non-empty material group, in group order, and that index later becomes
                // the attribute id.
                if (skinMaterialsUsed != null) {
                    skinMaterialsUsed.Clear();
                }
                else {
                    skinMaterialsUsed = new ArrayList();
                }
// Per-group polygon counts, kept parallel to skinMaterialsUsed: an entry is added to both lists at
// once and only for a non-empty group.
ArrayList numPolysArray = new ArrayList();
                // Despite its name, this running total adds n - 2 triangles per accepted polygon.
                // It limits the build only when exportingToXNew is set, at 65535.
                int curVertexIndex = 0;

                // Needed when switching to MD5 format exporting
                ArrayList materialList = characterHolder.GetMaterialList();

                    // Temporary materials are appended after the holder's material list, so
                    // polygons that use them also get their own groups.
                    foreach (SkinMaterial smt in characterHolder.selfUsedTemporaryMaterials) {
                        materialList.Add(smt);
                    }

                    // If the character is a sky box character, all polygons just render with the same material
                    if (characterHolder != null && characterHolder.character.isEnvSkyBox) {
                        // A sky box builds the list from each polygon's material, one entry per
                        // distinct material. Duplicates in that list would give the same material more than
                        // one group, so polygons would be counted more than once.
                        materialList = new ArrayList();
                        // For a sky box the list is rebuilt from the polygons themselves, in
                        // first-seen order. For example, polygons with materials A, B, A, C give
                        // the list A, B, C.
                        foreach (BasePolygon polyTmp in ar_Polys) {
                            if (!materialList.Contains(polyTmp.skinMaterial)) {
                                materialList.Add(polyTmp.skinMaterial);
                            }
                        }
                    }

                    // The loop runs one step past the material list. The extra last step (c ==
                    // materialList.Count) builds the group for the default material together with
                    // polygons whose material is null.
                    for (int c = 0; c < materialList.Count + 1; c++) {
                        
                        // warning: the last group is for unsigned polygons
                        SkinMaterial curMaterial;
                        if (c < materialList.Count) {
                            curMaterial = (SkinMaterial)materialList[c];
                            // The default material (a library's first entry) is left to the last
                            // group, which takes its polygons with the unassigned ones.
                            if (curMaterial == SkinMaterial.DefaultMaterial) {
                                // Skipping the default material here means its polygons are
                                // grouped only in the final step, together with the unassigned
                                // ones, so they form one attribute range instead of two.
                                continue;
                            }
                            int numPolys = 0;
                            foreach (BasePolygon poly in ar_Polys) {
// Under exportingToXNew the polygon scan stops as soon as the running triangle total has reached
// 65535, both before a polygon is tested and right after one is added.
if (characterHolder.exportingToXNew && curVertexIndex >= 65535) {
                                    break;
                                }
                                if (poly.skinMaterial == curMaterial) {
                                    if (!poly.hidden || characterHolder.exporting) {
                                        // Adds the polygon's triangle count: a quad adds 2 and a
                                        // hexagon adds 4. With 3 quads of material A, numPolys
                                        // becomes 3 and the total grows by 6.
                                        curVertexIndex += ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2;
                                        // The polygon whose triangles push the total to 65535 or
                                        // beyond is not counted, so the fill loops below, which
                                        // stop at the counted size, leave it out as well.
                                        if (characterHolder.exportingToXNew && curVertexIndex >= 65535) {
                                            break;
                                        }
                                        // numMaterialsUsed counts accepted polygons across all
                                        // groups, not materials. Its final value sizes
                                        // recordOfPolyIndices, and zero selects the empty-mesh
                                        // path.
                                        numPolys++;
                                        numMaterialsUsed++;
                                    }   // end if (!poly.hidden || characterHolder.exporting)
                                }   // end if (poly.skinMaterial == curMaterial)
                            }   // end foreach (BasePolygon poly in ar_Polys)
                            // Empty groups are dropped, so every entry of skinMaterialsUsed has at
                            // least one polygon.
                            if (numPolys > 0) {
                                numPolysArray.Add(numPolys);
                                skinMaterialsUsed.Add(curMaterial);
                            }
                        }
                        else {
                            // Last group: polygons whose material is the default one, or null, are
                            // gathered under the default material entry.
                            curMaterial = SkinMaterial.DefaultMaterial;
                            int numPolys = 0;
                            foreach (BasePolygon poly in ar_Polys) {
                                if (characterHolder.exportingToXNew && curVertexIndex >= 65535) {
                                    break;
                                }
                                // A null material counts as unassigned, so such polygons go into
                                // this final default group.
                                if (poly.skinMaterial == curMaterial || poly.skinMaterial == null) {
                                    if (!poly.hidden || characterHolder.exporting) {
                                        curVertexIndex += ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2;

                                        if (characterHolder.exportingToXNew && curVertexIndex >= 65535) {
                                            break;
                                        }
                                        numPolys++;
                                        numMaterialsUsed++;
                                    }   // end if (!poly.hidden || characterHolder.exporting)
                                }   // end if (poly.skinMaterial == curMaterial)
                            }   // end foreach (BasePolygon poly in ar_Polys)
                            if (numPolys > 0) {
                                numPolysArray.Add(numPolys);
                                skinMaterialsUsed.Add(curMaterial);
                            }
                        }

                        // Stops building further groups once the export triangle limit has been
                        // reached inside a group, so later materials get no group at all.
                        if (characterHolder.exportingToXNew && curVertexIndex >= 65535) {
                            break;
                        }

                    }   // end for (int i = 0; i < materialList.Count; i++)


                    // Build the numPolysPerMaterials
                    int[][] numPolysPerMaterials = new int[skinMaterialsUsed.Count][];
                    for (int i = 0; i < skinMaterialsUsed.Count; i++) {
                        // Each group's array is sized from the counts gathered above, and the fill
                        // loops below must select exactly the same polygons. The fill loops stop
                        // once a group's array is full, so after an export truncation the extra
                        // matching polygons are left out.
                        numPolysPerMaterials[i] = new int[(int)numPolysArray[i]];
                    }

                    // Fills each group's index array with the same selection rules used for
                    // counting, in ar_Polys order, storing each polygon's polyIndexInArray.
                    for (int i = 0; i < skinMaterialsUsed.Count; i++) {
                        SkinMaterial tmpMat = (SkinMaterial)skinMaterialsUsed[i];
                        int count = 0;
                        int[] tmpPolyIndices = numPolysPerMaterials[i];

                        // It's crucial for unsigned polygons
                        if (tmpMat == SkinMaterial.DefaultMaterial && i == skinMaterialsUsed.Count - 1) {
                            foreach (BasePolygon poly in ar_Polys) {
                                // Stops as soon as the array sized from the counting pass is full,
                                // so the fill never writes past the counted polygons.
                                if (count >= tmpPolyIndices.Length) {
                                    break;
                                }
                                if (poly.skinMaterial == tmpMat || poly.skinMaterial == null) {
                                    if (!poly.hidden || characterHolder.exporting) {
                                        tmpPolyIndices[count] = poly.polyIndexInArray;
                                        count++;
                                    }   // end if (!poly.hidden || characterHolder.exporting)
                                }   // end if (poly.skinMaterial == tmpMat)
                            }   // end foreach (BasePolygon poly in ar_Polys)
                        }
                        else {
                            foreach (BasePolygon poly in ar_Polys) {
                                if (count >= tmpPolyIndices.Length) {
                                    break;
                                }
                                if (poly.skinMaterial == tmpMat) {
                                    if (!poly.hidden || characterHolder.exporting) {
                                        tmpPolyIndices[count] = poly.polyIndexInArray;
                                        count++;
                                    }   // end if (!poly.hidden || characterHolder.exporting)
                                }   // end if (poly.skinMaterial == tmpMat)
                            }   // end foreach (BasePolygon poly in ar_Polys)
                        }
                    }   // end for (int i = 0; i < materialsUsedOnCharacter.Count; i++)


                    // Build the recordOfPolyIndices
                    int[] recordOfPolyIndices = new int[numMaterialsUsed];
                    // Flattens the groups into one list in group order. For example, groups [3, 7]
                    // and [1] give recordOfPolyIndices = [3, 7, 1]. The counter is reused as the
                    // write position, and it ends equal to the array length.
                    numMaterialsUsed = 0;
                    foreach (int[] vertIndexList in numPolysPerMaterials) {
                        foreach (int pIndex in vertIndexList) {
                            recordOfPolyIndices[numMaterialsUsed] = pIndex;
                            numMaterialsUsed++;
                        }   // end foreach (int pIndex)
                    }   // end foreach (int[] vertIndexList)


// Exactly one of these four primary arrays is allocated in the non-empty path, chosen by
// buildMeshInVertexColor and meshTextured. The other three are passed on as null.
CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured = null;
                    CustomVertex.PositionNormal[] vertsPositionNormal = null;
                    CustomVertex.PositionNormalColored[] vertsPositionNormalColored = null;
                    Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured = null;

                    // vertices for rendering
                    CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured2 = null;
                    CustomVertex.PositionNormal[] vertsPositionNormal2 = null;
                    CustomVertex.PositionNormalColored[] vertsPositionNormalColored2 = null;
                    Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured2 = null;

                    // Build the mesh
                    bool meshTextured = false;

// meshTextured is decided step by step, and each later assignment below overrides the earlier
// ones.
if (texturedAlways) {
                        meshTextured = true;
                    }
                    else {
                        if (characterHolder.exporting) {
                            meshTextured = characterHolder.exportTexture;
                        }
                        else {
                            // Outside export, the mesh counts as textured if any used material has
                            // a fileNameOnObject.
                            foreach (SkinMaterial tmp in skinMaterialsUsed) {
                            // Special hack for shadow mesh & pick mesh & custom mesh
                            if (tmp.fileNameOnObject != null) {
                                meshTextured = true;
                                break;
                            }
                            }
                        }
                    }

if (updateWithUV || fetchingMesh) {
meshTextured = true;
}

// Special Hack for preventing touching EnvSkyBox characters with Color Editting tools
if (characterHolder != null && characterHolder.character.isEnvSkyBox) {
                        meshTextured = true;
}

// From here on meshTextured is true, unless useVertsPositionNormalStruct sets it back to false
// just below.
meshTextured = true; // For dealing with the multple-texture support

// Special hack for skinned character exporting in D3D format, seems this is always valid
if (useVertsPositionNormalStruct) {
meshTextured = false;
                    }

                    // Taken when no polygon was placed in any group. The per-vertex maps and
                    // triangle maps are cleared, and the container is emptied instead of building
                    // a mesh.
                    if (numMaterialsUsed == 0) { // Added for MDL tool

                    // For UV & Pick meshes
                    vertexIndexMap = null;
                    attachingGroupIndexMap = null;
                    uvVertexIndexMap = null;
tri_polyIndex = null;
                        tri_faceIndex = null;

                        // While exporting, adjacency and materials are reset only if the container
                        // already holds mesh data, while textures and alpha states are always
                        // cleared.
                        if (characterHolder.exporting) {
                            if (frame.MeshContainer.MeshData != null) {
                                frame.MeshContainer.SetAdjacency(new int[0]);
                                frame.MeshContainer.SetMaterials(null);
                            }
                            ((MeshContainerDerived)frame.MeshContainer).SetTextures(null);
                            ((MeshContainerDerived)frame.MeshContainer).SetTextureAlphaStates(null);
                        }
                        else {
// Outside export, every vertex and index array in the frame's container is cleared, with
// canConstructBuffer passed through. So is the back-face state, attribute table, adjacency and
// texture data.
MeshContainerDerived mc = (MeshContainerDerived)frame.MeshContainer;

mc.Set_vertsPositionNormalTextured(null, canConstructBuffer);
mc.Set_vertsPositionNormal(null, canConstructBuffer);
mc.Set_vertsPositionNormalColored(null, canConstructBuffer);
mc.Set_vertsPositionNormalColoredTextured(null, canConstructBuffer);

mc.Set_vertsPositionNormalTextured2(null, canConstructBuffer);
mc.Set_vertsPositionNormal2(null, canConstructBuffer);
mc.Set_vertsPositionNormalColored2(null, canConstructBuffer);
mc.Set_vertsPositionNormalColoredTextured2(null, canConstructBuffer);

                            mc.Set_faceIndicesShort(null);
mc.Set_frontFaceIndicesShort(null, canConstructBuffer);
                                                    mc.Set_backFaceIndicesShort(null);

                            mc.Set_faceIndicesInt(null);
mc.Set_frontFaceIndicesInt((int[])null, canConstructBuffer);
                                                    mc.Set_backFaceIndicesInt(null);

                            mc.backFaceStates = null;
                            mc.attrTable = null;
mc.adj = null;
                            mc.SetTextures(null);
                            mc.SetTextureAlphaStates(null);
                            mc.SetTextureBundles(null);
}
                    // The empty path returns a null mesh, and adjOut stays null as set at the
                    // start.
                    returnMesh = null;
}
                    else {
                        // Prepare information for build a mesh
                        bool verticesChanged = false;

                            // Separate per-polygon vertex arrays are used only for sharp-edge
                            // rendering without soft edges, and only this flag decides whether the
                            // second array set exists.
                            bool seperateVerticesPerPolygon = renderInSharpEdgesUsed && !characterHolder.renderInSoftEdges;

#region Color
                        // Color
                        if (!buildMeshInVertexColor) {
                            // Picks the vertex format: buildMeshInVertexColor chooses the colored
                            // formats, and meshTextured chooses the textured ones. This gives four
                            // combinations, each with an optional second array.
                            if (meshTextured) {
                                // Open some space for the mesh
                                if (meshContainer != null && meshContainer.vertsPositionNormalTextured != null &&
                                    meshContainer.vertsPositionNormalTextured.Length == numMeshVertices) {
                                    // The container's array is reused only if its length equals
                                    // numMeshVertices. Otherwise the container's copy is released,
                                    // a new array is allocated and verticesChanged is set. Only
                                    // the primary array sets verticesChanged, never the second
                                    // one.
                                    vertsPositionNormalTextured = meshContainer.vertsPositionNormalTextured;
                                }
                                else {
                                    if (meshContainer != null) {
meshContainer.Set_vertsPositionNormalTextured(null, canConstructBuffer);
                                    }
                                    vertsPositionNormalTextured = new CustomVertex.PositionNormalTextured[numMeshVertices];
                                    verticesChanged = true;
                                }

                                if (seperateVerticesPerPolygon) {
                                    if (meshContainer != null && meshContainer.vertsPositionNormalTextured2 != null &&
                                        meshContainer.vertsPositionNormalTextured2.Length == numMeshVertices) {
                                        vertsPositionNormalTextured2 = meshContainer.vertsPositionNormalTextured2;
                                    }
                                    else {
                                        if (meshContainer != null) {
meshContainer.Set_vertsPositionNormalTextured2(null, canConstructBuffer);
                                        }
                                        vertsPositionNormalTextured2 = new CustomVertex.PositionNormalTextured[numMeshVertices];
                                    }
                                } else {
// Without per-polygon separation, the container's second textured array is released so no outdated
// data stays attached.
if (meshContainer != null) {
meshContainer.Set_vertsPositionNormalTextured2(null, canConstructBuffer);
                                    }
}
                            }   // end if (meshTextured)
                            else {
// vertsPositionNormal
                                if (meshContainer != null && meshContainer.vertsPositionNormal != null && 
                                    meshContainer.vertsPositionNormal.Length == numMeshVertices) {
                                    // Same reuse rule for the untextured format: the array is kept
                                    // only when its length still equals numMeshVertices.
                                    vertsPositionNormal = meshContainer.vertsPositionNormal;
                                }
                                else {
                                    if (meshContainer != null) {
meshContainer.Set_vertsPositionNormal(null, canConstructBuffer);
                                    }
vertsPositionNormal = new CustomVertex.PositionNormal[numMeshVertices];
                                    verticesChanged = true;
                                }

                                // vertsPositionNormal2
                                if (seperateVerticesPerPolygon) {
                                    if (meshContainer != null && meshContainer.vertsPositionNormal2 != null && 
                                        meshContainer.vertsPositionNormal2.Length == numMeshVertices) {
                                        vertsPositionNormal2 = meshContainer.vertsPositionNormal2;
                                    }
                                    else {
                                        if (meshContainer != null) {
meshContainer.Set_vertsPositionNormal2(null, canConstructBuffer);
                                        }
                                        vertsPositionNormal2 = new CustomVertex.PositionNormal[numMeshVertices];
                                    }
                                } else {
if (meshContainer != null) {
// Without per-polygon separation, the container's second untextured array is released.
meshContainer.Set_vertsPositionNormal2(null, canConstructBuffer);
                                    }
}
                            }   // end if (!meshTextured)
                        }   // end if (!buildMeshInVertexColor)
#endregion
                        else {
                            // Texture
                            if (meshTextured) {
// vertsPositionNormalColoredTextured
                                if (meshContainer != null && meshContainer.vertsPositionNormalColoredTextured != null && 
                                    meshContainer.vertsPositionNormalColoredTextured.Length == numMeshVertices) {
                                    // Vertex-color textured format, using the same
                                    // reuse-or-allocate rule and the same verticesChanged flag.
                                    vertsPositionNormalColoredTextured = meshContainer.vertsPositionNormalColoredTextured;
                                }
                                else {
                                    if (meshContainer != null) {
                                        meshContainer.Set_vertsPositionNormalColoredTextured(null, canConstructBuffer);
                                    }
vertsPositionNormalColoredTextured = new Character.PositionNormalColoredTextured[numMeshVertices];
                                    verticesChanged = true;
                                }

// vertsPositionNormalColoredTextured2
                                if (seperateVerticesPerPolygon) {
                                    if (meshContainer != null && meshContainer.vertsPositionNormalColoredTextured2 != null && 
                                        meshContainer.vertsPositionNormalColoredTextured2.Length == numMeshVertices) {
                                        vertsPositionNormalColoredTextured2 = meshContainer.vertsPositionNormalColoredTextured2;
                                    }
                                    else {
                                        if (meshContainer != null) {
                                            meshContainer.Set_vertsPositionNormalColoredTextured2(null, canConstructBuffer);
                                        }
                                        vertsPositionNormalColoredTextured2 = 
                                                new Character.PositionNormalColoredTextured[numMeshVertices];
                                    }
                                } else {
if (meshContainer != null) {
                                        meshContainer.Set_vertsPositionNormalColoredTextured2(null, canConstructBuffer);
                                    }


}

                            }     // end if (meshTextured)
                            else {
// vertsPositionNormalColored
                                if (meshContainer != null && meshContainer.vertsPositionNormalColored != null && 
                                    meshContainer.vertsPositionNormalColored.Length == numMeshVertices) {
                                    // Vertex-color untextured format, using the same
                                    // reuse-or-allocate rule.
                                    vertsPositionNormalColored = meshContainer.vertsPositionNormalColored;
                                }
                                else {
                                    if (meshContainer != null) {
                                        meshContainer.Set_vertsPositionNormalColored(null, canConstructBuffer);
                                    }
                                    vertsPositionNormalColored = new CustomVertex.PositionNormalColored[numMeshVertices];
                                    verticesChanged = true;
                                }

                                // vertsPositionNormalColored2
                                if (seperateVerticesPerPolygon) {
                                    if (meshContainer != null && meshContainer.vertsPositionNormalColored2 != null && 
                                        meshContainer.vertsPositionNormalColored2.Length == numMeshVertices) {
                                        vertsPositionNormalColored2 = meshContainer.vertsPositionNormalColored2;
                                    }
                                    else {
                                        if (meshContainer != null) {
                                            meshContainer.Set_vertsPositionNormalColored2(null, canConstructBuffer);
                                        }
                                        vertsPositionNormalColored2 = new CustomVertex.PositionNormalColored[numMeshVertices];
                                    }
                                } else {
if (meshContainer != null) {
        meshContainer.Set_vertsPositionNormalColored2(null, canConstructBuffer);
                                    }
}

                            }   // end if (!meshTextured)




                        }   // end else




                        // Following information will only be used in the function to assign
                        // which attaching group a temporal vertex belongs to # Added
                        vertexIndexMap = new int[numMeshVertices];
                        // These three maps each hold one entry per mesh vertex and are fields
                        // shared with the per-vertex build methods called below.
                        attachingGroupIndexMap = new int[numMeshVertices];
                        uvVertexIndexMap = new int[numMeshVertices];

                        // Running triangle counters passed by ref to the hard-edge builders only.
                        // They start at zero for each build.
                        int curSharpEdgeTriangleIndex = 0;
                        int curDoubleSideTriangleIndex = 0;

bool renderInSharpEdges = renderInSharpEdgesUsed;
int numFacesTemp;
ushort[] faceIndicesShortX;
ushort[] faceIndicesShortX2;
int[] faceIndicesIntX;
int[] faceIndicesIntX2;

#region > Vertex temporal
                    // Aviod extreme stitching situation on clear mesh.
                    if (!renderInSharpEdges && !characterHolder.renderInSoftEdges || characterHolder.exporting) {
                        // && binds tighter than ||, so this standard style is used when neither
                        // edge mode is on, and always when exporting, even if sharp or soft edges
                        // are enabled.
                        if (totalNumVertexs > 0) {
                            // A serial loop runs when multithreading is disabled; otherwise the
                            // range of source vertices is split across tasks.
                            if (AbstractGraphicWindow.MultiThreadingDisabled || 
                                totalNumVertexs < 1) {

                                for (int i = 0; i < totalNumVertexs; i++) { // THREAD

                                    // Needed information 1
                                    ar_VertexMeshVerticesIndexInfos[i].numMeshVerts = 0;
                                    ar_VertexMeshVerticesIndexInfos[i].meshVerticesIndicesExtended = null;
                                    int c = ar_VertexGeometryInfos[i].vertexColor;
                                    BuildMeshStandard_2(i, meshTextured, c,
                                        ref ar_VertexMeshVerticesIndexInfos[i],
                                        vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored,
                                        vertsPositionNormalColoredTextured);
                                }   // end for curVertexIndex
                            }
                            else {
                                // Partitioner.Create splits 0..totalNumVertexs into contiguous
                                // ranges, and each task handles its own i values. Element i of
                                // ar_VertexMeshVerticesIndexInfos is reset and passed by ref only
                                // within the range that owns i.
                                Parallel.ForEach(Partitioner.Create(0, 
                                    totalNumVertexs), (range, loopState) => {
#region ThreadCode 2
                                        for (int i = range.Item1; i < range.Item2; i++) {
                                            // Needed information 
                                            ar_VertexMeshVerticesIndexInfos[i].numMeshVerts = 0;
                                            ar_VertexMeshVerticesIndexInfos[i].meshVerticesIndicesExtended = null;

                                            int c = ar_VertexGeometryInfos[i].vertexColor;
                                            BuildMeshStandard_2(i, meshTextured, c, 
                                                ref ar_VertexMeshVerticesIndexInfos[i],
                                                vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored,
                                                vertsPositionNormalColoredTextured);
                                        }   // end for curVertexIndex
                                    return;
});
#endregion
                            }
                        }
                    }   // end if (polygonBaseSharpEdgeTemporalResolution)
#endregion
#region > Soft Edges
                    // Style 0, Soft edge in vertex, different normals would share same vertex position
                    else if (characterHolder.renderInSoftEdges) {
                        // Soft-edge style, using the same serial or parallel split, with
                        // BuildMeshSoftEdgeStyle_2 for each source vertex.
                        if (totalNumVertexs > 0) {
                            if (AbstractGraphicWindow.MultiThreadingDisabled || 
                                totalNumVertexs < 1) {
                                for (int i = 0; i < totalNumVertexs; i++) { // THREAD
                                     
                                    // Needed information 1
                                    ar_VertexMeshVerticesIndexInfos[i].numMeshVerts = 0;
                                    ar_VertexMeshVerticesIndexInfos[i].meshVerticesIndicesExtended = null;

                                    int c = ar_VertexGeometryInfos[i].vertexColor;
                                    BuildMeshSoftEdgeStyle_2(i, meshTextured, c,
                                        ref ar_VertexMeshVerticesIndexInfos[i],
                                        vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored,
                                        vertsPositionNormalColoredTextured);

                                }   // end for curVertexIndex
                            }
                            else {
                                Parallel.ForEach(Partitioner.Create(0, 
                                    totalNumVertexs), (range, loopState) => { 
                                        for (int i = range.Item1; i < range.Item2; i++) {
                                            // Needed information 
                                            ar_VertexMeshVerticesIndexInfos[i].numMeshVerts = 0;
                                            ar_VertexMeshVerticesIndexInfos[i].meshVerticesIndicesExtended = null;

                                            int c = ar_VertexGeometryInfos[i].vertexColor;
                                            BuildMeshSoftEdgeStyle_2(i, meshTextured, c, 
                                                ref ar_VertexMeshVerticesIndexInfos[i],
                                                vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored,
                                                vertsPositionNormalColoredTextured);
                                        }   // end for curVertexIndex
                                    return;
                                });   // end func
                            }
                        }
                    }   // end if (renderInSoftEdges)
#endregion
#region > Hard Edges
                    // Style 1-1, Simple hard edge sharpness in vertex would introduce stitching when closing vertex off
                    else {
                        // The hard-edge styles always run serially, because every call receives
                        // the shared running counters by ref. Their values then depend on the
                        // order in which i is visited.
                        for (int i = 0; i < totalNumVertexs; i++) {
                            // Needed information 1

                            ar_VertexMeshVerticesIndexInfos[i].numMeshVerts = 0;
                            ar_VertexMeshVerticesIndexInfos[i].meshVerticesIndicesExtended = null;

int c = ar_VertexGeometryInfos[i].vertexColor;
                            // Style 1. Polygon base hard edge
                            if (BaseCharacterHolder.polygonBaseSharpEdgeRenderStyle) {
                                // Polygon-based style when the holder's static flag is set;
                                // otherwise the triangle-based style below. Both also receive the
                                // second vertex array set.
                                BuildMeshPolygonBaseHardEdgeStyle(i, meshTextured, c, 
                                ref curSharpEdgeTriangleIndex, ref curDoubleSideTriangleIndex, 
                                ref ar_VertexMeshVerticesIndexInfos[i], 
                                vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, 
                                vertsPositionNormalColoredTextured,
                                vertsPositionNormalTextured2, vertsPositionNormal2, vertsPositionNormalColored2, 
                                vertsPositionNormalColoredTextured2);
                            }
                            // Style 2, triangle base hard edge
                            else {
                                BuildMeshTriangleBaseHardEdgeStyle(i, meshTextured, c,   
                                    ref curSharpEdgeTriangleIndex, ref curDoubleSideTriangleIndex, 
                                    ref ar_VertexMeshVerticesIndexInfos[i],
                                    vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, 
                                    vertsPositionNormalColoredTextured,
                                    vertsPositionNormalTextured2, vertsPositionNormal2, vertsPositionNormalColored2, 
                                    vertsPositionNormalColoredTextured2);
                            }
                        }   // end for curVertexIndex
                    }   // end else
#endregion

                    int[] adj = null;

// Recounts the triangles of the grouped polygons only. For example, groups holding 3 quads and 1
// pentagon give 3*2 + 3 = 9 faces. This can be smaller than numFaces_noHide when polygons were
// hidden or cut off by the export limit.
numFacesTemp = 0;
                    for (int i = 0; i < skinMaterialsUsed.Count; i++) {
                        SkinMaterial mat = (SkinMaterial)skinMaterialsUsed[i];
                        foreach (int pIndex in numPolysPerMaterials[i]) {
                            numFacesTemp += ar_PolyVertexInfos[pIndex].numVertexs_XXX - 2;
                        }   // end foreach
                    }   // end for

// One entry per mesh triangle, in group order: the source polygon index and the triangle's
// position j inside that polygon.
tri_polyIndex = new int[numFacesTemp];
tri_faceIndex = new int[numFacesTemp];

                    int count2 = 0;
                    for (int i = 0; i < numPolysPerMaterials.Length; i++) {
                        foreach (int pIndex in numPolysPerMaterials[i]) {
                            // Loop for building the mesh in one polygon
                            for (int j = 0; j < (ar_PolyVertexInfos[pIndex].numVertexs_XXX - 2); j++) {
                                // For a pentagon at index 4, three consecutive entries get polygon
                                // 4 with j = 0, 1 and 2.
                                tri_polyIndex[count2] = ar_Polys[pIndex].polyIndexInArray;
                                tri_faceIndex[count2] = j;
                                count2++;
                            }   // end for (int j = 0; j < (polys[i].numVertexs_XXX - 2); j++)
                        }   // end foreach (int pIndex in numPolysPerMaterials[i])
                    }   // end for (int i = 0; i < numPolysPerMaterials.Length; i++)

                    // Copy faceIndices to mesh's attribute
                    int[] faceIndices = new int[numFacesTemp*3];
                    // One attribute range per used material. AttribId equals the group index, and
                    // the faces of a group are contiguous because groups are written in order.
                    AttributeRange[] attrTable = new AttributeRange[skinMaterialsUsed.Count];
                    numFacesTemp = 0;
                    
                    for (int i = 0; i < skinMaterialsUsed.Count; i++) {
                        SkinMaterial mat = (SkinMaterial)skinMaterialsUsed[i];
                        // FaceStart is the running face count before this group; FaceCount is set
                        // after the group's polygons. For example, 3 quads in group 0 give start 0
                        // and count 6, and group 1 then starts at 6. Vertex fields stay zero.
                        attrTable[i].AttribId = i;
                        attrTable[i].FaceStart = numFacesTemp;
                        attrTable[i].VertexStart = 0;

                        attrTable[i].VertexCount = 0;

                        foreach (int polyIndex in numPolysPerMaterials[i]) {
// For fan splits, vertexOffset is the corner used as the fan apex. triFaces, when present, gives
// explicit corner triples for each triangle.
int polyVertexOffset = ar_PolyVertexInfos[polyIndex].vertexOffset;
                            TriFace[] polyTriFaces = ar_PolyVertexInfos[polyIndex].triFaces;

                            // Aviod extreme stitching situation on clear mesh.
                            if (!renderInSharpEdges && !characterHolder.renderInSoftEdges || characterHolder.exporting) {
                                // Split up vertex build mesh
                                for (int j = 0; j < (ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 2); 
                                    numFacesTemp++, j++) {

                                    // My crazy way to create mesh
                                    // Because I use the allocation mode to allocate my temporal vertex,
                                    // I can use the numVertexs as a jump step factor
                                    if (polyTriFaces != null) { // Check if it is a TriPolygon.
                                        // With explicit triangles, each corner number is an offset
                                        // into the polygon's block of meshPointArray, which starts
                                        // at arrayStartForPolygons.
                                        faceIndices[3*numFacesTemp] = meshPointArray[arrayStartForPolygons[polyIndex] + polyTriFaces[j].pt0];
                                        faceIndices[3*numFacesTemp+1] = meshPointArray[arrayStartForPolygons[polyIndex] + polyTriFaces[j].pt1];
                                        faceIndices[3*numFacesTemp+2] = meshPointArray[arrayStartForPolygons[polyIndex] + polyTriFaces[j].pt2];
                                    }
                                    else {
                                        // Fan split around the apex corner. For a pentagon with
                                        // offset 1: j=0 gives corners 1,2,3; j=1 gives 1,3,4; j=2
                                        // gives 1,4,0, where the modulo wraps 5 back to 0.
                                        faceIndices[3 * numFacesTemp] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + polyVertexOffset];
                                        faceIndices[3 * numFacesTemp + 1] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + ((j + 1 + polyVertexOffset) % ar_PolyVertexInfos[polyIndex].numVertexs_XXX)];
                                        faceIndices[3 * numFacesTemp + 2] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + ((j + 2 + polyVertexOffset) % ar_PolyVertexInfos[polyIndex].numVertexs_XXX)];
                                    }

                                    // Records where triangle j of this polygon lands in the mesh:
                                    // j=0 and j=1 in fixed fields, and later ones in
                                    // meshFaceIndicesExtended[j - 2]. So polygons with more than
                                    // four vertices need that array to hold at least n - 4
                                    // entries.
                                    switch (j) {
                                    case 0:
                                        ar_BasePolygonModelingAidInfos[polyIndex].
                                            meshFaceIndices0 = numFacesTemp;
                                        break;
                                    case 1:
                                        ar_BasePolygonModelingAidInfos[polyIndex].
                                            meshFaceIndices1 = numFacesTemp;
                                        break;
                                    default:
                                        ar_BasePolygonModelingAidInfos[polyIndex].
                                            meshFaceIndicesExtended[j - 2] = numFacesTemp;
                                        break;
                                    }   // end switch
                                }   // end for (int j = 0; j < (polys[i].numVertexs_XXX - 2); numFacesTemp++, j++)
                            }   // end if (!renderInSharpEdges)
                            else if (characterHolder.renderInSoftEdges) {
                                // Split up vertex build mesh
                                for (int j = 0; j < (ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 2); 
                                    numFacesTemp++, j++) {

                                    // My crazy way to create mesh
                                    // Because I use the allocation mode to allocate my temporal vertex,
                                    // I can use the numVertexs as a jump step factor
                                    if (polyTriFaces != null) { // Check if it is a TriPolygon.
                                        // The soft-edge style uses the same corner mapping as the
                                        // standard style, reading from this polygon's block in
                                        // meshPointArray.
                                        faceIndices[3*numFacesTemp] = meshPointArray[arrayStartForPolygons[polyIndex] + polyTriFaces[j].pt0];
                                        faceIndices[3*numFacesTemp+1] = meshPointArray[arrayStartForPolygons[polyIndex] + polyTriFaces[j].pt1];
                                        faceIndices[3*numFacesTemp+2] = meshPointArray[arrayStartForPolygons[polyIndex] + polyTriFaces[j].pt2];
                                    }
                                    else {
                                        faceIndices[3 * numFacesTemp] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + polyVertexOffset];
                                        faceIndices[3 * numFacesTemp + 1] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + ((j + 1 + polyVertexOffset) % ar_PolyVertexInfos[polyIndex].numVertexs_XXX)];
                                        faceIndices[3 * numFacesTemp + 2] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + ((j + 2 + polyVertexOffset) % ar_PolyVertexInfos[polyIndex].numVertexs_XXX)];
                                    }

                                    switch (j) {
                                    case 0:
                                        ar_BasePolygonModelingAidInfos[polyIndex].
                                            meshFaceIndices0 = numFacesTemp;
                                        break;
                                    case 1:
                                        ar_BasePolygonModelingAidInfos[polyIndex].
                                            meshFaceIndices1 = numFacesTemp;
                                        break;
                                    default:
                                        ar_BasePolygonModelingAidInfos[polyIndex].
                                            meshFaceIndicesExtended[j - 2] = numFacesTemp;
                                        break;
                                    }   // end switch
                                }   // end for (j = 0; j < (polys[i].numVertexs_XXX - 2); j++)
                            }   // end else if (renderInSoftEdges)
                            else if (BaseCharacterHolder.polygonBaseSharpEdgeRenderStyle) {
                                // The polygon-based hard-edge style uses the same
                                // explicit-triangle and fan mapping as the two styles above.
                                for (int j = 0; j < (ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 2); numFacesTemp++, j++) {
                                    if (polyTriFaces != null) { // Check if it is a TriPolygon.
                                        faceIndices[3*numFacesTemp] = meshPointArray[arrayStartForPolygons[polyIndex] + polyTriFaces[j].pt0];
                                        faceIndices[3*numFacesTemp+1] = meshPointArray[arrayStartForPolygons[polyIndex] + polyTriFaces[j].pt1];
                                        faceIndices[3*numFacesTemp+2] = meshPointArray[arrayStartForPolygons[polyIndex] + polyTriFaces[j].pt2];
                                    }
                                    else {
                                        faceIndices[3 * numFacesTemp] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + polyVertexOffset];
                                        faceIndices[3 * numFacesTemp + 1] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + ((j + 1 + polyVertexOffset) % ar_PolyVertexInfos[polyIndex].numVertexs_XXX)];
                                        faceIndices[3 * numFacesTemp + 2] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + ((j + 2 + polyVertexOffset) % ar_PolyVertexInfos[polyIndex].numVertexs_XXX)];
                                    }

                                    switch (j) {
                                    case 0:
                                        ar_BasePolygonModelingAidInfos[polyIndex].
                                            meshFaceIndices0 = numFacesTemp;
                                        break;
                                    case 1:
                                        ar_BasePolygonModelingAidInfos[polyIndex].
                                            meshFaceIndices1 = numFacesTemp;
                                        break;
                                    default:
                                        ar_BasePolygonModelingAidInfos[polyIndex].
                                            meshFaceIndicesExtended[j - 2] = numFacesTemp;
                                        break;
                                    }   // end switch
                                }   // end for (int j = 0; j < (polys[i].numVertexs_XXX - 2); numFacesTemp++, j++)
                            }   // end else if (polygonBaseSharpEdgeRenderStyle)
                            else {
                                // Triangle Base Hard Edge Style

                                // Build the mesh on one polygon
                                for (int j = 0; j < (ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 2); 
                                    numFacesTemp++, j++) {
                                    // Triangle-based hard edges give every triangle its own three
                                    // slots. With explicit triangles, triangle j uses slots 3j,
                                    // 3j+1 and 3j+2 of the polygon's block.
                                    if (polyTriFaces != null) { // Check if it is a TriPolygon.
                                        faceIndices[3*numFacesTemp] = meshPointArray[arrayStartForPolygons[polyIndex] + 3*j];
                                        faceIndices[3*numFacesTemp+1] = meshPointArray[arrayStartForPolygons[polyIndex] + 3*j+1];
                                        faceIndices[3*numFacesTemp+2] = meshPointArray[arrayStartForPolygons[polyIndex] + 3*j+2];
                                    }
                                    else if (j == 0) {
                                        // Fan case, slot layout: the first n - 2 slots hold one
                                        // corner per triangle, followed by pairs of slots. For a
                                        // pentagon (n=5), j=0 uses slots 0,3,4; j=1 uses 1,5,6;
                                        // and j=2 uses 2,7,8, nine slots in all.
                                        faceIndices[3*numFacesTemp] = meshPointArray[arrayStartForPolygons[polyIndex]];
                                        faceIndices[3*numFacesTemp+1] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 3 + 1];
                                        faceIndices[3*numFacesTemp+2] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 3 + 2];
                                    }
                                    else if (j == (ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 3)) {
                                        // The last triangle (j = n - 3) uses the same formula as
                                        // the middle ones: slot j, then the pair starting at n - 2
                                        // + 2j.
                                        faceIndices[3*numFacesTemp] = meshPointArray[arrayStartForPolygons[polyIndex] + j];

                                        // Here is dangerous, the +4 is the fact before removing the GeometryInfo text. 2010/8/22
                                        faceIndices[3*numFacesTemp+1] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 3 + 1 + j*2];
                                        faceIndices[3*numFacesTemp+2] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 3 + 1 + j*2 + 1];
                                    }
                                    else {
                                        faceIndices[3*numFacesTemp] = meshPointArray[arrayStartForPolygons[polyIndex] + j];

                                        // Same as above, +4 is the fact before removing the GeometryInfo text. 2010/8/22
                                        faceIndices[3*numFacesTemp+1] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 3 + 1 + j*2];
                                        faceIndices[3*numFacesTemp+2] = meshPointArray[arrayStartForPolygons[polyIndex] 
                                            + ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 3 + 1 + j*2 + 1];
                                    }

                                    switch (j) {
                                    case 0:
                                        ar_BasePolygonModelingAidInfos[polyIndex].
                                            meshFaceIndices0 = numFacesTemp;
                                        break;
                                    case 1:
                                        ar_BasePolygonModelingAidInfos[polyIndex].
                                            meshFaceIndices1 = numFacesTemp;
                                        break;
                                    default:
                                        ar_BasePolygonModelingAidInfos[polyIndex].
                                            meshFaceIndicesExtended[j - 2] = numFacesTemp;
                                        break;
                                    }   // end switch
                                }   // end for (int = j; j < (polys[i].numVertexs_XXX - 2)); i++, j++)
                            }   // end else
                        }   // end foreach
                        // The group's face count is how far the running face total moved while its
                        // polygons were written.
                        attrTable[i].FaceCount = numFacesTemp - attrTable[i].FaceStart;
                    }   // end for (int i = 0; i < skinMaterialsUsed.Count; i++)

// The layout arrays are no longer needed once every face index has been written.
arrayStartForPolygons = null;
                    meshPointArray = null;

faceIndicesShortX2 = null;
faceIndicesShortX = null;
faceIndicesIntX2 = null;
faceIndicesIntX = null;

                    // Set when a new index array is allocated rather than reused from the
                    // container, and passed to the final overload.
                    bool deltaFaceIndices = false;

                    // ushort[] faces
                    if (numMeshVertices <= 65535 && faceIndices.Length/3 <= 65535) {
// 16-bit indices are used only if both the mesh vertex count and the face count fit in 65535;
// otherwise 32-bit indices are used. The container's array is reused when its length matches.
if (meshContainer != null && meshContainer.faceIndicesShort != null &&
                            meshContainer.faceIndicesShort.Length == faceIndices.Length) {
                            faceIndicesShortX = meshContainer.faceIndicesShort;
                        }
                        else {
                            if (meshContainer != null) {
                                meshContainer.Set_faceIndicesShort(null);
                            }
                            faceIndicesShortX = new ushort[faceIndices.Length];
                            deltaFaceIndices = true;
                        }

                        // An additional 16-bit copy is made for exportingToXNew or a mesh fetch
                        // and passed to the overload as the second short array.
                        if (characterHolder.exportingToXNew || fetchingMesh) {
                            faceIndicesShortX2 = new ushort[faceIndices.Length];
                        }

                        for (int i = 0; i < faceIndices.Length; i++) {
                            faceIndicesShortX[i] = (ushort)faceIndices[i];

                            // For exporting mesh. WARNING, I should rewrite following code for supporting 
                            // the other vertex formats.
                            if (characterHolder.exportingToXNew || fetchingMesh) {
                                faceIndicesShortX2[i] = (ushort)faceIndices[i];
                            }
                        }   // end for (int i = 0; i < faceIndices.Length; i++)
                    }
                    else { // int[] faces
// 32-bit index path. Here the additional copy is made only for exportingToXNew, not for a mesh
// fetch.
if (meshContainer != null && meshContainer.faceIndicesInt != null &&
                            meshContainer.faceIndicesInt.Length == faceIndices.Length) {
                            faceIndicesIntX = meshContainer.faceIndicesInt;
                        }
                        else {
                            if (meshContainer != null) {
                                meshContainer.Set_faceIndicesInt(null);
                            }
                            faceIndicesIntX = new int[faceIndices.Length];
                            deltaFaceIndices = true;
                        }

                        if (characterHolder.exportingToXNew) {
                            faceIndicesIntX2 = new int[faceIndices.Length];
                        }

                        for (int i = 0; i < faceIndices.Length; i++) {
                            faceIndicesIntX[i] = faceIndices[i];
                            if (characterHolder.exportingToXNew) {
                                faceIndicesIntX2[i] = faceIndices[i];
                            }
                        }
                    }
// Reuses the frame container's adjacency array when it has one entry per face corner (3 per
// triangle); otherwise a zero-filled array is allocated.
if (((MeshContainerDerived) frame.MeshContainer).adj != null
                       && ((MeshContainerDerived) frame.MeshContainer).adj.Length == faceIndices.Length) {
                         adj = ((MeshContainerDerived) frame.MeshContainer).adj;
                    } else {
                        adj = new int[faceIndices.Length];
                    }

                    // Adjacency is computed only for exports, mesh fetches or shadow data.
                    // Otherwise the reused or zero-filled array is passed on unchanged.
                    bool needArray = characterHolder.exportingToXNew || 
                        characterHolder.exporting || fetchingMesh || createShadowRelatedData;
                    if (needArray) {
                        // Runs before any FindAdjFaceIndex call in the loop below.
                        SetEdgeInPolyIndexPosition();

                        // For fan triangle j, edge 1 runs from the apex to corner j+1 and edge 3
                        // runs from corner j+2 back to the apex. Edge 2 is always the polygon's
                        // own edge j+1, looked up with FindAdjFaceIndex. Edges inside the polygon
                        // point to the neighboring triangle of the same polygon.
                        foreach (int pIndex in recordOfPolyIndices) {
                            for (int j = 0; j < (ar_PolyVertexInfos[pIndex].numVertexs_XXX - 2); j++) {
                                // adj[faceIndex]
                                int edgeExamine1 = -1;
                                int edgeExamine2 = -1;
                                int edgeExamine3 = -1;
                                
                                int offset = j;
                                int offset2 = j + 1;
                                int offset3 = j + 2;

                                int faceIndex;

                                // edge 1 & f0, ready for reduction test
                                if (offset == 0) {
// The first triangle's edge 1 is the polygon's edge 0. For a later triangle, that edge is the
// diagonal shared with triangle j-1, so the neighbor is the face recorded for j-1.
edgeExamine1 = FindAdjFaceIndex(pIndex, offset, createShadowRelatedData);
                                }
                                else {
                                    switch (offset - 1) { // (f - (f0+1))
                                    case 0:
                                        edgeExamine1 = ar_BasePolygonModelingAidInfos[pIndex].meshFaceIndices0;
                                        break;
                                    case 1:
                                        edgeExamine1 = ar_BasePolygonModelingAidInfos[pIndex].meshFaceIndices1;
                                        break;
                                    default:
                                        edgeExamine1 = ar_BasePolygonModelingAidInfos[pIndex].
                                                        meshFaceIndicesExtended[offset - 1 - 2];
                                        break;
                                    }   // end switch
                                }   // end case else

                                // edge 2
edgeExamine2 = FindAdjFaceIndex(pIndex, offset2, createShadowRelatedData);

                                // edge 3 & f0, ready for reduction test
                                if (offset3 == (ar_PolyEdgeInfos[pIndex].numEdges_XXX - 1)) {
// do adj for global edge
edgeExamine3 = FindAdjFaceIndex(pIndex, offset3, createShadowRelatedData);
                                }
                                else {
                                    // Edge 3 of the last fan triangle (j+2 equals the last edge
                                    // index) is the polygon's final edge. Otherwise it is the
                                    // diagonal shared with triangle j+1. For a pentagon: j=0 uses
                                    // face(j=1), and j=2 uses FindAdjFaceIndex(p, 4).
                                    switch (offset + 1) { // f
                                    case 0:
                                        edgeExamine3 = ar_BasePolygonModelingAidInfos[pIndex].meshFaceIndices0;
                                        break;
                                    case 1:
                                        edgeExamine3 = ar_BasePolygonModelingAidInfos[pIndex].meshFaceIndices1;
                                        break;
                                    default:
                                        edgeExamine3 = ar_BasePolygonModelingAidInfos[pIndex].
                                                        meshFaceIndicesExtended[offset + 1 - 2];
                                        break;
                                    }   // end switch
                                }   // end else

                                // Looks up where this triangle was written during the face pass,
                                // so the adjacency goes to the triangle's mesh face and not to its
                                // position in the polygon.
                                switch (offset) { // f
                                case 0:
                                    faceIndex = ar_BasePolygonModelingAidInfos[pIndex].meshFaceIndices0;
                                    break;
                                case 1:
                                    faceIndex  = ar_BasePolygonModelingAidInfos[pIndex].meshFaceIndices1;
                                    break;
                                default:
                                    faceIndex  = ar_BasePolygonModelingAidInfos[pIndex].meshFaceIndicesExtended[offset-2];
                                    break;
                                }   // end switch
 
                                // Set to adj 
                                adj[3 * faceIndex]  = edgeExamine1;
                                // Three adjacency entries per face, one per edge in corner order.
                                // They are written at 3 * faceIndex, so the group order of faces
                                // is kept.
                                adj[3 * faceIndex + 1]  = edgeExamine2;
                                adj[3 * faceIndex + 2]  = edgeExamine3;

                            }   // end for (int j = 0; j < (polys[i].numVertexs_XXX - 2); j++)
                        }   // end foreach (int pIndex in recordOfPolyIndices)
                    }   // end if (character_emdf != null && exportMode)

                    // Builds one unnormalized face normal per triangle, and for each triangle edge
                    // the global index (3 * face + edge) of the matching edge in the neighbor, or
                    // -1 if there is none.
                    if (createShadowRelatedData) {
                        // Despite the name, this is the triangle count: three indices per face.
                        int verticesCount = faceIndices.Length / 3;
                        faceNormals = new Vector3[verticesCount];
                        edgeAdjs = new int[faceIndices.Length];
                        for (int i = 0; i < edgeAdjs.Length; i++) { edgeAdjs[i] = -1; }

                        for (int numFace = 0; numFace < verticesCount; numFace++) {
                            // Get the 3 meshVertex
                            int v0Index = faceIndices[3 * numFace];
                            int v1Index = faceIndices[3 * numFace + 1];
                            int v2Index = faceIndices[3 * numFace + 2];

                            Vector3 v0 = Vector3.Zero;
                            Vector3 v1 = Vector3.Zero;
                            Vector3 v2 = Vector3.Zero;

                            // Positions are read from whichever primary vertex array was
                            // allocated. The colored-textured format stores X, Y and Z separately.
                            if (vertsPositionNormal != null) {
                                v0 = vertsPositionNormal[v0Index].Position;
                                v1 = vertsPositionNormal[v1Index].Position;
                                v2 = vertsPositionNormal[v2Index].Position;
                            }
                            else if (vertsPositionNormalTextured != null) {
                                v0 = vertsPositionNormalTextured[v0Index].Position;
                                v1 = vertsPositionNormalTextured[v1Index].Position;
                                v2 = vertsPositionNormalTextured[v2Index].Position;
                            }
                            else if (vertsPositionNormalColored != null) {
                                v0 = vertsPositionNormalColored[v0Index].Position;
                                v1 = vertsPositionNormalColored[v1Index].Position;
                                v2 = vertsPositionNormalColored[v2Index].Position;
                            }
                            else if (vertsPositionNormalColoredTextured != null) {
                                v0 = new Vector3(vertsPositionNormalColoredTextured[v0Index].X, 
                                    vertsPositionNormalColoredTextured[v0Index].Y, vertsPositionNormalColoredTextured[v0Index].Z);
                                v1 = new Vector3(vertsPositionNormalColoredTextured[v1Index].X, 
                                    vertsPositionNormalColoredTextured[v1Index].Y, vertsPositionNormalColoredTextured[v1Index].Z);
                                v2 = new Vector3(vertsPositionNormalColoredTextured[v2Index].X, 
                                    vertsPositionNormalColoredTextured[v2Index].Y, vertsPositionNormalColoredTextured[v2Index].Z);
                            }

                            // Calculate the face normal
                            Vector3 edge1 = v2 - v1;
                            // The normal is cross(v2 - v1, v1 - v0), left unnormalized, so its
                            // length is proportional to the triangle's area.
                            Vector3 edge2 = v1 - v0;
                            faceNormals[numFace] = Vector3.Cross(edge1, edge2);

                            // Fill in the edge adj relationship
                            for (int i = 0; i < 3; i++) {
                                // Edge i goes from corner i to corner (i+1) mod 3, so edge 2
                                // closes the triangle from corner 2 back to corner 0.
                                int offset = 3 * numFace + i;

                                int point0 = faceIndices[offset];
                                int point1 = faceIndices[3 * numFace + ((i + 1) % 3)];

                                int neighbor = adj[offset];

                                // Only neighbor values that are valid face indices are searched.
                                // -1 and out-of-range entries leave edgeAdjs at -1.
                                if (neighbor > -1 && neighbor < verticesCount) {
                                    for (int j = 0; j < 3; j++) {
                                        int point0n = faceIndices[3 * neighbor + j];
                                        int point1n = faceIndices[3 * neighbor + ((j + 1) % 3)];

                                        // Matches the shared edge in either direction. For
                                        // example, if this edge is (5, 9) and the neighbor's edge
                                        // 1 is (9, 5), then edgeAdjs gets 3 * neighbor + 1.
                                        if ((point0 == point0n && point1 == point1n) || 
                                            (point0 == point1n && point1 == point0n)) {
                                            edgeAdjs[offset] = 3 * neighbor + j;
                                            break;
                                        }
                                    }   // end for (int j = 0; j < 3; j++)
                                }   // end if (neighbor > -1)
                            }   // end for (int i = 0; i < 3; i++)
                        }   // end for (int numFace = 0; numFace < verticesCount; numFace++)
                    }   // end if (createShadowRelatedData)

                    // For an MD5 export the face indices are kept, boxed one by one in
                    // exportingMeshFaceIndices; otherwise the local array is dropped.
                    if (characterHolder.exporting && characterHolder.exportToMD5) {
                        // This need for assigning texcoords w/in a mesh
                        exportingMeshFaceIndices = new ArrayList();
                        foreach (int i in faceIndices) {
                            exportingMeshFaceIndices.Add((object)i);
                        }
                    }
                    else {
                        faceIndices = null;
                    }

// Material assignment runs before the overload receives the groups, attribute table, adjacency and
// all vertex and index arrays.
AssignMaterialToMesh();
// The overload gets every array slot, null where a format was not chosen, and it sets adjOut.
returnMesh = BuildMesh(
                        graphicWindow, 
                        attrTable,
                        adj,
                        out adjOut,

                        deltaFaceIndices,
                        canConstructBuffer,
                        verticesChanged,

                        meshTextured,

                        faceIndicesShortX2,
                        faceIndicesShortX,
                        faceIndicesIntX2,
                        faceIndicesIntX,

                        vertsPositionNormalTextured,
                        vertsPositionNormal,
                        vertsPositionNormalColored,
                        vertsPositionNormalColoredTextured,

                        vertsPositionNormalTextured2,
                        vertsPositionNormal2,
                        vertsPositionNormalColored2,
                        vertsPositionNormalColoredTextured2);

                }      // end if (skinMaterialsUsed.Count != 0)

                // The modified-normals flag is reset after a build, except when the mesh was only
                // fetched.
                if (!fetchingMesh) {
                        normalsModified = false;
                }
                    
            }
catch (Exception e) {
                // The full exception text is shown only in debug mode. The exception is always
                // rethrown, and returnMesh is then never returned.
                if (graphicWindow.Debuging) { 
                    MessageBox.Show(e.ToString());
                }
throw e; // Added 2016/12/1
}

// The edge lookup array exists only for the duration of one build and is released before the
// normal return.
edgeIndexInPolyInfos = null;

return returnMesh;
}

}

}
