/*
 * Extends BaseEdge with a chamfer weight, typed Vertex and Polygon views of the stored indices,
 * and mesh-level operations built on the base statics. Smooth and UV state are both read through
 * FacesSplitAtVertex, which compares the smooth or attaching groups of one vertex. Positions move
 * between a base-mesh edge and the edges of mostSubDivisionMeshComponent through the per-edge
 * arrays edgeSubdivisionInfosTopParentEdgeIndex and edgeSubdivisionInfosSegPosOnTopParentEdge,
 * with GetSubEdges giving the ordered list that the conversions split evenly. Chain sorting groups
 * edges by shared vertices, and LineUpEdges accepts a list only when it forms a single chain.
 */
using System;
using System.Collections;
using SlimDX;
using LanlaNor.AnimationDesign;

namespace LanlaNor
{
    /// <summary>
    /// The designer's edge: BaseEdge plus modeling state, subdivision links, chain sorting and
    /// instance forms of the base statics. Ends and faces stay indices in the component.
    /// </summary>
    public partial class Edge : BaseEdge
    {
        public struct SubdivisionInfo
        {
            public bool assigned;
            public float creaseWeight2;
        }

        /// <summary>
        /// Defaults to 1; Clone copies it.
        /// </summary>
        public float chamferWeight = 1f;

        /// <summary>
        /// Only stores the component; the edge has no slot until the component places it, as Clone
        /// does with AddEdgeIntoArray.
        /// </summary>
        public Edge(BaseComponent component)
            : base(component)
        {
        }

        #region ends and faces
        /// <summary>
        /// The getters cast the stored objects and throw when the component holds a plain
        /// BaseVertex or BasePolygon there; the setters store indices through the base statics, and
        /// a null PolyA or PolyB is written as -1.
        /// </summary>
        public Vertex VertA { get { return (Vertex)GetVertA(this); } set { SetVertA(this, value); } }
        public Vertex VertB { get { return (Vertex)GetVertB(this); } set { SetVertB(this, value); } }
        public Polygon PolyA { get { return (Polygon)GetPolyA(this); } set { SetPolyA(this, value); } }
        public Polygon PolyB { get { return (Polygon)GetPolyB(this); } set { SetPolyB(this, value); } }
        /// <summary>
        /// Lower-case aliases of the properties above; they read and write the same indices.
        /// </summary>
        public Vertex vertA { get { return VertA; } set { VertA = value; } }
        public Vertex vertB { get { return VertB; } set { VertB = value; } }
        public Polygon polyA { get { return PolyA; } set { PolyA = value; } }
        public Polygon polyB { get { return PolyB; } set { PolyB = value; } }

        /// <summary>
        /// Includes the subdivisionHidden flag as well as the face visibility test.
        /// </summary>
        public bool Hidden
        {
            get { return IsHidden(this); }
        }

        /// <summary>
        /// True for border edges and also for edges with no faces.
        /// </summary>
        public static bool IsOpenEdge(Edge edge)
        {
            return GetPolyA(edge) == null || GetPolyB(edge) == null;
        }

        /// <summary>
        /// Puts polyNew on whichever side holds polyOld.
        /// </summary>
        public static void ReplacePoly(Edge edge, BasePolygon polyOld, BasePolygon polyNew)
        {
            // Side A is checked first, so when polyOld is on both sides only A changes, and when
            // it is on neither nothing changes. A null polyNew clears that side to -1; a null
            // polyOld fills the first empty side.
            if (GetPolyA(edge) == polyOld)
            {
                SetPolyA(edge, polyNew);
            }
            else if (GetPolyB(edge) == polyOld)
            {
                SetPolyB(edge, polyNew);
            }
        }

        /// <summary>
        /// A new edge in the same component with the same ends, faces and crease; the end vertices
        /// are not told about it.
        /// </summary>
        public static Edge Clone(Edge edge)
        {
            BaseComponent c = edge.component;
            Edge newEdge = new Edge(c);
            // Adding the edge first gives it the slot that the copies below write into.
            c.AddEdgeIntoArray(newEdge);
            // Vertex and face indices come over whole, so the new edge shares both ends and both
            // faces with the original.
            c.ar_EdgeGeometryInfos[newEdge.edgeIndexInArray] = c.ar_EdgeGeometryInfos[edge.edgeIndexInArray];
            // The crease value is copied only when the crease array exists and already covers the
            // new slot.
            if (c.ar_EdgeSubdCreaseValues != null && newEdge.edgeIndexInArray < c.ar_EdgeSubdCreaseValues.Length)
            {
                c.ar_EdgeSubdCreaseValues[newEdge.edgeIndexInArray] = c.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray];
            }
            // subdivisionHidden, occluded and the general flags are not copied and keep their
            // defaults.
            newEdge.selected = edge.selected;
            newEdge.chamferWeight = edge.chamferWeight;
            newEdge.edgeGroupHolder = edge.edgeGroupHolder;
            newEdge.autoSmoothIngnoreFlag = edge.autoSmoothIngnoreFlag;
            newEdge.wasHardEdgeA = edge.wasHardEdgeA;
            newEdge.wasHardEdgeB = edge.wasHardEdgeB;
            return newEdge;
        }
        #endregion

        #region smoothing and UV state
        /// <summary>
        /// True when the two faces sit in different groups of the vertex (smooth groups, or
        /// attaching groups for UVs).
        /// </summary>
        static bool FacesSplitAtVertex(BaseVertex v, int polyA, int polyB, bool uv)
        {
            BaseComponent c = v.component;
            // n is the number of groups at the vertex; group 0 lives in the ...0 field and group j
            // in the extended array at j - 1.
            int n = uv ? c.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups : c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups;
            for (int j = 0; j < n; j++)
            {
                bool contA, contB;
                if (uv)
                {
                    if (j == 0)
                    {
                        contA = VertexAttachingGroup.ContainsPoly(ref c.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0, polyA);
                        contB = VertexAttachingGroup.ContainsPoly(ref c.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0, polyB);
                    }
                    else
                    {
                        contA = VertexAttachingGroup.ContainsPoly(ref c.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[j - 1], polyA);
                        contB = VertexAttachingGroup.ContainsPoly(ref c.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[j - 1], polyB);
                    }
                }
                else if (j == 0)
                {
                    contA = VertexSmoothGroup.ContainsPoly(ref c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, polyA);
                    contB = VertexSmoothGroup.ContainsPoly(ref c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, polyB);
                }
                else
                {
                    contA = VertexSmoothGroup.ContainsPoly(ref c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[j - 1], polyA);
                    contB = VertexSmoothGroup.ContainsPoly(ref c.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[j - 1], polyB);
                }
                // A group holding exactly one of the two faces splits them. Example: groups
                // {p1,p2} and {p3} with faces p2 and p3: group 0 holds only p2, so the result is
                // true. Faces in the same group, or in none, give false.
                if (contA != contB)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Records the current hard/soft state at each end and marks the edge as an old one, so
        /// threshold smoothing run with maintainOldEdgeHardenState keeps it.
        /// </summary>
        public static void SetupOldNewFlag(Edge edge)
        {
            BaseComponent c = edge.component;
            int pA = c.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA;
            int pB = c.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB;
            // Open edges are recorded as soft at both ends.
            if (pA > -1 && pB > -1)
            {
                // The same per-end test IsHardEdge makes, kept separately for each end here
                // instead of merged.
                edge.wasHardEdgeA = FacesSplitAtVertex(GetVertA(edge), pA, pB, false);
                edge.wasHardEdgeB = FacesSplitAtVertex(GetVertB(edge), pA, pB, false);
            }
            else
            {
                edge.wasHardEdgeA = false;
                edge.wasHardEdgeB = false;
            }
            // Set for every edge, open or not.
            edge.autoSmoothIngnoreFlag = true;
        }

        /// <summary>
        /// A UV seam: the two faces use different UV (attaching) groups at one of the ends.
        /// </summary>
        public static bool IsUVSeamEdge(Edge edge)
        {
            BaseComponent c = edge.component;
            int pA = c.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA;
            int pB = c.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB;
            // Open edges are never seams.
            if (pA < 0 || pB < 0)
            {
                return false;
            }
            BaseVertex vA = GetVertA(edge), vB = GetVertB(edge);
            // Both ends go through this call before any attaching-group lookup, because
            // FacesSplitAtVertex reads the attaching-group arrays directly.
            BaseVertex.FillAttachingGroupPolyArrayListFromSmoothGroup(vA);
            BaseVertex.FillAttachingGroupPolyArrayListFromSmoothGroup(vB);
            // Short-circuits: end B is not examined when end A already splits the faces.
            return FacesSplitAtVertex(vA, pA, pB, true) || FacesSplitAtVertex(vB, pA, pB, true);
        }
        #endregion

        #region symmetry
        /// <summary>
        /// Both ends on the positive side or the center, but not both on the center: an edge from a
        /// center vertex to a positive one counts, an edge lying along the center does not.
        /// IsSymmetricalNegative is the same test for the negative side.
        /// </summary>
        public static bool IsSymmetricalPositive(Edge edge)
        {
            BaseVertex a = GetVertA(edge), b = GetVertB(edge);
            return (BaseVertex.IsSymmetricalPositive(a) || BaseVertex.IsSymmetricalCenter(a)) &&
                (BaseVertex.IsSymmetricalPositive(b) || BaseVertex.IsSymmetricalCenter(b)) &&
                !(BaseVertex.IsSymmetricalCenter(a) && BaseVertex.IsSymmetricalCenter(b));
        }
        public static bool IsSymmetricalNegative(Edge edge)
        {
            BaseVertex a = GetVertA(edge), b = GetVertB(edge);
            return (BaseVertex.IsSymmetricalNegative(a) || BaseVertex.IsSymmetricalCenter(a)) &&
                (BaseVertex.IsSymmetricalNegative(b) || BaseVertex.IsSymmetricalCenter(b)) &&
                !(BaseVertex.IsSymmetricalCenter(a) && BaseVertex.IsSymmetricalCenter(b));
        }
        /// <summary>
        /// The edge crosses the symmetry plane: one end on each side.
        /// </summary>
        public static bool IsSymmetricalCenterAcross(Edge edge)
        {
            // A center end makes this false, because it is neither positive nor negative.
            BaseVertex a = GetVertA(edge), b = GetVertB(edge);
            return (BaseVertex.IsSymmetricalPositive(a) && BaseVertex.IsSymmetricalNegative(b)) ||
                (BaseVertex.IsSymmetricalNegative(a) && BaseVertex.IsSymmetricalPositive(b));
        }
        #endregion

        #region subdivision links
        /// <summary>
        /// Maps a subdivided edge to the base-mesh edge it lies on; null when it has none.
        /// </summary>
        public static Edge GetTopSubParentEdge(Edge edge)
        {
            // The edge's component is read as a subdivided mesh and baseMeshComponent as the mesh
            // its top-parent indices refer to; either cast throws if the object is not a
            // Component.
            Component comp = (Component)edge.component;
            Component topComp = (Component)comp.baseMeshComponent;
            // The edge's index must fall inside the top-parent array; otherwise, or when the
            // stored index is negative, there is no parent.
            if (comp.edgeSubdivisionInfosTopParentEdgeIndex != null && topComp != null &&
                edge.edgeIndexInArray > -1 && edge.edgeIndexInArray < comp.edgeSubdivisionInfosTopParentEdgeIndex.Length)
            {
                int topIndex = comp.edgeSubdivisionInfosTopParentEdgeIndex[edge.edgeIndexInArray];
                if (topIndex > -1)
                {
                    return (Edge)topComp.ar_Edges[topIndex];
                }
            }
            return null;
        }

        /// <summary>
        /// The edges of the most subdivided mesh lying on this base-mesh edge, ordered by their
        /// segment position from vertex A to vertex B.
        /// </summary>
        public static ArrayList GetSubEdges(Edge topEdge)
        {
            // Always returns a list; it is empty when there is no most-subdivided component or it
            // has no top-parent array.
            ArrayList subEdges = new ArrayList();
            Component comp = (Component)topEdge.component;
            Component subComp = (Component)comp.mostSubDivisionMeshComponent;
            if (subComp == null || subComp.edgeSubdivisionInfosTopParentEdgeIndex == null)
            {
                return subEdges;
            }
            ArrayList segs = new ArrayList();
            // Scans every edge of the subdivided mesh and matches by index only, so each call
            // costs time in proportion to that mesh's edge count.
            for (int i = 0; i < subComp.edgeSubdivisionInfosTopParentEdgeIndex.Length && i < subComp.ar_Edges.Length; i++)
            {
                if (subComp.ar_Edges[i] != null && subComp.edgeSubdivisionInfosTopParentEdgeIndex[i] == topEdge.edgeIndexInArray)
                {
                    subEdges.Add(subComp.ar_Edges[i]);
                    segs.Add(subComp.edgeSubdivisionInfosSegPosOnTopParentEdge[i]);
                }
            }
            object[] keys = segs.ToArray();
            object[] items = subEdges.ToArray();
            // Array.Sort with two arrays reorders the items along with the keys, so the edges come
            // out in ascending segment position; all keys must be of one comparable type.
            Array.Sort(keys, items);
            return new ArrayList(items);
        }

        /// <summary>
        /// Parameter (0 at A, 1 at B) of the top edge where the sub edge's end vertex A lies, and
        /// whether the sub edge runs the other way.
        /// </summary>
        static void GetSubEdgeSpan(Edge topEdge, Edge subEdge, int numSegs, out float start, out bool reversed)
        {
            Component subComp = (Component)subEdge.component;
            int seg = subComp.edgeSubdivisionInfosSegPosOnTopParentEdge[subEdge.edgeIndexInArray];
            Vector3 topA = GetVertAPos(topEdge);
            Vector3 dir = GetVertBPos(topEdge) - topA;
            // A negative dot product of the sub edge's A-to-B direction with the top edge's means
            // they run opposite ways.
            reversed = Vector3.Dot(GetVertBPos(subEdge) - GetVertAPos(subEdge), dir) < 0f;
            // Segments count as equal shares of the top edge: segment 2 of 4 starts at 0.5.
            start = seg / (float)numSegs;
        }

        /// <summary>
        /// Finds the sub edge under position pos (0..1 from A to B) of a base-mesh edge and the
        /// position on that sub edge. Without subdivision the edge itself is returned.
        /// </summary>
        public static void ComputeSubEdgePosition(Edge topEdge, float pos, out Edge subEdge, out float posOnSubEdge)
        {
            subEdge = topEdge;
            posOnSubEdge = pos;
            ArrayList subEdges = GetSubEdges(topEdge);
            int n = subEdges.Count;
            if (n == 0)
            {
                return;
            }
            // Picks the list entry at floor(pos * n), clamped to 0..n-1; start then comes from
            // that edge's stored segment position, so the two agree when positions run 0..n-1.
            // Example with 4 sub edges and pos 0.6: entry 2, start 0.5, local (0.6 - 0.5) * 4 =
            // 0.4, or 0.6 if that sub edge is reversed.
            int seg = Math.Max(0, Math.Min(n - 1, (int)Math.Floor(pos * n)));
            subEdge = (Edge)subEdges[seg];
            float start;
            bool reversed;
            GetSubEdgeSpan(topEdge, subEdge, n, out start, out reversed);
            // The clamp sends a pos outside 0..1 to the nearest end of the first or last sub edge;
            // pos 1 gives entry 3 and local 1.
            float local = Math.Max(0f, Math.Min(1f, (pos - start) * n));
            posOnSubEdge = reversed ? 1f - local : local;
        }

        /// <summary>
        /// Converts a position on a sub edge into the position on its top parent edge.
        /// </summary>
        public static float ComputetopParentEdgePosition(Edge subEdge, float pos)
        {
            // Inverse of ComputeSubEdgePosition: with 4 sub edges, pos 0.4 on segment 2 gives 0.5
            // + 0.4 / 4 = 0.6. pos is returned unchanged when there is no top parent or no sub
            // edges.
            Edge topEdge = GetTopSubParentEdge(subEdge);
            if (topEdge == null)
            {
                return pos;
            }
            int n = GetSubEdges(topEdge).Count;
            if (n == 0)
            {
                return pos;
            }
            float start;
            bool reversed;
            GetSubEdgeSpan(topEdge, subEdge, n, out start, out reversed);
            float local = reversed ? 1f - pos : pos;
            return start + local / n;
        }
        #endregion

        #region edge chains
        static BaseVertex OtherEnd(BaseEdge e, BaseVertex v)
        {
            // When v is not an end of e, the result is vertex A.
            return GetVertA(e) == v ? GetVertB(e) : GetVertA(e);
        }

        /// <summary>
        /// Splits edges into connected chains, each ordered end to end, with the ordered vertices of
        /// each chain and whether it closes on itself. A chain stops at a branching vertex.
        /// </summary>
        public static void SortEdgeArrays(ArrayList edges, out ArrayList sortedEdgeArrays, out ArrayList sortedVertArrays, out ArrayList closedFlags)
        {
            // The three outputs are parallel: entry k of each describes the same chain.
            sortedEdgeArrays = new ArrayList();
            sortedVertArrays = new ArrayList();
            closedFlags = new ArrayList();
            // Maps each vertex to the listed edges touching it; these counts see only the input,
            // not the rest of the mesh.
            Hashtable vertEdges = new Hashtable();
            foreach (BaseEdge e in edges)
            {
                foreach (BaseVertex v in new BaseVertex[] { GetVertA(e), GetVertB(e) })
                {
                    if (vertEdges[v] == null)
                    {
                        vertEdges[v] = new ArrayList();
                    }
                    ((ArrayList)vertEdges[v]).Add(e);
                }
            }
            Hashtable used = new Hashtable();
            // Chains are started from free ends first, so open chains come out whole.
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (BaseEdge start in edges)
                {
                    if (used.Contains(start))
                    {
                        continue;
                    }
                    // In pass 1 every remaining edge is a start and the walk begins at its vertex
                    // A; this covers closed loops and edges between branch vertices.
                    BaseVertex startVert = GetVertA(start);
                    if (pass == 0)
                    {
                        // Pass 0 uses an end touched by exactly one listed edge, trying A before
                        // B; edges with no such end wait for pass 1.
                        if (((ArrayList)vertEdges[GetVertA(start)]).Count == 1)
                        {
                            startVert = GetVertA(start);
                        }
                        else if (((ArrayList)vertEdges[GetVertB(start)]).Count == 1)
                        {
                            startVert = GetVertB(start);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    ArrayList chain = new ArrayList();
                    ArrayList verts = new ArrayList();
                    verts.Add(startVert);
                    BaseEdge cur = start;
                    BaseVertex v = startVert;
                    while (cur != null)
                    {
                        used[cur] = true;
                        chain.Add(cur);
                        v = OtherEnd(cur, v);
                        verts.Add(v);
                        cur = null;
                        ArrayList around = (ArrayList)vertEdges[v];
                        // The walk goes on only through vertices with exactly two listed edges; at
                        // a free end or a branch of three or more it stops, and the unused edges
                        // there start their own chains.
                        if (around.Count == 2)
                        {
                            foreach (BaseEdge next in around)
                            {
                                if (!used.Contains(next))
                                {
                                    cur = next;
                                }
                            }
                        }
                    }
                    // A chain closes when it has more than two edges and returns to its start
                    // vertex, which is then not repeated. Example: four edges forming a square
                    // give one closed chain of 4 edges and 4 vertices. Two edges sharing both ends
                    // are not marked closed.
                    bool closed = chain.Count > 2 && verts[verts.Count - 1] == verts[0];
                    if (closed)
                    {
                        verts.RemoveAt(verts.Count - 1);
                    }
                    sortedEdgeArrays.Add(chain);
                    sortedVertArrays.Add(verts);
                    closedFlags.Add(closed);
                }
            }
        }

        /// <summary>
        /// True when the edges make one chain; gives it ordered, with its vertices and whether it
        /// closes.
        /// </summary>
        public static bool LineUpEdges(ArrayList edges, out ArrayList linedEdges, out ArrayList linedVertices, out bool isEnclosed)
        {
            ArrayList chains, vertChains, closed;
            SortEdgeArrays(edges, out chains, out vertChains, out closed);
            // Succeeds only for one chain holding every edge; with one chain the outputs are
            // filled even when the count check fails, and an empty list gives no chains and false.
            if (chains.Count == 1)
            {
                linedEdges = (ArrayList)chains[0];
                linedVertices = (ArrayList)vertChains[0];
                isEnclosed = (bool)closed[0];
                return linedEdges.Count == edges.Count;
            }
            linedEdges = new ArrayList();
            linedVertices = new ArrayList();
            isEnclosed = false;
            return false;
        }

        /// <summary>
        /// The vertices of an edge loop given in order, and whether it closes (for a closed loop
        /// the first vertex is not repeated at the end).
        /// </summary>
        public static void RetrieveOrderdVerticesFromEdgeLoop(ArrayList edges, out ArrayList vertices, out bool isClosed)
        {
            vertices = new ArrayList();
            isClosed = false;
            if (edges.Count == 0)
            {
                return;
            }
            // Takes the edges in the order given without sorting them; each edge must share a
            // vertex with the one before it.
            BaseEdge first = (BaseEdge)edges[0];
            BaseVertex v = GetVertA(first);
            // With a single edge the result is simply A, then B.
            if (edges.Count > 1)
            {
                BaseEdge second = (BaseEdge)edges[1];
                // Start at the end of the first edge that the second edge does not touch.
                if (GetVertA(second) == v || GetVertB(second) == v)
                {
                    v = GetVertB(first);
                }
            }
            vertices.Add(v);
            foreach (BaseEdge e in edges)
            {
                v = OtherEnd(e, v);
                vertices.Add(v);
            }
            // Example: edges a-b, b-c, c-a start at a, because the second edge does not touch a,
            // and give a, b, c, a, which closes to a, b, c. Fewer than three edges never count as
            // closed.
            if (edges.Count > 2 && vertices[vertices.Count - 1] == vertices[0])
            {
                vertices.RemoveAt(vertices.Count - 1);
                isClosed = true;
            }
        }
        #endregion

        #region instance forms of the statics
        /// <summary>
        /// These forward to the base statics; the casts to Vertex, Polygon and Edge throw when the
        /// stored object is only the base type, while a null result such as a missing face passes
        /// through.
        /// </summary>
        public new Vertex GetVertA() { return (Vertex)GetVertA(this); }
        public new Vertex GetVertB() { return (Vertex)GetVertB(this); }
        public new Polygon GetPolyA() { return (Polygon)GetPolyA(this); }
        public new Polygon GetPolyB() { return (Polygon)GetPolyB(this); }
        public new void SetVertA(BaseVertex vertex) { SetVertA(this, vertex); }
        public new void SetVertB(BaseVertex vertex) { SetVertB(this, vertex); }
        public new void SetPolyA(BasePolygon poly) { SetPolyA(this, poly); }
        public new void SetPolyB(BasePolygon poly) { SetPolyB(this, poly); }
        public bool ContainedInComponent() { return ContainedInComponent(this); }
        public new bool IsHidden() { return IsHidden(this); }
        public bool IsHardEdge() { return IsHardEdge(this); }
        public bool IsOpenEdge() { return IsOpenEdge(this); }
        public bool Contains(BaseEdge[] edges) { return Contains(this, edges); }
        public new Edge GetSymmetricalEdge() { return (Edge)GetSymmetricalEdge(this); }
        public float ComputeLength() { return ComputeLength(this); }
        public Vector3 ComputeVector() { return ComputeVector(this); }
        public Vector3 ComputePositionInVector(float pos) { return ComputePositionInVector(this, pos); }
        public Vector3 GetEdgeCenter() { return GetEdgeCenter(this); }
        public void SetSurroundingVerticesNormalModifyFlags() { SetSurroundingVerticesNormalModifyFlags(this); }
        public Edge GetTopSubParentEdge() { return GetTopSubParentEdge(this); }
        public void ReplacePoly(BasePolygon polyOld, BasePolygon polyNew) { ReplacePoly(this, polyOld, polyNew); }
        public bool IsUVSeamEdge() { return IsUVSeamEdge(this); }
        public void SetupOldNewFlag() { SetupOldNewFlag(this); }
        public bool IsSymmetricalNegative() { return IsSymmetricalNegative(this); }
        public bool IsSymmetricalPositive() { return IsSymmetricalPositive(this); }
        #endregion
    }
}
