/*
 * Builds UV islands by flood-filling polygons that share UV vertices, and runs the iterative UV
 * relax passes that move UV vertices toward mesh-proportional edge lengths and mesh angles. Island
 * building maps each polygon to a UVPoly and picks, for each corner, the UV vertex whose attaching
 * group holds that polygon. It then groups the polygons that can reach each other through such
 * shared groups. Relax passes run inside a modal IterationForm: a wrapper packs the loop count and
 * weight into an object array, and the iteration callback picks the unlocked, selectable, selected
 * and soft-selected UV vertices. Each relax step computes all moves into vMove before writing any
 * position. The generalFlag fields of polygons, vertices, edges and faces serve as scratch marks,
 * so each step resets them before relying on them.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using DevExpress.XtraBars;
using static LanlaNor.AnimationDesign.ModelDesigner;
using System.Security.Cryptography;

namespace LanlaNor.AnimationDesign
{
	public partial class UVUnwrapOp : BaseModelingOperation
	{
		// ---------------------- nested classes -----------------------
		private partial class UVUnwrapFormDerived : LanlaNor.AnimationDesign.UVUnwrapForm
		{
			// --------------- ---------------
			public static void BuildUVIslands(UVUnwrapOp operation,
				ArrayList components, Hashtable vertex_uvVertexHolder_table, ArrayList uvIslands, ArrayList uvPolys)
			{
				// Maps each Polygon to its new UVPoly so each UVIsland can find the UV polygons of
				// its polygon list; the table is cleared once every component is done.
				Hashtable poly_uvPoly_table = new Hashtable();
				foreach (Component component in components)
				{
					foreach (Polygon poly in component.ar_Polys)
					{
						UVPoly uvPoly = new UVPoly(poly, poly.polyIndexInArray);
						poly_uvPoly_table[poly] = uvPoly;
						// uvPolys is optional; with null, only the islands are filled.
						if (uvPolys != null)
						{
							uvPolys.Add(uvPoly);
						}

						// Each corner takes the first UV vertex of its mesh vertex whose attaching
						// group contains this polygon. The table must hold a UVVertexHolder for
						// every vertex, or the cast yields null and the loop throws. If no UV
						// vertex matches, the corner adds nothing.
						foreach (Vertex vert in poly.GetVertexArray())
						{
							foreach (UVVertex uvVert in ((UVVertexHolder)vertex_uvVertexHolder_table[vert]).uvVertices)
							{
								bool isFound = false;

								// vag 0 names the base group, checked through smoothGroup0 and
								// attachingGroup0; a vag n above zero names
								// attachingGroupsExtended[n - 1].
								if (uvVert.vag == 0)
								{
									if (VertexAttachingGroup.ContainsPoly(ref uvVert.vertex.component.ar_VertexSmoothGroupInfos[uvVert.vertex.vertexIndexInArray].smoothGroup0, ref
										uvVert.vertex.component.ar_VertexAttachingGroupInfos[uvVert.vertex.vertexIndexInArray].attachingGroup0, poly))
									{
										uvPoly.uvVertices.Add(uvVert);
										isFound = true;
									}
								}
								else
								{
									if (uvVert.vertex.component.ar_VertexAttachingGroupInfos[uvVert.vertex.vertexIndexInArray].attachingGroupsExtended[uvVert.vag - 1].
										ContainsPoly(poly))
									{
										uvPoly.uvVertices.Add(uvVert);
										isFound = true;
									}
								}

								// Stopping at the first match keeps each corner to at most one UV
								// vertex.
								if (isFound)
								{
									break;
								}
							}
						}
					}
					// Seam info is refreshed after this component's UV polygons are filled and
					// before islands are grown from it.
					component.UpdateEdgesUVSeamInfo();

					// Here generalFlag true means the polygon is not yet in an island; it must be
					// reset because other passes reuse the same flag.
					foreach (Polygon poly in component.ar_Polys)
					{
						poly.generalFlag = true;
					}
					// Every polygon still flagged seeds a breadth-first fill that clears the flag
					// of each polygon it reaches, so a later seed always starts a new island.
					foreach (Polygon poly in component.ar_Polys)
					{
						if (poly.generalFlag)
						{
							ArrayList polys_added = new ArrayList();
							ArrayList layers = new ArrayList();
							ArrayList polys_try = new ArrayList();
							polys_try.Add(poly);

							// polys_try is the current frontier; the loop ends when a round finds
							// no unvisited polygon.
							while (polys_try.Count > 0)
							{
								//	add the UV poly into UV island
								foreach (Polygon pl in polys_try)
								{
									polys_added.Add(pl);
									pl.generalFlag = false;
								}

								//	each UV layer
								layers.Clear();
								// For each frontier polygon, every corner finds the first
								// attaching group that contains the polygon (the base group at j
								// 0, extended group j - 1 otherwise). It then gathers that group's
								// still-unvisited polygons, which share the corner's UV vertex and
								// so belong to the same island.
								foreach (Polygon pl in polys_try)
								{
									ArrayList layer = new ArrayList();
									foreach (Vertex vert in pl.GetVertexArray())
									{
										for (int j = 0; j < vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups; j++)
										{
											bool isFound = false;
											if (j == 0)
											{
												if (VertexAttachingGroup.ContainsPoly(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0,
													ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0, pl))
												{
													foreach (Polygon poly1 in VertexAttachingGroup.GetPolyArray(vert.component, ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0,
														ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0))
													{
														if (poly1.generalFlag)
														{
															layer.Add(poly1);
														}
													}
													isFound = true;
												}
											}
											else
											{
												if (vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[j - 1].ContainsPoly(pl))
												{
													foreach (Polygon poly1 in VertexAttachingGroup.GetPolyArray(vert.component,
														ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[j - 1]))
													{
														if (poly1.generalFlag)
														{
															layer.Add(poly1);
														}
													}
													isFound = true;
												}
											}

											if (isFound)
											{
												break;
											}
										}
									}

									if (layer.Count > 0)
									{
										layers.Add(layer);
									}
								}

								//	add all UV polys into next iteration
								polys_try.Clear();
								// A polygon can be reached from several corners or frontier
								// polygons, so generalFlag1 is set on every candidate and cleared
								// on first use, letting each one enter the next frontier once. For
								// example, a quad sharing two UV vertices with the frontier
								// appears in two layers but is added once.
								foreach (ArrayList layer in layers)
								{
									foreach (Polygon pl in layer)
									{
										pl.generalFlag1 = true;
									}
								}
								foreach (ArrayList layer in layers)
								{
									foreach (Polygon pl in layer)
									{
										if (pl.generalFlag1)
										{
											polys_try.Add(pl);
											pl.generalFlag1 = false;
										}
									}
								}
							}

							// The island receives only this fill's polygons, plus the shared table
							// to find their UVPolys.
							uvIslands.Add(new UVIsland(operation, component, polys_added, poly_uvPoly_table));
						}
					}
				}

				// The table is only needed while islands are being built.
				poly_uvPoly_table.Clear();
			}


			// --------------- ---------------
			private void CollectRenderItems()
			{
				// The render fields are given the same list objects, not copies, so changes made
				// to these list objects show up in rendering without calling this again.
				this.islands_Render = this.uvIslands;
				this.verts_Render = this.uvVerticesInternal;
				this.vertsSelected_Render = this.selectedUVVerticesInternal;
				this.polys_Render = this.uvPolys;
				this.edges_Render = this.uvPolyEdges;
				this.softedSelectedVerts_Render = this.softSelectedUVVertices;
			}


			// -------------- relax ----------------
			private void ComputeInitialElementRelaxLength()
			{
			}

			/// <summary>
			/// Defaults to the length-based pass, with edgeAngleRelaxing false.
			/// </summary>
			private void RelaxFaceAngle(ArrayList verts, ArrayList faces, float relaxWeight)
			{
				RelaxFaceAngle(verts, faces, relaxWeight, false);
			}

			/// <summary>
			/// With edgeAngleRelaxing false, each UV vertex is pulled so its face edges take
			/// lengths proportional to the mesh edges. With true, it is rotated about its
			/// neighbours so UV angles move toward mesh angles.
			/// </summary>
			private void RelaxFaceAngle(ArrayList verts, ArrayList faces, float relaxWeight, bool edgeAngleRelaxing)
			{
				if (!edgeAngleRelaxing)
				{
					foreach (UVVertex vert in verts)
					{
						//	vertices data does not need changing
						vert.vMove = Vector2.Zero;
						// A vertex that already has overlapping edges is left where it is.
						if (!UVVertex.HasOverlappingEdges(vert, false))
						{
							Vector2 vRelax = Vector2.Zero;
							ArrayList relaxes = new ArrayList();

							if (!vert.locked)
							{
								foreach (UVFace face in vert.uvFaces)
								{
									int vertIndexOpposite = -1;
									int edgeIndexOpposite = -1;

									//	get opposite edge
									int j;
									// edgeIndexOpposite ends as the triangle edge not touching
									// vert; that edge gives vert no pull below.
									for (j = 0; j < 3; j++)
									{
										UVEdge edge = face.edges[j];
										if (edge.vertA == vert || edge.vertB == vert)
										{
											if (vertIndexOpposite == -1)
											{
												vertIndexOpposite = j;
											}
										}
										else
										{
											edgeIndexOpposite = j;
										}
									}

									//	edge length
									float[] lens = new float[3];
									// lens and vecs hold each edge's UV length and its unit
									// direction from vertA to vertB, in vagu/vagv coordinates.
									Vector2[] vecs = new Vector2[3];
									for (int k = 0; k < 3; k++)
									{
										UVEdge edge = face.edges[k];
										Vector2 vec = new Vector2(edge.vertB.vagu, edge.vertB.vagv) - new Vector2(edge.vertA.vagu, edge.vertA.vagv);

										lens[k] = vec.Length();
										vecs[k] = My3DUtil.NormalizeVector2(vec);
									}

									//	get internal angle
									if (vecs[0] != Vector2.Zero && vecs[1] != Vector2.Zero && vecs[2] != Vector2.Zero)
									{
										// Reached only when no UV edge has zero length. The two
										// sums let each edge's target keep the face's UV perimeter
										// while taking the mesh proportions.
										float sumUVEdgesLength = lens[0] + lens[1] + lens[2];
										float sumMeshEdgesLength = face.edges[0].lengthInMesh + face.edges[1].lengthInMesh + face.edges[2].lengthInMesh;

										//	fRatio is the ratio of UV edge length / mesh edge length
										float fRatio = (lens[0] + lens[1] + lens[2]) / (face.edges[0].lengthInMesh +
											face.edges[1].lengthInMesh + face.edges[2].lengthInMesh);
										// A zero mesh perimeter makes the ratio infinite or NaN,
										// so the face is skipped and the division below never
										// meets it.
										if (float.IsInfinity(fRatio) || float.IsNaN(fRatio))
										{
											continue;
										}

										//	for special case: the selected triangle is an edge angle base. In such case, we will consider Vertices A and B
										//	are fixed and Vertex C is the target vertex
										if (!face.vertices[0].generalFlag && !face.vertices[1].generalFlag && face.vertices[2].generalFlag)
										{
											fRatio = lens[0] / face.edges[0].lengthInMesh;
										}
										else if (face.vertices[0].generalFlag && !face.vertices[1].generalFlag && !face.vertices[2].generalFlag)
										{
											fRatio = lens[1] / face.edges[1].lengthInMesh;
										}
										else if (!face.vertices[0].generalFlag && face.vertices[1].generalFlag && !face.vertices[2].generalFlag)
										{
											fRatio = lens[2] / face.edges[2].lengthInMesh;
										}
										if (float.IsInfinity(fRatio) || float.IsNaN(fRatio))
										{
											continue;
										}

										for (int k = 0; k < 3; k++)
										{
											if (k != edgeIndexOpposite)
											{
												UVEdge edge = face.edges[k];
												// Target length is the mesh edge's share of the mesh
												// perimeter times the UV perimeter. Example: mesh
												// edges 1, 1, 1 and UV edges 2, 1, 1 give a target
												// of 4/3 for edge 0, an excess of 2/3 and a vU of
												// 1/3 along its direction.
												float fLenMeshPartial = face.edges[k].lengthInMesh / sumMeshEdgesLength * sumUVEdgesLength;
												float fUVDistShorten = lens[k] - fLenMeshPartial;
												Vector2 vU = 0.5f * fUVDistShorten * vecs[k];
												UVVertex uvVert1 = edge.vertA;
												UVVertex uvVert2 = edge.vertB;

												// vU points from vertA to vertB, so vertA moves
												// along it and vertB against it: a positive excess
												// shortens the edge and a negative one lengthens it.
												// With weight 1 in the example, vertA moves 1/3
												// toward vertB.
												if (uvVert1 == vert)
												{
													vRelax += relaxWeight * vU;
													relaxes.Add(relaxWeight * vU);
												}
												else
												{
													vRelax += -relaxWeight * vU;
													relaxes.Add(-relaxWeight * vU);
												}
											}
										}
									}
								}
							}

							// The move is tried on the vertex and kept only if it creates no
							// overlapping edges. The old position is then restored so later
							// vertices still read unmoved neighbours.
							float oldU = vert.vagu;
							float oldV = vert.vagv;

							vert.vagu = oldU + vRelax.X;
							vert.vagv = oldV + vRelax.Y;
							if (UVVertex.HasOverlappingEdges(vert, false))
							{
								vert.vMove.X = 0;
								vert.vMove.Y = 0;
							}
							else
							{
								vert.vMove.X = vRelax.X;
								vert.vMove.Y = vRelax.Y;
							}
							vert.vagu = oldU;
							vert.vagv = oldV;
						}
					}

					// All moves are applied together, so the result does not depend on the order
					// of verts. A vertex with overlapping edges at the start is skipped above, so
					// its vMove stays zero.
					foreach (UVVertex vert in verts)
					{
						vert.vagu += vert.vMove.X;
						vert.vagv += vert.vMove.Y;
					}
				}
				else
				{
					// When verts has as many entries as uvVerticesInternal, every vertex is
					// updated directly. Ordered edges, faces and mesh angles are built only while
					// still null and then cached, while ComputeFaceEdgeAngle runs on every call.
					if (verts.Count == this.uvVerticesInternal.Count)
					{
						foreach (UVVertex vert in this.uvVerticesInternal)
						{
							//	vertices data does not need changing
							if (vert.arOrderedEdges == null)
							{
								UVVertex.GetOrderedEdgesAndFaces(vert, out vert.arOrderedEdges, out vert.arOrderedFaces, out vert.arOrderedMeshAngles);
							}
							UVVertex.ComputeFaceEdgeAngle(vert);
						}
					}
					else
					{
						// Otherwise only endpoints of edges touching verts are updated, since the
						// relax below reads angle data at each neighbour. generalFlag makes each
						// endpoint processed once.
						foreach (UVVertex verPara in verts)
						{
							foreach (UVEdge edge in verPara.uvEdges)
							{
								edge.vertA.generalFlag = edge.vertB.generalFlag = true;
							}
						}
						foreach (UVVertex verPara in verts)
						{
							foreach (UVEdge edge in verPara.uvEdges)
							{
								if (edge.vertA.generalFlag)
								{
									edge.vertA.generalFlag = false;
									if (edge.vertA.arOrderedEdges == null)
									{
										UVVertex.GetOrderedEdgesAndFaces(edge.vertA, out edge.vertA.arOrderedEdges, out edge.vertA.arOrderedFaces, out edge.vertA.arOrderedMeshAngles);
									}
									UVVertex.ComputeFaceEdgeAngle(edge.vertA);
								}
								if (edge.vertB.generalFlag)
								{
									edge.vertB.generalFlag = false;
									if (edge.vertB.arOrderedEdges == null)
									{
										UVVertex.GetOrderedEdgesAndFaces(edge.vertB, out edge.vertB.arOrderedEdges, out edge.vertB.arOrderedFaces, out edge.vertB.arOrderedMeshAngles);
									}
									UVVertex.ComputeFaceEdgeAngle(edge.vertB);
								}
							}
						}
					}

					{
						ArrayList relaxes = new ArrayList();

						foreach (UVVertex vert in verts)
						{
							//	vertices data does not need changing
							vert.vMove = Vector2.Zero;
							relaxes.Clear();

							// vMove was reset first, so locked or overlapping vertices keep a zero
							// move.
							if (!UVVertex.HasOverlappingEdges(vert, false) && !vert.locked)
							{
								//	get angle relax directions
								foreach (UVEdge edge in vert.uvEdges)
								{
									//	cases for other vertices are the same

									//	get angle
									UVVertex vert1 = edge.vertA != vert ? edge.vertA : edge.vertB;
									// vert1 is the neighbour across this edge; each of its ordered
									// fans is scanned for the position j of the edge back to vert.
									for (int i = 0; i < vert1.arOrderedEdges.Count; i++)
									{
										ArrayList edges = (ArrayList)vert1.arOrderedEdges[i];
										ArrayList orderedFaces = (ArrayList)vert1.arOrderedFaces[i];
										ArrayList angles = (ArrayList)vert1.arOrderedUVAngles[i];
										ArrayList meshAngles = (ArrayList)vert1.arOrderedMeshAngles[i];
										Vector3 vert1UV = new Vector3(vert1.vagu, vert1.vagv, 0);

										//	determine open or closed edges
										bool isClosed;
										// A fan with as many edges as faces wraps fully around the
										// neighbour. Otherwise it is open, and its first and last
										// edges have a face on one side only.
										if (edges.Count == orderedFaces.Count)
										{
											isClosed = true;
										}
										else
										{
											isClosed = false;
										}

										for (int j = 0; j < edges.Count; j++)
										{
											UVEdge edge1 = (UVEdge)edges[j];
											UVVertex vert2 = edge1.vertA != vert1 ? edge1.vertA : edge1.vertB;
											if (vert2 == vert)
											{
												for (int k = 0; k < 2; k++)
												{													
													float fAngle1;
													float fAngle2;
													UVEdge edge2;
													// k 0 uses the angle before edge j, between edges j
													// - 1 and j, wrapping with the modulo; k 1 uses the
													// angle after it, toward edge j + 1. An open fan has
													// no angle before its first edge or after its last.
													if (k == 0)
													{
														if (isClosed == false && j == 0)
														{
															continue;
														}

														fAngle1 = (float)angles[(angles.Count + j - 1) % angles.Count];
														fAngle2 = (float)meshAngles[(meshAngles.Count + j - 1) % meshAngles.Count];
														edge2 = (UVEdge)edges[(edges.Count + j - 1) % edges.Count];
													}
													else
													{
														if (isClosed == false && j == edges.Count - 1)
														{
															continue;
														}

														fAngle1 = (float)angles[j];
														fAngle2 = (float)meshAngles[j];
														edge2 = (UVEdge)edges[(j + 1) % edges.Count];
													}
													UVVertex vert3 = edge2.vertA != vert1 ? edge2.vertA : edge2.vertB;
													Vector3 vNormal = new Vector3(vert2.vagu, vert2.vagv, 0);
													Vector3 vBase = new Vector3(vert3.vagu, vert3.vagv, 0);

													//	calculate direction of relaxing
													Vector3 vCross = Vector3.Cross(vNormal - vert1UV,
														vBase - vert1UV);
													// t is mesh angle minus UV angle. The Z sign of the
													// cross product only picks the rotation axis, so the
													// turn follows the winding from vert to vert3 around
													// vert1.
													float t = fAngle2 - fAngle1;

													vCross = vCross.Z < 0 ? new Vector3(0, 0, -1) : new Vector3(0, 0, 1);
													// Moves vert1 to the origin, rotates, and moves
													// back, since SlimDX applies row-vector matrices
													// left to right. The angle is taken in radians: half
													// of t, scaled by the weight and negated.
													Matrix matWorld = Matrix.Translation(vert1UV);
													matWorld = Matrix.Invert(matWorld) *
														Matrix.RotationAxis(vCross, -relaxWeight * 0.5f * t) * matWorld;

													Vector3 vTransform = Vector3.TransformCoordinate(vNormal, matWorld);
													// Only the displacement of vert is kept, not its new
													// position.
													relaxes.Add(new Vector2(vTransform.X - vNormal.X, vTransform.Y - vNormal.Y));
												}

												// Only the first occurrence of vert in this fan is
												// used.
												break;
											}
										}
									}
								}


								//	use the average angle for relaxing
								{
									// Each displacement keeps its direction but takes the mean
									// length, and the results are summed. Example: lengths 0.1 and
									// 0.3 both become 0.2. With no displacements the mean is 0/0,
									// but nothing is summed and vMove stays zero.
									float fAngle1 = 0;
									foreach (Vector2 vert2 in relaxes)
									{
										fAngle1 += vert2.Length();
									}
									fAngle1 /= relaxes.Count;
									{
										Vector2 vMove = Vector2.Zero;
										foreach (Vector2 vect in relaxes)
										{
											vMove += fAngle1 * My3DUtil.NormalizeVector2(vect);
										}
										vert.vMove = vMove;
									}
								}
							}
						}

						//	update all display and calculate relax probing
						foreach (UVVertex vert in verts)
						{
							// Every vertex moves at once after all vMoves are known, as in the
							// length-based branch.
							vert.vagu += vert.vMove.X;
							vert.vagv += vert.vMove.Y;
						}
					}
				}
			}

			private void RelaxCenter(ArrayList verts, float relaxWeight)
			{
				//	vertices data does not need changing
				int startIndex = 0, count = 0;

				// Each relaxer gets a startIndex and count into verts from GetArrayHashData, along
				// with the weight.
				for (int j = 0; j < this.faceAnlgeRelaxers.Count; j++)
				{
					FaceAnlgeRelaxer relaxer = (FaceAnlgeRelaxer)this.faceAnlgeRelaxers[j];
					My3DUtil.GetArrayHashData(verts.Count, this.faceAnlgeRelaxers.Count, j, ref startIndex, ref count);

					relaxer.SetDataCenter(verts, relaxWeight, startIndex, count);
				}
				// Interrupt is sent to each worker thread. Relaxer 0 has no thread of its own and
				// runs here on the calling thread.
				foreach (Thread thread in this.faceAnlgeRelaxThreads)
				{
					thread.Interrupt();
				}
				((FaceAnlgeRelaxer)this.faceAnlgeRelaxers[0]).RelaxCenter();

				bool allDone;
				do
				{
					// Spins without sleeping until every relaxer reports done.
					allDone = true;
					foreach (FaceAnlgeRelaxer relaxer in this.faceAnlgeRelaxers)
					{
						if (!relaxer.done)
						{
							allDone = false;
							break;
						}
					}
				}
				while (!allDone);

				// Here vMove is assigned as the new position rather than added as a move; locked
				// vertices keep theirs.
				foreach (UVVertex vert in verts)
				{
					if (!vert.locked)
					{
						vert.vagu = vert.vMove.X;
						vert.vagv = vert.vMove.Y;
					}
				}
			}

			private void RelaxCenter(int loop, float relaxWeight)
			{
				// The order loop, relaxWeight must match the unboxing in RelaxCenterIteration.
				object[] paramObjects = new object[] { loop, relaxWeight };
				OnIterationFormLoad();
				IterationForm iterationForm = new IterationForm(new IterationForm.IterationFunction(RelaxCenterIteration),
					new IterationForm.OnFormColosed(OnIterationClosed), paramObjects, operation.graphicWindow, null);
				// The dialog drives RelaxCenterIteration; the undo key is made there, and only
				// when there are vertices to relax.
				operation.graphicWindow.ShowDialog(iterationForm);
			}

			private void RelaxCenterIteration(IterationForm iterationForm, object[] paramObjects)
			{
				//	create threads
				this.faceAnlgeRelaxers = new ArrayList();
				this.faceAnlgeRelaxThreads = new ArrayList();
				// There is one relaxer per processor. Relaxers 1 and up each get a background
				// thread at highest priority running Run, while relaxer 0 is driven from this
				// thread by RelaxCenter.
				for (int j = 0; j < this.operation.numProcessors; j++)
				{
					FaceAnlgeRelaxer relaxer = new FaceAnlgeRelaxer();
					this.faceAnlgeRelaxers.Add(relaxer);

					if (j > 0)
					{
						Thread thread = new Thread(new ThreadStart(relaxer.Run));
						thread.IsBackground = true;
						thread.Priority = ThreadPriority.Highest;

						this.faceAnlgeRelaxThreads.Add(thread);

						thread.Start();
					}
				}


				//	get paramenters
				int loop = (int)paramObjects[0];
				float relaxWeight = (float)paramObjects[1];


				//	prepare relaxing
				ArrayList verts = new ArrayList();
				// generalFlag marks the vertices to relax: unlocked, selectable, and selected or
				// soft-selected. Collecting them in uvVerticesInternal order drops vertices that
				// appear in both selections.
				foreach (UVVertex vert in this.uvVerticesInternal)
				{
					vert.generalFlag = false;
				}
				foreach (UVVertex vert in this.selectedUVVerticesInternal)
				{
					if (!vert.locked && vert.selectable)
					{
						vert.generalFlag = true;
					}
				}
				foreach (UVVertex vert in this.softSelectedUVVertices)
				{
					if (!vert.locked && vert.selectable)
					{
						vert.generalFlag = true;
					}
				}
				foreach (UVVertex vert in this.uvVerticesInternal)
				{
					if (vert.generalFlag)
					{
						verts.Add(vert);
					}
				}

				if (verts.Count > 0)
				{
					//	begin
					CreateTemperaryUVMoveKey("UV center relax", false);
					ConfirmUVMoveKey();
					// vagRefresh from OnStartRelaxing is the number of iterations between renders;
					// 0 or less disables them.
					int vagRefresh = OnStartRelaxing(loop);
					float minRefreshTime = GetMinRelaxDisplayTimeInterval(loop);
					float vagTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
					int show = GetInterationPosDisplayInterval(loop);
					for (int i = 0; i < loop; i++)
					{
						iterationForm.dataInitializingProgress = (float)i / (float)loop;
						RelaxCenter(verts, relaxWeight);
			
						// Renders every vagRefresh iterations, never on iteration 0, busy-waiting
						// until minRefreshTime has passed since the last render. Example: with
						// vagRefresh 5, renders come at iterations 5, 10, 15, each at least
						// minRefreshTime apart.
						if (i > 0 && vagRefresh > 0 && i % vagRefresh == 0)
						{
							while (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - vagTime <= minRefreshTime)
							{ }
							vagTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
							FullRender();
						}
						// The iteration position is shown every show iterations, starting at 0.
						if (i % show == 0)
						{
							DisplayInterationPosition(i);
							iterationForm.iteratingPos =  i;
						}

						// Setting exiting on the form stops the loop after the current iteration.
						if (iterationForm.exiting)
						{
							break;
						}
					}
					OnEndRelaxing();
				}


				// Worker threads are aborted and the lists emptied before the form closes.
				this.faceAnlgeRelaxers.Clear();
				foreach (Thread thread in this.faceAnlgeRelaxThreads)
				{
					thread.Abort();
				}
				this.faceAnlgeRelaxThreads.Clear();

				//	free resources
				this.faceAnlgeRelaxers.Clear();
				foreach (Thread thread in this.faceAnlgeRelaxThreads)
				{
					thread.Abort();
				}
				this.faceAnlgeRelaxThreads.Clear();

				//	end
				iterationForm.CloseForm();
			}

			private void RelaxFaceAngle(int loop, float relaxWeight)
			{
				// Unlike the center relax, the undo key is created before the dialog opens, even
				// if no vertex ends up relaxed.
				CreateTemperaryUVMoveKey("UV face relax", false);
				ConfirmUVMoveKey();

				object[] paramObjects = new object[] { loop, relaxWeight };
				OnIterationFormLoad();
				IterationForm iterationForm = new IterationForm(new IterationForm.IterationFunction(RelaxFaceAngleIteration),
					new IterationForm.OnFormColosed(OnIterationClosed), paramObjects, operation.graphicWindow, null);
				operation.graphicWindow.ShowDialog(iterationForm);
			}

			private void RelaxFaceAngleIteration(IterationForm iterationForm, object[] paramObjects)
			{
				//	create threads
				this.faceAnlgeRelaxers = new ArrayList();
				this.faceAnlgeRelaxThreads = new ArrayList();
				// Relaxers and worker threads are set up as in RelaxCenterIteration.
				for (int j = 0; j < this.operation.numProcessors; j++)
				{
					FaceAnlgeRelaxer relaxer = new FaceAnlgeRelaxer();
					this.faceAnlgeRelaxers.Add(relaxer);

					if (j > 0)
					{
						Thread thread = new Thread(new ThreadStart(relaxer.Run));
						thread.IsBackground = true;
						thread.Priority = ThreadPriority.Highest;

						this.faceAnlgeRelaxThreads.Add(thread);

						thread.Start();
					}
				}


				//	get paramenters
				int loop = (int)paramObjects[0];
				// paramObjects holds loop and then relaxWeight, as packed by RelaxFaceAngle(int,
				// float).
				float relaxWeight = (float)paramObjects[1];


				//	prepare relaxing
				ComputeInitialElementRelaxLength();


				ArrayList verts = new ArrayList();
				// Uses the same vertex selection as the center relax.
				foreach (UVVertex vert in this.uvVerticesInternal)
				{
					vert.generalFlag = false;
				}
				foreach (UVVertex vert in this.selectedUVVerticesInternal)
				{
					if (!vert.locked && vert.selectable)
					{
						vert.generalFlag = true;
					}
				}
				foreach (UVVertex vert in this.softSelectedUVVertices)
				{
					if (!vert.locked && vert.selectable)
					{
						vert.generalFlag = true;
					}
				}
				foreach (UVVertex vert in this.uvVerticesInternal)
				{
					if (vert.generalFlag)
					{
						verts.Add(vert);
					}
				}

				if (verts.Count > 0)
				{
					// lengthInMesh of each edge touching a relaxed vertex is the 3D distance
					// between its mesh vertices' vPos_XXX. generalFlag makes a shared edge
					// computed once.
					foreach (UVVertex vert in verts)
					{
						foreach (UVEdge edge in vert.uvEdges)
						{
							edge.generalFlag = true;
						}
					}
					foreach (UVVertex vert in verts)
					{
						foreach (UVEdge edge in vert.uvEdges)
						{
							if (edge.generalFlag)
							{
								edge.generalFlag = false;
								edge.lengthInMesh = (edge.vertA.vertex.component.ar_VertexGeometryInfos[edge.vertA.vertex.vertexIndexInArray].vPos_XXX -
									edge.vertB.vertex.component.ar_VertexGeometryInfos[edge.vertB.vertex.vertexIndexInArray].vPos_XXX).Length();
							}
						}
					}
					// Faces touching a relaxed vertex are collected once each, using generalFlag
					// the same way, and then get ComputeEdgeLength.
					foreach (UVVertex vert in verts)
					{
						foreach (UVFace face in vert.uvFaces)
						{
							face.generalFlag = true;
						}
					}
					ArrayList uvFaces = new ArrayList();
					foreach (UVVertex vert in verts)
					{
						foreach (UVFace face in vert.uvFaces)
						{
							if (face.generalFlag)
							{
								uvFaces.Add(face);
								face.generalFlag = false;
							}
						}
					}
					foreach (UVFace face in uvFaces)
					{
						face.ComputeEdgeLength();
					}


					//	begin
					ConfirmUVMoveKey();
					int vagRefresh = OnStartRelaxing(loop);
					float minRefreshTime = GetMinRelaxDisplayTimeInterval(loop);
					float vagTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
					int show = GetInterationPosDisplayInterval(loop);
					for (int i = 0; i < loop; i++)
					{
						iterationForm.dataInitializingProgress = (float)i / (float)loop;

						//	relax face
						for (int iLoop = 0; iLoop < 10; iLoop++)
						{
							// Each outer iteration runs 10 inner passes: store face lengths, run
							// the edge-angle relax, store them again, then push edges to restore
							// each face's size.
							foreach (UVFace face in uvFaces)
							{
								face.ComputeLength(out face.uvLengths, out face.uvLength);
							}

							// The edge-angle pass moves the vertices. uvLengths/uvLength from
							// before it and uvLengths2/uvLength2 from after it give each face's
							// change.
							RelaxFaceAngle(verts, uvFaces, relaxWeight, true);

							foreach (UVFace face in uvFaces)
							{
								face.ComputeLength(out face.uvLengths2, out face.uvLength2);
							}

							foreach (UVVertex vert in verts)
							{
								if (!vert.locked)
								{
									Vector2 vRelax = Vector2.Zero;
									Vector2 vertUV = new Vector2(vert.vagu, vert.vagv);

									foreach (UVEdge edge in vert.uvEdges)
									{
										UVVertex vertRelated = edge.vertA != vert ? edge.vertA : edge.vertB;
										Vector2 vertUVRelated = new Vector2(vertRelated.vagu, vertRelated.vagv);
										// vNormal points from the neighbour to vert, so a positive
										// length moves vert away from it and grows the edge.
										Vector2 vNormal = My3DUtil.NormalizeVector2(vertUV - vertUVRelated);					
										Vector2 vUV = Vector2.Zero;
										int count = 0;

										//	two directions for a UV edge
										for (int k = 0; k < 2; k++)
										{
											//	special parameters
											UVFace face = k == 0 ? edge.faceA : edge.faceB;

											if (face != null)
											{
												//	get relax new length
												int numEdge;
												// numEdge is this edge's index in the face; any edge
												// not at 0 or 1 is taken as 2.
												if (face.edges[0] == edge)
												{
													numEdge = 0;
												}
												else if (face.edges[1] == edge)
												{
													numEdge = 1;
												}
												else
												{
													numEdge = 2;
												}
												// This is the growth that rescales the edge by the
												// face's before/after length ratio. Example:
												// uvLengths2 2, uvLength 6 and uvLength2 5 give 2 *
												// 6 / 5 - 2 = 0.4, and vert moves 0.2; the other
												// half falls to the neighbour when it is relaxed
												// too.
												float fVectorLength = face.uvLengths2[numEdge] * face.uvLength / face.uvLength2 - face.uvLengths2[numEdge];
												vUV += 0.5f * fVectorLength * vNormal;
												count++;
											}
										}
										// An edge between two faces averages their two
										// contributions; a border edge uses its one face in full.
										if (count == 2)
										{
											vUV *= 0.5f;
										}
										vRelax += vUV;
									}

									vert.vMove = vRelax;
								}
							}

							// Moves are applied only after all are computed; locked vertices keep
							// their place.
							foreach (UVVertex vert in verts)
							{
								if (!vert.locked)
								{
									vert.vagu += vert.vMove.X;
									vert.vagv += vert.vMove.Y;
								}
							}
						}


						// Uses the same render spacing, progress display and exit check as
						// RelaxCenterIteration.
						if (i > 0 && vagRefresh > 0 && i % vagRefresh == 0)
						{
							while (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - vagTime <= minRefreshTime)
							{ }
							vagTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
							FullRender();
						}
						if (i % show == 0)
						{
							DisplayInterationPosition(i);
							iterationForm.iteratingPos =  i;
						}

						if (iterationForm.exiting)
						{
							break;
						}
					}
					OnEndRelaxing();

					// A final render shows the result whether the loop finished or was stopped.
					FullRender();
				}


				//	free resources
				this.faceAnlgeRelaxers.Clear();
				foreach (Thread thread in this.faceAnlgeRelaxThreads)
				{
					thread.Abort();
				}
				this.faceAnlgeRelaxThreads.Clear();

				//	end
				iterationForm.CloseForm();
			}

			private void RelaxEdgeAngle(int loop, float relaxWeight, bool plusFaceRelax)
			{
				// loop, relaxWeight and plusFaceRelax are handed in this order to
				// RelaxEdgeAngleIteration through the dialog.
				object[] paramObjects = new object[] { loop, relaxWeight, plusFaceRelax };
				OnIterationFormLoad();
				IterationForm iterationForm = new IterationForm(new IterationForm.IterationFunction(RelaxEdgeAngleIteration),
					new IterationForm.OnFormColosed(OnIterationClosed), paramObjects, operation.graphicWindow, null);
				operation.graphicWindow.ShowDialog(iterationForm);
			}
		}
	}
}
