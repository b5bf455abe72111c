using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>Moves vertex onto the curve through its edge loop (see LoopRelaxVertex_Original).</summary>
        public static bool LoopRelaxVertex(Vertex vertex, bool retrieveOriginalPositionOnly, float relaxPosition, out float originalPosition)
        {
            return LoopRelaxVertex_Original(vertex, retrieveOriginalPositionOnly, relaxPosition, out originalPosition);
        }

        /// <summary>
        /// The edges and polygons around v, in order and split into fan groups (one list per
        /// group).
        /// </summary>
        public static void OrderVertexEgesAndPolys(BaseVertex v, out ArrayList orderedEdges, out ArrayList orderedPolys)
        {
            ModelUtil.OrderVertexEgesAndPolys(v, false, out orderedEdges, out orderedPolys);
        }

        /// <summary>
        /// True when the polygons around v form more than one closed fan, i.e. the surface
        /// pinches at v.
        /// </summary>
        public static bool VertexHasTooManyClosedPolyGroup(BaseVertex v)
        {
            ArrayList edges, polys;
            return ModelUtil.OrderVertexEgesAndPolys(v, true, out edges, out polys);
        }

        public static void GetBorderBluntInfo(IList vertices, float maxAngleDegree, out bool[] blunts, out int numBlunts)
        {
            My3DUtil.GetBorderBluntInfo(vertices, maxAngleDegree, out blunts, out numBlunts);
        }

        /// <summary>
        /// Normals at the open edge e of polygon p: the polygon's average normal, and the
        /// direction in its plane at right angles to e pointing away from p.
        /// </summary>
        public static void ComputeBorderEdgeNormals(Component c, Edge e, Polygon p, out Vector3 faceNormal, out Vector3 edgeNormal)
        {
            faceNormal = BasePolygon.GetAverageNormal(p);
            BaseVertex a = BaseEdge.GetVertA(e), b = BaseEdge.GetVertB(e);
            Vector3 pa = c.ar_VertexGeometryInfos[a.vertexIndexInArray].vPos_XXX;
            Vector3 pb = c.ar_VertexGeometryInfos[b.vertexIndexInArray].vPos_XXX;
            edgeNormal = My3DUtil.NormalizeVector3(Vector3.Cross(pb - pa, faceNormal));
            Vector3 center = Vector3.Zero;
            BaseVertex[] verts = BasePolygon.GetVertexArray(p);
            foreach (BaseVertex v in verts)
            {
                center += c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
            }
            center /= verts.Length;
            if (Vector3.Dot(edgeNormal, 0.5f * (pa + pb) - center) < 0f)
            {
                edgeNormal = -edgeNormal;
            }
        }

        /// <summary>
        /// Sets each border's windingAngle: the signed turning angle summed along its loop,
        /// measured about the average normal of the polygons on its edges (about ±2π for a
        /// simple hole).
        /// </summary>
        public static void ComputeBorderWindingAngle(Component component, ArrayList borders)
        {
            foreach (Border border in borders)
            {
                Vector3 normal = Vector3.Zero;
                foreach (BaseEdge e in border.edges)
                {
                    BasePolygon p = BaseEdge.GetPolyA(e) ?? BaseEdge.GetPolyB(e);
                    if (p != null)
                    {
                        normal += BasePolygon.GetAverageNormal(p);
                    }
                }
                normal = My3DUtil.NormalizeVector3(normal);
                int n = border.vertices.Count;
                bool closed = n == border.edges.Count;
                float angle = 0f;
                for (int i = closed ? 0 : 1; i < (closed ? n : n - 1); i++)
                {
                    BaseVertex prev = (BaseVertex)border.vertices[(i + n - 1) % n];
                    BaseVertex cur = (BaseVertex)border.vertices[i];
                    BaseVertex next = (BaseVertex)border.vertices[(i + 1) % n];
                    Vector3 dIn = component.ar_VertexGeometryInfos[cur.vertexIndexInArray].vPos_XXX - component.ar_VertexGeometryInfos[prev.vertexIndexInArray].vPos_XXX;
                    Vector3 dOut = component.ar_VertexGeometryInfos[next.vertexIndexInArray].vPos_XXX - component.ar_VertexGeometryInfos[cur.vertexIndexInArray].vPos_XXX;
                    angle += (float)Math.Atan2(Vector3.Dot(Vector3.Cross(dIn, dOut), normal), Vector3.Dot(dIn, dOut));
                }
                border.windingAngle = angle;
            }
        }

        /// <summary>
        /// Closes the closed border loop of component: with one segment by a single polygon,
        /// with more by numSegments - 1 rings of quads stepping towards the loop's centre and a
        /// polygon in the middle. The caps run against the polygons along the border, so they face
        /// the same way. newEdges receives every edge made.
        /// </summary>
        public static bool CapHoles(Component component, Border border, int numSegments, out ArrayList newEdges)
        {
            newEdges = new ArrayList();
            int n = border.vertices.Count;
            if (n < 3 || n != border.edges.Count)
            {
                return false;
            }
            ArrayList ring = new ArrayList(border.vertices);
            BaseVertex v0 = (BaseVertex)ring[0], v1 = (BaseVertex)ring[1];
            BaseEdge firstEdge = BaseVertex.GetCommonEdge(v0, v1);
            BasePolygon outer = firstEdge == null ? null : (BaseEdge.GetPolyA(firstEdge) ?? BaseEdge.GetPolyB(firstEdge));
            if (outer != null && !IsVertexOrderInversedInPoly(v0, v1, outer))
            {
                // The neighbour runs v0 to v1, so the cap runs v1 to v0.
                ring.Reverse();
            }
            Hashtable oldEdges = new Hashtable();
            foreach (BaseEdge e in border.edges)
            {
                oldEdges[e] = true;
            }
            Vector3 center = Vector3.Zero;
            foreach (BaseVertex v in ring)
            {
                center += component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
            }
            center /= n;

            ArrayList created = new ArrayList();
            for (int k = 1; k < Math.Max(1, numSegments); k++)
            {
                float t = (float)k / numSegments;
                ArrayList inner = new ArrayList();
                foreach (BaseVertex v in ring)
                {
                    Vertex nv = new Vertex(component);
                    component.AddVertexIntoArray(nv);
                    Vector3 pos = component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                    component.ar_VertexGeometryInfos[nv.vertexIndexInArray].vPos_XXX = pos + t * (center - pos);
                    inner.Add(nv);
                }
                for (int i = 0; i < n; i++)
                {
                    Polygon quad;
                    CreatePolygon(component, new ArrayList { ring[i], ring[(i + 1) % n], inner[(i + 1) % n], inner[i] }, null, out quad);
                    created.Add(quad);
                }
                ring = inner;
            }
            Polygon cap;
            CreatePolygon(component, ring, null, out cap);
            created.Add(cap);
            foreach (BasePolygon p in created)
            {
                foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                {
                    if (!oldEdges.ContainsKey(e) && !newEdges.Contains(e))
                    {
                        newEdges.Add(e);
                    }
                }
            }
            return true;
        }
    }
}
