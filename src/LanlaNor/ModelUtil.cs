/*
 * Static helpers that edit meshes stored as index-linked arrays of vertices, edges and polygons.
 * The move routines carry a whole component, or a chosen set of polygons, into another component,
 * re-expressing positions in the target frame and, in the _New versions, rewriting every stored
 * index through old-to-new tables; CollapseToOneMesh merges all components of a holder this way.
 * WeldVertices filters candidates with a grid, then welds along open edges, along any edge and by
 * distance, each pair checked by a VertexWeldInfo and merged by one two-vertex weld. Many steps
 * use generalFlag on shared mesh objects as scratch marks.
 */
using System;
using SlimDX;
using System.Collections;

namespace LanlaNor
{
	/// <summary>
	/// This class is for some utility functions related to CharacterHolder class
    /// all functions are static
	/// </summary>
    public class ModelUtil
    {
        /// <summary>
        /// Public and static, so one value is shared by every caller in the process and any code
        /// can change it for all of them at once.
        /// </summary>
        public static int UnselectedObjectAlpha = 127;
        /// <summary>
        /// Moves every vertex, edge and polygon of componentB into componentA through the
        /// Add*IntoArray calls, with no index tables and no rewriting of the indices stored inside
        /// edges and polygons. Vertex positions and smoothing normals are carried from B's frame
        /// into A's frame. When removeMovedItemFromPolyB is true, B's arrays are emptied in one
        /// call after all three loops have read them, never item by item.
        /// </summary>
        public static void MovePolygonsBtwComponents(BaseComponent componentA, BaseComponent componentB, System.Boolean removeMovedItemFromPolyB)
        {
            // Move vertices from componentB to componentA
            Matrix ctB2ctAInverse = Matrix.Multiply(componentB.frame.CombinedTransformationMatrix, Matrix.Invert(componentA.frame.CombinedTransformationMatrix));
            // The matrix above is B's combined frame matrix times the inverse of A's. SlimDX
            // multiplies row vectors, so a B-local point goes through B's matrix into world space
            // and then through A's inverse into A-local space. Both frame matrices must already be
            // current when this runs; CollapseToOneMesh refreshes them before it calls the move.
            foreach (BaseVertex vertBNew in componentB.ar_Vertexs)
            {
                // The position is read while the vertex still names B and its B index; once the
                // vertex is re-parented and added, vertexIndexInArray is used as an index into A's
                // arrays, where the transformed position is written.
                Vector3 v = vertBNew.component.ar_VertexGeometryInfos[vertBNew.vertexIndexInArray].vPos_XXX;
                // The component is switched before AddVertexIntoArray, so every access that goes
                // through vertBNew.component afterwards reaches A's arrays rather than B's.
                vertBNew.component = componentA;
                componentA.AddVertexIntoArray(vertBNew);
                vertBNew.component.ar_VertexGeometryInfos[vertBNew.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(v, ctB2ctAInverse);
                // A vertex keeps one normal per smoothing group: group 0 in smoothGroup0 and group
                // i in smoothGroupsExtended[i - 1]. Example: numSmoothGroups 3 updates
                // smoothGroup0, then extended entries 0 and 1. TransformNormal ignores the
                // translation row, so only the rotation and scale of the frame change act on
                // normals.
                for (int i = 0; i < componentA.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].numSmoothGroups; i++)
                {
                    if (i == 0)
                    {
                        componentA.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].smoothGroup0.normal = Vector3.TransformNormal(componentA.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].smoothGroup0.normal, ctB2ctAInverse);
                    }
                    else
                    {
                        componentA.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].smoothGroupsExtended[i - 1].normal = Vector3.TransformNormal(componentA.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].smoothGroupsExtended[i - 1].normal, ctB2ctAInverse);
                    }
                }
            }
            // Move edges from componentB to componentA
            foreach (BaseEdge edgeB in componentB.ar_Edges)
            {
                // Edges and polygons are handed to A as objects; this method does nothing to the
                // vertex, edge or polygon indices they carry.
                componentA.AddEdgeIntoArray(edgeB);
            }
            // Move polygons from componentB to componentA
            foreach (BasePolygon polyB in componentB.ar_Polys)
            {
                componentA.AddPolyIntoArray(polyB);
            }
            // Clear subobject arrays of componentB if need
            if (removeMovedItemFromPolyB)
            {
                // B is cleared only after every loop above has finished reading its arrays, so no
                // enumeration sees B change underneath it.
                componentB.ClearSubobjectArrays();
            }
        }
        /// <summary>
        /// Moves only the polygons in polysB, plus the vertices and edges they use, from componentB
        /// to componentA. A vertex or edge shared by several chosen polygons is moved once, tracked
        /// through generalFlag. Positions go through the same B-to-A matrix as the whole-component
        /// overload; with removeMovedItemFromPolyB each moved item is removed from B right after it
        /// is added to A, since B keeps its other polygons.
        /// </summary>
        public static void MovePolygonsBtwComponents(BaseComponent componentA, BaseComponent componentB, ArrayList polysB, System.Boolean removeMovedItemFromPolyB)
        {
            // Only the counts are compared: a list as long as B's polygon total is handed to the
            // whole-component overload, which moves everything in B instead of walking polysB.
            if (polysB.Count == componentB.totalNumPolys)
            {
                MovePolygonsBtwComponents(componentA, componentB, removeMovedItemFromPolyB);
                return;
            }
            // Clear general flags of vertices and edges being moved
            foreach (BasePolygon polyB in polysB)
            {
                // Flags of every vertex and edge of every chosen polygon are cleared before any
                // move, so in the next loop a set flag can only mean already moved by an earlier
                // polygon. Example: two quads sharing one edge list 8 vertex slots and 8 edge
                // slots, but 6 vertices and 7 edges are moved.
                foreach (BaseVertex vertBNew in BasePolygon.GetVertexArray(polyB))
                {
                    vertBNew.generalFlag = false;
                }
                BasePolygon.SetEdgeGeneralFlag(polyB, false);
            }
            // B-local to A-local mapping: SlimDX multiplies row vectors, so a point goes through
            // B's combined frame matrix into world space and then through the inverse of A's
            // combined matrix.
            Matrix ctB2ctAInverse = Matrix.Multiply(componentB.frame.CombinedTransformationMatrix, Matrix.Invert(componentA.frame.CombinedTransformationMatrix));
            foreach (BasePolygon polyB in polysB)
            {
                // Move vertexs to component A
                foreach (BaseVertex vertBNew in BasePolygon.GetVertexArray(polyB))
                {
                    // A set flag means an earlier polygon in polysB already moved this vertex;
                    // setting the flag before moving keeps later polygons that share it from
                    // adding it to A a second time.
                    if (!vertBNew.generalFlag)
                    {
                        vertBNew.generalFlag = true;
                        // The position is read through B and the B index before re-parenting;
                        // after AddVertexIntoArray the vertex's index is used against A's geometry
                        // array, where the transformed position is stored.
                        Vector3 v = vertBNew.component.ar_VertexGeometryInfos[vertBNew.vertexIndexInArray].vPos_XXX;
                        vertBNew.component = componentA;
                        componentA.AddVertexIntoArray(vertBNew);
                        vertBNew.component.ar_VertexGeometryInfos[vertBNew.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(v, ctB2ctAInverse);
                        if (removeMovedItemFromPolyB)
                        {
                            // Removal from B happens per item, after the add to A, and only for
                            // items reached through polysB; vertices and edges of B's other
                            // polygons stay in place.
                            componentB.RemoveVertexFromArray(vertBNew);
                        }
                    }
                }
                // Move edges from componentB to componentA
                foreach (BaseEdge edgeB in BasePolygon.GetEdgeArray(polyB))
                {
                    // Same once-only rule as for vertices: an edge between two chosen polygons is
                    // added to A and, when requested, removed from B only on its first visit.
                    if (!edgeB.generalFlag)
                    {
                        edgeB.generalFlag = true;
                        componentA.AddEdgeIntoArray(edgeB);
                        if (removeMovedItemFromPolyB)
                        {
                            componentB.RemoveEdgeFromArray(edgeB);
                        }
                    }
                }
                // Move polygons from componentB to componentA
                componentA.AddPolyIntoArray(polyB);
                // A polygon is never shared by two entries in this loop unless polysB lists it
                // twice, so polygons carry no flag check.
                if (removeMovedItemFromPolyB)
                {
                    componentB.RemovePolyFromArray(polyB);
                }
            }
        }
        /// <summary>
        /// Merges every component of the holder into the first one and removes the others from the
        /// holder's component list. Each merge uses MovePolygonsBtwComponents_New with removal
        /// requested, which renumbers every moved vertex, edge and polygon index so it points into
        /// the first component's arrays.
        /// </summary>
        public static void CollapseToOneMesh(BaseCharacterHolder characterHolder)
        {
            // We are going to collapse all components into "characterHolder.components[0]"
            if (characterHolder.components.Count < 2)
            {
                // Zero or one component leaves nothing to merge, so the holder is left as it is.
                return;
            }
            // Frame matrices are refreshed first, because each move reads
            // CombinedTransformationMatrix of both components to carry positions and normals from
            // one frame into the other.
            characterHolder.character.UpdateFrameMatrices();
            // The first component in list order receives everything; its arrays grow with each
            // merge that follows.
            BaseComponent componentA = (BaseComponent)characterHolder.components[0];
            // The components to merge are copied into their own list because the loop below
            // removes them from characterHolder.components, and removing from an ArrayList while a
            // foreach enumerates it throws InvalidOperationException.
            ArrayList compsToRemove = new ArrayList();
            foreach (BaseComponent compB in characterHolder.components)
            {
                if (compB != componentA)
                {
                    compsToRemove.Add(compB);
                }
            }
            // Components are merged one after another in list order, each into the same
            // componentA.
            foreach (BaseComponent compB in compsToRemove)
            {
                MovePolygonsBtwComponents_New(componentA, compB, true);
                compB.ClearSubobjectArrays();
                // The emptied component is taken out of the holder's list only after its contents
                // are in componentA.
                characterHolder.components.Remove(compB);
            }
        }
        /// <summary>
        /// Moves all of componentB into componentA and rewrites every stored cross-reference so it
        /// indexes A's arrays. Each Move*FromOtherComponent call gives the item a new index; three
        /// hashtables map old B index to new A index, and later passes look up each copied vertex,
        /// edge and polygon index in them. All three kinds must be moved before any remapping,
        /// because edges refer to vertices and polygons, and polygons to edges and vertices.
        /// </summary>
        public static void MovePolygonsBtwComponents_New(BaseComponent componentA, BaseComponent componentB, System.Boolean removeMovedItemFromPolyB)
        {
            // B is tidied before its totals are read for the allocation and before its arrays are
            // walked; A is tidied at the very end, once every index inside it has been rewritten.
            componentB.TidyUpSubobjectArrays();
            // New Optimized version
            Matrix ctB2ctAInverse = Matrix.Multiply(componentB.frame.CombinedTransformationMatrix, Matrix.Invert(componentA.frame.CombinedTransformationMatrix));
            // Space for all of B's vertices, edges and polygons is reserved in A in one call
            // before the per-item moves begin.
            componentA.AllocateNewGeometryInMemory(componentB.totalNumVertexs, componentB.totalNumEdges, componentB.totalNumPolys);

            // Move vertices from componentB to componentA
            Hashtable vertOldIndex_Index_Table = new Hashtable();
            // These lists keep the moved objects in B's order for the remapping passes. Each entry
            // is the same object that now lives in A, so its index field already holds the new A
            // index when the passes read it.
            ArrayList vertOldList = new ArrayList(); // For checking later
            // oldIndex is taken before MoveVertexFromOtherComponent, which replaces
            // vertexIndexInArray with the new A index. Example: if B's vertex 5 becomes A's vertex
            // 212, the table maps 5 to 212, and any edge or polygon copied from B that still says
            // 5 is rewritten to 212 below. Keys are boxed ints, which match by value on lookup.
            foreach (BaseVertex vertBNew in componentB.ar_Vertexs)
            {
                vertOldList.Add(vertBNew);
                int oldIndex = vertBNew.vertexIndexInArray;
                // Read while the vertex's component and index still address B; the next two
                // statements switch both to A.
                Vector3 v = vertBNew.component.ar_VertexGeometryInfos[vertBNew.vertexIndexInArray].vPos_XXX;
                vertBNew.component = componentA;
                componentA.MoveVertexFromOtherComponent(componentB, vertBNew);
                vertOldIndex_Index_Table[oldIndex] = vertBNew.vertexIndexInArray;
                vertBNew.component.ar_VertexGeometryInfos[vertBNew.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(v, ctB2ctAInverse);
                // Normals follow the same layout as elsewhere: smoothGroup0 first, then
                // smoothGroupsExtended[i - 1] for group i.
                for (int i = 0; i < vertBNew.component.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].numSmoothGroups; i++)
                {
                    if (i == 0)
                    {
                        vertBNew.component.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].smoothGroup0.normal = Vector3.TransformNormal(vertBNew.component.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].smoothGroup0.normal, ctB2ctAInverse);
                    }
                    else
                    {
                        vertBNew.component.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].smoothGroupsExtended[i - 1].normal = Vector3.TransformNormal(vertBNew.component.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].smoothGroupsExtended[i - 1].normal, ctB2ctAInverse);
                    }
                }
            }
            // Move edges from componentB to componentA
            Hashtable edgeOldIndex_Index_Table = new Hashtable();
            ArrayList edgeOldList = new ArrayList(); // For checking later
            // Edges move only after every vertex, so the vertex table is complete before any edge
            // needs it. The edge record copied into A still holds B's vertex and polygon numbers
            // until the edge pass below rewrites them.
            foreach (BaseEdge edgeBNew in componentB.ar_Edges)
            {
                edgeOldList.Add(edgeBNew);
                int oldIndex = edgeBNew.edgeIndexInArray;
                componentA.MoveEdgeFromOtherComponent(componentB, edgeBNew);
                // Maps the edge's old B index to its new A index for the vertex and polygon edge
                // lists rewritten later.
                edgeOldIndex_Index_Table[oldIndex] = edgeBNew.edgeIndexInArray;
            }
            // Move polygons from componentB to componentA
            Hashtable polyOldIndex_Index_Table = new Hashtable();
            ArrayList polyOldList = new ArrayList(); // For checking later
            // Polygons move last; their table feeds the smoothing-group, attaching-group and
            // edge-side rewrites.
            foreach (BasePolygon polyBNew in componentB.ar_Polys)
            {
                polyOldList.Add(polyBNew);
                int oldIndex = polyBNew.polyIndexInArray;
                // After this call the polygon's index field holds its A index, which the table
                // stores against the old one.
                componentA.MovePolyFromOtherComponent(componentB, polyBNew);
                polyOldIndex_Index_Table[oldIndex] = polyBNew.polyIndexInArray;
            }
            // Reset vertex items
            foreach (BaseVertex vertBNew in componentB.ar_Vertexs)
            {
                // Smoothing-group and attaching-group entries of a vertex hold polygon indices, so
                // both are rewritten through the polygon table. The helpers index A's arrays with
                // the vertex's new index.
                MovePolygonsBtwComponentsSmoothGroup(componentA, componentB, vertBNew, polyOldIndex_Index_Table);
                MovePolygonsBtwComponentsAttachingGroup(componentA, vertBNew, polyOldIndex_Index_Table);
            }
            // Reset edge items
            foreach (BaseEdge edgeBNew in edgeOldList)
            {
                // Reset edge references related to vertex
                if (componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].vertA > -1)
                {
                    // A negative vertex or polygon slot means the edge has no such end or side,
                    // and it is kept as is. Every non-negative value must be a key written by the
                    // move loops, since a missing key makes the Hashtable return null and the int
                    // cast then throws NullReferenceException. Example: an open border edge with
                    // polyB -1 keeps -1, while polyA 7 becomes whatever index B's polygon 7
                    // received.
                    componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].vertA = (int)vertOldIndex_Index_Table[componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].vertA];
                }
                if (componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].vertB > -1)
                {
                    componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].vertB = (int)vertOldIndex_Index_Table[componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].vertB];
                }
                // Reset edge references related to polygon
                if (componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].polyA > -1)
                {
                    // Polygon sides go through the polygon table, vertex ends above through the
                    // vertex table; mixing the two tables would point an edge at the wrong kind of
                    // item.
                    componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].polyA = (int)polyOldIndex_Index_Table[componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].polyA];
                }
                if (componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].polyB > -1)
                {
                    componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].polyB = (int)polyOldIndex_Index_Table[componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].polyB];
                }
            }
            // Reset vertex edge array
            foreach (BaseVertex vertBNew in vertOldList)
            {
                // A vertex stores its first eight edge indices in edge0 to edge7 and the rest in
                // edgesExtended starting at index 0, so i = 8 maps to edgesExtended[0] and i = 10
                // to edgesExtended[2]. No slot is checked for -1 here, so all numEdges entries
                // must be B edge indices present in the edge table.
                for (int i = 0; i < componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].numEdges; i++)
                {
                    switch (i)
                    {
                        case 0:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge0 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge0];
                            break;
                        case 1:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge1 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge1];
                            break;
                        case 2:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge2 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge2];
                            break;
                        case 3:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge3 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge3];
                            break;
                        case 4:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge4 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge4];
                            break;
                        case 5:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge5 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge5];
                            break;
                        case 6:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge6 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge6];
                            break;
                        case 7:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge7 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge7];
                            break;
                        default:
                            // The default branch covers every i from 8 up, shifting by eight into
                            // the overflow array.
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edgesExtended[i - 8] = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edgesExtended[i - 8]];
                            break;
                    } // 'switch
                } // 'for i
            } // 'foreach vertBNew
            // Reset polygon edge array
            foreach (BasePolygon polyBNew in polyOldList)
            {
                // A polygon stores four edge indices inline, edge0 to edge3, and the rest in
                // edgesExtended from index 0. Example: a triangle rewrites edge0 to edge2, and a
                // hexagon rewrites edge0 to edge3 plus edgesExtended[0] and [1].
                for (int i = 0; i < componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].numEdges_XXX; i++)
                {
                    switch (i)
                    {
                        case 0:
                            componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge0 = (int)edgeOldIndex_Index_Table[componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge0];
                            break;
                        case 1:
                            componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge1 = (int)edgeOldIndex_Index_Table[componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge1];
                            break;
                        case 2:
                            componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge2 = (int)edgeOldIndex_Index_Table[componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge2];
                            break;
                        case 3:
                            componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge3 = (int)edgeOldIndex_Index_Table[componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge3];
                            break;
                        default:
                            // Overflow slots start at polygon edge 4, hence the shift by four.
                            componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edgesExtended[i - 4] = (int)edgeOldIndex_Index_Table[componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edgesExtended[i - 4]];
                            break;
                    } // 'switch
                } // 'for i
            } // 'foreach polyBNew
            // Reset polygon vertex array
            foreach (BasePolygon polyBNew in polyOldList)
            {
                // Polygon vertex lists use the same four-inline layout as polygon edges and are
                // rewritten through the vertex table, each corner to its new A index.
                for (int i = 0; i < componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].numVertexs_XXX; i++)
                {
                    switch (i)
                    {
                        case 0:
                            componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex0 = (int)vertOldIndex_Index_Table[componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex0];
                            break;
                        case 1:
                            componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex1 = (int)vertOldIndex_Index_Table[componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex1];
                            break;
                        case 2:
                            componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex2 = (int)vertOldIndex_Index_Table[componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex2];
                            break;
                        case 3:
                            componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex3 = (int)vertOldIndex_Index_Table[componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex3];
                            break;
                        default:
                            componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertexsExtended[i - 4] = (int)vertOldIndex_Index_Table[componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertexsExtended[i - 4]];
                            break;
                    } // 'switch
                } // 'for i
            } // 'foreach polyBNew
            // Clear subobject arrays of componentB if need
            if (removeMovedItemFromPolyB)
            {
                // With removal requested B's arrays are emptied in one call, after every remapping
                // pass has finished reading B-side data.
                componentB.ClearSubobjectArrays();
            }
            // A is tidied last, after all remapping, so the tidy-up works on index fields that
            // already point into A.
            componentA.TidyUpSubobjectArrays();
        }
        /// <summary>
        /// Moves the polygons in polysB, and the vertices and edges they use, from B into A,
        /// renumbering like the whole-component version but only over the collected sets. A vertex
        /// or edge shared by several chosen polygons is collected once through generalFlag. When
        /// removeMovedItemFromPolyB is true, B-side indices of all moved items are recorded before
        /// moving, because each move overwrites the index field, and the items are deleted from B
        /// by those indices after remapping.
        /// </summary>
        public static void MovePolygonsBtwComponents_New(BaseComponent componentA, BaseComponent componentB, ArrayList polysB, System.Boolean removeMovedItemFromPolyB)
        {
            // New Optimized version
            ArrayList vertsB = new ArrayList();
            ArrayList edgesB = new ArrayList();
            // Every flag of every vertex and edge touched by the chosen polygons is cleared before
            // collection starts, so the collection loop can read a set flag as already collected.
            foreach (BasePolygon polyB in polysB)
            {
                foreach (BaseVertex vertBNew in BasePolygon.GetVertexArray(polyB))
                {
                    vertBNew.generalFlag = false;
                }
                foreach (BaseEdge edgeB in BasePolygon.GetEdgeArray(polyB))
                {
                    edgeB.generalFlag = false;
                }
            }
            // Filled only when removal is requested, so with false they stay empty and nothing is
            // deleted from B at the end.
            ArrayList vertIndicesToDelete = new ArrayList();
            ArrayList edgeIndicesToDelete = new ArrayList();
            ArrayList polyIndicesToDelete = new ArrayList();
            foreach (BasePolygon polyBNew in polysB)
            {
                foreach (BaseVertex vertBNew in BasePolygon.GetVertexArray(polyBNew))
                {
                    // The first polygon that reaches a shared vertex collects it and records its B
                    // index; later polygons see the set flag and skip it.
                    if (!vertBNew.generalFlag)
                    {
                        vertBNew.generalFlag = true;
                        vertsB.Add(vertBNew);
                        if (removeMovedItemFromPolyB)
                        {
                            // The index is recorded now, while vertexIndexInArray still holds B's
                            // index; after the move it holds A's.
                            vertIndicesToDelete.Add(vertBNew.vertexIndexInArray);
                        }
                    }
                }
                foreach (BaseEdge edgeBNew in BasePolygon.GetEdgeArray(polyBNew))
                {
                    // Same once-only collection for edges, with B's edge index recorded before any
                    // move changes it.
                    if (!edgeBNew.generalFlag)
                    {
                        edgeBNew.generalFlag = true;
                        edgesB.Add(edgeBNew);
                        if (removeMovedItemFromPolyB)
                        {
                            edgeIndicesToDelete.Add(edgeBNew.edgeIndexInArray);
                        }
                    }
                }
                if (removeMovedItemFromPolyB)
                {
                    // Polygons in polysB are taken as given, one B index per entry.
                    polyIndicesToDelete.Add(polyBNew.polyIndexInArray);
                }
            }
            // Counts come from the deduplicated lists, so the allocation matches the number of
            // Move calls that follow. Example: two triangles sharing an edge give 4 vertices, 5
            // edges and 2 polygons.
            int totalNumVerts = vertsB.Count;
            int totalNumEdges = edgesB.Count;
            int totalNumPolys = polysB.Count;
            componentA.AllocateNewGeometryInMemory(totalNumVerts, totalNumEdges, totalNumPolys);

            // Move vertices from componentB to componentA
            Matrix ctB2ctAInverse = Matrix.Multiply(componentB.frame.CombinedTransformationMatrix, Matrix.Invert(componentA.frame.CombinedTransformationMatrix));
            Hashtable vertOldIndex_Index_Table = new Hashtable();
            // Same order as the whole-component version: capture the B index, read the position
            // through B, re-parent, move, record old-to-new, then write the transformed position
            // and normals into A's slots.
            foreach (BaseVertex vertBNew in vertsB)
            {
                int oldIndex = vertBNew.vertexIndexInArray;
                Vector3 v = vertBNew.component.ar_VertexGeometryInfos[vertBNew.vertexIndexInArray].vPos_XXX;
                vertBNew.component = componentA;
                componentA.MoveVertexFromOtherComponent(componentB, vertBNew);
                vertOldIndex_Index_Table[oldIndex] = vertBNew.vertexIndexInArray;
                vertBNew.component.ar_VertexGeometryInfos[vertBNew.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(v, ctB2ctAInverse);
                for (int i = 0; i < vertBNew.component.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].numSmoothGroups; i++)
                {
                    if (i == 0)
                    {
                        vertBNew.component.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].smoothGroup0.normal = Vector3.TransformNormal(vertBNew.component.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].smoothGroup0.normal, ctB2ctAInverse);
                    }
                    else
                    {
                        vertBNew.component.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].smoothGroupsExtended[i - 1].normal = Vector3.TransformNormal(vertBNew.component.ar_VertexSmoothGroupInfos[vertBNew.vertexIndexInArray].smoothGroupsExtended[i - 1].normal, ctB2ctAInverse);
                    }
                }
            }
            // Move edges from componentB to componentA
            Hashtable edgeOldIndex_Index_Table = new Hashtable();
            foreach (BaseEdge edgeBNew in edgesB)
            {
                int oldIndex = edgeBNew.edgeIndexInArray;
                // Only edges of the chosen polygons are moved; their old-to-new pairs form the
                // whole edge table.
                componentA.MoveEdgeFromOtherComponent(componentB, edgeBNew);
                edgeOldIndex_Index_Table[oldIndex] = edgeBNew.edgeIndexInArray;
            }
            // Move polygons from componentB to componentA
            Hashtable polyOldIndex_Index_Table = new Hashtable();
            foreach (BasePolygon polyBNew in polysB)
            {
                int oldIndex = polyBNew.polyIndexInArray;
                // The polygon table holds exactly the polygons in polysB, keyed by their B index.
                componentA.MovePolyFromOtherComponent(componentB, polyBNew);
                polyOldIndex_Index_Table[oldIndex] = polyBNew.polyIndexInArray;
            }
            // Reset vertex items
            foreach (BaseVertex vertBNew in vertsB)
            {
                // Any polygon index found in a moved vertex's smoothing or attaching groups must
                // belong to a polygon in polysB, since only those have keys in the table; a
                // missing key returns null and the int cast throws.
                MovePolygonsBtwComponentsSmoothGroup(componentA, componentB, vertBNew, polyOldIndex_Index_Table);
                MovePolygonsBtwComponentsAttachingGroup(componentA, vertBNew, polyOldIndex_Index_Table);
            }
            // Reset edge items
            foreach (BaseEdge edgeBNew in edgesB)
            {
                // Reset edge references related to vertex
                if (componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].vertA > -1)
                {
                    // Each non-negative vertex or polygon index on a moved edge must belong to a
                    // moved item, as only those have table keys. Vertex ends always do, because an
                    // edge of a chosen polygon has both corners in that polygon.
                    componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].vertA = (int)vertOldIndex_Index_Table[componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].vertA];
                }
                if (componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].vertB > -1)
                {
                    componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].vertB = (int)vertOldIndex_Index_Table[componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].vertB];
                }
                // Reset edge references related to polygon
                if (componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].polyA > -1)
                {
                    componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].polyA = (int)polyOldIndex_Index_Table[componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].polyA];
                }
                if (componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].polyB > -1)
                {
                    componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].polyB = (int)polyOldIndex_Index_Table[componentA.ar_EdgeGeometryInfos[edgeBNew.edgeIndexInArray].polyB];
                }
            }
            // Reset vertex edge array
            foreach (BaseVertex vertBNew in vertsB)
            {
                // Edges listed on a moved vertex go through the edge table, so each of them must
                // also be among the moved edges; layout as elsewhere, edge0 to edge7 inline and
                // edgesExtended from i = 8.
                for (int i = 0; i < componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].numEdges; i++)
                {
                    switch (i)
                    {
                        case 0:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge0 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge0];
                            break;
                        case 1:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge1 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge1];
                            break;
                        case 2:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge2 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge2];
                            break;
                        case 3:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge3 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge3];
                            break;
                        case 4:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge4 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge4];
                            break;
                        case 5:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge5 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge5];
                            break;
                        case 6:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge6 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge6];
                            break;
                        case 7:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge7 = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edge7];
                            break;
                        default:
                            componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edgesExtended[i - 8] = (int)edgeOldIndex_Index_Table[componentA.ar_VertexEdgeInfos[vertBNew.vertexIndexInArray].edgesExtended[i - 8]];
                            break;
                    } // 'switch
                } // 'for i
            } // 'foreach vertBNew
            // Reset polygon edge array
            foreach (BasePolygon polyBNew in polysB)
            {
                // Polygon edge lists use four inline slots, then edgesExtended from i = 4.
                for (int i = 0; i < componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].numEdges_XXX; i++)
                {
                    switch (i)
                    {
                        case 0:
                            componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge0 = (int)edgeOldIndex_Index_Table[componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge0];
                            break;
                        case 1:
                            componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge1 = (int)edgeOldIndex_Index_Table[componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge1];
                            break;
                        case 2:
                            componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge2 = (int)edgeOldIndex_Index_Table[componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge2];
                            break;
                        case 3:
                            componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge3 = (int)edgeOldIndex_Index_Table[componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edge3];
                            break;
                        default:
                            componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edgesExtended[i - 4] = (int)edgeOldIndex_Index_Table[componentA.ar_PolyEdgeInfos[polyBNew.polyIndexInArray].edgesExtended[i - 4]];
                            break;
                    } // 'switch
                } // 'for i
            } // 'foreach polyBNew
            // Reset polygon vertex array
            foreach (BasePolygon polyBNew in polysB)
            {
                // Polygon corners map through the vertex table; every corner of a chosen polygon
                // was collected, so each one has a key.
                for (int i = 0; i < componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].numVertexs_XXX; i++)
                {
                    switch (i)
                    {
                        case 0:
                            componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex0 = (int)vertOldIndex_Index_Table[componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex0];
                            break;
                        case 1:
                            componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex1 = (int)vertOldIndex_Index_Table[componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex1];
                            break;
                        case 2:
                            componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex2 = (int)vertOldIndex_Index_Table[componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex2];
                            break;
                        case 3:
                            componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex3 = (int)vertOldIndex_Index_Table[componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertex3];
                            break;
                        default:
                            componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertexsExtended[i - 4] = (int)vertOldIndex_Index_Table[componentA.ar_PolyVertexInfos[polyBNew.polyIndexInArray].vertexsExtended[i - 4]];
                            break;
                    } // 'switch
                } // 'for i
            } // 'foreach polyBNew
            // Remove moved subobjects from componentB if need
            if (removeMovedItemFromPolyB)
            {
                // Deletion from B runs last, after A no longer needs anything from B; the three
                // lists hold B indices captured before the moves.
                componentB.RemoveVertexsByIndicesFromArray(vertIndicesToDelete);
                componentB.RemoveEdgesByIndicesFromArray(edgeIndicesToDelete);
                componentB.RemovePolysByIndicesFromArray(polyIndicesToDelete);
            }
        }
        /// <summary>
        /// Rewrites the polygon indices of every smoothing group of v, reading v's new index into
        /// cNew. Group 0 is inline and group i is smoothGroupsExtended[i - 1]. Each group is passed
        /// by ref so the callee writes into the stored array element itself.
        /// </summary>
        private static void MovePolygonsBtwComponentsSmoothGroup(BaseComponent cNew, BaseComponent cOld, BaseVertex v, System.Collections.Hashtable polyOldIndex_Index_Table)
        {
            for (int i = 0; i < cNew.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    MovePolygonsBtwComponentsSmoothGroup(ref cNew.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, cNew, cOld, v, polyOldIndex_Index_Table);
                }
                else
                {
                    MovePolygonsBtwComponentsSmoothGroup(ref cNew.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[i - 1], cNew, cOld, v, polyOldIndex_Index_Table);
                }
            }
        }
        /// <summary>
        /// Maps a group's polygon indices through the table, with numPolys telling how many inline
        /// slots poly0 to poly7 are in use. Counts 1 to 8 remap that many inline slots, 0 changes
        /// nothing, and any other count remaps all eight inline slots and then every entry of
        /// polysExtended. Example: numPolys 3 rewrites poly0 to poly2; numPolys 11 rewrites poly0
        /// to poly7 plus each polysExtended entry.
        /// </summary>
        private static void MovePolygonsBtwComponentsSmoothGroup(ref VertexSmoothGroup vsgNew, BaseComponent cNew, BaseComponent cOld, BaseVertex v, System.Collections.Hashtable polyOldIndex_Index_Table)
        {
            short numPolys = vsgNew.numPolys;
            switch (numPolys)
            {
                case 1:
                    vsgNew.poly0 = (int)polyOldIndex_Index_Table[vsgNew.poly0];
                    break;
                case 2:
                    vsgNew.poly0 = (int)polyOldIndex_Index_Table[vsgNew.poly0];
                    vsgNew.poly1 = (int)polyOldIndex_Index_Table[vsgNew.poly1];
                    break;
                case 3:
                    vsgNew.poly0 = (int)polyOldIndex_Index_Table[vsgNew.poly0];
                    vsgNew.poly1 = (int)polyOldIndex_Index_Table[vsgNew.poly1];
                    vsgNew.poly2 = (int)polyOldIndex_Index_Table[vsgNew.poly2];
                    break;
                case 4:
                    vsgNew.poly0 = (int)polyOldIndex_Index_Table[vsgNew.poly0];
                    vsgNew.poly1 = (int)polyOldIndex_Index_Table[vsgNew.poly1];
                    vsgNew.poly2 = (int)polyOldIndex_Index_Table[vsgNew.poly2];
                    vsgNew.poly3 = (int)polyOldIndex_Index_Table[vsgNew.poly3];
                    break;
                case 5:
                    vsgNew.poly0 = (int)polyOldIndex_Index_Table[vsgNew.poly0];
                    vsgNew.poly1 = (int)polyOldIndex_Index_Table[vsgNew.poly1];
                    vsgNew.poly2 = (int)polyOldIndex_Index_Table[vsgNew.poly2];
                    vsgNew.poly3 = (int)polyOldIndex_Index_Table[vsgNew.poly3];
                    vsgNew.poly4 = (int)polyOldIndex_Index_Table[vsgNew.poly4];
                    break;
                case 6:
                    vsgNew.poly0 = (int)polyOldIndex_Index_Table[vsgNew.poly0];
                    vsgNew.poly1 = (int)polyOldIndex_Index_Table[vsgNew.poly1];
                    vsgNew.poly2 = (int)polyOldIndex_Index_Table[vsgNew.poly2];
                    vsgNew.poly3 = (int)polyOldIndex_Index_Table[vsgNew.poly3];
                    vsgNew.poly4 = (int)polyOldIndex_Index_Table[vsgNew.poly4];
                    vsgNew.poly5 = (int)polyOldIndex_Index_Table[vsgNew.poly5];
                    break;
                case 7:
                    vsgNew.poly0 = (int)polyOldIndex_Index_Table[vsgNew.poly0];
                    vsgNew.poly1 = (int)polyOldIndex_Index_Table[vsgNew.poly1];
                    vsgNew.poly2 = (int)polyOldIndex_Index_Table[vsgNew.poly2];
                    vsgNew.poly3 = (int)polyOldIndex_Index_Table[vsgNew.poly3];
                    vsgNew.poly4 = (int)polyOldIndex_Index_Table[vsgNew.poly4];
                    vsgNew.poly5 = (int)polyOldIndex_Index_Table[vsgNew.poly5];
                    vsgNew.poly6 = (int)polyOldIndex_Index_Table[vsgNew.poly6];
                    break;
                case 8:
                    vsgNew.poly0 = (int)polyOldIndex_Index_Table[vsgNew.poly0];
                    vsgNew.poly1 = (int)polyOldIndex_Index_Table[vsgNew.poly1];
                    vsgNew.poly2 = (int)polyOldIndex_Index_Table[vsgNew.poly2];
                    vsgNew.poly3 = (int)polyOldIndex_Index_Table[vsgNew.poly3];
                    vsgNew.poly4 = (int)polyOldIndex_Index_Table[vsgNew.poly4];
                    vsgNew.poly5 = (int)polyOldIndex_Index_Table[vsgNew.poly5];
                    vsgNew.poly6 = (int)polyOldIndex_Index_Table[vsgNew.poly6];
                    vsgNew.poly7 = (int)polyOldIndex_Index_Table[vsgNew.poly7];
                    break;
                case 0:
                    break;
                default:
                    vsgNew.poly0 = (int)polyOldIndex_Index_Table[vsgNew.poly0];
                    vsgNew.poly1 = (int)polyOldIndex_Index_Table[vsgNew.poly1];
                    vsgNew.poly2 = (int)polyOldIndex_Index_Table[vsgNew.poly2];
                    vsgNew.poly3 = (int)polyOldIndex_Index_Table[vsgNew.poly3];
                    vsgNew.poly4 = (int)polyOldIndex_Index_Table[vsgNew.poly4];
                    vsgNew.poly5 = (int)polyOldIndex_Index_Table[vsgNew.poly5];
                    vsgNew.poly6 = (int)polyOldIndex_Index_Table[vsgNew.poly6];
                    vsgNew.poly7 = (int)polyOldIndex_Index_Table[vsgNew.poly7];
                    // Above eight polygons the overflow array is walked over its full Length, not
                    // over numPolys minus eight.
                    for (int j = 0; j < vsgNew.polysExtended.Length; j++)
                    {
                        vsgNew.polysExtended[j] = (int)polyOldIndex_Index_Table[vsgNew.polysExtended[j]];
                    }
                    break;
            } // 'switch (vsgNew.numPolys)
        }
        /// <summary>
        /// Rewrites polygon indices held in every attaching group of v, using v's new index into
        /// cNew: group 0 is attachingGroup0 and group i is attachingGroupsExtended[i - 1], each
        /// passed by ref so the stored element is updated.
        /// </summary>
        private static void MovePolygonsBtwComponentsAttachingGroup(BaseComponent cNew, BaseVertex v, System.Collections.Hashtable polyOldIndex_Index_Table)
        {
            for (int i = 0; i < cNew.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups; i++)
            {
                if (i == 0)
                {
                    MovePolygonsBtwComponentsAttachingGroup(ref cNew.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0, cNew, v, polyOldIndex_Index_Table);
                }
                else
                {
                    MovePolygonsBtwComponentsAttachingGroup(ref cNew.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1], cNew, v, polyOldIndex_Index_Table);
                }
            }
        }
        /// <summary>
        /// Attaching groups keep polygon indices only in polysExtended arrays, on the group itself
        /// and on each of its numSmoothGroups nested smoothing groups. A null array is skipped, so
        /// a group whose lists were never filled passes through unchanged. Nested group 0 is
        /// smoothGroup0 and nested group i is smoothGroupsExtended[i - 1].
        /// </summary>
        private static void MovePolygonsBtwComponentsAttachingGroup(ref VertexAttachingGroup vagNew, BaseComponent cNew, BaseVertex v, System.Collections.Hashtable polyOldIndex_Index_Table)
        {
            if (vagNew.polysExtended != null)
            {
                for (int j = 0; j < vagNew.polysExtended.Length; j++)
                {
                    vagNew.polysExtended[j] = (int)polyOldIndex_Index_Table[vagNew.polysExtended[j]];
                }
            }
            for (int i = 0; i < vagNew.numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    if (vagNew.smoothGroup0.polysExtended != null)
                    {
                        for (int j = 0; j < vagNew.smoothGroup0.polysExtended.Length; j++)
                        {
                            vagNew.smoothGroup0.polysExtended[j] = (int)polyOldIndex_Index_Table[vagNew.smoothGroup0.polysExtended[j]];
                        }
                    }
                }
                else
                {
                    if (vagNew.smoothGroupsExtended[i - 1].polysExtended != null)
                    {
                        for (int j = 0; j < vagNew.smoothGroupsExtended[i - 1].polysExtended.Length; j++)
                        {
                            vagNew.smoothGroupsExtended[i - 1].polysExtended[j] = (int)polyOldIndex_Index_Table[vagNew.smoothGroupsExtended[i - 1].polysExtended[j]];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Splits the edges around v into fans. A fan is walked from an edge to a polygon on it,
        /// and from that polygon to the next unvisited edge of v that borders it. edgesGroup and
        /// polysGroup hold one list per fan in walk order, and numClosedGroup counts fans whose
        /// walk comes back round to its first edge.
        /// </summary>
        public static void GetVertexEdgeGroup(BaseVertex v, out ArrayList edgesGroup, out ArrayList polysGroup, out int numClosedGroup)
        {
            ArrayList openEdgesList = new ArrayList();
            // Edges are copied into a separate list, so removing visited edges during the walk
            // leaves the vertex's own edge array untouched.
            foreach (object edgeObj in BaseVertex.GetEdgeArray(v))
            {
                openEdgesList.Add(edgeObj);
            }
            edgesGroup = new ArrayList();
            polysGroup = new ArrayList();
            numClosedGroup = 0;
            // Each pass of this loop builds one fan from the edges still unvisited, so the number
            // of fans equals the number of passes; a vertex with no edges yields two empty outer
            // lists and zero closed groups.
            while (openEdgesList.Count > 0)
            {
                ArrayList groupEdge = new ArrayList();
                ArrayList groupPoly = new ArrayList();
                edgesGroup.Add(groupEdge);
                polysGroup.Add(groupPoly);
                BaseEdge firstEdge = null;
                // A border edge, one with a missing polygon, is preferred as the start so an open
                // fan is walked from one end to the other; only when every remaining edge has two
                // polygons does the walk start at the first remaining edge.
                foreach (BaseEdge edge in openEdgesList)
                {
                    if (BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null)
                    {
                        firstEdge = edge;
                        break;
                    }
                }
                if (firstEdge == null)
                {
                    firstEdge = (BaseEdge)openEdgesList[0];
                }
                BasePolygon firstPoly;
                // The walk leaves the start edge through its polyA when it has one, and through
                // polyB otherwise.
                if (BaseEdge.GetPolyA(firstEdge) != null)
                {
                    firstPoly = BaseEdge.GetPolyA(firstEdge);
                }
                else
                {
                    firstPoly = BaseEdge.GetPolyB(firstEdge);
                }
                BaseEdge currentEdge = firstEdge;
                BasePolygon currentPoly = firstPoly;
                bool foundClosedGroup = false;
                while (true)
                {
                    // Each step records the current polygon and edge and retires the edge, then
                    // looks among unvisited edges for one that borders the current polygon; the
                    // polygon on that edge's far side becomes the next current polygon.
                    groupPoly.Add(currentPoly);
                    groupEdge.Add(currentEdge);
                    openEdgesList.Remove(currentEdge);
                    BaseEdge nextEdge = null;
                    BasePolygon nextPoly = null;
                    foreach (BaseEdge edge in openEdgesList)
                    {
                        if (ReferenceEquals(BaseEdge.GetPolyA(edge),currentPoly))
                        {
                            nextEdge = edge;
                            nextPoly = BaseEdge.GetPolyB(edge);
                            break;
                        }
                        else if (ReferenceEquals(BaseEdge.GetPolyB(edge), currentPoly))
                        {
                            nextEdge = edge;
                            nextPoly = BaseEdge.GetPolyA(edge);
                            break;
                        }
                    }
                    // With no next edge, the fan counts as closed only if the start edge has two
                    // polygons and the last polygon is one of them. Example: a vertex inside four
                    // quads starts at e0, walks e1, e2 and e3, and ends on the quad across e0,
                    // giving one closed group.
                    if (nextEdge == null)
                    {
                        if (BaseEdge.GetPolyA(firstEdge) != null && BaseEdge.GetPolyB(firstEdge) != null && 
                            (ReferenceEquals(BaseEdge.GetPolyA(firstEdge), currentPoly) || 
                            ReferenceEquals(BaseEdge.GetPolyB(firstEdge), currentPoly))
                            )
                        {
                            foundClosedGroup = true;
                        }
                    break;
                    }
                    if (openEdgesList.Count == 0)
                    {
                    break;
                    }
                    // A next edge with no polygon beyond it is a border: it is added to the edge
                    // list without a polygon and the fan ends open, so an open fan holds one more
                    // edge than polygons.
                    if (nextPoly == null && nextEdge != null)
                    {
                        groupEdge.Add(nextEdge);
                        openEdgesList.Remove(nextEdge);
                        break;
                    }
                    currentEdge = nextEdge;
                    currentPoly = nextPoly;
                }
                // Only fans that passed the closure test above add to the count; open fans are
                // still kept in the output lists.
                if (foundClosedGroup)
                {
                    numClosedGroup = numClosedGroup + 1;
                }
            }
        }
        /// <summary>
        /// Runs the fan split on v and returns true when more than one closed fan meets at v. With
        /// forCheckingOnly true both out lists are null, so callers that need the fans themselves
        /// must pass false.
        /// </summary>
        public static bool OrderVertexEgesAndPolys(BaseVertex v, bool forCheckingOnly, out ArrayList orderedEdges, out ArrayList orderedPolys)
        {
            ArrayList edgesGroup = new ArrayList();
            ArrayList polysGroup = new ArrayList();
            int numClosedGroup = 0;
            GetVertexEdgeGroup(v, out edgesGroup, out polysGroup, out numClosedGroup);
            if (!forCheckingOnly)
            {
                orderedEdges = edgesGroup;
                orderedPolys = polysGroup;
            }
            else
            {
                orderedEdges = null;
                orderedPolys = null;
            }
            // A vertex inside a single closed surface has exactly one closed fan, so it returns
            // false here.
            return numClosedGroup > 1; // Multi-group are desirable
        }
        /// <summary>
        /// Welds the given vertices in three stages and reports whether any weld happened: open
        /// border edges with both ends in the set, then any edge with both ends in the set, then
        /// pairs by distance. Each stage works on what the one before left. The input is copied
        /// because the first two stages call Clear on the list they get, and the range filter hands
        /// back that same list object when ignoreThreshold is true.
        /// </summary>
        public static bool WeldVertices(ArrayList verticesIn, float threshold, bool ignoreThreshold, bool allowPivotVertex, bool shiftToAvePos, ReferenceVector3 refTargetPos)
        {
            ArrayList vertices = new ArrayList();
            foreach (BaseVertex v in verticesIn)
            {
                vertices.Add(v);
            }
            bool resultFlag = false;
            // Starts from only those vertices that have a neighbour within threshold; every stage
            // gets vertices.Count > 2 as its mass-weld flag, so welding a single pair skips the
            // mass-mode checks.
            vertices = FilterWeldingVerticesByRange(vertices, threshold, ignoreThreshold);
            if (WeldVertices_OpenAdj(ref vertices, threshold, ignoreThreshold, allowPivotVertex, vertices.Count > 2, shiftToAvePos, refTargetPos))
            {
                resultFlag = true;
                // Filtering again after a stage that welded drops vertices that lost their only
                // close neighbour to that stage.
                vertices = FilterWeldingVerticesByRange(vertices, threshold, ignoreThreshold);
            }
            if (WeldVertices_Adj(ref vertices, threshold, ignoreThreshold, allowPivotVertex, vertices.Count > 2, shiftToAvePos, refTargetPos))
            {
                resultFlag = true;
                vertices = FilterWeldingVerticesByRange(vertices, threshold, ignoreThreshold);
            }
            // The distance stage runs twice. The first pass refuses a pair that shares a neighbour
            // through edges with no polygon in common; the second pass retries only vertices whose
            // generalFlag stayed false, with that check turned off. Flags set in the first pass
            // mark vertices that were welded away or had no partner within threshold.
            for (int i = 0; i < 2; i++)
            {
                if (i == 1)
                {
                    ArrayList verticesAgain = new ArrayList(); // Check it again
                    foreach (BaseVertex v in vertices)
                    {
                        if (!v.generalFlag)
                        {
                            verticesAgain.Add(v);
                        }
                    }
                    vertices = verticesAgain;
                }
                if (WeldVertices_General(vertices, threshold, ignoreThreshold, allowPivotVertex, vertices.Count > 2, (i != 0), shiftToAvePos, refTargetPos))
                {
                    resultFlag = true;
                }
            }
            return resultFlag;
        }
        /// <summary>
        /// Keeps only vertices that have another vertex within threshold on every axis, using a
        /// grid so each vertex is compared only with vertices in the same cell. The test is per
        /// axis on stored component-local positions, not a Euclidean distance in world space.
        /// generalFlag is reset on every input vertex and set on the ones returned; with
        /// ignoreThreshold the same list object comes back untouched.
        /// </summary>
        private static ArrayList FilterWeldingVerticesByRange(ArrayList vertices, float threshold, bool ignoreThreshold)
        {
            if (ignoreThreshold) { return vertices; }
            // Bounding box of all positions. With an empty list the extents come out as negative
            // infinity, each axis then gets the maximum 30 cells, and an empty list is returned.
            float minX = Single.MaxValue;
            float maxX = Single.MinValue;
            float minY = Single.MaxValue;
            float maxY = Single.MinValue;
            float minZ = Single.MaxValue;
            float maxZ = Single.MinValue;
            foreach (BaseVertex v in vertices)
            {
                if (minX > v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.X)
                {
                    minX = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.X;
                }
                if (maxX < v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.X)
                {
                    maxX = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.X;
                }
                if (minY > v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y)
                {
                    minY = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y;
                }
                if (maxY < v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y)
                {
                    maxY = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y;
                }
                if (minZ > v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z)
                {
                    minZ = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z;
                }
                if (maxZ < v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z)
                {
                    maxZ = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z;
                }
            }
            float x = maxX - minX;
            float y = maxY - minY;
            float z = maxZ - minZ;
            // Cells per axis are the extent divided by threshold, rounded up, at least 1 and at
            // most 30. Example: extent 1.2 with threshold 0.5 gives 2.4, truncated to 2 and raised
            // to 3 cells of 0.4; extent 100 gives 200, so the count stays 30 and each cell is 3.33
            // wide.
            int max = 30;
            float dX = x / threshold;
            // A zero threshold gives an infinite ratio, or NaN when the extent is also zero; both
            // are treated as the cap.
            if (Single.IsInfinity(dX) || Single.IsNaN(dX))
            {
                dX = max;
            }
            Int32 numX = max;
            if (dX < max)
            {
                numX = (Int32)dX;
            }
            if (numX < dX)
            {
                numX += 1;
            }
            // A zero extent always ends with one cell, whatever the ratio, so a flat axis adds no
            // subdivision.
            if (x == 0.0f || numX == 0)
            {
                numX = 1;
            }
            numX = System.Math.Min(max, numX);
            float dY = y / threshold;
            if (Single.IsInfinity(dY) || Single.IsNaN(dY))
            {
                dY = max;
            }
            Int32 numY = max;
            if (dY < max)
            {
                numY = (Int32)dY;
            }
            if (numY < dY)
            {
                numY += 1;
            }
            if (y == 0.0f || numY == 0)
            {
                numY = 1;
            }
            numY = System.Math.Min(max, numY);
            float dZ = z / threshold;
            if (Single.IsInfinity(dZ) || Single.IsNaN(dZ))
            {
                dZ = max;
            }
            Int32 numZ = max;
            if (dZ < max)
            {
                numZ = (Int32)dZ;
            }
            if (numZ < dZ)
            {
                numZ += 1;
            }
            if (z == 0.0f || numZ == 0)
            {
                numZ = 1;
            }
            numZ = System.Math.Min(max, numZ);
            // On an axis with one cell the size is the whole extent, possibly zero; the index code
            // below skips such an axis, so that size is never divided by.
            float chopX = x / numX;
            float chopY = y / numY;
            float chopZ = z / numZ;
            // Buckets
            ArrayList[,,] buckets = new ArrayList[numX, numY, numZ];
            for (int i = 0; i < numX; i++)
            {
                for (int j = 0; j < numY; j++)
                {
                    for (int k = 0; k < numZ; k++)
                    {
                        buckets[i, j, k] = new ArrayList();
                    }
                }
            }
            foreach (BaseVertex v in vertices)
            {
                // Index of bucket
                int i = 0;
                // lowerCellI is the cell below, taken when the vertex is within threshold of its cell's
                // lower face. The Min keeps the maximum coordinate in the last cell. On an axis
                // with one cell no neighbour is taken.
                int lowerCellI = -1;
                if (numX > 1)
                {
                    // Example: with chopX 0.5 and threshold 0.5, a vertex 0.7 above minX lands in
                    // cell 1; its offset into that cell is 0.2, within threshold, so cell 0
                    // becomes its lower neighbour.
                    i = System.Math.Min((numX - 1), (Int32)((v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.X - minX) / chopX));
                    if (v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.X - minX - chopX * i <= threshold)
                    {
                        lowerCellI = i - 1;
                    }
                }
                int j = 0;
                int lowerCellJ = -1;
                if (numY > 1)
                {
                    j = System.Math.Min((numY - 1), (Int32)((v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y - minY) / chopY));
                    if (v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y - minY - chopY * j <= threshold)
                    {
                        lowerCellJ = j - 1;
                    }
                }
                int k = 0;
                int lowerCellK = -1;
                if (numZ > 1)
                {
                    k = System.Math.Min((numZ - 1), (Int32)((v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z - minZ) / chopZ));
                    if (v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z - minZ - chopZ * k <= threshold)
                    {
                        lowerCellK = k - 1;
                    }
                }
                // A vertex goes into its own cell and into at most one more: the cell shifted down
                // on every axis where it lies near the lower face. Near the lower faces on X and
                // Y, for instance, it is added only to the cell below on both axes, not to the two
                // cells below on one axis each.
                buckets[i, j, k].Add(v);
                if (lowerCellI > -1)
                {
                    if (lowerCellJ > -1 && lowerCellK > -1)
                    {
                        buckets[lowerCellI, lowerCellJ, lowerCellK].Add(v);
                    }
                    else if (lowerCellJ > -1)
                    {
                        buckets[lowerCellI, lowerCellJ, k].Add(v);
                    }
                    else if (lowerCellK > -1)
                    {
                        buckets[lowerCellI, j, lowerCellK].Add(v);
                    }
                    else
                    {
                        buckets[lowerCellI, j, k].Add(v);
                    }
                }
                else if (lowerCellJ > -1)
                {
                    if (lowerCellK > -1)
                    {
                        buckets[i, lowerCellJ, lowerCellK].Add(v);
                    }
                    else
                    {
                        buckets[i, lowerCellJ, k].Add(v);
                    }
                }
                else if (lowerCellK > -1)
                {
                    buckets[i, j, lowerCellK].Add(v);
                }
            }
            // Flags are reset here and then mark vertices already accepted, so a vertex stored in
            // two cells is returned once.
            foreach (BaseVertex v in vertices)
            {
                v.generalFlag = false;
            }
            ArrayList closeVertices = new ArrayList();
            for (int i = 0; i < numX; i++)
            {
                for (int j = 0; j < numY; j++)
                {
                    for (int k = 0; k < numZ; k++)
                    {
                        // Within one cell, a vertex is accepted as soon as any other vertex there
                        // is within threshold on all three axes, a box test rather than a sphere;
                        // vertices are compared only with others in the same cell.
                        for (int m = 0; m < buckets[i, j, k].Count; m++)
                        {
                            BaseVertex baseV = (BaseVertex)buckets[i, j, k][m];
                            if (!baseV.generalFlag)
                            {
                                bool existsClose = false;
                                for (int n = 0; n < buckets[i, j, k].Count; n++)
                                {
                                    BaseVertex anotherV = (BaseVertex)buckets[i, j, k][n];
                                    // Self is skipped by reference; a vertex never sits twice in
                                    // one cell because its second cell always has a lower index on
                                    // at least one axis.
                                    if (!ReferenceEquals(anotherV, baseV))
                                    {
                                        if ((System.Math.Abs(baseV.component.ar_VertexGeometryInfos[baseV.vertexIndexInArray].vPos_XXX.X - anotherV.component.ar_VertexGeometryInfos[anotherV.vertexIndexInArray].vPos_XXX.X) <= threshold)
                                            && (System.Math.Abs(baseV.component.ar_VertexGeometryInfos[baseV.vertexIndexInArray].vPos_XXX.Y - anotherV.component.ar_VertexGeometryInfos[anotherV.vertexIndexInArray].vPos_XXX.Y) <= threshold)
                                            && (System.Math.Abs(baseV.component.ar_VertexGeometryInfos[baseV.vertexIndexInArray].vPos_XXX.Z - anotherV.component.ar_VertexGeometryInfos[anotherV.vertexIndexInArray].vPos_XXX.Z) <= threshold))
                                        {
                                            existsClose = true;
                                            break;
                                        }
                                    }
                                }
                                if (existsClose)
                                {
                                    closeVertices.Add(baseV);
                                    baseV.generalFlag = true;
                                }
                            }
                        }
                        // Each cell is emptied right after its scan; the accepted vertices stay
                        // referenced by closeVertices.
                        buckets[i, j, k].Clear();
                    }
                }
            }
            return closeVertices;
        }
        /// <summary>
        /// Welds the two ends of open edges, edges missing a polygon on one side, whose both ends
        /// are candidates and, unless ignoreThreshold, lie closer than threshold in world space.
        /// Rounds repeat until one welds nothing, with a cap of 1002 rounds. On return the list
        /// holds only the candidates not welded away.
        /// </summary>
        private static bool WeldVertices_OpenAdj(ref ArrayList vertices, float threshold, bool ignoreThreshold, bool allowPivotVertex, bool massWeld, bool shiftToAvePos, ReferenceVector3 refTargetPos)
        {
            if (vertices.Count == 0)
            {
                return false;
            }
            // All candidates are taken to belong to the first vertex's component; only that
            // component's edges are scanned.
            BaseComponent c = ((BaseVertex)vertices[0]).component;
            bool resultFlag = false;
            int numLoopChecking = 0;
            while (true)
            {
                bool loopFlag = false;
                // generalFlag first marks membership: every vertex of the component is cleared,
                // then each candidate is set, so an edge qualifies only when both ends are
                // candidates. Null slots in the vertex and edge arrays are skipped.
                foreach (BaseVertex v in c.ar_Vertexs)
                {
                    if (v != null)
                    {
                        v.generalFlag = false;
                    }
                }
                foreach (BaseVertex v in vertices)
                {
                    v.generalFlag = true;
                }
                ArrayList edges = new ArrayList();
                foreach (BaseEdge edge in c.ar_Edges)
                {
                    if (edge != null)
                    {
                        if (BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null) // Open other end edge
                        {
                            // Filtering for checking
                            if (BaseEdge.GetVertA(edge).generalFlag && BaseEdge.GetVertB(edge).generalFlag)
                            {
                                if (!ignoreThreshold)
                                {
                                    // The distance must be strictly below threshold; an edge
                                    // exactly threshold long is skipped.
                                    if ((BaseVertex.ComputeWorldPosition(BaseEdge.GetVertA(edge)) - BaseVertex.ComputeWorldPosition(BaseEdge.GetVertB(edge))).Length() >= threshold)
                                    {
                                        continue;
                                    }
                                }
                                edges.Add(edge);
                            }
                        }
                    }
                }
                // Flags are then reused to mean welded away in this round.
                foreach (BaseVertex v in vertices)
                {
                    v.generalFlag = false;
                }
                foreach (BaseEdge edge in edges)
                {
                    // Earlier welds in the same round delete edges from the component, so an edge
                    // collected before them is checked for still being there.
                    if (BaseEdge.ContainedInComponent(edge))
                    {
                        BaseVertex vertA = BaseEdge.GetVertA(edge);
                        BaseVertex vertB = BaseEdge.GetVertB(edge);
                        if (!vertA.generalFlag && !vertB.generalFlag) // Not be welded yet
                        {
                            // Passing the full candidate list lets validation apply its mass-mode
                            // fallback, which counts nearby candidates.
                            VertexWeldInfo weldInfo = new VertexWeldInfo(vertices, BaseEdge.GetVertA(edge), BaseEdge.GetVertB(edge), allowPivotVertex, massWeld);
                            if (weldInfo.canWeldTogether)
                            {
                                // Welding
                                Weld2Vertices(vertA, vertB, weldInfo, allowPivotVertex, massWeld, false, false, shiftToAvePos, refTargetPos, null, null);
                                vertA.generalFlag = true;
                                resultFlag = true;
                                loopFlag = true;
                            }
                        }
                    }
                }
                // The new list holds the unflagged candidates. Clear also empties the list object
                // that was passed in, before the ref parameter is redirected to the new list.
                ArrayList unselectedVertices = new ArrayList();
                foreach (BaseVertex v in vertices)
                {
                    if (!v.generalFlag)
                    {
                        unselectedVertices.Add(v);
                    }
                }
                vertices.Clear();
                vertices = unselectedVertices;
                // Stops when a round welds nothing; the counter check ends the loop after 1002
                // rounds at most.
                if (!loopFlag || numLoopChecking > 1000)
                {
                    break;
                }
                numLoopChecking++;
            }
            return resultFlag;
        }
        /// <summary>
        /// Same round structure as the open-edge stage, but any edge whose both ends are candidates
        /// qualifies, whether it has one polygon or two.
        /// </summary>
        private static bool WeldVertices_Adj(ref ArrayList vertices, float threshold, bool ignoreThreshold, bool allowPivotVertex, bool massWeld, bool shiftToAvePos, ReferenceVector3 refTargetPos)
        {
            if (vertices.Count == 0)
            {
                return false;
            }
            BaseComponent c = ((BaseVertex)vertices[0]).component;
            bool resultFlag = false;
            int numLoopChecking = 0;
            while (true)
            {
                bool loopFlag = false;
                foreach (BaseVertex v in c.ar_Vertexs)
                {
                    if (v != null)
                    {
                        v.generalFlag = false;
                    }
                }
                foreach (BaseVertex v in vertices)
                {
                    v.generalFlag = true;
                }
                ArrayList edges = new ArrayList();
                // An edge qualifies when both ends are candidates and, unless ignoreThreshold,
                // their world distance is below threshold.
                foreach (BaseEdge edge in c.ar_Edges)
                {
                    if (edge != null)
                    {
                        // Filtering for checking
                        if (BaseEdge.GetVertA(edge).generalFlag && BaseEdge.GetVertB(edge).generalFlag)
                        {
                            if (!ignoreThreshold)
                            {
                                if ((BaseVertex.ComputeWorldPosition(BaseEdge.GetVertA(edge)) - BaseVertex.ComputeWorldPosition(BaseEdge.GetVertB(edge))).Length() >= threshold)
                                {
                                    continue;
                                }
                            }
                            edges.Add(edge);
                        }
                    }
                }
                foreach (BaseVertex v in vertices)
                {
                    v.generalFlag = false;
                }
                foreach (BaseEdge edge in edges)
                {
                    if (BaseEdge.ContainedInComponent(edge))
                    {
                        if (!BaseEdge.GetVertA(edge).generalFlag && !BaseEdge.GetVertB(edge).generalFlag) // Not be welded yet
                        {
                            VertexWeldInfo weldInfo = new VertexWeldInfo(vertices, BaseEdge.GetVertA(edge), BaseEdge.GetVertB(edge), allowPivotVertex, massWeld);
                            if (weldInfo.canWeldTogether)
                            {
                                // Welding
                                BaseVertex rstVert = BaseEdge.GetVertA(edge);
                                Weld2Vertices(BaseEdge.GetVertA(edge), BaseEdge.GetVertB(edge), weldInfo, allowPivotVertex, massWeld, false, false, shiftToAvePos, refTargetPos, null, null);
                                rstVert.generalFlag = true;
                                resultFlag = true;
                                loopFlag = true;
                            }
                        }
                    }
                }
                // Candidates not welded away this round carry over to the next one.
                ArrayList unselectedVertices = new ArrayList();
                foreach (BaseVertex v in vertices)
                {
                    if (!v.generalFlag)
                    {
                        unselectedVertices.Add(v);
                    }
                }
                vertices.Clear();
                vertices = unselectedVertices;
                if (!loopFlag || numLoopChecking > 1000)
                {
                    break;
                }
                numLoopChecking++;
            }
            return resultFlag;
        }
        /// <summary>
        /// Welds candidates pairwise by distance: for each unflagged vertex, later unflagged
        /// vertices are scanned, and the first one close enough that also passes validation is
        /// welded with it. generalFlag marks a vertex as done, welded away or without any partner
        /// within threshold. Rounds repeat while welds happen, up to 1002 rounds. With
        /// allowObjectDividing false a pair that shares a neighbour through edges with no polygon
        /// in common is refused.
        /// </summary>
        public static bool WeldVertices_General(ArrayList vertices, float threshold, bool ignoreThreshold, bool allowPivotVertex, bool massWeld, bool allowObjectDividing, bool shiftToAvePos, ReferenceVector3 refTargetPos)
        {
            if (vertices.Count == 0)
            {
                return false;
            }
            // Flags start clear for every candidate, so each one is examined in the first round.
            foreach (BaseVertex v in vertices)
            {
                v.generalFlag = false;
            }

            bool resultFlag = false;
            int numLoopChecking = 0;
            while (true)
            {
                bool loopFlag = false;
                for (int i = 0; i < vertices.Count; i++)
                {
                    BaseVertex vert1 = (BaseVertex)vertices[i];
                    if (!vert1.generalFlag)
                    {
                        bool noClose = true;
                        for (int j = i + 1; j < vertices.Count; j++)
                        {
                            BaseVertex vert2 = (BaseVertex)vertices[j];
                            if (!vert2.generalFlag)
                            {
                                // Filtering for checking
                                if (!ignoreThreshold)
                                {
                                    // World positions are compared, so vertices in components with
                                    // different frames are measured in one space; the distance
                                    // must be strictly below threshold.
                                    Vector3 diff = BaseVertex.ComputeWorldPosition(vert1) - BaseVertex.ComputeWorldPosition(vert2);
                                    if (diff.Length() >= threshold)
                                    {
                                        continue;
                                    }
                                }
                                // noClose turns false as soon as one partner is close enough, even
                                // if validation then refuses the pair, so vert1 stays unflagged
                                // and is examined again next round.
                                noClose = false;
                                VertexWeldInfo weldInfo = new VertexWeldInfo(vertices, vert1, vert2, allowPivotVertex, massWeld);
                                if (weldInfo.canWeldTogether)
                                {
                                    if (!allowObjectDividing)
                                    {
                                        // For each edge e from vert1 to a neighbour other than
                                        // vert2, that neighbour's edges are searched for one
                                        // reaching vert2, closing the path vert1, neighbour,
                                        // vert2. If that edge and e share no polygon on either
                                        // side, the path is not one face and the pair is circled.
                                        // Example: corners of one triangle share the triangle on
                                        // both edges and are not circled.
                                        bool isCircled = false;
                                        foreach (BaseEdge e in BaseVertex.GetEdgeArray(vert1))
                                        {
                                            if (!ReferenceEquals(BaseEdge.GetVertA(e), vert2) && !ReferenceEquals(BaseEdge.GetVertB(e), vert2))
                                            {
                                                foreach (BaseEdge farVertexEdge in BaseVertex.GetEdgeArray(ReferenceEquals(BaseEdge.GetVertA(e), vert1) ? BaseEdge.GetVertB(e) : BaseEdge.GetVertA(e)))
                                                {
                                                    if (ReferenceEquals(BaseEdge.GetVertA(farVertexEdge), vert2) || ReferenceEquals(BaseEdge.GetVertB(farVertexEdge), vert2))
                                                    {
                                                        if (!ReferenceEquals(BaseEdge.GetPolyA(farVertexEdge), BaseEdge.GetPolyA(e)) && 
                                                            !ReferenceEquals(BaseEdge.GetPolyA(farVertexEdge), BaseEdge.GetPolyB(e)) && 
                                                            !ReferenceEquals(BaseEdge.GetPolyB(farVertexEdge), BaseEdge.GetPolyA(e)) && 
                                                            !ReferenceEquals(BaseEdge.GetPolyB(farVertexEdge), BaseEdge.GetPolyB(e)))
                                                        {
                                                            isCircled = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (isCircled)
                                            {
                                                break;
                                            }
                                        }
                                        // A circled pair ends the scan for vert1 this round
                                        // without a weld; vert1 keeps its flag clear, so the
                                        // second pass in WeldVertices can retry it with dividing
                                        // allowed.
                                        if (isCircled) { break; }
                                    }
                                    // Welding
                                    resultFlag = true;
                                    loopFlag = true;
                                    // vert1 is the welding vertex and leaves the component; it is
                                    // flagged before the weld and its scan stops, while vert2
                                    // stays and can join later pairs.
                                    vert1.generalFlag = true;
                                    Weld2Vertices(vert1, vert2, weldInfo, allowPivotVertex, massWeld, false, false, shiftToAvePos, refTargetPos, null, null);
                                    break;
                                }
                            }
                        } // 'for j
                        // A vertex with no partner within threshold is finished for good; a vertex
                        // whose close partners were all refused is left unflagged.
                        if (noClose)
                        {
                            vert1.generalFlag = true;
                        }
                    }
                } // 'for i
                if (!loopFlag || numLoopChecking > 1000)
                {
                    break;
                }
                numLoopChecking++;
            } // 'while
            return resultFlag;
        }
        /// <summary>
        /// Runs the full validation for one pair with no candidate list, so the mass-mode fallback
        /// that counts candidates never applies here.
        /// </summary>
        public static bool Is2VerticesWeldable(BaseVertex vertA, BaseVertex vertB, bool allowPivotVertex, bool massWeld)
        {
            // Null vertices, or the same vertex passed twice, are refused before any validation
            // work.
            if (vertA == null || vertB == null || ReferenceEquals(vertA, vertB))
            {
                return false;
            }
            VertexWeldInfo weldInfo = new VertexWeldInfo(null, vertA, vertB, allowPivotVertex, massWeld);
            return weldInfo.canWeldTogether;
        }
        /// <summary>
        /// Both public overloads pass a null weld info, so validation is built inside the weld;
        /// this one also passes null for the two edge-pair output lists.
        /// </summary>
        public static bool Weld2Vertices(BaseVertex weldingVertex, BaseVertex weldToVertex, bool allowPivotVertex, bool massWeld, bool symmetryWelding, bool assignAttachingSmoothGroup, bool shiftToAvePos, ReferenceVector3 refTargetPos)
        {
            return Weld2Vertices(weldingVertex, weldToVertex, allowPivotVertex, massWeld, symmetryWelding, assignAttachingSmoothGroup, shiftToAvePos, refTargetPos, null, null);
        }
        /// <summary>
        /// When weldingEdgesA is not null, both lists receive each pair of edges merged by the
        /// weld, in matching order, so weldingEdgesB must then be non-null as well.
        /// </summary>
        public static bool Weld2Vertices(BaseVertex weldingVertex, BaseVertex weldToVertex, bool allowPivotVertex, bool massWeld, bool symmetryWelding, bool assignAttachingSmoothGroup, bool shiftToAvePos, ReferenceVector3 refTargetPos, ArrayList weldingEdgesA, ArrayList weldingEdgesB)
        {
            return Weld2Vertices(weldingVertex, weldToVertex, null, allowPivotVertex, massWeld, symmetryWelding, assignAttachingSmoothGroup, shiftToAvePos, refTargetPos, weldingEdgesA, weldingEdgesB);
        }
        /// <summary>
        /// Merges weldingVertex into weldToVertex and returns false only when either is null or
        /// validation refuses. Work runs in a fixed order: normal flags, polygon and edge
        /// relinking, removal of the welding vertex, collapse of shared edges, merging of edge
        /// pairs with removal of the polygons between them, smoothing and attaching group transfer,
        /// final position, then symmetry flags. The welding vertex's group records are still read
        /// after it leaves the component.
        /// </summary>
        private static bool Weld2Vertices(BaseVertex weldingVertex, BaseVertex weldToVertex, VertexWeldInfo weldInfo, bool allowPivotVertex, bool massWeld, bool symmetryWelding, bool assignAttachingSmoothGroup, bool shiftToAvePos, ReferenceVector3 refTargetPos, ArrayList weldingEdgesA, ArrayList weldingEdgesB)
        {
            if (weldingVertex == null || weldToVertex == null)
            {
                return false;
            }
            if (weldInfo == null)
            {
                // Public callers get their validation built here with no candidate list; internal
                // callers that already validated pass their own info, so the checks are not run
                // twice.
                weldInfo = new VertexWeldInfo(null, weldingVertex, weldToVertex, allowPivotVertex, massWeld);
            }
            if (!weldInfo.canWeldTogether)
            {
                return false;
            }
            // Removals go through c, and c's arrays are also indexed with weldToVertex's index, so
            // the two vertices are expected to be in the same component.
            BaseComponent c = weldingVertex.component;
            BasePolygon fakePoly = null;
            ArrayList commonEdges = null;
            ArrayList bridgePolysA = null;
            if (weldInfo.commonEdges != null)
            {
                commonEdges = weldInfo.bridgePolysA;
                bridgePolysA = weldInfo.bridgePolysA;
            }
            // Target position in weldToVertex's local frame, used here only to judge how far each
            // vertex moves; the real move happens at the end. A world-space refTargetPos is
            // brought in through the inverse of the combined frame matrix; otherwise shiftToAvePos
            // takes the midpoint, and by default the target stays where it is.
            Vector3 toPos = weldToVertex.component.ar_VertexGeometryInfos[weldToVertex.vertexIndexInArray].vPos_XXX;
            if (refTargetPos != null)
            {
                toPos = Vector3.TransformCoordinate(refTargetPos.v, Matrix.Invert(weldToVertex.component.frame.CombinedTransformationMatrix));
            }
            else if (shiftToAvePos)
            {
                toPos = 0.5f * (weldToVertex.component.ar_VertexGeometryInfos[weldToVertex.vertexIndexInArray].vPos_XXX + weldingVertex.component.ar_VertexGeometryInfos[weldingVertex.vertexIndexInArray].vPos_XXX);
            }
            // Re-compute two vertices normal
            for (int i = 0; i < 2; i++)
            {
                // Each of the two vertices is handled only if it has a smoothing record. Its move
                // to toPos and its longest adjacent edge are both measured as the largest absolute
                // coordinate difference. Neighbours get normal-modify flags when the move exceeds
                // 0.1% of that edge: with a longest edge of 2.0 the limit is 0.002, so a move of
                // 0.01 flags them.
                BaseVertex v = (i == 0) ? weldingVertex : weldToVertex;
                // Re-compute normal of this vertex and its surrounding vertices when the position has been modifed a little bit
                if (v.vertexSmoothGroupInfoRecord != null)
                {
                    v.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                    Vector3 vPos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                    Vector3 dVPos = toPos - vPos;
                    float deltalLenSquared = System.Math.Max(System.Math.Abs(dVPos.X), System.Math.Max(System.Math.Abs(dVPos.Y), System.Math.Abs(dVPos.Z)));
                    // A vertex with no edges keeps this at Single.MinValue, so any move passes the
                    // test that follows.
                    float maxDLenSquared = System.Single.MinValue;
                    foreach (BaseEdge e in BaseVertex.GetEdgeArray(v))
                    {
                        BaseVertex vA = BaseEdge.GetVertA(e);
                        BaseVertex vB = BaseEdge.GetVertB(e);
                        BaseVertex neighbourV = !ReferenceEquals(vA, v) ? vA : vB;
                        Vector3 edgeDelta = vPos - neighbourV.component.ar_VertexGeometryInfos[neighbourV.vertexIndexInArray].vPos_XXX;
                        float edgeDeltaLen = System.Math.Max(System.Math.Abs(edgeDelta.X), System.Math.Max(System.Math.Abs(edgeDelta.Y), System.Math.Abs(edgeDelta.Z)));
                        if (maxDLenSquared < edgeDeltaLen)
                        {
                            maxDLenSquared = edgeDeltaLen;
                        }
                    }
                    if (deltalLenSquared > 0.001f * maxDLenSquared)
                    {
                        BaseVertex.SetSurroundingVerticesNormalModifyFlags(v);
                    }
                }
            }
            // Replace vert in polygons and edges/PolyVerts
            foreach (BasePolygon poly in BaseVertex.GetAllPolysFromSmoothGroups(weldingVertex))
            {
                // When the vertices share edges, polygons found in bridgePolysA keep weldingVertex
                // in their vertex lists here; they sit on shared edges and are handled by the
                // shared-edge step below.
                if (weldInfo.commonEdges != null && (commonEdges.Contains(poly) || bridgePolysA.Contains(poly)))
                {
                    continue;
                }
                // Every other polygon of the welding vertex now names weldToVertex in its vertex
                // list.
                BasePolygon.ReplaceVertex(poly, weldingVertex, weldToVertex);
            }
            // Re-link all edges of weldingVertex to weldToVertex
            foreach (BaseEdge edgeInWeldingVert in BaseVertex.GetEdgeArray(weldingVertex))
            {
                // Shared edges are not relinked, because they would then run from weldToVertex to
                // itself; they are unlinked and deleted in the shared-edge step.
                if (weldInfo.commonEdges != null && weldInfo.commonEdges.Contains(edgeInWeldingVert))
                {
                    continue;
                }
                // Link from edgeInWeldingVert to weldToVertex
                if(ReferenceEquals(BaseEdge.GetVertA(edgeInWeldingVert), weldingVertex))
                {
                    edgeInWeldingVert.component.ar_EdgeGeometryInfos[edgeInWeldingVert.edgeIndexInArray].vertA = weldToVertex.vertexIndexInArray;
                }
                else
                {
                    edgeInWeldingVert.component.ar_EdgeGeometryInfos[edgeInWeldingVert.edgeIndexInArray].vertB= weldToVertex.vertexIndexInArray;
                }
                // Link from weldToVertex to edgeInWeldingVert
                BaseVertex.AddEdge(weldToVertex, edgeInWeldingVert);
            }

            // Move corresponded Symmetry to new welded vertex if need
            if (!weldingVertex.component.ar_VertexSymmetryInfos[weldingVertex.vertexIndexInArray].symmetryNone && weldingVertex.component.ar_VertexSymmetryInfos[weldingVertex.vertexIndexInArray].symmetryCenter)
            {
                weldingVertex.component.ar_VertexSymmetryInfos[weldToVertex.vertexIndexInArray].symmetryCenter = true;
            }
            // The welding vertex's position is saved before it leaves the component, because the
            // midpoint at the end needs it.
            Vector3 vPosWeldingVertOrigin = c.ar_VertexGeometryInfos[weldingVertex.vertexIndexInArray].vPos_XXX;
            // Remove welding vertex
            c.RemoveVertexFromArray(weldingVertex);
            // Handle commonEdges in polygon if need
            ArrayList bridgePolys = new ArrayList();
            if (weldInfo.commonEdges != null)
            {
                // Each shared edge is unlinked from weldToVertex and taken out of the polygons on
                // both sides that have more than three edges, whose vertex lists are then rebuilt
                // from their edges, so a quad becomes a triangle. Triangles on a shared edge are
                // left to the edge-pair step, which removes them. The shared edge itself then
                // leaves the component.
                for (int i = 0; i < weldInfo.commonEdges.Count; i++)
                {
                    BaseEdge commonEdge = (BaseEdge)weldInfo.commonEdges[i];
                    BaseVertex.RemoveEdge(weldToVertex, commonEdge);
                    BasePolygon bridgePolyA = (BasePolygon)weldInfo.bridgePolysA[i];
                    if (bridgePolyA != null)
                    {
                        if (bridgePolyA.component.ar_PolyEdgeInfos[bridgePolyA.polyIndexInArray].numEdges_XXX > 3)
                        {
                            BasePolygon.RemoveEdge(bridgePolyA, commonEdge);
                            BasePolygon.SetVerticesBaseOnEdges(bridgePolyA);
                        }
                    }
                    BasePolygon bridgePolyB = (BasePolygon)weldInfo.bridgePolysB[i];
                    if (bridgePolyB != null)
                    {
                        if (bridgePolyB.component.ar_PolyEdgeInfos[bridgePolyB.polyIndexInArray].numEdges_XXX > 3)
                        {
                            BasePolygon.RemoveEdge(bridgePolyB, commonEdge);
                            BasePolygon.SetVerticesBaseOnEdges(bridgePolyB);
                        }
                    }
                    c.RemoveEdgeFromArray(commonEdge);
                }
            }
            ArrayList polyAList = new ArrayList();
            ArrayList polyBList = new ArrayList();
            Hashtable vertPolySingleItemHT = new Hashtable();
            // Both edges of a pair reach the same far vertex; after the relinking above, the end
            // of either edge that is not weldToVertex is that far vertex. Each pair is merged into
            // eB: eA is deleted, and the polygon that lay beyond eA is attached to eB.
            if (weldInfo.weldingEdgesA != null && weldInfo.weldingEdgesA.Count > 0)
            {
                for (int i = 0; i < weldInfo.weldingEdgesA.Count; i++)
                {
                    BaseEdge eA = (BaseEdge)weldInfo.weldingEdgesA[i];
                    BaseEdge eB = (BaseEdge)weldInfo.weldingEdgesB[i];
                    if (weldingEdgesA != null)
                    {
                        // Output lists, when supplied, receive the pair before any change to it.
                        weldingEdgesA.Add(eA);
                        weldingEdgesB.Add(eB);
                    }
                    // bridgePoly is a polygon lying on both edges of the pair, the triangle
                    // between them when one exists, and stays null otherwise.
                    BasePolygon bridgePoly = null;
                    // AtoB
                    if (BaseEdge.GetPolyA(eA) != null && 
                        (ReferenceEquals(BaseEdge.GetPolyA(eA),BaseEdge.GetPolyA(eB)) || 
                        ReferenceEquals(BaseEdge.GetPolyA(eA),BaseEdge.GetPolyB(eB))))
                    {
                        bridgePoly = BaseEdge.GetPolyA(eA);
                    }
                    else if (BaseEdge.GetPolyB(eA) != null && 
                        (ReferenceEquals(BaseEdge.GetPolyB(eA), BaseEdge.GetPolyA(eB)) || 
                        ReferenceEquals(BaseEdge.GetPolyB(eA),BaseEdge.GetPolyB(eB))))
                    {
                        bridgePoly = BaseEdge.GetPolyB(eA);
                    }
                    // polyA and polyB are the polygons on the far side of eA and eB from the
                    // bridge. Example: for triangle W-T-F with quad Q1 beyond W-F and quad Q2
                    // beyond T-F, bridgePoly is the triangle, polyA is Q1 and polyB is Q2.
                    BasePolygon polyA = (!ReferenceEquals(BaseEdge.GetPolyA(eA), bridgePoly)) ? BaseEdge.GetPolyA(eA) : BaseEdge.GetPolyB(eA);
                    BasePolygon polyB = (!ReferenceEquals(BaseEdge.GetPolyA(eB), bridgePoly)) ? BaseEdge.GetPolyA(eB) : BaseEdge.GetPolyB(eB);
                    // Only pairs with polygons on both outer sides are recorded for the smoothing
                    // merge near the end. When both edges end at the same far vertex, that
                    // vertex's entry stores polyA, polyB and the bridge, in that order, for the
                    // per-vertex smoothing step.
                    if (polyA != null && polyB != null)
                    {
                        polyAList.Add(polyA);
                        polyBList.Add(polyB);

                        BaseVertex vertTwin1 = (!ReferenceEquals(BaseEdge.GetVertA(eA), weldToVertex)) ? BaseEdge.GetVertA(eA) : BaseEdge.GetVertB(eA); // This vert from welded edge
                        BaseVertex vertTwin2 = (!ReferenceEquals(BaseEdge.GetVertA(eB), weldToVertex)) ? BaseEdge.GetVertA(eB) : BaseEdge.GetVertB(eB); // This vert from welded edge
                        // If both welded edges end at the same vertex, we should record vertex/poly here and process it later
                        if (ReferenceEquals(vertTwin1, vertTwin2))
                        {
                            ArrayList items = new ArrayList();
                            items.Add(polyA);
                            items.Add(polyB);
                            items.Add(bridgePoly);
                            vertPolySingleItemHT[vertTwin1] = items;
                        }
                    }
                    // Replace polyA, polyB with new items
                    if (ReferenceEquals(BaseEdge.GetPolyA(eB) ,bridgePoly))
                    {
                        // eB takes polyA on the side that held the bridge polygon, or on its empty
                        // side when there is no bridge, so after eA is gone eB separates polyA
                        // from polyB.
                        BaseEdge.SetPolyA(eB, polyA);
                    }
                    else
                    {
                        BaseEdge.SetPolyB(eB, polyA);
                    }
                    // Replace edge index of polyA with new item
                    if (polyA != null)
                    {
                        // polyA's edge list still names eA; the first slot holding eA's index is
                        // switched to eB's, searching edge0 to edge3 and then edgesExtended from
                        // slot 4, and the search stops at the first hit.
                        bool foundIt = false;
                        for (int j = 0; j < polyA.component.ar_PolyEdgeInfos[polyA.polyIndexInArray].numEdges_XXX; j++)
                        {
                            switch (j)
                            {
                                case 0:
                                    if (polyA.component.ar_PolyEdgeInfos[polyA.polyIndexInArray].edge0 == eA.edgeIndexInArray)
                                    {
                                        polyA.component.ar_PolyEdgeInfos[polyA.polyIndexInArray].edge0 = eB.edgeIndexInArray;
                                        foundIt = true;
                                    }
                                    break;
                                case 1:
                                    if (polyA.component.ar_PolyEdgeInfos[polyA.polyIndexInArray].edge1 == eA.edgeIndexInArray)
                                    {
                                        polyA.component.ar_PolyEdgeInfos[polyA.polyIndexInArray].edge1 = eB.edgeIndexInArray;
                                        foundIt = true;
                                    }
                                    break;
                                case 2:
                                    if (polyA.component.ar_PolyEdgeInfos[polyA.polyIndexInArray].edge2 == eA.edgeIndexInArray)
                                    {
                                        polyA.component.ar_PolyEdgeInfos[polyA.polyIndexInArray].edge2 = eB.edgeIndexInArray;
                                        foundIt = true;
                                    }
                                    break;
                                case 3:
                                    if (polyA.component.ar_PolyEdgeInfos[polyA.polyIndexInArray].edge3 == eA.edgeIndexInArray)
                                    {
                                        polyA.component.ar_PolyEdgeInfos[polyA.polyIndexInArray].edge3 = eB.edgeIndexInArray;
                                        foundIt = true;
                                    }
                                    break;
                                default:
                                    if (polyA.component.ar_PolyEdgeInfos[polyA.polyIndexInArray].edgesExtended[j - 4] == eA.edgeIndexInArray)
                                    {
                                        polyA.component.ar_PolyEdgeInfos[polyA.polyIndexInArray].edgesExtended[j - 4] = eB.edgeIndexInArray;
                                        foundIt = true;
                                    }
                                    break;
                            } // 'switch
                            if (foundIt)
                            {
                                break;
                            }
                        } // 'for j
                    } // 'if (polyA != null)
                    // Handle poly: Remove bridgePoly
                    if (bridgePoly != null)
                    {
                        // The bridge polygon is dropped from the far vertex's smoothing and
                        // attaching groups, and that vertex's attaching smooth groups are
                        // reassigned; the polygon itself is only queued here and leaves the
                        // component after the group transfer.
                        BaseVertex vertRemain = (!ReferenceEquals(BaseEdge.GetVertA(eB), weldToVertex)) ? BaseEdge.GetVertA(eB) : BaseEdge.GetVertB(eB);
                        RemoveVertexPolysForWelding(vertRemain, bridgePoly);
                        BaseVertex.AssignAttachingSmoothGroup(vertRemain);
                        bridgePolys.Add(bridgePoly);
                        fakePoly = bridgePoly;
                    }
                    // Selection status
                    if (eA.selected)
                    {
                        // A selected eA passes its selection to eB, the edge that survives the
                        // merge.
                        eB.selected = true;
                    }
                    // eA is unlinked from both its end vertices before it leaves the component, so
                    // no vertex edge list keeps a reference to it.
                    BaseVertex.RemoveEdge(BaseEdge.GetVertA(eA), eA);
                    BaseVertex.RemoveEdge(BaseEdge.GetVertB(eA), eA);
                    c.RemoveEdgeFromArray(eA);
                }
            }
            bool onlySmoothingNoFancy = false;

            // Attaching groups of both vertices are filled from their smoothing groups before
            // groups are compared; a group 0 still without a polygon index array then gets one
            // built from smoothGroup0.
            BaseVertex.FillAttachingGroupPolyArrayListFromSmoothGroup(weldingVertex);
            BaseVertex.FillAttachingGroupPolyArrayListFromSmoothGroup(weldToVertex);
            if (!onlySmoothingNoFancy)
            {
                if (weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].attachingGroup0.polysExtended == null)
                {
                    weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].attachingGroup0.polysExtended = VertexSmoothGroup.GetPolyIndexArray(weldingVertex.component, ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroup0);
                }
                if (weldToVertex.component.ar_VertexAttachingGroupInfos[weldToVertex.vertexIndexInArray].attachingGroup0.polysExtended == null)
                {
                    weldToVertex.component.ar_VertexAttachingGroupInfos[weldToVertex.vertexIndexInArray].attachingGroup0.polysExtended = VertexSmoothGroup.GetPolyIndexArray(weldToVertex.component, ref weldToVertex.component.ar_VertexSmoothGroupInfos[weldToVertex.vertexIndexInArray].smoothGroup0);
                }
            }
            // Symmetry welding adds, next to each polygon in each of weldToVertex's smoothing
            // groups, that polygon's splitPoly, then copies every attaching group of the welding
            // vertex across and reassigns weldToVertex's attaching smooth groups.
            if (symmetryWelding)
            {
                // Welded-to vertex
                for (int i = 0; i < weldToVertex.component.ar_VertexSmoothGroupInfos[weldToVertex.vertexIndexInArray].numSmoothGroups; i++)
                {
                    ArrayList polys = null;
                    if (i == 0)
                    {
                        polys = new ArrayList();
                        foreach (BasePolygon poly in VertexSmoothGroup.GetPolyArray(weldToVertex.component, ref weldToVertex.component.ar_VertexSmoothGroupInfos[weldToVertex.vertexIndexInArray].smoothGroup0))
                        {
                            polys.Add(poly);
                            polys.Add(poly.splitPoly);
                        }
                        VertexSmoothGroup.AssignPolys(ref weldToVertex.component.ar_VertexSmoothGroupInfos[weldToVertex.vertexIndexInArray].smoothGroup0, polys);
                    }
                    else
                    {
                        polys = new ArrayList();
                        foreach (BasePolygon poly in VertexSmoothGroup.GetPolyArray(weldToVertex.component, ref weldToVertex.component.ar_VertexSmoothGroupInfos[weldToVertex.vertexIndexInArray].smoothGroupsExtended[i - 1]))
                        {
                            polys.Add(poly);
                            polys.Add(poly.splitPoly);
                        }
                        VertexSmoothGroup.AssignPolys(ref weldToVertex.component.ar_VertexSmoothGroupInfos[weldToVertex.vertexIndexInArray].smoothGroupsExtended[i - 1], polys);
                    }
                }
                // Copy weldingVertex's attaching groups to weldToVertex
                VertexAttachingGroup[] weldingVertexGroups;
                weldingVertexGroups = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray]);
                BaseVertex.AddAttachingGroups(weldToVertex, weldingVertexGroups);
                BaseVertex.AssignAttachingSmoothGroup(weldToVertex);
            }
            else
            {
                // Outside symmetry mode, smoothing is later merged whole at weldToVertex for
                // organic holders, and also when both vertices have one smoothing group each and
                // share an edge.
                bool forceToAttachingSmoothGroup = false;
                if (weldToVertex.component != null && weldToVertex.component.characterHolder != null && weldToVertex.component.characterHolder.isOrganicType)
                {
                    forceToAttachingSmoothGroup = true;
                }
                else if (weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].numSmoothGroups == 1 &&
                    weldToVertex.component.ar_VertexSmoothGroupInfos[weldToVertex.vertexIndexInArray].numSmoothGroups == 1 && weldInfo.commonEdges != null)
                {
                    forceToAttachingSmoothGroup = true;
                }

                // When the vertices share edges, each polygon still on a shared edge joins groups:
                // the welding vertex's group holding it is poured into weldToVertex's group
                // holding it and then emptied. Bridge polygons are flagged and left out of what is
                // poured. Smoothing groups and attaching groups are joined in two separate
                // searches.
                if (weldInfo.commonEdges != null)
                {
                    foreach (BasePolygon poly in BaseVertex.GetAllPolysFromSmoothGroups(weldingVertex))
                    {
                        poly.generalFlag = false; // Clear general flag of these polys for checking from next piece of code
                    }
                    foreach (BasePolygon poly in weldInfo.bridgePolysA) // We are not going to join them into smoothing group, but we will recognize it
                    {
                        if (poly != null)
                        {
                            poly.generalFlag = true;
                        }
                    }
                    foreach (BasePolygon poly in weldInfo.bridgePolysB) // We are not going to join them into smoothing group, but we will recognize it
                    {
                        if (poly != null)
                        {
                            poly.generalFlag = true;
                        }
                    }
                    for (int i = 0; i < weldInfo.commonEdges.Count; i++)
                    {
                        BaseEdge commonEdge = (BaseEdge)weldInfo.commonEdges[i];
                        for (int j = 0; j < 2; j++)
                        {
                            BasePolygon inTwinPolyA;
                            if (j == 0)
                            {
                                inTwinPolyA = BaseEdge.GetPolyA(commonEdge);
                            }
                            else
                            {
                                inTwinPolyA = BaseEdge.GetPolyB(commonEdge);
                            }
                            // A null side means that side of the shared edge is open and there is
                            // nothing to join.
                            if (inTwinPolyA != null) // Not converted into bridge ploy
                            {
                                bool foundIt = false;
                                // k walks weldToVertex's smoothing groups and mm the welding
                                // vertex's; the first k whose group holds the polygon is matched
                                // with the first mm whose group also holds it, and both loops stop
                                // once a match is poured.
                                for (int k = 0; k < weldToVertex.component.ar_VertexSmoothGroupInfos[weldToVertex.vertexIndexInArray].numSmoothGroups; k++)
                                {
                                    if (k == 0)
                                    {
                                        if (VertexSmoothGroup.ContainsPoly(ref weldToVertex.component.ar_VertexSmoothGroupInfos[weldToVertex.vertexIndexInArray].smoothGroup0, inTwinPolyA))
                                        {
                                            for (int mm = 0; mm < weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].numSmoothGroups; mm++)
                                            {
                                                if (mm == 0)
                                                {
                                                    if (VertexSmoothGroup.ContainsPoly(ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroup0, inTwinPolyA))
                                                    {
                                                        foundIt = true;
                                                        ArrayList polysInSameGroup = new ArrayList();
                                                        foreach (BasePolygon poly in VertexSmoothGroup.GetPolyArray(weldingVertex.component, ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroup0))
                                                        {
                                                            if (!poly.generalFlag) // Not in bridgePolys
                                                            {
                                                                polysInSameGroup.Add(poly);
                                                            }
                                                        }
                                                        // Polygons are added to the target group before the
                                                        // source group is cleared, so the list built just
                                                        // above is the only copy in between.
                                                        VertexSmoothGroup.AddPolys(ref weldToVertex.component.ar_VertexSmoothGroupInfos[weldToVertex.vertexIndexInArray].smoothGroup0, polysInSameGroup);
                                                        VertexSmoothGroup.ClearPolys(ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroup0);
                                                    }
                                                }
                                                else
                                                {
                                                    if (VertexSmoothGroup.ContainsPoly(ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroupsExtended[mm - 1], inTwinPolyA))
                                                    {
                                                        foundIt = true;
                                                        ArrayList polysInSameGroup = new ArrayList();
                                                        foreach (BasePolygon poly in VertexSmoothGroup.GetPolyArray(weldingVertex.component, ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroupsExtended[mm - 1]))
                                                        {
                                                            if (!poly.generalFlag) // Not in bridgePolys
                                                            {
                                                                polysInSameGroup.Add(poly);
                                                            }
                                                        }
                                                        VertexSmoothGroup.AddPolys(ref weldToVertex.component.ar_VertexSmoothGroupInfos[weldToVertex.vertexIndexInArray].smoothGroup0, polysInSameGroup);
                                                        VertexSmoothGroup.ClearPolys(ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroupsExtended[mm - 1]);
                                                    }
                                                }
                                                if (foundIt)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (VertexSmoothGroup.ContainsPoly(ref weldToVertex.component.ar_VertexSmoothGroupInfos[weldToVertex.vertexIndexInArray].smoothGroupsExtended[k - 1], inTwinPolyA))
                                        {
                                            for (int mm = 0; mm < weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].numSmoothGroups; mm++)
                                            {
                                                if (mm == 0)
                                                {
                                                    if (VertexSmoothGroup.ContainsPoly(ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroup0, inTwinPolyA))
                                                    {
                                                        foundIt = true;
                                                        ArrayList polysInSameGroup = new ArrayList();
                                                        foreach (BasePolygon poly in VertexSmoothGroup.GetPolyArray(weldingVertex.component, ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroup0))
                                                        {
                                                            if (!poly.generalFlag) // Not in bridgePolys
                                                            {
                                                                polysInSameGroup.Add(poly);
                                                            }
                                                        }
                                                        VertexSmoothGroup.AddPolys(ref weldToVertex.component.ar_VertexSmoothGroupInfos[weldToVertex.vertexIndexInArray].smoothGroupsExtended[k - 1], polysInSameGroup);
                                                        VertexSmoothGroup.ClearPolys(ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroup0);
                                                    }
                                                }
                                                else
                                                {
                                                    if (VertexSmoothGroup.ContainsPoly(ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroupsExtended[mm - 1], inTwinPolyA))
                                                    {
                                                        foundIt = true;
                                                        ArrayList polysInSameGroup = new ArrayList();
                                                        foreach (BasePolygon poly in VertexSmoothGroup.GetPolyArray(weldingVertex.component, ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroupsExtended[mm - 1]))
                                                        {
                                                            if (!poly.generalFlag) // Not in bridgePolys
                                                            {
                                                                polysInSameGroup.Add(poly);
                                                            }
                                                        }
                                                        VertexSmoothGroup.AddPolys(ref weldToVertex.component.ar_VertexSmoothGroupInfos[weldToVertex.vertexIndexInArray].smoothGroupsExtended[k - 1], polysInSameGroup);
                                                        VertexSmoothGroup.ClearPolys(ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroupsExtended[mm - 1]);
                                                    }
                                                }
                                                if (foundIt)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (foundIt)
                                    {
                                        break;
                                    }
                                } // 'for k
                                if (!onlySmoothingNoFancy)
                                {
                                    bool foundInAttachingGroup = false;
                                    // The attaching-group search mirrors the smoothing one: a
                                    // matching pair of groups holding the polygon is found, the
                                    // welding vertex's non-bridge polygons are added to
                                    // weldToVertex's group, and the welding group is set to an
                                    // empty array.
                                    for (int k = 0; k < weldToVertex.component.ar_VertexAttachingGroupInfos[weldToVertex.vertexIndexInArray].numAttachingGroups; k++)
                                    {
                                        if (k == 0)
                                        {
                                            if (VertexAttachingGroup.ContainsPoly(ref weldToVertex.component.ar_VertexAttachingGroupInfos[weldToVertex.vertexIndexInArray].attachingGroup0, inTwinPolyA))
                                            {
                                                for (int mm = 0; mm < weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].numAttachingGroups; mm++)
                                                {
                                                    bool foundVert = false;
                                                    if (mm == 0)
                                                    {
                                                        if (VertexAttachingGroup.ContainsPoly(ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].attachingGroup0, inTwinPolyA))
                                                        {
                                                            BasePolygon[] polysInSameGroup = VertexAttachingGroup.GetPolyArray(weldingVertex.component, ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroup0, ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].attachingGroup0);
                                                            ArrayList inGroupPolyList = new ArrayList();
                                                            foreach (BasePolygon poly in polysInSameGroup)
                                                            {
                                                                if (!poly.generalFlag)
                                                                {
                                                                    inGroupPolyList.Add(poly);
                                                                }
                                                            }
                                                            VertexAttachingGroup.AddPolys(ref weldToVertex.component.ar_VertexAttachingGroupInfos[weldToVertex.vertexIndexInArray].attachingGroup0, inGroupPolyList);
                                                            VertexAttachingGroup.AssignPolys(ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].attachingGroup0, new BasePolygon[0]);
                                                            foundVert = true;
                                                        }
                                                    }
                                                    else if (VertexAttachingGroup.ContainsPoly(ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].attachingGroupsExtended[mm - 1], inTwinPolyA))
                                                    {
                                                        BasePolygon[] polysInSameGroup = VertexAttachingGroup.GetPolyArray(weldingVertex.component, ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].attachingGroupsExtended[mm - 1]);
                                                        ArrayList inGroupPolyList = new ArrayList();
                                                        foreach (BasePolygon poly in polysInSameGroup)
                                                        {
                                                            if (!poly.generalFlag)
                                                            {
                                                                inGroupPolyList.Add(poly);
                                                            }
                                                        }
                                                        VertexAttachingGroup.AddPolys(ref weldToVertex.component.ar_VertexAttachingGroupInfos[weldToVertex.vertexIndexInArray].attachingGroup0, inGroupPolyList);
                                                        VertexAttachingGroup.AssignPolys(ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].attachingGroupsExtended[mm - 1], new BasePolygon[0]);
                                                        foundVert = true;
                                                    }

                                                    if (foundVert)
                                                    {
                                                        foundInAttachingGroup = true;
                                                    }

                                                    if (foundVert)
                                                    {
                                                        break;
                                                    }
                                                } // 'for mm
                                            } // 'if contain poly
                                        } // 'if k == 0
                                        else if (VertexAttachingGroup.ContainsPoly(ref weldToVertex.component.ar_VertexAttachingGroupInfos[weldToVertex.vertexIndexInArray].attachingGroupsExtended[k - 1], inTwinPolyA))
                                        {
                                            for (int mm = 0; mm < weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].numAttachingGroups; mm++)
                                            {
                                                bool foundVert = false;
                                                if (mm == 0)
                                                {
                                                    if (VertexAttachingGroup.ContainsPoly(ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].attachingGroup0, inTwinPolyA))
                                                    {
                                                        BasePolygon[] polysInSameGroup = VertexAttachingGroup.GetPolyArray(weldingVertex.component, ref weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroup0, ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].attachingGroup0);
                                                        ArrayList inGroupPolyList = new ArrayList();
                                                        foreach (BasePolygon poly in polysInSameGroup)
                                                        {
                                                            if (!poly.generalFlag)
                                                            {
                                                                inGroupPolyList.Add(poly);
                                                            }
                                                        }
                                                        VertexAttachingGroup.AddPolys(ref weldToVertex.component.ar_VertexAttachingGroupInfos[weldToVertex.vertexIndexInArray].attachingGroupsExtended[k - 1], inGroupPolyList);
                                                        VertexAttachingGroup.AssignPolys(ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].attachingGroup0, new BasePolygon[0]);
                                                        foundVert = true;
                                                    }
                                                }
                                                else if (VertexAttachingGroup.ContainsPoly(ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].attachingGroupsExtended[mm - 1], inTwinPolyA))
                                                {
                                                    BasePolygon[] polysInSameGroup = VertexAttachingGroup.GetPolyArray(weldingVertex.component, ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].attachingGroupsExtended[mm - 1]);
                                                    ArrayList inGroupPolyList = new ArrayList();
                                                    foreach (BasePolygon poly in polysInSameGroup)
                                                    {
                                                        if (!poly.generalFlag)
                                                        {
                                                            inGroupPolyList.Add(poly);
                                                        }
                                                    }
                                                    VertexAttachingGroup.AddPolys(ref weldToVertex.component.ar_VertexAttachingGroupInfos[weldToVertex.vertexIndexInArray].attachingGroupsExtended[k - 1], inGroupPolyList);
                                                    VertexAttachingGroup.AssignPolys(ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray].attachingGroupsExtended[mm - 1], new BasePolygon[0]);
                                                    foundVert = true;
                                                }

                                                if (foundVert)
                                                {
                                                    foundInAttachingGroup = true;
                                                }

                                                if (foundVert)
                                                {
                                                    break;
                                                }
                                            } // 'for mm
                                        } // 'if k != 0
                                        if (foundInAttachingGroup)
                                        {
                                            break;
                                        }
                                    } // 'for k
                                } // 'if !onlySmoothingNoFancy
                                // If no pair of smoothing groups held the polygon, it is removed
                                // from every group of the welding vertex instead, so that vertex's
                                // groups carry nothing for it into the merge below.
                                if (!foundIt)
                                {
                                    // Remove inTwinPolyA from weldingVertex
                                    RemoveVertexPolysForWelding2(weldingVertex, inTwinPolyA);
                                }
                            }
                        } // 'for j
                    } // 'for i
                } // 'if weldInfo.commonEdges != null

                // Remove deleted bridgePolys from weldingVertex and weldToVertex
                foreach (BasePolygon bridgePoly in bridgePolys)
                {
                    // Bridge polygons are removed from both vertices' groups before they leave the
                    // component, so no group entry refers to a deleted polygon.
                    RemoveVertexPolysForWelding2(weldingVertex, bridgePoly);
                    RemoveVertexPolysForWelding2(weldToVertex, bridgePoly);
                }

                foreach (BasePolygon bridgePoly in bridgePolys)
                {
                    c.RemovePolyFromArray(bridgePoly);
                }
                // Every smoothing group still non-empty on the welding vertex after the transfers
                // is appended to weldToVertex as a group of its own; groups emptied above are
                // skipped.
                ArrayList removedPolyHTGroups = new ArrayList();
                for (int i = 0; i < weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].numSmoothGroups; i++)
                {
                    if (i == 0)
                    {
                        if (weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroup0.numPolys > 0)
                        {
                            removedPolyHTGroups.Add(weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroup0);
                        }
                    }
                    else
                    {
                        if (weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroupsExtended[i - 1].numPolys > 0)
                        {
                            removedPolyHTGroups.Add(weldingVertex.component.ar_VertexSmoothGroupInfos[weldingVertex.vertexIndexInArray].smoothGroupsExtended[i - 1]);
                        }
                    }
                }
                BaseVertex.AddSmoothGroups(weldToVertex, removedPolyHTGroups);
                if (onlySmoothingNoFancy)
                {
                    BaseVertex.Set1Vsg1VagVertexAttachingStates(weldToVertex);
                }
                else
                {
                    // If weldToVertex has a single attaching group and every attaching group of
                    // the welding vertex has the same u and v within 0.00001, the welding vertex's
                    // polygons not already listed are added to that one group. Otherwise each
                    // attaching group of the welding vertex that lists polygons is appended as a
                    // separate group.
                    bool adjusted = false;
                    if (weldToVertex.component.ar_VertexAttachingGroupInfos[weldToVertex.vertexIndexInArray].numAttachingGroups == 1)
                    {
                        float u = weldToVertex.component.ar_VertexAttachingGroupInfos[weldToVertex.vertexIndexInArray].attachingGroup0.u;
                        float v = weldToVertex.component.ar_VertexAttachingGroupInfos[weldToVertex.vertexIndexInArray].attachingGroup0.v;
                        bool allMatchSingleGroupUV = true;
                        foreach (VertexAttachingGroup vag in VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray]))
                        {
                            if (System.Math.Abs(vag.u - u) > 0.00001f || System.Math.Abs(vag.v - v) > 0.00001f)
                            {
                                allMatchSingleGroupUV = false;
                                break;
                            }
                        }
                        // If all atachingGroups are A(u, v), we may convert them simply to a big attaching group
                        if (allMatchSingleGroupUV)
                        {
                            ArrayList allWeldingVertexPolys = BaseVertex.GetAllPolysFromAttachingGroups(weldingVertex);
                            ArrayList allWeldToVertexPolys = BaseVertex.GetAllPolysFromAttachingGroups(weldToVertex);
                            ArrayList weldingVertexPolys = new ArrayList();
                            foreach (BasePolygon poly in allWeldingVertexPolys)
                            {
                                if (!allWeldToVertexPolys.Contains(poly)) // Add non-redundent poly to group
                                {
                                    weldingVertexPolys.Add(poly);
                                }
                            }
                            VertexAttachingGroup.AddPolys(ref weldToVertex.component.ar_VertexAttachingGroupInfos[weldToVertex.vertexIndexInArray].attachingGroup0, weldingVertexPolys);
                            adjusted = true;
                        }
                    }
                    if (!adjusted)
                    {
                        ArrayList nonEmptyWeldingGroups = new ArrayList();
                        foreach (VertexAttachingGroup vag in VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref weldingVertex.component.ar_VertexAttachingGroupInfos[weldingVertex.vertexIndexInArray]))
                        {
                            if (vag.polysExtended != null && vag.polysExtended.Length > 0)
                            {
                                nonEmptyWeldingGroups.Add(vag);
                            }
                        }
                        BaseVertex.AddAttachingGroups(weldToVertex, nonEmptyWeldingGroups);
                    }

                    // Merge polys into single one
                    if (forceToAttachingSmoothGroup)
                    {
                        BaseVertex.SmoothWhole(weldToVertex, false); // false means no attaching groups changed
                    }
                    else if (weldInfo.commonEdges == null || weldInfo.commonEdges.Count <= 0 || weldInfo.bridgePolyA == null || weldInfo.bridgePolyB == null)
                    {
                        // Without a complete shared-edge bridge, smoothing is merged per recorded
                        // edge pair: each polyA and polyB still in the component goes into two
                        // parallel index arrays, entry i of one paired with entry i of the other,
                        // and MergeSmoothGroups is called once for all of them.
                        ArrayList pAIndices = new ArrayList();
                        ArrayList pBIndices = new ArrayList();
                        for (int i = 0; i < polyAList.Count; i++)
                        {
                            BasePolygon pA = (BasePolygon)polyAList[i];
                            BasePolygon pB = (BasePolygon)polyBList[i];
                            if (BasePolygon.ContainedInComponent(pA) && BasePolygon.ContainedInComponent(pB))
                            {
                                pAIndices.Add(pA.polyIndexInArray);
                                pBIndices.Add(pB.polyIndexInArray);
                            }
                        }
                        if (pAIndices.Count > 0)
                        {
                            int[] pAs = new int[pAIndices.Count];
                            int[] pBs = new int[pBIndices.Count];
                            for (int i = 0; i < pAIndices.Count; i++)
                            {
                                pAs[i] = (int)pAIndices[i];
                                pBs[i] = (int)pBIndices[i];
                            }
                            BaseVertex.MergeSmoothGroups(weldToVertex, pAs, pBs);
                        }
                    }
                    // Each far vertex recorded in the edge-pair step is smoothed whole for organic
                    // holders or when it has one smoothing group; otherwise, when its stored
                    // bridge entry is null and both stored polygons are still in the component,
                    // their groups are merged at that vertex.
                    foreach (BaseVertex v in vertPolySingleItemHT.Keys)
                    {
                        bool smoothFarVertexWhole = false;
                        if (weldToVertex.component != null && weldToVertex.component.characterHolder != null && weldToVertex.component.characterHolder.isOrganicType)
                        {
                            smoothFarVertexWhole = true;
                        }
                        else if (v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups == 1 && v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups == 1)
                        {
                            smoothFarVertexWhole = true;
                        }
                        // Simply merge whole node
                        if (smoothFarVertexWhole)
                        {
                            BaseVertex.SmoothWhole(v, false);
                        }
                        else
                        {
                            ArrayList polys = (System.Collections.ArrayList)vertPolySingleItemHT[v];
                            BasePolygon pA = (BasePolygon)polys[0];
                            BasePolygon pB = (BasePolygon)polys[1];
                            BasePolygon pBridge = (BasePolygon)polys[2];
                            // Merge if both polys are existing and there is no bridge poly
                            if (pBridge == null && BasePolygon.ContainedInComponent(pA) && BasePolygon.ContainedInComponent(pB))
                            {
                                int[] pAIndexArray = new int[] { pA.polyIndexInArray };
                                int[] pBIndexArray = new int[] { pB.polyIndexInArray };
                                BaseVertex.MergeSmoothGroups(v, pAIndexArray, pBIndexArray);
                            }
                        }
                    }
                }
                // After all transfers weldToVertex's group arrays are tidied and its attaching
                // smooth groups reassigned; every far vertex gets the same reassignment.
                BaseVertex.TidyUpSmoothGroupArray(weldToVertex);
                BaseVertex.TidyUpAttachingGroupArray(weldToVertex);
                BaseVertex.AssignAttachingSmoothGroup(weldToVertex);
                foreach (object v in vertPolySingleItemHT.Keys)
                {
                    BaseVertex.AssignAttachingSmoothGroup((BaseVertex)v);
                }
            }
            // Remove bridge poly from content list
            if (fakePoly != null)
            {
                // fakePoly is the last bridge polygon recorded in the edge-pair step.
                c.RemovePolyFromArray(fakePoly);
            }
            // Shift welded-to vertex position if needs
            if (refTargetPos != null)
            {
                // The target moves only now, after all topology is rebuilt: to refTargetPos
                // brought into its local frame, or to the midpoint with the saved welding
                // position. Example: target at (2, 0, 0) and welding vertex at (0, 0, 0) end at
                // (1, 0, 0).
                weldToVertex.component.ar_VertexGeometryInfos[weldToVertex.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(refTargetPos.v, Matrix.Invert(weldToVertex.component.frame.CombinedTransformationMatrix));
            }
            else if (shiftToAvePos)
            {
                Vector3 newPos = 0.5f * (weldToVertex.component.ar_VertexGeometryInfos[weldToVertex.vertexIndexInArray].vPos_XXX + vPosWeldingVertOrigin); // 0.5f*(A+B);
                weldToVertex.component.ar_VertexGeometryInfos[weldToVertex.vertexIndexInArray].vPos_XXX = newPos;
            }
            // Symmetry of corresponded vertex info
            if (!c.ar_VertexSymmetryInfos[weldingVertex.vertexIndexInArray].symmetryNone)
            {
                // When both vertices carry symmetry, the result becomes a centre vertex if either
                // was centre or they lay on opposite sides; when only the welding vertex carried
                // it, the target inherits all three flags. A welding vertex marked symmetryNone
                // leaves the target's flags as they were.
                if (!c.ar_VertexSymmetryInfos[weldToVertex.vertexIndexInArray].symmetryNone)
                {
                    bool sym2Neg = false;
                    if (c.ar_VertexSymmetryInfos[weldingVertex.vertexIndexInArray].symmetryCenter ||
                        c.ar_VertexSymmetryInfos[weldToVertex.vertexIndexInArray].symmetryCenter)
                    {
                        sym2Neg = true;
                    }
                    else if (c.ar_VertexSymmetryInfos[weldingVertex.vertexIndexInArray].symmetryPositive !=
                        c.ar_VertexSymmetryInfos[weldToVertex.vertexIndexInArray].symmetryPositive)
                    {
                        sym2Neg = true;
                    }
                    if (sym2Neg)
                    {
                        c.ar_VertexSymmetryInfos[weldToVertex.vertexIndexInArray].symmetryNone = false;
                        c.ar_VertexSymmetryInfos[weldToVertex.vertexIndexInArray].symmetryCenter = true;
                    }
                }
                else
                {
                    c.ar_VertexSymmetryInfos[weldToVertex.vertexIndexInArray].symmetryNone = c.ar_VertexSymmetryInfos[weldingVertex.vertexIndexInArray].symmetryNone;
                    c.ar_VertexSymmetryInfos[weldToVertex.vertexIndexInArray].symmetryCenter = c.ar_VertexSymmetryInfos[weldingVertex.vertexIndexInArray].symmetryCenter;
                    c.ar_VertexSymmetryInfos[weldToVertex.vertexIndexInArray].symmetryPositive = c.ar_VertexSymmetryInfos[weldingVertex.vertexIndexInArray].symmetryPositive;
                }
            }
            return true;
        }
        /// <summary>
        /// Builds a text listing the polygons around v by hash code: the smoothing-group count and
        /// entries, then each attaching group's polygons separated by dashes, then their total; it
        /// is shown in a Windows Forms message box, which blocks the calling thread until
        /// dismissed.
        /// </summary>
        private static void ShowVertexData(BaseVertex v)
        {
            ArrayList smoothGroupPolys = BaseVertex.GetAllPolysFromSmoothGroups(v);
            // Hash codes only tell polygons apart within one run; they are not the polygons' array
            // indices.
            string smoothGroupText = smoothGroupPolys.Count + "\r";
            foreach (object polyObj in smoothGroupPolys)
            {
                smoothGroupText = smoothGroupText + polyObj.GetHashCode() + "\r";
            }
            ArrayList polyCollected = new ArrayList();
            string attachingGroupText = string.Empty;
            VertexAttachingGroup[] attachingGroups = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray]);
            for (int i = 0; i < attachingGroups.Length; i++)
            {
                foreach (object poly in VertexAttachingGroup.GetPolyArray(v.component, ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, ref attachingGroups[i]))
                {
                    attachingGroupText = attachingGroupText + poly.GetHashCode() + "\r";
                    polyCollected.Add(poly);
                }
                attachingGroupText = attachingGroupText + "--------\r";
            }
            attachingGroupText = attachingGroupText + polyCollected.Count;
            System.Windows.Forms.MessageBox.Show((smoothGroupText + "\r\r" + attachingGroupText));
        }
        /// <summary>
        /// Removes poly from every smoothing and attaching group of vertex, filling attaching
        /// groups from smoothing groups first and tidying both group arrays afterwards.
        /// </summary>
        public static void RemoveVertexPolysForWelding(BaseVertex vertex, BasePolygon poly)
        {
            BaseVertex.FillAttachingGroupPolyArrayListFromSmoothGroup(vertex);
            for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    VertexSmoothGroup.RemovePoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, poly);
                }
                else
                {
                    VertexSmoothGroup.RemovePoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1], poly);
                }
            }
            // Smoothing groups are tidied before the attaching groups are walked, so
            // numAttachingGroups is read after that tidy-up.
            BaseVertex.TidyUpSmoothGroupArray(vertex);
            for (int i = 0; i < vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; i++)
            {
                if (i == 0)
                {
                    VertexAttachingGroup.RemovePoly(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0, poly);
                }
                else
                {
                    VertexAttachingGroup.RemovePoly(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[i - 1], poly);
                }
            }
            BaseVertex.TidyUpAttachingGroupArray(vertex);
        }
        /// <summary>
        /// Removes poly from every smoothing and attaching group of vertex, without the fill or
        /// either tidy-up of the variant above.
        /// </summary>
        public static void RemoveVertexPolysForWelding2(BaseVertex vertex, BasePolygon poly)
        {
            for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    VertexSmoothGroup.RemovePoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, poly);
                }
                else
                {
                    VertexSmoothGroup.RemovePoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1], poly);
                }
            }
            for (int i = 0; i < vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; i++)
            {
                if (i == 0)
                {
                    VertexAttachingGroup.RemovePoly(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0, poly);
                }
                else
                {
                    VertexAttachingGroup.RemovePoly(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[i - 1], poly);
                }
            }
        }
        /// <summary>
        /// Result of validating one weld: canWeldTogether plus the shared edges, the polygons on
        /// them and the matched edge pairs that Weld2Vertices consumes. When built by
        /// Weld2Vertices, vertA is the vertex to be welded away and vertB the one kept.
        /// </summary>
        private class VertexWeldInfo
        {
            public VertexWeldInfo(ArrayList verticesToWeld, BaseVertex vertA, BaseVertex vertB, bool allowPivotVertex, bool massWeld)
            {
                this.allowPivotVertex = allowPivotVertex;
                this.massWeld = massWeld;
                this.vertA = vertA;
                this.vertB = vertB;
                this.verticesToWeld = verticesToWeld;
                // When validation fails every collected list is set to null, so a refused info
                // carries only the inputs and the flag.
                BuildInfo(this);
                if (!canWeldTogether)
                {
                    weldingEdgesA = null;
                    weldingEdgesB = null;
                    commonEdge = null;
                    bridgePolyA = null;
                    bridgePolyB = null;
                    commonEdges = null;
                    bridgePolysA = null;
                    bridgePolysB = null;
                }
            }

            /// <summary>
            /// Starts with canWeldTogether true and lets each check switch it off. If the vertices
            /// share edges, the polygons on each shared edge are inspected; if not, open border
            /// edges of both vertices are paired instead. Both paths end in a check for polygons
            /// holding both vertices and in rules on the edge pairs. generalFlag on edges and
            /// polygons and generalFlag1 on vertices serve as scratch marks.
            /// </summary>
            private static void BuildInfo(VertexWeldInfo info)
            {
                info.canWeldTogether = true;
                BaseComponent c = info.vertA.component;
                BaseVertex vertA = info.vertA;
                BaseEdge[] edgesVA = BaseVertex.GetEdgeArray(vertA);
                BaseVertex vertB = info.vertB;
                BaseEdge[] edgesVB = BaseVertex.GetEdgeArray(vertB);
                ArrayList weldingEdgesA = new ArrayList();
                ArrayList weldingEdgesB = new ArrayList();
                ArrayList commonEdges = new ArrayList();
                // A shared edge is any edge of vertA whose other end is vertB; more than one can
                // exist.
                foreach (BaseEdge edge in edgesVA)
                {
                    if (ReferenceEquals(BaseEdge.GetVertA(edge), vertB) || ReferenceEquals(BaseEdge.GetVertB(edge), vertB))
                    {
                        commonEdges.Add(edge);
                    }
                }
                // bridgePolysA and bridgePolysB get one entry per shared edge, null for an open
                // side, so index i in each list matches shared edge i.
                if (commonEdges.Count > 0)
                {
                    info.commonEdges = commonEdges;
                    info.bridgePolysA = new ArrayList();
                    info.bridgePolysB = new ArrayList();
                }
                else
                {
                    commonEdges = null;
                }
                if (commonEdges != null)
                {
                    ArrayList bridgeSfPolys = new ArrayList(); // Triangles lying on common edges
                    foreach (BaseEdge edge in commonEdges)
                    {
                        info.bridgePolysA.Add(BaseEdge.GetPolyA(edge));
                        info.bridgePolysB.Add(BaseEdge.GetPolyB(edge));
                        // Triangles on shared edges are collected because the weld removes them;
                        // they are the polygons that must not be the only ones beyond.
                        if (BaseEdge.GetPolyA(edge) != null && c.ar_PolyEdgeInfos[BaseEdge.GetPolyA(edge).polyIndexInArray].numEdges_XXX == 3)
                        {
                            bridgeSfPolys.Add(BaseEdge.GetPolyA(edge));
                        }
                        if (BaseEdge.GetPolyB(edge) != null && c.ar_PolyEdgeInfos[BaseEdge.GetPolyB(edge).polyIndexInArray].numEdges_XXX == 3)
                        {
                            bridgeSfPolys.Add(BaseEdge.GetPolyB(edge));
                        }
                    }
                    foreach (BaseEdge baseEdge in commonEdges)
                    {
                        ArrayList outerPolys = new ArrayList(); // Polys on the other side of the edges to be welded
                        // Each shared edge is checked from both sides. A triangle side collapses
                        // in the weld: its two other edges become a welding pair, the one touching
                        // vertA first, and the polygons beyond them are collected as outer
                        // polygons.
                        for (int m = 0; m < 2; m++) // We are checking PolyA and PolyB
                        {
                            BasePolygon sidePoly;
                            if (m == 0)
                            {
                                sidePoly = BaseEdge.GetPolyA(baseEdge);
                            }
                            else
                            {
                                sidePoly = BaseEdge.GetPolyB(baseEdge);
                            }
                            if (sidePoly != null)
                            {
                                if (m == 0)
                                {
                                    // bridgePolyA and bridgePolyB keep the last non-null polygon
                                    // met on each side over all shared edges.
                                    info.bridgePolyA = sidePoly;
                                }
                                else
                                {
                                    info.bridgePolyB = sidePoly;
                                }
                                if (c.ar_PolyEdgeInfos[sidePoly.polyIndexInArray].numEdges_XXX == 3)
                                {
                                    BaseEdge clearedE1;
                                    BaseEdge clearedE2;
                                    // Of the triangle's three edges, the two that are not the
                                    // shared edge are the ones cleared by the collapse.
                                    BaseEdge[] edgesOfPoly = BasePolygon.GetEdgeArray(sidePoly);
                                    if (ReferenceEquals(edgesOfPoly[0], baseEdge))
                                    {
                                        clearedE1 = edgesOfPoly[1];
                                        clearedE2 = edgesOfPoly[2];
                                    }
                                    else if (ReferenceEquals(edgesOfPoly[1], baseEdge))
                                    {
                                        clearedE1 = edgesOfPoly[0];
                                        clearedE2 = edgesOfPoly[2];
                                    }
                                    else
                                    {
                                        clearedE1 = edgesOfPoly[0];
                                        clearedE2 = edgesOfPoly[1];
                                    }
                                    // Both remaining edges open - this triangle can't be collapsed
                                    if ((BaseEdge.GetPolyA(clearedE1) == null || BaseEdge.GetPolyB(clearedE1) == null) &&
                                        (BaseEdge.GetPolyA(clearedE2) == null || BaseEdge.GetPolyB(clearedE2) == null))
                                    {
                                        info.canWeldTogether = false;
                                        break;
                                    }
                                    if (info.canWeldTogether)
                                    {
                                        if (ReferenceEquals(BaseEdge.GetVertA(clearedE1), vertA) || ReferenceEquals(BaseEdge.GetVertB(clearedE1), vertA))
                                        {
                                            weldingEdgesA.Add(clearedE1);
                                            weldingEdgesB.Add(clearedE2);
                                        }
                                        else
                                        {
                                            weldingEdgesA.Add(clearedE2);
                                            weldingEdgesB.Add(clearedE1);
                                        }
                                        if (!ReferenceEquals(BaseEdge.GetPolyA(clearedE1), sidePoly) && BaseEdge.GetPolyA(clearedE1) != null)
                                        {
                                            outerPolys.Add(BaseEdge.GetPolyA(clearedE1));
                                        }
                                        else if (!ReferenceEquals(BaseEdge.GetPolyB(clearedE1), sidePoly) && BaseEdge.GetPolyB(clearedE1) != null)
                                        {
                                            outerPolys.Add(BaseEdge.GetPolyB(clearedE1));
                                        }
                                        if (!ReferenceEquals(BaseEdge.GetPolyA(clearedE2), sidePoly) && BaseEdge.GetPolyA(clearedE2) != null)
                                        {
                                            outerPolys.Add(BaseEdge.GetPolyA(clearedE2));
                                        }
                                        else if (!ReferenceEquals(BaseEdge.GetPolyB(clearedE2), sidePoly) && BaseEdge.GetPolyB(clearedE2) != null)
                                        {
                                            outerPolys.Add(BaseEdge.GetPolyB(clearedE2));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Open side of common edge - pair open edges sharing the same other vertex
                                foreach (BaseEdge eA in edgesVA)
                                {
                                    // An open side pairs open edges: for each open edge of vertA,
                                    // the first open edge of vertB reaching the same other vertex
                                    // becomes its partner, and the polygons on both are collected
                                    // as outer polygons. Example: vertA and vertB on a hole
                                    // border, both joined to F by border edges, give the pair A-F
                                    // and B-F.
                                    if (BaseEdge.GetPolyA(eA) == null || BaseEdge.GetPolyB(eA) == null)
                                    {
                                        BaseVertex otherA = !ReferenceEquals(BaseEdge.GetVertA(eA), vertA) ? BaseEdge.GetVertA(eA) : BaseEdge.GetVertB(eA);
                                        foreach (BaseEdge eB in edgesVB)
                                        {
                                            if (BaseEdge.GetPolyA(eB) == null || BaseEdge.GetPolyB(eB) == null)
                                            {
                                                BaseVertex otherB = !ReferenceEquals(BaseEdge.GetVertA(eB), vertB) ? BaseEdge.GetVertA(eB) : BaseEdge.GetVertB(eB);
                                                if (ReferenceEquals(otherB, otherA))
                                                {
                                                    weldingEdgesA.Add(eA);
                                                    weldingEdgesB.Add(eB);
                                                    if (BaseEdge.GetPolyA(eA) != null)
                                                    {
                                                        outerPolys.Add(BaseEdge.GetPolyA(eA));
                                                    }
                                                    else
                                                    {
                                                        outerPolys.Add(BaseEdge.GetPolyB(eA));
                                                    }
                                                    if (BaseEdge.GetPolyA(eB) != null)
                                                    {
                                                        outerPolys.Add(BaseEdge.GetPolyA(eB));
                                                    }
                                                    else
                                                    {
                                                        outerPolys.Add(BaseEdge.GetPolyB(eB));
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        } // 'for m
                        // With outer polygons present, at least one of them must not be a
                        // collapsing triangle, or the weld is refused. Example: if the only
                        // polygons beyond a collapsing triangle are other triangles on the shared
                        // edges, nothing would remain around the weld and it is refused.
                        if (info.canWeldTogether && outerPolys.Count > 0)
                        {
                            foreach (BasePolygon poly in outerPolys)
                            {
                                poly.generalFlag = false;
                            }
                            foreach (BasePolygon poly in bridgeSfPolys)
                            {
                                poly.generalFlag = true;
                            }
                            info.canWeldTogether = false;
                            foreach (BasePolygon poly in outerPolys)
                            {
                                if (!poly.generalFlag)
                                {
                                    info.canWeldTogether = true;
                                    break; // We can weld them
                                }
                            }
                        }
                        // Validation ring for mass mode
                        if (info.massWeld && info.canWeldTogether)
                        {
                            // In mass mode, edges of either vertex outside the welding pairs are
                            // tested for a common far neighbour; one found refuses the weld.
                            // Welding-pair edges are flagged first so they are left out of this
                            // test.
                            foreach (BaseEdge eVSA in edgesVA)
                            {
                                eVSA.generalFlag = false;
                            }
                            foreach (BaseEdge eVSB in edgesVB)
                            {
                                eVSB.generalFlag = false;
                            }
                            foreach (BaseEdge eW in weldingEdgesA)
                            {
                                eW.generalFlag = true;
                            }
                            foreach (BaseEdge eW in weldingEdgesB)
                            {
                                eW.generalFlag = true;
                            }
                            // Check edges which are not welding edges to see whether both vertices share another neighbour
                            foreach (BaseEdge eVSA in edgesVA)
                            {
                                if (!eVSA.generalFlag)
                                {
                                    BaseVertex neighbourOfA = !ReferenceEquals(BaseEdge.GetVertA(eVSA), vertA) ? BaseEdge.GetVertA(eVSA) : BaseEdge.GetVertB(eVSA);
                                    foreach (BaseEdge eVSB in edgesVB)
                                    {
                                        if (!eVSB.generalFlag)
                                        {
                                            BaseVertex neighbourOfB = !ReferenceEquals(BaseEdge.GetVertA(eVSB), vertB) ? BaseEdge.GetVertA(eVSB) : BaseEdge.GetVertB(eVSB);
                                            if (ReferenceEquals(neighbourOfA, neighbourOfB) && !ReferenceEquals(neighbourOfA, vertA) && !ReferenceEquals(neighbourOfA, vertB))
                                            {
                                                info.canWeldTogether = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Outer-group edges
                            if (!info.canWeldTogether && info.verticesToWeld != null)
                            {
                                // The refusal is lifted when a candidate list exists and fewer
                                // than four candidates are endpoints of vertA's or vertB's edges.
                                // vertA and vertB count themselves, so a candidate list with only
                                // these two near them gives 2; a third candidate next to vertA
                                // gives 3 and is still allowed, a fourth gives 4 and the refusal
                                // stands.
                                foreach (BaseVertex v in info.verticesToWeld)
                                {
                                    v.generalFlag1 = false;
                                }
                                foreach (BaseEdge e in edgesVA)
                                {
                                    BaseEdge.GetVertA(e).generalFlag1 = true;
                                    BaseEdge.GetVertB(e).generalFlag1 = true;
                                }
                                foreach (BaseEdge e in edgesVB)
                                {
                                    BaseEdge.GetVertA(e).generalFlag1 = true;
                                    BaseEdge.GetVertB(e).generalFlag1 = true;
                                }
                                int unTrackedWeldingVertexCount = 0;
                                foreach (BaseVertex v in info.verticesToWeld)
                                {
                                    if (v.generalFlag1) { unTrackedWeldingVertexCount++; }
                                }
                                if (unTrackedWeldingVertexCount < 4)
                                {
                                    info.canWeldTogether = true; // Weld two vertices simply by the distance
                                }
                            }
                        } // 'if (massWeld)
                        // A refusal on any shared edge ends the loop; later shared edges are not
                        // inspected.
                        if (!info.canWeldTogether)
                        {
                            break;
                        }
                    } // 'foreach baseEdge
                } // 'if (commonEdges != null)
                else
                {
                    // With no shared edge in mass mode, a closed edge of each vertex reaching the
                    // same neighbour refuses the weld.
                    if (info.massWeld)
                    {
                        foreach (BaseEdge eA in edgesVA)
                        {
                            if (BaseEdge.GetPolyA(eA) != null && BaseEdge.GetPolyB(eA) != null)
                            {
                                BaseVertex otherA = !ReferenceEquals(BaseEdge.GetVertA(eA), vertA) ? BaseEdge.GetVertA(eA) : BaseEdge.GetVertB(eA);
                                foreach (BaseEdge eB in edgesVB)
                                {
                                    if (BaseEdge.GetPolyA(eB) != null && BaseEdge.GetPolyB(eB) != null)
                                    {
                                        BaseVertex otherB = !ReferenceEquals(BaseEdge.GetVertA(eB), vertB) ? BaseEdge.GetVertA(eB) : BaseEdge.GetVertB(eB);
                                        if (ReferenceEquals(otherA, otherB))
                                        {
                                            info.canWeldTogether = false;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (!info.canWeldTogether)
                            {
                                break;
                            }
                        }
                    }
                    if (info.canWeldTogether)
                    {
                        // Whether all edges are closed
                        bool openValidationA = true;
                        bool openValidationB;
                        foreach (BaseEdge eA in edgesVA)
                        {
                            if (BaseEdge.GetPolyA(eA) == null || BaseEdge.GetPolyB(eA) == null)
                            {
                                openValidationA = false;
                                break;
                            }
                        }
                        openValidationB = true;
                        foreach (BaseEdge eB in edgesVB)
                        {
                            if (BaseEdge.GetPolyA(eB) == null || BaseEdge.GetPolyB(eB) == null)
                            {
                                openValidationB = false;
                                break;
                            }
                        }
                        if (openValidationA | openValidationB)
                        {
                            if (!info.allowPivotVertex || info.massWeld)
                            {
                                info.canWeldTogether = false;
                            }
                        }
                        else
                        {
                            // Pair open edges one to one
                            bool weldableEdgeFlag = false;
                            BaseEdge[] edgesVA_copy = new BaseEdge[edgesVA.Length];
                            BaseEdge[] edgesVB_copy = new BaseEdge[edgesVB.Length];
                            for (int iA = 0; iA < edgesVA.Length; iA++)
                            {
                                BaseEdge eA = edgesVA[iA];
                                if (BaseEdge.GetPolyA(eA) == null || BaseEdge.GetPolyB(eA) == null)
                                {
                                    BaseVertex otherA = !ReferenceEquals(BaseEdge.GetVertA(eA), vertA) ? BaseEdge.GetVertA(eA) : BaseEdge.GetVertB(eA);
                                    for (int iB = 0; iB < edgesVB.Length; iB++)
                                    {
                                        if (edgesVB_copy[iB] == null)
                                        {
                                            BaseEdge eB = edgesVB[iB];
                                            if (BaseEdge.GetPolyA(eB) == null || BaseEdge.GetPolyB(eB) == null)
                                            {
                                                BaseVertex otherB = !ReferenceEquals(BaseEdge.GetVertA(eB), vertB) ? BaseEdge.GetVertA(eB) : BaseEdge.GetVertB(eB);
                                                if (ReferenceEquals(otherA, otherB))
                                                {
                                                    weldableEdgeFlag = true;
                                                    edgesVA_copy[iA] = eB;
                                                    edgesVB_copy[iB] = eA;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            } // 'for iA
                            // Pairs are recorded in vertA's edge order, and only when at least one
                            // pair was found; a vertex pair with no matching open edges keeps
                            // empty pair lists.
                            if (info.canWeldTogether & weldableEdgeFlag)
                            {
                                for (int ix = 0; ix < edgesVA.Length; ix++)
                                {
                                    if (edgesVA_copy[ix] != null)
                                    {
                                        weldingEdgesA.Add(edgesVA[ix]);
                                        weldingEdgesB.Add(edgesVA_copy[ix]);
                                    }
                                }
                            }
                        }
                        // In mass mode each pair is checked by walking the far vertex's fan from
                        // the pair's first edge through its polygons, counting steps. The weld is
                        // refused if the walk finds no next edge or comes back to the start edge,
                        // or if it stops at an open edge that is the pair's other edge with a
                        // count below the far vertex's edge count.
                        if (info.massWeld && info.canWeldTogether && weldingEdgesA.Count > 0)
                        {
                            for (int ei = 0; ei < weldingEdgesA.Count; ei++)
                            {
                                BaseEdge e = (BaseEdge)weldingEdgesA[ei];
                                BaseEdge mirrorEdge = (BaseEdge)weldingEdgesB[ei];
                                BaseEdge[] edges = BaseVertex.GetEdgeArray(!ReferenceEquals(BaseEdge.GetVertA(e), vertA) ? BaseEdge.GetVertA(e) : BaseEdge.GetVertB(e));
                                BaseEdge lastEdge = e;
                                BasePolygon currentPoly = (BaseEdge.GetPolyA(e) != null) ? BaseEdge.GetPolyA(e) : BaseEdge.GetPolyB(e);
                                int count = 0;
                                BaseEdge edgeWithEqualSmoothConfig = null;
                                while (true)
                                {
                                    count++;
                                    BaseEdge nextEdge = null;
                                    BasePolygon nextPoly = null;
                                    for (int j = 0; j < edges.Length; j++)
                                    {
                                        if (ReferenceEquals(edges[j], lastEdge)) continue;
                                        if (ReferenceEquals(BaseEdge.GetPolyA(edges[j]), currentPoly) || ReferenceEquals(BaseEdge.GetPolyB(edges[j]), currentPoly))
                                        {
                                            nextEdge = edges[j];
                                            nextPoly = (!ReferenceEquals(BaseEdge.GetPolyA(edges[j]), currentPoly)) ? BaseEdge.GetPolyA(edges[j]) : BaseEdge.GetPolyB(edges[j]);
                                            break;
                                        }
                                    } // 'for j
                                    if (nextEdge == null || ReferenceEquals(nextEdge, e))
                                    {
                                        info.canWeldTogether = false;
                                        break;
                                    }
                                    if (nextPoly == null)
                                    {
                                        edgeWithEqualSmoothConfig = nextEdge;
                                        count++;
                                        break;
                                    }
                                    lastEdge = nextEdge;
                                    currentPoly = nextPoly;
                                } // 'while loop
                                if (info.canWeldTogether && ReferenceEquals(edgeWithEqualSmoothConfig, mirrorEdge) && count < edges.Length) info.canWeldTogether = false;
                                if (!info.canWeldTogether) break;
                            } // 'for ei
                        } // 'if massWeld
                    }
                }
                // Final validation
                if (info.canWeldTogether)
                {
                    // Polygons of either vertex that contain a shared edge are excused, since the
                    // weld collapses them; with no shared edge every polygon of either vertex is
                    // examined. Example: opposite corners of one quad share that quad but no edge,
                    // so their weld is refused.
                    ArrayList unwantedPolys = new ArrayList();
                    ArrayList vertAPolys = BaseVertex.GetAllPolysFromSmoothGroups(vertA);
                    ArrayList vertBPolys = BaseVertex.GetAllPolysFromSmoothGroups(vertB);
                    if (commonEdges != null)
                    {
                        // All edges of both vertices' polygons are cleared and the shared ones
                        // set, so a polygon is excused exactly when one of its edge slots points
                        // at a set flag.
                        foreach (BasePolygon p in vertAPolys)
                        {
                            BasePolygon.SetEdgeGeneralFlag(p, false);
                        }
                        foreach (BasePolygon p in vertBPolys)
                        {
                            BasePolygon.SetEdgeGeneralFlag(p, false);
                        }
                        foreach (BaseEdge e in commonEdges)
                        {
                            e.generalFlag = true;
                        }
                    }
                    foreach (BasePolygon p in vertAPolys)
                    {
                        if (commonEdges == null)
                        {
                            unwantedPolys.Add(p);
                        }
                        else
                        {
                            bool removeFlag = false;
                            // Polygon edge slots index c.ar_Edges directly: edge0 to edge3, then
                            // edgesExtended from slot 4.
                            for (int i = 0; i < c.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX; i++)
                            {
                                switch (i)
                                {
                                    case 0:
                                        if (c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge0].generalFlag)
                                        {
                                            removeFlag = true;
                                        }
                                        break;
                                    case 1:
                                        if (c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge1].generalFlag)
                                        {
                                            removeFlag = true;
                                        }
                                        break;
                                    case 2:
                                        if (c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge2].generalFlag)
                                        {
                                            removeFlag = true;
                                        }
                                        break;
                                    case 3:
                                        if (c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge3].generalFlag)
                                        {
                                            removeFlag = true;
                                        }
                                        break;
                                    default:
                                        if (c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edgesExtended[i - 4]].generalFlag)
                                        {
                                            removeFlag = true;
                                        }
                                        break;
                                }
                                if (removeFlag)
                                {
                                    break;
                                }
                            }
                            if (!removeFlag)
                            {
                                unwantedPolys.Add(p);
                            }
                        }
                    }
                    foreach (BasePolygon p in vertBPolys)
                    {
                        if (commonEdges == null)
                        {
                            // Without shared edges a polygon of both vertices is listed once, so
                            // the containment test below does not repeat it.
                            if (!unwantedPolys.Contains(p)) unwantedPolys.Add(p);
                        }
                        else
                        {
                            bool removeFlag = false;
                            for (int i = 0; i < c.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX; i++)
                            {
                                switch (i)
                                {
                                    case 0:
                                        if (c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge0].generalFlag)
                                        {
                                            removeFlag = true;
                                        }
                                        break;
                                    case 1:
                                        if (c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge1].generalFlag)
                                        {
                                            removeFlag = true;
                                        }
                                        break;
                                    case 2:
                                        if (c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge2].generalFlag)
                                        {
                                            removeFlag = true;
                                        }
                                        break;
                                    case 3:
                                        if (c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edge3].generalFlag)
                                        {
                                            removeFlag = true;
                                        }
                                        break;
                                    default:
                                        if (c.ar_Edges[c.ar_PolyEdgeInfos[p.polyIndexInArray].edgesExtended[i - 4]].generalFlag)
                                        {
                                            removeFlag = true;
                                        }
                                        break;
                                }
                                if (removeFlag)
                                {
                                    break;
                                }
                            }
                            if (!removeFlag)
                            {
                                unwantedPolys.Add(p);
                            }
                        }
                    }
                    // A poly holding both vertices without a common edge would collapse
                    foreach (BasePolygon poly in unwantedPolys)
                    {
                        BaseVertex[] unwantedPolyVerts = BasePolygon.GetVertexArray(poly);
                        if (BaseVertex.Contains(vertA, unwantedPolyVerts) && BaseVertex.Contains(vertB, unwantedPolyVerts))
                        {
                            info.canWeldTogether = false;
                            break;
                        }
                    }
                }
                // Pair lists are stored only when the weld is allowed and at least one pair
                // exists; otherwise both stay null.
                if (info.canWeldTogether && weldingEdgesA.Count > 0)
                {
                    info.weldingEdgesA = weldingEdgesA;
                    info.weldingEdgesB = weldingEdgesB;
                    // When only one pair of edges is valid for welding - we have to exchange pair items position for this item
                    if (info.canWeldTogether && info.weldingEdgesA != null)
                    {
                        // Two pairs with the same A-side edge but different B-side edges are
                        // swapped list for list, so each A-side edge is distinct; two identical
                        // pairs refuse the weld. Example: A = [e1, e1] with B = [e2, e3] becomes A
                        // = [e2, e3] with B = [e1, e1].
                        if (info.weldingEdgesA.Count == 2)
                        {
                            BaseEdge eA = (BaseEdge)info.weldingEdgesA[0];
                            BaseEdge eB = (BaseEdge)info.weldingEdgesB[0];
                            BaseEdge eA2 = (BaseEdge)info.weldingEdgesA[1];
                            BaseEdge eB2 = (BaseEdge)info.weldingEdgesB[1];
                            if (ReferenceEquals(eA, eA2) && !ReferenceEquals(eB, eB2))
                            {
                                ArrayList tempEdges = info.weldingEdgesA;
                                info.weldingEdgesA = info.weldingEdgesB;
                                info.weldingEdgesB = tempEdges;
                            }
                            else if (ReferenceEquals(eA, eA2) && ReferenceEquals(eB, eB2))
                            {
                                info.canWeldTogether = false;
                            }
                        }
                        else if (info.weldingEdgesA.Count > 2)
                        {
                            // With more than two pairs, any A-side edge listed twice refuses the
                            // weld, since the weld removes each A-side edge from the component
                            // once per pair.
                            for (int i = 0; i < info.weldingEdgesA.Count - 1; i++)
                            {
                                BaseEdge e = (BaseEdge)info.weldingEdgesA[i];
                                for (int j = i + 1; j < info.weldingEdgesA.Count; j++)
                                {
                                    if (ReferenceEquals(info.weldingEdgesA[j], e))
                                    {
                                        info.canWeldTogether = false;
                                        break;
                                    }
                                }
                                if (!info.canWeldTogether)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Inputs copied from the constructor; verticesToWeld may be null, which turns off the
            /// mass-mode fallback that counts nearby candidates.
            /// </summary>
            public bool allowPivotVertex;
            public bool massWeld;
            /// <summary>
            /// Decides whether the weld runs; every list below is null unless it is true, and
            /// commonEdges is also null when the vertices share no edge.
            /// </summary>
            public bool canWeldTogether;
            public BaseVertex vertA;
            public BaseVertex vertB;
            public ArrayList verticesToWeld;
            public BaseEdge commonEdge;
            /// <summary>
            /// Last non-null polygon found on each side of the shared edges; Weld2Vertices reads
            /// them to choose between merging smoothing by edge pairs and leaving it to the
            /// shared-edge transfer.
            /// </summary>
            public BasePolygon bridgePolyA;
            public BasePolygon bridgePolyB;
            public ArrayList commonEdges;
            /// <summary>
            /// One entry per shared edge, in commonEdges order, null where that side of the edge is
            /// open.
            /// </summary>
            public ArrayList bridgePolysA;
            public ArrayList bridgePolysB;
            /// <summary>
            /// Parallel lists: entry i of weldingEdgesA is merged into entry i of weldingEdgesB by
            /// the weld and then removed.
            /// </summary>
            public ArrayList weldingEdgesA;
            public ArrayList weldingEdgesB;
        }
    }
}
