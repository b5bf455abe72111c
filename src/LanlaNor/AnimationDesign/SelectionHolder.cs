/*
 * Scales the selected vertices of a mesh object around the frame held in
 * transformManager.MatTransform. A snap pass first turns the snap point under the cursor into
 * per-axis scale amounts. A mesh pass then moves each vertex into that frame, scales it by 1 plus
 * its weight times the amount, and moves it back. Subdivided components move the top-parent base
 * vertices and then re-smooth and refresh both meshes; other components run a pass over
 * verticesIso reference positions and then a pass over the real vertices. Edge constraints,
 * symmetry mirroring, retopology projection and UV updates are applied at each vertex write, and
 * state carried between calls lives on transformManager and on each SelectionUnit.
 */
using System;
using System.Collections;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign {
	public partial class ModelDesigner: IVertexSelector
	{
		public partial class TransformManager {
			public partial class SelectionHolder {
				/// <summary>
				/// vScale is a SlimDX Vector3, a struct, so the axis values written into it below
				/// change only this call's copy. The copy drives both the per-vertex scaling and
				/// the tweak tracer update at the end. Each component is a scale delta, not a
				/// factor: 0 leaves a vertex in place and 0.5 gives factor 1.5 at weight 1.
				/// </summary>
				public void ScaleVertexFromInfo(Vector3 vScale, CharacterHolder characterHolder, ArrayList selectionUnits) {
					// While a sub-object slide transform is active, this method does nothing at
					// all.
					if (transformManager.isSubobjectTransformSlide)
						return;
					// These two bounds gate every vertex write below. Each coordinate of a new
					// local position must be under maxObjRadius in absolute value, and at least
					// one coordinate must be above 0. That means a result of exactly (0,0,0) is
					// never written.
					float smallerThanValue = maxObjRadius;
					float biggerThanValue = 0;
					// Both paths leave the flag true, so the snap-derived scale below is attempted
					// on each call that gets past the early return.
					bool UsingFixedRefPoint = true;
					if (!transformManager.modellingControlBottomBar.rdbSelectionPos.Checked)
						UsingFixedRefPoint = true;

					if (UsingFixedRefPoint == true) {
						ArrayList vertexesInBlock = null;

						// Find the selected object
						if (vertexesInBlock == null)
							vertexesInBlock = new ArrayList();
						// Only the regular vertices go into this list, while vertexesInBlock also
						// holds the iso vertices. The list is used solely to rebuild the snapping
						// exclusion set.
						ArrayList verticesInBlockCopy = new ArrayList();
						foreach (SelectionUnit unit in selectionUnits) {
							foreach (Vertex v in unit.vertices) {
								vertexesInBlock.Add(v);
								verticesInBlockCopy.Add(v);
							}
							foreach (Vertex v in unit.verticesIso) {
								vertexesInBlock.Add(v);
							}
						}
						// With nothing selected in any unit, the whole snap step is skipped and
						// vScale keeps the values the caller passed.
						if (vertexesInBlock.Count == 0) {
							vertexesInBlock = null;
						}

						if (vertexesInBlock != null) {
							ReferenceVector3 vSnappedNewCenter = null;

							// Find the snapping point computed from the mouse
							if (TransformManager.excludeSnappingVertices.Count != verticesInBlockCopy.Count) {
								// The exclusion set is rebuilt only when its count differs from
								// the selected-vertex count. A different selection of the same
								// size therefore keeps the old set for this query.
								transformManager.SetExcludeSnappingObjectsFromVertices(verticesInBlockCopy);
							}
							object targetObj;
							// The snap point is looked up at the current cursor position of the
							// active present target, with the snap modes enabled on
							// transformManager. The boolean argument is false and there is no
							// extra filter, and the hit object returned in targetObj is not used.
							vSnappedNewCenter = transformManager.modelDesigner.GetSnapPoint(false, null, 
								(float)((AbstractGraphicWindow)transformManager.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.XCurrent, (float)((AbstractGraphicWindow)transformManager.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.YCurrent,
								transformManager.SnapToGridPlane, transformManager.SnapToGridPoint, transformManager.SnapToGridLine, transformManager.SnapToFace,  transformManager.SnapToPolyCenter, transformManager.SnapToEdge,
								transformManager.SnapToEdgeMidPoint, transformManager.SnapToVertex, transformManager.SnapToSpline, transformManager.SnapToObject, transformManager.SnapToMesh, null, out targetObj);
							// A fresh ReferenceVector3 holds the snap position, so later changes
							// to vSnappedNewCenter do not reach prevSnapPt. A miss clears it to
							// null.
							if (vSnappedNewCenter != null)
								transformManager.prevSnapPt = new ReferenceVector3(vSnappedNewCenter.v);
							else
								transformManager.prevSnapPt = null;
							// The exclusion set is cleared right after the query, before any
							// vertex moves.
							transformManager.ClearExcludeSnappingObjects_Old();


							if (vSnappedNewCenter != null) {
								// Get the dimension and moving direction info.
								Matrix matInvTransform = Matrix.Invert(transformManager.MatTransform);
								// Because SlimDX multiplies row vectors, the inverse of
								// MatTransform takes the world snap point into the transform
								// frame. Every extent below is measured in that same frame.
								Vector3 vMovePointInStaticFrame = Vector3.TransformCoordinate(vSnappedNewCenter.v, matInvTransform);
								// These hold, per axis, the largest distance from the frame origin
								// reached by any selected vertex lying on the same side as the
								// snap point. An axis with no such vertex stays 0 and is left
								// unscaled.
								float maxTravelSizeInMovingDirectionX = 0;
								float maxTravelSizeInMovingDirectionY = 0;
								float maxTravelSizeInMovingDirectionZ = 0;
								// Only unit.vertices are measured here; iso vertices do not affect
								// the extents.
								foreach (SelectionUnit unit in selectionUnits) {
									// Moving point to unit's local space, and then along X axis 
									Matrix matInvTransform1 = unit.component.frame.CombinedTransformationMatrix * matInvTransform;
									// For each unit, the combined frame matrix followed by the
									// inverse transform maps local vertex positions straight into
									// the transform frame.
									foreach (Vertex v in unit.vertices) {
										// On a subdivided component, a vertex with no assigned top
										// parent leaves iterVertex null, and that vertex is
										// skipped.
										Vertex iterVertex = null;
										if (unit.component.Subdivided) {
											if (unit.component.vertexSubdivisionInfos[v.vertexIndexInArray].assigned && unit.component.vertexSubdivisionInfosTopParentVertexIndex[v.vertexIndexInArray] != -1)
												iterVertex = Vertex.GetTopSubParentVertex(v);
										}
										else
											iterVertex = v;
										if (iterVertex == null)
											continue;
										// On a subdivided component the measured position is the
										// base-mesh parent's, since that is the vertex the mesh
										// pass moves.
										Vector3 transformedVertexPos = Vector3.TransformCoordinate(iterVertex.component.ar_VertexGeometryInfos[iterVertex.vertexIndexInArray].vPos_XXX, matInvTransform1);
										// A positive product means the vertex and the snap point
										// lie on the same side of the origin on that axis. A snap
										// coordinate of exactly 0 therefore matches no vertex.
										if (transformedVertexPos.X * vMovePointInStaticFrame.X > 0) {
											if (Math.Abs(transformedVertexPos.X) > maxTravelSizeInMovingDirectionX) {
												maxTravelSizeInMovingDirectionX = Math.Abs(transformedVertexPos.X);
											}
										}
										if (transformedVertexPos.Y * vMovePointInStaticFrame.Y > 0) {
											if (Math.Abs(transformedVertexPos.Y) > maxTravelSizeInMovingDirectionY) {
												maxTravelSizeInMovingDirectionY = Math.Abs(transformedVertexPos.Y);
											}
										}
										if (transformedVertexPos.Z * vMovePointInStaticFrame.Z > 0) {
											if (Math.Abs(transformedVertexPos.Z) > maxTravelSizeInMovingDirectionZ) {
												maxTravelSizeInMovingDirectionZ = Math.Abs(transformedVertexPos.Z);
											}
										}
									}
								}

								// Axis index 0 is X, 1 is Y and 2 is Z. An axis that none of the
								// three gizmo slots selects keeps the caller's value.
								if (transformManager.scaleGismo.selectedAxisIndex1 == 0 || transformManager.scaleGismo.selectedAxisIndex2 == 0 || transformManager.scaleGismo.selectedAxisIndex3 == 0) {
									if (maxTravelSizeInMovingDirectionX > 0) {
										// Worked example: the farthest vertex on the +X side is at
										// 2 and the snap X is 3, so the ratio is 1.5 and vScale.X
										// becomes 0.5, which doubles nothing but grows the extent
										// to 3. A snap X of -1 against a -X extent of 2 gives 0.5
										// and vScale.X of -0.5.
										float valuxe = vMovePointInStaticFrame.X / maxTravelSizeInMovingDirectionX;
										// Ratios that are infinite, NaN or at least 1000 in size
										// are ignored, and the incoming value stays. Taking the
										// absolute value makes the delta independent of which side
										// the cursor is on.
										if (!(float.IsInfinity(valuxe) || float.IsNaN(valuxe) || (Math.Abs(valuxe) >= 1000f)))
											vScale.X = (Math.Abs(valuxe) - 1f);
									}
								}
								if (transformManager.scaleGismo.selectedAxisIndex1 == 1 || transformManager.scaleGismo.selectedAxisIndex2 == 1 || transformManager.scaleGismo.selectedAxisIndex3 == 1) {
									if (maxTravelSizeInMovingDirectionY > 0) {
										float valuxe = vMovePointInStaticFrame.Y / maxTravelSizeInMovingDirectionY;
										if (!(float.IsInfinity(valuxe) || float.IsNaN(valuxe) || (Math.Abs(valuxe) >= 1000f)))
											vScale.Y = (Math.Abs(valuxe) - 1f);
									}
								}
								if (transformManager.scaleGismo.selectedAxisIndex1 == 2 || transformManager.scaleGismo.selectedAxisIndex2 == 2 || transformManager.scaleGismo.selectedAxisIndex3 == 2) {
									if (maxTravelSizeInMovingDirectionZ > 0) {
										float valuxe = vMovePointInStaticFrame.Z / maxTravelSizeInMovingDirectionZ;
										if (!(float.IsInfinity(valuxe) || float.IsNaN(valuxe) || (Math.Abs(valuxe) >= 1000f)))
											vScale.Z = (Math.Abs(valuxe) - 1f);
									}
								}
							}
						}
					}

					
					// The vertex edits only run for mesh objects. A null selection list skips this
					// section.
					if (characterHolder.isMeshObject && selectionUnits != null) {
						foreach (SelectionUnit unit in selectionUnits) {
							// The component is flagged as transformed before any vertex changes.
							unit.component.changeFlags.transformed = true;
							// This matrix takes world coordinates into the component's local
							// space. It is used to bring retopology hits back into the component.
							Matrix matTransform = Matrix.Invert(unit.component.frame.CombinedTransformationMatrix);
							// This matrix goes from component local space into the transform
							// frame, and the next one goes back. Under row-vector order,
							// frame2global · scale · global2frame scales a local point about the
							// transform frame's origin and axes.
							Matrix mat_frame2global = unit.component.frame.CombinedTransformationMatrix * Matrix.Invert(transformManager.MatTransform);
							Matrix mat_global2frame = transformManager.MatTransform * Matrix.Invert(unit.component.frame.CombinedTransformationMatrix);

							// Iterate the referenced vertices and transform the vertices
							if (unit.component.Subdivided) {
								// With symmetry on and a symmetry axis set, only the
								// verticesSymmetryA list is moved directly; its mirrored partners
								// are updated from it through the Util symmetry calls.
								ArrayList transVertices = (this.transformManager.modelDesigner.IsSymmetryFlagOn && unit.component.symmetryAxis != -1) ? unit.verticesSymmetryA : unit.vertices;
								// Edge constraint infos are built once, sized to transVertices, so
								// entry i always refers to transVertices[i]. Later calls reuse
								// them for as long as the unit keeps them.
								if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos == null)
									unit.BuildEdgeConstraintInfo(transVertices.Count);

								// This marks which sub-mesh and base-mesh vertices the transform
								// touches. The flags it sets are read after the loop to choose
								// which vertices get smoothed positions and refreshed normals.
								Util.SetupSubdivisionTransformFlags_SubMeshToBaseMesh(unit.component, transVertices, transformManager.modelDesigner.IsSymmetryFlagOn);

								if (transformManager.modelDesigner.IsSymmetryFlagOn && unit.component.symmetryAxis != -1) {
									for (int i = 0; i < transVertices.Count; i++) {
										Vertex v = transVertices[i] as Vertex;
										// Only sub-vertices with an assigned top parent move
										// anything, and it is the base-mesh parent that is
										// written, not the sub-vertex.
										if (unit.component.vertexSubdivisionInfos[v.vertexIndexInArray].assigned && unit.component.vertexSubdivisionInfosTopParentVertexIndex[v.vertexIndexInArray] != -1) {
											Vertex parentV = Vertex.GetTopSubParentVertex(v);
											Vector3 parentPos1 = parentV.component.ar_VertexGeometryInfos[parentV.vertexIndexInArray].vPos_XXX;
											// When a valid edge constraint exists, scaling starts
											// from the position last stored in the constraint
											// instead of the current geometry position.
											if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && unit.edgeConstraintInfos[i] != null && unit.edgeConstraintInfos[i].isValid)
												parentPos1 = unit.edgeConstraintInfos[i].vPos;
											// The weight blends the scale per vertex: weight 1
											// with vScale.X 0.5 gives sx 1.5, weight 0.5 gives
											// 1.25, and weight 0 gives 1, which means no movement.
											float sx = (1f + (float)parentV.weight*vScale.X);
											float sy = (1f + (float)parentV.weight*vScale.Y);
											float sz = (1f + (float)parentV.weight*vScale.Z);
											// Normals get the reciprocal scale, because surface
											// normals under a non-uniform scale transform by the
											// inverse of the scale.
											Matrix matScale = Matrix.Scaling(sx, sy, sz);
											Matrix matScaleInv = Matrix.Scaling(1f/sx, 1f/sy, 1f/sz);
											// Ending in MatTransform · matTransform gives the same
											// frame-to-local mapping as mat_global2frame in the
											// non-symmetric branch.
											Matrix mat_scale1 = mat_frame2global * matScale * transformManager.MatTransform * matTransform;
											Matrix mat_scale2 = mat_frame2global * matScaleInv * transformManager.MatTransform * matTransform;
											Vector3 vPos = Vector3.TransformCoordinate(parentPos1, mat_scale1);
											// The result is written only if it is finite and
											// inside the maxObjRadius box. Otherwise the vertex
											// keeps its old position and normals for this call.
											if (!float.IsNaN(vPos.X) && !float.IsInfinity(vPos.X) && !float.IsNaN(vPos.Y) && !float.IsInfinity(vPos.Y) && !float.IsNaN(vPos.Z) && !float.IsInfinity(vPos.Z)
												&& Math.Abs(vPos.X) < smallerThanValue && Math.Abs(vPos.Y) < smallerThanValue && Math.Abs(vPos.Z) < smallerThanValue) {
												if (Math.Abs(vPos.X) > biggerThanValue || Math.Abs(vPos.Y) > biggerThanValue || Math.Abs(vPos.Z) > biggerThanValue) {
													// The direction the vertex would move picks the edge
													// it gets constrained to. The first time an entry is
													// created, it also stores the vertex's current
													// position.
													Vector3 moveDir = vPos - parentPos1;
													if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && unit.edgeConstraintInfos[i] == null) {
														transformManager.FindClosestEdge(parentV, moveDir, out Vector3 edgePt, out Vector3 edgeDir);
														unit.edgeConstraintInfos[i] = new SelectionUnit.EdgeConstraintInfo(parentV.component.ar_VertexGeometryInfos[parentV.vertexIndexInArray].vPos_XXX, edgePt, edgeDir);
													}
													// A valid constraint replaces the scaled position
													// with its nearest point on the stored edge line, so
													// the vertex slides along that edge.
													if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && unit.edgeConstraintInfos[i] != null && unit.edgeConstraintInfos[i].isValid)
														My3DUtil.GetNeareastPointOnLineTangent(vPos, unit.edgeConstraintInfos[i].edgePt, unit.edgeConstraintInfos[i].edgeDir, ref vPos);
													// Normals are transformed before the position is
													// overwritten.
													Util.TransformVertexNormals(parentV, mat_scale2);
													parentV.component.ar_VertexGeometryInfos[parentV.vertexIndexInArray].vPos_XXX = vPos;
													// With a retopology reference object present, the
													// vertex's new world position is turned back into a
													// screen point and the cursor ray through it is
													// cast. If the option is set, the ray comes from the
													// vertex instead. A hit replaces the position with
													// the hit point converted to local space; a miss
													// keeps the scaled position.
													if (transformManager.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject) {
														Vector3 vvPos = BaseVertex.ComputeWorldPosition(parentV);
														Vector2 ptScreen = ((AbstractGraphicWindow)transformManager.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(vvPos);
														Vector3 ptClickPointInWorldSpace = new Vector3();
														Vector3 directionInWorldSpace = new Vector3();
														((AbstractGraphicWindow)transformManager.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(ptScreen.X, ptScreen.Y, out ptClickPointInWorldSpace, out directionInWorldSpace);
														if (transformManager.modelDesigner.UseVertexNormalForRetopSnappingOnTransform) {
															BaseVertex.GetRetopProjectInfo(parentV, out ptClickPointInWorldSpace, out directionInWorldSpace);
														}
														if (transformManager.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(ptClickPointInWorldSpace, directionInWorldSpace, out Vector3 ptPosRetop)) {
															parentV.component.ar_VertexGeometryInfos[parentV.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(ptPosRetop, matTransform);
														}
													}
													// After any retopology snap, the final position is
													// saved into the constraint, and the next call
													// starts from it.
													if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && unit.edgeConstraintInfos[i] != null)
														unit.edgeConstraintInfos[i].vPos = parentV.component.ar_VertexGeometryInfos[parentV.vertexIndexInArray].vPos_XXX;
													// The mirrored vertex takes the final position and
													// normal, so both halves stay in step.
													Util.UpdateSymmetricalVertexPosition(parentV, parentV.component.ar_VertexGeometryInfos[parentV.vertexIndexInArray].vPos_XXX);
													Util.UpdateSymmetricalVertexTransformedNormal(parentV);
												}
											}
										}
									}
								}
								else {
									// This branch is the same as the symmetric one, except there
									// are no mirror updates.
									ArrayList verticesAll = new ArrayList();
									for (int i = 0; i < transVertices.Count; i++) {
										Vertex v = transVertices[i] as Vertex;
										if (unit.component.vertexSubdivisionInfos[v.vertexIndexInArray].assigned && unit.component.vertexSubdivisionInfosTopParentVertexIndex[v.vertexIndexInArray] != -1) {
											Vertex parentV = Vertex.GetTopSubParentVertex(v);
											Vector3 parentPos1 = parentV.component.ar_VertexGeometryInfos[parentV.vertexIndexInArray].vPos_XXX;
											if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && unit.edgeConstraintInfos[i] != null && unit.edgeConstraintInfos[i].isValid)
												parentPos1 = unit.edgeConstraintInfos[i].vPos;
											float sx = (1f + (float)parentV.weight*vScale.X);
											float sy = (1f + (float)parentV.weight*vScale.Y);
											float sz = (1f + (float)parentV.weight*vScale.Z);
											Matrix matScale = Matrix.Scaling(sx, sy, sz);
											Matrix matScaleInv = Matrix.Scaling(1f/sx, 1f/sy, 1f/sz);
											Matrix mat_scale1 = mat_frame2global * matScale * mat_global2frame;
											Matrix mat_scale2 = mat_frame2global * matScaleInv * mat_global2frame;
											Vector3 vPos = Vector3.TransformCoordinate(parentPos1, mat_scale1);
											if (!float.IsNaN(vPos.X) && !float.IsInfinity(vPos.X) && !float.IsNaN(vPos.Y) && !float.IsInfinity(vPos.Y) && !float.IsNaN(vPos.Z) && !float.IsInfinity(vPos.Z)
												&& Math.Abs(vPos.X) < smallerThanValue && Math.Abs(vPos.Y) < smallerThanValue && Math.Abs(vPos.Z) < smallerThanValue) {
												if (Math.Abs(vPos.X) > biggerThanValue || Math.Abs(vPos.Y) > biggerThanValue || Math.Abs(vPos.Z) > biggerThanValue) {
													if (object.ReferenceEquals(transVertices, unit.vertices))
														verticesAll.Add(parentV);
													Vector3 moveDir = vPos - parentPos1;
													if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && unit.edgeConstraintInfos[i] == null) {
														transformManager.FindClosestEdge(parentV, moveDir, out Vector3 edgePt, out Vector3 edgeDir);
														unit.edgeConstraintInfos[i] = new SelectionUnit.EdgeConstraintInfo(parentV.component.ar_VertexGeometryInfos[parentV.vertexIndexInArray].vPos_XXX, edgePt, edgeDir);
													}
													if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && unit.edgeConstraintInfos[i] != null && unit.edgeConstraintInfos[i].isValid)
														My3DUtil.GetNeareastPointOnLineTangent(vPos, unit.edgeConstraintInfos[i].edgePt, unit.edgeConstraintInfos[i].edgeDir, ref vPos);

													Util.TransformVertexNormals(parentV, mat_scale2);
													parentV.component.ar_VertexGeometryInfos[parentV.vertexIndexInArray].vPos_XXX = vPos;
													if (transformManager.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject) {
														Vector3 vvPos = BaseVertex.ComputeWorldPosition(parentV);
														Vector2 ptScreen = ((AbstractGraphicWindow)transformManager.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(vvPos);
														Vector3 ptClickPointInWorldSpace = new Vector3();
														Vector3 directionInWorldSpace = new Vector3();
														((AbstractGraphicWindow)transformManager.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(ptScreen.X, ptScreen.Y, out ptClickPointInWorldSpace, out directionInWorldSpace);
														if (transformManager.modelDesigner.UseVertexNormalForRetopSnappingOnTransform) {
															BaseVertex.GetRetopProjectInfo(parentV, out ptClickPointInWorldSpace, out directionInWorldSpace);
														}
														if (transformManager.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(ptClickPointInWorldSpace, directionInWorldSpace, out Vector3 ptPosRetop)) {
															parentV.component.ar_VertexGeometryInfos[parentV.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(ptPosRetop, matTransform);
														}
													}
													if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && unit.edgeConstraintInfos[i] != null)
														unit.edgeConstraintInfos[i].vPos = parentV.component.ar_VertexGeometryInfos[parentV.vertexIndexInArray].vPos_XXX;
												}
											}
										}
									}
								}
								// Position writes for all vertices come first; then the base mesh
								// is re-smoothed, and only flagged vertices get their normals and
								// sub-mesh positions refreshed.
								Util.SmoothSubdivisionComponent(unit.component.baseMeshComponent, false);
								ArrayList verticesUpdate_Base = new ArrayList();
								foreach (Vertex v in unit.component.baseMeshComponent.ar_Vertexs) {
									// The flag is read on each vertex's own component, cast to
									// Component, so that base-mesh vertices use the base mesh's
									// flags.
									if (((Component)v.component).vertexSubdivisionInfosTransformFlag[v.vertexIndexInArray])
										verticesUpdate_Base.Add(v);
								}
								unit.component.baseMeshComponent.UpdateNormals(verticesUpdate_Base);

								ArrayList verticesUpdate = new ArrayList();
								foreach (Vertex v in unit.component.ar_Vertexs) {
									if (unit.component.vertexSubdivisionInfosTransformFlag[v.vertexIndexInArray])
										verticesUpdate.Add(v);
								}
								// Sub-mesh positions are recomputed from the moved base mesh
								// before its normals are updated.
								unit.component.UpdateMeshVerticesPositions(verticesUpdate);
								unit.component.UpdateNormals(verticesUpdate);
							}
							else {
								// Iso
								ArrayList vee = null;
								// Pass 0 scales the iso vertices' refVPos reference positions
								// only. Pass 1 scales the real geometry, either verticesSymmetryA
								// under symmetry or unit.vertices.
								for (int vec = 0; vec < 2; vec++) {
									if (vec == 0)
										vee = unit.verticesIso;
									else
										vee = (this.transformManager.modelDesigner.IsSymmetryFlagOn && unit.component.symmetryAxis != -1) ? unit.verticesSymmetryA : unit.vertices;

									// Edge constraints apply only to pass 1 and are built the
									// first time it runs with none present.
									if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos == null && vec == 1) {
										// If the cursor has moved less than
										// MinMouseMoveDirectionSensing on both screen axes, the
										// whole method returns here. Pass 0 iso changes for this
										// unit are already applied, but later units, the normal
										// restore and the tweak tracer update are all skipped for
										// this call.
										if (Math.Abs(((AbstractGraphicWindow)transformManager.graphicWindow).selectedPresentTarget.cursorClerk.XMovedAbs) < MinMouseMoveDirectionSensing && Math.Abs(((AbstractGraphicWindow)transformManager.graphicWindow).selectedPresentTarget.cursorClerk.YMovedAbs) < MinMouseMoveDirectionSensing)
											return;
										unit.BuildEdgeConstraintInfo(vee.Count);
									}

									// The symmetric pass follows the same per-vertex steps as the
									// subdivided symmetric branch, but it moves the selected
									// vertex itself rather than a base-mesh parent.
									if (vec == 1 && this.transformManager.modelDesigner.IsSymmetryFlagOn && unit.component.symmetryAxis != -1) {
										for (int i = 0; i < vee.Count; i++) {
											Vertex v = vee[i] as Vertex;
											Vector3 parentPos1 = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
											if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && vec == 1 && unit.edgeConstraintInfos[i] != null && unit.edgeConstraintInfos[i].isValid)
												parentPos1 = unit.edgeConstraintInfos[i].vPos;
											float sx = (1f + (float)v.weight*vScale.X);
											float sy = (1f + (float)v.weight*vScale.Y);
											float sz = (1f + (float)v.weight*vScale.Z);
											Matrix matScale = Matrix.Scaling(sx, sy, sz);
											Matrix matScaleInv = Matrix.Scaling(1f/sx, 1f/sy, 1f/sz);
											Matrix mat_scale1 = mat_frame2global * matScale * transformManager.MatTransform * matTransform;
											Matrix mat_scale2 = mat_frame2global * matScaleInv * transformManager.MatTransform * matTransform;
											Vector3 vPos = Vector3.TransformCoordinate(parentPos1, mat_scale1);
											if (!float.IsNaN(vPos.X) && !float.IsInfinity(vPos.X) && !float.IsNaN(vPos.Y) && !float.IsInfinity(vPos.Y) && !float.IsNaN(vPos.Z) && !float.IsInfinity(vPos.Z)
												&& Math.Abs(vPos.X) < smallerThanValue && Math.Abs(vPos.Y) < smallerThanValue && Math.Abs(vPos.Z) < smallerThanValue) {
												if (Math.Abs(vPos.X) > biggerThanValue || Math.Abs(vPos.Y) > biggerThanValue || Math.Abs(vPos.Z) > biggerThanValue) {
													Vector3 moveDir = vPos - parentPos1;
													if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && vec == 1 && unit.edgeConstraintInfos[i] == null) {
														transformManager.FindClosestEdge(v, moveDir, out Vector3 edgePt, out Vector3 edgeDir);
														unit.edgeConstraintInfos[i] = new SelectionUnit.EdgeConstraintInfo(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, edgePt, edgeDir);
													}
													if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && vec == 1 && unit.edgeConstraintInfos[i] != null && unit.edgeConstraintInfos[i].isValid)
														My3DUtil.GetNeareastPointOnLineTangent(vPos, unit.edgeConstraintInfos[i].edgePt, unit.edgeConstraintInfos[i].edgeDir, ref vPos);
													Util.TransformVertexNormals(v, mat_scale2);
													v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = vPos;
													if (transformManager.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject) {
														Vector3 vvPos = BaseVertex.ComputeWorldPosition(v);
														Vector2 ptScreen = ((AbstractGraphicWindow)transformManager.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(vvPos);
														Vector3 ptClickPointInWorldSpace = new Vector3();
														Vector3 directionInWorldSpace = new Vector3();
														((AbstractGraphicWindow)transformManager.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(ptScreen.X, ptScreen.Y, out ptClickPointInWorldSpace, out directionInWorldSpace);
														if (transformManager.modelDesigner.UseVertexNormalForRetopSnappingOnTransform) {
															BaseVertex.GetRetopProjectInfo(v, out ptClickPointInWorldSpace, out directionInWorldSpace);
														}
														if (transformManager.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(ptClickPointInWorldSpace, directionInWorldSpace, out Vector3 ptPosRetop)) {
															v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(ptPosRetop, matTransform);
														}
													}
													Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
													Util.UpdateSymmetricalVertexTransformedNormal(v);
													if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && vec == 1 && unit.edgeConstraintInfos[i] != null)
														unit.edgeConstraintInfos[i].vPos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
												}
											}
										}
										// When attaching-group UV data exists, the UVs of each
										// moved vertex and of its mirror (if one exists) are
										// updated before the base mesh's UV mappings are
										// refreshed.
										if (unit.vertexAttachingGroupPolyIndexInfos != null) {
											for (int i = 0; i < vee.Count; i++) {
												Vertex v = vee[i] as Vertex;
												Vertex symV = Util.GetSymmetricalVertex(v);
												BaseComponent.UpdateVertexUVAfterTransformed(unit.component.baseMeshComponent, v, unit.vertexAttachingGroupPolyIndexInfos, unit.polygonVertexPostionUVInfos);
												if (symV != null)
													BaseComponent.UpdateVertexUVAfterTransformed(unit.component.baseMeshComponent, symV, unit.vertexAttachingGroupPolyIndexInfos, unit.polygonVertexPostionUVInfos);
											}
											unit.component.baseMeshComponent.UpdateMeshUVMappings();
										}
										// The refresh goes over unit.verticesSymmetry, not the
										// verticesSymmetryA list that was iterated above.
										unit.component.UpdateMeshVerticesPositions(unit.verticesSymmetry);
										unit.component.UpdateNormals(unit.verticesSymmetry);
									}
									else {
										ArrayList verticesAll = new ArrayList();
										for (int i = 0; i < vee.Count; i++) {
											Vertex v = vee[i] as Vertex;
											// Pass 0 starts from the iso reference position. Pass
											// 1 starts from the live geometry position, unless a
											// valid edge constraint supplies one.
											Vector3 parentPos1 = vec == 0 ? v.refVPos.v : v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
											if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && vec == 1 && unit.edgeConstraintInfos[i] != null && unit.edgeConstraintInfos[i].isValid)
												parentPos1 = unit.edgeConstraintInfos[i].vPos;
											float sx = (1f + (float)v.weight*vScale.X);
											float sy = (1f + (float)v.weight*vScale.Y);
											float sz = (1f + (float)v.weight*vScale.Z);
											Matrix matScale = Matrix.Scaling(sx, sy, sz);
											Matrix matScaleInv = Matrix.Scaling(1f/sx, 1f/sy, 1f/sz);
											Matrix mat_scale1 = mat_frame2global * matScale * mat_global2frame;
											Matrix mat_scale2 = mat_frame2global * matScaleInv * mat_global2frame;
											Vector3 vPos = Vector3.TransformCoordinate(parentPos1, mat_scale1);
											Vector3 moveDir = vPos - parentPos1;
											if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && vec == 1 && unit.edgeConstraintInfos[i] == null) {
												transformManager.FindClosestEdge(v, moveDir, out Vector3 edgePt, out Vector3 edgeDir);
												unit.edgeConstraintInfos[i] = new SelectionUnit.EdgeConstraintInfo(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, edgePt, edgeDir);
											}
											// Here the projection onto the edge happens before the
											// range check, so the check applies to the projected
											// point rather than the raw scaled one.
											if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && vec == 1 && unit.edgeConstraintInfos[i] != null && unit.edgeConstraintInfos[i].isValid)
												My3DUtil.GetNeareastPointOnLineTangent(vPos, unit.edgeConstraintInfos[i].edgePt, unit.edgeConstraintInfos[i].edgeDir, ref vPos);
											if (!float.IsNaN(vPos.X) && !float.IsInfinity(vPos.X) && !float.IsNaN(vPos.Y) && !float.IsInfinity(vPos.Y) && !float.IsNaN(vPos.Z) && !float.IsInfinity(vPos.Z)
												&& Math.Abs(vPos.X) < smallerThanValue && Math.Abs(vPos.Y) < smallerThanValue && Math.Abs(vPos.Z) < smallerThanValue) {
												if (Math.Abs(vPos.X) > biggerThanValue || Math.Abs(vPos.Y) > biggerThanValue || Math.Abs(vPos.Z) > biggerThanValue) {
													if (object.ReferenceEquals(vee, unit.vertices))
														verticesAll.Add(v);
													// Pass 0 writes only the reference position and
													// leaves normals alone. Pass 1 writes geometry and
													// transforms normals first.
													if (vec == 0)
														v.refVPos.v = vPos;
													else {
														Util.TransformVertexNormals(v, mat_scale2);
														v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = vPos;
													}
													if (transformManager.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject) {
														Vector3 vvPos = BaseVertex.ComputeWorldPosition(v);
														Vector2 ptScreen = ((AbstractGraphicWindow)transformManager.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(vvPos);
														Vector3 ptClickPointInWorldSpace = new Vector3();
														Vector3 directionInWorldSpace = new Vector3();
														((AbstractGraphicWindow)transformManager.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(ptScreen.X, ptScreen.Y, out ptClickPointInWorldSpace, out directionInWorldSpace);
														if (transformManager.modelDesigner.UseVertexNormalForRetopSnappingOnTransform) {
															BaseVertex.GetRetopProjectInfo(v, out ptClickPointInWorldSpace, out directionInWorldSpace);
														}
														if (transformManager.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(ptClickPointInWorldSpace, directionInWorldSpace, out Vector3 ptPosRetop)) {
															// A retopology hit goes to the same target the pass
															// writes: refVPos in pass 0, geometry in pass 1.
															if (vec == 0)
																v.refVPos.v = Vector3.TransformCoordinate(ptPosRetop, matTransform);
															else
																v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(ptPosRetop, matTransform);
														}
													}
													if (transformManager.EdgeConstraintOn && unit.edgeConstraintInfos != null && vec == 1 && unit.edgeConstraintInfos[i] != null)
														unit.edgeConstraintInfos[i].vPos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
												}
											}
										}
										// Mesh positions, normals and UVs are refreshed only after
										// the geometry pass, since pass 0 changes only reference
										// positions.
										if (vec == 1) {
											unit.component.UpdateMeshVerticesPositions(vee);
											unit.component.UpdateNormals(vee);
											if (unit.vertexAttachingGroupPolyIndexInfos != null) {
												BaseComponent.UpdateVertexUVAfterTransformed(unit.component.baseMeshComponent, vee, unit.vertexAttachingGroupPolyIndexInfos, unit.polygonVertexPostionUVInfos);
												unit.component.baseMeshComponent.UpdateMeshUVMappings();
											}
										}
									}
								}
								// After both passes, the position-to-UV record is taken again from
								// the updated vertices.
								if (unit.vertexAttachingGroupPolyIndexInfos != null) {
									unit.RecordVertexPostionUVInfoRecord();
								}
							}
						}

						// Once every unit is done, each existing selection restores its normals.
						if (vertexSelection != null)
							vertexSelection.RestoreNormals();
						if (edgeSelection != null)
							edgeSelection.RestoreNormals();
						if (polySelection != null)
							polySelection.RestoreNormals();
						// The tweak tracer is updated only in tweak mode, when it is initialized
						// and not in the middle of an action.
						if (transformManager.IsInTweakTransformMode && transformManager.modelDesigner.tweakOp.mouseTracer != null && transformManager.modelDesigner.tweakOp.mouseTracer.initialized && !transformManager.modelDesigner.tweakOp.mouseTracer.PerformingAction) {
							transformManager.modelDesigner.tweakOp.mouseTracer.transformStyle = 2;
							// The tracer's scale compounds multiplicatively with the unweighted
							// factor 1 + vScale on each call. For example, starting at X 1,
							// vScale.X 0.5 gives 1.5, and a following 0.2 gives 1.8.
							transformManager.modelDesigner.tweakOp.mouseTracer.vScale = new Vector3(transformManager.modelDesigner.tweakOp.mouseTracer.vScale.X * (1f + vScale.X), transformManager.modelDesigner.tweakOp.mouseTracer.vScale.Y * (1f + vScale.Y), transformManager.modelDesigner.tweakOp.mouseTracer.vScale.Z * (1f + vScale.Z));
						}
					}
				}
			}
		}
	}
}
