using System;
using SlimDX;
using LanlaNor;
using System.Collections;
using System.IO;
using System.IO.Compression;
#pragma warning disable 0219

namespace LanlaNor
{
	public partial class BaseComponent
	{
		private partial class MeshUpdateLoader
		{
			private int index;
			public int startPosition;
			public int endPosition;
			public BaseComponent component;
			public MeshContainerDerived mesh;
			public System.Collections.ArrayList polysToComputeNormal;
			public BasePolygon[] arPolysToComputeNormal;

			public System.Collections.ArrayList vertsToComputNormal;
			public BaseVertex[] arVertsToComputNormal;
			public bool faceWeightedNormal;

			public System.Collections.ArrayList vertsToUpdateNormals;

			public bool done = true;

			public MeshUpdateLoader(int index)
			{
				this.index = index;
			}

			/// <summary>
			/// Worker loop that never returns. After each pass with nothing left to do, worker 1
			/// and above block on the reset event at index - 1, while worker 0 has no event and
			/// keeps polling. Exceptions are swallowed so the worker survives a failed pass and
			/// keeps looping.
			/// </summary>
			public void Run()
			{
				for (;;)
				{
					try
					{
						Execute();
						if (done && index > 0)
						{
							((System.Threading.ManualResetEvent)manualResetEvents[index - 1]).WaitOne();
						}
					}
					catch
					{

					}
				}
			}

			/// <summary>
			/// Handles one job per call: only the first non-null list, in the order polygons
			/// (list), polygons (array), vertices (list), vertices (array), render-normal vertices,
			/// is processed. The caller sets done to false to hand over a job, and done returns to
			/// true when the job ends.
			/// </summary>
			public void Execute()
			{
				// An idle worker returns at once, so Run can call this repeatedly without redoing
				// the last job.
				if (done)
					return;

				if (polysToComputeNormal != null)
				{
					// An empty or reversed range does nothing, but done is still set to true
					// below.
					if ((endPosition - startPosition) > 0)
					{
						// do single thread when multi-threading is disbaled or only one polygon
						if (AbstractGraphicWindow.MultiThreadingDisabled || ((endPosition - startPosition) < 1))
						{
							// The item count is endPosition - startPosition, and items are read
							// from index 0 of the list. For example, start 40 and end 50 reads
							// items 0 to 9.
							for (int a = 0; a < (endPosition - startPosition); a++)
							{
								// have to use index property
								ComputeNormals(((BasePolygon)polysToComputeNormal[a]).polyIndexInArray);
							}// for loop
						}// if single thread processing
						else
						{
							// Partitioner.Create splits 0..count into contiguous ranges so each
							// task runs a plain loop over its own slice instead of one delegate
							// call per polygon.
							System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, endPosition - startPosition),
								(range, loopState) =>
								{
									for (int i = range.Item1; i < range.Item2; i++)
									{
										// have to use index property
										ComputeNormals(((BasePolygon)polysToComputeNormal[i]).polyIndexInArray);
									}// for loop
								}); // Parallel.ForEach
						}
					}
				}// if polysToComputeNormal
				else if (arPolysToComputeNormal != null)
				{
					if ((endPosition - startPosition) > 0)
					{
						// do single thread when multi-threading is disbaled or only one polygon
						if (AbstractGraphicWindow.MultiThreadingDisabled || ((endPosition - startPosition) < 1))
						{
							for (int a = 0; a < (endPosition - startPosition); a++)
							{
								// have to use index property
								ComputeNormals(arPolysToComputeNormal[a].polyIndexInArray);
							}// for loop
						}// if single thread processing
						else
						{
							System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, endPosition - startPosition),
								(range, loopState) =>
								{
									for (int i = range.Item1; i < range.Item2; i++)
									{
										// have to use index property
										ComputeNormals(arPolysToComputeNormal[i].polyIndexInArray);
									}// for loop
								}); // Parallel.ForEach
						}
					}
				}// if arPolysToComputeNormal
				else if (vertsToComputNormal != null)
				{
					ComputeVertexNormals();
				}// if vertsToComputNormal
				else if (arVertsToComputNormal != null)
				{
					ComputeVertexNormals();
				}// if arVertsToComputNormal
				else if (vertsToUpdateNormals != null)
				{
					UpdateVertexRenderNormals();
				}

				done = true;
			}// Execute

			/// <summary>
			/// Rewrites the render normals of each listed vertex using the display style chosen
			/// once per vertex. Soft edges take precedence over sharp edges, and standard smoothing
			/// is used only when both are off.
			/// </summary>
			private void UpdateVertexRenderNormals()
			{
				// Read once so every vertex in this pass sees the same sharp-edge setting.
				bool renderInSharpEdges = component.renderInSharpEdgesUsed;

				if ((endPosition - startPosition) > 0)
				{
					// do single thread when multi-threading is disbaled or only one polygon
					if (AbstractGraphicWindow.MultiThreadingDisabled || ((endPosition - startPosition) < 1))
					{
						for (int i = 0; i < (endPosition - startPosition); i++)
						{

							// The counter is the running mesh-vertex slot for this vertex. It
							// starts at 0 per vertex and is passed by ref through every attaching
							// group and smooth group, so slot order is attaching group first, then
							// smooth group, then polygon.
							int counter = 0;

							if (!renderInSharpEdges && !component.characterHolder.renderInSoftEdges)
							{
								UpdateNormalStandard(((BaseVertex)vertsToUpdateNormals[i]).vertexIndexInArray, ref counter);
							}// if sharp edge is disabled
							else if (component.characterHolder.renderInSoftEdges)
							{
								UpdateNormalSoftEdgeStyle(((BaseVertex)vertsToUpdateNormals[i]).vertexIndexInArray, ref counter);
							}// if soft edge mode
							else if (BaseCharacterHolder.polygonBaseSharpEdgeRenderStyle)
							{
								UpdateNormalPolygonBaseHardEdgeStyle(((BaseVertex)vertsToUpdateNormals[i]).vertexIndexInArray, ref counter);
							}// if polygon base hard edge render style, larger change of triangle denerating shading artifact (denerated, thin triangle happening by flat depressing and so on)
							else
							{
								UpdateNormalTriangleBaseHardEdgeStyle(((BaseVertex)vertsToUpdateNormals[i]).vertexIndexInArray, ref counter);
							}

						}// for loop
					}// if single thread processing
					else
					{
						System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, endPosition - startPosition),
							(range, loopState) =>
							{
								for (int i = range.Item1; i < range.Item2; i++)
								{

									// Local to each iteration, so parallel iterations never share
									// a slot counter.
									int counter = 0;

									if (!renderInSharpEdges && !component.characterHolder.renderInSoftEdges)
									{
										UpdateNormalStandard(((BaseVertex)vertsToUpdateNormals[i]).vertexIndexInArray, ref counter);
									}// if sharp edge is disabled
									else if (component.characterHolder.renderInSoftEdges)
									{
										UpdateNormalSoftEdgeStyle(((BaseVertex)vertsToUpdateNormals[i]).vertexIndexInArray, ref counter);
									}// if soft edge mode
									else if (BaseCharacterHolder.polygonBaseSharpEdgeRenderStyle)
									{
										UpdateNormalPolygonBaseHardEdgeStyle(((BaseVertex)vertsToUpdateNormals[i]).vertexIndexInArray, ref counter);
									}// if polygon base hard edge render style, larger change of triangle denerating shading artifact (denerated, thin triangle happening by flat depressing and so on)
									else
									{
										UpdateNormalTriangleBaseHardEdgeStyle(((BaseVertex)vertsToUpdateNormals[i]).vertexIndexInArray, ref counter);
									}
								}// for loop
							}); // Parallel.ForEach
					}// else
				}// if ((endPosition - startPosition) > 0)
			}// UpdateVertexRenderNormals

			/// <summary>
			/// Standard smoothing: every smooth group of every attaching group writes its own
			/// smooth-group normal into the next mesh-vertex slot.
			/// </summary>
			private void UpdateNormalStandard(int vertex, ref int count)
			{
				// Attaching group 0 is stored inline, and group a (a >= 1) lives at
				// attachingGroupsExtended[a - 1]. For example, 3 groups read the inline group,
				// then extended[0] and extended[1].
				for (int a = 0; a < component.ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; a++)
				{
					if (a == 0)
					{
						UpdateNormalStandard(ref component.ar_VertexAttachingGroupInfos[vertex].attachingGroup0, vertex, ref count);
					}// if first
					else
					{
						UpdateNormalStandard(ref component.ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[a - 1], vertex, ref count);
					}// else, index zero resrved
				}// for loop
			}// UpdateNormalStandard

			/// <summary>
			/// With zero smooth groups nothing is written and the counter does not advance.
			/// </summary>
			private void UpdateNormalStandard(ref VertexAttachingGroup vag, int vertex, ref int count)
			{
				short numSmGrs = vag.numSmoothGroups;

				if (numSmGrs != 0)
				{
					if (numSmGrs == 1)
					{
						UpdateNormalStandard(ref vag.smoothGroup0, vertex, ref count);
					}// if only one smooth group
					else
					{
						UpdateNormalStandard(ref vag.smoothGroup0, vertex, ref count);

						// With more than one group, the inline group is followed by every extended
						// entry, so the extended array length, not numSmGrs, sets how many more
						// slots are consumed.
						for (int a = 0; a < vag.smoothGroupsExtended.Length; a++)
						{
							UpdateNormalStandard(ref vag.smoothGroupsExtended[a], vertex, ref count);
						}// for loop
					}// else
				}
			}// UpdateNormalStandard

			/// <summary>
			/// Writes one mesh-vertex slot, using the same normal for both arguments of
			/// UpdateNormals.
			/// </summary>
			private void UpdateNormalStandard(ref VertexAttachingSmoothGroup vasg, int vertex, ref int count)
			{
				SlimDX.Vector3 normal;
				// access to vertex smooth group info
				if (vasg.vertexSmoothGroup == 0)
				{
					normal = component.ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
				}// if first index 
				else
				{
					// A vertexSmoothGroup of n >= 1 maps to smoothGroupsExtended[n - 1]. For
					// example, 3 reads extended[2].
					normal = component.ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal;
				}// else index zero is reserved

				// Slots 0 to 7 are fixed fields, and slot 8 and above map to
				// meshVerticesIndicesExtended[count - 8]. For example, count 10 reads extended[2].
				switch (count)
				{
					case 0:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0, normal, normal);
						break;
					case 1:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1, normal, normal);
						break;
					case 2:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2, normal, normal);
						break;
					case 3:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3, normal, normal);
						break;
					case 4:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4, normal, normal);
						break;
					case 5:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5, normal, normal);
						break;
					case 6:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6, normal, normal);
						break;
					case 7:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7, normal, normal);
						break;
					default:
						// A missing or short extended array skips the write. The counter still
						// advances so later slots stay aligned.
						if (component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended != null && component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended.Length > (count - 8))
						{
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8], normal, normal);
						}
						break;
				}// switch
				count++;

			}// UpdateNormalStandard

			/// <summary>
			/// Soft-edge style: all smooth-group normals of the vertex are summed into one normal
			/// shared by every attaching group.
			/// </summary>
			private void UpdateNormalSoftEdgeStyle(int vertex, ref int count)
			{
				SlimDX.Vector3 normal = SlimDX.Vector3.Zero;

				for (int a = 0; a < component.ar_VertexSmoothGroupInfos[vertex].numSmoothGroups; a++)
				{
					if (a == 0)
					{
						normal += component.ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
					}// if fisrt
					else
					{
						normal += component.ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[a - 1].normal;
					}// else index zero reserbed
				}// for loop

				// A single group's normal is used as stored. Two or more summed normals are
				// rescaled to unit length. For example, two opposite-leaning unit normals
				// (1,1,0)/√2 and (1,-1,0)/√2 sum to (1.414,0,0), which becomes (1,0,0).
				if (component.ar_VertexSmoothGroupInfos[vertex].numSmoothGroups != 1)
				{
					normal.Normalize();
				}

				// Here the counter advances once per attaching group rather than once per smooth
				// group or polygon.
				for (int a = 0; a < component.ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; a++)
				{
					if (a == 0)
					{
						UpdateNormalSoftEdgeStyle(ref component.ar_VertexAttachingGroupInfos[vertex].attachingGroup0, vertex, normal, ref count);
					}// if first
					else
					{
						UpdateNormalSoftEdgeStyle(ref component.ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[a - 1], vertex, normal, ref count);
					}// else, index zero resrved
				}// for loop
			}// UpdateNormalSoftEdgeStyle

			/// <summary>
			/// The group passed in is not read. Only the shared normal and the slot counter decide
			/// what is written.
			/// </summary>
			private void UpdateNormalSoftEdgeStyle(ref VertexAttachingGroup vag, int vertex, SlimDX.Vector3 normal, ref int count)
			{
				switch (count)
				{
					case 0:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0, normal, normal);
						break;
					case 1:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1, normal, normal);
						break;
					case 2:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2, normal, normal);
						break;
					case 3:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3, normal, normal);
						break;
					case 4:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4, normal, normal);
						break;
					case 5:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5, normal, normal);
						break;
					case 6:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6, normal, normal);
						break;
					case 7:
						UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7, normal, normal);
						break;
					default:
						if (component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended != null && component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended.Length > (count - 8))
						{
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8], normal, normal);
						}
						break;
				}// switch
				count++;
			}// UpdateNormalSoftEdgeStyle

			/// <summary>
			/// Polygon-based hard edge: each polygon touching the vertex gets its own mesh-vertex
			/// slot, carrying the polygon's averaged normal alongside the smooth-group normal.
			/// </summary>
			private void UpdateNormalPolygonBaseHardEdgeStyle(int vertex, ref int count)
			{
				for (int a = 0; a < component.ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; a++)
				{
					if (a == 0)
					{
						UpdateNormalPolygonBaseHardEdgeStyle(ref component.ar_VertexAttachingGroupInfos[vertex].attachingGroup0, vertex, ref count);
					}// if first
					else
					{
						UpdateNormalPolygonBaseHardEdgeStyle(ref component.ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[a - 1], vertex, ref count);
					}// else, index zero resrved
				}// for loop
			}// UpdateNormalPolygonBaseHardEdgeStyle

			private void UpdateNormalPolygonBaseHardEdgeStyle(ref VertexAttachingGroup vag, int vertex, ref int count)
			{
				short numSmGrs = vag.numSmoothGroups;

				if (numSmGrs != 0)
				{
					if (numSmGrs == 1)
					{
						// A non-null polysExtended on the attaching smooth group selects the
						// indirect form, which lists polygons there. Otherwise the polygons come
						// from the vertex's smooth group info.
						if (vag.smoothGroup0.polysExtended != null)
						{
							UpdateNormalPolygonBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, ref count);
						}// if indirect style
						else
						{
							UpdateNormalPolygonBaseHardEdgeStyle(ref component.ar_VertexSmoothGroupInfos[vertex].smoothGroup0, ref vag.smoothGroup0, vertex, ref count);
						}// else, direct style
					}// if only one smooth group
					else
					{
						// With several smooth groups, every group is handled in the indirect form.
						UpdateNormalPolygonBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, ref count);

						for (int a = 0; a < vag.smoothGroupsExtended.Length; a++)
						{
							UpdateNormalPolygonBaseHardEdgeStyle(ref vag.smoothGroupsExtended[a], vertex, ref count);
						}// for loop
					}// else
				}
			}// UpdateNormalPolygonBaseHardEdgeStyle

			/// <summary>
			/// Direct form: iterates the numPolys polygons of the vertex smooth group, one slot
			/// each.
			/// </summary>
			private void UpdateNormalPolygonBaseHardEdgeStyle(ref VertexSmoothGroup vsg, ref VertexAttachingSmoothGroup vasg, int vertex, ref int count)
			{
				SlimDX.Vector3 normal;
				// access to vertex smooth group info
				if (vasg.vertexSmoothGroup == 0)
				{
					normal = component.ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
				}// if first index 
				else
				{
					normal = component.ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal;
				}// else index zero is reserved

				for (int a = 0; a < vsg.numPolys; a++)
				{
					SlimDX.Vector3 polyNoraml;
					// Polygons 0 to 7 are inline fields, and polygon a >= 8 is polysExtended[a -
					// 8]. For example, a = 9 reads polysExtended[1].
					switch (a)
					{
						case 0:
							polyNoraml = component.ar_BasePolygonModelingAidInfos[vsg.poly0].aveNormal;
							break;
						case 1:
							polyNoraml = component.ar_BasePolygonModelingAidInfos[vsg.poly1].aveNormal;
							break;
						case 2:
							polyNoraml = component.ar_BasePolygonModelingAidInfos[vsg.poly2].aveNormal;
							break;
						case 3:
							polyNoraml = component.ar_BasePolygonModelingAidInfos[vsg.poly3].aveNormal;
							break;
						case 4:
							polyNoraml = component.ar_BasePolygonModelingAidInfos[vsg.poly4].aveNormal;
							break;
						case 5:
							polyNoraml = component.ar_BasePolygonModelingAidInfos[vsg.poly5].aveNormal;
							break;
						case 6:
							polyNoraml = component.ar_BasePolygonModelingAidInfos[vsg.poly6].aveNormal;
							break;
						case 7:
							polyNoraml = component.ar_BasePolygonModelingAidInfos[vsg.poly7].aveNormal;
							break;
						default:
							polyNoraml = component.ar_BasePolygonModelingAidInfos[vsg.polysExtended[a - 8]].aveNormal;
							break;
					}// switch

					switch (count)
					{
						case 0:
							// The first normal argument is the polygon's own average normal, and
							// the second is the smooth-group normal.
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0, polyNoraml, normal);
							break;
						case 1:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1, polyNoraml, normal);
							break;
						case 2:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2, polyNoraml, normal);
							break;
						case 3:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3, polyNoraml, normal);
							break;
						case 4:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4, polyNoraml, normal);
							break;
						case 5:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5, polyNoraml, normal);
							break;
						case 6:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6, polyNoraml, normal);
							break;
						case 7:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7, polyNoraml, normal);
							break;
						default:
							if (component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended != null && component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended.Length > (count - 8))
							{
								UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8], polyNoraml, normal);
							}
							break;
					}// switch
					count++;
				}// for loop
			}// UpdateNormalPolygonBaseHardEdgeStyle

			/// <summary>
			/// Indirect form: one slot per entry of polysExtended, in array order.
			/// </summary>
			private void UpdateNormalPolygonBaseHardEdgeStyle(ref VertexAttachingSmoothGroup vasg, int vertex, ref int count)
			{
				SlimDX.Vector3 normal;
				if (vasg.vertexSmoothGroup == 0)
				{
					normal = component.ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
				}// if first index 
				else
				{
					normal = component.ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal;
				}// else index zero is reserved

				for (int a = 0; a < vasg.polysExtended.Length; a++)
				{
					SlimDX.Vector3 polyNoraml = component.ar_BasePolygonModelingAidInfos[vasg.polysExtended[a]].aveNormal;

					switch (count)
					{
						case 0:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex0, polyNoraml, normal);
							break;
						case 1:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex1, polyNoraml, normal);
							break;
						case 2:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex2, polyNoraml, normal);
							break;
						case 3:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex3, polyNoraml, normal);
							break;
						case 4:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex4, polyNoraml, normal);
							break;
						case 5:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex5, polyNoraml, normal);
							break;
						case 6:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex6, polyNoraml, normal);
							break;
						case 7:
							UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndex7, polyNoraml, normal);
							break;
						default:
							if (component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended != null && component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended.Length > (count - 8))
							{
								UpdateNormals(component.ar_VertexMeshVerticesIndexInfos[vertex].meshVerticesIndicesExtended[count - 8], polyNoraml, normal);
							}
							break;
					}// switch
					count++;
				}// for loop
			}// UpdateNormalPolygonBaseHardEdgeStyle

			/// <summary>
			/// Triangle-based hard edge uses the same attaching-group and smooth-group walk as the
			/// polygon-based style.
			/// </summary>
			private void UpdateNormalTriangleBaseHardEdgeStyle(int vertex, ref int count)
			{
				for (int a = 0; a < component.ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; a++)
				{
					if (a == 0)
					{
						UpdateNormalTriangleBaseHardEdgeStyle(ref component.ar_VertexAttachingGroupInfos[vertex].attachingGroup0, vertex, ref count);
					}// if first
					else
					{
						UpdateNormalTriangleBaseHardEdgeStyle(ref component.ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[a - 1], vertex, ref count);
					}// else, index zero resrved
				}// for loop
			}// UpdateNormalTriangleBaseHardEdgeStyle

			private void UpdateNormalTriangleBaseHardEdgeStyle(ref VertexAttachingGroup vag, int vertex, ref int count)
			{
				short numSmGrs = vag.numSmoothGroups;

				if (numSmGrs != 0)
				{
					if (numSmGrs == 1)
					{
						// The same choice between indirect and direct forms as the polygon-based
						// style, keyed on polysExtended.
						if (vag.smoothGroup0.polysExtended != null)
						{
							UpdateNormalTriangleBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, ref count);
						}// if indirect style
						else
						{
							UpdateNormalTriangleBaseHardEdgeStyle(ref component.ar_VertexSmoothGroupInfos[vertex].smoothGroup0, ref vag.smoothGroup0, vertex, ref count);
						}// else, direct style
					}// if only one smooth group
					else
					{
						UpdateNormalTriangleBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, ref count);

						for (int a = 0; a < vag.smoothGroupsExtended.Length; a++)
						{
							UpdateNormalTriangleBaseHardEdgeStyle(ref vag.smoothGroupsExtended[a], vertex, ref count);
						}// for loop
					}// else
				}
			}// UpdateNormalTriangleBaseHardEdgeStyle

		}// class MeshUpdateLoader

		/// <summary>
		/// Per-component change flags read at redraw. Each setter raises the holder's
		/// flagsValueChanged only when set to true, so writing false never signals a change.
		/// </summary>
		public class ChangeFlags
		{
			private BaseComponent component;
			/// <summary>
			/// Captured once in the constructor. If characterHolder is null at that time, no setter
			/// ever raises flagsValueChanged.
			/// </summary>
			private BaseCharacterHolder ch;

			private bool clearDepressedInternal = true;
			public bool clearDepressed
			{
				get
				{
					return clearDepressedInternal;
				}
				set
				{
					SetFlagsValueChanged(value); clearDepressedInternal = value;
				}
			}
			private bool hiddenFlagDisabledInternal;
			public bool hiddenFlagDisabled
			{
				get
				{
					return hiddenFlagDisabledInternal;
				}
				set
				{
					SetFlagsValueChanged(value); hiddenFlagDisabledInternal = value;
				}
			}
			private bool modifiedPersistInternal;
			public bool modifiedPersist
			{
				get
				{
					return modifiedPersistInternal;
				}
				set
				{
					SetFlagsValueChanged(value); modifiedPersistInternal = value;
				}
			}
			private bool modifiedInternal = true;
			public bool modifiedPrev = true;
			/// <summary>
			/// Setting true also marks modifiedPersist and asks the holder to refresh polygon
			/// screen rectangles. Setting false leaves both untouched.
			/// </summary>
			public bool modified
			{
				get
				{
					return modifiedInternal;
				}
				set
				{
					SetFlagsValueChanged(value);
					if (value)
					{
						modifiedPersist = true;
					}
					modifiedInternal = value;
					if (value)
					{
						component.characterHolder.updatePolyScrRectRequired = true;
					}
				}
			}
			private bool geometryTransformedInternal;
			public bool geometryTransformed
			{
				get
				{
					return geometryTransformedInternal;
				}
				set
				{
					// Setting true also raises the static Character.meshGgeometryTransformed flag.
					// This flag has no Prev copy, so Clear discards it.
					SetFlagsValueChanged(value);
					geometryTransformedInternal = value;
					if (value)
					{
						Character.meshGgeometryTransformed = value;
						modifiedPersist = true;
						component.characterHolder.updatePolyScrRectRequired = true;
					}
				}
			}
			private bool transformedInternal;
			public bool transformedPrev;
			public bool transformed
			{
				get
				{
					return transformedInternal;
				}
				set
				{
					SetFlagsValueChanged(value);
					if (value)
					{
						modifiedPersist = true;
					}
					transformedInternal = value;
					if (value)
					{
						component.characterHolder.updatePolyScrRectRequired = true;
					}
				}
			}
			private bool skinModifiedInternal;
			public bool skinModifiedPrev;
			public bool skinModified
			{
				get
				{
					return skinModifiedInternal;
				}
				set
				{
					SetFlagsValueChanged(value);
					if (value)
					{
						modifiedPersist = true;
					}
					skinModifiedInternal = value;
					if (value)
					{
						component.characterHolder.updatePolyScrRectRequired = true;
					}
				}
			}// skinModified
			private bool visibilityChangedInternal;
			public bool visibilityChangedPrev;
			public bool visibilityChanged
			{
				get
				{
					return visibilityChangedInternal;
				}
				set
				{
					SetFlagsValueChanged(value);
					visibilityChangedInternal = value;
					if (value)
					{
						component.characterHolder.updatePolyScrRectRequired = true;
					}
				}
			}
			// this flag is new one that replaced visibilityChanged flag, 
			// whose original meanings is not clear anymore, maybe visibilityChanged is created for the purpose of visualizing the edges
			private bool subObjectSelectionChangedInterval = true;
			public bool subObjectSelectionChanged
			{
				get
				{
					return subObjectSelectionChangedInterval;
				}
				set
				{
					SetFlagsValueChanged(value);
					subObjectSelectionChangedInterval = value;
				}
			}
			// the flag is set up by subObjectSelectionChanged interval variable at the timing of immediately before 
			// cleared by Clear method, so threrfore it can be true in the same period as subObjectSelectionChanged flag
			// it is intened to select the target concening ggeometry creation which is 
			// triggered by a mesh container selecting as current sub object. which is called mge for abbreviation 
			// usually some processes are executed by subObjectSelectionChanged timing, 
			// when current sub object is selected, but there are cases when the mesh container is not required by
			// invoking any method in the mge, because the target is hidden and so on. Anyway,
			// someone wants to keep track of such case after the current sub object is selected. For the purpose,
			// this flag can be used until overwrite by true value next sub object selection
			public bool subObjectSelectionChanged2
			{
				get
				{
					return subObjectSelectionChanged2Interval;
				}
				set
				{
					SetFlagsValueChanged(value);
					subObjectSelectionChanged2Interval = value;
				}
			}
			private bool subObjectSelectionChanged2Interval = true;

			public ChangeFlags(BaseComponent component)
			{
				this.component = component;
				ch = this.component.characterHolder;
			}// constructor

			/// <summary>
			/// Only true values propagate, so clearing flags never makes the holder think something
			/// changed.
			/// </summary>
			private void SetFlagsValueChanged(bool val)
			{
				if(val && ch != null)
				{
					ch.flagsValueChanged = true;
				}
			}// SetFlagsValueChanged

			/// <summary>
			/// Ends a redraw cycle. Prev fields snapshot the current values before the backing
			/// fields are reset directly, bypassing the setters so no change signal is raised.
			/// modifiedPersist is never reset here.
			/// </summary>
			public void Clear()
			{
				hiddenFlagDisabled = false;
				modifiedPrev = modifiedInternal;
				geometryTransformedInternal = false;
				transformedPrev = transformedInternal;
				skinModifiedPrev = skinModifiedInternal;
				visibilityChangedPrev = visibilityChangedInternal;
				modifiedInternal = false;
				transformedInternal = false;
				skinModifiedInternal = false;
				visibilityChangedInternal = false;
				// A pending subObjectSelectionChanged is taken up by subObjectSelectionChanged2 just
				// before it is cleared below; later Clears leave subObjectSelectionChanged2 as it is.
				if (subObjectSelectionChanged)
				{
					subObjectSelectionChanged2Interval = true;// just before clear, refer
				}
				// While clearDepressed is true, subObjectSelectionChanged survives one Clear.
				// clearDepressed itself is reset at the end, so it protects only a single cycle.
				if (!clearDepressed) 
				{
					subObjectSelectionChanged = false;
				}
				clearDepressed = false;
			}// Clear
		}// class ChangeFlags

		internal class MeshFace
		{
			public BasePolygon poly;

			public System.Collections.ArrayList meshPoints = new System.Collections.ArrayList();
			public System.Collections.ArrayList meshEdges = new System.Collections.ArrayList();

			public MeshFace()
			{ }
		}// MeshFace

		private class VertexNormal
		{
			public BaseVertex vertex;
			public SlimDX.Vector3 normal;

			public VertexNormal()
			{ }
		}// VertexNormal
	}// class BaseComponent
}// LanlaNor
