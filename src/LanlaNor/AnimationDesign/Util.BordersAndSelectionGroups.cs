/*
 * Finds border loops and groups polygons. BuildBorders asks the component to build its open-edge
 * loops, then may keep only those lying on selected polygons and turn each kept loop to run with
 * its polygon's winding, replacing component.borders with the kept list.
 * BuildPolygonSelectionGroups grows groups breadth-first across shared edges. It then gathers each
 * group's boundary edges in their polygons' winding and chains them into loops. Direction in both
 * comes from IsVertexOrderInversedInPoly and from the vertex order of GetVertexArray.
 */
using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Plain build: every border is kept as the component makes it, with no filtering or
        /// turning.
        /// </summary>
        public static void BuildBorders(Component component)
        {
            component.BuildBorders();
        }

        /// <summary>
        /// Finds the open-edge loops of the component (Component.BuildBorders). With
        /// selectedPolysOnly, only borders whose every edge lies on a selected polygon are kept.
        /// With selectionBorders, the borders of the polygon selection count too, and each border
        /// is turned to run the way its (selected) polygons run along it.
        /// </summary>
        public static void BuildBorders(Component component, bool selectedPolysOnly, bool selectionBorders)
        {
            component.BuildBorders(selectionBorders);
            // When the component builds no borders, component.borders stays null and nothing is
            // filtered.
            if (component.borders == null)
            {
                return;
            }
            ArrayList kept = new ArrayList();
            foreach (Border border in component.borders)
            {
                bool qualified = true;
                if (selectedPolysOnly)
                {
                    foreach (BaseEdge e in border.edges)
                    {
                        // PolyA is taken when present, otherwise PolyB, and only that one polygon
                        // is tested. An edge with neither polygon disqualifies the border.
                        BasePolygon p = BaseEdge.GetPolyA(e) ?? BaseEdge.GetPolyB(e);
                        if (p == null || !p.selected)
                        {
                            qualified = false;
                            break;
                        }
                    }
                }
                if (!qualified)
                {
                    continue;
                }
                if (selectionBorders && border.edges.Count > 0 && border.vertices.Count > 1)
                {
                    BaseEdge first = (BaseEdge)border.edges[0];
                    // The selected side of the first edge decides the direction: PolyA if it is
                    // selected, else PolyB, falling back to PolyA when PolyB is null.
                    BasePolygon p = BaseEdge.GetPolyA(first) != null && BaseEdge.GetPolyA(first).selected ? BaseEdge.GetPolyA(first) : BaseEdge.GetPolyB(first) ?? BaseEdge.GetPolyA(first);
                    if (p != null && IsVertexOrderInversedInPoly((BaseVertex)border.vertices[0], (BaseVertex)border.vertices[1], p))
                    {
                        border.edges.Reverse();
                        border.vertices.Reverse();
                        if (border.vertices.Count == border.edges.Count)
                        {
                            // A closed loop keeps its first vertex at the front.
                            object last = border.vertices[border.vertices.Count - 1];
                            // Example: vertices [v0,v1,v2] and edges [e0=v0v1, e1=v1v2, e2=v2v0]
                            // reverse to [v2,v1,v0] and [e2,e1,e0]. Rotating gives [v0,v2,v1], so
                            // edge i again joins vertex i and vertex i+1.
                            border.vertices.RemoveAt(border.vertices.Count - 1);
                            border.vertices.Insert(0, last);
                        }
                    }
                }
                kept.Add(border);
            }
            // Borders that failed the selection test are dropped from the component.
            component.borders = kept;
        }

        /// <summary>
        /// Groups join across shared edges, not one group per polygon.
        /// </summary>
        public static ArrayList BuildPolygonSelectionGroups(ArrayList polys)
        {
            return BuildPolygonSelectionGroups(polys, false);
        }

        /// <summary>
        /// Splits polys into groups joined across shared edges (each polygon alone with
        /// individualPolys). Each group lists its polygons, its boundary edges as loops running
        /// the way the group's polygons run, the vertices on those loops and the normalised sum
        /// of its polygon normals.
        /// </summary>
        public static ArrayList BuildPolygonSelectionGroups(ArrayList polys, bool individualPolys)
        {
            ArrayList groups = new ArrayList();
            // inSet limits growth to the given polygons. grouped puts each polygon in exactly one
            // group, so a duplicate in polys is skipped once it is grouped.
            Hashtable inSet = new Hashtable();
            foreach (BasePolygon p in polys)
            {
                inSet[p] = true;
            }
            Hashtable grouped = new Hashtable();
            foreach (BasePolygon start in polys)
            {
                if (grouped.ContainsKey(start))
                {
                    continue;
                }
                PolygonSelectionGroup group = new PolygonSelectionGroup();
                ArrayList queue = new ArrayList();
                queue.Add(start);
                grouped[start] = true;
                // The queue grows while it is read, so the index walks every polygon reached; with
                // individualPolys each group stays a single polygon.
                for (int qi = 0; qi < queue.Count; qi++)
                {
                    BasePolygon p = (BasePolygon)queue[qi];
                    group.polys.Add(p);
                    if (individualPolys)
                    {
                        continue;
                    }
                    foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                    {
                        BasePolygon other = BaseEdge.GetPolyA(e) == p ? BaseEdge.GetPolyB(e) : BaseEdge.GetPolyA(e);
                        if (other != null && inSet.ContainsKey(other) && !grouped.ContainsKey(other))
                        {
                            grouped[other] = true;
                            queue.Add(other);
                        }
                    }
                }

                // Boundary edges keyed by the vertex they leave in their polygon's winding.
                Hashtable groupSet = new Hashtable();
                foreach (BasePolygon p in group.polys)
                {
                    groupSet[p] = true;
                }
                Hashtable edgeFrom = new Hashtable();
                Hashtable nextVertex = new Hashtable();
                ArrayList boundaryEdges = new ArrayList();
                Vector3 normal = Vector3.Zero;
                foreach (BasePolygon p in group.polys)
                {
                    normal += BasePolygon.GetAverageNormal(p);
                    BaseVertex[] verts = BasePolygon.GetVertexArray(p);
                    for (int i = 0; i < verts.Length; i++)
                    {
                        BaseVertex a = verts[i], b = verts[(i + 1) % verts.Length];
                        // Looks up the edge between consecutive vertices a and b for p; a pair
                        // with no such edge is skipped and adds nothing to the boundary.
                        BaseEdge e = BaseVertex.GetCommonEdge(a, b, p);
                        if (e == null)
                        {
                            continue;
                        }
                        BasePolygon other = BaseEdge.GetPolyA(e) == p ? BaseEdge.GetPolyB(e) : BaseEdge.GetPolyA(e);
                        // Edges shared with another polygon of the group are interior. Open edges,
                        // and edges next to polygons outside the group, count as boundary.
                        if (other != null && groupSet.ContainsKey(other))
                        {
                            continue;
                        }
                        boundaryEdges.Add(e);
                        edgeFrom[e] = a;
                        nextVertex[e] = b;
                    }
                }
                // A zero sum, such as from opposing normals, stays zero instead of being
                // normalised.
                group.normal = normal.Length() > 0f ? Vector3.Normalize(normal) : normal;

                // Chain the boundary edges into loops.
                Hashtable used = new Hashtable();
                foreach (BaseEdge first in boundaryEdges)
                {
                    if (used.ContainsKey(first))
                    {
                        continue;
                    }
                    ArrayList loop = new ArrayList();
                    BaseEdge e = first;
                    // Follows each edge to an unused boundary edge that starts at its end vertex.
                    // The walk stops when none is left: either the loop closed back on first,
                    // which is already used, or an open chain ended. Where two unused edges start
                    // at the same vertex, the one earlier in boundaryEdges is taken.
                    while (e != null && !used.ContainsKey(e))
                    {
                        used[e] = true;
                        loop.Add(e);
                        // borderVerts takes each edge's start vertex once, in walk order.
                        if (!group.borderVerts.Contains(edgeFrom[e]))
                        {
                            group.borderVerts.Add(edgeFrom[e]);
                        }
                        BaseVertex v = (BaseVertex)nextVertex[e];
                        BaseEdge next = null;
                        foreach (BaseEdge candidate in boundaryEdges)
                        {
                            if (!used.ContainsKey(candidate) && edgeFrom[candidate] == v)
                            {
                                next = candidate;
                                break;
                            }
                        }
                        // An open chain also adds its final end vertex; a closed loop's end vertex
                        // is already listed as first's start.
                        if (next == null && !group.borderVerts.Contains(v))
                        {
                            group.borderVerts.Add(v);
                        }
                        e = next;
                    }
                    group.edgeBoundarys.Add(loop);
                }
                groups.Add(group);
            }
            return groups;
        }
    }
}
