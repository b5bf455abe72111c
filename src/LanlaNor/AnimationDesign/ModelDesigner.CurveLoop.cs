using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Lays the vertices of one run of edges onto a curve. With cv the curve is cv's points (local
        /// space), otherwise it runs through the run's current positions. Anchors stay put: the ends
        /// of an open run, the vertices in fixedVerts and, when curving a partial vertex selection
        /// (useWeights), the fully weighted vertices. evenSpacing spreads the free vertices evenly by
        /// length between anchors; otherwise they move onto a smooth spline through the anchors.
        /// Edges whose both ends stay fixed are added to freezeEdges when it is given. Returns true
        /// when a vertex moved.
        /// </summary>
        public bool CurveLoop(ArrayList edges, Curve cv, ArrayList fixedVerts, bool evenSpacing, int selectedVertexCount, bool useWeights, ref ArrayList freezeEdges)
        {
            ArrayList verts;
            bool isClosed;
            RetrievOrderdVerticesFromEdgeLoop(edges, out verts, out isClosed);
            if (verts == null || verts.Count < 3)
            {
                return false;
            }
            int n = verts.Count;
            Vector3[] cur = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                Vertex v = (Vertex)verts[i];
                cur[i] = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
            }

            // Anchors
            bool[] anchor = new bool[n];
            int weightedCount = 0;
            foreach (Vertex v in verts)
            {
                if (v.weight == 1) weightedCount++;
            }
            bool weightAnchors = !evenSpacing && (useWeights || selectedVertexCount > 0) && weightedCount > 1 && weightedCount < n;
            for (int i = 0; i < n; i++)
            {
                Vertex v = (Vertex)verts[i];
                anchor[i] = fixedVerts.Contains(v) || (weightAnchors && v.weight == 1);
            }
            if (!isClosed)
            {
                anchor[0] = true;
                anchor[n - 1] = true;
            }
            int firstAnchor = Array.IndexOf(anchor, true);
            if (firstAnchor < 0)
            {
                anchor[0] = true;
                firstAnchor = 0;
            }

            Vector3[] result = (Vector3[])cur.Clone();
            if (evenSpacing)
            {
                // The path is cv's points, or the run itself; closed paths also use the closing segment.
                ArrayList pathPts = new ArrayList();
                if (cv != null && cv.points != null && cv.points.Count > 1)
                {
                    foreach (CubicPoint cp in cv.points) pathPts.Add(cp.vPos);
                }
                else
                {
                    foreach (Vector3 p in cur) pathPts.Add(p);
                }
                if (isClosed) pathPts.Add(pathPts[0]);
                float[] pathLen = new float[pathPts.Count];
                for (int i = 1; i < pathPts.Count; i++)
                {
                    pathLen[i] = pathLen[i - 1] + Vector3.Distance((Vector3)pathPts[i], (Vector3)pathPts[i - 1]);
                }
                float total = pathLen[pathLen.Length - 1];
                if (total <= 0) return false;

                // Arc position of each vertex on the path: its nearest path point by order.
                int segCount = isClosed ? n : n - 1;
                float[] vertArc = new float[n];
                for (int i = 0; i < n; i++)
                {
                    vertArc[i] = ArcOfNearestPathPoint(pathPts, pathLen, cur[i]);
                }

                // Free vertices between two anchors are spread evenly by length.
                for (int k = 0; k < segCount + 1; k++)
                {
                    int a = (firstAnchor + k) % n;
                    if (!anchor[a]) continue;
                    int b = a;
                    int steps = 0;
                    do
                    {
                        b = (b + 1) % n;
                        steps++;
                    } while (!anchor[b] && steps < n);
                    if (!isClosed && b < a) break;
                    float sA = vertArc[a];
                    float sB = vertArc[b];
                    if (isClosed && sB <= sA) sB += total;
                    for (int j = 1; j < steps; j++)
                    {
                        float s = sA + (sB - sA) * j / steps;
                        if (s > total) s -= total;
                        result[(a + j) % n] = PointAtArc(pathPts, pathLen, s);
                    }
                    if (b == firstAnchor && k > 0) break;
                }
            }
            else
            {
                ArrayList anchors = new ArrayList();
                for (int i = 0; i < n; i++)
                {
                    if (anchor[i]) anchors.Add(i);
                }
                // A closed loop needs three anchors to span a curve; with fewer it is left as it is.
                if (isClosed && anchors.Count < 3)
                {
                    return false;
                }
                for (int k = 0; k < anchors.Count; k++)
                {
                    if (!isClosed && k == anchors.Count - 1) break;
                    int a = (int)anchors[k];
                    int b = (int)anchors[(k + 1) % anchors.Count];
                    int steps = (b - a + n) % n;
                    if (steps == 0) steps = n;
                    if (steps < 2) continue;

                    // Tangent points: neighbouring anchors, or at an open end the run's first/last
                    // edge direction, so the curve leaves the ends the way the loop did.
                    Vector3 pA = cur[a];
                    Vector3 pB = cur[b];
                    float chord = Vector3.Distance(pA, pB);
                    Vector3 pPrev, pNext;
                    if (isClosed || k > 0) pPrev = cur[(int)anchors[(k - 1 + anchors.Count) % anchors.Count]];
                    else pPrev = pA - Vector3.Normalize(cur[(a + 1) % n] - pA) * chord;
                    if (isClosed || k + 2 < anchors.Count) pNext = cur[(int)anchors[(k + 2) % anchors.Count]];
                    else pNext = pB + Vector3.Normalize(pB - cur[(b - 1 + n) % n]) * chord;

                    // Free vertices keep their share of the path length between the two anchors.
                    float[] acc = new float[steps + 1];
                    for (int j = 1; j <= steps; j++)
                    {
                        acc[j] = acc[j - 1] + Vector3.Distance(cur[(a + j) % n], cur[(a + j - 1) % n]);
                    }
                    if (acc[steps] <= 0) continue;
                    for (int j = 1; j < steps; j++)
                    {
                        result[(a + j) % n] = CatmullRomPoint(pPrev, pA, pB, pNext, acc[j] / acc[steps]);
                    }
                }
            }

            bool moved = false;
            for (int i = 0; i < n; i++)
            {
                if (anchor[i] || result[i] == cur[i]) continue;
                Vertex v = (Vertex)verts[i];
                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = result[i];
                moved = true;
            }
            if (freezeEdges != null)
            {
                foreach (Edge e in edges)
                {
                    int ia = verts.IndexOf(e.GetVertA());
                    int ib = verts.IndexOf(e.GetVertB());
                    if (ia > -1 && ib > -1 && anchor[ia] && anchor[ib] && !freezeEdges.Contains(e))
                    {
                        freezeEdges.Add(e);
                    }
                }
            }
            return moved;
        }

        /// <summary>Catmull-Rom point between p1 and p2 at t (0..1).</summary>
        private static Vector3 CatmullRomPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        /// <summary>Length along a polyline to the polyline vertex nearest to pt.</summary>
        private static float ArcOfNearestPathPoint(ArrayList pathPts, float[] pathLen, Vector3 pt)
        {
            int best = 0;
            float bestDist = float.MaxValue;
            for (int i = 0; i < pathPts.Count; i++)
            {
                float d = Vector3.Distance((Vector3)pathPts[i], pt);
                if (d < bestDist)
                {
                    bestDist = d;
                    best = i;
                }
            }
            return pathLen[best];
        }

        /// <summary>Point at length s along a polyline.</summary>
        private static Vector3 PointAtArc(ArrayList pathPts, float[] pathLen, float s)
        {
            for (int i = 1; i < pathPts.Count; i++)
            {
                if (s <= pathLen[i])
                {
                    float segLen = pathLen[i] - pathLen[i - 1];
                    float t = segLen > 0 ? (s - pathLen[i - 1]) / segLen : 0;
                    return Vector3.Lerp((Vector3)pathPts[i - 1], (Vector3)pathPts[i], t);
                }
            }
            return (Vector3)pathPts[pathPts.Count - 1];
        }
    }
}
