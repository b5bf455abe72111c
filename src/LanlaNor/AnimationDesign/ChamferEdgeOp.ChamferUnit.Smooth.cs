/*
 * Pushes chamfer vertices outward and reshapes the inserted vertices so the chamfer profile comes
 * out bevelled, rounded or offset. Smooth(bool) sets every chamfer vertex from its stored original
 * position plus a push along its move direction, then updates the inserted edge vertices, and may
 * hand off to a segment-based round or flatten pass. Smooth_Obselete is one such pass. For each
 * chamfer vertex and each segment layer it collects per-vertex vMove offsets in
 * vertex_vertexSmoothInfo_table and applies them all together. InsertOneVertexOnAnEdge wraps the
 * shared edge-splitting helper so that pieces of the original chamfer edges stay tracked.
 */
using System;
using SlimDX;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Remoting.Contexts;

namespace LanlaNor.AnimationDesign
{
   public partial class ChamferEdgeOp : BaseExtrudeOp
   {

      private partial class ChamferUnit
      {
         /// <summary>
         /// Splits an edge through Util, then keeps edgesSplitFromOrigianlChamferEdge closed under
         /// splitting. If the split edge was in that set, both new edges are added, so pieces of
         /// pieces are still recognised later. The split edge itself is left in the set.
         /// </summary>
         private void InsertOneVertexOnAnEdge(Component component, Edge edge, float pos,
            bool optimizeAfftectedPolys, out Vertex createdVertex, out Edge createdEdgeA, out Edge createdEdgeB)
         {
            Util.InsertOneVertexOnAnEdge(component, edge, pos, optimizeAfftectedPolys,
               out createdVertex, out createdEdgeA, out createdEdgeB);
            // This must run after the Util call, because createdEdgeA and createdEdgeB only exist
            // once the split is done.
            if (edgesSplitFromOrigianlChamferEdge.Contains(edge))
            {
               edgesSplitFromOrigianlChamferEdge.Add(createdEdgeA);
               edgesSplitFromOrigianlChamferEdge.Add(createdEdgeB);
            }
         }

         /// <summary>
         /// Read from chamferEdgeOp.useSpline on every access, so it always reflects the op's
         /// current setting.
         /// </summary>
         private bool isInCustomShape
         {
            get { return this.chamferEdgeOp.useSpline; }

         }
         /// <summary>
         /// Chamfer vertices are always set from info.vOriginal, so repeated calls do not add their
         /// pushes together. isInitialPass is only passed on to the segment pass. The segment pass
         /// runs for non-extrude styles, or for extrude style when sudivideInExtrudeStyleRounded is
         /// set. roundSegments takes priority over flatSegments, and -1 in both means no segment
         /// pass.
         /// </summary>
         private void Smooth(bool isInitialPass)
         {
            // 1. Always first reset all points to original position for the extrudeStyle
            if (chamferEdgeOp.extrudeStyle && smoothOffsetSegments > 0)
            {
               // With offset segments in extrude style, step 3 refits only some inserted vertices.
               // The rest keep the UpdatePos result computed here from the unpushed originals.
               foreach (VertexChamferInfo info in vertexChamferInfoTable.Values)
               {
                  SetVertexPosition(info.vertex, info.vOriginal);
               }
               foreach (EdgeInsertVertex edgeInsertVertex in edgeInsertVerts)
               {
                  edgeInsertVertex.UpdatePos();
               }

            }

            // 2. Move the chamfer vertices outward along their move direction

            foreach (VertexChamferInfo info in vertexChamferInfoTable.Values)
            {
               // The offset is push times the extrude op's totalExtrudeAmount along moveDir. For
               // example, push 0.5, amount 2, moveDir (0,1,0) and vOriginal (1,0,0) give (1,1,0).
               SetVertexPosition(info.vertex, info.vOriginal +
                  chamferEdgeOp.push
                     * chamferEdgeOp.modelDesigner.extrudeEdgeOp.totalExtrudeAmount
                     * info.moveDir);
            }

            // 3. Fit offsetsegments points back to the smooth curve
            if (chamferEdgeOp.extrudeStyle && smoothOffsetSegments > 0)
            {
               foreach (EdgeInsertVertex edgeInsertVertex in edgeInsertVerts)
               {
                  // Inserted vertices whose offset is at most smoothOffsetSegments keep their step
                  // 1 positions. With smoothOffsetSegments 2, only offsets 3 and up are refit by
                  // UpdatePos2.
                  if (edgeInsertVertex.offset > smoothOffsetSegments)
                  {
                     edgeInsertVertex.UpdatePos2();
                  }
               }
            }
            else // style is either bevel, or standard "round" chamfer
            {
               // In this branch every inserted vertex is recomputed after the push, so it follows
               // the pushed chamfer vertices.
               foreach (EdgeInsertVertex edgeInsertVertex in edgeInsertVerts)
               {
                  edgeInsertVertex.UpdatePos();
               }
            }

            if (!chamferEdgeOp.extrudeStyle || chamferEdgeOp.sudivideInExtrudeStyleRounded)
            {
               if (roundSegments != -1)
               {
                  // If both counts are set, roundSegments wins and flatSegments is ignored.
                  Smooth(roundSegments, smoothOffsetSegments, isInitialPass);
               }
               else if (flatSegments != -1)
               {
                  Flatten(flatSegments, smoothOffsetSegments, isInitialPass);
               }
            }
         }
         /// <summary>
         /// Returns with nothing moved when offsetSegments &gt;= segments, because no layer lies in
         /// the smoothing range l = offsetSegments..segments-1.
         /// </summary>
         private void Smooth_Obselete(int segments, int offsetSegments, bool isInitialPass)
         {
            if (offsetSegments >= segments) return;

            // This exponent is applied to every linear fade below. At 1 the fades stay linear.
            float finalVertexMoveMultiplierFactorFadePow = 1f;

            float finalVertexMoveMultiplierFactorFirstSegment = 4;
            float finalVertexMoveMultiplierFactorLastSegment = 2f;
            // Each factor ramps linearly over n = segments - offsetSegments. It equals its
            // FirstSegment value at n = 2 and changes by (Last - First)/8 per extra segment. For n
            // = 6 this gives 4 + 4*(2-4)/8 = 3, adjCornerFactor 1.2 + 4*(-0.5)/8 = 0.95, and
            // lastLayerFactor 1 + 4/8 = 1.5.
            float finalVertexMoveMultiplierFactor =
               (segments - offsetSegments - 2) * (finalVertexMoveMultiplierFactorLastSegment - finalVertexMoveMultiplierFactorFirstSegment)
                  / 8
               + finalVertexMoveMultiplierFactorFirstSegment;

            float adjCornerFactorFirstSegment = 1.2f;
            float adjCornerFactorLastSegment = 0.7f;
            float adjCornerFactor =
               (segments - offsetSegments - 2) * (adjCornerFactorLastSegment - adjCornerFactorFirstSegment)
                  / 8
               + adjCornerFactorFirstSegment;

            float lastLayerFactorFirstSegment = 1f;
            float lastLayerFactorLastSegment = 2f;
            // Only this ramp is clamped, so lastLayerFactor reaches 2 at n = 10 and stays there.
            float lastLayerFactor = Math.Min(lastLayerFactorLastSegment,
               (segments - offsetSegments - 2) * (lastLayerFactorLastSegment - lastLayerFactorFirstSegment)
                  / 8
               + lastLayerFactorFirstSegment);

            foreach (VertexChamferInfo vkvp in vertexChamferInfoTable.Values)
            {
               // 1. clear all previous values of vMove
               foreach (VertexSmoothInfo vInfoSmooth in vertex_vertexSmoothInfo_table.Values)
               {
                  vInfoSmooth.vMove = Vector3.Zero;
               }
               // retractCount starts at the internal edge count, with a minimum of 2. It drops
               // back to 2 when no couple carries a smoothing array. In extrude style it is
               // replaced by the count of smoothing control edges.
               int retractCount = Math.Max(2, vkvp.internalEdges.Count);
               int adjPairCount = 0;
               // Counts the couples that have a vertexSmoothArray on at least one side.
               foreach (AdjEdgePairCouple adjEP in vkvp.adjEdgePairCouples)
               {
                  if ((adjEP.adjEdgePairA != null && adjEP.adjEdgePairA.vertexSmoothArray != null) ||
                       (adjEP.adjEdgePairB != null && adjEP.adjEdgePairB.vertexSmoothArray != null))
                  {
                     adjPairCount++;
                  }
               }
               if (adjPairCount == 0)
               {
                  retractCount = 2;
               }
               if (chamferEdgeOp.extrudeStyle)
                  retractCount = vkvp.smoothControlInternalEdges.Count;

               // ***** Do not retract any more if there are only two edges that are collinear
               if (!chamferEdgeOp.extrudeStyle)
               {
                  // Takes the far endpoint of each smoothing control edge and builds unit
                  // directions from the chamfer vertex towards them.
                  ArrayList rec_verts = new ArrayList();
                  for (int m = 0; m < vkvp.smoothControlInternalEdges.Count; m++)
                  {
                     Edge ie = (Edge)vkvp.smoothControlInternalEdges[m];
                     rec_verts.Add(vkvp.smoothControlInternalEdgeVertBs[m]);
                  }
                  ArrayList rec_direction_vectors = new ArrayList();
                  foreach (Vertex cv in rec_verts)
                  {
                     Vector3 dir = GetVertexPosition(cv) - GetVertexPosition(vkvp.vertex);
                     rec_direction_vectors.Add(My3DUtil.NormalizeVector3(dir));
                  }
                  int num_recs = 0;
                  {
                     ArrayList rec_direction_vectors_skip = new ArrayList();
                     // Looks for opposite directions by testing each vector against the negation
                     // of each later one. A match counts once and puts the partner index on the
                     // skip list, so that partner cannot pair again. Two edges in a straight line
                     // give num_recs 1.
                     for (int n = 0; n < rec_direction_vectors.Count; n++)
                     {
                        Vector3 v_i = (Vector3)rec_direction_vectors[n];
                        for (int p = n + 1; p < rec_direction_vectors.Count; p++)
                        {
                           if (!rec_direction_vectors_skip.Contains(p))
                           {
                              Vector3 v_j = -(Vector3)rec_direction_vectors[p];
                              float angle = My3DUtil.GetAngleBetweenTwoVectors(v_i, v_j);

                              if (angle < My3DUtil.snapRangeAngleRadian)
                              {
                                 num_recs++;
                                 rec_direction_vectors_skip.Add(p);
                                 break;
                              }
                           }
                        }
                     }
                  }
                  if (num_recs > 0)
                  {
                     // When a straight pair exists, retractCount is reduced by 2. It is restored
                     // to 2 if that leaves it at zero or below, or if at most one couple is
                     // adjacent. For example, 4 edges with 2 adjacent couples become 2.
                     retractCount = retractCount - 2;
                     if (adjPairCount <= 1 || retractCount <= 0) retractCount = 2;

                  }
               }
               // *******************

               for (int l = offsetSegments; l < segments; l++)
               {
                  // Both per-layer factors grow linearly with the layer: (l - offsetSegments +
                  // 1)/n. With segments 6 and offset 2, layer 2 gets 1/4 of the base value and
                  // layer 5 gets all of it.
                  float vertexMoveMultiplierFactor2 = finalVertexMoveMultiplierFactor *
                     (l - offsetSegments + 1) / (segments - offsetSegments);
                  float adjCornerFactor2 = adjCornerFactor
                     * (l - offsetSegments + 1) / (segments - offsetSegments);
                  // With a retract count of 2, the corner factor drives the central vertex as
                  // well.
                  if (retractCount == 2)
                  {
                     vertexMoveMultiplierFactor2 = adjCornerFactor2;
                  }
                  // The final layer is scaled up by lastLayerFactor for both factors.
                  if (l == segments - 1)
                  {
                     vertexMoveMultiplierFactor2 *= lastLayerFactor;
                     adjCornerFactor2 *= lastLayerFactor;
                  }

                  // 1. clear all previous values of vMove
                  foreach (VertexSmoothInfo vInfoSmooth in vertex_vertexSmoothInfo_table.Values)
                  {
                     // Cleared for each layer so that step 7 applies only this layer's offsets.
                     vInfoSmooth.vMove = Vector3.Zero;
                  }

                  // 2a) Calclulate the vMove for this vkvp.vertex
                  {
                     // Targets for this layer. At layer 0 they are the control edges' far
                     // endpoints. Otherwise each is the divide vertex at index segments-1-l on its
                     // edge. With segments 4, layer 1 uses index 2 and layer 3 uses index 0.
                     ArrayList smoothOutlineInternalVerts = new ArrayList();
                     for (int i = 0; i < vkvp.smoothControlInternalEdges.Count; i++)
                     {
                        Edge ie = (Edge)vkvp.smoothControlInternalEdges[i];
                        if (l == 0)
                        {
                           smoothOutlineInternalVerts.Add(vkvp.smoothControlInternalEdgeVertBs[i]);
                        }
                        else
                        {
                           ArrayList alEdgeDivideVerts = (ArrayList)edge_divideVerts_table[ie];
                           smoothOutlineInternalVerts.Add(alEdgeDivideVerts[segments - 1 - l]);
                        }
                     }

                     // The raw sum of offsets to the targets. It grows with the number of edges,
                     // which the retractCount divisors below compensate for.
                     Vector3 vMove_Un_Weighted = Vector3.Zero;
                     foreach (Vertex vInternal in smoothOutlineInternalVerts)
                     {
                        Vector3 vMoveIndividual = GetVertexPosition(vInternal) - GetVertexPosition(vkvp.vertex);
                        vMove_Un_Weighted = vMove_Un_Weighted + vMoveIndividual;
                     }
                     float pow1 = 4;

                     // Exponent looked up by the active span n. Values outside 1..21 fall to 1.
                     switch (segments - offsetSegments)
                     {
                        case 1: pow1 = 0.95f; break;
                        case 2: pow1 = 0.92f; break;
                        case 3: pow1 = 0.88f; break;
                        case 4: pow1 = 0.89f; break;
                        case 5: pow1 = 0.91f; break;
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                        case 12:
                           pow1 = 0.94f; break;
                        case 13: pow1 = 0.9f; break;
                        case 14: pow1 = 0.86f; break;
                        case 15: pow1 = 0.84f; break;
                        case 16: pow1 = 0.81f; break;
                        case 17: pow1 = 0.77f; break;
                        case 18: pow1 = 0.73f; break;
                        case 19: pow1 = 0.68f; break;
                        case 20: pow1 = 0.6f; break;
                        case 21: pow1 = 0.44f; break;
                        default: pow1 = 1f; break;

                     }

                     // Non-extrude scale is (m / r^2)^pow1. With m = 1, r = 2 and pow1 0.94,
                     // 0.25^0.94 is about 0.272.
                     float vMove2Factor = (float)Math.Pow(
                        vertexMoveMultiplierFactor2 / (retractCount * retractCount), pow1);
                     // Extrude style replaces the scale with m divided by a table value picked by
                     // retractCount, with no exponent. Counts 2..7 map to listed divisors, and any
                     // other count uses 53.
                     if (chamferEdgeOp.extrudeStyle)
                     {
                        double factor = (Math.Pow(4, Math.Pow(retractCount - 1, 0.775)));
                        if (retractCount == 2) factor = 4;
                        else if (retractCount == 3) factor = 20;
                        else if (retractCount == 4) factor = 25.74f;
                        else if (retractCount == 5) factor = 31;
                        else if (retractCount == 6) factor = 40;
                        else if (retractCount == 7) factor = 46;
                        else factor = 53;

                        vMove2Factor = vertexMoveMultiplierFactor2 / (float)factor;

                     }

                     Vector3 vMove = vMove_Un_Weighted * vMove2Factor;

                     // 2b) add this vMove to the vkvp.vertex
                     VertexSmoothInfo vInfo =
                        (VertexSmoothInfo)vertex_vertexSmoothInfo_table[vkvp.vertex];
                     // Assigned rather than added, so the central vertex carries only this layer's
                     // move.
                     vInfo.vMove = vMove;

                     // 3. now add one last bit to this vertex's vMove only if it is an adjacent pair

                     // 3a) First form a list of all the internal edges
                     ArrayList lastVMove_alInternalEdges = new ArrayList();
                     // Starts as a copy of all internal edges. Steps 3c and 5 remove the edges
                     // they handle, so step 6 smooths only what remains.
                     foreach (Edge ie in vkvp.internalEdges)
                     {
                        lastVMove_alInternalEdges.Add(ie);
                     }

                     // 3c) Process the AdjEdgePairCouple's vertices

                     foreach (AdjEdgePairCouple adjEPC in vkvp.adjEdgePairCouples)
                     {
                        // Runs only when both sides have smoothing arrays. In rows 1..segments,
                        // the column-0 vertex is pulled towards the sum of its offsets to column
                        // segments-l on both sides, scaled by (adjCornerFactor2/4)^pow2. That
                        // value replaces any earlier vMove.
                        if (adjEPC.adjEdgePairA != null && adjEPC.adjEdgePairA.vertexSmoothArray != null &&
                              adjEPC.adjEdgePairB != null && adjEPC.adjEdgePairB.vertexSmoothArray != null)
                        {
                           for (int o = 1; o < segments + 1; o++)
                           {
                              Vertex vAdjA = adjEPC.adjEdgePairA.vertexSmoothArray[o][0];
                              Vertex vAdjBCustomPathA = adjEPC.adjEdgePairA.vertexSmoothArray[o][segments - l];
                              Vertex vAdjBCustomPathB = adjEPC.adjEdgePairB.vertexSmoothArray[o][segments - l];

                              Vector3 vMove_Adsorb = GetVertexPosition(vAdjBCustomPathA) - GetVertexPosition(vAdjA)
                                 + (GetVertexPosition(vAdjBCustomPathB) - GetVertexPosition(vAdjA));

                              float adjPct = adjCornerFactor2 / 4;

                              float pow2 = 4;
                              switch (segments - offsetSegments)
                              {
                                 case 1: pow2 = 0.95f; break;
                                 case 2: pow2 = 0.92f; break;
                                 case 3: pow2 = 0.88f; break;
                                 case 4: pow2 = 0.89f; break;
                                 case 5: pow2 = 0.91f; break;
                                 case 6:
                                 case 7:
                                 case 8:
                                 case 9:
                                 case 10:
                                 case 11:
                                 case 12:
                                    pow2 = 0.94f; break;
                                 case 13: pow2 = 0.9f; break;
                                 case 14: pow2 = 0.86f; break;
                                 case 15: pow2 = 0.84f; break;
                                 case 16: pow2 = 0.81f; break;
                                 case 17: pow2 = 0.77f; break;
                                 case 18: pow2 = 0.73f; break;
                                 case 19: pow2 = 0.68f; break;
                                 case 20: pow2 = 0.6f; break;
                                 case 21: pow2 = 0.44f; break;
                                 default: pow2 = 1f; break;

                              }

                              float vMove2Pct = (float)Math.Pow(adjPct, pow2);

                              VertexSmoothInfo vSInfo = (VertexSmoothInfo)
                              vertex_vertexSmoothInfo_table[vAdjA];
                              vSInfo.vMove = vMove2Pct * vMove_Adsorb;
                           }
                        }
                        // The couple's edge is removed from the leftover list whether or not both
                        // sides had arrays.
                        lastVMove_alInternalEdges.Remove(adjEPC.edge);
                     }

                     // 3d) Process any AdjEdgePairCouple vertices

                     foreach (AdjEdgePairCouple adjEPC in vkvp.adjEdgePairCouples)
                     {
                        // Handles each side of the couple that has an array. Row 0 spans from
                        // column 0 to column segments, and its far end's vMove is taken so far in
                        // this layer.
                        for (int uu = 0; uu < 2; uu++)
                        {
                           AdjEdgePair adjEPC_aepx = uu == 0 ? adjEPC.adjEdgePairA : adjEPC.adjEdgePairB;
                           if (adjEPC_aepx != null
                                && adjEPC_aepx.vertexSmoothArray != null
                              )
                           {
                              Vertex vAdjAnot;
                              Vertex vAdjBnot;
                              vAdjAnot = adjEPC_aepx.vertexSmoothArray[0][0];
                              vAdjBnot = adjEPC_aepx.vertexSmoothArray[0][segments];
                              VertexSmoothInfo vSInfoAdjBnot = (VertexSmoothInfo)
                                 vertex_vertexSmoothInfo_table[vAdjBnot];

                              // The central move relative to the far row-0 vertex's move. The rows
                              // below blend it in.
                              Vector3 unweigtedVectorFromAdjBnotToVertex = vMove - vSInfoAdjBnot.vMove;

                              # region Only for the smooth lines that pass along the region between the two edge prams

                              for (int yy = 1; yy < segments + 1; yy++)
                              {
                                 Vertex vAdjA = (Vertex)adjEPC_aepx.vertexSmoothArray[yy][0];
                                 VertexSmoothInfo vSInfoAdjA =
                                 (VertexSmoothInfo)vertex_vertexSmoothInfo_table[vAdjA];
                                 Vector3 vMoveAdjA = vSInfoAdjA.vMove;

                                 for (int xxx = 1; xxx < segments - l; xxx++)
                                 {
                                    Vertex vAdjB = (Vertex)adjEPC_aepx.vertexSmoothArray[yy][xxx];
                                    VertexSmoothInfo vSInfoAdjB = (VertexSmoothInfo)
                                       vertex_vertexSmoothInfo_table[vAdjB];

                                    // Fades along a row from (s-l-1)/(s-l) at column 1 down to
                                    // 1/(s-l) at the last moved column, where s is segments.
                                    float factor1 = (float)Math.Pow((float)(segments - l - xxx) / (float)(segments - l),
                                       finalVertexMoveMultiplierFactorFadePow);

                                    Vector3 newVectorFromAdjBnotToVertex = factor1 * unweigtedVectorFromAdjBnotToVertex;

                                    // gradientFactor is 0.5*((segments-yy)/segments)^2, so low
                                    // rows lean more on the central difference. With segments 4
                                    // and row 2 it is 0.125, and row segments uses only the row's
                                    // own column-0 move.
                                    float gradientFactor = (float)(segments - yy) / (float)(segments);
                                    gradientFactor = 0.5f * (float)Math.Pow(gradientFactor, 2);

                                    Vector3 gradientVector =
                                       factor1 * vMoveAdjA * (1 - gradientFactor)
                                       + newVectorFromAdjBnotToVertex * gradientFactor;
                                    // Added rather than assigned, so contributions from both sides
                                    // and from several couples add up.
                                    vSInfoAdjB.vMove = vSInfoAdjB.vMove + gradientVector;
                                 }
                              }
                              #endregion
                           }
                        }
                     }

                     #region 4. Process the divide vertices along each AdjEdgePairCouple's edge
                     foreach (AdjEdgePairCouple adjEPC in vkvp.adjEdgePairCouples)
                     {
                        // Divide vertices on the couple's own edge get a fading share of the
                        // central move minus vertB's move. With segments 4 and layer 1, u 0 gets
                        // 2/3 and u 1 gets 1/3.
                        ArrayList divideVerts = (ArrayList)edge_divideVerts_table[adjEPC.edge];
                        Vertex vB = adjEPC.vertB;
                        Vector3 vectorFromVertBToVertex = vMove -
                           ((VertexSmoothInfo)vertex_vertexSmoothInfo_table[vB]).vMove;
                        for (int u = 0; u < segments - 1 - l; u++)
                        {
                           Vertex vDivideSegment = (Vertex)divideVerts[u];
                           Vector3 vMoveSegment = (float)Math.Pow((float)(segments - 1 - l - u)
                              / (float)(segments - l), finalVertexMoveMultiplierFactorFadePow)
                              * vectorFromVertBToVertex;

                           VertexSmoothInfo vSInfoSegment = (VertexSmoothInfo)
                              vertex_vertexSmoothInfo_table[vDivideSegment];
                           vSInfoSegment.vMove = vSInfoSegment.vMove + vMoveSegment;
                        }
                     }
                     #endregion

                     #region 5. Process any vertices along a paring to another Vertex Chamfer Info's Vertex

                     // Edges that lead to another chamfer vertex move their divide vertices at
                     // once by a fading share of vMove, instead of going through the vMove table.
                     // With 3 divide vertices, segments 4 and layer 0, the shares are 3/4, 2/4 and
                     // 1/4.
                     foreach (Edge e in vkvp.paringToOtherVCIOnlyEdges)
                     {
                        ArrayList divideVerts = (ArrayList)edge_divideVerts_table[e];
                        for (int k = 0; k < divideVerts.Count - l; k++)
                        {
                           Vertex vDivideSegment = (Vertex)divideVerts[k];
                           Vector3 vMoveSegment = (float)Math.Pow((float)(segments - 1 - l - k)
                              / (float)(segments - l), finalVertexMoveMultiplierFactorFadePow)
                              * vMove;

                           SetVertexPosition(vDivideSegment, GetVertexPosition(vDivideSegment) + vMoveSegment);
                        }
                        lastVMove_alInternalEdges.Remove(e);

                     }
                     #endregion

                     #region 6. Process any remaining Edges that have not been moved so that they smooth out as well

                     // The remaining internal edges get the same direct fade as step 5.
                     foreach (Edge e in lastVMove_alInternalEdges)
                     {
                        ArrayList divideVerts = (ArrayList)edge_divideVerts_table[e];
                        for (int k = 0; k < divideVerts.Count - l; k++)
                        {
                           Vertex vDivideSegment = (Vertex)divideVerts[k];
                           Vector3 vMoveSegment = (float)Math.Pow((float)(segments - 1 - l - k)
                              / (float)(segments - l), finalVertexMoveMultiplierFactorFadePow)
                              * vMove;

                           SetVertexPosition(vDivideSegment, GetVertexPosition(vDivideSegment) + vMoveSegment);
                        }
                     }
                     #endregion

                     #region 7. Sweep thru all the vertexInfo to set the otiginal vertex position with new vMove

                     // Applies every accumulated move once and zeroes it. The next layer's targets
                     // are then read from the updated positions.
                     foreach (VertexSmoothInfo vertexSmoothInfo in vertex_vertexSmoothInfo_table.Values)
                     {
                        SetVertexPosition(vertexSmoothInfo.vertex,
                           GetVertexPosition(vertexSmoothInfo.vertex) + vertexSmoothInfo.vMove);
                        vertexSmoothInfo.vMove = Vector3.Zero;
                     }

                     #endregion
                  }
               }
            }

         }



      }
   }
}
