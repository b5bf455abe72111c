/*
 * Repositions the vertices of every constructed extrude group in this.ot, either by one of three
 * placement modes or, in conform mode, by the offset mode, writing into each component's vertex
 * geometry array and mirroring each moved vertex across symmetry. The three modes are a rotating
 * cursor-direction move while Shift and Alt are held, spline following, and an offset along
 * normals, the cursor or a target point. Most placements start again from
 * extrudedVertexOriginalPositionTable, while the normal-offset path adds to current positions.
 * Later passes can then pull vertices toward a snap point, weld them onto neighbouring edges in
 * overlapping style, or project them onto other visible meshes. UpdateMeshVertexPosition runs
 * last, and in push-pull mode it can trigger a zero-amount rerun and a new push-pull extrusion.
 * tbRestore_Vert_Pos carries the positions recorded before welding in one call over to the start
 * of the next call.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using SlimDX;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class BaseExtrudeOp : BaseModelingOperation
	{
		/// <summary>
		/// amount is the per-call step that scales the normal offset and eases the rotation, while
		/// totalExtrudeAmount sets absolute distances. cursorDir, targetPtRef, targetDirRef and
		/// refSnapPt are world-space values and are moved into each component's local space with
		/// the inverse of its frame matrix. The remaining parameters shape spline placement, and
		/// vOffsetRef, when given, is added into targetPtRef.v in place.
		/// </summary>
		protected void MoveExtrudeGroup_Core_Core(float amount, Vector3 cursorDir,
			ReferenceVector3 targetPtRef, ReferenceVector3 targetDirRef,
			bool maintainOriginalFacing, bool alongSpline, bool autoAlongSpline,
			ReferenceVector3 vOffsetRef,
			ReferenceMatrix refMatFramed,
			ReferenceMatrix refMatScale,
			float globalScale, float localScale,
			float globalTwist, float localTwist,
			ReferenceVector3 refSnapPt, bool canWeld)
		{
			// Notes whether any unit has done a projected conform, because the push-pull restart
			// at the end is skipped in that case.
			bool projectConformPerformed_someUnit = false;
			if (this.ot!=null) foreach (ExtrudeUnit ex in this.ot)
				{
					if (ex.projectConformPerformed)
					{ 
						projectConformPerformed_someUnit = true;
						break;
					}
				}

			
			// Writes back the positions that the previous call recorded just before its weld pass.
			// Welding therefore starts each time from unwelded positions instead of building on
			// last call's edge clamping.
			if (this.IsOverlappingStyle) foreach (ExtrudeUnit ex in this.ot)
				{
					foreach (Vertex v in ex.tbRestore_Vert_Pos.Keys)
					{
						if (BaseVertex.ContainedInComponent(v))
						{
							ex.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)ex.tbRestore_Vert_Pos[v];
						}
					}
				}

			// Kept as the most recent cursor direction even if no vertex moves below.
			this.extrudeDir = cursorDir; //记录最近的挤出方向
			// Nothing is moved unless the current character is a mesh and at least one extrude
			// unit exists.
			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject && this.ot.Count > 0)
			{
				Hashtable vertMultiDestPosTable = null;
				// Only when polygons are extruded one by one without new polygons, a vertex shared
				// by several groups collects one candidate position per group. The offset path
				// then averages those candidates instead of adding the offsets one after another.
				if ((!this.createNewPoly)&&(this.extrudeIndividualPoly))
				{
					vertMultiDestPosTable = new Hashtable();
				}

				// Shift+Alt cursor mode places each group with a single world matrix built from
				// the selection matrix, moved along the cursor and turned toward it. This mode is
				// not used when the original vertex normals are referenced or when conform mode is
				// active.
				if (extrudeInCursorDirection && ShiftKeyDown && AltKeyDown &&
					refUsingVertexOriginalNormal == null && !this.IsInConformMode)
				{                  
					Vector3 ptCursorDir = cursorDir;
					// The incoming target point is replaced. For example, a selection origin of
					// (0,0,0), totalExtrudeAmount 2 and cursorDir (0,1,0) give a target of
					// (0,2,0).
					targetPtRef = new ReferenceVector3(new Vector3(this.selectionMatrix.M41, this.selectionMatrix.M42, this.selectionMatrix.M43) + this.totalExtrudeAmount * cursorDir);
					// m keeps the selection's rotation and scale but takes the new target as its
					// translation.
					Matrix m = this.selectionMatrix;
					m.M41 = targetPtRef.v.X;
					m.M42 = targetPtRef.v.Y;
					m.M43 = targetPtRef.v.Z;

					if (!maintainOriginalFacing)
					{
						// Uses the selection matrix's first row as the facing axis. It is flipped
						// to the cursor's side, so the turn computed below is at most 90 degrees.
						Vector3 forward = new Vector3(this.selectionMatrix.M11, this.selectionMatrix.M12, this.selectionMatrix.M13);
						if (Vector3.Dot(forward, cursorDir) < 0) forward = -forward;
						// A zero cross product means the facing is already parallel to the cursor,
						// so no rotation is applied.
						Vector3 rotAxis = My3DUtil.NormalizeVector3(Vector3.Cross(forward, ptCursorDir));
						if (rotAxis != Vector3.Zero)
						{
							//计算旋转角度
							Vector3 cent = Vector3.Zero;
							int count = 0;
							// Centroid of the values that extrudedVertex_extrudedEdge_table holds
							// for each contained vertex of each movable group. The pivot radius is
							// measured from this point.
							foreach (ExtrudeUnit ex in this.ot)
							{
								foreach (ExtrudeGroup eg in ex.extrudeGroups)
								{
									if (eg.constructed && !eg.transformLocked && eg.extrudedVertexOriginalPositionTable != null && eg.extrudedVertexOriginalPositionTable.Keys.Count > 0)
									{
										foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
										{
											if (BaseVertex.ContainedInComponent(v))
											{
												cent += (Vector3)eg.extrudedVertex_extrudedEdge_table[v];
												count++;
											}
										}
									}
								}
							}
							// kf eases the rotation in. It stays 1 when no vertex is counted.
							float kf = 1.0f;
							if (count > 0)
							{
								cent *= 1.0f / count;
								Vector3 vv = cent;
								Vector3 axV = rotAxis;
								float dMax = 0;
								// dMax becomes the largest distance of any of those points from
								// the centroid, measured perpendicular to the rotation axis, which
								// gives the group's radius around that axis.
								foreach (ExtrudeUnit ex in this.ot)
								{
									foreach (ExtrudeGroup eg in ex.extrudeGroups)
									{
										if (eg.constructed && !eg.transformLocked && eg.extrudedVertexOriginalPositionTable != null && eg.extrudedVertexOriginalPositionTable.Keys.Count > 0)
										{
											foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
											{
												if (BaseVertex.ContainedInComponent(v))
												{
													Vector3 diff = ((Vector3)eg.extrudedVertex_extrudedEdge_table[v]) - vv;
													diff -= Vector3.Dot(diff, axV) * axV;
													float d = diff.Length();
													if (dMax < d) dMax = d;
												}
											}
										}
									}
								}

								// The step's movement is projected onto the plane perpendicular to
								// the axis. While that projection is shorter than twice the radius
								// (never below generalSnapRange), kf = sin(ratio·π/2). For
								// example, a radius of 1 gives a limit of 2; a projected length of
								// 1 gives a ratio of 0.5 and kf ≈ 0.707.
								Vector3 dir = amount * cursorDir;
								Vector3 dirP = dir - Vector3.Dot(dir, axV) * axV;
								float lengthP = dirP.Length();
								dMax = Math.Max(2.0f * dMax, My3DUtil.generalSnapRange);
								if (lengthP < dMax)
								{
									kf = lengthP / dMax;
									// Guards against 0/0 when both the limit and the projected
									// length are zero.
									if (float.IsInfinity(kf) || float.IsNaN(kf)) kf = 0;
									kf = Math.Min(1, kf);
									kf = (float)Math.Sin(kf * 0.5f * Math.PI);
								}
							}


							// Signed angle from the facing axis to the cursor direction, measured
							// about rotAxis.
							float angle = My3DUtil.GetAngleBetweenTwoVectors(forward, cursorDir, rotAxis);
							// The rotation is premultiplied onto m, so under SlimDX's row-vector
							// order it acts in m's own frame and needs the axis in that frame.
							rotAxis = Vector3.TransformNormal(rotAxis, Matrix.Invert(m)); //转换成局部坐标的轴方向
							// Orient style 2 turns the face twice as far as the cursor deviation.
							if (this.createNewPoly && modelDesigner.PolygonCursorControlExtrusionOrientStyle == 2)
							{
								angle *= 2;
							}
							m = Matrix.RotationAxis(rotAxis, kf * angle) * m; //作为目标比对
						}
					}
					// Each movable group is re-placed from its original positions, so repeated
					// calls do not add up.
					foreach (ExtrudeUnit ex in this.ot)
					{
						foreach (ExtrudeGroup eg in ex.extrudeGroups)
						{
							if (eg.constructed && !eg.transformLocked &&
								eg.extrudedVertexOriginalPositionTable != null && eg.extrudedVertexOriginalPositionTable.Keys.Count > 0)
							{
								//计算状态更新的产物
								this.somethingWasChanged = true;
								// Read left to right, adjM takes a point out of the group's
								// selection frame, applies the group's offset, places it with m,
								// and then brings it into component-local space.
								Matrix inv = Matrix.Invert(eg.component.frame.CombinedTransformationMatrix); //右乘
								Matrix adjM = Matrix.Invert(eg.selectionMatrix) * eg.selectionOffsetMatrix * m * inv;
								foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
								{
									if (BaseVertex.ContainedInComponent(v))
									{
										Vector3 xyz = Vector3.TransformCoordinate((Vector3)eg.extrudedVertexOriginalPositionTable[v], adjM);
										// A result with any infinite or NaN coordinate, for
										// example from a singular matrix, is dropped and the
										// vertex keeps its previous position.
										if ((!float.IsInfinity(xyz.X)) && (!float.IsNaN(xyz.X)) && (!float.IsInfinity(xyz.Y)) && (!float.IsNaN(xyz.Y)) && (!float.IsInfinity(xyz.Z)) && (!float.IsNaN(xyz.Z)))
										{
											v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = xyz;
											this.MoveSymmetryVertex(ex, v);
										}
									}
								}
								//更新线性切割插入的顶点信息
								if (eg.additionalVerts != null)
								{
									// Inserted edge vertices move only part of the way: weight 0
									// keeps the original and weight 1 follows the group fully. For
									// example, weight 0.25 between (0,0,0) and (4,0,0) gives
									// (1,0,0).
									for (int i = 0; i < eg.additionalVerts.Length; i++)
									{
										Vertex v = eg.additionalVerts[i];
										if (BaseVertex.ContainedInComponent(v))
										{
											// Only the editing side is written, and
											// MoveSymmetryVertex mirrors it to the other side.
											if (IsVertexOnEditingSymmetrySide(v, ex)) //只对编辑对称侧有效
											{
												Vector3 originalPos = eg.aditionalVertOriginalPositions[i];
												Vector3 tpos = Vector3.TransformCoordinate(originalPos, adjM);
												v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (1 - v.weight) * originalPos + v.weight * tpos;
												this.MoveSymmetryVertex(ex, v);
											}
										}
									}
								}
							}
						}
					}
				}
				else if (alongSpline && !IsInConformMode)
				{
					// Spline placement needs both a target point and a target direction. If either
					// is null, this branch moves nothing.
					if (targetPtRef != null && targetDirRef != null)
					{
						if (vOffsetRef!=null)
						{
							// The offset is written into the caller's reference object, so anyone
							// holding targetPtRef sees the shifted point afterwards.
							targetPtRef.v = targetPtRef.v + vOffsetRef.v;
						}
						// Same construction as the cursor mode: the selection matrix with its
						// translation replaced by the target point.
						Matrix m = this.selectionMatrix;
						m.M41 = targetPtRef.v.X;
						m.M42 = targetPtRef.v.Y;
						m.M43 = targetPtRef.v.Z;
						if (!maintainOriginalFacing)
						{
							// Here the facing is not flipped, so the turn toward the spline
							// direction can exceed 90 degrees.
							Vector3 forward = new Vector3(m.M11, m.M12, m.M13);
							Vector3 rotAxis = My3DUtil.NormalizeVector3(Vector3.Cross(forward, targetDirRef.v));
							if (rotAxis != Vector3.Zero)
							{
								float angle = My3DUtil.GetAngleBetweenTwoVectors(forward, targetDirRef.v, rotAxis);
								rotAxis = Vector3.TransformNormal(rotAxis, Matrix.Invert(m)); //转换成局部坐标的轴方向
								m = Matrix.RotationAxis(rotAxis, angle) * m; //作为目标比对
							}

							// A framed matrix, when supplied, replaces the computed orientation,
							// keeping only the target point as translation. This applies only when
							// facing is not maintained.
							if ( ( refMatFramed != null))
							{
								m = refMatFramed.matrix;
								m.M41 = targetPtRef.v.X;
								m.M42 = targetPtRef.v.Y;
								m.M43 = targetPtRef.v.Z;
							}


						}

						// Global twist about local X and uniform global scale are applied in m's
						// own frame, before m places the result.
						m = Matrix.RotationX(globalTwist) * Matrix.Scaling(globalScale, globalScale, globalScale) * m;

						// The matrix saved here includes the twist and scale but not refMatScale,
						// which is applied next.
						if (autoAlongSpline)
						{
							this.refSelectionMatrix = new ReferenceMatrix(m);
						}


						// Postmultiplied, so refMatScale acts after placement, in world space.
						if (refMatScale != null)
						{
							m = m * refMatScale.matrix;
						}

						foreach (ExtrudeUnit ex in this.ot)
						{
							foreach (ExtrudeGroup eg in ex.extrudeGroups)
							{
								if (eg.constructed && !eg.transformLocked &&
									eg.extrudedVertexOriginalPositionTable != null && eg.extrudedVertexOriginalPositionTable.Keys.Count > 0)
								{
									//计算状态更新的产物
									this.somethingWasChanged = true;
									// Local twist and scale act in the group's own selection
									// frame, before its offset matrix and the shared spline matrix
									// m are applied.
									Matrix inv = Matrix.Invert(eg.component.frame.CombinedTransformationMatrix); //右乘
									Matrix extraM = eg.selectionOffsetMatrix;
									Matrix adjM = Matrix.Invert(eg.selectionMatrix) * Matrix.RotationX(localTwist) * Matrix.Scaling(localScale, localScale, localScale) * extraM * m * inv;
									foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
									{
										if (BaseVertex.ContainedInComponent(v))
										{
											Vector3 xyz = Vector3.TransformCoordinate((Vector3)eg.extrudedVertexOriginalPositionTable[v], adjM);
											if ((!float.IsInfinity(xyz.X)) && (!float.IsNaN(xyz.X)) && (!float.IsInfinity(xyz.Y)) && (!float.IsNaN(xyz.Y)) && (!float.IsInfinity(xyz.Z)) && (!float.IsNaN(xyz.Z)))
											{
												v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = xyz;
												this.MoveSymmetryVertex(ex, v);
											}
										}
									}
								}
							}
						}
					}
				}
				else
				{ 
					foreach (ExtrudeUnit ex in this.ot)
					{
						// TransformNormal ignores translation, so the ratio of lengths gives how
						// much the component's frame scales a world distance. For example, a frame
						// scaled by 2 gives dir_L half as long and kScale = 0.5.
						Matrix inv = Matrix.Invert(ex.component.frame.CombinedTransformationMatrix);
						Vector3 dir_L = Vector3.TransformNormal(cursorDir, inv);
						float kScale = 1.0f;
						// Without a cursor direction, the three axis vectors of length |amount|
						// are averaged instead. A uniform local factor s then gives kScale =
						// 3·|amount|·s / (3·|amount|) = s.
						if (cursorDir != Vector3.Zero) kScale = dir_L.Length() / cursorDir.Length();
						else if (amount != 0)
						{ 
							Vector3 xAxis = new Vector3(amount, 0, 0);
							Vector3 yAxis = new Vector3(0, amount, 0);
							Vector3 zAxis = new Vector3(0, 0, amount);
							Vector3 xAxis_L = Vector3.TransformNormal(xAxis, inv);
							Vector3 zAxis_L = Vector3.TransformNormal(zAxis, inv);
							Vector3 yAxis_L = Vector3.TransformNormal(yAxis, inv);
							kScale = (xAxis_L.Length() + zAxis_L.Length() + yAxis_L.Length())/(3.0f * Math.Abs(amount));
						}
						// A non-finite ratio disables the offset rather than spreading NaN into
						// vertex positions.
						if (float.IsNaN(kScale) || float.IsInfinity(kScale)) kScale = 0;


						// Normalized only after kScale is taken, because kScale depends on its
						// length.
						dir_L = My3DUtil.NormalizeVector3(dir_L);
						// Cleared per unit, so candidates are averaged only within one unit.
						if(vertMultiDestPosTable!=null) vertMultiDestPosTable.Clear();
						foreach (ExtrudeGroup eg in ex.extrudeGroups)
						{
							if (eg.constructed)
							{
								// Locked groups are still moved when conform mode is active.
								if ((!eg.transformLocked) || IsInConformMode)
								{
									// Offset distance for this step. For example, randomKf 1,
									// kScale 0.5 and amount 4 move vertices 2 units.
									float extraScale = eg.randomKf * kScale * amount;
									// Per-vertex random factors are drawn once and cached on the
									// group, lying in [1−w, 1). For example, a weight w of 0.3
									// gives values from 0.7 to just under 1. They are only created
									// when includedVerts already exists, so the call that builds
									// includedVerts below does not use them yet.
									if (eg.includedVerts != null && eg.allowIndividualVertexRandom)
									{ 
										if (eg.includedVertsRandomK == null)
										{
											eg.includedVertsRandomK = new float[eg.includedVerts.Count];
											for (int i = 0; i < eg.includedVerts.Count; i++)
											{
												eg.includedVertsRandomK[i] = (1.0f - eg.individualVertexRandomWeight) + eg.individualVertexRandomWeight * (float)random.NextDouble();
											}
										}
									}
									// Offsets follow the local cursor direction when the internal
									// cursor-direction flag is set. It also requires either
									// referenced original normals, or an axis move (direct or
									// channeled) on a highlighted gizmo without Shift+Alt.
									bool extrudeAlongLocalVertex = ((extrudeInCursorDirectionInternal) &&
										((refUsingVertexOriginalNormal != null) || ((AxisDirection || (isInChanneledOperationMode && externalCallAxisMove)) && modelDesigner.transformManager.gizmoHighlighted && !(ShiftKeyDown && AltKeyDown))));
									// Builds the group's vertex list once from its polygons,
									// removing duplicates. For example, two quads sharing an edge
									// give 6 vertices, not 8.
									if (eg.includedVerts == null)
									{

										eg.includedVerts = new ArrayList();

										// Clears generalFlag on every candidate first, because the
										// next pass uses it as a seen-marker and stale true values
										// would skip vertices. The flags stay true afterwards.
										foreach (Polygon p in eg.includedPolys)
										{
											if (BasePolygon.ContainedInComponent(p))
											{
												foreach (BaseVertex bv in p.GetVertexArray())
												{
													Vertex v = (Vertex)bv;
													v.generalFlag = false;
												}
											}
										}
										foreach (Polygon p in eg.includedPolys)
										{
											if (BasePolygon.ContainedInComponent(p))
											{
												foreach (Vertex v in p.GetVertexArray())
												{
													if (!v.generalFlag)
													{
														v.generalFlag = true;

														eg.includedVerts.Add(v);
													}
													
												}
											}
										}
									}

									// The incremental offset path runs when there is neither
									// cursor direction nor target point, when offsetting along the
									// local cursor, or after a projected conform. Otherwise the
									// group is re-placed toward the cursor or target from its
									// original positions.
									if ((!extrudeInCursorDirection && targetPtRef == null) || (extrudeAlongLocalVertex) || (ex.projectConformPerformed))
									{
										this.somethingWasChanged = true;
										// The shared offset direction is chosen in order: local
										// cursor, then none for per-vertex normals, then the group
										// normal under local polygon control, then the selection's
										// average normal brought into local space.
										Vector3 normal;
										if (extrudeAlongLocalVertex)
										{
											normal = dir_L;
										}
										else if (this.extrudeIndividualVertexNormal)
										{
											normal = Vector3.Zero;
										}
										else if (localPolygonExtrudeControlUsed)
										{
											normal = eg.vNormal;
										}
										else
										{
											normal = Vector3.TransformNormal(this.averageNormal, inv);
											normal.Normalize();
										}
										// A zero shared normal stops the offset, except in
										// per-vertex-normal mode, where each vertex supplies its
										// own normal below.
										if (normal != Vector3.Zero || this.extrudeIndividualVertexNormal)
										{
											// Inserted edge vertices are offset by the step times
											// their weight along their own stored directions.
											// Inset and bevel tools skip this, and so does the
											// averaging mode.
											if ((!this.isInsetTool) && (!this.isExtrudeBevelTool) && (eg.additionalVerts != null))
											{
												for (int i = 0; i < eg.additionalVerts.Length; i++)
												{
													Vertex v = eg.additionalVerts[i];
													if (BaseVertex.ContainedInComponent(v))
													{
														if (this.IsVertexOnEditingSymmetrySide(v, ex))
														{
															if (vertMultiDestPosTable == null)
															{
																//存在邻接关系的，不能处理
																v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX += extraScale * v.weight * eg.aditionalVertNormalDirs[i];
																//根据当前对称顶点的情况，更新对称顶点
																this.MoveSymmetryVertex(ex, v);
															}
														}
													}
												}
											}
											

											// The group's extrude direction is recorded only when
											// a shared normal is in use.
											if (!this.extrudeIndividualVertexNormal)
											{
												if (eg.refEXtrudeDir == null)
												{ 
													eg.refEXtrudeDir = new ReferenceVector3(normal);
												}
												eg.refEXtrudeDir.v = normal;
											}

											for (int i=0; i < eg.includedVerts.Count;i++)
											{
												Vertex v = (Vertex)eg.includedVerts[i];
												float kRandom = 1;
												if (eg.includedVertsRandomK != null)
												{
													kRandom = eg.includedVertsRandomK[i];
												}
												if (BaseVertex.ContainedInComponent(v))
												{
													if (this.IsVertexOnEditingSymmetrySide(v, ex))
													{
														// In per-vertex-normal mode, a vertex with no table
														// entry keeps the normal used for the previous
														// vertex, because normal is not reset inside the
														// loop.
														if (this.extrudeIndividualVertexNormal)
														{
															if (eg.vertex_normal_table[v] != null)
															{
																normal = (Vector3)eg.vertex_normal_table[v];
															}
														}


														// After a projected conform, each vertex's stored
														// direction wins. When driven by the cursor, it is
														// flipped so it never points against cursorDir.
														if (ex.projectConformPerformed && eg.Vertex_dir_table != null && eg.Vertex_dir_table[v] != null)
														{
															normal = (Vector3)eg.Vertex_dir_table[v];
															if (extrudeInCursorDirection || extrudeAlongLocalVertex)
															{
																if (Vector3.Dot(normal, cursorDir) < 0) normal = -normal;
															}
														}
														
														// The random factor scales a copy, so the normal
														// kept for the next vertex stays unscaled.
														Vector3 normalK = normal * kRandom;
														// Each group adds its own candidate position, which
														// is the current position plus this group's offset.
														// The candidates are averaged after all groups of
														// the unit.
														if (vertMultiDestPosTable != null)
														{
															if (vertMultiDestPosTable[v] == null)
															{
																vertMultiDestPosTable[v] = new ArrayList();
															}
															((ArrayList)vertMultiDestPosTable[v]).Add(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX + extraScale * normalK);
														}
														else
														{
															// Under local polygon control, the position is set
															// absolutely from the original using the accumulated
															// control amount, so repeated calls do not add up.
															// Vertices with no original entry stay put.
															if (this.localPolygonExtrudeControlUsed)
															{
																float realExtrudeScale = this.totalExtrudeAmountOnControl;
																realExtrudeScale = kScale * realExtrudeScale;
																if (eg.extrudedVertexOriginalPositionTable[v] != null)
																{ 
																	v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)eg.extrudedVertexOriginalPositionTable[v] + realExtrudeScale * normalK;
																}
															}
															else
															{
																// Otherwise the step is added to the current
																// position, so positions accumulate across calls.
																v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX += extraScale * normalK;
															}

															//成功后，根据当前对称顶点的情况，更新对称顶点
															this.MoveSymmetryVertex(ex, v);
														}
														
													}
												}
											}
										}
									}
									else if (eg.extrudedVertexOriginalPositionTable != null && eg.extrudedVertexOriginalPositionTable.Keys.Count > 0)
									{
										// Placement here is absolute: each call rebuilds positions
										// from the originals using totalExtrudeAmount, scaled into
										// local units by kScale, or using the distance to the
										// target point.
										this.somethingWasChanged = true;
										float dis = kScale * this.totalExtrudeAmount;
										Vector3 extraAxis = dir_L;
										// With a target point, the move goes from the centroid of
										// all original positions to the target in local space. For
										// example, a centroid of (0,0,0) and a target of (3,4,0)
										// give dis 5 along (0.6,0.8,0).
										if (targetPtRef != null)
										{
											Vector3 destPos = Vector3.TransformCoordinate(targetPtRef.v, Matrix.Invert(ex.component.frame.CombinedTransformationMatrix));
											Vector3 cent = Vector3.Zero;
											foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
											{
												cent += (Vector3)eg.extrudedVertexOriginalPositionTable[v];
											}
											cent *= 1.0f / eg.extrudedVertexOriginalPositionTable.Keys.Count;
											extraAxis = destPos - cent;
											dis = extraAxis.Length();
										}
										extraAxis = My3DUtil.NormalizeVector3(extraAxis);
										// A zero move direction or a zero group normal leaves the
										// group untouched.
										if (extraAxis != Vector3.Zero && eg.vNormal != Vector3.Zero)
										{
											// For new polygons, the originals are first translated
											// and the face is then rotated about its new centroid.
											if (this.createNewPoly)
											{
												//重设位置
												foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
												{
													if (BaseVertex.ContainedInComponent(v))
													{
														Vector3 orginalPos = (Vector3)eg.extrudedVertexOriginalPositionTable[v];
														v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = orginalPos + dis * extraAxis;
													}
												}

												// The group normal is flipped to the side the face
												// moves toward, so the turn stays within 90 degrees
												// of the motion.
												Vector3 normal = eg.vNormal;
												if (Vector3.Dot(normal, extraAxis) < 0) normal = -normal;

												// Centroid of the already translated positions,
												// counting only vertices still in the component,
												// which serves as the rotation pivot.
												Vector3 cent = Vector3.Zero;
												int count = 0;
												foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
												{
													if (BaseVertex.ContainedInComponent(v))
													{
														cent += v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
														count++;
													}
												}
												if (count>0) cent *= 1.0f / count;

												Matrix m = Matrix.Identity;
												if (!maintainOriginalFacing)
												{
													//对FACE进行旋转
													if (targetDirRef != null)
													{
														Vector3 targetDirRef_L = Vector3.TransformNormal(targetDirRef.v, Matrix.Invert(ex.component.frame.CombinedTransformationMatrix));
														targetDirRef_L.Normalize();
														Vector3 rotAxis = My3DUtil.NormalizeVector3(Vector3.Cross(normal, targetDirRef_L));
														if (rotAxis != Vector3.Zero)
														{
															float angle = My3DUtil.GetAngleBetweenTwoVectors(normal, targetDirRef_L, rotAxis);
															m = Matrix.RotationAxis(rotAxis, angle);
														}
													}
													else if (this.modelDesigner.PolygonCursorControlExtrusionOrientStyle == 1 || this.modelDesigner.PolygonCursorControlExtrusionOrientStyle == 2)
													{ 
														Vector3 rotAxis = My3DUtil.NormalizeVector3(Vector3.Cross(normal, extraAxis));
														if (rotAxis != Vector3.Zero)
														{
															float kf = 1.0f;
															//角度计算
															Vector3 pp = cent;
															Vector3 v = rotAxis;
															float dMax = 0;
															foreach (Vertex _v in eg.extrudedVertexOriginalPositionTable.Keys)
															{
																if (BaseVertex.ContainedInComponent(_v))
																{
																	Vector3 diff = _v.component.ar_VertexGeometryInfos[_v.vertexIndexInArray].vPos_XXX - pp;
																	diff -= Vector3.Dot(diff, v) * v;
																	float d = diff.Length();
																	if (dMax < d) dMax = d;
																}
															}

															Vector3 dir = dis * extraAxis;
															Vector3 dirP = dir - Vector3.Dot(dir, v) * v;
															float lengthP = dirP.Length();
															dMax = Math.Max(2.0f * dMax, My3DUtil.generalSnapRange);
															if (lengthP < dMax)
															{
																kf = lengthP / dMax;
																if (float.IsInfinity(kf) || float.IsNaN(kf)) kf = 0;
																kf = Math.Min(1, kf);
																kf = (float)Math.Sin(kf * 0.5f * Math.PI);
															}
															float angle = My3DUtil.GetAngleBetweenTwoVectors(normal, extraAxis, rotAxis);
															if (this.modelDesigner.PolygonCursorControlExtrusionOrientStyle == 2)
															{
																angle = 2.0f * angle;
															}
															m = Matrix.RotationAxis(rotAxis, kf * angle);
														}
													}
												}

												// Moving the pivot to the origin, rotating, and
												// moving back makes the face spin about its centroid
												// instead of about the component origin.
												m = Matrix.Invert(Matrix.Translation(cent)) * m * Matrix.Translation(cent);
												// The rotation applies to the translated positions,
												// so the face keeps its offset and only changes
												// orientation.
												foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
												{
													if (BaseVertex.ContainedInComponent(v))
													{
														v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, m);
														//成功后，根据当前对称顶点的情况，更新对称顶点
														this.MoveSymmetryVertex(ex, v);
													}
												}
											}
											else
											{
												//对法线进行变换使其更多的在自己本身的空间中
												Vector3 normal = eg.vNormal;
												if (Vector3.Dot(normal, extraAxis) < 0) normal = -normal;

												Vector3 cent = Vector3.Zero;
												foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
												{
													cent += (Vector3)eg.extrudedVertexOriginalPositionTable[v];
												}
												cent *= 1.0f / eg.extrudedVertexOriginalPositionTable.Keys.Count;

												Matrix m = Matrix.Identity;
												if (!maintainOriginalFacing)
												{
													//对FACE进行旋转
													if (targetDirRef != null)
													{
														Vector3 targetDirRef_L = Vector3.TransformNormal(targetDirRef.v, Matrix.Invert(ex.component.frame.CombinedTransformationMatrix));
														// The target direction is flipped to the normal's
														// side, so the turn never exceeds 90 degrees.
														if (Vector3.Dot(targetDirRef_L, normal) < 0) targetDirRef_L = -targetDirRef_L;
														targetDirRef_L.Normalize();
														Vector3 rotAxis = My3DUtil.NormalizeVector3(Vector3.Cross(normal, targetDirRef_L));
														if (rotAxis != Vector3.Zero)
														{
															float angle = My3DUtil.GetAngleBetweenTwoVectors(normal, targetDirRef_L, rotAxis);
															m = Matrix.RotationAxis(rotAxis, angle);
														}

														m = Matrix.Invert(Matrix.Translation(cent)) * m * Matrix.Translation(cent);
													}
													else
													{
														// With an orient centre, the face swings around that
														// point: the rotation goes from the centre→centroid
														// direction to the centre→moved-centroid direction,
														// flipped to stay on the same side.
														Vector3 v2 = extraAxis;
														if (eg.refOrientCenter != null)
														{
															Vector3 refC = eg.refOrientCenter.v;
															
															normal = My3DUtil.NormalizeVector3((cent - refC));
															v2 = My3DUtil.NormalizeVector3(cent + dis * extraAxis - refC);
															if (Vector3.Dot(v2, normal) < 0) v2 = -v2;

														}
														// Without an orient centre, the face normal is
														// turned fully onto the move direction, with no
														// easing. When facing is maintained, m stays the
														// identity and only the translation below applies.
														Vector3 rotAxis = My3DUtil.NormalizeVector3(Vector3.Cross(normal, v2));

														if (rotAxis != Vector3.Zero)
														{
															float angle = My3DUtil.GetAngleBetweenTwoVectors(normal, v2, rotAxis);
															m = Matrix.RotationAxis(rotAxis, angle);
														}
														m = Matrix.Invert(Matrix.Translation(cent)) * m * Matrix.Translation(cent);
													}
												}

												foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
												{
													if (BaseVertex.ContainedInComponent(v))
													{
														//计算缩放系数
														Vector3 xyz = Vector3.TransformCoordinate((Vector3)eg.extrudedVertexOriginalPositionTable[v], m);
														// The original position, rotated about the pivot,
														// plus the full move along extraAxis.
														v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = xyz + dis * extraAxis;

														//成功后，根据当前对称顶点的情况，更新对称顶点
														this.MoveSymmetryVertex(ex, v);
													}
												}
                                                //更新线性切割插入的顶点信息
                                                if (eg.additionalVerts != null)
                                                {
                                                    // Inserted edge vertices get the same rotation and
                                                    // move, blended by weight: 0 keeps the original and
                                                    // 1 follows fully.
                                                    for (int i = 0; i < eg.additionalVerts.Length; i++)
                                                    {
                                                        Vertex v = eg.additionalVerts[i];
                                                        if (BaseVertex.ContainedInComponent(v))
                                                        {
                                                            if (this.IsVertexOnEditingSymmetrySide(v, ex)) //只对编辑对称侧有效
                                                            {
                                                                Vector3 originalPos = eg.aditionalVertOriginalPositions[i];
                                                                Vector3 dstCoord = Vector3.TransformCoordinate(originalPos, m) + dis * extraAxis;
                                                                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (1 - v.weight) * originalPos + v.weight * dstCoord;
                                                                this.MoveSymmetryVertex(ex, v);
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
						// Each collected vertex is set to the mean of its candidates. For example,
						// (1,0,0) and (0,1,0) give (0.5,0.5,0). This mean replaces any earlier
						// write for that vertex in this unit.
						if (vertMultiDestPosTable != null)
						{
							foreach (Vertex v in vertMultiDestPosTable.Keys)
							{
								if (BaseVertex.ContainedInComponent(v))
								{
									if (this.IsVertexOnEditingSymmetrySide(v, ex))
									{
										ArrayList l = (ArrayList)vertMultiDestPosTable[v];
										if (l != null && l.Count > 0)
										{
											v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.Zero;
											foreach (Vector3 xyz in l)
											{
												v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX += xyz;
											}
											v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX *= 1.0f / l.Count;
											//成功后，根据当前对称顶点的情况，更新对称顶点
											this.MoveSymmetryVertex(ex, v);
										}
									}
								}
							}
						}
					}
				}

				// Each vertex is slid along the line from its original position through its
				// current position to the point closest to the snap point. For example, starting
				// at (0,0,0) and moving along +Z, snap point (1,2,3) gives (0,0,3).
				if (refSnapPt != null && !this.IsInConformMode)
				{
					foreach (ExtrudeUnit ex in this.ot)
					{
						Vector3 pt_L = Vector3.TransformCoordinate(refSnapPt.v, Matrix.Invert(ex.component.frame.CombinedTransformationMatrix));
						foreach (ExtrudeGroup eg in ex.extrudeGroups)
						{
							if (eg.constructed && !eg.transformLocked && eg.extrudedVertexOriginalPositionTable != null)
							{
								foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
								{
									if (BaseVertex.ContainedInComponent(v))
									{
										Vector3 p1 = (Vector3)eg.extrudedVertexOriginalPositionTable[v];
										Vector3 dir = My3DUtil.NormalizeVector3(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - p1);
										Vector3 pClosest = p1 + Vector3.Dot(pt_L - p1, dir) * dir;

										v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = pClosest;

										//成功后，根据当前对称顶点的情况，更新对称顶点
										this.MoveSymmetryVertex(ex, v);
									}
								}
							}
						}
					}
				}


				// Overlapping style clamps the moved boundary vertices of each weld unit onto
				// neighbouring edges and can lock them there.
				if (this.IsOverlappingStyle)
				{
					this.ClearDisplayPoints();
					// Holding Shift keeps vertices that were welded earlier pinned at their weld
					// positions.
					bool shiftKeyDown = modelDesigner.mainForm.Key_Shift_Down;
					Hashtable fixed_vert_pos_table = new Hashtable(); //记录已经被固定位置的顶点
					//先处理固定贴住的点
					foreach (ExtrudeUnit ex in this.ot)
					{
						// A unit with a projected conform ends this fixing pass for itself and
						// every following unit.
						if (ex.projectConformPerformed) break;
						foreach (ExtrudeGroup eg in ex.extrudeGroups)
						{
							if (eg.constructed && !eg.transformLocked && eg.weldUnits != null)
							{
								// Fixed vertices are collected again on each call.
								eg.fixedVerts.Clear();
								if (eg.weldUnits != null)
								{
									foreach (WeldUnit wu in eg.weldUnits)
									{
										// Only the first weld unit that reaches a vertex decides
										// its state. A vertex that was welded and has Shift held
										// is pinned; otherwise its change flags and weld flag are
										// cleared.
										if (BaseVertex.ContainedInComponent(wu.vertA) && fixed_vert_pos_table[wu.vertA] == null)
										{
											if (wu.weldA && shiftKeyDown)
											{
												fixed_vert_pos_table[wu.vertA] = wu.weldAPos;
												AddDisplayPoint(wu.weldAPos, wu.vertA, ex.component);
											}
											else
											{
												wu.iniVertAPosChanged = false;
												wu.iniEdgeVertAPosChanged = false;
												wu.edgeAVertBPosChanged = false;

												//不需要锁定的就关闭双向锁定
												wu.weldA = false;
											}
										}

										// This branch checks whether vertB is present and acts on
										// vertB.
										if ((wu.vertB != null) && BaseVertex.ContainedInComponent(wu.vertB) && fixed_vert_pos_table[wu.vertB] == null)
										{
											if (wu.weldB && shiftKeyDown)
											{
												fixed_vert_pos_table[wu.vertB] = wu.weldBPos;
												AddDisplayPoint(wu.weldBPos, wu.vertB, ex.component);
											}
											else
											{
												wu.iniVertBPosChanged = false;
												wu.iniEdgeVertBPosChanged = false;
												wu.edgeBVertBPosChanged = false;

												//不需要锁定的就关闭双向锁定
												wu.weldB = false;
											}
										}
									}
								}
							}
						}
					}

					// The auto-weld threshold is stored in degrees.
					float maxAngle = Geometry.DegreeToRadian(ModelDesigner.PolygonExtrusionAutoWeldThreshAngle);
					foreach (ExtrudeUnit ex in this.ot)
					{
						// Records the positions just before welding, so the next call can undo
						// this call's welding at its start.
						ex.tbRestore_Vert_Pos.Clear(); //第二步计算前进行记录
						foreach (ExtrudeGroup eg in ex.extrudeGroups)
						{
							if (eg.constructed && !eg.transformLocked && eg.weldUnits != null)
							{
								foreach (WeldUnit wu in eg.weldUnits)
								{
									if ((wu.vertA != null) && (BaseVertex.ContainedInComponent(wu.vertA)) && (ex.tbRestore_Vert_Pos[wu.vertA] == null))
									{
										ex.tbRestore_Vert_Pos[wu.vertA] = ex.component.ar_VertexGeometryInfos[wu.vertA.vertexIndexInArray].vPos_XXX;
									}
									if ((wu.vertB != null) && (BaseVertex.ContainedInComponent(wu.vertB)) && (ex.tbRestore_Vert_Pos[wu.vertB] == null))
									{
										ex.tbRestore_Vert_Pos[wu.vertB] = ex.component.ar_VertexGeometryInfos[wu.vertB.vertexIndexInArray].vPos_XXX;
									}
								}
							}
						}

						// Runs two passes per group. The first classifies each moving vertex into
						// one of four tables, and the second writes the final positions using
						// those tables as overrides.
						foreach (ExtrudeGroup eg in ex.extrudeGroups)
						{
							if (eg.constructed && !eg.transformLocked && eg.weldUnits != null)
							{
								// tb_8 holds positions clamped along the edge, tb_7 marks vertices
								// that hit the edge's far end, tb_9 holds backward positions in
								// the overlap variant, and tb_10 holds unchanged positions.
								Hashtable tb_8 = new Hashtable();
								Hashtable tb_7 = new Hashtable();
								Hashtable tb_9 = new Hashtable();
								Hashtable tb_10 = new Hashtable();
								foreach (WeldUnit wu in eg.weldUnits)
								{
									if (BaseVertex.ContainedInComponent(wu.iniVertA) && BaseVertex.ContainedInComponent(wu.iniVertB))
									{
										if ((wu.vertA != null) && (BaseVertex.ContainedInComponent(wu.vertA)) && fixed_vert_pos_table[wu.vertA] == null)
										{
											//要求约束获取边缘的部分
											Vector3 destPos = ex.component.ar_VertexGeometryInfos[wu.vertA.vertexIndexInArray].vPos_XXX;
											//偏离的大小
											Vector3 diff1 = destPos - wu.vertAPos;
											if (wu.edgeA != null)
											{
												//参考方向
												Vector3 baseVec = wu.edgeAVertCPos - wu.iniVertAPos;
												// Compares the vertex's deviation from its stored
												// position with the edge from iniVertAPos toward
												// edgeAVertCPos.
												float angle = My3DUtil.GetAngleBetweenTwoVectors(diff1, baseVec);
												if (angle < maxAngle)
												{
													// The deviation length divided by the cosine gives
													// the distance along the edge. For example, a
													// deviation of 1 at 60 degrees gives 2. The result
													// is capped at the edge length, and a capped vertex
													// is marked in tb_7.
													float kf = diff1.Length();
													kf = kf / (float)Math.Cos(angle);
													if (float.IsInfinity(kf) || float.IsNaN(kf) || kf > (wu.edgeAVertCPos - wu.iniVertAPos).Length())
													{
														kf = (wu.edgeAVertCPos - wu.iniVertAPos).Length();
														//还得把相关模式置位
														tb_7[wu.vertA] = wu;
													}
													Vector3 axis = My3DUtil.NormalizeVector3(wu.edgeAVertCPos - wu.iniVertAPos);
													tb_8[wu.vertA] = destPos = wu.iniVertAPos + kf * axis;
													tb_8[wu.vertA] = destPos;
												}
												else
												{
													// In the overlap variant, a deviation almost
													// opposite to the edge has a negative cosine. kf is
													// then negative and the vertex lies behind
													// iniVertAPos. Only non-finite or large positive
													// values are capped, at 2000 edge lengths.
													bool specialHandlingXX = false;
													if (isOverlapVariant && angle > (Geometry.DegreeToRadian(180.0f) - maxAngle))
													{
														//所有四边形都会走这个流程
														//要限制
														float kf = diff1.Length();
														kf = kf / (float)Math.Cos(angle);
														float multi_2 = 2000.0f;
														float kf_limit = multi_2 * (wu.edgeAVertCPos - wu.iniVertAPos).Length();
														if (float.IsInfinity(kf) || float.IsNaN(kf) || kf > kf_limit)
														{
															kf = kf_limit;
														}
														Vector3 axis = My3DUtil.NormalizeVector3(wu.edgeAVertCPos - wu.iniVertAPos);
														tb_9[wu.vertA] = destPos = wu.iniVertAPos + kf * axis;
														specialHandlingXX = true;
													}
													// Any other deviation keeps the vertex where
													// placement put it.
													if (!specialHandlingXX)
													{
														//直接回位
														tb_10[wu.vertA] = destPos;
													}
                                                }
											}
										}
										// Same classification for the second side, measured
										// against edge B.
										if ((wu.vertB != null) && (BaseVertex.ContainedInComponent(wu.vertB)) && fixed_vert_pos_table[wu.vertB] == null)
										{
											//要求约束获取边缘的部分
											Vector3 destPos = ex.component.ar_VertexGeometryInfos[wu.vertB.vertexIndexInArray].vPos_XXX;
											//偏离的大小
											Vector3 diff1 = destPos - wu.vertBPos;
											if (wu.edgeB != null)
											{
												//参考方向
												Vector3 baseVec = wu.edgeBVertCPos - wu.iniVertBPos;
												float angle = My3DUtil.GetAngleBetweenTwoVectors(diff1, baseVec);
												if (angle < maxAngle)
												{
													float kf = diff1.Length();
													kf = kf / (float)Math.Cos(angle);
													if (float.IsInfinity(kf) || float.IsNaN(kf) || kf > (wu.edgeBVertCPos - wu.iniVertBPos).Length())
													{
														kf = (wu.edgeBVertCPos - wu.iniVertBPos).Length();
														tb_7[wu.vertB] = wu;
													}
													Vector3 axis = My3DUtil.NormalizeVector3(wu.edgeBVertCPos - wu.iniVertBPos);
													tb_8[wu.vertB] = destPos = wu.iniVertBPos + kf * axis; ;
													tb_8[wu.vertB] = destPos;
												}
												else
												{
													bool specialHandlingXX = false;
													if (isOverlapVariant && angle > (Geometry.DegreeToRadian(180.0f) - maxAngle))
													{
														//所有四边形都会走这个流程
														//要限制
														float kf = diff1.Length();
														kf = kf / (float)Math.Cos(angle);
														float multi_2 = 2000.0f;
														float kf_limit = multi_2 * (wu.edgeBVertCPos - wu.iniVertBPos).Length();
														if (float.IsInfinity(kf) || float.IsNaN(kf) || kf > kf_limit)
														{
															kf = kf_limit;
														}

														Vector3 axis = My3DUtil.NormalizeVector3(wu.edgeBVertCPos - wu.iniVertBPos);
														tb_9[wu.vertB] = destPos = wu.iniVertBPos + kf * axis;
														specialHandlingXX = true;
													}

													if (!specialHandlingXX)
													{
														//直接回位
														tb_10[wu.vertB] = destPos;
													}
                                                }
											}
										}
									}
								}
								// Second pass: final destinations are gathered per vertex and
								// written only after every weld unit of the group has been
								// handled.
								Hashtable new_dest_pos_table = new Hashtable();
								foreach (WeldUnit wu in eg.weldUnits)
								{
									//类似的代码，刚开始写的是8这块的分解，现在数字序号没有改
									if (BaseVertex.ContainedInComponent(wu.iniVertA) && BaseVertex.ContainedInComponent(wu.iniVertB))
									{
										// Pinned vertices go back to their saved weld positions.
										if (fixed_vert_pos_table[wu.vertA] != null)
										{
											new_dest_pos_table[wu.vertA] = (Vector3)fixed_vert_pos_table[wu.vertA];
										}
										if ((wu.vertA != null) && (BaseVertex.ContainedInComponent(wu.vertA)) && fixed_vert_pos_table[wu.vertA] == null)
										{
											//要求约束获取边缘的部分
											Vector3 destPos = ex.component.ar_VertexGeometryInfos[wu.vertA.vertexIndexInArray].vPos_XXX;
											Vector3 diff1 = destPos - wu.vertAPos;
											if (wu.edgeA != null)
											{
												//参考方向
												Vector3 baseVec = wu.edgeAVertCPos - wu.iniVertAPos;
												float angle = My3DUtil.GetAngleBetweenTwoVectors(diff1, baseVec);
												if (angle < maxAngle)
												{
													float kf = diff1.Length();
													kf = kf / (float)Math.Cos(angle);
													// Reaching the far end, within 0.0001 of the
													// component's bounding radius, welds the vertex and
													// marks the end vertex for display.
													if (float.IsInfinity(kf) || float.IsNaN(kf) || kf > (wu.edgeAVertCPos - wu.iniVertAPos).Length() - 0.0001f * ex.component.boundingRadius)
													{
														kf = (wu.edgeAVertCPos - wu.iniVertAPos).Length();
														wu.weldA = true;
														if (wu.edgeAVertC != null && BaseVertex.ContainedInComponent(wu.edgeAVertC))
														{
															AddDisplayPoint(ex.component.ar_VertexGeometryInfos[wu.edgeAVertC.vertexIndexInArray].vPos_XXX, null, ex.component);
														}
													}
													// A position from the first pass overrides the one
													// recomputed here. The result is saved as the weld
													// position and copied to the linked edge vertices,
													// unless iniVertA was already fixed in this call.
													Vector3 axis = My3DUtil.NormalizeVector3(wu.edgeAVertCPos - wu.iniVertAPos);
													new_dest_pos_table[wu.vertA] = destPos = wu.iniVertAPos + kf * axis;
													if (tb_8[wu.vertA] != null)
													{
														new_dest_pos_table[wu.vertA] = destPos = (Vector3)tb_8[wu.vertA];
													}
													wu.weldAPos = destPos;
													if (BaseVertex.ContainedInComponent(wu.iniVertA) && !eg.fixedVerts.Contains(wu.iniVertA))
													{
														ex.component.ar_VertexGeometryInfos[wu.iniVertA.vertexIndexInArray].vPos_XXX = destPos;
														wu.iniVertAPosChanged = true;
														UpdateSymmetricalVertexPosition(ex, wu.iniVertA, wu.iniVertA.component.ar_VertexGeometryInfos[wu.iniVertA.vertexIndexInArray].vPos_XXX);
													}
													if (BaseVertex.ContainedInComponent(wu.iniEdgeVertA))
													{
														ex.component.ar_VertexGeometryInfos[wu.iniEdgeVertA.vertexIndexInArray].vPos_XXX = destPos;
														wu.iniEdgeVertAPosChanged = true;
														UpdateSymmetricalVertexPosition(ex, wu.iniEdgeVertA, wu.iniEdgeVertA.component.ar_VertexGeometryInfos[wu.iniEdgeVertA.vertexIndexInArray].vPos_XXX);
													}
                                                    if (wu.edgeAVertB != null && BaseVertex.ContainedInComponent(wu.edgeAVertB))
                                                    {
                                                        ex.component.ar_VertexGeometryInfos[wu.edgeAVertB.vertexIndexInArray].vPos_XXX = destPos;
                                                        wu.edgeAVertBPosChanged = true;
                                                        UpdateSymmetricalVertexPosition(ex, wu.edgeAVertB, wu.edgeAVertB.component.ar_VertexGeometryInfos[wu.edgeAVertB.vertexIndexInArray].vPos_XXX);
                                                    }
                                                }
												else
												{
													// For larger angles, the vertex takes its first-pass
													// result in order tb_8, tb_9, tb_10. The linked
													// vertices are put back to their stored positions,
													// and iniVertA is fixed unless vertA lies on the
													// symmetry centre.
													if (isOverlapVariant && tb_7[wu.vertA] == null &&
														angle > (Geometry.DegreeToRadian(180.0f) - maxAngle))
													{
														//所有四边形都会走这个流程
														//要限制
														float kf = diff1.Length();
														kf = kf / (float)Math.Cos(angle);
														float multi_2 = 2000.0f;
														float kf_limit = multi_2 * (wu.edgeAVertCPos - wu.iniVertAPos).Length();
														if (float.IsInfinity(kf) || float.IsNaN(kf) || kf > kf_limit)
														{
															kf = kf_limit;
														}
														Vector3 axis = My3DUtil.NormalizeVector3(wu.edgeAVertCPos - wu.iniVertAPos);
														new_dest_pos_table[wu.vertA] = destPos = wu.iniVertAPos + kf * axis;
													}
													if (tb_8[wu.vertA] != null)
													{
														new_dest_pos_table[wu.vertA] = destPos = (Vector3)tb_8[wu.vertA];
													}
													else if (tb_9[wu.vertA] != null)
													{
														new_dest_pos_table[wu.vertA] = destPos = (Vector3)tb_9[wu.vertA];
													}
													else if (tb_10[wu.vertA] != null)
													{
														new_dest_pos_table[wu.vertA] = destPos = (Vector3)tb_10[wu.vertA];
													}
													if (BaseVertex.ContainedInComponent(wu.iniVertA))
													{
														ex.component.ar_VertexGeometryInfos[wu.iniVertA.vertexIndexInArray].vPos_XXX = wu.iniVertAPos;
														UpdateSymmetricalVertexPosition(ex, wu.iniVertA, wu.iniVertA.component.ar_VertexGeometryInfos[wu.iniVertA.vertexIndexInArray].vPos_XXX);
														if (!ex.component.ar_VertexSymmetryInfos[wu.vertA.vertexIndexInArray].symmetryCenter)
														{ 
															eg.fixedVerts.Add(wu.iniVertA);
														}
													}
													if (BaseVertex.ContainedInComponent(wu.iniEdgeVertA))
													{
														ex.component.ar_VertexGeometryInfos[wu.iniEdgeVertA.vertexIndexInArray].vPos_XXX = wu.iniEdgeVertAPos;
														UpdateSymmetricalVertexPosition(ex, wu.iniEdgeVertA, wu.iniEdgeVertA.component.ar_VertexGeometryInfos[wu.iniEdgeVertA.vertexIndexInArray].vPos_XXX);
													}
                                                    if (wu.edgeAVertB != null && BaseVertex.ContainedInComponent(wu.edgeAVertB))
                                                    {
                                                        ex.component.ar_VertexGeometryInfos[wu.edgeAVertB.vertexIndexInArray].vPos_XXX = wu.edgeAVertBPos;
                                                        UpdateSymmetricalVertexPosition(ex, wu.edgeAVertB, wu.edgeAVertB.component.ar_VertexGeometryInfos[wu.edgeAVertB.vertexIndexInArray].vPos_XXX);
                                                    }
                                                }
                                            }
										}
										// Mirror of the first side's handling for vertB and its
										// edge.
										if (fixed_vert_pos_table[wu.vertB] != null)
										{
											new_dest_pos_table[wu.vertB] = (Vector3)fixed_vert_pos_table[wu.vertB];
										}
										if ((wu.vertB != null) && (BaseVertex.ContainedInComponent(wu.vertB)) && fixed_vert_pos_table[wu.vertB] == null)
										{
											//要求约束获取边缘的部分
											Vector3 destPos = ex.component.ar_VertexGeometryInfos[wu.vertB.vertexIndexInArray].vPos_XXX;
											Vector3 diff1 = destPos - wu.vertBPos;
											if (wu.edgeB != null)
											{
												//参考方向
												Vector3 baseVec = wu.edgeBVertCPos - wu.iniVertBPos;
												float angle = My3DUtil.GetAngleBetweenTwoVectors(diff1, baseVec);
												if (angle < maxAngle)
												{
													float kf = diff1.Length();
													kf = kf / (float)Math.Cos(angle);
													if (float.IsInfinity(kf) || float.IsNaN(kf) || kf > (wu.edgeBVertCPos - wu.iniVertBPos).Length() - 0.0001f * ex.component.boundingRadius)
													{
														kf = (wu.edgeBVertCPos - wu.iniVertBPos).Length();
														wu.weldB = true;
														if (wu.edgeBVertC != null && BaseVertex.ContainedInComponent(wu.edgeBVertC))
														{
															AddDisplayPoint(ex.component.ar_VertexGeometryInfos[wu.edgeBVertC.vertexIndexInArray].vPos_XXX, null, ex.component);
														}
													}
													Vector3 axis = My3DUtil.NormalizeVector3(wu.edgeBVertCPos - wu.iniVertBPos);
													new_dest_pos_table[wu.vertB] = destPos = wu.iniVertBPos + kf * axis;
													if (tb_8[wu.vertB] != null)
													{
														new_dest_pos_table[wu.vertB] = destPos = (Vector3)tb_8[wu.vertB];
													}
													wu.weldBPos = destPos;
													if (BaseVertex.ContainedInComponent(wu.iniVertB) && !eg.fixedVerts.Contains(wu.iniVertB))
													{
														ex.component.ar_VertexGeometryInfos[wu.iniVertB.vertexIndexInArray].vPos_XXX = destPos;
														wu.iniVertBPosChanged = true;
														UpdateSymmetricalVertexPosition(ex, wu.iniVertB, wu.iniVertB.component.ar_VertexGeometryInfos[wu.iniVertB.vertexIndexInArray].vPos_XXX);
													}
													if (BaseVertex.ContainedInComponent(wu.iniEdgeVertB))
													{
														ex.component.ar_VertexGeometryInfos[wu.iniEdgeVertB.vertexIndexInArray].vPos_XXX = destPos;
														wu.iniEdgeVertBPosChanged = true;
														UpdateSymmetricalVertexPosition(ex, wu.iniEdgeVertB, wu.iniEdgeVertB.component.ar_VertexGeometryInfos[wu.iniEdgeVertB.vertexIndexInArray].vPos_XXX);
													}

                                                    if (wu.edgeBVertB != null && BaseVertex.ContainedInComponent(wu.edgeBVertB))
                                                    {
                                                        ex.component.ar_VertexGeometryInfos[wu.edgeBVertB.vertexIndexInArray].vPos_XXX = destPos;
                                                        wu.edgeBVertBPosChanged = true;
                                                        UpdateSymmetricalVertexPosition(ex, wu.edgeBVertB, wu.edgeBVertB.component.ar_VertexGeometryInfos[wu.edgeBVertB.vertexIndexInArray].vPos_XXX);
                                                    }
                                                }
                                                else
												{
													if (isOverlapVariant && tb_7[wu.vertB] == null &&
														angle > (Geometry.DegreeToRadian(180.0f) - maxAngle))
													{
														//所有四边形都会走这个流程
														//要限制
														float kf = diff1.Length();
														kf = kf / (float)Math.Cos(angle);
														float multi_2 = 2000.0f;
														float kf_limit = multi_2 * (wu.edgeBVertCPos - wu.iniVertBPos).Length();
														if (float.IsInfinity(kf) || float.IsNaN(kf) || kf > kf_limit)
														{
															kf = kf_limit;
														}
														Vector3 axis = My3DUtil.NormalizeVector3(wu.edgeBVertCPos - wu.iniVertBPos);
														new_dest_pos_table[wu.vertB] = wu.iniVertBPos + kf * axis;
													}
													if (tb_8[wu.vertB] != null)
													{
														new_dest_pos_table[wu.vertB] = destPos = (Vector3)tb_8[wu.vertB];
													}
													else if (tb_9[wu.vertB] != null)
													{
														new_dest_pos_table[wu.vertB] = destPos = (Vector3)tb_9[wu.vertB];
													}
													else if (tb_10[wu.vertB] != null)
													{
														new_dest_pos_table[wu.vertB] = destPos = (Vector3)tb_10[wu.vertB];
													}
													if (BaseVertex.ContainedInComponent(wu.iniVertB))
													{
														ex.component.ar_VertexGeometryInfos[wu.iniVertB.vertexIndexInArray].vPos_XXX = wu.iniVertBPos;
														UpdateSymmetricalVertexPosition(ex, wu.iniVertB, wu.iniVertB.component.ar_VertexGeometryInfos[wu.iniVertB.vertexIndexInArray].vPos_XXX);
														if (!ex.component.ar_VertexSymmetryInfos[wu.vertB.vertexIndexInArray].symmetryCenter)
														{
															eg.fixedVerts.Add(wu.iniVertB);
														}
													}
													if (BaseVertex.ContainedInComponent(wu.iniEdgeVertB))
													{
														ex.component.ar_VertexGeometryInfos[wu.iniEdgeVertB.vertexIndexInArray].vPos_XXX = wu.iniEdgeVertBPos;
														UpdateSymmetricalVertexPosition(ex, wu.iniEdgeVertB, wu.iniEdgeVertB.component.ar_VertexGeometryInfos[wu.iniEdgeVertB.vertexIndexInArray].vPos_XXX);
                                                    }
                                                    if (wu.edgeBVertB != null && BaseVertex.ContainedInComponent(wu.edgeBVertB))
                                                    {
                                                        ex.component.ar_VertexGeometryInfos[wu.edgeBVertB.vertexIndexInArray].vPos_XXX = wu.edgeBVertBPos;
                                                        UpdateSymmetricalVertexPosition(ex, wu.edgeBVertB, wu.edgeBVertB.component.ar_VertexGeometryInfos[wu.edgeBVertB.vertexIndexInArray].vPos_XXX);
                                                    }
                                                }
                                            }
										}
									}
								}
								// Writes every gathered destination and updates its symmetric
								// counterpart.
								foreach (Vertex v in new_dest_pos_table.Keys)
								{
									ex.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)new_dest_pos_table[v];
									UpdateSymmetricalVertexPosition(ex, v, ex.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
								}
							}
						}
					}

					//上面那样处理会对移动边缘产生影响而且导致移动的过长
					foreach (ExtrudeUnit ex in this.ot)
					{
						// Fixed inner vertices are put back to their stored positions after all
						// groups and units have run, so writes made later in the pass cannot leave
						// them displaced.
						foreach (ExtrudeGroup eg in ex.extrudeGroups)
						{
							if (eg.constructed && !eg.transformLocked && eg.weldUnits != null)
							{
								foreach (WeldUnit wu in eg.weldUnits)
								{
									if (eg.fixedVerts.Contains(wu.iniVertA))
									{
										wu.iniVertAPosChanged = false;
										ex.component.ar_VertexGeometryInfos[wu.iniVertA.vertexIndexInArray].vPos_XXX = wu.iniVertAPos;
									}
									if (eg.fixedVerts.Contains(wu.iniVertB))
									{
										wu.iniVertBPosChanged = false;
										ex.component.ar_VertexGeometryInfos[wu.iniVertB.vertexIndexInArray].vPos_XXX = wu.iniVertBPos;
									}
								}
							}
						}
					}
				}


				// Snapping to surfaces is skipped in push-pull, overlapping and conform modes.
				if (this.SnapToSurface && !this.IsInPushPullMode && !this.IsOverlappingStyle && !this.IsInConformMode)
				{
					foreach (ExtrudeUnit ex in ot)
					{
						// Targets are the visible mesh and spline characters other than the one
						// being edited.
						ArrayList filterdCharacters = new ArrayList();
						foreach (CharacterHolder ch in this.modelDesigner.meshSplineCharacters)
						{
							if (!ch.hidden_XXX && (ch != ex.component.characterHolder))
							{
								filterdCharacters.Add(ch);
							}
						}
						Matrix m = ex.component.frame.CombinedTransformationMatrix;
						Matrix inv = Matrix.Invert(m);
						foreach (ExtrudeGroup eg in ex.extrudeGroups)
						{
							if (eg.constructed && !eg.transformLocked && eg.extrudedVertexOriginalPositionTable != null)
							{
								foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
								{
									if (BaseVertex.ContainedInComponent(v))
									{
										// A world-space ray is cast from the vertex's original
										// position along its move direction. Polygons in the
										// vertex's own smooth groups are passed along with it, and
										// on a hit the vertex is moved to the hit point in local
										// space; on a miss it stays where it is.
										Vector3 pt = (Vector3)eg.extrudedVertexOriginalPositionTable[v];
										Vector3 origDir = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - pt;
										pt = Vector3.TransformCoordinate(pt, m);
										origDir = My3DUtil.NormalizeVector3(Vector3.TransformNormal(origDir, m));
										ArrayList related_polys = v.GetAllPolysFromSmoothGroups();
										Polygon pIntersect; Vector3 nsIntersectPoint;
										this.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(filterdCharacters, null, related_polys, pt, origDir, out pIntersect, out nsIntersectPoint);
										if (pIntersect != null)
										{
											v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(nsIntersectPoint, inv);
											//目标约束
											//成功后，根据当前对称顶点的情况，更新对称顶点
											this.MoveSymmetryVertex(ex, v);
										}
									}
								}
							}
						}
					}
				}


				// Edge-inserted vertices are updated only after every other step has placed the
				// main vertices.
				foreach (ExtrudeUnit ex in this.ot)
				{
					ex.MoveEdgeInsertVertices();
				}

				bool tempFlag = true;
				//10202023 先进行必要的检测
				if (tempFlag)
				{
					// After the mesh update, push-pull mode reruns MoveExtrudeGroup_Core with zero
					// amount, the same arguments and canWeld false, then starts a new push-pull
					// extrusion except for inset and bevel tools. Projected conforms and snap
					// points prevent this.
					if (UpdateMeshVertexPosition() && this.IsInPushPullMode && (!projectConformPerformed_someUnit) && refSnapPt == null)
					{
						this.MoveExtrudeGroup_Core(0 * amount, cursorDir, targetPtRef, targetDirRef, maintainOriginalFacing, alongSpline, autoAlongSpline, vOffsetRef, refMatFramed, refMatScale, globalScale, localScale, globalTwist, localTwist, refSnapPt, false);
						
						if ((!this.isInsetTool) && (!this.isExtrudeBevelTool))
						{
							this.StartNewPushPullExtrusion();
						}
						
					}
				}
				else
				{
					this.CancelAction();
					return;
				}
			}
			
		}
	}
}
