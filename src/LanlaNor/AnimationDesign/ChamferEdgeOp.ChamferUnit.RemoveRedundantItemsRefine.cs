/*
 * Splits the selected edges beside chamfered corners and joins the new vertices to each corner's
 * chamfer result vertex. Where flagged, it also adds a side vertex on a neighbouring edge, then
 * deletes corner-divide edges that are no longer needed. Two counting passes size the component's
 * new vertex, polygon and UV storage before any geometry is made, so they must stay in step with
 * the creation passes that follow. Each inserted vertex is recorded in several index-aligned
 * lists, so entry n of each list refers to the same vertex. Edge generalFlag bits serve as shared
 * scratch marks, first for once-per-edge splitting and last for dropping duplicate chamfer loop
 * edges.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ChamferEdgeOp : BaseExtrudeOp 
    {


        private partial class ChamferUnit
        {
            /// <summary>
            /// Runs in a fixed order: reset flags, count, allocate, reset flags, split edges, join
            /// corners and add side vertices, build the deferred side edges, delete corner-divide
            /// edges, deduplicate loop edges, then add the triangle connect edges. Only chamfer
            /// points with a non-null originalEdgeB take part in counting, splitting and joining;
            /// the edge removal walks the vertices collection instead.
            /// </summary>
            private void RemoveRedundantItemsRefine()
            {
                // Running totals of new vertices, polygons and UV entries, reserved in a single
                // call before any geometry is created below.
                int vertexNum = 0;
                int polyNum = 0;
                int uvNum = 0;
                // Clears the visited mark on both original edges of every two-edge point, so the
                // first counting pass can count an edge once even when two chamfer points hold it.
                foreach (ChamferPoint cp in chamferPoints)
                {
                    if (cp.originalEdgeB != null)
                    {
                        cp.originalEdgeA.generalFlag = false;
                        if (cp.originalEdgeB != null)
                            cp.originalEdgeB.generalFlag = false;
                    }
                }
                // First counting pass, per distinct edge: it reserves what the split pass below
                // creates, matching its two-insert and one-insert branches.
                foreach (ChamferPoint cp in chamferPoints)
                {
                    if (cp.originalEdgeB != null)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            Edge selectedEdge = cp.originalEdgeA;
                            if (i == 1)
                                selectedEdge = cp.originalEdgeB;
                            // Setting the flag on first visit means an edge reached from both of
                            // its end points is counted once. Edges whose component is null are
                            // skipped here, as they are in the split pass.
                            if (selectedEdge.generalFlag == false && selectedEdge.component != null)
                            {
                                selectedEdge.generalFlag = true;
                                // An edge with no insert record gives null here and adds nothing
                                // to the totals.
                                EdgeVertexInsert evi = (EdgeVertexInsert)edge_edgeVertexInsert_table[selectedEdge];
                                if (evi != null)
                                {
                                    // An edge with both ends adjacent is split twice. That adds 2
                                    // vertices, and each new vertex also splits the polygons on
                                    // both sides, giving 4 more polygons. With one end adjacent, 1
                                    // vertex and 2 polygons are added.
                                    if (evi.adjVertexB != null)
                                    {
                                        vertexNum += 2;
                                        polyNum += 4;
                                    }
                                    else if (evi.adjVertexA != null)
                                    {
                                        vertexNum += 1;
                                        polyNum += 2;
                                    }
                                }
                            }
                        }
                    }
                }
                // Second counting pass, per chamfer point and edge. Example: a point whose
                // original vertex is adjVertexA of an edge with extraInsertVertexNeededA set adds
                // 1 + 2 = 3 polygons and 2 + 4 = 6 UV entries.
                foreach (ChamferPoint cp in chamferPoints)
                {
                    if (cp.originalEdgeB != null)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            Edge selectedEdge = cp.originalEdgeA;
                            if (i == 1)
                                selectedEdge = cp.originalEdgeB;
                            // No visited flag is checked here, so an edge held by two points is
                            // examined once from each, matching the join pass, which also makes
                            // one corner edge per point.
                            if (selectedEdge.component != null)
                            {
                                EdgeVertexInsert evi = (EdgeVertexInsert)edge_edgeVertexInsert_table[selectedEdge];
                                bool extraInsertVertexNeeded = false;
                                if (evi != null)
                                {
                                    // The inserted vertices are not created until the split pass
                                    // below, so this counts from the adjacent vertex alone and
                                    // does not look at the inserted vertex.
                                    if (evi.adjVertexA != null && evi.adjVertexA == cp.originalVertex)
                                    {
                                        polyNum++;
                                        uvNum += 2;
                                        extraInsertVertexNeeded = evi.extraInsertVertexNeededA;
                                    }
                                    else if (evi.adjVertexB != null && evi.adjVertexB == cp.originalVertex)
                                    {
                                        polyNum++;
                                        uvNum += 2;
                                        extraInsertVertexNeeded = evi.extraInsertVertexNeededB;
                                    }
                                }

                                // Reserves room for what the join pass adds when this flag is set,
                                // namely the side vertex split and its connecting edges: 2 more
                                // polygons and 4 more UV entries.
                                if (extraInsertVertexNeeded)
                                {
                                    polyNum += 2;
                                    uvNum += 4;
                                }
                            }

                        }
                    }
                }
                // Reserves storage for everything both counting passes found, before the passes
                // below start creating geometry.
                component.AllocateNewGeometryInMemory(vertexNum, polyNum, uvNum);
                // The first counting pass left the visited flags set, so they are cleared again
                // before the split pass applies the same once-per-edge rule.
                foreach (ChamferPoint cp in chamferPoints)
                {
                    if (cp.originalEdgeB != null)
                    {
                        cp.originalEdgeA.generalFlag = false;
                        if (cp.originalEdgeB != null)
                            cp.originalEdgeB.generalFlag = false;
                    }
                }

                // Split pass: inserts the vertices counted in the first pass and records each one
                // with its weights, move direction and move limit. It also hands the new connect
                // edges to a chamfer loop or to the center edge list.
                foreach (ChamferPoint cp in chamferPoints)
                {
                    // With TreatTwoSelectedEdgeOnlyVertexAsLoop on, points whose vertex info has
                    // isTwoSelectedEdge set are skipped here, in the join pass and in the edge
                    // removal, though both counting passes still include them.
                    if (ChamferEdgeOp.TreatTwoSelectedEdgeOnlyVertexAsLoop && cp.vertexChamferInfo.isTwoSelectedEdge)
                        continue;
                    if (cp.originalEdgeB != null)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            Edge selectedEdge = cp.originalEdgeA;
                            if (i == 1)
                                selectedEdge = cp.originalEdgeB;
                            // Same once-per-edge rule as the first counting pass, so an edge
                            // shared by two points gets its vertices inserted once.
                            if (selectedEdge.generalFlag == false && selectedEdge.component != null)
                            {
                                selectedEdge.generalFlag = true;
                                EdgeVertexInsert evi = (EdgeVertexInsert)edge_edgeVertexInsert_table[selectedEdge];
                                float edgeLength = (GetVertexPosition(selectedEdge.GetVertA()) - GetVertexPosition(selectedEdge.GetVertB())).Length();
                                if (evi != null)
                                {
                                    float weightA = 1.0f;
                                    float weightB = 1.0f;
                                    float edgeWeightA = 1.0f;
                                    float edgeWeightB = 1.0f;
                                    Vertex weightVertA = null;
                                    Vertex weightVertB = null;
                                    Edge edgeWeight1ForVertA = null;
                                    Edge edgeWeight1ForVertB = null;
                                    Edge edgeWeight2ForVertA = null;
                                    Edge edgeWeight2ForVertB = null;
                                    // Index 0 handles originalEdgeA and index 1 originalEdgeB. The
                                    // matching flag is stored with every vertex inserted on this
                                    // edge.
                                    bool isFalseCloseSelection;
                                    if (i == 0)
                                        isFalseCloseSelection = cp.isFullClosedEdgeSelectionA;
                                    else
                                        isFalseCloseSelection = cp.isFullClosedEdgeSelectionB;
                                    // A vertex weight applies only when an edge end has an entry
                                    // in the table. weightVertA and weightVertB record which end
                                    // supplied it and stay null otherwise.
                                    if (vertex_weight_table != null)
                                    {
                                        if (vertex_weight_table[selectedEdge.GetVertA()] != null)
                                        {
                                            weightA = ((VertexWeightInfo)vertex_weight_table[selectedEdge.GetVertA()]).weight;
                                            weightVertA = (Vertex)selectedEdge.GetVertA();
                                        }
                                        if (vertex_weight_table[selectedEdge.GetVertB()] != null)
                                        {
                                            weightB = ((VertexWeightInfo)vertex_weight_table[selectedEdge.GetVertB()]).weight;
                                            weightVertB = (Vertex)selectedEdge.GetVertB();
                                        }
                                    }
                                    // k selects the edge end: 0 reads the adjacent edges stored
                                    // for end A of the current original edge, and 1 reads those
                                    // for end B. The result fills the A or the B set of
                                    // edge-weight outputs.
                                    if (edge_weight_table != null)
                                    {
                                        for (int k = 0; k < 2; k++)
                                        {
                                            BaseEdge tempAdjacentEdge1 = null;
                                            BaseEdge tempAdjacentEdge2 = null;
                                            if (i == 0)
                                            {
                                                if (k == 0)
                                                {
                                                    tempAdjacentEdge1 = cp.originalEdgeA_A_AdjEdge1;
                                                    tempAdjacentEdge2 = cp.originalEdgeA_A_AdjEdge2;
                                                }
                                                else
                                                {
                                                    tempAdjacentEdge1 = cp.originalEdgeA_B_AdjEdge1;
                                                    tempAdjacentEdge2 = cp.originalEdgeA_B_AdjEdge2;
                                                }
                                            }
                                            else
                                            {
                                                if (k == 0)
                                                {
                                                    tempAdjacentEdge1 = cp.originalEdgeB_A_AdjEdge1;
                                                    tempAdjacentEdge2 = cp.originalEdgeB_A_AdjEdge2;
                                                }
                                                else
                                                {
                                                    tempAdjacentEdge1 = cp.originalEdgeB_B_AdjEdge1;
                                                    tempAdjacentEdge2 = cp.originalEdgeB_B_AdjEdge2;
                                                }
                                            }
                                            float currentWeight = 1.0f;
                                            Edge currentEdgeWeight1 = null;
                                            Edge currentEdgeWeight2 = null;

                                            // When both adjacent edges are weighted, their mean is
                                            // used and both edges are recorded, e.g. weights 0.4
                                            // and 0.8 give 0.6. With one weighted, only its weight
                                            // and slot are used; with none, the weight stays 1 and
                                            // both slots stay null.
                                            if (tempAdjacentEdge1 != null && edge_weight_table[tempAdjacentEdge1] != null && tempAdjacentEdge2 != null && edge_weight_table[tempAdjacentEdge2] != null)
                                            {
                                                currentWeight = 0.5f * (((EdgeWeightInfo)edge_weight_table[tempAdjacentEdge1]).weight + ((EdgeWeightInfo)edge_weight_table[tempAdjacentEdge2]).weight);
                                                currentEdgeWeight1 = (Edge)tempAdjacentEdge1;
                                                currentEdgeWeight2 = (Edge)tempAdjacentEdge2;
                                            }
                                            else if (tempAdjacentEdge1 != null && edge_weight_table[tempAdjacentEdge1] != null)
                                            {
                                                currentWeight = ((EdgeWeightInfo)edge_weight_table[tempAdjacentEdge1]).weight;
                                                currentEdgeWeight1 = (Edge)tempAdjacentEdge1;
                                            }
                                            else if (tempAdjacentEdge2 != null && edge_weight_table[tempAdjacentEdge2] != null)
                                            {
                                                currentWeight = ((EdgeWeightInfo)edge_weight_table[tempAdjacentEdge2]).weight;
                                                currentEdgeWeight2 = (Edge)tempAdjacentEdge2;
                                            }

                                            // Results are stored under the end named by k, so end
                                            // A of the edge always pairs with edgeWeight1ForVertA
                                            // and edgeWeight2ForVertA.
                                            if (k == 0)
                                            {
                                                edgeWeightA = currentWeight;
                                                edgeWeight1ForVertA = currentEdgeWeight1;
                                                edgeWeight2ForVertA = currentEdgeWeight2;
                                            }
                                            else
                                            {
                                                edgeWeightB = currentWeight;
                                                edgeWeight1ForVertB = currentEdgeWeight1;
                                                edgeWeight2ForVertB = currentEdgeWeight2;
                                            }
                                        }
                                    }

                                    // Both ends of the edge border chamfered corners, so two
                                    // vertices are inserted; the first counting pass reserved 2
                                    // vertices and 4 polygons for this.
                                    if (evi.adjVertexB != null)
                                    {
                                        float tempDir1;
                                        float tempDir2;
                                        Vector3 tempMoveDir1 = Vector3.Zero;
                                        Vector3 tempMoveDir2 = Vector3.Zero;
                                        float tempMoveMax1 = Single.MaxValue;
                                        float tempMoveMax2 = Single.MaxValue;
                                        // The edge's vertex A is adjVertexA in this branch. Each
                                        // inserted vertex is paired with the move limit, weight
                                        // vertex and weight edges of its own end.
                                        if (selectedEdge.GetVertA() == evi.adjVertexA)
                                        {
                                            tempDir1 = 0.0f;
                                            tempDir2 = 1.0f;
                                            tempMoveDir1 = My3DUtil.NormalizeVector3((GetVertexPosition(selectedEdge.GetVertB()) - GetVertexPosition(selectedEdge.GetVertA())));
                                            tempMoveDir2 = My3DUtil.NormalizeVector3((GetVertexPosition(selectedEdge.GetVertA()) - GetVertexPosition(selectedEdge.GetVertB())));
                                            tempMoveMax1 = ComputMaxMoveAmount((Vertex)selectedEdge.GetVertA(), selectedEdge);
                                            tempMoveMax2 = ComputMaxMoveAmount((Vertex)selectedEdge.GetVertB(), selectedEdge);
                                            // The directions that reach the move-direction list
                                            // are the ones held by the insert record.
                                            tempMoveDir1 = evi.insertVertexMoveDirA;
                                            tempMoveDir2 = evi.insertVertexMoveDirB;
                                            // Cut positions are listed as 0 then 1, and
                                            // insertVertexA takes the vertex made for cut 0.
                                            ArrayList edgeCutPercentages = new ArrayList();
                                            edgeCutPercentages.Add(tempDir1);
                                            edgeCutPercentages.Add(tempDir2);
                                            ArrayList tempInsertVertexArray;
                                            ArrayList tempConnectEdgeArray;
                                            InsertVerticesOnAnEdge(component, selectedEdge, edgeCutPercentages, true, out tempInsertVertexArray, out tempConnectEdgeArray);
                                            evi.insertVertexA = (Vertex)tempInsertVertexArray[0];
                                            evi.insertVertexB = (Vertex)tempInsertVertexArray[1];
                                            // Sorts the connect edges returned by the split. An
                                            // edge touching the original A end joins that end's
                                            // chamfer loop, and one touching the B end joins the B
                                            // end's loop. The rest touch neither original end and
                                            // go to interConnectCenterEdges.
                                            foreach (Edge tempConnectEdge in tempConnectEdgeArray)
                                            {
                                                if (tempConnectEdge.GetVertA() == selectedEdge.GetVertA() || tempConnectEdge.GetVertB() == selectedEdge.GetVertA())
                                                {
                                                    VertexChamferInfo tempChamferInfo = (VertexChamferInfo)vertexChamferInfoTable[selectedEdge.GetVertA()];
                                                    AddChamferLoopEdges(tempChamferInfo, tempConnectEdge, tempChamferInfo.vertex,true);
                                                }
                                                else if (tempConnectEdge.GetVertA() == selectedEdge.GetVertB() || tempConnectEdge.GetVertB() == selectedEdge.GetVertB())
                                                {
                                                    VertexChamferInfo tempChamferInfo = (VertexChamferInfo)vertexChamferInfoTable[selectedEdge.GetVertB()];
                                                    AddChamferLoopEdges(tempChamferInfo, tempConnectEdge, tempChamferInfo.vertex,true);
                                                }
                                                else
                                                {
                                                    this.interConnectCenterEdges.Add(tempConnectEdge);
                                                }
                                            }
                                            // Each group of Add calls appends one entry to every
                                            // inserted-vertex list, so one index describes one
                                            // vertex across all of them. Adding to one list
                                            // without the others would shift every later vertex's
                                            // data.
                                            insertedVerticesInfo.Add(new InsertedVertexInfo(evi.insertVertexA));
                                            insertedVertexOriginalPositions.Add(GetVertexPosition(evi.insertVertexA));
                                            insertedVertexMoveDirs.Add(tempMoveDir1);
                                            insertedVertexMoveDirWeightVerts.Add(weightVertA);
                                            insertedVertexMoveDirWeightEdges1.Add(edgeWeight1ForVertA);
                                            insertedVertexMoveDirWeightEdges2.Add(edgeWeight2ForVertA);
                                            insertedVertexMoveDirWeightIsFullClosedEdgeSelections.Add(isFalseCloseSelection);
                                            insertedVertexMoveMaxs.Add(tempMoveMax1);

                                            // The second vertex takes the next index in every list
                                            // and is paired with the B end's move limit and
                                            // weights.
                                            insertedVerticesInfo.Add(new InsertedVertexInfo(evi.insertVertexB));
                                            insertedVertexOriginalPositions.Add(GetVertexPosition(evi.insertVertexB));
                                            insertedVertexMoveDirs.Add(tempMoveDir2);
                                            insertedVertexMoveDirWeightVerts.Add(weightVertB);
                                            insertedVertexMoveDirWeightEdges1.Add(edgeWeight1ForVertB);
                                            insertedVertexMoveDirWeightEdges2.Add(edgeWeight2ForVertB);
                                            insertedVertexMoveDirWeightIsFullClosedEdgeSelections.Add(isFalseCloseSelection);
                                            insertedVertexMoveMaxs.Add(tempMoveMax2);
                                            // Both new vertices join the chamfer outputs, and each
                                            // UV move record pairs a vertex with the other vertex
                                            // inserted on the same edge.
                                            chamferOutVertices.Add(evi.insertVertexA);
                                            chamferOutVertices.Add(evi.insertVertexB);
                                            vertexUVMoveInfos.Add(new VertexUVMoveInfo(evi.insertVertexA, evi.insertVertexB));
                                            vertexUVMoveInfos.Add(new VertexUVMoveInfo(evi.insertVertexB, evi.insertVertexA));
                                        }
                                        else
                                        {
                                            // Here the edge's vertex A is not adjVertexA. So the
                                            // outputs for insertVertexA use vertex B's move limit
                                            // and weights, and those for insertVertexB use vertex
                                            // A's.
                                            tempDir1 = 1.0f;
                                            tempDir2 = 0.0f;
                                            tempMoveDir1 = My3DUtil.NormalizeVector3((GetVertexPosition(selectedEdge.GetVertA()) - GetVertexPosition(selectedEdge.GetVertB())));
                                            tempMoveDir2 = My3DUtil.NormalizeVector3((GetVertexPosition(selectedEdge.GetVertB()) - GetVertexPosition(selectedEdge.GetVertA())));
                                            tempMoveMax1 = ComputMaxMoveAmount((Vertex)selectedEdge.GetVertB(), selectedEdge);
                                            tempMoveMax2 = ComputMaxMoveAmount((Vertex)selectedEdge.GetVertA(), selectedEdge);
                                            tempMoveDir1 = evi.insertVertexMoveDirA;
                                            tempMoveDir2 = evi.insertVertexMoveDirB;
                                            ArrayList edgeCutPercentages = new ArrayList();
                                            // Adds tempDir2 (0) before tempDir1 (1), so the cut
                                            // list is again [0, 1] and the results come back in
                                            // the same order as in the other branch.
                                            edgeCutPercentages.Add(tempDir2);
                                            edgeCutPercentages.Add(tempDir1);
                                            ArrayList tempInsertVertexArray;
                                            ArrayList tempConnectEdgeArray;
                                            InsertVerticesOnAnEdge(component, selectedEdge, edgeCutPercentages, true, out tempInsertVertexArray, out tempConnectEdgeArray);
                                            // The indices are swapped relative to the other
                                            // branch: insertVertexA takes the result for cut 1 and
                                            // insertVertexB the result for cut 0.
                                            evi.insertVertexA = (Vertex)tempInsertVertexArray[1];
                                            evi.insertVertexB = (Vertex)tempInsertVertexArray[0];
                                            foreach (Edge tempConnectEdge in tempConnectEdgeArray)
                                            {
                                                if (tempConnectEdge.GetVertA() == selectedEdge.GetVertA() || tempConnectEdge.GetVertB() == selectedEdge.GetVertA())
                                                {
                                                    VertexChamferInfo tempChamferInfo = (VertexChamferInfo)vertexChamferInfoTable[selectedEdge.GetVertA()];
                                                    AddChamferLoopEdges(tempChamferInfo, tempConnectEdge, tempChamferInfo.vertex,true);
                                                }
                                                else if (tempConnectEdge.GetVertA() == selectedEdge.GetVertB() || tempConnectEdge.GetVertB() == selectedEdge.GetVertB())
                                                {
                                                    VertexChamferInfo tempChamferInfo = (VertexChamferInfo)vertexChamferInfoTable[selectedEdge.GetVertB()];
                                                    AddChamferLoopEdges(tempChamferInfo, tempConnectEdge, tempChamferInfo.vertex,true);
                                                }
                                                else
                                                {
                                                    this.interConnectCenterEdges.Add(tempConnectEdge);
                                                }
                                            }
                                            insertedVerticesInfo.Add(new InsertedVertexInfo(evi.insertVertexA));
                                            insertedVertexOriginalPositions.Add(GetVertexPosition(evi.insertVertexA));
                                            insertedVertexMoveDirs.Add(tempMoveDir1);
                                            // The weights follow that vertex mapping.
                                            // insertVertexA gets the B end's weight vertex and
                                            // edges, and insertVertexB gets the A end's just
                                            // below.
                                            insertedVertexMoveDirWeightVerts.Add(weightVertB);
                                            insertedVertexMoveDirWeightEdges1.Add(edgeWeight1ForVertB);
                                            insertedVertexMoveDirWeightEdges2.Add(edgeWeight2ForVertB);
                                            insertedVertexMoveDirWeightIsFullClosedEdgeSelections.Add(isFalseCloseSelection);
                                            insertedVertexMoveMaxs.Add(tempMoveMax1);

                                            insertedVerticesInfo.Add(new InsertedVertexInfo(evi.insertVertexB));
                                            insertedVertexOriginalPositions.Add(GetVertexPosition(evi.insertVertexB));
                                            insertedVertexMoveDirs.Add(tempMoveDir2);
                                            insertedVertexMoveDirWeightVerts.Add(weightVertA);
                                            insertedVertexMoveDirWeightEdges1.Add(edgeWeight1ForVertA);
                                            insertedVertexMoveDirWeightEdges2.Add(edgeWeight2ForVertA);
                                            insertedVertexMoveDirWeightIsFullClosedEdgeSelections.Add(isFalseCloseSelection);
                                            insertedVertexMoveMaxs.Add(tempMoveMax2);
                                            chamferOutVertices.Add(evi.insertVertexA);
                                            chamferOutVertices.Add(evi.insertVertexB);
                                            vertexUVMoveInfos.Add(new VertexUVMoveInfo(evi.insertVertexA, evi.insertVertexB));
                                            vertexUVMoveInfos.Add(new VertexUVMoveInfo(evi.insertVertexB, evi.insertVertexA));
                                        }

                                    }
                                    else if (evi.adjVertexA != null)
                                    {

                                        // Only adjVertexA is set, so one vertex is inserted,
                                        // matching the 1 vertex and 2 polygons reserved in the
                                        // first counting pass.
                                        float tempDir;
                                        Vector3 tempMoveDir = Vector3.Zero;
                                        float tempMoveMax = Single.MaxValue;
                                        // The cut goes at 0 when the edge's A end is adjVertexA
                                        // and at 1 otherwise, and the move limit comes from that
                                        // same end. Both branches take insertVertexMoveDirA as the
                                        // direction.
                                        if (selectedEdge.GetVertA() == evi.adjVertexA)
                                        {
                                            tempMoveMax = ComputMaxMoveAmount((Vertex)selectedEdge.GetVertA(), selectedEdge);
                                            tempDir = 0.0f;
                                            tempMoveDir = evi.insertVertexMoveDirA;
                                        }
                                        else
                                        {
                                            tempMoveMax = ComputMaxMoveAmount((Vertex)selectedEdge.GetVertB(), selectedEdge);
                                            tempDir = 1.0f;
                                            tempMoveDir = evi.insertVertexMoveDirA;
                                        }
                                        Edge tempConnectEdge1;
                                        Edge tempConnectEdge2;
                                        // The split writes the new vertex straight into
                                        // evi.insertVertexA, which the join pass later links to
                                        // the chamfer result vertex. It also returns the two edges
                                        // left on either side of that vertex.
                                        InsertOneVertexOnAnEdge(component, selectedEdge, tempDir, true, out evi.insertVertexA, out tempConnectEdge1, out tempConnectEdge2);
                                        ArrayList tempConnectEdges = new ArrayList();
                                        tempConnectEdges.Add(tempConnectEdge1);
                                        tempConnectEdges.Add(tempConnectEdge2);
                                        Vertex adjacentVertex;
                                        // Picks the end that the loop edge must touch. If this
                                        // point's vertex is adjVertexA, that is the point's own
                                        // vertex; otherwise the end opposite this point's vertex
                                        // is used.
                                        if (evi.adjVertexA == cp.originalVertex)
                                        {
                                            if (selectedEdge.GetVertA() == cp.originalVertex)
                                                adjacentVertex = (Vertex)selectedEdge.GetVertA();
                                            else
                                                adjacentVertex = (Vertex)selectedEdge.GetVertB();
                                        }
                                        else
                                        {
                                            if (selectedEdge.GetVertA() == cp.originalVertex)
                                                adjacentVertex = (Vertex)selectedEdge.GetVertB();
                                            else
                                                adjacentVertex = (Vertex)selectedEdge.GetVertA();
                                        }


                                        // The half touching that end joins the chamfer loop of
                                        // adjVertexA, and the other half goes to
                                        // interConnectCenterEdges.
                                        foreach (Edge tempConnectEdge in tempConnectEdges)
                                        {
                                            if (tempConnectEdge.GetVertA() == adjacentVertex || tempConnectEdge.GetVertB() == adjacentVertex)
                                            {
                                                VertexChamferInfo tempChamferInfo = (VertexChamferInfo)vertexChamferInfoTable[evi.adjVertexA];
                                                AddChamferLoopEdges(tempChamferInfo, tempConnectEdge, tempChamferInfo.vertex,true);
                                            }
                                            else
                                            {
                                                this.interConnectCenterEdges.Add(tempConnectEdge);
                                            }
                                        }
                                        Vertex useVertForInputWeight;
                                        Edge useEdgeForInputWeight1;
                                        Edge useEdgeForInputWeight2;
                                        // The weight inputs come from whichever edge end equals
                                        // adjVertexA, the same end that chose the cut and the move
                                        // limit.
                                        if (selectedEdge.GetVertA() == evi.adjVertexA)
                                        {
                                            useVertForInputWeight = weightVertA;
                                            useEdgeForInputWeight1 = edgeWeight1ForVertA;
                                            useEdgeForInputWeight2 = edgeWeight2ForVertA;
                                        }
                                        else
                                        {
                                            useVertForInputWeight = weightVertB;
                                            useEdgeForInputWeight1 = edgeWeight1ForVertB;
                                            useEdgeForInputWeight2 = edgeWeight2ForVertB;
                                        }

                                        insertedVerticesInfo.Add(new InsertedVertexInfo(evi.insertVertexA));
                                        insertedVertexOriginalPositions.Add(GetVertexPosition(evi.insertVertexA));
                                        insertedVertexMoveDirs.Add(tempMoveDir);
                                        insertedVertexMoveDirWeightVerts.Add(useVertForInputWeight);
                                        insertedVertexMoveDirWeightEdges1.Add(useEdgeForInputWeight1);
                                        insertedVertexMoveDirWeightEdges2.Add(useEdgeForInputWeight2);
                                        insertedVertexMoveDirWeightIsFullClosedEdgeSelections.Add(isFalseCloseSelection);
                                        insertedVertexMoveMaxs.Add(tempMoveMax);
                                        chamferOutVertices.Add(evi.insertVertexA);
                                        // The UV move pairs the new vertex with the edge end that
                                        // is not adjVertexA.
                                        vertexUVMoveInfos.Add(new VertexUVMoveInfo(evi.insertVertexA, (selectedEdge.GetVertA() == evi.adjVertexA ? selectedEdge.GetVertB() : selectedEdge.GetVertA())));
                                    }
                                }
                            }
                        }
                    }
                }

                // vertSides1, vertSides2, vertSides3, chamferEdges and triRemainVerts grow
                // together, one entry per extra side vertex. So one index links the inserted
                // vertex, the side vertex, the corner's chamfer info, the cut edge and the
                // optional triangle vertex.
                ArrayList vertSides1 = new ArrayList();
                ArrayList vertSides2 = new ArrayList();
                ArrayList vertSides3 = new ArrayList();
                ArrayList chamferEdges = new ArrayList();
                ArrayList triRemainVerts = new ArrayList();
                // Join pass, per point and edge without a visited check: it links the chamfer
                // result vertex to the inserted vertex at that point's corner. When flagged, it
                // also adds a side vertex on a neighbouring edge.
                foreach (ChamferPoint cp in chamferPoints)
                {
                    if (ChamferEdgeOp.TreatTwoSelectedEdgeOnlyVertexAsLoop && cp.vertexChamferInfo.isTwoSelectedEdge)
                        continue;
                    if (cp.originalEdgeB != null)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            Edge useEdge = cp.originalEdgeA;
                            if (i == 1)
                                useEdge = cp.originalEdgeB;
                            if (useEdge.component != null)
                            {
                                EdgeVertexInsert evi = (EdgeVertexInsert)edge_edgeVertexInsert_table[useEdge];
                                if (evi != null)
                                {
                                    Edge tempEdge = null;
                                    bool extraInsertVertexNeeded = false;
                                    Vertex tempExtraSideVertex = null;
                                    // Joins the chamfer result vertex to the inserted vertex at
                                    // this point's corner. The counting pass uses these tests
                                    // without the inserted-vertex check, so the reserved memory
                                    // is never less than what is made here.
                                    if (evi.adjVertexA != null && evi.adjVertexA == cp.originalVertex && evi.insertVertexA != null)
                                    {
                                        Util.CreateAnEdgeBtwTwoVertices(component, cp.resultVertex, evi.insertVertexA, out tempEdge);
                                        extraInsertVertexNeeded = evi.extraInsertVertexNeededA;
                                        tempExtraSideVertex = evi.insertVertexA;
                                    }
                                    else if (evi.adjVertexB != null && evi.adjVertexB == cp.originalVertex && evi.insertVertexB != null)
                                    {
                                        Util.CreateAnEdgeBtwTwoVertices(component, cp.resultVertex, evi.insertVertexB, out tempEdge);
                                        extraInsertVertexNeeded = evi.extraInsertVertexNeededB;
                                        tempExtraSideVertex = evi.insertVertexB;
                                    }
                                    // No edge is made when this point's vertex is not an adjacent
                                    // vertex of the edge, or when the matching inserted vertex is
                                    // null; nothing further happens for this edge then.
                                    if (tempEdge != null)
                                    {
                                        VertexChamferInfo chamferInfoTable = (VertexChamferInfo)vertexChamferInfoTable[cp.originalVertex];
                                        AddChamferLoopEdges(chamferInfoTable, tempEdge, tempExtraSideVertex, false);

                                        if (extraInsertVertexNeeded)
                                        {
                                            // Looks among the original vertex's edges for the one
                                            // ending at the inserted vertex, the piece that now
                                            // runs from the corner to the new vertex.
                                            BaseEdge[] vertexOriginalEdges = cp.originalVertex.GetEdgeArray();
                                            Edge startSideEdge = null;
                                            foreach (Edge tempOriginalVertexEdge in vertexOriginalEdges)
                                            {
                                                if (tempOriginalVertexEdge.GetVertA() == tempExtraSideVertex || tempOriginalVertexEdge.GetVertB() == tempExtraSideVertex)
                                                {
                                                    startSideEdge = tempOriginalVertexEdge;
                                                    break;
                                                }
                                            }
                                            // If no edge joins the corner to the inserted vertex,
                                            // a bare Exception ends the method, and geometry
                                            // already created in this method stays in place.
                                            if (startSideEdge == null)
                                            {
                                                throw new Exception();
                                            }

                                                // get the start side edge and the
                                                // start center edge (not chamfered polygon edges but original center edge)
                                                Edge startCenterEdge = null;
                                            // startCenterPoly is the face of startSideEdge that is
                                            // neither face of the new corner edge tempEdge.
                                            Polygon startCenterPoly = startSideEdge.GetPolyA() != tempEdge.GetPolyA() && startSideEdge.GetPolyA() != tempEdge.GetPolyB() ? (Polygon)startSideEdge.GetPolyA() : (Polygon)startSideEdge.GetPolyB();
                                            // The search runs only when startSideEdge has faces on
                                            // both sides. A one-sided edge leaves startCenterEdge
                                            // null, and the check below then throws.
                                            if (startSideEdge.GetPolyA() != null && startSideEdge.GetPolyB() != null)
                                            {
                                                foreach (Edge tempOriginalVertexEdge in vertexOriginalEdges)
                                                {
                                                    if (tempOriginalVertexEdge != startSideEdge)
                                                    {
                                                        // Takes the first other corner edge that also
                                                        // borders startCenterPoly.
                                                        if (tempOriginalVertexEdge.GetPolyA() == startCenterPoly || tempOriginalVertexEdge.GetPolyB() == startCenterPoly)
                                                        {
                                                            startCenterEdge = tempOriginalVertexEdge;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            // Without a second corner edge on that face there is
                                            // no reference vertex to continue from, so the method
                                            // throws.
                                            if (startCenterEdge == null)
                                            {
                                                throw new Exception();
                                            }

                                            //get the verticalRefVert 
                                            Vertex verticalRefVert = cp.originalVertex != startCenterEdge.GetVertA() ? (Vertex)startCenterEdge.GetVertA() : (Vertex)startCenterEdge.GetVertB();
                                            // viaEdge is the first other edge at verticalRefVert
                                            // lying on startCenterPoly; the method throws if there
                                            // is none. viaEdge2 is optional: another edge there
                                            // that shares a face with viaEdge.
                                            Edge viaEdge = null;
                                            Edge viaEdge2 = null;
                                            BaseEdge[] edges = verticalRefVert.GetEdgeArray();
                                            foreach (Edge tempEdge2 in edges)
                                            {
                                                if (tempEdge2 != startCenterEdge)
                                                {
                                                    if (tempEdge2.GetPolyA() == startCenterPoly || tempEdge2.GetPolyB() == startCenterPoly)
                                                    {
                                                        viaEdge = tempEdge2;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (viaEdge == null)
                                            {
                                                throw new Exception();
                                            }
                                            foreach (Edge tempEdge2 in edges)
                                            {
                                                if (tempEdge2 != startCenterEdge && tempEdge2 != viaEdge)
                                                {
                                                    if (tempEdge2.GetPolyA() == viaEdge.GetPolyA() || tempEdge2.GetPolyA() == viaEdge.GetPolyB() || tempEdge2.GetPolyB() == viaEdge.GetPolyA() || tempEdge2.GetPolyB() == viaEdge.GetPolyB())
                                                    {
                                                        viaEdge2 = tempEdge2;
                                                        break;
                                                    }
                                                }
                                            }
                                            // refVertForDir starts as the far end of viaEdge. If
                                            // that vertex has exactly two edges, it is stepped
                                            // over once, to the vertex across its other edge.
                                            // Example: viaEdge runs R to P, and P joins only R and
                                            // Q, so Q is used.
                                            Vertex refVertForDir = viaEdge.GetVertA() != verticalRefVert ? (Vertex)viaEdge.GetVertA() : (Vertex)viaEdge.GetVertB();
                                            if (refVertForDir.NumVertexEdges() == 2)
                                            {
                                                BaseEdge[] tempEdges = refVertForDir.GetEdgeArray();
                                                Edge tempEdge1 = (Edge)tempEdges[0];
                                                Edge tempEdge2 = (Edge)tempEdges[1];
                                                if (tempEdge1.GetVertA() != verticalRefVert && tempEdge1.GetVertB() != verticalRefVert)
                                                {
                                                    refVertForDir = tempEdge1.GetVertA() != refVertForDir ? (Vertex)tempEdge1.GetVertA() : (Vertex)tempEdge1.GetVertB();
                                                }
                                                else
                                                {
                                                    refVertForDir = tempEdge2.GetVertA() != refVertForDir ? (Vertex)tempEdge2.GetVertA() : (Vertex)tempEdge2.GetVertB();
                                                }
                                            }
                                            Vertex sideCenterVertex;
                                            Edge sideCenterEdge1;
                                            Edge sideCenterEdge2;
                                            // Splits viaEdge at cut 0 with the last flag false,
                                            // whereas the split pass passes true; the new vertex
                                            // becomes the side vertex.
                                            InsertOneVertexOnAnEdge(component, viaEdge, 0.0f, false, out sideCenterVertex, out sideCenterEdge1, out sideCenterEdge2);
                                         
                                            // Of the two halves, the one touching verticalRefVert
                                            // becomes the chamfer cut edge and joins the corner's
                                            // chamfer loop. The other half is kept as an outer
                                            // interconnect edge.
                                            Edge chamferCutEdge = sideCenterEdge1.GetVertA() == verticalRefVert || sideCenterEdge1.GetVertB() == verticalRefVert ? sideCenterEdge1 : sideCenterEdge2;
                                            Edge actualCenterEdge = sideCenterEdge1 != chamferCutEdge ?sideCenterEdge1: sideCenterEdge2;
                                            AddChamferLoopEdges(chamferInfoTable, chamferCutEdge, verticalRefVert, false);

                                            interConnectOuterEdges.Add(actualCenterEdge);
                                            chamferEdges.Add(chamferCutEdge);
                                            chamferOutVertices.Add(sideCenterVertex);
                                            // The extra-inserted lists are index-aligned like the
                                            // inserted-vertex lists. Their direction sources are
                                            // verticalRefVert and refVertForDir, and their
                                            // position references are the corner's original vertex
                                            // and the inserted vertex.
                                            extraInsertedVerticesInfo.Add(new ExtraInsertedVertexInfo(sideCenterVertex));
                                            extraInsertedVertDirSourceVertexAs.Add(verticalRefVert);
                                            extraInsertedVertDirSourceVertexBs.Add(refVertForDir);
                                            extraInsertedVertexPosRefVertsA.Add(cp.originalVertex);
                                            extraInsertedVertexPosRefVertsB.Add(tempExtraSideVertex);
                                           
                                            // The edge from the inserted vertex to the side vertex
                                            // is not made here. It is queued and built only after
                                            // this pass has finished all of its edge and face
                                            // searches.
                                            vertSides1.Add(tempExtraSideVertex);
                                            vertSides2.Add(sideCenterVertex);
                                            vertSides3.Add(vertexChamferInfoTable[cp.originalVertex]);
                                            Vertex tempTriRemainVert = null;
                                            // The triangle-remaining vertex is the far end of
                                            // viaEdge2. It is kept only when its Contains checks
                                            // against component.ar_Vertexs and originalVerts pass
                                            // and vertexChamferInfoTable has no entry for it.
                                            // Otherwise null is added, so the list stays aligned.
                                            if (viaEdge2 != null)
                                            {
                                                
                                                tempTriRemainVert = viaEdge2.GetVertA() != verticalRefVert ? (Vertex)viaEdge2.GetVertA() : (Vertex)viaEdge2.GetVertB();
                                                if (!tempTriRemainVert.Contains(component.ar_Vertexs) || !tempTriRemainVert.Contains(originalVerts) || vertexChamferInfoTable.Contains(tempTriRemainVert))
                                                    tempTriRemainVert = null;
                                            }
                                            triRemainVerts.Add(tempTriRemainVert);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Builds each queued edge from an inserted vertex to its side vertex and adds it
                // to the chamfer loop of the stored corner info.
                for (int i = 0; i < vertSides1.Count; i++)
                {
                    Edge newEdge;
                    Util.CreateAnEdgeBtwTwoVertices(component, (Vertex)vertSides1[i], (Vertex)vertSides2[i], out newEdge);
                    VertexChamferInfo tempInfo = (VertexChamferInfo)vertSides3[i];
                    AddChamferLoopEdges(tempInfo, newEdge, (Vertex)vertSides1[i], false);
                }
                // Collects corner-divide edges to delete; the Contains checks keep each edge in
                // the list at most once.
                ArrayList removedEdge = new ArrayList();
                // cornerDivideEdges, cornerDivideEdges2, cornerDivideSourceEdgesA and
                // cornerDivideSourceEdgesB are all read at the same index i.
                foreach (Vertex vert in vertices)
                {
                    VertexChamferInfo chamferInfo = (VertexChamferInfo)vertexChamferInfoTable[vert];
                    if (chamferInfo != null)
                    {
                        if (ChamferEdgeOp.TreatTwoSelectedEdgeOnlyVertexAsLoop && chamferInfo.isTwoSelectedEdge)
                            continue;
                        if (chamferInfo.cornerDivideEdges != null)
                        {
                            for (int i = 0; i < chamferInfo.cornerDivideEdges.Count; i++)
                            {
                                Edge tempEdge = (Edge)chamferInfo.cornerDivideEdges[i];
                                Edge tempEdge2 = (Edge)chamferInfo.cornerDivideEdges2[i];

                                // A pair that has a second divide edge is removed as a whole.
                                if (tempEdge2 != null)
                                {
                                    if (!removedEdge.Contains(tempEdge))
                                    {
                                        removedEdge.Add(tempEdge);
                                    }
                                    if (!removedEdge.Contains(tempEdge2))
                                    {
                                        removedEdge.Add(tempEdge2);
                                    }
                                }
                                else if (tempEdge != null && edge_edgeVertexInsert_table != null)
                                {
                                    // A single divide edge is removed only when this vertex is an
                                    // adjacent vertex in the insert records of both source edges.
                                    // If only one source edge or neither qualifies, the edge
                                    // stays.
                                    Edge tempEdge_edgeA = (Edge)chamferInfo.cornerDivideSourceEdgesA[i];
                                    Edge tempEdge_edgeB = (Edge)chamferInfo.cornerDivideSourceEdgesB[i];
                                    EdgeVertexInsert evi = (EdgeVertexInsert)edge_edgeVertexInsert_table[tempEdge_edgeA];
                                    EdgeVertexInsert evi2 = (EdgeVertexInsert)edge_edgeVertexInsert_table[tempEdge_edgeB];
                                    bool needToRemoveEdge = false;
                                    bool needToRemoveEdge2 = false;
                                    if (evi != null)
                                    {
                                        if ((evi.adjVertexA != null && evi.adjVertexA == vert) || (evi.adjVertexB != null && evi.adjVertexB == vert))
                                        {
                                            needToRemoveEdge = true;
                                        }
                                    }
                                    if (evi2 != null)
                                    {
                                        if ((evi2.adjVertexA != null && evi2.adjVertexA == vert) || (evi2.adjVertexB != null && evi2.adjVertexB == vert))
                                        {
                                            needToRemoveEdge2 = true;
                                        }
                                    }
                                    if (needToRemoveEdge && needToRemoveEdge2)
                                    {
                                        if (!removedEdge.Contains(tempEdge))
                                        {
                                            removedEdge.Add(tempEdge);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (removedEdge.Count > 0)
                {
                    // The edges are deleted from the component first, then dropped from the
                    // chamfer loop bookkeeping.
                    Util.RemoveClosedEdges(component, removedEdge,true);
                    foreach (Edge tempEdge in removedEdge)
                    {
                        RemoveChamferLoopEdges(tempEdge);
                    }
                }

                //reset the chamfer loop edges;
                ArrayList newData = new ArrayList();
                // Deduplicates chamferLoopEdges while keeping first-occurrence order: every flag
                // is set, then the first visit of an edge clears it and keeps the edge. Example:
                // [e1, e2, e1] becomes [e1, e2], with both flags left false.
                foreach (Edge tempEdge in chamferLoopEdges)
                    tempEdge.generalFlag = true;
                foreach (Edge tempEdge in chamferLoopEdges)
                {
                    if (tempEdge.generalFlag)
                    {
                        tempEdge.generalFlag = false;
                        newData.Add(tempEdge);
                    }
                }
                chamferLoopEdges = newData;
                // For each side vertex with a triangle-remaining vertex, records the pair and
                // joins them with a new edge. It also stores a clean-up record holding the chamfer
                // cut edge at the same index; a null entry adds nothing.
                for (int i = 0; i < vertSides2.Count; i++)
                {
                    Vertex tranVert2 = (Vertex)vertSides2[i];
                    Vertex remainVert = (Vertex)triRemainVerts[i];
                    if (remainVert != null)
                    {
                        triConnectVerts.Add(tranVert2);
                        triConnectVerts.Add(remainVert);
                        Edge edgeTrantVertAAndRemainVert;
                        Util.CreateAnEdgeBtwTwoVertices(component, tranVert2, remainVert, out edgeTrantVertAAndRemainVert);
                        CleanUpConnectInfo cInfo = new CleanUpConnectInfo(tranVert2, remainVert, (Edge)chamferEdges[i]);
                        cleanUpConnectInfos.Add(cInfo);
                    }
                }
            }
        }
    }
}
