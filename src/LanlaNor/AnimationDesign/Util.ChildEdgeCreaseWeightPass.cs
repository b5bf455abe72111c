/*
 * Derives crease weights for the two child edges that each parent edge splits into during one
 * subdivision step, using the crease, bias and endpoint-vertex data of the child's top-level base
 * edge. The range-based entry point suits a partitioned parallel loop: each iteration writes only
 * child slots 2p and 2p+1 of its own parent p. Endpoint weights come from vertex crease counts and
 * a neighbouring-crease target, may be reshaped by bias, then are interpolated along the
 * normalised segment position. Weights are written only when tt is 0, while segment positions are
 * always updated for flagged edges.
 */
using System;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        private sealed partial class ee
        {
            /// <summary>
            /// Walks parent edges in the half-open range [Item1, Item2); loopState is never
            /// consulted, so each call runs to the end of its range.
            /// </summary>
            internal void ComputeChildEdgeCreaseWeights(Tuple<int, int> range, ParallelLoopState loopState)
            {
                for (int parentEdge = range.Item1; parentEdge < range.Item2; parentEdge++)
                {
                    // Unless a full update is requested, edges whose flag is clear keep their
                    // previous child values untouched.
                    if (!ww.updateAll && !ww.parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag[parentEdge])
                    {
                        continue;
                    }

                    int childA = 2 * parentEdge;
                    int childB = 2 * parentEdge + 1;
                    // Segment positions double per level because each segment splits in two:
                    // parent position 1 yields children 2 and 3, and position 0 stays at the
                    // weightA end of the top edge.
                    ww.component_edgeSubdivisionInfosSegPosOnTopParentEdge[childA] = 2 * ww.parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge[parentEdge];
                    ww.component_edgeSubdivisionInfosSegPosOnTopParentEdge[childB] = 2 * ww.parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge[parentEdge] + 1;

                    // A negative top-edge index means the child has no top-level base edge, so it
                    // gets positions but no weight.
                    int topEdge = ww.component.edgeSubdivisionInfosTopParentEdgeIndex[childA];
                    if (topEdge < 0)
                    {
                        continue;
                    }

                    float edgeWeight = ww.baseComponent.ar_EdgeSubdCreaseValues[topEdge].creaseWeight;
                    // An uncreased top edge sets both children to exactly zero here, bypassing the
                    // clamp below that would otherwise raise them to 0.0001.
                    if (edgeWeight == 0f)
                    {
                        if (tt == 0)
                        {
                            ww.component.ar_EdgeSubdCreaseValues[childA].creaseWeight = 0f;
                            ww.component.ar_EdgeSubdCreaseValues[childB].creaseWeight = 0f;
                        }
                        continue;
                    }

                    int vertA = ww.baseComponent.ar_EdgeGeometryInfos[topEdge].vertA;
                    int vertB = ww.baseComponent.ar_EdgeGeometryInfos[topEdge].vertB;
                    float biasWeightA = ww.baseComponent.ar_EdgeSubdCreaseValues[topEdge].creaseBiasWeightA;
                    float biasWeightB = ww.baseComponent.ar_EdgeSubdCreaseValues[topEdge].creaseBiasWeightB;
                    int creaseEdgesA = ww.baseComponent.vertexSubdivisionInfosNumberCreaseEdges[vertA];
                    int creaseEdgesB = ww.baseComponent.vertexSubdivisionInfosNumberCreaseEdges[vertB];
                    float weightA = ww.baseComponent.vertexSubdivisionInfosCreaseWeight[vertA];
                    float weightB = ww.baseComponent.vertexSubdivisionInfosCreaseWeight[vertB];
                    float cornerAdjustA = 0f;
                    float cornerAdjustB = 0f;

                    // An endpoint without exactly two crease edges takes the edge's own weight,
                    // and its corner adjustment becomes the gap between the neighbour target and
                    // that weight; a zero target leaves the adjustment at zero. Example: edge
                    // weight 0.4 and target 0.7 give an adjustment of 0.3.
                    if (creaseEdgesA != 2)
                    {
                        weightA = edgeWeight;
                        cornerAdjustA = NeighbourCreaseTarget(vertA, topEdge);
                        if (cornerAdjustA != 0f)
                        {
                            cornerAdjustA -= weightA;
                        }
                    }
                    if (creaseEdgesB != 2)
                    {
                        weightB = edgeWeight;
                        cornerAdjustB = NeighbourCreaseTarget(vertB, topEdge);
                        if (cornerAdjustB != 0f)
                        {
                            cornerAdjustB -= weightB;
                        }
                    }

                    // step is one segment's share of the endpoint difference, and endpoints with
                    // exactly two crease edges move half a step inward. Example: weights 0.2 and
                    // 0.6 over 4 segments give step 0.1, so 0.25 and 0.55 when both ends qualify.
                    float step = (weightB - weightA) / ww.numEdgeSegs;
                    if (creaseEdgesA == 2)
                    {
                        weightA += 0.5f * step;
                    }
                    if (creaseEdgesB == 2)
                    {
                        weightB -= 0.5f * step;
                    }

                    // Normalises segment position into 0..1: with 4 segments, positions 0 to 3 map
                    // to 0, 1/3, 2/3 and 1.
                    float posA = (float)ww.component_edgeSubdivisionInfosSegPosOnTopParentEdge[childA] / (float)(ww.numEdgeSegs - 1);
                    float posB = (float)ww.component_edgeSubdivisionInfosSegPosOnTopParentEdge[childB] / (float)(ww.numEdgeSegs - 1);

                    float childWeightA;
                    float childWeightB;
                    // Bias is applied only when either end's bias weight exceeds 0.0001 in
                    // magnitude; otherwise children are plain linear interpolations of the
                    // endpoint weights.
                    if (Math.Abs(biasWeightA) > 0.0001f || Math.Abs(biasWeightB) > 0.0001f)
                    {
                        float bias = ww.baseComponent.ar_EdgeSubdCreaseValues[topEdge].creaseBias;
                        // Maps bias from -1..1 onto a pivot in 0..1, kept strictly inside so
                        // BiasedWeight never divides by a zero pivot or 1 - pivot.
                        float pivot = 0.5f * (bias + 1f);
                        pivot = Math.Max(1e-05f, Math.Min(0.99999f, pivot));

                        // A negative bias weight scales the endpoint weight down, reaching zero at
                        // -0.5; a positive one moves it toward 1, reaching 1 at 0.5. Example:
                        // weight 0.4 with bias weight 0.25 becomes 0.4 + 0.5 * 0.6 = 0.7.
                        if (biasWeightA < 0f)
                        {
                            weightA = 2f * (biasWeightA + 0.5f) * weightA;
                        }
                        else
                        {
                            weightA += 2f * biasWeightA * (1f - weightA);
                        }
                        if (biasWeightB < 0f)
                        {
                            weightB = 2f * (biasWeightB + 0.5f) * weightB;
                        }
                        else
                        {
                            weightB += 2f * biasWeightB * (1f - weightB);
                        }

                        // pivotWeight is the straight-line weight at the pivot, so the two pieces
                        // of BiasedWeight meet there.
                        float pivotWeight = weightA + pivot * (weightB - weightA);
                        childWeightA = BiasedWeight(posA, pivot, pivotWeight, weightA, weightB);
                        childWeightB = BiasedWeight(posB, pivot, pivotWeight, weightA, weightB);
                    }
                    else
                    {
                        childWeightA = weightA + (weightB - weightA) * posA;
                        childWeightB = weightA + (weightB - weightA) * posB;
                    }

                    if (tt == 0)
                    {
                        // Corner adjustments fade linearly along the top edge, full at their own
                        // end and zero at the other; results are then clamped to 0.0001..1 so a
                        // creased child never reaches zero.
                        if (cornerAdjustA != 0f || cornerAdjustB != 0f)
                        {
                            childWeightA += (1f - posA) * cornerAdjustA + posA * cornerAdjustB;
                            childWeightB += (1f - posB) * cornerAdjustA + posB * cornerAdjustB;
                        }
                        ww.component.ar_EdgeSubdCreaseValues[childA].creaseWeight = Math.Max(0.0001f, Math.Min(1f, childWeightA));
                        ww.component.ar_EdgeSubdCreaseValues[childB].creaseWeight = Math.Max(0.0001f, Math.Min(1f, childWeightB));
                    }
                }
            }

            /// <summary>
            /// Piecewise-linear interpolation through (0, weightA), (pivot, pivotWeight) and (1,
            /// weightB). A non-finite factor from a zero divisor falls back to 1, returning the
            /// matching endpoint weight.
            /// </summary>
            private static float BiasedWeight(float pos, float pivot, float pivotWeight, float weightA, float weightB)
            {
                float factor;
                if (pos < pivot)
                {
                    factor = (pivot - pos) / pivot;
                    if (float.IsInfinity(factor) || float.IsNaN(factor))
                    {
                        factor = 1f;
                    }
                    return pivotWeight + factor * (weightA - pivotWeight);
                }

                factor = (pos - pivot) / (1f - pivot);
                if (float.IsInfinity(factor) || float.IsNaN(factor))
                {
                    factor = 1f;
                }
                return pivotWeight + factor * (weightB - pivotWeight);
            }

            // For a regular four-edge vertex, the average with a creased edge that shares no polygon with the given edge.
            private float NeighbourCreaseTarget(int vert, int edge)
            {
                // Zero means no target, and the caller then keeps its corner adjustment at zero.
                float target = 0f;
                if (ww.baseComponent.ar_VertexEdgeInfos[vert].numEdges != 4)
                {
                    return target;
                }

                for (int slot = 0; slot < ww.baseComponent.ar_VertexEdgeInfos[vert].numEdges; slot++)
                {
                    int other = VertexEdgeAt(vert, slot);
                    // The edge itself and uncreased neighbours cannot supply a target.
                    if (other == edge || ww.baseComponent.ar_EdgeSubdCreaseValues[other].creaseWeight == 0f)
                    {
                        continue;
                    }

                    int otherPolyA = ww.baseComponent.ar_EdgeGeometryInfos[other].polyA;
                    int otherPolyB = ww.baseComponent.ar_EdgeGeometryInfos[other].polyB;
                    int edgePolyA = ww.baseComponent.ar_EdgeGeometryInfos[edge].polyA;
                    int edgePolyB = ww.baseComponent.ar_EdgeGeometryInfos[edge].polyB;
                    // Only a neighbour bounded by two polygons, neither shared with the given
                    // edge, counts; if several qualify, the last in slot order wins.
                    if (otherPolyA != -1 && otherPolyA != edgePolyA && otherPolyA != edgePolyB
                        && otherPolyB != -1 && otherPolyB != edgePolyA && otherPolyB != edgePolyB)
                    {
                        target = 0.5f * (ww.baseComponent.ar_EdgeSubdCreaseValues[edge].creaseWeight + ww.baseComponent.ar_EdgeSubdCreaseValues[other].creaseWeight);
                    }
                }
                return target;
            }

            private int VertexEdgeAt(int vert, int slot)
            {
                // Slots 0 to 7 are inline fields and higher slots index edgesExtended from zero,
                // so slot 9 reads edgesExtended[1].
                var info = ww.baseComponent.ar_VertexEdgeInfos[vert];
                switch (slot)
                {
                    case 0:
                        return info.edge0;
                    case 1:
                        return info.edge1;
                    case 2:
                        return info.edge2;
                    case 3:
                        return info.edge3;
                    case 4:
                        return info.edge4;
                    case 5:
                        return info.edge5;
                    case 6:
                        return info.edge6;
                    case 7:
                        return info.edge7;
                    default:
                        return info.edgesExtended[slot - 8];
                }
            }
        }

        private sealed partial class ef
        {
            public bool radiusEnabled;

            public Util.ed edgeScope;
        }
    }
}
