/*
 * Builds polygons from a picked loop of points and hit-tests the cursor for the polygon-creation
 * tool. CreatePolygonFromSelectedVertices takes a closed loop whose entries are existing Vertex
 * objects or world-space Vector3 points, with one edge slot per segment. It picks a winding from a
 * bordering polygon or from camera facing, opens a temporary undo key, and builds the polygon
 * through Util.CreatePolygon. It then optimizes, hardens or softens edges, rebuilds symmetry and
 * the mesh, and either confirms the key or rolls it back. DetectUnderCursorItems runs per mouse
 * event: it clears the under-cursor fields, refills them through DetectUnderCursorVertex,
 * DetectUnderCursorEdge and spline detection, and sets the cursor shape.
 * ComputeCursorManipulationInfo turns drag distance into a world-space amount added to
 * totalExtrudeAmount, keeping extrudeScrStridePrev between calls.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class PolygonCreateOp : BaseModelingOperation
	{
		/// <summary>
		/// Entry i of passThroughEdges belongs to the segment from vertex i to vertex i+1, wrapping
		/// at the end, and may be null when no edge exists yet. Returns null when the counts
		/// differ, when a scanned edge already has polygons on both sides, or when creation fails
		/// while an undo key is in use. windingReversed reports whether the loop order was flipped
		/// before the polygon was built.
		/// </summary>
		public Polygon CreatePolygonFromSelectedVertices(
            Component cmp,
            System.Collections.ArrayList passThroughVertices,
            System.Collections.ArrayList passThroughEdges,
            bool createKeyNeeded,
            bool rewindTofaceCameraEnabled,
            bool updateMesh,
            bool optimizePoly,
            bool updateSymmetry,
            bool canOptimizeRetopoFaceWinding,
            out bool windingReversed,
            out System.Collections.ArrayList newCreatedVerts
        )
		{
			// Out parameters are set first so every early return leaves them defined.
			windingReversed = false;
			newCreatedVerts = new System.Collections.ArrayList();

			// Each edge is indexed by the segment that starts at the same vertex, so the counts
			// must match. Debug builds throw here, while other builds return null.
			if (passThroughVertices.Count != passThroughEdges.Count)
			{
				if (AbstractGraphicWindow.DebugingStatic)
				{
					throw new System.Exception();
				}
				return null;
			}

			Polygon polygon = null;

			bool isAverageNormalFacingCamera = false;
			bool hasAdjacentEdgeConnecting = false;
			bool dupSegFoundInRightOrientation = false;

			// World positions are gathered only for the camera-facing test. Vector3 entries are
			// taken as world-space already, while Vertex entries go through ComputeWorldPosition.
			System.Collections.ArrayList vpositions = new System.Collections.ArrayList();
			for(int iii = 0; iii < passThroughVertices.Count; iii++)
			{
				Vector3 vpos;

				if(passThroughVertices[iii] is Vector3)
				{
					vpos = (Vector3)passThroughVertices[iii];
				}
				else
				{
					vpos = BaseVertex.ComputeWorldPosition((Vertex)passThroughVertices[iii]);
				}
				
				vpositions.Add(vpos);
			}


			if (rewindTofaceCameraEnabled)
			{
				// Without this test isAverageNormalFacingCamera stays false, but it is then
				// ignored because rewindTofaceCameraEnabled is also false.
				isAverageNormalFacingCamera = BasePolygon.IsAverageNormalFacingCamera(vpositions, (AbstractGraphicWindow)this.graphicWindow);
			}

			// Looks for a segment edge that already borders exactly one polygon, so the new
			// polygon's winding can be matched to it. An edge with polygons on both sides cannot
			// take another, so the method gives up before any undo key or mesh change.
			for (int iii = 0; iii < passThroughEdges.Count; iii++)
			{
				Edge edge = (Edge)passThroughEdges[iii];
				if (edge != null)
				{
					BasePolygon polyA = BaseEdge.GetPolyA(edge);
					BasePolygon polyB = BaseEdge.GetPolyB(edge);
					if (polyA != null && polyB != null)
					{
						return null;
					}

					BasePolygon onePoly = polyA != null ? polyA : polyB;
					if (onePoly != null)
					{
						{
							Vertex vA = null;
							Vertex vB = null;

							if(passThroughVertices[iii] is Vertex)
							{
								vA =  (Vertex)passThroughVertices[iii];
							}
							
							// The modulo closes the loop: with 4 vertices, iii = 3 pairs vertex 3
							// with vertex 0.
							if(passThroughVertices[(iii + 1) % (passThroughVertices.Count)] is Vertex)
							{
								vB = (Vertex)passThroughVertices[(iii + 1) % (passThroughVertices.Count)];
							}
							

							if (vA != null
								&& vB != null)
							{
								BaseVertex curVertA = BaseEdge.GetVertA(edge);
								BaseVertex curVertB = BaseEdge.GetVertB(edge);
								// The edge counts only when it really joins the two loop vertices,
								// in either direction.
								if ((curVertA == vA && curVertB == vB)
									|| (curVertA == vB && curVertB == vA)
									)
								{
									BaseVertex[] vertexs = BasePolygon.GetVertexArray(onePoly);
									// Walks the neighbour's vertex ring to see which way it runs
									// across the shared pair. If the neighbour goes vA then vB,
									// the flag is set and the loop is reversed below, so the new
									// polygon crosses the shared edge in the opposite direction.
									for (int ccc = 0; ccc < vertexs.Length; ccc++)
									{
										BaseVertex v1 = vertexs[ccc];
										BaseVertex v2 = vertexs[(ccc + 1) % (vertexs.Length)];

										//If one onePoly find the pair of vertexs in the right orientation,
										//then proceed, no need to rewind what has already been made in the net orientation.
										if (v1 == vA
											&& v2 == vB)
										{
											hasAdjacentEdgeConnecting = true;
											dupSegFoundInRightOrientation = true;
											break;
										}
										else if (v1 == vB
											&& v2 == vA)
										{
											hasAdjacentEdgeConnecting = true;
											dupSegFoundInRightOrientation = false;
											break;
										}
									}
								}
							}
						}
					}
				}

				// The first edge that yields an orientation decides the winding, and the rest are
				// not examined.
				if (hasAdjacentEdgeConnecting)
				{
					break;
				}
			}

			bool needToRewindByDupSeg;
			// A neighbouring polygon takes precedence. The camera test matters only when no shared
			// edge was found, and then only when it is enabled.
			if (hasAdjacentEdgeConnecting)
			{
				needToRewindByDupSeg = dupSegFoundInRightOrientation;
			}
			else
			{
				needToRewindByDupSeg = rewindTofaceCameraEnabled && !(isAverageNormalFacingCamera);
			}
			


			// Vertex 0 stays first, the rest of the vertices are reversed, and the edges are fully
			// reversed, so edge i still joins vertex i to vertex i+1. Example: [A,B,C,D] with
			// [AB,BC,CD,DA] becomes [A,D,C,B] with [DA,CD,BC,AB].
			if (needToRewindByDupSeg)
			{
				windingReversed = true;
				
				System.Collections.ArrayList newVerts = new System.Collections.ArrayList();
				newVerts.Add(passThroughVertices[0]);
				for (int ccc = passThroughVertices.Count - 1; ccc > 0; ccc--)
				{
					newVerts.Add(passThroughVertices[ccc]);
				}
				passThroughVertices = newVerts;


				System.Collections.ArrayList newEdges = new System.Collections.ArrayList();
				for (int ccc = passThroughEdges.Count - 1; ccc > -1; ccc--)
				{
					newEdges.Add(passThroughEdges[ccc]);
				}
				passThroughEdges = newEdges;
			}




			//Determine whether or not the mirrored side should be updated.
			bool updateSymmetryIfAny = true;

			// Sums the loop's coordinates along the symmetry axis separately for each side, with
			// zero counting as positive. If the negative side outweighs the positive,
			// updateSymmetryIfAny becomes false and is passed to RebuildSymmetrySide. Example: X
			// values -3, -1, 2 give sums -4 and 2, so the flag is false.
			if (updateSymmetry)
			{
				if (this.modelDesigner.IsSymmetryFlagOn)
				{
					if (cmp.symmetryAxis > -1)
					{
						float negativeSideMeasureSum = 0.0f;
						float positiveSideMeasureSum = 0.0f;

						foreach (object obj in passThroughVertices)
						{
							Vector3 pos;
							if (obj is Vertex)
							{
								Vertex vertex = (Vertex)obj;

								// Vertex positions are read straight from the component's geometry
								// array.
								pos = vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
							}
							else
							{
								// Free points are mapped through the inverse of the component
								// frame's combined matrix, so they are measured in the same frame
								// as component vertices.
								pos = Vector3.TransformCoordinate((Vector3)obj, Matrix.Invert(cmp.frame.CombinedTransformationMatrix));
							}

							// Axis 0 is X, 1 is Y, and any other non-negative value is treated as
							// Z.
							if (cmp.symmetryAxis == 0)
							{
								if (pos.X < 0.0f)
								{
									negativeSideMeasureSum += pos.X;
								}
								else
								{
									positiveSideMeasureSum += pos.X;
								}
							}
							else if (cmp.symmetryAxis == 1)
							{
								if (pos.Y < 0.0f)
								{
									negativeSideMeasureSum += pos.Y;
								}
								else
								{
									positiveSideMeasureSum += pos.Y;
								}
							}
							else
							{
								if (pos.Z < 0.0f)
								{
									negativeSideMeasureSum += pos.Z;
								}
								else
								{
									positiveSideMeasureSum += pos.Z;
								}
							}
						}

						if (System.Math.Abs(positiveSideMeasureSum) < System.Math.Abs(negativeSideMeasureSum))
						{
							updateSymmetryIfAny = false;
						}
					}
				}
			}




			if (createKeyNeeded)
			{
				System.Collections.ArrayList cmps = new System.Collections.ArrayList();
				System.Collections.ArrayList cmpInitSurroundingInfos = new System.Collections.ArrayList();
				cmps.Add(cmp);
				System.Collections.ArrayList polys = new System.Collections.ArrayList();

				// With symmetry on, every polygon of the component is recorded, since
				// RebuildSymmetrySide may change the mirrored half. Otherwise only polygons
				// touching the picked existing vertices are recorded, each once.
				if (this.modelDesigner.IsSymmetryFlagOn && cmp.symmetryAxis > -1)
				{
					foreach (Polygon onePolygon in cmp.ar_Polys)
					{
						polys.Add(onePolygon);
					}
				}
				else
				{
					foreach (object obj in passThroughVertices)
					{
						if (obj is Vertex)
						{
							Vertex pickVertex = (Vertex)obj;
							// Isolated vertices are skipped, and free Vector3 points contribute
							// nothing here.
							if (!(pickVertex.isIsolated))
							{
								BaseEdge[] edges = BaseVertex.GetEdgeArray(pickVertex);
								foreach (Edge onePickEdge in edges)
								{
									if (BaseEdge.GetPolyA(onePickEdge) != null && !(polys.Contains(BaseEdge.GetPolyA(onePickEdge))))
									{
										polys.Add(BaseEdge.GetPolyA(onePickEdge));
									}

									if (BaseEdge.GetPolyB(onePickEdge) != null && !(polys.Contains(BaseEdge.GetPolyB(onePickEdge))))
									{
										polys.Add(BaseEdge.GetPolyB(onePickEdge));
									}
								}
							}
						}
					}
				}

				// The undo manager takes nested lists, one entry per character holder and then per
				// component, even though only one component is involved here.
				cmpInitSurroundingInfos.Add(polys);
				System.Collections.ArrayList characterHolders = new System.Collections.ArrayList();
				characterHolders.Add(cmp.characterHolder);
				System.Collections.ArrayList cmpsS = new System.Collections.ArrayList();
				cmpsS.Add(cmps);
				System.Collections.ArrayList polysS = new System.Collections.ArrayList();
				polysS.Add(cmpInitSurroundingInfos);

				ModelDesigner.UndoRedoManager.UndoRedoFlags flags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
				if (this.modelDesigner.IsSymmetryFlagOn)
				{
					if (cmp.symmetryAxis > -1)
					{
						flags.vertexSymmetryInfoClearingSuppressed = true;
					}
				}

				// The key stays temporary until ConfirmTemperaryKey on success or
				// RecoverFromTemperaryKey in the catch block below.
				this.modelDesigner.undoRedoManager.CreateTemperaryPolygonCreateKey(
                    "Create polygon",
                    characterHolders,
                    cmpsS,
                    polysS,
                    flags
                );

				// Smooth-group data is captured before the geometry changes, reapplied after
				// UpdateMesh, and cleared once the method has finished.
				BaseComponent.RecordVertexSmoothGroupInfoRecord(cmp);
			}

			try
			{
				System.Collections.ArrayList newCreatedVertsS;

				// Any vertices Util.CreatePolygon reports as newly created are copied into the
				// caller's out list.
				Util.CreatePolygon(cmp, passThroughVertices, passThroughEdges, out polygon, out newCreatedVertsS);
				foreach (Vertex newVert in newCreatedVertsS)
				{
					newCreatedVerts.Add(newVert);
				}

				if (cmp.normalsModifiedBeforeOperation)
				{
					BasePolygon.SetSurroundingVerticesNormalModifyFlags(polygon);
				}


				System.Collections.ArrayList polys = new System.Collections.ArrayList();
				polys.Add(polygon);

				if(optimizePoly)
				{
					// Optimization runs only for polygons with more than 100 vertices. Its result
					// list then replaces the single new polygon for all later steps.
					if(polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX > 100)
					{
						bool showCancel;

						System.Collections.ArrayList workingPolys = new System.Collections.ArrayList();
						workingPolys.Add(polygon);

						polys = Util.OptimizePolygonsWithOptimizeTriangleFaceFirst(
							cmp,
							workingPolys,
							out showCancel
						);
					}
				}


				// Gathers each edge of the resulting polygons once, skipping polygons no longer
				// contained in the component, and hardens or softens them with a 0.0 angle
				// threshold.
				System.Collections.ArrayList tobeHardenOrSoftenedEdges = new System.Collections.ArrayList();
				foreach (object onePolyObj in polys)
				{
					Polygon onePoly = (Polygon)onePolyObj;
					if (BasePolygon.ContainedInComponent(onePoly))
					{
						BaseEdge[] onePolyEdges = BasePolygon.GetEdgeArray(onePoly);
						foreach (Edge oneE in onePolyEdges)
						{
							if (!(tobeHardenOrSoftenedEdges.Contains(oneE)))
							{
								tobeHardenOrSoftenedEdges.Add(oneE);
							}
						}
					}
				}
				BaseEdge.HardenSoftenEdgesBaseOnAngleThreshold(
					tobeHardenOrSoftenedEdges,
					0.0f
				);


				// Retopology rewinding is applied to each surviving polygon when the caller allows
				// it.
				if(canOptimizeRetopoFaceWinding)
				{
					foreach (object obj in polys)
					{
						Polygon onePoly = (Polygon)obj;
						if (BasePolygon.ContainedInComponent(onePoly))
						{
							Util.RewindRetopoPolygon(onePoly, false, false);
						}
					}
				}
				

				// The mirrored side is rebuilt before UpdateMesh so the mesh update covers both
				// halves. Subdivision and profile data are then refreshed from the updated mesh.
				if (updateMesh)
				{
					if (updateSymmetry)
					{
						if (this.modelDesigner.IsSymmetryFlagOn)
						{
							if (cmp.symmetryAxis > -1)
							{
								Util.RebuildSymmetrySide(cmp, updateSymmetryIfAny);
							}
						}
					}

					cmp.UpdateMesh();


					BaseComponent.ApplyVertexSmoothGroupInfoRecord(cmp, modelDesigner.IsSymmetryFlagOn);


					if (cmp.subdivisionComponent != null)
					{
						Component.SubDivideComponent(cmp, cmp.subdivisionLevel);
					}

					((CharacterHolder)cmp.characterHolder).ComputeProfileData();
				}

				if (createKeyNeeded)
				{
					// The key is confirmed only after every mesh step has succeeded.
					this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();

					this.modelDesigner.undoRedoManager.RemoveRedundantData();
				}


			}
			catch (System.Exception exp)
			{
				// With an undo key, any failure rolls the model back and the method returns null.
				// Without one, creation points are cleared and the exception is passed on to the
				// caller.
				if (AbstractGraphicWindow.DebugingStatic)
				{
					System.Windows.Forms.MessageBox.Show(exp.ToString());
				}

				//Discard the temporary key.
				if (createKeyNeeded)
				{
					this.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					polygon = null;
				}
				else
				{
					this.ClearCreationPoints();

					throw exp;
				}
			}


			// The recorded smooth-group data is discarded after both the success and the rollback
			// paths.
			if (createKeyNeeded)
			{
				BaseComponent.ClearVertexSmoothGroupInfoRecord(cmp);
			}


			// Creation points are cleared on every path that returns normally.
			this.ClearCreationPoints();


			return polygon;
		}

		/// <summary>
		/// Works only for an edge with exactly one polygon, and returns null in every other case.
		/// For a triangle it returns the distance from the edge midpoint to the opposite vertex.
		/// For larger polygons it returns the distance between midpoints of the edge and the
		/// non-touching polygon edge most parallel to it, such as the opposite side of a quad.
		/// </summary>
		private LanlaNor.ReferenceFloat ComputeStrippingInerval(Edge edge)
		{
			// The inequality of the two null tests acts as an exclusive or, so edges with zero or
			// two polygons are rejected.
			if ((edge != null) && ((BaseEdge.GetPolyA(edge) == null) != (BaseEdge.GetPolyB(edge) == null)))
			{
				Vector3 vA = BaseEdge.ComputePositionInVector(edge, 0.5f);
				Polygon pA = BaseEdge.GetPolyA(edge) != null ? (Polygon)BaseEdge.GetPolyA(edge) : (Polygon)BaseEdge.GetPolyB(edge);
				BaseEdge[] pAEdges = BasePolygon.GetEdgeArray(pA);
				if (pAEdges.Length == 3)
				{
					BaseVertex[] pAVertices = BasePolygon.GetVertexArray(pA);
					foreach (Vertex pAV in pAVertices)
					{
						if (pAV != BaseEdge.GetVertA(edge) && pAV != BaseEdge.GetVertB(edge))
						{
							// The first vertex not on the edge is the opposite corner of the
							// triangle.
							Vector3 vB = pAV.component.ar_VertexGeometryInfos[pAV.vertexIndexInArray].vPos_XXX;
							return new ReferenceFloat((vA - vB).Length());
						}
					}
				}
				else
				{
					Vector3 neighboringEdgeDir = Vector3.Zero;
					// Directions are normalized, so the absolute dot product ranges from 0 to 1
					// and measures parallelism whichever way each edge points.
					Vector3[] pAEdgeVecs = new Vector3[pAEdges.Length];
					for (int ccc = 0; ccc < pAEdges.Length; ccc++)
					{
						pAEdgeVecs[ccc] = My3DUtil.NormalizeVector3(BaseEdge.ComputeVector(pAEdges[ccc]));
						if (pAEdges[ccc] == edge)
						{
							neighboringEdgeDir = pAEdgeVecs[ccc];
						}
					}

					Edge neighboringEdge = null;
					// Starting at float.MinValue means the first qualifying edge is always taken,
					// even at a dot of 0.
					float largestDot = float.MinValue;
					for (int ccc = 0; ccc < pAEdges.Length; ccc++)
					{
						Edge pickEdge = (Edge)pAEdges[ccc];
						Vector3 pEdgeDir = pAEdgeVecs[ccc];

						// Candidates may share no vertex with the given edge, which rules out the
						// edge itself and its two adjacent edges.
						if (pickEdge != edge
							&& BaseEdge.GetVertA(pickEdge) != BaseEdge.GetVertA(edge)
							&& BaseEdge.GetVertA(pickEdge) != BaseEdge.GetVertB(edge)
							&& BaseEdge.GetVertB(pickEdge) != BaseEdge.GetVertA(edge)
							&& BaseEdge.GetVertB(pickEdge) != BaseEdge.GetVertB(edge))
						{
							float currentDot;

							currentDot = System.Math.Abs(Vector3.Dot(neighboringEdgeDir, pEdgeDir));

							if (currentDot > largestDot)
							{
								largestDot = currentDot;
								neighboringEdge = pickEdge;
							}
						}
					}

					if (neighboringEdge != null)
					{
						Vector3 vB = BaseEdge.ComputePositionInVector(neighboringEdge, 0.5f);
						return new ReferenceFloat((vA - vB).Length());
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Measures the mouse's screen distance from the offset drag origin and adds only the
		/// change since the previous call, stored in extrudeScrStridePrev. Moving toward the origin
		/// therefore lowers the total.
		/// </summary>
		private void ComputeCursorManipulationInfo(MouseEventArgs e)
		{
			Vector2 extrudeMouseLeftBtnPt = mouseLeftBtnDownPt + mouseLeftBtnPosOffset;


			float curScrLen = (new Vector2((float)e.X, (float)e.Y) - extrudeMouseLeftBtnPt).Length();
			float incStride = curScrLen - extrudeScrStridePrev;
			extrudeScrStridePrev = curScrLen;

			Vector3 cursorDownPoint = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace(extrudeMouseLeftBtnPt.X, extrudeMouseLeftBtnPt.Y);
			Vector3 cursorPtCoplanar = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace(e.X, e.Y);

			// The world-space drag direction is taken between the cursor points at the drag origin
			// and at the current mouse position.
			cursorMoveDir = My3DUtil.NormalizeVector3(cursorPtCoplanar - cursorDownPoint);

			AbstractGraphicWindow.PresentTarget activatedPresentTarget = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget;
			Vector3 vEyePt = activatedPresentTarget.vEyePt;
			Vector3 vEyeLookAtPt = activatedPresentTarget.vEyeLookAtPt;

			Vector3 cursorDir = vEyeLookAtPt - vEyePt;
			cursorDir.Normalize();
			// Removes the component along the view direction, leaving a move direction parallel to
			// the screen plane.
			Vector3 revisedMoveDir = My3DUtil.NormalizeVector3(cursorMoveDir - Vector3.Dot(cursorMoveDir, cursorDir) * cursorDir);
			cursorMoveDir = revisedMoveDir;

			Vector3 vEyeCenterDir = selectionCenter - vEyePt;
			// When the selection center lies outside the clipping planes, the look-at point's
			// depth is used instead.
			if (!activatedPresentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(selectionCenter))
			{
				vEyeCenterDir = vEyeLookAtPt - vEyePt;
			}
			// Depth along the view times tan 22.5° gives a half-height at that depth, so
			// 2·half-height/backBufferHeight converts pixels to world units. Example: depth 10
			// gives about 4.14, and with a height of 600 a 30-pixel stride adds about 0.414.
			float vEyeCenterLen = (float)System.Math.Abs(Vector3.Dot(cursorDir, vEyeCenterDir)) * (float)System.Math.Tan(Geometry.DegreeToRadian(22.5f));

			totalExtrudeAmount += 2 * vEyeCenterLen * incStride / ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.backBufferHeight;
		}

		/// <summary>
		/// Prefers the stream-line engine's highlighted vertex and otherwise falls back to its
		/// DetectItem pick. Once something is selected, the hit is accepted only from the component
		/// of the first selected Vertex. If nothing is picked, it searches cached screen
		/// projections of iso vertices for the closest vertex.
		/// </summary>
		private void DetectUnderCursorVertex(
            int x,
            int y,
            out Vertex detectedVertex,
            out bool hasVertexUnderCursor
        )
		{
			detectedVertex = null;
			hasVertexUnderCursor = false;


			Vertex detectedVertexs0 = null;

			if (modelDesigner.streamLineEngine.HighlightedVertex != null)
			{
				detectedVertexs0 = modelDesigner.streamLineEngine.HighlightedVertex;
			}
			else
			{
				object obj;
				modelDesigner.streamLineEngine.DetectItem(x, y, -1, out obj);
				if (obj != null && obj is Vertex)
				{
					detectedVertexs0 = (Vertex)obj;
				}
			}

			if (detectedVertexs0 != null)
			{
				// Hits on subdivision components or on characters not selected for animation
				// design are lifted to their top parent vertex when subdivision is supported, and
				// otherwise dropped.
				if (detectedVertexs0.component.subdivisionParentComponent != null
					|| !(detectedVertexs0.component.characterHolder.character.isSelectedForAnimationDesign))
				{
					if (this.subdivisionSupported)
					{
						detectedVertexs0 = Vertex.GetTopSubParentVertex(detectedVertexs0);
					}
					else
					{
						detectedVertexs0 = null;
					}
				}

				Component activeComponent = null;
				// The active component is taken from the first Vertex entry in the selection. It
				// stays null when the selection holds only free points.
				if (this.selectedVertices.Count > 0)
				{
					foreach (object obj in this.selectedVertices)
					{
						if (obj is Vertex)
						{
							activeComponent = (Component)((Vertex)obj).component;
							break;
						}
					}
				}

				if (activeComponent == null || (detectedVertexs0 != null && detectedVertexs0.component == activeComponent))
				{
					detectedVertex = detectedVertexs0;
					hasVertexUnderCursor = true;
				}
			}
			else
			{
				// The fallback search runs only while something is selected.
				if (this.selectedVertices.Count > 0)
				{
					System.Collections.ArrayList activeCmps = new System.Collections.ArrayList();
					foreach (object obj in this.selectedVertices)
					{
						if (obj is Vertex)
						{
							activeCmps.Add(((Vertex)obj).component);
							// The break means only the first selected Vertex contributes a
							// component.
							break;
						}
					}

					// A selection made only of free points searches every enabled, non-subdivided
					// component of the current character.
					if (activeCmps.Count == 0)
					{
						if (modelDesigner.characterCurrent != null)
						{
							foreach (Component picCmp in modelDesigner.characterCurrent.components)
							{
								if (!(picCmp.Disabled) && !(picCmp.Subdivided))
								{
									activeCmps.Add(picCmp);
								}
							}
						}
					}

					if (activeCmps.Count > 0)
					{
						Vertex detectedV = null;
						float smallestDist = float.MaxValue;

						// The present-target index picks one of four cached projection sets, and
						// any index other than 1 to 3 uses set 0.
						int selectedPresentTargetIndex = ((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTargetIndex;

						foreach (Component currentActiveCmp in activeCmps)
						{
							System.Collections.ArrayList currentActiveVs = new System.Collections.ArrayList();
							foreach (Vertex anyV in currentActiveCmp.ar_ISOVertexs)
							{
								currentActiveVs.Add(anyV);
							}

							if (currentActiveVs.Count > 0)
							{
								bool[] currentActiveVCullInfos = currentActiveCmp.ar_ISOVertexCullInfos0;
								if (selectedPresentTargetIndex == 1)
								{
									currentActiveVCullInfos = currentActiveCmp.ar_ISOVertexCullInfos1;
								}
								else if (selectedPresentTargetIndex == 2)
								{
									currentActiveVCullInfos = currentActiveCmp.ar_ISOVertexCullInfos2;
								}
								else if (selectedPresentTargetIndex == 3)
								{
									currentActiveVCullInfos = currentActiveCmp.ar_ISOVertexCullInfos3;
								}



								float[] currentActiveVScrPresentXs = currentActiveCmp.ar_ISOVertexScrPresentInfosScrX0;
								if (selectedPresentTargetIndex == 1)
								{
									currentActiveVScrPresentXs = currentActiveCmp.ar_ISOVertexScrPresentInfosScrX1;
								}
								else if (selectedPresentTargetIndex == 2)
								{
									currentActiveVScrPresentXs = currentActiveCmp.ar_ISOVertexScrPresentInfosScrX2;
								}
								else if (selectedPresentTargetIndex == 3)
								{
									currentActiveVScrPresentXs = currentActiveCmp.ar_ISOVertexScrPresentInfosScrX3;
								}

								float[] currentActiveVScrPresentYs = currentActiveCmp.ar_ISOVertexScrPresentInfosScrY0;
								if (selectedPresentTargetIndex == 1)
								{
									currentActiveVScrPresentYs = currentActiveCmp.ar_ISOVertexScrPresentInfosScrY1;
								}
								else if (selectedPresentTargetIndex == 2)
								{
									currentActiveVScrPresentYs = currentActiveCmp.ar_ISOVertexScrPresentInfosScrY2;
								}
								else if (selectedPresentTargetIndex == 3)
								{
									currentActiveVScrPresentYs = currentActiveCmp.ar_ISOVertexScrPresentInfosScrY3;
								}

								float[] currentActiveVScrPresentZs = currentActiveCmp.ar_ISOVertexScrPresentInfosScrZ0;
								if (selectedPresentTargetIndex == 1)
								{
									currentActiveVScrPresentZs = currentActiveCmp.ar_ISOVertexScrPresentInfosScrZ1;
								}
								else if (selectedPresentTargetIndex == 2)
								{
									currentActiveVScrPresentZs = currentActiveCmp.ar_ISOVertexScrPresentInfosScrZ2;
								}
								else if (selectedPresentTargetIndex == 3)
								{
									currentActiveVScrPresentZs = currentActiveCmp.ar_ISOVertexScrPresentInfosScrZ3;
								}

								foreach (Vertex v in currentActiveVs)
								{
									// A vertex qualifies when it is visible and not culled, lies
									// inside the square allowance around the mouse, and has a
									// projected depth strictly between 0 and 1, which places it
									// between the near and far planes.
									if (!(BaseVertex.IsHidden(v))
										&& (currentActiveVCullInfos[v.vertexIndexInArray] == false)
										&& (System.Math.Abs(currentActiveVScrPresentXs[v.vertexIndexInArray] - x) < ModelDesigner.mouseSelectionAllowance)
										&& (System.Math.Abs(currentActiveVScrPresentYs[v.vertexIndexInArray] - y) < ModelDesigner.mouseSelectionAllowance)
										&& (currentActiveVScrPresentZs[v.vertexIndexInArray] > 0)
										&& (currentActiveVScrPresentZs[v.vertexIndexInArray] < 1)
										)
									{
										float currentDist = (float)System.Math.Sqrt(
                                            (currentActiveVScrPresentXs[v.vertexIndexInArray] - x) * (currentActiveVScrPresentXs[v.vertexIndexInArray] - x)
                                          + (currentActiveVScrPresentYs[v.vertexIndexInArray] - y) * (currentActiveVScrPresentYs[v.vertexIndexInArray] - y)
                                        );

										// Among qualifying vertices, the one nearest by Euclidean
										// screen distance wins.
										if (smallestDist > currentDist)
										{
											smallestDist = currentDist;
											detectedV = v;
										}
									}
								}
							}
						}



						if (detectedV != null)
						{
							detectedVertex = detectedV;
							hasVertexUnderCursor = true;
						}

					}
				}
			}
		}

		/// <summary>
		/// Uses the same highlighted-then-DetectItem order as vertex detection. Edges on
		/// subdivision components whose character is selected for animation design are mapped to
		/// their top parent edge when subdivision is supported, and otherwise dropped. All other
		/// edges pass through unchanged.
		/// </summary>
		private void DetectUnderCursorEdge(
            int x,
            int y,
            out Edge detectedEdge
        )
		{
			detectedEdge = null;

			Edge detectedEdges0 = null;

			if (modelDesigner.streamLineEngine.HighlightedEdge != null)
			{
				detectedEdges0 = modelDesigner.streamLineEngine.HighlightedEdge;
			}
			else
			{
				object obj;
				modelDesigner.streamLineEngine.DetectItem(x, y, -1, out obj);
				if (obj != null && obj is Edge)
				{
					detectedEdges0 = (Edge)obj;
				}
			}

			if (detectedEdges0 != null)
			{
				if (detectedEdges0.component.subdivisionParentComponent == null
					|| !(detectedEdges0.component.characterHolder.character.isSelectedForAnimationDesign))
				{
					detectedEdge = detectedEdges0;
				}
				else if (this.subdivisionSupported)
				{
					detectedEdge = Edge.GetTopSubParentEdge(detectedEdges0);
				}
				else
				{
					detectedEdge = null;
				}
			}
		}

		/// <summary>
		/// The slice preview endpoint follows the mouse. All under-cursor results are cleared
		/// before detection, so stale hits never carry over between events.
		/// </summary>
		private void DetectUnderCursorItems(MouseEventArgs e)
		{
			if (this.slicePtB != null)
			{
				this.slicePtB.v = new Vector2(
				  e.X,
				  e.Y
			  );
			}



			this.firstPtIsUnderCursor = false;
			this.vertexUnderCursor2 = null;
			this.vertexUnderCursor = null;
			this.runThroughEdge = null;
			this.edgeUnderCursor = null;
			this.splineHolderUnderCursor = null;



			// Holding X suppresses detection, except in channeled operation mode.
			if (!(this.modelDesigner.mainForm.Key_X_Down) || this.isInChanneledOperationMode)
			{
				Vertex detectedVertex = null;
				Edge detectedEdge = null;
				SplineHolder detectedSplineHolder = null;
				float detectedSplineHolderPosInCurve = 0.0f;


				if (this.isInChanneledOperationMode == false
				&& this.splineSelectionEnabled)
				{
					// Splines are offered only when nothing is selected and no extension edge is
					// active.
					if (this.selectedVertices.Count == 0 && this.extensionEdge == null)
					{
						DetectUnderCursorSplineHolder(e.X, e.Y, ref detectedSplineHolder, ref detectedSplineHolderPosInCurve);
					}
				}




				// Detection needs a current character, or a loop of more than two free points that
				// could be closed.
				if (modelDesigner.characterCurrent != null
		  || (this.selectedVertices.Count > 2
			  && this.selectedVertices[0] is Vector3))
				{
					if (detectedSplineHolder == null
						&& this.selectedSplineHolders.Count == 0)
					{

						if (this.isInChanneledOperationMode == false
							|| this.externalCallCreatePolygonFromVertices == true)
						{
							//If the cursor is close to the first point, we then see it too as detecting some vertex.
							if (this.selectedVertices.Count > 2 && this.selectedVertices[0] is Vector3)
							{
								Vector3 mostPrimaryPt = (Vector3)this.selectedVertices[0];

								Vector2 candPt = ((AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(mostPrimaryPt);
								Vector2 mousePt = new Vector2(e.X, e.Y);

								ReferenceVector3 usedSnapPt = this.creationSnapPt;

								if (SnapToVertex
									|| SnapToEdgeMidPoint
									|| SnapToEdge
									|| SnapToPolyCenter
									|| SnapToSpline
								)
								{
									if (usedSnapPt != null)
									{
										mousePt = ((AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(usedSnapPt.v);
									}
								}

								if (System.Math.Abs(candPt.X - mousePt.X) < 2 * this.extrudeThreshold
									&& System.Math.Abs(candPt.Y - mousePt.Y) < 2 * this.extrudeThreshold)
								{
									this.firstPtIsUnderCursor = true;
								}
							}
						}


						if (this.firstPtIsUnderCursor == false)
						{
							bool hasVertexUnderCursor = false;
							if (this.isInChanneledOperationMode == false
								|| this.externalCallCreatePolygonFromVertices == true
								|| this.externalCallCreatePolygonExtrudeVertex == true
							)
							{
								// Vertex picking is skipped while an edge is selected.
								if (this.selectedEdge == null)
								{
									DetectUnderCursorVertex(e.X, e.Y, out detectedVertex, out hasVertexUnderCursor);

									//If the cursor passes through the establish first point, the we move it to the most underlying 
									//vertex of establish first point first.
									if (
										this.selectedVertices.Count > 2
										&& selectedVertices[0] is Vertex)
									{
										// When closing a loop that began on an existing vertex,
										// the current snap object replaces the detected vertex if
										// it lies on the same component.
										Vertex mostPrimaryVertex = (Vertex)selectedVertices[0];

										object picObj = this.creationSnapObj;
										if (picObj != null && picObj is Vertex)
										{
											Vertex v = (Vertex)picObj;
											if (mostPrimaryVertex.component == v.component)
											{
												detectedVertex = v;
											}
										}
									}

									this.vertexUnderCursor2 = detectedVertex;
								}
							}

							if (this.isInChanneledOperationMode == false
								|| this.externalCallCreatePolygonBySingleBridge == true
								|| this.externalCallCreatePolygonByMultipleBridge == true
							)
							{
								// Edge picking happens only when no vertex was found and nothing
								// is selected yet.
								if (hasVertexUnderCursor == false && this.selectedVertices.Count == 0)
								{
									DetectUnderCursorEdge(e.X, e.Y, out detectedEdge);
								}
							}
						}
					}
				}


				if (detectedSplineHolder != null)
				{
					this.splineHolderUnderCursor = detectedSplineHolder;
					this.splineHolderUnderCursor.positionInCurve = detectedSplineHolderPosInCurve;
					this.positionInCurve = detectedSplineHolderPosInCurve;

					this.modelDesigner.graphicWindow.SetRenderTargetCursor(this.modelDesigner.hasEdgeCursor);
				}
				else
				{
					this.splineHolderUnderCursor = null;
					if (this.firstPtIsUnderCursor == true)
					{
						this.modelDesigner.graphicWindow.SetRenderTargetCursor(this.modelDesigner.vertexWeldCursor);
					}
					else if (detectedVertex != null)
					{
						//Do not extrude from the last vertex.
						Vertex mostPrimaryVertex = null;
						if (this.selectedVertices.Count > 0 && this.selectedVertices[0] is Vertex)
						{
							mostPrimaryVertex = (Vertex)this.selectedVertices[0];
						}
						Vertex mostRecentVertex = null;
						if (this.selectedVertices.Count > 0 && this.selectedVertices[this.selectedVertices.Count - 1] is Vertex)
						{
							mostRecentVertex = (Vertex)this.selectedVertices[this.selectedVertices.Count - 1];
						}


						// The first vertex is accepted only once at least three are selected,
						// which closes the loop. Any other already-selected vertex is rejected so
						// it cannot repeat.
						if (detectedVertex == mostPrimaryVertex)
						{
							if (this.selectedVertices.Count < 3)
							{
								detectedVertex = null;
							}
						}
						else
						{
							if (this.selectedVertices.Contains(detectedVertex))
							{
								detectedVertex = null;
							}
						}


						// Finds the edges shared by the last selected vertex and the detected
						// vertex. The first shared edge with at most one polygon becomes
						// runThroughEdge.
						if (detectedVertex != null && mostRecentVertex != null)
						{
							System.Collections.ArrayList commonEdges = new System.Collections.ArrayList();


							BaseEdge[] edges0 = BaseVertex.GetEdgeArray(mostRecentVertex);
							BaseEdge[] edges1 = BaseVertex.GetEdgeArray(detectedVertex);

							foreach (Edge edge0 in edges0)
							{
								foreach (Edge edge1 in edges1)
								{
									if (edge0 == edge1)
									{
										commonEdges.Add(edge0);
									}
								}
							}

							if (commonEdges.Count > 0)
							{
								foreach (Edge cmnEdge in commonEdges)
								{
									if (BaseEdge.GetPolyA(cmnEdge) == null
										|| BaseEdge.GetPolyB(cmnEdge) == null)
									{
										this.runThroughEdge = cmnEdge;

										break;
									}
								}
							}
						}


						this.vertexUnderCursor = detectedVertex;

						if (this.vertexUnderCursor != null)
						{
							if (this.isInChanneledOperationMode)
							{
								// In channeled mode, returning to the first vertex shows the weld
								// cursor and any other vertex shows the vertex cursor.
								this.modelDesigner.graphicWindow.SetRenderTargetCursor(
									this.vertexUnderCursor != mostPrimaryVertex
									? this.modelDesigner.hasVertexCursor
									: this.modelDesigner.vertexWeldCursor
								);
							}
						}
					}
					else if (detectedEdge != null)
					{
						// While an edge is selected, a hovered edge counts only if it lies on the
						// same component.
						if (this.selectedEdge != null)
						{
							if (detectedEdge.component == this.selectedEdge.component)
							{
								this.edgeUnderCursor = detectedEdge;
							}
						}
						else
						{
							this.edgeUnderCursor = detectedEdge;
						}

						if (this.edgeUnderCursor != null)
						{
							if (this.isInChanneledOperationMode)
							{
								this.modelDesigner.graphicWindow.SetRenderTargetCursor(this.modelDesigner.hasEdgeCursor);
							}
						}
					}
				}

				// The cursor is reset only when nothing at all was detected.
				if (this.firstPtIsUnderCursor == false
					&& this.splineHolderUnderCursor == null
					&& this.vertexUnderCursor == null
					&& this.edgeUnderCursor == null
				)
				{
					this.modelDesigner.graphicWindow.ResetCursor();
				}
			}
		}
	}
}
