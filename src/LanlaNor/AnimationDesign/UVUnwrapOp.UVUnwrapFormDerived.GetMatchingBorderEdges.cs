/*
 * Collects the run of border edges that the island of iniEdge shares with matchingIsland, walking
 * outward from iniEdge. Each step moves to the single neighbouring border edge whose polygon edge
 * also appears in matchingIsland, next to the matched edge reached so far. Each walk runs on two
 * tracks in lockstep: one edge chain in this island and the matching chain in the other. The walk
 * goes one way from iniEdge, then the other, and the result holds only this island's edges.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Matrix = SlimDX.Matrix;
using Vector3 = SlimDX.Vector3;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        #region Inner Classes

        partial class UVUnwrapFormDerived : UVUnwrapForm
        {
            /// <summary>
            /// Returns UVEdge items from iniEdge's island, never matchingIsland's, with iniEdge
            /// itself left out: first those reached through vertB in walk order, then those reached
            /// through vertA.
            /// </summary>
            System.Collections.ArrayList GetMatchingBorderEdges(UVEdge iniEdge, UVIsland matchingIsland, UVEdge iniEdge_Match)
            {
                System.Collections.ArrayList edges = new System.Collections.ArrayList();

                // Pass 0 leaves through vertB and pass 1 through vertA; each pass restarts at
                // iniEdge and its match.
                for (int x = 0; x < 2; x++)
                {
                    UVEdge currentEdge = iniEdge;
                    UVVertex currentVert = x == 0 ? iniEdge.vertB : iniEdge.vertA;

                    UVEdge currentEdge_Match = iniEdge_Match;

                    bool workToDo = true;
                    while (workToDo)
                    {
                        UVEdge nextEdge = null;
                        UVEdge nextEdge_Match = null;

                        // A candidate must be a polygon edge other than the one just walked, with
                        // a missing face, which puts it on the island border.
                        foreach (UVEdge uvEdge in currentVert.uvEdges)
                        {
                            if (uvEdge.isPolygonEdge == true)
                            {
                                if (uvEdge != currentEdge)
                                {
                                    if (uvEdge.faceA == null || uvEdge.faceB == null)
                                    {
                                        UVEdge matchEd = null;

                                        foreach (UVEdge muvEdge in matchingIsland.uvEdges)
                                        {
                                            // Requiring a shared vertex with currentEdge_Match
                                            // keeps the matched chain contiguous in the other
                                            // island; the first such edge is taken.
                                            if (muvEdge.polyEdge == uvEdge.polyEdge)
                                            {
                                                if (muvEdge.vertA == currentEdge_Match.vertA ||
                                                    muvEdge.vertA == currentEdge_Match.vertB ||
                                                    muvEdge.vertB == currentEdge_Match.vertA ||
                                                    muvEdge.vertB == currentEdge_Match.vertB)
                                                {
                                                    matchEd = muvEdge;
                                                    break;
                                                }
                                            }
                                        }
                                        if (matchEd != null)
                                        {
                                            //found the only candidate since polygon edges
                                            //can only be connected to 2 uvedges
                                            if (nextEdge == null)
                                            {
                                                // A second qualifying edge at this vertex clears
                                                // nextEdge and leaves the scan, so a fork ends this
                                                // direction instead of picking a side.
                                                nextEdge = uvEdge;
                                                nextEdge_Match = matchEd;
                                            }
                                            else
                                            {
                                                //quit
                                                nextEdge = null;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        //terminate if already added...this must be a loop
                        //without an ending or.....will add duplicates
                        if (nextEdge == null || nextEdge == iniEdge || edges.Contains(nextEdge))
                        {
                            // Stops at a dead end, a branch, the starting edge, or an edge already
                            // collected. Reaching the starting edge ends a closed loop; the last
                            // case keeps the second pass from re-adding the first pass's edges.
                            workToDo = false;
                            break;
                        }
                        else
                        {
                            edges.Add(nextEdge);
                            currentEdge = nextEdge;
                            // Steps to the far end of the new edge: if currentVert is P and
                            // nextEdge joins P and Q, the walk continues from Q.
                            currentVert = nextEdge.vertA != currentVert ? nextEdge.vertA : nextEdge.vertB;
                            // Carrying the match forward makes the next vertex test run against
                            // the newest matched edge.
                            currentEdge_Match = nextEdge_Match;
                        }
                    }
                }
                // The list is empty when neither end of iniEdge has exactly one matched border
                // neighbour.
                return edges;
            }
        }

        #endregion //Inner Classes
    }
}
