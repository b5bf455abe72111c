/*
 * Finds the world point that the cursor at screen position (x, y) should snap to, and reports
 * through snappedObject what it snapped to. The targets are grid points, lines and planes,
 * guideline edges and crossings, mesh vertices, edges and polygons, object or component origins,
 * and splines. Grid point and line hits return at once. Otherwise candidates from the guidelines,
 * the optional Embree queries and the Util CPU searches are merged by depth,
 * streamLineEngine.GetTopMostItem picks the visible mesh item, and the nearer of that and the
 * guideline result wins. Splines come next, and a grid plane point is the last fallback. It reads
 * camera and snap state from graphicWindow, can turn off the static
 * AbstractGraphicWindow.UseEmbree flag, and can write 0.5 into an edge's shared rayIntersectPos.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;

using SlimDX;
using Matrix = SlimDX.Matrix;
using SlimDX.Direct3D9;

using DevExpress.XtraBars;


namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner:IVertexSelector
	{
		/// <summary>
		/// Returns the snapped world point, or null when nothing snaps or an exception is caught.
		/// snappedObject may end up as a WorkPlane, a ReferenceVector3 that carries a direction
		/// instead of a position, a ReferenceObjectVector3 for curve points, a mesh element, a
		/// Component or a CharacterHolder. isOthographicPlaneSnapping is true only when a grid
		/// result is returned.
		/// </summary>
		ReferenceVector3 GetSnapPointCore(ReferenceVector3 origianlPtRef, float x, float y, bool snapToGridPlane, bool snapToGridPoint,
 bool snapToGridLine, bool snapToFace, bool snapToPolyCenter, bool snapToEdge, bool snapToEdgeMidPt, bool snapToVertex,
 bool IsDrawMeshToolSnapToVertexForceOn, bool IsDrawMeshToolSnapToEdgeForceOn,
 	bool snapToSpline, bool snapToObject, bool snapToMesh, CharacterHolder excludedCharacter, ArrayList excludeChs, out object snappedObject, out bool isOthographicPlaneSnapping)
		{
			// In soft-selection mode of the vertex path rig the caller's exclusion list is swapped
			// for an empty one, so no character is excluded. This also satisfies the empty-list
			// condition of the Embree path below.
			if(this.currentOperation == this.vertexPathRigOp && this.vertexPathRigOp.isInSoftSelectionMode)
			{
				excludeChs = new ArrayList();
			}

			// Stays null here. It is still passed to every search and is checked by the Embree
			// condition.
			Component excludingComponent = null;

			// Both out values are set before the try block so that every return path, including
			// the catch, leaves them assigned.
			snappedObject = null;
			isOthographicPlaneSnapping = false;

			try
			{
				// ptSnapGridRef holds a grid point or line hit, which is returned at once.
				// ptSnapGridRef1 holds a plane-only hit, which is kept as the last fallback at the
				// end of the method.
				ReferenceVector3 ptSnapGridRef = null;
				ReferenceVector3 ptSnapGridRef1 = null;
				// Grid snapping is asked for only when one of the three grid modes is on. The
				// second argument asks the window to look for grid points and lines as well as the
				// plane.
				if(snapToGridPlane || snapToGridPoint || snapToGridLine)
				{
					
					graphicWindow.GetPointCreateInfo(new ReferenceVector2(new Vector2(x,y)), snapToGridPoint || snapToGridLine, out Vector3 pos, out bool ok, out Vector3 aLinePt, out Vector3 normalDir);
					if(ok)
					{
						// The priority is grid point, then grid line (horizontal or vertical),
						// then plain plane. Only the plane case fills ptSnapGridRef1 and sets
						// isPlaneSnapPoint.
						if(snapToGridPoint && graphicWindow.screenSnapInfo.gridSnapInfo.pointSnapped)
						{
							ptSnapGridRef = new ReferenceVector3(pos);
						}
						else if(snapToGridLine && (graphicWindow.screenSnapInfo.gridSnapInfo.lineSnappedH || graphicWindow.screenSnapInfo.gridSnapInfo.lineSnappedV))
						{
							ptSnapGridRef = new ReferenceVector3(pos);
						}
						else if(snapToGridPlane)
						{
							ptSnapGridRef = ptSnapGridRef1 = new ReferenceVector3(pos);
							ptSnapGridRef1.isPlaneSnapPoint = true;
						}

						// snappedObject becomes a WorkPlane describing the snapping frame. Later
						// stages may replace it if something else wins.
						if(graphicWindow.workPlane.visible)
						{
							snappedObject = new WorkPlane(My3DUtil.NormalizeMatrix(graphicWindow.workplanePresentMatrix));
						}
						else
						{
							Vector3 usingNormalDir = normalDir;
							// The grid normal is flipped when it points away from the viewer, that
							// is when its dot product with (eye − look-at) is negative, so the
							// plane's Y axis always faces the camera.
							if(Vector3.Dot(usingNormalDir, graphicWindow.selectedPresentTarget.vEyePt-graphicWindow.selectedPresentTarget.vEyeLookAtPt) < 0)	// if the basically opposite, type problem
							{
								usingNormalDir = -usingNormalDir;
							}
							// The normal is moved into the view-definition frame and a matrix is
							// built with it as Y. The matrix is then taken back to world space,
							// and its translation row is set to aLinePt so the WorkPlane sits on
							// the grid.
							Matrix gridMat = My3DUtil.BuildMatrixFromYAxis(Vector3.TransformNormal(usingNormalDir, Matrix.Invert(graphicWindow.SelectedPresentTarget.directionalViewDefinitionMatrix)));
							gridMat = gridMat * graphicWindow.SelectedPresentTarget.directionalViewDefinitionMatrix;
							gridMat.M41 = aLinePt.X;
							gridMat.M42 = aLinePt.Y;
							gridMat.M43 = aLinePt.Z;
							snappedObject = new WorkPlane(gridMat);
						}

						if(ptSnapGridRef != null)
						{
							if(origianlPtRef != null)
							{
								// The plane-normal index is used only in orthographic views. In
								// perspective views -1 is passed to ComputeSnapPoint instead.
								int aPlaneVectorIndex = graphicWindow.screenSnapInfo.gridSnapInfo.gridPlaneNormalIndex;
								if(!graphicWindow.orthographicView)
								{
									aPlaneVectorIndex = -1;
								}
								Vector3 newSnapPt = ModelDesigner.TransformManager.ComputeSnapPoint(origianlPtRef.v, ptSnapGridRef.v, aPlaneVectorIndex);
								{
									// Point and line grid hits return here. A plane-only hit
									// (ptSnapGridRef1 set) falls through, so vertex, edge, polygon
									// and spline snaps can still take priority over it.
									if(ptSnapGridRef1 == null)
									{
										isOthographicPlaneSnapping = true;
										return new ReferenceVector3(newSnapPt);
									}
								}
							}
							else
							{
								// With no original point there is nothing to project, so the raw
								// grid point is returned.
								if(ptSnapGridRef1 == null)
								{
									isOthographicPlaneSnapping = true;
									return ptSnapGridRef;
								}
							}
						}
					}
				}

				// Each of the three candidate groups keeps a world point, a unit direction and its
				// distance in screen pixels. float.MaxValue means no candidate yet. The
				// vertex/edge slot receives the merged winner.
				ReferenceVector3 ptSnapVtOrEdgeRef = null;
				Vector3 ptSnapedVt = Vector3.Zero;
				float minDistForVt = float.MaxValue;

				ReferenceVector3 ptSnapEdgeRef = null;
				Vector3 ptSnapedEdg = Vector3.Zero;
				float minDistForEdge = float.MaxValue;

				ReferenceVector3 ptSnappedGuideLineRef = null;
				Vector3 ptSnappedGuideLine = Vector3.Zero;
				float minDistForGuideLine = float.MaxValue;

				// The CPU guideline pass runs only for vertex or edge snapping. It looks for the
				// point on a guideline nearest the cursor ray, for crossings of two guidelines,
				// and for guidelines crossing the visible workplane.
				if (snapToVertex || snapToEdge)
				{
					// This frame defaults to the world axes. It is replaced by the normalized
					// workplane frame only when vertex snapping is on and the workplane is
					// visible, because only that case tests against the workplane.
					Vector3 planeCenter = Vector3.Zero;
					Vector3 planeX = new Vector3(1,0,0);
					Vector3 planeY = new Vector3(0,1,0);
					Vector3 planeZ = new Vector3(0,0,1);

					Vector3 linePlaneHitPt = Vector3.Zero;
					bool linePlaneHit = false;
					bool linePlaneHitFlag = false;

					if(snapToVertex && graphicWindow.workPlane.visible)
					{
						planeCenter = new Vector3(graphicWindow.workPlane.matrix.M41,graphicWindow.workPlane.matrix.M42, graphicWindow.workPlane.matrix.M43);
						Matrix aWorkplaneLocalPlane = My3DUtil.NormalizeMatrix(graphicWindow.workplanePresentMatrix);
						planeX = Vector3.TransformNormal(planeX, aWorkplaneLocalPlane);
						planeY = Vector3.TransformNormal(planeY, aWorkplaneLocalPlane);
						planeZ = Vector3.TransformNormal(planeZ, aWorkplaneLocalPlane);
					}

					Vector3 ayEyePt = graphicWindow.selectedPresentTarget.vEyePt;
					Vector3 renderLocPos = graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace(x, y);
					// In a perspective view the cursor ray runs from the eye through the cursor's
					// world point. In an orthographic view it starts at the cursor's world point
					// and steps one unit along the view direction, since all view rays are
					// parallel.
					if(graphicWindow.selectedPresentTarget.orthographicView)
					{
						Vector3 viewDir = My3DUtil.NormalizeVector3(graphicWindow.selectedPresentTarget.vEyeLookAtPt-graphicWindow.selectedPresentTarget.vEyePt); 
						ayEyePt = renderLocPos;
						renderLocPos = ayEyePt + viewDir;
					}
					PointF mousePt = new PointF(x, y);
					// Pass 0 scans guidelineCharacters and pass 1 scans meshSplineCharacters.
					// Non-mesh, frozen and explicitly excluded holders are skipped.
					for(int pp = 0; pp < 2; pp++)
					{
						ArrayList aALCs = pp == 0? guidlineCharacters:meshSplineCharacters;
						foreach(CharacterHolder anotherCh in aALCs)
						{
							if(!anotherCh.isMeshObject || anotherCh.FreezedSoUnsnapable || ModelDesigner.TransformManager.excludeSnappingObjects.Contains(anotherCh))
							{
								continue;
							}
							foreach(GuidLine aGuideLine in anotherCh.guidLines)
							{
								if(!aGuideLine.inView || !aGuideLine.Visible)
								{
									continue;
								}
								float percent;
								// A cheap screen-space test comes first: only guidelines whose
								// projected segment lies within snappingTolerance pixels of the
								// mouse go on to the 3D tests.
								if(!My3DUtil.FindMouseOverLinePosition(mousePt, aGuideLine.scrPtA, aGuideLine.scrPtB, AnimationDesignGraphicWindow.snappingTolerance,
									false, out percent))
								{
									continue;
								}

								// The guideline endpoints are mapped through the owner's
								// ObjectMatrix into the same space as the eye ray before they are
								// intersected.
								Vector3 ptAInLocal = Vector3.TransformCoordinate(aGuideLine.vPtA, ((BasicVisibleObject)anotherCh.character).ObjectMatrix);
								Vector3 ptBInLocal = Vector3.TransformCoordinate(aGuideLine.vPtB, ((BasicVisibleObject)anotherCh.character).ObjectMatrix);

								float ayLen;
								float aPercent;
								// The first out value is used as the fraction along the second
								// segment passed in, here the guideline. For example, 0.25 on
								// A=(0,0,0), B=(4,0,0) gives (1,0,0).
								if(!My3DUtil.GetCrossLineIntersectPosition(ayEyePt, renderLocPos, ptAInLocal, ptBInLocal, 0, out ayLen, out aPercent))
								{
									continue;
								}

								if(snapToEdge)
								{
									// For edge snapping, the point on the guideline is projected
									// back to the screen. It replaces the current candidate only
									// if it lies closer to the cursor in pixels, and the
									// guideline's unit direction is stored with it.
									Vector3 ptWorld = ptAInLocal + ayLen * (ptBInLocal-ptAInLocal);
									Vector2 screenDiff = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(ptWorld)-new Vector2(x, y);
									float len = screenDiff.Length();
									if(len < minDistForEdge)
									{
										ptSnapEdgeRef = new ReferenceVector3(ptWorld);
										ptSnapedEdg = My3DUtil.NormalizeVector3(ptBInLocal-ptAInLocal);
										minDistForEdge = len;
									}
								}

								int ppp;
								// Crossing and workplane tests below only serve vertex snapping,
								// so with it off the loop moves on to the next guideline.
								if(!snapToVertex)
								{
									continue;
								}
								// Every other visible guideline in both lists is intersected with
								// the current one. Each crossing inside the view becomes a
								// guideline-crossing candidate.
								for(ppp = 0; ppp < 2; ppp++)
								{
									foreach(CharacterHolder anotherCh2 in ppp == 0? guidlineCharacters:meshSplineCharacters)
									{
										if(!anotherCh2.isMeshObject || ModelDesigner.TransformManager.excludeSnappingObjects.Contains(anotherCh2))
										{
											continue;
										}
										foreach(GuidLine aGuideLine2 in anotherCh2.guidLines)
										{
											if(aGuideLine2 == aGuideLine || !aGuideLine2.inView || !aGuideLine2.Visible)
											{
												continue;
											}
											Vector3 ptAOri = Vector3.TransformCoordinate(aGuideLine2.vPtA, ((BasicVisibleObject)anotherCh2.character).ObjectMatrix);
											Vector3 ptBOri = Vector3.TransformCoordinate(aGuideLine2.vPtB, ((BasicVisibleObject)anotherCh2.character).ObjectMatrix);

											float aPercent2;
											float aPercentTri;
											// Here the roles are the same as above: aPercent2 is
											// the fraction along the current guideline
											// (ptAInLocal→ptBInLocal).
											if(!My3DUtil.GetCrossLineIntersectPosition(ptAOri, ptBOri, ptAInLocal, ptBInLocal, 0, out aPercent2, out aPercentTri))
											{
												continue;
											}
											Vector3 ptWorld = ptAInLocal + aPercent2 * (ptBInLocal-ptAInLocal);
											Vector3 ptScreen = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(ptWorld);
											// A crossing counts only if it projects inside the
											// back buffer and has depth strictly between 0 and 1,
											// meaning it is in front of the camera and within the
											// clip range.
											if(!(ptScreen.Z > 0 && ptScreen.Z < 1 && ptScreen.X > 0 && ptScreen.X < graphicWindow.selectedPresentTarget.backBufferWidth && ptScreen.Y > 0 && ptScreen.Y < graphicWindow.selectedPresentTarget.backBufferHeight))
											{
												continue;
											}
											Vector2 screenDiff = new Vector2(ptScreen.X,ptScreen.Y)- new Vector2(x, y);
											float len = screenDiff.Length();
											if(len < minDistForGuideLine)
											{
												ptSnappedGuideLineRef = new ReferenceVector3(ptWorld);
												// The direction stored for a crossing is the normal
												// of the plane the two guidelines span.
												ptSnappedGuideLine = My3DUtil.NormalizeVector3(Vector3.Cross(ptBInLocal-ptAInLocal, ptBOri-ptAOri));
												minDistForGuideLine = len;
											}
										}
									}
								}

								// When the workplane is visible, the guideline is also intersected
								// with the workplane (centre planeCenter, normal planeY). The hit
								// point competes in the same crossing slot.
								if(graphicWindow.workPlane.visible)
								{
									Vector3 aStart = ptAInLocal;
									Vector3 aDir = ptBInLocal-ptAInLocal;
									My3DUtil.GetLineAndPlaneIntersetPoint(aStart, aDir, planeCenter, planeY, ref linePlaneHitPt, ref linePlaneHit, ref linePlaneHitFlag);
									if(linePlaneHit)
									{
										Vector3 ptScreen = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(linePlaneHitPt);
										if(ptScreen.Z > 0 && ptScreen.Z < 1 && ptScreen.X > 0 && ptScreen.X < graphicWindow.selectedPresentTarget.backBufferWidth && ptScreen.Y > 0 && ptScreen.Y < graphicWindow.selectedPresentTarget.backBufferHeight)
										{
											Vector2 screenDiff = new Vector2(ptScreen.X,ptScreen.Y)- new Vector2(x, y);
											float len = screenDiff.Length();
											if(len < minDistForGuideLine)
											{
												ptSnappedGuideLineRef = new ReferenceVector3(linePlaneHitPt);
												Vector3 aDir2Day = My3DUtil.NormalizeVector3(aDir);

												// The workplane axis most perpendicular to the
												// guideline (smallest absolute dot) is chosen, with
												// Y as the default. For a direction along planeX the
												// dots are 1, 0, 0; neither strict test passes, so
												// planeY stays.
												Vector3 bestNm = planeY;
												{
													float dot1 = Math.Abs(Vector3.Dot(planeX, aDir2Day));
													float dot2 = Math.Abs(Vector3.Dot(planeY, aDir2Day));
													float dot3 = Math.Abs(Vector3.Dot(planeZ, aDir2Day));
													if(dot1 < dot2 && dot1 < dot3)
													{
														bestNm = planeX;
													}
													else if(dot3 < dot2 && dot3 < dot1)
													{
														bestNm = planeZ;
													}
												}

												// The stored direction is the chosen axis crossed
												// with the guideline direction. A zero cross product
												// falls back to the guideline direction itself.
												Vector3 bestNm2 = My3DUtil.NormalizeVector3(Vector3.Cross(bestNm, aDir2Day));		
												if(bestNm2 == Vector3.Zero)
												{
													bestNm2 = aDir2Day;
												}
												// When the hit is within snappingTolerance pixels of
												// the cursor, the workplane normal is used as the
												// direction instead.
												if(screenDiff.Length() < AnimationDesignGraphicWindow.snappingTolerance)
												{
													bestNm2 = planeY;
												}
												ptSnappedGuideLine = My3DUtil.NormalizeVector3(bestNm2);
												minDistForGuideLine = len;
											}
										}
									}
								}
							}
						}
					}
				}

				// A candidate with no direction gets world up (0,1,0) as a default, so consumers
				// of the direction always get a non-zero vector.
				if(ptSnappedGuideLine == Vector3.Zero)
				{
					ptSnappedGuideLine = new Vector3(0,1,0);
				}
				if(ptSnapedEdg == Vector3.Zero)
				{
					ptSnapedEdg = new Vector3(0,1,0);
				}

				// Merge rule: when both a crossing and an edge point exist, the crossing wins only
				// if it lies within snappingTolerance pixels. Otherwise the edge point is used.
				// guidelineisCalc becomes true whenever the edge point is chosen.
				bool guidelineisCalc = false;
				if(ptSnappedGuideLineRef != null && ptSnapEdgeRef != null)
				{
					if(minDistForGuideLine<AnimationDesignGraphicWindow.snappingTolerance)
					{
						ptSnapVtOrEdgeRef = ptSnappedGuideLineRef;
						ptSnapedVt = ptSnappedGuideLine;
						minDistForVt = minDistForGuideLine;
					}
					else
					{
						ptSnapVtOrEdgeRef = ptSnapEdgeRef;
						ptSnapedVt = ptSnapedEdg;
						minDistForVt = minDistForEdge;
						guidelineisCalc = true;
					}
				}
				else if(ptSnapEdgeRef != null)
				{
					ptSnapVtOrEdgeRef = ptSnapEdgeRef;
					ptSnapedVt = ptSnapedEdg;
					minDistForVt = minDistForEdge;
					guidelineisCalc = true;
				}
				else if(ptSnappedGuideLineRef != null)
				{
					ptSnapVtOrEdgeRef = ptSnappedGuideLineRef;
					ptSnapedVt = ptSnappedGuideLine;
					minDistForVt = minDistForGuideLine;
				}

				// The separate refs are cleared so that only the merged ptSnapVtOrEdgeRef is
				// carried forward.
				ptSnapEdgeRef = null;
				ptSnappedGuideLineRef = null;

				if(ptSnapVtOrEdgeRef != null)
				{
					// The snapped object here wraps the candidate's direction vector, not its
					// position. The position itself is returned through ptSnapVtOrEdgeRef later.
					snappedObject = new ReferenceVector3(ptSnapedVt);
					((ReferenceVector3)snappedObject).isGuideLinePoint = guidelineisCalc;
				}

				// The force-on flags from the draw-mesh tool turn on vertex or edge detection even
				// when the user's own snap option is off. Later code limits those forced hits to
				// selected characters.
				bool usingVert = snapToVertex || IsDrawMeshToolSnapToVertexForceOn;
				bool usingEdge = snapToEdgeMidPt || snapToEdge || IsDrawMeshToolSnapToEdgeForceOn;
				bool usingPoly = snapToObject || snapToMesh || snapToFace || snapToPolyCenter;

				object aVtDetected = null;
				Vector3 ptVt = Vector3.Zero;
				object anEdgeDetected = null;
				Vector3 ptEdg = Vector3.Zero;
				object aPolyDetecte = null;
				Vector3 ptPoly = Vector3.Zero;

				bool embreeActived = false;

				// The Embree ray queries are used only under these conditions: panning navigation,
				// no culling, no retopology reference, no exclusions of any kind, and at least one
				// mesh snap mode on.
				if(AbstractGraphicWindow.UseEmbree && !sceneExplorerControl.RetopEnabledAndHasWorkableReferenceObject && graphicWindow.selectedPresentTarget.viewNavigateType == AbstractGraphicWindow.ViewNavigateType.Pan && ObjectCullMode == Cull.None && (excludeChs == null || excludeChs.Count == 0) &&
					excludedCharacter == null && excludingComponent == null && (usingVert || usingEdge || usingPoly))
				{
					try
					{
						// While the engine's Embree thread is busy the queries are skipped and
						// embreeActived stays false, so the CPU searches below scan
						// AllModelCharacters as usual.
						if(!this.streamLineEngine.IsEmbreeThreadActive)
						{
							if(usingVert && AbstractGraphicWindow.UseEmbree_IncludeEdgeVertex_Scr && Util.embreeSceneCommited_Vertex)
							{
								aVtDetected = streamLineEngine.DetectVertexByEmbree_Scene(x, y, out ptVt, true);
								// Hits on frozen characters are thrown away. With snapToEdgeMidPt,
								// the edge point is replaced by the midpoint of the edge's two
								// world-space vertices.
								if(aVtDetected != null && ((CharacterHolder)((Vertex)aVtDetected).component.characterHolder).FreezedSoUnsnapable)
								{
									aVtDetected = null;
								}
							}

							if(usingEdge && AbstractGraphicWindow.UseEmbree_IncludeEdgeVertex_Scr && Util.embreeSceneCommited_Edge)
							{
								anEdgeDetected = streamLineEngine.DetectEdgeByEmbree_Scene(x, y, out ptEdg);
								if(anEdgeDetected != null && ((CharacterHolder)((Edge)anEdgeDetected).component.characterHolder).FreezedSoUnsnapable)
								{
									anEdgeDetected = null;
								}
								if(anEdgeDetected != null && snapToEdgeMidPt)
								{
									Edge anEdge = (Edge)anEdgeDetected;
									ptEdg = 0.5f*(anEdge.GetVertA().ComputeWorldPosition()+anEdge.GetVertB().ComputeWorldPosition());
								}
							}

							embreeActived = true;
						}
					}
					catch(Exception ex)
					{
						if(AbstractGraphicWindow.DebugingStatic)
						{
							System.Windows.Forms.MessageBox.Show(ex.ToString());
						}
						// Any failure turns off the static UseEmbree flag, so later calls use only
						// the CPU path.
						AbstractGraphicWindow.UseEmbree = false;
					}
				}

				// This list is passed to the Util searches: a copy of instanceCharacters when
				// Embree ran, otherwise AllModelCharacters.
				ArrayList characterExcluded = embreeActived? new ArrayList(this.instanceCharacters):this.AllModelCharacters;
				{
					object minDistVt = null;
					Vector3 minPtVt = Vector3.Zero;
					// snap to vertex
					if(usingVert && Util.GetVertexSnapPoint(x, y, AnimationDesignGraphicWindow.snappingTolerance, graphicWindow, characterExcluded, excludedCharacter, excludeChs, excludingComponent, false, !snapToVertex && IsDrawMeshToolSnapToVertexForceOn, out
					minPtVt, out minDistVt, out CurveCharacter curveCharacter, out int cubicPointIndex))
					{
						// Curve control points (CubicPoint or CBCurvePoint) compete directly with
						// the guideline/edge candidate by screen distance. The winner is written
						// into ptSnapVtOrEdgeRef, with a ReferenceObjectVector3 that carries the
						// curve's snap direction and point index. Only CubicPoint marks
						// isSplineSnapPoint.
						if(minDistVt != null && minDistVt is CubicPoint)
						{
							Vector2 screenDiff = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(minPtVt)-new Vector2(x, y);
							float len = screenDiff.Length();
							if(ptSnapVtOrEdgeRef == null || len < minDistForVt)
							{
								snappedObject = new ReferenceObjectVector3(CurveCharacter.snapPointDir, minDistVt);
								((ReferenceVector3)snappedObject).refV = CurveCharacter.snapPointBiDir;
								((ReferenceVector3)snappedObject).isSplineSnapPoint = true;
								((ReferenceVector3)snappedObject).curveCharacter = curveCharacter;
								((ReferenceVector3)snappedObject).cubicPointIndex = cubicPointIndex;
								ptSnapVtOrEdgeRef = new ReferenceVector3(minPtVt);
								minDistForVt = len;
							}
						}
						else if(minDistVt != null && minDistVt is CBCurvePoint)
						{
							Vector2 screenDiff = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(minPtVt)-new Vector2(x, y);
							float len = screenDiff.Length();
							if(ptSnapVtOrEdgeRef == null || len < minDistForVt)
							{
								snappedObject = new ReferenceObjectVector3(CurveCharacter.snapPointDir, minDistVt);
								((ReferenceVector3)snappedObject).refV = CurveCharacter.snapPointBiDir;
								((ReferenceVector3)snappedObject).isSplineSnapPoint = false;
								((ReferenceVector3)snappedObject).curveCharacter = curveCharacter;
								((ReferenceVector3)snappedObject).cubicPointIndex = cubicPointIndex;
								ptSnapVtOrEdgeRef = new ReferenceVector3(minPtVt);
								minDistForVt = len;
							}
						}
					}

					// When both searches found a vertex, the one nearer the eye along the view
					// direction is kept. With the eye at the origin looking along +Z, a point at
					// z=3 beats one at z=5.
					if(aVtDetected != null)
					{
						if(minDistVt == null)
						{
							minDistVt = aVtDetected;
							minPtVt = ptVt;
						}
						else
						{
							Vector3 vEye = graphicWindow.selectedPresentTarget.vEyePt;
							Vector3 vEyeDir = graphicWindow.selectedPresentTarget.vEyeLookAtPt
								- graphicWindow.selectedPresentTarget.vEyePt;
							if(Vector3.Dot(ptVt-vEye, vEyeDir) < Vector3.Dot(minPtVt-vEye, vEyeDir))
							{
								minDistVt = aVtDetected;
								minPtVt = ptVt;
							}
						}
					}

					object objEdge = null;
					Vector3 ptDetect = Vector3.Zero;

					// Edges are also searched when only a vertex was found, so that GetTopMostItem
					// can decide which of them is actually in front.
					if(usingEdge || (usingVert && minDistVt != null))
					{
						Util.GetEdgeSnapPoint(x, y, true, !snapToEdge && IsDrawMeshToolSnapToEdgeForceOn,AnimationDesignGraphicWindow.snappingTolerance,
						                      snapToEdgeMidPt, graphicWindow, characterExcluded, excludedCharacter, excludeChs, excludingComponent, false, out ptDetect, out objEdge);
					}

					// The Embree edge and the CPU edge are merged by the same view-depth rule as
					// the vertices.
					if(anEdgeDetected != null)
					{
						if(objEdge == null)
						{
							objEdge = anEdgeDetected;
							ptDetect = ptEdg;
						}
						else
						{
							Vector3 vEye = graphicWindow.selectedPresentTarget.vEyePt;
							Vector3 vEyeDir = graphicWindow.selectedPresentTarget.vEyeLookAtPt
								- graphicWindow.selectedPresentTarget.vEyePt;
							if(Vector3.Dot(ptEdg-vEye, vEyeDir) < Vector3.Dot(ptDetect-vEye, vEyeDir))
							{
								objEdge = anEdgeDetected;
								ptDetect = ptEdg;
							}
						}
					}

					// The Embree polygon query also runs when an edge or vertex was found, again
					// so that the top-most test has all candidates.
					if(embreeActived && Util.embreeSceneCommited_Poly && (usingPoly || objEdge != null || minDistVt != null))
					{
						// snap to face center
						aPolyDetecte = streamLineEngine.DetectPolygonByEmbree(x, y, out ptPoly);
						if(aPolyDetecte != null && ((CharacterHolder)((Polygon)aPolyDetecte).component.characterHolder).FreezedSoUnsnapable)
						{
							aPolyDetecte = null;
						}
						// For poly-centre snapping the hit point is replaced by the average of the
						// polygon's world-space vertex positions. For the square (0,0,0), (2,0,0),
						// (2,0,2), (0,0,2) the result is (1,0,1).
						if(aPolyDetecte != null && snapToPolyCenter)
						{
							Polygon aPoly = (Polygon)aPolyDetecte;
							Component ayCom = aPoly.component;
							ptPoly = Vector3.Zero;
							BaseVertex[] aAlVts = aPoly.GetVertexArray();
							foreach(Vertex vtOfPoly in aAlVts)
							{
								ptPoly += Vector3.TransformCoordinate(vtOfPoly.component.ar_VertexGeometryInfos[vtOfPoly.vertexIndexInArray].vPos_XXX, vtOfPoly.component.frame.CombinedTransformationMatrix);
							}
							ptPoly *= 1f/aAlVts.Length;
						}
					}

					object detectedPolyBase = null;
					Vector3 detectedPolyDetailedPt = Vector3.Zero;

					// The CPU ray–object intercept supplies the polygon under the cursor and the
					// world hit position. It runs whenever polygons matter or an edge or vertex
					// needs a polygon to compare against.
					if(usingPoly || (usingEdge && objEdge != null) || (usingVert && minDistVt != null))
					{
						if(Util.GetScrRayObjectInterceptPoint(false, false, true, x, y, true, graphicWindow,
						                                      characterExcluded, excludedCharacter, excludeChs, excludingComponent, false, false, IgnoreWiredPolygonOnSelection_Used, false, true, out Vector3 position, out Vector3 rayVec, out detectedPolyBase))
						{
							if(snapToPolyCenter)
							{
								// For an instance, the centroid is taken on the source polygon and
								// then mapped through localMatrix. Because SlimDX applies
								// row-vector matrices left to right, this undoes the source object
								// matrix, applies its vScale, and then places the point with the
								// instance transform.
								if(detectedPolyBase is InstancePolygon)
								{
									InstancePolygon aPoly = (InstancePolygon)detectedPolyBase;
									Matrix localMatrix = Matrix.Invert(((BasicVisibleObject)((Component)aPoly.component).instanceSourceComponent.characterHolder.CharacterObject).ObjectMatrix) * Matrix.Scaling(((BasicVisibleObject)((Component)aPoly.component).instanceSourceComponent.characterHolder.CharacterObject).vScale) * ((CharacterHolder)aPoly.component.characterHolder).InstanceTransformMatrix;
									Polygon polyOri = aPoly.polygon;
									Component ayCom = polyOri.component;
									position = Vector3.Zero;
									BaseVertex[] aAlVts = polyOri.GetVertexArray();
									foreach(Vertex vtOfPoly in aAlVts)
									{
										position += Vector3.TransformCoordinate(vtOfPoly.component.ar_VertexGeometryInfos[vtOfPoly.vertexIndexInArray].vPos_XXX, vtOfPoly.component.frame.CombinedTransformationMatrix);
									}
									position *= 1f/aAlVts.Length;

									position = Vector3.TransformCoordinate(position, localMatrix);
								}
								else
								{
									Polygon aPoly = (Polygon)(detectedPolyBase);
									Component ayCom = aPoly.component;
									position = Vector3.Zero;
									BaseVertex[] aAlVts = aPoly.GetVertexArray();
									foreach(Vertex vtOfPoly in aAlVts)
									{
										position += Vector3.TransformCoordinate(vtOfPoly.component.ar_VertexGeometryInfos[vtOfPoly.vertexIndexInArray].vPos_XXX, vtOfPoly.component.frame.CombinedTransformationMatrix);
									}
									position *= 1f/aAlVts.Length;
								}
							}

							detectedPolyDetailedPt = position;
						}
					}

					// The Embree polygon and the CPU polygon are merged by the same view-depth
					// rule.
					if(aPolyDetecte != null)
					{
						if(detectedPolyBase == null)
						{
							detectedPolyBase = aPolyDetecte;
							detectedPolyDetailedPt = ptPoly;
						}
						else
						{
							Vector3 vEye = graphicWindow.selectedPresentTarget.vEyePt;
							Vector3 vEyeDir = graphicWindow.selectedPresentTarget.vEyeLookAtPt
								- graphicWindow.selectedPresentTarget.vEyePt;
							if(Vector3.Dot(ptPoly-vEye, vEyeDir) < Vector3.Dot(detectedPolyDetailedPt-vEye, vEyeDir))
							{
								detectedPolyBase = aPolyDetecte;
								detectedPolyDetailedPt = ptPoly;
							}
						}
					}

					ReferenceVector3 ptVert = null;
					ReferenceVector3 ptSnapResult = null;

					object topObject = null;
					// GetTopMostItem picks which of the vertex, edge and polygon candidates is
					// visually on top. A second pass happens only through the continue below,
					// after the vertex and edge have been cleared, so that the polygon can be
					// chosen instead.
					if(minDistVt != null || objEdge != null || detectedPolyBase != null)
					{
						for(int ppp = 0; ppp < 2; ppp++)
						{
							object detectedObject;
							Vector3 detectDetailedPt;
							streamLineEngine.GetTopMostItem(false, true, x, y, AnimationDesignGraphicWindow.snappingTolerance,
							                                true, minDistVt, objEdge, detectedPolyBase, minPtVt, ptDetect, detectedPolyDetailedPt, out detectedObject,
							                                out detectDetailedPt);
							// Forced vertex or edge snapping from the draw-mesh tool applies only
							// to characters that are selected. Hits on unselected characters are
							// dropped when the user's own option is off.
							if(detectedObject is Vertex && !snapToVertex)
							{
								if(IsDrawMeshToolSnapToVertexForceOn && !((CharacterHolder)((Vertex)detectedObject).component.characterHolder).Selected)
								{
									detectedObject = null;
								}
							}
							if(detectedObject is Edge && !snapToEdge)
							{
								if(IsDrawMeshToolSnapToEdgeForceOn && !((CharacterHolder)((Edge)detectedObject).component.characterHolder).Selected)
								{
									detectedObject = null;
								}
							}
							if(detectedObject == null)
							{
								break;
							}

							if(ppp == 0)
							{
								// When the first pick is an edge, no edge mode is on and a polygon
								// exists, the vertex and edge are cleared and the pick is retried,
								// so the polygon wins.
								if(detectedObject is Edge || detectedObject is InstanceEdge)
								{
									if(!snapToEdge && !IsDrawMeshToolSnapToEdgeForceOn && !snapToEdgeMidPt && detectedPolyBase != null)
									{
										minDistVt = null;
										objEdge = null;
										continue;
									}
								}
							}

							// Each branch below sets ptVert to the actual hit, which is used for
							// the depth comparison at the end, and ptSnapResult to the point
							// returned. The priority is the element's own mode, then snapToObject
							// (object origin), then snapToMesh (component frame origin). With none
							// of them on, the branch leaves both null.
							if(detectedObject is Vertex)
							{
								Component ayCom = (Component)((Vertex)detectedObject).component;
								CharacterHolder ayCh = ayCom.characterHolder;

								if(usingVert)
								{
									ptVert = new ReferenceVector3(detectDetailedPt);
									topObject = detectedObject;
									ptSnapResult = new ReferenceVector3(detectDetailedPt);
									break;
								}

								if(snapToObject)
								{
									ptVert = new ReferenceVector3(detectDetailedPt);
									topObject = ayCh;
									ptSnapResult = new ReferenceVector3(Vector3.TransformCoordinate(Vector3.Zero, ((BasicVisibleObject)ayCh.CharacterObject).ObjectMatrix));
									break;
								}

								if(!snapToMesh)
								{
									break;
								}

								ptVert = new ReferenceVector3(detectDetailedPt);
								topObject = ayCom;
								Matrix localMatrix = ayCom.frame.CombinedTransformationMatrix;
								ptSnapResult = new ReferenceVector3(Vector3.TransformCoordinate(Vector3.Zero, localMatrix));
								break;
							}
							else if(detectedObject is InstanceVertex)
							{
								Component ayCom = (Component)((InstanceVertex)detectedObject).component;
								CharacterHolder ayCh = ayCom.characterHolder;
								CharacterHolder ayCh2 = ayCh.instanceSourceCharacterHolder;
								Component ayCom2 = ayCom.instanceSourceComponent;

								if(usingVert)
								{
									ptVert = new ReferenceVector3(detectDetailedPt);
									topObject = detectedObject;
									ptSnapResult = new ReferenceVector3(detectDetailedPt);
									break;
								}

								if(snapToObject)
								{
									ptVert = new ReferenceVector3(detectDetailedPt);
									topObject = ayCh;
									ptSnapResult = new ReferenceVector3(Vector3.TransformCoordinate(Vector3.Zero, ayCh.InstanceTransformMatrix));
									break;
								}

								if(!snapToMesh)
								{
									break;
								}

								ptVert = new ReferenceVector3(detectDetailedPt);
								topObject = ayCom;
								// The mesh origin of an instance is the source component's frame,
								// taken out of the source object's matrix, scaled by vScale and
								// then placed by the instance transform.
								Matrix localMatrix = ayCom2.frame.CombinedTransformationMatrix * Matrix.Invert(((BasicVisibleObject)ayCh2.CharacterObject).ObjectMatrix) * Matrix.Scaling(((BasicVisibleObject)ayCh2.CharacterObject).vScale) * ayCh.InstanceTransformMatrix;
								ptSnapResult = new ReferenceVector3(Vector3.TransformCoordinate(Vector3.Zero, localMatrix));
								break;
							}

							if(detectedObject is Edge)
							{
								Component ayCom = (Component)((Edge)detectedObject).component;
								CharacterHolder ayCh = ayCom.characterHolder;
								if(usingEdge)
								{
									topObject = detectedObject;
									Edge anEdge = (Edge)detectedObject;
									Component anotherCom = anEdge.component;
									BaseVertex vtA = anEdge.GetVertA();
									BaseVertex vtB = anEdge.GetVertB();
									Vector3 ptAWorld = Vector3.TransformCoordinate(vtA.component.ar_VertexGeometryInfos[vtA.vertexIndexInArray].vPos_XXX, anEdge.component.frame.CombinedTransformationMatrix);
									Vector3 ptBWorld = Vector3.TransformCoordinate(vtB.component.ar_VertexGeometryInfos[vtB.vertexIndexInArray].vPos_XXX, anEdge.component.frame.CombinedTransformationMatrix);
									// The edge hit is rebuilt from the stored fraction
									// rayIntersectPos between the world endpoints. A fraction of
									// 0.25 on A=(0,0,0), B=(4,0,0) gives (1,0,0), and midpoint
									// snapping gives (2,0,0).
									detectDetailedPt = ptAWorld + anotherCom.ar_EdgeScrPresentInfos[anEdge.edgeIndexInArray].rayIntersectPos * (ptBWorld-ptAWorld);
									Vector3 edgePt = detectDetailedPt;
									if(snapToEdgeMidPt)
									{
										// Midpoint snapping also writes 0.5 into the component's
										// shared ar_EdgeScrPresentInfos entry, so later readers of
										// rayIntersectPos see the midpoint.
										anEdge.component.ar_EdgeScrPresentInfos[anEdge.edgeIndexInArray].rayIntersectPos = 0.5f;
										BaseVertex vtA2 = anEdge.GetVertA();
										BaseVertex vtB2 = anEdge.GetVertB();
										Vector3 ptAWorld2 = Vector3.TransformCoordinate(vtA2.component.ar_VertexGeometryInfos[vtA2.vertexIndexInArray].vPos_XXX, anEdge.component.frame.CombinedTransformationMatrix);
										Vector3 ptBWorld2 = Vector3.TransformCoordinate(vtB2.component.ar_VertexGeometryInfos[vtB2.vertexIndexInArray].vPos_XXX, anEdge.component.frame.CombinedTransformationMatrix);
										ptDetect = 0.5f*(ptAWorld2+ptBWorld2);
										edgePt = ptDetect;
									}
									ptVert = new ReferenceVector3(detectDetailedPt);
									ptSnapResult = new ReferenceVector3(edgePt);
									break;
								}

								if(snapToObject)
								{
									ptVert = new ReferenceVector3(detectDetailedPt);
									topObject = ayCh;
									ptSnapResult = new ReferenceVector3(Vector3.TransformCoordinate(Vector3.Zero, ((BasicVisibleObject)ayCh.CharacterObject).ObjectMatrix));
									break;
								}

								if(!snapToMesh)
								{
									break;
								}

								ptVert = new ReferenceVector3(detectDetailedPt);
								topObject = ayCom;
								Matrix localMatrix = ayCom.frame.CombinedTransformationMatrix;
								ptSnapResult = new ReferenceVector3(Vector3.TransformCoordinate(Vector3.Zero, localMatrix));
								break;
							}
							else if(detectedObject is InstanceEdge)
							{
								Component ayCom = (Component)((InstanceEdge)detectedObject).component;
								CharacterHolder ayCh = ayCom.characterHolder;
								CharacterHolder ayCh2 = ayCh.instanceSourceCharacterHolder;
								Component ayCom2 = ayCom.instanceSourceComponent;
								// Instance edges check only snapToEdgeMidPt or snapToEdge, not the
								// force-on flag. The point is computed on the source edge and then
								// mapped into the instance through localMatrix, in the same way as
								// instance polygon centres.
								if(snapToEdgeMidPt || snapToEdge)
								{
									topObject = detectedObject;
									InstanceEdge ie = (InstanceEdge)detectedObject;
									Edge anEdge = ie.edge;
									BaseVertex vtA = anEdge.GetVertA();
									BaseVertex vtB = anEdge.GetVertB();
									Vector3 ptAWorld = Vector3.TransformCoordinate(vtA.component.ar_VertexGeometryInfos[vtA.vertexIndexInArray].vPos_XXX, anEdge.component.frame.CombinedTransformationMatrix);
									Vector3 ptBWorld = Vector3.TransformCoordinate(vtB.component.ar_VertexGeometryInfos[vtB.vertexIndexInArray].vPos_XXX, anEdge.component.frame.CombinedTransformationMatrix);
									detectDetailedPt = ptAWorld + ((Component)ie.component).ar_EdgeScrPresentInfos[ie.edgeIndexInArray].rayIntersectPos * (ptBWorld-ptAWorld);
									Vector3 edgePt = detectDetailedPt;

									if(snapToEdgeMidPt)
									{
										((Component)ie.component).ar_EdgeScrPresentInfos[ie.edgeIndexInArray].rayIntersectPos = 0.5f;
										BaseVertex vtA2 = anEdge.GetVertA();
										BaseVertex vtB2 = anEdge.GetVertB();
										Vector3 ptAWorld2 = Vector3.TransformCoordinate(vtA2.component.ar_VertexGeometryInfos[vtA2.vertexIndexInArray].vPos_XXX, anEdge.component.frame.CombinedTransformationMatrix);
										Vector3 ptBWorld2 = Vector3.TransformCoordinate(vtB2.component.ar_VertexGeometryInfos[vtB2.vertexIndexInArray].vPos_XXX, anEdge.component.frame.CombinedTransformationMatrix);
										ptDetect = 0.5f*(ptAWorld2+ptBWorld2);
										edgePt = ptDetect;
									}

									Matrix localMatrix = Matrix.Invert(((BasicVisibleObject)((Component)ie.component).instanceSourceComponent.characterHolder.CharacterObject).ObjectMatrix) * Matrix.Scaling(((BasicVisibleObject)((Component)ie.component).instanceSourceComponent.characterHolder.character).vScale) * ((CharacterHolder)ie.component.characterHolder).InstanceTransformMatrix;
									detectDetailedPt = Vector3.TransformCoordinate(detectDetailedPt, localMatrix);
									edgePt = Vector3.TransformCoordinate(edgePt, localMatrix);

									ptVert = new ReferenceVector3(detectDetailedPt);
									ptSnapResult = new ReferenceVector3(edgePt);
									break;
								}

								if(snapToObject)
								{
									ptVert = new ReferenceVector3(detectDetailedPt);
									topObject = ayCh;
									ptSnapResult = new ReferenceVector3(Vector3.TransformCoordinate(Vector3.Zero, ayCh.InstanceTransformMatrix));
									break;
								}

								if(!snapToMesh)
								{
									break;
								}

								ptVert = new ReferenceVector3(detectDetailedPt);
								topObject = ayCom;
								Matrix localMatrix2 = ayCom2.frame.CombinedTransformationMatrix * Matrix.Invert(((BasicVisibleObject)ayCh2.CharacterObject).ObjectMatrix) * Matrix.Scaling(((BasicVisibleObject)ayCh2.CharacterObject).vScale) * ayCh.InstanceTransformMatrix;
								ptSnapResult = new ReferenceVector3(Vector3.TransformCoordinate(Vector3.Zero, localMatrix2));
								break;

							}
							else if(detectedObject is Polygon)
							{
								Component ayCom = (Component)((Polygon)detectedObject).component;
								CharacterHolder ayCh = ayCom.characterHolder;
								// Face and poly-centre modes return the detailed point from
								// GetTopMostItem. That point was given detectedPolyDetailedPt,
								// which already holds the centroid when snapToPolyCenter is set.
								if(snapToFace || snapToPolyCenter)
								{
									ptVert = new ReferenceVector3(detectDetailedPt);
									topObject = detectedObject;
									ptSnapResult = new ReferenceVector3(detectDetailedPt);
									break;
								}

								if(snapToObject)
								{
									ptVert = new ReferenceVector3(detectDetailedPt);
									topObject = ayCh;
									ptSnapResult = new ReferenceVector3(Vector3.TransformCoordinate(Vector3.Zero, ((BasicVisibleObject)ayCh.CharacterObject).ObjectMatrix));
									break;
								}

								if(!snapToMesh)
								{
									break;
								}

								ptVert = new ReferenceVector3(detectDetailedPt);
								topObject = ayCom;
								Matrix localMatrix = ayCom.frame.CombinedTransformationMatrix;
								ptSnapResult = new ReferenceVector3(Vector3.TransformCoordinate(Vector3.Zero, localMatrix));
								break;
							}
							else if(detectedObject is InstancePolygon)
							{
								Component ayCom = (Component)((InstancePolygon)detectedObject).component;
								CharacterHolder ayCh = ayCom.characterHolder;
								CharacterHolder ayCh2 = ayCh.instanceSourceCharacterHolder;
								Component ayCom2 = ayCom.instanceSourceComponent;
								if(snapToFace || snapToPolyCenter)
								{
									ptVert = new ReferenceVector3(detectDetailedPt);
									topObject = detectedObject;
									ptSnapResult = new ReferenceVector3(detectDetailedPt);
									break;
								}

								if(snapToObject)
								{
									ptVert = new ReferenceVector3(detectDetailedPt);
									topObject = ayCh;
									ptSnapResult = new ReferenceVector3(Vector3.TransformCoordinate(Vector3.Zero, ayCh.InstanceTransformMatrix));
									break;
								}

								if(!snapToMesh)
								{
									break;
								}

								ptVert = new ReferenceVector3(detectDetailedPt);
								topObject = ayCom;
								Matrix localMatrix2 = ayCom2.frame.CombinedTransformationMatrix * Matrix.Invert(((BasicVisibleObject)ayCh2.CharacterObject).ObjectMatrix) * Matrix.Scaling(((BasicVisibleObject)ayCh2.CharacterObject).vScale) * ayCh.InstanceTransformMatrix;
								ptSnapResult = new ReferenceVector3(Vector3.TransformCoordinate(Vector3.Zero, localMatrix2));
								break;
							}
							else
							{
								// Any other item type ends the search with no mesh result.
								break;
							}
						}
					}

					// The mesh hit replaces the guideline/edge/curve candidate only if it is
					// strictly nearer along the view direction. On a tie the earlier candidate and
					// its snappedObject are kept.
					if(ptSnapVtOrEdgeRef != null && ptVert != null)
					{
						Vector3 vEye = graphicWindow.selectedPresentTarget.vEyePt;
						Vector3 vEyeDir = graphicWindow.selectedPresentTarget.vEyeLookAtPt
							- graphicWindow.selectedPresentTarget.vEyePt;
						if(Vector3.Dot(ptVert.v-vEye, vEyeDir) < Vector3.Dot(ptSnapVtOrEdgeRef.v-vEye, vEyeDir))
						{
							snappedObject = topObject;
							return ptSnapResult;
						}

						return ptSnapVtOrEdgeRef;
					}
					else if(ptVert != null)
					{
						snappedObject = topObject;
						return ptSnapResult;
					}
					else if(ptSnapVtOrEdgeRef != null)
					{
						return ptSnapVtOrEdgeRef;
					}

					float minDistSpline;
					// snap to spline
					Vector3 splineSnapPt;
					Vector3 refV;
					CharacterHolder curvedChHolder;
					if(snapToSpline || snapToObject)
					{
						// The spline search runs only when no mesh, guideline or curve-point
						// result exists. The pixel tolerance is truncated to an integer, so 7.8
						// becomes 7.
						if(Util.GetSplineSnapPoint(x, y, new ReferenceInt((int)AnimationDesignGraphicWindow.snappingTolerance), graphicWindow, meshSplineCharacters, excludedCharacter, excludeChs,
						    out splineSnapPt, out Vector3 spliceSnapProjectAxisY, out refV, out curvedChHolder, out minDistSpline))
						{
							// For spline snapping, the returned point lies on the curve.
							// snappedObject carries the projected Y axis, an optional reference
							// direction when it is non-zero, the curve and the curve position. For
							// object snapping, the curve holder's origin is returned instead.
							if(snapToSpline)
							{
								snappedObject = new ReferenceVector3(spliceSnapProjectAxisY);
								if(refV != Vector3.Zero)
								{
									((ReferenceVector3)snappedObject).refV = new ReferenceVector3(refV);
								}
								((ReferenceVector3)snappedObject).isSplineSnapPoint = true;
								((ReferenceVector3)snappedObject).curveCharacter = (CurveCharacter)curvedChHolder.character;
								((ReferenceVector3)snappedObject).curvePos = minDistSpline;
								return new ReferenceVector3(splineSnapPt);
							}
							else if(snapToObject && curvedChHolder != null)
							{
								snappedObject = curvedChHolder;
								return new ReferenceVector3(Vector3.TransformCoordinate(Vector3.Zero, ((BasicVisibleObject)curvedChHolder.CharacterObject).ObjectMatrix));
							}
						}
					}

					// A grid plane hit is used only after every other snap target has failed.
					if(ptSnapGridRef1 != null)
					{
						isOthographicPlaneSnapping = true;
						return ptSnapGridRef1;
					}
				}
			}
			catch(Exception ex)
			{
				// Failures reset both out values and store the exception text in
				// graphicWindow.strOperationError. A message box is shown only in debug mode, and
				// the method then returns null.
				snappedObject = null;
				isOthographicPlaneSnapping = false;
				graphicWindow.strOperationError = ex.ToString();
				if(AbstractGraphicWindow.DebugingStatic)
				{
					System.Windows.Forms.MessageBox.Show(ex.ToString());
				}
			}
			// Null means nothing snapped. Callers then keep the unsnapped cursor position.
			return null;
		} 
	}
}
