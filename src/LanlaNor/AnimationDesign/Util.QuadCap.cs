using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Closes the vertex ring ringVerts with a grid of quads (see the full overload).
        /// </summary>
        public static void QuadCap(Component component, ArrayList ringVerts)
        {
            ArrayList newVerts, newPolys;
            Vertex[,] grid;
            QuadCap(component, ringVerts, float.NaN, 0, true, null, null, out newVerts, out newPolys, out grid);
        }

        /// <summary>
        /// Closes the vertex ring ringVerts (loop order, even count) with a grid of quads. The
        /// first ring vertex with weight 1 (shifted by cornerOffset ring steps) is the first grid
        /// corner and the next weighted vertex the second, so the grid has that many segments
        /// along one side and Count / 2 minus that along the other. Interior vertices are placed
        /// on the Coons patch of the ring; with planeY not NaN they get that Y. With
        /// orientToNeighbour the quads wind opposite to the polygon already on the ring's first
        /// edge. ringEdges[i], when given, is the edge from ring vertex i to i + 1. Without two
        /// usable corners the ring is closed by one polygon. Outputs the new vertices, the new
        /// polygons and the grid of vertices (segments + 1 by segments + 1).
        /// </summary>
        public static void QuadCap(Component component, ArrayList ringVerts, float planeY, int cornerOffset, bool orientToNeighbour,
            ArrayList ringEdges, SkinMaterial material, out ArrayList newVerts, out ArrayList newPolys, out Vertex[,] grid)
        {
            newVerts = new ArrayList();
            newPolys = new ArrayList();
            grid = null;
            int n = ringVerts.Count;
            int c0 = -1, c1 = -1;
            for (int i = 0; i < n; i++)
            {
                if (((Vertex)ringVerts[i]).weight == 1f)
                {
                    if (c0 < 0) c0 = i;
                    else { c1 = i; break; }
                }
            }
            bool reverse = false;
            if (orientToNeighbour && n > 1)
            {
                BaseEdge e0 = (ringEdges != null && ringEdges.Count > 0 && ringEdges[0] != null) ? (BaseEdge)ringEdges[0] :
                    BaseVertex.GetCommonEdge((BaseVertex)ringVerts[0], (BaseVertex)ringVerts[1]);
                BasePolygon neighbour = e0 == null ? null : (BaseEdge.GetPolyA(e0) ?? BaseEdge.GetPolyB(e0));
                if (neighbour != null)
                {
                    BaseVertex[] pv = BasePolygon.GetVertexArray(neighbour);
                    for (int k = 0; k < pv.Length; k++)
                    {
                        if (pv[k] == ringVerts[0] && pv[(k + 1) % pv.Length] == ringVerts[1])
                        {
                            reverse = true;
                            break;
                        }
                    }
                }
            }
            if (c0 < 0 || c1 < 0 || n % 2 != 0 || n < 4)
            {
                ArrayList loop = new ArrayList(ringVerts);
                if (reverse) loop.Reverse();
                Polygon single;
                CreatePolygon(component, loop, reverse ? null : ringEdges, out single);
                if (material != null) single.skinMaterial = material;
                newPolys.Add(single);
                return;
            }
            c0 = ((c0 + cornerOffset) % n + n) % n;
            c1 = ((c1 + cornerOffset) % n + n) % n;
            int a = (c1 - c0 + n) % n;
            int b = n / 2 - a;
            if (a < 1 || b < 1)
            {
                a = n / 4 > 0 ? n / 4 : 1;
                b = n / 2 - a;
            }
            grid = new Vertex[a + 1, b + 1];
            // Boundary of the grid, walking the ring from the first corner.
            for (int i = 0; i <= a; i++)
            {
                grid[i, 0] = (Vertex)ringVerts[(c0 + i) % n];
                grid[a - i, b] = (Vertex)ringVerts[(c0 + a + b + i) % n];
            }
            for (int j = 0; j <= b; j++)
            {
                grid[a, j] = (Vertex)ringVerts[(c0 + a + j) % n];
                grid[0, b - j] = (Vertex)ringVerts[(c0 + 2 * a + b + j) % n];
            }
            Vector3 p00 = Pos(grid[0, 0]), pa0 = Pos(grid[a, 0]), p0b = Pos(grid[0, b]), pab = Pos(grid[a, b]);
            for (int i = 1; i < a; i++)
            {
                for (int j = 1; j < b; j++)
                {
                    float u = (float)i / a, v = (float)j / b;
                    Vector3 pos = (1f - v) * Pos(grid[i, 0]) + v * Pos(grid[i, b]) + (1f - u) * Pos(grid[0, j]) + u * Pos(grid[a, j])
                        - ((1f - u) * (1f - v) * p00 + u * (1f - v) * pa0 + (1f - u) * v * p0b + u * v * pab);
                    if (!float.IsNaN(planeY)) pos.Y = planeY;
                    Vertex nv = new Vertex(component);
                    component.AddVertexIntoArray(nv);
                    component.ar_VertexGeometryInfos[nv.vertexIndexInArray].vPos_XXX = pos;
                    grid[i, j] = nv;
                    newVerts.Add(nv);
                }
            }
            for (int i = 0; i < a; i++)
            {
                for (int j = 0; j < b; j++)
                {
                    ArrayList quad = new ArrayList();
                    quad.Add(grid[i, j]);
                    quad.Add(grid[i + 1, j]);
                    quad.Add(grid[i + 1, j + 1]);
                    quad.Add(grid[i, j + 1]);
                    if (reverse) quad.Reverse();
                    Polygon poly;
                    CreatePolygon(component, quad, null, out poly);
                    if (material != null) poly.skinMaterial = material;
                    newPolys.Add(poly);
                }
            }
        }

        static Vector3 Pos(Vertex v)
        {
            return v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
        }
    }
}
