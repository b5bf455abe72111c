/*
 * Turns the vertices whose weight is exactly 1.0 into ordered chains of connected edges. Each such
 * vertex is wrapped in a ModelDesigner.FaceCutPointHolder, and two holders are linked when an edge
 * joins their vertices and passes the edge-mode or polygon-mode filter. The resulting graph is
 * walked into holder routes in three passes: chains leaving junctions, then open chains between
 * endpoints, then leftover closed loops. A holder's generalFlag is set once a walk passes through
 * it, and later walks skip holders where it is set. Each holder route is then turned into the
 * edges between consecutive vertices, and closed routes outside both modes are split into runs of
 * boundary and interior edges.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using SlimDX;

using DevExpress.XtraEditors;


namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Returns an ArrayList whose items are ArrayLists of edges, one per route; the two flags
        /// choose which seed-to-seed edges count as connections.
        /// </summary>
        public static ArrayList BuildSelectedVertexConnectionRoute(Component c, bool isInEdgeMode, bool isInPolygonMode)
        {
            ArrayList result = new ArrayList();


            // Maps each seed vertex to its holder, so a neighbour can be tested for being a seed
            // and its holder found in one lookup.
            Hashtable seedVertexHT = new Hashtable();

            foreach (Vertex v in c.ar_Vertexs)
            {
                // The weight must equal 1.0f exactly; vertices with any other weight never enter
                // the graph.
                if (v.weight == 1.0f)
                {
                    ModelDesigner.FaceCutPointHolder fcph = new ModelDesigner.FaceCutPointHolder();
                    fcph.resultVertex = v;
                    result.Add(fcph);
                    seedVertexHT[v] = fcph;
                }
            }

            foreach (ModelDesigner.FaceCutPointHolder v in result)
            {
                foreach (Edge e in BaseVertex.GetEdgeArray(v.resultVertex))
                {
                    BaseVertex vA = BaseEdge.GetVertA(e);
                    BaseVertex vB = BaseEdge.GetVertB(e);
                    // The ends are compared by reference to pick the endpoint that is not the
                    // current seed.
                    BaseVertex otherV = (object)vA != (object)v.resultVertex ? vA : vB;
                    // Neighbours that are not seeds are absent from the table and give null, so
                    // they are never linked.
                    if (seedVertexHT[otherV] != null)
                    {
                        bool selectedAdjEdgeFlag = true;
                        // With neither mode set, selectedAdjEdgeFlag stays true and every edge
                        // between two seeds links them.
                        if (isInEdgeMode)
                        {
                            selectedAdjEdgeFlag = e.selected;
                        }
                        else if (isInPolygonMode)
                        {
                            BasePolygon polyA = BaseEdge.GetPolyA(e);
                            BasePolygon polyB = BaseEdge.GetPolyB(e);
                            if (polyA != null && polyB != null)
                            {
                                // The edge counts only when exactly one side is selected, i.e. it
                                // lies on the border of the selected region; an edge between two
                                // selected faces, or two unselected ones, gives false.
                                selectedAdjEdgeFlag = (polyA.selected && !polyB.selected) || (!polyA.selected && polyB.selected);
                            }
                            else if (polyA != null)
                            {
                                // An edge with only one polygon follows that polygon's selection
                                // state.
                                selectedAdjEdgeFlag = polyA.selected;
                            }
                            else
                            {
                                selectedAdjEdgeFlag = polyB.selected;
                            }
                        }

                        if (selectedAdjEdgeFlag)
                        {
                            // Each passing edge adds one entry, so adjCutPointHolders.Count acts
                            // as the degree in the filtered graph: 1 marks an endpoint, 2 a chain
                            // member, 3 or more a junction.
                            v.adjCutPointHolders.Add(seedVertexHT[otherV]);
                        }
                    }
                }
            }


            // Collects routes as ArrayLists of holders before they are converted to edges.
            ArrayList extractResult = new ArrayList();
            foreach (ModelDesigner.FaceCutPointHolder v in result)
            {
                // First pass: walks start only at junctions, one walk per neighbour.
                if (v.adjCutPointHolders.Count > 2)
                {
                    foreach (ModelDesigner.FaceCutPointHolder adjV in v.adjCutPointHolders)
                    {
                        // A flagged neighbour means its chain was already walked, for example from
                        // the junction at its far end, so it is not walked again.
                        if (!adjV.generalFlag)
                        {

                            ArrayList newRoute = new ArrayList();
                            extractResult.Add(newRoute);

                            ModelDesigner.FaceCutPointHolder prv = v;
                            newRoute.Add(prv);
                            ModelDesigner.FaceCutPointHolder cursor = adjV;
                            while (true)
                            {
                                newRoute.Add(cursor);

                                // Arriving back at the starting junction closes a loop, and the
                                // route then begins and ends with the same holder.
                                if (cursor == v)
                                {
                                    break;
                                }

                                // Junctions are never flagged, so one junction can start or end
                                // several chains.
                                if (cursor.adjCutPointHolders.Count < 3)
                                {
                                    cursor.generalFlag = true;
                                }

                                ModelDesigner.FaceCutPointHolder foundNext = null;
                                // Only a chain member has a unique way forward: the neighbour that
                                // is not prv. With neighbours [A, B] and prv == A, the walk moves
                                // to B.
                                if (cursor.adjCutPointHolders.Count == 2)
                                {
                                    ModelDesigner.FaceCutPointHolder adjV_A = (ModelDesigner.FaceCutPointHolder)cursor.adjCutPointHolders[0];
                                    ModelDesigner.FaceCutPointHolder adjV_B = (ModelDesigner.FaceCutPointHolder)cursor.adjCutPointHolders[1];

                                    foundNext = adjV_A != prv ? adjV_A : adjV_B;
                                }

                                // An endpoint or another junction ends the route, already added as
                                // its last holder.
                                if (foundNext == null)
                                {
                                    break;
                                }

                                prv = cursor;
                                cursor = foundNext;
                            }
                        }
                    }
                }
            }

            // Second pass: open chains whose ends are both endpoints, none of which the first pass
            // reached.
            foreach (ModelDesigner.FaceCutPointHolder v in result)
            {
                if (!v.generalFlag && (v.adjCutPointHolders.Count == 1))
                {
                    ArrayList newRoute = new ArrayList();
                    extractResult.Add(newRoute);

                    ModelDesigner.FaceCutPointHolder prv = v;
                    newRoute.Add(prv);

                    // An endpoint has exactly one neighbour, so the walk has only one direction to
                    // take.
                    ModelDesigner.FaceCutPointHolder cursor = (ModelDesigner.FaceCutPointHolder)v.adjCutPointHolders[0];

                    while (true)
                    {
                        // Flagging every visited holder, including the far endpoint, stops the
                        // same chain from being walked again backwards from that end.
                        cursor.generalFlag = true;
                        newRoute.Add(cursor);

                        if (cursor == v)
                        {
                            break;
                        }

                        ModelDesigner.FaceCutPointHolder foundNext = null;
                        if (cursor.adjCutPointHolders.Count == 2)
                        {
                            ModelDesigner.FaceCutPointHolder adjV_A = (ModelDesigner.FaceCutPointHolder)cursor.adjCutPointHolders[0];
                            ModelDesigner.FaceCutPointHolder adjV_B = (ModelDesigner.FaceCutPointHolder)cursor.adjCutPointHolders[1];

                            foundNext = adjV_A != prv ? adjV_A : adjV_B;
                        }

                        if (foundNext == null)
                        {
                            break;
                        }

                        prv = cursor;
                        cursor = foundNext;
                    }
                }
            }

            // Third pass: any degree-2 holder still unflagged lies on a loop with no junction or
            // endpoint, since the earlier passes flagged every chain member they walked through.
            foreach (ModelDesigner.FaceCutPointHolder v in result)
            {
                if (!v.generalFlag && (v.adjCutPointHolders.Count == 2))
                {
                    ArrayList newRoute = new ArrayList();
                    extractResult.Add(newRoute);

                    ModelDesigner.FaceCutPointHolder prv = v;
                    newRoute.Add(prv);

                    ModelDesigner.FaceCutPointHolder cursor = (ModelDesigner.FaceCutPointHolder)v.adjCutPointHolders[0];

                    while (true)
                    {
                        cursor.generalFlag = true;
                        newRoute.Add(cursor);

                        // The loop closes when the walk returns to v, so v is both the first and
                        // last item of the route.
                        if (cursor == v)
                        {
                            break;
                        }

                        ModelDesigner.FaceCutPointHolder foundNext = null;
                        if (cursor.adjCutPointHolders.Count == 2)
                        {
                            ModelDesigner.FaceCutPointHolder adjV_A = (ModelDesigner.FaceCutPointHolder)cursor.adjCutPointHolders[0];
                            ModelDesigner.FaceCutPointHolder adjV_B = (ModelDesigner.FaceCutPointHolder)cursor.adjCutPointHolders[1];

                            foundNext = adjV_A != prv ? adjV_A : adjV_B;
                        }

                        if (foundNext == null)
                        {
                            break;
                        }

                        prv = cursor;
                        cursor = foundNext;
                    }
                }
            }


            // The result, one ArrayList of edges per accepted route.
            ArrayList edgeRoutes = new ArrayList();
            foreach (ArrayList route in extractResult)
            {
                // Three holders give at least two edges; shorter routes, such as a single edge
                // running directly between two junctions, are dropped.
                if (route.Count >= 3)
                {
                    ArrayList edgeRoute = new ArrayList();
                    bool pathExtractSuccessFlag = true;
                    for (int i = 0; i < (route.Count - 1); i++)
                    {
                        ModelDesigner.FaceCutPointHolder t_0 = (ModelDesigner.FaceCutPointHolder)route[i];
                        ModelDesigner.FaceCutPointHolder t_1 = (ModelDesigner.FaceCutPointHolder)route[i + 1];
                        // The connecting edge is looked up again among t_0's edges by comparing
                        // vertex references with t_1's vertex.
                        BaseEdge[] edgeArray = BaseVertex.GetEdgeArray(t_0.resultVertex);

                        BaseEdge foundE = null;
                        foreach (BaseEdge e in edgeArray)
                        {
                            if (((object)BaseEdge.GetVertA(e) == (object)t_1.resultVertex) || ((object)BaseEdge.GetVertB(e) == (object)t_1.resultVertex))
                            {
                                foundE = e;
                                break;
                            }
                        }
                        // If any consecutive pair has no connecting edge, the whole route is
                        // discarded rather than kept with a gap.
                        if (foundE == null)
                        {
                            pathExtractSuccessFlag = false;
                            break;
                        }
                        edgeRoute.Add(foundE);
                    }

                    if (pathExtractSuccessFlag)
                    {
                        bool possibleToAddFlag = false;
                        // Splitting applies only to closed routes and only when neither mode is
                        // active; every other route is added whole below.
                        if (!isInEdgeMode && !isInPolygonMode && (route[0] == route[route.Count - 1]))
                        {
                            bool BF_1 = false;
                            bool BF_2 = false;
                            foreach (Edge e in edgeRoute)
                            {
                                // An edge missing a polygon on either side is a boundary edge;
                                // BF_1 records that boundary edges occur and BF_2 that interior
                                // edges occur.
                                if ((BaseEdge.GetPolyA(e) == null) || (BaseEdge.GetPolyB(e) == null))
                                {
                                    BF_1 = true;
                                }
                                else
                                {
                                    BF_2 = true;
                                }
                            }

                            // Only loops that mix boundary and interior edges are split.
                            if (BF_1 && BF_2)
                            {
                                // Finds the first index whose edge differs in kind from the one
                                // before it, so splitting can start at a kind change instead of in
                                // the middle of a run.
                                int animateStandbyIdx = -1;
                                for (int eachItemIdx = 1; eachItemIdx < edgeRoute.Count; eachItemIdx++)
                                {
                                    Edge e = (Edge)edgeRoute[eachItemIdx - 1];
                                    Edge nextE = (Edge)edgeRoute[eachItemIdx];

                                    bool bf = (BaseEdge.GetPolyA(e) == null) || (BaseEdge.GetPolyB(e) == null);
                                    bool nextBf = (BaseEdge.GetPolyA(nextE) == null) || (BaseEdge.GetPolyB(nextE) == null);
                                    if (bf != nextBf)
                                    {
                                        animateStandbyIdx = eachItemIdx;
                                        break;
                                    }
                                }

                                if (animateStandbyIdx != -1)
                                {
                                    ArrayList animatePathEdgeRouteGroup = new ArrayList();

                                    ArrayList animatePathEdgeRoute = new ArrayList();
                                    Edge prevE = null;
                                    bool prevE_bf = false;
                                    for (int eachItemIdx = 0; eachItemIdx < edgeRoute.Count; eachItemIdx++)
                                    {
                                        // Reads the loop rotated to start at that index. For kinds
                                        // B B I I I B the change is at index 2, giving I I I B B B
                                        // and the runs [I I I] and [B B B]; starting at 0 would
                                        // break the boundary run across the wrap into B B and B.
                                        Edge e = (Edge)edgeRoute[(eachItemIdx + animateStandbyIdx) % edgeRoute.Count];
                                        bool bf = (BaseEdge.GetPolyA(e) == null) || (BaseEdge.GetPolyB(e) == null);
                                        if (prevE == null)
                                        {
                                            animatePathEdgeRoute.Add(e);
                                        }
                                        else if (bf == prevE_bf)
                                        {
                                            animatePathEdgeRoute.Add(e);
                                        }
                                        else
                                        {
                                            // A change of kind closes the current run and starts a
                                            // new one with this edge.
                                            if (animatePathEdgeRoute.Count > 0)
                                            {
                                                animatePathEdgeRouteGroup.Add(animatePathEdgeRoute);
                                            }
                                            animatePathEdgeRoute = new ArrayList();
                                            animatePathEdgeRoute.Add(e);
                                        }
                                        prevE = e;
                                        prevE_bf = bf;
                                    }
                                    if (animatePathEdgeRoute.Count > 0)
                                    {
                                        animatePathEdgeRouteGroup.Add(animatePathEdgeRoute);
                                    }

                                    if (animatePathEdgeRouteGroup.Count > 0)
                                    {
                                        possibleToAddFlag = true;
                                        foreach (ArrayList aer in animatePathEdgeRouteGroup)
                                        {
                                            // Runs of a single edge are left out of the result.
                                            if (aer.Count > 1)
                                            {
                                                edgeRoutes.Add(aer);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Routes that were not split, including open routes, single-kind loops and
                        // routes built in edge or polygon mode, are added as one edge list.
                        if (!possibleToAddFlag)
                        {
                            edgeRoutes.Add(edgeRoute);
                        }
                    }
                }
            }

            // Seeds with no links appear in no route and add nothing to the result.
            return edgeRoutes;
        }
    }
}
