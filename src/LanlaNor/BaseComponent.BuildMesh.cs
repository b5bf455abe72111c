using System;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
    public partial class BaseComponent
    {
        /// <summary>
        /// First pass of BuildMesh: hands out the mesh-vertex indices for the layout chosen by the
        /// edge style, and records for every polygon slot the mesh vertex it uses.
        /// arrayStartForPolygons[p] is the first slot of polygon p in meshPointArray; a polygon has
        /// one slot per corner, or three per triangle in the triangle-base hard-edge style.
        /// Fills numMeshVertices and numFaces. The branches and the vertex order are the same as
        /// in the second pass of BuildMesh, which relies on the indices given out here.
        /// </summary>
        private void BuildMeshVertexInfo(out int[] arrayStartForPolygons, out int[] meshPointArray)
        {
            bool renderInSharpEdges = renderInSharpEdgesUsed;
            bool standardStyle = !renderInSharpEdges && !characterHolder.renderInSoftEdges || characterHolder.exporting;
            bool triangleBaseStyle = !standardStyle && !characterHolder.renderInSoftEdges
                && !BaseCharacterHolder.polygonBaseSharpEdgeRenderStyle;

            // Slot layout per polygon
            arrayStartForPolygons = new int[ar_Polys.Length];
            int numSlots = 0;
            numFaces = 0;
            for (int p = 0; p < ar_Polys.Length; p++) {
                int numVertexs = ar_PolyVertexInfos[p].numVertexs_XXX;
                arrayStartForPolygons[p] = numSlots;
                if (triangleBaseStyle) {
                    numSlots += ar_PolyVertexInfos[p].triFaces != null ? 
                        ar_PolyVertexInfos[p].triFaces.Length * 3 : (numVertexs - 2) * 3;
                }
                else {
                    numSlots += numVertexs;
                }
                if (!ar_Polys[p].hidden || characterHolder.exporting) {
                    numFaces += numVertexs - 2;
                }
            }
            meshPointArray = new int[numSlots];

            numMeshVertices = 0;
            if (standardStyle || characterHolder.renderInSoftEdges) {
                int uvCount = 0;
                int count = 0;
                for (int i = 0; i < totalNumVertexs; i++) {
                    if (standardStyle) {
                        BuildMeshStandard(i, ref uvCount, ref count);
                    }
                    else {
                        BuildMeshSoftEdgeStyle(i, ref uvCount, ref count);
                    }

                    for (int ag = 0; ag < ar_VertexAttachingGroupInfos[i].numAttachingGroups; ag++) {
                        if (ag == 0) {
                            BuildMeshVertexInfoSoftEdgeStyle_2(ref ar_VertexAttachingGroupInfos[i].attachingGroup0, i, standardStyle,
                                meshPointArray, arrayStartForPolygons);
                        }
                        else {
                            BuildMeshVertexInfoSoftEdgeStyle_2(ref ar_VertexAttachingGroupInfos[i].attachingGroupsExtended[ag - 1], i, standardStyle,
                                meshPointArray, arrayStartForPolygons);
                        }
                    }
                }
                numMeshVertices = count;
            }
            else if (!triangleBaseStyle) {
                // Hard-edge helpers advance numMeshVertices themselves.
                for (int i = 0; i < totalNumVertexs; i++) {
                    BuildMeshVertexInfoPolygonBaseHardEdgeStyle(i, meshPointArray, arrayStartForPolygons);
                }
            }
            else {
                for (int i = 0; i < totalNumVertexs; i++) {
                    BuildMeshVertexInfoTriangleBaseHardEdgeStyle(i, meshPointArray, arrayStartForPolygons);
                }
            }
        }

        /// <summary>
        /// Maps the polygon corners of one attaching group to the mesh vertices given out by the
        /// first pass: one per smooth group in the standard style, one for the whole attaching
        /// group in the soft-edge style. A smooth group with a null polysExtended takes its
        /// polygons from the vertex's own smooth-group info, as in the hard-edge helpers.
        /// </summary>
        private void BuildMeshVertexInfoSoftEdgeStyle_2(ref VertexAttachingGroup vag, int vertex, bool perSmoothGroup,
            int[] poly_meshVertex_mappings, int[] poly_meshVertex_positions)
        {
            for (int sg = 0; sg < vag.numSmoothGroups; sg++) {
                if (sg == 0) {
                    int index = perSmoothGroup ? vag.smoothGroup0.meshVertexIndex : vag.meshVertexIndex;
                    if (vag.smoothGroup0.polysExtended != null) {
                        BuildMeshVertexInfoSoftEdgeStyle_2(ref vag.smoothGroup0, vertex, index, poly_meshVertex_mappings, poly_meshVertex_positions);
                    }
                    else {
                        BuildMeshVertexInfoSoftEdgeStyle_2(ref ar_VertexSmoothGroupInfos[vertex].smoothGroup0, vertex, index, poly_meshVertex_mappings, poly_meshVertex_positions);
                    }
                }
                else {
                    int index = perSmoothGroup ? vag.smoothGroupsExtended[sg - 1].meshVertexIndex : vag.meshVertexIndex;
                    BuildMeshVertexInfoSoftEdgeStyle_2(ref vag.smoothGroupsExtended[sg - 1], vertex, index, poly_meshVertex_mappings, poly_meshVertex_positions);
                }
            }
        }
            /// <summary>
        /// Second half of BuildMesh: hands the vertex and index arrays built by the outer overload
        /// to the frame's mesh container (render buffers only when canConstructBuffer), keeps the
        /// attribute table and adjacency there, and builds a Direct3D mesh from the same data.
        /// The index copies ending in 2 are the ones made for the new X export or a mesh fetch and
        /// are preferred for the mesh when present. During an export the render arrays of the
        /// container are left alone.
        /// </summary>
        private Mesh BuildMesh(AbstractGraphicWindow graphicWindow, AttributeRange[] attrTable, int[] adj, out int[] adjOut,
            bool deltaFaceIndices, bool canConstructBuffer, bool verticesChanged, bool meshTextured,
            ushort[] faceIndicesShortX2, ushort[] faceIndicesShortX, int[] faceIndicesIntX2, int[] faceIndicesIntX,
            CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured, CustomVertex.PositionNormal[] vertsPositionNormal,
            CustomVertex.PositionNormalColored[] vertsPositionNormalColored, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured,
            CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured2, CustomVertex.PositionNormal[] vertsPositionNormal2,
            CustomVertex.PositionNormalColored[] vertsPositionNormalColored2, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured2)
        {
            adjOut = adj;
            MeshContainerDerived mc = (MeshContainerDerived)frame.MeshContainer;

            if (!characterHolder.exporting && mc != null) {
                if (verticesChanged || mc.vertsPositionNormalTextured != vertsPositionNormalTextured) {
                    mc.Set_vertsPositionNormalTextured(vertsPositionNormalTextured, canConstructBuffer);
                }
                if (verticesChanged || mc.vertsPositionNormal != vertsPositionNormal) {
                    mc.Set_vertsPositionNormal(vertsPositionNormal, canConstructBuffer);
                }
                if (verticesChanged || mc.vertsPositionNormalColored != vertsPositionNormalColored) {
                    mc.Set_vertsPositionNormalColored(vertsPositionNormalColored, canConstructBuffer);
                }
                if (verticesChanged || mc.vertsPositionNormalColoredTextured != vertsPositionNormalColoredTextured) {
                    mc.Set_vertsPositionNormalColoredTextured(vertsPositionNormalColoredTextured, canConstructBuffer);
                }
                if (verticesChanged || mc.vertsPositionNormalTextured2 != vertsPositionNormalTextured2) {
                    mc.Set_vertsPositionNormalTextured2(vertsPositionNormalTextured2, canConstructBuffer);
                }
                if (verticesChanged || mc.vertsPositionNormal2 != vertsPositionNormal2) {
                    mc.Set_vertsPositionNormal2(vertsPositionNormal2, canConstructBuffer);
                }
                if (verticesChanged || mc.vertsPositionNormalColored2 != vertsPositionNormalColored2) {
                    mc.Set_vertsPositionNormalColored2(vertsPositionNormalColored2, canConstructBuffer);
                }
                if (verticesChanged || mc.vertsPositionNormalColoredTextured2 != vertsPositionNormalColoredTextured2) {
                    mc.Set_vertsPositionNormalColoredTextured2(vertsPositionNormalColoredTextured2, canConstructBuffer);
                }

                // The face array is set before the front-face setter, which fills its buffers from it.
                mc.Set_faceIndicesShort(faceIndicesShortX);
                mc.Set_faceIndicesInt(faceIndicesIntX);
                if (deltaFaceIndices) {
                    mc.Set_frontFaceIndicesShort(faceIndicesShortX, canConstructBuffer);
                    mc.Set_frontFaceIndicesInt(faceIndicesIntX, canConstructBuffer, numMeshVertices);
                }
                else {
                    mc.SetFrontFaceIndicesIBsData();
                }
            }
            if (mc != null) {
                mc.attrTable = attrTable;
                mc.adj = adj;
            }

            // The Direct3D mesh
            ushort[] shortIndices = faceIndicesShortX2 ?? faceIndicesShortX;
            int[] intIndices = faceIndicesIntX2 ?? faceIndicesIntX;
            int numIndices = shortIndices != null ? shortIndices.Length : (intIndices != null ? intIndices.Length : 0);
            if (graphicWindow == null || graphicWindow.device == null || numIndices == 0 || numMeshVertices == 0) {
                return null;
            }
            MeshFlags meshFlags = shortIndices != null ? MeshFlags.Managed : MeshFlags.Managed | MeshFlags.Use32Bit;
            VertexFormat format = vertsPositionNormalTextured != null ? CustomVertex.PositionNormalTextured.Format :
                vertsPositionNormalColoredTextured != null ? Character.PositionNormalColoredTextured.Format :
                vertsPositionNormalColored != null ? CustomVertex.PositionNormalColored.Format : CustomVertex.PositionNormal.Format;
            Mesh mesh = new Mesh(graphicWindow.device, numIndices / 3, numMeshVertices, meshFlags, format);

            DataStream vs = mesh.LockVertexBuffer(LockFlags.None);
            if (vertsPositionNormalTextured != null) {
                vs.WriteRange(vertsPositionNormalTextured);
            }
            else if (vertsPositionNormalColoredTextured != null) {
                vs.WriteRange(vertsPositionNormalColoredTextured);
            }
            else if (vertsPositionNormalColored != null) {
                vs.WriteRange(vertsPositionNormalColored);
            }
            else if (vertsPositionNormal != null) {
                vs.WriteRange(vertsPositionNormal);
            }
            mesh.UnlockVertexBuffer();

            DataStream ids = mesh.LockIndexBuffer(LockFlags.None);
            if (shortIndices != null) {
                ids.WriteRange(shortIndices);
            }
            else {
                ids.WriteRange(intIndices);
            }
            mesh.UnlockIndexBuffer();

            // Each face takes the material group of the attribute range it falls in.
            if (attrTable != null) {
                int[] attributes = new int[numIndices / 3];
                foreach (AttributeRange range in attrTable) {
                    for (int f = range.FaceStart; f < range.FaceStart + range.FaceCount && f < attributes.Length; f++) {
                        attributes[f] = range.AttribId;
                    }
                }
                DataStream ats = mesh.LockAttributeBuffer(LockFlags.None);
                ats.WriteRange(attributes);
                mesh.UnlockAttributeBuffer();
                mesh.SetAttributeTable(attrTable);
            }
            return mesh;
        }
    }
}
