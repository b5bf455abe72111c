using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ChamferEdgeOp : BaseExtrudeOp
    {
        private partial class ChamferUnit
        {
            /// <summary>
            /// Cuts every polygon around the chamfer vertices along the chamfer points. The result
            /// vertices of the points are put into the mesh at their original vertex, unselected
            /// edges are split at them (edgeChamferInfoTable replacementEdges), each selected edge
            /// gets a cut edge on each side, corners between two unselected edges get a corner cut
            /// edge and corners between two selected edges an edge from the vertex to the polygon
            /// point. Each polygon in polys is replaced by its center polygon plus the chopped-off
            /// pieces (strips along the selected edges and corner pieces) that still hold the
            /// original vertices; RemoveRedundantItems removes those later. The original polygons
            /// are left for the caller to remove.
            /// </summary>
            private void DividePolygons(bool refine)
            {
                int numSplitCorners = 0;
                foreach (ChamferPoint cp in this.chamferPoints)
                {
                    if (cp.siblingChamferPoint != null)
                        numSplitCorners++;
                }
                this.component.AllocateNewGeometryInMemory(this.chamferPoints.Count + numSplitCorners,
                    3 * this.chamferPoints.Count + 2 * this.edges.Count, 4 * this.polys.Count);

                // Result vertices start at the original vertex; MoveChamferPoints moves them out.
                foreach (ChamferPoint cp in this.chamferPoints)
                {
                    this.component.AddVertexIntoArray(cp.resultVertex);
                    SetVertexPosition(cp.resultVertex, cp.originalPos);
                    this.vertexChamferPointTable[cp.resultVertex] = cp;
                    this.createdVertices.Add(cp.resultVertex);
                }

                // A polygon point (between two selected edges) is joined to its vertex by a
                // divide edge. A split corner also gets a shared mid vertex joined to both points.
                foreach (VertexChamferInfo vci in this.vertexChamferInfoTable.Values)
                {
                    foreach (DictionaryEntry de in vci.polyChamferPointTable)
                    {
                        Polygon poly = (Polygon)de.Key;
                        ChamferPoint cp = (ChamferPoint)de.Value;
                        ChamferPoint sibling = cp.siblingChamferPoint;

                        cp.cornerDivideEdge = CreateEdge(vci.vertex, cp.resultVertex);
                        vci.cornerDivideEdgeTable[poly] = cp.cornerDivideEdge;
                        vci.cornerDivideEdges.Add(cp.cornerDivideEdge);
                        vci.cornerDivideSourceEdgesA.Add(cp.originalEdgeA);
                        if (sibling != null)
                        {
                            sibling.cornerDivideEdge = CreateEdge(vci.vertex, sibling.resultVertex);
                            vci.cornerDivideEdgeTable2[poly] = sibling.cornerDivideEdge;
                            vci.cornerDivideEdges2.Add(sibling.cornerDivideEdge);
                            vci.cornerDivideSourceEdgesB.Add(sibling.originalEdgeA);

                            Vertex midVert = new Vertex(this.component);
                            this.component.AddVertexIntoArray(midVert);
                            SetVertexPosition(midVert, cp.originalPos);
                            this.createdVertices.Add(midVert);
                            cp.midVert = midVert;
                            sibling.midVert = midVert;
                            cp.midEdge = CreateEdge(cp.resultVertex, midVert);
                            sibling.midEdge = CreateEdge(midVert, sibling.resultVertex);
                        }
                        else
                        {
                            vci.cornerDivideEdges2.Add(null);
                            vci.cornerDivideSourceEdgesB.Add(cp.originalEdgeB);
                        }
                    }
                }

                // Each selected edge gets a cut edge on each of its polygons, between the chamfer
                // points of that side at its two ends. It keeps no replacement edges.
                foreach (Edge e in this.edges)
                {
                    EdgeChamferInfo eci = new EdgeChamferInfo();
                    eci.replacementEdges = new ArrayList();
                    Polygon polyA = (Polygon)BaseEdge.GetPolyA(e);
                    Polygon polyB = (Polygon)BaseEdge.GetPolyB(e);
                    if (polyA != null)
                    {
                        eci.cutEdgeA = CreateEdge(GetSideChamferPoint((Vertex)BaseEdge.GetVertA(e), e, polyA).resultVertex,
                            GetSideChamferPoint((Vertex)BaseEdge.GetVertB(e), e, polyA).resultVertex);
                        eci.cutEdgeAPoly = polyA;
                    }
                    if (polyB != null)
                    {
                        eci.cutEdgeB = CreateEdge(GetSideChamferPoint((Vertex)BaseEdge.GetVertA(e), e, polyB).resultVertex,
                            GetSideChamferPoint((Vertex)BaseEdge.GetVertB(e), e, polyB).resultVertex);
                        eci.cutEdgeBPoly = polyB;
                    }
                    this.edgeChamferInfoTable[e] = eci;
                }

                // Each unselected edge with a chamfer point is split at its point(s); the pieces
                // run from vertA to vertB and keep the edge's polygon sides.
                ArrayList splitEdges = new ArrayList();
                foreach (VertexChamferInfo vci in this.vertexChamferInfoTable.Values)
                {
                    foreach (Edge f in vci.edgChamferPointTable.Keys)
                    {
                        if (!splitEdges.Contains(f))
                            splitEdges.Add(f);
                    }
                }
                foreach (Edge f in splitEdges)
                {
                    Vertex vertA = (Vertex)BaseEdge.GetVertA(f);
                    Vertex vertB = (Vertex)BaseEdge.GetVertB(f);
                    VertexChamferInfo vciA = (VertexChamferInfo)this.vertexChamferInfoTable[vertA];
                    VertexChamferInfo vciB = (VertexChamferInfo)this.vertexChamferInfoTable[vertB];

                    ArrayList chain = new ArrayList();
                    chain.Add(vertA);
                    if (vciA != null && vciA.edgChamferPointTable[f] != null)
                        chain.Add(((ChamferPoint)vciA.edgChamferPointTable[f]).resultVertex);
                    if (vciB != null && vciB.edgChamferPointTable[f] != null)
                        chain.Add(((ChamferPoint)vciB.edgChamferPointTable[f]).resultVertex);
                    chain.Add(vertB);

                    EdgeChamferInfo eci = new EdgeChamferInfo();
                    eci.replacementEdges = new ArrayList();
                    for (int i = 0; i < chain.Count - 1; i++)
                    {
                        Edge piece = CreateEdge((Vertex)chain[i], (Vertex)chain[i + 1]);
                        BaseEdge.SetPolyA(piece, BaseEdge.GetPolyA(f));
                        BaseEdge.SetPolyB(piece, BaseEdge.GetPolyB(f));
                        eci.replacementEdges.Add(piece);
                    }
                    this.edgeChamferInfoTable[f] = eci;
                    if (vciA != null)
                        vciA.edgeReplacementTable[f] = eci.replacementEdges;
                    if (vciB != null)
                        vciB.edgeReplacementTable[f] = eci.replacementEdges;
                }

                // A corner between two unselected edges of a polygon is cut by an edge between
                // the chamfer points on those edges.
                foreach (Polygon p in this.polys)
                {
                    BaseEdge[] polyEdges = BasePolygon.GetEdgeArray(p);
                    for (int i = 0; i < polyEdges.Length; i++)
                    {
                        Edge edgeIn = (Edge)polyEdges[i];
                        Edge edgeOut = (Edge)polyEdges[(i + 1) % polyEdges.Length];
                        Vertex v = GetSharedVertex(edgeIn, edgeOut);
                        VertexChamferInfo vci = (VertexChamferInfo)this.vertexChamferInfoTable[v];
                        if (vci == null || edgeIn.selected || edgeOut.selected)
                            continue;

                        Edge cut = CreateEdge(((ChamferPoint)vci.edgChamferPointTable[edgeIn]).resultVertex,
                            ((ChamferPoint)vci.edgChamferPointTable[edgeOut]).resultVertex);
                        vci.cornerCutEdgeTable[p] = cut;
                        vci.cornerCutEdges.Add(cut);
                        this.cornerCutEdges.Add(cut);
                    }
                }

                // Every polygon is rebuilt as its center polygon plus the chopped-off pieces, all
                // following the original winding.
                foreach (Polygon p in this.polys)
                {
                    BaseEdge[] polyEdges = BasePolygon.GetEdgeArray(p);
                    int n = polyEdges.Length;
                    Vertex[] starts = new Vertex[n];
                    for (int i = 0; i < n; i++)
                    {
                        Vertex shared = GetSharedVertex((Edge)polyEdges[i], (Edge)polyEdges[(i + 1) % n]);
                        starts[i] = (Vertex)(BaseEdge.GetVertA(polyEdges[i]) != shared ? BaseEdge.GetVertA(polyEdges[i]) : BaseEdge.GetVertB(polyEdges[i]));
                    }

                    ArrayList centerEdges = new ArrayList();
                    for (int i = 0; i < n; i++)
                    {
                        Edge e = (Edge)polyEdges[i];
                        Vertex vertB = starts[(i + 1) % n];
                        PopulateCenterPolygonEdges(p, centerEdges, e, starts[i], vertB);
                        if (e.selected)
                        {
                            ChamferPoint cpEnd = GetSideChamferPoint(vertB, e, p);
                            if (cpEnd.siblingChamferPoint != null)
                            {
                                centerEdges.Add(cpEnd.midEdge);
                                centerEdges.Add(cpEnd.siblingChamferPoint.midEdge);
                            }
                        }
                    }
                    CreatDividePolygon(centerEdges, p, true, refine);

                    for (int i = 0; i < n; i++)
                    {
                        Edge e = (Edge)polyEdges[i];
                        Edge edgeOut = (Edge)polyEdges[(i + 1) % n];
                        Vertex vertA = starts[i];
                        Vertex vertB = starts[(i + 1) % n];

                        // Strip between a selected edge and its cut edge.
                        if (e.selected)
                        {
                            EdgeChamferInfo eci = (EdgeChamferInfo)this.edgeChamferInfoTable[e];
                            ArrayList strip = new ArrayList();
                            strip.Add(e);
                            strip.Add(GetConnectorEdge(vertB, GetSideChamferPoint(vertB, e, p)));
                            strip.Add(eci.cutEdgeAPoly == p ? eci.cutEdgeA : eci.cutEdgeB);
                            strip.Add(GetConnectorEdge(vertA, GetSideChamferPoint(vertA, e, p)));
                            CreatDividePolygon(strip, p, false, refine);
                        }

                        VertexChamferInfo vci = (VertexChamferInfo)this.vertexChamferInfoTable[vertB];
                        if (vci == null)
                            continue;

                        if (!e.selected && !edgeOut.selected)
                        {
                            // Corner piece cut off by the corner cut edge.
                            ArrayList corner = new ArrayList();
                            corner.Add(GetConnectorEdge(vertB, (ChamferPoint)vci.edgChamferPointTable[e]));
                            corner.Add(GetConnectorEdge(vertB, (ChamferPoint)vci.edgChamferPointTable[edgeOut]));
                            corner.Add(vci.cornerCutEdgeTable[p]);
                            CreatDividePolygon(corner, p, false, refine);
                        }
                        else if (e.selected && edgeOut.selected)
                        {
                            // Piece between the two points of a split corner and the vertex.
                            ChamferPoint cpIn = GetSideChamferPoint(vertB, e, p);
                            ChamferPoint cpOut = cpIn.siblingChamferPoint;
                            if (cpOut != null)
                            {
                                ArrayList corner = new ArrayList();
                                corner.Add(cpOut.cornerDivideEdge);
                                corner.Add(cpOut.midEdge);
                                corner.Add(cpIn.midEdge);
                                corner.Add(cpIn.cornerDivideEdge);
                                CreatDividePolygon(corner, p, false, refine);
                            }
                        }
                    }
                }

                // Refine style keeps the chamfer vertices: the edges joining each to its chamfer
                // points are its internal chamfer loop edges, which the segments divide.
                if (refine)
                {
                    foreach (VertexChamferInfo vci in this.vertexChamferInfoTable.Values)
                    {
                        foreach (ChamferPoint cp in vci.chamferPoints)
                            AddChamferLoopEdges(vci, GetConnectorEdge(vci.vertex, cp), vci.vertex, true);
                    }
                }

                // The split edges are replaced by their pieces.
                foreach (Edge f in splitEdges)
                {
                    BaseVertex.RemoveEdge(BaseEdge.GetVertA(f), f);
                    BaseVertex.RemoveEdge(BaseEdge.GetVertB(f), f);
                    this.component.RemoveEdgeFromArray(f);
                }
            }

            /// <summary>
            /// The chamfer point at vert on polygon p's side of the selected edge e: the point on
            /// p's other edge at vert when that edge is unselected, else p's polygon point (of a
            /// split corner, the one made for e).
            /// </summary>
            private ChamferPoint GetSideChamferPoint(Vertex vert, Edge e, Polygon p)
            {
                VertexChamferInfo vci = (VertexChamferInfo)this.vertexChamferInfoTable[vert];
                Edge other = null;
                foreach (Edge pe in BasePolygon.GetEdgeArray(p))
                {
                    if (pe != e && (BaseEdge.GetVertA(pe) == vert || BaseEdge.GetVertB(pe) == vert))
                    {
                        other = pe;
                        break;
                    }
                }
                if (!other.selected)
                    return (ChamferPoint)vci.edgChamferPointTable[other];

                ChamferPoint cp2 = (ChamferPoint)vci.polyChamferPointTable2[p];
                if (cp2 != null && cp2.originalEdgeA == e)
                    return cp2;
                return (ChamferPoint)vci.polyChamferPointTable[p];
            }

            /// <summary>
            /// The edge joining vert to one of its chamfer points: the piece of the split edge at
            /// vert for an edge point, the corner divide edge for a polygon point.
            /// </summary>
            private Edge GetConnectorEdge(Vertex vert, ChamferPoint cp)
            {
                if (cp.originalEdgeB != null)
                    return cp.cornerDivideEdge;

                ArrayList pieces = ((EdgeChamferInfo)this.edgeChamferInfoTable[cp.originalEdgeA]).replacementEdges;
                return (Edge)(BaseEdge.GetVertA(cp.originalEdgeA) == vert ? pieces[0] : pieces[pieces.Count - 1]);
            }

            /// <summary>
            /// The vertex two edges have in common, or null.
            /// </summary>
            private static Vertex GetSharedVertex(Edge e1, Edge e2)
            {
                if (BaseEdge.GetVertA(e1) == BaseEdge.GetVertA(e2) || BaseEdge.GetVertA(e1) == BaseEdge.GetVertB(e2))
                    return (Vertex)BaseEdge.GetVertA(e1);
                if (BaseEdge.GetVertB(e1) == BaseEdge.GetVertA(e2) || BaseEdge.GetVertB(e1) == BaseEdge.GetVertB(e2))
                    return (Vertex)BaseEdge.GetVertB(e1);
                return null;
            }
        }
    }
}
