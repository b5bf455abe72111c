using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        /// <summary>
        /// Scoring of a topology-copy candidate. In the maps the keys are elements of the target
        /// patch (the one that receives UVs) and the values the matching elements of the source
        /// island (tb_pA_pB, tb_vA_vB, tb_eA_eB); the *_B_A maps go the other way.
        /// </summary>
        private partial class TopoCopyUnit
        {
            /// <summary>
            /// The match to use for a candidate. The candidate found by UVIsland.SelectSimilar is
            /// already a full one-to-one map, so it is taken as it is; the choice between the
            /// candidates of the same patch is made later from ComputeGeoDifference.
            /// </summary>
            public static TopoCopyUnit FindBestMatch(TopoCopyUnit unit)
            {
                return unit;
            }

            private static Vector3 Pos(BaseVertex v)
            {
                return v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
            }

            /// <summary>
            /// Sets distSum, the summed distance between matched vertices, and
            /// borderEdgeAngleDif, the mean angle (radians) between each border edge of the
            /// target patch and its source edge, both edges directed by the vertex map. With
            /// relativeToCenters the vertex positions are taken relative to the centre of their
            /// own patch, so a patch elsewhere on the model can still match well.
            /// </summary>
            public void ComputeGeoDifference(bool relativeToCenters)
            {
                distSum = 0;
                borderEdgeAngleDif = 0;
                if (tb_vA_vB == null || tb_vA_vB.Count == 0)
                    return;

                Vector3 centerTarget = Vector3.Zero, centerSource = Vector3.Zero;
                if (relativeToCenters)
                {
                    foreach (BaseVertex v in tb_vA_vB.Keys)
                    {
                        centerTarget += Pos(v);
                        centerSource += Pos((BaseVertex)tb_vA_vB[v]);
                    }
                    centerTarget /= tb_vA_vB.Count;
                    centerSource /= tb_vA_vB.Count;
                }
                foreach (BaseVertex v in tb_vA_vB.Keys)
                {
                    Vector3 d = (Pos(v) - centerTarget) - (Pos((BaseVertex)tb_vA_vB[v]) - centerSource);
                    distSum += (float)Math.Sqrt(d.X * d.X + d.Y * d.Y + d.Z * d.Z);
                }

                if (tb_eA_eB == null || tb_eA_eB.Count == 0)
                    return;
                // Border edges of the target patch: one side is not part of the patch.
                ArrayList edges = new ArrayList();
                foreach (BaseEdge e in tb_eA_eB.Keys)
                {
                    BasePolygon pa = BaseEdge.GetPolyA(e);
                    BasePolygon pb = BaseEdge.GetPolyB(e);
                    bool inA = pa != null && tb_pA_pB != null && tb_pA_pB.ContainsKey(pa);
                    bool inB = pb != null && tb_pA_pB != null && tb_pA_pB.ContainsKey(pb);
                    if (inA != inB)
                        edges.Add(e);
                }
                if (edges.Count == 0)
                    foreach (BaseEdge e in tb_eA_eB.Keys)
                        edges.Add(e);

                float sum = 0;
                int count = 0;
                foreach (BaseEdge e in edges)
                {
                    BaseVertex a = BaseEdge.GetVertA(e);
                    BaseVertex b = BaseEdge.GetVertB(e);
                    BaseVertex a2 = tb_vA_vB[a] as BaseVertex;
                    BaseVertex b2 = tb_vA_vB[b] as BaseVertex;
                    if (a2 == null || b2 == null)
                        continue;
                    Vector3 dT = Pos(b) - Pos(a);
                    Vector3 dS = Pos(b2) - Pos(a2);
                    float lT = (float)Math.Sqrt(dT.X * dT.X + dT.Y * dT.Y + dT.Z * dT.Z);
                    float lS = (float)Math.Sqrt(dS.X * dS.X + dS.Y * dS.Y + dS.Z * dS.Z);
                    if (lT <= 0 || lS <= 0)
                        continue;
                    float cos = Vector3.Dot(dT, dS) / (lT * lS);
                    cos = Math.Max(-1f, Math.Min(1f, cos));
                    sum += (float)Math.Acos(cos);
                    count++;
                }
                borderEdgeAngleDif = count > 0 ? sum / count : 0;
            }

            /// <summary>
            /// The centre of the UVs the target patch has now: the mean UV over every corner of
            /// the target polygons.
            /// </summary>
            public Vector2 ComputeUVCenter()
            {
                Vector2 sum = Vector2.Zero;
                int count = 0;
                if (tb_pA_pB == null)
                    return sum;
                foreach (BasePolygon p in tb_pA_pB.Keys)
                {
                    foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                    {
                        sum += UVOfVertexInPolygon(v, p);
                        count++;
                    }
                }
                return count > 0 ? sum / count : sum;
            }

            /// <summary>The UV a vertex has in a polygon: the one of its attaching group holding the polygon.</summary>
            private static Vector2 UVOfVertexInPolygon(BaseVertex v, BasePolygon p)
            {
                BaseComponent c = v.component;
                int n = c.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups;
                if (n <= 1 || VertexAttachingGroup.ContainsPoly(ref c.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0, p))
                    return BaseVertex.GetUVValue(v, 0);
                for (int j = 1; j < n; j++)
                {
                    if (VertexAttachingGroup.ContainsPoly(ref c.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[j - 1], p))
                        return BaseVertex.GetUVValue(v, j);
                }
                return BaseVertex.GetUVValue(v, 0);
            }
        }
    }
}
