/*
 * Computes the contents of a child component made by one subdivision step of a parent. After the
 * child's structure and control data are built, it places each edge point and face point, then
 * derives texture coordinates for new vertices whose parent index is -1. Child vertex slots follow
 * a fixed layout from the parent counts: V copied vertices, then one point per parent edge at V+i,
 * then one per parent polygon at V+E+i. Every table lookup uses that layout. Each stage has a
 * serial loop and a Parallel.ForEach twin, chosen by AbstractGraphicWindow.MultiThreadingDisabled,
 * and the stages run one after another.
 */
namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Works in place on component: positions go to ar_VertexGeometryInfos, UVs go to the
        /// attaching-group entries reached through each vertex, and nothing is returned. From
        /// parentComponent this body reads only totalNumVertexs, totalNumEdges and totalNumPolys,
        /// called V, E and P below. vertexSymmetrized and the four hashtables are only passed to
        /// CreateSubdivideComponentGeometry, and finalSubLevel only to UpdateSubdvisionControlData.
        /// component's per-vertex arrays must cover indices up to V+E+P-1 for the position loops
        /// and up to component.totalNumVertexs-1 for the UV loop, or an IndexOutOfRangeException is
        /// thrown.
        /// </summary>
        private static void SubdivideComponentGeometry(LanlaNor.AnimationDesign.Component component, LanlaNor.AnimationDesign.Component parentComponent, bool vertexSymmetrized, System.Collections.Hashtable vertexEdgeTable, System.Collections.Hashtable edgeVertexTable, System.Collections.Hashtable vertexPolyTable, System.Collections.Hashtable polyVertexTable, int finalSubLevel)
        {
            float time = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
            string s = ((float)(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - time)).ToString() + " subStart";
            int subdivisionLevel = component.subdivisionLevel;
            s += "\r\n" + ((float)(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - time)).ToString() + " create new geometry start";
            // Every loop after this call reads the child's vertexSubdivisionInfos tables (source
            // indices, divide positions, crease records, parent indices, group indices) together
            // with ar_Vertexs and ar_VertexGeometryInfos. Those must hold their data before the
            // first loop runs, and this call and the next are the only work this method does
            // before the loops.
            Util.CreateSubdivideComponentGeometry(component, parentComponent, vertexSymmetrized, vertexEdgeTable, edgeVertexTable, vertexPolyTable, polyVertexTable);
            s += "\r\n" + ((float)(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - time)).ToString() + " UpdateSubdvisionControlData start";
            // Runs after the geometry build and before any position is computed. finalSubLevel and
            // the fixed true flag are passed straight through and are not used anywhere else in
            // this method.
            Util.UpdateSubdvisionControlData(component, parentComponent, finalSubLevel, true);
            s += "\r\n" + ((float)(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - time)).ToString() + " crease info data start";
            // Skipping when E is 0 keeps the parallel branch from calling Partitioner.Create(0,
            // 0). That overload throws ArgumentOutOfRangeException when the end is not above the
            // start, whereas the serial loop would simply do nothing.
            if (parentComponent.totalNumEdges > 0)
            {
                // The serial path runs when multithreading is switched off. Both branches apply
                // the same formula to each edge point, so they produce the same values.
                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumEdges < 1)
                {
                    // Visits parent edges in order 0..E-1, and each iteration writes only to slot
                    // V+i.
                    for (int i = 0; i < parentComponent.totalNumEdges; i++)
                    {
                        // Edge points fill the block right after the V copied vertices, so parent
                        // edge i owns child slot V+i: with V=8, edge 3 lands in slot 11. Its
                        // divide position, its source pair and its result are all stored at that
                        // same slot.
                        int edgePointIndex = parentComponent.totalNumVertexs + i;
                        float edgeDividePos = component.vertexSubdivisionInfosEdgeDividePos[edgePointIndex];
                        // Linear blend from sourceEdgeVertexIndex0 with weight 1-t to
                        // sourceEdgeVertexIndex1 with weight t, where t is
                        // vertexSubdivisionInfosEdgeDividePos at this slot. t=0.5 gives the
                        // midpoint; t=0.25 between (0,0,0) and (4,0,0) gives (1,0,0); t=0 returns
                        // the first source exactly. Nothing clamps t, so a value outside 0..1
                        // extrapolates past the ends.
                        component.ar_VertexGeometryInfos[edgePointIndex].vPos_XXX = ((1f - edgeDividePos) * component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosSourceEdgeVertexIndices[parentComponent.totalNumVertexs + i].sourceEdgeVertexIndex0].vPos_XXX) + (edgeDividePos * component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosSourceEdgeVertexIndices[parentComponent.totalNumVertexs + i].sourceEdgeVertexIndex1].vPos_XXX);
                    }
                }
                else
                {
                    // Partitioner.Create splits [0, E) into contiguous Tuple ranges whose Item2 is
                    // exclusive, and each worker walks its own range, which cuts down per-item
                    // delegate calls. Each index writes only its own slot V+edgeIndex and reads
                    // its two source slots, so results match the serial loop as long as no source
                    // index lies inside [V, V+E). Parallel.ForEach returns only after every range
                    // is done, so the face stage below never sees partly written edge points.
                    System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, parentComponent.totalNumEdges), delegate(System.Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState)
                    {
                        for (int edgeIndex = range.Item1; edgeIndex < range.Item2; edgeIndex++)
                        {
                            int edgePointIndex = parentComponent.totalNumVertexs + edgeIndex;
                            float amount = component.vertexSubdivisionInfosEdgeDividePos[edgePointIndex];
                            // Same blend as the serial branch, with amount playing the role of t.
                            component.ar_VertexGeometryInfos[edgePointIndex].vPos_XXX = ((1f - amount) * component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosSourceEdgeVertexIndices[parentComponent.totalNumVertexs + edgeIndex].sourceEdgeVertexIndex0].vPos_XXX) + (amount * component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosSourceEdgeVertexIndices[parentComponent.totalNumVertexs + edgeIndex].sourceEdgeVertexIndex1].vPos_XXX);
                        }
                    });
                }
            }
            // Same empty-range guard as for edges, here for a parent with P = 0 polygons.
            if (parentComponent.totalNumPolys > 0)
            {
                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumPolys < 1)
                {
                    // Visits parent polygons in order. Edge points from the stage above are
                    // already final here, so any source that is an edge point contributes its new
                    // position.
                    for (int i = 0; i < parentComponent.totalNumPolys; i++)
                    {
                        // Face points follow the edge block, so parent polygon i owns child slot
                        // V+E+i; for example V=8, E=12, i=2 gives slot 22. The source list, the
                        // crease record and the output position for that face point all live at
                        // this slot.
                        int facePointIndex = ((parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i);
                        SlimDX.Vector3 facePoint = SlimDX.Vector3.Zero;
                        // numVerts is how many source vertices this face point averages, for
                        // example 4 for a quad and 5 for a pentagon.
                        for (int index = 0; index < component.vertexSubdivisionInfosSourceEdgeVertexIndices[((parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i)].numVerts; index++)
                        {
                            int sourceVertex=0;
                            // The first four sources are stored in named fields and the rest in an
                            // overflow array, so this switch maps the loop position to the right
                            // field.
                            switch (index)
                            {
                                case 0:
                                    {
                                        sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].sourceEdgeVertexIndex0;
                                        break;
                                    }
                                case 1:
                                    {
                                        sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].sourceEdgeVertexIndex1;
                                        break;
                                    }
                                case 2:
                                    {
                                        sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].sourceEdgeVertexIndex2;
                                        break;
                                    }
                                case 3:
                                    {
                                        sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].sourceEdgeVertexIndex3;
                                        break;
                                    }
                                default:
                                    {
                                        // Position 4 and beyond read
                                        // sourceEdgeVertexIndicesExtended shifted down by four: a
                                        // pentagon's fifth source (index 4) is Extended[0], and a
                                        // hexagon's sixth is Extended[1].
                                        sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].sourceEdgeVertexIndicesExtended[index - 4];
                                        break;
                                    }
                            }
                            // Adds up the raw positions; the division happens once, after the
                            // loop.
                            facePoint += component.ar_VertexGeometryInfos[sourceVertex].vPos_XXX;
                        }
                        // Scales the sum by 1/numVerts to give the plain centroid: corners
                        // (0,0,0), (2,0,0), (2,2,0) and (0,2,0) sum to (4,4,0) and give (1,1,0).
                        // With numVerts 0 the sum stays zero and the factor is positive infinity,
                        // so every component becomes NaN.
                        facePoint *= 1f / ((float)component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].numVerts);
                        // Crease data is applied only when this slot's record has assigned set;
                        // otherwise the centroid is stored unchanged.
                        if (component.vertexSubdivisionInfosCreaseInfo[facePointIndex].assigned)
                        {
                            // A corner crease throws the centroid away and rebuilds the point from
                            // the corner vertex and its two side vertices B1 and B2.
                            if (component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.cornerCreased)
                            {
                                SlimDX.Vector3 cornerOffset = SlimDX.Vector3.Zero;
                                // The offset from the corner is a weighted sum of the two side
                                // directions. With corner (0,0,0), B1 (2,0,0), B2 (0,2,0) and both
                                // divide positions 0.5, the offset is (1,0,0)+(0,1,0) = (1,1,0).
                                // Positions 0 and 0 leave the point on the corner.
                                cornerOffset += component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.creaseSideEdgeDividePos1 * (component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.creaseSideVertexIndexB1].vPos_XXX - component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.creaseCornerVertexIndex].vPos_XXX);
                                cornerOffset += component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.creaseSideEdgeDividePos2 * (component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.creaseSideVertexIndexB2].vPos_XXX - component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.creaseCornerVertexIndex].vPos_XXX);
                                int creaseCornerVertexIndex = component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.creaseCornerVertexIndex;
                                // This is an assignment, not an addition: the averaged facePoint
                                // computed above is overwritten here.
                                facePoint = component.ar_VertexGeometryInfos[creaseCornerVertexIndex].vPos_XXX + cornerOffset;
                            }
                            else
                            {
                                // A non-corner crease keeps the centroid and adds one correction
                                // term for each crease side pair (A_k, B_k).
                                SlimDX.Vector3 creaseShift = SlimDX.Vector3.Zero;
                                for (int k = 0; k < component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.arCreaseSideEdgeDividePos.Length; k++)
                                {
                                    // The side indices come from the same crease record as
                                    // facePointIndex, because V+E+i is that slot.
                                    int sideVertexA = component.vertexSubdivisionInfosCreaseInfo[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].contents.arCreaseSideVertexIndexA[k];
                                    int sideVertexB = component.vertexSubdivisionInfosCreaseInfo[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].contents.arCreaseSideVertexIndexB[k];
                                    // Each term is -0.5*(0.5-d_k)*(B_k-A_k). With A=(0,0,0) and
                                    // B=(2,0,0): d=0.5 adds nothing, d=0.25 moves the point by
                                    // (-0.25,0,0) toward A, and d=0.75 by (+0.25,0,0) toward B.
                                    // The loop count comes from arCreaseSideEdgeDividePos.Length,
                                    // so arCreaseSideVertexIndexA and arCreaseSideVertexIndexB
                                    // need at least that many entries.
                                    creaseShift -= (0.5f * (0.5f - component.vertexSubdivisionInfosCreaseInfo[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].contents.arCreaseSideEdgeDividePos[k])) * (component.ar_VertexGeometryInfos[sideVertexB].vPos_XXX - component.ar_VertexGeometryInfos[sideVertexA].vPos_XXX);
                                }
                                facePoint += creaseShift;
                            }
                        }
                        component.ar_VertexGeometryInfos[facePointIndex].vPos_XXX = facePoint;
                    }
                }
                else
                {
                    // Parallel twin of the face loop. Each polygon index writes only slot
                    // V+E+polyIndex and reads its sources and crease vertices, so different ranges
                    // never write the same slot. It starts only after the edge-point ForEach has
                    // returned, so any source that is an edge point already holds its final
                    // position.
                    System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, parentComponent.totalNumPolys), delegate(System.Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState)
                    {
                        // Each worker walks its own contiguous run of polygon indices; the body
                        // repeats the serial loop with polyIndex in place of i.
                        for (int polyIndex = range.Item1; polyIndex < range.Item2; polyIndex++)
                        {
                            int facePointIndex = ((parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + polyIndex);
                            SlimDX.Vector3 facePoint = SlimDX.Vector3.Zero;
                            for (int index = 0; index < component.vertexSubdivisionInfosSourceEdgeVertexIndices[((parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + polyIndex)].numVerts; index++)
                            {
                                int sourceVertex=0;
                                switch (index)
                                {
                                    case 0:
                                        {
                                            sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + polyIndex].sourceEdgeVertexIndex0;
                                            break;
                                        }
                                    case 1:
                                        {
                                            sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + polyIndex].sourceEdgeVertexIndex1;
                                            break;
                                        }
                                    case 2:
                                        {
                                            sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + polyIndex].sourceEdgeVertexIndex2;
                                            break;
                                        }
                                    case 3:
                                        {
                                            sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + polyIndex].sourceEdgeVertexIndex3;
                                            break;
                                        }
                                    default:
                                        {
                                            sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + polyIndex].sourceEdgeVertexIndicesExtended[index - 4];
                                            break;
                                        }
                                }
                                facePoint += component.ar_VertexGeometryInfos[sourceVertex].vPos_XXX;
                            }
                            // Same centroid scaling as the serial path, including NaN components
                            // when numVerts is 0.
                            facePoint *= 1f / ((float)component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + polyIndex].numVerts);
                            if (component.vertexSubdivisionInfosCreaseInfo[facePointIndex].assigned)
                            {
                                // Corner-crease replacement, identical to the serial branch: the
                                // centroid is discarded.
                                if (component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.cornerCreased)
                                {
                                    SlimDX.Vector3 cornerOffset = SlimDX.Vector3.Zero;
                                    cornerOffset += component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.creaseSideEdgeDividePos1 * (component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.creaseSideVertexIndexB1].vPos_XXX - component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.creaseCornerVertexIndex].vPos_XXX);
                                    cornerOffset += component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.creaseSideEdgeDividePos2 * (component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.creaseSideVertexIndexB2].vPos_XXX - component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.creaseCornerVertexIndex].vPos_XXX);
                                    int creaseCornerVertexIndex = component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.creaseCornerVertexIndex;
                                    facePoint = component.ar_VertexGeometryInfos[creaseCornerVertexIndex].vPos_XXX + cornerOffset;
                                }
                                else
                                {
                                    SlimDX.Vector3 creaseShift = SlimDX.Vector3.Zero;
                                    for (int k = 0; k < component.vertexSubdivisionInfosCreaseInfo[facePointIndex].contents.arCreaseSideEdgeDividePos.Length; k++)
                                    {
                                        int sideVertexA = component.vertexSubdivisionInfosCreaseInfo[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + polyIndex].contents.arCreaseSideVertexIndexA[k];
                                        int sideVertexB = component.vertexSubdivisionInfosCreaseInfo[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + polyIndex].contents.arCreaseSideVertexIndexB[k];
                                        // Same -0.5*(0.5-d_k)*(B_k-A_k) correction as the serial
                                        // branch, summed over every side pair.
                                        creaseShift -= (0.5f * (0.5f - component.vertexSubdivisionInfosCreaseInfo[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + polyIndex].contents.arCreaseSideEdgeDividePos[k])) * (component.ar_VertexGeometryInfos[sideVertexB].vPos_XXX - component.ar_VertexGeometryInfos[sideVertexA].vPos_XXX);
                                    }
                                    facePoint += creaseShift;
                                }
                            }
                            // Concurrent writes never collide, because each polygon index maps to
                            // exactly one slot V+E+polyIndex.
                            component.ar_VertexGeometryInfos[facePointIndex].vPos_XXX = facePoint;
                        }
                    });
                }
            }
            s += "\r\n" + ((float)(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - time)).ToString() + " uv values start";
            // New vertices are the child slots beyond V, and their count is
            // component.totalNumVertexs minus V. This count comes from the child's own total, not
            // from E+P. When it is not positive the whole UV stage is skipped, which also keeps
            // Partitioner.Create from getting an empty range.
            if ((component.totalNumVertexs - parentComponent.totalNumVertexs) > 0)
            {
                // Unlike the position stages, this stage also takes the serial path when the
                // parent has no vertices at all; otherwise the choice again follows
                // MultiThreadingDisabled.
                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumVertexs < 1)
                {
                    // Visits new slots in increasing order, so in this path an earlier slot is
                    // finished before any later slot could read it.
                    for (int j = 0; j < (component.totalNumVertexs - parentComponent.totalNumVertexs); j++)
                    {
                        // j counts new vertices, so newVertexIndex runs over [V, component.totalNumVertexs).
                        int newVertexIndex = j + parentComponent.totalNumVertexs;
                        // Coordinates are computed only for slots whose
                        // vertexSubdivisionInfosParentVertexIndex is -1. Any other value leaves
                        // that vertex's attaching-group data as it is.
                        if (component.vertexSubdivisionInfosParentVertexIndex[newVertexIndex] == -1)
                        {
                            Vertex vertex = (Vertex)component.ar_Vertexs[newVertexIndex];
                            // Exactly two sources means a blend along the line between them, using
                            // the slot's edge divide position. Any other count, including 1 or 3
                            // and more, goes to the averaging branch below.
                            if (component.vertexSubdivisionInfosSourceEdgeVertexIndices[newVertexIndex].numVerts == 2)
                            {
                                Vertex startVertex = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosSourceEdgeVertexIndices[newVertexIndex].sourceEdgeVertexIndex0];
                                Vertex endVertex = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosSourceEdgeVertexIndices[newVertexIndex].sourceEdgeVertexIndex1];
                                float u;
                                float v;
                                // Group index rule used throughout: 0 selects attachingGroup0, and
                                // n > 0 selects attachingGroupsExtended[n-1], so 1 reads
                                // Extended[0] and 3 reads Extended[2]. Here sourceVertexVAGIndex0
                                // picks the group on the start vertex.
                                if (component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex0 == 0)
                                {
                                    // Coordinates are read through the source vertex's own
                                    // component and vertexIndexInArray rather than through newVertexIndex's
                                    // component.
                                    u = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroup0.u;
                                    v = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroup0.v;
                                }
                                else
                                {
                                    u = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex0 - 1].u;
                                    v = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex0 - 1].v;
                                }
                                float uEnd;
                                float vEnd;
                                // sourceVertexVAGIndex1 picks the group on endVertex by the same 0
                                // or n-1 rule.
                                if (component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex1 == 0)
                                {
                                    uEnd = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroup0.u;
                                    vEnd = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroup0.v;
                                }
                                else
                                {
                                    uEnd = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex1 - 1].u;
                                    vEnd = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex1 - 1].v;
                                }
                                // Same 1-t and t blend as for positions, with t taken from
                                // vertexSubdivisionInfosEdgeDividePos. With u 0.2 at the start and
                                // 0.6 at the end, t 0.5 gives 0.4 and t 0.25 gives 0.3. The result
                                // goes into the new vertex's attachingGroup0, reached through its
                                // own component and vertexIndexInArray.
                                vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = (u * (1f - component.vertexSubdivisionInfosEdgeDividePos[newVertexIndex])) + (uEnd * component.vertexSubdivisionInfosEdgeDividePos[newVertexIndex]);
                                vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = (v * (1f - component.vertexSubdivisionInfosEdgeDividePos[newVertexIndex])) + (vEnd * component.vertexSubdivisionInfosEdgeDividePos[newVertexIndex]);
                                // When the new vertex's group count is anything other than one, a
                                // second coordinate pair is blended. In this two-source case
                                // sourceVertexVAGIndex2 and sourceVertexVAGIndex3 pick the start
                                // and end groups for that second pair; they do not pick groups for
                                // a third and fourth source.
                                if (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups != 1)
                                {
                                    float uStart2;
                                    float vStart2;
                                    // Group choice for the second pair on the first endpoint
                                    // (startVertex).
                                    if (component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex2 == 0)
                                    {
                                        uStart2 = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroup0.u;
                                        vStart2 = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroup0.v;
                                    }
                                    else
                                    {
                                        uStart2 = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex2 - 1].u;
                                        vStart2 = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex2 - 1].v;
                                    }
                                    float uEnd2;
                                    float vEnd2;
                                    // Group choice for the second pair on the second endpoint
                                    // (endVertex).
                                    if (component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex3 == 0)
                                    {
                                        uEnd2 = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroup0.u;
                                        vEnd2 = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroup0.v;
                                    }
                                    else
                                    {
                                        uEnd2 = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex3 - 1].u;
                                        vEnd2 = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex3 - 1].v;
                                    }
                                    // Only attachingGroupsExtended[0] is filled here, using the
                                    // same t as the first pair, so a vertex with more groups gets
                                    // values in its first two only. attachingGroupsExtended must
                                    // already hold at least one entry.
                                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[0].u = (uStart2 * (1f - component.vertexSubdivisionInfosEdgeDividePos[newVertexIndex])) + (uEnd2 * component.vertexSubdivisionInfosEdgeDividePos[newVertexIndex]);
                                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[0].v = (vStart2 * (1f - component.vertexSubdivisionInfosEdgeDividePos[newVertexIndex])) + (vEnd2 * component.vertexSubdivisionInfosEdgeDividePos[newVertexIndex]);
                                }
                            }
                            else
                            {
                                // Averaging branch: the new coordinate is the mean of one group's
                                // (u, v) on each source, with the group chosen separately for each
                                // source. Only attachingGroup0 of the new vertex is written in
                                // this branch.
                                float uAverage = 0f;
                                float vAverage = 0f;
                                for (int k = 0; k < component.vertexSubdivisionInfosSourceEdgeVertexIndices[newVertexIndex].numVerts; k++)
                                {
                                    int index;
                                    // Same position-to-field mapping as for face-point sources: k
                                    // 0..3 use the named fields, and k 4 and up use
                                    // sourceEdgeVertexIndicesExtended[k-4].
                                    switch (k)
                                    {
                                        case 0:
                                            {
                                                index = component.vertexSubdivisionInfosSourceEdgeVertexIndices[newVertexIndex].sourceEdgeVertexIndex0;
                                                break;
                                            }
                                        case 1:
                                            {
                                                index = component.vertexSubdivisionInfosSourceEdgeVertexIndices[newVertexIndex].sourceEdgeVertexIndex1;
                                                break;
                                            }
                                        case 2:
                                            {
                                                index = component.vertexSubdivisionInfosSourceEdgeVertexIndices[newVertexIndex].sourceEdgeVertexIndex2;
                                                break;
                                            }
                                        case 3:
                                            {
                                                index = component.vertexSubdivisionInfosSourceEdgeVertexIndices[newVertexIndex].sourceEdgeVertexIndex3;
                                                break;
                                            }
                                        default:
                                            {
                                                index = component.vertexSubdivisionInfosSourceEdgeVertexIndices[newVertexIndex].sourceEdgeVertexIndicesExtended[k - 4];
                                                break;
                                            }
                                    }
                                    // The source is looked up by slot in this component's
                                    // ar_Vertexs, and its coordinates are then read through its
                                    // own component and vertexIndexInArray, as with the edge
                                    // endpoints.
                                    Vertex source = (Vertex)component.ar_Vertexs[index];
                                    int groupIndex;
                                    // Group picks line up with the source list: the k-th source
                                    // pairs with the k-th group index, and k 4 and up use
                                    // sourceVertexVAGIndicesExtended[k-4]. That overflow array
                                    // therefore needs at least numVerts-4 entries.
                                    switch (k)
                                    {
                                        case 0:
                                            {
                                                groupIndex = component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex0;
                                                break;
                                            }
                                        case 1:
                                            {
                                                groupIndex = component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex1;
                                                break;
                                            }
                                        case 2:
                                            {
                                                groupIndex = component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex2;
                                                break;
                                            }
                                        case 3:
                                            {
                                                groupIndex = component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndex3;
                                                break;
                                            }
                                        default:
                                            {
                                                groupIndex = component.vertexSubdivisionInfosSourceVertexVAGIndices[newVertexIndex].sourceVertexVAGIndicesExtended[k - 4];
                                                break;
                                            }
                                    }
                                    if (groupIndex == 0)
                                    {
                                        uAverage += source.component.ar_VertexAttachingGroupInfos[source.vertexIndexInArray].attachingGroup0.u;
                                        vAverage += source.component.ar_VertexAttachingGroupInfos[source.vertexIndexInArray].attachingGroup0.v;
                                    }
                                    else
                                    {
                                        uAverage += source.component.ar_VertexAttachingGroupInfos[source.vertexIndexInArray].attachingGroupsExtended[groupIndex - 1].u;
                                        vAverage += source.component.ar_VertexAttachingGroupInfos[source.vertexIndexInArray].attachingGroupsExtended[groupIndex - 1].v;
                                    }
                                }
                                // Divides both sums by numVerts: sources with u 0.0, 0.5, 1.0 and
                                // 0.5 average to 0.5. numVerts 0 yields NaN here, as in the
                                // position stage.
                                uAverage *= 1f / ((float)component.vertexSubdivisionInfosSourceEdgeVertexIndices[newVertexIndex].numVerts);
                                vAverage *= 1f / ((float)component.vertexSubdivisionInfosSourceEdgeVertexIndices[newVertexIndex].numVerts);
                                // Crease records at this slot adjust the UV average the same way
                                // they adjust positions, except that every vertex read also names
                                // the group to use through the matching VAGIndex field.
                                if (component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].assigned)
                                {
                                    if (component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.cornerCreased)
                                    {
                                        float uCornerOffset = 0f;
                                        float vCornerOffset = 0f;
                                        float vSide2;
                                        float uCorner;
                                        float vCorner;
                                        float uSide1;
                                        float vSide1;
                                        float uSide2;
                                        // Corner crease in UV space: reads the corner vertex and
                                        // both side vertices, each through its own group pick, and
                                        // then replaces the average.
                                        Vertex cornerVertex = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseCornerVertexIndex];
                                        if (component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseCornerVertexVAGIndex == 0)
                                        {
                                            uCorner = cornerVertex.component.ar_VertexAttachingGroupInfos[cornerVertex.vertexIndexInArray].attachingGroup0.u;
                                            vCorner = cornerVertex.component.ar_VertexAttachingGroupInfos[cornerVertex.vertexIndexInArray].attachingGroup0.v;
                                        }
                                        else
                                        {
                                            uCorner = cornerVertex.component.ar_VertexAttachingGroupInfos[cornerVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseCornerVertexVAGIndex - 1].u;
                                            vCorner = cornerVertex.component.ar_VertexAttachingGroupInfos[cornerVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseCornerVertexVAGIndex - 1].v;
                                        }
                                        Vertex side1Vertex = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseSideVertexIndexB1];
                                        if (component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseSideVertexVAGIndexB1 == 0)
                                        {
                                            uSide1 = side1Vertex.component.ar_VertexAttachingGroupInfos[side1Vertex.vertexIndexInArray].attachingGroup0.u;
                                            vSide1 = side1Vertex.component.ar_VertexAttachingGroupInfos[side1Vertex.vertexIndexInArray].attachingGroup0.v;
                                        }
                                        else
                                        {
                                            uSide1 = side1Vertex.component.ar_VertexAttachingGroupInfos[side1Vertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseSideVertexVAGIndexB1 - 1].u;
                                            vSide1 = side1Vertex.component.ar_VertexAttachingGroupInfos[side1Vertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseSideVertexVAGIndexB1 - 1].v;
                                        }
                                        Vertex side2Vertex = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseSideVertexIndexB2];
                                        // Coordinates for side vertex B2. uSide2 holds u and vSide2
                                        // holds v.
                                        if (component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseSideVertexVAGIndexB2 == 0)
                                        {
                                            uSide2 = side2Vertex.component.ar_VertexAttachingGroupInfos[side2Vertex.vertexIndexInArray].attachingGroup0.u;
                                            vSide2 = side2Vertex.component.ar_VertexAttachingGroupInfos[side2Vertex.vertexIndexInArray].attachingGroup0.v;
                                        }
                                        else
                                        {
                                            uSide2 = side2Vertex.component.ar_VertexAttachingGroupInfos[side2Vertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseSideVertexVAGIndexB2 - 1].u;
                                            vSide2 = side2Vertex.component.ar_VertexAttachingGroupInfos[side2Vertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseSideVertexVAGIndexB2 - 1].v;
                                        }
                                        // Example: uCorner 0.0, uSide1 0.4 and uSide2 0.0 with
                                        // both divide positions 0.5 give uCornerOffset 0.2. v is
                                        // computed the same way from its own values.
                                        uCornerOffset += component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseSideEdgeDividePos1 * (uSide1 - uCorner);
                                        vCornerOffset += component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseSideEdgeDividePos1 * (vSide1 - vCorner);
                                        uCornerOffset += component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseSideEdgeDividePos2 * (uSide2 - uCorner);
                                        vCornerOffset += component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.creaseSideEdgeDividePos2 * (vSide2 - vCorner);
                                        // Overwrites the averaged u and v with corner plus offset,
                                        // just as the position branch overwrites facePoint.
                                        uAverage = uCorner + uCornerOffset;
                                        vAverage = vCorner + vCornerOffset;
                                    }
                                    else
                                    {
                                        // Non-corner crease: one correction for each side pair,
                                        // with each side's group chosen by
                                        // arCreaseSideVertexVAGIndexA[k] and
                                        // arCreaseSideVertexVAGIndexB[k]. Those arrays need as
                                        // many entries as arCreaseSideEdgeDividePos.
                                        float uCreaseShift = 0f;
                                        float vCreaseShift = 0f;
                                        for (int k = 0; k < component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.arCreaseSideEdgeDividePos.Length; k++)
                                        {
                                            float uSideA;
                                            float vSideA;
                                            float uSideB;
                                            float vSideB;
                                            // sideAVertex and sideBVertex are held as BaseVertex. Only the
                                            // component and vertexIndexInArray members are read
                                            // from them.
                                            LanlaNor.BaseVertex sideAVertex = component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.arCreaseSideVertexIndexA[k]];
                                            LanlaNor.BaseVertex sideBVertex = component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.arCreaseSideVertexIndexB[k]];
                                            if (component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.arCreaseSideVertexVAGIndexA[k] == 0)
                                            {
                                                uSideA = sideAVertex.component.ar_VertexAttachingGroupInfos[sideAVertex.vertexIndexInArray].attachingGroup0.u;
                                                vSideA = sideAVertex.component.ar_VertexAttachingGroupInfos[sideAVertex.vertexIndexInArray].attachingGroup0.v;
                                            }
                                            else
                                            {
                                                uSideA = sideAVertex.component.ar_VertexAttachingGroupInfos[sideAVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.arCreaseSideVertexVAGIndexA[k] - 1].u;
                                                vSideA = sideAVertex.component.ar_VertexAttachingGroupInfos[sideAVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.arCreaseSideVertexVAGIndexA[k] - 1].v;
                                            }
                                            if (component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.arCreaseSideVertexVAGIndexB[k] == 0)
                                            {
                                                uSideB = sideBVertex.component.ar_VertexAttachingGroupInfos[sideBVertex.vertexIndexInArray].attachingGroup0.u;
                                                vSideB = sideBVertex.component.ar_VertexAttachingGroupInfos[sideBVertex.vertexIndexInArray].attachingGroup0.v;
                                            }
                                            else
                                            {
                                                uSideB = sideBVertex.component.ar_VertexAttachingGroupInfos[sideBVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.arCreaseSideVertexVAGIndexB[k] - 1].u;
                                                vSideB = sideBVertex.component.ar_VertexAttachingGroupInfos[sideBVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.arCreaseSideVertexVAGIndexB[k] - 1].v;
                                            }
                                            // Same -0.5*(0.5-d_k) weight as for positions: with
                                            // uSideA 0.0, uSideB 1.0 and d 0.25, u shifts by
                                            // -0.125 toward A; d 0.5 gives no shift.
                                            uCreaseShift -= (0.5f * (0.5f - component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.arCreaseSideEdgeDividePos[k])) * (uSideB - uSideA);
                                            vCreaseShift -= (0.5f * (0.5f - component.vertexSubdivisionInfosCreaseInfo[newVertexIndex].contents.arCreaseSideEdgeDividePos[k])) * (vSideB - vSideA);
                                        }
                                        uAverage += uCreaseShift;
                                        vAverage += vCreaseShift;
                                    }
                                }
                                // Only attachingGroup0 is set for averaged vertices; any extended
                                // groups on them are left untouched in this branch.
                                vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = uAverage;
                                vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = vAverage;
                            }
                        }
                    }
                }
                else
                {
                    // Splits the new-vertex offsets into the edge block [0, edgeBlockEnd) and the
                    // rest. With E 12 and 18 new vertices, edgeBlockEnd is 12 and phase 1 covers
                    // offsets 12..17. With only 10 new vertices it is 10 and phase 1 is empty. Min
                    // keeps phase 0 from running past the last new slot.
                    int edgeBlockEnd = System.Math.Min(parentComponent.totalNumEdges, component.totalNumVertexs - parentComponent.totalNumVertexs);
                    // Each Parallel.ForEach blocks until it finishes, so the two phases run one
                    // after another. Everything in the edge block is written before any later slot
                    // is computed, matching the order of the serial loop, while slots within one
                    // phase run concurrently.
                    for (int phase = 0; phase < 2; phase++)
                    {
                    int phaseFrom = (phase == 0) ? 0 : edgeBlockEnd;
                    int phaseTo = (phase == 0) ? edgeBlockEnd : (component.totalNumVertexs - parentComponent.totalNumVertexs);
                    // An empty phase is skipped, since Partitioner.Create rejects a range whose
                    // end is not above its start.
                    if (phaseFrom >= phaseTo)
                    {
                        continue;
                    }
                    // Within a phase, slots may be computed in any order. A slot that read another
                    // slot of the same phase could see either its old or its new coordinates; the
                    // phase split only orders the edge block before the rest.
                    System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(phaseFrom, phaseTo), delegate(System.Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState)
                    {
                        // Walks this worker's offsets from Item1 up to, but not including, Item2,
                        // all inside [phaseFrom, phaseTo).
                        for (int newVertexOffset = range.Item1; newVertexOffset < range.Item2; newVertexOffset++)
                        {
                            // Adding V turns an offset into a child slot: offset 0 is slot V, the
                            // first edge point in the layout.
                            int index = newVertexOffset + parentComponent.totalNumVertexs;
                            // Same -1 filter as the serial loop; every other slot in the range is
                            // passed over.
                            if (component.vertexSubdivisionInfosParentVertexIndex[index] == -1)
                            {
                                Vertex vertex = (Vertex)component.ar_Vertexs[index];
                                if (component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].numVerts == 2)
                                {
                                    Vertex startVertex = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].sourceEdgeVertexIndex0];
                                    Vertex endVertex = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].sourceEdgeVertexIndex1];
                                    float u;
                                    float v;
                                    if (component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex0 == 0)
                                    {
                                        u = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroup0.u;
                                        v = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroup0.v;
                                    }
                                    else
                                    {
                                        u = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex0 - 1].u;
                                        v = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex0 - 1].v;
                                    }
                                    float uEnd;
                                    float vEnd;
                                    if (component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex1 == 0)
                                    {
                                        uEnd = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroup0.u;
                                        vEnd = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroup0.v;
                                    }
                                    else
                                    {
                                        uEnd = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex1 - 1].u;
                                        vEnd = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex1 - 1].v;
                                    }
                                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = (u * (1f - component.vertexSubdivisionInfosEdgeDividePos[index])) + (uEnd * component.vertexSubdivisionInfosEdgeDividePos[index]);
                                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = (v * (1f - component.vertexSubdivisionInfosEdgeDividePos[index])) + (vEnd * component.vertexSubdivisionInfosEdgeDividePos[index]);
                                    // Second coordinate pair, with sourceVertexVAGIndex2 and
                                    // sourceVertexVAGIndex3 read as start and end picks, as in the
                                    // serial branch.
                                    if (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups != 1)
                                    {
                                        float uStart2;
                                        float vStart2;
                                        if (component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex2 == 0)
                                        {
                                            uStart2 = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroup0.u;
                                            vStart2 = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroup0.v;
                                        }
                                        else
                                        {
                                            uStart2 = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex2 - 1].u;
                                            vStart2 = startVertex.component.ar_VertexAttachingGroupInfos[startVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex2 - 1].v;
                                        }
                                        float uEnd2;
                                        float vEnd2;
                                        if (component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex3 == 0)
                                        {
                                            uEnd2 = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroup0.u;
                                            vEnd2 = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroup0.v;
                                        }
                                        else
                                        {
                                            uEnd2 = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex3 - 1].u;
                                            vEnd2 = endVertex.component.ar_VertexAttachingGroupInfos[endVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex3 - 1].v;
                                        }
                                        // As in the serial branch, only attachingGroupsExtended[0]
                                        // receives the second pair.
                                        vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[0].u = (uStart2 * (1f - component.vertexSubdivisionInfosEdgeDividePos[index])) + (uEnd2 * component.vertexSubdivisionInfosEdgeDividePos[index]);
                                        vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[0].v = (vStart2 * (1f - component.vertexSubdivisionInfosEdgeDividePos[index])) + (vEnd2 * component.vertexSubdivisionInfosEdgeDividePos[index]);
                                    }
                                }
                                else
                                {
                                    // Averaging branch for a source count other than two,
                                    // mirroring the serial code with index in place of
                                    // newVertexIndex.
                                    float uAverage = 0f;
                                    float vAverage = 0f;
                                    for (int k = 0; k < component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].numVerts; k++)
                                    {
                                        int sourceVertex;
                                        switch (k)
                                        {
                                            case 0:
                                                {
                                                    sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].sourceEdgeVertexIndex0;
                                                    break;
                                                }
                                            case 1:
                                                {
                                                    sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].sourceEdgeVertexIndex1;
                                                    break;
                                                }
                                            case 2:
                                                {
                                                    sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].sourceEdgeVertexIndex2;
                                                    break;
                                                }
                                            case 3:
                                                {
                                                    sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].sourceEdgeVertexIndex3;
                                                    break;
                                                }
                                            default:
                                                {
                                                    sourceVertex = component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].sourceEdgeVertexIndicesExtended[k - 4];
                                                    break;
                                                }
                                        }
                                        Vertex source = (Vertex)component.ar_Vertexs[sourceVertex];
                                        int groupIndex;
                                        switch (k)
                                        {
                                            case 0:
                                                {
                                                    groupIndex = component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex0;
                                                    break;
                                                }
                                            case 1:
                                                {
                                                    groupIndex = component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex1;
                                                    break;
                                                }
                                            case 2:
                                                {
                                                    groupIndex = component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex2;
                                                    break;
                                                }
                                            case 3:
                                                {
                                                    groupIndex = component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex3;
                                                    break;
                                                }
                                            default:
                                                {
                                                    groupIndex = component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndicesExtended[k - 4];
                                                    break;
                                                }
                                        }
                                        if (groupIndex == 0)
                                        {
                                            uAverage += source.component.ar_VertexAttachingGroupInfos[source.vertexIndexInArray].attachingGroup0.u;
                                            vAverage += source.component.ar_VertexAttachingGroupInfos[source.vertexIndexInArray].attachingGroup0.v;
                                        }
                                        else
                                        {
                                            uAverage += source.component.ar_VertexAttachingGroupInfos[source.vertexIndexInArray].attachingGroupsExtended[groupIndex - 1].u;
                                            vAverage += source.component.ar_VertexAttachingGroupInfos[source.vertexIndexInArray].attachingGroupsExtended[groupIndex - 1].v;
                                        }
                                    }
                                    uAverage *= 1f / ((float)component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].numVerts);
                                    vAverage *= 1f / ((float)component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].numVerts);
                                    // Crease adjustment in UV space, applied only when this slot's
                                    // record is assigned.
                                    if (component.vertexSubdivisionInfosCreaseInfo[index].assigned)
                                    {
                                        if (component.vertexSubdivisionInfosCreaseInfo[index].contents.cornerCreased)
                                        {
                                            float uCornerOffset = 0f;
                                            float vCornerOffset = 0f;
                                            float vSide2;
                                            float uCorner;
                                            float vCorner;
                                            float uSide1;
                                            float vSide1;
                                            float uSide2;
                                            Vertex cornerVertex = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseCornerVertexIndex];
                                            if (component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseCornerVertexVAGIndex == 0)
                                            {
                                                uCorner = cornerVertex.component.ar_VertexAttachingGroupInfos[cornerVertex.vertexIndexInArray].attachingGroup0.u;
                                                vCorner = cornerVertex.component.ar_VertexAttachingGroupInfos[cornerVertex.vertexIndexInArray].attachingGroup0.v;
                                            }
                                            else
                                            {
                                                uCorner = cornerVertex.component.ar_VertexAttachingGroupInfos[cornerVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseCornerVertexVAGIndex - 1].u;
                                                vCorner = cornerVertex.component.ar_VertexAttachingGroupInfos[cornerVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseCornerVertexVAGIndex - 1].v;
                                            }
                                            Vertex side1Vertex = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexIndexB1];
                                            if (component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexVAGIndexB1 == 0)
                                            {
                                                uSide1 = side1Vertex.component.ar_VertexAttachingGroupInfos[side1Vertex.vertexIndexInArray].attachingGroup0.u;
                                                vSide1 = side1Vertex.component.ar_VertexAttachingGroupInfos[side1Vertex.vertexIndexInArray].attachingGroup0.v;
                                            }
                                            else
                                            {
                                                uSide1 = side1Vertex.component.ar_VertexAttachingGroupInfos[side1Vertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexVAGIndexB1 - 1].u;
                                                vSide1 = side1Vertex.component.ar_VertexAttachingGroupInfos[side1Vertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexVAGIndexB1 - 1].v;
                                            }
                                            Vertex side2Vertex = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexIndexB2];
                                            if (component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexVAGIndexB2 == 0)
                                            {
                                                uSide2 = side2Vertex.component.ar_VertexAttachingGroupInfos[side2Vertex.vertexIndexInArray].attachingGroup0.u;
                                                vSide2 = side2Vertex.component.ar_VertexAttachingGroupInfos[side2Vertex.vertexIndexInArray].attachingGroup0.v;
                                            }
                                            else
                                            {
                                                uSide2 = side2Vertex.component.ar_VertexAttachingGroupInfos[side2Vertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexVAGIndexB2 - 1].u;
                                                vSide2 = side2Vertex.component.ar_VertexAttachingGroupInfos[side2Vertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexVAGIndexB2 - 1].v;
                                            }
                                            uCornerOffset += component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideEdgeDividePos1 * (uSide1 - uCorner);
                                            vCornerOffset += component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideEdgeDividePos1 * (vSide1 - vCorner);
                                            uCornerOffset += component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideEdgeDividePos2 * (uSide2 - uCorner);
                                            vCornerOffset += component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideEdgeDividePos2 * (vSide2 - vCorner);
                                            // Corner case: replaces the average with corner plus
                                            // the two weighted side offsets.
                                            uAverage = uCorner + uCornerOffset;
                                            vAverage = vCorner + vCornerOffset;
                                        }
                                        else
                                        {
                                            float uCreaseShift = 0f;
                                            float vCreaseShift = 0f;
                                            for (int k = 0; k < component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideEdgeDividePos.Length; k++)
                                            {
                                                float uSideA;
                                                float vSideA;
                                                float uSideB;
                                                float vSideB;
                                                LanlaNor.BaseVertex sideAVertex = component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexIndexA[k]];
                                                LanlaNor.BaseVertex sideBVertex = component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexIndexB[k]];
                                                if (component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexVAGIndexA[k] == 0)
                                                {
                                                    uSideA = sideAVertex.component.ar_VertexAttachingGroupInfos[sideAVertex.vertexIndexInArray].attachingGroup0.u;
                                                    vSideA = sideAVertex.component.ar_VertexAttachingGroupInfos[sideAVertex.vertexIndexInArray].attachingGroup0.v;
                                                }
                                                else
                                                {
                                                    uSideA = sideAVertex.component.ar_VertexAttachingGroupInfos[sideAVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexVAGIndexA[k] - 1].u;
                                                    vSideA = sideAVertex.component.ar_VertexAttachingGroupInfos[sideAVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexVAGIndexA[k] - 1].v;
                                                }
                                                if (component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexVAGIndexB[k] == 0)
                                                {
                                                    uSideB = sideBVertex.component.ar_VertexAttachingGroupInfos[sideBVertex.vertexIndexInArray].attachingGroup0.u;
                                                    vSideB = sideBVertex.component.ar_VertexAttachingGroupInfos[sideBVertex.vertexIndexInArray].attachingGroup0.v;
                                                }
                                                else
                                                {
                                                    uSideB = sideBVertex.component.ar_VertexAttachingGroupInfos[sideBVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexVAGIndexB[k] - 1].u;
                                                    vSideB = sideBVertex.component.ar_VertexAttachingGroupInfos[sideBVertex.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexVAGIndexB[k] - 1].v;
                                                }
                                                // Same -0.5*(0.5-d_k) shift for each side pair as
                                                // the serial branch.
                                                uCreaseShift -= (0.5f * (0.5f - component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideEdgeDividePos[k])) * (uSideB - uSideA);
                                                vCreaseShift -= (0.5f * (0.5f - component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideEdgeDividePos[k])) * (vSideB - vSideA);
                                            }
                                            uAverage += uCreaseShift;
                                            vAverage += vCreaseShift;
                                        }
                                    }
                                    // Final write of the averaged or crease-adjusted coordinates
                                    // into the new vertex's attachingGroup0; extended groups are
                                    // not set on this path.
                                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = uAverage;
                                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = vAverage;
                                }
                            }
                        }
                    });
                    }
                }
            }
            s += "\r\n" + ((float)(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - time)).ToString() + " sub ends";
        }
    }
}
