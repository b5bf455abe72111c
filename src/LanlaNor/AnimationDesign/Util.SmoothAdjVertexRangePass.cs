/*
 * Computes, for every vertex in an index range, which adjacent vertices feed its smoothing step, a
 * modifier for each, and one overall adjacent smoothing weight, writing all of them into the
 * per-vertex subdivision arrays. RefreshSmoothAdjVertexRange drives the pass and reads crease
 * counts and weights that must already be filled in. A vertex with no open edges uses all its
 * incident edges; one with open edges uses only the open ones. ComputeAdjacentModifier derives
 * each neighbour's modifier from edge and vertex crease weights. The small accessors map slot
 * numbers onto inline fields or overflow arrays, and ej only holds arrays and tables.
 */
using LanlaNor.AnimationDesign;
using SlimDX;
using System;
using System.Collections;

using System.Threading.Tasks;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        private sealed partial class eh
        {
            /// <summary>
            /// Walks the half-open range [Item1, Item2), so range (0, 100) covers vertices 0 to 99;
            /// loopState is taken but never read, and each call writes only the entries of its own
            /// vertices.
            /// </summary>
            internal void RefreshSmoothAdjVertexRange(Tuple<int, int> range, ParallelLoopState loopState)
            {
                for (int vertex = range.Item1; vertex < range.Item2; vertex++)
                {
                    // Unless updateAll is set, vertices whose update flag is clear keep their
                    // previous results untouched.
                    if (!updateAll && !component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag[vertex])
                    {
                        continue;
                    }

                    // The crease edge count and vertex crease weight are read here once and passed
                    // to every ComputeAdjacentModifier call for this vertex.
                    int creaseEdgeCount = component_vertexSubdivisionInfosNumberCreaseEdges[vertex];
                    float creaseWeight = component_vertexSubdivisionInfosCreaseWeight[vertex];

                    // Closed branch: every incident edge contributes a neighbour, so slot n
                    // matches edge slot n.
                    if (!component_vertexSubdivisionInfosHasOpenEdges[vertex])
                    {
                        // A closed vertex with exactly two crease edges takes the blended weight
                        // below, but only while s2ECrease is on.
                        bool twoEdgeCrease = s2ECrease && creaseEdgeCount == 2;
                        int numEdges = component.ar_VertexEdgeInfos[vertex].numEdges;
                        // The effective edge count is the full valence here, so readers of the
                        // smooth-adjacent list see one entry per incident edge.
                        component_vertexSubdivisionInfosSmoothAdjVertexs[vertex].numEffectedEdges = numEdges;
                        if (numEdges > 4)
                        {
                            // Slots 0 to 3 live inline and slot s of 4 or more goes to extended
                            // index s - 4, so 6 edges need an array of 2; a fresh array replaces
                            // any earlier one on every refresh, and without it SetSmoothAdjVertex
                            // would fail on slot 4.
                            component_vertexSubdivisionInfosSmoothAdjVertexs[vertex].subdivisionInfosSmoothAdjVertexsExtended = new Component.SubdivisionInfosSmoothAdjVertex[numEdges - 4];
                        }

                        float adjSmoothWeight;
                        if (twoEdgeCrease)
                        {
                            // Blends a valence term with a fixed quarter by crease weight; with 4
                            // edges and weight 0.5 it is 1.12 * (0.5 * 4 / 16 + 0.125) = 0.28, and
                            // with weight 0 it reduces to 4.48 / n², matching the plain case.
                            adjSmoothWeight = 1.12f * ((1f - creaseWeight) * 4f / (numEdges * numEdges) + creaseWeight * 0.25f);
                        }
                        else if (numEdges == 2)
                        {
                            // A two-edge vertex gets a fixed 0.28 instead of 4.48 / 4 = 1.12 from
                            // the general formula.
                            adjSmoothWeight = 0.28f;
                        }
                        else
                        {
                            // Falls with the square of the valence: 3 edges give about 0.498, 4
                            // give 0.28 and 6 give about 0.124.
                            adjSmoothWeight = 4.48f / (numEdges * numEdges);
                        }

                        // Slots are filled in edge order, so neighbour slot n is the far end of
                        // edge slot n.
                        for (int slot = 0; slot < component.ar_VertexEdgeInfos[vertex].numEdges; slot++)
                        {
                            int edge = GetVertexEdge(vertex, slot);
                            int adjVertex = GetOtherVertex(edge, vertex);
                            float modifier = ComputeAdjacentModifier(vertex, edge, adjVertex, creaseEdgeCount, creaseWeight, true);
                            SetSmoothAdjVertex(vertex, slot, adjVertex, modifier);
                        }
                        // The weight is stored after all neighbours are written.
                        component_vertexSubdivisionInfosAdjSmoothWeight[vertex] = adjSmoothWeight;
                    }
                    else
                    {
                        // First pass only counts open edges so the weight and the overflow array
                        // size are known before any slot is written.
                        int openEdgeCount = 0;
                        for (int n = 0; n < component.ar_VertexEdgeInfos[vertex].numEdges; n++)
                        {
                            if (IsOpenEdge(GetVertexEdge(vertex, n)))
                            {
                                openEdgeCount++;
                            }
                        }

                        // Uses the open-edge count in place of the valence: with 2 open edges the
                        // weight is 1.12 / 4 = 0.28.
                        float adjSmoothWeight = 1.12f / (openEdgeCount * openEdgeCount);
                        // A two-edge vertex marked as a hard corner gets weight 0 when the global
                        // NoSubdCornerSmooth switch is on.
                        if (component.ar_VertexEdgeInfos[vertex].numEdges == 2 && Util.NoSubdCornerSmooth && component.ar_VertexGeometryInfos[vertex].isSubdHardCorner)
                        {
                            adjSmoothWeight *= 0f;
                        }

                        // Only open edges count as effective here, so interior edges at a border
                        // vertex are left out of the list.
                        component_vertexSubdivisionInfosSmoothAdjVertexs[vertex].numEffectedEdges = openEdgeCount;
                        if (openEdgeCount > 4)
                        {
                            // Sized by open-edge count, not valence, since only open edges take
                            // slots.
                            component_vertexSubdivisionInfosSmoothAdjVertexs[vertex].subdivisionInfosSmoothAdjVertexsExtended = new Component.SubdivisionInfosSmoothAdjVertex[openEdgeCount - 4];
                        }

                        // Starts at -1 so the first open edge lands in slot 0, packing open
                        // neighbours into consecutive slots even when interior edges sit between
                        // them.
                        int slot = -1;
                        for (int n = 0; n < component.ar_VertexEdgeInfos[vertex].numEdges; n++)
                        {
                            int edge = GetVertexEdge(vertex, n);
                            if (IsOpenEdge(edge))
                            {
                                slot++;
                                int adjVertex = GetOtherVertex(edge, vertex);
                                float modifier = ComputeAdjacentModifier(vertex, edge, adjVertex, creaseEdgeCount, creaseWeight, false);
                                SetSmoothAdjVertex(vertex, slot, adjVertex, modifier);
                            }
                            component_vertexSubdivisionInfosAdjSmoothWeight[vertex] = adjSmoothWeight;
                        }
                    }
                }
            }

            /// <summary>
            /// Returns 1 unless crease data changes it; closedVertex is false for the open-edge
            /// branch, which always checks for a neighbouring crease edge, and it also picks
            /// whether the zero-modifier check runs.
            /// </summary>
            private float ComputeAdjacentModifier(int vertex, int edge, int adjVertex, int creaseEdgeCount, float creaseWeight, bool closedVertex)
            {
                float modifier = 1f;
                // True only below level 3 and before the final level: levels 1 of 3 give true,
                // while level 3, or any level that is already final, gives false.
                bool deepSubdivision = finalSubLevel > subdivisionLevel && subdivisionLevel < 3;

                // The vertex has at least one crease edge.
                if (creaseEdgeCount > 0)
                {
                    // This edge is itself creased: look for a second creased edge bordering one of
                    // its polygons.
                    if (component.ar_EdgeSubdCreaseValues[edge].creaseWeight > 0f)
                    {
                        bool creasedCorner = false;
                        // For a closed vertex with exactly two crease edges under s2ECrease this
                        // is false, so the loop matches nothing and the far-side check below
                        // decides.
                        bool checkNeighbours = !closedVertex || !(s2ECrease && creaseEdgeCount == 2);
                        for (int n = 0; n < component.ar_VertexEdgeInfos[vertex].numEdges; n++)
                        {
                            int other = GetVertexEdge(vertex, n);
                            // The first other creased edge sharing a polygon with this one ends
                            // the search with a modifier from the vertex crease weight and the two
                            // levels.
                            if (checkNeighbours && other != edge && component.ar_EdgeSubdCreaseValues[other].creaseWeight > 0f && SharesPolygon(other, edge))
                            {
                                modifier = Util.ComputeSubdivisionModifierValue(creaseWeight, subdivisionLevel, finalSubLevel);
                                if (closedVertex && modifier == 0f)
                                {
                                    string title = DateTime.Now.Millisecond.ToString() + ", " + modifier.ToString() + ", " + creaseWeight.ToString();
                                    var form = component.modelDesigner.mainForm;
                                    form.BeginInvoke((MethodInvoker)delegate { form.Text = title; });
                                }
                                creasedCorner = true;
                                break;
                            }
                        }

                        // No creased corner was found; only at shallow levels, look across the
                        // vertex.
                        if (!creasedCorner && deepSubdivision)
                        {
                            for (int n = 0; n < component.ar_VertexEdgeInfos[vertex].numEdges; n++)
                            {
                                int other = GetVertexEdge(vertex, n);
                                // Skips this edge and any edge sharing a polygon with it, so the
                                // first remaining edge is treated as the one across the vertex; at
                                // a regular four-edge interior vertex that is the opposite edge.
                                if (other == edge || SharesPolygon(other, edge))
                                {
                                    continue;
                                }

                                // farVertex is the far end of that opposite edge, whose crease
                                // edges decide the result.
                                int farVertex = GetOtherVertex(other, vertex);
                                float averageCrease = 0f;
                                int creaseCount = 0;
                                // Averages nonzero crease weights over the far vertex's edges
                                // other than the one leading back here.
                                for (int k = 0; k < component.ar_VertexEdgeInfos[farVertex].numEdges; k++)
                                {
                                    int farEdge = GetVertexEdge(farVertex, k);
                                    if (farEdge != other && component.ar_EdgeSubdCreaseValues[farEdge].creaseWeight != 0f)
                                    {
                                        creaseCount++;
                                        averageCrease += component.ar_EdgeSubdCreaseValues[farEdge].creaseWeight;
                                    }
                                }
                                if (creaseCount > 0)
                                {
                                    // Two crease edges of 0.4 and 0.6 average to 0.5; with none
                                    // the sum stays 0.
                                    averageCrease *= 1f / creaseCount;
                                }
                                // A single crease edge at the far vertex is ignored when s2ECrease
                                // is on or that vertex has no adjacent crease edges.
                                if (creaseCount == 1 && (s2ECrease || !component_vertexSubdivisionInfosHasAdjCreaseEdges[farVertex]))
                                {
                                    averageCrease = 0f;
                                }
                                if (averageCrease != 0f)
                                {
                                    // The average only gates this step; the value used is the far
                                    // vertex's own crease weight.
                                    modifier = Util.ComputeSubdivisionModifierValueUncreaseSide(component.vertexSubdivisionInfosCreaseWeight[farVertex], subdivisionLevel, finalSubLevel);
                                }
                                // Only the first opposite edge is checked, whether or not it
                                // changed the modifier.
                                break;
                            }
                        }
                    }
                    else
                    {
                        // The vertex is creased but this edge is not, so the modifier comes
                        // straight from the vertex crease weight.
                        modifier = Util.ComputeSubdivisionModifierValue(creaseWeight, subdivisionLevel, finalSubLevel);
                    }
                }
                else if (deepSubdivision && component_vertexSubdivisionInfosCreaseWeight[adjVertex] == 0f)
                {
                    // Reached only at shallow levels for an uncreased vertex whose neighbour is
                    // uncreased; the opposite edge is found by the same rule as above.
                    for (int n = 0; n < component.ar_VertexEdgeInfos[vertex].numEdges; n++)
                    {
                        int other = GetVertexEdge(vertex, n);
                        if (other == edge || SharesPolygon(other, edge))
                        {
                            continue;
                        }

                        int farVertex = GetOtherVertex(other, vertex);
                        // A creased vertex across the opposite edge sets the modifier; otherwise
                        // it stays 1.
                        if (component_vertexSubdivisionInfosCreaseWeight[farVertex] != 0f)
                        {
                            modifier = Util.ComputeSubdivisionModifierValueUncreaseSide(component.vertexSubdivisionInfosCreaseWeight[farVertex], subdivisionLevel, finalSubLevel);
                        }
                        // Stops after the first opposite edge either way.
                        break;
                    }
                }

                return modifier;
            }

            /// <summary>
            /// Edge slots 0 to 7 are inline fields and slot s of 8 or more reads edgesExtended[s -
            /// 8], so slot 9 reads index 1; slot must be below numEdges.
            /// </summary>
            private int GetVertexEdge(int vertex, int slot)
            {
                switch (slot)
                {
                    case 0:
                        return component.ar_VertexEdgeInfos[vertex].edge0;
                    case 1:
                        return component.ar_VertexEdgeInfos[vertex].edge1;
                    case 2:
                        return component.ar_VertexEdgeInfos[vertex].edge2;
                    case 3:
                        return component.ar_VertexEdgeInfos[vertex].edge3;
                    case 4:
                        return component.ar_VertexEdgeInfos[vertex].edge4;
                    case 5:
                        return component.ar_VertexEdgeInfos[vertex].edge5;
                    case 6:
                        return component.ar_VertexEdgeInfos[vertex].edge6;
                    case 7:
                        return component.ar_VertexEdgeInfos[vertex].edge7;
                    default:
                        return component.ar_VertexEdgeInfos[vertex].edgesExtended[slot - 8];
                }
            }

            private int GetOtherVertex(int edge, int vertex)
            {
                // Returns vertA unless it equals the given vertex, otherwise vertB; a vertex that
                // is not on the edge gets vertA back.
                return component.ar_EdgeGeometryInfos[edge].vertA != vertex ? component.ar_EdgeGeometryInfos[edge].vertA : component.ar_EdgeGeometryInfos[edge].vertB;
            }

            private bool IsOpenEdge(int edge)
            {
                // A negative polygon index means no polygon on that side, so an edge with fewer
                // than two polygons is open.
                return component.ar_EdgeGeometryInfos[edge].polyA < 0 || component.ar_EdgeGeometryInfos[edge].polyB < 0;
            }

            private bool SharesPolygon(int edge, int other)
            {
                var geometry = component.ar_EdgeGeometryInfos;
                // Each side of the first edge counts only if it is not negative, so two open edges
                // never match on their shared -1; a negative side of the second edge cannot match
                // a side that passed that test.
                return (geometry[edge].polyA > -1 && (geometry[edge].polyA == geometry[other].polyA || geometry[edge].polyA == geometry[other].polyB))
                    || (geometry[edge].polyB > -1 && (geometry[edge].polyB == geometry[other].polyA || geometry[edge].polyB == geometry[other].polyB));
            }

            private void SetSmoothAdjVertex(int vertex, int slot, int adjVertex, float modifier)
            {
                // Neighbour slots 0 to 3 are inline and slot s of 4 or more writes extended index
                // s - 4, so slot 5 writes index 1; that array must already be sized by the caller.
                switch (slot)
                {
                    case 0:
                        component_vertexSubdivisionInfosSmoothAdjVertexs[vertex].subdivisionInfosSmoothAdjVertex0.adjVertexIndex = adjVertex;
                        component_vertexSubdivisionInfosSmoothAdjVertexs[vertex].subdivisionInfosSmoothAdjVertex0.adjVertexModifier = modifier;
                        break;
                    case 1:
                        component_vertexSubdivisionInfosSmoothAdjVertexs[vertex].subdivisionInfosSmoothAdjVertex1.adjVertexIndex = adjVertex;
                        component_vertexSubdivisionInfosSmoothAdjVertexs[vertex].subdivisionInfosSmoothAdjVertex1.adjVertexModifier = modifier;
                        break;
                    case 2:
                        component_vertexSubdivisionInfosSmoothAdjVertexs[vertex].subdivisionInfosSmoothAdjVertex2.adjVertexIndex = adjVertex;
                        component_vertexSubdivisionInfosSmoothAdjVertexs[vertex].subdivisionInfosSmoothAdjVertex2.adjVertexModifier = modifier;
                        break;
                    case 3:
                        component_vertexSubdivisionInfosSmoothAdjVertexs[vertex].subdivisionInfosSmoothAdjVertex3.adjVertexIndex = adjVertex;
                        component_vertexSubdivisionInfosSmoothAdjVertexs[vertex].subdivisionInfosSmoothAdjVertex3.adjVertexModifier = modifier;
                        break;
                    default:
                        component_vertexSubdivisionInfosSmoothAdjVertexs[vertex].subdivisionInfosSmoothAdjVertexsExtended[slot - 4].adjVertexIndex = adjVertex;
                        component_vertexSubdivisionInfosSmoothAdjVertexs[vertex].subdivisionInfosSmoothAdjVertexsExtended[slot - 4].adjVertexModifier = modifier;
                        break;
                }
            }
        }

        private sealed partial class ej
        {
            /// <summary>
            /// Public fields with no methods here: parent-component and component arrays,
            /// per-element subdivision index arrays and four Hashtables, all set and read
            /// elsewhere.
            /// </summary>
            public LanlaNor.BaseEdge[] parentComponent_ar_Edges;
            public LanlaNor.BaseVertex[] component_ar_Vertexs;
            public Component parentComponent;
            public bool vertexSymmetrized;
            /// <summary>
            /// System.Collections.Hashtable stores keys and values as object, so reads need casts
            /// and value-type keys or values are boxed.
            /// </summary>
            public Hashtable vertexEdgeTable;
            public LanlaNor.BaseEdge[] component_ar_Edges;
            public Hashtable edgeVertexTable;
            public Vertex.SubdivisionInfo[] component_vertexSubdivisionInfos;
            public int[] component_vertexSubdivisionInfosChildVertexIndex;
            public int[] component_vertexSubdivisionInfosParentVertexIndex;
            public int[] component_vertexSubdivisionInfosTopParentVertexIndex;
            public int[] component_vertexSubdivisionInfosSubVertexIndex;
            public Component.SubdivisionInfosSourceEdgeVertexIndices[] component_vertexSubdivisionInfosSourceEdgeVertexIndices;
            public LanlaNor.BasePolygon[] parentComponent_ar_Polys;
            public Hashtable vertexPolyTable;
            public LanlaNor.BasePolygon[] component_ar_Polys;
            public Hashtable polyVertexTable;
            public Component.SubdivisionInfosSourceVertexVAGIndices[] component_vertexSubdivisionInfosSourceVertexVAGIndices;
            public EdgeModelingAidInfo[] parentComponent_ar_EdgeModelingAidInfos;
            public EdgeModelingAidInfo[] component_ar_EdgeModelingAidInfos;
            public Edge.SubdivisionInfo[] component_edgeSubdivisionInfos;
            public int[] component_edgeSubdivisionInfosParentEdgeIndex;
            public LanlaNor.BaseComponent parentComponent_subdivisionParentComponent;
            public int[] component_edgeSubdivisionInfosTopParentEdgeIndex;
            public Component component;
            public int[] component_edgeSubdivisionInfosSegPosOnTopParentEdge;
            public int[] parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge;
            public int[] polyDividingEdgeIndices;
            public LanlaNor.PolyVertexInfo[] polyVertexInfos;
            public int[] edgePolyDividingEdges;
            public int[] polyDividingPolyIndices;
            public Polygon.SubdivisionInfo[] component_polySubdivisionInfos;
            public int[] component_polySubdivisionInfosParentPolyIndex;
            public int[] component_polySubdivisionInfosTopParentPolyIndex;
        }
    }
}
