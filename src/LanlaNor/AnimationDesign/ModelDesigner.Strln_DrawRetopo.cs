/*
 * Rebuilds the edge and point bookkeeping of a network of polygon holders, then closes edges that
 * have fewer than two holders by building new holders around them. FixMissingPolyHolders first
 * cuts polyEdges down to the edges some holder lists, links each edge to its holders through phA
 * and phB, and registers every kept edge with its two end points. It then runs passes until one
 * builds nothing. Each pass tries to close each open edge with a triangle, a quad or a shape
 * anchored on points from GetAdjVertexSnapFinalPoint, then grows two chains of open edges out from
 * each unsnapped open point until they can be joined into one loop. The holders it builds list
 * their points in loop order, with edge i joining point i to point i+1 and any last edge running
 * back to the first point, and every new edge is added to polyEdges, openEdges and its end points'
 * tables so later searches reuse it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;


using DevExpress.XtraBars;
using System.Security.Policy;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo : StrLn_BuiltInTool
        {
             
            /// <summary>
            /// Takes every final point and the current edges and holders, and returns its results
            /// through the lists: polyEdges is replaced by a rebuilt list and new holders are
            /// appended to polyHolders. Because polyEdges is passed by ref, the caller's variable
            /// ends up on the new list, while any other reference to the old list keeps the old
            /// contents. Point adjacency (adjPts) is read but never rebuilt here, so it must
            /// already hold each point's neighbours before the call.
            /// </summary>
            private void FixMissingPolyHolders(ArrayList finalPts, ref ArrayList polyEdges, ref ArrayList polyHolders)
            {
                //set general flags for all poly edges
                foreach (PolyHolder ph in polyHolders)
                {
                    foreach (PolyEdge polyEdge in ph.polyEdges)
                    {
                        // generalFlag serves as a "not yet collected" mark for the next loop, so
                        // it is first set on every edge a holder lists, because its earlier value
                        // is unknown.
                        polyEdge.generalFlag = true;
                    }
                }
                // Collects each listed edge once, in first-seen order, clearing its flag on the
                // first visit. An edge listed by two holders, say H1 then H2, is added while H1 is
                // scanned and skipped when H2 reaches it.
                ArrayList edgeHolder = new ArrayList();
                foreach (PolyHolder ph in polyHolders)
                {
                    foreach (PolyEdge polyEdge in ph.polyEdges)
                    {
                        if (polyEdge.generalFlag)
                        {
                            polyEdge.generalFlag = false;
                            edgeHolder.Add(polyEdge);
                        }
                    }
                }
                // From here on polyEdges holds only edges that some holder lists; edges no holder
                // lists drop out of the network.
                polyEdges = edgeHolder;

                // Holder links are cleared and then recounted from the holders, so stale links
                // from earlier edits do not survive.
                foreach (PolyEdge polyEdge in polyEdges)
                {
                    polyEdge.phA = null;
                    polyEdge.phB = null;
                }
                // The first holder that lists an edge becomes its phA and the next one its phB.
                // With holders H1 and H2 both listing edge E, E ends up with phA = H1 and phB =
                // H2; an edge listed by just one holder keeps phB null and counts as open below.
                foreach (PolyHolder ph in polyHolders)
                {
                    foreach (PolyEdge polyEdge in ph.polyEdges)
                    {
                        if(polyEdge.phA == null)
                        {
                            polyEdge.phA = ph;
                        }
                        else
                        {
                            polyEdge.phB = ph;
                        }
                    }
                }

                // Each point's edge list and lookup tables are emptied before re-registration, so
                // edges dropped above no longer show up in any point's tables.
                foreach (FinalPoint fp in finalPts)
                {
                    if (fp.polyEdges != null)
                    {
                        fp.polyEdges.Clear();
                    }
                    // The two tables are created and cleared as a pair; clearing tb_fpAdj_edge
                    // whenever tb_edge_fpAdj exists relies on that pairing.
                    if (fp.tb_edge_fpAdj != null)
                    {
                        fp.tb_edge_fpAdj.Clear();
                        fp.tb_fpAdj_edge.Clear();
                    }
                    else
                    {
                        fp.tb_edge_fpAdj = new Hashtable();
                        fp.tb_fpAdj_edge = new Hashtable();
                    }
                }
                // Registers each kept edge at both ends. Later steps index tb_fpAdj_edge by a
                // neighbouring point to find the edge that already joins the two points.
                foreach (PolyEdge polyEdge in polyEdges)
                {
                    polyEdge.fpA.AddEdge(polyEdge);
                    polyEdge.fpB.AddEdge(polyEdge);
                }
             
                // An edge is open while it has fewer than two holders. This list only grows during
                // the passes and closed edges are never taken out of it, so each entry is checked
                // again before use.
                ArrayList openEdges = new ArrayList();
                foreach (PolyEdge polyEdge in polyEdges)
                {
                    if(polyEdge.phA== null || polyEdge.phB == null)
                    {
                        openEdges.Add(polyEdge);
                    }
                }
                // Open points are gathered once, before any pass, and are not gathered again as
                // new holders are added.
                ArrayList openPoints = new ArrayList();
                foreach (FinalPoint fp in finalPts)
                {
                    if (fp.IsOpenPoint)
                        openPoints.Add(fp);
                }
                //fix open edges
                bool madeChange;
                // Each pass may add holders and edges that make new closings possible, so passes
                // repeat until a whole pass builds nothing.
                do
                {
                    madeChange = false;
                    // openEdges gets new edges during the pass, and an ArrayList enumerator throws
                    // InvalidOperationException if its list changes during a foreach, so the pass
                    // walks a copy.
                    ArrayList list = new ArrayList();
                    foreach (PolyEdge polyEdge in openEdges)
                    {
                        list.Add(polyEdge);
                    }
                    foreach (PolyEdge polyEdge in list)
                    {
                        // An earlier holder built in this pass may already have given this edge
                        // its second holder, so the open test is repeated.
                        if(polyEdge.phA== null || polyEdge.phB == null)
                        {
                            //check for outside ends.
                            ArrayList ptList = new ArrayList();
                            ArrayList edgeList = new ArrayList();
                            // A fresh holder is made for each candidate edge but is only kept when
                            // one of the searches below fills ptList; new edges receive it in
                            // their constructor.
                            PolyHolder ph = new PolyHolder();

                            FinalPoint fpA = polyEdge.fpA;
                            FinalPoint fpB = polyEdge.fpB;

                            //both ends are not snapped
                            if (fpA.vertexSnap == null && fpB.vertexSnap == null)
                            {
                                // Triangle search for an edge whose ends are both unsnapped: find
                                // a neighbour shared by fpA and fpB, reached over edges that
                                // IsClosedEdge does not report and that is itself an open point.
                                // The ptList checks at the top of both loops stop the scan as soon
                                // as one triangle is found.
                                foreach (FinalPoint adjA in fpA.adjPts)
                                {
                                    if(ptList.Count>0)
                                    {
                                        break;
                                    }
                                    // Skipping fpB (and fpA in the inner loop) stops the edge
                                    // itself from being taken as one of the triangle's other
                                    // sides.
                                    if (adjA != fpB)
                                    {
                                        if (!FinalPoint.IsClosedEdge(fpA, adjA))
                                        {
                                            foreach (FinalPoint adjB in fpB.adjPts)
                                            {
                                                if (ptList.Count > 0)
                                                {
                                                    break;
                                                }
                                                if (adjB != fpA)
                                                {
                                                    if (!FinalPoint.IsClosedEdge(fpB, adjB))
                                                    {
                                                        // adjB equal to adjA means the point borders both
                                                        // ends, so fpA, fpB and it form a triangle.
                                                        if (adjB == adjA && adjB.IsOpenPoint)
                                                        {
                                                            // Points go in loop order fpA, fpB, adjA, and edges
                                                            // in the same order: the open edge (fpA to fpB),
                                                            // then fpB to adjA, then adjA back to fpA.
                                                            ptList.Add(fpA);
                                                            ptList.Add(fpB);
                                                            ptList.Add(adjA);
                                                            edgeList.Add(polyEdge);
                                                            // An edge between fpB and the shared point is reused
                                                            // if the point tables already hold one; otherwise a
                                                            // new one is made.
                                                            if (fpB.tb_fpAdj_edge != null && fpB.tb_fpAdj_edge[adjB] != null)
                                                            {
                                                                PolyEdge oldEdge = (PolyEdge)(fpB.tb_fpAdj_edge[adjB]);
                                                                edgeList.Add(oldEdge);
                                                            }
                                                            else
                                                            {
                                                                // A new edge is also added to openEdges so a later
                                                                // pass can give it a second holder, and to polyEdges
                                                                // so it stays in the network.
                                                                PolyEdge newEdge = new PolyEdge(fpB, adjB, ph);
                                                                openEdges.Add(newEdge);
                                                                edgeList.Add(newEdge);
                                                                polyEdges.Add(newEdge);

                                                                // Registering the new edge at both ends lets later
                                                                // lookups in this pass find it instead of making a
                                                                // second edge between the same two points.
                                                                fpB.AddEdge(newEdge);
                                                                adjB.AddEdge(newEdge);
                                                            }
                                                            // The closing side fpA to adjA is found or made the
                                                            // same way. The break leaves the fpB loop, and the
                                                            // outer loop then stops on its ptList check.
                                                            if (fpA.tb_fpAdj_edge != null && fpA.tb_fpAdj_edge[adjA] != null)
                                                            {
                                                                PolyEdge oldEdge = (PolyEdge)(fpA.tb_fpAdj_edge[adjA]);
                                                                edgeList.Add(oldEdge);
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                PolyEdge newEdge = new PolyEdge(fpA, adjA, ph);
                                                                openEdges.Add(newEdge);
                                                                edgeList.Add(newEdge);
                                                                polyEdges.Add(newEdge);

                                                                fpA.AddEdge(newEdge);
                                                                adjA.AddEdge(newEdge);
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Quad search, run only when no triangle was found: fpA's open
                                // neighbour adjA and fpB's open neighbour adjB must themselves be
                                // neighbours, giving the four-point loop fpA, fpB, adjB, adjA.
                                if(ptList.Count==0)
                                {
                                    foreach(FinalPoint adjA in fpA.adjPts)
                                    {
                                        if(ptList.Count>0)
                                        {
                                            break;
                                        }
                                        if(!FinalPoint.IsClosedEdge(fpA,adjA))
                                        {
                                            if (adjA != fpB)
                                            {
                                                if (adjA.IsOpenPoint)
                                                {
                                                    foreach (FinalPoint adjB in fpB.adjPts)
                                                    {
                                                        if (ptList.Count > 0)
                                                        {
                                                            break;
                                                        }
                                                        if (!FinalPoint.IsClosedEdge(fpB, adjB))
                                                        {
                                                            if (adjB != fpA)
                                                            {
                                                                if (adjB.IsOpenPoint)
                                                                {
                                                                    // Checks that adjB appears among adjA's neighbours
                                                                    // over an edge IsClosedEdge does not report; a match
                                                                    // closes the quad.
                                                                    foreach (FinalPoint adjB2 in adjA.adjPts)
                                                                    {
                                                                        if (!FinalPoint.IsClosedEdge(adjA, adjB2))
                                                                        {
                                                                            if (adjB == adjB2)
                                                                            {
                                                                                // Example: edge A to B, with A next to D, B next to
                                                                                // C and C next to D, gives points A, B, C, D and
                                                                                // edges A to B (the open edge), B to C, D to C and A
                                                                                // to D, each found in the tables or made new.
                                                                                ptList.Add(fpA);
                                                                                ptList.Add(fpB);
                                                                                ptList.Add(adjB);
                                                                                ptList.Add(adjA);
                                                                                edgeList.Add(polyEdge);
                                                                                //fpB + adjB
                                                                                if (fpB.tb_fpAdj_edge != null && fpB.tb_fpAdj_edge[adjB] != null)
                                                                                {
                                                                                    PolyEdge oldEdge = (PolyEdge)(fpB.tb_fpAdj_edge[adjB]);
                                                                                    edgeList.Add(oldEdge);
                                                                                }
                                                                                else
                                                                                {
                                                                                    PolyEdge newEdge = new PolyEdge(fpB, adjB, ph);
                                                                                    openEdges.Add(newEdge);
                                                                                    edgeList.Add(newEdge);
                                                                                    polyEdges.Add(newEdge);

                                                                                    fpB.AddEdge(newEdge);
                                                                                    adjB.AddEdge(newEdge);
                                                                                }

                                                                                //adjA + adjB2
                                                                                if (adjA.tb_fpAdj_edge != null && adjA.tb_fpAdj_edge[adjB2] != null)
                                                                                {
                                                                                    PolyEdge oldEdge = (PolyEdge)(adjA.tb_fpAdj_edge[adjB2]);
                                                                                    edgeList.Add(oldEdge);
                                                                                }
                                                                                else
                                                                                {
                                                                                    PolyEdge newEdge = new PolyEdge(adjA, adjB2, ph);
                                                                                    openEdges.Add(newEdge);
                                                                                    edgeList.Add(newEdge);
                                                                                    polyEdges.Add(newEdge);

                                                                                    adjA.AddEdge(newEdge);
                                                                                    adjB2.AddEdge(newEdge);
                                                                                }

                                                                                //fpA + adjA
                                                                                if (fpA.tb_fpAdj_edge != null && fpA.tb_fpAdj_edge[adjA] != null)
                                                                                {
                                                                                    PolyEdge oldEdge = (PolyEdge)(fpA.tb_fpAdj_edge[adjA]);
                                                                                    edgeList.Add(oldEdge);
                                                                                    break;
                                                                                }
                                                                                else
                                                                                {
                                                                                    PolyEdge newEdge = new PolyEdge(fpA, adjA, ph);
                                                                                    openEdges.Add(newEdge);
                                                                                    edgeList.Add(newEdge);
                                                                                    polyEdges.Add(newEdge);

                                                                                    fpA.AddEdge(newEdge);
                                                                                    adjA.AddEdge(newEdge);
                                                                                    break;
                                                                                }                                                                          
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                    }
                                                }                                           
                                            }                                       
                                        }
                                    }
                                }
                                // Fallback for an edge with two unsnapped ends and no triangle or
                                // quad: look for an anchor point next to each end.
                                if (ptList.Count == 0)
                                {
                                    FinalPoint vertexSnapAdj = null;
                                    FinalPoint vertexSnapAdjB = null;
                                    //add test for 4 continues open pts, use last two pts as holder for poly
                                    for (int i = 0; i < 2; i++)
                                    {
                                        // Round 0 asks for an anchor next to fpA with fpB as the
                                        // other point, and round 1 asks for one next to fpB with
                                        // fpA as the other point. Throughout this method, the
                                        // point GetAdjVertexSnapFinalPoint returns is joined by a
                                        // new edge to its first argument.
                                        FinalPoint ptA = i == 0 ? fpA : fpB;
                                        FinalPoint ptB = i == 0 ? fpB : fpA;
                                        FinalPoint adjPt = FinalPoint.GetAdjVertexSnapFinalPoint(ptA, ptB);
                                        if (adjPt != null)
                                        {
                                            if (i == 0)
                                            {
                                                vertexSnapAdj = adjPt;
                                            }
                                            else
                                            {
                                                vertexSnapAdjB = adjPt;
                                            }
                                        }
                                    }
                                    // Both ends need an anchor; with only one, nothing is built
                                    // for this edge in this branch.
                                    if (vertexSnapAdj != null && vertexSnapAdjB != null)
                                    {
                                        // Different anchors give four points vertexSnapAdjB, fpB,
                                        // fpA, vertexSnapAdj but only three edges: no edge between
                                        // the two anchors is made or listed.
                                        if (vertexSnapAdj != vertexSnapAdjB)
                                        {
                                            ptList.Add(vertexSnapAdjB);
                                            ptList.Add(fpB);
                                            ptList.Add(fpA);
                                            ptList.Add(vertexSnapAdj);
                                            // These anchor edges are always created new; no lookup
                                            // for an existing edge between the pair is made here.
                                            PolyEdge newEdge = new PolyEdge(vertexSnapAdjB, fpB, ph);
                                            openEdges.Add(newEdge);
                                            edgeList.Add(newEdge);
                                            polyEdges.Add(newEdge);

                                            edgeList.Add(polyEdge);
                                      
                                            PolyEdge newEdgeB = new PolyEdge(vertexSnapAdj, fpA, ph);
                                            openEdges.Add(newEdgeB);
                                            edgeList.Add(newEdgeB);
                                            polyEdges.Add(newEdgeB);
                                            // The open edge's free holder slot is filled now and
                                            // phA is set on both new edges, so the linking loop
                                            // during finalisation skips all three.
                                            if (polyEdge.phA == null)
                                            {
                                                polyEdge.phA = ph;
                                            }
                                            else
                                            {
                                                polyEdge.phB = ph;
                                            }
                                            newEdge.phA = ph;
                                            newEdgeB.phA = ph;

                                            vertexSnapAdjB.AddEdge(newEdge);
                                            fpB.AddEdge(newEdge);

                                            vertexSnapAdj.AddEdge(newEdgeB);
                                            fpA.AddEdge(newEdgeB);
                                        }
                                        else
                                        {
                                            // When both ends share one anchor, the holder is the
                                            // triangle anchor, fpB, fpA, closed by three edges:
                                            // anchor to fpB, fpB to fpA and anchor to fpA.
                                            ptList.Add(vertexSnapAdjB);
                                            ptList.Add(fpB);
                                            ptList.Add(fpA);       
                                            PolyEdge newEdge = new PolyEdge(vertexSnapAdjB, fpB, ph);
                                            openEdges.Add(newEdge);
                                            edgeList.Add(newEdge);
                                            polyEdges.Add(newEdge);

                                            edgeList.Add(polyEdge);

                                            // vertexSnapAdj equals vertexSnapAdjB in this branch,
                                            // so this edge runs from the shared anchor to fpA.
                                            PolyEdge newEdgeB = new PolyEdge(vertexSnapAdj, fpA, ph);
                                            openEdges.Add(newEdgeB);
                                            edgeList.Add(newEdgeB);
                                            polyEdges.Add(newEdgeB);
                                            if (polyEdge.phA == null)
                                            {
                                                polyEdge.phA = ph;
                                            }
                                            else
                                            {
                                                polyEdge.phB = ph;
                                            }
                                            newEdge.phA = ph;
                                            newEdgeB.phA = ph;

                                            vertexSnapAdjB.AddEdge(newEdge);
                                            fpB.AddEdge(newEdge);

                                            vertexSnapAdj.AddEdge(newEdgeB);
                                            fpA.AddEdge(newEdgeB);

                                        }
                                    }

                                }
                            }
                            //create open pt anchors
                            else if(fpA.vertexSnap==null && fpB.vertexSnap != null)
                            {
                                // Only fpB is snapped: an anchor next to fpA gives the triangle
                                // fpB, fpA, anchor with two listed edges, the open edge and the
                                // new anchor to fpA edge. When both ends are snapped none of these
                                // branches applies and the edge stays open.
                                FinalPoint vertexSnapAdj = FinalPoint.GetAdjVertexSnapFinalPoint(fpA, fpB);
                                if(vertexSnapAdj!=null)
                                {
                                    ptList.Add(fpB);
                                    ptList.Add(fpA);
                                    ptList.Add(vertexSnapAdj);
                                    edgeList.Add(polyEdge);
                                    PolyEdge newEdge = new PolyEdge(vertexSnapAdj, fpA, ph);
                                    openEdges.Add(newEdge);
                                    edgeList.Add(newEdge);
                                    polyEdges.Add(newEdge);
                                    if (polyEdge.phA == null)
                                    {
                                        polyEdge.phA = ph;
                                    }
                                    else
                                    {
                                        polyEdge.phB = ph;
                                    }
                                    newEdge.phA = ph;
                                    vertexSnapAdj.AddEdge(newEdge);
                                    fpA.AddEdge(newEdge);
                                }
                            }
                            else if (fpA.vertexSnap != null && fpB.vertexSnap == null)
                            {
                                // Mirror case with only fpA snapped: the anchor is sought next to
                                // fpB, and the holder is anchor, fpB, fpA with edges anchor to fpB
                                // and the open edge.
                                FinalPoint vertexSnapAdj = FinalPoint.GetAdjVertexSnapFinalPoint(fpB, fpA);
                                if (vertexSnapAdj != null)
                                {
                                    ptList.Add(vertexSnapAdj);
                                    ptList.Add(fpB);
                                    ptList.Add(fpA);
                                    PolyEdge newEdge = new PolyEdge(vertexSnapAdj, fpB, ph);
                                    openEdges.Add(newEdge);
                                    edgeList.Add(newEdge);
                                    polyEdges.Add(newEdge);

                                    edgeList.Add(polyEdge);
                                    if (polyEdge.phA == null)
                                    {
                                        polyEdge.phA = ph;
                                    }
                                    else
                                    {
                                        polyEdge.phB = ph;
                                    }
                                    newEdge.phA = ph;
                                    vertexSnapAdj.AddEdge(newEdge);
                                    fpB.AddEdge(newEdge);
                                }
                            }
                            //finalize poly edge building
                            if (ptList.Count > 0)
                            {
                                // The point list becomes the holder's polygon and the edge list is
                                // copied into an array in the same order.
                                ph.polyPts = ptList;
                                PolyEdge[] pEdges = new PolyEdge[edgeList.Count];
                                for(int i = 0; i < edgeList.Count; i++)
                                {
                                    pEdges[i] = (PolyEdge)edgeList[i];
                                }
                                ph.polyEdges = pEdges;
                                // polyHolders is not being enumerated in this loop, so the new
                                // holder can be appended right away and takes part in later
                                // passes.
                                polyHolders.Add(ph);
                                // Every listed edge not yet linked to this holder takes it in its
                                // free slot: an edge reused from the tables with phA already set,
                                // say to H1, gets phB = ph, while a new edge with no links gets
                                // phA = ph.
                                foreach (PolyEdge pEdge in ph.polyEdges)
                                {
                                    if (pEdge.phA != ph && pEdge.phB != ph)
                                    {
                                        if (pEdge.phA == null)
                                        {
                                            pEdge.phA = ph;
                                        }
                                        else
                                        {
                                            pEdge.phB = ph;
                                        }
                                    }
                                }
                                // Any holder built in this pass requests one more pass.
                                madeChange = true;
                            }      
                        }
                    }
                    //stitch up the end holders to create widgets
                    foreach (FinalPoint p in openPoints)
                    {
                        // Second stage of each pass: build one holder for each unsnapped open
                        // point p by growing two chains of points out along its two open edges
                        // until the chains can be joined.
                        if(p.vertexSnap == null)
                        {
                            PolyEdge pOpenEdge, pOpenEdgeB;
                            FinalPoint firstOpenPoint, otherOpenPoint;
                            // The code pairs the first out edge with the first out point and the
                            // second with the second; stitching only starts when all four outputs
                            // are set.
                            FinalPoint.GetSinglelOpenInfo(p, out pOpenEdge, out pOpenEdgeB, out firstOpenPoint, out otherOpenPoint);
                            if (pOpenEdge != null && pOpenEdgeB != null && firstOpenPoint != null && otherOpenPoint != null)
                            {
                                // Chain A starts at p and goes to firstOpenPoint, chain B starts
                                // at p and goes to otherOpenPoint. In each chain, edge i joins
                                // points i and i+1, so a chain has one fewer edge than points.
                                ArrayList polyPts = new ArrayList();
                                polyPts.Add(p);
                                polyPts.Add(firstOpenPoint);

                                ArrayList polyPtsB = new ArrayList();
                                polyPtsB.Add(p);
                                polyPtsB.Add(otherOpenPoint);

                                ArrayList edgesA = new ArrayList();
                                edgesA.Add(pOpenEdge);
                                ArrayList edgesB = new ArrayList();
                                edgesB.Add(pOpenEdgeB);

                                // A chain stops growing once its tip is snapped; a chain whose
                                // first step already lands on a snapped point never grows.
                                bool stopLookingA = false;
                                bool stopLookingB = false;
                                if (firstOpenPoint.vertexSnap != null)
                                    stopLookingA = true;
                                if (otherOpenPoint.vertexSnap != null)
                                    stopLookingB = true;              

                                // edgeList collects the points of the finished loop, in spite of
                                // its name, and edgeHolder2 collects the matching edges; one
                                // holder ph is shared by every result for this p.
                                ArrayList edgeList = new ArrayList();
                                ArrayList edgeHolder2 = new ArrayList();
                                PolyHolder ph = new PolyHolder();

                                // Each round first tries to join the two chains; if that fails it
                                // grows each chain that is still active by one point. The loop
                                // ends when a join is found or both chains have stopped.
                                do
                                {
                                    // The current tips of both chains; the join test works outward
                                    // from them.
                                    FinalPoint firstOpenPointTry = (FinalPoint)(polyPts[polyPts.Count - 1]);
                                    FinalPoint otherOpenPointTry = (FinalPoint)polyPtsB[polyPtsB.Count - 1];
                                    // Round j = 0 tries tip A against chain B, and round j = 1
                                    // swaps the roles, so either tip may reach the other chain
                                    // first.
                                    for (int j = 0; j < 2; j++)
                                    {
                                        FinalPoint fp = j == 0 ? firstOpenPointTry : otherOpenPointTry;
                                        ArrayList ptList = j == 0 ? polyPts : polyPtsB;
                                        ArrayList eList = j == 0 ? edgesA : edgesB;
                                        ArrayList ptListO = j == 0 ? polyPtsB : polyPts;
                                        ArrayList eListO = j == 0 ? edgesB : edgesA;

                                        // Looks for a neighbour of the tip, over an edge
                                        // IsClosedEdge does not report, that already lies in the
                                        // other chain.
                                        foreach (FinalPoint adj in fp.adjPts)
                                        {
                                            if (!FinalPoint.IsClosedEdge(fp, adj))
                                            {
                                                // Index 0 is p itself, shared by both chains, so
                                                // matching starts at 1; k is where the other chain
                                                // is met.
                                                for (int k = 1; k < ptListO.Count; k++)
                                                {
                                                    if (ptListO[k] == adj)
                                                    {
                                                        //expand edges
                                                        if (ptList.Count + k <= DrawMeshControl.MaxPolyEdgeNum)
                                                        {
                                                            // The loop will have ptList.Count + k points and
                                                            // must stay within DrawMeshControl.MaxPolyEdgeNum.
                                                            // Example: A = p, a1, a2 and B = p, b1, b2, b3 with
                                                            // a2 next to b2 (k = 2) gives p, a1, a2, b2, b1,
                                                            // which is 5 = 3 + 2 points, and edges p-a1, a1-a2,
                                                            // a2-b2, b1-b2, p-b1. Too large a loop skips this
                                                            // match and the search goes on.
                                                            for (int l = 0; l < ptList.Count; l++)
                                                            {
                                                                edgeList.Add(ptList[l]);
                                                                if (l < ptList.Count - 1)
                                                                {
                                                                    edgeHolder2.Add(eList[l]);
                                                                }
                                                            }

                                                            // An existing edge between tip and neighbour is
                                                            // reused and given ph at once in its free slot.
                                                            if (fp.tb_fpAdj_edge != null && fp.tb_fpAdj_edge[adj] != null)
                                                            {
                                                                PolyEdge oldEdge = (PolyEdge)(fp.tb_fpAdj_edge[adj]);
                                                                edgeHolder2.Add(oldEdge);
                                                                if (oldEdge.phA == null)
                                                                {
                                                                    oldEdge.phA = ph;
                                                                }
                                                                else
                                                                {
                                                                    oldEdge.phB = ph;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // With no existing edge, a new one is made,
                                                                // registered at both ends and added to openEdges and
                                                                // polyEdges, with ph as its first holder.
                                                                PolyEdge newEdge = new PolyEdge(fp, adj, ph);
                                                                openEdges.Add(newEdge);
                                                                edgeHolder2.Add(newEdge);
                                                                polyEdges.Add(newEdge);

                                                                fp.AddEdge(newEdge);
                                                                adj.AddEdge(newEdge);

                                                                newEdge.phA = ph;
                                                            }

                                                            // Walks the other chain back from index k to 1. Edge
                                                            // l - 1 joins its points l - 1 and l, so the last
                                                            // edge taken, edge 0, closes the loop back to p.
                                                            for (int l = k; l > 0; l--)
                                                            {
                                                                edgeList.Add(ptListO[l]);
                                                                edgeHolder2.Add(eListO[l - 1]);
                                                            }

                                                            // One join is enough; the edgeList checks that
                                                            // follow break out of the neighbour, round and do
                                                            // loops.
                                                            break;
                                                        }
                                                    }
                                                }
                                                if (edgeList.Count > 0)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        if (edgeList.Count > 0)
                                        {
                                            break;
                                        }
                                    }

                                    if (edgeList.Count > 0)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // No join this round: each chain still active takes one
                                        // step along its tip's open edges.
                                        FinalPoint firstPt = null;
                                        FinalPoint otherPt = null;

                                        for (int j = 0; j < 2; j++)
                                        {
                                            // A stopped chain is skipped, which leaves its new
                                            // point null, so the check below keeps it stopped.
                                            if (j == 0 && stopLookingA || j == 1 && stopLookingB)
                                            {
                                                continue;
                                            }
                                            FinalPoint fp = j == 0 ? firstOpenPointTry : otherOpenPointTry;
                                            ArrayList ptList = j == 0 ? polyPts : polyPtsB;
                                            ArrayList eList = j == 0 ? edgesA : edgesB;

                                            PolyEdge openEdge;
                                            PolyEdge openEdgeB;
                                            FinalPoint fpA1;
                                            FinalPoint fpA2;
                                            // The tip's two open edges and their far points drive
                                            // the step; a tip without both is treated as a dead
                                            // end.
                                            FinalPoint.GetSinglelOpenInfo(fp, out openEdge, out openEdgeB, out fpA1, out fpA2);
                                            if (openEdge != null && openEdgeB != null && fpA1 != null && fpA2 != null)
                                            {
                                                // Of the tip's two open neighbours, the chain takes
                                                // the one that is not its previous point
                                                // ptList[Count - 2], so it moves forward instead of
                                                // back. That index is at least 0 because each chain
                                                // starts with two points and only grows.
                                                FinalPoint adjPt = fpA1 != ptList[ptList.Count - 2] ? fpA1 : fpA2;
                                                PolyEdge adjEdge = fpA1 != ptList[ptList.Count - 2] ? openEdge : openEdgeB;
                                                if (j == 0)
                                                {
                                                    // A point already in the chain is not added again;
                                                    // the chain then takes no step and stops, which also
                                                    // keeps this loop from cycling forever.
                                                    if (!polyPts.Contains(adjPt))
                                                    {
                                                        firstPt = adjPt;
                                                        polyPts.Add(adjPt);
                                                        edgesA.Add(adjEdge);
                                                    }
                                                }
                                                else
                                                {
                                                    if (!polyPtsB.Contains(adjPt))
                                                    {
                                                        otherPt = adjPt;
                                                        polyPtsB.Add(adjPt);
                                                        edgesB.Add(adjEdge);
                                                    }
                                                }
                                            }
                                        }
                                        // A chain stops when it took no step or its new tip is
                                        // snapped. Since each step adds a point the chain does not
                                        // yet hold, both chains stop after a finite number of
                                        // rounds.
                                        if (firstPt != null)
                                        {
                                            if (firstPt.vertexSnap != null)
                                            {
                                                stopLookingA = true;
                                            }
                                        }
                                        else
                                        {
                                            stopLookingA = true;
                                        }

                                        if (otherPt != null)
                                        {
                                            if (otherPt.vertexSnap != null)
                                            {
                                                stopLookingB = true;
                                            }
                                        }
                                        else
                                        {
                                            stopLookingB = true;
                                        }
                                    }
                                } while (!stopLookingA || !stopLookingB);
                                // When the chains never met, three fallback shapes are tried on
                                // the final chain tips.
                                if (edgeList.Count == 0)
                                {
                                    // Final tips of chains A and B; they are the same as the last
                                    // points tried in the loop above.
                                    FinalPoint testA = (FinalPoint)(polyPts[polyPts.Count - 1]);
                                    FinalPoint testB = (FinalPoint)polyPtsB[polyPtsB.Count - 1];

                                    // First fallback: a single open point, in neither chain, that
                                    // borders both tips over edges IsClosedEdge does not report
                                    // closes the loop.
                                    foreach (FinalPoint adjA in testA.adjPts)
                                    {
                                        if (edgeList.Count > 0)
                                        {
                                            break;
                                        }
                                        if (!FinalPoint.IsClosedEdge(testA, adjA))
                                        {
                                            if (!polyPts.Contains(adjA))
                                            {
                                                if (adjA.IsOpenPoint)
                                                {
                                                    foreach (FinalPoint adjB in testB.adjPts)
                                                    {
                                                        if (edgeList.Count > 0)
                                                        {
                                                            break;
                                                        }
                                                        if (!FinalPoint.IsClosedEdge(testB, adjB))
                                                        {
                                                            if (!polyPtsB.Contains(adjB))
                                                            {
                                                                if (adjB.IsOpenPoint && adjB == adjA)
                                                                {
                                                                    //expand edges
                                                                    if (polyPts.Count + polyPtsB.Count <= DrawMeshControl.MaxPolyEdgeNum)
                                                                    {
                                                                        // The loop is chain A, the shared point, then chain
                                                                        // B backwards without p, so it has polyPts.Count +
                                                                        // polyPtsB.Count points. Example: A = p, a1 and B =
                                                                        // p, b1 with c next to both tips gives p, a1, c, b1
                                                                        // (4 = 2 + 2) and edges p-a1, a1-c, b1-c, p-b1.
                                                                        foreach (FinalPoint fp in polyPts)
                                                                        {
                                                                            edgeList.Add(fp);
                                                                        }
                                                                        foreach (PolyEdge ed in edgesA)
                                                                        {
                                                                            edgeHolder2.Add(ed);
                                                                        }
                                                                        edgeList.Add(adjA);

                                                                        // Tip A to the shared point: reused from the tables
                                                                        // with ph set in its free slot, or made new with ph
                                                                        // as phA.
                                                                        if (testA.tb_fpAdj_edge != null && testA.tb_fpAdj_edge[adjA] != null)
                                                                        {
                                                                            PolyEdge oldEdge = (PolyEdge)(testA.tb_fpAdj_edge[adjA]);
                                                                            edgeHolder2.Add(oldEdge);
                                                                            if (oldEdge.phA == null)
                                                                            {
                                                                                oldEdge.phA = ph;
                                                                            }
                                                                            else
                                                                            {
                                                                                oldEdge.phB = ph;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            PolyEdge newEdge = new PolyEdge(testA, adjA, ph);
                                                                            openEdges.Add(newEdge);
                                                                            edgeHolder2.Add(newEdge);
                                                                            polyEdges.Add(newEdge);

                                                                            testA.AddEdge(newEdge);
                                                                            adjA.AddEdge(newEdge);
                                                                            newEdge.phA = ph;
                                                                        }

                                                                        // Tip B to the shared point, handled the same way;
                                                                        // it follows the tip A edge because the shared point
                                                                        // comes between the two chains in loop order.
                                                                        if (testB.tb_fpAdj_edge != null && testB.tb_fpAdj_edge[adjB] != null)
                                                                        {
                                                                            PolyEdge oldEdge = (PolyEdge)(testB.tb_fpAdj_edge[adjB]);
                                                                            edgeHolder2.Add(oldEdge);
                                                                            if (oldEdge.phA == null)
                                                                            {
                                                                                oldEdge.phA = ph;
                                                                            }
                                                                            else
                                                                            {
                                                                                oldEdge.phB = ph;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            PolyEdge newEdge = new PolyEdge(testB, adjB, ph);
                                                                            openEdges.Add(newEdge);
                                                                            edgeHolder2.Add(newEdge);
                                                                            polyEdges.Add(newEdge);

                                                                            testB.AddEdge(newEdge);
                                                                            adjB.AddEdge(newEdge);
                                                                            newEdge.phA = ph;
                                                                        }

                                                                        // Chain B is added backwards from its tip, and edge
                                                                        // l - 1 joins points l - 1 and l of that chain; p is
                                                                        // left out because chain A already starts with it.
                                                                        for (int l = polyPtsB.Count - 1; l > 0; l--)
                                                                        {
                                                                            edgeList.Add(polyPtsB[l]);
                                                                            edgeHolder2.Add(edgesB[l - 1]);
                                                                        }

                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    //try adding outside not snapped points.
                                    if (edgeList.Count == 0)
                                    {
                                        // Second fallback: two open neighbours adjA (next to tip
                                        // A) and adjB (next to tip B), in neither chain and
                                        // neighbours of each other, close the loop with one extra
                                        // point.
                                        foreach (FinalPoint adjA in testA.adjPts)
                                        {
                                            if (edgeList.Count > 0)
                                            {
                                                break;
                                            }
                                            if (!FinalPoint.IsClosedEdge(testA, adjA))
                                            {
                                                if (!polyPts.Contains(adjA))
                                                {
                                                    if (adjA.IsOpenPoint)
                                                    {
                                                        foreach (FinalPoint adjB in testB.adjPts)
                                                        {
                                                            if (edgeList.Count > 0)
                                                            {
                                                                break;
                                                            }
                                                            if (!FinalPoint.IsClosedEdge(testB, adjB))
                                                            {
                                                                if (!polyPtsB.Contains(adjB))
                                                                {
                                                                    if (adjB.IsOpenPoint)
                                                                    {
                                                                        // Confirms adjA and adjB are neighbours over an edge
                                                                        // IsClosedEdge does not report; the break after a
                                                                        // join leaves this loop and the edgeList checks stop
                                                                        // the outer ones.
                                                                        foreach (FinalPoint adjA2 in adjA.adjPts)
                                                                        {
                                                                            if (!FinalPoint.IsClosedEdge(adjA, adjA2))
                                                                            {
                                                                                if (adjA2 == adjB)
                                                                                {
                                                                                    //expand edges
                                                                                    if (polyPts.Count + polyPtsB.Count + 1 <= DrawMeshControl.MaxPolyEdgeNum)
                                                                                    {
                                                                                        // The loop is chain A, adjA, adjB, then chain B
                                                                                        // backwards without p, giving polyPts.Count +
                                                                                        // polyPtsB.Count + 1 points. Example: A = p, a1 and
                                                                                        // B = p, b1 give p, a1, x, y, b1, five points, with
                                                                                        // edges p-a1, a1-x, x-y, b1-y, p-b1.
                                                                                        foreach (FinalPoint fp in polyPts)
                                                                                        {
                                                                                            edgeList.Add(fp);
                                                                                        }
                                                                                        foreach (PolyEdge ed in edgesA)
                                                                                        {
                                                                                            edgeHolder2.Add(ed);
                                                                                        }
                                                                                        edgeList.Add(adjA);

                                                                                        if (testA.tb_fpAdj_edge != null && testA.tb_fpAdj_edge[adjA] != null)
                                                                                        {
                                                                                            PolyEdge oldEdge = (PolyEdge)(testA.tb_fpAdj_edge[adjA]);
                                                                                            edgeHolder2.Add(oldEdge);
                                                                                            if (oldEdge.phA == null)
                                                                                            {
                                                                                                oldEdge.phA = ph;
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                oldEdge.phB = ph;
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            PolyEdge newEdge = new PolyEdge(testA, adjA, ph);
                                                                                            openEdges.Add(newEdge);
                                                                                            edgeHolder2.Add(newEdge);
                                                                                            polyEdges.Add(newEdge);

                                                                                            testA.AddEdge(newEdge);
                                                                                            adjA.AddEdge(newEdge);
                                                                                            newEdge.phA = ph;
                                                                                        }

                                                                                        // The side between the two outer points is reused or
                                                                                        // made here, and it comes between the tip A side and
                                                                                        // the tip B side in edge order.
                                                                                        if (adjA.tb_fpAdj_edge != null && adjA.tb_fpAdj_edge[adjB] != null)
                                                                                        {
                                                                                            PolyEdge oldEdge = (PolyEdge)(adjA.tb_fpAdj_edge[adjB]);
                                                                                            edgeHolder2.Add(oldEdge);
                                                                                            if (oldEdge.phA == null)
                                                                                            {
                                                                                                oldEdge.phA = ph;
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                oldEdge.phB = ph;
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            PolyEdge newEdge = new PolyEdge(adjA, adjB, ph);
                                                                                            openEdges.Add(newEdge);
                                                                                            edgeHolder2.Add(newEdge);
                                                                                            polyEdges.Add(newEdge);

                                                                                            adjA.AddEdge(newEdge);
                                                                                            adjB.AddEdge(newEdge);
                                                                                            newEdge.phA = ph;
                                                                                        }


                                                                                        // adjB is added after the adjA to adjB edge so that
                                                                                        // edge i still joins point i to point i + 1 in the
                                                                                        // holder.
                                                                                        edgeList.Add(adjB);
                                                                                        if (testB.tb_fpAdj_edge != null && testB.tb_fpAdj_edge[adjB] != null)
                                                                                        {
                                                                                            PolyEdge oldEdge = (PolyEdge)(testB.tb_fpAdj_edge[adjB]);
                                                                                            edgeHolder2.Add(oldEdge);
                                                                                            if (oldEdge.phA == null)
                                                                                            {
                                                                                                oldEdge.phA = ph;
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                oldEdge.phB = ph;
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            PolyEdge newEdge = new PolyEdge(testB, adjB, ph);
                                                                                            openEdges.Add(newEdge);
                                                                                            edgeHolder2.Add(newEdge);
                                                                                            polyEdges.Add(newEdge);

                                                                                            testB.AddEdge(newEdge);
                                                                                            adjB.AddEdge(newEdge);
                                                                                            newEdge.phA = ph;
                                                                                        }

                                                                                        for (int l = polyPtsB.Count - 1; l > 0; l--)
                                                                                        {
                                                                                            edgeList.Add(polyPtsB[l]);
                                                                                            edgeHolder2.Add(edgesB[l - 1]);
                                                                                        }


                                                                                        break;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    //try again with one more out
                                    if (edgeList.Count == 0)
                                    {
                                        // Second-to-last point of each chain; every chain holds at
                                        // least two points, so Count - 2 is a valid index.
                                        FinalPoint testA1 = (FinalPoint)(polyPts[polyPts.Count - 2]);
                                        FinalPoint testB1 = (FinalPoint)(polyPtsB[polyPtsB.Count - 2]);

                                        FinalPoint adjVertexSnapA = null;
                                        FinalPoint adjVertexSnapB = null;
                                        // Round 0 looks for an anchor next to tip A with the point
                                        // before it as the other point, and round 1 does the same
                                        // for tip B.
                                        for (int i = 0; i < 2; i++)
                                        {
                                            FinalPoint ptA = i == 0 ? testA : testB;
                                            FinalPoint ptB = i == 0 ? testA1 : testB1;
                                            FinalPoint adjPt = FinalPoint.GetAdjVertexSnapFinalPoint(ptA, ptB);
                                            if (adjPt != null)
                                            {
                                                if (i == 0)
                                                {
                                                    adjVertexSnapA = adjPt;
                                                }
                                                else
                                                {
                                                    adjVertexSnapB = adjPt;
                                                }
                                            }
                                        }

                                        if (adjVertexSnapA != null && adjVertexSnapB != null)
                                        {
                                            // Both anchors: the loop has polyPts.Count +
                                            // polyPtsB.Count + 1 points and must be strictly below
                                            // MaxPolyEdgeNum here, while the two fallbacks above
                                            // allow equality. Edges number one fewer than points,
                                            // because no edge between the two anchors is made.
                                            if (polyPts.Count + polyPtsB.Count - 1 + 2 < DrawMeshControl.MaxPolyEdgeNum)
                                            {
                                                // Loop order here is anchorB, chain B from its tip
                                                // back to p, chain A from p to its tip, then
                                                // anchorA. New edges join each anchor to the tip
                                                // of its own chain, testB and testA.
                                                edgeList.Add(adjVertexSnapB);
                                                // Anchor B's edge goes first in the edge list,
                                                // matching the loop order set out above; it is
                                                // always made new, with no table lookup.
                                                PolyEdge newEdgeA = new PolyEdge(adjVertexSnapB, testB, ph);
                                                openEdges.Add(newEdgeA);
                                                edgeHolder2.Add(newEdgeA);
                                                polyEdges.Add(newEdgeA);


                                                //polyPtsB test
                                                for (int l = polyPtsB.Count - 1; l > 0; l--)
                                                {
                                                    edgeList.Add(polyPtsB[l]);
                                                    edgeHolder2.Add(edgesB[l - 1]);
                                                }
                                                for (int l = 0; l < polyPts.Count; l++)
                                                {
                                                    edgeList.Add(polyPts[l]);
                                                    if (l < polyPts.Count - 1)
                                                    {
                                                        edgeHolder2.Add(edgesA[l]);
                                                    }
                                                }
                                                edgeList.Add(adjVertexSnapA);
                                                PolyEdge newEdgeB = new PolyEdge(adjVertexSnapA, testA, ph);
                                                openEdges.Add(newEdgeB);
                                                edgeHolder2.Add(newEdgeB);
                                                polyEdges.Add(newEdgeB);

                                                // Both anchor edges take ph as phA here; the chain
                                                // edges get ph from the linking loop during
                                                // finalisation.
                                                newEdgeA.phA = ph;
                                                newEdgeB.phA = ph;

                                                adjVertexSnapB.AddEdge(newEdgeA);
                                                testB.AddEdge(newEdgeA);
                                                adjVertexSnapA.AddEdge(newEdgeB);
                                                testA.AddEdge(newEdgeB);
                                            }
                                        }
                                        else if (adjVertexSnapA != null && testB.vertexSnap != null)
                                        {
                                            // Only tip A has an anchor but tip B is snapped: the
                                            // loop is chain B backwards, chain A and anchor A,
                                            // giving polyPts.Count + polyPtsB.Count points and one
                                            // fewer edge, since no edge joins anchor A to tip B.
                                            if (polyPts.Count + polyPtsB.Count - 1 + 1 < DrawMeshControl.MaxPolyEdgeNum)
                                            {
                                                for (int l = polyPtsB.Count - 1; l > 0; l--)
                                                {
                                                    edgeList.Add(polyPtsB[l]);
                                                    edgeHolder2.Add(edgesB[l - 1]);
                                                }
                                                for (int l = 0; l < polyPts.Count; l++)
                                                {
                                                    edgeList.Add(polyPts[l]);
                                                    if (l < polyPts.Count - 1)
                                                    {
                                                        edgeHolder2.Add(edgesA[l]);
                                                    }
                                                }
                                                edgeList.Add(adjVertexSnapA);
                                                PolyEdge newEdgeA = new PolyEdge(adjVertexSnapA, testA, ph);
                                                openEdges.Add(newEdgeA);
                                                edgeHolder2.Add(newEdgeA);
                                                polyEdges.Add(newEdgeA);
                                                newEdgeA.phA = ph;
                                                adjVertexSnapA.AddEdge(newEdgeA);
                                                testA.AddEdge(newEdgeA);
                                            }
                                        }
                                        else if (adjVertexSnapB != null && testA.vertexSnap != null)
                                        {

                                            // Mirror case, only tip B has an anchor and tip A is
                                            // snapped: anchor B, chain B backwards, then chain A,
                                            // again with one fewer edge than points.
                                            if (polyPts.Count + polyPtsB.Count - 1 + 1 < DrawMeshControl.MaxPolyEdgeNum)
                                            {
                                                edgeList.Add(adjVertexSnapB);
                                                PolyEdge newEdgeA = new PolyEdge(adjVertexSnapB, testB, ph);
                                                openEdges.Add(newEdgeA);
                                                edgeHolder2.Add(newEdgeA);
                                                polyEdges.Add(newEdgeA);

                                                for (int l = polyPtsB.Count - 1; l > 0; l--)
                                                {
                                                    edgeList.Add(polyPtsB[l]);
                                                    edgeHolder2.Add(edgesB[l - 1]);
                                                }
                                                for (int l = 0; l < polyPts.Count; l++)
                                                {
                                                    edgeList.Add(polyPts[l]);
                                                    if (l < polyPts.Count - 1)
                                                    {
                                                        edgeHolder2.Add(edgesA[l]);
                                                    }
                                                }
                                                newEdgeA.phA = ph;
                                                adjVertexSnapB.AddEdge(newEdgeA);
                                                testB.AddEdge(newEdgeA);
                                            }
                                        }
                                        else if (adjVertexSnapA == null && adjVertexSnapB == null)
                                        {
                                            // No anchors: only when both tips are snapped does the
                                            // holder become just the two chains, with
                                            // polyPts.Count + polyPtsB.Count - 1 points and one
                                            // edge fewer. Any other mix of anchors and snaps
                                            // builds nothing for p.
                                            if (testA.vertexSnap != null && testB.vertexSnap != null)
                                            {
                                                if (polyPts.Count + polyPtsB.Count - 1 < DrawMeshControl.MaxPolyEdgeNum)
                                                {
                                                    for (int l = polyPtsB.Count - 1; l > 0; l--)
                                                    {
                                                        edgeList.Add(polyPtsB[l]);
                                                        edgeHolder2.Add(edgesB[l - 1]);
                                                    }
                                                    for (int l = 0; l < polyPts.Count; l++)
                                                    {
                                                        edgeList.Add(polyPts[l]);
                                                        if (l < polyPts.Count - 1)
                                                        {
                                                            edgeHolder2.Add(edgesA[l]);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                if (edgeList.Count > 0)
                                {
                                    // The loop's points become the holder's polygon, and
                                    // edgeHolder2 is copied into an array in loop order.
                                    ph.polyPts = edgeList;
                                    PolyEdge[] pEdges = new PolyEdge[edgeHolder2.Count];
                                    for (int i = 0; i < edgeHolder2.Count; i++)
                                    {
                                        pEdges[i] = (PolyEdge)edgeHolder2[i];
                                    }
                                    ph.polyEdges = pEdges;
                                    polyHolders.Add(ph);
                                    foreach (PolyEdge pEdge in ph.polyEdges)
                                    {
                                        // Null entries are skipped; edges already linked to ph
                                        // (reused or new edges set above) are left alone, and the
                                        // rest take ph in their free slot.
                                        if (pEdge != null && pEdge.phA != ph && pEdge.phB != ph)
                                        {
                                            if (pEdge.phA == null)
                                            {
                                                pEdge.phA = ph;
                                            }
                                            else
                                            {
                                                pEdge.phB = ph;
                                            }
                                        }
                                    }
                                    // A holder built at any open point forces another full pass
                                    // over the open edges and open points.
                                    madeChange = true;
                                }
                            }
                        }
                    }
                } while (madeChange);
             }
        }
    }
}
