using System;
using System.Collections;
using System.Collections.Generic;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        /// <summary>
        /// Bounding-box area of pts (Vector3 UV points, z unused) after turning them by -theta
        /// about center, the same turn Orient applies for the winning angle. The box starts from
        /// maxR on every side, so points are expected within that radius of the origin.
        /// </summary>
        private static void ComputeOrientRegionInfo(Vector3 center, float theta, float maxR, ArrayList pts, out float area)
        {
            Matrix xform = Matrix.Invert(Matrix.Translation(center)) * Matrix.RotationZ(-theta) * Matrix.Translation(center);
            float minX = maxR, minY = maxR, maxX = -maxR, maxY = -maxR;
            foreach (Vector3 pt in pts)
            {
                Vector3 p = Vector3.TransformCoordinate(pt, xform);
                minX = Math.Min(minX, p.X);
                minY = Math.Min(minY, p.Y);
                maxX = Math.Max(maxX, p.X);
                maxY = Math.Max(maxY, p.Y);
            }
            area = Math.Max(0, maxX - minX) * Math.Max(0, maxY - minY);
        }

        /// <summary>
        /// The shortest run of visible edges from vA to vB, measured by edge length, in order from
        /// vA. Returns null when either vertex is missing, both are the same, they lie on
        /// different components or no path joins them.
        /// </summary>
        public static ArrayList SearchEdgePathFromTwoVertices(Vertex vA, Vertex vB)
        {
            if (vA == null || vB == null || vA == vB || vA.component != vB.component) return null;
            int n = vA.component.ar_Vertexs.Length;
            float[] dist = new float[n];
            Edge[] via = new Edge[n];
            bool[] done = new bool[n];
            for (int i = 0; i < n; i++) dist[i] = float.MaxValue;
            SortedSet<int> open = new SortedSet<int>(Comparer<int>.Create((a, b) => a == b ? 0 : (dist[a] != dist[b] ? dist[a].CompareTo(dist[b]) : a.CompareTo(b))));
            dist[vA.vertexIndexInArray] = 0;
            open.Add(vA.vertexIndexInArray);
            while (open.Count > 0)
            {
                int cur = open.Min;
                open.Remove(cur);
                done[cur] = true;
                if (cur == vB.vertexIndexInArray) break;
                Vertex v = (Vertex)vA.component.ar_Vertexs[cur];
                foreach (Edge edge in v.GetEdgeArray())
                {
                    if (edge.IsHidden()) continue;
                    Vertex other = edge.GetVertA() == v ? edge.GetVertB() : edge.GetVertA();
                    int o = other.vertexIndexInArray;
                    if (done[o]) continue;
                    float d = dist[cur] + edge.ComputeLength();
                    if (d < dist[o])
                    {
                        open.Remove(o);
                        dist[o] = d;
                        via[o] = edge;
                        open.Add(o);
                    }
                }
            }
            if (via[vB.vertexIndexInArray] == null) return null;
            ArrayList path = new ArrayList();
            Vertex walk = vB;
            while (walk != vA)
            {
                Edge edge = via[walk.vertexIndexInArray];
                path.Add(edge);
                walk = edge.GetVertA() == walk ? edge.GetVertB() : edge.GetVertA();
            }
            path.Reverse();
            return path;
        }

        /// <summary>
        /// A new planar or projection direction was picked on the UV control: the mapping plane
        /// or object is rebuilt for it as if the mapping style had been chosen again.
        /// </summary>
        private void OnMappingDirectionChanged()
        {
            OnMappingStyleChanged(true);
        }

        /// <summary>
        /// Makes the pelt flag of every edge of the edited components follow its UV seam state,
        /// so pelt marks left over from an edit do not disagree with the actual seams.
        /// </summary>
        public void UnifyEdgeUVSeamPeltFlags()
        {
            if (uvUnwrapForm == null || uvUnwrapForm.components == null) return;
            foreach (Component component in uvUnwrapForm.components)
            {
                foreach (Edge edge in component.ar_Edges)
                {
                    component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isUVPeltEdge = edge.IsUVSeamEdge();
                }
            }
        }
    }
}
