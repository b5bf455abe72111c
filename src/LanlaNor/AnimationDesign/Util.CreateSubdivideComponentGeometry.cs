/*
 * Builds the connectivity and bookkeeping of a child mesh in which every parent polygon is split
 * into one quad per corner. The split uses a new vertex at each parent edge's midpoint and one at
 * each parent polygon's centre; vertex positions are not computed here. The child's vertex, edge
 * and polygon objects arrive already allocated, and their indices follow a fixed layout derived
 * from the parent's counts. Every later pass addresses that layout directly. The work runs as
 * ordered passes: midpoint records, face-vertex records, edge halves, corner slots, interior
 * edges, vertex-edge lists, child quads, then smoothing and attaching groups. Most passes have a
 * serial loop and a Parallel.ForEach copy chosen by AbstractGraphicWindow.MultiThreadingDisabled,
 * and later passes read child data that earlier ones wrote, so the pass order must be kept.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Fills component from parentComponent for one subdivision step and returns nothing. The
        /// child's arrays must already be sized for the layout. With V parent vertices, E parent
        /// edges, P parent polygons and S corners in all, child vertices run to V+E+P, child edges
        /// to 2E+S and child polygons to S. A cube (V=8, E=12, P=6, S=24) gives 26 vertices, 48
        /// edges and 24 quads. When vertexSymmetrized is true, the four Hashtables receive pairs
        /// linking each new midpoint and face vertex to a child edge or child polygon; this method
        /// only adds to them.
        /// </summary>
        private static void CreateSubdivideComponentGeometry(Component component, Component parentComponent, bool vertexSymmetrized, Hashtable vertexEdgeTable, Hashtable edgeVertexTable, Hashtable vertexPolyTable, Hashtable polyVertexTable)
        {
            // A null subdivisionParentComponent on the parent means the parent heads its
            // subdivision chain. In that case the top-parent indices written below point at the
            // parent's own edges and polygons; otherwise they copy the parent's top-parent
            // entries.
            BaseComponent subdivisionParentComponent = parentComponent.subdivisionParentComponent;
            // Local handles to the parent's element arrays. Every parent index used below ranges
            // over the parent's used counts (totalNumVertexs, totalNumEdges, totalNumPolys) rather
            // than these arrays' lengths; the renumbering at the end is the one place that uses
            // ar_Vertexs.Length.
            BaseVertex[] ar_parentVertexs = parentComponent.ar_Vertexs;
            BaseEdge[] ar_parentEdges = parentComponent.ar_Edges;
            BasePolygon[] ar_parentPolys = parentComponent.ar_Polys;
            // The parent's modelling flags per edge; the edge-splitting pass copies
            // isFromOriginalSubEdge from here onto both halves of each edge.
            EdgeModelingAidInfo[] ar_parentEdgeModelingAidInfos = parentComponent.ar_EdgeModelingAidInfos;
            // The parent's segment position of each of its edges along that edge's top-parent
            // edge. The edge-splitting pass doubles these for the two halves of each parent edge.
            int[] edgeSubdivisionInfosSegPosOnTopParentEdge_parent = parentComponent.edgeSubdivisionInfosSegPosOnTopParentEdge;
            // Child element arrays, already holding their objects. This method fills their records
            // and subdivision data but never allocates or resizes them, so their sizes must match
            // the layout described on the method.
            BaseVertex[] ar_Vertexs = component.ar_Vertexs;
            BaseEdge[] ar_Edges = component.ar_Edges;
            BasePolygon[] ar_Polys = component.ar_Polys;
            EdgeModelingAidInfo[] ar_EdgeModelingAidInfos = component.ar_EdgeModelingAidInfos;
            // The vertexSubdivisionInfos arrays are parallel tables indexed by child vertex index.
            // The midpoint and face-vertex passes fill them for the new vertices, and the midpoint
            // group pass later rewrites the attaching-group sources of the midpoints.
            Vertex.SubdivisionInfo[] vertexSubdivisionInfos = component.vertexSubdivisionInfos;
            int[] vertexSubdivisionInfosChildVertexIndex = component.vertexSubdivisionInfosChildVertexIndex;
            int[] vertexSubdivisionInfosParentVertexIndex = component.vertexSubdivisionInfosParentVertexIndex;
            int[] vertexSubdivisionInfosTopParentVertexIndex = component.vertexSubdivisionInfosTopParentVertexIndex;
            int[] vertexSubdivisionInfosSubVertexIndex = component.vertexSubdivisionInfosSubVertexIndex;
            // Source vertices per new vertex: the two ends of a parent edge for a midpoint, or
            // every corner of a parent polygon for a face vertex. Four fit inline and the rest go
            // in an extended array.
            Component.SubdivisionInfosSourceEdgeVertexIndices[] vertexSubdivisionInfosSourceEdgeVertexIndices = component.vertexSubdivisionInfosSourceEdgeVertexIndices;
            // Source attaching-group indices per new vertex, one per source vertex in the same
            // slot order, naming which attaching group of that source vertex the new vertex draws
            // on.
            Component.SubdivisionInfosSourceVertexVAGIndices[] vertexSubdivisionInfosSourceVertexVAGIndices = component.vertexSubdivisionInfosSourceVertexVAGIndices;
            // Edge subdivision tables, indexed by child edge index. The edge-splitting pass fills
            // them for the halves and the interior-edge pass for the edges from face vertices.
            Edge.SubdivisionInfo[] edgeSubdivisionInfos = component.edgeSubdivisionInfos;
            int[] edgeSubdivisionInfosParentEdgeIndex = component.edgeSubdivisionInfosParentEdgeIndex;
            int[] edgeSubdivisionInfosTopParentEdgeIndex = component.edgeSubdivisionInfosTopParentEdgeIndex;
            int[] edgeSubdivisionInfosSegPosOnTopParentEdge = component.edgeSubdivisionInfosSegPosOnTopParentEdge;
            // Polygon subdivision tables, indexed by child polygon index, filled by the quad pass
            // with each quad's parent and top-parent polygon.
            Polygon.SubdivisionInfo[] polySubdivisionInfos = component.polySubdivisionInfos;
            int[] polySubdivisionInfosParentPolyIndex = component.polySubdivisionInfosParentPolyIndex;
            int[] polySubdivisionInfosTopParentPolyIndex = component.polySubdivisionInfosTopParentPolyIndex;
            // debugMessage collects timestamped stage markers read from DXUtil.Timer; this method
            // only appends to it.
            string debugMessage = string.Concat(global::DXUtil.Timer(DirectXTimer.GetAbsoluteTime).ToString(), " Create geometry Start");
            // Two slots per parent edge, at 2e and 2e+1, hold the child edges that run from a face
            // vertex to edge e's midpoint, one per polygon on that edge. -1 marks an empty slot.
            // The midpoint edge-list pass reads these to give each midpoint three or four edges.
            int[] edgePolyDividingEdges = new int[2 * parentComponent.totalNumEdges];
            for (int i = 0; i < edgePolyDividingEdges.Length; i++)
            {
                // -1 is the empty marker tested by the interior-edge pass and the midpoint
                // edge-list pass, so every slot must start at -1.
                edgePolyDividingEdges[i] = -1;
            }
            // For each parent polygon, the first corner slot it owns in subdivisionPolyVertexInfo.
            // It is set in the interior-edge pass and read in the quad pass to address that
            // polygon's interior edges.
            int[] polyDividingEdgeIndices = new int[parentComponent.totalNumPolys];
            debugMessage = string.Concat(debugMessage, "\r", global::DXUtil.Timer(DirectXTimer.GetAbsoluteTime).ToString(), " new geometry initialized");
            // Both are assigned after the face-vertex pass, from component.subdivisionLevel.
            int baseMeshNumVertexs, theSubDivisionLevel;
            // Midpoint pass: the child vertex at index V + e stands for the midpoint of parent
            // edge e, and its subdivision records are filled here.
            if (parentComponent.totalNumEdges > 0)
            {
                // Inside this block totalNumEdges is at least 1, so the serial loop is chosen only
                // by AbstractGraphicWindow.MultiThreadingDisabled. Both branches write the same
                // data.
                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumEdges < 1)
                {
                    for (int edgeI = 0; edgeI < parentComponent.totalNumEdges; edgeI++)
                    {
                        // The parent edge in slot edgeI. The code relies on each edge's
                        // edgeIndexInArray matching its slot, since it indexes the same tables
                        // with both.
                        Edge anEdge = (Edge)ar_parentEdges[edgeI];
                        // Example: with 8 parent vertices, parent edge 3 gets midpoint vertex 11,
                        // and parent edge 0 gets vertex 8, right after the last original vertex.
                        Vertex aDividingVertex = (Vertex)ar_Vertexs[parentComponent.totalNumVertexs + edgeI];
                        if (vertexSymmetrized)
                        {

                            // The midpoint's symmetry data comes from the parent edge's two end
                            // vertices, at fraction 0.5 between them.
                            SetInsertedVertexSymmetryInfo(aDividingVertex, (Vertex)parentComponent.ar_Vertexs[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA], (Vertex)parentComponent.ar_Vertexs[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB], 0.5f);
                            // Hashtable.Add throws ArgumentException on a key already present, so
                            // neither table may already hold these midpoints or child edges. The
                            // midpoint is paired with the child edge at the parent edge's own
                            // index, not with one of its halves at 2e and 2e+1.
                            vertexEdgeTable.Add(aDividingVertex, (Edge)ar_Edges[anEdge.edgeIndexInArray]);
                            edgeVertexTable.Add((Edge)ar_Edges[anEdge.edgeIndexInArray], aDividingVertex);
                        }
                        // Marks the record as filled. A midpoint has no parent, child, top-parent
                        // or sub vertex, so those four indices are all -1.
                        vertexSubdivisionInfos[aDividingVertex.vertexIndexInArray].assigned = true;
                        vertexSubdivisionInfosChildVertexIndex[aDividingVertex.vertexIndexInArray] = -1;
                        vertexSubdivisionInfosParentVertexIndex[aDividingVertex.vertexIndexInArray] = -1;
                        vertexSubdivisionInfosTopParentVertexIndex[aDividingVertex.vertexIndexInArray] = -1;
                        vertexSubdivisionInfosSubVertexIndex[aDividingVertex.vertexIndexInArray] = -1;
                        // The midpoint's sources are the parent edge's vertA and vertB. Two fit in
                        // the inline slots, so the extended array is cleared to null.
                        vertexSubdivisionInfosSourceEdgeVertexIndices[aDividingVertex.vertexIndexInArray].numVerts = 2;
                        vertexSubdivisionInfosSourceEdgeVertexIndices[aDividingVertex.vertexIndexInArray].sourceEdgeVertexIndicesExtended = null;
                        vertexSubdivisionInfosSourceEdgeVertexIndices[aDividingVertex.vertexIndexInArray].sourceEdgeVertexIndex0 = parentComponent.ar_EdgeGeometryInfos[edgeI].vertA;
                        vertexSubdivisionInfosSourceEdgeVertexIndices[aDividingVertex.vertexIndexInArray].sourceEdgeVertexIndex1 = parentComponent.ar_EdgeGeometryInfos[edgeI].vertB;
                    }
                }
                else
                {
                    // Partitioner.Create(0, n) hands each task a half-open index range [Item1,
                    // Item2), and each task walks its range with a plain loop, which costs less
                    // than one delegate call per edge. loopState is not used.
                    Parallel.ForEach(Partitioner.Create(0, parentComponent.totalNumEdges), (range, loopState) =>
                    {
                        for (int edgeI = range.Item1; edgeI < range.Item2; edgeI++)
                        {
                            Edge anEdge = (Edge)ar_parentEdges[edgeI];
                            // The same midpoint index rule as the serial loop: V + edgeI.
                            Vertex aDividingVertex = (Vertex)ar_Vertexs[parentComponent.totalNumVertexs + edgeI];
                            if (vertexSymmetrized)
                            {

                                SetInsertedVertexSymmetryInfo(aDividingVertex, (Vertex)parentComponent.ar_Vertexs[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA], (Vertex)parentComponent.ar_Vertexs[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB], 0.5f);
                                // Hashtable supports one writer at a time, so both tables are
                                // updated under a single lock on vertexEdgeTable. The lock covers
                                // the pair, so the two tables stay in step.
                                lock (vertexEdgeTable)
                                {
                                    vertexEdgeTable.Add(aDividingVertex, (Edge)ar_Edges[anEdge.edgeIndexInArray]);
                                    edgeVertexTable.Add((Edge)ar_Edges[anEdge.edgeIndexInArray], aDividingVertex);
                                }
                            }
                            // The subdivision-info writes touch only this midpoint's own slots,
                            // which no other iteration shares, so they run outside the lock.
                            vertexSubdivisionInfos[aDividingVertex.vertexIndexInArray].assigned = true;
                            vertexSubdivisionInfosChildVertexIndex[aDividingVertex.vertexIndexInArray] = -1;
                            vertexSubdivisionInfosParentVertexIndex[aDividingVertex.vertexIndexInArray] = -1;
                            vertexSubdivisionInfosTopParentVertexIndex[aDividingVertex.vertexIndexInArray] = -1;
                            vertexSubdivisionInfosSubVertexIndex[aDividingVertex.vertexIndexInArray] = -1;
                            vertexSubdivisionInfosSourceEdgeVertexIndices[aDividingVertex.vertexIndexInArray].numVerts = 2;
                            vertexSubdivisionInfosSourceEdgeVertexIndices[aDividingVertex.vertexIndexInArray].sourceEdgeVertexIndicesExtended = null;
                            vertexSubdivisionInfosSourceEdgeVertexIndices[aDividingVertex.vertexIndexInArray].sourceEdgeVertexIndex0 = parentComponent.ar_EdgeGeometryInfos[edgeI].vertA;
                            vertexSubdivisionInfosSourceEdgeVertexIndices[aDividingVertex.vertexIndexInArray].sourceEdgeVertexIndex1 = parentComponent.ar_EdgeGeometryInfos[edgeI].vertB;


                        }

                    });
                }
            }
            // Face-vertex pass: the child vertex at index V + E + p stands for parent polygon p.
            // Its sources are the polygon's corners, and for each corner it records which
            // attaching group of that corner holds p.
            if (parentComponent.totalNumPolys > 0)
            {

                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumPolys < 1)
                {
                    for (int polyI = 0; polyI < parentComponent.totalNumPolys; polyI++)
                    {
                        // Example: with 8 vertices and 12 edges, parent polygon 2 gets face vertex
                        // 22; a cube's six faces take vertices 20 to 25.
                        Vertex aDividingVertex = (Vertex)ar_Vertexs[parentComponent.totalNumVertexs + parentComponent.totalNumEdges + polyI];
                        int dividingVertexI = aDividingVertex.vertexIndexInArray;
                        if (vertexSymmetrized)
                        {
							// Symmetry data for a face vertex comes from the parent polygon as a
							// whole rather than from its corners.
							SetNewVertexSymmetryNatrue(aDividingVertex, (Polygon)ar_parentPolys[polyI]);
                            // The face vertex is paired with the child polygon at the parent
                            // polygon's index. The same duplicate-key rule as for the midpoint
                            // tables applies.
                            vertexPolyTable.Add(aDividingVertex, (Polygon)ar_Polys[polyI]);
                            polyVertexTable.Add((Polygon)ar_Polys[polyI], aDividingVertex);
                        }
                        // parentPoly.polyIndexInArray is used below to index the parent's
                        // polygon-vertex table; the code relies on it equalling polyI.
                        Polygon parentPoly = (Polygon)ar_parentPolys[polyI];
                        // Like a midpoint, a face vertex has no parent, child, top-parent or sub
                        // vertex.
                        vertexSubdivisionInfos[dividingVertexI].assigned = true;
                        vertexSubdivisionInfosChildVertexIndex[dividingVertexI] = -1;
                        vertexSubdivisionInfosParentVertexIndex[dividingVertexI] = -1;
                        vertexSubdivisionInfosTopParentVertexIndex[dividingVertexI] = -1;
                        vertexSubdivisionInfosSubVertexIndex[dividingVertexI] = -1;
                        // One source per corner: four inline slots, then an extended array for the
                        // rest, so a hexagon gets an extended array of length 2. A triangle writes
                        // slots 0 to 2 only and leaves slot 3 as it was.
                        vertexSubdivisionInfosSourceEdgeVertexIndices[dividingVertexI].numVerts = parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].numVertexs_XXX;
                        if (parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].numVertexs_XXX > 4)
                        {
                            vertexSubdivisionInfosSourceEdgeVertexIndices[dividingVertexI].sourceEdgeVertexIndicesExtended = new int[parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].numVertexs_XXX - 4];
                        }
                        // The attaching-group sources use the same per-corner layout and the same
                        // extended-array sizing.
                        vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].numVerts = parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].numVertexs_XXX;
                        if (parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].numVertexs_XXX > 4)
                        {
                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndicesExtended = new int[parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].numVertexs_XXX - 4];
                        }
                        // One step per corner of the parent polygon: look up the corner vertex,
                        // store it as a source, then find its attaching group for this polygon.
                        for (int polyVertI = 0; polyVertI < parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].numVertexs_XXX; polyVertI++)
                        {
                            int parentVertI;
                            // Corner k of a parent polygon is vertex0 to vertex3 for k below 4 and
                            // vertexsExtended[k-4] beyond; the same mapping recurs in every corner
                            // switch in this method.
                            switch (polyVertI)
                            {
                                case 0:
                                    {
                                        parentVertI = parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].vertex0;
                                        break;
                                    }
                                case 1:
                                    {
                                        parentVertI = parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].vertex1;
                                        break;
                                    }
                                case 2:
                                    {
                                        parentVertI = parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].vertex2;
                                        break;
                                    }
                                case 3:
                                    {
                                        parentVertI = parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].vertex3;
                                        break;
                                    }
                                default:
                                    {
                                        parentVertI = parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].vertexsExtended[polyVertI - 4];
                                        break;
                                    }
                            }
                            // The corner vertex goes into the matching source slot, with the same
                            // inline-then-extended layout as the corner lookup.
                            switch (polyVertI)
                            {
                                case 0:
                                    {
                                        vertexSubdivisionInfosSourceEdgeVertexIndices[dividingVertexI].sourceEdgeVertexIndex0 = parentVertI;
                                        break;
                                    }
                                case 1:
                                    {
                                        vertexSubdivisionInfosSourceEdgeVertexIndices[dividingVertexI].sourceEdgeVertexIndex1 = parentVertI;
                                        break;
                                    }
                                case 2:
                                    {
                                        vertexSubdivisionInfosSourceEdgeVertexIndices[dividingVertexI].sourceEdgeVertexIndex2 = parentVertI;
                                        break;
                                    }
                                case 3:
                                    {
                                        vertexSubdivisionInfosSourceEdgeVertexIndices[dividingVertexI].sourceEdgeVertexIndex3 = parentVertI;
                                        break;
                                    }
                                default:
                                    {
                                        vertexSubdivisionInfosSourceEdgeVertexIndices[dividingVertexI].sourceEdgeVertexIndicesExtended[polyVertI - 4] = parentVertI;
                                        break;
                                    }
                            }
                            // Finds the first attaching group of the corner vertex that contains
                            // parent polygon p. Group 0 is tested through smoothGroup0 and
                            // attachingGroup0 together; group g of 1 or more is
                            // attachingGroupsExtended[g-1]. The index found is stored for this
                            // corner and the search stops. If no group matches, the slot keeps
                            // whatever value it already held.
                            for (int ag = 0; ag < parentComponent.ar_VertexAttachingGroupInfos[parentVertI].numAttachingGroups; ag++)
                            {
                                bool found = false;
                                if (ag == 0)
                                {
                                    // Group 0's membership test takes the vertex's first smooth
                                    // group as well as its first attaching group.
                                    if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentVertI].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentVertI].attachingGroup0, parentPoly))
                                    {
                                        // Example: for corner 2, a match in
                                        // attachingGroupsExtended[0] stores 1 in
                                        // sourceVertexVAGIndex2.
                                        switch (polyVertI)
                                        {
                                            case 0:
                                                {
                                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex0 = ag;
                                                    break;
                                                }
                                            case 1:
                                                {
                                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex1 = ag;
                                                    break;
                                                }
                                            case 2:
                                                {
                                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex2 = ag;
                                                    break;
                                                }
                                            case 3:
                                                {
                                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex3 = ag;
                                                    break;
                                                }
                                            default:
                                                {
                                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndicesExtended[polyVertI - 4] = ag;
                                                    break;
                                                }
                                        }
                                        found = true;
                                    }
                                }
                                else
                                {
                                    // Extended groups are tested by attaching group alone, at
                                    // position ag - 1.
                                    if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentVertI].attachingGroupsExtended[ag - 1], parentPoly))
                                    {
                                        switch (polyVertI)
                                        {
                                            case 0:
                                                {
                                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex0 = ag;
                                                    break;
                                                }
                                            case 1:
                                                {
                                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex1 = ag;
                                                    break;
                                                }
                                            case 2:
                                                {
                                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex2 = ag;
                                                    break;
                                                }
                                            case 3:
                                                {
                                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex3 = ag;
                                                    break;
                                                }
                                            default:
                                                {
                                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndicesExtended[polyVertI - 4] = ag;
                                                    break;
                                                }
                                        }
                                        found = true;
                                    }
                                }
                                // Stops at the first match, so a polygon listed in two groups of
                                // one vertex takes the lower index.
                                if (found)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The parallel copy of the face-vertex pass. Each iteration writes only its
                    // own face vertex's entries, so only the shared Hashtables need the lock
                    // below.
                    Parallel.ForEach(Partitioner.Create(0, parentComponent.totalNumPolys), (range, loopState) =>
                    {
                        for (int polyI = range.Item1; polyI < range.Item2; polyI++)
                        {
                           
                                Vertex aDividingVertex = (Vertex)ar_Vertexs[parentComponent.totalNumVertexs + parentComponent.totalNumEdges + polyI];
                                // dividingVertexI is the face vertex's own index, the key for all
                                // of its subdivision tables.
                                int dividingVertexI = aDividingVertex.vertexIndexInArray;
                                if (vertexSymmetrized)
                                {
                                    SetNewVertexSymmetryNatrue(aDividingVertex, (Polygon)ar_parentPolys[polyI]);
                                    // The lock on vertexPolyTable guards both polygon tables, as
                                    // the edge tables share one lock in the midpoint pass.
                                    lock (vertexPolyTable)
                                    {
                                        vertexPolyTable.Add(aDividingVertex, (Polygon)ar_Polys[polyI]);
                                        polyVertexTable.Add((Polygon)ar_Polys[polyI], aDividingVertex);
                                    }
                                }

                                Polygon parentPoly = (Polygon)ar_parentPolys[polyI];
                                vertexSubdivisionInfos[dividingVertexI].assigned = true;
                                vertexSubdivisionInfosChildVertexIndex[dividingVertexI] = -1;
                                vertexSubdivisionInfosParentVertexIndex[dividingVertexI] = -1;
                                vertexSubdivisionInfosTopParentVertexIndex[dividingVertexI] = -1;
                                vertexSubdivisionInfosSubVertexIndex[dividingVertexI] = -1;
                                // Extended source arrays are allocated per face vertex, so each
                                // iteration owns its arrays.
                                vertexSubdivisionInfosSourceEdgeVertexIndices[dividingVertexI].numVerts = parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].numVertexs_XXX;
                                if (parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].numVertexs_XXX > 4)
                                {
                                    vertexSubdivisionInfosSourceEdgeVertexIndices[dividingVertexI].sourceEdgeVertexIndicesExtended = new int[parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].numVertexs_XXX - 4];
                                }
                                vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].numVerts = parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].numVertexs_XXX;
                                if (parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].numVertexs_XXX > 4)
                                {
                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndicesExtended = new int[parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].numVertexs_XXX - 4];
                                }
                                // Same per-corner lookup and first-match attaching-group search as
                                // the serial loop.
                                for (int polyVertI = 0; polyVertI < parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].numVertexs_XXX; polyVertI++)
                                {
                                    int parentVertI;
                                    switch (polyVertI)
                                    {
                                        case 0:
                                            {
                                                parentVertI = parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].vertex0;
                                                break;
                                            }
                                        case 1:
                                            {
                                                parentVertI = parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].vertex1;
                                                break;
                                            }
                                        case 2:
                                            {
                                                parentVertI = parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].vertex2;
                                                break;
                                            }
                                        case 3:
                                            {
                                                parentVertI = parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].vertex3;
                                                break;
                                            }
                                        default:
                                            {
                                                parentVertI = parentComponent.ar_PolyVertexInfos[parentPoly.polyIndexInArray].vertexsExtended[polyVertI - 4];
                                                break;
                                            }
                                    }
                                    switch (polyVertI)
                                    {
                                        case 0:
                                            {
                                                vertexSubdivisionInfosSourceEdgeVertexIndices[dividingVertexI].sourceEdgeVertexIndex0 = parentVertI;
                                                break;
                                            }
                                        case 1:
                                            {
                                                vertexSubdivisionInfosSourceEdgeVertexIndices[dividingVertexI].sourceEdgeVertexIndex1 = parentVertI;
                                                break;
                                            }
                                        case 2:
                                            {
                                                vertexSubdivisionInfosSourceEdgeVertexIndices[dividingVertexI].sourceEdgeVertexIndex2 = parentVertI;
                                                break;
                                            }
                                        case 3:
                                            {
                                                vertexSubdivisionInfosSourceEdgeVertexIndices[dividingVertexI].sourceEdgeVertexIndex3 = parentVertI;
                                                break;
                                            }
                                        default:
                                            {
                                                vertexSubdivisionInfosSourceEdgeVertexIndices[dividingVertexI].sourceEdgeVertexIndicesExtended[polyVertI - 4] = parentVertI;
                                                break;
                                            }
                                    }
                                    // Attaching groups of a corner vertex are only read here;
                                    // several polygons may read the same corner at once.
                                    for (int ag = 0; ag < parentComponent.ar_VertexAttachingGroupInfos[parentVertI].numAttachingGroups; ag++)
                                    {
                                        bool found = false;
                                        if (ag == 0)
                                        {
                                            if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentVertI].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentVertI].attachingGroup0, parentPoly))
                                            {
                                                switch (polyVertI)
                                                {
                                                    case 0:
                                                        {
                                                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex0 = ag;
                                                            break;
                                                        }
                                                    case 1:
                                                        {
                                                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex1 = ag;
                                                            break;
                                                        }
                                                    case 2:
                                                        {
                                                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex2 = ag;
                                                            break;
                                                        }
                                                    case 3:
                                                        {
                                                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex3 = ag;
                                                            break;
                                                        }
                                                    default:
                                                        {
                                                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndicesExtended[polyVertI - 4] = ag;
                                                            break;
                                                        }
                                                }
                                                found = true;
                                            }
                                        }
                                        else
                                        {
                                            if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentVertI].attachingGroupsExtended[ag - 1], parentPoly))
                                            {
                                                switch (polyVertI)
                                                {
                                                    case 0:
                                                        {
                                                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex0 = ag;
                                                            break;
                                                        }
                                                    case 1:
                                                        {
                                                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex1 = ag;
                                                            break;
                                                        }
                                                    case 2:
                                                        {
                                                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex2 = ag;
                                                            break;
                                                        }
                                                    case 3:
                                                        {
                                                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex3 = ag;
                                                            break;
                                                        }
                                                    default:
                                                        {
                                                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndicesExtended[polyVertI - 4] = ag;
                                                            break;
                                                        }
                                                }
                                                found = true;
                                            }
                                        }
                                        if (found)
                                        {
                                            break;
                                        }
                                    }
                                }
                         
                    }
                });
                }
            }
            // baseMeshNumVertexs takes component.subdivisionLevel. theSubDivisionLevel starts at 2
            // and doubles level - 1 times, giving 2 to the power of the level: level 3 gives 8,
            // while levels 0 and 1 both give 2.
            baseMeshNumVertexs = component.subdivisionLevel;
            theSubDivisionLevel = 2;
            for (int i = 0; i < baseMeshNumVertexs - 1; i++)
            {
                theSubDivisionLevel *= 2;
            }
            // The child's baseMeshComponent, cast to Component.
            Component originalMeshComponent = (Component)component.baseMeshComponent;
            // Edge-splitting pass: parent edge e becomes child edges 2e and 2e+1, which meet at
            // its midpoint V + e.
            if (parentComponent.totalNumEdges > 0)
            {
                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumEdges < 1)
                {
                    for (int edgeI = 0; edgeI < parentComponent.totalNumEdges; edgeI++)
                    {
                        Edge anEdge = (Edge)ar_parentEdges[edgeI];
                        // The midpoint of this edge, as laid out in the midpoint pass.
                        int dividingVertexI = parentComponent.totalNumVertexs + edgeI;
                        // Halves sit in pairs at the front of the child edge array, so a cube's 12
                        // edges give halves 0 to 23, and the interior edges start at 24.
                        Edge newEdge1 = (Edge)ar_Edges[2 * edgeI];
                        Edge newEdge2 = (Edge)ar_Edges[2 * edgeI + 1];
                        // The isFromOriginalSubEdge flag only spreads to the halves here; a parent
                        // edge without it leaves the halves' flags as they were.
                        if (ar_parentEdgeModelingAidInfos[anEdge.edgeIndexInArray].isFromOriginalSubEdge)
                        {
                            ar_EdgeModelingAidInfos[newEdge1.edgeIndexInArray].isFromOriginalSubEdge = true;
                            ar_EdgeModelingAidInfos[newEdge2.edgeIndexInArray].isFromOriginalSubEdge = true;
                        }
                        // Both halves record the parent edge as their parent edge.
                        edgeSubdivisionInfos[newEdge1.edgeIndexInArray].assigned = true;
                        edgeSubdivisionInfosParentEdgeIndex[newEdge1.edgeIndexInArray] = anEdge.edgeIndexInArray;
                        // Top parent: at the head of the chain it is the parent edge itself,
                        // otherwise the parent edge's own top parent, so every descendant of a top
                        // edge points back to it.
                        if (subdivisionParentComponent == null)
                        {
                            edgeSubdivisionInfosTopParentEdgeIndex[newEdge1.edgeIndexInArray] = anEdge.edgeIndexInArray;
                        }
                        else
                        {
                            // Example: if parent edge 5 descends from top edge 2, both child edges
                            // 10 and 11 record top edge 2.
                            edgeSubdivisionInfosTopParentEdgeIndex[newEdge1.edgeIndexInArray] = parentComponent.edgeSubdivisionInfosTopParentEdgeIndex[anEdge.edgeIndexInArray];
                        }
                        edgeSubdivisionInfos[newEdge2.edgeIndexInArray].assigned = true;
                        edgeSubdivisionInfosParentEdgeIndex[newEdge2.edgeIndexInArray] = anEdge.edgeIndexInArray;
                        if (subdivisionParentComponent == null)
                        {
                            edgeSubdivisionInfosTopParentEdgeIndex[newEdge2.edgeIndexInArray] = anEdge.edgeIndexInArray;
                        }
                        else
                        {
                            edgeSubdivisionInfosTopParentEdgeIndex[newEdge2.edgeIndexInArray] = parentComponent.edgeSubdivisionInfosTopParentEdgeIndex[anEdge.edgeIndexInArray];
                        }
                        // The first half runs from the parent's vertA to the midpoint and the
                        // second from the midpoint to vertB. The original-vertex pass and the quad
                        // pass find the half touching a given vertex by testing the first half's
                        // ends, so they depend on these values.
                        component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].vertA = parentComponent.ar_EdgeGeometryInfos[edgeI].vertA;
                        component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].vertB = dividingVertexI;
                        component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].vertA = dividingVertexI;
                        component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].vertB = parentComponent.ar_EdgeGeometryInfos[edgeI].vertB;
                        // Both halves take the parent edge's selection state.
                        newEdge1.selected = newEdge2.selected = anEdge.selected;
                        // Each split doubles the count of pieces along the top edge, so a parent
                        // at position s gives halves 2s and 2s+1, the first lying toward the
                        // parent's vertA. Starting from 0 on a top edge, three splits number its
                        // eight pieces 0 to 7 from that end.
                        edgeSubdivisionInfosSegPosOnTopParentEdge[newEdge1.edgeIndexInArray] = 2 * edgeSubdivisionInfosSegPosOnTopParentEdge_parent[edgeI];
                        edgeSubdivisionInfosSegPosOnTopParentEdge[newEdge2.edgeIndexInArray] = 2 * edgeSubdivisionInfosSegPosOnTopParentEdge_parent[edgeI] + 1;
                    }
                }
                else
                {
                    // The parallel copy of the edge-splitting pass. Each iteration writes only its
                    // two halves and their records, so the ranges need no locking.
                    Parallel.ForEach(Partitioner.Create(0, parentComponent.totalNumEdges), (range, loopState) =>
                    {
                        for (int edgeI = range.Item1; edgeI < range.Item2; edgeI++)
                        {
                            Edge anEdge = (Edge)ar_parentEdges[edgeI];
                            int dividingVertexI = parentComponent.totalNumVertexs + edgeI;
                            // The same fixed slots as the serial loop: 2e and 2e+1.
                            Edge newEdge1 = (Edge)ar_Edges[2 * edgeI];
                            Edge newEdge2 = (Edge)ar_Edges[2 * edgeI + 1];
                            if (ar_parentEdgeModelingAidInfos[anEdge.edgeIndexInArray].isFromOriginalSubEdge)
                            {
                                ar_EdgeModelingAidInfos[newEdge1.edgeIndexInArray].isFromOriginalSubEdge = true;
                                ar_EdgeModelingAidInfos[newEdge2.edgeIndexInArray].isFromOriginalSubEdge = true;
                            }
                            edgeSubdivisionInfos[newEdge1.edgeIndexInArray].assigned = true;
                            edgeSubdivisionInfosParentEdgeIndex[newEdge1.edgeIndexInArray] = anEdge.edgeIndexInArray;
                            if (subdivisionParentComponent == null)
                            {
                                edgeSubdivisionInfosTopParentEdgeIndex[newEdge1.edgeIndexInArray] = anEdge.edgeIndexInArray;
                            }
                            else
                            {
                                edgeSubdivisionInfosTopParentEdgeIndex[newEdge1.edgeIndexInArray] = parentComponent.edgeSubdivisionInfosTopParentEdgeIndex[anEdge.edgeIndexInArray];
                            }
                            edgeSubdivisionInfos[newEdge2.edgeIndexInArray].assigned = true;
                            edgeSubdivisionInfosParentEdgeIndex[newEdge2.edgeIndexInArray] = anEdge.edgeIndexInArray;
                            if (subdivisionParentComponent == null)
                            {
                                edgeSubdivisionInfosTopParentEdgeIndex[newEdge2.edgeIndexInArray] = anEdge.edgeIndexInArray;
                            }
                            else
                            {
                                edgeSubdivisionInfosTopParentEdgeIndex[newEdge2.edgeIndexInArray] = parentComponent.edgeSubdivisionInfosTopParentEdgeIndex[anEdge.edgeIndexInArray];
                            }
                            // Same orientation rule as the serial loop: the first half starts at
                            // the parent's vertA, the second ends at its vertB.
                            component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].vertA = parentComponent.ar_EdgeGeometryInfos[edgeI].vertA;
                            component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].vertB = dividingVertexI;
                            component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].vertA = dividingVertexI;
                            component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].vertB = parentComponent.ar_EdgeGeometryInfos[edgeI].vertB;
                            newEdge1.selected = newEdge2.selected = anEdge.selected;
                            edgeSubdivisionInfosSegPosOnTopParentEdge[newEdge1.edgeIndexInArray] = 2 * edgeSubdivisionInfosSegPosOnTopParentEdge_parent[edgeI];
                            edgeSubdivisionInfosSegPosOnTopParentEdge[newEdge2.edgeIndexInArray] = 2 * edgeSubdivisionInfosSegPosOnTopParentEdge_parent[edgeI] + 1;



                        }
                    });
                }
            }
            // Corner-slot table: a copy of the parent's polygon-vertex table whose corner entries
            // are then overwritten with running slot numbers.
            PolyVertexInfo[] subdivisionPolyVertexInfo = new PolyVertexInfo[parentComponent.ar_PolyVertexInfos.Length];
            parentComponent.ar_PolyVertexInfos.CopyTo(subdivisionPolyVertexInfo, 0);
            // Each vertexsExtended array is replaced by its own copy before slot numbers are
            // written into it, so those writes go to the copy.
            for (int i = 0; i < subdivisionPolyVertexInfo.Length; i++)
            {
                if (subdivisionPolyVertexInfo[i].vertexsExtended != null)
                {
                    int[] vertexsExtendedCopy = new int[subdivisionPolyVertexInfo[i].vertexsExtended.Length];
                    subdivisionPolyVertexInfo[i].vertexsExtended.CopyTo(vertexsExtendedCopy, 0);
                    subdivisionPolyVertexInfo[i].vertexsExtended = vertexsExtendedCopy;
                }
            }
            // Slots are numbered across all polygons in order, one per corner. Example: polygons
            // with 4, 3 and 5 corners get slots 0-3, 4-6 and 7-11. Slot s names the child quad s
            // and the interior child edge 2E + s at once.
            int subdividingVertI = 0;
            for (int polyI = 0; polyI < parentComponent.totalNumPolys; polyI++)
            {
                // The corner index and the running slot counter both advance on each step, so the
                // counter ends at the parent's total corner count S.
                for (int polyVertI = 0; polyVertI < parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX; subdividingVertI++, polyVertI++)
                {
                    switch (polyVertI)
                    {
                        case 0:
                            {
                                // The corner's vertex entry now holds its slot number, with the
                                // same inline-then-extended layout as the corner lookup.
                                subdivisionPolyVertexInfo[polyI].vertex0 = subdividingVertI;
                                break;
                            }
                        case 1:
                            {
                                subdivisionPolyVertexInfo[polyI].vertex1 = subdividingVertI;
                                break;
                            }
                        case 2:
                            {
                                subdivisionPolyVertexInfo[polyI].vertex2 = subdividingVertI;
                                break;
                            }
                        case 3:
                            {
                                subdivisionPolyVertexInfo[polyI].vertex3 = subdividingVertI;
                                break;
                            }
                        default:
                            {
                                subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4] = subdividingVertI;
                                break;
                            }
                    }
                }
            }
            // Interior-edge pass: the face vertex of polygon p gets one child edge per corner,
            // numbered 2E plus that corner's slot.
            if (parentComponent.totalNumPolys > 0)
            {
                for (int polyI = 0; polyI < parentComponent.totalNumPolys; polyI++)
                {
                    // The polygon's first slot; its quads are at that slot and the following ones,
                    // one per corner.
                    polyDividingEdgeIndices[polyI] = subdivisionPolyVertexInfo[polyI].vertex0;
                    // The face vertex of this polygon, V + E + p.
                    int divideingVertI = parentComponent.totalNumVertexs + parentComponent.totalNumEdges + polyI;
                    // Vertex-edge records hold eight edges inline, so only polygons with more than
                    // eight corners get an extended array, of length corners minus 8.
                    component.ar_VertexEdgeInfos[divideingVertI].numEdges = parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX;
                    if (parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX > 8)
                    {
                        component.ar_VertexEdgeInfos[divideingVertI].edgesExtended = new int[parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX - 8];
                    }
                    for (int polyVertI = 0; polyVertI < parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX; polyVertI++)
                    {
                        int ge;
                        int pe;
                        // For corner k, ge is the interior edge to the midpoint of parent edge k
                        // and pe is that parent edge. Polygon-edge records keep four edges inline
                        // (edgesExtended[k-4] beyond), while vertex-edge records keep eight
                        // (edgesExtended[k-8]).
                        switch (polyVertI)
                        {
                            case 0:
                                {
                                    // Example: with 12 parent edges, a polygon whose slots start
                                    // at 4 gives corner 2 the interior edge 24 + 6 = 30.
                                    ge = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertex0;
                                    component.ar_VertexEdgeInfos[divideingVertI].edge0 = ge;
                                    pe = parentComponent.ar_PolyEdgeInfos[polyI].edge0;
                                    break;
                                }
                            case 1:
                                {
                                    ge = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertex1;
                                    component.ar_VertexEdgeInfos[divideingVertI].edge1 = ge;
                                    pe = parentComponent.ar_PolyEdgeInfos[polyI].edge1;
                                    break;
                                }
                            case 2:
                                {
                                    ge = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertex2;
                                    component.ar_VertexEdgeInfos[divideingVertI].edge2 = ge;
                                    pe = parentComponent.ar_PolyEdgeInfos[polyI].edge2;
                                    break;
                                }
                            case 3:
                                {
                                    ge = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertex3;
                                    component.ar_VertexEdgeInfos[divideingVertI].edge3 = ge;
                                    pe = parentComponent.ar_PolyEdgeInfos[polyI].edge3;
                                    break;
                                }
                            case 4:
                                {
                                    // Corners 4 to 7 read their slot from vertexsExtended but
                                    // still go in the vertex record's inline fields edge4 to
                                    // edge7.
                                    ge = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                    component.ar_VertexEdgeInfos[divideingVertI].edge4 = ge;
                                    pe = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                    break;
                                }
                            case 5:
                                {
                                    ge = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                    component.ar_VertexEdgeInfos[divideingVertI].edge5 = ge;
                                    pe = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                    break;
                                }
                            case 6:
                                {
                                    ge = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                    component.ar_VertexEdgeInfos[divideingVertI].edge6 = ge;
                                    pe = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                    break;
                                }
                            case 7:
                                {
                                    ge = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                    component.ar_VertexEdgeInfos[divideingVertI].edge7 = ge;
                                    pe = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                    break;
                                }
                            default:
                                {
                                    ge = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                    // Past the eighth corner the vertex record's extended array is
                                    // used, offset by 8, while the slot and the parent edge still
                                    // come from extended arrays offset by 4.
                                    component.ar_VertexEdgeInfos[divideingVertI].edgesExtended[polyVertI - 8] = ge;
                                    pe = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                    break;
                                }
                        }
                        // The first polygon to reach parent edge pe fills slot 2pe and the next
                        // fills 2pe+1; a third would overwrite 2pe+1. Two polygons sharing an edge
                        // both write this pair and the outcome depends on their order, so this
                        // loop runs serially in all cases.
                        if (edgePolyDividingEdges[2 * pe] == -1)
                        {
                            edgePolyDividingEdges[2 * pe] = ge;
                        }
                        else
                        {
                            edgePolyDividingEdges[2 * pe + 1] = ge;
                        }
                    }
                }
                // Writes the face-vertex edge lists again with the same values, and adds the
                // interior edges' own records. Each iteration touches only its polygon's face
                // vertex and interior edges, which is why this half may run in parallel.
                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumPolys < 1)
                {
                    for (int polyI = 0; polyI < parentComponent.totalNumPolys; polyI++)
                    {
                        polyDividingEdgeIndices[polyI] = subdivisionPolyVertexInfo[polyI].vertex0;
                        // Face vertex V + E + p, as in the loop above.
                        int divideingVertI = parentComponent.totalNumVertexs + parentComponent.totalNumEdges + polyI;
                        component.ar_VertexEdgeInfos[divideingVertI].numEdges = parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX;
                        if (parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX > 8)
                        {
                            component.ar_VertexEdgeInfos[divideingVertI].edgesExtended = new int[parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX - 8];
                        }
                        for (int polyVertI = 0; polyVertI < parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX; polyVertI++)
                        {
                            int newEdgeI;
                            int edgeI;
                            switch (polyVertI)
                            {
                                case 0:
                                    {
                                        // newEdgeI is the interior edge for corner k and edgeI the
                                        // parent edge k it reaches, the same pair as ge and pe
                                        // above.
                                        newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertex0;
                                        component.ar_VertexEdgeInfos[divideingVertI].edge0 = newEdgeI;
                                        edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge0;
                                        break;
                                    }
                                case 1:
                                    {
                                        newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertex1;
                                        component.ar_VertexEdgeInfos[divideingVertI].edge1 = newEdgeI;
                                        edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge1;
                                        break;
                                    }
                                case 2:
                                    {
                                        newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertex2;
                                        component.ar_VertexEdgeInfos[divideingVertI].edge2 = newEdgeI;
                                        edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge2;
                                        break;
                                    }
                                case 3:
                                    {
                                        newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertex3;
                                        component.ar_VertexEdgeInfos[divideingVertI].edge3 = newEdgeI;
                                        edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge3;
                                        break;
                                    }
                                case 4:
                                    {
                                        newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                        component.ar_VertexEdgeInfos[divideingVertI].edge4 = newEdgeI;
                                        edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                        break;
                                    }
                                case 5:
                                    {
                                        newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                        component.ar_VertexEdgeInfos[divideingVertI].edge5 = newEdgeI;
                                        edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                        break;
                                    }
                                case 6:
                                    {
                                        newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                        component.ar_VertexEdgeInfos[divideingVertI].edge6 = newEdgeI;
                                        edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                        break;
                                    }
                                case 7:
                                    {
                                        newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                        component.ar_VertexEdgeInfos[divideingVertI].edge7 = newEdgeI;
                                        edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                        break;
                                    }
                                default:
                                    {
                                        newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                        component.ar_VertexEdgeInfos[divideingVertI].edgesExtended[polyVertI - 8] = newEdgeI;
                                        edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                        break;
                                    }
                            }
                            // Interior edges have no parent or top-parent edge, so both are -1.
                            edgeSubdivisionInfos[newEdgeI].assigned = true;
                            edgeSubdivisionInfosParentEdgeIndex[newEdgeI] = -1;
                            edgeSubdivisionInfosTopParentEdgeIndex[newEdgeI] = -1;
                            // The interior edge runs from the face vertex to the midpoint of
                            // parent edge k. Cube example: face vertex 22 of polygon 2 joins
                            // midpoint 8 + e for each of that face's four edges e.
                            component.ar_EdgeGeometryInfos[newEdgeI].vertA = divideingVertI;
                            component.ar_EdgeGeometryInfos[newEdgeI].vertB = parentComponent.totalNumVertexs + edgeI;
                        }
                    }


                }
                else
                {
                    // The parallel copy: same work per polygon as the serial loop, and distinct
                    // polygons write disjoint face vertices and interior edges.
                    Parallel.ForEach(Partitioner.Create(0, parentComponent.totalNumPolys), (range, loopState) =>
                    {
                        for (int polyI = range.Item1; polyI < range.Item2; polyI++)
                        {
                            polyDividingEdgeIndices[polyI] = subdivisionPolyVertexInfo[polyI].vertex0;
                            int divideingVertI = parentComponent.totalNumVertexs + parentComponent.totalNumEdges + polyI;
                            component.ar_VertexEdgeInfos[divideingVertI].numEdges = parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX;
                            if (parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX > 8)
                            {
                                component.ar_VertexEdgeInfos[divideingVertI].edgesExtended = new int[parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX - 8];
                            }
                            // Corners are walked in order, so edge k of the face vertex's list
                            // always pairs with corner k of the parent polygon.
                            for (int polyVertI = 0; polyVertI < parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX; polyVertI++)
                            {
                                int newEdgeI;
                                int edgeI;
                                switch (polyVertI)
                                {
                                    case 0:
                                        {
                                            newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertex0;
                                            component.ar_VertexEdgeInfos[divideingVertI].edge0 = newEdgeI;
                                            edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge0;
                                            break;
                                        }
                                    case 1:
                                        {
                                            newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertex1;
                                            component.ar_VertexEdgeInfos[divideingVertI].edge1 = newEdgeI;
                                            edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge1;
                                            break;
                                        }
                                    case 2:
                                        {
                                            newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertex2;
                                            component.ar_VertexEdgeInfos[divideingVertI].edge2 = newEdgeI;
                                            edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge2;
                                            break;
                                        }
                                    case 3:
                                        {
                                            newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertex3;
                                            component.ar_VertexEdgeInfos[divideingVertI].edge3 = newEdgeI;
                                            edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge3;
                                            break;
                                        }
                                    case 4:
                                        {
                                            newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                            component.ar_VertexEdgeInfos[divideingVertI].edge4 = newEdgeI;
                                            edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                            break;
                                        }
                                    case 5:
                                        {
                                            newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                            component.ar_VertexEdgeInfos[divideingVertI].edge5 = newEdgeI;
                                            edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                            break;
                                        }
                                    case 6:
                                        {
                                            newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                            component.ar_VertexEdgeInfos[divideingVertI].edge6 = newEdgeI;
                                            edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                            break;
                                        }
                                    case 7:
                                        {
                                            newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                            component.ar_VertexEdgeInfos[divideingVertI].edge7 = newEdgeI;
                                            edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                            break;
                                        }
                                    default:
                                        {
                                            newEdgeI = 2 * parentComponent.totalNumEdges + subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                            component.ar_VertexEdgeInfos[divideingVertI].edgesExtended[polyVertI - 8] = newEdgeI;
                                            edgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                            break;
                                        }
                                }
                                // Only this polygon's own interior edges are written here, so no
                                // two iterations share a record.
                                edgeSubdivisionInfos[newEdgeI].assigned = true;
                                edgeSubdivisionInfosParentEdgeIndex[newEdgeI] = -1;
                                edgeSubdivisionInfosTopParentEdgeIndex[newEdgeI] = -1;
                                component.ar_EdgeGeometryInfos[newEdgeI].vertA = divideingVertI;
                                component.ar_EdgeGeometryInfos[newEdgeI].vertB = parentComponent.totalNumVertexs + edgeI;
                            }
                        }
                    });
                }
            }
            // Midpoint edge-list pass: every midpoint lists its two halves first, then the
            // interior edges recorded for its parent edge.
            if (parentComponent.totalNumEdges > 0)
            {
                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumEdges < 1)
                {
                    for (int edgeI = 0; edgeI < parentComponent.totalNumEdges; edgeI++)
                    {
                        Edge anEdge = (Edge)ar_parentEdges[edgeI];
                        Vertex aDividingVertex = (Vertex)ar_Vertexs[parentComponent.totalNumVertexs + edgeI];
                        // Here ge and pe are the two halves, 2e and 2e+1.
                        int ge = 2 * edgeI;
                        int pe = 2 * edgeI + 1;
                        // Both slots set means polygons on both sides of the parent edge, so the
                        // midpoint has four edges.
                        if (edgePolyDividingEdges[2 * anEdge.edgeIndexInArray] != -1 && edgePolyDividingEdges[2 * anEdge.edgeIndexInArray + 1] != -1)
                        {
                            component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].numEdges = 4;
                            component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge0 = ge;
                            component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge1 = pe;
                            component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge2 = edgePolyDividingEdges[2 * anEdge.edgeIndexInArray];
                            component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge3 = edgePolyDividingEdges[2 * anEdge.edgeIndexInArray + 1];
                        }
                        else if (edgePolyDividingEdges[2 * anEdge.edgeIndexInArray] != -1)
                        {
                            // Only the first slot set: a border edge with one polygon, so the
                            // midpoint has three edges.
                            component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].numEdges = 3;
                            component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge0 = ge;
                            component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge1 = pe;
                            component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge2 = edgePolyDividingEdges[2 * anEdge.edgeIndexInArray];
                        }
                        else
                        {
                            // Slots fill in order, so reaching here means the first slot is -1,
                            // and so is the second; edge2 then takes -1 with numEdges 3.
                            component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].numEdges = 3;
                            component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge0 = ge;
                            component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge1 = pe;
                            component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge2 = edgePolyDividingEdges[2 * anEdge.edgeIndexInArray + 1];
                        }
                    }
                }
                else
                {
                    // The parallel copy: each iteration writes only its own midpoint's edge list
                    // and only reads edgePolyDividingEdges, which is complete by now.
                    Parallel.ForEach(Partitioner.Create(0, parentComponent.totalNumEdges), (range, loopState) =>
                    {
                        for (int edgeI = range.Item1; edgeI < range.Item2; edgeI++)
                        {
                            Edge anEdge = (Edge)ar_parentEdges[edgeI];
                            Vertex aDividingVertex = (Vertex)ar_Vertexs[parentComponent.totalNumVertexs + edgeI];
                            int ge = 2 * edgeI;
                            int pe = 2 * edgeI + 1;
                            if (edgePolyDividingEdges[2 * anEdge.edgeIndexInArray] != -1 && edgePolyDividingEdges[2 * anEdge.edgeIndexInArray + 1] != -1)
                            {
                                component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].numEdges = 4;
                                component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge0 = ge;
                                component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge1 = pe;
                                component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge2 = edgePolyDividingEdges[2 * anEdge.edgeIndexInArray];
                                component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge3 = edgePolyDividingEdges[2 * anEdge.edgeIndexInArray + 1];
                            }
                            else if (edgePolyDividingEdges[2 * anEdge.edgeIndexInArray] != -1)
                            {
                                component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].numEdges = 3;
                                component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge0 = ge;
                                component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge1 = pe;
                                component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge2 = edgePolyDividingEdges[2 * anEdge.edgeIndexInArray];
                            }
                            else
                            {
                                component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].numEdges = 3;
                                component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge0 = ge;
                                component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge1 = pe;
                                component.ar_VertexEdgeInfos[aDividingVertex.vertexIndexInArray].edge2 = edgePolyDividingEdges[2 * anEdge.edgeIndexInArray + 1];
                            }
                        }
                    });
                }
            }
            // Original-vertex pass: each of the parent's vertices keeps its index and its edge
            // count, but each incident parent edge is swapped for the half that touches it.
            if (parentComponent.totalNumVertexs > 0)
            {
                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumVertexs < 1)
                {
                    for (int vertexI = 0; vertexI < parentComponent.totalNumVertexs; vertexI++)
                    {
                        // Only the edge slots are written; numEdges and any edgesExtended array
                        // for these child vertices must already match the parent's.
                        for (int edgeVertI = 0; edgeVertI < parentComponent.ar_VertexEdgeInfos[vertexI].numEdges; edgeVertI++)
                        {
                            int te;
                            int be;
                            // Parent edge e has halves te = 2e and be = 2e+1. te is kept when
                            // either end of it is this vertex, otherwise be is taken.
                            switch (edgeVertI)
                            {
                                case 0:
                                    {
                                        // Example: with 10 parent vertices, parent edge 5 from
                                        // vertex 2 to vertex 9 splits into 10 (2 to 15) and 11 (15
                                        // to 9); vertex 2 keeps 10 and vertex 9 gets 11.
                                        te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge0;
                                        be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge0 + 1;
                                        // Reads the child edge ends written in the edge-splitting
                                        // pass, so that pass must come first.
                                        component.ar_VertexEdgeInfos[vertexI].edge0 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                        break;
                                    }
                                case 1:
                                    {
                                        te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge1;
                                        be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge1 + 1;
                                        component.ar_VertexEdgeInfos[vertexI].edge1 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                        break;
                                    }
                                case 2:
                                    {
                                        te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge2;
                                        be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge2 + 1;
                                        component.ar_VertexEdgeInfos[vertexI].edge2 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                        break;
                                    }
                                case 3:
                                    {
                                        te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge3;
                                        be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge3 + 1;
                                        component.ar_VertexEdgeInfos[vertexI].edge3 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                        break;
                                    }
                                case 4:
                                    {
                                        te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge4;
                                        be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge4 + 1;
                                        component.ar_VertexEdgeInfos[vertexI].edge4 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                        break;
                                    }
                                case 5:
                                    {
                                        te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge5;
                                        be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge5 + 1;
                                        component.ar_VertexEdgeInfos[vertexI].edge5 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                        break;
                                    }
                                case 6:
                                    {
                                        te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge6;
                                        be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge6 + 1;
                                        component.ar_VertexEdgeInfos[vertexI].edge6 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                        break;
                                    }
                                case 7:
                                    {
                                        te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge7;
                                        be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge7 + 1;
                                        component.ar_VertexEdgeInfos[vertexI].edge7 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                        break;
                                    }
                                default:
                                    {
                                        // Edges past the eighth sit at edgesExtended[k-8] in both
                                        // the parent and the child record.
                                        te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edgesExtended[edgeVertI - 8];
                                        be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edgesExtended[edgeVertI - 8] + 1;
                                        component.ar_VertexEdgeInfos[vertexI].edgesExtended[edgeVertI - 8] = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                        break;
                                    }
                            }
                        }
                    }
                }
                else
                {
                    // The parallel copy: each iteration rewrites only its own vertex's edge slots
                    // and only reads child edge ends.
                    Parallel.ForEach(Partitioner.Create(0, parentComponent.totalNumVertexs), (range, loopState) =>
                    {
                        for (int vertexI = range.Item1; vertexI < range.Item2; vertexI++)
                        {
                            for (int edgeVertI = 0; edgeVertI < parentComponent.ar_VertexEdgeInfos[vertexI].numEdges; edgeVertI++)
                            {
                                int te;
                                int be;
                                switch (edgeVertI)
                                {
                                    case 0:
                                        {
                                            te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge0;
                                            be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge0 + 1;
                                            component.ar_VertexEdgeInfos[vertexI].edge0 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                            break;
                                        }
                                    case 1:
                                        {
                                            te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge1;
                                            be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge1 + 1;
                                            component.ar_VertexEdgeInfos[vertexI].edge1 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                            break;
                                        }
                                    case 2:
                                        {
                                            te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge2;
                                            be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge2 + 1;
                                            component.ar_VertexEdgeInfos[vertexI].edge2 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                            break;
                                        }
                                    case 3:
                                        {
                                            te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge3;
                                            be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge3 + 1;
                                            component.ar_VertexEdgeInfos[vertexI].edge3 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                            break;
                                        }
                                    case 4:
                                        {
                                            te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge4;
                                            be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge4 + 1;
                                            component.ar_VertexEdgeInfos[vertexI].edge4 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                            break;
                                        }
                                    case 5:
                                        {
                                            te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge5;
                                            be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge5 + 1;
                                            component.ar_VertexEdgeInfos[vertexI].edge5 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                            break;
                                        }
                                    case 6:
                                        {
                                            te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge6;
                                            be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge6 + 1;
                                            component.ar_VertexEdgeInfos[vertexI].edge6 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                            break;
                                        }
                                    case 7:
                                        {
                                            te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge7;
                                            be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edge7 + 1;
                                            component.ar_VertexEdgeInfos[vertexI].edge7 = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                            break;
                                        }
                                    default:
                                        {
                                            te = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edgesExtended[edgeVertI - 8];
                                            be = 2 * parentComponent.ar_VertexEdgeInfos[vertexI].edgesExtended[edgeVertI - 8] + 1;
                                            component.ar_VertexEdgeInfos[vertexI].edgesExtended[edgeVertI - 8] = component.ar_EdgeGeometryInfos[te].vertA == vertexI || component.ar_EdgeGeometryInfos[te].vertB == vertexI ? te : be;
                                            break;
                                        }
                                }
                            }
                        }
                    });
                }
            }
            // Quad pass: corner k of parent polygon p becomes the child quad at slot + k. Its
            // corners are the midpoint of edge k, corner k+1, the midpoint of edge k+1 and the
            // face vertex, which builds on parent edge k running between corners k and k+1.
            int[] polyDividingPolyIndices = new int[parentComponent.totalNumPolys];
            if (parentComponent.totalNumPolys > 0)
            {
                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumPolys < 1)
                {
                    for (int polyI = 0; polyI < parentComponent.totalNumPolys; polyI++)
                    {
                        Polygon parentPoly = (Polygon)ar_parentPolys[polyI];
                        // polyDividingPolyIndices keeps each polygon's first slot for the
                        // face-vertex group pass at the end.
                        polyDividingPolyIndices[polyI] = subdivisionPolyVertexInfo[polyI].vertex0;
                        int divideingVertI = parentComponent.totalNumVertexs + parentComponent.totalNumEdges + polyI;
                        // One quad per corner, so an n-sided polygon yields n quads with
                        // consecutive indices.
                        for (int polyVertI = 0; polyVertI < parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX; polyVertI++)
                        {
                            int newVertI;
                            // newVertI is the slot of corner k, which is also the child quad's
                            // index.
                            switch (polyVertI)
                            {
                                case 0:
                                    {
                                        newVertI = subdivisionPolyVertexInfo[polyI].vertex0;
                                        break;
                                    }
                                case 1:
                                    {
                                        newVertI = subdivisionPolyVertexInfo[polyI].vertex1;
                                        break;
                                    }
                                case 2:
                                    {
                                        newVertI = subdivisionPolyVertexInfo[polyI].vertex2;
                                        break;
                                    }
                                case 3:
                                    {
                                        newVertI = subdivisionPolyVertexInfo[polyI].vertex3;
                                        break;
                                    }
                                default:
                                    {
                                        newVertI = subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                        break;
                                    }
                            }
                            // The child polygon object at that slot.
                            Polygon newPoly = (Polygon)ar_Polys[newVertI];
                            // Each quad takes the parent polygon's skin material and smooth flags.
                            newPoly.skinMaterial = parentPoly.skinMaterial;
                            newPoly.smoothFlags = parentPoly.smoothFlags;
                            // Every child polygon is a quad, whatever the number of sides of its
                            // parent.
                            component.ar_PolyVertexInfos[newPoly.polyIndexInArray].numVertexs_XXX = 4;
                            int parentEdgeI;
                            // parentEdgeI starts as parent edge k; it is reused below for edge k+1
                            // and then read again.
                            switch (polyVertI)
                            {
                                case 0:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge0;
                                        break;
                                    }
                                case 1:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge1;
                                        break;
                                    }
                                case 2:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge2;
                                        break;
                                    }
                                case 3:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge3;
                                        break;
                                    }
                                default:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                        break;
                                    }
                            }
                            // vertex0 is the midpoint of parent edge k.
                            component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex0 = parentComponent.totalNumVertexs + parentEdgeI;
                            // vertex1 is the next corner, wrapping at the last. Triangle example
                            // with corners a, b, c and edges a-b, b-c, c-a: quad 0 is (mid a-b, b,
                            // mid b-c, face) and quad 2 is (mid c-a, a, mid a-b, face).
                            switch ((polyVertI + 1) % parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX)
                            {
                                case 0:
                                    {
                                        component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[polyI].vertex0;
                                        break;
                                    }
                                case 1:
                                    {
                                        component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[polyI].vertex1;
                                        break;
                                    }
                                case 2:
                                    {
                                        component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[polyI].vertex2;
                                        break;
                                    }
                                case 3:
                                    {
                                        component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[polyI].vertex3;
                                        break;
                                    }
                                default:
                                    {
                                        // Past corner 3 the next corner comes from vertexsExtended
                                        // at the wrapped index minus 4.
                                        component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[polyI].vertexsExtended[(polyVertI + 1) % parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX - 4];
                                        break;
                                    }
                            }
                            // Parent edge k+1 is found by wrapping with the polygon-edge count
                            // rather than the corner count; the two counts are taken as equal.
                            switch ((polyVertI + 1) % parentComponent.ar_PolyEdgeInfos[polyI].numEdges_XXX)
                            {
                                case 0:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge0;
                                        break;
                                    }
                                case 1:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge1;
                                        break;
                                    }
                                case 2:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge2;
                                        break;
                                    }
                                case 3:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge3;
                                        break;
                                    }
                                default:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[(polyVertI + 1) % parentComponent.ar_PolyEdgeInfos[polyI].numEdges_XXX - 4];
                                        break;
                                    }
                            }
                            // vertex2 is the midpoint of parent edge k+1.
                            component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex2 = parentComponent.totalNumVertexs + parentEdgeI;
                            // vertex3 is the face vertex, closing the quad's loop back to vertex0
                            // through the interior edge of corner k.
                            component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex3 = divideingVertI;
                            // nextCornerVertI is the shared parent vertex of the quad. Both edge halves
                            // chosen below must touch it.
                            int nextCornerVertI;
                            switch ((polyVertI + 1) % parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX)
                            {
                                case 0:
                                    {
                                        nextCornerVertI = parentComponent.ar_PolyVertexInfos[polyI].vertex0;
                                        break;
                                    }
                                case 1:
                                    {
                                        nextCornerVertI = parentComponent.ar_PolyVertexInfos[polyI].vertex1;
                                        break;
                                    }
                                case 2:
                                    {
                                        nextCornerVertI = parentComponent.ar_PolyVertexInfos[polyI].vertex2;
                                        break;
                                    }
                                case 3:
                                    {
                                        nextCornerVertI = parentComponent.ar_PolyVertexInfos[polyI].vertex3;
                                        break;
                                    }
                                default:
                                    {
                                        nextCornerVertI = parentComponent.ar_PolyVertexInfos[polyI].vertexsExtended[(polyVertI + 1) % parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX - 4];
                                        break;
                                    }
                            }
                            // Re-reads parent edge k, since parentEdgeI was overwritten with edge
                            // k+1 above.
                            switch (polyVertI)
                            {
                                case 0:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge0;
                                        break;
                                    }
                                case 1:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge1;
                                        break;
                                    }
                                case 2:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge2;
                                        break;
                                    }
                                case 3:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge3;
                                        break;
                                    }
                                default:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                        break;
                                    }
                            }
                            // Of the two halves of parent edge polyVertI, this keeps the one
                            // ending at nextCornerVertI.
                            int firstHalfEdgeI = 2 * parentEdgeI;
                            int secondHalfEdgeI = 2 * parentEdgeI + 1;
                            // Only the first half is tested; if it does not reach the corner, the
                            // second half is taken without a test.
                            component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge0 = component.ar_EdgeGeometryInfos[firstHalfEdgeI].vertA == nextCornerVertI || component.ar_EdgeGeometryInfos[firstHalfEdgeI].vertB == nextCornerVertI ? firstHalfEdgeI : secondHalfEdgeI;
                            // The half inherits the parent polygon's side: if p is the parent
                            // edge's polyA, the quad becomes the half's polyA, else its polyB. The
                            // quads from the two polygons on an edge therefore never claim the
                            // same field.
                            if (parentComponent.ar_EdgeGeometryInfos[parentEdgeI].polyA == polyI)
                            {
                                component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge0].polyA = newVertI;
                            }
                            else
                            {
                                component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge0].polyB = newVertI;
                            }
                            // Parent edge k+1 again, for edge1, the other half reaching the same
                            // corner.
                            switch ((polyVertI + 1) % parentComponent.ar_PolyEdgeInfos[polyI].numEdges_XXX)
                            {
                                case 0:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge0;
                                        break;
                                    }
                                case 1:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge1;
                                        break;
                                    }
                                case 2:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge2;
                                        break;
                                    }
                                case 3:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge3;
                                        break;
                                    }
                                default:
                                    {
                                        parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[(polyVertI + 1) % parentComponent.ar_PolyEdgeInfos[polyI].numEdges_XXX - 4];
                                        break;
                                    }
                            }
                            // The halves of parent edge k+1, tested against the same corner as
                            // edge0.
                            firstHalfEdgeI = 2 * parentEdgeI;
                            secondHalfEdgeI = 2 * parentEdgeI + 1;
                            component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge1 = component.ar_EdgeGeometryInfos[firstHalfEdgeI].vertA == nextCornerVertI || component.ar_EdgeGeometryInfos[firstHalfEdgeI].vertB == nextCornerVertI ? firstHalfEdgeI : secondHalfEdgeI;
                            if (parentComponent.ar_EdgeGeometryInfos[parentEdgeI].polyA == polyI)
                            {
                                component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge1].polyA = newVertI;
                            }
                            else
                            {
                                component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge1].polyB = newVertI;
                            }
                            // edge2 is the interior edge of corner k+1 and edge3 that of corner k.
                            // Each interior edge bounds two neighbouring quads of the same parent
                            // polygon: cube polygon 2, with slots 8-11, gives quad 9 the interior
                            // edges 33 and 34.
                            component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge2 = 2 * parentComponent.totalNumEdges + polyDividingEdgeIndices[polyI] + (polyVertI + 1) % parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX;
                            // The first quad to reach an interior edge becomes its polyA and the
                            // second its polyB, which needs those edges' polyA to start negative.
                            if (component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge2].polyA < 0)
                            {
                                component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge2].polyA = newVertI;
                            }
                            else
                            {
                                component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge2].polyB = newVertI;
                            }
                            component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge3 = 2 * parentComponent.totalNumEdges + polyDividingEdgeIndices[polyI] + polyVertI;
                            if (component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge3].polyA < 0)
                            {
                                component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge3].polyA = newVertI;
                            }
                            else
                            {
                                component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge3].polyB = newVertI;
                            }
                            // numEdges_XXX records four edges for the quad.
                            component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].numEdges_XXX = 4;
                            // The quad records parent polygon p. Its top parent follows the same
                            // rule as the edges: p at the head of the chain, otherwise p's own top
                            // parent.
                            polySubdivisionInfos[newVertI].assigned = true;
                            polySubdivisionInfosParentPolyIndex[newVertI] = polyI;
                            if (subdivisionParentComponent == null)
                            {
                                polySubdivisionInfosTopParentPolyIndex[newVertI] = polyI;
                            }
                            else
                            {
                                polySubdivisionInfosTopParentPolyIndex[newVertI] = parentComponent.polySubdivisionInfosTopParentPolyIndex[polyI];
                            }
                        }
                    }
                }
                else
                {
                    // The parallel copy of the quad pass. Iterations are per parent polygon, so
                    // quads sharing an interior edge fall in the same iteration. Edge halves are
                    // shared with the polygon across the parent edge, but the two sides write
                    // different fields of them.
                    Parallel.ForEach(Partitioner.Create(0, parentComponent.totalNumPolys), (range, loopState) =>
                    {
                        for (int polyI = range.Item1; polyI < range.Item2; polyI++)
                        {
                           
                                Polygon parentPoly = (Polygon)ar_parentPolys[polyI];
                                // Each polygon writes only its own entry here.
                                polyDividingPolyIndices[polyI] = subdivisionPolyVertexInfo[polyI].vertex0;
                                int divideingVertI = parentComponent.totalNumVertexs + parentComponent.totalNumEdges + polyI;
                                for (int polyVertI = 0; polyVertI < parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX; polyVertI++)
                                {
                                    int newVertI;
                                    switch (polyVertI)
                                    {
                                        case 0:
                                            {
                                                newVertI = subdivisionPolyVertexInfo[polyI].vertex0;
                                                break;
                                            }
                                        case 1:
                                            {
                                                newVertI = subdivisionPolyVertexInfo[polyI].vertex1;
                                                break;
                                            }
                                        case 2:
                                            {
                                                newVertI = subdivisionPolyVertexInfo[polyI].vertex2;
                                                break;
                                            }
                                        case 3:
                                            {
                                                newVertI = subdivisionPolyVertexInfo[polyI].vertex3;
                                                break;
                                            }
                                        default:
                                            {
                                                newVertI = subdivisionPolyVertexInfo[polyI].vertexsExtended[polyVertI - 4];
                                                break;
                                            }
                                    }
                                    // The quad at this corner's slot, written only by this
                                    // iteration.
                                    Polygon newPoly = (Polygon)ar_Polys[newVertI];
                                    newPoly.skinMaterial = parentPoly.skinMaterial;
                                    newPoly.smoothFlags = parentPoly.smoothFlags;
                                    component.ar_PolyVertexInfos[newPoly.polyIndexInArray].numVertexs_XXX = 4;
                                    int parentEdgeI;
                                    switch (polyVertI)
                                    {
                                        case 0:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge0;
                                                break;
                                            }
                                        case 1:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge1;
                                                break;
                                            }
                                        case 2:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge2;
                                                break;
                                            }
                                        case 3:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge3;
                                                break;
                                            }
                                        default:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                                break;
                                            }
                                    }
                                    // Same corner rule as the serial loop: midpoint of edge k,
                                    // corner k+1, midpoint of edge k+1, face vertex.
                                    component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex0 = parentComponent.totalNumVertexs + parentEdgeI;
                                    switch ((polyVertI + 1) % parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX)
                                    {
                                        case 0:
                                            {
                                                component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[polyI].vertex0;
                                                break;
                                            }
                                        case 1:
                                            {
                                                component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[polyI].vertex1;
                                                break;
                                            }
                                        case 2:
                                            {
                                                component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[polyI].vertex2;
                                                break;
                                            }
                                        case 3:
                                            {
                                                component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[polyI].vertex3;
                                                break;
                                            }
                                        default:
                                            {
                                                component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex1 = parentComponent.ar_PolyVertexInfos[polyI].vertexsExtended[(polyVertI + 1) % parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX - 4];
                                                break;
                                            }
                                    }
                                    switch ((polyVertI + 1) % parentComponent.ar_PolyEdgeInfos[polyI].numEdges_XXX)
                                    {
                                        case 0:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge0;
                                                break;
                                            }
                                        case 1:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge1;
                                                break;
                                            }
                                        case 2:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge2;
                                                break;
                                            }
                                        case 3:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge3;
                                                break;
                                            }
                                        default:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[(polyVertI + 1) % parentComponent.ar_PolyEdgeInfos[polyI].numEdges_XXX - 4];
                                                break;
                                            }
                                    }
                                    component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex2 = parentComponent.totalNumVertexs + parentEdgeI;
                                    component.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex3 = divideingVertI;
                                    int nextCornerVertI;
                                    switch ((polyVertI + 1) % parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX)
                                    {
                                        case 0:
                                            {
                                                nextCornerVertI = parentComponent.ar_PolyVertexInfos[polyI].vertex0;
                                                break;
                                            }
                                        case 1:
                                            {
                                                nextCornerVertI = parentComponent.ar_PolyVertexInfos[polyI].vertex1;
                                                break;
                                            }
                                        case 2:
                                            {
                                                nextCornerVertI = parentComponent.ar_PolyVertexInfos[polyI].vertex2;
                                                break;
                                            }
                                        case 3:
                                            {
                                                nextCornerVertI = parentComponent.ar_PolyVertexInfos[polyI].vertex3;
                                                break;
                                            }
                                        default:
                                            {
                                                nextCornerVertI = parentComponent.ar_PolyVertexInfos[polyI].vertexsExtended[(polyVertI + 1) % parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX - 4];
                                                break;
                                            }
                                    }
                                    switch (polyVertI)
                                    {
                                        case 0:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge0;
                                                break;
                                            }
                                        case 1:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge1;
                                                break;
                                            }
                                        case 2:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge2;
                                                break;
                                            }
                                        case 3:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge3;
                                                break;
                                            }
                                        default:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[polyVertI - 4];
                                                break;
                                            }
                                    }
                                    int firstHalfEdgeI = 2 * parentEdgeI;
                                    int secondHalfEdgeI = 2 * parentEdgeI + 1;
                                    // Same half selection and side rule as the serial loop.
                                    component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge0 = component.ar_EdgeGeometryInfos[firstHalfEdgeI].vertA == nextCornerVertI || component.ar_EdgeGeometryInfos[firstHalfEdgeI].vertB == nextCornerVertI ? firstHalfEdgeI : secondHalfEdgeI;
                                    if (parentComponent.ar_EdgeGeometryInfos[parentEdgeI].polyA == polyI)
                                    {
                                        component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge0].polyA = newVertI;
                                    }
                                    else
                                    {
                                        component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge0].polyB = newVertI;
                                    }
                                    switch ((polyVertI + 1) % parentComponent.ar_PolyEdgeInfos[polyI].numEdges_XXX)
                                    {
                                        case 0:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge0;
                                                break;
                                            }
                                        case 1:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge1;
                                                break;
                                            }
                                        case 2:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge2;
                                                break;
                                            }
                                        case 3:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edge3;
                                                break;
                                            }
                                        default:
                                            {
                                                parentEdgeI = parentComponent.ar_PolyEdgeInfos[polyI].edgesExtended[(polyVertI + 1) % parentComponent.ar_PolyEdgeInfos[polyI].numEdges_XXX - 4];
                                                break;
                                            }
                                    }
                                    firstHalfEdgeI = 2 * parentEdgeI;
                                    secondHalfEdgeI = 2 * parentEdgeI + 1;
                                    component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge1 = component.ar_EdgeGeometryInfos[firstHalfEdgeI].vertA == nextCornerVertI || component.ar_EdgeGeometryInfos[firstHalfEdgeI].vertB == nextCornerVertI ? firstHalfEdgeI : secondHalfEdgeI;
                                    if (parentComponent.ar_EdgeGeometryInfos[parentEdgeI].polyA == polyI)
                                    {
                                        component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge1].polyA = newVertI;
                                    }
                                    else
                                    {
                                        component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge1].polyB = newVertI;
                                    }
                                    // Interior edges come from this polygon's own slot range, so
                                    // only this iteration writes their polyA and polyB.
                                    component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge2 = 2 * parentComponent.totalNumEdges + polyDividingEdgeIndices[polyI] + (polyVertI + 1) % parentComponent.ar_PolyVertexInfos[polyI].numVertexs_XXX;
                                    if (component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge2].polyA < 0)
                                    {
                                        component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge2].polyA = newVertI;
                                    }
                                    else
                                    {
                                        component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge2].polyB = newVertI;
                                    }
                                    component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge3 = 2 * parentComponent.totalNumEdges + polyDividingEdgeIndices[polyI] + polyVertI;
                                    if (component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge3].polyA < 0)
                                    {
                                        component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge3].polyA = newVertI;
                                    }
                                    else
                                    {
                                        component.ar_EdgeGeometryInfos[component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].edge3].polyB = newVertI;
                                    }
                                    component.ar_PolyEdgeInfos[newPoly.polyIndexInArray].numEdges_XXX = 4;
                                    // The quad's subdivision record has the same parent and
                                    // top-parent rule as in the serial loop.
                                    polySubdivisionInfos[newVertI].assigned = true;
                                    polySubdivisionInfosParentPolyIndex[newVertI] = polyI;
                                    if (subdivisionParentComponent == null)
                                    {
                                        polySubdivisionInfosTopParentPolyIndex[newVertI] = polyI;
                                    }
                                    else
                                    {
                                        polySubdivisionInfosTopParentPolyIndex[newVertI] = parentComponent.polySubdivisionInfosTopParentPolyIndex[polyI];
                                    }

                                }
                            
                    }
                });
                }
            }
            // Stage marker once all connectivity is in place.
            debugMessage = string.Concat(debugMessage, "\r", global::DXUtil.Timer(DirectXTimer.GetAbsoluteTime).ToString(), " new geometry populated");
            // Midpoint group pass: each midpoint gets its smooth groups and attaching groups from
            // the groups that its parent edge's end vertices hold around the edge's polygons.
            if (parentComponent.totalNumEdges > 0)
            {
                // Flags midpoints whose groups are left for BaseVertex.AssignAttachingSmoothGroup
                // after the loop.
                bool[] unsettledMidpoints = new bool[parentComponent.totalNumEdges];
                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumEdges < 1)
                {
                    for (int edgeI = 0; edgeI < parentComponent.totalNumEdges; edgeI++)
                    {
                        Edge anEdge = (Edge)ar_parentEdges[edgeI];
                        // A polygon index of -1 on the parent edge means no polygon on that side,
                        // held here as null.
                        BasePolygon edgePolyA = parentComponent.ar_EdgeGeometryInfos[edgeI].polyA > -1 ? parentComponent.ar_Polys[parentComponent.ar_EdgeGeometryInfos[edgeI].polyA] : null;
                        BasePolygon edgePolyB = parentComponent.ar_EdgeGeometryInfos[edgeI].polyB > -1 ? parentComponent.ar_Polys[parentComponent.ar_EdgeGeometryInfos[edgeI].polyB] : null;
                        // The two halves; their polyA and polyB, set in the quad pass, are the
                        // child quads around the midpoint.
                        BaseEdge newEdge1 = (Edge)ar_Edges[2 * edgeI];
                        BaseEdge newEdge2 = (Edge)ar_Edges[2 * edgeI + 1];
                        int dividingVertexI = parentComponent.totalNumVertexs + edgeI;
                        // edgeSmoothingNeedsReset and attachingSmoothNeedsReset are both set only
                        // for edges with polygons on both sides that take the single-group
                        // branches. Together they let the midpoint's attaching group be settled in
                        // place instead of by the later call.
                        bool edgeSmoothingNeedsReset = false;
                        bool edgePolyATagged = true, edgePolyBTagged = true;
                        // The single-group branch is taken when the global option is off, when
                        // both end vertices have exactly one smooth group, or when the edge is a
                        // border with a missing polygon.
                        if (AnimationDesignGraphicWindow.sudivisionSmoothingSameAsBaseMesh == false || //if the same neighbouring polys are shared by both vertex1 & 2, its smoving can be kept
                        (parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA].numSmoothGroups == 1 && parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB].numSmoothGroups == 1) || (edgePolyA == null || edgePolyB == null))
                        {
                            edgeSmoothingNeedsReset = edgePolyA != null && edgePolyB != null;
                            component.ar_VertexSmoothGroupInfos[dividingVertexI].numSmoothGroups = 1;
                            if (edgePolyA != null && edgePolyB != null)
                            {
                                // The four quads around the midpoint are the polyA and polyB of
                                // each half; with a polygon on both sides all four go into one
                                // group.
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.numPolys = 4;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly0 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly1 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly2 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly3 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                            }
                            else
                            {
                                // On a border edge only the side with a polygon has quads, two of
                                // them, one per half.
                                if (edgePolyA != null)
                                {
                                    component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.numPolys = 2;
                                    component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly0 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                    component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly1 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;

                                }
                                else
                                {
                                    component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.numPolys = 2;
                                    component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly0 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                    component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly1 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;

                                }
                            }
                        }
                        else
                        {
                            // Here both polygons exist, since a border edge takes the branch
                            // above, and at least one end vertex has several smooth groups.
                            edgePolyATagged = false;
                            edgePolyBTagged = false;
                            int edgeVertA = parentComponent.ar_EdgeGeometryInfos[edgeI].vertA;
                            int edgeVertB = parentComponent.ar_EdgeGeometryInfos[edgeI].vertB;
                            // Sets edgePolyATagged when some smooth group of end vertex A holds
                            // both of the edge's polygons, and edgePolyBTagged the same for end
                            // vertex B. Group 0 is smoothGroup0 and group g is
                            // smoothGroupsExtended[g-1].
                            for (int edgeVertASmoothGroupI = 0; edgeVertASmoothGroupI < parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].numSmoothGroups; edgeVertASmoothGroupI++)
                            {
                                if (edgeVertASmoothGroupI == 0)
                                {
                                    if (VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroup0, edgePolyA) && VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroup0, edgePolyB))
                                    {
                                        edgePolyATagged = true;
                                    }
                                }
                                else
                                {
                                    if (VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroupsExtended[edgeVertASmoothGroupI - 1], edgePolyA) && VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroupsExtended[edgeVertASmoothGroupI - 1], edgePolyB))
                                    {
                                        edgePolyATagged = true;
                                    }
                                }
                                if (edgePolyATagged)
                                {
                                    break;
                                }
                            }
                            for (int edgeVertBSmoothGroupI = 0; edgeVertBSmoothGroupI < parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].numSmoothGroups; edgeVertBSmoothGroupI++)
                            {
                                if (edgeVertBSmoothGroupI == 0)
                                {
                                    if (VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroup0, edgePolyA) && VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroup0, edgePolyB))
                                    {
                                        edgePolyBTagged = true;
                                    }
                                }
                                else
                                {
                                    if (VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroupsExtended[edgeVertBSmoothGroupI - 1], edgePolyA) && VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroupsExtended[edgeVertBSmoothGroupI - 1], edgePolyB))
                                    {
                                        edgePolyBTagged = true;
                                    }
                                }
                                if (edgePolyBTagged)
                                {
                                    break;
                                }
                            }
                            // If both ends smooth across the edge, the midpoint gets one group of
                            // four. If either end splits the two polygons, the crease continues
                            // through the midpoint as two groups. Example: end A has {P1, P2} and
                            // {P3}, end B has {P1} and {P2}; B splits P1 from P2, so two groups.
                            if (edgePolyATagged & edgePolyBTagged)
                            {
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].numSmoothGroups = 1;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.numPolys = 4;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly0 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly1 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly2 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly3 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                            }
                            else
                            {
                                // Group 0 holds the two quads on the parent's polyA side, and the
                                // one extended group holds the two on the polyB side.
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].numSmoothGroups = 2;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroupsExtended = new VertexSmoothGroup[1];
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.numPolys = 2;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly0 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly1 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroupsExtended[0].numPolys = 2;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroupsExtended[0].poly0 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroupsExtended[0].poly1 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                            }
                        }
                        // The attaching groups follow the same pattern, driven by
                        // numAttachingGroups at the two ends.
                        bool attachingSmoothNeedsReset = false;
                        // Single attaching-group branch: both ends have exactly one attaching
                        // group, or the edge is a border.
                        if ((parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA].numAttachingGroups == 1 && parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB].numAttachingGroups == 1) || (edgePolyA == null || edgePolyB == null))
                        {
                            attachingSmoothNeedsReset = edgePolyA != null && edgePolyB != null;
                            // With one smooth group, the midpoint gets a plain attaching group: no
                            // explicit polygon list and one smooth group at index 0.
                            if (component.ar_VertexSmoothGroupInfos[dividingVertexI].numSmoothGroups == 1)
                            {
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].numAttachingGroups = 1;
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended = null;
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.numSmoothGroups = 1;
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.vertexSmoothGroup = 0;
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended = null;
                            }
                            else
                            {
                                // Otherwise the single attaching group lists its polygons
                                // explicitly: the four quads, or the two on the side that has a
                                // polygon.
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].numAttachingGroups = 1;
                                if (edgePolyA != null && edgePolyB != null)
                                {
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended = new int[4];
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[0] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[1] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[2] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[3] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                                }
                                else
                                {
                                    if (edgePolyA != null)
                                    {
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended = new int[2];
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[0] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[1] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                    }
                                    else
                                    {
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended = new int[2];
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[0] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[1] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                                    }
                                }
                            }
                            // The source attaching group of each end is the first one holding the
                            // edge's polygon, polyA if present, else polyB. It stays 0 when that
                            // end has a single group. Example: a match in
                            // attachingGroupsExtended[1] gives 2.
                            int va1AttachingGroupI = 0;
                            if (parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA].numAttachingGroups > 1)
                            {
                                for (int agI = 0; agI < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA].numAttachingGroups; agI++)
                                {
                                    bool found = false;
                                    if (agI == 0)
                                    {
                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA].attachingGroup0, edgePolyA != null ? edgePolyA : edgePolyB))
                                        {
                                            va1AttachingGroupI = agI;
                                            found = true;
                                        }
                                    }
                                    else
                                    {
                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA].attachingGroupsExtended[agI - 1], edgePolyA != null ? edgePolyA : edgePolyB))
                                        {
                                            va1AttachingGroupI = agI;
                                            found = true;
                                        }
                                    }
                                    if (found)
                                    {
                                        break;
                                    }
                                }
                            }
                            int va2AttachingGroupI = 0;
                            if (parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB].numAttachingGroups > 1)
                            {
                                for (int agI = 0; agI < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB].numAttachingGroups; agI++)
                                {
                                    bool found = false;
                                    if (agI == 0)
                                    {
                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB].attachingGroup0, edgePolyA != null ? edgePolyA : edgePolyB))
                                        {
                                            va2AttachingGroupI = agI;
                                            found = true;
                                        }
                                    }
                                    else
                                    {
                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB].attachingGroupsExtended[agI - 1], edgePolyA != null ? edgePolyA : edgePolyB))
                                        {
                                            va2AttachingGroupI = agI;
                                            found = true;
                                        }
                                    }
                                    if (found)
                                    {
                                        break;
                                    }
                                }
                            }
                            // Two sources, one per end: end A's group, then end B's, matching the
                            // midpoint's two source vertices.
                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].numVerts = 2;
                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndicesExtended = null;
                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex0 = va1AttachingGroupI;
                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex1 = va2AttachingGroupI;
                        }
                        else
                        {
                            // Several-group branch: both polygons exist and at least one end has
                            // several attaching groups. Each end is searched for the group holding
                            // polyA and the group holding polyB, and found or foundB says whether
                            // one group holds both.
                            int edgeVertA = parentComponent.ar_EdgeGeometryInfos[edgeI].vertA;
                            int edgeVertB = parentComponent.ar_EdgeGeometryInfos[edgeI].vertB;
                            bool found = false;
                            int va1EdgePoly1AttachingGroupI = 0;
                            int va2EdgePoly2AttachingGroupI = 0;
                            bool va1EdgePoly1Tagged = false, va1EdgePoly2Tagged = false;
                            // At each group the polyA test runs first, then the polyB test unless
                            // found is already set; the search ends once one group holds both or
                            // each polygon has a group. Example: groups {P1} and {P2} give polyA
                            // index 0, then polyB index 1, and found stays false.
                            for (int va1AttachingGroupI = 0; va1AttachingGroupI < parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].numAttachingGroups; va1AttachingGroupI++)
                            {
                                if (va1AttachingGroupI == 0)
                                {
                                    if (!va1EdgePoly1Tagged && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroup0, edgePolyA))
                                    {
                                        va1EdgePoly1AttachingGroupI = va1AttachingGroupI;
                                        va1EdgePoly1Tagged = true;
                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroup0, edgePolyB))
                                        {
                                            va2EdgePoly2AttachingGroupI = va1AttachingGroupI;
                                            found = true;
                                        }
                                    }
                                    if (!va1EdgePoly2Tagged && !found && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroup0, edgePolyB))
                                    {
                                        va2EdgePoly2AttachingGroupI = va1AttachingGroupI;
                                        va1EdgePoly2Tagged = true;
                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroup0, edgePolyA))
                                        {
                                            va1EdgePoly1AttachingGroupI = va1AttachingGroupI;
                                            found = true;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!va1EdgePoly1Tagged && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroupsExtended[va1AttachingGroupI - 1], edgePolyA))
                                    {
                                        va1EdgePoly1AttachingGroupI = va1AttachingGroupI;
                                        va1EdgePoly1Tagged = true;
                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroupsExtended[va1AttachingGroupI - 1], edgePolyB))
                                        {
                                            va2EdgePoly2AttachingGroupI = va1AttachingGroupI;
                                            found = true;
                                        }
                                    }
                                    if (!va1EdgePoly2Tagged && !found && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroupsExtended[va1AttachingGroupI - 1], edgePolyB))
                                    {
                                        va2EdgePoly2AttachingGroupI = va1AttachingGroupI;
                                        va1EdgePoly2Tagged = true;
                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroupsExtended[va1AttachingGroupI - 1], edgePolyA))
                                        {
                                            va1EdgePoly1AttachingGroupI = va1AttachingGroupI;
                                            found = true;
                                        }
                                    }
                                }
                                if (found || (va1EdgePoly1Tagged & va1EdgePoly2Tagged))
                                {
                                    break;
                                }
                            }
                            // The same search for end B, reusing the two tagged flags after
                            // clearing them.
                            bool foundB = false;
                            int vb1EdgePoly1AttachingGroupI = 0;
                            int vb2EdgePoly2AttachingGroupI = 0;
                            va1EdgePoly1Tagged = false;
                            va1EdgePoly2Tagged = false;
                            for (int vb1AttachingGroupI = 0; vb1AttachingGroupI < parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].numAttachingGroups; vb1AttachingGroupI++)
                            {
                                if (vb1AttachingGroupI == 0)
                                {
                                    if (!va1EdgePoly1Tagged && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroup0, edgePolyA))
                                    {
                                        vb1EdgePoly1AttachingGroupI = vb1AttachingGroupI;
                                        va1EdgePoly1Tagged = true;
                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroup0, edgePolyB))
                                        {
                                            vb2EdgePoly2AttachingGroupI = vb1AttachingGroupI;
                                            foundB = true;
                                        }
                                    }
                                    if (!va1EdgePoly2Tagged && !foundB && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroup0, edgePolyB))
                                    {
                                        vb2EdgePoly2AttachingGroupI = vb1AttachingGroupI;
                                        va1EdgePoly2Tagged = true;
                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroup0, edgePolyA))
                                        {
                                            vb1EdgePoly1AttachingGroupI = vb1AttachingGroupI;
                                            foundB = true;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!va1EdgePoly1Tagged && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroupsExtended[vb1AttachingGroupI - 1], edgePolyA))
                                    {
                                        vb1EdgePoly1AttachingGroupI = vb1AttachingGroupI;
                                        va1EdgePoly1Tagged = true;
                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroupsExtended[vb1AttachingGroupI - 1], edgePolyB))
                                        {
                                            vb2EdgePoly2AttachingGroupI = vb1AttachingGroupI;
                                            foundB = true;
                                        }
                                    }
                                    if (!va1EdgePoly2Tagged && !foundB && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroupsExtended[vb1AttachingGroupI - 1], edgePolyB))
                                    {
                                        vb2EdgePoly2AttachingGroupI = vb1AttachingGroupI;
                                        va1EdgePoly2Tagged = true;
                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroupsExtended[vb1AttachingGroupI - 1], edgePolyA))
                                        {
                                            vb1EdgePoly1AttachingGroupI = vb1AttachingGroupI;
                                            foundB = true;
                                        }
                                    }
                                }
                                if (foundB || (va1EdgePoly1Tagged & va1EdgePoly2Tagged))
                                {
                                    break;
                                }
                            }
                            // If at both ends one group holds both polygons, the midpoint has one
                            // attaching group. It is plain when the midpoint has one smooth group,
                            // and otherwise lists the four quads.
                            if (found & foundB)
                            {
                                if (component.ar_VertexSmoothGroupInfos[dividingVertexI].numSmoothGroups == 1)
                                {
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].numAttachingGroups = 1;
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended = null;
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.numSmoothGroups = 1;
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.vertexSmoothGroup = 0;
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended = null;
                                }
                                else
                                {
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].numAttachingGroups = 1;
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended = new int[4];
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[0] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[1] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[2] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[3] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                                }
                            }
                            else
                            {
                                // Otherwise two attaching groups split along the edge: the
                                // polyA-side quads in group 0, the polyB-side quads in the
                                // extended group.
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].numAttachingGroups = 2;
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended = new int[2];
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[0] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[1] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroupsExtended = new VertexAttachingGroup[1];
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroupsExtended[0].polysExtended = new int[2];
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroupsExtended[0].polysExtended[0] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroupsExtended[0].polysExtended[1] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                            }
                            // Four sources in this order: end A's group for polyA, end B's group
                            // for polyA, end A's group for polyB, end B's group for polyB.
                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].numVerts = 4;
                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndicesExtended = null;
                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex0 = va1EdgePoly1AttachingGroupI;
                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex1 = vb1EdgePoly1AttachingGroupI;
                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex2 = va2EdgePoly2AttachingGroupI;
                            vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex3 = vb2EdgePoly2AttachingGroupI;
                        }
                        // Only when both reset flags are set is attaching group 0 given one smooth
                        // group at index 0 here; its smooth-group polygon list mirrors whether the
                        // attaching group lists polygons.
                        if (edgeSmoothingNeedsReset & attachingSmoothNeedsReset)
                        {
                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.numSmoothGroups = 1;
                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.vertexSmoothGroup = 0;
                            if (component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended != null)
                            {
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended = new int[4];
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended[0] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended[1] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended[2] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended[3] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                            }
                            else
                            {
                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended = null;
                            }
                        }
                        else
                        {
                            // Every other midpoint, including every border midpoint, is left to
                            // the call after the loop.
                            unsettledMidpoints[edgeI] = true;
                        }
                    }
                }
                else
                {
                    // Each edge writes only its own midpoint and its own unsettledMidpoints entry.
                    Parallel.ForEach(Partitioner.Create(0, parentComponent.totalNumEdges), (range, loopState) =>
                    {
                        for (int edgeI = range.Item1; edgeI < range.Item2; edgeI++)
                        {
                           
                                Edge anEdge = (Edge)ar_parentEdges[edgeI];
                                BasePolygon edgePolyA = parentComponent.ar_EdgeGeometryInfos[edgeI].polyA > -1 ? parentComponent.ar_Polys[parentComponent.ar_EdgeGeometryInfos[edgeI].polyA] : null;
                                BasePolygon edgePolyB = parentComponent.ar_EdgeGeometryInfos[edgeI].polyB > -1 ? parentComponent.ar_Polys[parentComponent.ar_EdgeGeometryInfos[edgeI].polyB] : null;
                                BaseEdge newEdge1 = (Edge)ar_Edges[2 * edgeI];
                                BaseEdge newEdge2 = (Edge)ar_Edges[2 * edgeI + 1];
                                int dividingVertexI = parentComponent.totalNumVertexs + edgeI;
                                bool edgeSmoothingNeedsReset = false;
                                bool edgePolyATagged = true, edgePolyBTagged = true;
                                // Same three conditions for the single-group branch as in the
                                // serial loop.
                                if (AnimationDesignGraphicWindow.sudivisionSmoothingSameAsBaseMesh == false || //if the same neighbouring polys are shared by both vertex1 & 2, its smoving can be kept
                                (parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA].numSmoothGroups == 1 && parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB].numSmoothGroups == 1) || (edgePolyA == null || edgePolyB == null))
                                {
                                    edgeSmoothingNeedsReset = edgePolyA != null && edgePolyB != null;
                                    component.ar_VertexSmoothGroupInfos[dividingVertexI].numSmoothGroups = 1;
                                    if (edgePolyA != null && edgePolyB != null)
                                    {
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.numPolys = 4;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly0 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly1 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly2 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly3 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                                    }
                                    else
                                    {
                                        if (edgePolyA != null)
                                        {
                                            component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.numPolys = 2;
                                            component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly0 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                            component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly1 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;

                                        }
                                        else
                                        {
                                            component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.numPolys = 2;
                                            component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly0 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                            component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly1 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;

                                        }
                                    }
                                }
                                else
                                {
                                    // Both polygons exist here, as in the serial loop.
                                    edgePolyATagged = false;
                                    edgePolyBTagged = false;
                                    int edgeVertA = parentComponent.ar_EdgeGeometryInfos[edgeI].vertA;
                                    int edgeVertB = parentComponent.ar_EdgeGeometryInfos[edgeI].vertB;
                                    for (int edgeVertASmoothGroupI = 0; edgeVertASmoothGroupI < parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].numSmoothGroups; edgeVertASmoothGroupI++)
                                    {
                                        if (edgeVertASmoothGroupI == 0)
                                        {
                                            if (VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroup0, edgePolyA) && VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroup0, edgePolyB))
                                            {
                                                edgePolyATagged = true;
                                            }
                                        }
                                        else
                                        {
                                            if (VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroupsExtended[edgeVertASmoothGroupI - 1], edgePolyA) && VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroupsExtended[edgeVertASmoothGroupI - 1], edgePolyB))
                                            {
                                                edgePolyATagged = true;
                                            }
                                        }
                                        if (edgePolyATagged)
                                        {
                                            break;
                                        }
                                    }
                                    for (int edgeVertBSmoothGroupI = 0; edgeVertBSmoothGroupI < parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].numSmoothGroups; edgeVertBSmoothGroupI++)
                                    {
                                        if (edgeVertBSmoothGroupI == 0)
                                        {
                                            if (VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroup0, edgePolyA) && VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroup0, edgePolyB))
                                            {
                                                edgePolyBTagged = true;
                                            }
                                        }
                                        else
                                        {
                                            if (VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroupsExtended[edgeVertBSmoothGroupI - 1], edgePolyA) && VertexSmoothGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroupsExtended[edgeVertBSmoothGroupI - 1], edgePolyB))
                                            {
                                                edgePolyBTagged = true;
                                            }
                                        }
                                        if (edgePolyBTagged)
                                        {
                                            break;
                                        }
                                    }
                                    // Same rule: one group of four when both ends smooth across
                                    // the edge, otherwise two groups split along it.
                                    if (edgePolyATagged & edgePolyBTagged)
                                    {
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].numSmoothGroups = 1;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.numPolys = 4;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly0 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly1 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly2 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly3 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                                    }
                                    else
                                    {
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].numSmoothGroups = 2;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroupsExtended = new VertexSmoothGroup[1];
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.numPolys = 2;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly0 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroup0.poly1 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroupsExtended[0].numPolys = 2;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroupsExtended[0].poly0 = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                        component.ar_VertexSmoothGroupInfos[dividingVertexI].smoothGroupsExtended[0].poly1 = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                                    }
                                }
                                bool attachingSmoothNeedsReset = false;
                                // Same single attaching-group conditions as the serial loop.
                                if ((parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA].numAttachingGroups == 1 && parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB].numAttachingGroups == 1) || (edgePolyA == null || edgePolyB == null))
                                {
                                    attachingSmoothNeedsReset = edgePolyA != null && edgePolyB != null;
                                    if (component.ar_VertexSmoothGroupInfos[dividingVertexI].numSmoothGroups == 1)
                                    {
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].numAttachingGroups = 1;
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended = null;
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.numSmoothGroups = 1;
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.vertexSmoothGroup = 0;
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended = null;
                                    }
                                    else
                                    {
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].numAttachingGroups = 1;
                                        if (edgePolyA != null && edgePolyB != null)
                                        {
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended = new int[4];
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[0] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[1] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[2] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[3] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                                        }
                                        else
                                        {
                                            if (edgePolyA != null)
                                            {
                                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended = new int[2];
                                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[0] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[1] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                            }
                                            else
                                            {
                                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended = new int[2];
                                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[0] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                                component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[1] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                                            }
                                        }
                                    }
                                    int va1AttachingGroupI = 0;
                                    if (parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA].numAttachingGroups > 1)
                                    {
                                        for (int agI = 0; agI < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA].numAttachingGroups; agI++)
                                        {
                                            bool found = false;
                                            if (agI == 0)
                                            {
                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA].attachingGroup0, edgePolyA != null ? edgePolyA : edgePolyB))
                                                {
                                                    va1AttachingGroupI = agI;
                                                    found = true;
                                                }
                                            }
                                            else
                                            {
                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertA].attachingGroupsExtended[agI - 1], edgePolyA != null ? edgePolyA : edgePolyB))
                                                {
                                                    va1AttachingGroupI = agI;
                                                    found = true;
                                                }
                                            }
                                            if (found)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    int va2AttachingGroupI = 0;
                                    if (parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB].numAttachingGroups > 1)
                                    {
                                        for (int agI = 0; agI < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB].numAttachingGroups; agI++)
                                        {
                                            bool found = false;
                                            if (agI == 0)
                                            {
                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB].attachingGroup0, edgePolyA != null ? edgePolyA : edgePolyB))
                                                {
                                                    va2AttachingGroupI = agI;
                                                    found = true;
                                                }
                                            }
                                            else
                                            {
                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[edgeI].vertB].attachingGroupsExtended[agI - 1], edgePolyA != null ? edgePolyA : edgePolyB))
                                                {
                                                    va2AttachingGroupI = agI;
                                                    found = true;
                                                }
                                            }
                                            if (found)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].numVerts = 2;
                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndicesExtended = null;
                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex0 = va1AttachingGroupI;
                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex1 = va2AttachingGroupI;
                                }
                                else
                                {
                                    int edgeVertA = parentComponent.ar_EdgeGeometryInfos[edgeI].vertA;
                                    int edgeVertB = parentComponent.ar_EdgeGeometryInfos[edgeI].vertB;
                                    bool found = false;
                                    int va1EdgePoly1AttachingGroupI = 0;
                                    int va2EdgePoly2AttachingGroupI = 0;
                                    bool va1EdgePoly1Tagged = false, va1EdgePoly2Tagged = false;
                                    // Same paired search over end A's attaching groups as in the
                                    // serial loop.
                                    for (int va1AttachingGroupI = 0; va1AttachingGroupI < parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].numAttachingGroups; va1AttachingGroupI++)
                                    {
                                        if (va1AttachingGroupI == 0)
                                        {
                                            if (!va1EdgePoly1Tagged && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroup0, edgePolyA))
                                            {
                                                va1EdgePoly1AttachingGroupI = va1AttachingGroupI;
                                                va1EdgePoly1Tagged = true;
                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroup0, edgePolyB))
                                                {
                                                    va2EdgePoly2AttachingGroupI = va1AttachingGroupI;
                                                    found = true;
                                                }
                                            }
                                            if (!va1EdgePoly2Tagged && !found && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroup0, edgePolyB))
                                            {
                                                va2EdgePoly2AttachingGroupI = va1AttachingGroupI;
                                                va1EdgePoly2Tagged = true;
                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroup0, edgePolyA))
                                                {
                                                    va1EdgePoly1AttachingGroupI = va1AttachingGroupI;
                                                    found = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (!va1EdgePoly1Tagged && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroupsExtended[va1AttachingGroupI - 1], edgePolyA))
                                            {
                                                va1EdgePoly1AttachingGroupI = va1AttachingGroupI;
                                                va1EdgePoly1Tagged = true;
                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroupsExtended[va1AttachingGroupI - 1], edgePolyB))
                                                {
                                                    va2EdgePoly2AttachingGroupI = va1AttachingGroupI;
                                                    found = true;
                                                }
                                            }
                                            if (!va1EdgePoly2Tagged && !found && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroupsExtended[va1AttachingGroupI - 1], edgePolyB))
                                            {
                                                va2EdgePoly2AttachingGroupI = va1AttachingGroupI;
                                                va1EdgePoly2Tagged = true;
                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertA].attachingGroupsExtended[va1AttachingGroupI - 1], edgePolyA))
                                                {
                                                    va1EdgePoly1AttachingGroupI = va1AttachingGroupI;
                                                    found = true;
                                                }
                                            }
                                        }
                                        if (found || (va1EdgePoly1Tagged & va1EdgePoly2Tagged))
                                        {
                                            break;
                                        }
                                    }
                                    bool foundB = false;
                                    int vb1EdgePoly1AttachingGroupI = 0;
                                    int vb2EdgePoly2AttachingGroupI = 0;
                                    va1EdgePoly1Tagged = false;
                                    va1EdgePoly2Tagged = false;
                                    // End B is searched the same way, after both tagged flags are
                                    // cleared.
                                    for (int vb1AttachingGroupI = 0; vb1AttachingGroupI < parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].numAttachingGroups; vb1AttachingGroupI++)
                                    {
                                        if (vb1AttachingGroupI == 0)
                                        {
                                            if (!va1EdgePoly1Tagged && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroup0, edgePolyA))
                                            {
                                                vb1EdgePoly1AttachingGroupI = vb1AttachingGroupI;
                                                va1EdgePoly1Tagged = true;
                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroup0, edgePolyB))
                                                {
                                                    vb2EdgePoly2AttachingGroupI = vb1AttachingGroupI;
                                                    foundB = true;
                                                }
                                            }
                                            if (!va1EdgePoly2Tagged && !foundB && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroup0, edgePolyB))
                                            {
                                                vb2EdgePoly2AttachingGroupI = vb1AttachingGroupI;
                                                va1EdgePoly2Tagged = true;
                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[edgeVertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroup0, edgePolyA))
                                                {
                                                    vb1EdgePoly1AttachingGroupI = vb1AttachingGroupI;
                                                    foundB = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (!va1EdgePoly1Tagged && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroupsExtended[vb1AttachingGroupI - 1], edgePolyA))
                                            {
                                                vb1EdgePoly1AttachingGroupI = vb1AttachingGroupI;
                                                va1EdgePoly1Tagged = true;
                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroupsExtended[vb1AttachingGroupI - 1], edgePolyB))
                                                {
                                                    vb2EdgePoly2AttachingGroupI = vb1AttachingGroupI;
                                                    foundB = true;
                                                }
                                            }
                                            if (!va1EdgePoly2Tagged && !foundB && VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroupsExtended[vb1AttachingGroupI - 1], edgePolyB))
                                            {
                                                vb2EdgePoly2AttachingGroupI = vb1AttachingGroupI;
                                                va1EdgePoly2Tagged = true;
                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[edgeVertB].attachingGroupsExtended[vb1AttachingGroupI - 1], edgePolyA))
                                                {
                                                    vb1EdgePoly1AttachingGroupI = vb1AttachingGroupI;
                                                    foundB = true;
                                                }
                                            }
                                        }
                                        if (foundB || (va1EdgePoly1Tagged & va1EdgePoly2Tagged))
                                        {
                                            break;
                                        }
                                    }
                                    if (found & foundB)
                                    {
                                        if (component.ar_VertexSmoothGroupInfos[dividingVertexI].numSmoothGroups == 1)
                                        {
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].numAttachingGroups = 1;
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended = null;
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.numSmoothGroups = 1;
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.vertexSmoothGroup = 0;
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended = null;
                                        }
                                        else
                                        {
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].numAttachingGroups = 1;
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended = new int[4];
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[0] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[1] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[2] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                            component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[3] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                                        }
                                    }
                                    else
                                    {
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].numAttachingGroups = 2;
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended = new int[2];
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[0] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended[1] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroupsExtended = new VertexAttachingGroup[1];
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroupsExtended[0].polysExtended = new int[2];
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroupsExtended[0].polysExtended[0] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroupsExtended[0].polysExtended[1] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                                    }
                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].numVerts = 4;
                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndicesExtended = null;
                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex0 = va1EdgePoly1AttachingGroupI;
                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex1 = vb1EdgePoly1AttachingGroupI;
                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex2 = va2EdgePoly2AttachingGroupI;
                                    vertexSubdivisionInfosSourceVertexVAGIndices[dividingVertexI].sourceVertexVAGIndex3 = vb2EdgePoly2AttachingGroupI;
                                }
                                // Same settle-in-place rule; otherwise the midpoint is flagged for
                                // the later call.
                                if (edgeSmoothingNeedsReset & attachingSmoothNeedsReset)
                                {
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.numSmoothGroups = 1;
                                    component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.vertexSmoothGroup = 0;
                                    if (component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.polysExtended != null)
                                    {
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended = new int[4];
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended[0] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyA;
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended[1] = component.ar_EdgeGeometryInfos[newEdge1.edgeIndexInArray].polyB;
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended[2] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyA;
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended[3] = component.ar_EdgeGeometryInfos[newEdge2.edgeIndexInArray].polyB;
                                    }
                                    else
                                    {
                                        component.ar_VertexAttachingGroupInfos[dividingVertexI].attachingGroup0.smoothGroup0.polysExtended = null;
                                    }
                                }
                                else
                                {
                                    unsettledMidpoints[edgeI] = true;
                                }
                       
                        }
                    });
                }
                // Runs serially after all midpoints are filled, calling
                // BaseVertex.AssignAttachingSmoothGroup on each flagged midpoint at child index V
                // + e.
                for(int i=0;i<unsettledMidpoints.Length;i++)
                {
                    if(unsettledMidpoints[i])
                    {                  
                        BaseVertex.AssignAttachingSmoothGroup(component.ar_Vertexs[parentComponent.totalNumVertexs + i]);
                    }
                }
            }
            // With the option off, every child vertex that still has several smooth groups goes
            // through BaseVertex.SmoothWhole. This runs before the face vertices' groups are set
            // below and before the corner vertices' polygon references are renumbered.
            if (!AnimationDesignGraphicWindow.sudivisionSmoothingSameAsBaseMesh)
            {
                for (int vertI = 0; vertI < component.totalNumVertexs; vertI++)
                {
                    Vertex childVertex = (Vertex)ar_Vertexs[vertI];
                    if (childVertex.component.ar_VertexSmoothGroupInfos[childVertex.vertexIndexInArray].numSmoothGroups > 1)
                    {
                        BaseVertex.SmoothWhole(childVertex);
                    }
                }
            }
            // Face-vertex group pass: the parent's corner vertices swap parent polygon references
            // for child quads, and each face vertex gets one smooth group over its own quads.
            if (parentComponent.totalNumPolys > 0)
            {
                // Child quad indices are written shifted by ar_Polys.Length + 1, which is above
                // every index in use, so a shifted value can never equal a parent polygon index
                // still waiting to be replaced. Example: 24 polygons give offset 25, and quad 9 is
                // written as 34, then shifted back to 9.
                int polyOffset = ar_Polys.Length + 1;
                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumPolys < 1)
                {
                    for (int polyI = 0; polyI < parentComponent.totalNumPolys; polyI++)
                    {
                        Polygon dividedParentPoly = (Polygon)ar_parentPolys[polyI];
                        int numSidesOfPoly = parentComponent.ar_PolyVertexInfos[dividedParentPoly.polyIndexInArray].numVertexs_XXX;
                        for (int polyVertI = 0; polyVertI < numSidesOfPoly; polyVertI++)
                        {
                            int nextCornerVertI;
                            // Quad k holds corner k+1, so that corner's reference to parent
                            // polygon p is pointed at quad slot + k.
                            switch ((polyVertI + 1) % numSidesOfPoly)
                            {
                                case 0:
                                    {
                                        nextCornerVertI = parentComponent.ar_PolyVertexInfos[dividedParentPoly.polyIndexInArray].vertex0;
                                        break;
                                    }
                                case 1:
                                    {
                                        nextCornerVertI = parentComponent.ar_PolyVertexInfos[dividedParentPoly.polyIndexInArray].vertex1;
                                        break;
                                    }
                                case 2:
                                    {
                                        nextCornerVertI = parentComponent.ar_PolyVertexInfos[dividedParentPoly.polyIndexInArray].vertex2;
                                        break;
                                    }
                                case 3:
                                    {
                                        nextCornerVertI = parentComponent.ar_PolyVertexInfos[dividedParentPoly.polyIndexInArray].vertex3;
                                        break;
                                    }
                                default:
                                    {
                                        nextCornerVertI = parentComponent.ar_PolyVertexInfos[dividedParentPoly.polyIndexInArray].vertexsExtended[(polyVertI + 1) % numSidesOfPoly - 4];
                                        break;
                                    }
                            }
                            // Vertex.ReplacePoly gets the corner vertex, the parent polygon index
                            // and the shifted quad index.
                            Vertex.ReplacePoly(component.ar_Vertexs[nextCornerVertI], polyI, polyOffset + polyDividingPolyIndices[polyI] + polyVertI);
                        }
                        // The face vertex V + E + p of this polygon.
                        Vertex aDividingVertex = (Vertex)ar_Vertexs[parentComponent.totalNumVertexs + parentComponent.totalNumEdges + polyI];
                        aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].numSmoothGroups = 1;
                        // Quads and triangles fill smoothGroup0 inline with their 4 or 3
                        // consecutive quads. Larger polygons go through
                        // VertexSmoothGroup.AssignPolys with the quads in corner order.
                        if (numSidesOfPoly == 4)
                        {
                            aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.numPolys = 4;
                            aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.poly0 = polyDividingPolyIndices[polyI];
                            aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.poly1 = polyDividingPolyIndices[polyI] + 1;
                            aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.poly2 = polyDividingPolyIndices[polyI] + 2;
                            aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.poly3 = polyDividingPolyIndices[polyI] + 3;
                        }
                        else if (numSidesOfPoly == 3)
                        {
                            aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.numPolys = 3;
                            aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.poly0 = polyDividingPolyIndices[polyI];
                            aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.poly1 = polyDividingPolyIndices[polyI] + 1;
                            aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.poly2 = polyDividingPolyIndices[polyI] + 2;

                        }
                        else
                        {
                            // For five or more sides the quads are gathered into an array, slot +
                            // 0 upward, for AssignPolys.
                            BasePolygon[] polys = new BasePolygon[numSidesOfPoly];
                            for (int quadI = 0; quadI < numSidesOfPoly; quadI++)
                            {
                                polys[quadI] = (Polygon)ar_Polys[polyDividingPolyIndices[polyI] + quadI];
                            }
                            VertexSmoothGroup.AssignPolys(ref aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0, polys);
                        }
                        int abi = aDividingVertex.vertexIndexInArray;

                        // A face vertex gets one plain attaching group, with one smooth group at
                        // index 0 and no explicit polygon lists.
                        component.ar_VertexAttachingGroupInfos[abi].numAttachingGroups = 1;
                        component.ar_VertexAttachingGroupInfos[abi].attachingGroup0.polysExtended = null;
                        component.ar_VertexAttachingGroupInfos[abi].attachingGroup0.numSmoothGroups = 1;
                        component.ar_VertexAttachingGroupInfos[abi].attachingGroup0.smoothGroup0.vertexSmoothGroup = 0;
                        component.ar_VertexAttachingGroupInfos[abi].attachingGroup0.smoothGroup0.polysExtended = null;
                    }
                }
                else
                {
                    // The parallel copy: face-vertex writes belong to one polygon each, while a
                    // corner vertex can be handed to Vertex.ReplacePoly by every polygon around
                    // it.
                    Parallel.ForEach(Partitioner.Create(0, parentComponent.totalNumPolys), (range, loopState) =>
                    {
                        for (int polyI = range.Item1; polyI < range.Item2; polyI++)
                        {
                            Polygon dividedParentPoly = (Polygon)ar_parentPolys[polyI];
                            int numSidesOfPoly = parentComponent.ar_PolyVertexInfos[dividedParentPoly.polyIndexInArray].numVertexs_XXX;
                            for (int polyVertI = 0; polyVertI < numSidesOfPoly; polyVertI++)
                            {
                                int nextCornerVertI;
                                switch ((polyVertI + 1) % numSidesOfPoly)
                                {
                                    case 0:
                                        {
                                            nextCornerVertI = parentComponent.ar_PolyVertexInfos[dividedParentPoly.polyIndexInArray].vertex0;
                                            break;
                                        }
                                    case 1:
                                        {
                                            nextCornerVertI = parentComponent.ar_PolyVertexInfos[dividedParentPoly.polyIndexInArray].vertex1;
                                            break;
                                        }
                                    case 2:
                                        {
                                            nextCornerVertI = parentComponent.ar_PolyVertexInfos[dividedParentPoly.polyIndexInArray].vertex2;
                                            break;
                                        }
                                    case 3:
                                        {
                                            nextCornerVertI = parentComponent.ar_PolyVertexInfos[dividedParentPoly.polyIndexInArray].vertex3;
                                            break;
                                        }
                                    default:
                                        {
                                            nextCornerVertI = parentComponent.ar_PolyVertexInfos[dividedParentPoly.polyIndexInArray].vertexsExtended[(polyVertI + 1) % numSidesOfPoly - 4];
                                            break;
                                        }
                                }
                                // The same shifted quad index as in the serial loop.
                                Vertex.ReplacePoly(component.ar_Vertexs[nextCornerVertI], polyI, polyOffset + polyDividingPolyIndices[polyI] + polyVertI);
                            }
                            Vertex aDividingVertex = (Vertex)ar_Vertexs[parentComponent.totalNumVertexs + parentComponent.totalNumEdges + polyI];
                            aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].numSmoothGroups = 1;
                            if (numSidesOfPoly == 4)
                            {
                                aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.numPolys = 4;
                                aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.poly0 = polyDividingPolyIndices[polyI];
                                aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.poly1 = polyDividingPolyIndices[polyI] + 1;
                                aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.poly2 = polyDividingPolyIndices[polyI] + 2;
                                aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.poly3 = polyDividingPolyIndices[polyI] + 3;
                            }
                            else if (numSidesOfPoly == 3)
                            {
                                aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.numPolys = 3;
                                aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.poly0 = polyDividingPolyIndices[polyI];
                                aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.poly1 = polyDividingPolyIndices[polyI] + 1;
                                aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0.poly2 = polyDividingPolyIndices[polyI] + 2;

                            }
                            else
                            {
                                BasePolygon[] polys = new BasePolygon[numSidesOfPoly];
                                for (int quadI = 0; quadI < numSidesOfPoly; quadI++)
                                {
                                    polys[quadI] = (Polygon)ar_Polys[polyDividingPolyIndices[polyI] + quadI];
                                }
                                VertexSmoothGroup.AssignPolys(ref aDividingVertex.component.ar_VertexSmoothGroupInfos[aDividingVertex.vertexIndexInArray].smoothGroup0, polys);
                            }
                            int abi = aDividingVertex.vertexIndexInArray;

                            component.ar_VertexAttachingGroupInfos[abi].numAttachingGroups = 1;
                            component.ar_VertexAttachingGroupInfos[abi].attachingGroup0.polysExtended = null;
                            component.ar_VertexAttachingGroupInfos[abi].attachingGroup0.numSmoothGroups = 1;
                            component.ar_VertexAttachingGroupInfos[abi].attachingGroup0.smoothGroup0.vertexSmoothGroup = 0;
                            component.ar_VertexAttachingGroupInfos[abi].attachingGroup0.smoothGroup0.polysExtended = null;
                        }
                    });
                }
                // Undoes the shift on the vertices at the parent's vertex positions, the only ones
                // handed to ReplacePoly.
                for (int i = 0; i < parentComponent.ar_Vertexs.Length; i++)
                {
                    Vertex.OffsetPolyIndex(component.ar_Vertexs[i], -polyOffset);
                }
            }

            // With the option on, original vertices with several smooth groups go through
            // BaseVertex.AssignAttachingSmoothGroup. This comes after their polygon references
            // have been renumbered to child quads.
            if (AnimationDesignGraphicWindow.sudivisionSmoothingSameAsBaseMesh)
            {
                for (int i = 0; i < parentComponent.totalNumVertexs; i++)
                {
                    BaseVertex aVertex = component.ar_Vertexs[i];
                    if (component.ar_VertexSmoothGroupInfos[aVertex.vertexIndexInArray].numSmoothGroups > 1)
                    {
                        BaseVertex.AssignAttachingSmoothGroup(aVertex);
                    }
                }
            }
            // Final sweep: any child vertex with exactly one smooth group and one attaching group
            // is reset to the plain attaching form, whatever the passes above left in it.
            for (int i = 0; i < component.totalNumVertexs; i++)
            {
                if (component.ar_VertexSmoothGroupInfos[i].numSmoothGroups == 1 && component.ar_VertexAttachingGroupInfos[i].numAttachingGroups == 1)
                {
                    component.ar_VertexAttachingGroupInfos[i].attachingGroup0.polysExtended = null;
                    component.ar_VertexAttachingGroupInfos[i].attachingGroup0.numSmoothGroups = 1;
                    component.ar_VertexAttachingGroupInfos[i].attachingGroup0.smoothGroup0.vertexSmoothGroup = 0;
                    component.ar_VertexAttachingGroupInfos[i].attachingGroup0.smoothGroup0.polysExtended = null;

                }
            }
            // Closing stage markers appended to debugMessage.
            debugMessage = string.Concat(debugMessage, "\r", global::DXUtil.Timer(DirectXTimer.GetAbsoluteTime).ToString(), "grouping sorted");
            debugMessage = string.Concat(debugMessage, "\r", global::DXUtil.Timer(DirectXTimer.GetAbsoluteTime).ToString(), "end");


        }
    }
}
