/*
 * Finds the point a screen cursor position should snap to, searching mesh vertices of mesh
 * characters and then spline points of curve characters near (x, y). Each search keeps its own
 * nearest candidate by on-screen distance, reading screen positions cached per view target rather
 * than projecting anything itself. Parallel loops share the running minimum and result locals and
 * update them under a lock. When both searches succeed, the candidate nearer the eye along the
 * view direction wins. The winner's world position, its vertex or spline point object, and for
 * ordinary spline points the curve character and point index are returned through out parameters.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.IO;
using System.Threading.Tasks;
using SlimDX;
using SlimDX.Direct3D9;
using TransformManager = LanlaNor.AnimationDesign.ModelDesigner.TransformManager;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
		/// <summary>
		/// Returns true when any candidate lies within tolerance of (x, y); x, y and tolerance
		/// share the units of the cached screen positions, and x, y are truncated to int for the
		/// bounding-rectangle tests. Characters and components are filtered by the TransformManager
		/// exclusion and restriction sets. Frozen components are skipped only when
		/// freezedComponentBlocked is true. Passing true for
		/// excludeUnselectedObjectsAndSplineObjects limits the mesh search to selected characters
		/// and skips the spline search entirely. With no hit, intersectPt is Vector3.Zero,
		/// snappedVertex and snappedCurveCharacter are null and snappedCubicPointIndex is -1.
		/// </summary>
		public static bool GetVertexSnapPoint(float x, float y, float tolerance, AbstractGraphicWindow graphicWindow, ArrayList characters,
			CharacterHolder exclusiveCharacter, ArrayList excludeChs, Component hintComponent, bool freezedComponentBlocked, bool excludeUnselectedObjectsAndSplineObjects, out Vector3 intersectPt, out object snappedVertex, out CurveCharacter snappedCurveCharacter, out int snappedCubicPointIndex)
		{
			
			// Tallies, using the same filters as the mesh search below, the characters whose
			// screen data is usable, those of them that are visible, unfrozen, unexcluded meshes,
			// and those whose bounding rectangle holds the cursor.
			int rectConformingNum = 0, screenPositionConformingNum = 0, passNum = 0;
			Vector3 vEyePt, vLookAt;
			int targetIndex;
			foreach (CharacterHolder ch in characters)
			{
				if ((!excludeUnselectedObjectsAndSplineObjects || ch.Selected) && !TransformManager.excludeSnappingObjects.Contains(ch))
				{
					// Screen data counts as usable when it is first-face data, when the character
					// has no designer, or when neither of the designer's screen-data threads is
					// running.
					if (ch.IsScrDataThreadFirstFace || ch.modelDesigner == null || !ch.modelDesigner.IsEitherScrDataThreadAlive)
					{
						rectConformingNum++;
						if (ch != exclusiveCharacter && !ch.hidden_XXX && !ch.FreezedSoUnsnapable && ch.isMeshObject)
						{
							if (excludeChs != null && excludeChs.Contains(ch))
								continue;
							screenPositionConformingNum++;
							if (ch.BoundingRectContainsPoint((int)x, (int)y))
							{
								passNum++;
							}
						}
					}
				}
			}
			
			// All out parameters are set before any search, so a call that finds nothing still
			// returns defined values.
			bool hasPoint = false;
			intersectPt = Vector3.Zero;
			snappedVertex = null;
            object snappedSplinePoint = null;
			snappedCurveCharacter = null;
			snappedCubicPointIndex = -1;
			
            object objVertex = null;
			// The eye point and the unit view direction come from the window's selected present
			// target; the final choice between a mesh and a spline candidate measures depth with
			// them.
			vEyePt = graphicWindow.selectedPresentTarget.vEyePt;
			vLookAt = graphicWindow.selectedPresentTarget.vEyeLookAtPt - vEyePt;
			vLookAt.Normalize ();
			// Chooses which of the four per-view cached arrays (suffix 0 to 3) to read; any index
			// other than 1, 2 or 3 falls back to set 0.
			targetIndex = graphicWindow.SelectedPresentTargetIndex;
			ReferenceVector3 snapPtVertex = null;
			
			{
				// Shared by every character and component in the mesh search, so the result is the
				// nearest vertex over the whole scene, not per component. Mesh vertices store
				// shade 0, and only the isolated-vertex rule below compares shades.
				float minOffPt = Single.MaxValue, minShade = Single.MaxValue;
				foreach (CharacterHolder ch in characters)
				{
					if ((!excludeUnselectedObjectsAndSplineObjects || ch.Selected) && !TransformManager.excludeSnappingObjects.Contains(ch))
					{
						// Repeats the usable-screen-data test and the visibility, freeze,
						// exclusion and mesh-only tests of the tally loop, so only characters that
						// pass all of them are searched.
						if ((ch.IsScrDataThreadFirstFace || ch.modelDesigner == null || !ch.modelDesigner.IsEitherScrDataThreadAlive) && ch != exclusiveCharacter && !ch.hidden_XXX && !ch.FreezedSoUnsnapable && ch.isMeshObject )
						{
							if (excludeChs != null)
							{
								if (excludeChs.Contains(ch))
									continue;
							}
							
							// Cheap rejection: only characters, and below only components, whose
							// screen bounding rectangle contains the cursor have their vertices
							// scanned.
							if (ch.BoundingRectContainsPoint((int)x, (int)y))
							{
								
								foreach (Component c in ch.components)
								{
									if (TransformManager.excludeSnappingComponents.Contains(c))
										continue;
									// A hint component limits the search to that single component.
									if (hintComponent != null)
									{
										if (c != hintComponent)
											continue;
									}
									// When TransformManager names a possible snapping component,
									// every other component is ignored; for non-instance
									// components the vertex loops also require membership in
									// possibleSnappingVertices.
									if (TransformManager.possibleSnappingComponent != null)
									{
										if (c != TransformManager.possibleSnappingComponent)
											continue;
									}
									if (c.hidden)
										continue;
									
									if (c.Freezed && freezedComponentBlocked)
										continue;
									
									if (c.BoundingRectContainsPoint((int)x, (int)y))
									{
										// Components with neither mesh nor isolated vertices are
										// skipped, so the cached arrays below are read only for
										// components that have vertices.
										if (c.ar_Vertexs.Length > 0 || c.ar_ISOVertexs.Length > 0)
										{
											// The cull flags and the screen X, Y and Z arrays are
											// indexed by vertexIndexInArray and must belong to the
											// same view target as the cursor position.
											bool[] ar_VertexCullInfos = c.ar_VertexCullInfos0;
											if (targetIndex == 1)
												ar_VertexCullInfos = c.ar_VertexCullInfos1;
											else if (targetIndex == 2)
												ar_VertexCullInfos = c.ar_VertexCullInfos2;
											else if (targetIndex == 3)
												ar_VertexCullInfos = c.ar_VertexCullInfos3;
											float[] ar_VertexScrPresentInfosScrX = c.ar_VertexScrPresentInfosScrX0;
											if (targetIndex == 1)
												ar_VertexScrPresentInfosScrX = c.ar_VertexScrPresentInfosScrX1;
											else if (targetIndex == 2)
												ar_VertexScrPresentInfosScrX = c.ar_VertexScrPresentInfosScrX2;
											else if (targetIndex == 3)
												ar_VertexScrPresentInfosScrX = c.ar_VertexScrPresentInfosScrX3;
											float[] ar_VertexScrPresentInfosScrY = c.ar_VertexScrPresentInfosScrY0;
											if (targetIndex == 1)
												ar_VertexScrPresentInfosScrY = c.ar_VertexScrPresentInfosScrY1;
											else if (targetIndex == 2)
												ar_VertexScrPresentInfosScrY = c.ar_VertexScrPresentInfosScrY2;
											else if (targetIndex == 3)
												ar_VertexScrPresentInfosScrY = c.ar_VertexScrPresentInfosScrY3;
											float[] ar_VertexScrPresentInfosScrZ = c.ar_VertexScrPresentInfosScrZ0;
											if (targetIndex == 1)
												ar_VertexScrPresentInfosScrZ = c.ar_VertexScrPresentInfosScrZ1;
											else if (targetIndex == 2)
												ar_VertexScrPresentInfosScrZ = c.ar_VertexScrPresentInfosScrZ2;
											else if (targetIndex == 3)
												ar_VertexScrPresentInfosScrZ = c.ar_VertexScrPresentInfosScrZ3;
											float[] ar_ISOVertexScrPresentInfosScrX = c.ar_ISOVertexScrPresentInfosScrX0;
											if (targetIndex == 1)
												ar_ISOVertexScrPresentInfosScrX = c.ar_ISOVertexScrPresentInfosScrX1;
											else if (targetIndex == 2)
												ar_ISOVertexScrPresentInfosScrX = c.ar_ISOVertexScrPresentInfosScrX2;
											else if (targetIndex == 3)
												ar_ISOVertexScrPresentInfosScrX = c.ar_ISOVertexScrPresentInfosScrX3;
											float[] ar_ISOVertexScrPresentInfosScrY = c.ar_ISOVertexScrPresentInfosScrY0;
											if (targetIndex == 1)
												ar_ISOVertexScrPresentInfosScrY = c.ar_ISOVertexScrPresentInfosScrY1;
											else if (targetIndex == 2)
												ar_ISOVertexScrPresentInfosScrY = c.ar_ISOVertexScrPresentInfosScrY2;
											else if (targetIndex == 3)
												ar_ISOVertexScrPresentInfosScrY = c.ar_ISOVertexScrPresentInfosScrY3;
											float[] ar_ISOVertexScrPresentInfosScrZ = c.ar_ISOVertexScrPresentInfosScrZ0;
											if (targetIndex == 1)
												ar_ISOVertexScrPresentInfosScrZ = c.ar_ISOVertexScrPresentInfosScrZ1;
											else if (targetIndex == 2)
												ar_ISOVertexScrPresentInfosScrZ = c.ar_ISOVertexScrPresentInfosScrZ2;
											else if (targetIndex == 3)
												ar_ISOVertexScrPresentInfosScrZ = c.ar_ISOVertexScrPresentInfosScrZ3;
											// Instance components hold InstanceVertex wrappers
											// around the source component's vertices, so positions
											// are taken from the source and carried into the
											// instance's place.
											if (c.IsInstance)
											{
												// mat takes a point out of the source character's
												// object space (inverse object matrix), applies the
												// source's scale vector, then applies this
												// character's instance transform.
												Matrix mat = Matrix.Invert(((BasicVisibleObject)c.instanceSourceComponent.characterHolder.CharacterObject).ObjectMatrix) * Matrix.Scaling(((BasicVisibleObject)c.instanceSourceComponent.characterHolder.CharacterObject).vScale) * ch.InstanceTransformMatrix;
												// mat2 is the source frame's combined transform; a
												// source vertex position is transformed by mat2
												// first and then by mat to give its world position.
												Matrix mat2 = c.instanceSourceComponent.frame.CombinedTransformationMatrix;
												Vector3 vLookAt1 = Vector3.TransformNormal(vLookAt, Matrix.Invert(mat2 * mat));
												Vector3 vEyePt1 = Vector3.TransformCoordinate(vEyePt, Matrix.Invert(mat2 * mat));
												if (c.ar_Vertexs.Length > 0)
												{
													// Inside the Length > 0 branch the Length < 1 test
													// never holds, so this sequential path runs only
													// when multithreading is disabled.
													if (AbstractGraphicWindow.MultiThreadingDisabled || c.ar_Vertexs.Length < 1)
													{
														for (int i = 0; i < c.ar_Vertexs.Length; i++)
														{
															InstanceVertex vertex = (InstanceVertex)c.ar_Vertexs[i];
															// A vertex is a candidate only if it is not hidden,
															// not culled in this view, and its cached depth lies
															// strictly between 0 and 1.
															if (!vertex.vertex.subdivisionHidden && !vertex.vertex.polyHidden && !vertex.vertex.subdivisionHidden && !ar_VertexCullInfos[vertex.vertexIndexInArray] && ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] < 1)
															{
																// The square box test rejects most vertices before
																// the square root; the Euclidean check below then
																// trims the corners. With tolerance 5, offsets (4,
																// 4) pass the box but give distance 5.66 and are
																// rejected.
																if (System.Math.Abs(ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) < tolerance && System.Math.Abs(ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y) < tolerance)
																{
																	{
																		float shade = 0;
																		float offPt = (float)System.Math.Sqrt((ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) * (ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) + (ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y) * (ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y));
																		// Only snap point that is near screen position, in other words only intersect position on near screen position has chance to be chosen.
																		if (offPt < tolerance)
																		{
																			// Comparison and update happen together under one
																			// lock so that two parallel workers cannot both
																			// record a closer vertex and leave mismatched
																			// minOffPt, snapPtVertex and objVertex.
																			lock (typeof(Util))
																			{
																				if (minOffPt > offPt)
																				{
																					minOffPt = offPt;
																					minShade = shade;
																					// The snap point is rebuilt in world space from the
																					// source geometry position via mat2 then mat, not
																					// from the screen cache.
																					snapPtVertex = new ReferenceVector3(Vector3.TransformCoordinate(Vector3.TransformCoordinate(vertex.vertex.component.ar_VertexGeometryInfos[vertex.vertex.vertexIndexInArray].vPos_XXX, mat2), mat));
																					objVertex = vertex;
																					hasPoint = true;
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
														// Partitioner.Create splits the vertex range into
														// chunks, each processed sequentially by one worker;
														// all workers write the same captured locals.
														Parallel.ForEach(Partitioner.Create(0, c.ar_Vertexs.Length), (range, loopState) =>
														{
															for (int i = range.Item1; i < range.Item2; i++)
															{
																InstanceVertex vertex = (InstanceVertex)c.ar_Vertexs[i];
																if (vertex.vertex.subdivisionHidden || vertex.vertex.polyHidden || vertex.vertex.subdivisionHidden)
																	continue;
																if (ar_VertexCullInfos[vertex.vertexIndexInArray])
																	continue;
																if (ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] <= 0)
																	continue;
																if (ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] >= 1)
																	continue;
																if (System.Math.Abs(ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) >= tolerance)
																	continue;
																if (System.Math.Abs(ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y) >= tolerance)
																	continue;
																{
																	float shade = 0;
																	float offPt = (float)System.Math.Sqrt((ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) * (ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) + (ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y) * (ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y));
																	// Only snap point that is near screen position, in other words only intersect position on near screen position has chance to be chosen.
																	if (offPt >= tolerance)
																		continue;
																	// Uses the same typeof(Util) lock as the sequential
																	// branch and the parallel spline search.
																	lock (typeof(Util))
																	{
																		if (minOffPt > offPt)
																		{
																			minOffPt = offPt;
																			minShade = shade;
																			snapPtVertex = new ReferenceVector3(Vector3.TransformCoordinate(Vector3.TransformCoordinate(vertex.vertex.component.ar_VertexGeometryInfos[vertex.vertex.vertexIndexInArray].vPos_XXX, mat2), mat));
																			objVertex = vertex;
																			hasPoint = true;
																		}
																	}
																}
															}
															;
														});
													}
												}
											}
											else
											{
												// Eye point and view direction expressed in the
												// component's local frame; the isolated-vertex rule
												// below measures depth in this space.
												Vector3 vLookAt1 = Vector3.TransformNormal(vLookAt, Matrix.Invert(c.frame.CombinedTransformationMatrix));
												Vector3 vEyePt1 = Vector3.TransformCoordinate(vEyePt, Matrix.Invert(c.frame.CombinedTransformationMatrix));
												
												// Per-vertex exclusion flags are used only when some
												// vertices are excluded and this component is listed
												// among the components that own excluded subobjects.
												bool hasExclusiveVertex = false;
												if (TransformManager.excludeSnappingVertices.Count > 0)
												{
													if (TransformManager.excludeSnappingSuobjectComponents.Contains(c))
													{
														hasExclusiveVertex = true;
													}
												}
												
												if (hasExclusiveVertex)
												{
													// Every mesh vertex flag of this component is
													// cleared first so that flags left by an earlier
													// call cannot hide vertices that are no longer
													// excluded.
													foreach (Vertex vertex in c.ar_Vertexs)
													{
														c.ar_VertexModelingAidInfos[vertex.vertexIndexInArray].snappingExcludeFlag = false;
													}
													// Each excluded vertex is flagged in its own
													// component's aid info, isolated vertices in the ISO
													// array and other vertices only when
													// BaseVertex.ContainedInComponent accepts them.
													foreach (Vertex vertex in TransformManager.excludeSnappingVertices)
													{
														if (vertex.isIsolated)
														{
															vertex.component.ar_ISOVertexModelingAidInfos[vertex.vertexIndexInArray].snappingExcludeFlag = true;
														}
														else if (BaseVertex.ContainedInComponent(vertex))
														{
															vertex.component.ar_VertexModelingAidInfos[vertex.vertexIndexInArray].snappingExcludeFlag = true;
														}
													}
												}
												
												// check mesh vertex
												if (c.ar_Vertexs.Length > 0)
												{
													// As in the instance branch, only disabled
													// multithreading selects the sequential loop here.
													if (AbstractGraphicWindow.MultiThreadingDisabled || c.ar_Vertexs.Length < 1)
													{
														for (int i = 0; i < c.ar_Vertexs.Length; i++)
														{
															Vertex vertex = (Vertex)c.ar_Vertexs[i];
															
															if (hasExclusiveVertex)
															{
																if (c.ar_VertexModelingAidInfos[vertex.vertexIndexInArray].snappingExcludeFlag)
																	continue;
															}
															if (TransformManager.possibleSnappingComponent != null)
															{
																if (!TransformManager.possibleSnappingVertices.Contains(vertex))
																	continue;
															}
															if (vertex.subdivisionHidden || vertex.polyHidden || vertex.subdivisionHidden)
																continue;
															if (ar_VertexCullInfos[vertex.vertexIndexInArray])
																continue;
															if (ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] <= 0)
																continue;
															if (ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] >= 1)
																continue;
															if (System.Math.Abs(ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) >= tolerance)
																continue;
															if (System.Math.Abs(ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y) >= tolerance)
																continue;
															{
																float shade = 0;
																float offPt = (float)System.Math.Sqrt((ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) * (ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) + (ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y) * (ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y));
																// Only snap point that is near screen position, in other words only intersect position on near screen position has chance to be chosen.
																if (offPt >= tolerance)
																	continue;
																// World position is the stored geometry position
																// transformed by the owning component's combined
																// frame matrix.
																lock (typeof(Util))
																{
																	if (minOffPt > offPt)
																	{
																		minOffPt = offPt;
																		minShade = shade;
																		snapPtVertex = new ReferenceVector3(Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, vertex.component.frame.CombinedTransformationMatrix));
																		objVertex = vertex;
																		hasPoint = true;
																	}
																}
															}
														}
													}
													else
													{
														// b1 is set when a worker records a closer vertex,
														// and minOffPt1 keeps the smallest screen distance
														// of any visible, unculled vertex before the
														// tolerance tests; both are local to this component.
														bool b1 = false;
														float minOffPt1 = Single.MaxValue;
														int rangeIndex = 0;
														Parallel.ForEach(Partitioner.Create(0, c.ar_Vertexs.Length), (range, loopState) =>
														{
															for (int i = range.Item1; i < range.Item2; i++)
															{
																rangeIndex++;
																Vertex vertex = (Vertex)c.ar_Vertexs[i];
																
																if (hasExclusiveVertex)
																{
																	if (c.ar_VertexModelingAidInfos[vertex.vertexIndexInArray].snappingExcludeFlag)
																		continue;
																}
																if (TransformManager.possibleSnappingComponent != null)
																{
																	if (!TransformManager.possibleSnappingVertices.Contains(vertex))
																		continue;
																}
																if (vertex.subdivisionHidden || vertex.polyHidden || vertex.subdivisionHidden)
																	continue;
																if (ar_VertexCullInfos[vertex.vertexIndexInArray])
																	continue;
																if (ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] <= 0)
																	continue;
																if (ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] >= 1)
																	continue;
																
																// This branch locks the component's modelDesigner
																// rather than typeof(Util), so it relies on that
																// designer object being non-null.
																lock (c.modelDesigner)
																{
																	float offPt2 = (float)System.Math.Sqrt((ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) * (ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) + (ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y) * (ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y));
																	if (minOffPt1 > offPt2)
																	{
																		minOffPt1 = offPt2;
																	}
																}
																if(System.Math.Abs(ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) >= tolerance)
																	continue;
																if (System.Math.Abs(ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y) >= tolerance)
																	continue;
																
																{
																	float shade = 0;
																	float offPt = (float)System.Math.Sqrt((ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) * (ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) + (ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y) * (ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y));
																	// Only snap point that is near screen position, in other words only intersect position on near screen position has chance to be chosen.
																	if (offPt >= tolerance)
																		continue;
																	// The shared minimum and result locals are compared
																	// and written together under the designer lock.
																	lock (c.modelDesigner)
																	{
																		if (minOffPt > offPt)
																		{
																			b1 = true;
																			minOffPt = offPt;
																			minShade = shade;
																			snapPtVertex = new ReferenceVector3(Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, vertex.component.frame.CombinedTransformationMatrix));
																			objVertex = vertex;
																			hasPoint = true;
																		}
																	}
																}
															}
															;
														});
													}
												}
												
												// Repeats the exclusion marking for isolated
												// vertices: the ISO flags of this component are
												// cleared, then every excluded vertex is flagged
												// again before the isolated loop reads them.
												if (hasExclusiveVertex)
												{
													foreach (Vertex vertex in c.ar_ISOVertexs)
													{
														c.ar_ISOVertexModelingAidInfos[vertex.vertexIndexInArray].snappingExcludeFlag = false;
													}
													foreach (Vertex vertex in TransformManager.excludeSnappingVertices)
													{
														if (vertex.isIsolated)
														{
															vertex.component.ar_ISOVertexModelingAidInfos[vertex.vertexIndexInArray].snappingExcludeFlag = true;
														}
														else if (BaseVertex.ContainedInComponent(vertex))
														{
															vertex.component.ar_VertexModelingAidInfos[vertex.vertexIndexInArray].snappingExcludeFlag = true;
														}
													}
												}
												
												// Isolated vertices are considered only while the
												// designer is in vertex mode and the component's
												// character holder is selected.
												if (c.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex && c.characterHolder != null && ((CharacterHolder)c.characterHolder).Selected)
												{
													// check isolate vertex
													foreach (Vertex vertex in c.ar_ISOVertexs)
													{
														if (hasExclusiveVertex)
														{
															if (c.ar_ISOVertexModelingAidInfos[vertex.vertexIndexInArray].snappingExcludeFlag)
																continue;
														}
														if (BaseVertex.IsHidden(vertex))
															continue;
														if (ar_ISOVertexScrPresentInfosScrZ[vertex.vertexIndexInArray] <= 0)
															continue;
														if (ar_ISOVertexScrPresentInfosScrZ[vertex.vertexIndexInArray] >= 1)
															continue;
														if (System.Math.Abs(ar_ISOVertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) >= tolerance)
															continue;
														if (System.Math.Abs(ar_ISOVertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y) >= tolerance)
															continue;
														{
															// Depth of the isolated vertex along the view
															// direction, taken in component-local space from
															// refVPos.
															float shadeDot = Vector3.Dot(vertex.refVPos.v - vEyePt1, vLookAt1);
															float offPt = (float)System.Math.Sqrt((ar_ISOVertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) * (ar_ISOVertexScrPresentInfosScrX[vertex.vertexIndexInArray] - x) + (ar_ISOVertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y) * (ar_ISOVertexScrPresentInfosScrY[vertex.vertexIndexInArray] - y));
															// Ordinary nearest rule unless a vertex is already
															// held and this one's distance is within half the
															// tolerance of the best. In that band the shallower
															// candidate wins even if slightly farther on screen.
															// With tolerance 10 and best distance 3, a vertex at
															// 6 falls in the band (difference 3 is at most 5).
															// Because mesh candidates store shade 0, beating one
															// requires a negative shadeDot.
															if (objVertex == null || System.Math.Abs(offPt - minOffPt) > 0.5f * tolerance)
															{
																if (offPt < tolerance && minOffPt > offPt)
																{
																	minOffPt = offPt;
																	minShade = shadeDot;
																	snapPtVertex = new ReferenceVector3(Vector3.TransformCoordinate(vertex.refVPos.v, vertex.component.frame.CombinedTransformationMatrix));
																	objVertex = vertex;
																	hasPoint = true;
																}
															}
															else if (shadeDot < minShade)
															{
																minOffPt = offPt;
																minShade = shadeDot;
																snapPtVertex = new ReferenceVector3(Vector3.TransformCoordinate(vertex.refVPos.v, vertex.component.frame.CombinedTransformationMatrix));
																objVertex = vertex;
																hasPoint = true;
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
			
			// The spline search keeps its own world point, separate from snapPtVertex, so the two
			// results can be compared afterwards.
			ReferenceVector3 snapPtSplinePt = null;
			
			{
				// make spline point snappable
				{
					CurveCharacter snappedCurveCharacter2 = null;
					int snappedCubicPointIndex2 = -1;
					// Local to the spline search, so spline candidates compete only among
					// themselves; control points and ordinary points share it, and a later one
					// replaces an earlier one only if closer.
					float minOffPt = Single.MaxValue;
					
					foreach (CharacterHolder ch in characters)
					{
						// This test is inside the loop, so the flag skips every character and
						// leaves the spline search without candidates.
						if (excludeUnselectedObjectsAndSplineObjects)
							continue;
						// A selected character whose designer excludes the selected spline from
						// snapping is skipped.
						if (ch.Selected && ch.modelDesigner != null && ch.modelDesigner.ExcludeSelectedSplineInSnapping)
							continue;
						
						if (ch != exclusiveCharacter)
						{
							if (!ch.hidden_XXX)
							{
								if (!ch.FreezedSoUnsnapable)
								{
									// Only non-mesh characters are searched here, and their
									// CharacterObject is cast to CurveCharacter.
									if (!ch.isMeshObject)
									{
										if (excludeChs != null)
										{
											if (excludeChs.Contains(ch))
												continue;
										}
										
										if (ch.BoundingRectContainsPoint((int)x, (int)y))
										{
											CurveCharacter curveCharacter = (CurveCharacter)ch.CharacterObject;

											// check cubic points
											if (curveCharacter.curves.Count > 0)
											{
												// Only the first curve of the character is examined.
												Curve curve = (Curve)curveCharacter.curves[0];
												// A curve whose last point is temporary is left out
												// entirely, both its control points and its ordinary
												// points.
												if (!curve.lastPointIsTemperary)
												{
													// Control and circle points are offered only for
													// selected characters that have a cubic point list.
													if (curve.curveCBPts != null && ch.Selected)
													{
														Matrix matCurveHolding = curveCharacter.GetCurveHoldingMatrix();
														ArrayList curvePointScreenPositionsCB = curve.curvePointScreenPositionsCB;
														for (int i = 0; i < curvePointScreenPositionsCB.Count; i++)
														{
															// Screen positions and cubic points are read by the
															// same index; positions beyond the point list are
															// ignored.
															if (i >= curve.curveCBPts.Count)
																continue;
															CBCurvePoint cubicPt = (CBCurvePoint)curve.curveCBPts[i];
															if ((cubicPt.isControlPt || cubicPt.isCirclePt))
															{
																if (TransformManager.excludeSnappingSplineVertices.Contains(cubicPt))
																	continue;
																
																Vector3 v = (Vector3)curvePointScreenPositionsCB[i];
																// Same depth window, box test and Euclidean nearest
																// rule as for mesh vertices.
																if (v.Z > 0 && v.Z < 1)
																{
																	if (System.Math.Abs(v.X - x) < tolerance)
																	{
																		if (System.Math.Abs(v.Y - y) < tolerance)
																		{
																			float offPt = (float)System.Math.Sqrt((v.X - x) * (v.X - x) + (v.Y - y) * (v.Y - y));
																			if (minOffPt > offPt)
																			{
																				minOffPt = offPt;
																				// The control point's world position is its stored
																				// position transformed by the curve-holding matrix.
																				snapPtSplinePt = new ReferenceVector3(Vector3.TransformCoordinate(cubicPt.vPos, matCurveHolding));
																				snappedSplinePoint = cubicPt;
																				// These static snap directions are written as soon
																				// as the candidate is recorded, even if a mesh
																				// vertex or a later spline point wins in the end.
																				CurveCharacter.snapPointDir = new Vector3(1, 0, 0);
																				CurveCharacter.snapPointBiDir = null;
																				// A control-point hit clears the curve character and
																				// index, so these outputs are returned only for
																				// ordinary curve points.
																				snappedCurveCharacter2 = null;
																				snappedCubicPointIndex2 = -1;
																				hasPoint = true;
																			}
																		}
																	}
																}
															}
														}
													}
												
													// check vertex
													ArrayList curvePointScreenPositions = CurveCharacter.GetCurvePointScreenPositions(curveCharacter, 0);
													// Ordinary points come from the screen positions of
													// curve 0 and are matched to curve.points by index.
													if (curvePointScreenPositions.Count > 0)
													{
														// The Count < 1 test cannot hold inside the Count >
														// 0 branch, so the parallel loop runs unless
														// multithreading is disabled.
														if (AbstractGraphicWindow.MultiThreadingDisabled || curvePointScreenPositions.Count < 1)
														{
															for (int i = 0; i < curvePointScreenPositions.Count; i++)
															{
																if (i >= curve.points.Count)
																	continue;
																if (TransformManager.excludeSnappingSplineVertices.Contains(curve.points[i]))
																	continue;
																// A single point can also be excluded by naming its
																// curve together with its index.
																if (TransformManager.excludeSnappingSplineCurve == curve && TransformManager.excludeSnappingSplineCurvePointIndex == i)
																	continue;
																
																
																CubicPoint cubicPt = (CubicPoint)curve.points[i];
																// Sub-points flagged isCBSubPt are never snap
																// candidates.
																if (!cubicPt.isCBSubPt)
																{
																	Vector3 v = (Vector3)curvePointScreenPositions[i];
																	if (v.Z > 0 && v.Z < 1)
																	{
																		if (System.Math.Abs(v.X - x) < tolerance)
																		{
																			if (System.Math.Abs(v.Y - y) < tolerance)
																			{
																				float offPt = (float)System.Math.Sqrt((v.X - x) * (v.X - x) + (v.Y - y) * (v.Y - y));
																				if (minOffPt > offPt)
																				{
																					minOffPt = offPt;
																					Vector3 pt3D = Vector3.Zero, tangent = Vector3.Zero, rghtBiTangent = Vector3.Zero, btmBiTangent = Vector3.Zero, normal = Vector3.Zero;
																					// GetPointInfo supplies the world point and the
																					// bottom bitangent; the bitangent becomes the static
																					// snap direction.
																					curveCharacter.GetPointInfo(0, i, out pt3D, out tangent, out rghtBiTangent, out btmBiTangent, out normal);
																					snapPtSplinePt = new ReferenceVector3(pt3D);
																					snappedSplinePoint = cubicPt;
																					CurveCharacter.snapPointDir = btmBiTangent;
																					CurveCharacter.snapPointBiDir = null;
																					snappedCurveCharacter2 = curveCharacter;
																					snappedCubicPointIndex2 = i;
																					hasPoint = true;
																				}
																			}
																		}
																	}
																}
															}
														}
														else
														{
															// Each chunk runs sequentially; the shared minimum,
															// the statics and the result locals are updated
															// under the typeof(Util) lock.
															Parallel.ForEach(Partitioner.Create(0, curvePointScreenPositions.Count), (range, loopState) =>
															{
																for (int i = range.Item1; i < range.Item2; i++)
																{
																	if (i >= curve.points.Count)
																		continue;
																	if (TransformManager.excludeSnappingSplineVertices.Contains(curve.points[i]))
																		continue;
																	if (TransformManager.excludeSnappingSplineCurve == curve && TransformManager.excludeSnappingSplineCurvePointIndex == i)
																		continue;
																	
																	
																	CubicPoint cubicPt = (CubicPoint)curve.points[i];
																	if (!cubicPt.isCBSubPt)
																	{
																		Vector3 v = (Vector3)curvePointScreenPositions[i];
																		if (v.Z > 0 && v.Z < 1)
																		{
																			if (System.Math.Abs(v.X - x) < tolerance)
																			{
																				if (System.Math.Abs(v.Y - y) < tolerance)
																				{
																					float offPt = (float)System.Math.Sqrt((v.X - x) * (v.X - x) + (v.Y - y) * (v.Y - y));
																					lock (typeof(Util))
																					{
																						if (minOffPt > offPt)
																						{
																							minOffPt = offPt;
																							Vector3 pt3D = Vector3.Zero, tangent = Vector3.Zero, rghtBiTangent = Vector3.Zero, btmBiTangent = Vector3.Zero, normal = Vector3.Zero;
																							curveCharacter.GetPointInfo(0, i, out pt3D, out tangent, out rghtBiTangent, out btmBiTangent, out normal);
																							snapPtSplinePt = new ReferenceVector3(pt3D);
																							snappedSplinePoint = cubicPt;
																							CurveCharacter.snapPointDir = btmBiTangent;
																							CurveCharacter.snapPointBiDir = null;
																							snappedCurveCharacter2 = curveCharacter;
																							snappedCubicPointIndex2 = i;
																							hasPoint = true;
																						}
																					}
																				}
																			}
																		}
																	}
																};
															});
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
					
					// The curve outputs change only when the last recorded spline candidate was an
					// ordinary curve point.
					if (snappedCurveCharacter2 != null)
					{
						snappedCurveCharacter = snappedCurveCharacter2;
						snappedCubicPointIndex = snappedCubicPointIndex2;
					}
				}
				
				// When both searches found a point, depth along the world view direction decides.
				// A vertex at depth 10 beats a spline point at depth 12, and equal depths go to
				// the spline point.
				if (snapPtVertex != null && snapPtSplinePt != null)
				{
					float offsetDot = Vector3.Dot(snapPtVertex.v - vEyePt, vLookAt);
					float shadeSplineDot = Vector3.Dot(snapPtSplinePt.v - vEyePt, vLookAt);
					if (offsetDot < shadeSplineDot)
					{
						intersectPt = snapPtVertex.v;
						snappedVertex = objVertex;
						// A winning mesh vertex clears the curve outputs that the spline search
						// may have set.
						snappedCurveCharacter = null;
						snappedCubicPointIndex = -1;
					}
					else
					{
						intersectPt = snapPtSplinePt.v;
						// snappedCurveCharacter and snappedCubicPointIndex keep the values set
						// after the spline search.
						snappedVertex = snappedSplinePoint;
					}
				}
				else if (snapPtVertex != null)
				{
					intersectPt = snapPtVertex.v;
					snappedVertex = objVertex;
				}
				else if (snapPtSplinePt != null)
				{
					intersectPt = snapPtSplinePt.v;
					snappedVertex = snappedSplinePoint;
				}
				
				// True whenever either search recorded a candidate, which is exactly when
				// intersectPt and snappedVertex were set above.
				return hasPoint;
			}
        }
    
	}
}
