using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Stores in poly's modelling aid info the cut of the plane through it: one PolygonCut
        /// holding, in boundary order, the corners within snapRange of the plane and the edges
        /// the plane crosses between corners on opposite sides (at the position a neighbouring
        /// polygon's cut already uses for that edge, if any). Nothing is stored when fewer than
        /// two points are found or when the two run along one edge of poly.
        /// </summary>
        static void BuildPolygonCuts(float snapRange, Vector3 planePt, Vector3 planeNormal, Polygon poly)
        {
            Component c = (Component)poly.component;
            BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
            int n = verts.Length;
            float[] dist = new float[n];
            for (int i = 0; i < n; i++)
            {
                dist[i] = Vector3.Dot(c.ar_VertexGeometryInfos[verts[i].vertexIndexInArray].vPos_XXX - planePt, planeNormal);
                if (Math.Abs(dist[i]) < snapRange) dist[i] = 0f;
            }
            ModelDesigner.PolygonCut pc = new ModelDesigner.PolygonCut(poly);
            for (int i = 0; i < n; i++)
            {
                if (dist[i] == 0f)
                {
                    ModelDesigner.CutPoint cp = new ModelDesigner.CutPoint();
                    cp.vertex = (Vertex)verts[i];
                    cp.poly = poly;
                    ModelDesigner.PolygonCut.AddCutPoint(pc, cp);
                }
                int j = (i + 1) % n;
                if (dist[i] * dist[j] < 0f)
                {
                    Edge edge = (Edge)BaseVertex.GetCommonEdge(verts[i], verts[j], poly);
                    if (edge == null) continue;
                    bool onExisting;
                    float pos;
                    if (!EdgeCutDependsOnExistingCutline(edge, poly, out onExisting, out pos) || !onExisting)
                    {
                        pos = GetEdgeCutPosition(edge, planePt, planeNormal);
                    }
                    if (pos <= 0f || pos >= 1f) continue;
                    ModelDesigner.CutPoint cp = new ModelDesigner.CutPoint();
                    cp.edge = edge;
                    cp.edgePosition = pos;
                    cp.poly = poly;
                    ModelDesigner.PolygonCut.AddCutPoint(pc, cp);
                }
            }
            if (pc.cutPoints.Count < 2)
            {
                return;
            }
            if (pc.cutPoints.Count == 2)
            {
                ModelDesigner.CutPoint a = (ModelDesigner.CutPoint)pc.cutPoints[0], b = (ModelDesigner.CutPoint)pc.cutPoints[1];
                if (a.vertex != null && b.vertex != null && BaseVertex.GetCommonEdge(a.vertex, b.vertex, poly) != null)
                {
                    return;
                }
            }
            if (c.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts == null)
            {
                c.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts = new ArrayList();
            }
            c.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts.Add(pc);
            c.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cut = true;
        }
    }
}
