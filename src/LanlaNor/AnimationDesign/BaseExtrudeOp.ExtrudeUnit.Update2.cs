/*
 * Runs the per-update and finishing steps of one extrude unit. Update2 rebuilds the extruded
 * segments, can snap inset vertices onto a retopology reference surface, and then pushes the
 * affected vertices into the base mesh or its subdivision mesh. The weld helpers merge the extra
 * vertices kept in each group's weld units, trying ModelUtil first and Util second. The
 * smoothing-group methods recompute vertex smoothing against the window's hard-edge threshold, and
 * RebuildAndUpdateMesh then regenerates the mirrored side, prunes affectedVertices, rebuilds the
 * mesh and re-subdivides. Several methods use Vertex.generalFlag as a scratch mark, setting it in
 * one loop and clearing it in a later one. RecordVertexOriginalPositions keys positions by vertex
 * object, so RestoreVertexOriginalPositions can write them back after indices change.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;



using DevExpress.XtraBars;

namespace LanlaNor.AnimationDesign
{
	public partial class BaseExtrudeOp : BaseModelingOperation
	{
		/// <summary>
		/// 从下面这个function以下只要有关尺寸的参数，有一个change了，就会造成回弹得到的值和回弹之前的值不一样的问题。
		/// 这是System.Single类型计算出现误差的问题。
		/// </summary>
		protected partial class ExtrudeUnit
		{
			/// <summary>
			/// Does nothing unless component.meshNotUpdated is false, and weldPerformed stays false
			/// on that path. Otherwise weldPerformed mirrors the flag from CreateSegmentsNew2, and
			/// the work runs in a fixed order: segment creation, then optional retopology
			/// projection, then the mesh update.
			/// </summary>
			public void Update2(out bool weldPerformed)
			{
				weldPerformed = false;

				if (!component.meshNotUpdated)
				{
					bool weldPerformed2;
					CreateSegmentsNew2(baseExtrudeOp.SegmentUsed, out weldPerformed2);
					if (weldPerformed2)
					{
						weldPerformed = true;
					}

					#region Retopology stuff.

					// Projection runs only for the inset tool while a retopo reference object
					// exists, and only when affectedVertices is non-empty. Normals of those
					// vertices are refreshed before any projection info is read.
					if (baseExtrudeOp.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject && baseExtrudeOp.isInsetTool && affectedVertices != null && affectedVertices.Count > 0)
					{
						component.UpdateNormals(affectedVertices);
						ArrayList createProjectPos = new ArrayList();
						ArrayList createProjectNorm = new ArrayList();
						// The first pass only gathers each vertex's projection origin and
						// direction, index-aligned with affectedVertices. A vertex no longer in
						// the component keeps Vector3.Zero for both. Gathering everything before
						// moving anything keeps the second pass's writes, including mirrored ones,
						// from changing inputs that are still to be read.
						for (int i = 0; i < affectedVertices.Count; i++)
						{
							Vertex vert = (Vertex)affectedVertices[i];
							Vector3 vectorPosIni = Vector3.Zero;
							Vector3 vectorNormIni = Vector3.Zero;
							if (vert.ContainedInComponent())
							{
								vert.GetRetopProjectInfo(out vectorPosIni, out vectorNormIni);
							}
							createProjectPos.Add(vectorPosIni);
							createProjectNorm.Add(vectorNormIni);
						}

						for (int i = 0; i < affectedVertices.Count; i++)
						{
							Vertex vert = (Vertex)affectedVertices[i];
							Vector3 vectorPosIni = (Vector3)createProjectPos[i];
							Vector3 vectorNormIni = (Vector3)createProjectNorm[i];
							if (vert.ContainedInComponent())
							{
								// Skips an off-center vertex whose side holds no selected polygon,
								// so it is moved only through its mirror below. Example: with
								// hasSelectedPositivePoly true and hasSelectedNegativePoly false,
								// the inner test reduces to "vertex is positive", so negative-side
								// vertices are skipped while positive and center vertices are
								// projected.
								if (this.component.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1 && !component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryNone && !component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter
									&& !((!hasSelectedPositivePoly || component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive) && (!hasSelectedNegativePoly || !component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive)))
									continue;

								Polygon retopoPoly;
								Vector3 intersectPos;
								// Casts from the gathered origin along the gathered direction. A
								// null retopoPoly means no hit, and the vertex stays where it is.
								baseExtrudeOp.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(vectorPosIni, vectorNormIni, out retopoPoly, out intersectPos);
								if (retopoPoly != null)
								{
									// The intersection is mapped through the inverse of the
									// frame's combined transform, so vPos_XXX receives a position
									// in the component's own space.
									Vector3 vPos_localSpace = Vector3.TransformCoordinate(intersectPos, Matrix.Invert(component.frame.CombinedTransformationMatrix));
									vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = vPos_localSpace;

									if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
									{
										// Keeps the mirrored vertex in step with the projected
										// one.
										Util.UpdateSymmetricalVertexPosition(vert, vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);
									}
								}
							}
						}
					}

					#endregion Retopology stuff.

					// createNewPoly chooses the update calls. With new polygons, the plain update
					// variants run on a vertex list that may be widened. Otherwise the variants
					// that also clear the normal-customized flag run on affectedVertices as they
					// are.
					if (baseExtrudeOp.createNewPoly)
					{
						ArrayList extrudeAffectedVerts = affectedVertices;
						// For the overlapping style, the update list also takes the eight
						// weld-unit vertex roles of every constructed, unlocked group, plus their
						// mirrors when symmetry is on. This way the mesh update covers them as
						// well.
						if (baseExtrudeOp.IsOverlappingStyle)
						{
							// Doesn't consider retopo tool case in the code.

							ArrayList comb = new ArrayList();

							foreach (Vertex v in affectedVertices)
							{
								comb.Add(v);
							}

							foreach (ExtrudeGroup extrudeGroup in extrudeGroups)
							{
								if (extrudeGroup.constructed && !extrudeGroup.transformLocked)
								{
									if (extrudeGroup.weldUnits != null)
									{
										foreach (WeldUnit wu in extrudeGroup.weldUnits)
										{
											if (wu.vertA.ContainedInComponent()) comb.Add(wu.vertA);
											if (wu.vertB.ContainedInComponent()) comb.Add(wu.vertB);

											if (wu.iniVertA.ContainedInComponent()) comb.Add(wu.iniVertA);
											if (wu.iniVertB.ContainedInComponent()) comb.Add(wu.iniVertB);

											if (wu.iniEdgeVertA.ContainedInComponent()) comb.Add(wu.iniEdgeVertA);
											if (wu.iniEdgeVertB.ContainedInComponent()) comb.Add(wu.iniEdgeVertB);

											if (wu.edgeAVertB.ContainedInComponent()) comb.Add(wu.edgeAVertB);
											if (wu.edgeBVertB.ContainedInComponent()) comb.Add(wu.edgeBVertB);
										}
									}
								}
							}

							if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
							{
								// Mirrors go into a separate list and are appended afterwards,
								// because adding to an ArrayList while enumerating it throws.
								ArrayList symVertArray = new ArrayList();
								foreach (Vertex vert in comb)
								{
									Vertex symVert = vert.GetSymmetricalVertex();
									if (symVert != null)
									{
										symVertArray.Add(symVert);
									}
								}
								foreach (Vertex symVert in symVertArray)
								{
									comb.Add(symVert);
								}
							}

							foreach (Vertex v in affectedVertices)
							{
								comb.Add(v);
							}

							// Deduplicates comb in first-seen order. Every entry is marked, then
							// the first occurrence of each vertex clears its mark and is kept, so
							// later repeats are dropped; affectedVertices is added twice, and a
							// mirror may already be present. Example: comb [a, b, a, c] gives [a,
							// b, c], and all their generalFlag values end false.
							extrudeAffectedVerts = new ArrayList();
							foreach (Vertex v in comb)
							{
								v.generalFlag = true;
							}
							foreach (Vertex v in comb)
							{
								if (v.generalFlag)
								{
									v.generalFlag = false;
									extrudeAffectedVerts.Add(v);
								}
							}
						}

						// The subdivision path needs a non-null, non-empty list. An empty or null
						// list falls through to UpdateAfterDeforming on the base component.
						if (this.component.subdivisionComponent != null && extrudeAffectedVerts != null && extrudeAffectedVerts.Count > 0)
						{
							// 这里是不是只update affected vertices？不是！
							// Create new vert, create new poly 之后，需要整体一次调整subdivision的component的位置。
							Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(component,
								extrudeAffectedVerts, component.modelDesigner.IsSymmetryFlagOn);
						}
						else
						{
							component.UpdateAfterDeforming(extrudeAffectedVerts);
						}
					}
					else
					{
						// Same split as above: the subdivision call needs a non-empty
						// affectedVertices, otherwise the base component is updated directly.
						if (this.component.subdivisionComponent != null && affectedVertices != null && affectedVertices.Count > 0)
						{
							Component.UpdateSubdivisionComponentAfterBaseComponentTransformedAndClearNormalCustomizedFlag(component,
								affectedVertices, component.modelDesigner.IsSymmetryFlagOn);
						}
						else
						{
							component.UpdateAfterDeformingAndClearNormalCustomizedFlag(affectedVertices);
						}
					}
				}
			}

			/// <summary>
			/// When symmetry is on and not blocked, regenerates the mirrored half from the selected
			/// side, passes the offset table to OnRebuildSymmetry, and then prunes affectedVertices
			/// to vertices still in ar_Vertexs. It then rebuilds the mesh and reapplies recorded
			/// smooth-group info, with symmetry counted only for createNewPoly. Finally it
			/// subdivides at the current level, or at subDivisionLevelInWait when no subdivision
			/// component exists yet.
			/// </summary>
			void RebuildAndUpdateMesh(bool rebuildSymmetryBlocked)
			{
				if (!rebuildSymmetryBlocked && baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
				{
					Hashtable hashBaseOffsetSymmetryList;
					Hashtable hashBaseSubdVertSymList;
					Util.RebuildSymmetrySide(component, hasSelectedPositivePoly, out hashBaseOffsetSymmetryList, out hashBaseSubdVertSymList);

					OnRebuildSymmetry(hashBaseOffsetSymmetryList);

					RemoveDeletedVerticesInUpdateVertices();
				}

				component.UpdateMesh();
				Component.ApplyVertexSmoothGroupInfoRecord(component, baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && baseExtrudeOp.createNewPoly);

				if (component.subdivisionComponent != null || component.subDivisionLevelInWait > 0)
				{
					// subDivisionLevelInWait > 0 在reset Cage 的时候又出现了。
					Component.SubDivideComponent(component, (component.subdivisionComponent != null) ? component.subdivisionLevel : component.subDivisionLevelInWait);
				}
			}

			/// <summary>
			/// Rebuilds affectedVertices from those of its vertices still found in
			/// component.ar_Vertexs, in array order, adding each survivor's mirror when symmetry is
			/// on. It then marks edge-insert vertices that are gone. All flags in ar_Vertexs are
			/// cleared first so that only marks set from affectedVertices count, and null slots are
			/// skipped.
			/// </summary>
			public void RemoveDeletedVerticesInUpdateVertices()
			{
				foreach (Vertex vert in component.ar_Vertexs)
				{
					if (vert != null) vert.generalFlag = false;
				}
				foreach (Vertex vert in affectedVertices)
				{
					vert.generalFlag = true;
				}
				affectedVertices = new ArrayList();
				foreach (Vertex vert in component.ar_Vertexs)
				{
					if (vert != null)
					{
						if (vert.generalFlag)
						{
							vert.generalFlag = false;
							affectedVertices.Add(vert);

							if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
							{
								Vertex symVert = vert.GetSymmetricalVertex();
								if (symVert != null && !affectedVertices.Contains(symVert)) // 因为相同的symmetry元素，如果相互连接，就会被两个都命中。
								{
									affectedVertices.Add(symVert);
								}
							}
						}
					}
				}

				// Membership test for edge-insert vertices: each is marked, then the marks on
				// every vertex in ar_Vertexs are cleared, so any mark left belongs to a vertex
				// outside the array. Example: if eiv.vert was removed from ar_Vertexs, its flag
				// stays true, eiv.deleted becomes true, and the flag is left set.
				foreach (ExtrudeUnit.EdgeInsertVertex eiv in edgeInsertVerts)
				{
					eiv.vert.generalFlag = true;
				}

				foreach (Vertex vert in component.ar_Vertexs)
				{
					if (vert != null)
					{
						vert.generalFlag = false;
					}
				}

				foreach (ExtrudeUnit.EdgeInsertVertex eiv in edgeInsertVerts)
				{
					if (eiv.vert.generalFlag)
						eiv.deleted = true;
				}
			}

			/// <summary>
			/// Runs at most once per unit, guarded by smoothingSorted, and only when new polygons
			/// are created. Both endpoints of each bridge edge still in the component get their
			/// smoothing groups recomputed at the window's hard-edge threshold, converted from
			/// degrees to radians. The mirrored side is included when symmetry is active.
			/// </summary>
			public void SetSmoothingGroup(int extrusionDivision)
			{
				if (baseExtrudeOp.createNewPoly && !smoothingSorted)
				{
					smoothingSorted = true; // Only performed once.

					if (arBridgeEdges != null && arBridgeEdges.Count > 0)
					{
						foreach (Edge tempEDge in component.ar_Edges)
						{
							tempEDge.SetupOldNewFlag();
						}

						foreach (ArrayList tempArray in arBridgeEdges)
						{
							foreach (Edge tempEdge in tempArray)
							{
								if (tempEdge.ContainedInComponent())
								{
									tempEdge.GetVertA().SetSmoothingGroupBaseOnThresholdAngle(Geometry.DegreeToRadian(
										AnimationDesignGraphicWindow.hardEdgeThresholdAngle),
										(baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1), true);

									tempEdge.GetVertB().SetSmoothingGroupBaseOnThresholdAngle(Geometry.DegreeToRadian(
										AnimationDesignGraphicWindow.hardEdgeThresholdAngle),
										(baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1), true);
								}
							}
						}

						if (baseExtrudeOp.IsOverlappingStyle)
						{
							// 规则同Bevel
							SetSmoothGroup_Overlap();
						}
					}

					if (extrusionDivision == 1)
					{
						// procedure in CreateSegment2 once extrusion division > 1. Once the extrusion division == 1, need this call.
						component.UpdateMesh_ComputeObjectProfile();
						// CreateSegments() 产生的ar_Vertexs包含了赘余的， ar_VertexGeometryInfos 里随后的双倍数量的被删除了但是没有置空的那些数组，所以需要，组件Style区分一下，像submesh那样，进行这样的tiedup。
						// 不经过这一步保存出来的mesh，会出现面洞，因为这时的ar_VertexGeometryInfos的正确内容是tidyup环节赋值的，不是update的环节。
					}
					else
					{
						component.TidyUpSubobjectArrays();
					}
				}
			}

			/// <summary>
			/// SetSmoothingGroup_WeldPerformed makes this run once. With no weld vertices recorded
			/// nothing happens, even if weld edges exist. Otherwise the shared routine runs and
			/// then rebuilds the mesh.
			/// </summary>
			public void SetSmoothingGroup_Weld()
			{
				if (!SetSmoothingGroup_WeldPerformed)
				{
					SetSmoothingGroup_WeldPerformed = true;

					if (vertsToSetSmoothGroup_Weld.Count > 0)
					{
						SetSmoothingGroup(edgesToSetSmoothGroup_Weld, vertsToSetSmoothGroup_Weld, true);
					}
				}
			}

			/// <summary>
			/// An edge in the list has autoSmoothIngnoreFlag cleared only if it is in the component
			/// and carries neither hardenFlag nor softenFlag. Hardened or softened edges therefore
			/// keep whatever flag they had. Each vertex's smooth-group record, when present, is
			/// marked modified before its smoothing is recomputed.
			/// </summary>
			void SetSmoothingGroup(ArrayList edges, ArrayList verts, bool updateMeshNeeded)
			{
				foreach (Edge tempEDge in component.ar_Edges)
				{
					if (tempEDge != null) tempEDge.SetupOldNewFlag();
				}

				foreach (Edge tempEdge in edges)
				{
					if (tempEdge.ContainedInComponent() &&
						!tempEdge.component.ar_EdgeModelingAidInfos[tempEdge.edgeIndexInArray].hardenFlag &&
						!tempEdge.component.ar_EdgeModelingAidInfos[tempEdge.edgeIndexInArray].softenFlag)
						tempEdge.autoSmoothIngnoreFlag = false;
				}

				foreach (Vertex tempVert in verts)
				{
					if (tempVert.ContainedInComponent())
					{
						if (tempVert.vertexSmoothGroupInfoRecord != null)
							tempVert.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
						tempVert.SetSmoothingGroupBaseOnThresholdAngle(Geometry.DegreeToRadian(
							AnimationDesignGraphicWindow.hardEdgeThresholdAngle),
							(baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1), true);
					}
				}
				// RebuildAndUpdateMesh(false) does not block the rebuild, so the mirrored side is
				// regenerated here whenever symmetry is on.
				if (updateMeshNeeded)
				{
					RebuildAndUpdateMesh(false);
				}
			}

			/// <summary>
			/// Stores each selected vertex's current local position keyed by the vertex object.
			/// Recording again overwrites that vertex's entry, and entries for other vertices are
			/// kept.
			/// </summary>
			public void RecordVertexOriginalPositions()
			{
				// Add only!
				foreach (Vertex vert in this.selectedVertices)
				{
					vertexOriginalPositions[vert] = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
				}
			}

			/// <summary>
			/// Walks the base mesh by index and writes back positions only for vertices that have a
			/// record; unrecorded vertices are left untouched. Because the lookup uses the vertex
			/// object rather than its index, a record still applies after the vertex has moved to a
			/// different slot.
			/// </summary>
			public void RestoreVertexOriginalPositions()
			{
				// 同 Bevel 过程中的，处理sharpness 的变化。本过程不经历tidyup 过程。需要特别处理vert 的index的变化。先解决mirror 这个情况。
				for (int i = 0; i < component.baseMeshComponent.totalNumVertexs; i++)
				{
					if (this.vertexOriginalPositions[component.baseMeshComponent.ar_Vertexs[i]] != null)
					{
						component.baseMeshComponent.ar_VertexGeometryInfos[i].vPos_XXX =
							(Vector3)this.vertexOriginalPositions[component.baseMeshComponent.ar_Vertexs[i]];
					}
				}

				// With a subdivision component, the subdivided mesh is re-smoothed from the base,
				// its positions and normals are refreshed, and it is flagged as transformed.
				// Otherwise the whole base vertex list goes through UpdateAfterDeforming.
				if (component.baseMeshComponent.subdivisionComponent != null)
				{
					Util.SmoothSubdivisionComponent(component.baseMeshComponent, true);
					ArrayList subDivisionComponentVertsArray = component.mostSubDivisionMeshComponent.ConvertVertexArrayToArrayList();
					component.mostSubDivisionMeshComponent.UpdateMeshVerticesPositions(subDivisionComponentVertsArray);
					component.mostSubDivisionMeshComponent.UpdateNormals(subDivisionComponentVertsArray);
					component.mostSubDivisionMeshComponent.changeFlags.transformed = true;
				}
				else
				{
					// If there were no subdivision modifer on this mesh component, there can still be subdivision for display purpose.
					// mostSubdivisionComponent were updated when the base component with pnm flag true were selected.
					component.baseMeshComponent.UpdateAfterDeforming(component.baseMeshComponent.ConvertVertexArrayToArrayList());
				}
			}

			bool Weld2Vertices(Vertex vertA, Vertex vertB)
			{
				return Weld2Vertices(vertA, vertB, null);
			}

			/// <summary>
			/// Tries ModelUtil.Weld2Vertices first, and only when that returns false tries
			/// Util.Weld2Vertices with the same arguments. Returns true if either reports success;
			/// the shorter overload passes a null refPos.
			/// </summary>
			bool Weld2Vertices(Vertex vertA, Vertex vertB, ReferenceVector3 refPos)
			{
				bool welded = false;

				if (!ModelUtil.Weld2Vertices(vertA, vertB, false, false, false, true, false, refPos))
				{
					if (Util.Weld2Vertices(vertA, vertB, false, false, false, true, false, refPos))
						welded = true;
				}
				else
				{
					welded = true;
				}
				return welded;
			}

			/// <summary>
			/// 让分叉上的点魔术移动，合并，和Bevel异曲同工。
			/// </summary>
			/// <returns></returns>
			bool WeldAditionalGeometry()
			{
				// The result is true whenever a weld was attempted; the return values of
				// Weld2Vertices are not consulted. Only constructed groups that are not
				// transform-locked and have non-null weldUnits are processed.
				bool welded = false;

				foreach (ExtrudeGroup extrudeSide in extrudeGroups)
				{
					if (extrudeSide.constructed && !extrudeSide.transformLocked)
					{
						// weld inivert with aVert
						// welding between edge vert and a-vert and b-vert has finished in the segment creation step.


						// weld the a-vert and b-vert of the edge with the corresponding edge vert.
						if (extrudeSide.weldUnits != null)
						{
							// The first loop merges each side's C vertex into its B vertex for
							// every unit before the second loop links B vertices to the initial
							// vertices. Each weld needs the side's weldA or weldB flag and both
							// vertices present in the component.
							foreach (WeldUnit weldUnit in extrudeSide.weldUnits)
							{
								if (weldUnit.weldA && weldUnit.edgeAVertC != null && weldUnit.edgeAVertC.ContainedInComponent() &&
									weldUnit.edgeAVertB != null && weldUnit.edgeAVertB.ContainedInComponent())
								{
									welded = true;
									Weld2Vertices(weldUnit.edgeAVertC, weldUnit.edgeAVertB);
								}

								if (weldUnit.weldB && weldUnit.edgeBVertC != null && weldUnit.edgeBVertC.ContainedInComponent()
									&& weldUnit.edgeBVertB != null && weldUnit.edgeBVertB.ContainedInComponent())
								{
									welded = true;
									Weld2Vertices(weldUnit.edgeBVertC, weldUnit.edgeBVertB);
								}
							}

							// weld the edgeAVertB to the iniVertA or edgeIniVertA.
							// weld the iniVertA with aVert, because the aVert will move to its corresponded location, while iniVert will not move.
							foreach (WeldUnit weldUnit in extrudeSide.weldUnits)
							{
								// welds vert and a vert, vert and b vert, iniVert and vert,不是模式化的。
								if (weldUnit.edgeAVertB.ContainedInComponent())
								{
									// Target choice for edgeAVertB: if it moved, it welds into
									// iniVertA when that moved too, else into iniEdgeVertA when
									// that moved, else no weld happens. If it did not move, it
									// welds into iniVertA. Example: edgeAVertBPosChanged true,
									// iniVertAPosChanged false and iniEdgeVertAPosChanged true
									// weld it to iniEdgeVertA.
									if (weldUnit.edgeAVertBPosChanged)
									{
										if (weldUnit.iniVertAPosChanged && weldUnit.iniVertA.ContainedInComponent())
										{
											welded = true;
											Weld2Vertices(weldUnit.edgeAVertB, weldUnit.iniVertA);
										}
										else if (weldUnit.iniEdgeVertAPosChanged && weldUnit.iniEdgeVertA.ContainedInComponent())
										{
											welded = true;
											Weld2Vertices(weldUnit.edgeAVertB, weldUnit.iniEdgeVertA);
										}
									}
									else
									{
										if (weldUnit.iniVertA.ContainedInComponent())
										{
											welded = true;
											Weld2Vertices(weldUnit.edgeAVertB, weldUnit.iniVertA);
										}
									}
								}

								// This weld of a moved iniVertA into vertA comes after the
								// edgeAVertB weld above. Reordering them changes which pair is
								// merged first.
								if (weldUnit.iniVertAPosChanged)
								{
									if (weldUnit.iniVertA.ContainedInComponent())
									{
										welded = true;
										Weld2Vertices(weldUnit.iniVertA, weldUnit.vertA); // vert 不是决定的位置
									}
								}

								if (weldUnit.iniEdgeVertA.ContainedInComponent()) // iniEdgeVertA 在这里另外 处理，不和edge vert b重叠了。
								{
									// If iniEdgeVertA moved, it welds into vertA; if it did not,
									// it welds into iniVertA, provided iniVertA is still in the
									// component.
									if (weldUnit.iniEdgeVertAPosChanged)
									{
										// 这种情况iniVert 和iniEdgeVert都处于 离a-vert很近的位置。
										// 其实很容易变为 edgeVertA 和 aVert 重合。
										// 这里通过 iniEdgeVertA 来 targeting an actual existing vert that is the nearest to a - vert.
										welded = true;
										Weld2Vertices(weldUnit.iniEdgeVertA, weldUnit.vertA);
									}
									else
									{
										if (weldUnit.iniVertA.ContainedInComponent())
										{
											welded = true;
											Weld2Vertices(weldUnit.iniEdgeVertA, weldUnit.iniVertA);
										}
									}
								}

								// The B side repeats the A-side rules with the B counterparts, in
								// the same order.
								if (weldUnit.edgeBVertB.ContainedInComponent())
								{
									if (weldUnit.edgeBVertBPosChanged)
									{
										if (weldUnit.iniVertBPosChanged && weldUnit.iniVertB.ContainedInComponent())
										{
											welded = true;
											Weld2Vertices(weldUnit.edgeBVertB, weldUnit.iniVertB);
										}
										else if (weldUnit.iniEdgeVertBPosChanged && weldUnit.iniEdgeVertB.ContainedInComponent())
										{
											welded = true;
											Weld2Vertices(weldUnit.edgeBVertB, weldUnit.iniEdgeVertB);
										}
									}
									else
									{
										if (weldUnit.iniVertB.ContainedInComponent())
										{
											welded = true;
											Weld2Vertices(weldUnit.edgeBVertB, weldUnit.iniVertB);
										}
									}
								}

								if (weldUnit.iniVertBPosChanged)
								{
									if (weldUnit.iniVertB.ContainedInComponent())
									{
										welded = true;
										Weld2Vertices(weldUnit.iniVertB, weldUnit.vertB); // vert 不是决定的位置
									}
								}

								if (weldUnit.iniEdgeVertB.ContainedInComponent())
								{
									// iniEdgeVertB在这里另外 处理，不和edge vert b重叠了。
									if (weldUnit.iniEdgeVertBPosChanged)
									{
										// 这种情况iniVert 和iniEdgeVert都处于 离a-vert很近的位置。
										// 其实很容易变为 edgeVertB 和 aVert 重合。

										// 这里通过 iniEdgeVertA 来 targeting an actual existing vert that is the nearest to a - vert.
										welded = true;
										Weld2Vertices(weldUnit.iniEdgeVertB, weldUnit.vertB);
									}
									else
									{
										if (weldUnit.iniVertB.ContainedInComponent())
										{
											welded = true;
											Weld2Vertices(weldUnit.iniEdgeVertB, weldUnit.iniVertB);
										}
									}
								}
							}
						}
					}
				}

				return welded;
			}

			/// <summary>
			/// Recomputes smoothing once per distinct weld-unit vertex across all groups, without
			/// the constructed or transformLocked filter used elsewhere. The first loop marks every
			/// contained role vertex. The second loop recomputes a vertex only while its mark is
			/// set, clearing the mark first. Example: a vertex that is vertA of one unit and
			/// iniVertB of another is marked twice but recomputed once.
			/// </summary>
			public void SetSmoothGroup_Overlap()
			{
				// Modified from SetSmoothingGroup_Weld() in class Bevel.

				foreach (ExtrudeGroup extrudeSide in extrudeGroups)
				{
					foreach (WeldUnit wu in extrudeSide.weldUnits)
					{
						if (wu.vertA.ContainedInComponent()) wu.vertA.generalFlag = true;
						if (wu.iniVertA.ContainedInComponent()) wu.iniVertA.generalFlag = true;
						if (wu.iniEdgeVertA.ContainedInComponent()) wu.iniEdgeVertA.generalFlag = true;
						if (wu.edgeAVertB != null && wu.edgeAVertB.ContainedInComponent()) wu.edgeAVertB.generalFlag = true;

						if (wu.vertB.ContainedInComponent()) wu.vertB.generalFlag = true;
						if (wu.iniVertB.ContainedInComponent()) wu.iniVertB.generalFlag = true;
						if (wu.iniEdgeVertB.ContainedInComponent()) wu.iniEdgeVertB.generalFlag = true;
						if (wu.edgeBVertB != null && wu.edgeBVertB.ContainedInComponent()) wu.edgeBVertB.generalFlag = true;
					}
				}

				foreach (ExtrudeGroup extrudeSide in extrudeGroups)
				{
					foreach (WeldUnit wu in extrudeSide.weldUnits)
					{
						// 这个赋值要放在后面，不然有的Vert 在 Weldunit 队列里面被重复应用多次，结果产生不正确的SmoothingGroup结果。
						if (wu.vertA.ContainedInComponent())
						{
							if (wu.vertA.generalFlag)
							{
								wu.vertA.generalFlag = false;

								wu.vertA.SetSmoothingGroupBaseOnThresholdAngle(Geometry.DegreeToRadian(
									AnimationDesignGraphicWindow.hardEdgeThresholdAngle),
									(baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1), true);
							}
						}

						if (wu.iniVertA.ContainedInComponent())
						{
							if (wu.iniVertA.generalFlag)
							{
								wu.iniVertA.generalFlag = false;
								wu.iniVertA.SetSmoothingGroupBaseOnThresholdAngle(Geometry.DegreeToRadian(
									AnimationDesignGraphicWindow.hardEdgeThresholdAngle),
									(baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1), true);
							}
						}
						if (wu.iniEdgeVertA.ContainedInComponent())
						{
							if (wu.iniEdgeVertA.generalFlag)
							{
								wu.iniEdgeVertA.generalFlag = false;
								wu.iniEdgeVertA.SetSmoothingGroupBaseOnThresholdAngle(Geometry.DegreeToRadian(
									AnimationDesignGraphicWindow.hardEdgeThresholdAngle),
									(baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1), true);
							}
						}

						if (wu.edgeAVertB != null && wu.edgeAVertB.ContainedInComponent())
						{
							if (wu.edgeAVertB.generalFlag)
							{
								wu.edgeAVertB.generalFlag = false;
								wu.edgeAVertB.SetSmoothingGroupBaseOnThresholdAngle(Geometry.DegreeToRadian(
									AnimationDesignGraphicWindow.hardEdgeThresholdAngle),
									(baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1), true);
							}
						}

						if (wu.vertB.ContainedInComponent())
						{
							if (wu.vertB.generalFlag)
							{
								wu.vertB.generalFlag = false;
								wu.vertB.SetSmoothingGroupBaseOnThresholdAngle(Geometry.DegreeToRadian(
									AnimationDesignGraphicWindow.hardEdgeThresholdAngle),
									(baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1), true);
							}
						}
						if (wu.iniVertB.ContainedInComponent())
						{
							if (wu.iniVertB.generalFlag)
							{
								wu.iniVertB.generalFlag = false;
								wu.iniVertB.SetSmoothingGroupBaseOnThresholdAngle(Geometry.DegreeToRadian(
									AnimationDesignGraphicWindow.hardEdgeThresholdAngle),
									(baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1), true);
							}
						}
						if (wu.iniEdgeVertB.ContainedInComponent())
						{
							if (wu.iniEdgeVertB.generalFlag)
							{
								wu.iniEdgeVertB.generalFlag = false;
								wu.iniEdgeVertB.SetSmoothingGroupBaseOnThresholdAngle(Geometry.DegreeToRadian(
									AnimationDesignGraphicWindow.hardEdgeThresholdAngle),
									(baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1), true);
							}
						}
						if (wu.edgeBVertB != null && wu.edgeBVertB.ContainedInComponent())
						{
							if (wu.edgeBVertB.generalFlag)
							{
								wu.edgeBVertB.generalFlag = false;
								wu.edgeBVertB.SetSmoothingGroupBaseOnThresholdAngle(Geometry.DegreeToRadian(
									AnimationDesignGraphicWindow.hardEdgeThresholdAngle),
									(baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1), true);
							}
						}
					}
				}
			}
		}
	}
}
