/*
 * Moves mesh vertices by the lattice cages in latticeDeformContents, writing each result into the
 * vertex's vPos_XXX and keeping its first, undeformed position in vPos_Lattice. For each bound
 * component whose character qualifies, vertices are either evaluated from their stored cell
 * coordinates with evalTrivariate, or, when projAxis is 0, 1 or 2, placed along per-vertex
 * segments from the static PerformLatticeDeform overload and optionally snapped onto retopology or
 * reference surfaces by ray casts. Each result is blended with the rest position by the vertex
 * weight and can be mirrored to the symmetrical vertex. refProcessCount carries shared progress,
 * and the side-thread cancel flag ends each vertex loop early.
 */
namespace LanlaNor.AnimationDesign
{
	using System;
	using System.Collections;
	using SlimDX;
	using LanlaNor;

	public partial class Component : BaseComponent
	{
		/// <summary>
		/// Deforms every vertex listed in each component deform content; the projection path can
		/// also build barycentric binding to the surface hit by the rays when createBinding is set.
		/// Returns without effect when there are no deform contents.
		/// </summary>
		public void PerformLatticeDeform(
			bool checkIfInScene,
			bool respectSymmetry,
			bool SetSymmetricalVertexPosToo,
			int projAxis,
			ArrayList surfaceRefCharacters,
			float offset,
			bool noProjection,
			bool createBinding,
			bool canCheckIfAllLatticePtsAtOriginalPosition,
			ReferenceFloat refProcessCount
		)
		{
			if(latticeDeformContents == null || latticeDeformContents.Count == 0)
			{
				return;
			}

			// Values 0, 1 and 2 choose the projection path below; any other value chooses the
			// trivariate path.
			int latticeToVertLinkAxis = projAxis;

			// The rest-shape shortcut is allowed only when the caller permits it, the designer is
			// in body mode and no lattice point has moved.
			bool isAllLatticePtsAtOriginalPosition =
				(
					canCheckIfAllLatticePtsAtOriginalPosition
					&&
					modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.body
					&&
					Component.IsAllLatticePointsAtOriginalPosition(this)
				);

			// The projection path never uses the shortcut, so the flag is cleared there.
			if(latticeToVertLinkAxis == 0 || latticeToVertLinkAxis == 1 || latticeToVertLinkAxis == 2)
			{
				isAllLatticePtsAtOriginalPosition = false;
			}

			// Grid point counts per axis; there is one cell fewer than points on each axis, which
			// bounds the cell index check below.
			int numX = this.ar_LatticeVertexs.GetLength(0);
			int numY = this.ar_LatticeVertexs.GetLength(1);
			int numZ = this.ar_LatticeVertexs.GetLength(2);

			float dx = 1.0f/(numX - 1);
			float dy = 1.0f/(numY - 1);
			float dz = 1.0f/(numZ - 1);

			foreach(LatticeDeformContent latticeDeformContent in latticeDeformContents)
			{
				foreach(LatticeDeformContent.ComponentLatticeDeformContent cdc in latticeDeformContent.componentDeformContents)
				{
					if(cdc.verts != null)
					{
						// With checkIfInScene, components whose character is not in
						// meshSplineCharacters are skipped.
						if(!checkIfInScene || modelDesigner.meshSplineCharacters.Contains(cdc.component.characterHolder))
						{
							// Only components whose character still holds the component's
							// most-subdivided mesh are deformed.
							if(cdc.component.characterHolder.components.Contains(cdc.component.mostSubDivisionMeshComponent))
							{
								if(cdc.verts.Length == 0)
								{
									continue;
								}

								// symmP or symmN limits deformation to one side of the symmetry
								// axis; both false deforms every vertex.
								bool symmP = false;
								bool symmN = false;

								if(respectSymmetry && modelDesigner.IsSymmetryFlagOn && cdc.component.symmetryAxis > -1)
								{
									// Counts visible vertices in the component that lie off the
									// center line. Example: 5 positive and 3 negative sets symmP,
									// so negative-side vertices are skipped; 3 and 3 sets symmN;
									// if only one side has vertices, neither flag is set.
									int numP = 0;
									int numN = 0;

									foreach(Vertex v in cdc.verts)
									{
										if(LanlaNor.BaseVertex.ContainedInComponent(v) && !LanlaNor.BaseVertex.IsHidden(v))
										{
											if(!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
											{
												if(v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
												{
													numP++;
												}
												else
												{
													numN++;
												}
											}
										}
									}

									if(numP != 0 && numN != 0)
									{
										if(numP > numN)
										{
											symmP = true;
										}
										else
										{
											symmN = true;
										}
									}
								}

								// mat maps lattice-local points into the deformed component's
								// local space (lattice to world, then world to component, in
								// SlimDX row-vector order); matInv maps world points back into
								// lattice space.
								Matrix mat =
								 	this.frame.CombinedTransformationMatrix * Matrix.Invert(cdc.component.frame.CombinedTransformationMatrix);

								Matrix matInv =
									Matrix.Invert(this.frame.CombinedTransformationMatrix);

								if(
									latticeToVertLinkAxis == 0 ||
									latticeToVertLinkAxis == 1 ||
									latticeToVertLinkAxis == 2 
								)
								{
									// Per-vertex record of which vertices received a new position,
									// used after the loop to refresh existing binding data when no
									// new binding is built.
									int[] vertIndices = new int[cdc.verts.Length];
									Vector3[] vertPositions = new Vector3[cdc.verts.Length];
									bool[] vertBindingInfosSet = new bool[cdc.verts.Length];
										
									// Created lazily at the first retopology hit when
									// createBinding is set.
									ComponentBaryBindingInfo cbi = null;

									ArrayList retopMarkingComponents = new ArrayList();

									// The retopology target list is fetched once per component
									// rather than once per vertex.
									if(
										modelDesigner.sceneExplorerControl.RetopoModeEnabled &&
										!AbstractGraphicWindow.IsSideProcessThreadCancelled
									)
									{
										retopMarkingComponents = modelDesigner.sceneExplorerControl.EffectiveRetopoObjects;
									}

									Vector3[] arPos;
									Vector3[] arPosInv;
									float[] arPosFactors;

									// Fills, per vertex and in lattice space, the segment ends
									// arPos and arPosInv and the fraction arPosFactors along the
									// segment.
									Component.PerformLatticeDeform(
										this,
										latticeToVertLinkAxis,
										cdc,
										symmP,
										symmN,
										numX,
										numY,
										numZ,
										refProcessCount,
										out arPos,
										out arPosInv,
										out arPosFactors );

									// For axis 2 the segment ends swap and each fraction is
									// mirrored, so the position is measured from the other end; a
									// fraction of 0.2 becomes 0.8.
									if(projAxis == 2)
									{
										Vector3[] swp = arPos;
										arPos = arPosInv;
										arPosInv = swp;

										for(int s = 0; s < arPosFactors.Length; s++)
										{
											arPosFactors[s] = 1.0f - arPosFactors[s];
										}
									}
								
									for(int i = 0; i < cdc.verts.Length; i++)
									{
										// The counter is shared with other threads, so it is
										// incremented under a lock on the class type; it counts
										// every vertex visited, including ones skipped afterwards.
										if(refProcessCount != null)
										{
											lock(typeof(LanlaNor.AnimationDesign.Component))
											{
												refProcessCount.f++;
											}
										}

										// Cancelling leaves the remaining vertices untouched, but
										// the binding code after the loop still runs.
										if(AbstractGraphicWindow.IsSideProcessThreadCancelled)
										{
											break;
										}

										if(LanlaNor.BaseVertex.ContainedInComponent(cdc.verts[i]) && !LanlaNor.BaseVertex.IsHidden(cdc.verts[i]))
										{
											// Skips vertices on the minority side; center and
											// unassigned vertices are always kept.
											if(symmP && !cdc.component.ar_VertexSymmetryInfos[cdc.verts[i].vertexIndexInArray].symmetryNone && !cdc.component.ar_VertexSymmetryInfos[cdc.verts[i].vertexIndexInArray].symmetryCenter && !cdc.component.ar_VertexSymmetryInfos[cdc.verts[i].vertexIndexInArray].symmetryPositive)
											{
												continue;
											}

											if(symmN && !cdc.component.ar_VertexSymmetryInfos[cdc.verts[i].vertexIndexInArray].symmetryNone && !cdc.component.ar_VertexSymmetryInfos[cdc.verts[i].vertexIndexInArray].symmetryCenter && cdc.component.ar_VertexSymmetryInfos[cdc.verts[i].vertexIndexInArray].symmetryPositive)
											{
												continue;
											}

											// Cell indices must lie in 0..num-2 on every axis;
											// vertices outside the cage keep their position and
											// stay unmarked in vertBindingInfosSet.
											int indexRow = cdc.cellIndicesX[i];
											int indexColumn = cdc.cellIndicesY[i];
											int indexDepth = cdc.cellIndicesZ[i];

											// if cuboid bound check
											if(indexRow > -1 && indexRow < numX-1 && indexColumn > -1 && indexColumn < numY-1 && indexDepth > -1 && indexDepth < numZ-1)
											{
												Vector3 posRef = arPos[i];
												Vector3 posRefInv = arPosInv[i];

												Polygon intersectedPolygon = null;

												bool intersectedPolygonFound = false;
												
												// Casts a ray in world space from posRefInv toward
												// posRef against the retopology objects; once cbi
												// exists its face component is passed to the search
												// as well.
												if(
													modelDesigner.sceneExplorerControl.RetopoModeEnabled &&
													!AbstractGraphicWindow.IsSideProcessThreadCancelled
												)
												{
													ArrayList intersectComponents = retopMarkingComponents;

													Vector3 posRefInvInGlobal =
														Vector3.TransformCoordinate(posRefInv, this.frame.CombinedTransformationMatrix);

													Vector3 normalDirectionTargetG =
														My3DUtil.NormalizeVector3(Vector3.TransformNormal(posRef - posRefInv, this.frame.CombinedTransformationMatrix));

													Vector3 intersectPoint;

													this.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(
														true,
														false,
														false,
														true,
														intersectComponents,
														(CharacterHolder)null,
														cbi == null ? null : (Component)cbi.component_Face,
														(ArrayList)null,
														posRefInvInGlobal,
														normalDirectionTargetG,
														out intersectedPolygon, out intersectPoint,
														(ArrayList)null,
														(ArrayList)null
													);

													if(intersectedPolygon != null)
													{
														// The hit point is pushed by offset along the ray,
														// forward for axis 2 and backward otherwise.
														intersectPoint += ((projAxis == 2) ? 1.0f : -1.0f) * offset * normalDirectionTargetG;

														Vector3 diff = posRef - posRefInv;
														float dist = diff.Length();

														// With noProjection the hit still counts but the
														// ends are kept; otherwise posRefInv moves onto the
														// hit and posRef one segment length further along
														// the ray, preserving the length.
														if(!noProjection)
														{
															posRef = intersectPoint + 1.0f * dist * normalDirectionTargetG;
															posRefInv = intersectPoint - 0.0f * dist * normalDirectionTargetG;

															posRef = Vector3.TransformCoordinate(posRef, matInv);
															posRefInv = Vector3.TransformCoordinate(posRefInv, matInv);
														}

														// Marks the hit so the reference-surface fallback
														// below is skipped.
														intersectedPolygonFound = true;
													}
												}

												// Fallback cast against surfaceRefCharacters, this
												// time starting from posRef.
												if(!intersectedPolygonFound && surfaceRefCharacters != null && surfaceRefCharacters.Count > 0 && !AbstractGraphicWindow.IsSideProcessThreadCancelled)
												{
													ArrayList intersectComponents = surfaceRefCharacters;

													Vector3 posRefG = Vector3.TransformCoordinate(posRef, this.frame.CombinedTransformationMatrix);

													Vector3 normalDirectionTargetG =
														My3DUtil.NormalizeVector3(Vector3.TransformNormal(posRef - posRefInv, this.frame.CombinedTransformationMatrix));

													Polygon surfacePolygon;
													Vector3 surfacePoint;

													this.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(
														false,
														false,
														true,
														intersectComponents,
														(CharacterHolder)null,
														(Component)null,
														posRefG,
														normalDirectionTargetG,
														out surfacePolygon,
														out surfacePoint
													);

													if(surfacePolygon != null)
													{
														Vector3 diff = posRef - posRefInv;
														float dist = diff.Length();

														// Recenters the segment on the surface point with
														// half its length on each side; for length 2 the
														// ends sit 1 unit before and after the hit.
														posRef = surfacePoint + 0.5f * dist * normalDirectionTargetG;
														posRefInv = surfacePoint - 0.5f * dist * normalDirectionTargetG;

														posRef = Vector3.TransformCoordinate(posRef, matInv);
														posRefInv = Vector3.TransformCoordinate(posRefInv, matInv);
													}
												}

												// Gives (1 - f)*posRefInv + f*posRef with f from
												// arPosFactors; f = 0.25 with ends (0,0,0) and
												// (0,0,4) yields (0,0,1).
												float factor = 1.0f - arPosFactors[i];

												Vector3 vPos = factor*posRefInv + (1.0f - factor)*posRef;

												// The first deform stores the current vPos_XXX as
												// the rest position; later calls keep it, so the
												// weighted blend always mixes against the undeformed
												// shape.
												if(
													!cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_LatticeSet
												)
												{
													cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_LatticeSet = true;
													cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_Lattice = cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_XXX;
												}

												// vPosTemp keeps the unweighted component-space
												// result for the binding data.
												Vector3 vPosTemp = vPos = Vector3.TransformCoordinate(vPos, mat);

												vertIndices[i] = cdc.verts[i].vertexIndexInArray;
												vertPositions[i] = vPosTemp;
												vertBindingInfosSet[i] = true;

												Vector3 vertPosGeo = cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_Lattice;

												if(cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_LatticeSet)
												{
													// Weight 1 takes the deformed point, 0 leaves the
													// rest position, 0.5 lands halfway between them.
													vPos = cdc.vertWeights[i]*vPos + (1.0f - cdc.vertWeights[i])*vertPosGeo;
												}

												cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_XXX = vPos;

												// The mirrored vertex gets its rest position stored
												// before UpdateSymmetricalVertexPosition can
												// overwrite its vPos_XXX.
												if(this.modelDesigner.IsSymmetryFlagOn && cdc.component.symmetryAxis > -1)
												{
													LanlaNor.BaseVertex symmVert = LanlaNor.BaseVertex.GetSymmetricalVertex(cdc.verts[i]);

													if(symmVert != null)
													{
														if(!cdc.component.ar_VertexGeometryInfos[symmVert.vertexIndexInArray].vPos_LatticeSet)
														{
															cdc.component.ar_VertexGeometryInfos[symmVert.vertexIndexInArray].vPos_LatticeSet = true;
															cdc.component.ar_VertexGeometryInfos[symmVert.vertexIndexInArray].vPos_Lattice = cdc.component.ar_VertexGeometryInfos[symmVert.vertexIndexInArray].vPos_XXX;
														}

														if(SetSymmetricalVertexPosToo)
														{
															Util.UpdateSymmetricalVertexPosition(cdc.verts[i], cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_XXX);
														}
													}
												}
										
												// Binding needs a retopology hit; hits on a
												// component other than the one cbi was created for
												// add no binding entry.
												if(createBinding)
												{
													if(intersectedPolygon != null)
													{
														if(cbi == null)
														{
															cbi = new ComponentBaryBindingInfo( intersectedPolygon.component, cdc.component );
														}

														if(cbi.component_Face == intersectedPolygon.component)
														{
															// Passes the rest position, the unweighted result in
															// world space, and one minus the vertex weight.
															CreateBaryBindingInfo(
																cdc.verts[i].vertexIndexInArray, 
																intersectedPolygon,
																vertPosGeo,
																Vector3.TransformCoordinate(vPosTemp, cdc.component.frame.CombinedTransformationMatrix),
																1.0f-cdc.vertWeights[i],
																cbi);
														}
													}
												}
											}
										}
									}

									// Completes the binding, installs it on the deformed
									// component, stores the face-side data in the face's base mesh
									// table keyed by that component, and drops its old direction
									// entry.
									if(cbi != null)
									{
										cbi.Complete();
										cdc.component.ar_VertexBaryBindingInfos = cbi.ar_VertexBaryBindingInfos;
										cdc.component.vertexBaryBindingComponent = cbi.component_Face;

										if(cbi.component_Face.baseMeshComponent.tb_FaceBaryBindingInfo == null)
										{
											cbi.component_Face.baseMeshComponent.tb_FaceBaryBindingInfo = new Hashtable();
										}

										cbi.component_Face.baseMeshComponent.tb_FaceBaryBindingInfo[cdc.component] = cbi.ar_FaceBaryBindingInfos;

										if(cbi.component_Face.baseMeshComponent.tb_FaceBaryBindingDirectionInfo != null)
										{
											cbi.component_Face.baseMeshComponent.tb_FaceBaryBindingDirectionInfo.Remove(cdc.component);
										}
									}
									else if(cdc.component.ar_VertexBaryBindingInfos != null && cdc.component.ar_VertexBaryBindingInfos.Length == cdc.component.ar_Vertexs.Length)
									{
										// Without a new binding, a binding array sized to the
										// component's vertices is kept and only vPosOriginal is
										// refreshed to the new unweighted positions.
										for(int i = 0; i < vertIndices.Length; i++)
										{
											if(vertBindingInfosSet[i])
											{
												cdc.component.ar_VertexBaryBindingInfos[vertIndices[i]].vPosOriginal = vertPositions[i];
											}
										}
									}
								}
								else
								{
									// Trivariate path: each vertex's position is evaluated from
									// its stored cell coordinates.
									for(int i = 0; i < cdc.verts.Length; i++)
									{
										if(refProcessCount != null)
										{
											lock(typeof(LanlaNor.AnimationDesign.Component))
											{
												refProcessCount.f++;
											}
										}

										if(AbstractGraphicWindow.IsSideProcessThreadCancelled)
										{
											break;
										}

										if(LanlaNor.BaseVertex.ContainedInComponent(cdc.verts[i]) && !LanlaNor.BaseVertex.IsHidden(cdc.verts[i]))
										{
											if( symmP && !cdc.component.ar_VertexSymmetryInfos[cdc.verts[i].vertexIndexInArray].symmetryNone && !cdc.component.ar_VertexSymmetryInfos[cdc.verts[i].vertexIndexInArray].symmetryCenter && !cdc.component.ar_VertexSymmetryInfos[cdc.verts[i].vertexIndexInArray].symmetryPositive)
											{
												continue;
											}

											if( symmN && !cdc.component.ar_VertexSymmetryInfos[cdc.verts[i].vertexIndexInArray].symmetryNone && !cdc.component.ar_VertexSymmetryInfos[cdc.verts[i].vertexIndexInArray].symmetryCenter && cdc.component.ar_VertexSymmetryInfos[cdc.verts[i].vertexIndexInArray].symmetryPositive)
											{
												continue;
											}

											int indexRow = cdc.cellIndicesX[i];
											int indexColumn = cdc.cellIndicesY[i];
											int indexDepth = cdc.cellIndicesZ[i];

											// if cuboid bound check
											if(indexRow > -1 && indexRow < numX-1 && indexColumn > -1 && indexColumn < numY-1 && indexDepth > -1 && indexDepth < numZ-1)
											{
												Vector3 pos = cdc.cellPositions[i];

												float x = pos.X;
												float y = pos.Y;
												float z = pos.Z;

												Vector3 vPos;
												
												if(isAllLatticePtsAtOriginalPosition)
												{
													// if all lattice points are at the original positions, i.e resting undeformed cuboid,
													// then simply set the already stored vertex position as "original/lattice" vertex position.
													// This prevents wrong setting of lattice to vertex positions due to floating point
													// errors on those cases where the trilinear vertex positions are trivially 
													// the same position without deformation.
													
													if(cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_LatticeSet)
													{	
														// This position is already in component space, so
														// mat is not applied, and the weighted blend below
														// returns it unchanged because both operands are
														// equal.
														vPos = cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_Lattice;
													}
													else
													{
														vPos = cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_XXX;
													}

													if(!cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_LatticeSet)
													{
														cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_LatticeSet = true;
														cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_Lattice = vPos;
													}

													cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_XXX = vPos;
												}
												else
												{
													// The result is in lattice space and is moved into
													// component space by mat below.
													vPos = evalTrivariate(x, y, z, numX, numY, numZ);
											
													// Stores the rest position before vPos_XXX is
													// overwritten, as in the projection path.
													if(!cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_LatticeSet)
													{
														cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_LatticeSet = true;
														cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_Lattice = cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_XXX;
													}

													vPos = Vector3.TransformCoordinate(vPos, mat);
												}

												Vector3 vertPosGeo = cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_Lattice;

												if(cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_LatticeSet)
												{
													vPos = cdc.vertWeights[i]*vPos + (1.0f - cdc.vertWeights[i])*vertPosGeo;
												}

												cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_XXX = vPos;

												// Symmetry is handled the same way as in the
												// projection path.
												if(this.modelDesigner.IsSymmetryFlagOn && cdc.component.symmetryAxis > -1)
												{
													LanlaNor.BaseVertex symmVert =
														LanlaNor.BaseVertex.GetSymmetricalVertex(cdc.verts[i]);

													if(symmVert != null)
													{
														if(!cdc.component.ar_VertexGeometryInfos[symmVert.vertexIndexInArray].vPos_LatticeSet)
														{
															cdc.component.ar_VertexGeometryInfos[symmVert.vertexIndexInArray].vPos_LatticeSet = true;
															cdc.component.ar_VertexGeometryInfos[symmVert.vertexIndexInArray].vPos_Lattice = cdc.component.ar_VertexGeometryInfos[symmVert.vertexIndexInArray].vPos_XXX;
														}

														if(SetSymmetricalVertexPosToo)
														{
															Util.UpdateSymmetricalVertexPosition(cdc.verts[i], cdc.component.ar_VertexGeometryInfos[cdc.verts[i].vertexIndexInArray].vPos_XXX);
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
