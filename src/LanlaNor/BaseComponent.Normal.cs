/*
 * Recomputes vertex normals of the model and writes them into the vertex arrays of the frame's
 * mesh container, one mesh vertex per call of UpdateNormals(int, Vector3, Vector3). There are
 * three styles. The first gives each mesh vertex the normal of its smooth group. The second gives
 * every mesh vertex of a vertex one averaged normal. The third gives per-polygon or per-triangle
 * face normals for hard edges. Each style walks a vertex's attaching groups and smooth groups, and
 * a shared ref count picks the next mesh vertex slot of that vertex. The public methods gather the
 * vertices and polygons an edit touches and forward normal updates to a wider UpdateNormals
 * overload.
 */
using System;
using System.Collections;
using SlimDX;

namespace LanlaNor
{
    public partial class BaseComponent
    {
        /// <summary>
        /// Writes the normal of the vertex smooth group that vasg names into the mesh vertex slot
        /// picked by count, as both primary and secondary normal, then advances count by one. A
        /// caller handling several attaching smooth groups of one vertex must pass the same count
        /// variable each time so that each group fills its own slot.
        /// </summary>
        private void UpdateNormalStandard(ref VertexAttachingSmoothGroup vasg, int vertex, ref int count)
        {
            Vector3 normal;

            // vertexSmoothGroup 0 means the inline smoothGroup0, and any higher value n is stored
            // at smoothGroupsExtended[n - 1]. For example, vertexSmoothGroup 3 reads
            // smoothGroupsExtended[2]. The same lookup recurs in every writer below.
            if (vasg.vertexSmoothGroup == 0)
                normal = ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
            else
                normal = ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal;
            // Mesh vertex indices for a vertex live in eight inline fields followed by an overflow
            // array. A count of 0 to 7 names a field, and a count of 8 or more indexes
            // meshVerticesIndicesExtended[count - 8], so count 10 reads element 2. This slot
            // switch is repeated in every writer below.
            switch (count)
            {
                case 0:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0, normal, normal);
                    break;

                case 1:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1, normal, normal);
                    break;

                case 2:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2, normal, normal);
                    break;

                case 3:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3, normal, normal);
                    break;

                case 4:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4, normal, normal);
                    break;

                case 5:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5, normal, normal);
                    break;

                case 6:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6, normal, normal);
                    break;

                case 7:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7, normal, normal);
                    break;

                default:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8], normal, normal);
                    break;
            }

            // Advancing after the write keeps later calls for the same vertex from overwriting the
            // slot just filled.
            count++;
        }
        /// <summary>
        /// Gives every mesh vertex of this vertex the same normal: the sum of all its smooth-group
        /// normals, normalized unless there is exactly one group. One slot is written per attaching
        /// group, in attaching-group order, starting at the incoming count.
        /// </summary>
        private void UpdateNormalSoftEdgeStyle(int vertex, ref int count)
        {
            // Starting from zero makes the loop below produce a plain sum of the group normals.
            Vector3 aveNormal = Vector3.Zero;

            // Index 0 reads the inline smoothGroup0 and any index i above 0 reads
            // smoothGroupsExtended[i - 1], so the loop covers numSmoothGroups normals in total.
            for (int i = 0; i < ar_VertexSmoothGroupInfos[vertex].numSmoothGroups; i++)
            {
                if (i == 0)
                    aveNormal += ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
                else
                    aveNormal += ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[i - 1].normal;
            }

            // With a single group, the stored normal is used unchanged. With two groups whose
            // normals are (0,0,1) and (1,0,0), the sum (1,0,1) is normalized to about
            // (0.707,0,0.707).
            if (ar_VertexSmoothGroupInfos[vertex].numSmoothGroups != 1)
                aveNormal.Normalize();

            // Each attaching group takes one slot, so a vertex with three attaching groups
            // advances count by three, all with the same averaged normal.
            for (int i = 0; i < ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; i++)
            {
                if(i==0)
                    UpdateNormalSoftEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroup0, vertex, aveNormal, ref count);
                else
                    UpdateNormalSoftEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[i - 1], vertex, aveNormal, ref count);
            }
        }
        /// <summary>
        /// Writes the given normal into the slot picked by count, as both primary and secondary
        /// normal, and advances count by one.
        /// </summary>
        private void UpdateNormalSoftEdgeStyle(ref VertexAttachingGroup vag, int vertex, Vector3 normal, ref int count)
        {
            switch (count)
            {
                case 0:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0, normal, normal);
                    break;

                case 1:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1, normal, normal);
                    break;

                case 2:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2, normal, normal);
                    break;

                case 3:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3, normal, normal);
                    break;

                case 4:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4, normal, normal);
                    break;

                case 5:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5, normal, normal);
                    break;

                case 6:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6, normal, normal);
                    break;

                case 7:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7, normal, normal);
                    break;

                default:
                    UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8], normal, normal);
                    break;
            }

            count++;
        }
        /// <summary>
        /// Hard-edge style in which each polygon around the vertex supplies its own normal. It
        /// walks the vertex's attaching groups in order, inline group first and then
        /// attachingGroupsExtended. Each group uses as many slots as it has polygons.
        /// </summary>
        private void UpdateNormalPolygonBaseHardEdgeStyle(int vertex, ref int count)
        {
            for (int i = 0; i < ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; i++)
            {
                if (i == 0)
                    UpdateNormalPolygonBaseHardEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroup0, vertex, ref count);
                else
                    UpdateNormalPolygonBaseHardEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[i - 1], vertex, ref count);
            }
        }
        /// <summary>
        /// Dispatches one attaching group by how many smooth groups it holds. When it holds none,
        /// nothing is written and count keeps its value.
        /// </summary>
        private void UpdateNormalPolygonBaseHardEdgeStyle(ref VertexAttachingGroup vag, int vertex, ref int count)
        {
            if (vag.numSmoothGroups == 0)
                return;
            else if (vag.numSmoothGroups == 1)
            {
                // For a single smooth group, a non-null polysExtended means the attaching group
                // carries its own polygon list. Otherwise the polygons come from the inline poly
                // fields of the vertex's first smooth group, while the secondary normal still
                // comes from the group that vag.smoothGroup0 names.
                if (vag.smoothGroup0.polysExtended != null)
                    UpdateNormalPolygonBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, ref count);
                else
                    UpdateNormalPolygonBaseHardEdgeStyle(ref ar_VertexSmoothGroupInfos[vertex].smoothGroup0, ref vag.smoothGroup0, vertex, ref count);
            }

            else
            {
                // With several smooth groups, each one is handled through its own polysExtended
                // array, inline group first. Each such array is read directly, so every one of
                // them has to be non-null here.
                UpdateNormalPolygonBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, ref count);

                for (int i = 0; i < vag.smoothGroupsExtended.Length; i++)
                {
                    UpdateNormalPolygonBaseHardEdgeStyle(ref vag.smoothGroupsExtended[i], vertex, ref count);
                }
            }
        }
        /// <summary>
        /// Writes one slot per polygon of vsg. The polygon's averaged normal from
        /// ar_BasePolygonModelingAidInfos goes into the primary vertex array, and the smooth-group
        /// normal that vasg names goes into the secondary one.
        /// </summary>
        private void UpdateNormalPolygonBaseHardEdgeStyle(ref VertexSmoothGroup vsg, ref VertexAttachingSmoothGroup vasg, int vertex, ref int count)
        {
            Vector3 normal;

            // This smooth-group normal is the secondary normal for every slot written below.
            if (vasg.vertexSmoothGroup == 0)
                normal = ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
            else
                normal = ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal;

            {
                Vector3 aveNormal;

                // Polygon indices sit in the inline fields poly0 to poly7 and then in
                // polysExtended[i - 8], mirroring the layout of the mesh slots. A group with
                // numPolys 10 reads poly0 to poly7 and then polysExtended[0] and [1].
                for (int i = 0; i < vsg.numPolys; i++)
                {
                    switch (i)
                    {
                        case 0:
                            aveNormal = ar_BasePolygonModelingAidInfos[vsg.poly0].aveNormal;
                            break;

                        case 1:
                            aveNormal = ar_BasePolygonModelingAidInfos[vsg.poly1].aveNormal;
                            break;

                        case 2:
                            aveNormal = ar_BasePolygonModelingAidInfos[vsg.poly2].aveNormal;
                            break;

                        case 3:
                            aveNormal = ar_BasePolygonModelingAidInfos[vsg.poly3].aveNormal;
                            break;

                        case 4:
                            aveNormal = ar_BasePolygonModelingAidInfos[vsg.poly4].aveNormal;
                            break;

                        case 5:
                            aveNormal = ar_BasePolygonModelingAidInfos[vsg.poly5].aveNormal;
                            break;

                        case 6:
                            aveNormal = ar_BasePolygonModelingAidInfos[vsg.poly6].aveNormal;
                            break;

                        case 7:
                            aveNormal = ar_BasePolygonModelingAidInfos[vsg.poly7].aveNormal;
                            break;

                        default:
                            aveNormal = ar_BasePolygonModelingAidInfos[vsg.polysExtended[i - 8]].aveNormal;
                            break;
                    }

                    // count is not reset per polygon. Polygons therefore fill consecutive slots
                    // after any slots that earlier groups of the same vertex have already used.
                    switch (count)
                    {
                        case 0:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0, aveNormal, normal);
                            break;

                        case 1:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1, aveNormal, normal);
                            break;

                        case 2:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2, aveNormal, normal);
                            break;

                        case 3:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3, aveNormal, normal);
                            break;

                        case 4:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4, aveNormal, normal);
                            break;

                        case 5:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5, aveNormal, normal);
                            break;

                        case 6:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6, aveNormal, normal);
                            break;

                        case 7:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7, aveNormal, normal);
                            break;

                        default:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8], aveNormal, normal);
                            break;
                    }

                    count++;
                }
            }
        }
        /// <summary>
        /// Same per-polygon write as the overload above, but the polygons are read from
        /// vasg.polysExtended, which must be non-null. Its length, not a numPolys field, sets how
        /// many slots are written.
        /// </summary>
        private void UpdateNormalPolygonBaseHardEdgeStyle(ref VertexAttachingSmoothGroup vasg, int vertex, ref int count)
        {
            Vector3 normal;

            if (vasg.vertexSmoothGroup == 0)
                normal = ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
            else
                normal = ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal;

            {
                Vector3 aveNormal;

                for (int i = 0; i < vasg.polysExtended.Length; i++)
                {
                    // Each polysExtended entry indexes ar_BasePolygonModelingAidInfos directly,
                    // and each entry takes one slot.
                    aveNormal = ar_BasePolygonModelingAidInfos[vasg.polysExtended[i]].aveNormal;

                    switch (count)
                    {
                        case 0:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0, aveNormal, normal);
                            break;

                        case 1:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1, aveNormal, normal);
                            break;

                        case 2:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2, aveNormal, normal);
                            break;

                        case 3:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3, aveNormal, normal);
                            break;

                        case 4:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4, aveNormal, normal);
                            break;

                        case 5:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5, aveNormal, normal);
                            break;

                        case 6:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6, aveNormal, normal);
                            break;

                        case 7:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7, aveNormal, normal);
                            break;

                        default:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8], aveNormal, normal);
                            break;
                    }

                    count++;
                }
            }
        }
        /// <summary>
        /// Triangle-based hard-edge style. It is like the polygon-based walk, except that each
        /// polygon adds one slot for each of its triangles that touches the vertex, carrying that
        /// triangle's face normal.
        /// </summary>
        private void UpdateNormalTriangleBaseHardEdgeStyle(int vertex, ref int count)
        {
            for (int i = 0; i < ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; i++)
            {
                if (i == 0)
                    UpdateNormalTriangleBaseHardEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroup0, vertex, ref count);
                else
                    UpdateNormalTriangleBaseHardEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[i - 1], vertex, ref count);
            }
        }
        /// <summary>
        /// Same dispatch rules as the polygon-based attaching-group overload. Zero smooth groups
        /// write nothing. One group chooses between its own polysExtended and the inline polygons
        /// of the vertex's first smooth group. Several groups each use their own polysExtended.
        /// </summary>
        private void UpdateNormalTriangleBaseHardEdgeStyle(ref VertexAttachingGroup vag, int vertex, ref int count)
        {
            if (vag.numSmoothGroups == 0)
                return;
            else if (vag.numSmoothGroups == 1)
            {
                if (vag.smoothGroup0.polysExtended != null)
                    UpdateNormalTriangleBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, ref count);
                else
                    UpdateNormalTriangleBaseHardEdgeStyle(ref ar_VertexSmoothGroupInfos[vertex].smoothGroup0, ref vag.smoothGroup0, vertex, ref count);
            }

            else
            {
                UpdateNormalTriangleBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, ref count);

                for (int i = 0; i < vag.smoothGroupsExtended.Length; i++)
                {
                    UpdateNormalTriangleBaseHardEdgeStyle(ref vag.smoothGroupsExtended[i], vertex, ref count);
                }
            }
        }

        /// <summary>
        /// For each polygon in vsg, finds where the vertex sits in the polygon's corner list. It
        /// then writes the normal of each triangle that contains that corner, with the smooth-group
        /// normal from vasg as the secondary normal.
        /// </summary>
        private void UpdateNormalTriangleBaseHardEdgeStyle(ref VertexSmoothGroup vsg, ref VertexAttachingSmoothGroup vasg, int vertex, ref int count)
        {
            Vector3 normal;
            if (vasg.vertexSmoothGroup == 0)
                normal = ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
            else
                normal = ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal;

            for (int i = 0; i < vsg.numPolys; i++)
            {
                int polyIndex;

                switch (i)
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
                        polyIndex = vsg.polysExtended[i - 8];
                        break;
                }

                // vertexOrder stays -1 until the vertex is found among the corners, and the search
                // stops at the first match.
                int vertexOrder = -1;
                int numVertex = ar_PolyVertexInfos[polyIndex].numVertexs_XXX;

                for (int j = 0; j < numVertex; j++)
                {
                    int vertIndex;

                    // Polygon corners are stored as vertex0 to vertex3 and then vertexsExtended[j
                    // - 4], so a pentagon's fifth corner is vertexsExtended[0].
                    switch (j)
                    {
                        case 0:
                            vertIndex = ar_PolyVertexInfos[polyIndex].vertex0;
                            break;

                        case 1:
                            vertIndex = ar_PolyVertexInfos[polyIndex].vertex1;
                            break;

                        case 2:
                            vertIndex = ar_PolyVertexInfos[polyIndex].vertex2;
                            break;

                        case 3:
                            vertIndex = ar_PolyVertexInfos[polyIndex].vertex3;
                            break;

                        default:
                            vertIndex = ar_PolyVertexInfos[polyIndex].vertexsExtended[j - 4];
                            break;
                    }

                    if(vertIndex == vertex)
                    {
                        vertexOrder = j;
                        break;
                    }
                }

                // The branches match a fan from corner 0 in which triangle t spans corners 0, t+1
                // and t+2. ComputeFaceNormal's last argument is that t, in the range 0 to
                // numVertex - 3. Corner 0 lies in all numVertex - 2 triangles, so a pentagon
                // writes three slots here.
                if (vertexOrder == 0)
                {
                    for (int j = 0; j < numVertex - 2; j++)
                    {
                        var normal0 = BasePolygon.ComputeFaceNormal(this, polyIndex, j);

                        switch (count)
                        {
                            case 0:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0, normal0, normal);
                                break;

                            case 1:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1, normal0, normal);
                                break;

                            case 2:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2, normal0, normal);
                                break;

                            case 3:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3, normal0, normal);
                                break;

                            case 4:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4, normal0, normal);
                                break;

                            case 5:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5, normal0, normal);
                                break;

                            case 6:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6, normal0, normal);
                                break;

                            case 7:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7, normal0, normal);
                                break;

                            default:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8], normal0, normal);
                                break;
                        }

                        count++;
                    }
                }

                else if (vertexOrder == 1 || vertexOrder == numVertex - 1)
                {
                    // Corner 1 lies only in triangle 0, and the last corner lies only in triangle
                    // numVertex - 3, so each writes one slot. In a pentagon, the last corner
                    // (order 4) uses triangle 2. In a triangle, corners 1 and 2 both use triangle
                    // 0.
                    Vector3 normal0;

                    if (vertexOrder == 1)
                        normal0 = BasePolygon.ComputeFaceNormal(this, polyIndex, 0);
                    else
                        normal0 = BasePolygon.ComputeFaceNormal(this, polyIndex, ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 3);

                    switch (count)
                    {
                        case 0:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0, normal0, normal);
                            break;

                        case 1:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1, normal0, normal);
                            break;

                        case 2:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2, normal0, normal);
                            break;

                        case 3:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3, normal0, normal);
                            break;

                        case 4:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4, normal0, normal);
                            break;

                        case 5:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5, normal0, normal);
                            break;

                        case 6:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6, normal0, normal);
                            break;

                        case 7:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7, normal0, normal);
                            break;

                        default:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8], normal0, normal);
                            break;
                    }

                    count++;
                }

                else
                {

                    // Any other corner k lies in triangles k - 2 and k - 1, so two slots are
                    // written. In a pentagon, corner 2 uses triangles 0 and 1, and corner 3 uses
                    // triangles 1 and 2.
                    for (int j = 0; j < 2; j++)
                    {
                        // vertexOrder - 2 + j gives k - 2 when j is 0 and k - 1 when j is 1.
                        var normal0 = BasePolygon.ComputeFaceNormal(this, polyIndex, vertexOrder - 2 + j);

                        switch (count)
                        {
                            case 0:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0, normal0, normal);
                                break;

                            case 1:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1, normal0, normal);
                                break;

                            case 2:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2, normal0, normal);
                                break;

                            case 3:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3, normal0, normal);
                                break;

                            case 4:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4, normal0, normal);
                                break;

                            case 5:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5, normal0, normal);
                                break;

                            case 6:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6, normal0, normal);
                                break;

                            case 7:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7, normal0, normal);
                                break;

                            default:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8], normal0, normal);
                                break;
                        }

                        count++;
                    }
                }
            }
        }
        /// <summary>
        /// Triangle-based writer for an attaching smooth group that lists its own polygons in
        /// polysExtended. Apart from where the polygon indices come from, it follows the overload
        /// above step for step.
        /// </summary>
        private void UpdateNormalTriangleBaseHardEdgeStyle(ref VertexAttachingSmoothGroup vasg, int vertex, ref int count)
        {
            Vector3 normal;
            if (vasg.vertexSmoothGroup == 0)
                normal = ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
            else
                normal = ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal;

            // polysExtended must be non-null here. Each entry is a polygon index used both for
            // ar_PolyVertexInfos and for ComputeFaceNormal.
            for (int i = 0; i < vasg.polysExtended.Length; i++)
            {
                int polyIndex = vasg.polysExtended[i];

                int vertexOrder = -1;
                int numVertex = ar_PolyVertexInfos[polyIndex].numVertexs_XXX;

                for (int j = 0; j < numVertex; j++)
                {
                    int vertIndex;

                    switch (j)
                    {
                        case 0:
                            vertIndex = ar_PolyVertexInfos[polyIndex].vertex0;
                            break;

                        case 1:
                            vertIndex = ar_PolyVertexInfos[polyIndex].vertex1;
                            break;

                        case 2:
                            vertIndex = ar_PolyVertexInfos[polyIndex].vertex2;
                            break;

                        case 3:
                            vertIndex = ar_PolyVertexInfos[polyIndex].vertex3;
                            break;

                        default:
                            vertIndex = ar_PolyVertexInfos[polyIndex].vertexsExtended[j - 4];
                            break;
                    }

                    if (vertIndex == vertex)
                    {
                        vertexOrder = j;
                        break;
                    }
                }

                // Same corner-to-triangle mapping as the overload above: all numVertex - 2
                // triangles for corner 0, one triangle for corner 1 or the last corner, and two
                // for any middle corner.
                if (vertexOrder == 0)
                {
                    for (int j = 0; j < numVertex - 2; j++)
                    {
                        var normal0 = BasePolygon.ComputeFaceNormal(this, polyIndex, j);

                        switch (count)
                        {
                            case 0:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0, normal0, normal);
                                break;

                            case 1:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1, normal0, normal);
                                break;

                            case 2:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2, normal0, normal);
                                break;

                            case 3:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3, normal0, normal);
                                break;

                            case 4:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4, normal0, normal);
                                break;

                            case 5:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5, normal0, normal);
                                break;

                            case 6:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6, normal0, normal);
                                break;

                            case 7:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7, normal0, normal);
                                break;

                            default:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8], normal0, normal);
                                break;
                        }

                        count++;
                    }
                }

                else if (vertexOrder == 1 || vertexOrder == numVertex - 1)
                {
                    Vector3 normal0;

                    // numVertexs_XXX - 3 is the index of the last fan triangle; in a hexagon that
                    // is 3.
                    if (vertexOrder == 1) 
                        normal0 = BasePolygon.ComputeFaceNormal(this, polyIndex, 0);                       
                    else 
                        normal0 = BasePolygon.ComputeFaceNormal(this, polyIndex, ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 3);

                    switch (count)
                    {
                        case 0:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0, normal0, normal);
                            break;

                        case 1:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1, normal0, normal);
                            break;

                        case 2:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2, normal0, normal);
                            break;

                        case 3:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3, normal0, normal);
                            break;

                        case 4:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4, normal0, normal);
                            break;

                        case 5:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5, normal0, normal);
                            break;

                        case 6:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6, normal0, normal);
                            break;

                        case 7:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7, normal0, normal);
                            break;

                        default:
                            UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8], normal0, normal);
                            break;
                    }

                    count++;
                }

                else
                {

                    for (int j = 0; j < 2; j++)
                    {
                        var normal0 = BasePolygon.ComputeFaceNormal(this, polyIndex, vertexOrder - 2 + j);

                        switch (count)
                        {
                            case 0:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0, normal0, normal);
                                break;

                            case 1:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1, normal0, normal);
                                break;

                            case 2:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2, normal0, normal);
                                break;

                            case 3:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3, normal0, normal);
                                break;

                            case 4:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4, normal0, normal);
                                break;

                            case 5:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5, normal0, normal);
                                break;

                            case 6:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6, normal0, normal);
                                break;

                            case 7:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7, normal0, normal);
                                break;

                            default:
                                UpdateNormals(ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8], normal0, normal);
                                break;
                        }

                        count++;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a primary and a secondary normal into one mesh vertex of the frame's mesh
        /// container. Only the first non-null array among the four formats, in the order checked
        /// below, is written. Its companion array ending in 2 receives normal2 only when that array
        /// exists. If all four are null, nothing changes.
        /// </summary>
        private void UpdateNormals(int meshVertIndex, Vector3 normal, Vector3 normal2)
        {
            // The explicit cast throws InvalidCastException if the frame's mesh container is a
            // non-null object of another type.
            var mesh = (MeshContainerDerived)(frame.MeshContainer);

            if(mesh.vertsPositionNormalTextured != null)
            {
                mesh.vertsPositionNormalTextured[meshVertIndex].Normal = normal;

                if (mesh.vertsPositionNormalTextured2 != null)
                    mesh.vertsPositionNormalTextured2[meshVertIndex].Normal = normal2;
            }

            else if(mesh.vertsPositionNormal != null)
            {
                mesh.vertsPositionNormal[meshVertIndex].Normal = normal;

                if (mesh.vertsPositionNormal2 != null)
                    mesh.vertsPositionNormal2[meshVertIndex].Normal = normal2;
            }

            else if(mesh.vertsPositionNormalColoredTextured != null)
            {
                // This format sets its normal through SetNormal rather than through a Normal
                // field.
                mesh.vertsPositionNormalColoredTextured[meshVertIndex].SetNormal(normal);

                if (mesh.vertsPositionNormalColoredTextured2 != null)
                    mesh.vertsPositionNormalColoredTextured2[meshVertIndex].SetNormal(normal2);
            }

            else if(mesh.vertsPositionNormalColored != null)
            {
                mesh.vertsPositionNormalColored[meshVertIndex].Normal = normal;

                if (mesh.vertsPositionNormalColored2 != null)
                    mesh.vertsPositionNormalColored2[meshVertIndex].Normal = normal2;
            }
        }

        /// <summary>
        /// Expands a set of edited vertices into the vertices and polygons whose normals may
        /// change. Stage one collects every polygon reached from an input vertex through its smooth
        /// groups. Stage two replaces verts with every corner of those polygons. Stage three
        /// collects every polygon reached from that wider vertex set. The input is copied first, so
        /// vertsIn itself is not modified.
        /// </summary>
        public void GetNormalUpdateAffectedPolygons_Old(ArrayList vertsIn, out ArrayList verts, out ArrayList affectedPolys)
        {
            affectedPolys = new ArrayList();
            verts = new ArrayList();

            foreach (BaseVertex vert in vertsIn) verts.Add(vert);

            // When the input holds as many vertices as the component, every polygon is returned
            // and verts stays the copy of the input, which skips all the flag passes.
            if (verts.Count == totalNumVertexs)
            {
                affectedPolys = ConvertPolyArrayToArrayList();
                return;
            }

            affectedPolys = new ArrayList();

            // generalFlag serves as a "not yet collected" mark. It is set on every non-null
            // polygon first, so the first visit adds a polygon and clears its flag. This drops
            // duplicates when several input vertices share a polygon. On return, the flags are
            // left in that set or cleared state.
            foreach (BasePolygon p in ar_Polys)
                if (p != null)
                   p.generalFlag = true;

            foreach (BaseVertex vert in verts)
                foreach (BasePolygon poly in BaseVertex.GetAllPolysFromSmoothGroups(vert))
                    if (poly.generalFlag)
                    {
                        poly.generalFlag = false;
                        affectedPolys.Add(poly);
                    }

            // verts is rebuilt from the corners of the collected polygons. An input vertex with no
            // polygons in its smooth groups therefore does not appear in the result.
            verts.Clear();

            // Marking every corner first and then adding only corners that are still marked lists
            // each shared corner once. For example, two quads that share an edge yield six
            // vertices, not eight.
            foreach (BasePolygon poly in affectedPolys)
                foreach (BaseVertex vert in BasePolygon.GetVertexArray(poly))
                    vert.generalFlag = true;

            foreach (BasePolygon poly in affectedPolys)
                foreach (BaseVertex vert in BasePolygon.GetVertexArray(poly))
                    if (vert.generalFlag)
                    {
                        vert.generalFlag = false;
                        verts.Add(vert);
                    }

            // Polygons are collected again around the wider vertex set with the same flag reset.
            // The result therefore also holds the polygons that touch any corner of the first
            // ring.
            affectedPolys.Clear();

            foreach (BasePolygon p in ar_Polys)
                if (p != null)
                    p.generalFlag = true;

            foreach (BaseVertex vert in verts)
                foreach (BasePolygon poly in BaseVertex.GetAllPolysFromSmoothGroups(vert))
                    if (poly.generalFlag)
                    {
                        poly.generalFlag = false;
                        affectedPolys.Add(poly);
                    }
        }

        /// <summary>
        /// Follows the same three stages and the same full-model shortcut as
        /// GetNormalUpdateAffectedPolygons_Old. The difference is that each marking and collecting
        /// step is a call to a static helper on BaseVertex or BasePolygon instead of a loop over
        /// ar_Polys.
        /// </summary>
        public void GetNormalUpdateAffectedPolygons(ArrayList vertsIn, out ArrayList verts, out ArrayList affectedPolys)
        {
            affectedPolys = new ArrayList();
            verts = new ArrayList();

            foreach (BaseVertex vert in vertsIn) verts.Add(vert);

            if (verts.Count == totalNumVertexs)
            {
                affectedPolys = ConvertPolyArrayToArrayList();
                return;
            }

            affectedPolys = new ArrayList();

            // Each helper pass runs over the whole list before the next one begins, keeping the
            // mark-then-collect order of the old version.
            foreach (BaseVertex vert in verts) BaseVertex.SetAllPolysGeneralFlagFromSmoothGroups(vert);

            foreach (BaseVertex vert in verts) BaseVertex.FillPolyWithGeneralFlagOn(vert, affectedPolys);

            // As in the old version, verts is cleared and rebuilt from the corners of the polygons
            // just collected.
            verts.Clear();

            foreach (BasePolygon poly in affectedPolys) BasePolygon.SetVertexGeneralFlag(poly, true);

            foreach (BasePolygon poly in affectedPolys) BasePolygon.FillVerticesWithGeneralFlagOn(poly, verts);

            // The polygon list is rebuilt around the expanded vertex set.
            affectedPolys.Clear();

            foreach (BaseVertex vert in verts) BaseVertex.SetAllPolysGeneralFlagFromSmoothGroups(vert);

            foreach (BaseVertex vert in verts) BaseVertex.FillPolyWithGeneralFlagOn(vert, affectedPolys);
        }

        /// <summary>
        /// Clears normalCustomized on every listed vertex before recomputing, so the recomputation
        /// runs with that flag off for each of them.
        /// </summary>
        public void UpdateNormalsAndClearNormalCustomizedFlag(ArrayList affectedVertices)
        {
            foreach (BaseVertex vert in affectedVertices)
                vert.normalCustomized = false;

            UpdateNormals(affectedVertices);
        }

        /// <summary>
        /// Convenience overloads: affectedPolys defaults to null and applyMeshNormals defaults to
        /// true. All of them end in the five-argument overload, with false for its last two
        /// arguments.
        /// </summary>
        public void UpdateNormals(ArrayList affectedVertices)
        {
            // The cast makes null bind to the polygon-list parameter.
            UpdateNormals(affectedVertices, (ArrayList)null, true);
        }

        public void UpdateNormals(ArrayList affectedVertices, ArrayList affectedPolys)
        {
            UpdateNormals(affectedVertices, affectedPolys, true);
        }

        /// <summary>
        /// Same as above, but with the caller choosing applyMeshNormals.
        /// </summary>
        public void UpdateNormals(ArrayList affectedVertices, bool applyMeshNormals)
    {
        UpdateNormals(affectedVertices, (ArrayList)null, applyMeshNormals);
    }

        /// <summary>
        /// Passes false for the two extra options of the five-argument overload.
        /// </summary>
        public void UpdateNormals(ArrayList affectedVertices, ArrayList affectedPolys, bool applyMeshNormals)
        {
            UpdateNormals(affectedVertices, affectedPolys, applyMeshNormals, false, false);
        }
    }
}
