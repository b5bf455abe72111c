/*
 * Computes per-view culling flags for a component's vertices, edges and polygons, and fills
 * screen-space quads used to draw vertex markers. Each method picks one of four sets of per-view
 * arrays by presentTargetIndex; any value other than 1, 2 or 3 falls back to set 0. Each cull pass
 * copies the current cull flag into a camera-facing array before adding more culling.
 * SetPolygonCullStatus reads the vertex cull flags of the same set, such as those
 * SetVertexCullStatus writes. Each pass runs as a plain loop or as Parallel.ForEach over index
 * ranges, and the three cull methods finish by setting RenderThreadActionDone.
 */
using System;
using System.Collections.Concurrent;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using SlimDX;
using SlimDX.Direct3D9;


namespace LanlaNor.AnimationDesign
{
	public partial class Component : BaseComponent
	{
		private partial class ElementCullSetter
		{
			/// <summary>
			/// Only ever sets vertex cull flags to true and never clears them, so any flag already
			/// set before the call stays set. Index i of vertsToSetCullStatus is matched to index i
			/// of the screen-depth, cull and camera-facing arrays.
			/// </summary>
			private void SetVertexCullStatus()
			{
				// With an empty list no array is touched, but RenderThreadActionDone is still set
				// at the end.
				if (vertsToSetCullStatus.Length != 0)
				{
					// Instance characters hold InstanceVertex objects, so the loops below cast to
					// that type and read the wrapped vertex. Plain characters are cast straight to
					// Vertex.
					bool isInstance = ((CharacterHolder)component.characterHolder).isInstance;
					bool[] ar_VertexCullInfos = component.ar_VertexCullInfos0;
					if (presentTargetIndex == 1)
					{
						ar_VertexCullInfos = component.ar_VertexCullInfos1;
					}
					else if (presentTargetIndex == 2)
					{
						ar_VertexCullInfos = component.ar_VertexCullInfos2;
					}
					else if (presentTargetIndex == 3)
					{
						ar_VertexCullInfos = component.ar_VertexCullInfos3;
					}
					bool[] ar_VertexCameraFacingInfos = component.ar_VertexCameraFacingInfos0;
					if (presentTargetIndex == 1)
					{
						ar_VertexCameraFacingInfos = component.ar_VertexCameraFacingInfos1;
					}
					else if (presentTargetIndex == 2)
					{
						ar_VertexCameraFacingInfos = component.ar_VertexCameraFacingInfos2;
					}
					else if (presentTargetIndex == 3)
					{
						ar_VertexCameraFacingInfos = component.ar_VertexCameraFacingInfos3;
					}
					float[] scrZ = component.ar_VertexScrPresentInfosScrZ0;
					if (presentTargetIndex == 1)
					{
						scrZ = component.ar_VertexScrPresentInfosScrZ1;
					}
					else if (presentTargetIndex == 2)
					{
						scrZ = component.ar_VertexScrPresentInfosScrZ2;
					}
					else if (presentTargetIndex == 3)
					{
						scrZ = component.ar_VertexScrPresentInfosScrZ3;
					}
					// All four branches below do the same per-vertex work and differ only in the
					// element cast and in sequential versus parallel execution.
					if (isInstance)
					{
						// When AbstractGraphicWindow.MultiThreadingDisabled is set, the loop runs
						// on the calling thread.
						if (AbstractGraphicWindow.MultiThreadingDisabled || vertsToSetCullStatus.Length < 1)
						{
							for (int i = 0; i < vertsToSetCullStatus.Length; i++)
							{
								InstanceVertex instanceVertex = (InstanceVertex)vertsToSetCullStatus[i];
								// Screen depth outside 0..1 lies outside the Direct3D depth range,
								// so the vertex is culled. For example, 1.2 or -0.01 culls it, and
								// exactly 0 or 1 keeps it.
								if (scrZ[i] < 0f || scrZ[i] > 1f)
								{
									ar_VertexCullInfos[i] = true;
								}
								// The camera-facing flag is copied here, after the depth test but
								// before sub-division hiding. Moving this copy below the next
								// check would make it also record vertices that are only hidden as
								// sub-division points.
								ar_VertexCameraFacingInfos[i] = ar_VertexCullInfos[i];
								if (hideSubDevisionEdge && !instanceVertex.vertex.isOriginalSubVertex)
								{
									ar_VertexCullInfos[i] = true;
								}
							}
						}
						else
						{
							// Partitioner.Create splits 0..Length into contiguous ranges. Each
							// index is written by exactly one range, so iterations never write the
							// same array slot.
							Parallel.ForEach(Partitioner.Create(0, vertsToSetCullStatus.Length), delegate(Tuple<int, int> range, ParallelLoopState loopState)
							{
								for (int vertexIndex = range.Item1; vertexIndex < range.Item2; vertexIndex++)
								{
									InstanceVertex instanceVertex2 = (InstanceVertex)vertsToSetCullStatus[vertexIndex];
									if (scrZ[vertexIndex] < 0f || scrZ[vertexIndex] > 1f)
									{
										ar_VertexCullInfos[vertexIndex] = true;
									}
									ar_VertexCameraFacingInfos[vertexIndex] = ar_VertexCullInfos[vertexIndex];
									if (hideSubDevisionEdge && !instanceVertex2.vertex.isOriginalSubVertex)
									{
										ar_VertexCullInfos[vertexIndex] = true;
									}
								}
							});
						}
					}
					else if (AbstractGraphicWindow.MultiThreadingDisabled || vertsToSetCullStatus.Length < 1)
					{
						for (int j = 0; j < vertsToSetCullStatus.Length; j++)
						{
							Vertex vertex = (Vertex)vertsToSetCullStatus[j];
							if (scrZ[j] < 0f || scrZ[j] > 1f)
							{
								ar_VertexCullInfos[j] = true;
							}
							ar_VertexCameraFacingInfos[j] = ar_VertexCullInfos[j];
							if (hideSubDevisionEdge && !vertex.isOriginalSubVertex)
							{
								ar_VertexCullInfos[j] = true;
							}
						}
					}
					else
					{
						Parallel.ForEach(Partitioner.Create(0, vertsToSetCullStatus.Length), delegate(Tuple<int, int> range, ParallelLoopState loopState)
						{
							for (int vertexIndex = range.Item1; vertexIndex < range.Item2; vertexIndex++)
							{
								Vertex vertex2 = (Vertex)vertsToSetCullStatus[vertexIndex];
								if (scrZ[vertexIndex] < 0f || scrZ[vertexIndex] > 1f)
								{
									ar_VertexCullInfos[vertexIndex] = true;
								}
								ar_VertexCameraFacingInfos[vertexIndex] = ar_VertexCullInfos[vertexIndex];
								if (hideSubDevisionEdge && !vertex2.isOriginalSubVertex)
								{
									ar_VertexCullInfos[vertexIndex] = true;
								}
							}
						});
					}
				}
				RenderThreadActionDone = true;
			}

			/// <summary>
			/// Edges get no depth test here. The incoming cull flag is copied to the camera-facing
			/// array, and then edges not from an original sub edge are culled when
			/// hideSubDevisionEdge is on.
			/// </summary>
			private void SetEdgeCullStatus()
			{
				if (edgesToSetCullStatus.Length != 0)
				{
					// The edge cull and camera-facing arrays come from the same presentTargetIndex
					// set as the vertex arrays.
					bool[] ar_EdgeCullInfos = component.ar_EdgeCullInfos0;
					if (presentTargetIndex == 1)
					{
						ar_EdgeCullInfos = component.ar_EdgeCullInfos1;
					}
					else if (presentTargetIndex == 2)
					{
						ar_EdgeCullInfos = component.ar_EdgeCullInfos2;
					}
					else if (presentTargetIndex == 3)
					{
						ar_EdgeCullInfos = component.ar_EdgeCullInfos3;
					}
					bool[] ar_EdgeCameraFacingInfos = component.ar_EdgeCameraFacingInfos0;
					if (presentTargetIndex == 1)
					{
						ar_EdgeCameraFacingInfos = component.ar_EdgeCameraFacingInfos1;
					}
					else if (presentTargetIndex == 2)
					{
						ar_EdgeCameraFacingInfos = component.ar_EdgeCameraFacingInfos2;
					}
					else if (presentTargetIndex == 3)
					{
						ar_EdgeCameraFacingInfos = component.ar_EdgeCameraFacingInfos3;
					}
					// For instances, the modeling-aid flags are read from instanceSourceComponent
					// rather than from this component. Index i is used for both arrays, so the two
					// must line up edge for edge.
					if (((CharacterHolder)component.characterHolder).isInstance)
					{
						if (AbstractGraphicWindow.MultiThreadingDisabled || edgesToSetCullStatus.Length < 1)
						{
							for (int i = 0; i < edgesToSetCullStatus.Length; i++)
							{
								// Copied before the sub-division check, so the camera-facing flag
								// does not include sub-division hiding.
								ar_EdgeCameraFacingInfos[i] = ar_EdgeCullInfos[i];
								if (hideSubDevisionEdge && !component.instanceSourceComponent.ar_EdgeModelingAidInfos[i].isFromOriginalSubEdge)
								{
									ar_EdgeCullInfos[i] = true;
								}
							}
						}
						else
						{
							// Parallel version of the same loop. Each edge index is touched by one
							// range only.
							Parallel.ForEach(Partitioner.Create(0, edgesToSetCullStatus.Length), delegate(Tuple<int, int> range, ParallelLoopState loopState)
							{
								for (int edgeIndex = range.Item1; edgeIndex < range.Item2; edgeIndex++)
								{
									ar_EdgeCameraFacingInfos[edgeIndex] = ar_EdgeCullInfos[edgeIndex];
									if (hideSubDevisionEdge && !component.instanceSourceComponent.ar_EdgeModelingAidInfos[edgeIndex].isFromOriginalSubEdge)
									{
										ar_EdgeCullInfos[edgeIndex] = true;
									}
								}
							});
						}
					}
					else if (AbstractGraphicWindow.MultiThreadingDisabled || edgesToSetCullStatus.Length < 1)
					{
						// Non-instance edges read ar_EdgeModelingAidInfos from this component.
						for (int j = 0; j < edgesToSetCullStatus.Length; j++)
						{
							ar_EdgeCameraFacingInfos[j] = ar_EdgeCullInfos[j];
							if (hideSubDevisionEdge && !component.ar_EdgeModelingAidInfos[j].isFromOriginalSubEdge)
							{
								ar_EdgeCullInfos[j] = true;
							}
						}
					}
					else
					{
						Parallel.ForEach(Partitioner.Create(0, edgesToSetCullStatus.Length), delegate(Tuple<int, int> range, ParallelLoopState loopState)
						{
							for (int k = range.Item1; k < range.Item2; k++)
							{
								ar_EdgeCameraFacingInfos[k] = ar_EdgeCullInfos[k];
								if (hideSubDevisionEdge && !component.ar_EdgeModelingAidInfos[k].isFromOriginalSubEdge)
								{
									ar_EdgeCullInfos[k] = true;
								}
							}
						});
					}
				}
				RenderThreadActionDone = true;
			}

			/// <summary>
			/// A polygon is culled when every one of its corners is culled in the vertex cull array
			/// of the same view. The camera-facing flag is copied first, and hidden polygons skip
			/// the corner test, so their cull flag is left as it was.
			/// </summary>
			private void SetPolygonCullStatus()
			{
				if (polysToSetCullStatus2.Length != 0)
				{
					// Polygon culling reads ar_VertexCullInfos. Vertex flags for this view should
					// already hold their final value, or polygons are judged on stale data.
					bool isInstance = ((CharacterHolder)component.characterHolder).isInstance;
					bool[] ar_PolygonCullInfos = component.ar_PolygonCullInfos0;
					if (presentTargetIndex == 1)
					{
						ar_PolygonCullInfos = component.ar_PolygonCullInfos1;
					}
					else if (presentTargetIndex == 2)
					{
						ar_PolygonCullInfos = component.ar_PolygonCullInfos2;
					}
					else if (presentTargetIndex == 3)
					{
						ar_PolygonCullInfos = component.ar_PolygonCullInfos3;
					}
					bool[] ar_PolygonCameraFacingInfos = component.ar_PolygonCameraFacingInfos0;
					if (presentTargetIndex == 1)
					{
						ar_PolygonCameraFacingInfos = component.ar_PolygonCameraFacingInfos1;
					}
					else if (presentTargetIndex == 2)
					{
						ar_PolygonCameraFacingInfos = component.ar_PolygonCameraFacingInfos2;
					}
					else if (presentTargetIndex == 3)
					{
						ar_PolygonCameraFacingInfos = component.ar_PolygonCameraFacingInfos3;
					}
					bool[] ar_VertexCullInfos = component.ar_VertexCullInfos0;
					if (presentTargetIndex == 1)
					{
						ar_VertexCullInfos = component.ar_VertexCullInfos1;
					}
					else if (presentTargetIndex == 2)
					{
						ar_VertexCullInfos = component.ar_VertexCullInfos2;
					}
					else if (presentTargetIndex == 3)
					{
						ar_VertexCullInfos = component.ar_VertexCullInfos3;
					}
					// Instance polygons write to polyIndexInArray, while non-instance polygons use
					// their position in polysToSetCullStatus2.
					if (isInstance)
					{
						if (AbstractGraphicWindow.MultiThreadingDisabled || polysToSetCullStatus2.Length < 1)
						{
							for (int i = 0; i < polysToSetCullStatus2.Length; i++)
							{
								InstancePolygon instancePolygon = (InstancePolygon)polysToSetCullStatus2[i];
								Polygon polygon = instancePolygon.polygon;
								// Copied before the corner test, so the camera-facing flag
								// excludes culling that comes only from all corners being culled.
								ar_PolygonCameraFacingInfos[instancePolygon.polyIndexInArray] = ar_PolygonCullInfos[instancePolygon.polyIndexInArray];
								if (polygon.hidden)
								{
									continue;
								}
								// Starts as true and is cleared at the first corner that is not
								// culled. A polygon whose corner count is 0 therefore stays
								// all-culled and is marked culled.
								bool allCornersCulled = true;
								// The corner count numVertexs_XXX limits the walk. Slots 0 to 3
								// come from fixed fields and later slots come from
								// vertexsExtended.
								for (int j = 0; j < polygon.component.ar_PolyVertexInfos[i].numVertexs_XXX; j++)
								{
									int cornerVertex;
									switch (j)
									{
										case 0:
											cornerVertex = polygon.component.ar_PolyVertexInfos[i].vertex0;
											break;
										case 1:
											cornerVertex = polygon.component.ar_PolyVertexInfos[i].vertex1;
											break;
										case 2:
											cornerVertex = polygon.component.ar_PolyVertexInfos[i].vertex2;
											break;
										case 3:
											cornerVertex = polygon.component.ar_PolyVertexInfos[i].vertex3;
											break;
										default:
											// Slots from 4 upward map to vertexsExtended at slot
											// minus 4. For example, in a hexagon, slots 4 and 5
											// read vertexsExtended[0] and [1].
											cornerVertex = polygon.component.ar_PolyVertexInfos[i].vertexsExtended[j - 4];
											break;
									}
									// Breaks out early, because one visible corner is enough to
									// keep the polygon.
									if (!ar_VertexCullInfos[cornerVertex])
									{
										allCornersCulled = false;
										break;
									}
								}
								if (allCornersCulled)
								{
									ar_PolygonCullInfos[instancePolygon.polyIndexInArray] = true;
								}
							}
						}
						else
						{
							// Parallel version. Each range owns distinct list positions, and the
							// corner test only reads vertex flags.
							Parallel.ForEach(Partitioner.Create(0, polysToSetCullStatus2.Length), delegate(Tuple<int, int> range, ParallelLoopState loopState)
							{
								for (int k = range.Item1; k < range.Item2; k++)
								{
									InstancePolygon instancePolygon2 = (InstancePolygon)polysToSetCullStatus2[k];
									Polygon polygon2 = instancePolygon2.polygon;
									ar_PolygonCameraFacingInfos[instancePolygon2.polyIndexInArray] = ar_PolygonCullInfos[instancePolygon2.polyIndexInArray];
									if (polygon2.hidden)
									{
										continue;
									}
									bool allCornersCulled = true;
									for (int l = 0; l < polygon2.component.ar_PolyVertexInfos[k].numVertexs_XXX; l++)
									{
										int cornerVertex;
										switch (l)
										{
											case 0:
												cornerVertex = polygon2.component.ar_PolyVertexInfos[k].vertex0;
												break;
											case 1:
												cornerVertex = polygon2.component.ar_PolyVertexInfos[k].vertex1;
												break;
											case 2:
												cornerVertex = polygon2.component.ar_PolyVertexInfos[k].vertex2;
												break;
											case 3:
												cornerVertex = polygon2.component.ar_PolyVertexInfos[k].vertex3;
												break;
											default:
												cornerVertex = polygon2.component.ar_PolyVertexInfos[k].vertexsExtended[l - 4];
												break;
										}
										if (!ar_VertexCullInfos[cornerVertex])
										{
											allCornersCulled = false;
											break;
										}
									}
									if (allCornersCulled)
									{
										ar_PolygonCullInfos[instancePolygon2.polyIndexInArray] = true;
									}
								}
							});
						}
					}
					else if (AbstractGraphicWindow.MultiThreadingDisabled || polysToSetCullStatus2.Length < 1)
					{
						// Non-instance path, indexed by the polygon's position in
						// polysToSetCullStatus2 for the cull, camera-facing and corner arrays
						// alike.
						for (int m = 0; m < polysToSetCullStatus2.Length; m++)
						{
							Polygon polygon3 = (Polygon)polysToSetCullStatus2[m];
							ar_PolygonCameraFacingInfos[m] = ar_PolygonCullInfos[m];
							if (polygon3.hidden)
							{
								continue;
							}
							bool allCornersCulled = true;
							for (int n = 0; n < polygon3.component.ar_PolyVertexInfos[m].numVertexs_XXX; n++)
							{
								int cornerVertex;
								switch (n)
								{
									case 0:
										cornerVertex = polygon3.component.ar_PolyVertexInfos[m].vertex0;
										break;
									case 1:
										cornerVertex = polygon3.component.ar_PolyVertexInfos[m].vertex1;
										break;
									case 2:
										cornerVertex = polygon3.component.ar_PolyVertexInfos[m].vertex2;
										break;
									case 3:
										cornerVertex = polygon3.component.ar_PolyVertexInfos[m].vertex3;
										break;
									default:
										cornerVertex = polygon3.component.ar_PolyVertexInfos[m].vertexsExtended[n - 4];
										break;
								}
								if (!ar_VertexCullInfos[cornerVertex])
								{
									allCornersCulled = false;
									break;
								}
							}
							if (allCornersCulled)
							{
								ar_PolygonCullInfos[m] = true;
							}
						}
					}
					else
					{
						// Same corner test run across partitioned ranges. Here polyIndex selects
						// the list entry, both flag arrays and the corner record.
						Parallel.ForEach(Partitioner.Create(0, polysToSetCullStatus2.Length), delegate(Tuple<int, int> range, ParallelLoopState loopState)
						{
							for (int polyIndex = range.Item1; polyIndex < range.Item2; polyIndex++)
							{
								Polygon polygon4 = (Polygon)polysToSetCullStatus2[polyIndex];
								ar_PolygonCameraFacingInfos[polyIndex] = ar_PolygonCullInfos[polyIndex];
								if (polygon4.hidden)
								{
									continue;
								}
								bool allCornersCulled = true;
								for (int cornerSlot = 0; cornerSlot < polygon4.component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX; cornerSlot++)
								{
									int cornerVertex;
									switch (cornerSlot)
									{
										case 0:
											cornerVertex = polygon4.component.ar_PolyVertexInfos[polyIndex].vertex0;
											break;
										case 1:
											cornerVertex = polygon4.component.ar_PolyVertexInfos[polyIndex].vertex1;
											break;
										case 2:
											cornerVertex = polygon4.component.ar_PolyVertexInfos[polyIndex].vertex2;
											break;
										case 3:
											cornerVertex = polygon4.component.ar_PolyVertexInfos[polyIndex].vertex3;
											break;
										default:
											cornerVertex = polygon4.component.ar_PolyVertexInfos[polyIndex].vertexsExtended[cornerSlot - 4];
											break;
									}
									if (!ar_VertexCullInfos[cornerVertex])
									{
										allCornersCulled = false;
										break;
									}
								}
								if (allCornersCulled)
								{
									ar_PolygonCullInfos[polyIndex] = true;
								}
							}
						});
					}
				}
				RenderThreadActionDone = true;
			}

			/// <summary>
			/// Writes marker quads for the slice of vertsToSetRender that starts at
			/// vertexIndexStart and spans endPosition minus startPosition entries. Each vertex can
			/// write a quad into the temporary render buffers, into the UV buffers, or into both,
			/// depending on its assigned buffer slots.
			/// </summary>
			private void SetRenderVertices()
			{
				// A zero or negative span returns at once without writing any buffer.
				int count = endPosition - startPosition;
				if (count <= 0)
				{
					return;
				}
				// The screen X, Y and Z arrays are chosen from the same presentTargetIndex set as
				// the cull passes.
				float[] ar_VertexScrPresentInfosScrX = component.ar_VertexScrPresentInfosScrX0;
				if (presentTargetIndex == 1)
				{
					ar_VertexScrPresentInfosScrX = component.ar_VertexScrPresentInfosScrX1;
				}
				else if (presentTargetIndex == 2)
				{
					ar_VertexScrPresentInfosScrX = component.ar_VertexScrPresentInfosScrX2;
				}
				else if (presentTargetIndex == 3)
				{
					ar_VertexScrPresentInfosScrX = component.ar_VertexScrPresentInfosScrX3;
				}
				float[] ar_VertexScrPresentInfosScrY = component.ar_VertexScrPresentInfosScrY0;
				if (presentTargetIndex == 1)
				{
					ar_VertexScrPresentInfosScrY = component.ar_VertexScrPresentInfosScrY1;
				}
				else if (presentTargetIndex == 2)
				{
					ar_VertexScrPresentInfosScrY = component.ar_VertexScrPresentInfosScrY2;
				}
				else if (presentTargetIndex == 3)
				{
					ar_VertexScrPresentInfosScrY = component.ar_VertexScrPresentInfosScrY3;
				}
				float[] ar_VertexScrPresentInfosScrZ = component.ar_VertexScrPresentInfosScrZ0;
				if (presentTargetIndex == 1)
				{
					ar_VertexScrPresentInfosScrZ = component.ar_VertexScrPresentInfosScrZ1;
				}
				else if (presentTargetIndex == 2)
				{
					ar_VertexScrPresentInfosScrZ = component.ar_VertexScrPresentInfosScrZ2;
				}
				else if (presentTargetIndex == 3)
				{
					ar_VertexScrPresentInfosScrZ = component.ar_VertexScrPresentInfosScrZ3;
				}
				// Because && binds tighter than ||, this is true when the view changed while the
				// cursor clerk cannot adjust the view, or when vertex world positions changed, or
				// when render options changed. When it is true, hidden vertices are written as
				// well.
				bool canGo = component.ViewChanged && !((AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.canAdjustView || (component.VertexWorldPositionChanged || modelDesigner.changeFlags.renderOptionChanged);
				if (AbstractGraphicWindow.MultiThreadingDisabled || count < 1)
				{
					for (int i = 0; i < count; i++)
					{
						// The list index is offset by vertexIndexStart, so loop position 0 reads
						// entry vertexIndexStart.
						Vertex vertex = (Vertex)vertsToSetRender[i + vertexIndexStart];
						if (!IsVertexHidden(vertex) || canGo)
						{
							// A renderBufferPos of -1 or lower means the vertex has no slot in the
							// main buffer and is skipped.
							if (component.ar_VertexRenderingInfos[vertex.vertexIndexInArray].renderBufferPos > -1)
							{
								// The colour is looked up only for the main buffer. The UV quad
								// uses the fixed vertColorUV.
								int vertColor = Vertex.GetDrawColor(vertex);
								SetRenderVertex(vertex, ar_VertexScrPresentInfosScrX, ar_VertexScrPresentInfosScrY, ar_VertexScrPresentInfosScrZ, vertColor, renderVerticesTemp, renderVerticesIndicesTemp, component.ar_VertexRenderingInfos[vertex.vertexIndexInArray].renderBufferPos, vertImageSize);
							}
							// The UV slot is checked separately, so a vertex may appear in both
							// buffers, in one, or in neither.
							if (component.ar_VertexRenderingInfos[vertex.vertexIndexInArray].renderBufferPosUV > -1)
							{
								SetRenderVertex(vertex, ar_VertexScrPresentInfosScrX, ar_VertexScrPresentInfosScrY, ar_VertexScrPresentInfosScrZ, vertColorUV, component.arRenderVerticesUV[m], component.arRenderVerticesIndicesUV[m], component.ar_VertexRenderingInfos[vertex.vertexIndexInArray].renderBufferPosUV, vertImageSizeUV);
							}
						}
					}
				}
				else
				{
					// Parallel version. Distinct vertices are expected to hold distinct buffer
					// slots, so quads written from different ranges land in separate parts of the
					// buffers.
					Parallel.ForEach(Partitioner.Create(0, count), delegate(Tuple<int, int> range, ParallelLoopState loopState)
					{
						for (int listPosition = range.Item1; listPosition < range.Item2; listPosition++)
						{
							Vertex vertex2 = (Vertex)vertsToSetRender[listPosition + vertexIndexStart];
							if (!IsVertexHidden(vertex2) || canGo)
							{
								if (component.ar_VertexRenderingInfos[vertex2.vertexIndexInArray].renderBufferPos > -1)
								{
									int vertColor2 = Vertex.GetDrawColor(vertex2);
									SetRenderVertex(vertex2, ar_VertexScrPresentInfosScrX, ar_VertexScrPresentInfosScrY, ar_VertexScrPresentInfosScrZ, vertColor2, renderVerticesTemp, renderVerticesIndicesTemp, component.ar_VertexRenderingInfos[vertex2.vertexIndexInArray].renderBufferPos, vertImageSize);
								}
								if (component.ar_VertexRenderingInfos[vertex2.vertexIndexInArray].renderBufferPosUV > -1)
								{
									SetRenderVertex(vertex2, ar_VertexScrPresentInfosScrX, ar_VertexScrPresentInfosScrY, ar_VertexScrPresentInfosScrZ, vertColorUV, component.arRenderVerticesUV[m], component.arRenderVerticesIndicesUV[m], component.ar_VertexRenderingInfos[vertex2.vertexIndexInArray].renderBufferPosUV, vertImageSizeUV);
								}
							}
						}
					});
				}
			}

			/// <summary>
			/// Writes one screen-aligned square of half-width vertImageSize around the vertex's
			/// screen position into slot numRenderVerticesTemp. The slot takes four vertices and
			/// six indices forming two triangles.
			/// </summary>
			private void SetRenderVertex(Vertex vert, float[] ar_VertexScrPresentInfosScrX, float[] ar_VertexScrPresentInfosScrY, float[] ar_VertexScrPresentInfosScrZ, int vertColor, CustomVertex.TransformedColored[] renderVerticesTemp, ushort[] renderVerticesIndicesTemp, int numRenderVerticesTemp, float vertImageSize)
			{
				// Screen coordinates are read by vertexIndexInArray, not by the vertex's position
				// in the render list.
				Vector2 center = new Vector2(ar_VertexScrPresentInfosScrX[vert.vertexIndexInArray], ar_VertexScrPresentInfosScrY[vert.vertexIndexInArray]);
				// Corners run clockwise in screen space. For a centre of (100, 50) and a half-size
				// of 3, the corners are (97,47), (103,47), (103,53) and (97,53).
				Vector2 topLeft = center + new Vector2(0f - vertImageSize, 0f - vertImageSize);
				Vector2 topRight = center + new Vector2(vertImageSize, 0f - vertImageSize);
				Vector2 bottomRight = center + new Vector2(vertImageSize, vertImageSize);
				Vector2 bottomLeft = center + new Vector2(0f - vertImageSize, vertImageSize);
				// All four corners share the vertex's screen depth. W is 1, as TransformedColored
				// positions are already in screen space.
				renderVerticesTemp[numRenderVerticesTemp * 4].Position = new Vector4(topLeft.X, topLeft.Y, ar_VertexScrPresentInfosScrZ[vert.vertexIndexInArray], 1f);
				renderVerticesTemp[numRenderVerticesTemp * 4].Color = vertColor;
				renderVerticesTemp[numRenderVerticesTemp * 4 + 1].Position = new Vector4(topRight.X, topRight.Y, ar_VertexScrPresentInfosScrZ[vert.vertexIndexInArray], 1f);
				renderVerticesTemp[numRenderVerticesTemp * 4 + 1].Color = vertColor;
				renderVerticesTemp[numRenderVerticesTemp * 4 + 2].Position = new Vector4(bottomRight.X, bottomRight.Y, ar_VertexScrPresentInfosScrZ[vert.vertexIndexInArray], 1f);
				renderVerticesTemp[numRenderVerticesTemp * 4 + 2].Color = vertColor;
				renderVerticesTemp[numRenderVerticesTemp * 4 + 3].Position = new Vector4(bottomLeft.X, bottomLeft.Y, ar_VertexScrPresentInfosScrZ[vert.vertexIndexInArray], 1f);
				renderVerticesTemp[numRenderVerticesTemp * 4 + 3].Color = vertColor;
				// Slot s uses vertices 4s to 4s+3 and indices 6s to 6s+5, making triangles (0,1,2)
				// and (0,2,3) of the quad. For slot 3 these are vertices 12 to 15 and indices 18
				// to 23, holding 12,13,14,12,14,15.
				renderVerticesIndicesTemp[numRenderVerticesTemp * 6] = (ushort)(numRenderVerticesTemp * 4);
				renderVerticesIndicesTemp[numRenderVerticesTemp * 6 + 1] = (ushort)(numRenderVerticesTemp * 4 + 1);
				renderVerticesIndicesTemp[numRenderVerticesTemp * 6 + 2] = (ushort)(numRenderVerticesTemp * 4 + 2);
				renderVerticesIndicesTemp[numRenderVerticesTemp * 6 + 3] = (ushort)(numRenderVerticesTemp * 4);
				renderVerticesIndicesTemp[numRenderVerticesTemp * 6 + 4] = (ushort)(numRenderVerticesTemp * 4 + 2);
				// The ushort cast holds the indices only while 4s+3 stays within 65535, which
				// means slots up to 16383.
				renderVerticesIndicesTemp[numRenderVerticesTemp * 6 + 5] = (ushort)(numRenderVerticesTemp * 4 + 3);
			}
		}
	}
}
