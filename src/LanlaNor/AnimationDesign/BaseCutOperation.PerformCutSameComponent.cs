/*
 * Cuts a mesh component along the stored cut points and returns the edges the cut produced, which
 * is an empty list if no cut happens. The component comes from the first cut point. Before any
 * geometry changes, the method snapshots the touched polygons into a temporary undo key and
 * records smooth-group data. It then turns edge cut points into real vertices, carves the line,
 * and can project new vertices onto a retopology reference and close the loop. Finally it either
 * confirms the undo key and rebuilds the mesh state, or rolls back on failure, and leaves
 * `initialVertex` set so a following cut can continue from it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class BaseCutOperation : BaseModelingOperation
	{
		/// <summary>
		/// Reads and clears the shared `cutPoints` field and resets the cursor and initial-pick
		/// fields, so it must run after those fields are filled and consumes them. `isFinal` is not
		/// read here.
		/// </summary>
		ArrayList PerformCutSameComponent(bool skipPolyCutPt, bool canCreateKey, bool isFinal, bool cutBySpline, bool closeLoop,
			bool canClearSelection, bool isThroughCut)
		{
			ArrayList edgesCut = new ArrayList();
			Component component = null;
			// The owning component is taken from whichever of vertex, edge or poly the first cut
			// point holds, checked in that order. With fewer than two cut points, or a first point
			// holding none of them, the component stays null and only the cursor cleanup at the
			// end runs.
			if (cutPoints != null && cutPoints.Count > 1)
			{
				ModelDesigner.CutPoint cutPoint0 = (ModelDesigner.CutPoint)cutPoints[0];
				if (cutPoint0.vertex != null)
				{
					component = (Component)cutPoint0.vertex.component;
				}
				else if (cutPoint0.edge != null)
				{
					component = (Component)cutPoint0.edge.component;
				}
				else if (cutPoint0.poly != null)
				{
					component = (Component)cutPoint0.poly.component;
				}
			}
			if (component != null)
			{
				// When the route ends inside a polygon and `ExtraCutVertexA` exists, the final
				// poly point is either dropped or snapped to `ExtraCutVertexA`.
				if (skipPolyCutPt && cutPoints != null && cutPoints.Count > 1)
				{
					ModelDesigner.CutPoint cutPointLast = (ModelDesigner.CutPoint)cutPoints[cutPoints.Count - 1];
					if (cutPointLast.poly != null && ExtraCutVertexA != null &&
						cutPointLast.poly.ContainedInComponent() &&
						ExtraCutVertexA.ContainedInComponent())
					{
						ModelDesigner.CutPoint cutPointSecondLast = (ModelDesigner.CutPoint)cutPoints[cutPoints.Count - 2];
						if (cutPointSecondLast.vertex != null && cutPointSecondLast.vertex.ContainedInComponent())
						{
							BaseEdge[] edgeArrayA = cutPointSecondLast.vertex.GetEdgeArray();
							BaseEdge[] edgeArrayB1 = ExtraCutVertexA.GetEdgeArray();
							// If the second-last vertex already shares an edge with
							// `ExtraCutVertexA`, the final poly point adds nothing and is removed.
							// With only two points left there would be no route, so an empty list
							// is returned immediately.
							foreach (Edge edgeA in edgeArrayA)
							{
								foreach (BaseEdge edgeB in edgeArrayB1)
								{
									if (((Edge)edgeB) == edgeA)
									{
										if (cutPoints.Count == 2)
										{
											return new ArrayList();
										}
										cutPoints.RemoveAt(cutPoints.Count - 1);
										skipPolyCutPt = false;
									}
								}
							}

						}
						// Otherwise the final cut point is replaced by a vertex cut point on
						// `ExtraCutVertexA`, so the route ends on an existing vertex.
						if (skipPolyCutPt)
						{
							ModelDesigner.CutPoint cutPointVertexPoint = new ModelDesigner.CutPoint();
							cutPointVertexPoint.vertex = ExtraCutVertexA;
							cutPoints[cutPoints.Count - 1] = cutPointVertexPoint;
						}
					}
				}
				if (cutPoints != null && cutPoints.Count > 1)
				{
					// Picks which half is kept when symmetry is rebuilt. For example, with sign-1
					// counts of 3 left and 5 right, the value is 1. A tie or a left majority gives
					// 0, and the value stays -1 when symmetry is off.
					int cpointSymmetrySign = -1;
					if (modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
					{
						SetCutPointSymmetryNature(component);
						int leftCount = 0;
						int rightCount = 0;
						foreach (ModelDesigner.CutPoint cpoint in cutPoints)
						{
							if (cpoint.symmetrySign == 1)
							{
								leftCount++;
							}
							else
							{
								rightCount++;
							}
						}
						if (rightCount > leftCount)
						{
							cpointSymmetrySign = 1;
						}
						else
						{
							cpointSymmetrySign = 0;
						}
					}
					// Builds the nested shape the undo key expects: a list of character holders,
					// and for each holder a list of its components and a list of polygon-data
					// lists. Here each level has exactly one entry.
					ArrayList chakeyCollection = new ArrayList();
					chakeyCollection.Add(component.characterHolder);
					ArrayList chakeyCompsCollection = new ArrayList();
					ArrayList aChakeyCompsCollection = new ArrayList();
					chakeyCompsCollection.Add(aChakeyCompsCollection);
					aChakeyCompsCollection.Add(component);
					ArrayList chakeyCompPolysDataCollection = new ArrayList();
					ArrayList aChakeyCompPolyDataCollection = new ArrayList();
					chakeyCompPolysDataCollection.Add(aChakeyCompPolyDataCollection);
					ArrayList compPolyDataCollection = new ArrayList();
					// `generalFlag` is cleared on every polygon and then set on each polygon
					// adjacent to a cut point, so only those polygons are saved in the key. With
					// symmetry active, every polygon is saved instead, because the mirrored side
					// is rebuilt later.
					foreach (Polygon polyZZZ in component.ar_Polys)
					{
						if (polyZZZ != null)
						{
							polyZZZ.generalFlag = false;
						}
					}
					foreach (ModelDesigner.CutPoint cpoint in cutPoints)
					{
						if (cpoint.vertex != null && cpoint.vertex.ContainedInComponent())
						{
							BaseEdge[] aEdges = cpoint.vertex.GetEdgeArray();
							foreach (Edge aEdge in aEdges)
							{
								if (aEdge.GetPolyA() != null)
								{
									aEdge.GetPolyA().generalFlag = true;
								}
								if (aEdge.GetPolyB() != null)
								{
									aEdge.GetPolyB().generalFlag = true;
								}
							}
						}
						else if (cpoint.edge != null && cpoint.edge.ContainedInComponent())
						{
							if (cpoint.edge.GetPolyA() != null)
							{
								cpoint.edge.GetPolyA().generalFlag = true;
							}
							if (cpoint.edge.GetPolyB() != null)
							{
								cpoint.edge.GetPolyB().generalFlag = true;
							}
						}
						else if (cpoint.poly != null && cpoint.poly.ContainedInComponent())
						{
							cpoint.poly.generalFlag = true;
						}
					}
					foreach (Polygon polyZZZ in component.ar_Polys)
					{
						if (polyZZZ != null && (polyZZZ.generalFlag ||
							modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1))
						{
							compPolyDataCollection.Add(polyZZZ);
						}
					}
					aChakeyCompPolyDataCollection.Add(compPolyDataCollection);
						// The temporary key is created only for plain interactive cuts. When
						// `CutThroughUsed` is set, it is confirmed at once, and the later confirm
						// and unconfirm steps are skipped.
						if (canCreateKey && !cutBySpline && !isThroughCut)
						{
							ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags =
								new ModelDesigner.UndoRedoManager.UndoRedoFlags();
							if (modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
							{
								undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
							}
							modelDesigner.undoRedoManager.CreateTemperaryComponentCutKey(chakeyCollection,
								chakeyCompsCollection, chakeyCompPolysDataCollection, undoRedoFlags);
							if (CutThroughUsed)
							{
								modelDesigner.undoRedoManager.ConfirmTemperaryKey("Cut");
							}
						}
					// Smooth-group info must be recorded before topology changes so that
					// `ApplyVertexSmoothGroupInfoRecord` can restore it afterwards. The record is
					// cleared after the try block whether or not the cut succeeds.
					foreach (ArrayList compsCollectionX in chakeyCompsCollection)
					{
						BaseComponent.RecordVertexSmoothGroupInfoRecord(compsCollectionX);
					}
					try
					{
						// Snapshot of the existing polygons. After the cut it is used to tell new
						// polygons apart so that only those get triangle optimisation.
						ArrayList initialPolygonArray = new ArrayList();
						foreach (Polygon polyZZZ in component.ar_Polys)
						{
							if (polyZZZ != null)
							{
								initialPolygonArray.Add(polyZZZ);
							}
						}
						ModelDesigner.CutRoute cutRoute = new ModelDesigner.CutRoute();
						cutRoute.cutPoints = cutPoints;
						int numVerticesAlongCutLine, numPolyAlongCutLine, numEdgeAlongCutLine;
						// Counts the vertices, polygons and edges the route will create so the
						// component can reserve storage before any insertion.
						Util.GetNewGeometryCountAlongCutLine(cutRoute, out numVerticesAlongCutLine,
							out numPolyAlongCutLine, out numEdgeAlongCutLine);
						component.AllocateNewGeometryInMemory(numVerticesAlongCutLine,
							numPolyAlongCutLine, numEdgeAlongCutLine);
						if (Util.CutChangesCustomNormals)
						{
							foreach (ModelDesigner.CutPoint cutPointX in cutRoute.cutPoints)
							{
								if (cutPointX.vertex != null && cutPointX.vertex.ContainedInComponent())
								{
									cutPointX.vertex.SetSurroundingVerticesNormalModifyFlags();
								}
								else if (cutPointX.edge != null && cutPointX.edge.ContainedInComponent())
								{
									cutPointX.edge.SetSurroundingVerticesNormalModifyFlags();
								}
								else if (cutPointX.poly != null && cutPointX.poly.ContainedInComponent())
								{
									cutPointX.poly.SetSurroundingVerticesNormalModifyFlags();
								}
							}
						}
						bool anyEdgeCutted = false;
						// Groups cut points by the edge they lie on, because one edge may be
						// crossed several times and must be split in a single pass.
						Hashtable htEdgeCutPoints = new Hashtable();
						foreach (ModelDesigner.CutPoint cutPointX in cutPoints)
						{
							if (cutPointX.edge != null)
							{
								if (htEdgeCutPoints[cutPointX.edge] == null)
								{
									htEdgeCutPoints[cutPointX.edge] = new ArrayList();
								}
								((ArrayList)htEdgeCutPoints[cutPointX.edge]).Add(cutPointX);
							}
						}
						ArrayList verticesWithDelayedEvaluation = new ArrayList();
						ArrayList cutPointsWithDelayedEvaluation = new ArrayList();
						{
							if (htEdgeCutPoints.Count > 0)
							{
								anyEdgeCutted = true;
								foreach (Edge edgeX in htEdgeCutPoints.Keys)
								{
									if (edgeX.ContainedInComponent())
									{
										ArrayList edgeCutPoints = (ArrayList)htEdgeCutPoints[edgeX];
										// For several points on one edge, the points are sorted by
										// `edgePosition` so that the i-th returned vertex matches
										// the i-th sorted point. Each point is then rewritten as a
										// vertex cut point, with `edge` cleared, so `CarveCutLine`
										// sees only vertices there.
										if (edgeCutPoints.Count > 1)
										{
											edgeCutPoints.Sort(new ModelDesigner.CutPointEdgeSortByPosClass());
											ArrayList edgePosArray = new ArrayList();
											foreach (ModelDesigner.CutPoint cutPointEdge in edgeCutPoints)
											{
												edgePosArray.Add(cutPointEdge.edgePosition);
											}
											ArrayList luckyVertices, dummyEdges;
											Util.InsertVerticesOnAnEdge(component, edgeX,
												edgePosArray, false, out luckyVertices, out dummyEdges);
											for (int i = 0; i < edgeCutPoints.Count; i++)
											{
												ModelDesigner.CutPoint cutPointEdge = (ModelDesigner.CutPoint)edgeCutPoints[i];
												cutPointEdge.vertex = (Vertex)luckyVertices[i];
												cutPointEdge.edge = null;
												verticesWithDelayedEvaluation.Add(luckyVertices[i]);
											}
										}
										else
										{
											// A single point on an edge splits that edge into two
											// halves. The new vertex and both halves are kept in a
											// `CutPointSplitInfo` so the split can be undone later
											// when `RemoveSplitedEdges` is set.
											ModelDesigner.CutPoint edgeCutPoint = (ModelDesigner.CutPoint)edgeCutPoints[0];
											Vertex verticesWithDelayedEvaluationX;
											Edge edgeAX, edgeBX;
											Util.InsertOneVertexOnAnEdge(component, edgeX,
												edgeCutPoint.edgePosition, false,
												out verticesWithDelayedEvaluationX, out edgeAX, out edgeBX);
											edgeCutPoint.vertex = verticesWithDelayedEvaluationX;
											edgeCutPoint.edge = null;
											verticesWithDelayedEvaluation.Add(verticesWithDelayedEvaluationX);
											// A point whose symmetry sign is 0 lies on the mirror
											// plane, so its new vertex is marked as a centre
											// vertex rather than as having no symmetry.
											if (edgeCutPoint.symmetrySign == 0)
											{
												component.ar_VertexSymmetryInfos[edgeCutPoint.vertex.vertexIndexInArray].symmetryNone = false;
												component.ar_VertexSymmetryInfos[edgeCutPoint.vertex.vertexIndexInArray].symmetryCenter = true;
											}
											cutPointsWithDelayedEvaluation.Add(new ModelDesigner.CutPointSplitInfo(
												verticesWithDelayedEvaluationX, 
												edgeAX, edgeBX));
										}
									}
								}
							}
						}
						bool cutSucceeded = false;
						bool chararacterChanged = false;
						ArrayList visibilillyCheckVertices;
						// Carves the route through the component. `cutSucceeded` reports whether
						// it cut anything, and `visibilillyCheckVertices` receives vertices that
						// may need reprojection.
						Util.CarveCutLine(true, false, 
							false, component, cutRoute, isInitialPolyPtAtCutRouteStartPt,
							underCursorVertexPrev != null && ExtraCutVertexA == underCursorVertexPrev && initialPoly == null,
							ExtraCutVertexA, ExtraCutVertexB,
							ExtraCutVertexC, ExtraCutVertexD, null,
							out cutSucceeded, out chararacterChanged, out visibilillyCheckVertices);
						if (cutRoute.totalEdges != null)
						{
							foreach (Edge edgeZZZ in cutRoute.totalEdges)
							{
								edgesCut.Add(edgeZZZ);
							}
						}
						// With a retopology reference present, each new vertex is cast along its
						// average normal in world space onto the reference. On a hit, the vertex
						// is moved to the hit point, converted back to local space through the
						// inverse of the component's combined transform. Vertices whose ray misses
						// stay where they are.
						if (canCreateKey && modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
						{
							if (visibilillyCheckVertices == null)
							{
								visibilillyCheckVertices = new ArrayList();
							}
							foreach (Vertex verticesWithDelayedEvaluationX in verticesWithDelayedEvaluation)
							{
								visibilillyCheckVertices.Add(verticesWithDelayedEvaluationX);
							}
							if (visibilillyCheckVertices.Count > 0)
							{
								component.UpdateNormals(visibilillyCheckVertices, false);
								foreach (Vertex vertZZZ in visibilillyCheckVertices)
								{
									Vector3 vertZZZNormal = vertZZZ.GetAverageNormal(false);
									Vector3 vertZZZPos = Vector3.TransformCoordinate(
										vertZZZ.component.ar_VertexGeometryInfos[vertZZZ.vertexIndexInArray].vPos_XXX,
										component.frame.CombinedTransformationMatrix);
									Vector3 vertZZZNormalW = Vector3.TransformNormal(
										vertZZZNormal, component.frame.CombinedTransformationMatrix);
									Polygon hitted_polygon;
									Vector3 intersect_point;
									modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(
										vertZZZPos, vertZZZNormalW,
										out hitted_polygon, out intersect_point);
									if (hitted_polygon != null)
									{
										vertZZZ.component.ar_VertexGeometryInfos[vertZZZ.vertexIndexInArray].vPos_XXX =
											Vector3.TransformCoordinate(
											intersect_point, Matrix.Invert(component.frame.CombinedTransformationMatrix));
									}
								}
							}
						}
						// Clears the per-edge route references left by carving so the next cut
						// starts without stale route data.
						foreach (Edge edgeZZZ in component.ar_Edges)
						{
							if (edgeZZZ != null)
							{
								component.ar_EdgeModelingAidInfos[edgeZZZ.edgeIndexInArray].cutRoute = null;
							}
						}
						if (cutSucceeded)
						{
							anyEdgeCutted = true;
						}
						if (closeLoop)
						{
							// Closing the loop joins the first and last route vertices with a new
							// edge. This happens only when both are still in the component and
							// `TwoVerticesConnectable` allows it.
							Vertex vertStart = ((ModelDesigner.CutPoint)cutPoints[0]).vertex;
							Vertex vertEnd = ((ModelDesigner.CutPoint)cutPoints[cutPoints.Count - 1]).vertex;
							if (vertStart != null && vertEnd != null &&
								vertStart.ContainedInComponent() && vertEnd.ContainedInComponent() &&
								Util.TwoVerticesConnectable(vertStart, vertEnd, false))
							{
								Edge newEdge;
								Util.CreateAnEdgeBtwTwoVertices(component, vertStart, vertEnd, out newEdge);
								edgesCut.Add(newEdge);
							}
						}
					
						// Setting every flag and then clearing the flags of the snapshot polygons
						// leaves `generalFlag` true only on polygons created by this cut.
						foreach (Polygon polyZZZ in component.ar_Polys)
						{
							if (polyZZZ != null)
							{
								polyZZZ.generalFlag = true;
							}
						}
						foreach (Polygon polyZZZ in initialPolygonArray)
						{
							polyZZZ.generalFlag = false;
						}
						foreach (Polygon polyZZZ in component.ar_Polys)
						{
							if (polyZZZ != null && polyZZZ.generalFlag)
							{
								Util.OptimizePolyTriangleFace(polyZZZ);
							}
						}
						Vertex vertexToSelect;
						{
							// The selected vertex defaults to the route's last vertex. For keyed
							// cuts it becomes whichever route endpoint is farther from where the
							// cut started. For example, with `initialEdgePos` 0.25 on an edge from
							// (0,0,0) to (4,0,0), the start is (1,0,0), and an endpoint at (3,0,0)
							// is chosen over one at (1,0,1).
							vertexToSelect = ((ModelDesigner.CutPoint)cutPoints[cutPoints.Count - 1]).vertex;
							if (canCreateKey)
							{
								Vertex tmpVertA = ((ModelDesigner.CutPoint)cutPoints[0]).vertex;
								Vertex tmpVertB = ((ModelDesigner.CutPoint)cutPoints[cutPoints.Count - 1]).vertex;
								if (tmpVertA != null && tmpVertB != null &&
									tmpVertA.ContainedInComponent() && tmpVertB.ContainedInComponent())
								{
									Vector3 endPoint;
									if (initialVertex != null)
									{
										endPoint = initialVertex.component.ar_VertexGeometryInfos[initialVertex.vertexIndexInArray].vPos_XXX;
									}
									else if (initialEdge != null)
									{
										BaseVertex vertA = initialEdge.GetVertA();
										BaseVertex vertB = initialEdge.GetVertB();
										endPoint =
											vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX +
											initialEdgePos * (
											vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX -
											vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX);
									}
									else
									{
										endPoint = initialPolyPt;
									}
									float distA = (tmpVertA.component.ar_VertexGeometryInfos[tmpVertA.vertexIndexInArray].vPos_XXX - endPoint).Length();
									float distB = (tmpVertB.component.ar_VertexGeometryInfos[tmpVertB.vertexIndexInArray].vPos_XXX - endPoint).Length();
									if (distA > distB)
									{
										vertexToSelect = tmpVertA;
									}
									else
									{
										vertexToSelect = tmpVertB;
									}
								}
							}
							// Clears the route and the per-polygon cut markers so a later cut does
							// not reuse them.
							cutPoints = null;
							foreach(Polygon polyZZZ in component.ar_Polys)
                            {
								if (polyZZZ != null)
								{
									component.ar_PolygonModelingAidInfos[polyZZZ.polyIndexInArray].cuts = null;
									component.ar_PolygonModelingAidInfos[polyZZZ.polyIndexInArray].cut = false;
								}
                            }
							if (anyEdgeCutted)
							{
                                #region
                                // A completed cut invalidates the previous picks and hover targets
                                // because topology has changed.
                                initialVertex = null;
								initialEdge = null;
								initialPoly = null;
								underCursorVertex = null;
								underCursorEdge = null;
								underCursorPoly = null;
								if (RemoveSplitedEdges)
								{
									ArrayList verticesToRemove = new ArrayList();
									ArrayList vertsToClean = new ArrayList();
									ArrayList edgesToBeRemoved = new ArrayList();
									// Only single-point edge splits whose new vertex ended up with
									// exactly four edges are undone. Their two half-edges and the
									// vertex are removed, and `generalFlag` is then set only on
									// polygons produced by that removal.
									foreach (ModelDesigner.CutPointSplitInfo cutPointSplitInfo in cutPointsWithDelayedEvaluation)
									{
										if (cutPointSplitInfo.vert.NumVertexEdges() == 4)
										{
											edgesToBeRemoved.Add(cutPointSplitInfo.edgeA);
											edgesToBeRemoved.Add(cutPointSplitInfo.edgeB);
											verticesToRemove.Add(cutPointSplitInfo.vert);
											vertsToClean.Add(cutPointSplitInfo.vert);
										}
									}
									if (edgesToBeRemoved.Count > 0)
									{
										ArrayList polysOriginal = new ArrayList();
										foreach (Polygon polyZZZ in component.ar_Polys)
										{
											if (polyZZZ != null)
											{
												polysOriginal.Add(polyZZZ);
											}
										}
										Util.RemoveClosedEdges(component, edgesToBeRemoved, true);
										Util.RemoveVertices(component, verticesToRemove, false, false);
										foreach (Polygon polyZZZ in component.ar_Polys)
										{
											if (polyZZZ != null)
											{
												polyZZZ.generalFlag = true;
											}
										}
										foreach (Polygon polyZZZ in polysOriginal)
										{
											polyZZZ.generalFlag = false;
										}
									}
								}
                                #endregion
                                // The symmetry rebuild runs only for keyed cuts. A sign of 1
                                // passes false and any other value passes true.
                                if (modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
								{
									if (canCreateKey)
									{
										Util.RebuildSymmetrySide(component, cpointSymmetrySign == 1 ? false : true);
									}
								}
								component.UpdateMesh();
								BaseComponent.ApplyVertexSmoothGroupInfoRecord(
									component, modelDesigner.IsSymmetryFlagOn);
								// The chosen vertex becomes the next `initialVertex`, or null if
								// edge or vertex removal deleted it, so a following cut chains
								// from it.
								if (canCreateKey)
								{
									if (vertexToSelect != null && !vertexToSelect.ContainedInComponent())
									{
										vertexToSelect = null;
									}
									initialVertex = vertexToSelect;
								}
								((CharacterHolder)component.characterHolder).ComputeProfileData();
								if (canClearSelection)
								{
									component.ClearItemSelection();
								}
								if (component.subdivisionComponent != null)
								{
									Component.SubDivideComponent(component, component.subdivisionLevel);
								}
								// Confirms the temporary key and prunes redundant undo data. This
								// is skipped when the key was already confirmed earlier or when
								// the caller manages keys itself.
								if (!CutThroughUsed && canCreateKey && !cutBySpline)
								{
									modelDesigner.undoRedoManager.ConfirmTemperaryKey("Cut");
									modelDesigner.undoRedoManager.RemoveRedundantData();
								}
								Invalidate();
							}
							else
							{
								// When nothing was cut, the mesh is refreshed and the temporary
								// key is withdrawn instead of confirmed.
								component.UpdateMesh();
								if(!CutThroughUsed && canCreateKey && !cutBySpline)
                                {
									modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
								}
							}
						}
					}
					catch (Exception exc)
					{
						// On any exception the mesh is refreshed, the error is shown only in debug
						// mode, and the geometry is restored from the temporary key under the same
						// conditions as confirmation.
						component.UpdateMesh();
						if (AbstractGraphicWindow.DebugingStatic)
						{
							System.Windows.Forms.MessageBox.Show(exc.ToString());
						}
						if (!CutThroughUsed && canCreateKey && !cutBySpline)
						{
							modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
						}
					}
					foreach (CharacterHolder chakeyX in chakeyCollection)
					{
						BaseComponent.ClearVertexSmoothGroupInfoRecord(chakeyX.components);
					}
					modelDesigner.changeFlags.selectionChanged = true;
				}
			}
			// Runs on every path past the early return, including when no component was found, and
			// `edgesCut` is returned possibly empty.
			CleartUnderCursorVertexPrev();
			return edgesCut;
		}
	}
}
