/*
 * Builds the connectivity of one subdivision level, reading a parent mesh (parentComponent) and
 * writing a child mesh (component) in which every parent edge gets a midpoint vertex and is split
 * into two halves, and every n-sided parent polygon gets a centre vertex and is split into n
 * quads. Each method on ej is the body of one parallel pass: it takes a half-open (start, end)
 * index range and writes only child entries derived from the indices in that range. All passes
 * share the ej fields, so their order matters. xj must run before xm and xn, because those read
 * the half-edge endpoints it writes, and xk must run before xn, which reads
 * polyDividingEdgeIndices. Child vertices keep the parent vertex indices, edge midpoints follow at
 * totalNumVertexs + edge, and centres follow at totalNumVertexs + totalNumEdges + poly.
 */
namespace LanlaNor.AnimationDesign
{
    using DevExpress.Utils;
    using SlimDX;
    using SlimDX.Direct3D9;
    using System;

    public partial class Util
    {
        private sealed partial class ej
        {
            /// <summary>
            /// Fills the bookkeeping for the midpoint vertex of each parent edge in the range. The
            /// midpoint has no parent vertex, so every parent and child link is -1, and its sources
            /// are the edge's two endpoints. For example, with totalNumVertexs = 100, parent edge 7
            /// gives child vertex 107, whose source pair is that edge's vertA and vertB.
            /// </summary>
            internal void xg(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState)
            {
                // The range is half-open: Item1 is processed and Item2 is not.
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    // The parent edge is read here only for its edgeIndexInArray, which selects
                    // the child edge that the lookup tables pair with the midpoint.
                    Edge geometry = (Edge)parentComponent_ar_Edges[i];

                    // Midpoint vertices sit directly after the copied parent vertices, one per
                    // parent edge, in parent edge order.
                    Vertex midpointVertex = (Vertex)component_ar_Vertexs[parentComponent.totalNumVertexs + i];
                    
                    // The symmetry data and the two lookup tables are filled only when vertex
                    // symmetrisation is on. The bookkeeping below is written in both cases.
                    if (vertexSymmetrized)
                    {
                        // Passes the midpoint together with the two parent endpoints of edge i and
                        // the factor 0.5f.
                        SetInsertedVertexSymmetryInfo(midpointVertex, (Vertex)parentComponent.ar_Vertexs[parentComponent.ar_EdgeGeometryInfos[i].vertA],
                            (Vertex)parentComponent.ar_Vertexs[parentComponent.ar_EdgeGeometryInfos[i].vertB], 0.5f);

                        // Records the pairing both ways, vertex to edge and edge to vertex, so
                        // later code can look up from either side.
                        vertexEdgeTable.Add(midpointVertex, component_ar_Edges[geometry.edgeIndexInArray]);
                        edgeVertexTable.Add(component_ar_Edges[geometry.edgeIndexInArray], midpointVertex);
                    }

                    // Marks the entry as filled and clears every vertex link with -1, because an
                    // inserted vertex has no earlier vertex to point back to.
                    component_vertexSubdivisionInfos[midpointVertex.vertexIndexInArray].assigned = true;
                    component_vertexSubdivisionInfosChildVertexIndex[midpointVertex.vertexIndexInArray] = -1;
                    component_vertexSubdivisionInfosParentVertexIndex[midpointVertex.vertexIndexInArray] = -1;
                    component_vertexSubdivisionInfosTopParentVertexIndex[midpointVertex.vertexIndexInArray] = -1;

                    component_vertexSubdivisionInfosSubVertexIndex[midpointVertex.vertexIndexInArray] = -1;

                    // An edge midpoint always has exactly two sources, and these fit in the inline
                    // slots, so the extended array is cleared to null rather than allocated.
                    component_vertexSubdivisionInfosSourceEdgeVertexIndices[midpointVertex.vertexIndexInArray].numVerts = 2;
                    component_vertexSubdivisionInfosSourceEdgeVertexIndices[midpointVertex.vertexIndexInArray].sourceEdgeVertexIndicesExtended = null;
                    component_vertexSubdivisionInfosSourceEdgeVertexIndices[midpointVertex.vertexIndexInArray].sourceEdgeVertexIndex0 =
                        parentComponent.ar_EdgeGeometryInfos[i].vertA;
                    component_vertexSubdivisionInfosSourceEdgeVertexIndices[midpointVertex.vertexIndexInArray].sourceEdgeVertexIndex1 =
                        parentComponent.ar_EdgeGeometryInfos[i].vertB;
                }
            }

            /// <summary>
            /// Fills the bookkeeping for the centre vertex of each parent polygon in the range. It
            /// records the polygon's corners as sources, and for each corner it records which of
            /// that corner's attaching groups contains the polygon. Source slots 0 to 3 are inline
            /// fields and slot j ≥ 4 lives at Extended[j - 4], so a pentagon needs an extended
            /// array of length 1 and puts corner 4 into Extended[0].
            /// </summary>
            internal void xh(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState)
            {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    // Centre vertices come after all the midpoints. With 100 parent vertices and
                    // 150 parent edges, parent polygon 3 gets child vertex 253.
                    Vertex faceCentreVertex = (Vertex)component_ar_Vertexs[parentComponent.totalNumVertexs + parentComponent.totalNumEdges + i];
                    int vertexIndexInArray = faceCentreVertex.vertexIndexInArray;

                    // When symmetry is on, the centre is linked with child polygon i in both
                    // tables, the same way xg links midpoints with child edges.
                    if (vertexSymmetrized)
                    {
                        SetNewVertexSymmetryNatrue(faceCentreVertex, (Polygon)parentComponent_ar_Polys[i]);
                        vertexPolyTable.Add(faceCentreVertex, component_ar_Polys[i]);
                        polyVertexTable.Add(component_ar_Polys[i], faceCentreVertex);
                    }

                    // The parent polygon supplies the corner count and corner indices through its
                    // polyIndexInArray.
                    Polygon polygon = (Polygon)parentComponent_ar_Polys[i];


                    // A centre vertex has no parent vertex either, so all vertex links are -1 as
                    // in xg.
                    component_vertexSubdivisionInfos[vertexIndexInArray].assigned = true;
                    component_vertexSubdivisionInfosChildVertexIndex[vertexIndexInArray] = -1;
                    component_vertexSubdivisionInfosParentVertexIndex[vertexIndexInArray] = -1;
                    component_vertexSubdivisionInfosTopParentVertexIndex[vertexIndexInArray] = -1;

                    component_vertexSubdivisionInfosSubVertexIndex[vertexIndexInArray] = -1;


                    // The source count equals the polygon's corner count. Four fit inline, and
                    // only the excess is held in a new extended array.
                    component_vertexSubdivisionInfosSourceEdgeVertexIndices[vertexIndexInArray].numVerts = 
                        parentComponent.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX;
                    // Polygons with four or fewer corners leave sourceEdgeVertexIndicesExtended as
                    // it was; no array is allocated for them.
                    if (parentComponent.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX > 4)
                    {
                        component_vertexSubdivisionInfosSourceEdgeVertexIndices[vertexIndexInArray].sourceEdgeVertexIndicesExtended =
                            new int[parentComponent.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX - 4];
                    }


                    // The attaching-group index table is sized exactly like the source-vertex
                    // table, so slot j of each refers to the same corner.
                    component_vertexSubdivisionInfosSourceVertexVAGIndices[vertexIndexInArray].numVerts =
                        parentComponent.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX;
                    if (parentComponent.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX > 4)
                    {
                        component_vertexSubdivisionInfosSourceVertexVAGIndices[vertexIndexInArray].sourceVertexVAGIndicesExtended =
                            new int[parentComponent.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX - 4];
                    }



                    // Walks the corners in polygon order. Position j becomes slot j in both source
                    // tables.
                    for (int j = 0; j < parentComponent.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX; j++)
                    {
                        int vertexIndex;
                        // Corners 0 to 3 are inline fields of the parent polygon info, and corner
                        // j ≥ 4 is vertexsExtended[j - 4].
                        switch (j)
                        {
                            case 0:
                                vertexIndex = parentComponent.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                break;
                            case 1:
                                vertexIndex = parentComponent.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                break;
                            case 2:
                                vertexIndex = parentComponent.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                break;
                            case 3:
                                vertexIndex = parentComponent.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                break;
                            default:
                                vertexIndex = parentComponent.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[j - 4];
                                break;
                        }

                        // Stores the corner in the same slot position it had in the parent
                        // polygon.
                        switch (j)
                        {
                            case 0:
                                component_vertexSubdivisionInfosSourceEdgeVertexIndices[vertexIndexInArray].sourceEdgeVertexIndex0 = vertexIndex;
                                break;
                            case 1:
                                component_vertexSubdivisionInfosSourceEdgeVertexIndices[vertexIndexInArray].sourceEdgeVertexIndex1 = vertexIndex;
                                break;
                            case 2:
                                component_vertexSubdivisionInfosSourceEdgeVertexIndices[vertexIndexInArray].sourceEdgeVertexIndex2 = vertexIndex;
                                break;
                            case 3:
                                component_vertexSubdivisionInfosSourceEdgeVertexIndices[vertexIndexInArray].sourceEdgeVertexIndex3 = vertexIndex;
                                break;
                            default:
                                component_vertexSubdivisionInfosSourceEdgeVertexIndices[vertexIndexInArray].sourceEdgeVertexIndicesExtended[j - 4] = vertexIndex;
                                break;
                        }




                        // Looks for the first attaching group of this corner vertex that contains
                        // the parent polygon, and stores that group's position k for the corner.
                        // If no group matches, the slot is not written in this pass.
                        for (int k = 0; k < parentComponent.ar_VertexAttachingGroupInfos[vertexIndex].numAttachingGroups; k++)
                        {
                            bool groupFound = false;

                            // Group 0 is tested through the overload that also takes the vertex's
                            // smoothGroup0. Groups 1 and above come from attachingGroupsExtended[k
                            // - 1].
                            if (k == 0)
                            {
                                // Both structs are passed by ref into the array elements, so the
                                // test reads them in place.
                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[vertexIndex].smoothGroup0, 
                                    ref parentComponent.ar_VertexAttachingGroupInfos[vertexIndex].attachingGroup0, polygon))
                                {

                                    switch (j)
                                    {
                                        case 0:
                                            component_vertexSubdivisionInfosSourceVertexVAGIndices[vertexIndexInArray].sourceVertexVAGIndex0 = k;
                                            break;
                                        case 1:
                                            component_vertexSubdivisionInfosSourceVertexVAGIndices[vertexIndexInArray].sourceVertexVAGIndex1 = k;
                                            break;
                                        case 2:
                                            component_vertexSubdivisionInfosSourceVertexVAGIndices[vertexIndexInArray].sourceVertexVAGIndex2 = k;
                                            break;
                                        case 3:
                                            component_vertexSubdivisionInfosSourceVertexVAGIndices[vertexIndexInArray].sourceVertexVAGIndex3 = k;
                                            break;
                                        default:
                                            component_vertexSubdivisionInfosSourceVertexVAGIndices[vertexIndexInArray].sourceVertexVAGIndicesExtended[j - 4] = k;
                                            break;
                                    }

                                    groupFound = true;
                                }
                            }
                            else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[vertexIndex].attachingGroupsExtended[k - 1], polygon))
                            {
                                
                                switch (j)
                                {
                                    case 0:
                                        component_vertexSubdivisionInfosSourceVertexVAGIndices[vertexIndexInArray].sourceVertexVAGIndex0 = k;
                                        break;
                                    case 1:
                                        component_vertexSubdivisionInfosSourceVertexVAGIndices[vertexIndexInArray].sourceVertexVAGIndex1 = k;
                                        break;
                                    case 2:
                                        component_vertexSubdivisionInfosSourceVertexVAGIndices[vertexIndexInArray].sourceVertexVAGIndex2 = k;
                                        break;
                                    case 3:
                                        component_vertexSubdivisionInfosSourceVertexVAGIndices[vertexIndexInArray].sourceVertexVAGIndex3 = k;
                                        break;
                                    default:
                                        component_vertexSubdivisionInfosSourceVertexVAGIndices[vertexIndexInArray].sourceVertexVAGIndicesExtended[j - 4] = k;
                                        break;
                                }

                                groupFound = true;
                            }

                            // Stops at the first match, so a polygon found in several groups
                            // records the lowest k.
                            if (groupFound)
                            {
                                break;
                            }
                        }
                    }




                }
            }

            /// <summary>
            /// Splits each parent edge i in the range into child edges 2i and 2i+1, joined at
            /// midpoint vertex totalNumVertexs + i. The pass writes their endpoints, parent links,
            /// selection and segment positions. xm and xn later tell the halves apart by these
            /// endpoints, so this pass must finish before they run.
            /// </summary>
            internal void xj(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState)
            {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    Edge edge = (Edge)parentComponent_ar_Edges[i];

                    // Index of the midpoint vertex created for this parent edge, the shared inner
                    // end of both halves.
                    int offset = parentComponent.totalNumVertexs + i;

                    // Halves are stored in pairs: the half at 2i runs from the parent's vertA to
                    // the midpoint, and the half at 2i+1 runs from the midpoint to vertB.
                    Edge firstHalfEdge = (Edge)component_ar_Edges[2 * i];
                    Edge secondHalfEdge = (Edge)component_ar_Edges[2 * i + 1];

                    // The flag is only ever set to true here, so halves of an unflagged edge keep
                    // the value their entries already hold.
                    if (parentComponent_ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isFromOriginalSubEdge)
                    {
                        component_ar_EdgeModelingAidInfos[firstHalfEdge.edgeIndexInArray].isFromOriginalSubEdge = true;
                        component_ar_EdgeModelingAidInfos[secondHalfEdge.edgeIndexInArray].isFromOriginalSubEdge = true;
                    }
                    


                    // Both halves name the parent edge as their direct parent.
                    component_edgeSubdivisionInfos[firstHalfEdge.edgeIndexInArray].assigned = true;
                    component_edgeSubdivisionInfosParentEdgeIndex[firstHalfEdge.edgeIndexInArray] = edge.edgeIndexInArray;

                    // A parent with no subdivision parent of its own is the top level, so the
                    // parent edge is itself the top edge. Otherwise the halves inherit the
                    // parent's top edge, and each half still traces back to the original edge
                    // after any number of levels.
                    if (parentComponent_subdivisionParentComponent == null)
                    {
                        component_edgeSubdivisionInfosTopParentEdgeIndex[firstHalfEdge.edgeIndexInArray] = edge.edgeIndexInArray;
                    }
                    else
                    {
                        component_edgeSubdivisionInfosTopParentEdgeIndex[firstHalfEdge.edgeIndexInArray] = parentComponent.edgeSubdivisionInfosTopParentEdgeIndex[edge.edgeIndexInArray];

                    }



                    component_edgeSubdivisionInfos[secondHalfEdge.edgeIndexInArray].assigned = true;
                    component_edgeSubdivisionInfosParentEdgeIndex[secondHalfEdge.edgeIndexInArray] = edge.edgeIndexInArray;

                    if (parentComponent_subdivisionParentComponent == null)
                    {
                        component_edgeSubdivisionInfosTopParentEdgeIndex[secondHalfEdge.edgeIndexInArray] = edge.edgeIndexInArray;
                    }
                    else
                    {
                        component_edgeSubdivisionInfosTopParentEdgeIndex[secondHalfEdge.edgeIndexInArray] = parentComponent.edgeSubdivisionInfosTopParentEdgeIndex[edge.edgeIndexInArray];

                    }


                    // First half: from the parent's vertA to the new midpoint.
                    component.ar_EdgeGeometryInfos[firstHalfEdge.edgeIndexInArray].vertA = parentComponent.ar_EdgeGeometryInfos[i].vertA;
                    component.ar_EdgeGeometryInfos[firstHalfEdge.edgeIndexInArray].vertB = offset;



                    // Second half: from the midpoint to the parent's vertB. Each half thus keeps
                    // exactly one original endpoint, which is the test xm and xn use.
                    component.ar_EdgeGeometryInfos[secondHalfEdge.edgeIndexInArray].vertA = offset;
                    component.ar_EdgeGeometryInfos[secondHalfEdge.edgeIndexInArray].vertB = parentComponent.ar_EdgeGeometryInfos[i].vertB;

                    // Both halves take the parent edge's selection state.
                    firstHalfEdge.selected = (secondHalfEdge.selected = edge.selected);

                    // Segment positions along the top edge double at each level. A parent segment
                    // at position p becomes child segments 2p and 2p+1. After two splits of one
                    // top edge the positions run 0 to 3, and parent segment 1 becomes segments 2
                    // and 3.
                    component_edgeSubdivisionInfosSegPosOnTopParentEdge[firstHalfEdge.edgeIndexInArray] = 2 * parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge[i];
                    component_edgeSubdivisionInfosSegPosOnTopParentEdge[secondHalfEdge.edgeIndexInArray] = 2 * parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge[i] + 1;
                }
            }

            /// <summary>
            /// Creates the dividing edges of each parent polygon in the range, one from the
            /// polygon's centre vertex to the midpoint of each of its edges. It also fills the
            /// centre vertex's edge list with them. Dividing edges are numbered after all the 2 *
            /// totalNumEdges half edges.
            /// </summary>
            internal void xk(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState)
            {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    // Keeps the polygon's first dividing-edge number for xn. xn finds dividing
                    // edge j again as 2 * totalNumEdges + this value + j, which names the same
                    // edge as below only when the entries of polyVertexInfos[i] run consecutively
                    // from vertex0.
                    polyDividingEdgeIndices[i] = polyVertexInfos[i].vertex0;

                    // Index of the centre vertex of parent polygon i, the shared inner end of all
                    // its dividing edges.
                    int offset = parentComponent.totalNumVertexs + parentComponent.totalNumEdges + i;

                    // A centre vertex meets exactly one dividing edge per polygon corner, so its
                    // edge count is the corner count.
                    component.ar_VertexEdgeInfos[offset].numEdges = parentComponent.ar_PolyVertexInfos[i].numVertexs_XXX;

                    // The vertex edge list holds eight edges inline (edge0 to edge7), unlike the
                    // four inline slots of polygon infos. Only polygons with more than eight
                    // corners need an extended array, of length n - 8.
                    if (parentComponent.ar_PolyVertexInfos[i].numVertexs_XXX > 8)
                    {
                        component.ar_VertexEdgeInfos[offset].edgesExtended = new int[parentComponent.ar_PolyVertexInfos[i].numVertexs_XXX - 8];
                    }

                    // Dividing edge j pairs with parent polygon edge j, so the new edge runs from
                    // the centre to that edge's midpoint.
                    for (int j = 0; j < parentComponent.ar_PolyVertexInfos[i].numVertexs_XXX; j++)
                    {
                        int dividingEdge;
                        int parentEdge;

                        // Polygon infos switch to their extended array after four entries, while
                        // the vertex edge list does so after eight. Cases 4 to 7 therefore read
                        // vertexsExtended[j - 4] but write inline fields edge4 to edge7.
                        switch (j)
                        {
                            case 0:
                                dividingEdge = 2 * parentComponent.totalNumEdges + polyVertexInfos[i].vertex0;

                                component.ar_VertexEdgeInfos[offset].edge0 = dividingEdge;

                                parentEdge = parentComponent.ar_PolyEdgeInfos[i].edge0;

                                break;

                            case 1:
                                dividingEdge = 2 * parentComponent.totalNumEdges + polyVertexInfos[i].vertex1;

                                component.ar_VertexEdgeInfos[offset].edge1 = dividingEdge;

                                parentEdge = parentComponent.ar_PolyEdgeInfos[i].edge1;

                                break;

                            case 2:
                                dividingEdge = 2 * parentComponent.totalNumEdges + polyVertexInfos[i].vertex2;

                                component.ar_VertexEdgeInfos[offset].edge2 = dividingEdge;

                                parentEdge = parentComponent.ar_PolyEdgeInfos[i].edge2;

                                break;

                            case 3:
                                dividingEdge = 2 * parentComponent.totalNumEdges + polyVertexInfos[i].vertex3;

                                component.ar_VertexEdgeInfos[offset].edge3 = dividingEdge;

                                parentEdge = parentComponent.ar_PolyEdgeInfos[i].edge3;

                                break;

                            // Corners and edges 4 and above come from index j - 4 of the polygon's
                            // extended arrays.
                            case 4:
                                dividingEdge = 2 * parentComponent.totalNumEdges + polyVertexInfos[i].vertexsExtended[j - 4];

                                component.ar_VertexEdgeInfos[offset].edge4 = dividingEdge;

                                parentEdge = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[j - 4];

                                break;

                            case 5:
                                dividingEdge = 2 * parentComponent.totalNumEdges + polyVertexInfos[i].vertexsExtended[j - 4];

                                component.ar_VertexEdgeInfos[offset].edge5 = dividingEdge;

                                parentEdge = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[j - 4];

                                break;

                            case 6:
                                dividingEdge = 2 * parentComponent.totalNumEdges + polyVertexInfos[i].vertexsExtended[j - 4];

                                component.ar_VertexEdgeInfos[offset].edge6 = dividingEdge;

                                parentEdge = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[j - 4];

                                break;

                            case 7:
                                dividingEdge = 2 * parentComponent.totalNumEdges + polyVertexInfos[i].vertexsExtended[j - 4];

                                component.ar_VertexEdgeInfos[offset].edge7 = dividingEdge;

                                parentEdge = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[j - 4];

                                break;

                            // From the ninth corner on, the vertex edge list also overflows, so
                            // the edge goes to edgesExtended[j - 8].
                            default:
                                dividingEdge = 2 * parentComponent.totalNumEdges + polyVertexInfos[i].vertexsExtended[j - 4];

                                component.ar_VertexEdgeInfos[offset].edgesExtended[j - 8] = dividingEdge;

                                parentEdge = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[j - 4];

                                break;
                        }

                        // A dividing edge lies inside one parent polygon and continues no parent
                        // edge, so both edge links are -1.
                        component_edgeSubdivisionInfos[dividingEdge].assigned = true;

                        component_edgeSubdivisionInfosParentEdgeIndex[dividingEdge] = -1;
                        component_edgeSubdivisionInfosTopParentEdgeIndex[dividingEdge] = -1;


                        // The near end is the polygon's centre vertex.
                        component.ar_EdgeGeometryInfos[dividingEdge].vertA = offset;
                        // The far end is the midpoint of parent edge parentEdge, which sits at
                        // totalNumVertexs + parentEdge.
                        component.ar_EdgeGeometryInfos[dividingEdge].vertB = parentComponent.totalNumVertexs + parentEdge;
                    }
                }
            }

            /// <summary>
            /// Builds the edge list of each edge-midpoint vertex. It holds the two halves from xj,
            /// followed by whichever of the up to two dividing edges from neighbouring polygons
            /// meet it. edgePolyDividingEdges keeps two slots per parent edge, 2e and 2e+1, with -1
            /// marking an empty slot.
            /// </summary>
            internal void xl(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState)
            {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    Edge edge = (Edge)parentComponent_ar_Edges[i];

                    // Midpoint vertex of parent edge i, the vertex whose edge list is written
                    // here.
                    Vertex edgeMidpointVertex = (Vertex)component_ar_Vertexs[parentComponent.totalNumVertexs + i];
                    

                    // These are the half-edge indices xj assigned to parent edge i.
                    int firstHalfIndex = 2 * i;
                    int secondHalfIndex = 2 * i + 1;
                    
                    // An edge with a dividing edge on both sides gets four edges: the two halves
                    // first, then the dividing edges in slot order.
                    if (edgePolyDividingEdges[2 * edge.edgeIndexInArray] != -1 && edgePolyDividingEdges[2 * edge.edgeIndexInArray + 1] != -1)
                    {
                        component.ar_VertexEdgeInfos[edgeMidpointVertex.vertexIndexInArray].numEdges = 4;
                        component.ar_VertexEdgeInfos[edgeMidpointVertex.vertexIndexInArray].edge0 = firstHalfIndex;
                        component.ar_VertexEdgeInfos[edgeMidpointVertex.vertexIndexInArray].edge1 = secondHalfIndex;
                        component.ar_VertexEdgeInfos[edgeMidpointVertex.vertexIndexInArray].edge2 = edgePolyDividingEdges[2 * edge.edgeIndexInArray];
                        component.ar_VertexEdgeInfos[edgeMidpointVertex.vertexIndexInArray].edge3 = edgePolyDividingEdges[2 * edge.edgeIndexInArray + 1];


                    }
                    else if (edgePolyDividingEdges[2 * edge.edgeIndexInArray] != -1)
                    {
                        // Only the first slot is filled, so three edges are listed: both halves
                        // and that dividing edge.
                        component.ar_VertexEdgeInfos[edgeMidpointVertex.vertexIndexInArray].numEdges = 3;
                        component.ar_VertexEdgeInfos[edgeMidpointVertex.vertexIndexInArray].edge0 = firstHalfIndex;
                        component.ar_VertexEdgeInfos[edgeMidpointVertex.vertexIndexInArray].edge1 = secondHalfIndex;
                        component.ar_VertexEdgeInfos[edgeMidpointVertex.vertexIndexInArray].edge2 = edgePolyDividingEdges[2 * edge.edgeIndexInArray];
                    }
                    else
                    {
                        // Otherwise the second slot supplies the third edge.
                        component.ar_VertexEdgeInfos[edgeMidpointVertex.vertexIndexInArray].numEdges = 3;
                        component.ar_VertexEdgeInfos[edgeMidpointVertex.vertexIndexInArray].edge0 = firstHalfIndex;
                        component.ar_VertexEdgeInfos[edgeMidpointVertex.vertexIndexInArray].edge1 = secondHalfIndex;
                        component.ar_VertexEdgeInfos[edgeMidpointVertex.vertexIndexInArray].edge2 = edgePolyDividingEdges[2 * edge.edgeIndexInArray + 1];
                    }
                }
            }

            /// <summary>
            /// Rewrites the edge list of each original vertex in the range. Every parent edge e it
            /// touched is replaced by whichever half, 2e or 2e+1, still ends at this vertex. It
            /// reads the half endpoints from xj, so xj must finish first. It writes only the slots,
            /// so the child entry's numEdges and any edgesExtended array must already be in place.
            /// </summary>
            internal void xm(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState)
            {
                // Original vertices keep their parent indices in the child mesh, so curVertex
                // names the same vertex on both sides.
                for (int curVertex = range.Item1; curVertex < range.Item2; curVertex++)
                {                   
                    // The slot layout matches the vertex edge list: eight inline slots, then
                    // edgesExtended[j - 8].
                    for (int j = 0; j < parentComponent.ar_VertexEdgeInfos[curVertex].numEdges; j++)
                    {
                        int subedgeIndex0, subedgeIndex1;
                        switch (j)
                        {
                            case 0:
                                // For example, parent edge 5 from vertex 3 to vertex 9 becomes
                                // half 10 (3 to midpoint) and half 11 (midpoint to 9). For vertex
                                // 9, half 10 has neither end at 9, so half 11 is chosen.
                                subedgeIndex0 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge0;
                                subedgeIndex1 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge0 + 1;

                                // Only half 2e is tested. If it does not touch curVertex, 2e+1 is
                                // taken, since one of the two holds the original endpoint.
                                component.ar_VertexEdgeInfos[curVertex].edge0 = (component.ar_EdgeGeometryInfos[subedgeIndex0].vertA == curVertex || component.ar_EdgeGeometryInfos[subedgeIndex0].vertB == curVertex) ? subedgeIndex0 : subedgeIndex1;
                                break;

                            case 1:
                                subedgeIndex0 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge1;
                                subedgeIndex1 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge1 + 1;

                                component.ar_VertexEdgeInfos[curVertex].edge1 = (component.ar_EdgeGeometryInfos[subedgeIndex0].vertA == curVertex || component.ar_EdgeGeometryInfos[subedgeIndex0].vertB == curVertex) ? subedgeIndex0 : subedgeIndex1;
                                break;

                            case 2:
                                subedgeIndex0 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge2;
                                subedgeIndex1 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge2 + 1;

                                component.ar_VertexEdgeInfos[curVertex].edge2 = (component.ar_EdgeGeometryInfos[subedgeIndex0].vertA == curVertex || component.ar_EdgeGeometryInfos[subedgeIndex0].vertB == curVertex) ? subedgeIndex0 : subedgeIndex1;
                                break;

                            case 3:
                                subedgeIndex0 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge3;
                                subedgeIndex1 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge3 + 1;

                                component.ar_VertexEdgeInfos[curVertex].edge3 = (component.ar_EdgeGeometryInfos[subedgeIndex0].vertA == curVertex || component.ar_EdgeGeometryInfos[subedgeIndex0].vertB == curVertex) ? subedgeIndex0 : subedgeIndex1;
                                break;

                            case 4:
                                subedgeIndex0 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge4;
                                subedgeIndex1 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge4 + 1;

                                component.ar_VertexEdgeInfos[curVertex].edge4 = (component.ar_EdgeGeometryInfos[subedgeIndex0].vertA == curVertex || component.ar_EdgeGeometryInfos[subedgeIndex0].vertB == curVertex) ? subedgeIndex0 : subedgeIndex1;
                                break;
                            case 5:
                                subedgeIndex0 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge5;
                                subedgeIndex1 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge5 + 1;

                                component.ar_VertexEdgeInfos[curVertex].edge5 = (component.ar_EdgeGeometryInfos[subedgeIndex0].vertA == curVertex || component.ar_EdgeGeometryInfos[subedgeIndex0].vertB == curVertex) ? subedgeIndex0 : subedgeIndex1;
                                break;
                            case 6:
                                subedgeIndex0 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge6;
                                subedgeIndex1 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge6 + 1;

                                component.ar_VertexEdgeInfos[curVertex].edge6 = (component.ar_EdgeGeometryInfos[subedgeIndex0].vertA == curVertex || component.ar_EdgeGeometryInfos[subedgeIndex0].vertB == curVertex) ? subedgeIndex0 : subedgeIndex1;
                                break;
                            case 7:
                                subedgeIndex0 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge7;
                                subedgeIndex1 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edge7 + 1;

                                component.ar_VertexEdgeInfos[curVertex].edge7 = (component.ar_EdgeGeometryInfos[subedgeIndex0].vertA == curVertex || component.ar_EdgeGeometryInfos[subedgeIndex0].vertB == curVertex) ? subedgeIndex0 : subedgeIndex1;
                                break;
                            default:
                                // Edges past the eighth are remapped in place inside the extended
                                // array.
                                subedgeIndex0 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edgesExtended[j - 8];
                                subedgeIndex1 = 2 * parentComponent.ar_VertexEdgeInfos[curVertex].edgesExtended[j - 8] + 1;

                                component.ar_VertexEdgeInfos[curVertex].edgesExtended[j - 8] = (component.ar_EdgeGeometryInfos[subedgeIndex0].vertA == curVertex || component.ar_EdgeGeometryInfos[subedgeIndex0].vertB == curVertex) ? subedgeIndex0 : subedgeIndex1;
                                break;
                        }
                        
                    }
                }
            }

            /// <summary>
            /// Splits each n-sided parent polygon in the range into n quads, one per corner. Quad i
            /// has corners midpoint(edge i), corner i+1, midpoint(edge i+1) and the centre. Its
            /// edges are the half of edge i and the half of edge i+1 that meet corner i+1, plus
            /// dividing edges i+1 and i. The layout assumes parent edge i joins corners i and i+1.
            /// The pass also records which quads lie on each child edge and links every quad to its
            /// parent polygon.
            /// </summary>
            internal void xn(Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState)
            {
                for (int curPoly = range.Item1; curPoly < range.Item2; curPoly++)
                {
                    // The parent polygon supplies the material and smoothing flags copied to every
                    // quad cut from it.
                    Polygon polygon = (Polygon)parentComponent_ar_Polys[curPoly];
                    // Keeps the polygon's first child polygon number in polyDividingPolyIndices.
                    polyDividingPolyIndices[curPoly] = polyVertexInfos[curPoly].vertex0;

                    // Index of this polygon's centre vertex, the fourth corner of every quad.
                    int offset = parentComponent.totalNumVertexs + parentComponent.totalNumEdges + curPoly;
                    
                    // One quad per corner. Indices i + 1 below wrap with % n, so the last quad
                    // uses corner 0 and edge 0. In a triangle, i = 2 gives next index 0.
                    for (int i = 0; i < parentComponent.ar_PolyVertexInfos[curPoly].numVertexs_XXX; i++)
                    {
                        int vertexIndex;
                        switch (i)
                        {
                            case 0:
                                vertexIndex = polyVertexInfos[curPoly].vertex0;
                                break;

                            case 1:
                                vertexIndex = polyVertexInfos[curPoly].vertex1;
                                break;

                            case 2:
                                vertexIndex = polyVertexInfos[curPoly].vertex2;
                                break;

                            case 3:
                                vertexIndex = polyVertexInfos[curPoly].vertex3;
                                break;

                            default:
                                vertexIndex = polyVertexInfos[curPoly].vertexsExtended[i - 4];
                                break;
                        }

                        // The index read from polyVertexInfos is the child polygon number of quad
                        // i, and vertexIndex is used as that number from here on.
                        Polygon polyDividingPoly = (Polygon)component_ar_Polys[vertexIndex];

                        // Quads share the parent's surface settings.
                        polyDividingPoly.skinMaterial = polygon.skinMaterial;
                        polyDividingPoly.smoothFlags = polygon.smoothFlags;

                        // Every child polygon is a quad, so its four corners fit the inline slots
                        // and no extended array is needed.
                        component.ar_PolyVertexInfos[polyDividingPoly.polyIndexInArray].numVertexs_XXX = 4;


                        int edgeIndex;
                        switch (i)
                        {
                            case 0:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge0;
                                break;

                            case 1:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge1;
                                break;

                            case 2:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge2;
                                break;

                            case 3:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge3;
                                break;

                            default:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edgesExtended[i - 4];
                                break;
                        }

                        // First corner: midpoint of parent edge i, found at totalNumVertexs + edge
                        // index.
                        component.ar_PolyVertexInfos[polyDividingPoly.polyIndexInArray].vertex0 = parentComponent.totalNumVertexs + edgeIndex;


                        
                        // Second corner: parent corner i+1, the original vertex the quad is built
                        // around.
                        switch ((i + 1) % parentComponent.ar_PolyVertexInfos[curPoly].numVertexs_XXX)
                        {
                            case 0:
                                component.ar_PolyVertexInfos[polyDividingPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[curPoly].vertex0;
                                break;

                            case 1:
                                component.ar_PolyVertexInfos[polyDividingPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[curPoly].vertex1;
                                break;

                            case 2:
                                component.ar_PolyVertexInfos[polyDividingPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[curPoly].vertex2;
                                break;

                            case 3:
                                component.ar_PolyVertexInfos[polyDividingPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[curPoly].vertex3;
                                break;

                            default:
                                component.ar_PolyVertexInfos[polyDividingPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[curPoly].vertexsExtended[(i + 1) % parentComponent.ar_PolyVertexInfos[curPoly].numVertexs_XXX - 4];
                                break;
                        }



                        // Third corner: midpoint of parent edge i+1. This uses the edge count for
                        // the wrap, where the corner switches use the vertex count.
                        switch ((i + 1) % parentComponent.ar_PolyEdgeInfos[curPoly].numEdges_XXX)
                        {
                            case 0:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge0;
                                break;

                            case 1:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge1;
                                break;

                            case 2:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge2;
                                break;

                            case 3:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge3;
                                break;

                            default:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edgesExtended[(i + 1) % parentComponent.ar_PolyEdgeInfos[curPoly].numEdges_XXX - 4];
                                break;
                        }

                        // The midpoint lies at totalNumVertexs plus the edge index, the same
                        // layout xg uses.
                        component.ar_PolyVertexInfos[polyDividingPoly.polyIndexInArray].vertex2 = parentComponent.totalNumVertexs + edgeIndex;


                        // The fourth corner is always the polygon's centre vertex.
                        component.ar_PolyVertexInfos[polyDividingPoly.polyIndexInArray].vertex3 = offset;


                        // Corner i+1 again, kept for choosing the halves of edges i and i+1 that
                        // meet it.
                        int nextCornerVertex;
                        switch ((i + 1) % parentComponent.ar_PolyVertexInfos[curPoly].numVertexs_XXX)
                        {
                            case 0:
                                nextCornerVertex = parentComponent.ar_PolyVertexInfos[curPoly].vertex0;
                                break;

                            case 1:
                                nextCornerVertex = parentComponent.ar_PolyVertexInfos[curPoly].vertex1;
                                break;

                            case 2:
                                nextCornerVertex = parentComponent.ar_PolyVertexInfos[curPoly].vertex2;
                                break;

                            case 3:
                                nextCornerVertex = parentComponent.ar_PolyVertexInfos[curPoly].vertex3;
                                break;

                            default:
                                nextCornerVertex = parentComponent.ar_PolyVertexInfos[curPoly].vertexsExtended[(i + 1) % parentComponent.ar_PolyVertexInfos[curPoly].numVertexs_XXX - 4];
                                break;
                        }



                        // Back to parent edge i, now to choose which of its two halves borders
                        // this quad.
                        switch (i)
                        {
                            case 0:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge0;
                                break;

                            case 1:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge1;
                                break;

                            case 2:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge2;
                                break;

                            case 3:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge3;
                                break;

                            default:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edgesExtended[i - 4];
                                break;
                        }

                        // xj stores parent edge e as halves 2e and 2e+1.
                        int firstHalfEdgeIndex = 2 * edgeIndex;
                        int secondHalfEdgeIndex = 2 * edgeIndex + 1;

                        // This picks whichever half of parent edge i touches corner i+1
                        // (nextCornerVertex). It reads the vertA/vertB that xj wrote, so xj must
                        // finish before this runs.
                        component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].edge0 = (component.ar_EdgeGeometryInfos[firstHalfEdgeIndex].vertA == nextCornerVertex || component.ar_EdgeGeometryInfos[firstHalfEdgeIndex].vertB == nextCornerVertex) ? firstHalfEdgeIndex : secondHalfEdgeIndex;

                        // The quad replaces the parent polygon on the same side of the edge. If
                        // the parent edge listed this polygon as polyA, the half gets the quad as
                        // polyA, otherwise as polyB. A neighbouring parent polygon writes only the
                        // other side.
                        if (parentComponent.ar_EdgeGeometryInfos[edgeIndex].polyA == curPoly)
                        {
                            component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].edge0].polyA = vertexIndex;
                        }
                        else
                        {
                            component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].edge0].polyB = vertexIndex;
                        }



                        // Parent edge i+1, whose half nearest corner i+1 becomes the quad's second
                        // edge.
                        switch ((i + 1) % parentComponent.ar_PolyEdgeInfos[curPoly].numEdges_XXX)
                        {
                            case 0:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge0;
                                break;

                            case 1:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge1;
                                break;

                            case 2:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge2;
                                break;

                            case 3:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edge3;
                                break;

                            default:
                                edgeIndex = parentComponent.ar_PolyEdgeInfos[curPoly].edgesExtended[(i + 1) % parentComponent.ar_PolyEdgeInfos[curPoly].numEdges_XXX - 4];
                                break;
                        }
                        
                        firstHalfEdgeIndex = 2 * edgeIndex;
                        secondHalfEdgeIndex = 2 * edgeIndex + 1;

                        // Same test as for edge0: the half of edge i+1 that ends at corner i+1
                        // closes the quad along the parent boundary.
                        component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].edge1 = (component.ar_EdgeGeometryInfos[firstHalfEdgeIndex].vertA == nextCornerVertex || component.ar_EdgeGeometryInfos[firstHalfEdgeIndex].vertB == nextCornerVertex) ? firstHalfEdgeIndex : secondHalfEdgeIndex;

                        // As for edge0, the side taken by the quad follows the side the parent
                        // polygon held on that parent edge.
                        if (parentComponent.ar_EdgeGeometryInfos[edgeIndex].polyA == curPoly)
                        {
                            component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].edge1].polyA = vertexIndex;
                        }
                        else
                        {
                            component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].edge1].polyB = vertexIndex;
                        }



                        // Third edge: dividing edge i+1, from the centre to the midpoint of edge
                        // i+1, numbered from the base xk stored.
                        component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].edge2 = 2 * parentComponent.totalNumEdges + polyDividingEdgeIndices[curPoly] + (i + 1) % parentComponent.ar_PolyVertexInfos[curPoly].numVertexs_XXX;                        
                        // Each dividing edge borders two quads of the same parent polygon, both
                        // handled in this iteration. The first quad to reach it takes polyA and
                        // the second takes polyB, so polyA must start negative before this pass.
                        if (this.component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].edge2].polyA < 0)
                        {
                            this.component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].edge2].polyA = vertexIndex;
                        }
                        else
                        {
                            this.component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].edge2].polyB = vertexIndex;
                        }
                        
                        // Fourth edge: dividing edge i, which closes the quad back to the midpoint
                        // of edge i.
                        component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].edge3 = 2 * parentComponent.totalNumEdges + polyDividingEdgeIndices[curPoly] + i;
                        if (this.component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].edge3].polyA < 0)
                        {
                            this.component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].edge3].polyA = vertexIndex;
                        }
                        else
                        {
                            this.component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].edge3].polyB = vertexIndex;
                        }

                        // Quads always have four edges.
                        component.ar_PolyEdgeInfos[polyDividingPoly.polyIndexInArray].numEdges_XXX = 4;

                        // Links the quad to its parent polygon. The top parent follows the same
                        // rule as the edges in xj: the parent polygon itself when it is top level,
                        // otherwise the parent's own top polygon.
                        this.component_polySubdivisionInfos[vertexIndex].assigned = true;
                        this.component_polySubdivisionInfosParentPolyIndex[vertexIndex] = curPoly;
                        if (parentComponent_subdivisionParentComponent == null)
                        {
                            this.component_polySubdivisionInfosTopParentPolyIndex[vertexIndex] = curPoly;
                        }
                        else
                        {
                            this.component_polySubdivisionInfosTopParentPolyIndex[vertexIndex] = parentComponent.polySubdivisionInfosTopParentPolyIndex[curPoly];

                        }
                    }
                }
            }
        }

        private sealed partial class ek
        {
            /// <summary>
            /// A bool array, null until assigned; its length and meaning are set wherever it is
            /// filled.
            /// </summary>
            public bool[] flags;
            /// <summary>
            /// Holds an ej instance, null until assigned.
            /// </summary>
            public Util.ej xo;

            /// <summary>
            /// Sets nothing, so both fields start at their defaults: flags and xo are null.
            /// </summary>
            public ek()
            {
            }
        }
    }
}
