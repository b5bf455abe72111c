using System;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{

    public partial class Util
    {
        /// <summary>
        /// Holds the state shared by the parallel passes that refresh the subdivision
        /// information of a component's vertices.  Each pass works on a range of vertices
        /// and only touches a vertex when updateAll is set or the vertex is flagged for update.
        /// </summary>
        private sealed partial class VertexSubdivisionInfoUpdate
        {
            /// <summary>
            /// Returns the index of the edge stored in the given slot of a vertex's edge list.
            /// The first eight slots are stored inline, the rest in the extended array.
            /// </summary>
            private int GetEdgeIndex(int vertexIndex, int slot)
            {
                // Slots 0 to 7 read the inline fields, so slot must be below numEdges for the
                // vertex, or a stale inline value or an out-of-range extended index is read.
                switch (slot)
                {
                    case 0:
                        return component.ar_VertexEdgeInfos[vertexIndex].edge0;
                    case 1:
                        return component.ar_VertexEdgeInfos[vertexIndex].edge1;
                    case 2:
                        return component.ar_VertexEdgeInfos[vertexIndex].edge2;
                    case 3:
                        return component.ar_VertexEdgeInfos[vertexIndex].edge3;
                    case 4:
                        return component.ar_VertexEdgeInfos[vertexIndex].edge4;
                    case 5:
                        return component.ar_VertexEdgeInfos[vertexIndex].edge5;
                    case 6:
                        return component.ar_VertexEdgeInfos[vertexIndex].edge6;
                    case 7:
                        return component.ar_VertexEdgeInfos[vertexIndex].edge7;
                    default:
                        // Slot 8 maps to index 0 of edgesExtended, so a slot at or above 8
                        // requires that array to hold at least numEdges - 8 entries.
                        return component.ar_VertexEdgeInfos[vertexIndex].edgesExtended[slot - 8];
                }
            }

            /// <summary>
            /// Computes the crease weight, crease edge count, open edge flag and adjacent
            /// crease edge flag of every vertex in the range.
            /// </summary>
            /// <param name="range">Item1 is the first vertex, Item2 is one past the last vertex</param>
            /// <param name="loopState"></param>
            internal void UpdateCreaseInfo(Tuple<int, int> range, ParallelLoopState loopState)
            {
                for (int index = range.Item1; index < range.Item2; index++)
                {
                    // Vertices that are not flagged keep their previous crease values when
                    // updateAll is off.
                    if (updateAll || component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag[index])
                    {
                        Vertex vertex = (Vertex)component_ar_Vertexs[index];
                        // Sets the general flags on every vertex this pass refreshes, before any
                        // crease data is read.
                        vertex.generalFlag = true;
                        vertex.generalFlag1 = false;

                        float creaseWeight = 0f;
                        int numberCreaseEdges = 0;
                        bool hasOpenEdges = false;
                        bool hasAdjacentCreaseEdges;
                        int numEdges = component.ar_VertexEdgeInfos[index].numEdges;

                        for (int slot = 0; slot < numEdges; slot++)
                        {
                            int edgeIndex = GetEdgeIndex(index, slot);
                            // Any non-zero weight counts as a crease, including a negative one,
                            // which would then lower the average.
                            if (component.ar_EdgeSubdCreaseValues[edgeIndex].creaseWeight != 0f)
                            {
                                numberCreaseEdges++;
                                creaseWeight += component.ar_EdgeSubdCreaseValues[edgeIndex].creaseWeight;
                            }
                            // An edge with a missing polygon on either side counts as an open
                            // edge; one such edge is enough to set the flag.
                            if (component.ar_EdgeGeometryInfos[edgeIndex].polyA < 0 || component.ar_EdgeGeometryInfos[edgeIndex].polyB < 0)
                            {
                                hasOpenEdges = true;
                            }
                        }

                        //average the weight over the creased edges
                        if (numberCreaseEdges > 0)
                        {
                            // Example: crease weights 2 and 4 on two of five edges give a sum of 6
                            // and an average of 3; uncreased edges do not lower it. With no
                            // creased edge the weight stays 0.
                            creaseWeight *= 1f / numberCreaseEdges;
                        }

                        //two creased edges that border the same polygon make adjacent crease edges
                        hasAdjacentCreaseEdges = false;
                        // Needs at least two creased edges for a pair to exist, which also skips
                        // the quadratic pair search for most vertices.
                        if (numberCreaseEdges > 1)
                        {
                            for (int first = 0; first < numEdges; first++)
                            {
                                int firstEdge = GetEdgeIndex(index, first);
                                if (component.ar_EdgeSubdCreaseValues[firstEdge].creaseWeight != 0f)
                                {
                                    // Starts past the first edge so each pair is tested once and
                                    // no edge is paired with itself.
                                    for (int second = first + 1; second < numEdges; second++)
                                    {
                                        int secondEdge = GetEdgeIndex(index, second);
                                        if (component.ar_EdgeSubdCreaseValues[secondEdge].creaseWeight != 0f)
                                        {
                                            int firstPolyA = component.ar_EdgeGeometryInfos[firstEdge].polyA;
                                            int firstPolyB = component.ar_EdgeGeometryInfos[firstEdge].polyB;
                                            int secondPolyA = component.ar_EdgeGeometryInfos[secondEdge].polyA;
                                            int secondPolyB = component.ar_EdgeGeometryInfos[secondEdge].polyB;

                                            // A negative polygon index marks an open side, so two
                                            // open sides both holding -1 must not count as a
                                            // shared polygon; only the second edge's index is
                                            // checked for that.
                                            if ((secondPolyA > -1 && (secondPolyA == firstPolyA || secondPolyA == firstPolyB)) ||
                                                (secondPolyB > -1 && (secondPolyB == firstPolyA || secondPolyB == firstPolyB)))
                                            {
                                                hasAdjacentCreaseEdges = true;
                                                // One matching pair settles the flag, so both loops
                                                // stop; the outer loop checks the flag below to
                                                // leave as well.
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (hasAdjacentCreaseEdges)
                                {
                                    break;
                                }
                            }
                        }

                        // Each range writes only its own vertex indices, so parallel ranges never
                        // write the same slot of these arrays.
                        component_vertexSubdivisionInfosCreaseWeight[index] = creaseWeight;
                        component_vertexSubdivisionInfosNumberCreaseEdges[index] = numberCreaseEdges;
                        component_vertexSubdivisionInfosHasOpenEdges[index] = hasOpenEdges;
                        component_vertexSubdivisionInfosHasAdjCreaseEdges[index] = hasAdjacentCreaseEdges;
                    }
                }
            }

            /// <summary>
            /// Marks a vertex as lying between crease vertices when at least two of its
            /// neighbouring vertices are creased or themselves lie between crease vertices.
            /// </summary>
            /// <param name="range">Item1 is the first vertex, Item2 is one past the last vertex</param>
            /// <param name="loopState"></param>
            internal void UpdateBetweenCreaseVertices(Tuple<int, int> range, ParallelLoopState loopState)
            {
                for (int index = range.Item1; index < range.Item2; index++)
                {
                    if (updateAll || component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag[index])
                    {
                        bool foundOne = false;
                        bool isBetween = false;

                        for (int slot = 0; slot < component.ar_VertexEdgeInfos[index].numEdges; slot++)
                        {
                            int edgeIndex = GetEdgeIndex(index, slot);
                            // Picks the edge end that is not this vertex; an edge whose two ends
                            // are both this vertex yields the vertex itself as the neighbour.
                            int otherVertex = component.ar_EdgeGeometryInfos[edgeIndex].vertA != index
                                ? component.ar_EdgeGeometryInfos[edgeIndex].vertA
                                : component.ar_EdgeGeometryInfos[edgeIndex].vertB;

                            // Reads the neighbour's flag, which this same pass also writes, so the
                            // caller runs it as a single range in index order and a neighbour
                            // counts only if its flag was already set when it is read. The crease
                            // weight read here was written by UpdateCreaseInfo, so that pass must
                            // finish for all vertices before this one starts.
                            if (component_vertexSubdivisionInfosIsBetweenCreaseVertices[otherVertex] || component_vertexSubdivisionInfosCreaseWeight[otherVertex] != 0f)
                            {
                                // The first creased or between neighbour is only noted; a second
                                // one makes the vertex lie between creases, and the search stops
                                // there.
                                if (!foundOne)
                                {
                                    foundOne = true;
                                }
                                else
                                {
                                    isBetween = true;
                                    break;
                                }
                            }
                        }

                        // Written for every refreshed vertex, so a vertex that no longer has two
                        // such neighbours is cleared back to false.
                        component_vertexSubdivisionInfosIsBetweenCreaseVertices[index] = isBetween;
                    }
                }
            }
        }
    }

}
