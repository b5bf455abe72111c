/*
 * Rebuilds a chamfer unit's working data for its edges and vertices. It clears the unit's tables,
 * marks only the unit's edges as selected on the component, and gives every edge and vertex a
 * weight record. For each vertex it walks the ordered fans of edges and faces around it and
 * creates chamfer points. Each unselected edge gets a point that slides along it, with a weight
 * blended from the nearest selected edges. Each face cornered by two selected edges gets a point
 * inside it, which can be split in two at wide or concave corners. Per-edge insert records are
 * gathered during the walk and updated only after every vertex is done, and sliding points on the
 * same edge are paired so each limits the other's travel.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Web.Services;
using System.Management;

using SlimDX;

namespace LanlaNor.AnimationDesign
{
    #region ChamferEdgeOp
    public partial class ChamferEdgeOp : BaseExtrudeOp
    {

        #region ChamferUnit
        private partial class ChamferUnit
        {
            #region CreateChamferPoints
            /// <summary>
            /// The steps must run in this order. Every branch tests Edge.selected, so the flags are
            /// set first. All vertex infos exist before their fans are ordered. The insert records
            /// are updated last. Each call refills the unit's tables from scratch. The operation's
            /// weightEdges and weightVerts lists are never cleared here and only grow.
            /// </summary>
            private void CreateChamferPoints()
            {
                // Start time for the profiling total that is added to
                // ChamferEdgeOp.chamferPtCreateTime at the end.
                DateTime t1 = DateTime.Now;
                // Every table below is refilled from nothing. Because maxMoveLength restarts at 0,
                // it ends as the largest maxMoveLengthA/B among the points stored in this call.
                edge_weight_table.Clear();
                vertexChamferInfoTable.Clear();
                interConnectCenterEdges.Clear();
                chamferPoints.Clear();
                maxMoveLength = 0;
                edge_edgeVertexInsert_table.Clear();
                vertex_weight_table.Clear();

                // Clears the selected flag on every edge of the component, skipping null slots in
                // ar_Edges. After the next loop the flag is true only for this unit's edges, and
                // the rest of the method uses it as the membership test.
                foreach (Edge edg in component.ar_Edges)
                {
                    if (edg != null)
                    {
                        edg.selected = false;
                    }
                }


                foreach (Edge edg in edges)
                {
                    edg.selected = true;

                    // Each unit edge gets its own EdgeWeightInfo, keyed by the edge. The weight
                    // searches below look edges up in this table.
                    EdgeWeightInfo ewi = new EdgeWeightInfo(edg);
                    edge_weight_table[edg] = ewi;

                    // In extrude style or channeled mode the weight is pinned to 1. Otherwise the
                    // weight keeps whatever the EdgeWeightInfo constructor set, and the edge is
                    // registered on the operation's weightEdges list; the Contains check stops
                    // repeat calls from adding it twice.
                    if (chamferEdgeOp.extrudeStyle || chamferEdgeOp.isInChanneledOperationMode)
                    {
                        ewi.weight = 1.0f;
                    }
                    else
                    {
                        if (!chamferEdgeOp.weightEdges.Contains(edg))
                        {
                            chamferEdgeOp.weightEdges.Add(edg);
                        }
                    }
                }


                foreach (Vertex vert in vertices)
                {
                    // Each vertex gets a chamfer info record, which later holds its ordered fans
                    // and the points built at it. It also gets a weight record, handled the same
                    // way as the edge weights above.
                    VertexChamferInfo vpi = new VertexChamferInfo(vert);
                    vertexChamferInfoTable.Add(vert, vpi);


                    VertexWeightInfo vwi = new VertexWeightInfo(vert);
                    vertex_weight_table[vert] = vwi;

                    if (chamferEdgeOp.extrudeStyle || chamferEdgeOp.isInChanneledOperationMode)
                    {
                        vwi.weight = 1.0f;
                    }
                    else
                    {
                        if (!chamferEdgeOp.weightVerts.Contains(vert))
                        {
                            chamferEdgeOp.weightVerts.Add(vert);
                        }
                    }
                }

                // This runs as a separate pass after all infos exist. Ordering fills vpi.arEdges
                // and vpi.arPolys with parallel lists, one pair per fan around the vertex, and the
                // next loop indexes them together by i.
                foreach (Vertex vert in vertices)
                {
                    VertexChamferInfo vpi = (VertexChamferInfo)vertexChamferInfoTable[vert];
                    Util.OrderVertexEgesAndPolys(vert, out vpi.arEdges, out vpi.arPolys);
                }


                foreach (Vertex vert in vertices)
                {
                    VertexChamferInfo vpi = (VertexChamferInfo)vertexChamferInfoTable[vert];
                    // chamferPointsComplete collects this vertex's real points.
                    // chamferPoints_dummy collects the extra corner points from the option_2 test.
                    ArrayList chamferPointsComplete = new ArrayList();
                    ArrayList chamferPoints_dummy = new ArrayList();

                    #region MyRegion
                    // Within a fan the code treats arPolys[k] as the face between arEdges[k] and
                    // arEdges[k+1]. An index past arPolys.Count, or a null entry, means there is
                    // no face there: the fan is open on that side.
                    for (int i = 0; i < vpi.arEdges.Count; i++)
                    {
                        ArrayList arEdges = (ArrayList)vpi.arEdges[i];
                        ArrayList arPolys = (ArrayList)vpi.arPolys[i];

                        for (int j = 0; j < arEdges.Count; j++)
                        {
                            // Neighbors are taken cyclically, and adding Count before subtracting
                            // keeps the index non-negative. Example with 4 edges and j = 0: the
                            // previous index is (4+0-1)%4 = 3, the next is 1 and the one after is
                            // 2. With only 2 edges, nextNbrEdg2 is edge_cur itself.
                            Edge prevNbrEdg = (Edge)arEdges[(arEdges.Count + j - 1) % arEdges.Count];
                            Edge edge_cur = (Edge)arEdges[j];
                            Edge nextNbrEdg = (Edge)arEdges[(j + 1) % arEdges.Count];
                            Edge nextNbrEdg2 = (Edge)arEdges[(j + 2) % arEdges.Count];

                            // A selected edge is added each time it is met here. An edge reached
                            // from both of its end vertices therefore appears in
                            // interConnectCenterEdges more than once.
                            if (edge_cur.selected)
                            {
                                interConnectCenterEdges.Add(edge_cur);
                            }

                            bool create_additional_chamfer_pt = false;
                            Vector3 additional_chamfer_pt_move_value = Vector3.Zero;
                            // This applies with option_2 when the fan has more than two edges, a
                            // face lies between edge_cur and the next edge, and at least one of
                            // the two edges is unselected. It computes the insert-vertex move for
                            // that face corner and decides whether an extra dummy chamfer point is
                            // needed there.
                            if (chamferEdgeOp.option_2)
                            {
                                if (arEdges.Count > 2)
                                {
                                    if (j < arPolys.Count && arPolys[j] != null)
                                    {
                                        if (!edge_cur.selected || !nextNbrEdg.selected)
                                        {
                                            // For each edge, takes the endpoint that is not the
                                            // current vertex, so both directions below point away
                                            // from vert.
                                            Vertex endVertOfFirstEdg = edge_cur.GetVertA() as Vertex == vert ? edge_cur.GetVertB() as Vertex : edge_cur.GetVertA() as Vertex;
                                            Vertex endVertOfSecondEdg = nextNbrEdg.GetVertA() as Vertex == vert ? nextNbrEdg.GetVertB() as Vertex : nextNbrEdg.GetVertA() as Vertex;

                                            // Directions from this vertex to the far ends of the
                                            // two edges. Positions are read from vPos_XXX through
                                            // each vertex's vertexIndexInArray.
                                            Vector3 re_dir_first_edg = vert.component.ar_VertexGeometryInfos[endVertOfFirstEdg.vertexIndexInArray].vPos_XXX - vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
                                            Vector3 re_dir_second_edg = vert.component.ar_VertexGeometryInfos[endVertOfSecondEdg.vertexIndexInArray].vPos_XXX - vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;


                                            Vector3 move_value;
                                            Vector3 direction_1st_edg;
                                            Vector3 direction_2nd_edg;
                                            float poly_vert_move;
                                            bool form_convex;
                                            bool extension_offset_vert_needed = true;

                                            ComputePolygonInsertVertMoveValue(vert, edge_cur, nextNbrEdg, Vector3.Zero, 1.0f, 1.0f,
                                                (Polygon)arPolys[j],
                                                extension_offset_vert_needed,
                                                out move_value, out direction_1st_edg, out direction_2nd_edg, out poly_vert_move, out form_convex);

                                            // An extra point is requested when the edges open
                                            // wider than 135 degrees, or when move_value points
                                            // against the sum of the two directions, that is, away
                                            // from the wedge between them. Example: edges at 90
                                            // degrees, with the move pointing into the wedge, give
                                            // 90 < 135 and a positive dot product, so no extra
                                            // point is made.
                                            if (My3DUtil.GetAngleBetweenTwoVectors(re_dir_first_edg, re_dir_second_edg) > Geometry.DegreeToRadian(135f)
                                                ||
                                                Vector3.Dot(re_dir_first_edg + re_dir_second_edg, move_value) < 0)
                                            {
                                                create_additional_chamfer_pt = true;
                                                additional_chamfer_pt_move_value = move_value;
                                            }
                                        }
                                    }
                                }
                            }
                            // An unselected edge gets a point that slides along it. Its weight
                            // comes from the nearest selected edges, found by walking the fan
                            // backward (l = 0) and forward (l = 1) from position j.
                            if (!edge_cur.selected)
                            {
                                ArrayList edgesToCheck = new ArrayList();
                                ArrayList weightsForEdges = new ArrayList();
                                float weight_value_for_chamfer_point = 1;

                                if (this.edge_weight_table != null)
                                {
                                    #region MyRegion

                                    // The search distances count steps, including the step that
                                    // reaches the selected edge, so a direct neighbor is at
                                    // distance 1.
                                    float weight_value_first_no = 1;
                                    int search_dist_first_no = 0;

                                    bool found_first_no = false;

                                    Edge eg_first_no = null;


                                    float weight_value_second_no = 1;
                                    int search_dist_second_no = 0;

                                    bool found_second_no = false;

                                    Edge eg_second_no = null;

                                    // Each walk stops at the first selected edge that has a weight
                                    // record, when it wraps back round to j, or when it would
                                    // cross an open side. A distance is bumped before the stop
                                    // test, so it can grow on a step that ends at an open side,
                                    // but it is only used when its found flag is set.
                                    for (int l = 0; l < 2; l++)
                                    {
                                        int jj = j;
                                        while (true)
                                        {
                                            int neighbor_idx;
                                            int idx_for_polys;
                                            if (l == 0)
                                            {
                                                // Walking backward, the face crossed is the one
                                                // after the neighbor (index neighbor_idx). Walking
                                                // forward it is the one after the current position
                                                // (index jj). This matches the
                                                // face-between-k-and-k+1 layout.
                                                neighbor_idx = (arEdges.Count + jj - 1) % arEdges.Count;

                                                idx_for_polys = neighbor_idx;

                                                search_dist_first_no++;
                                            }
                                            else
                                            {
                                                neighbor_idx = (jj + 1) % arEdges.Count;

                                                idx_for_polys = jj;

                                                search_dist_second_no++;
                                            }

                                            Edge checking_edg = (Edge)arEdges[neighbor_idx];

                                            object poly_checking_edg = null;

                                            if (idx_for_polys < arPolys.Count)
                                            {
                                                poly_checking_edg = arPolys[idx_for_polys];
                                            }

                                            if (neighbor_idx == j || poly_checking_edg == null)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                if (checking_edg.selected && this.edge_weight_table[checking_edg] != null)
                                                {
                                                    float weight_temp = ((EdgeWeightInfo)this.edge_weight_table[checking_edg]).weight;
                                                    if (l == 0)
                                                    {
                                                        weight_value_first_no = weight_temp;
                                                        found_first_no = true;
                                                        eg_first_no = checking_edg;
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        weight_value_second_no = weight_temp;
                                                        found_second_no = true;
                                                        eg_second_no = checking_edg;
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    jj = neighbor_idx;
                                                }
                                            }
                                        }
                                    }

                                    // When both sides are found, the weight is a distance-weighted
                                    // mean and the two check factors always sum to 2. Example: a
                                    // backward hit at distance 1 with weight 0.5 and a forward hit
                                    // at distance 3 with weight 1.0 give (1*0.5 + 3*1.0)/4 =
                                    // 0.875, with factors 2*1/4 = 0.5 and 2*3/4 = 1.5.
                                    if (found_first_no && found_second_no)
                                    {
                                        weight_value_for_chamfer_point = (search_dist_first_no * weight_value_first_no + search_dist_second_no * weight_value_second_no) / (search_dist_first_no + search_dist_second_no);

                                        edgesToCheck.Add(eg_first_no);
                                        weightsForEdges.Add(2f * (search_dist_first_no) / (search_dist_first_no + search_dist_second_no));

                                        edgesToCheck.Add(eg_second_no);
                                        weightsForEdges.Add(2f * (search_dist_second_no) / (search_dist_first_no + search_dist_second_no));
                                    }
                                    else if (found_first_no)
                                    {
                                        // When only one side is found, that edge's weight is
                                        // copied and it is checked with factor 1.
                                        weight_value_for_chamfer_point = weight_value_first_no;

                                        edgesToCheck.Add(eg_first_no);
                                        weightsForEdges.Add(1f);
                                    }
                                    else if (found_second_no)
                                    {
                                        weight_value_for_chamfer_point = weight_value_second_no;

                                        edgesToCheck.Add(eg_second_no);
                                        weightsForEdges.Add(1f);
                                    }
                                    else
                                    {
                                        // When neither walk finds a selected edge, the weights of
                                        // every selected, weighted edge at the vertex are
                                        // averaged, across all fans through GetEdgeArray, each
                                        // with factor 1. If there is none, the weight stays at 1
                                        // and both check lists stay empty.
                                        float weight_total = 0;
                                        float weight_factor = 0;
                                        foreach (Edge neighborEdg in vert.GetEdgeArray())
                                        {
                                            if (neighborEdg.selected && this.edge_weight_table[neighborEdg] != null)
                                            {
                                                float weight_temp = ((EdgeWeightInfo)this.edge_weight_table[neighborEdg]).weight;

                                                weight_total += weight_temp;

                                                weight_factor++;

                                                edgesToCheck.Add(neighborEdg);
                                                weightsForEdges.Add(1f);
                                            }
                                        }

                                        if (weight_factor > 0)
                                        {
                                            weight_value_for_chamfer_point = weight_total / weight_factor;
                                        }
                                    }
                                    #endregion
                                }
                                #region New Chamfer Point
                                // A sliding point on edge_cur has no second edge, a zero move
                                // vector, no face, and the check lists built above.
                                ChamferPoint newChamferPoint = new ChamferPoint(
                                    this.chamferEdgeOp, this,
                                    vert,
                                    vpi,
                                    edge_cur, null,
                                    Vector3.Zero,
                                    null,
                                    weight_value_for_chamfer_point,
                                    edgesToCheck,
                                    weightsForEdges,
                                    this.edge_weight_table, this.vertex_weight_table);

                                chamferPointsComplete.Add(newChamferPoint);

                                Edge edgFromFacePointA = (Edge)(prevNbrEdg);
                                Edge edgFromFacePointB = (Edge)(nextNbrEdg);

                                if (edgFromFacePointA != null && (edgFromFacePointA.selected))
                                {
                                    if ((edgFromFacePointA.GetPolyA() != null
                                        &&
                                        (edgFromFacePointA.GetPolyA() == edge_cur.GetPolyA()
                                        ||
                                        edgFromFacePointA.GetPolyA() == edge_cur.GetPolyB()))
                                        ||
                                        (edgFromFacePointA.GetPolyB() != null
                                        &&
                                        (edgFromFacePointA.GetPolyB() == edge_cur.GetPolyA()
                                        ||
                                        edgFromFacePointA.GetPolyB() == edge_cur.GetPolyB())))
                                    {
                                        Vertex endVert = edge_cur.GetVertA() as Vertex != vert ? edge_cur.GetVertA() as Vertex : edge_cur.GetVertB() as Vertex;

                                        Vertex newVert = edgFromFacePointA.GetVertA() as Vertex != vert ? edgFromFacePointA.GetVertA() as Vertex : edgFromFacePointA.GetVertB() as Vertex;

                                        float angle = My3DUtil.GetAngleBetweenTwoVectors(GetVertexPosition(endVert) - GetVertexPosition(vert), GetVertexPosition(newVert) - GetVertexPosition(vert));

                                        if (angle > Util.snapRangeAngle && Math.Abs(Math.PI - angle) > Util.snapRangeAngle)
                                        {

                                            ReferenceFloat rf = new ReferenceFloat(1 / (float)Math.Sin(angle));
                                        }
                                    }
                                }
                                if (edgFromFacePointB != null && (edgFromFacePointB.selected))
                                {
                                    if ((edgFromFacePointB.GetPolyA() != null
                                        &&
                                        (edgFromFacePointB.GetPolyA() == edge_cur.GetPolyA()
                                        ||
                                        edgFromFacePointB.GetPolyA() == edge_cur.GetPolyB()))
                                        ||
                                        (edgFromFacePointB.GetPolyB() != null
                                        &&
                                        (edgFromFacePointB.GetPolyB() == edge_cur.GetPolyA()
                                        ||
                                        edgFromFacePointB.GetPolyB() == edge_cur.GetPolyB())))
                                    {
                                        Vertex endVert = edge_cur.GetVertA() as Vertex != vert ? edge_cur.GetVertA() as Vertex : edge_cur.GetVertB() as Vertex;

                                        Vertex newVert = edgFromFacePointB.GetVertA() as Vertex != vert ? edgFromFacePointB.GetVertA() as Vertex : edgFromFacePointB.GetVertB() as Vertex;

                                        float angle = My3DUtil.GetAngleBetweenTwoVectors(GetVertexPosition(endVert) - GetVertexPosition(vert), GetVertexPosition(newVert) - GetVertexPosition(vert));

                                        if (angle > Util.snapRangeAngle && Math.Abs(Math.PI - angle) > Util.snapRangeAngle)
                                        {
                                            ReferenceFloat rf = new ReferenceFloat(1 / (float)Math.Sin(angle));
                                        }
                                    }
                                }
                                // The point is indexed by its edge in the vertex info. After
                                // construction, its maxMoveLengthA/B raise the unit-wide
                                // maxMoveLength when they are larger.
                                vpi.edgChamferPointTable.Add(edge_cur, newChamferPoint);

                                if (maxMoveLength < newChamferPoint.maxMoveLengthA)
                                {
                                    maxMoveLength = newChamferPoint.maxMoveLengthA;
                                }
                                if (maxMoveLength < newChamferPoint.maxMoveLengthB)
                                {
                                    maxMoveLength = newChamferPoint.maxMoveLengthB;
                                }
                                #endregion

                            }
                            else
                            {
                                // For a selected edge, a point is made inside the face between it
                                // and the next edge, but only when the next edge is also selected
                                // and that face exists. A selected edge next to an unselected one
                                // gets nothing here; the unselected neighbor gets its sliding
                                // point on its own turn.
                                if (nextNbrEdg.selected && j < arPolys.Count && arPolys[j] != null)
                                {
                                    #region New_Chamfer_Point
                                    float newWeightForChamferPoint = 1.0f;
                                    bool anotherChamferPointNeeded = false;

                                    Vector3 anotherChamferPointMoveVector = Vector3.Zero;

                                    // With option_2, this checks whether the selected run
                                    // continues on both sides: prevNbrEdg and nextNbrEdg2 must be
                                    // selected, and each must share a polygon with its neighbor.
                                    // If so, the same wide-or-concave corner test as above decides
                                    // whether this face corner gets two points instead of one.
                                    if (chamferEdgeOp.option_2 && prevNbrEdg.selected && nextNbrEdg2.selected &&
                                        Util.OnSamePolygon(prevNbrEdg, edge_cur) && Util.OnSamePolygon(nextNbrEdg, nextNbrEdg2))
                                    {
                                        Vertex endVertOfFirstEdg = edge_cur.GetVertA() as Vertex != vert ? edge_cur.GetVertA() as Vertex : edge_cur.GetVertB() as Vertex;
                                        Vertex endVertOfSecondEdg = nextNbrEdg.GetVertA() as Vertex != vert ? nextNbrEdg.GetVertA() as Vertex : nextNbrEdg.GetVertB() as Vertex;

                                        Vector3 re_dir_first_edg = vert.component.ar_VertexGeometryInfos[endVertOfFirstEdg.vertexIndexInArray].vPos_XXX - vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
                                        Vector3 re_dir_second_edg = vert.component.ar_VertexGeometryInfos[endVertOfSecondEdg.vertexIndexInArray].vPos_XXX - vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;


                                        Vector3 move_value;
                                        Vector3 direction_1st_edg;
                                        Vector3 direction_2nd_edg;
                                        float poly_vert_move;
                                        bool form_convex;
                                        bool extension_offset_vert_needed = true;
                                        ComputePolygonInsertVertMoveValue(
                                            vert, edge_cur, nextNbrEdg, Vector3.Zero, 1.0f, 1.0f, (Polygon)arPolys[j], extension_offset_vert_needed,
                                            out move_value, out direction_1st_edg, out direction_2nd_edg, out poly_vert_move, out form_convex);

                                        if (My3DUtil.GetAngleBetweenTwoVectors(re_dir_first_edg, re_dir_second_edg) > Geometry.DegreeToRadian(135f)
                                            ||
                                            Vector3.Dot(re_dir_first_edg + re_dir_second_edg, move_value) < 0)
                                        {
                                            anotherChamferPointNeeded = true;
                                            anotherChamferPointMoveVector = move_value;
                                        }
                                    }
                                    // This is a single pass normally and two passes when the
                                    // corner is split. Pass 0 uses prevNbrEdg and edge_cur, and
                                    // pass 1 uses the mirror pair nextNbrEdg2 and nextNbrEdg. Both
                                    // passes take a fresh placeholder Edge(null) as third edge.
                                    // Without a split, the third edge is simply nextNbrEdg.
                                    for (int l = 0; l < 2; l++)
                                    {
                                        if (l == 1 && !anotherChamferPointNeeded)
                                        {
                                            break;
                                        }

                                        Edge edgeFirst;
                                        Edge edgeSecond;
                                        Edge edgeThird;
                                        Edge thirdEdge = new Edge(null);

                                        if (!anotherChamferPointNeeded)
                                        {
                                            edgeFirst = prevNbrEdg;
                                            edgeSecond = edge_cur;
                                            edgeThird = nextNbrEdg;
                                        }
                                        else
                                        {
                                            if (l == 0)
                                            {
                                                edgeFirst = prevNbrEdg;
                                                edgeSecond = edge_cur;
                                                edgeThird = thirdEdge;
                                            }
                                            else
                                            {
                                                edgeFirst = nextNbrEdg2;
                                                edgeSecond = nextNbrEdg;
                                                edgeThird = thirdEdge;
                                            }
                                        }
                                        // A face point takes edgeSecond and edgeThird as its two
                                        // edges, the move vector (zero unless split), face
                                        // arPolys[j], weight 1, and no check lists.
                                        ChamferPoint newChamferPoint = new ChamferPoint(
                                            this.chamferEdgeOp, this,
                                            vert,
                                            vpi,
                                            edgeSecond,
                                            edgeThird,
                                            anotherChamferPointMoveVector,
                                            (Polygon)arPolys[j],
                                            newWeightForChamferPoint,
                                            null,
                                            null,
                                            this.edge_weight_table, this.vertex_weight_table);

                                        chamferPointsComplete.Add(newChamferPoint);

                                        // Edge 0 needs an insert vertex when it is a border edge
                                        // (missing a face) at a vertex with more than two edges,
                                        // or when the edge before it is selected.
                                        bool extraInsertVertex0Needed = false;
                                        if (edgeSecond.GetPolyA() == null || edgeSecond.GetPolyB() == null)
                                        {
                                            if (vert.NumVertexEdges() > 2)
                                            {
                                                extraInsertVertex0Needed = true;
                                            }
                                        }
                                        else if (edgeFirst.selected)
                                        {
                                            extraInsertVertex0Needed = true;
                                        }

                                        // Edge 1 always needs one when the corner is split.
                                        // Otherwise it follows the same border rule, or needs one
                                        // when the edge two steps on from j is selected.
                                        bool extraInsertVertex1Needed = false;
                                        if (anotherChamferPointNeeded)
                                        {
                                            extraInsertVertex1Needed = true;
                                        }
                                        else
                                            if (edgeThird.GetPolyA() == null || edgeThird.GetPolyB() == null)
                                            {
                                                if (vert.NumVertexEdges() > 2)
                                                {
                                                    extraInsertVertex1Needed = true;
                                                }
                                            }
                                            else
                                                if (((Edge)arEdges[(j + 1 + 1) % arEdges.Count]).selected)
                                                {
                                                    extraInsertVertex1Needed = true;
                                                }


                                        // Eligibility starts as the inverse of need and is forced
                                        // false for a border edge. For edge 1 the border check is
                                        // skipped when split, because edgeThird is then the
                                        // placeholder.
                                        bool extraInsertVertex0EligeForAllInsert = !extraInsertVertex0Needed;
                                        bool extraInsertVertex1EligeForAllInsert = !extraInsertVertex1Needed;

                                        if (edgeSecond.GetPolyA() == null || edgeSecond.GetPolyB() == null)
                                        {
                                            extraInsertVertex0EligeForAllInsert = false;
                                        }

                                        if (!anotherChamferPointNeeded)
                                        {
                                            if (edgeThird.GetPolyA() == null || edgeThird.GetPolyB() == null)
                                            {
                                                extraInsertVertex1EligeForAllInsert = false;
                                            }
                                        }

                                        // From here the Needed flags depend only on valence: a
                                        // vertex with exactly two edges inserts on neither edge,
                                        // and any other vertex inserts on both. The need computed
                                        // above survives only through the eligibility flags stored
                                        // below.
                                        if (vert.NumVertexEdges() == 2)
                                        {
                                            extraInsertVertex0Needed = extraInsertVertex1Needed = false;
                                        }
                                        else
                                        {
                                            extraInsertVertex0Needed = extraInsertVertex1Needed = true;
                                        }

                                        // No insert records are written when
                                        // TreatTwoSelectedEdgeOnlyVertexAsLoop is on and
                                        // vpi.isTwoSelectedEdge is set.
                                        if (!ChamferEdgeOp.TreatTwoSelectedEdgeOnlyVertexAsLoop || !vpi.isTwoSelectedEdge)
                                        {
                                            // There is one EdgeVertexInsert per edge, shared by
                                            // the vertices at its ends, and a null lookup means no
                                            // record exists yet. The first vertex that needs an
                                            // insert becomes adjVertexA and a different second one
                                            // becomes adjVertexB. A repeat request from the same
                                            // vertex changes nothing.
                                            EdgeVertexInsert edgeVertInsert_0 = (EdgeVertexInsert)edge_edgeVertexInsert_table[edgeSecond];
                                            if (extraInsertVertex0Needed)
                                            {
                                                if (edgeVertInsert_0 == null)
                                                {
                                                    edge_edgeVertexInsert_table[edgeSecond] = new EdgeVertexInsert(edgeSecond, Vector3.Zero,
                                                        vert, vpi);
                                                    ((EdgeVertexInsert)edge_edgeVertexInsert_table[edgeSecond]).extraInsertVertexNeededA = extraInsertVertex0EligeForAllInsert;
                                                }
                                                else
                                                {
                                                    if (edgeVertInsert_0.adjVertexA == null)
                                                    {
                                                        edgeVertInsert_0.adjVertexA = vert;
                                                        edgeVertInsert_0.extraInsertVertexNeededA = extraInsertVertex0EligeForAllInsert;
                                                    }
                                                    else
                                                        if (edgeVertInsert_0.adjVertexA != vert)
                                                        {
                                                            edgeVertInsert_0.adjVertexB = vert;
                                                            edgeVertInsert_0.extraInsertVertexNeededB = extraInsertVertex0EligeForAllInsert;
                                                        }
                                                }
                                            }
                                            else
                                            {
                                                // When no insert is needed, a record is still
                                                // created with no adjacent vertex, so every edge
                                                // handled here ends up with one. An existing record
                                                // is left unchanged.
                                                if (edgeVertInsert_0 == null)
                                                {
                                                    edge_edgeVertexInsert_table[edgeSecond] = new EdgeVertexInsert(edgeSecond, Vector3.Zero,
                                                        null, vpi);
                                                }
                                            }

                                            // The same bookkeeping runs for edgeThird. Its record
                                            // starts with anotherChamferPointMoveVector, which is
                                            // zero unless the corner was split.
                                            EdgeVertexInsert edgeVertInsert_1 = (EdgeVertexInsert)edge_edgeVertexInsert_table[edgeThird];
                                            if (extraInsertVertex1Needed)
                                            {
                                                if (edgeVertInsert_1 == null)
                                                {
                                                    edge_edgeVertexInsert_table[edgeThird] = new EdgeVertexInsert(edgeThird, anotherChamferPointMoveVector,
                                                        vert, vpi);
                                                    ((EdgeVertexInsert)edge_edgeVertexInsert_table[edgeThird]).extraInsertVertexNeededA = extraInsertVertex1EligeForAllInsert;
                                                }
                                                else
                                                {
                                                    if (edgeVertInsert_1.adjVertexA == null)
                                                    {
                                                        edgeVertInsert_1.adjVertexA = vert;
                                                        edgeVertInsert_1.extraInsertVertexNeededA = extraInsertVertex1EligeForAllInsert;
                                                    }
                                                    else
                                                        if (edgeVertInsert_1.adjVertexA != vert)
                                                        {
                                                            edgeVertInsert_1.adjVertexB = vert;
                                                            edgeVertInsert_1.extraInsertVertexNeededB = extraInsertVertex1EligeForAllInsert;
                                                        }
                                                }
                                            }
                                            else
                                            {
                                                if (edgeVertInsert_1 == null)
                                                {
                                                    edge_edgeVertexInsert_table[edgeThird] = new EdgeVertexInsert(edgeThird, anotherChamferPointMoveVector,
                                                        null, vpi);
                                                }
                                            }
                                        }

                                        // The first point in face arPolys[j] goes into
                                        // polyChamferPointTable. A second one, such as the other
                                        // half of a split corner, is linked both ways as
                                        // siblingChamferPoint and recorded in
                                        // polyChamferPointTable2.
                                        if (vpi.polyChamferPointTable[arPolys[j]] == null)
                                        {
                                            vpi.polyChamferPointTable.Add(arPolys[j], newChamferPoint);
                                        }
                                        else
                                        {
                                            ChamferPoint siblingChamferPoint = (ChamferPoint)vpi.polyChamferPointTable[arPolys[j]];
                                            siblingChamferPoint.siblingChamferPoint = newChamferPoint;
                                            newChamferPoint.siblingChamferPoint = siblingChamferPoint;

                                            vpi.polyChamferPointTable2.Add(arPolys[j], newChamferPoint);
                                        }

                                        // Same unit-wide maximum as for sliding points.
                                        if (maxMoveLength < newChamferPoint.maxMoveLengthA)
                                        {
                                            maxMoveLength = newChamferPoint.maxMoveLengthA;
                                        }
                                        if (maxMoveLength < newChamferPoint.maxMoveLengthB)
                                        {
                                            maxMoveLength = newChamferPoint.maxMoveLengthB;
                                        }
                                    }
                                    #endregion
                                }
                            }

                            // Extra corner point from the option_2 test. It takes a placeholder
                            // edge as its edge, keeps the real corner edges in dummyEdgeA/B, and
                            // uses the computed move as its move vector. It goes only into the
                            // dummy list, so it is not in chamferPoints and takes no part in the
                            // pairing below.
                            if (create_additional_chamfer_pt)
                            {
                                float weight_value_for_chamfer_point = 1;
                                ArrayList edgesToCheck = null;
                                ArrayList weightsForEdges = null;
                                Edge dummyEdg = new Edge(null);
                                ChamferPoint newChamferPoint = new ChamferPoint(
                                    this.chamferEdgeOp, this,
                                    vert,
                                    vpi,
                                    dummyEdg, null,
                                    additional_chamfer_pt_move_value,
                                    (Polygon)arPolys[j],
                                    weight_value_for_chamfer_point,
                                    edgesToCheck,
                                    weightsForEdges,
                                    this.edge_weight_table, this.vertex_weight_table);
                                newChamferPoint.dummyEdgeA = edge_cur;
                                newChamferPoint.dummyEdgeB = nextNbrEdg;


                                chamferPoints_dummy.Add(newChamferPoint);
                            }
                        }
                    }

                    // The lists are handed to the vertex info. The complete points are also
                    // appended to the unit-wide chamferPoints in vertex order.
                    vpi.chamferPoints = chamferPointsComplete;
                    vpi.chamferPts_Dummy = chamferPoints_dummy;

                    foreach (ChamferPoint cp in vpi.chamferPoints)
                    {
                        chamferPoints.Add(cp);
                    }
                    #endregion
                }



                // Pairs points whose originalEdgeB is null and that share originalEdgeA, such as
                // the sliding points made at the two ends of an unselected edge when both vertices
                // belong to this unit. Each records the other in moveLimitCP. The inner search
                // stops at the first match, and the scan is quadratic in the point count.
                for (int i = 0; i < chamferPoints.Count - 1; i++)
                {
                    ChamferPoint cp1 = (ChamferPoint)chamferPoints[i];
                    if (cp1.originalEdgeB == null)
                    {
                        for (int j = i + 1; j < chamferPoints.Count; j++)
                        {
                            ChamferPoint cp2 = (ChamferPoint)chamferPoints[j];
                            if (cp2.originalEdgeB == null)
                            {
                                if (cp1.originalEdgeA == cp2.originalEdgeA)
                                {
                                    cp1.moveLimitCP = cp2;
                                    cp2.moveLimitCP = cp1;
                                    break;
                                }
                            }
                        }
                    }
                }

                // This runs only after every vertex has registered on the insert records, so each
                // update sees all adjacent vertices recorded for its edge.
                foreach (EdgeVertexInsert edgVertInsert in edge_edgeVertexInsert_table.Values)
                {
                    edgVertInsert.UpdateEdgeInsertVertMoveValue();
                }
                // Elapsed wall-clock time, truncated to whole milliseconds, is added to the static
                // running total.
                TimeSpan ts = DateTime.Now - t1;

                ChamferEdgeOp.chamferPtCreateTime += (int)ts.TotalMilliseconds;
            }
            #endregion

        }
        #endregion
    }
    #endregion

}
