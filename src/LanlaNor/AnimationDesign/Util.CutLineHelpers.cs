using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// CarveCutLine without split records: the extra cut vertices are used when given.
        /// </summary>
        public static void CarveCutLine(bool dismissSecondExtraVertex, bool cutOnUnhiddenPolyOnly, bool cutSelectedPolysOnly, Component component, ModelDesigner.CutRoute cutRoute, bool isInitialPolyPtAtCutRouteStartPt, Vertex extraCutVertexA, Vertex extraCutVertexB, Vertex extraCutVertexC, Vertex extraCutVertexD, out bool hasActionDone, out bool unselectedPolyEncountered)
        {
            ArrayList newVerts;
            bool useExtraInfo = extraCutVertexA != null || extraCutVertexB != null || extraCutVertexC != null || extraCutVertexD != null;
            CarveCutLine(dismissSecondExtraVertex, cutOnUnhiddenPolyOnly, cutSelectedPolysOnly, component, cutRoute, isInitialPolyPtAtCutRouteStartPt, useExtraInfo, extraCutVertexA, extraCutVertexB, extraCutVertexC, extraCutVertexD, null, out hasActionDone, out unselectedPolyEncountered, out newVerts);
        }

        /// <summary>
        /// Links one holder of fcphsA with one of fcphsB by a cut line on the unfolded polygon p:
        /// the shortest pair whose line neither crosses an existing cut line nor passes within
        /// tolerance of another line's end. The link is stored both ways and its line added to
        /// polyCutLineUnits. alreadyLinked is set when a pair of the two lists was linked before;
        /// that counts as connected too.
        /// </summary>
        private static bool ConnectPickedPts(Polygon p, ArrayList fcphsA, ArrayList fcphsB, ArrayList polyCutLineUnits, float tolerance, ref bool alreadyLinked)
        {
            ModelDesigner.FaceCutPointHolder bestA = null, bestB = null;
            float bestLength = float.MaxValue;
            foreach (ModelDesigner.FaceCutPointHolder a in fcphsA)
            {
                foreach (ModelDesigner.FaceCutPointHolder b in fcphsB)
                {
                    if (a == b)
                    {
                        continue;
                    }
                    if (a.adjCutPointHolders.Contains(b))
                    {
                        alreadyLinked = true;
                        return true;
                    }
                    float length = (b.vPosUnfold - a.vPosUnfold).Length();
                    if (length < bestLength && IsCutLineFree(a, b, polyCutLineUnits, tolerance))
                    {
                        bestLength = length;
                        bestA = a;
                        bestB = b;
                    }
                }
            }
            if (bestA == null)
            {
                return false;
            }
            bestA.adjCutPointHolders.Add(bestB);
            bestB.adjCutPointHolders.Add(bestA);
            bestA.SortAdjFaceCutPointHolders(p);
            bestB.SortAdjFaceCutPointHolders(p);
            polyCutLineUnits.Add(new PolyCutLineUnit(bestA, bestB, bestA.vPosUnfold, bestB.vPosUnfold, tolerance, true));
            return true;
        }

        /// <summary>
        /// True when the line a-b on the unfolded plane (X and Z) crosses none of the cut lines
        /// not ending at a or b, and no end of theirs lies within tolerance of it (nor a or b
        /// within tolerance of theirs).
        /// </summary>
        static bool IsCutLineFree(ModelDesigner.FaceCutPointHolder a, ModelDesigner.FaceCutPointHolder b, ArrayList polyCutLineUnits, float tolerance)
        {
            Vector3 pa = a.vPosUnfold, pb = b.vPosUnfold;
            foreach (PolyCutLineUnit u in polyCutLineUnits)
            {
                if (u.fcphA == a || u.fcphA == b || u.fcphB == a || u.fcphB == b)
                {
                    continue;
                }
                Vector3 q0 = u.fcphA.vPosUnfold, q1 = u.fcphB.vPosUnfold;
                if (My3DUtil.PointSnapsToLine(q0, pa, pb, tolerance, true, out _) || My3DUtil.PointSnapsToLine(q1, pa, pb, tolerance, true, out _))
                {
                    return false;
                }
                if (!u.isPt && (My3DUtil.PointSnapsToLine(pa, q0, q1, tolerance, true, out _) || My3DUtil.PointSnapsToLine(pb, q0, q1, tolerance, true, out _)))
                {
                    return false;
                }
                float d0 = CrossXZ(pb - pa, q0 - pa), d1 = CrossXZ(pb - pa, q1 - pa);
                float d2 = CrossXZ(q1 - q0, pa - q0), d3 = CrossXZ(q1 - q0, pb - q0);
                if (d0 * d1 < 0f && d2 * d3 < 0f)
                {
                    return false;
                }
            }
            return true;
        }

        static float CrossXZ(Vector3 u, Vector3 v)
        {
            return u.X * v.Z - u.Z * v.X;
        }

        /// <summary>
        /// Extra vertices for a cut from vertex fromVertex to the inner point facePoint of poly:
        /// see FindExtraCutVertex(Polygon, Vector3, Vector3, Vertex, ...).
        /// </summary>
        static void FindExtraCutVertex(Polygon poly, Vertex fromVertex, Vector3 facePoint, out Vertex extraA, out Vertex extraB)
        {
            Vector3 from = fromVertex.component.ar_VertexGeometryInfos[fromVertex.vertexIndexInArray].vPos_XXX;
            FindExtraCutVertex(poly, facePoint - from, facePoint, fromVertex, out extraA, out extraB);
        }

        /// <summary>
        /// Extra vertices for a cut from the point at edgePosition (0 at vertA, 1 at vertB) of
        /// fromEdge to the inner point facePoint of poly.
        /// </summary>
        static void FindExtraCutVertex(Polygon poly, Edge fromEdge, float edgePosition, Vector3 facePoint, out Vertex extraA, out Vertex extraB)
        {
            BaseVertex a = BaseEdge.GetVertA(fromEdge), b = BaseEdge.GetVertB(fromEdge);
            Vector3 from = (1f - edgePosition) * a.component.ar_VertexGeometryInfos[a.vertexIndexInArray].vPos_XXX + edgePosition * b.component.ar_VertexGeometryInfos[b.vertexIndexInArray].vPos_XXX;
            FindExtraCutVertex(poly, facePoint - from, facePoint, null, out extraA, out extraB);
        }

        /// <summary>
        /// A cut that ends at the inner point facePoint of poly is carried on to the border: the
        /// ray from facePoint along dir (laid into the polygon's plane) leaves poly through one
        /// of its edges (not one at excludedVertex). extraA is the end of that edge nearer the
        /// exit point, extraB the other end; both null when the ray leaves nowhere.
        /// </summary>
        static void FindExtraCutVertex(Polygon poly, Vector3 dir, Vector3 facePoint, Vertex excludedVertex, out Vertex extraA, out Vertex extraB)
        {
            extraA = null;
            extraB = null;
            BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
            BaseComponent c = poly.component;
            Vector3 normal = BasePolygon.GetAverageNormal(poly);
            Vector3 d = dir - Vector3.Dot(dir, normal) * normal;
            if (d.Length() < 1e-12f)
            {
                return;
            }
            float bestT = float.MaxValue;
            for (int i = 0; i < verts.Length; i++)
            {
                BaseVertex va = verts[i], vb = verts[(i + 1) % verts.Length];
                if (excludedVertex != null && (va == excludedVertex || vb == excludedVertex))
                {
                    continue;
                }
                Vector3 pa = c.ar_VertexGeometryInfos[va.vertexIndexInArray].vPos_XXX;
                Vector3 pb = c.ar_VertexGeometryInfos[vb.vertexIndexInArray].vPos_XXX;
                Vector3 e = pb - pa;
                Vector3 w = pa - facePoint;
                float denom = Vector3.Dot(Vector3.Cross(d, e), normal);
                if (Math.Abs(denom) < 1e-12f)
                {
                    continue;
                }
                // facePoint + t * d = pa + s * e, solved within the plane.
                float t = Vector3.Dot(Vector3.Cross(w, e), normal) / denom;
                float s = Vector3.Dot(Vector3.Cross(w, d), normal) / denom;
                if (t <= 0f || s < 0f || s > 1f || t >= bestT)
                {
                    continue;
                }
                bestT = t;
                extraA = (Vertex)(s <= 0.5f ? va : vb);
                extraB = (Vertex)(s <= 0.5f ? vb : va);
            }
        }

        /// <summary>
        /// Room to reserve before carving cutRoute: each point off a vertex may add a vertex, each
        /// inner face point one more (its extra split); each step may split an edge and add a cut
        /// edge and a polygon, each face point two of each more. The polygon count is kept as
        /// large as the edge count, so the reserve holds whichever way a caller uses them.
        /// </summary>
        public static void GetNewGeometryCountAlongCutLine(ModelDesigner.CutRoute cutRoute, out int countVert, out int countEdge, out int countPoly)
        {
            int n = cutRoute.cutPoints.Count;
            int facePoints = 0;
            int offVertex = 0;
            foreach (ModelDesigner.CutPoint cp in cutRoute.cutPoints)
            {
                if (cp.vertex == null)
                {
                    offVertex++;
                    if (cp.edge == null)
                    {
                        facePoints++;
                    }
                }
            }
            countVert = offVertex + facePoints;
            countEdge = 3 * n + 2 * facePoints;
            countPoly = countEdge;
        }
    }
}
