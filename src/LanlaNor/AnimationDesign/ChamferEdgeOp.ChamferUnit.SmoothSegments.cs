/*
 * Moves the subdivided ring vertices around each chamfer vertex toward a rounded shape, one
 * chamfer vertex and one ring at a time. For each entry in vertexChamferInfoTable the code first
 * settles a pairCount from its internal edges and adjacent edge pairs. Then, for each ring d from
 * offsetSegments to segments - 1, it builds an offset vector sum from that ring's vertices on the
 * smoothing-control edges. It scales that vector by linear ramps and per-ring exponent tables and
 * stores it as the chamfer vertex's move. It then spreads it with falling weights onto the side
 * grids in vertexSmoothArray and onto the division vertices listed in edge_divideVerts_table. Most
 * moves collect in vMove and are applied together at the end of the ring, while draw-only and
 * leftover internal edges are moved in place.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Xml.Serialization;

using SlimDX;
using Vector2 = SlimDX.Vector2;
using Vector3 = SlimDX.Vector3;
using Vector4 = SlimDX.Vector4;

using System.Linq;

namespace LanlaNor.AnimationDesign
{
    public partial class ChamferEdgeOp : BaseExtrudeOp
    {
        private partial class ChamferUnit
        {
            private void Smooth(int segments, int offsetSegments, bool isInitialPass)
            {
                // Returning here keeps n = segments - offsetSegments at least 1 for the rest of
                // the method, so the divisions by n and by segments - d never see zero.
                if (offsetSegments >= segments)
                {
                    return;
                }

                // fScale is the exponent of every falloff weight below; at 1.0 those weights fall
                // off linearly along an edge.
                float fScale = 1.00f;
                float extrudeAmountBase = 4.0f;
                float extrudeAmountMax = 2.0f;
                // Linear in the remaining ring count n = segments - offsetSegments: it is 4.0 at n
                // = 2 and drops by 0.25 per extra ring, so n = 10 gives 2.0. It keeps falling past
                // n = 10 and is held at zero from n = 18 on.
                float extrudeAmount = Math.Max(0.0f, (segments - offsetSegments - 2) * (extrudeAmountMax - extrudeAmountBase) / 8.0f + extrudeAmountBase);
                float extrudeAmountBase2 = 1.20f;
                float extrudeAmountMax2 = 0.70f;
                // Same ramp from 1.2 at n = 2 to 0.7 at n = 10. The result is held at zero once n
                // is above 21.2.
                float extrudeAmount2 = Math.Max(0.0f, (segments - offsetSegments - 2) * (extrudeAmountMax2 - extrudeAmountBase2) / 8.0f + extrudeAmountBase2);
                float extrudeAmount3Base = 1.00f;
                float extrudeAmount3Max = 2.00f;
                // Ramp from 1.0 at n = 2 to 2.0 at n = 10, capped at 2.0 above that; n = 1 gives
                // 0.875. Only the last ring is scaled by it.
                float extrudeAmount3 = Math.Min(extrudeAmount3Max, (segments - offsetSegments - 2) * (extrudeAmount3Max - extrudeAmount3Base) / 8.0f + extrudeAmount3Base);

                // Chamfer vertices are processed in turn against the shared
                // vertex_vertexSmoothInfo_table, so a later vertex reads positions already moved
                // by earlier ones.
                foreach (ChamferEdgeOp.VertexChamferInfo vertexChamferInfo in vertexChamferInfoTable.Values)
                {
                    foreach (ChamferEdgeOp.ChamferUnit.VertexSmoothInfo vertexSmoothInfo in vertex_vertexSmoothInfo_table.Values)
                    {
                        vertexSmoothInfo.vMove = Vector3.Zero;
                    }

                    // pairCount is the divisor base for scaleFactor below; it starts at the number
                    // of internal edges, but never under 2.
                    int pairCount = Math.Max(2, vertexChamferInfo.internalEdges.Count);
                    int nonZeroAdjEdgePairCounter = 0;
                    // Counts couples with a smoothing grid on at least one side; with none, the
                    // vertex is handled as the two-edge case.
                    foreach (ChamferEdgeOp.ChamferUnit.AdjEdgePairCouple pairCouple in vertexChamferInfo.adjEdgePairCouples)
                    {
                        if ((pairCouple.adjEdgePairA != null && pairCouple.adjEdgePairA.vertexSmoothArray != null) || (pairCouple.adjEdgePairB != null && pairCouple.adjEdgePairB.vertexSmoothArray != null))
                        {
                            nonZeroAdjEdgePairCounter++;
                        }
                    }
                    if (nonZeroAdjEdgePairCounter == 0)
                    {
                        pairCount = 2;
                    }
                    if (chamferEdgeOp.extrudeStyle)
                    {
                        // In extrude style with no grouped internal edges, pairCount becomes the
                        // number of smoothing-control edges, with no lower bound of 2.
                        if (vertexChamferInfo.arInternalEdges == null || vertexChamferInfo.arInternalEdges.Count <= 0)
                        {
                            pairCount = (int)vertexChamferInfo.smoothControlInternalEdges.Count;
                        }
                        
                    }
					if (!chamferEdgeOp.extrudeStyle)
					{
						// Collects the far endpoint of each smoothing-control edge; the unit
						// directions from the chamfer vertex to these points are tested below for
						// straight-through pairs.
						ArrayList crossEdges = new ArrayList();
						for (int i = 0; i < vertexChamferInfo.smoothControlInternalEdges.Count; i++)
						{
							Edge smoothControlInternalEdge = (Edge)vertexChamferInfo.smoothControlInternalEdges[i];
							// When at vertice, we seek crossEdges of smoothControlInternalEdges. Vertices of
							// crossEdges will be used to drive pairCount. If there were crossEdges among 
							// smoothControlInternalEdges, pairCount will be reduced
							crossEdges.Add(vertexChamferInfo.smoothControlInternalEdgeVertBs[i]);
						}

						ArrayList edgeVectors = new ArrayList();
						foreach (Vertex vert in crossEdges)
						{
							SlimDX.Vector3 v1 = ChamferEdgeOp.GetVertexPosition((Vertex)vert) - ChamferEdgeOp.GetVertexPosition(vertexChamferInfo.vertex);
							edgeVectors.Add(My3DUtil.NormalizeVector3(v1));
						}

						// Greedy pairing: each direction i is matched with the first later j, not
						// already taken, whose negation lies within snapRangeAngleRadian of it,
						// i.e. an edge running nearly straight on. Example: four edges forming two
						// straight lines through the vertex give two pairs.
						int pairedEdges = 0;
						ArrayList pairedIndices = new ArrayList();
						for (int i = 0; i < edgeVectors.Count; i++)
						{
							SlimDX.Vector3 v1 = (SlimDX.Vector3)edgeVectors[i];
							for (int j = i + 1; j < edgeVectors.Count; j++)
							{
								if (!pairedIndices.Contains((object)j))
								{
									SlimDX.Vector3 v2 = -(SlimDX.Vector3)edgeVectors[j];
									double angle = My3DUtil.GetAngleBetweenTwoVectors(v1, v2);
									if (angle < My3DUtil.snapRangeAngleRadian)
									{
										pairedEdges++;
										pairedIndices.Add((object)j);
										break;
									}
								}
							}
						}

						// Any number of pairs lowers pairCount by 2 only once; it falls back to 2
						// when that reaches 0 or less or when at most one couple has a grid.
						// Example: pairCount 4 at a straight crossing becomes 2.
						if (pairedEdges > 0)
						{
							pairCount -= 2;
							if (nonZeroAdjEdgePairCounter <= 1 || pairCount <= 0)
							{
								pairCount = 2;
							}
						}
					}

                    // One pass per ring; each pass reads positions already changed by the passes
                    // before it.
                    for (int d = offsetSegments; d < segments; d++)
                    {
                        // Both offsets grow linearly and reach their full amount on the last ring.
                        // Example: segments 4 and offsetSegments 0 give extrudeAmount 3.5, so
                        // extrudeffset is 0.875 at d = 0 and 3.5 at d = 3.
                        float extrudeffset = 1.0f * (float)extrudeAmount * (d - offsetSegments + 1) / (segments - offsetSegments);
                        float tensionOffset = 1.0f * (float)extrudeAmount2 * (d - offsetSegments + 1) / (segments - offsetSegments);
                        // In the two-edge case the smaller tension ramp is used for the extrusion
                        // as well.
                        if (pairCount == 2)
                        {
                            extrudeffset = tensionOffset;
                        }
                        if (d == segments - 1)
                        {
                            extrudeffset = extrudeffset * 1.00f * extrudeAmount3;
                            tensionOffset = tensionOffset * extrudeAmount3;

                        }
                        // Pending moves are cleared for every vertex in the table before this ring
                        // is computed.
                        foreach (ChamferEdgeOp.ChamferUnit.VertexSmoothInfo vertexSmoothInfo in vertex_vertexSmoothInfo_table.Values)
                        {
                            vertexSmoothInfo.vMove = Vector3.Zero;
                        }

						// The ring-d vertex of each smoothing-control edge is its far endpoint at
						// d = 0; otherwise it is the division vertex at index segments - 1 - d,
						// which drops by one per ring.
						ArrayList edgeVerts = new ArrayList();
						for (int t = 0; t < vertexChamferInfo.smoothControlInternalEdges.Count; t++)
						{
							Edge edge = (Edge)vertexChamferInfo.smoothControlInternalEdges[t];
							if (d == 0)
							{
								edgeVerts.Add(vertexChamferInfo.smoothControlInternalEdgeVertBs[t]);
							}
							else
							{
								ArrayList divideVerts = (ArrayList)edge_divideVerts_table[edge];
								edgeVerts.Add(divideVerts[segments - 1 - d]);
							}
						}

						// sum adds the offsets from the chamfer vertex to every ring vertex, so it
						// points toward where the edges lean as a whole.
						Vector3 sum = Vector3.Zero;
						foreach (object edgeVertObject in edgeVerts)
						{
							Vertex edgeVert = (Vertex)edgeVertObject;
							Vector3 vec = ChamferEdgeOp.GetVertexPosition(edgeVert) - ChamferEdgeOp.GetVertexPosition(vertexChamferInfo.vertex);
							sum += vec;
						}
						// Grouped edges override that: each group adds the offset to the average
						// of its ring vertices, so a group counts as one edge. Example: ring
						// vertices at (2,0,0) and (0,2,0) around a vertex at the origin add
						// (1,1,0).
						if (vertexChamferInfo.arInternalEdges != null && vertexChamferInfo.arInternalEdges.Count > 0)
						{
							sum = Vector3.Zero;
							for (int t = 0; t < vertexChamferInfo.arInternalEdges.Count; t++)
							{
								ArrayList arInternalEdge = (ArrayList)vertexChamferInfo.arInternalEdges[t];
								ArrayList arInternalEdgeIndices = (ArrayList)vertexChamferInfo.arInternalEdgeIndices[t];
								Vector3 sumV = Vector3.Zero;
								for (int k = 0; k < arInternalEdge.Count; k++)
								{
									Edge edge = (Edge)arInternalEdge[k];
									if (d == 0)
									{
										int index = (int)arInternalEdgeIndices[k];
										Vertex edgeVert = (Vertex)vertexChamferInfo.smoothControlInternalEdgeVertBs[index];
										sumV += ChamferEdgeOp.GetVertexPosition(edgeVert);
									}
									else
									{
										Vertex divideVert = (Vertex)((ArrayList)edge_divideVerts_table[edge])[segments - 1 - d];
										sumV += ChamferEdgeOp.GetVertexPosition(divideVert);
									}
								}
								sumV = sumV * (1.0f / arInternalEdge.Count);
								Vector3 vec = sumV - ChamferEdgeOp.GetVertexPosition(vertexChamferInfo.vertex);
								sum += vec;
							}
						}
						float extrudeAmountTweaked;


						// Exponent for scaleFactor, chosen by ring count n; for a ratio below 1 a
						// smaller exponent gives a larger factor, and n above 21 uses 1.0, leaving
						// the ratio as it is.
						switch ((int)(segments - offsetSegments))
						{
							case 1:
								{
									extrudeAmountTweaked = 0.95f;
									break;
								}
							case 2:
								{
									extrudeAmountTweaked = 0.92f;
									break;
								}
							case 3:
								{
									extrudeAmountTweaked = 0.88f;
									break;
								}
							case 4:
								{
									extrudeAmountTweaked = 0.89f;
									break;
								}
							case 5:
								{
									extrudeAmountTweaked = 0.91f;
									break;
								}
							case 6:
								{
									extrudeAmountTweaked = 0.94f;
									break;
								}
							case 7:
								{
									extrudeAmountTweaked = 0.940f;
									break;
								}
							case 8:
								{
									extrudeAmountTweaked = 0.940f;
									break;
								}
							case 9:
								{
									extrudeAmountTweaked = 0.940f;
									break;
								}
							case 10:
								{
									extrudeAmountTweaked = 0.940f;
									break;
								}

                            case 11:
                                {
                                    extrudeAmountTweaked = 0.940f;
                                    break;
								}
							case 12:
								{
									extrudeAmountTweaked = 0.940f;
									break;
								}
							case 13:
								{
									extrudeAmountTweaked = 0.90f;
									break;
								}
							case 14:
								{
									extrudeAmountTweaked = 0.86f;
									break;
								}
							case 15:
								{
									extrudeAmountTweaked = 0.84f;
									break;
								}
							case 16:
								{
									extrudeAmountTweaked = 0.810f;
									break;
								}
							case 17:
								{
									extrudeAmountTweaked = 0.770f;
									break;
								}
							case 18:
								{
									extrudeAmountTweaked = 0.730f;
									break;
								}
							case 19:
								{
									extrudeAmountTweaked = 0.68f;
									break;
								}
							case 20:
								{
									extrudeAmountTweaked = 0.6f;
									break;
								}
							case 21:
								{
									extrudeAmountTweaked = 0.44f;
									break;
								}

                            default:
								{
									extrudeAmountTweaked = 1.0f;
                                    break;
								}
						}

						// Example: extrudeffset 2, pairCount 2, n = 3 gives (2/4)^0.88 ≈ 0.54.
						float scaleFactor = (float)Math.Pow(extrudeffset / ((float)(pairCount * pairCount)), (double)extrudeAmountTweaked);
						// In extrude style scaleFactor becomes extrudeffset divided by a
						// per-pairCount constant: 4 for 2, 20 for 3, rising to 46 for 7, and 53
						// for any other count. Example: extrudeffset 3.5 with pairCount 3 gives
						// 0.175.
						if (chamferEdgeOp.extrudeStyle)
						{

							float more = (float)Math.Pow(4.0, Math.Pow((double)(pairCount - 1), 0.775));

							if (pairCount == 2)
							{
								more = 4f;
                            } else if (pairCount == 3)
							{
								more = 20;
							} else if (pairCount == 4)
							{
								more = 25.74f;
							} else if (pairCount == 5)
							{
								more = 31;
							} else if (pairCount == 6)
							{
								more = 40;
							} else if (pairCount == 7)
							{
								more = 46f;
							} else
							{
								more = 53f;
							}
							scaleFactor = extrudeffset / more;

						}
						// The scaled sum is the chamfer vertex's move for this ring; it also
						// serves as the base for every falloff below.
						sum = scaleFactor * sum;
						((ChamferEdgeOp.ChamferUnit.VertexSmoothInfo)vertex_vertexSmoothInfo_table[vertexChamferInfo.vertex]).vMove = sum;

						// Working copy of the internal edges; couple edges and draw-only edges are
						// removed from it, and what remains is moved by the last edge loop.
						ArrayList internalEdges = new ArrayList();
						foreach (Edge internalEdge in vertexChamferInfo.internalEdges)
						{
							internalEdges.Add(internalEdge);
						}
						foreach (ChamferEdgeOp.ChamferUnit.AdjEdgePairCouple pairCouple in vertexChamferInfo.adjEdgePairCouples)
						{
							// Only couples with a grid on both sides pull their side vertices:
							// each row's first vertex moves along the sum of its offsets to column
							// segments - d in grid A and in grid B, replacing any earlier move.
							if (pairCouple.adjEdgePairA != null && pairCouple.adjEdgePairA.vertexSmoothArray != null && pairCouple.adjEdgePairB != null && pairCouple.adjEdgePairB.vertexSmoothArray != null)
							{
								
								for (int d1 = 1; d1 < segments + 1; d1++)
								{
									Vertex sideV = (Vertex)pairCouple.adjEdgePairA.vertexSmoothArray[(int)d1][0];

									Vertex sideVLast = (Vertex)pairCouple.adjEdgePairA.vertexSmoothArray[(int)d1][segments - d];
									Vertex sideVLast2 = (Vertex)pairCouple.adjEdgePairB.vertexSmoothArray[(int)d1][segments - d];

									Vector3 v3 = (ChamferEdgeOp.GetVertexPosition(sideVLast) - ChamferEdgeOp.GetVertexPosition(sideV)) + (ChamferEdgeOp.GetVertexPosition(sideVLast2) - ChamferEdgeOp.GetVertexPosition(sideV));

									// The tension factor is tensionOffset / 4 raised to the same
									// table's exponent. Example: tensionOffset 1 and n = 3 give
									// 0.25^0.88 ≈ 0.30.
									float tensionScaleFactor = tensionOffset / 4.0f;
									float extrudeAmountTweaked2;
									switch ((int)(segments - offsetSegments))
									{
										case 1:
											{
												extrudeAmountTweaked2 = 0.95f;
												break;
											}
										case 2:
											{
												extrudeAmountTweaked2 = 0.92f;
												break;
											}
										case 3:
											{
												extrudeAmountTweaked2 = 0.88f;
												break;
											}
										case 4:
											{
												extrudeAmountTweaked2 = 0.89f;
												break;
											}
										case 5:
											{
												extrudeAmountTweaked2 = 0.91f;
												break;
											}
										case 6:
											{
												extrudeAmountTweaked2 = 0.94f;
												break;
											}
										case 7:
											{
												extrudeAmountTweaked2 = 0.940f;
												break;
											}
										case 8:
											{
												extrudeAmountTweaked2 = 0.940f;
												break;
											}
										case 9:
											{
												extrudeAmountTweaked2 = 0.940f;
												break;
											}
										case 10:
											{
												extrudeAmountTweaked2 = 0.940f;
												break;
											}
										case 11:
											{
												extrudeAmountTweaked2 = 0.940f;
												break;
											}
										case 12:
											{
												extrudeAmountTweaked2 = 0.940f;
												break;
											}
										case 13:
											{
												extrudeAmountTweaked2 = 0.90f;
												break;
											}
										case 14:
											{
												extrudeAmountTweaked2 = 0.86f;
												break;
											}
										case 15:
											{
												extrudeAmountTweaked2 = 0.840f;
												break;
											}
										case 16:
											{
												extrudeAmountTweaked2 = 0.810f;
												break;
											}
										case 17:
											{
												extrudeAmountTweaked2 = 0.770f;
												break;
											}
										case 18:
											{
												extrudeAmountTweaked2 = 0.730f;
												break;
											}
										case 19:
											{
												extrudeAmountTweaked2 = 0.68f;
												break;
											}
										case 20:
											{
												extrudeAmountTweaked2 = 0.6f;
												break;
											}
										case 21:
											{
												extrudeAmountTweaked2 = 0.44f;
												break;
											}
										default:
											{
												extrudeAmountTweaked2 = 1.0f;
												break;
											}
									}

									tensionScaleFactor = (float)Math.Pow(tensionScaleFactor, (double)extrudeAmountTweaked2);
									
									((ChamferEdgeOp.ChamferUnit.VertexSmoothInfo)vertex_vertexSmoothInfo_table[sideV]).vMove = tensionScaleFactor * v3;
								}
							}
							// The couple's own edge leaves the working list whether or not its
							// grid was used, because the couple-edge loop below moves its division
							// vertices.
							internalEdges.Remove(pairCouple.edge);
						}

						// Each grid row adds two moves to its inner columns 1 to segments - d - 1,
						// both weighted by (segments - d - k)/(segments - d): the row's own
						// first-vertex move and the chamfer move relative to the grid's far
						// corner. Moves add up, so a vertex shared by several grids gets the sum.
						foreach (ChamferEdgeOp.ChamferUnit.AdjEdgePairCouple pairCouple in vertexChamferInfo.adjEdgePairCouples)
						{
							for (int i = 0; i < 2; i++)
							{
								ChamferEdgeOp.ChamferUnit.AdjEdgePair edgePair = i == 0 ? pairCouple.adjEdgePairA : pairCouple.adjEdgePairB;
								if (edgePair != null && edgePair.vertexSmoothArray != null)
								{
									Vertex adjVertex = edgePair.vertexSmoothArray[0][0];
									Vertex farVertex = edgePair.vertexSmoothArray[0][segments];
									// sum minus whatever move the last vertex of row 0 already
									// holds in this pass.
									Vector3 extrudeMoveFarM = sum - ((ChamferEdgeOp.ChamferUnit.VertexSmoothInfo)vertex_vertexSmoothInfo_table[farVertex]).vMove;

									for (int d1 = 1; d1 < segments + 1; d1++)
									{
										Vertex adjVertexJ = edgePair.vertexSmoothArray[(int)d1][0];
										Vector3 extrudeMoveFarN = ((ChamferEdgeOp.ChamferUnit.VertexSmoothInfo)vertex_vertexSmoothInfo_table[adjVertexJ]).vMove;
										for (int k = 1; k < ((int)(segments - d)); k++)
										{
											Vertex innerVertexJK = (Vertex)edgePair.vertexSmoothArray[(int)d1][k];
											float powerFactor = (float)Math.Pow(((float)(segments - d - k) / (float)(segments - d)), fScale);

											Vector3 extrudeMoveFarM_tw = powerFactor * extrudeMoveFarM;
											// ionN = 0.5*((segments - d1)/segments)^2 blends the
											// two moves and is 0 on the last row, which then
											// follows only its first vertex. Example: segments 4,
											// d 0, d1 1, k 1 give weight 0.75 and ionN ≈ 0.28.
											float ionN = (float)(segments - d1) / (float)segments;
											ionN = (float)(0.5f * Math.Pow(ionN, 2.0));
											Vector3 extrudeMovePart2 = powerFactor * extrudeMoveFarN * (1.0f - ionN) + extrudeMoveFarM_tw * ionN;
											((ChamferEdgeOp.ChamferUnit.VertexSmoothInfo)vertex_vertexSmoothInfo_table[innerVertexJK]).vMove += extrudeMovePart2;
										}
									}
								}
							}
						}
						// Division vertices on each couple edge take sum minus the far vertex's
						// move with a linear falloff over segments - 1 - d entries. Example:
						// segments 4 and d 0 give weights 0.75, 0.5 and 0.25 for i = 0, 1 and 2.
						foreach (ChamferEdgeOp.ChamferUnit.AdjEdgePairCouple pairCouple in vertexChamferInfo.adjEdgePairCouples)
						{
							ArrayList divideVerts = (ArrayList)edge_divideVerts_table[pairCouple.edge];
							Vertex farVertex = pairCouple.vertB;
							Vector3 extrudeMove = sum - ((ChamferEdgeOp.ChamferUnit.VertexSmoothInfo)vertex_vertexSmoothInfo_table[farVertex]).vMove;
							for (int i = 0; i < segments - 1 - d; i++)
							{
								Vertex divideVert = (Vertex)divideVerts[i];
								float powerFactor = (float)Math.Pow((float)(segments - 1 - d - i) / (float)(segments - d), fScale);
								Vector3 p = powerFactor * extrudeMove;
								ChamferEdgeOp.ChamferUnit.VertexSmoothInfo vertexSmoothInfo2 = (ChamferEdgeOp.ChamferUnit.VertexSmoothInfo)vertex_vertexSmoothInfo_table[divideVert];
								vertexSmoothInfo2.vMove += p;
							}
						}
						// Draw-only edges shift the first divideVerts.Count - d division vertices
						// in place by the weighted sum, bypassing vMove, and leave the working
						// list.
						foreach (Edge drawOnlyEdge in vertexChamferInfo.paringToOtherVCIOnlyEdges)
						{
							ArrayList divideVerts = (ArrayList)edge_divideVerts_table[drawOnlyEdge];
							for (int i = 0; i < divideVerts.Count - d; i++)
							{
								Vertex divideVert = (Vertex)divideVerts[i];
								float powerFactor = (float)Math.Pow((float)(segments - 1 - d - i) / (float)(segments - d), fScale);
								Vector3 p = powerFactor * sum;
								ChamferEdgeOp.SetVertexPosition(divideVert, ChamferEdgeOp.GetVertexPosition(divideVert) + p);
							}
							internalEdges.Remove(drawOnlyEdge);
						}
						// Internal edges still in the working list get the same in-place falloff.
						foreach (object edge2Obj in internalEdges)
						{
							Edge edge2 = (Edge)edge2Obj;
							ArrayList divideVerts = (ArrayList)edge_divideVerts_table[edge2];
							for (int i = 0; i < divideVerts.Count - d; i++)
							{
								Vertex divideVert = (Vertex)divideVerts[i];
								float powerFactor = (float)Math.Pow((float)(segments - 1 - d - i) / (float)(segments - d), fScale);
								Vector3 p = powerFactor * sum;
								ChamferEdgeOp.SetVertexPosition(divideVert, ChamferEdgeOp.GetVertexPosition(divideVert) + p);
							}
						}
						// All moves held in vMove were computed before any vertex moved in this
						// pass and take effect only now; zeroing them keeps a move from carrying
						// into the next ring.
						foreach (ChamferEdgeOp.ChamferUnit.VertexSmoothInfo vertexSmoothInfo3 in vertex_vertexSmoothInfo_table.Values)
						{
							ChamferEdgeOp.SetVertexPosition(vertexSmoothInfo3.vertex, ChamferEdgeOp.GetVertexPosition(vertexSmoothInfo3.vertex) + vertexSmoothInfo3.vMove);
							vertexSmoothInfo3.vMove = Vector3.Zero;
						}
					}
				}
			}
		}
	}
}
