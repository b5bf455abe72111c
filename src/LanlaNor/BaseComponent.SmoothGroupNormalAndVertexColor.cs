/*
 * Builds the per-vertex smoothed normals, the edge-to-polygon slot table, adjacent-face lookups
 * across shared edges, and per-vertex colours written into the mesh container's vertex arrays, all
 * for one component. Polygons, edges and vertices live in parallel index arrays (ar_Polys,
 * ar_EdgeGeometryInfos, ar_Vertexs and their info arrays), where the first few slots of each list
 * sit in named fields and the rest spill into an Extended array. SetEdgeInPolyIndexPosition fills
 * edgeIndexInPolyInfos, which FindAdjFaceIndex then reads to locate the shared edge inside the
 * opposite polygon. ApplyVertexColor walks every vertex and advances one running index through the
 * vertex array, branching on the current edge-rendering mode.
 */
using System.Collections.Concurrent;
using System.Drawing;
using System.Threading.Tasks;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
    //************************************************************************************************
    public partial class BaseComponent
    //************************************************************************************************
    {
        /// <summary>
        /// Sums the aveNormal of every polygon in the smooth group and normalizes the sum, so each
        /// polygon counts equally whatever its size; the result is stored back into vsg through the
        /// ref parameter.
        /// </summary>
        private void ComputeVertexSmoothGroupNormal(ref VertexSmoothGroup vsg, int vertex)
        {
            //----------------------------------------------
            // Note:	Here vertex parameter is for debug 
            //			purpose only
            //=============================================
            vsg.normal = Vector3.Zero;
            // The first eight polygons are read from the fields poly0 to poly7; from c = 8 on they
            // come from polysExtended.
            for (int c = 0; c < vsg.numPolys; c++)        // total attached poly in this smooth group
            {
                switch (c)
                {
                    case 0:
                        vsg.normal += ar_BasePolygonModelingAidInfos[vsg.poly0].aveNormal;
                        break;
                    case 1:
                        vsg.normal += ar_BasePolygonModelingAidInfos[vsg.poly1].aveNormal;
                        break;
                    case 2:
                        vsg.normal += ar_BasePolygonModelingAidInfos[vsg.poly2].aveNormal;
                        break;
                    case 3:
                        vsg.normal += ar_BasePolygonModelingAidInfos[vsg.poly3].aveNormal;
                        break;
                    case 4:
                        vsg.normal += ar_BasePolygonModelingAidInfos[vsg.poly4].aveNormal;
                        break;
                    case 5:
                        vsg.normal += ar_BasePolygonModelingAidInfos[vsg.poly5].aveNormal;
                        break;
                    case 6:
                        vsg.normal += ar_BasePolygonModelingAidInfos[vsg.poly6].aveNormal;
                        break;
                    case 7:
                        vsg.normal += ar_BasePolygonModelingAidInfos[vsg.poly7].aveNormal;
                        break;
                    default:
                        // The offset of 8 maps c = 8 to polysExtended[0], c = 9 to
                        // polysExtended[1], and so on.
                        vsg.normal += ar_BasePolygonModelingAidInfos[vsg.polysExtended[c-8]].aveNormal;
                        break;
                }
            }

            // With numPolys of zero, the zero vector reaches the normalizer unchanged.
            vsg.normal = My3DUtil.NormalizeVector3(vsg.normal);
        }

         /// <summary>
         /// For every edge, records the slot each of its two polygons uses for it, so that
         /// indexInPolyA and indexInPolyB give the edge's position in polyA's and polyB's edge
         /// lists. FindAdjFaceIndex depends on this table being current.
         /// </summary>
         private void SetEdgeInPolyIndexPosition()
        {
            // Every slot starts at -1, so an edge that no polygon lists, or that has only one
            // side, keeps -1 for the missing side.
            for (int j = 0; j < ar_Edges.Length; j++)                    // reset indice first
            {
                edgeIndexInPolyInfos[j].indexInPolyA = -1;
                edgeIndexInPolyInfos[j].indexInPolyB = -1;
            }

            // With no polygons there is nothing to fill in, and the reset values stand.
            if (!(ar_Polys.Length != 0))
                return;

            // Runs in one thread when multithreading is switched off; otherwise the polygon range
            // is split into chunks that run in parallel with the same body.
            if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < 1)
            {
                for (int i = 0; i < ar_Polys.Length; i++)                    // refresh inPoint index
                {
                    // As with polygon lists, edge slots 0 to 3 are the fields edge0 to edge3, and
                    // slot j from 4 up is edgesExtended[j - 4].
                    for (int j = 0; j < ar_PolyEdgeInfos[i].numEdges_XXX; j++)
                    {
                        switch (j)
                        {
                            case 0:
                                // If this polygon is the edge's polyA, slot j goes into
                                // indexInPolyA; in every other case it goes into indexInPolyB. For
                                // example, if edge 12 has polyA = 3 and appears as slot 2 of
                                // polygon 3 and as slot 0 of polygon 7, the result is indexInPolyA
                                // = 2 and indexInPolyB = 0.
                                if (ar_EdgeGeometryInfos[ar_PolyEdgeInfos[i].edge0].polyA == i)     // polyA indicates the owner polygon
                                {
                                    edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge0].indexInPolyA = j;
                                }
                                else
                                {
                                    edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge0].indexInPolyB = j;
                                }
                                break;
                            case 1:
                                if (ar_EdgeGeometryInfos[ar_PolyEdgeInfos[i].edge1].polyA == i)
                                {
                                    edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge1].indexInPolyA = j;
                                }
                                else
                                {
                                    edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge1].indexInPolyB = j;
                                }
                                break;
                            case 2:
                                if (ar_EdgeGeometryInfos[ar_PolyEdgeInfos[i].edge2].polyA == i)
                                {
                                    edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge2].indexInPolyA = j;
                                }
                                else
                                {
                                    edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge2].indexInPolyB = j;
                                }
                                break;
                            case 3:
                                if (ar_EdgeGeometryInfos[ar_PolyEdgeInfos[i].edge3].polyA == i)
                                {
                                    edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge3].indexInPolyA = j;
                                }
                                else
                                {
                                    edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge3].indexInPolyB = j;
                                }
                                break;
                            default:
                                // Slot 4 and above live in edgesExtended, so slot 5 reads
                                // edgesExtended[1].
                                if (ar_EdgeGeometryInfos[ar_PolyEdgeInfos[i].edgesExtended[j - 4]].polyA == i)
                                {
                                    edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edgesExtended[j - 4]].indexInPolyA = j;
                                }
                                else
                                {
                                    edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edgesExtended[j - 4]].indexInPolyB = j;
                                }
                                break;

                        }
                    }
                }
            }
            else
            {
                // Partitioner.Create(0, n) hands out contiguous [Item1, Item2) ranges, so each
                // task runs a plain loop over a block of polygons instead of one delegate call per
                // polygon.
                Parallel.ForEach(
                Partitioner.Create(0, ar_Polys.Length),
                (range, loopState) =>
                {
                    for (int i = range.Item1; i < range.Item2; i++)                    // refresh inPoint index
                    {
                        for (int j = 0; j < ar_PolyEdgeInfos[i].numEdges_XXX; j++)
                        {
                            switch (j)
                            {
                                case 0:
                                    if (ar_EdgeGeometryInfos[ar_PolyEdgeInfos[i].edge0].polyA == i)     // polyA indicates the owner polygon
                                    {
                                        edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge0].indexInPolyA = j;
                                    }
                                    else
                                    {
                                        edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge0].indexInPolyB = j;
                                    }
                                    break;
                                case 1:
                                    if (ar_EdgeGeometryInfos[ar_PolyEdgeInfos[i].edge1].polyA == i)
                                    {
                                        edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge1].indexInPolyA = j;
                                    }
                                    else
                                    {
                                        edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge1].indexInPolyB = j;
                                    }
                                    break;
                                case 2:
                                    if (ar_EdgeGeometryInfos[ar_PolyEdgeInfos[i].edge2].polyA == i)
                                    {
                                        edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge2].indexInPolyA = j;
                                    }
                                    else
                                    {
                                        edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge2].indexInPolyB = j;
                                    }
                                    break;
                                case 3:
                                    if (ar_EdgeGeometryInfos[ar_PolyEdgeInfos[i].edge3].polyA == i)
                                    {
                                        edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge3].indexInPolyA = j;
                                    }
                                    else
                                    {
                                        edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edge3].indexInPolyB = j;
                                    }
                                    break;
                                default:
                                    if (ar_EdgeGeometryInfos[ar_PolyEdgeInfos[i].edgesExtended[j - 4]].polyA == i)
                                    {
                                        edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edgesExtended[j - 4]].indexInPolyA = j;
                                    }
                                    else
                                    {
                                        edgeIndexInPolyInfos[ar_PolyEdgeInfos[i].edgesExtended[j - 4]].indexInPolyB = j;
                                    }
                                    break;

                            }
                        }
                    }
                });

            }
        }
        /**
		* This method is only used when building mesh,to find the next adjacent face index
		* it is different from "findFaceEdgeAdjacentFaceIndex"
		*/
        protected int FindAdjFaceIndex(int p, int faceEdgeIndex, bool ignoreSmoothGroupChecking)
        {
            // Resolves the edge at slot faceEdgeIndex of polygon p. It takes the polygon on the
            // other side and returns that polygon's mesh face index for the shared edge. It
            // returns -1 when there is no neighbour, when the neighbour is hidden (except during
            // export), or when the two polygons do not share a smooth group at both ends of the
            // edge.
            BasePolygon pOrigin = ar_Polys[p];
            int edgeIndex;
            // Slot-to-edge lookup with the same layout as the edge lists: fields for slots 0 to 3,
            // and edgesExtended[faceEdgeIndex - 4] beyond that.
            switch (faceEdgeIndex)
            {
                case 0:
                    edgeIndex = ar_PolyEdgeInfos[p].edge0;
                    break;
                case 1:
                    edgeIndex = ar_PolyEdgeInfos[p].edge1;
                    break;
                case 2:
                    edgeIndex = ar_PolyEdgeInfos[p].edge2;
                    break;
                case 3:
                    edgeIndex = ar_PolyEdgeInfos[p].edge3;
                    break;
                default:
                    edgeIndex = ar_PolyEdgeInfos[p].edgesExtended[faceEdgeIndex - 4];
                    break;
            }
            BaseComponent c = pOrigin.component;

            int result = -1;

            // we need adjacent face R which is not smoothed
            int otherPlyIndex =
            ar_EdgeGeometryInfos[edgeIndex].polyA != p ? ar_EdgeGeometryInfos[edgeIndex].polyA
            : ar_EdgeGeometryInfos[edgeIndex].polyB;

            // The other side is whichever of polyA and polyB is not p. A value of -1 means the
            // edge borders only p, and the result stays -1.
            if (otherPlyIndex > -1)
            {
                // Hidden neighbours are skipped while editing, but during export every neighbour
                // is considered.
                if ((!ar_Polys[otherPlyIndex].hidden) || characterHolder.exporting)     // opp poly is not hidden 
                {
                    // R = the opposite to P 
                    BasePolygon pOpp = ar_Polys[otherPlyIndex];

                    // first consult the poly's smooth-groups to determine if 
                    // no smoothing is to occur
                    // if none of the smooth-groups of the both of the edges two vertices contain 
                    // both of the two faces, then hard edge case
                    bool smoothingToOccur = false;

                    // Without the override, the edge is smooth only if some smooth group at vertA
                    // holds both polygons AND some smooth group at vertB holds both polygons. For
                    // example, if the groups at vertA are {p, q} and {r} and the groups at vertB
                    // are {p} and {q}, then vertA passes but vertB fails, so the edge is hard and
                    // -1 is returned.
                    if (ignoreSmoothGroupChecking)
                        smoothingToOccur = true;
                    else
                        for (int vsg = 0; vsg < ar_VertexSmoothGroupInfos[ar_EdgeGeometryInfos[edgeIndex].vertA].numSmoothGroups; vsg++)
                            if (BaseVertex.SmoothGroupContainsPoly(ar_Vertexs[ar_EdgeGeometryInfos[edgeIndex].vertA], vsg, pOrigin) &&
                                BaseVertex.SmoothGroupContainsPoly(ar_Vertexs[ar_EdgeGeometryInfos[edgeIndex].vertA], vsg, pOpp))
                            {
                                // The vertB check runs only inside a vertA group that holds both
                                // polygons, and the outer loop stops at the first such match.
                                for (int vsg2 = 0; vsg2 < ar_VertexSmoothGroupInfos[ar_EdgeGeometryInfos[edgeIndex].vertB].numSmoothGroups; vsg2++)
                                    if (BaseVertex.SmoothGroupContainsPoly(ar_Vertexs[ar_EdgeGeometryInfos[edgeIndex].vertB], vsg2, pOrigin) &&
                                        BaseVertex.SmoothGroupContainsPoly(ar_Vertexs[ar_EdgeGeometryInfos[edgeIndex].vertB], vsg2, pOpp))
                                    {
                                        smoothingToOccur = true;
                                    }

                                if (smoothingToOccur) break;
                            }

                    if (smoothingToOccur)
                    {
                        // Second, based on Q's configuration then return the index
                        int index =
                        ar_EdgeGeometryInfos[edgeIndex].polyA == otherPlyIndex ? edgeIndexInPolyInfos[edgeIndex].indexInPolyA
                        : edgeIndexInPolyInfos[edgeIndex].indexInPolyB;

                        // Takes the edge's slot in the opposite polygon from the table built by
                        // SetEdgeInPolyIndexPosition, then converts that slot to the polygon's
                        // face index. Face 0 and face 1 map to meshFaceIndices0 and
                        // meshFaceIndices1.
                        switch (BasePolygon.GetFaceIndexFromEdgeIndex(pOpp, index))
                        {
                            case 0:
                                result = ar_BasePolygonModelingAidInfos[pOpp.polyIndexInArray].meshFaceIndices0;
                                break;
                            case 1:
                                result = ar_BasePolygonModelingAidInfos[pOpp.polyIndexInArray].meshFaceIndices1;
                                break;
                            default:
                                // Face indices from 2 upward are read from meshFaceIndicesExtended
                                // at (face - 2), so face 3 reads element 1.
                                result = ar_BasePolygonModelingAidInfos[pOpp.polyIndexInArray].meshFaceIndicesExtended[BasePolygon.GetFaceIndexFromEdgeIndex(pOpp, index) - 2];
                                break;
                        }
                    }
                }
            }
            // Still -1 for a boundary edge, a hidden neighbour or a hard edge.
            return result;
        }

        /// <summary>
        /// Writes each vertex's colour into the mesh container's vertex array, in place. It uses a
        /// single running index, count, so each vertex must advance count by exactly as many
        /// entries as the current edge mode gives it, or every later vertex will be coloured at the
        /// wrong entries.
        /// </summary>
        public void ApplyVertexColor()
        {
            // Nothing is written if vertex-colour meshes are off, during export, or when there is
            // no frame or mesh container to write into.
            if (!buildMeshInVertexColor)
                return;

            if (characterHolder.exporting)
                return;

            if (this.frame == null)
                return;

            if (this.frame.MeshContainer == null)
                return;

            MeshContainerDerived mc = (MeshContainerDerived)(this.frame.MeshContainer);

            // At least one of the two vertex arrays must exist; the textured array is chosen
            // whenever it is present.
            if (mc.vertsPositionNormalColored == null && mc.vertsPositionNormalColoredTextured == null)
                return;

            CustomVertex.PositionNormalColored[] tempPositionNormalColoredVerts = mc.vertsPositionNormalColored;
            Character.PositionNormalColoredTextured[] tempPositionNormalColoredTexturedVerts = mc.vertsPositionNormalColoredTextured;

            bool meshTextured = tempPositionNormalColoredTexturedVerts != null;
            bool renderInSharpEdges = this.renderInSharpEdgesUsed;

            int count = 0;

            // The walk goes in vertex-index order, and count carries over from one vertex to the
            // next.
            for (int v = 0; v < totalNumVertexs; v++)
            {
                BaseVertex bv = ar_Vertexs[v];
                int vertexColor = ar_VertexGeometryInfos[v].vertexColor;

                // The gray material overrides the stored colour first; the transparent material is
                // used only when gray rendering is off.
                if (Character.RenderingInGrayMaterial)
                {
                    Material tempMaterial = Character.GetGrayMaterial(characterHolder.CharacterObject);
                    vertexColor = tempMaterial.Diffuse.ToArgb();
                }
                else if (characterHolder.CharacterObject.drawInTransparent)
                {
                    vertexColor = Character.GetTransparentMaterial(characterHolder.CharacterObject).Diffuse.ToArgb();
                }

                // Smooth-group mode: each attaching group contributes one entry per smooth group
                // it holds. For example, a vertex with two attaching groups holding 1 and 2 smooth
                // groups advances count by 3.
                if (!renderInSharpEdges && !(characterHolder.renderInSoftEdges))
                {
                    for (int a = 0; a < ar_VertexAttachingGroupInfos[v].numAttachingGroups; a++)                // for all attaching groups
                    {
                        //smooth-grouped case
                        //draw smooth-grouped polys only
                        int vsgNum;

                        if (a == 0)
                        {
                            vsgNum = ar_VertexAttachingGroupInfos[v].attachingGroup0.numSmoothGroups;
                        }
                        else
                        {
                            // Attaching group 0 is a field, and group a from 1 up is
                            // attachingGroupsExtended[a - 1].
                            vsgNum = ar_VertexAttachingGroupInfos[v].attachingGroupsExtended[a - 1].numSmoothGroups;
                        }

                        for (int i = 0; i < vsgNum; i++)		// for all smooth group, by default there is only one smooth group
                        {
                            if (meshTextured)
                                tempPositionNormalColoredTexturedVerts[count].Color = vertexColor;
                            else
                                tempPositionNormalColoredVerts[count].Color = vertexColor;
                            count++;
                        }
                    }
                }
                else
                {

                    // Soft-edge mode is checked before sharp-edge mode and gives one entry per
                    // attaching group, whatever the smooth groups are.
                    if (characterHolder.renderInSoftEdges)          // check render in non-smoothGroup mode first
                    {
                        for (int a = 0; a < ar_VertexAttachingGroupInfos[v].numAttachingGroups; a++)                // for all attaching groups
                        {
                            if (meshTextured)
                                tempPositionNormalColoredTexturedVerts[count].Color = vertexColor;
                            else
                                tempPositionNormalColoredVerts[count].Color = vertexColor;
                            count++;
                        }
                    }
                    else if(BaseCharacterHolder.polygonBaseSharpEdgeRenderStyle)    // polygon based vertex colors
                    {
                        // Polygon-based sharp-edge style: one entry per polygon in each attaching
                        // smooth group, handled by the overload chain below.
                        ApplyVertexColorPolygonBaseHardEdgeStyle(v, ref count, vertexColor);
                    }
                    else
                    {
                        // Otherwise each attaching group is coloured per polygon corner. The same
                        // copy of smooth group 0 is passed for every attaching group and is used
                        // only when that group has no polysExtended.
                        VertexSmoothGroup vsg = ar_VertexSmoothGroupInfos[v].smoothGroup0;
                        for (int a = 0; a < ar_VertexAttachingGroupInfos[v].numAttachingGroups; a++)                // for all attaching groups
                        {
                            if (a == 0)
                            {
                                ApplyVertexColor(ref vsg, ref ar_VertexAttachingGroupInfos[v].attachingGroup0,
                                    v, vertexColor, meshTextured, tempPositionNormalColoredVerts, tempPositionNormalColoredTexturedVerts, ref count);
                            }
                            else
                            {
                                ApplyVertexColor(ref vsg, ref ar_VertexAttachingGroupInfos[v].attachingGroupsExtended[a - 1],
                                    v, vertexColor, meshTextured, tempPositionNormalColoredVerts, tempPositionNormalColoredTexturedVerts, ref count);
                            }

                        }
                    }

                }
            }
        }


        /// <summary>
        /// For each polygon around the vertex, finds the vertex's position in the polygon and
        /// writes the colour to as many consecutive entries as the mesh holds for that corner. The
        /// polygon list comes from vag.polysExtended when it exists, and otherwise from the smooth
        /// group's own fields.
        /// </summary>
        private void ApplyVertexColor(ref VertexSmoothGroup vsg, ref VertexAttachingGroup vag,
int vertex, int vertexColor, bool meshTextured, CustomVertex.PositionNormalColored[] vertsPositionNormalColored,
Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured, ref int count)
        {
            int numPolys;

            // The attaching group's own list takes priority, and its length replaces vsg.numPolys.
            if (vag.polysExtended != null)
            {
                numPolys = vag.polysExtended.Length;
            }
            else
            {
                numPolys = vsg.numPolys;
            }

            for (int p = 0; p < numPolys; p++)		// for all attached polys in this smooth group
            {
                int polyIndex;                             // poly index
                                                           // find polygon in index
                if (vag.polysExtended != null)
                {
                    polyIndex = vag.polysExtended[p];
                }
                else
                {
                    // Same layout as in ComputeVertexSmoothGroupNormal: poly0 to poly7, then
                    // polysExtended[p - 8].
                    switch (p)
                    {
                        case 0:
                            polyIndex = vsg.poly0;
                            break;
                        case 1:
                            polyIndex = vsg.poly1;
                            break;
                        case 2:
                            polyIndex = vsg.poly2;
                            break;
                        case 3:
                            polyIndex = vsg.poly3;
                            break;
                        case 4:
                            polyIndex = vsg.poly4;
                            break;
                        case 5:
                            polyIndex = vsg.poly5;
                            break;
                        case 6:
                            polyIndex = vsg.poly6;
                            break;
                        case 7:
                            polyIndex = vsg.poly7;
                            break;
                        default:
                            polyIndex = vsg.polysExtended[p-8];
                            break;
                    }
                }


                // Searches the polygon's vertex list for the vertex, with slots 0 to 3 in fields
                // and the rest in vertexsExtended[j - 4]. If the vertex is never found, index
                // stays -1 and the middle-position branch below runs, advancing count by two.
                int index = -1;	         					// find edge index
                int numVertexs = ar_PolyVertexInfos[polyIndex].numVertexs_XXX;
                for (int j = 0; j < numVertexs; j++)
                {
                    int vertex2;
                    switch (j)
                    {
                        case 0:
                            vertex2 = ar_PolyVertexInfos[polyIndex].vertex0;
                            break;
                        case 1:
                            vertex2 = ar_PolyVertexInfos[polyIndex].vertex1;
                            break;
                        case 2:
                            vertex2 = ar_PolyVertexInfos[polyIndex].vertex2;
                            break;
                        case 3:
                            vertex2 = ar_PolyVertexInfos[polyIndex].vertex3;
                            break;
                        default:
                            vertex2 = ar_PolyVertexInfos[polyIndex].vertexsExtended[j-4];
                            break;
                    }
                    if (vertex2 == vertex)
                    {
                        index = j;
                        break;
                    }
                }

                // The entry counts follow a fan of triangles that all share position 0. Position 0
                // gets numVertexs - 2 entries, position 1 and the last position get one each, and
                // any other position gets two. For a pentagon that is 3, 1, 2, 2, 1, totalling 9,
                // which is three triangles of three corners.
                if (index == 0)							// the common index is the first index case
                {
                    for (int t = 0; t < (numVertexs - 2); t++) 	// vertex 1,2,3 are copied twice
                    {
                        if (meshTextured)
                            vertsPositionNormalColoredTextured[count].Color = vertexColor;
                        else
                            vertsPositionNormalColored[count].Color = vertexColor;

                        count++;
                    }

                }
                else if (index == 1 || index == (numVertexs - 1))// the common index is either the second or the last index
                {
                    // T1
                    if (index == 1)
                    {
                        if (meshTextured)
                            vertsPositionNormalColoredTextured[count].Color = vertexColor;
                        else
                            vertsPositionNormalColored[count].Color = vertexColor;
                    }
                    else
                    {
                        if (meshTextured)
                            vertsPositionNormalColoredTextured[count].Color = vertexColor;
                        else
                            vertsPositionNormalColored[count].Color = vertexColor;
                    }

                    count++;
                }
                else  // the common index is in the medium
                {
                    // A middle position is shared by two neighbouring triangles of the fan.
                    for (int t = 0; t < 2; t++) 		// the common vertex is duplicated 2 times
                    {
                        if (meshTextured)
                            vertsPositionNormalColoredTextured[count].Color = vertexColor;
                        else
                            vertsPositionNormalColored[count].Color = vertexColor;

                        count++;
                    }
                }
            }
        }


        /// <summary>
        /// Entry point for the polygon-based sharp-edge style: visits attaching group 0 and then
        /// attachingGroupsExtended[a - 1] in order, sharing count across them.
        /// </summary>
        private void ApplyVertexColorPolygonBaseHardEdgeStyle(int vertex, ref int count, int vertexColor)
        {
            for (int a = 0; a < ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; a++)                // for all attaching groups
            {
                if (a == 0)
                {
                    ApplyVertexColorPolygonBaseHardEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroup0,
                        vertex, ref count, vertexColor);
                }
                else
                {
                    ApplyVertexColorPolygonBaseHardEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[a-1],
                        vertex, ref count, vertexColor);
                }
            }
        }

        /// <summary>
        /// Dispatches on the attaching group's smooth-group count: 0 writes nothing, 1 uses
        /// smoothGroup0 only, and 2 or more use smoothGroup0 followed by every element of
        /// smoothGroupsExtended.
        /// </summary>
        private void ApplyVertexColorPolygonBaseHardEdgeStyle(ref VertexAttachingGroup vag, int vertex, ref int count, int vertexColor)
        {
            short smgs = vag.numSmoothGroups;

            switch (smgs)
            {
                case 0:
                    return;
                case 1:
                    ApplyVertexColorPolygonBaseHardEdgeStyle(ref vag.smoothGroup0,  vertex,  ref count, vertexColor);
                    break;
                default:
                    ApplyVertexColorPolygonBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, ref count, vertexColor);
                    // This loop runs over the full length of smoothGroupsExtended, not over
                    // numSmoothGroups - 1.
                    for (int a = 0; a < vag.smoothGroupsExtended.Length; a++)
                    {
                        ApplyVertexColorPolygonBaseHardEdgeStyle(ref vag.smoothGroupsExtended[a], vertex, ref count, vertexColor);
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes one entry per polygon in the smooth group's polysExtended list, so count advances
        /// by that list's length. For example, three polygons advance count by 3.
        /// </summary>
        private void ApplyVertexColorPolygonBaseHardEdgeStyle(ref VertexAttachingSmoothGroup vasg, int vertex, ref int count, int vertexColor)
        {

            MeshContainerDerived mc = (MeshContainerDerived)(this.frame.MeshContainer);

            // Re-reads the mesh container and prefers the textured array when it is present,
            // matching the choice made in ApplyVertexColor.
            for (int p = 0; p < vasg.polysExtended.Length; p++)		// for all attached polys in this smooth group
            {
                if (mc.vertsPositionNormalColoredTextured != null)
                {
                    mc.vertsPositionNormalColoredTextured[count].Color = vertexColor;
                }
                else
                {
                    mc.vertsPositionNormalColored[count].Color = vertexColor;
                }

                count++;
            }
        }

        /// <summary>
        /// Does nothing in this class; a derived class can override it to rearrange the polygon
        /// face layout.
        /// </summary>
        protected virtual void OptimizePolygonFaceLayout()
        {


        }
    }
}
