using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class BaseCutOperation
    {
        /// <summary>
        /// Cuts startPoly with the plane through planePt (world) with normal planeNormal, then
        /// spreads the cut to every polygon reached through a cut vertex or crossed edge. Each
        /// polygon cut gets one PolygonCut in its modelling aid info (vertices on the plane first,
        /// crossed edges after them, each as its own CutPoint as BuildCutRouteInfoFromSlice does)
        /// and is added to cutPolys. Polygons outside allowedPolys (when given) or in excludePolys
        /// are not entered; vertices flagged in excludedVertFlags are not used as cut points.
        /// </summary>
        private void CutPolygon(Vector3 planePt, Vector3 planeNormal, Polygon startPoly, ArrayList cutPolys, bool[] excludedVertFlags, ArrayList allowedPolys, ArrayList excludePolys)
        {
            Component component = (Component)startPoly.component;
            Matrix matInv = Matrix.Invert(component.frame.CombinedTransformationMatrix);
            planePt = Vector3.TransformCoordinate(planePt, matInv);
            planeNormal = My3DUtil.NormalizeVector3(Vector3.TransformNormal(planeNormal, matInv));
            float snapRange = My3DUtil.GetSnapRange_Fine(component.boundingRadius);

            // A repeated call (a second integration pass) recomputes the same polygons, so each
            // polygon's cut list is replaced rather than added to.
            Hashtable visited = new Hashtable();
            Stack pending = new Stack();
            pending.Push(startPoly);
            while (pending.Count > 0)
            {
                Polygon poly = (Polygon)pending.Pop();
                int index = poly.polyIndexInArray;
                if (visited.ContainsKey(poly))
                {
                    continue;
                }
                visited.Add(poly, true);
                component.ar_PolygonModelingAidInfos[index].cuts = null;

                ModelDesigner.PolygonCut polyCut = new ModelDesigner.PolygonCut(poly);
                ArrayList neighbours = new ArrayList();

                // Vertices lying on the plane.
                foreach (Vertex vertex in BasePolygon.GetVertexArray(poly))
                {
                    if (IsCutVertexExcluded(vertex, excludedVertFlags))
                    {
                        continue;
                    }
                    if (Math.Abs(GetPlaneDistance(vertex, planePt, planeNormal)) < snapRange)
                    {
                        ModelDesigner.CutPoint cp = new ModelDesigner.CutPoint();
                        cp.vertex = vertex;
                        polyCut.cutPoints.Add(cp);
                        neighbours.AddRange(BaseVertex.GetAllPolysFromEdges(vertex));
                    }
                }

                // Edges whose ends lie strictly on opposite sides, neither end on the plane.
                foreach (Edge edge in BasePolygon.GetEdgeArray(poly))
                {
                    Vertex vA = (Vertex)BaseEdge.GetVertA(edge);
                    Vertex vB = (Vertex)BaseEdge.GetVertB(edge);
                    float dA = GetPlaneDistance(vA, planePt, planeNormal);
                    float dB = GetPlaneDistance(vB, planePt, planeNormal);
                    if (Math.Abs(dA) < snapRange || Math.Abs(dB) < snapRange || dA * dB >= 0f)
                    {
                        continue;
                    }
                    ModelDesigner.CutPoint cp = new ModelDesigner.CutPoint();
                    cp.edge = edge;
                    cp.edgePosition = Math.Abs(dA) / (Math.Abs(dA) + Math.Abs(dB));
                    polyCut.cutPoints.Add(cp);
                    neighbours.Add(BaseEdge.GetPolyA(edge));
                    neighbours.Add(BaseEdge.GetPolyB(edge));
                }

                if (polyCut.cutPoints.Count == 0)
                {
                    continue;
                }
                component.ar_PolygonModelingAidInfos[index].cut = true;
                component.ar_PolygonModelingAidInfos[index].cuts = new ArrayList();
                component.ar_PolygonModelingAidInfos[index].cuts.Add(polyCut);
                cutPolys.Add(poly);

                foreach (Polygon next in neighbours)
                {
                    if (next == null || next == poly || next.hidden || visited.ContainsKey(next))
                    {
                        continue;
                    }
                    if ((allowedPolys != null && !allowedPolys.Contains(next)) || (excludePolys != null && excludePolys.Contains(next)))
                    {
                        continue;
                    }
                    pending.Push(next);
                }
            }
        }

        /// <summary>Signed distance of the vertex (mesh space) from the plane.</summary>
        private static float GetPlaneDistance(Vertex vertex, Vector3 planePt, Vector3 planeNormal)
        {
            return Vector3.Dot(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX - planePt, planeNormal);
        }

        private static bool IsCutVertexExcluded(Vertex vertex, bool[] excludedVertFlags)
        {
            return excludedVertFlags != null && vertex.vertexIndexInArray < excludedVertFlags.Length && excludedVertFlags[vertex.vertexIndexInArray];
        }
    }
}
