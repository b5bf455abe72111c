/*
 * Rotates the selected vertices of a mesh object by a spin angle about one axis of a rotation
 * frame and writes the results back into the mesh. Each selection unit goes through one of two
 * routes. On a subdivided component, the top-most base-mesh parent vertices are rotated and the
 * smoothed mesh is then rebuilt. Otherwise there is a pass over reference positions, then a pass
 * over the real vertices. Along the way, positions can be held to an edge, snapped onto a
 * retopology reference surface and mirrored across a symmetry axis. After all units are done, the
 * saved normals are restored, and the manipulator and the tweak mouse tracer are updated.
 */
using System;
using System.Windows;
using System.Collections;

using SlimDX;
using SlimDX.Direct3D9;
using SlimDX.DirectInput;

using DevExpress.XtraEditors;
using DevExpress.XtraBars;

using System.Linq;

using System.Windows.Controls;
using System.Windows.Interop;





namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner : IVertexSelector
	{
		public partial class TransformManager
		{
			public partial class SelectionHolder
			{
				/// <summary>
				/// Does nothing at all unless the holder is a mesh object and the list is non-null,
				/// so in that case the normals restore, manipulator and tracer updates at the end
				/// are skipped too. The rotation is built in the frame given by rotationMat, and
				/// spinAxis picks X, Y or Z of that frame.
				/// </summary>
				public void RotateVertexFromInfo(int spinAxis, float spinAngle, Matrix rotationMat,
				CharacterHolder characterHolder, ArrayList selectionUnits)
				{

					// Every element of selectionUnits is cast to SelectionUnit by the foreach, so
					// an element of any other type throws InvalidCastException.
					if (characterHolder.isMeshObject && selectionUnits != null)
					{
						foreach (TransformManager.SelectionUnit aSelectionUnit in selectionUnits)
						{
							// Marks the component as transformed before any vertex moves,
							// including when a later early return leaves this unit only partly
							// processed.
							aSelectionUnit.component.changeFlags.transformed = true;

							Matrix m, iM, niM;
							// SlimDX multiplies row vectors, so v * A * B applies A first. With C
							// the frame's combined matrix and R the rotation frame, m = C⁻¹ takes
							// world points to local space, iM = C·R⁻¹ takes local points into the
							// rotation frame, and niM = R·C⁻¹ takes them back out to local space.
							m = Matrix.Invert(aSelectionUnit.component.frame.CombinedTransformationMatrix);
							iM = aSelectionUnit.component.frame.CombinedTransformationMatrix *
							Matrix.Invert(rotationMat);
							niM = rotationMat * Matrix.Invert(aSelectionUnit.component.frame.CombinedTransformationMatrix);

							int i;

							// The subdivided route transforms the parent vertices of the base
							// mesh, then regenerates the subdivided mesh from them.
							if (aSelectionUnit.component.Subdivided)
							{
								// When symmetry is on and the component has a symmetry axis (not
								// -1), only the verticesSymmetryA list is walked, and each
								// mirrored partner is updated from its vertex.
								System.Collections.ArrayList allVerticesArList = transformManager.modelDesigner.IsSymmetryFlagOn && aSelectionUnit.component.symmetryAxis != -1
									? aSelectionUnit.verticesSymmetryA : aSelectionUnit.vertices;
								// Sets the per-vertex transform flags that are read after the
								// loops to choose which base-mesh and submesh vertices get their
								// normals and positions refreshed, so this call must come before
								// that refresh.
								Util.SetupSubdivisionTransformFlags_SubMeshToBaseMesh(aSelectionUnit.component, allVerticesArList,
								transformManager.modelDesigner.IsSymmetryFlagOn);

								if (transformManager.isSubobjectTransformSlide)
								{
									// In slide mode the whole vertex list is handed to
									// SubobjectsTransformSlide, and the rotation loops below are
									// not run for this unit.
									transformManager.SubobjectsTransformSlide(aSelectionUnit, allVerticesArList);
								}
								else
								{
									// Rotate routine subdivision
									if (transformManager.EdgeConstraintOn && aSelectionUnit.edgeConstraintInfos == null)
									{
										// Creates the per-vertex constraint records, indexed like
										// allVerticesArList, on the first rotation step only. A
										// record stays null until a vertex's first delta is known.
										aSelectionUnit.BuildEdgeConstraintInfo(allVerticesArList.Count);
									}

									if (transformManager.modelDesigner.IsSymmetryFlagOn && aSelectionUnit.component.symmetryAxis != -1)
									{
										for (i = 0; i < allVerticesArList.Count; i++)
										{
											Vertex v = (Vertex)allVerticesArList[i];
											Vertex topMostSymmVtx = null;

											// Only vertices that have subdivision info and a known
											// top parent are processed. The transform is applied
											// to that top-most parent, so several sub vertices
											// that share a parent rotate it once each.
											if (aSelectionUnit.component.vertexSubdivisionInfos[v.vertexIndexInArray].assigned &&
											(aSelectionUnit.component.vertexSubdivisionInfosTopParentVertexIndex[v.vertexIndexInArray] != -1))
											{
												topMostSymmVtx = Vertex.GetTopSubParentVertex(v);

												if (transformManager.isSubobjectTransformSlide)
												{
													if (transformManager.rotationGismo.IsActing
													&& (transformManager.rotationGismo.selectedAxisIndex == 0
													|| transformManager.rotationGismo.selectedAxisIndex == 2)
													&& (aSelectionUnit.arVertexTransformSlideInfo != null)
													&& aSelectionUnit.arVertexTransformSlideInfo.Count == allVerticesArList.Count)
													{
														TransformSlideInfo transformSlideInfo =
														(TransformSlideInfo)aSelectionUnit.arVertexTransformSlideInfo[i];

														if (transformSlideInfo.isValid)
														{
															Vector3 vCenterPos = Vector3.TransformCoordinate(Vector3.Zero, transformManager.matTransformShadow);
															Vector3 vCenterUp = Vector3.TransformNormal(new Vector3(0, 1.0f, 0.0f), transformManager.matTransformShadow);
															Vector3 vUp = Vector3.TransformNormal(new Vector3(0, 1.0f, 0.0f), transformManager.matTransformIni);

															Vector3 vCenterVertexPosIni = transformSlideInfo.vPosIni;
															Vector3 vCenterVertexUp = vUp;

															Vector3 vIntersect = new Vector3(0, 0, 0);

															if (My3DUtil.GetLineIntersectionPointOnPlane(vCenterVertexPosIni, vCenterVertexUp,
															vCenterPos, vCenterUp, ref vIntersect))
															{
																vCenterVertexPosIni = vIntersect + transformSlideInfo.vOffset;

																topMostSymmVtx.component.ar_VertexGeometryInfos[topMostSymmVtx.vertexIndexInArray].
																vPos_XXX = Vector3.TransformCoordinate(vCenterVertexPosIni, m);
															}

															Util.UpdateSymmetricalVertexPosition(topMostSymmVtx,
															topMostSymmVtx.component.ar_VertexGeometryInfos[topMostSymmVtx.vertexIndexInArray].vPos_XXX);
															Util.UpdateSymmetricalVertexTransformedNormal(topMostSymmVtx);
														}
													}
												}
												else
												{
													// The start position is the parent's stored local
													// position, or, when its constraint record is valid,
													// the record's vPos, which the end of the previous
													// step set to the stored position.
													Vector3 pos = topMostSymmVtx.component.ar_VertexGeometryInfos[topMostSymmVtx.vertexIndexInArray].vPos_XXX;

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) &&
													aSelectionUnit.edgeConstraintInfos[i] != null && aSelectionUnit.edgeConstraintInfos[i].isValid)
													{
														pos = aSelectionUnit.edgeConstraintInfos[i].vPos;
													}

													Matrix mSpin = Matrix.Identity;

													// Each vertex's weight scales the angle. For
													// example, weight 0.5 with spinAngle 0.2 rad gives a
													// 0.1 rad spin, and weight 0 leaves the vertex in
													// place. A spinAxis other than 0, 1 or 2 keeps the
													// identity, which makes mTemp = C·R⁻¹·R·C⁻¹ the
													// identity.
													switch (spinAxis)
													{
														case 0:
														mSpin = Matrix.RotationX(topMostSymmVtx.weight * spinAngle);
														break;
														case 1:
														mSpin = Matrix.RotationY(topMostSymmVtx.weight * spinAngle);
														break;
														case 2:
														mSpin = Matrix.RotationZ(topMostSymmVtx.weight * spinAngle);
														break;
													}

													// Because m is C⁻¹, rotationMat * m is the same
													// product as niM, so this equals iM * mSpin * niM:
													// local to rotation frame, spin, then back to local.
													Matrix mTemp = iM * mSpin * rotationMat * m;
													Vector3 transformedvPos = Vector3.TransformCoordinate(pos, mTemp);
													// The delta is used only to pick the constraining
													// edge when the record for this vertex is first
													// created.
													Vector3 delta = transformedvPos - pos;

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) &&
													aSelectionUnit.edgeConstraintInfos[i] == null)
													{
														Vector3 edgeDir;
														Vector3 edgePt;
														// The record keeps the position from before this
														// step's rotation, plus the edge point and direction
														// that FindClosestEdge picked for the motion
														// direction.
														transformManager.FindClosestEdge(topMostSymmVtx, delta, out edgePt, out edgeDir);
														aSelectionUnit.edgeConstraintInfos[i] = new SelectionUnit.EdgeConstraintInfo(
														topMostSymmVtx.component.ar_VertexGeometryInfos[topMostSymmVtx.vertexIndexInArray].vPos_XXX,
														edgePt, edgeDir);
													}

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) &&
													aSelectionUnit.edgeConstraintInfos[i] != null &&
													aSelectionUnit.edgeConstraintInfos[i].isValid)
													{
														// Replaces the rotated position with the point that
														// GetNeareastPointOnLineTangent returns for the line
														// through edgePt along edgeDir.
														My3DUtil.GetNeareastPointOnLineTangent(transformedvPos, aSelectionUnit.edgeConstraintInfos[i].edgePt,
														aSelectionUnit.edgeConstraintInfos[i].edgeDir, ref transformedvPos);
													}

													// Normals get the full rotation in mTemp. The edge
													// projection above and the retopology snap below
													// change only the position.
													Util.TransformVertexNormals(topMostSymmVtx, mTemp);
													topMostSymmVtx.component.ar_VertexGeometryInfos[topMostSymmVtx.vertexIndexInArray].vPos_XXX = transformedvPos;

													if (transformManager.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
													{
														// The retopology snap turns the rotated point into
														// world space and then into a screen point. It casts
														// the cursor ray through that point, or the
														// vertex-normal ray if that option is set, and on a
														// hit stores the hit point back in local space
														// through m.
														Vector3 VPosInWorldSpace = BaseVertex.ComputeWorldPosition(topMostSymmVtx);

														Vector2 ptScreenSpaceVPos = transformManager.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(VPosInWorldSpace);
														Vector3 rayStart = new Vector3();
														Vector3 rayDir = new Vector3();
														transformManager.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(
														ptScreenSpaceVPos.X, ptScreenSpaceVPos.Y, out rayStart, out rayDir);

														if (transformManager.modelDesigner.UseVertexNormalForRetopSnappingOnTransform)
														BaseVertex.GetRetopProjectInfo(topMostSymmVtx, out rayStart, out rayDir);

														Vector3 rayEnd;

														// If nothing is hit, the rotated (and possibly
														// edge-projected) position stays.
														if (transformManager.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(
														rayStart, rayDir, out rayEnd))
														{
															topMostSymmVtx.component.ar_VertexGeometryInfos[topMostSymmVtx.vertexIndexInArray].
															vPos_XXX = Vector3.TransformCoordinate(rayEnd, m);
														}

													}

													// The mirror is updated after the snap, so the
													// partner vertex gets the final position.
													Util.UpdateSymmetricalVertexPosition(topMostSymmVtx,
													topMostSymmVtx.component.ar_VertexGeometryInfos[topMostSymmVtx.vertexIndexInArray].vPos_XXX);
													Util.UpdateSymmetricalVertexTransformedNormal(topMostSymmVtx);

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) &&
													aSelectionUnit.edgeConstraintInfos[i] != null)
													{
														// Stores the final position as the start point for
														// this vertex's next rotation step.
														aSelectionUnit.edgeConstraintInfos[i].vPos =
														topMostSymmVtx.component.ar_VertexGeometryInfos[topMostSymmVtx.vertexIndexInArray].vPos_XXX;
													}

												}
											}
										}
									}
									else
									{
										for (i = 0; i < allVerticesArList.Count; i++)
										{
											Vertex v = (Vertex)allVerticesArList[i];
											Vertex topMostSymmVtx = null;

											if (aSelectionUnit.component.vertexSubdivisionInfos[v.vertexIndexInArray].assigned &&
											(aSelectionUnit.component.vertexSubdivisionInfosTopParentVertexIndex[v.vertexIndexInArray] != -1))
											{
												// Same steps as the symmetric loop, but the mirrored
												// vertices are not updated.
												topMostSymmVtx = Vertex.GetTopSubParentVertex(v);

												if (transformManager.isSubobjectTransformSlide)
												{
													if (transformManager.rotationGismo.IsActing
													&& (transformManager.rotationGismo.selectedAxisIndex == 0
													|| transformManager.rotationGismo.selectedAxisIndex == 2)
													&& (aSelectionUnit.arVertexTransformSlideInfo != null)
													&& aSelectionUnit.arVertexTransformSlideInfo.Count == allVerticesArList.Count)
													{
														TransformSlideInfo transformSlideInfo =
														(TransformSlideInfo)aSelectionUnit.arVertexTransformSlideInfo[i];

														if (transformSlideInfo.isValid)
														{
															Vector3 vCenterPos = Vector3.TransformCoordinate(Vector3.Zero, transformManager.matTransformShadow);
															Vector3 vCenterUp = Vector3.TransformNormal(new Vector3(0, 1.0f, 0.0f), transformManager.matTransformShadow);
															Vector3 vUp = Vector3.TransformNormal(new Vector3(0, 1.0f, 0.0f), transformManager.matTransformIni);

															Vector3 vCenterVertexPosIni = transformSlideInfo.vPosIni;
															Vector3 vCenterVertexUp = vUp;

															Vector3 vIntersect = new Vector3(0, 0, 0);

															if (My3DUtil.GetLineIntersectionPointOnPlane(vCenterVertexPosIni, vCenterVertexUp,
															vCenterPos, vCenterUp, ref vIntersect))
															{
																vCenterVertexPosIni = vIntersect + transformSlideInfo.vOffset;

																topMostSymmVtx.component.ar_VertexGeometryInfos[topMostSymmVtx.vertexIndexInArray].
																vPos_XXX = Vector3.TransformCoordinate(vCenterVertexPosIni, m);
															}
														}
													}
												}
												else
												{
													Vector3 pos = topMostSymmVtx.component.ar_VertexGeometryInfos[topMostSymmVtx.vertexIndexInArray].vPos_XXX;

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) &&
													aSelectionUnit.edgeConstraintInfos[i] != null && aSelectionUnit.edgeConstraintInfos[i].isValid)
													{
														pos = aSelectionUnit.edgeConstraintInfos[i].vPos;
													}

													Matrix mSpin = Matrix.Identity;

													switch (spinAxis)
													{
														case 0:
														mSpin = Matrix.RotationX(topMostSymmVtx.weight * spinAngle);
														break;
														case 1:
														mSpin = Matrix.RotationY(topMostSymmVtx.weight * spinAngle);
														break;
														case 2:
														mSpin = Matrix.RotationZ(topMostSymmVtx.weight * spinAngle);
														break;
													}

													// mTemp here is the same matrix as iM * mSpin *
													// rotationMat * m in the symmetric loop.
													Matrix mTemp = iM * mSpin * niM;
													Vector3 transformedvPos = Vector3.TransformCoordinate(pos, mTemp);
													Vector3 delta = transformedvPos - pos;

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) &&
													aSelectionUnit.edgeConstraintInfos[i] == null)
													{
														Vector3 edgeDir;
														Vector3 edgePt;

														transformManager.FindClosestEdge(topMostSymmVtx, delta, out edgePt, out edgeDir);

														aSelectionUnit.edgeConstraintInfos[i] = new SelectionUnit.EdgeConstraintInfo(
														topMostSymmVtx.component.ar_VertexGeometryInfos[topMostSymmVtx.vertexIndexInArray].vPos_XXX,
														edgePt, edgeDir);
													}

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) &&
													aSelectionUnit.edgeConstraintInfos[i] != null &&
													aSelectionUnit.edgeConstraintInfos[i].isValid)
													{
														My3DUtil.GetNeareastPointOnLineTangent(transformedvPos, aSelectionUnit.edgeConstraintInfos[i].edgePt,
														aSelectionUnit.edgeConstraintInfos[i].edgeDir, ref transformedvPos);
													}

													Util.TransformVertexNormals(topMostSymmVtx, mTemp);
													topMostSymmVtx.component.ar_VertexGeometryInfos[topMostSymmVtx.vertexIndexInArray].vPos_XXX = transformedvPos;

													//Retopo Specific
													if (transformManager.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
													{
														Vector3 VPosInWorldSpace = BaseVertex.ComputeWorldPosition(topMostSymmVtx);

														Vector2 ptScreenSpaceVPos = transformManager.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.
															GetScreenPtFromWorldSpacePt(VPosInWorldSpace);
														Vector3 rayStart = new Vector3();
														Vector3 rayDir = new Vector3();
														transformManager.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(
														ptScreenSpaceVPos.X, ptScreenSpaceVPos.Y, out rayStart, out rayDir);

														if (transformManager.modelDesigner.UseVertexNormalForRetopSnappingOnTransform)
														BaseVertex.GetRetopProjectInfo(topMostSymmVtx, out rayStart, out rayDir);

														Vector3 rayEnd;

														if (transformManager.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(
														rayStart, rayDir, out rayEnd))
														{
															topMostSymmVtx.component.ar_VertexGeometryInfos[topMostSymmVtx.vertexIndexInArray].
															vPos_XXX = Vector3.TransformCoordinate(rayEnd, m);
														}

													}

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) &&
													aSelectionUnit.edgeConstraintInfos[i] != null)
													{
														aSelectionUnit.edgeConstraintInfos[i].vPos =
														topMostSymmVtx.component.ar_VertexGeometryInfos[topMostSymmVtx.vertexIndexInArray].vPos_XXX;
													}

												}
											}
										}
									}
								}

								// Rebuilds the smoothed mesh from the base mesh only after every
								// parent has moved. Then the flags set at the start pick the
								// vertices whose normals and positions are refreshed.
								Util.SmoothSubdivisionComponent(aSelectionUnit.component.baseMeshComponent, false);

								ArrayList arBaseMeshVertexToBeUpdated = new ArrayList();
								// Base-mesh flags are read from each vertex's own component array,
								// while the submesh flags below come from the selection unit's
								// component.
								foreach (Vertex v in aSelectionUnit.component.baseMeshComponent.ar_Vertexs)
								{
									if (v.component.vertexSubdivisionInfosTransformFlag[v.vertexIndexInArray])
									{
										arBaseMeshVertexToBeUpdated.Add(v);
									}
								}
								aSelectionUnit.component.baseMeshComponent.UpdateNormals(arBaseMeshVertexToBeUpdated);

								ArrayList arSubMeshVertexToBeUpdated = new ArrayList();
								foreach (Vertex v in aSelectionUnit.component.ar_Vertexs)
								{
									if (aSelectionUnit.component.vertexSubdivisionInfosTransformFlag[v.vertexIndexInArray])
									{
										arSubMeshVertexToBeUpdated.Add(v);
									}
								}
								// Submesh positions are refreshed before its normals, so the
								// normals use the new positions.
								aSelectionUnit.component.UpdateMeshVerticesPositions(arSubMeshVertexToBeUpdated);
								aSelectionUnit.component.UpdateNormals(arSubMeshVertexToBeUpdated);
							}
							else
							{
								// Pass 0 rotates the reference positions of verticesIso. Pass 1
								// rotates the real vertices and refreshes the mesh, UVs and
								// constraints.
								for (int isIndex = 0; isIndex < 2; isIndex++)
								{
									// Slide mode has no reference-position pass.
									if (isIndex == 0 && transformManager.isSubobjectTransformSlide)
									{
										continue;
									}

									System.Collections.ArrayList allVerticesArList = null;

									if (isIndex == 0)
									{
										allVerticesArList = aSelectionUnit.verticesIso;
									}
									else
									{
										allVerticesArList =
										transformManager.modelDesigner.IsSymmetryFlagOn && aSelectionUnit.component.symmetryAxis != -1
										? aSelectionUnit.verticesSymmetryA : aSelectionUnit.vertices;
									}

									// In slide mode, pass 1 hands the list to
									// SubobjectsTransformSlide, then refreshes positions, normals
									// and UVs itself.
									if (isIndex == 1 && transformManager.isSubobjectTransformSlide)//i.e, is not subdivided
									{
										transformManager.SubobjectsTransformSlide(aSelectionUnit, allVerticesArList);

										if (transformManager.modelDesigner.IsSymmetryFlagOn && aSelectionUnit.component.symmetryAxis != -1)
										{
											// UVs are refreshed for each vertex and also for its
											// mirror partner, and after that the mesh UV mappings
											// are rebuilt once.
											if (aSelectionUnit.vertexAttachingGroupPolyIndexInfos != null)
											{
												// Just UpdateVertexUV will mess up UV shared by two signle points(middle points on the top symmetrical axis
												for (int j = 0; j < allVerticesArList.Count; j++)
												{
													Vertex v = (Vertex)allVerticesArList[j];
													Vertex symmVtx = Util.GetSymmetricalVertex(v);

													BaseComponent.UpdateVertexUVAfterTransformed(aSelectionUnit.component.baseMeshComponent, v, aSelectionUnit.vertexAttachingGroupPolyIndexInfos, aSelectionUnit.polygonVertexPostionUVInfos);

													if (symmVtx != null)
													{
														BaseComponent.UpdateVertexUVAfterTransformed(aSelectionUnit.component.baseMeshComponent, symmVtx, aSelectionUnit.vertexAttachingGroupPolyIndexInfos, aSelectionUnit.polygonVertexPostionUVInfos);
													}
												}

												aSelectionUnit.component.baseMeshComponent.UpdateMeshUVMappings();
											}

											// Positions and normals are refreshed for
											// verticesSymmetry, which is a different list from the
											// verticesSymmetryA list passed to the slide.
											aSelectionUnit.component.UpdateMeshVerticesPositions(aSelectionUnit.verticesSymmetry);
											aSelectionUnit.component.UpdateNormals(aSelectionUnit.verticesSymmetry);
										}
										else
										{
											aSelectionUnit.component.UpdateMeshVerticesPositions(allVerticesArList);
											aSelectionUnit.component.UpdateNormals(allVerticesArList);

											if (aSelectionUnit.vertexAttachingGroupPolyIndexInfos != null)
											{
												BaseComponent.UpdateVertexUVAfterTransformed(aSelectionUnit.component.baseMeshComponent, allVerticesArList,
												aSelectionUnit.vertexAttachingGroupPolyIndexInfos, aSelectionUnit.polygonVertexPostionUVInfos);
												aSelectionUnit.component.baseMeshComponent.UpdateMeshUVMappings();
											}
										}
									}
									else
									{
										// Rotate routine
										if (transformManager.EdgeConstraintOn &&
										aSelectionUnit.edgeConstraintInfos == null && isIndex == 1)
										{
											// Until the cursor has moved at least
											// MinMouseMoveDirectionSensing on X or Y, no records
											// are made. The return leaves the whole method, so the
											// units after this one, the normals restore, the
											// manipulator and the tracer are all skipped for this
											// call, while pass 0 has already moved this unit's
											// reference positions.
											if (System.Math.Abs(transformManager.graphicWindow.selectedPresentTarget.cursorClerk.XMovedAbs) <
											ModelDesigner.MinMouseMoveDirectionSensing && System.Math.Abs(transformManager.graphicWindow.selectedPresentTarget.cursorClerk.YMovedAbs) <
											ModelDesigner.MinMouseMoveDirectionSensing)
											{
												return;
											}

											aSelectionUnit.BuildEdgeConstraintInfo(allVerticesArList.Count);
										}

										// The symmetric loop runs only in pass 1, so pass 0 always
										// takes the other loop.
										if (isIndex == 1 && transformManager.modelDesigner.IsSymmetryFlagOn && aSelectionUnit.component.symmetryAxis != -1)
										{
											for (i = 0; i < allVerticesArList.Count; i++)
											{
												Vertex v = (Vertex)allVerticesArList[i];
												//Second round will mess up pos-rotation as one syymetry vtx pos will be already transformed on first round
												//even for not symmetrical residing vertices, they also belong to relevant symmetrical vertex transformation group
												//so it is fine to not discriminate the case
												if (transformManager.isSubobjectTransformSlide)
												{
													if (transformManager.rotationGismo.IsActing
													&& (transformManager.rotationGismo.selectedAxisIndex == 0
													|| transformManager.rotationGismo.selectedAxisIndex == 2)
													&& (aSelectionUnit.arVertexTransformSlideInfo != null)
													&& aSelectionUnit.arVertexTransformSlideInfo.Count == allVerticesArList.Count)
													{
														TransformSlideInfo transformSlideInfo =
														(TransformSlideInfo)aSelectionUnit.arVertexTransformSlideInfo[i];

														if (transformSlideInfo.isValid)
														{
															Vector3 vCenterPos = Vector3.TransformCoordinate(Vector3.Zero, transformManager.matTransformShadow);
															Vector3 vCenterUp = Vector3.TransformNormal(new Vector3(0, 1.0f, 0.0f), transformManager.matTransformShadow);
															Vector3 vUp = Vector3.TransformNormal(new Vector3(0, 1.0f, 0.0f), transformManager.matTransformIni);

															Vector3 vCenterVertexPosIni = transformSlideInfo.vPosIni;
															Vector3 vCenterVertexUp = vUp;

															Vector3 vIntersect = new Vector3(0, 0, 0);

															if (My3DUtil.GetLineIntersectionPointOnPlane(vCenterVertexPosIni, vCenterVertexUp,
															vCenterPos, vCenterUp, ref vIntersect))
															{
																vCenterVertexPosIni = vIntersect + transformSlideInfo.vOffset;

																v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].
																vPos_XXX = Vector3.TransformCoordinate(vCenterVertexPosIni, m);
															}

															Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
															Util.UpdateSymmetricalVertexTransformedNormal(v);
														}
													}
												}
												else
												{
													// Same rotate, constrain, snap and mirror steps as
													// the subdivided symmetric loop, but applied to each
													// selected vertex itself.
													Vector3 pos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) && isIndex == 1 &&
													aSelectionUnit.edgeConstraintInfos[i] != null && aSelectionUnit.edgeConstraintInfos[i].isValid)
													{
														pos = aSelectionUnit.edgeConstraintInfos[i].vPos;
													}

													Matrix mSpin = Matrix.Identity;

													switch (spinAxis)
													{
														case 0:
														mSpin = Matrix.RotationX(v.weight * spinAngle);
														break;
														case 1:
														mSpin = Matrix.RotationY(v.weight * spinAngle);
														break;
														case 2:
														mSpin = Matrix.RotationZ(v.weight * spinAngle);
														break;
													}

													// Equal to iM * mSpin * niM, as rotationMat * m is
													// niM.
													Matrix mTemp = iM * mSpin * rotationMat * m;
													Vector3 transformedvPos = Vector3.TransformCoordinate(pos, mTemp);
													Vector3 delta = transformedvPos - pos;

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) &&
													isIndex == 1 && aSelectionUnit.edgeConstraintInfos[i] == null)
													{
														Vector3 edgeDir;
														Vector3 edgePt;

														transformManager.FindClosestEdge(v, delta, out edgePt, out edgeDir);

														aSelectionUnit.edgeConstraintInfos[i] = new SelectionUnit.EdgeConstraintInfo(
														v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, edgePt, edgeDir);
													}

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) &&
													isIndex == 1 && aSelectionUnit.edgeConstraintInfos[i] != null &&
													aSelectionUnit.edgeConstraintInfos[i].isValid)
													{
														My3DUtil.GetNeareastPointOnLineTangent(transformedvPos, aSelectionUnit.edgeConstraintInfos[i].edgePt,
														aSelectionUnit.edgeConstraintInfos[i].edgeDir, ref transformedvPos);
													}

													Util.TransformVertexNormals(v, mTemp);
													v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = transformedvPos;

													if (transformManager.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
													{
														Vector3 VPosInWorldSpace = BaseVertex.ComputeWorldPosition(v);

														Vector2 ptScreenSpaceVPos = transformManager.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(VPosInWorldSpace);
														Vector3 rayStart = new Vector3();
														Vector3 rayDir = new Vector3();
														transformManager.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(
														ptScreenSpaceVPos.X, ptScreenSpaceVPos.Y, out rayStart, out rayDir);

														if (transformManager.modelDesigner.UseVertexNormalForRetopSnappingOnTransform)
														BaseVertex.GetRetopProjectInfo(v, out rayStart, out rayDir);

														Vector3 rayEnd;
														if (transformManager.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(
														rayStart, rayDir, out rayEnd))
														{
															v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].
															vPos_XXX = Vector3.TransformCoordinate(rayEnd, m);
														}
													}
													// The mirror is updated after the snap, so the
													// partner gets the snapped position.
													Util.UpdateSymmetricalVertexPosition(v, v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
													Util.UpdateSymmetricalVertexTransformedNormal(v);

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) &&
													isIndex == 1 && aSelectionUnit.edgeConstraintInfos[i] != null)
													{
														aSelectionUnit.edgeConstraintInfos[i].vPos =
														v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
													}
												}
											}

											// The existing comment above gives the reason for
											// walking each vertex and its partner instead of
											// refreshing the whole list in one call.
											if (aSelectionUnit.vertexAttachingGroupPolyIndexInfos != null)
											{
												// Just UpdateVertexUV will mess up UV shared by two signle points(middle points on the top symmetrical axis
												for (int j = 0; j < allVerticesArList.Count; j++)
												{
													Vertex v = (Vertex)allVerticesArList[j];
													Vertex symmVtx = Util.GetSymmetricalVertex(v);

													BaseComponent.UpdateVertexUVAfterTransformed(aSelectionUnit.component.baseMeshComponent, v, aSelectionUnit.vertexAttachingGroupPolyIndexInfos, aSelectionUnit.polygonVertexPostionUVInfos);

													if (symmVtx != null)
													{
														BaseComponent.UpdateVertexUVAfterTransformed(aSelectionUnit.component.baseMeshComponent, symmVtx, aSelectionUnit.vertexAttachingGroupPolyIndexInfos, aSelectionUnit.polygonVertexPostionUVInfos);
													}
												}

												aSelectionUnit.component.baseMeshComponent.UpdateMeshUVMappings();
											}

											// verticesSymmetry is refreshed, not the
											// verticesSymmetryA list that was rotated above.
											aSelectionUnit.component.UpdateMeshVerticesPositions(aSelectionUnit.verticesSymmetry);
											aSelectionUnit.component.UpdateNormals(aSelectionUnit.verticesSymmetry);
										}
										else
										{
											// Used by pass 0 for every unit, and by pass 1 when
											// symmetry is off or the component has no symmetry
											// axis.
											for (i = 0; i < allVerticesArList.Count; i++)
											{
												Vertex v = (Vertex)allVerticesArList[i];

												if (transformManager.isSubobjectTransformSlide)
												{
													if (transformManager.rotationGismo.IsActing
													&& (transformManager.rotationGismo.selectedAxisIndex == 0
													|| transformManager.rotationGismo.selectedAxisIndex == 2)
													&& (aSelectionUnit.arVertexTransformSlideInfo != null)
													&& aSelectionUnit.arVertexTransformSlideInfo.Count == allVerticesArList.Count)
													{
														TransformSlideInfo transformSlideInfo =
														(TransformSlideInfo)aSelectionUnit.arVertexTransformSlideInfo[i];

														if (transformSlideInfo.isValid)
														{
															Vector3 vCenterPos = Vector3.TransformCoordinate(Vector3.Zero, transformManager.matTransformShadow);
															Vector3 vCenterUp = Vector3.TransformNormal(new Vector3(0, 1.0f, 0.0f), transformManager.matTransformShadow);
															Vector3 vUp = Vector3.TransformNormal(new Vector3(0, 1.0f, 0.0f), transformManager.matTransformIni);

															Vector3 vCenterVertexPosIni = transformSlideInfo.vPosIni;
															Vector3 vCenterVertexUp = vUp;

															Vector3 vIntersect = new Vector3(0, 0, 0);

															if (My3DUtil.GetLineIntersectionPointOnPlane(vCenterVertexPosIni, vCenterVertexUp,
															vCenterPos, vCenterUp, ref vIntersect))
															{
																vCenterVertexPosIni = vIntersect + transformSlideInfo.vOffset;

																v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].
																vPos_XXX = Vector3.TransformCoordinate(vCenterVertexPosIni, m);
															}
														}
													}
												}
												else
												{
													Vector3 pos;

													if (isIndex == 0)
													{
														// Pass 0 rotates the vertex's reference position
														// rather than its stored geometry. Normals are not
														// touched in that pass.
														pos = v.refVPos.v;
													}
													else
													{
														pos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
													}

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) && isIndex == 1 &&
													aSelectionUnit.edgeConstraintInfos[i] != null && aSelectionUnit.edgeConstraintInfos[i].isValid)
													{
														pos = aSelectionUnit.edgeConstraintInfos[i].vPos;
													}

													Matrix mSpin = Matrix.Identity;

													switch (spinAxis)
													{
														case 0:
														mSpin = Matrix.RotationX(v.weight * spinAngle);
														break;
														case 1:
														mSpin = Matrix.RotationY(v.weight * spinAngle);
														break;
														case 2:
														mSpin = Matrix.RotationZ(v.weight * spinAngle);
														break;
													}

													Matrix mTemp = iM * mSpin * niM;
													Vector3 transformedvPos = Vector3.TransformCoordinate(pos, mTemp);
													Vector3 delta = transformedvPos - pos;

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) &&
													isIndex == 1 && aSelectionUnit.edgeConstraintInfos[i] == null)
													{
														Vector3 edgeDir;
														Vector3 edgePt;

														transformManager.FindClosestEdge(v, delta, out edgePt, out edgeDir);

														aSelectionUnit.edgeConstraintInfos[i] = new SelectionUnit.EdgeConstraintInfo(
														v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, edgePt, edgeDir);
													}

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) &&
													isIndex == 1 && aSelectionUnit.edgeConstraintInfos[i] != null &&
													aSelectionUnit.edgeConstraintInfos[i].isValid)
													{
														My3DUtil.GetNeareastPointOnLineTangent(transformedvPos, aSelectionUnit.edgeConstraintInfos[i].edgePt,
														aSelectionUnit.edgeConstraintInfos[i].edgeDir, ref transformedvPos);
													}

													// Pass 0 writes back to the reference position. Pass
													// 1 also transforms the normals and stores the
													// geometry position.
													if (isIndex == 0)
													{
														v.refVPos.v = transformedvPos;
													}
													else
													{
														Util.TransformVertexNormals(v, mTemp);
														v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = transformedvPos;
													}

													if (transformManager.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
													{
														// A reference position is not in the geometry array,
														// so its world position comes from the frame's
														// combined matrix directly, and a snap hit is
														// written back to the reference position.
														Vector3 VPosInWorldSpace = isIndex == 0
															? Vector3.TransformCoordinate(v.refVPos.v, aSelectionUnit.component.frame.CombinedTransformationMatrix)
															: BaseVertex.ComputeWorldPosition(v);

														Vector2 ptScreenSpaceVPos = transformManager.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(VPosInWorldSpace);
														Vector3 rayStart = new Vector3();
														Vector3 rayDir = new Vector3();
														transformManager.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(
														ptScreenSpaceVPos.X, ptScreenSpaceVPos.Y, out rayStart, out rayDir);

														if (transformManager.modelDesigner.UseVertexNormalForRetopSnappingOnTransform)
														BaseVertex.GetRetopProjectInfo(v, out rayStart, out rayDir);

														Vector3 rayEnd;
														if (transformManager.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(
														rayStart, rayDir, out rayEnd))
														{
															if (isIndex == 0)
															{
																v.refVPos.v = Vector3.TransformCoordinate(rayEnd, m);
															}
															else
															{
																v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].
																vPos_XXX = Vector3.TransformCoordinate(rayEnd, m);
															}

														}
													}

													if (transformManager.EdgeConstraintOn && (aSelectionUnit.edgeConstraintInfos != null) &&
													isIndex == 1 && aSelectionUnit.edgeConstraintInfos[i] != null)
													{
														aSelectionUnit.edgeConstraintInfos[i].vPos =
														v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
													}
												}
											}

											// The mesh, normals and UVs are refreshed only after
											// pass 1. Pass 0 changes only reference positions.
											if (isIndex == 1)
											{
												aSelectionUnit.component.UpdateMeshVerticesPositions(allVerticesArList);
												aSelectionUnit.component.UpdateNormals(allVerticesArList);

												if (aSelectionUnit.vertexAttachingGroupPolyIndexInfos != null)
												{
													BaseComponent.UpdateVertexUVAfterTransformed(aSelectionUnit.component.baseMeshComponent, allVerticesArList, aSelectionUnit.vertexAttachingGroupPolyIndexInfos,
													aSelectionUnit.polygonVertexPostionUVInfos);
													aSelectionUnit.component.baseMeshComponent.UpdateMeshUVMappings();
												}
											}
										}

									}
								}

								// Records the vertex position and UV state after both passes. This
								// happens only on the non-subdivided route.
								if (aSelectionUnit.vertexAttachingGroupPolyIndexInfos != null)
								{
									aSelectionUnit.RecordVertexPostionUVInfoRecord();
								}
							}
						}

						// After every unit has been rotated, each selection type that exists
						// restores its normals.
						if (vertexSelection != null)
						{
							vertexSelection.RestoreNormals();
						}
						if (edgeSelection != null)
						{
							edgeSelection.RestoreNormals();
						}
						if (polySelection != null)
						{
							polySelection.RestoreNormals();
						}

						// When the manipulator follows the selection, it gets the same axis, angle
						// and frame, and then the manual transform is refreshed from the resulting
						// MatTransform.
						if (transformManager.ManipulatorOrientationGoesWithSelectionInManualMode)
						{
							transformManager.RotateManipulator(spinAxis, spinAngle, rotationMat);
							transformManager.UpdateManualTransform(transformManager.MatTransform);
						}

						// The tracer is updated only in tweak mode, when it exists, is initialized
						// and is not performing an action.
						if (transformManager.IsInTweakTransformMode && transformManager.modelDesigner.tweakOp.mouseTracer != null &&
						transformManager.modelDesigner.tweakOp.mouseTracer.initialized && !transformManager.modelDesigner.tweakOp.mouseTracer.PerformingAction)
						{
							transformManager.modelDesigner.tweakOp.mouseTracer.transformStyle = 1;
							// The angle adds up across calls, for example 0.1 then 0.05 rad gives
							// +0.15. The axis, the style and the rotation frame are overwritten
							// with the latest values.
							transformManager.modelDesigner.tweakOp.mouseTracer.angle += spinAngle;
							transformManager.modelDesigner.tweakOp.mouseTracer.spinAxis = spinAxis;
							transformManager.modelDesigner.tweakOp.mouseTracer.rotationMat = rotationMat;
						}
					}
				}
			}//SelectionHolder
		}// TransformManager
	}// ModelDesigner
}// AnimationDesign
