using System;
using System.Collections;
using LanlaNor;
using SlimDX;
using FaceCutPointHolder = LanlaNor.AnimationDesign.ModelDesigner.FaceCutPointHolder;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Divides p along the cut lines joining its face cut point holders (adjCutPointHolders
        /// links within the list). Each holder gets its resultVertex: a set one is kept, a holder
        /// on a corner takes that vertex, one on a border edge a new vertex put into that edge
        /// (and into the polygon across it), one inside a new vertex. Inner cut lines with a loose
        /// end are dropped (with throwOnDanglingCut an exception is thrown instead); the regions
        /// the lines enclose become the new polygons in p's place. With selectNewEdges the new
        /// cut edges are selected.
        /// </summary>
        public static void DividPolygon(Polygon p, ArrayList faceCutPointHolders, bool throwOnDanglingCut, bool selectNewEdges)
        {
            DividPolygonCore(p, faceCutPointHolders, throwOnDanglingCut, selectNewEdges);
        }

        /// <summary>DividPolygon, returning the polygons made in p's place.</summary>
        static ArrayList DividPolygonCore(Polygon p, ArrayList faceCutPointHolders, bool throwOnDanglingCut, bool selectNewEdges)
        {
            Component component = (Component)p.component;
            BaseVertex[] corners = BasePolygon.GetVertexArray(p);
            Hashtable edgeInserts = new Hashtable();
            Hashtable inList = new Hashtable();
            foreach (FaceCutPointHolder h in faceCutPointHolders)
            {
                inList[h] = true;
                if (h.resultVertex == null)
                {
                    if (h.vertex != null)
                    {
                        h.resultVertex = h.vertex;
                    }
                    else
                    {
                        h.resultVertex = NewVertexAt(component, h.Position);
                        BaseEdge border = h.edge != null ? BaseVertex.GetCommonEdge(h.edge.vertA, h.edge.vertB, p) : null;
                        if (border != null)
                        {
                            if (!edgeInserts.ContainsKey(border)) edgeInserts[border] = new ArrayList();
                            ((ArrayList)edgeInserts[border]).Add(h.resultVertex);
                        }
                    }
                }
            }
            // Boundary loop of p with the edge vertices in place.
            ArrayList boundary = new ArrayList();
            for (int i = 0; i < corners.Length; i++)
            {
                BaseVertex a = corners[i], b = corners[(i + 1) % corners.Length];
                boundary.Add(a);
                BaseEdge e = BaseVertex.GetCommonEdge(a, b, p);
                if (e == null || !edgeInserts.ContainsKey(e)) continue;
                ArrayList ins = (ArrayList)edgeInserts[e];
                BaseVertex ea = BaseEdge.GetVertA(e);
                Vector3 pa = component.ar_VertexGeometryInfos[ea.vertexIndexInArray].vPos_XXX;
                float[] keys = new float[ins.Count];
                for (int k = 0; k < ins.Count; k++)
                    keys[k] = (component.ar_VertexGeometryInfos[((BaseVertex)ins[k]).vertexIndexInArray].vPos_XXX - pa).Length();
                object[] sorted = ins.ToArray();
                Array.Sort(keys, sorted);
                ArrayList ordered = new ArrayList(sorted);
                InsertVerticesIntoEdge(component, p, (Edge)e, ordered);
                if (ea != a) ordered.Reverse();
                boundary.AddRange(ordered);
            }
            // Graph of boundary segments and cut links.
            Hashtable adj = new Hashtable();
            Hashtable onBoundary = new Hashtable();
            for (int i = 0; i < boundary.Count; i++)
            {
                onBoundary[boundary[i]] = true;
                LinkNodes(adj, boundary[i], boundary[(i + 1) % boundary.Count]);
            }
            foreach (FaceCutPointHolder h in faceCutPointHolders)
            {
                foreach (FaceCutPointHolder o in h.adjCutPointHolders)
                {
                    if (inList.ContainsKey(o) && o.resultVertex != null && o.resultVertex != h.resultVertex)
                        LinkNodes(adj, h.resultVertex, o.resultVertex);
                }
            }
            bool pruned;
            do
            {
                pruned = false;
                foreach (object v in new ArrayList(adj.Keys))
                {
                    ArrayList n = (ArrayList)adj[v];
                    if (!onBoundary.ContainsKey(v) && n.Count <= 1)
                    {
                        if (n.Count == 1 && throwOnDanglingCut) throw new Exception("Dangling cut line in polygon division.");
                        foreach (object o in n) ((ArrayList)adj[o]).Remove(v);
                        adj.Remove(v);
                        pruned = true;
                    }
                }
            } while (pruned);
            ArrayList loops = TracePlanarFaces(component, boundary, adj);
            ArrayList newEdges = new ArrayList();
            ArrayList newPolys = ReplacePolygonByLoops(component, p, loops, newEdges);
            if (selectNewEdges)
            {
                foreach (BaseEdge e in newEdges) e.selected = true;
            }
            return newPolys;
        }

        static void LinkNodes(Hashtable adj, object a, object b)
        {
            if (!adj.ContainsKey(a)) adj[a] = new ArrayList();
            if (!adj.ContainsKey(b)) adj[b] = new ArrayList();
            if (!((ArrayList)adj[a]).Contains(b)) ((ArrayList)adj[a]).Add(b);
            if (!((ArrayList)adj[b]).Contains(a)) ((ArrayList)adj[b]).Add(a);
        }

        /// <summary>
        /// Regions of the plane graph adj (vertex to neighbour vertices) bounded by the loop
        /// boundary, each as a vertex loop wound like boundary. Positions are taken in the plane
        /// of boundary.
        /// </summary>
        static ArrayList TracePlanarFaces(Component component, ArrayList boundary, Hashtable adj)
        {
            Vector3 normal = Vector3.Zero, origin = Vector3.Zero;
            for (int i = 0; i < boundary.Count; i++)
            {
                Vector3 a = component.ar_VertexGeometryInfos[((BaseVertex)boundary[i]).vertexIndexInArray].vPos_XXX;
                Vector3 b = component.ar_VertexGeometryInfos[((BaseVertex)boundary[(i + 1) % boundary.Count]).vertexIndexInArray].vPos_XXX;
                normal += Vector3.Cross(a, b);
                origin += a;
            }
            origin *= 1f / boundary.Count;
            normal = My3DUtil.NormalizeVector3(normal);
            Vector3 u = Math.Abs(normal.X) < 0.9f ? Vector3.Cross(normal, new Vector3(1f, 0f, 0f)) : Vector3.Cross(normal, new Vector3(0f, 1f, 0f));
            u = My3DUtil.NormalizeVector3(u);
            Vector3 w = Vector3.Cross(normal, u);
            Hashtable pos2 = new Hashtable();
            foreach (BaseVertex v in adj.Keys)
            {
                Vector3 d = component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - origin;
                pos2[v] = new Vector2(Vector3.Dot(d, u), Vector3.Dot(d, w));
            }
            BridgeFreeLoops(boundary, adj, pos2);
            // Neighbours in counter-clockwise order around each vertex.
            Hashtable sortedAdj = new Hashtable();
            foreach (BaseVertex v in adj.Keys)
            {
                ArrayList n = (ArrayList)adj[v];
                float[] angles = new float[n.Count];
                Vector2 pv = (Vector2)pos2[v];
                for (int k = 0; k < n.Count; k++)
                {
                    Vector2 d = (Vector2)pos2[n[k]] - pv;
                    angles[k] = (float)Math.Atan2(d.Y, d.X);
                }
                object[] arr = n.ToArray();
                Array.Sort(angles, arr);
                sortedAdj[v] = new ArrayList(arr);
            }
            ArrayList faces = TraceFaces(adj, sortedAdj, pos2, -1);
            // The outer region is the one wound against the boundary; if the boundary runs
            // clockwise in this plane, the kept regions are those wound the other way.
            if (SignedArea(boundary, pos2) < 0f)
            {
                faces = TraceFaces(adj, sortedAdj, pos2, 1);
            }
            return faces;
        }

        /// <summary>
        /// Walks every directed edge of the graph once into face loops, turning at each vertex to
        /// the neighbour turn places (in counter-clockwise order around it) from the one it came
        /// from; keeps the loops of at least three vertices wound the way opposite to turn.
        /// </summary>
        static ArrayList TraceFaces(Hashtable adj, Hashtable sortedAdj, Hashtable pos2, int turn)
        {
            Hashtable used = new Hashtable();
            ArrayList faces = new ArrayList();
            foreach (BaseVertex start in adj.Keys)
            {
                foreach (BaseVertex first in (ArrayList)sortedAdj[start])
                {
                    if (used.ContainsKey(new DictionaryEntry(start, first))) continue;
                    ArrayList face = new ArrayList();
                    BaseVertex from = start, to = first;
                    while (!used.ContainsKey(new DictionaryEntry(from, to)) && face.Count <= adj.Count * 2)
                    {
                        used[new DictionaryEntry(from, to)] = true;
                        face.Add(from);
                        // With turn -1, turn as far right as possible: the neighbour just before
                        // 'from' in counter-clockwise order around 'to'.
                        ArrayList around = (ArrayList)sortedAdj[to];
                        int idx = around.IndexOf(from);
                        BaseVertex next = (BaseVertex)around[(idx + turn + around.Count) % around.Count];
                        from = to;
                        to = next;
                    }
                    if (face.Count >= 3 && SignedArea(face, pos2) * -turn > 0f) faces.Add(face);
                }
            }
            return faces;
        }

        /// <summary>
        /// Joins each group of cut lines that touches neither the boundary nor a group joined to
        /// it (a hole cut inside the polygon) by two links from two of its vertices to two joined
        /// vertices, the shortest that cross no other line, so that every region is a simple loop.
        /// </summary>
        static void BridgeFreeLoops(ArrayList boundary, Hashtable adj, Hashtable pos2)
        {
            Hashtable joined = new Hashtable();
            ArrayList front = new ArrayList(boundary);
            while (true)
            {
                while (front.Count > 0)
                {
                    object v = front[front.Count - 1];
                    front.RemoveAt(front.Count - 1);
                    if (joined.ContainsKey(v)) continue;
                    joined[v] = true;
                    front.AddRange((ArrayList)adj[v]);
                }
                ArrayList free = new ArrayList();
                foreach (object v in adj.Keys)
                {
                    if (!joined.ContainsKey(v)) free.Add(v);
                }
                if (free.Count == 0) return;
                // The free group holding the first free vertex.
                Hashtable group = new Hashtable();
                ArrayList walk = new ArrayList { free[0] };
                while (walk.Count > 0)
                {
                    object v = walk[walk.Count - 1];
                    walk.RemoveAt(walk.Count - 1);
                    if (group.ContainsKey(v)) continue;
                    group[v] = true;
                    walk.AddRange((ArrayList)adj[v]);
                }
                object usedFree = null, usedJoined = null;
                for (int bridge = 0; bridge < 2; bridge++)
                {
                    object bestA = null, bestB = null;
                    float best = float.MaxValue;
                    foreach (object a in group.Keys)
                    {
                        foreach (object b in joined.Keys)
                        {
                            if (a == usedFree || b == usedJoined) continue;
                            float d = ((Vector2)pos2[a] - (Vector2)pos2[b]).Length();
                            if (d < best && !CrossesAnyLink(a, b, adj, pos2))
                            {
                                best = d;
                                bestA = a;
                                bestB = b;
                            }
                        }
                    }
                    if (bestA == null) break;
                    LinkNodes(adj, bestA, bestB);
                    usedFree = bestA;
                    usedJoined = bestB;
                }
                if (usedFree == null) return;
                front.AddRange(group.Keys);
            }
        }

        /// <summary>Whether the segment a - b crosses a link of adj not ending at a or b.</summary>
        static bool CrossesAnyLink(object a, object b, Hashtable adj, Hashtable pos2)
        {
            Vector2 p = (Vector2)pos2[a], q = (Vector2)pos2[b];
            foreach (object c in adj.Keys)
            {
                if (c == a || c == b) continue;
                foreach (object d in (ArrayList)adj[c])
                {
                    if (d == a || d == b) continue;
                    Vector2 r = (Vector2)pos2[c], s = (Vector2)pos2[d];
                    if (Side(p, q, r) * Side(p, q, s) <= 0f && Side(r, s, p) * Side(r, s, q) <= 0f) return true;
                }
            }
            return false;
        }

        static float Side(Vector2 a, Vector2 b, Vector2 c)
        {
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }

        static float SignedArea(ArrayList loop, Hashtable pos2)
        {
            float area = 0f;
            for (int i = 0; i < loop.Count; i++)
            {
                Vector2 a = (Vector2)pos2[loop[i]], b = (Vector2)pos2[loop[(i + 1) % loop.Count]];
                area += a.X * b.Y - b.X * a.Y;
            }
            return 0.5f * area;
        }

        /// <summary>
        /// Splits the holder ring (a polygon outline that may pass a split helper holder more
        /// than once) into simple loops: the loops already cut out in dividedFaces come first,
        /// then, on what is left of the ring, each run between two passes of the same helper
        /// becomes a loop of its own. Returns the loops with at least three holders.
        /// </summary>
        public static ArrayList DividPolygon(ArrayList ring, ArrayList dividedFaces, ArrayList splitHelpers)
        {
            ArrayList result = new ArrayList();
            ArrayList rest = new ArrayList(ring);
            foreach (ArrayList loop in dividedFaces)
            {
                if (loop.Count >= 3) result.Add(new ArrayList(loop));
                // The loop's holders leave the ring; its helper stays there once.
                for (int k = 1; k < loop.Count; k++)
                {
                    rest.Remove(loop[k]);
                }
                if (loop.Count > 0 && rest.IndexOf(loop[0]) != rest.LastIndexOf(loop[0]))
                {
                    rest.Remove(loop[0]);
                }
            }
            bool found = true;
            while (found)
            {
                found = false;
                for (int i = 0; i < rest.Count && !found; i++)
                {
                    if (!splitHelpers.Contains(rest[i])) continue;
                    int j = rest.IndexOf(rest[i], i + 1);
                    if (j < 0) continue;
                    ArrayList piece = rest.GetRange(i, j - i);
                    if (piece.Count >= 3) result.Add(piece);
                    rest.RemoveRange(i, j - i);
                    found = true;
                }
            }
            if (rest.Count >= 3) result.Add(rest);
            return result;
        }
    }
}
