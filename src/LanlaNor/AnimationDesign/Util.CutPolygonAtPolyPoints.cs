using System;
using System.Collections;
using LanlaNor;
using SlimDX;
using FaceCutPointHolder = LanlaNor.AnimationDesign.ModelDesigner.FaceCutPointHolder;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        static Vertex NewVertexAt(Component component, Vector3 pos)
        {
            Vertex v = new Vertex(component);
            component.AddVertexIntoArray(v);
            component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = pos;
            return v;
        }

        static Edge NewEdgeBetween(Component component, BaseVertex a, BaseVertex b)
        {
            Edge e = new Edge(component);
            component.AddEdgeIntoArray(e);
            BaseEdge.SetVertA(e, a);
            BaseEdge.SetVertB(e, b);
            BaseVertex.AddEdge(a, e);
            BaseVertex.AddEdge(b, e);
            return e;
        }

        /// <summary>
        /// Puts insertVertices (ordered from the edge's vertex A to B) into edge, which is
        /// replaced by a chain of new edges; the polygon on the other side than poly gets the
        /// vertices too, and they join a smooth group of it. Returns the chain edges.
        /// </summary>
        static ArrayList InsertVerticesIntoEdge(Component component, Polygon poly, Edge edge, ArrayList insertVertices)
        {
            BasePolygon pa = BaseEdge.GetPolyA(edge), pb = BaseEdge.GetPolyB(edge);
            Polygon other = (Polygon)(pa == poly ? pb : pa);
            ArrayList chain = new ArrayList();
            BaseVertex prev = BaseEdge.GetVertA(edge);
            foreach (BaseVertex v in insertVertices)
            {
                chain.Add(NewEdgeBetween(component, prev, v));
                prev = v;
            }
            chain.Add(NewEdgeBetween(component, prev, BaseEdge.GetVertB(edge)));
            if (other != null)
            {
                ReEdgeSidePolygonAfterEdgeDivided(other, insertVertices, edge, chain);
                foreach (Edge e in chain) BaseEdge.SetPolyA(e, other);
                foreach (BaseVertex v in insertVertices)
                {
                    VertexSmoothGroup s = new VertexSmoothGroup();
                    VertexSmoothGroup.AddPoly(ref s, other);
                    BaseVertex.AddSmoothGroup(v, ref s);
                }
            }
            BaseVertex.RemoveEdge(BaseEdge.GetVertA(edge), edge);
            BaseVertex.RemoveEdge(BaseEdge.GetVertB(edge), edge);
            component.RemoveEdgeFromArray(edge);
            return chain;
        }

        /// <summary>
        /// Replaces poly by polygons over the vertex loops (same winding as poly), reusing the
        /// edges already joining loop neighbours. Corners of poly keep their smoothing, with
        /// the new polygons in place of poly; other vertices get the new polygons into their
        /// first smooth group (a new one when they have none). Returns the new polygons.
        /// </summary>
        static ArrayList ReplacePolygonByLoops(Component component, Polygon poly, ArrayList loops, ArrayList newEdges)
        {
            foreach (BaseEdge e in BasePolygon.GetEdgeArray(poly))
            {
                // a border edge InsertVerticesIntoEdge replaced is gone from the array
                if (e == null) continue;
                if (BaseEdge.GetPolyA(e) == poly) BaseEdge.SetPolyA(e, null);
                if (BaseEdge.GetPolyB(e) == poly) BaseEdge.SetPolyB(e, null);
            }
            ArrayList newPolys = new ArrayList();
            foreach (ArrayList loop in loops)
            {
                Polygon np = new Polygon(component);
                component.AddPolyIntoArray(np);
                np.skinMaterial = poly.skinMaterial;
                BaseVertex[] verts = (BaseVertex[])loop.ToArray(typeof(BaseVertex));
                ArrayList edges = new ArrayList();
                for (int i = 0; i < verts.Length; i++)
                {
                    BaseVertex a = verts[i], b = verts[(i + 1) % verts.Length];
                    BaseEdge e = BaseVertex.GetCommonEdge(a, b);
                    if (e == null)
                    {
                        e = NewEdgeBetween(component, a, b);
                        if (newEdges != null) newEdges.Add(e);
                    }
                    if (BaseEdge.GetPolyA(e) == null) BaseEdge.SetPolyA(e, np);
                    else BaseEdge.SetPolyB(e, np);
                    edges.Add(e);
                }
                BasePolygon.SetPolygonVertices(np, verts);
                BasePolygon.AssignEdges(np, edges);
                newPolys.Add(np);
            }
            BaseVertex[] corners = BasePolygon.GetVertexArray(poly);
            Hashtable allVerts = new Hashtable();
            foreach (ArrayList loop in loops) foreach (BaseVertex v in loop) allVerts[v] = true;
            foreach (BaseVertex v in corners) allVerts[v] = true;
            foreach (BaseVertex v in allVerts.Keys)
            {
                ArrayList polysOfV = new ArrayList();
                foreach (Polygon np in newPolys)
                    if (Array.IndexOf(BasePolygon.GetVertexArray(np), v) >= 0) polysOfV.Add(np);
                if (Array.IndexOf(corners, v) >= 0)
                {
                    if (polysOfV.Count > 0) Vertex.SplitPoly(v, poly, polysOfV);
                    else Vertex.RemovePoly(v, poly);
                }
                else if (polysOfV.Count > 0)
                {
                    ArrayList existing = BaseVertex.GetAllPolysFromSmoothGroups(v);
                    if (existing.Count > 0)
                    {
                        foreach (Polygon np in polysOfV)
                            Vertex.AddPolyWithReferencePoly(v, ((BasePolygon)existing[0]).polyIndexInArray, np.polyIndexInArray);
                    }
                    else
                    {
                        VertexSmoothGroup s = new VertexSmoothGroup();
                        foreach (Polygon np in polysOfV) VertexSmoothGroup.AddPoly(ref s, np);
                        BaseVertex.AddSmoothGroup(v, ref s);
                    }
                    BaseVertex.AssignAttachingSmoothGroup(v);
                }
            }
            component.RemovePolyFromArray(poly);
            return newPolys;
        }

        /// <summary>Splits the vertex loop at its entries a and b by path (a ... b); returns the two loops.</summary>
        static ArrayList[] SplitLoopByPath(ArrayList loop, BaseVertex a, BaseVertex b, ArrayList path)
        {
            int ia = loop.IndexOf(a), ib = loop.IndexOf(b), n = loop.Count;
            ArrayList l1 = new ArrayList(), l2 = new ArrayList();
            for (int i = ia; i != ib; i = (i + 1) % n) l1.Add(loop[i]);
            l1.Add(loop[ib]);
            for (int k = path.Count - 2; k > 0; k--) l1.Add(path[k]);
            for (int i = ib; i != ia; i = (i + 1) % n) l2.Add(loop[i]);
            l2.Add(loop[ia]);
            for (int k = 1; k < path.Count - 1; k++) l2.Add(path[k]);
            return new ArrayList[] { l1, l2 };
        }

        /// <summary>
        /// Cuts poly along a line through the face points cutPoints (component space, in order):
        /// new vertices are made at them, and the line runs from corner extraC through them to
        /// corner extraA, splitting poly in two; extraD and extraB, when given, also link the
        /// first and the last new vertex, splitting further. Outputs the new vertices (in line
        /// order) and the new polygons. The texture coordinates of the points are not stored;
        /// the vertices carry no per-corner UV of their own here.
        /// </summary>
        public static void CutPolygonAtPolyPoints(Component component, Polygon poly, ArrayList cutPoints, ArrayList cutPointsTxUV, Vertex extraC, Vertex extraA,
            Vertex extraD, Vertex extraB, out ArrayList newVertices, out ArrayList newPolys)
        {
            newVertices = new ArrayList();
            foreach (Vector3 pos in cutPoints)
            {
                newVertices.Add(NewVertexAt(component, pos));
            }
            ArrayList loops = new ArrayList();
            ArrayList path = new ArrayList();
            path.Add(extraC);
            path.AddRange(newVertices);
            path.Add(extraA);
            ArrayList[] halves = SplitLoopByPath(new ArrayList(BasePolygon.GetVertexArray(poly)), extraC, extraA, path);
            loops.AddRange(halves);
            BaseVertex first = (BaseVertex)newVertices[0], last = (BaseVertex)newVertices[newVertices.Count - 1];
            SplitLoopAtLink(loops, extraD, first);
            SplitLoopAtLink(loops, extraB, last);
            newPolys = ReplacePolygonByLoops(component, poly, loops, null);
        }

        /// <summary>Splits the loop holding both a and b (not neighbours in it) by the link a - b.</summary>
        static void SplitLoopAtLink(ArrayList loops, BaseVertex a, BaseVertex b)
        {
            if (a == null || b == null) return;
            for (int i = 0; i < loops.Count; i++)
            {
                ArrayList loop = (ArrayList)loops[i];
                int ia = loop.IndexOf(a), ib = loop.IndexOf(b), n = loop.Count;
                if (ia < 0 || ib < 0 || (ia + 1) % n == ib || (ib + 1) % n == ia) continue;
                ArrayList path = new ArrayList();
                path.Add(a);
                path.Add(b);
                ArrayList[] parts = SplitLoopByPath(loop, a, b, path);
                loops[i] = parts[0];
                loops.Add(parts[1]);
                return;
            }
        }
    }
}
