/*
 * For each vertex of a mesh component, derives one entry per neighbouring vertex, holding the
 * neighbour's index and a smoothing modifier shaped by nearby edge crease weights, plus a
 * per-vertex relaxation weight. For each parent edge, it also sets the positions and crease
 * weights of the edge's two child segments at the next subdivision level. Both methods cut their
 * index space into ranges with Util.GenerateRanges and run each range as a Parallel.ForEach task.
 * Each method handles only entries whose update flag is set, unless updateAll is true. Each
 * iteration writes only the output entries of its own vertex or of its own two child edges, and
 * reads the shared component arrays. So tasks never write the same element. Every edge walk uses
 * the same slot lookup on ar_VertexEdgeInfos.
 */
using System;
using System.Threading.Tasks;
using System.Management;
using System.Linq;
using SlimDX;
using LanlaNor;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Fills component_vertexSubdivisionInfosSmoothAdjVertexs[i] and writes a relaxation weight
        /// to component_vertexSubdivisionInfosAdjSmoothWeight[i]. A vertex whose HasOpenEdges entry
        /// is false gets one entry per incident edge. Any other vertex gets entries only for its
        /// open edges. Each entry pairs the neighbour across that edge with a modifier, which stays
        /// 1 unless the vertex has crease edges. Otherwise the modifier comes from
        /// Util.ComputeSubdivisionModifierValue_New applied to a crease weight picked from the
        /// other incident edges. It may be raised to the power 1.05 and shifted by a radius offset.
        /// </summary>
        public static void SRgd_ComputeComponent_vertexSubdivisionInfosSmoothAdjVertexs(Component component, float[] component_vertexSubdivisionInfosEdgeDividePos, bool[] component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag, int[] component_vertexSubdivisionInfosNumberCreaseEdges, float[] component_vertexSubdivisionInfosCreaseWeight, bool[] component_vertexSubdivisionInfosHasOpenEdges, bool[] component_vertexSubdivisionInfosIsBetweenCreaseVertices, Component.SubdivisionInfosSmoothAdjVertexs[] component_vertexSubdivisionInfosSmoothAdjVertexs, float[] component_vertexSubdivisionInfosAdjSmoothWeight, bool s2ECrease, bool evenEdgeSpacingOnCreaseSubdivision, bool updateAll, int subdivisionLevel, int finalSubLevel, float subdivPos, bool radiusEnabled)
        {
            // Each range of vertex indices becomes one parallel task. This works because every
            // write below touches only index i of the output arrays, while component's edge and
            // geometry arrays are only read.
            Tuple<int, int>[] localRange = Util.GenerateRanges(component.ar_Vertexs.Length, 1, 10);
            Parallel.ForEach(localRange, (range, loopState) =>
            {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    // updateAll overrides the per-vertex flag. Unflagged vertices keep their
                    // previous output untouched.
                    if (updateAll || component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag[i])
                    {
                        int numCreaseEdges = component_vertexSubdivisionInfosNumberCreaseEdges[i];
                        bool hasOpenEdges = component_vertexSubdivisionInfosHasOpenEdges[i];

                        // Largest crease weight over all incident edges. It starts at 0, so a
                        // vertex whose edges are all uncreased gives 0. Only the closed-vertex
                        // relaxation weight reads it.
                        float maximumCompanionEdgeWeight = 0f;
                        for (int e = 0; e < component.ar_VertexEdgeInfos[i].numEdges; e++)
                        {
                            int edge;

                            // Edge slots 0 to 7 are named fields and higher slots come from
                            // edgesExtended at e - 8, so e = 9 reads edgesExtended[1]. Every edge
                            // loop in this method repeats this exact mapping.
                            switch (e)
                            {
                                case 0:
                                    edge = component.ar_VertexEdgeInfos[i].edge0;
                                    break;
                                case 1:
                                    edge = component.ar_VertexEdgeInfos[i].edge1;
                                    break;
                                case 2:
                                    edge = component.ar_VertexEdgeInfos[i].edge2;
                                    break;
                                case 3:
                                    edge = component.ar_VertexEdgeInfos[i].edge3;
                                    break;
                                case 4:
                                    edge = component.ar_VertexEdgeInfos[i].edge4;
                                    break;
                                case 5:
                                    edge = component.ar_VertexEdgeInfos[i].edge5;
                                    break;
                                case 6:
                                    edge = component.ar_VertexEdgeInfos[i].edge6;
                                    break;
                                case 7:
                                    edge = component.ar_VertexEdgeInfos[i].edge7;
                                    break;
                                default:
                                    edge = component.ar_VertexEdgeInfos[i].edgesExtended[e - 8];
                                    break;
                            }

                            maximumCompanionEdgeWeight = System.Math.Max(maximumCompanionEdgeWeight, component.ar_EdgeSubdCreaseValues[edge].creaseWeight);
                        }

                        int numEdges = component.ar_VertexEdgeInfos[i].numEdges;

                        // On this path every incident edge gets an output entry, and entry e
                        // belongs to edge slot e.
                        if (!hasOpenEdges)
                        {
                            // closed mesh
                            component_vertexSubdivisionInfosSmoothAdjVertexs[i].numEffectedEdges = numEdges;
                            // Output slots 0 to 3 are named fields and the rest go in a new
                            // extended array of numEdges - 4 entries; six edges give an array of
                            // two. At four or fewer edges the existing extended array is left as
                            // it is.
                            if (numEdges > 4)
                            {
                                component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended = new Component.SubdivisionInfosSmoothAdjVertex[numEdges - 4];
                            }

                            float relaxationWeight = 0.28f;

                            // Valence 2 and 4 give 0.28. Valence 3 and 5 or more blend 0.28 with
                            // 4.48 / n² by the companion weight m. For n = 3: m = 0 gives about
                            // 0.498, m = 0.5 about 0.389, and m = 1 exactly 0.28. For n = 5 with m
                            // = 0 the result is 0.1792. Since 4.48 / 16 = 0.28, valence 4 equals
                            // what the blend would give. Both arms of this test use the same
                            // formulas.
                            if (evenEdgeSpacingOnCreaseSubdivision)
                            {
                                if (numEdges == 2)
                                {
                                    relaxationWeight = 0.28f;
                                }
                                else if (numEdges == 3)
                                {
                                    relaxationWeight = 0.28f * maximumCompanionEdgeWeight + (1f - maximumCompanionEdgeWeight) * 1.12f * 4f / ((float)(numEdges * numEdges));
                                }
                                else if (numEdges == 4)
                                {
                                    relaxationWeight = 4.48f / ((float)(numEdges * numEdges));
                                }
                                else
                                {
                                    relaxationWeight = 0.28f * maximumCompanionEdgeWeight + (1f - maximumCompanionEdgeWeight) * 1.12f * 4f / ((float)(numEdges * numEdges));
                                }
                            }
                            else
                            {
                                if (numEdges == 2)
                                {
                                    relaxationWeight = 0.28f;
                                }
                                else if (numEdges == 3)
                                {
                                    relaxationWeight = 0.28f * maximumCompanionEdgeWeight + (1f - maximumCompanionEdgeWeight) * 1.12f * 4f / ((float)(numEdges * numEdges));
                                }
                                else if (numEdges == 4)
                                {
                                    relaxationWeight = 4.48f / ((float)(numEdges * numEdges));
                                }
                                else 
                                {
                                    relaxationWeight = 0.28f * maximumCompanionEdgeWeight + (1f - maximumCompanionEdgeWeight) * 1.12f * 4f / ((float)(numEdges * numEdges));
                                }
                            }
                            // Second walk over the same edges. It builds one neighbour entry per
                            // incident edge, and the switch at the end stores it in slot e.
                            for (int e = 0; e < component.ar_VertexEdgeInfos[i].numEdges; e++)
                            {
                                int edge;

                                switch (e)
                                {
                                    case 0:
                                        edge = component.ar_VertexEdgeInfos[i].edge0;
                                        break;
                                    case 1:
                                        edge = component.ar_VertexEdgeInfos[i].edge1;
                                        break;
                                    case 2:
                                        edge = component.ar_VertexEdgeInfos[i].edge2;
                                        break;
                                    case 3:
                                        edge = component.ar_VertexEdgeInfos[i].edge3;
                                        break;
                                    case 4:
                                        edge = component.ar_VertexEdgeInfos[i].edge4;
                                        break;
                                    case 5:
                                        edge = component.ar_VertexEdgeInfos[i].edge5;
                                        break;
                                    case 6:
                                        edge = component.ar_VertexEdgeInfos[i].edge6;
                                        break;
                                    case 7:
                                        edge = component.ar_VertexEdgeInfos[i].edge7;
                                        break;
                                    default:
                                        edge = component.ar_VertexEdgeInfos[i].edgesExtended[e-8];
                                        break;
                                }

                                // The neighbour is whichever endpoint isn't i; when vertA equals i
                                // the result is vertB.
                                int adjVertexIndex = component.ar_EdgeGeometryInfos[edge].vertA != i ? component.ar_EdgeGeometryInfos[edge].vertA : component.ar_EdgeGeometryInfos[edge].vertB;
                                float adjVertexModifier = 1f;

                                // numCreaseEdges belongs to the vertex, so with no crease edges
                                // every neighbour keeps modifier 1 and gets no radius offset.
                                if (numCreaseEdges > 0)
                                {
                                    bool edgeHasAdjSubdCreaseValue = false;
                                    float adjustmentValue = 0f;
                                    // Valence-three vertices use a pairing rule over all three
                                    // edges. Every other valence, two included, goes to the else
                                    // branch.
                                    if (numEdges == 3)
                                    {
                                        // A valence-three vertex with zero or one crease edge sets
                                        // no crease value here, so its modifier ends up 1 below.
                                        if (numCreaseEdges > 1)
                                        {
                                            // find crease values of the two external crease edges and the creaseweight of the non-crease edge
                                            float maxCreaseWeight = float.MinValue;
                                            float minCreaseWeight = float.MaxValue;
                                            int maxCreaseWeightEdge = -1;
                                            int minCreaseWeightEdge = -1;

                                            // Scans edge0 to edge2 for the largest and smallest
                                            // crease weights. The strict comparisons keep the
                                            // earliest edge on ties, so if all three are equal
                                            // both indices point at edge0.
                                            for (int j = 0; j < 3; j++)
                                            {
                                                int otherEdge;
                                                switch (j)
                                                {
                                                    case 0:
                                                        otherEdge = component.ar_VertexEdgeInfos[i].edge0;
                                                        break;
                                                    case 1:
                                                        otherEdge = component.ar_VertexEdgeInfos[i].edge1;
                                                        break;
                                                    default:
                                                        otherEdge = component.ar_VertexEdgeInfos[i].edge2;
                                                        break;
                                                }

                                                if (maxCreaseWeight < component.ar_EdgeSubdCreaseValues[otherEdge].creaseWeight)
                                                {
                                                    maxCreaseWeight = component.ar_EdgeSubdCreaseValues[otherEdge].creaseWeight;
                                                    maxCreaseWeightEdge = otherEdge;
                                                }
                                                if (minCreaseWeight > component.ar_EdgeSubdCreaseValues[otherEdge].creaseWeight)
                                                {
                                                    minCreaseWeight = component.ar_EdgeSubdCreaseValues[otherEdge].creaseWeight;
                                                    minCreaseWeightEdge = otherEdge;
                                                }
                                            }

                                            // The first edge sets both indices unless every
                                            // comparison fails, as happens with NaN weights. In
                                            // that case the edge falls back to modifier 1.
                                            if (maxCreaseWeightEdge != -1 && minCreaseWeightEdge != -1)
                                            {
                                                // default 2 crease edge scenario - use crease strengths of other two edges to calculate weight for non-crease edge
                                                float weightOne;
                                                int weightOneEdge;
                                                // Equal indices occur only when all three weights
                                                // are equal. The edges are then labelled edge0 as
                                                // max, edge1 as middle and edge2 as min, and every
                                                // edge ends up with that common weight.
                                                if (maxCreaseWeightEdge == minCreaseWeightEdge)
                                                {
                                                    maxCreaseWeight = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge0].creaseWeight;
                                                    maxCreaseWeightEdge = component.ar_VertexEdgeInfos[i].edge0;
                                                    weightOne = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge1].creaseWeight;
                                                    weightOneEdge = component.ar_VertexEdgeInfos[i].edge1;
                                                    minCreaseWeight = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge2].creaseWeight;
                                                    minCreaseWeightEdge = component.ar_VertexEdgeInfos[i].edge2;                                               
                                                }
                                                else if (component.ar_VertexEdgeInfos[i].edge0 != maxCreaseWeightEdge && component.ar_VertexEdgeInfos[i].edge0 != minCreaseWeightEdge)
                                                {
                                                    // Otherwise weightOne is the middle edge: the one
                                                    // that is neither the max edge nor the min edge.
                                                    weightOne = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge0].creaseWeight;
                                                    weightOneEdge = component.ar_VertexEdgeInfos[i].edge0;
                                                }
                                                else if (component.ar_VertexEdgeInfos[i].edge1 != maxCreaseWeightEdge && component.ar_VertexEdgeInfos[i].edge1 != minCreaseWeightEdge)
                                                {
                                                    weightOne = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge1].creaseWeight;
                                                    weightOneEdge = component.ar_VertexEdgeInfos[i].edge1;
                                                }
                                                else
                                                {
                                                    weightOne = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge2].creaseWeight;
                                                    weightOneEdge = component.ar_VertexEdgeInfos[i].edge2;
                                                }

                                                float tempCreaseWeight = weightOne;

                                                float secondaryWeight;
                                                float relevantEdgeWeight;
                                                int relevantEdgeWeightEdge;
                                                int nonRelevantEdgeWeightEdge = weightOneEdge;
                                                // Pairs the middle weight with the nearer extreme,
                                                // called relevant, and leaves the far extreme as
                                                // secondaryWeight. A tie makes the min edge
                                                // relevant. Example: weights 0.2, 0.8 and 0.9 put
                                                // 0.8 nearer 0.9, so relevant is 0.9 and secondary
                                                // is 0.2.
                                                if (System.Math.Abs(weightOne - maxCreaseWeight) < System.Math.Abs(weightOne - minCreaseWeight))
                                                {
                                                    secondaryWeight = minCreaseWeight;
                                                    relevantEdgeWeight = maxCreaseWeight;
                                                    relevantEdgeWeightEdge = maxCreaseWeightEdge;
                                                }
                                                else
                                                {
                                                    secondaryWeight = maxCreaseWeight;
                                                    relevantEdgeWeight = minCreaseWeight;
                                                    relevantEdgeWeightEdge = minCreaseWeightEdge;
                                                }

                                                float best;
                                                // Edges of the near pair take the lone edge's
                                                // weight, and the lone edge takes a value from the
                                                // pair. Continuing 0.2, 0.8, 0.9: the 0.8 and 0.9
                                                // edges both get best = 0.2.
                                                if (edge == relevantEdgeWeightEdge || edge == nonRelevantEdgeWeightEdge)
                                                {
                                                    // current edge is either one of the two external crease edges
                                                    best = secondaryWeight;
                                                }
                                                else if (secondaryWeight < relevantEdgeWeight)
                                                {
                                                    // Here the pair lies above the lone edge, so the
                                                    // lone edge takes the larger of the pair's weights.
                                                    // In the example the 0.2 edge gets max(0.9, 0.8) =
                                                    // 0.9.
                                                    best = System.Math.Max(relevantEdgeWeight, tempCreaseWeight);
                                                }
                                                else
                                                {
                                                    // Here the pair lies below the lone edge. Weights
                                                    // 0.1, 0.2 and 0.9 give relevant 0.1 and secondary
                                                    // 0.9. The 0.9 edge gets min(0.1, 0.2) = 0.1, and
                                                    // the other two edges get 0.9.
                                                    best = System.Math.Min(relevantEdgeWeight, tempCreaseWeight);
                                                }

                                                // Marks the weight as found so the reset to 1 below
                                                // doesn't override the computed modifier.
                                                edgeHasAdjSubdCreaseValue = true;
                                                
                                                if (evenEdgeSpacingOnCreaseSubdivision)
                                                {
                                                    // The power 1.05 lowers interior weights slightly
                                                    // and leaves 0 and 1 fixed; 0.5 becomes about 0.483.
                                                    best = (float)System.Math.Pow(best, 1.05f);
                                                }
                                                // The modifier is whatever
                                                // Util.ComputeSubdivisionModifierValue_New returns
                                                // for the chosen weight and both subdivision levels.
                                                adjVertexModifier = Util.ComputeSubdivisionModifierValue_New(best, subdivisionLevel, finalSubLevel);

                                                // The radius offset is computed only when
                                                // radiusEnabled is set and finalSubLevel is above 1;
                                                // otherwise adjustmentValue stays 0.
                                                if (radiusEnabled && finalSubLevel > 1)
                                                {
                                                    float radiusDampening = 1f;
                                                    if (best > 0.9f)
                                                    {
                                                        // Dampening is 1 up to weight 0.9, then falls
                                                        // linearly to 0 at weight 1. Weight 0.95 gives 1 -
                                                        // 0.05 / 0.1 = 0.5.
                                                        radiusDampening *= (1 - (best - 0.9f) / (1f - 0.9f));
                                                    }
                                                    // Offset = dampening × 1.75 × subdivPos × weight.
                                                    // With subdivPos 0.2, weight 0.8 gives 0.28 and
                                                    // weight 0.95 gives 0.16625. A weight of 1 gives 0.
                                                    adjustmentValue = radiusDampening * 1.75f * subdivPos * best;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // numEdges > 3

                                        // find greatest crease value and use it to calculate subdiv value
                                        float maxCreaseWeight = -1f;
                                        // -1 marks an unset value. By the assignments below, the
                                        // first qualifying weight goes into maxCreaseWeight and
                                        // each later one overwrites secondHighestCreaseWeight. So
                                        // the two hold the first and last qualifying edges in edge
                                        // order, not the two largest weights.
                                        float secondHighestCreaseWeight = -1f;

                                        for (int j = 0; j < component.ar_VertexEdgeInfos[i].numEdges; j++)
                                        {
                                            int otherEdge;

                                            switch (j)
                                            {
                                                case 0:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge0;
                                                    break;
                                                case 1:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge1;
                                                    break;
                                                case 2:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge2;
                                                    break;
                                                case 3:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge3;
                                                    break;
                                                case 4:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge4;
                                                    break;
                                                case 5:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge5;
                                                    break;
                                                case 6:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge6;
                                                    break;
                                                case 7:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge7;
                                                    break;
                                                default:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edgesExtended[j - 8];
                                                    break;
                                            }

                                            // The current edge is skipped; only the other incident
                                            // edges contribute.
                                            if (otherEdge != edge)
                                            {

                                                // numEdges is never 3 on this path, so only edges
                                                // with a nonzero crease weight pass this test.
                                                if (component.ar_EdgeSubdCreaseValues[otherEdge].creaseWeight != 0 || component.ar_VertexEdgeInfos[i].numEdges == 3)
                                                {
                                                    // otherEdge qualifies when the current edge is
                                                    // uncreased or the two edges share a polygon. The !=
                                                    // -1 checks stop a match where both edges merely
                                                    // have -1 on some side. So a creased edge only takes
                                                    // weights from edges bordering a common face, while
                                                    // an uncreased edge takes them from every creased
                                                    // neighbour.
                                                    if (component.ar_EdgeSubdCreaseValues[edge].creaseWeight == 0 || 
                                                        ((component.ar_EdgeGeometryInfos[otherEdge].polyA != -1 && 
                                                        (
                                                        component.ar_EdgeGeometryInfos[otherEdge].polyA == component.ar_EdgeGeometryInfos[edge].polyA ||
                                                        component.ar_EdgeGeometryInfos[otherEdge].polyA == component.ar_EdgeGeometryInfos[edge].polyB
                                                        )) ||
                                                        (component.ar_EdgeGeometryInfos[otherEdge].polyB != -1 &&
                                                        (
                                                        component.ar_EdgeGeometryInfos[otherEdge].polyB == component.ar_EdgeGeometryInfos[edge].polyA ||
                                                        component.ar_EdgeGeometryInfos[otherEdge].polyB == component.ar_EdgeGeometryInfos[edge].polyB
                                                        ))))
                                                    {
                                                        if (maxCreaseWeight < 0f)
                                                        {
                                                            maxCreaseWeight = component.ar_EdgeSubdCreaseValues[otherEdge].creaseWeight;
                                                        }
                                                        else
                                                        {
                                                            secondHighestCreaseWeight = component.ar_EdgeSubdCreaseValues[otherEdge].creaseWeight;
                                                        }
                                                    }
                                                }
                                            }

                                        }

                                        // Any qualifying edge with a weight above -1 lifts
                                        // maxCreaseWeight off its sentinel and produces a
                                        // crease-based modifier.
                                        if (maxCreaseWeight > -1f)
                                        {
                                            edgeHasAdjSubdCreaseValue = true;

                                            float combinedCreaseWeight = maxCreaseWeight;

                                            if (secondHighestCreaseWeight > -1f)
                                            {
                                                // With two or more qualifying edges, the first and
                                                // last are averaged: 0.6 and 0.2 give 0.4. A single
                                                // qualifying weight is used as is. This path applies
                                                // neither the 1.05 power nor a radius offset.
                                                combinedCreaseWeight = 0.5f * (maxCreaseWeight + secondHighestCreaseWeight);
                                            }

                                            adjVertexModifier = Util.ComputeSubdivisionModifierValue_New(combinedCreaseWeight, subdivisionLevel, finalSubLevel);
                                        }
                                    }

                                    // interpolate vert position between subdivided vert and crease vert based upon crease weight value
                                    if (!edgeHasAdjSubdCreaseValue)
                                    {
                                        // Reached when a valence-three vertex has fewer than two
                                        // crease edges, or when no other edge qualified. The
                                        // modifier is forced back to the default of 1.
                                        adjVertexModifier = 1f;
                                    }

                                    if (radiusEnabled)
                                    {
                                        // adjustmentValue is nonzero only from the valence-three
                                        // path with finalSubLevel above 1, so elsewhere this adds
                                        // 0.
                                        adjVertexModifier += adjustmentValue;
                                    }
                                }

                                // Slots 0 to 3 are named fields and slot 4 onward is the extended
                                // array at e - 4, so e = 5 writes extended[1]. The array was sized
                                // to numEdges - 4 above, so these indices fit.
                                switch (e)
                                {
                                    case 0:
                                        component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex0.adjVertexIndex = adjVertexIndex;
                                        component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex0.adjVertexModifier = adjVertexModifier;
                                        break;
                                    case 1:
                                        component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex1.adjVertexIndex = adjVertexIndex;
                                        component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex1.adjVertexModifier = adjVertexModifier;
                                        break;
                                    case 2:
                                        component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex2.adjVertexIndex = adjVertexIndex;
                                        component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex2.adjVertexModifier = adjVertexModifier;
                                        break;
                                    case 3:
                                        component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex3.adjVertexIndex = adjVertexIndex;
                                        component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex3.adjVertexModifier = adjVertexModifier;
                                        break;
                                    default:
                                        component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended[e - 4].adjVertexIndex = adjVertexIndex;
                                        component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended[e - 4].adjVertexModifier = adjVertexModifier;
                                        break;
                                }
                            }
                            // Written once per vertex, after all neighbour entries are stored.
                            component_vertexSubdivisionInfosAdjSmoothWeight[i] = relaxationWeight;
                        }
                        else
                        {
                            // open mesh
                            int numOpenEdges = 0;
                            // Counts edges with a negative polyA or polyB. The storing loop uses
                            // the same test, so this count equals the number of slots filled
                            // below.
                            for (int e = 0; e < component.ar_VertexEdgeInfos[i].numEdges; e++)
                            {
                                int edge;

                                switch (e)
                                {
                                    case 0:
                                        edge = component.ar_VertexEdgeInfos[i].edge0;
                                        break;
                                    case 1:
                                        edge = component.ar_VertexEdgeInfos[i].edge1;
                                        break;
                                    case 2:
                                        edge = component.ar_VertexEdgeInfos[i].edge2;
                                        break;
                                    case 3:
                                        edge = component.ar_VertexEdgeInfos[i].edge3;
                                        break;
                                    case 4:
                                        edge = component.ar_VertexEdgeInfos[i].edge4;
                                        break;
                                    case 5:
                                        edge = component.ar_VertexEdgeInfos[i].edge5;
                                        break;
                                    case 6:
                                        edge = component.ar_VertexEdgeInfos[i].edge6;
                                        break;
                                    case 7:
                                        edge = component.ar_VertexEdgeInfos[i].edge7;
                                        break;
                                    default:
                                        edge = component.ar_VertexEdgeInfos[i].edgesExtended[e - 8];
                                        break;
                                }

                                if (component.ar_EdgeGeometryInfos[edge].polyA < 0 || component.ar_EdgeGeometryInfos[edge].polyB < 0)
                                {
                                    numOpenEdges++;
                                }
                            }

                            // Open vertices start at 0.28 whatever their valence or companion
                            // weight. maximumCompanionEdgeWeight is not used on this path.
                            float relaxationWeight = 0.28f;

                            // This is to address open edges (for touching faces) corners where 0% of the curvature is converted to subd
                            // on the corner edge
                            if (component.ar_VertexEdgeInfos[i].numEdges == 2 && NoSubdCornerSmooth && component.ar_VertexGeometryInfos[i].isSubdHardCorner)
                            {
                                // A valence-two vertex with NoSubdCornerSmooth set and
                                // isSubdHardCorner true gets relaxation weight 0.
                                relaxationWeight *= 0f;
                            }

                            // Only open edges get entries, so numEffectedEdges can be smaller than
                            // numEdges. A vertex with four edges, two of them open, gets two
                            // entries.
                            component_vertexSubdivisionInfosSmoothAdjVertexs[i].numEffectedEdges = numOpenEdges;
                            if (numOpenEdges > 4)
                            {
                                component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended = new Component.SubdivisionInfosSmoothAdjVertex[numOpenEdges - 4];
                            }
                            // Starts at -1 and is incremented before use. The first open edge
                            // lands in slot 0, and open edges fill slots contiguously in edge
                            // order with no gaps for interior edges.
                            int openEdgeIndex = -1;

                            for (int e = 0; e < component.ar_VertexEdgeInfos[i].numEdges; e++)
                            {
                                int edge;

                                switch (e)
                                {
                                    case 0:
                                        edge = component.ar_VertexEdgeInfos[i].edge0;
                                        break;
                                    case 1:
                                        edge = component.ar_VertexEdgeInfos[i].edge1;
                                        break;
                                    case 2:
                                        edge = component.ar_VertexEdgeInfos[i].edge2;
                                        break;
                                    case 3:
                                        edge = component.ar_VertexEdgeInfos[i].edge3;
                                        break;
                                    case 4:
                                        edge = component.ar_VertexEdgeInfos[i].edge4;
                                        break;
                                    case 5:
                                        edge = component.ar_VertexEdgeInfos[i].edge5;
                                        break;
                                    case 6:
                                        edge = component.ar_VertexEdgeInfos[i].edge6;
                                        break;
                                    case 7:
                                        edge = component.ar_VertexEdgeInfos[i].edge7;
                                        break;
                                    default:
                                        edge = component.ar_VertexEdgeInfos[i].edgesExtended[e - 8];
                                        break;
                                }

                                if (component.ar_EdgeGeometryInfos[edge].polyA < 0 || component.ar_EdgeGeometryInfos[edge].polyB < 0)
                                {
                                    // current edge is only connecting to one poly, therefore it's in an open
                                    openEdgeIndex++;

                                    // The neighbour is the endpoint of the open edge that isn't i.
                                    int adjVertexIndex = component.ar_EdgeGeometryInfos[edge].vertA != i ? component.ar_EdgeGeometryInfos[edge].vertA : component.ar_EdgeGeometryInfos[edge].vertB;
                                    float adjVertexModifier = 1f;
                                    float adjustmentValue = 0f;
                                    // Without crease edges at this vertex, the open edge keeps
                                    // modifier 1 and gets no offset.
                                    if (numCreaseEdges > 0)
                                    {
                                        //find edge (non-open) in vert that has highest crease weight
                                        float maxCreaseWeight = 0;
                                        // Starts at 0 and keeps the largest weight among interior
                                        // edges, those with both polygon indices above -1, the
                                        // complement of the open-edge test. A vertex with no
                                        // creased interior edge yields 0, and open edges' own
                                        // weights are ignored here.
                                        for (int j = 0; j < component.ar_VertexEdgeInfos[i].numEdges; j++)
                                        {
                                            int otherEdge;
                                            switch (j)
                                            {
                                                case 0:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge0;
                                                    break;
                                                case 1:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge1;
                                                    break;
                                                case 2:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge2;
                                                    break;
                                                case 3:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge3;
                                                    break;
                                                case 4:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge4;
                                                    break;
                                                case 5:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge5;
                                                    break;
                                                case 6:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge6;
                                                    break;
                                                case 7:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge7;
                                                    break;
                                                default:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edgesExtended[j - 8];
                                                    break;
                                            }
                                            if (component.ar_EdgeGeometryInfos[otherEdge].polyA > -1 && component.ar_EdgeGeometryInfos[otherEdge].polyB > -1)
                                            {
                                                maxCreaseWeight = System.Math.Max(component.ar_EdgeSubdCreaseValues[otherEdge].creaseWeight, maxCreaseWeight);
                                            }
                                        }

                                        // The -1 start lets the first qualifying edge trigger a
                                        // computation.
                                        float maxDistBetweenEdges = -1f;
                                        bool edgeHasAdjSubdCreaseValue = false;

                                        for (int j = 0; j < component.ar_VertexEdgeInfos[i].numEdges; j++)
                                        {
                                            int otherEdge;

                                            switch (j)
                                            {
                                                case 0:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge0;
                                                    break;
                                                case 1:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge1;
                                                    break;
                                                case 2:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge2;
                                                    break;
                                                case 3:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge3;
                                                    break;
                                                case 4:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge4;
                                                    break;
                                                case 5:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge5;
                                                    break;
                                                case 6:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge6;
                                                    break;
                                                case 7:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edge7;
                                                    break;
                                                default:
                                                    otherEdge = component.ar_VertexEdgeInfos[i].edgesExtended[j - 8];
                                                    break;
                                            }

                                            if (otherEdge != edge)
                                            {

                                                // Unlike the closed path, valence three can occur
                                                // here, and then every other edge passes this test
                                                // whatever its weight.
                                                if (component.ar_EdgeSubdCreaseValues[otherEdge].creaseWeight != 0f || component.ar_VertexEdgeInfos[i].numEdges == 3)
                                                {
                                                    // Uses the same rule as the closed path: either the
                                                    // current open edge is uncreased, or otherEdge
                                                    // shares a non -1 polygon with it.
                                                    if (component.ar_EdgeSubdCreaseValues[edge].creaseWeight == 0 ||
                                                        ((component.ar_EdgeGeometryInfos[otherEdge].polyA != -1 && 
                                                        (
                                                        component.ar_EdgeGeometryInfos[otherEdge].polyA == component.ar_EdgeGeometryInfos[edge].polyA ||
                                                        component.ar_EdgeGeometryInfos[otherEdge].polyA == component.ar_EdgeGeometryInfos[edge].polyB
                                                        )) ||
                                                        (component.ar_EdgeGeometryInfos[otherEdge].polyB != -1 &&
                                                        (
                                                        component.ar_EdgeGeometryInfos[otherEdge].polyB == component.ar_EdgeGeometryInfos[edge].polyA ||
                                                        component.ar_EdgeGeometryInfos[otherEdge].polyB == component.ar_EdgeGeometryInfos[edge].polyB
                                                        ))))
                                                    {
                                                        // A recompute happens when otherEdge's weight is
                                                        // lower than every earlier qualifying one, which
                                                        // makes 1 - w larger. The first qualifying edge with
                                                        // a weight below 2 always triggers it, since the
                                                        // running value starts at -1.
                                                        if (maxDistBetweenEdges < 1f - component.ar_EdgeSubdCreaseValues[otherEdge].creaseWeight)
                                                        {
                                                            maxDistBetweenEdges = 1f - component.ar_EdgeSubdCreaseValues[otherEdge].creaseWeight;
                                                            float modifierCreaseWeight = component.ar_EdgeSubdCreaseValues[otherEdge].creaseWeight;
                                                            // The modifier always uses the interior maximum
                                                            // crease weight, not otherEdge's own weight. otherEdge only
                                                            // decides whether a recompute happens.
                                                            modifierCreaseWeight = maxCreaseWeight;
                                                            // modifierCreaseWeight is set to maxCreaseWeight on
                                                            // every pass, so repeated recomputes give the same
                                                            // modifier and offset. With an interior maximum of
                                                            // 0.6 the modifier comes from 0.6, or about 0.585
                                                            // after the even-spacing power.
                                                            edgeHasAdjSubdCreaseValue = true;								
													
                                                            if (evenEdgeSpacingOnCreaseSubdivision)
                                                            {
                                                                modifierCreaseWeight = (float)System.Math.Pow(modifierCreaseWeight, 1.05f);
                                                            }
                                                            adjVertexModifier = Util.ComputeSubdivisionModifierValue_New(modifierCreaseWeight, subdivisionLevel, finalSubLevel);

                                                            // The radius offset works as on the closed path,
                                                            // with dampening 1 up to 0.9 falling to 0 at 1, here
                                                            // driven by the interior maximum weight.
                                                            if (radiusEnabled && finalSubLevel > 1)
                                                            {
                                                                float radiusDampening = 1f;
                                                                if (modifierCreaseWeight > 0.9f)
                                                                {
                                                                    radiusDampening *= (1 - (modifierCreaseWeight - 0.9f) / (1f - 0.9f));
                                                                }
                                                                adjustmentValue = radiusDampening * 1.75f * subdivPos * modifierCreaseWeight;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // If no other edge qualified, the neighbour keeps the
                                        // default modifier of 1.
                                        if (!edgeHasAdjSubdCreaseValue)
                                        {
                                            adjVertexModifier = 1f;
                                        }

                                        // Adds the offset. It stays 0 unless a qualifying edge was
                                        // found and finalSubLevel is above 1.
                                        if (radiusEnabled)
                                        {
                                            adjVertexModifier += adjustmentValue;
                                        }                                        
                                    }
                                    // Stores by openEdgeIndex rather than e, so open edges occupy
                                    // compact slots. openEdgeIndex never exceeds numOpenEdges - 1,
                                    // which keeps the extended index within the array sized above.
                                    switch (openEdgeIndex)
                                    {
                                        case 0:
                                            component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex0.adjVertexIndex = adjVertexIndex;
                                            component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex0.adjVertexModifier = adjVertexModifier;
                                            break;
                                        case 1:
                                            component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex1.adjVertexIndex = adjVertexIndex;
                                            component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex1.adjVertexModifier = adjVertexModifier;
                                            break;
                                        case 2:
                                            component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex2.adjVertexIndex = adjVertexIndex;
                                            component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex2.adjVertexModifier = adjVertexModifier;
                                            break;
                                        case 3:
                                            component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex3.adjVertexIndex = adjVertexIndex;
                                            component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex3.adjVertexModifier = adjVertexModifier;
                                            break;
                                        default:
                                            component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended[openEdgeIndex - 4].adjVertexIndex = adjVertexIndex;
                                            component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended[openEdgeIndex - 4].adjVertexModifier = adjVertexModifier;
                                            break;
                                    }
                                }
                            }
                            // Written even when the corner rule zeroed relaxationWeight, so such a
                            // vertex stores 0.
                            component_vertexSubdivisionInfosAdjSmoothWeight[i] = relaxationWeight;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// For each parent edge i that is flagged (or every edge, under updateAll), sets the
        /// positions of its two child segments 2i and 2i + 1 along the top parent edge. It also
        /// sets their crease weights, derived from the base edge's endpoint vertex crease weights,
        /// with an optional bias reshaping. It reads baseComponent's per-vertex crease weight,
        /// crease-edge count and open-edge arrays, so those must already hold current values.
        /// </summary>
        public static void SRgc_ComputeComponent_edgeSubdivisionInfosSegPosOnTopParentEdge(Component component, Component baseComponent, Component parentComponent, int numEdgeSegs, bool parentComponent_edgeComponentType, int subdivisionLevel, bool evenEdgeSpacingOnCreaseSubdivision, int[] component_edgeSubdivisionInfosSegPosOnTopParentEdge, int[] parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge, bool[] parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag, bool[] component_edgeSubdivisionInfosSubdivisionInfoUpdateFlag, float[] component_vertexSubdivisionInfosEdgeDividePos, int parentComponent_totalNumVertexs, bool[] component_vertexSubdivisionInfosIsBetweenCreaseVertices, bool[] parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices, float[] parentComponent_vertexSubdivisionInfosCreaseWeight, bool s2ECrease, bool[] parentComponent_vertexSubdivisionInfosHasAdjCreaseEdges, int finalSubLevel, bool updateAll, if_interpolatedf iI_ComputeComponentMorphedVertexData, if_sourcef iS_ComputeComponentMorphedVertexData)
        {
            // Ranges cover parent edges. Each task writes only child entries 2i and 2i + 1, so no
            // two tasks touch the same element.
            Tuple<int, int>[] localRange = Util.GenerateRanges(parentComponent.ar_Edges.Length, 1, 10);
            Parallel.ForEach(localRange, (range, loopState) =>
            {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    // Only the parent's flag is consulted. Children of unflagged parents keep
                    // their earlier positions and weights.
                    if (updateAll || parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag[i])
                    {
                        // Each parent edge splits into two children at indices 2i and 2i+1. The
                        // loop runs over parentComponent.ar_Edges.Length and indexes the parent
                        // arrays with i.
                        int segPos0 = 2 * i;
                        int segPos1 = 2 * i + 1;

                        // Child positions double the parent's: parent position 3 gives children 6
                        // and 7. They are written first because the crease interpolation below
                        // reads them back.
                        component_edgeSubdivisionInfosSegPosOnTopParentEdge[segPos0] = 2 * parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge[i];
                        component_edgeSubdivisionInfosSegPosOnTopParentEdge[segPos1] = 2 * parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge[i] + 1;

                        // Index of the top parent edge in baseComponent, taken from the first
                        // child's entry and used for both children.
                        int edgeAdjustmentEdge = component.edgeSubdivisionInfosTopParentEdgeIndex[segPos0];
                        // A value of -1 means there is no base edge, and neither child's crease
                        // weight is written.
                        if (edgeAdjustmentEdge > -1)
                        {
                            float vertexCrease0;
                            float vertexCrease1;
                            float bias0;
                            float bias1;
                            // Exact zero test. An uncreased base edge sends both children to
                            // weight 0, whatever the vertex weights.
                            if (baseComponent.ar_EdgeSubdCreaseValues[edgeAdjustmentEdge].creaseWeight != 0)
                            {
                                vertexCrease0 = baseComponent.vertexSubdivisionInfosCreaseWeight[baseComponent.ar_EdgeGeometryInfos[edgeAdjustmentEdge].vertA];
                                vertexCrease1 = baseComponent.vertexSubdivisionInfosCreaseWeight[baseComponent.ar_EdgeGeometryInfos[edgeAdjustmentEdge].vertB];
                                bias0 = baseComponent.ar_EdgeSubdCreaseValues[edgeAdjustmentEdge].creaseBiasWeightA;
                                bias1 = baseComponent.ar_EdgeSubdCreaseValues[edgeAdjustmentEdge].creaseBiasWeightB;

                                // These are the counts of crease edges at each base endpoint, read
                                // from vertexSubdivisionInfosNumberCreaseEdges.
                                int numEdges0 = baseComponent.vertexSubdivisionInfosNumberCreaseEdges[baseComponent.ar_EdgeGeometryInfos[edgeAdjustmentEdge].vertA];
                                int numEdges1 = baseComponent.vertexSubdivisionInfosNumberCreaseEdges[baseComponent.ar_EdgeGeometryInfos[edgeAdjustmentEdge].vertB];

                                bool hasOpenEdge0 = baseComponent.vertexSubdivisionInfosHasOpenEdges[baseComponent.ar_EdgeGeometryInfos[edgeAdjustmentEdge].vertA];
                                bool hasOpenEdge1 = baseComponent.vertexSubdivisionInfosHasOpenEdges[baseComponent.ar_EdgeGeometryInfos[edgeAdjustmentEdge].vertB];

                                // An endpoint with exactly one crease edge, no open edges and a
                                // bias of at most 0.0001 in magnitude gets bias -0.5. The scaling
                                // below turns -0.5 into a factor of 0, so that endpoint's crease
                                // weight becomes 0.
                                if (numEdges0 == 1 && (!hasOpenEdge0) && !(System.Math.Abs(bias0) > 0.0001f))
                                {
                                    bias0 = -0.5f;
                                }

                                if (numEdges1 == 1 && (!hasOpenEdge1) && !(System.Math.Abs(bias1) > 0.0001f))
                                {
                                    bias1 = -0.5f;
                                }

                                // If either bias exceeds 0.0001 in magnitude after those defaults,
                                // the biased curve is used; otherwise the weights are interpolated
                                // linearly.
                                if (System.Math.Abs(bias0) > 0.0001f || System.Math.Abs(bias1) > 0.0001f)
                                {
                                    // Positions are normalised to 0 to 1 by dividing by
                                    // numEdgeSegs - 1. With numEdgeSegs 5, positions 2 and 3 give
                                    // 0.5 and 0.75.
                                    float pos0 = (float)component_edgeSubdivisionInfosSegPosOnTopParentEdge[segPos0] / (numEdgeSegs - 1);
                                    float pos1 = (float)component_edgeSubdivisionInfosSegPosOnTopParentEdge[segPos1] / (numEdgeSegs - 1);
                                    float _bias = baseComponent.ar_EdgeSubdCreaseValues[edgeAdjustmentEdge].creaseBias;
                                    float cp;

                                    // creaseBias values -1, 0 and 1 give cp = 0, 0.5 and 1 before
                                    // the clamp. Clamping to 0.00001 to 0.99999 keeps both cp and
                                    // 1 - cp nonzero for the divisions below.
                                    cp = 0.5f * (_bias + 1f);
                                    cp = System.Math.Max(0.00001f, System.Math.Min(1 - 0.00001f, cp));

                                    // The middle weight uses the endpoint weights before the bias
                                    // adjustments that follow, so the order matters. Weights 0.2
                                    // and 0.8 with cp 0.5 give 0.5.
                                    float midCreaseWeightValue = (vertexCrease0 + cp * (vertexCrease1 - vertexCrease0));

                                    // A negative bias scales the endpoint weight toward 0: -0.5
                                    // gives 0 and -0.25 halves it.
                                    if (bias0 < 0)
                                    {
                                        vertexCrease0 = 2 * (bias0 + 0.5f) * vertexCrease0;
                                    }
                                    else
                                    {
                                        // A non-negative bias pushes the endpoint weight toward 1:
                                        // 0.5 gives exactly 1, and 0.25 turns 0.2 into 0.6.
                                        vertexCrease0 += 2 * bias0 * (1 - vertexCrease0);
                                    }

                                    if (bias1 < 0)
                                    {
                                        vertexCrease1 = 2 * (bias1 + 0.5f) * vertexCrease1;
                                    }
                                    else
                                    {
                                        vertexCrease1 += 2 * bias1 * (1 - vertexCrease1);
                                    }

                                    float g0 = 0f;
                                    float g1 = 0f;
                                    for (int j = 0; j < 2; j++)
                                    {
                                        float pos = (j == 0) ? pos0 : pos1;
                                        float g;
                                        // g is the distance from cp scaled by the length of that
                                        // side: 0 at cp and 1 at either end. With cp 0.5,
                                        // positions 0.25 and 0.75 both give 0.5.
                                        if (pos < cp)
                                        {
                                            g = (cp - pos) / cp;
                                            // The clamp on cp keeps the denominator nonzero. This
                                            // catches non-finite inputs such as a NaN bias and
                                            // falls back to g = 1, which means the endpoint
                                            // weight.
                                            if (float.IsInfinity(g) || float.IsNaN(g))
                                            {
                                                g = 1f;
                                            }
                                        }
                                        else
                                        {
                                            g = (pos - cp) / (1 - cp);
                                            if (float.IsInfinity(g) || float.IsNaN(g))
                                            {
                                                g = 1f;
                                            }
                                        }

                                        if (j == 0)
                                        {
                                            g0 = g;
                                        }
                                        else
                                        {
                                            g1 = g;
                                        }
                                    }

                                    // calculates the edge crease value using the midCreaseWeight as the middle point instead of the average of the two edge crease weights.
                                    component.ar_EdgeSubdCreaseValues[segPos0].creaseWeight = System.Math.Max(0.001f, System.Math.Min(1f, midCreaseWeightValue + g0 * (vertexCrease0 - midCreaseWeightValue)));
                                    // Each child blends toward its own endpoint whichever side of
                                    // cp it lies on: segPos0 uses vertexCrease0 and segPos1 uses
                                    // vertexCrease1. Results clamp to 0.001 to 1. Example: weights
                                    // 0.2 and 0.8, automatic bias0 -0.5, bias1 0, creaseBias 0,
                                    // positions 0 and 1. This gives mid 0.5, adjusted
                                    // vertexCrease0 0 and g = 1, so child 0 becomes 0.001 and
                                    // child 1 becomes 0.8.
                                    component.ar_EdgeSubdCreaseValues[segPos1].creaseWeight = System.Math.Max(0.001f, System.Math.Min(1f, midCreaseWeightValue + g1 * (vertexCrease1 - midCreaseWeightValue)));
                                }
                                else
                                {
                                    // Plain linear interpolation without clamping. Weights 0.2 and
                                    // 0.8 with numEdgeSegs 5 give 0.5 at position 2 and 0.65 at
                                    // position 3.
                                    component.ar_EdgeSubdCreaseValues[segPos0].creaseWeight = vertexCrease0 + (vertexCrease1 - vertexCrease0) * component_edgeSubdivisionInfosSegPosOnTopParentEdge[segPos0] / (numEdgeSegs - 1);
                                    component.ar_EdgeSubdCreaseValues[segPos1].creaseWeight = vertexCrease0 + (vertexCrease1 - vertexCrease0) * component_edgeSubdivisionInfosSegPosOnTopParentEdge[segPos1] / (numEdgeSegs - 1);
                                }
                            }
                            else
                            {
                                // An uncreased base edge yields uncreased children, whatever the
                                // endpoint vertex weights are.
                                component.ar_EdgeSubdCreaseValues[segPos0].creaseWeight = 0f;
                                component.ar_EdgeSubdCreaseValues[segPos1].creaseWeight = 0f;
                            }
                        }
                    }
                }
            });
        }
    }
}
