using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Puts the edges of the chain in walking order, each running on (VertA) from the previous one's VertB,
        /// starting with the chain's first edge and leaving it through its vertB, so two chains
        /// copied from each other pair entry by entry.
        /// </summary>
        public static void TideUpEdgeChainVertexOrder(ArrayList edgeChain)
        {
            if (edgeChain == null || edgeChain.Count < 2)
            {
                return;
            }
            ArrayList rest = new ArrayList(edgeChain);
            ArrayList ordered = new ArrayList();
            BaseEdge current = (BaseEdge)rest[0];
            rest.RemoveAt(0);
            ordered.Add(current);
            BaseVertex end = BaseEdge.GetVertB(current);
            while (rest.Count > 0)
            {
                BaseEdge next = null;
                foreach (BaseEdge e in rest)
                {
                    if (BaseEdge.GetVertA(e) == end || BaseEdge.GetVertB(e) == end)
                    {
                        next = e;
                        break;
                    }
                }
                if (next == null)
                {
                    // A broken chain keeps its remaining edges in their old order.
                    ordered.AddRange(rest);
                    break;
                }
                rest.Remove(next);
                ordered.Add(next);
                // Each edge is turned to run on from the previous one's VertB.
                if (BaseEdge.GetVertA(next) != end)
                {
                    BaseEdge.SetVertB(next, BaseEdge.GetVertA(next));
                    BaseEdge.SetVertA(next, end);
                }
                end = BaseEdge.GetVertB(next);
            }
            edgeChain.Clear();
            edgeChain.AddRange(ordered);
        }

        /// <summary>
        /// True when an edge can be cut from vertA to vertB across a polygon they share. Unless
        /// allowJoinedVertices, vertices already joined by an edge do not count.
        /// </summary>
        public static bool TwoVerticesConnectable(BaseVertex vertA, BaseVertex vertB, bool allowJoinedVertices)
        {
            if (vertA == null || vertB == null || vertA == vertB || vertA.component != vertB.component)
            {
                return false;
            }
            if (!allowJoinedVertices && BaseVertex.GetCommonEdge(vertA, vertB) != null)
            {
                return false;
            }
            ArrayList polysB = BaseVertex.GetAllPolysFromSmoothGroups(vertB);
            foreach (BasePolygon p in BaseVertex.GetAllPolysFromSmoothGroups(vertA))
            {
                if (polysB.Contains(p))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the two polygons touch at a corner only: they share a vertex but no edge,
        /// as quads lying diagonally to each other do.
        /// </summary>
        public static bool IsRhombusAdjacent(BasePolygon polyA, BasePolygon polyB)
        {
            if (polyA == null || polyB == null || polyA == polyB)
            {
                return false;
            }
            BaseEdge[] edgesB = BasePolygon.GetEdgeArray(polyB);
            foreach (BaseEdge e in BasePolygon.GetEdgeArray(polyA))
            {
                if (Array.IndexOf(edgesB, e) >= 0)
                {
                    return false;
                }
            }
            BaseVertex[] vertsB = BasePolygon.GetVertexArray(polyB);
            foreach (BaseVertex v in BasePolygon.GetVertexArray(polyA))
            {
                if (Array.IndexOf(vertsB, v) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The position of v moved by amount (0 none, 1 all the way) towards the mean of its
        /// edge neighbours. With lockOpenVertices an open vertex keeps its place.
        /// </summary>
        public static Vector3 ComputeVertexRelaxPosition(Vertex v, float amount, bool lockOpenVertices)
        {
            Vector3 pos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
            if (lockOpenVertices && Vertex.IsOpenVertex(v))
            {
                return pos;
            }
            BaseEdge[] edges = BaseVertex.GetEdgeArray(v);
            if (edges.Length == 0)
            {
                return pos;
            }
            Vector3 mean = Vector3.Zero;
            foreach (BaseEdge e in edges)
            {
                BaseVertex other = BaseEdge.GetVertA(e) == v ? BaseEdge.GetVertB(e) : BaseEdge.GetVertA(e);
                mean += other.component.ar_VertexGeometryInfos[other.vertexIndexInArray].vPos_XXX;
            }
            mean /= edges.Length;
            return pos + amount * (mean - pos);
        }

        /// <summary>
        /// Moves each of the vertices to the mean of its neighbours; all targets are taken from
        /// the positions before any move. With lockOpenVertices open vertices stay.
        /// </summary>
        public static void RelaxVertices(Component component, ArrayList vertices, bool lockOpenVertices)
        {
            Vector3[] targets = new Vector3[vertices.Count];
            for (int i = 0; i < vertices.Count; i++)
            {
                targets[i] = ComputeVertexRelaxPosition((Vertex)vertices[i], 1f, lockOpenVertices);
            }
            for (int i = 0; i < vertices.Count; i++)
            {
                Vertex v = (Vertex)vertices[i];
                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = targets[i];
            }
        }

        /// <summary>
        /// Splits edge in two along its length: a new edge on the same vertices takes over the
        /// polygon on edge's B side, or the one off the positive side where the side marks tell
        /// them apart, so the two polygons no longer share an edge. An open edge is
        /// split only with splitUnconditional (the new edge then stays without polygon). With
        /// markSplitItemLink the pair is linked through splitEdge. Returns the new edge, or null.
        /// </summary>
        public static Edge CreateSplitEdge(Edge edge, bool splitUnconditional, bool markSplitItemLink)
        {
            Component component = (Component)edge.component;
            BasePolygon polyB = BaseEdge.GetPolyB(edge);
            if (!splitUnconditional && (polyB == null || BaseEdge.GetPolyA(edge) == null))
            {
                return null;
            }
            BasePolygon polyA = BaseEdge.GetPolyA(edge);
            // The polygon off the positive side (SplitPolygons' selected one) goes to the new edge,
            // whose fan CreateSplitVertex then moves (the last one walked): edge keeps the vertex.
            if (polyA != null && polyB != null && !component.ar_PolygonModelingAidInfos[polyA.polyIndexInArray].OnPositiveSide && component.ar_PolygonModelingAidInfos[polyB.polyIndexInArray].OnPositiveSide)
            {
                BaseEdge.SetPolyA(edge, polyB);
                polyB = polyA;
            }
            Edge newEdge = new Edge(component);
            component.AddEdgeIntoArray(newEdge);
            BaseEdge.SetVertA(newEdge, BaseEdge.GetVertA(edge));
            BaseEdge.SetVertB(newEdge, BaseEdge.GetVertB(edge));
            BaseVertex.AddEdge(BaseEdge.GetVertA(newEdge), newEdge);
            BaseVertex.AddEdge(BaseEdge.GetVertB(newEdge), newEdge);
            if (polyB != null)
            {
                BaseEdge[] polyEdges = BasePolygon.GetEdgeArray(polyB);
                int slot = Array.IndexOf(polyEdges, edge);
                if (slot >= 0)
                {
                    polyEdges[slot] = newEdge;
                    BasePolygon.AssignEdges(polyB, polyEdges);
                }
                BaseEdge.SetPolyB(edge, null);
                BaseEdge.SetPolyA(newEdge, polyB);
            }
            component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onPositiveSide = !component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onPositiveSide;
            component.ar_EdgeModelingAidInfos[newEdge.edgeIndexInArray].onPositiveSide = !component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onPositiveSide;
            if (markSplitItemLink)
            {
                component.ar_EdgeModelingAidInfos[newEdge.edgeIndexInArray].splitEdge = edge;
                component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].splitEdge = newEdge;
            }
            return newEdge;
        }

        /// <summary>
        /// Merges edgeB into edgeA, two open edges joining the same two vertices: the polygon of
        /// edgeB takes edgeA in its place on edgeA's free side, and edgeB is removed.
        /// </summary>
        public static void WeldOverlapEdges(Component component, Edge edgeA, Edge edgeB)
        {
            if (edgeA == null || edgeB == null || edgeA == edgeB)
            {
                return;
            }
            BasePolygon polyOfB = BaseEdge.GetPolyA(edgeB) ?? BaseEdge.GetPolyB(edgeB);
            if (polyOfB != null)
            {
                if (BaseEdge.GetPolyA(edgeA) == null)
                {
                    BaseEdge.SetPolyA(edgeA, polyOfB);
                }
                else if (BaseEdge.GetPolyB(edgeA) == null)
                {
                    BaseEdge.SetPolyB(edgeA, polyOfB);
                }
                else
                {
                    return;
                }
                BaseEdge[] polyEdges = BasePolygon.GetEdgeArray(polyOfB);
                int slot = Array.IndexOf(polyEdges, edgeB);
                if (slot >= 0)
                {
                    polyEdges[slot] = edgeA;
                    BasePolygon.AssignEdges(polyOfB, polyEdges);
                }
            }
            BaseVertex.RemoveEdge(BaseEdge.GetVertA(edgeB), edgeB);
            BaseVertex.RemoveEdge(BaseEdge.GetVertB(edgeB), edgeB);
            component.RemoveEdgeFromArray(edgeB);
        }

        /// <summary>
        /// Welds edge with another open edge joining the same two vertices, if there is one.
        /// Returns true when a weld was made.
        /// </summary>
        public static bool WeldOverlapEdge(Component component, Edge edge)
        {
            if (BaseEdge.GetPolyA(edge) != null && BaseEdge.GetPolyB(edge) != null)
            {
                return false;
            }
            BaseVertex a = BaseEdge.GetVertA(edge), b = BaseEdge.GetVertB(edge);
            foreach (BaseEdge other in BaseVertex.GetEdgeArray(a))
            {
                if (other == edge)
                {
                    continue;
                }
                bool sameEnds = (BaseEdge.GetVertA(other) == a && BaseEdge.GetVertB(other) == b) || (BaseEdge.GetVertA(other) == b && BaseEdge.GetVertB(other) == a);
                if (sameEnds && (BaseEdge.GetPolyA(other) == null || BaseEdge.GetPolyB(other) == null))
                {
                    WeldOverlapEdges(component, edge, (Edge)other);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Welds every pair of open edges of the component that join the same two vertices.
        /// </summary>
        public static void WeldOverlapEdges(Component component)
        {
            ArrayList openEdges = new ArrayList();
            foreach (BaseEdge e in component.ar_Edges)
            {
                if (e != null && (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null))
                {
                    openEdges.Add(e);
                }
            }
            foreach (Edge e in openEdges)
            {
                if (BaseEdge.ContainedInComponent(e))
                {
                    WeldOverlapEdge(component, e);
                }
            }
        }

        /// <summary>
        /// For the edges of an edge ring: an edge with a triangle on a side the ring does not go
        /// on through (no neighbouring ring edge in it) maps, in triEdge_triVert_table, to that
        /// triangle's vertex across from it, so a cut through the edge can be carried on to it.
        /// </summary>
        public static void FindRingEdgeConnectTriangleInfo(ArrayList ringEdges, out Hashtable triEdge_triVert_table)
        {
            triEdge_triVert_table = new Hashtable();
            for (int i = 0; i < ringEdges.Count; i++)
            {
                BaseEdge e = (BaseEdge)ringEdges[i];
                BaseEdge prev = i > 0 ? (BaseEdge)ringEdges[i - 1] : null;
                BaseEdge next = i < ringEdges.Count - 1 ? (BaseEdge)ringEdges[i + 1] : null;
                foreach (BasePolygon q in new BasePolygon[] { BaseEdge.GetPolyA(e), BaseEdge.GetPolyB(e) })
                {
                    if (q == null || triEdge_triVert_table.ContainsKey(e))
                    {
                        continue;
                    }
                    BaseEdge[] qEdges = BasePolygon.GetEdgeArray(q);
                    if (qEdges.Length != 3 || (prev != null && Array.IndexOf(qEdges, prev) >= 0) || (next != null && Array.IndexOf(qEdges, next) >= 0))
                    {
                        continue;
                    }
                    foreach (BaseVertex v in BasePolygon.GetVertexArray(q))
                    {
                        if (v != BaseEdge.GetVertA(e) && v != BaseEdge.GetVertB(e))
                        {
                            triEdge_triVert_table[e] = v;
                            break;
                        }
                    }
                }
            }
        }
    }
}
