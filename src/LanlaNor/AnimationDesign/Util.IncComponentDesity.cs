/*
 * Raises the polygon density of a mesh component in repeated passes. Each pass splits long edges
 * at their midpoints, triangulates the polygons those splits touched, relaxes vertex positions,
 * and flips or welds edges to improve triangle shape and vertex valence; it can also pull vertices
 * onto a second surface. Settings come from static members of IncMeshDensityForm, and progress
 * goes to its open instance when there is one. Per-edge and per-vertex flags are computed on the
 * first pass, stored on each object's generalFlag fields across TidyUpSubobjectArrays, and
 * reloaded as the *Prev arrays. The loop stops after a final pass that changes no geometry, or on
 * cancellation.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public partial class Util
	{
		/// <summary>
		/// Works on component in place. surfaceComponent is used only by the projection step, and
		/// only when isFlat is false. useSelectedPolysOnly limits splitting to selected edges and
		/// polygons and makes the selection boundary hard. When IncMeshDensityForm.frm is null, the
		/// form's static settings are still read, but no progress or result labels are written.
		/// </summary>
		public static void IncComponentDesity(Component component, Component surfaceComponent, bool isFlat, bool useSelectedPolysOnly)
		{
			// The geometry work of a pass is divided into eight stages; after each stage the
			// progress bar is set to stage / progressSteps, so the bar reads 0.125, 0.25 and so on
			// up to 1.
			int progressSteps = 8;
			if (IncMeshDensityForm.frm != null)
			{
				// The bar colour starts in its false state. It is switched to true once the final
				// pass begins or the face budget forces an early stop.
				IncMeshDensityForm.frm.SetProgressColor(false);
			}
			int initialVertexCount = component.ar_Vertexs.Length;
			bool keepSurfaceBorderEdges = false;
			bool keepOpenEdges = false;
			if (IncMeshDensityForm.frm != null)
			{
				// Surface-border edges are defined by a selected polygon meeting an unselected
				// one, so this option is honoured only when work is limited to the selection.
				keepSurfaceBorderEdges = (IncMeshDensityForm.frm.dontDivideBorderEdges && useSelectedPolysOnly);
				keepOpenEdges = IncMeshDensityForm.frm.dontDivideOpenEdges;
			}
			// These are read once, before the loop. A change made to them on the form while the
			// passes run has no effect on this call.
			int targetNumFaces = IncMeshDensityForm.TargetNumFaces;
			float targetLength = IncMeshDensityForm.TargetLength;
			int iteration = IncMeshDensityForm.Iteration;
			// Converts the form's crease angle into a dot-product limit for adjacent face normals.
			// With Angle = 150 this is cos(30°) ≈ 0.866, so two faces whose normals differ by more
			// than about 30° meet at a hard edge. With Angle = 90 it is cos(90°) = 0, so only
			// edges between faces more than 90° apart are hard.
			float minNormalDot = (float)Math.Cos((double)LanlaNor.Geometry.DegreeToRadian(180f - IncMeshDensityForm.Angle));
			// Angles within one degree of 180 mark every edge hard and every vertex fixed. The
			// smoothing, flipping, welding and projection block is then skipped entirely.
			bool allEdgesHard = Math.Abs(IncMeshDensityForm.Angle - 180f) < 1f;
			// Null on the first pass, which makes each flag set be computed from the geometry.
			// After every pass that is not cancelled, they hold the flags read back from the
			// tidied component, indexed by the new edge and vertex positions.
			bool[] ar_EdgeFlagsPrev = null;
			bool[] ar_EdgeSurfaceFlagsPrev = null;
			bool[] ar_EdgeBorderFlagsPrev = null;
			bool[] ar_VertexFlagsPrev = null;
			bool[] ar_VertexMoveFlagsPrev = null;
			// Termination works as follows. On the pass that is the last division, passCount is
			// reset to zero, so the break at the end of that pass is skipped and isFinalPass
			// becomes true. The following pass then does no geometry work, passCount is 1, and the
			// loop breaks.
			bool isFinalPass = false;
			int passCount = 0;
			int iterationCount = 0;
			for (;;)
			{
				// Cancellation is checked only at the start of a pass and inside individual
				// stages. A pass already underway finishes its remaining stages with whatever
				// partial state the cancelled stages left.
				if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
				{
					break;
				}
				passCount++;
				if (!isFinalPass)
				{
					// Only dividing passes are counted, so the final pass shows the same number as
					// the last division, followed by "(Final)".
					iterationCount++;
				}
				if (IncMeshDensityForm.frm != null)
				{
					IncMeshDensityForm.frm.SetProgressBar(0f);
				}
				if (IncMeshDensityForm.frm != null)
				{
					IncMeshDensityForm.frm.lblIteration.Text = iterationCount.ToString() + (isFinalPass ? "(Final)" : string.Empty);
					if (isFinalPass)
					{
						IncMeshDensityForm.frm.SetProgressColor(true);
					}
				}
				// Captured before any splitting, so the triangulation loop visits only the
				// polygons that existed at the start of the pass. Polygons appended by the splits
				// in this pass are not triangulated again in the same pass.
				int polyCount = component.ar_Polys.Length;
				Vector3[] polyNormals = null;
				Vector3 tempVector;
				// Face normals are needed only by the hard-edge test below. That test runs only
				// when ar_EdgeFlagsPrev is null, so normals are computed on the first pass only.
				if (ar_EdgeFlagsPrev == null)
				{
					polyNormals = new Vector3[component.ar_Polys.Length];
					for (int normalPolyIndex = 0; normalPolyIndex < component.ar_Polys.Length; normalPolyIndex++)
					{
						polyNormals[normalPolyIndex] = BasePolygon.GetAverageNormal(component.ar_Polys[normalPolyIndex]);
					}
				}
				// An edge is a surface-border edge when both neighbouring polygons exist and
				// exactly one of them is selected. Later passes reuse the flags carried over from
				// the previous pass instead of recomputing them, so new edges along that border
				// inherit the flag through the stored generalFlag1 values.
				bool[] edgeSurfaceFlags = new bool[component.ar_Edges.Length];
				if (ar_EdgeSurfaceFlagsPrev != null)
				{
					ar_EdgeSurfaceFlagsPrev.CopyTo(edgeSurfaceFlags, 0);
				}
				else
				{
					for (int surfaceEdgeIndex = 0; surfaceEdgeIndex < component.ar_Edges.Length; surfaceEdgeIndex++)
					{
						if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
						{
							break;
						}
						if (component.ar_Edges[surfaceEdgeIndex] != null)
						{
							BasePolygon polyA = BaseEdge.GetPolyA(component.ar_Edges[surfaceEdgeIndex]);
							BasePolygon polyB = BaseEdge.GetPolyB(component.ar_Edges[surfaceEdgeIndex]);
							if (polyA != null && polyB != null && polyA.selected != polyB.selected)
							{
								edgeSurfaceFlags[surfaceEdgeIndex] = true;
							}
						}
					}
				}
				// An edge is open when it has fewer than two neighbouring polygons. Like the
				// surface flags, these are computed once and then carried forward.
				bool[] edgeBorderFlags = new bool[component.ar_Edges.Length];
				if (ar_EdgeBorderFlagsPrev != null)
				{
					ar_EdgeBorderFlagsPrev.CopyTo(edgeBorderFlags, 0);
				}
				else
				{
					for (int borderEdgeIndex = 0; borderEdgeIndex < component.ar_Edges.Length; borderEdgeIndex++)
					{
						if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
						{
							break;
						}
						if (component.ar_Edges[borderEdgeIndex] != null)
						{
							BasePolygon polyA = BaseEdge.GetPolyA(component.ar_Edges[borderEdgeIndex]);
							BasePolygon polyB = BaseEdge.GetPolyB(component.ar_Edges[borderEdgeIndex]);
							if (polyA == null || polyB == null)
							{
								edgeBorderFlags[borderEdgeIndex] = true;
							}
						}
					}
				}
				// Only edges that may be split are measured; the others keep length 0. If no edge
				// qualifies, maxEdgeLength stays float.MinValue and the split threshold becomes a
				// huge negative number, but the exclusions in the next loop still clear every
				// flag.
				float[] edgeLengths = new float[component.ar_Edges.Length];
				float maxEdgeLength = float.MinValue;
				for (int lengthEdgeIndex = 0; lengthEdgeIndex < component.ar_Edges.Length; lengthEdgeIndex++)
				{
					if ((!useSelectedPolysOnly || (component.ar_Edges[lengthEdgeIndex].selected && (!keepSurfaceBorderEdges || !edgeSurfaceFlags[lengthEdgeIndex]))) && (!keepOpenEdges || !edgeBorderFlags[lengthEdgeIndex]))
					{
						edgeLengths[lengthEdgeIndex] = BaseEdge.ComputeLength(component.ar_Edges[lengthEdgeIndex]);
						if (maxEdgeLength < edgeLengths[lengthEdgeIndex])
						{
							maxEdgeLength = edgeLengths[lengthEdgeIndex];
						}
					}
				}
				int numSplitEdges = 0;
				bool isLastDivision = false;
				// When iteration is 0, passes run until the longest eligible edge is under 1.25 ×
				// targetLength. For example, with targetLength = 1, a longest edge of 1.2 makes
				// this the last division. When iteration is positive, the pass whose count equals
				// it is the last. For example, with iteration = 2, the second dividing pass is the
				// last.
				if (iteration == 0)
				{
					if (isFinalPass || maxEdgeLength < 1.25f * targetLength)
					{
						isLastDivision = true;
					}
				}
				else if (iteration > 0 && (isFinalPass || (iterationCount > 0 && iteration == iterationCount)))
				{
					isLastDivision = true;
				}
				// Splits every eligible edge longer than just over half the longest one. With a
				// longest edge of 10 the threshold is 5.01, so edges of 6 and 10 are split and an
				// edge of 5 is not. The same threshold also scales the weld tests later in the
				// pass.
				float splitThreshold = 0.501f * maxEdgeLength;
				int numNewVertexs = 0;
				int numNewEdges = 0;
				int numRedces = 0;
				int numAddedPolys = 0;
				bool[] splitEdgeFlags = new bool[edgeLengths.Length];
				// The three exclusions match the eligibility test used when measuring lengths.
				// Unselected edges, kept surface-border edges and kept open edges are therefore
				// never split, whatever their length.
				for (int splitEdgeIndex = 0; splitEdgeIndex < edgeLengths.Length; splitEdgeIndex++)
				{
					splitEdgeFlags[splitEdgeIndex] = (edgeLengths[splitEdgeIndex] > splitThreshold);
					if (useSelectedPolysOnly && !component.ar_Edges[splitEdgeIndex].selected)
					{
						splitEdgeFlags[splitEdgeIndex] = false;
					}
					else if (keepSurfaceBorderEdges && edgeSurfaceFlags[splitEdgeIndex])
					{
						splitEdgeFlags[splitEdgeIndex] = false;
					}
					else if (keepOpenEdges && edgeBorderFlags[splitEdgeIndex])
					{
						splitEdgeFlags[splitEdgeIndex] = false;
					}
					if (splitEdgeFlags[splitEdgeIndex])
					{
						numSplitEdges++;
						numNewVertexs++;
					}
				}
				// Estimates how much memory the splits need, so that AllocateNewGeometryInMemory
				// can reserve it before any edge is split. It does this by counting each selected
				// polygon's split edges through its per-polygon edge slots.
				for (int estimatePolyIndex = 0; estimatePolyIndex < component.ar_Polys.Length; estimatePolyIndex++)
				{
					if (!useSelectedPolysOnly || component.ar_Polys[estimatePolyIndex].selected)
					{
						int numSplitPolyEdges = 0;
						for (int edgeSlot = 0; edgeSlot < (int)component.ar_PolyEdgeInfos[estimatePolyIndex].numEdges_XXX; edgeSlot++)
						{
							int edgeIdx;
							switch (edgeSlot)
							{
							case 0:
								edgeIdx = component.ar_PolyEdgeInfos[estimatePolyIndex].edge0;
								break;
							case 1:
								edgeIdx = component.ar_PolyEdgeInfos[estimatePolyIndex].edge1;
								break;
							case 2:
								edgeIdx = component.ar_PolyEdgeInfos[estimatePolyIndex].edge2;
								break;
							case 3:
								edgeIdx = component.ar_PolyEdgeInfos[estimatePolyIndex].edge3;
								break;
							default:
								edgeIdx = component.ar_PolyEdgeInfos[estimatePolyIndex].edgesExtended[edgeSlot - 4];
								break;
							}
							if (splitEdgeFlags[edgeIdx])
							{
								numSplitPolyEdges++;
							}
						}
						// Each split edge adds two edge entries per polygon. A polygon with k = 1,
						// 2 or 3 split edges adds k more edges, 2k numRedces and k polygons. For
						// example, a triangle with two split edges adds 6 edges, 4 numRedces and 2
						// polygons. Polygons with four or more split edges add only the 2k edges.
						numNewEdges += 2 * numSplitPolyEdges;
						if (numSplitPolyEdges == 1)
						{
							numNewEdges++;
							numRedces += 2;
							numAddedPolys++;
						}
						else if (numSplitPolyEdges == 2)
						{
							numNewEdges += 2;
							numRedces += 4;
							numAddedPolys += 2;
						}
						else if (numSplitPolyEdges == 3)
						{
							numNewEdges += 3;
							numRedces += 6;
							numAddedPolys += 3;
						}
					}
				}
				// If the estimated polygon count would exceed 1.5 times the face target, no edges
				// are split. This pass becomes the final one, and all the counts are zeroed so
				// that nothing is allocated. For example, with a target of 1000, a mesh of 900
				// polygons that would gain 700 (1600 > 1500) stops here.
				if (targetNumFaces > 0 && numAddedPolys + component.ar_Polys.Length > (int)((float)targetNumFaces * 1.5f))
				{
					isFinalPass = (isLastDivision = true);
					if (IncMeshDensityForm.frm != null)
					{
						IncMeshDensityForm.frm.SetProgressColor(true);
					}
					numAddedPolys = (numRedces = (numNewEdges = (numNewVertexs = (numSplitEdges = 0))));
				}
				component.AllocateNewGeometryInMemory(numNewVertexs, numNewEdges, numRedces);
				// Only the last dividing pass is reset here. A face-budget stop sets isFinalPass
				// first, so its passCount stays positive and the loop ends after this same pass.
				if (isLastDivision && !isFinalPass)
				{
					passCount = 0;
				}
				// Marks vertices that may be moved by smoothing, equalizing and projection: the
				// ends of split edges and the new midpoints. On the last division the previous
				// pass's marks are copied in first, so vertices marked earlier stay movable.
				bool[] ar_VertexMoveFlags = new bool[component.ar_Vertexs.Length];
				if (ar_VertexMoveFlagsPrev != null && isLastDivision)
				{
					ar_VertexMoveFlagsPrev.CopyTo(ar_VertexMoveFlags, 0);
				}
				// A hard edge fixes both of its vertices, and it is never flipped.
				bool[] hardEdgeFlags = new bool[component.ar_Edges.Length];
				if (ar_EdgeFlagsPrev != null)
				{
					ar_EdgeFlagsPrev.CopyTo(hardEdgeFlags, 0);
				}
				else
				{
					for (int edgeIndex = 0; edgeIndex < component.ar_Edges.Length; edgeIndex++)
					{
						if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
						{
							break;
						}
						if (component.ar_Edges[edgeIndex] != null)
						{
							if (allEdgesHard)
							{
								hardEdgeFlags[edgeIndex] = true;
							}
							else
							{
								BasePolygon polyA = BaseEdge.GetPolyA(component.ar_Edges[edgeIndex]);
								BasePolygon polyB = BaseEdge.GetPolyB(component.ar_Edges[edgeIndex]);
								if (polyA == null || polyB == null)
								{
									hardEdgeFlags[edgeIndex] = true;
								}
								else
								{
									// When working on the selection, an edge between a selected
									// and an unselected polygon, or between two unselected
									// polygons, is hard. Only edges inside the selection can be
									// soft.
									if (useSelectedPolysOnly && (polyA.selected != polyB.selected || (!polyA.selected && !polyB.selected)))
									{
										hardEdgeFlags[edgeIndex] = true;
									}
									else
									{
										Vector3 normalA = polyNormals[polyA.polyIndexInArray];
										Vector3 normalB = polyNormals[polyB.polyIndexInArray];
										// An edge is hard when its two faces bend more than the
										// crease angle apart. The normals are indexed by
										// polyIndexInArray, which matches the array filled above
										// only on the first pass, the only pass that reaches this
										// test.
										if (Vector3.Dot(normalA, normalB) < minNormalDot)
										{
											hardEdgeFlags[edgeIndex] = true;
										}
									}
								}
							}
						}
					}
				}
				// A vertex is fixed when any of its edges is hard. Fixed vertices are never moved,
				// but they still act as neighbours in the averaging, so creases and borders stay
				// in place and anchor the smoothing.
				bool[] ar_VertexFlags = new bool[component.ar_Vertexs.Length];
				if (ar_VertexFlagsPrev != null)
				{
					ar_VertexFlagsPrev.CopyTo(ar_VertexFlags, 0);
				}
				else
				{
					for (int vertexIndex = 0; vertexIndex < component.ar_Vertexs.Length; vertexIndex++)
					{
						if (component.ar_Vertexs[vertexIndex] != null)
						{
							bool isFixed = false;
							if (allEdgesHard)
							{
								isFixed = true;
							}
							else
							{
								int numEdges = (int)component.ar_VertexEdgeInfos[vertexIndex].numEdges;
								for (int edgeSlot = 0; edgeSlot < numEdges; edgeSlot++)
								{
									int edgeIdx;
									switch (edgeSlot)
									{
									case 0:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge0;
										break;
									case 1:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge1;
										break;
									case 2:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge2;
										break;
									case 3:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge3;
										break;
									case 4:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge4;
										break;
									case 5:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge5;
										break;
									case 6:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge6;
										break;
									case 7:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge7;
										break;
									default:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edgesExtended[edgeSlot - 8];
										break;
									}
									if (hardEdgeFlags[edgeIdx])
									{
										isFixed = true;
										break;
									}
								}
							}
							ar_VertexFlags[vertexIndex] = isFixed;
						}
					}
				}
				// The whole splitting, smoothing, flipping, welding and projection block runs only
				// on dividing passes. A final pass only recomputes flags and stores them on the
				// objects.
				if (!isFinalPass)
				{
					// Sized for the current vertices plus one midpoint per split edge. The polygon
					// loop below uses it to tell which polygon corners were created in this pass.
					bool[] newVertexFlags = new bool[component.ar_Vertexs.Length + numSplitEdges];
					bool[] touchedPolyFlags = new bool[component.ar_Polys.Length];
					for (int edgeIndex = 0; edgeIndex < edgeLengths.Length; edgeIndex++)
					{
						if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
						{
							break;
						}
						int polyAIndex = -1;
						int polyBIndex = -1;
						// The neighbouring polygon indexes are read before the split changes the
						// edge. The ends of the edge are marked movable so that they can relax
						// towards the new midpoint.
						if (splitEdgeFlags[edgeIndex])
						{
							polyAIndex = (int)component.ar_EdgeGeometryInfos[component.ar_Edges[edgeIndex].edgeIndexInArray].polyA;
							polyBIndex = (int)component.ar_EdgeGeometryInfos[component.ar_Edges[edgeIndex].edgeIndexInArray].polyB;
							ar_VertexMoveFlags[component.ar_EdgeGeometryInfos[edgeIndex].vertA] = true;
							ar_VertexMoveFlags[component.ar_EdgeGeometryInfos[edgeIndex].vertB] = true;
							Vertex newVertex;
							Edge newEdgeA;
							Edge newEdgeB;
							// Inserts a vertex at parameter 0.5, which is the midpoint of the
							// edge, and returns the new vertex and the two edges that now replace
							// the original one.
							Util.InsertOneVertexOnAnEdge(component, (Edge)component.ar_Edges[edgeIndex], 0.5f, false, out newVertex, out newEdgeA, out newEdgeB);
							newVertexFlags[newVertex.vertexIndexInArray] = true;
							// The component's vertex array can now be longer than the fixed-flag
							// array. That array is grown so the new vertex's index fits, and the
							// existing flags are kept.
							if (ar_VertexFlags.Length < component.ar_Vertexs.Length)
							{
								bool[] grownVertexFlags = new bool[component.ar_Vertexs.Length];
								ar_VertexFlags.CopyTo(grownVertexFlags, 0);
								ar_VertexFlags = grownVertexFlags;
							}
							ar_VertexMoveFlags[newVertex.vertexIndexInArray] = true;
							// A midpoint on a hard edge is fixed, and both halves of the edge stay
							// hard, so splitting never softens a crease or a border.
							ar_VertexFlags[newVertex.vertexIndexInArray] = hardEdgeFlags[edgeIndex];
							if (hardEdgeFlags.Length < component.ar_Edges.Length)
							{
								// Grows to twice the current edge count, so later splits in this
								// loop usually fit without another copy. The array is trimmed back
								// to the real edge count after triangulation.
								bool[] grownEdgeFlags = new bool[2 * component.ar_Edges.Length];
								hardEdgeFlags.CopyTo(grownEdgeFlags, 0);
								hardEdgeFlags = grownEdgeFlags;
							}
							hardEdgeFlags[newEdgeA.edgeIndexInArray] = hardEdgeFlags[edgeIndex];
							hardEdgeFlags[newEdgeB.edgeIndexInArray] = hardEdgeFlags[edgeIndex];
						}
						if (polyAIndex > -1)
						{
							touchedPolyFlags[polyAIndex] = true;
						}
						if (polyBIndex > -1)
						{
							touchedPolyFlags[polyBIndex] = true;
						}
					}
					if (IncMeshDensityForm.frm != null)
					{
						IncMeshDensityForm.frm.SetProgressBar((float)1 / progressSteps);
					}
					// Scratch buffers are reused for every polygon, to avoid allocating an array
					// per polygon.
					int[] quadVerts = new int[4];
					int[] pentaVerts = new int[5];
					int[] hexaVerts = new int[6];
					// After the splits, a triangle with one, two or three split edges has four,
					// five or six corners. Each case is cut into triangles starting from one of
					// its new corners. A polygon whose count of new corners doesn't fit its case
					// is left as it is.
					for (int polyIndex = 0; polyIndex < polyCount; polyIndex++)
					{
						if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
						{
							break;
						}
						if (component.ar_Polys[polyIndex] != null && (!useSelectedPolysOnly || component.ar_Polys[polyIndex].selected))
						{
							int numVerts = (int)component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX;
							// A four-corner polygon is cut starting from its first new corner. A
							// four-corner polygon with no new corner is left alone.
							if (numVerts == 4)
							{
								quadVerts[0] = component.ar_PolyVertexInfos[polyIndex].vertex0;
								quadVerts[1] = component.ar_PolyVertexInfos[polyIndex].vertex1;
								quadVerts[2] = component.ar_PolyVertexInfos[polyIndex].vertex2;
								quadVerts[3] = component.ar_PolyVertexInfos[polyIndex].vertex3;
								for (int vertSlot = 0; vertSlot < numVerts; vertSlot++)
								{
									if (newVertexFlags[quadVerts[vertSlot]])
									{
										Util.TriangulatePolygon_4(component, (Polygon)component.ar_Polys[polyIndex], vertSlot);
										break;
									}
								}
							}
							else if (numVerts == 5)
							{
								pentaVerts[0] = component.ar_PolyVertexInfos[polyIndex].vertex0;
								pentaVerts[1] = component.ar_PolyVertexInfos[polyIndex].vertex1;
								pentaVerts[2] = component.ar_PolyVertexInfos[polyIndex].vertex2;
								pentaVerts[3] = component.ar_PolyVertexInfos[polyIndex].vertex3;
								pentaVerts[4] = component.ar_PolyVertexInfos[polyIndex].vertexsExtended[0];
								Vertex firstNewVertex = null;
								Vertex secondNewVertex = null;
								int firstSlot = -1;
								int secondSlot = -1;
								// Needs exactly two new corners. On finding a third, both
								// references are cleared and the loop stops, so the triangulation
								// below is skipped.
								for (int vertSlot = 0; vertSlot < numVerts; vertSlot++)
								{
									if (newVertexFlags[pentaVerts[vertSlot]])
									{
										if (firstNewVertex == null)
										{
											firstNewVertex = (Vertex)component.ar_Vertexs[pentaVerts[vertSlot]];
											firstSlot = vertSlot;
										}
										else
										{
											if (secondNewVertex == null)
											{
												secondNewVertex = (Vertex)component.ar_Vertexs[pentaVerts[vertSlot]];
												secondSlot = vertSlot;
												continue;
											}
											firstNewVertex = null;
											secondNewVertex = null;
											break;
										}
									}
								}
								if (firstNewVertex != null && secondNewVertex != null)
								{
									Vertex firstNeighbour;
									// These comparisons check whether one midpoint sits two slots
									// after the other, which decides on which side each
									// neighbour is taken.
									if ((firstSlot + 2) % 5 != secondSlot)
									{
										firstNeighbour = (Vertex)component.ar_Vertexs[pentaVerts[(firstSlot + 1) % 5]];
									}
									else
									{
										firstNeighbour = (Vertex)component.ar_Vertexs[pentaVerts[(5 + (firstSlot - 1)) % 5]];
									}
									// For example, with new corners at slots 1 and 3, slot 3 is
									// two after slot 1. The first neighbour is then slot 0, and
									// since slot 0 is not two after slot 3, the second neighbour
									// is slot 4.
									Vertex secondNeighbour;
									if ((secondSlot + 2) % 5 != firstSlot)
									{
										secondNeighbour = (Vertex)component.ar_Vertexs[pentaVerts[(secondSlot + 1) % 5]];
									}
									else
									{
										secondNeighbour = (Vertex)component.ar_Vertexs[pentaVerts[(5 + (secondSlot - 1)) % 5]];
									}
									Vector3 posFirst = component.ar_VertexGeometryInfos[firstNewVertex.vertexIndexInArray].vPos_XXX;
									Vector3 posFirstNeighbour = component.ar_VertexGeometryInfos[firstNeighbour.vertexIndexInArray].vPos_XXX;
									Vector3 posSecond = component.ar_VertexGeometryInfos[secondNewVertex.vertexIndexInArray].vPos_XXX;
									Vector3 posSecondNeighbour = component.ar_VertexGeometryInfos[secondNeighbour.vertexIndexInArray].vPos_XXX;
									// Compares the two candidate diagonals: the first midpoint to
									// the second midpoint's neighbour, and the second midpoint to
									// the first midpoint's neighbour. In the slot 1 and 3 example
									// these are p1–p4 and p3–p0.
									tempVector = posFirst - posSecondNeighbour;
									float firstDiagonal = tempVector.Length();
									tempVector = posSecond - posFirstNeighbour;
									float secondDiagonal = tempVector.Length();
									int startSlot;
									// The cut starts from the midpoint whose diagonal is shorter,
									// which avoids the longer, thinner split. On a tie, the second
									// midpoint is used.
									if (firstDiagonal < secondDiagonal)
									{
										startSlot = firstSlot;
									}
									else
									{
										startSlot = secondSlot;
									}
									Util.TriangulatePolygon_5(component, (Polygon)component.ar_Polys[polyIndex], startSlot);
								}
							}
							else if (numVerts == 6)
							{
								hexaVerts[0] = component.ar_PolyVertexInfos[polyIndex].vertex0;
								hexaVerts[1] = component.ar_PolyVertexInfos[polyIndex].vertex1;
								hexaVerts[2] = component.ar_PolyVertexInfos[polyIndex].vertex2;
								hexaVerts[3] = component.ar_PolyVertexInfos[polyIndex].vertex3;
								hexaVerts[4] = component.ar_PolyVertexInfos[polyIndex].vertexsExtended[0];
								hexaVerts[5] = component.ar_PolyVertexInfos[polyIndex].vertexsExtended[1];
								Vertex firstNewVertex = null;
								Vertex secondNewVertex = null;
								Vertex thirdNewVertex = null;
								int firstSlot = -1;
								// Needs exactly three new corners, which is what a triangle with
								// all three edges split has. A fourth new corner clears the
								// references so the polygon is skipped.
								for (int vertSlot = 0; vertSlot < numVerts; vertSlot++)
								{
									if (newVertexFlags[hexaVerts[vertSlot]])
									{
										if (firstNewVertex == null)
										{
											firstNewVertex = (Vertex)component.ar_Vertexs[hexaVerts[vertSlot]];
											firstSlot = vertSlot;
										}
										else if (secondNewVertex == null)
										{
											secondNewVertex = (Vertex)component.ar_Vertexs[hexaVerts[vertSlot]];
										}
										else
										{
											if (thirdNewVertex == null)
											{
												thirdNewVertex = (Vertex)component.ar_Vertexs[hexaVerts[vertSlot]];
												continue;
											}
											firstNewVertex = null;
											secondNewVertex = null;
											thirdNewVertex = null;
											break;
										}
									}
								}
								if (firstNewVertex != null && secondNewVertex != null && thirdNewVertex != null)
								{
									Util.TriangulatePolygon_6(component, (Polygon)component.ar_Polys[polyIndex], firstSlot);
								}
							}
						}
					}
					// Trims or grows the hard-edge flags so their length equals the edge count
					// after triangulation. The flip stage can then index them by any edge's
					// edgeIndexInArray without a range check.
					if (hardEdgeFlags.Length < component.ar_Edges.Length)
					{
						bool[] grownEdgeFlags = new bool[component.ar_Edges.Length];
						hardEdgeFlags.CopyTo(grownEdgeFlags, 0);
						hardEdgeFlags = grownEdgeFlags;
					}
				}
				if (IncMeshDensityForm.frm != null)
				{
					IncMeshDensityForm.frm.SetProgressBar((float)2 / progressSteps);
				}
				// Skipped when every edge is hard, because every vertex is then fixed and nothing
				// could move.
				if (!allEdgesHard)
				{
					Vector3[] smoothedPositions = new Vector3[component.ar_Vertexs.Length];
					// Ten rounds of Laplacian smoothing with step 0.1. Each movable, unfixed
					// vertex moves a tenth of the way towards the average of its neighbours. For
					// example, a vertex at (0,0,0) whose neighbours average (1,0,0) moves to
					// (0.1,0,0). All reads use the positions from the start of the round, so the
					// result doesn't depend on vertex order.
					for (int smoothPass = 0; smoothPass < 10; smoothPass++)
					{
						// The serial loop is used when multithreading is off, and also for an
						// empty vertex array, where it simply does nothing.
						if (AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Vertexs.Length < 1)
						{
							for (int vertexIndex = 0; vertexIndex < component.ar_Vertexs.Length; vertexIndex++)
							{
								if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
								{
									break;
								}
								// Every slot is filled first with the current position. Vertices
								// that must not move are then written back unchanged by the copy
								// below.
								smoothedPositions[vertexIndex] = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX;
								if (component.ar_Vertexs[vertexIndex] != null && !ar_VertexFlags[vertexIndex] && ar_VertexMoveFlags[vertexIndex])
								{
									Vector3 neighbourSum = Vector3.Zero;
									int numEdges = (int)component.ar_VertexEdgeInfos[vertexIndex].numEdges;
									for (int edgeSlot = 0; edgeSlot < numEdges; edgeSlot++)
									{
										int edgeIdx;
										switch (edgeSlot)
										{
										case 0:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge0;
											break;
										case 1:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge1;
											break;
										case 2:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge2;
											break;
										case 3:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge3;
											break;
										case 4:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge4;
											break;
										case 5:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge5;
											break;
										case 6:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge6;
											break;
										case 7:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge7;
											break;
										default:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edgesExtended[edgeSlot - 8];
											break;
										}
										int vertA = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertA;
										int vertB = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertB;
										if (vertA != vertexIndex)
										{
											neighbourSum += component.ar_VertexGeometryInfos[vertA].vPos_XXX;
										}
										else
										{
											neighbourSum += component.ar_VertexGeometryInfos[vertB].vPos_XXX;
										}
									}
									// Divides by the edge count to get the mean neighbour position
									// before taking the 0.1 step.
									neighbourSum *= 1f / (float)numEdges;
									smoothedPositions[vertexIndex] = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX + 0.1f * (neighbourSum - component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX);
								}
							}
						}
						else
						{
							// Partitioner.Create splits the index range into chunks. Each worker
							// writes only the smoothedPositions slots in its own range and reads
							// only current positions, so the chunks don't interfere with each
							// other.
							Parallel.ForEach<Tuple<int, int>>(Partitioner.Create(0, component.ar_Vertexs.Length), delegate(Tuple<int, int> range, ParallelLoopState loopState)
							{
								int vertexIndex = range.Item1;
								while (vertexIndex < range.Item2 && !AbstractGraphicWindow.IsSideProcessThreadCancelled)
								{
									smoothedPositions[vertexIndex] = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX;
									if (component.ar_Vertexs[vertexIndex] != null && !ar_VertexFlags[vertexIndex] && ar_VertexMoveFlags[vertexIndex])
									{
										Vector3 neighbourSum = Vector3.Zero;
										int numEdges = (int)component.ar_VertexEdgeInfos[vertexIndex].numEdges;
										for (int edgeSlot = 0; edgeSlot < numEdges; edgeSlot++)
										{
											int edgeIdx;
											switch (edgeSlot)
											{
											case 0:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge0;
												break;
											case 1:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge1;
												break;
											case 2:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge2;
												break;
											case 3:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge3;
												break;
											case 4:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge4;
												break;
											case 5:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge5;
												break;
											case 6:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge6;
												break;
											case 7:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge7;
												break;
											default:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edgesExtended[edgeSlot - 8];
												break;
											}
											int vertA = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertA;
											int vertB = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertB;
											if (vertA != vertexIndex)
											{
												neighbourSum += component.ar_VertexGeometryInfos[vertA].vPos_XXX;
											}
											else
											{
												neighbourSum += component.ar_VertexGeometryInfos[vertB].vPos_XXX;
											}
										}
										neighbourSum *= 1f / (float)numEdges;
										smoothedPositions[vertexIndex] = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX + 0.1f * (neighbourSum - component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX);
									}
									vertexIndex++;
								}
							});
						}
						// New positions are written back only after every vertex of the round has
						// been computed. Without this buffer, later vertices would average
						// already-moved neighbours.
						for (int vertexIndex = 0; vertexIndex < component.ar_Vertexs.Length; vertexIndex++)
						{
							if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
							{
								break;
							}
							if (component.ar_Vertexs[vertexIndex] != null)
							{
								component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX = smoothedPositions[vertexIndex];
							}
						}
					}
					if (IncMeshDensityForm.frm != null)
					{
						IncMeshDensityForm.frm.SetProgressBar((float)3 / progressSteps);
					}
					// Valence here means the number of edges at each vertex. It is updated in
					// place as flips are queued, so later candidates in the same sweep see the
					// effect of earlier ones.
					int[] vertexValences = new int[component.ar_Vertexs.Length];
					for (int vertexIndex = 0; vertexIndex < component.ar_Vertexs.Length; vertexIndex++)
					{
						vertexValences[vertexIndex] = (int)component.ar_VertexEdgeInfos[vertexIndex].numEdges;
					}
					// flippedPolyFlags stops a triangle from taking part in two flips in one
					// sweep. The three lists hold each flip's edge and its two opposite vertices
					// in matching order.
					bool[] flippedPolyFlags = new bool[component.ar_Polys.Length];
					ArrayList flipEdges = new ArrayList();
					ArrayList flipVertexsA = new ArrayList();
					ArrayList flipVertexsB = new ArrayList();
					foreach (BaseEdge baseEdge in component.ar_Edges)
					{
						if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
						{
							break;
						}
						if (baseEdge != null && !hardEdgeFlags[baseEdge.edgeIndexInArray])
						{
							int polyAIndex = component.ar_EdgeGeometryInfos[baseEdge.edgeIndexInArray].polyA;
							int polyBIndex = component.ar_EdgeGeometryInfos[baseEdge.edgeIndexInArray].polyB;
							// Only soft edges shared by two triangles can be flipped, and only if
							// neither triangle is already queued.
							if (polyAIndex > -1 && polyBIndex > -1 && !flippedPolyFlags[polyAIndex] && !flippedPolyFlags[polyBIndex] && component.ar_PolyEdgeInfos[polyAIndex].numEdges_XXX == 3 && component.ar_PolyEdgeInfos[polyBIndex].numEdges_XXX == 3)
							{
								int vertA = (int)component.ar_EdgeGeometryInfos[baseEdge.edgeIndexInArray].vertA;
								int vertB = (int)component.ar_EdgeGeometryInfos[baseEdge.edgeIndexInArray].vertB;
								// Both ends must have more than three edges, because a flip
								// removes one edge from each. A valence-3 end would drop to 2.
								if ((int)vertexValences[vertA] > 3 && (int)vertexValences[vertB] > 3)
								{
									int polyAVert0 = (int)component.ar_PolyVertexInfos[polyAIndex].vertex0;
									int polyAVert1 = (int)component.ar_PolyVertexInfos[polyAIndex].vertex1;
									int polyAVert2 = (int)component.ar_PolyVertexInfos[polyAIndex].vertex2;
									int polyBVert0 = (int)component.ar_PolyVertexInfos[polyBIndex].vertex0;
									int polyBVert1 = (int)component.ar_PolyVertexInfos[polyBIndex].vertex1;
									int polyBVert2 = (int)component.ar_PolyVertexInfos[polyBIndex].vertex2;
									int oppositeA;
									// Finds the corner of each triangle that is not on the shared
									// edge; these two corners become the ends of the new diagonal.
									if (polyAVert0 != vertA && polyAVert0 != vertB)
									{
										oppositeA = polyAVert0;
									}
									else
									{
										if (polyAVert1 != vertA && polyAVert1 != vertB)
										{
											oppositeA = polyAVert1;
										}
										else
										{
											oppositeA = polyAVert2;
										}
									}
									int oppositeB;
									if (polyBVert0 != vertA && polyBVert0 != vertB)
									{
										oppositeB = polyBVert0;
									}
									else
									{
										if (polyBVert1 != vertA && polyBVert1 != vertB)
										{
											oppositeB = polyBVert1;
										}
										else
										{
											oppositeB = polyBVert2;
										}
									}
									Vector3 posA = component.ar_VertexGeometryInfos[vertA].vPos_XXX;
									Vector3 posB = component.ar_VertexGeometryInfos[vertB].vPos_XXX;
									Vector3 posOppA = component.ar_VertexGeometryInfos[oppositeA].vPos_XXX;
									Vector3 posOppB = component.ar_VertexGeometryInfos[oppositeB].vPos_XXX;
									// Checks that each opposite corner projects strictly between A
									// and B on the line AB, so the two triangles form a convex
									// quadrilateral. For example, with A = (0,0,0), B = (2,0,0)
									// and opposite corner (1,1,0), the dot products are 2 and −2,
									// whose product is −4 < 0, so the test passes. With opposite
									// corner (3,1,0), the dot products are 6 and 2, so the test
									// fails.
									float dotA1 = Vector3.Dot(posOppA - posA, posB - posA);
									float dotA2 = Vector3.Dot(posOppA - posB, posB - posA);
									float dotB1 = Vector3.Dot(posOppB - posA, posB - posA);
									float dotB2 = Vector3.Dot(posOppB - posB, posB - posA);
									bool doFlip = false;
									if (dotA1 * dotA2 < 0f && dotB1 * dotB2 < 0f)
									{
										float minAngleBefore = 0f;
										float lengthBefore = 0f;
										float minAngleAfter = 0f;
										float lengthAfter = 0f;
										// Config 0 measures the current diagonal A–B. Config 1
										// swaps in the opposite corners to measure the flipped
										// diagonal. Each config records the smallest of the four
										// angles at the diagonal's ends, together with the
										// diagonal's length.
										for (int config = 0; config < 2; config++)
										{
											if (config == 1)
											{
												Vector3 swapA = posA;
												Vector3 swapB = posB;
												posA = posOppA;
												posB = posOppB;
												posOppA = swapA;
												posOppB = swapB;
											}
											float angle1 = My3DUtil.GetAngleBetweenTwoVectors(posB - posA, posOppA - posA);
											float angle2 = My3DUtil.GetAngleBetweenTwoVectors(posB - posA, posOppB - posA);
											float angle3 = My3DUtil.GetAngleBetweenTwoVectors(posA - posB, posOppA - posB);
											float angle4 = My3DUtil.GetAngleBetweenTwoVectors(posA - posB, posOppB - posB);
											float minAngle = Math.Min(angle1, Math.Min(angle2, Math.Min(angle3, angle4)));
											tempVector = posA - posB;
											float diagonalLength = tempVector.Length();
											if (config == 0)
											{
												minAngleBefore = minAngle;
												lengthBefore = diagonalLength;
											}
											else
											{
												minAngleAfter = minAngle;
												lengthAfter = diagonalLength;
											}
										}
										// Flips when the smallest angle improves by more than 25%
										// and the new diagonal is less than 1.75 times the old
										// one. For example, with a minimum angle of 20 before and
										// 26 after, 26 > 25 passes. With lengths 1 and 1.8, 1.8 ≥
										// 1.75 fails.
										if (minAngleAfter > 1.25f * minAngleBefore && lengthAfter < 1.75f * lengthBefore)
										{
											doFlip = true;
										}
										// On the last division, with all four vertices unfixed, a
										// flip that leaves the minimum angle roughly unchanged is
										// still accepted if it evens out valence. Roughly
										// unchanged means a change under half of the new angle.
										if (!doFlip && isLastDivision && !ar_VertexFlags[oppositeA] && !ar_VertexFlags[oppositeB] && !ar_VertexFlags[vertA] && !ar_VertexFlags[vertB])
										{
											float angleDiff = Math.Abs(minAngleAfter - minAngleBefore);
											if (angleDiff < 0.5f * minAngleAfter)
											{
												int valenceA = vertexValences[vertA];
												int valenceB = vertexValences[vertB];
												int valenceOppA = vertexValences[oppositeA];
												int valenceOppB = vertexValences[oppositeB];
												int maxValence = Math.Max(valenceA, valenceB);
												int minValence = Math.Min(valenceA, valenceB);
												int maxOppValence = Math.Max(valenceOppA, valenceOppB);
												// For example, shared-edge valences 7 and 6 against
												// opposite valences 4 and 5: 7 > 5 + 1 and 6 ≥ 5, so
												// the flip is taken. Afterwards the valences become
												// 6, 5, 5 and 6.
												if (maxValence > maxOppValence + 1 && minValence >= maxOppValence)
												{
													doFlip = true;
												}
											}
										}
									}
									if (doFlip)
									{
										// Valences are changed at once to the values after the
										// flip, so the next candidates in this sweep are judged
										// against the queued result.
										flippedPolyFlags[polyAIndex] = true;
										flippedPolyFlags[polyBIndex] = true;
										flipEdges.Add(baseEdge);
										flipVertexsA.Add(oppositeA);
										flipVertexsB.Add(oppositeB);
										vertexValences[vertA]--;
										vertexValences[vertB]--;
										vertexValences[oppositeA]++;
										vertexValences[oppositeB]++;
									}
								}
							}
						}
					}
					vertexValences = null;
					// Each flip creates one edge and three numRedces entries, and these are
					// reserved before any flip is applied.
					component.AllocateNewGeometryInMemory(0, flipEdges.Count, 3 * flipEdges.Count);
					for (int flipIndex = 0; flipIndex < flipEdges.Count; flipIndex++)
					{
						if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
						{
							break;
						}
						Edge flipEdge = (Edge)flipEdges[flipIndex];
						Vertex oppositeVertexA = (Vertex)component.ar_Vertexs[(int)flipVertexsA[flipIndex]];
						Vertex oppositeVertexB = (Vertex)component.ar_Vertexs[(int)flipVertexsB[flipIndex]];
						bool alreadyConnected = false;
						// If the opposite corners are already joined by an edge, a flip would
						// duplicate it, so that flip is dropped.
						foreach (Edge vertexEdge in BaseVertex.GetEdgeArray(oppositeVertexA))
						{
							if (BaseEdge.GetVertA(vertexEdge) == oppositeVertexB || BaseEdge.GetVertB(vertexEdge) == oppositeVertexB)
							{
								alreadyConnected = true;
								break;
							}
						}
						if (!alreadyConnected)
						{
							ArrayList unusedList1;
							ArrayList unusedList2;
							bool unusedFlag;
							Polygon mergedPolygon;
							// A flip is done in two steps: the shared edge is removed, and the
							// polygon returned by that removal is cut between the two opposite
							// corners. If the removal fails, nothing is created.
							if (Util.RemoveClosedEdge(component, flipEdge, false, out unusedList1, out unusedList2, out unusedFlag, out mergedPolygon))
							{
								Edge createdEdge1;
								Edge createdEdge2;
								Vertex createdVertex;
								Polygon createdPoly1;
								Polygon createdPoly2;
								Polygon createdPoly3;
								Util.CreateAnEdgeBtwTwoVertices(component, mergedPolygon, oppositeVertexA, oppositeVertexB, false, out createdEdge1, out createdEdge2, out createdVertex, out createdPoly1, out createdPoly2, out createdPoly3);
							}
						}
					}
					if (IncMeshDensityForm.frm != null)
					{
						IncMeshDensityForm.frm.SetProgressBar((float)4 / progressSteps);
					}
					// Welds away short spokes around low-valence, movable, unfixed vertices (those
					// with three to five edges) to remove crowded or badly shaped spots left by
					// splitting and flipping.
					for (int vertexIndex = 0; vertexIndex < component.ar_Vertexs.Length; vertexIndex++)
					{
						if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
						{
							break;
						}
						if (component.ar_Vertexs[vertexIndex] != null && !ar_VertexFlags[vertexIndex])
						{
							if ((int)component.ar_VertexEdgeInfos[vertexIndex].numEdges == 5 || (int)component.ar_VertexEdgeInfos[vertexIndex].numEdges == 4 || (int)component.ar_VertexEdgeInfos[vertexIndex].numEdges == 3)
							{
								if (ar_VertexMoveFlags[vertexIndex])
								{
									// Finds the closest and the farthest neighbour along this
									// vertex's edges. Welding always targets the closest one.
									float minLength = float.MaxValue;
									BaseVertex nearestVertex = null;
									float maxLength = float.MinValue;
									BaseVertex farthestVertex = null;
									int numEdges = (int)component.ar_VertexEdgeInfos[vertexIndex].numEdges;
									for (int edgeSlot = 0; edgeSlot < numEdges; edgeSlot++)
									{
										int edgeIdx;
										switch (edgeSlot)
										{
										case 0:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge0;
											break;
										case 1:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge1;
											break;
										case 2:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge2;
											break;
										case 3:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge3;
											break;
										case 4:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge4;
											break;
										case 5:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge5;
											break;
										case 6:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge6;
											break;
										case 7:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge7;
											break;
										default:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edgesExtended[edgeSlot - 8];
											break;
										}
										int vertA = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertA;
										int vertB = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertB;
										BaseVertex neighbour;
										if (vertA != vertexIndex)
										{
											neighbour = component.ar_Vertexs[vertA];
										}
										else
										{
											neighbour = component.ar_Vertexs[vertB];
										}
										tempVector = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[neighbour.vertexIndexInArray].vPos_XXX;
										float length = tempVector.Length();
										if (minLength > length)
										{
											minLength = length;
											nearestVertex = neighbour;
										}
										if (maxLength < length)
										{
											maxLength = length;
											farthestVertex = neighbour;
										}
									}
									// Skipped when both extremes are the same neighbour, which
									// leaves no spread of spoke lengths to judge.
									if (nearestVertex != null && farthestVertex != null && nearestVertex != farthestVertex)
									{
										bool welded = false;
										if ((int)component.ar_VertexEdgeInfos[vertexIndex].numEdges == 4 || (int)component.ar_VertexEdgeInfos[vertexIndex].numEdges == 3)
										{
											// With three or four edges, the vertex is welded when
											// its longest spoke is more than twice its shortest,
											// or shorter than half the split threshold. On the
											// last division it is also welded when its longest
											// spoke is under 0.75 of the threshold. For example,
											// with threshold 5.01, spokes of 1 and 2.3 weld (2.3 <
											// 2.505), and spokes of 2 and 3 weld only on the last
											// division (3 < 3.7575).
											if (maxLength > 2f * minLength || maxLength < 0.5f * splitThreshold || (maxLength < 0.75f * splitThreshold && isLastDivision))
											{
												ModelUtil.Weld2Vertices(component.ar_Vertexs[vertexIndex], nearestVertex, false, false, false, true, false, null);
												welded = true;
											}
										}
										// A five-edge vertex is welded only on the last division,
										// when its closest neighbour is unfixed and also has five
										// or six edges, and its longest spoke is under 0.75 of the
										// split threshold.
										if (!welded && ((int)component.ar_VertexEdgeInfos[vertexIndex].numEdges == 5 || (int)component.ar_VertexEdgeInfos[vertexIndex].numEdges == 6) && !ar_VertexFlags[nearestVertex.vertexIndexInArray] && ((int)component.ar_VertexEdgeInfos[nearestVertex.vertexIndexInArray].numEdges == 5 || (int)component.ar_VertexEdgeInfos[nearestVertex.vertexIndexInArray].numEdges == 6) && maxLength < 0.75f * splitThreshold && isLastDivision)
										{
											ModelUtil.Weld2Vertices(component.ar_Vertexs[vertexIndex], nearestVertex, false, false, false, true, false, null);
											welded = true;
										}
										// On the last division, a vertex whose closest neighbour
										// is fixed is welded onto it when that spoke is under half
										// the split threshold. This keeps very short edges from
										// forming next to creases and borders.
										if (!welded && ar_VertexFlags[nearestVertex.vertexIndexInArray] && minLength < 0.5f * splitThreshold && isLastDivision)
										{
											ModelUtil.Weld2Vertices(component.ar_Vertexs[vertexIndex], nearestVertex, false, false, false, true, false, null);
										}
									}
								}
							}
						}
					}
					if (IncMeshDensityForm.frm != null)
					{
						IncMeshDensityForm.frm.SetProgressBar((float)5 / progressSteps);
					}
					// Repeats the same ten rounds of 0.1 Laplacian smoothing on the mesh after
					// flips and welds. Positions are again computed into a buffer and copied back
					// after each round.
					Vector3[] resmoothedPositions = new Vector3[component.ar_Vertexs.Length];
					for (int smoothPass = 0; smoothPass < 10; smoothPass++)
					{
						if (AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Vertexs.Length < 1)
						{
							for (int vertexIndex = 0; vertexIndex < component.ar_Vertexs.Length; vertexIndex++)
							{
								if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
								{
									break;
								}
								resmoothedPositions[vertexIndex] = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX;
								if (component.ar_Vertexs[vertexIndex] != null && !ar_VertexFlags[vertexIndex] && ar_VertexMoveFlags[vertexIndex])
								{
									Vector3 neighbourSum = Vector3.Zero;
									int numEdges = (int)component.ar_VertexEdgeInfos[vertexIndex].numEdges;
									for (int edgeSlot = 0; edgeSlot < numEdges; edgeSlot++)
									{
										int edgeIdx;
										switch (edgeSlot)
										{
										case 0:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge0;
											break;
										case 1:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge1;
											break;
										case 2:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge2;
											break;
										case 3:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge3;
											break;
										case 4:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge4;
											break;
										case 5:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge5;
											break;
										case 6:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge6;
											break;
										case 7:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge7;
											break;
										default:
											edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edgesExtended[edgeSlot - 8];
											break;
										}
										int vertA = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertA;
										int vertB = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertB;
										if (vertA != vertexIndex)
										{
											neighbourSum += component.ar_VertexGeometryInfos[vertA].vPos_XXX;
										}
										else
										{
											neighbourSum += component.ar_VertexGeometryInfos[vertB].vPos_XXX;
										}
									}
									neighbourSum *= 1f / (float)numEdges;
									resmoothedPositions[vertexIndex] = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX + 0.1f * (neighbourSum - component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX);
								}
							}
						}
						else
						{
							Parallel.ForEach<Tuple<int, int>>(Partitioner.Create(0, component.ar_Vertexs.Length), delegate(Tuple<int, int> range, ParallelLoopState loopState)
							{
								int vertexIndex = range.Item1;
								while (vertexIndex < range.Item2 && !AbstractGraphicWindow.IsSideProcessThreadCancelled)
								{
									resmoothedPositions[vertexIndex] = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX;
									if (component.ar_Vertexs[vertexIndex] != null && !ar_VertexFlags[vertexIndex] && ar_VertexMoveFlags[vertexIndex])
									{
										Vector3 neighbourSum = Vector3.Zero;
										int numEdges = (int)component.ar_VertexEdgeInfos[vertexIndex].numEdges;
										for (int edgeSlot = 0; edgeSlot < numEdges; edgeSlot++)
										{
											int edgeIdx;
											switch (edgeSlot)
											{
											case 0:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge0;
												break;
											case 1:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge1;
												break;
											case 2:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge2;
												break;
											case 3:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge3;
												break;
											case 4:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge4;
												break;
											case 5:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge5;
												break;
											case 6:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge6;
												break;
											case 7:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge7;
												break;
											default:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edgesExtended[edgeSlot - 8];
												break;
											}
											int vertA = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertA;
											int vertB = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertB;
											if (vertA != vertexIndex)
											{
												neighbourSum += component.ar_VertexGeometryInfos[vertA].vPos_XXX;
											}
											else
											{
												neighbourSum += component.ar_VertexGeometryInfos[vertB].vPos_XXX;
											}
										}
										neighbourSum *= 1f / (float)numEdges;
										resmoothedPositions[vertexIndex] = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX + 0.1f * (neighbourSum - component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX);
									}
									vertexIndex++;
								}
							});
						}
						for (int vertexIndex = 0; vertexIndex < component.ar_Vertexs.Length; vertexIndex++)
						{
							if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
							{
								break;
							}
							if (component.ar_Vertexs[vertexIndex] != null)
							{
								component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX = resmoothedPositions[vertexIndex];
							}
						}
					}
					if (IncMeshDensityForm.frm != null)
					{
						IncMeshDensityForm.frm.SetProgressBar((float)6 / progressSteps);
					}
					// Runs the extra equalizing and flipping stage only when isLastDivision is set
					// and passCount is above zero.
					if (isLastDivision && passCount > 0)
					{
						// Marks vertices that this stage must keep still: those near kept
						// surface-border edges, near kept open edges and, for the first few
						// passes, near hard edges.
						bool[] vertexFlagsTemp = new bool[component.ar_Vertexs.Length];
						if (keepSurfaceBorderEdges)
						{
							for (int edgeIndex = 0; edgeIndex < component.ar_Edges.Length; edgeIndex++)
							{
								// The index check is needed because splitting has made the edge
								// array longer than the flags computed at the start of the pass.
								if (edgeIndex < edgeSurfaceFlags.Length && edgeSurfaceFlags[edgeIndex])
								{
									int polyAIndex = (int)component.ar_EdgeGeometryInfos[edgeIndex].polyA;
									int polyBIndex = (int)component.ar_EdgeGeometryInfos[edgeIndex].polyB;
									if (polyAIndex > -1 && polyBIndex > -1)
									{
										// Protects the first three corners of both neighbouring
										// polygons.
										vertexFlagsTemp[component.ar_PolyVertexInfos[polyAIndex].vertex0] = true;
										vertexFlagsTemp[component.ar_PolyVertexInfos[polyAIndex].vertex1] = true;
										vertexFlagsTemp[component.ar_PolyVertexInfos[polyAIndex].vertex2] = true;
										vertexFlagsTemp[component.ar_PolyVertexInfos[polyBIndex].vertex0] = true;
										vertexFlagsTemp[component.ar_PolyVertexInfos[polyBIndex].vertex1] = true;
										vertexFlagsTemp[component.ar_PolyVertexInfos[polyBIndex].vertex2] = true;
									}
									// Also protects every vertex one edge away from either end of
									// the edge, which gives a one-ring margin around the border.
									for (int side = 0; side < 2; side++)
									{
										int endVertex = (side == 0) ? component.ar_EdgeGeometryInfos[edgeIndex].vertA : component.ar_EdgeGeometryInfos[edgeIndex].vertB;
										for (int edgeSlot = 0; edgeSlot < (int)component.ar_VertexEdgeInfos[endVertex].numEdges; edgeSlot++)
										{
											int edgeIdx;
											switch (edgeSlot)
											{
											case 0:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge0;
												break;
											case 1:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge1;
												break;
											case 2:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge2;
												break;
											case 3:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge3;
												break;
											case 4:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge4;
												break;
											case 5:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge5;
												break;
											case 6:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge6;
												break;
											case 7:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge7;
												break;
											default:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edgesExtended[edgeSlot - 8];
												break;
											}
											vertexFlagsTemp[component.ar_EdgeGeometryInfos[edgeIdx].vertA] = true;
											vertexFlagsTemp[component.ar_EdgeGeometryInfos[edgeIdx].vertB] = true;
										}
									}
								}
							}
						}
						if (keepOpenEdges)
						{
							for (int edgeIndex = 0; edgeIndex < component.ar_Edges.Length; edgeIndex++)
							{
								if (edgeIndex < edgeBorderFlags.Length && edgeBorderFlags[edgeIndex])
								{
									int polyAIndex = (int)component.ar_EdgeGeometryInfos[edgeIndex].polyA;
									int polyBIndex = (int)component.ar_EdgeGeometryInfos[edgeIndex].polyB;
									// For an open edge, the corners of whichever single neighbour
									// exists are protected, followed by the one-ring of both ends.
									if (polyAIndex < 0 || polyBIndex < 0)
									{
										if (polyAIndex > -1)
										{
											vertexFlagsTemp[component.ar_PolyVertexInfos[polyAIndex].vertex0] = true;
											vertexFlagsTemp[component.ar_PolyVertexInfos[polyAIndex].vertex1] = true;
											vertexFlagsTemp[component.ar_PolyVertexInfos[polyAIndex].vertex2] = true;
										}
										if (polyBIndex > -1)
										{
											vertexFlagsTemp[component.ar_PolyVertexInfos[polyBIndex].vertex0] = true;
											vertexFlagsTemp[component.ar_PolyVertexInfos[polyBIndex].vertex1] = true;
											vertexFlagsTemp[component.ar_PolyVertexInfos[polyBIndex].vertex2] = true;
										}
									}
									for (int side = 0; side < 2; side++)
									{
										int endVertex = (side == 0) ? component.ar_EdgeGeometryInfos[edgeIndex].vertA : component.ar_EdgeGeometryInfos[edgeIndex].vertB;
										for (int edgeSlot = 0; edgeSlot < (int)component.ar_VertexEdgeInfos[endVertex].numEdges; edgeSlot++)
										{
											int edgeIdx;
											switch (edgeSlot)
											{
											case 0:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge0;
												break;
											case 1:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge1;
												break;
											case 2:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge2;
												break;
											case 3:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge3;
												break;
											case 4:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge4;
												break;
											case 5:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge5;
												break;
											case 6:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge6;
												break;
											case 7:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edge7;
												break;
											default:
												edgeIdx = component.ar_VertexEdgeInfos[endVertex].edgesExtended[edgeSlot - 8];
												break;
											}
											vertexFlagsTemp[component.ar_EdgeGeometryInfos[edgeIdx].vertA] = true;
											vertexFlagsTemp[component.ar_EdgeGeometryInfos[edgeIdx].vertB] = true;
										}
									}
								}
							}
						}
						// Hard-edge neighbourhoods are protected only while fewer than three
						// dividing passes have run.
						if (iterationCount < 3)
						{
							for (int edgeIndex = 0; edgeIndex < component.ar_Edges.Length; edgeIndex++)
							{
								if (edgeIndex < hardEdgeFlags.Length && hardEdgeFlags[edgeIndex])
								{
									int polyAIndex = (int)component.ar_EdgeGeometryInfos[edgeIndex].polyA;
									int polyBIndex = (int)component.ar_EdgeGeometryInfos[edgeIndex].polyB;
									if (polyAIndex > -1)
									{
										vertexFlagsTemp[component.ar_PolyVertexInfos[polyAIndex].vertex0] = true;
										vertexFlagsTemp[component.ar_PolyVertexInfos[polyAIndex].vertex1] = true;
										vertexFlagsTemp[component.ar_PolyVertexInfos[polyAIndex].vertex2] = true;
									}
									if (polyBIndex > -1)
									{
										vertexFlagsTemp[component.ar_PolyVertexInfos[polyBIndex].vertex0] = true;
										vertexFlagsTemp[component.ar_PolyVertexInfos[polyBIndex].vertex1] = true;
										vertexFlagsTemp[component.ar_PolyVertexInfos[polyBIndex].vertex2] = true;
									}
								}
							}
						}
						Vector3[] equalizedPositions = new Vector3[component.ar_Vertexs.Length];
						// Five rounds that even out the spoke lengths at each movable, unfixed and
						// unprotected vertex. Each new position is computed from the positions at
						// the start of the round, then all are copied back.
						for (int pass = 0; pass < 5; pass++)
						{
							if (AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Vertexs.Length < 1)
							{
								for (int vertexIndex = 0; vertexIndex < component.ar_Vertexs.Length; vertexIndex++)
								{
									if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
									{
										break;
									}
									equalizedPositions[vertexIndex] = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX;
									if (component.ar_Vertexs[vertexIndex] != null && !ar_VertexFlags[vertexIndex] && ar_VertexMoveFlags[vertexIndex] && !vertexFlagsTemp[vertexIndex])
									{
										Vector3 position = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX;
										int numEdges = (int)component.ar_VertexEdgeInfos[vertexIndex].numEdges;
										float averageLength = 0f;
										float minLength = float.MaxValue;
										float maxLength = float.MinValue;
										for (int edgeSlot = 0; edgeSlot < numEdges; edgeSlot++)
										{
											int edgeIdx;
											switch (edgeSlot)
											{
											case 0:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge0;
												break;
											case 1:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge1;
												break;
											case 2:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge2;
												break;
											case 3:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge3;
												break;
											case 4:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge4;
												break;
											case 5:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge5;
												break;
											case 6:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge6;
												break;
											case 7:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge7;
												break;
											default:
												edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edgesExtended[edgeSlot - 8];
												break;
											}
											int vertA = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertA;
											int vertB = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertB;
											Vector3 neighbourPos;
											if (vertA != vertexIndex)
											{
												neighbourPos = component.ar_VertexGeometryInfos[vertA].vPos_XXX;
											}
											else
											{
												neighbourPos = component.ar_VertexGeometryInfos[vertB].vPos_XXX;
											}
											float length = (neighbourPos - position).Length();
											averageLength += length;
											if (minLength > length)
											{
												minLength = length;
											}
											if (maxLength < length)
											{
												maxLength = length;
											}
										}
										Vector3 offset = Vector3.Zero;
										// A vertex is adjusted only when its longest spoke is
										// under three times its shortest. Very uneven vertices
										// keep their position.
										if (maxLength < 3f * minLength)
										{
											averageLength /= (float)numEdges;
											for (int edgeSlot = 0; edgeSlot < numEdges; edgeSlot++)
											{
												int edgeIdx;
												switch (edgeSlot)
												{
												case 0:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge0;
													break;
												case 1:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge1;
													break;
												case 2:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge2;
													break;
												case 3:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge3;
													break;
												case 4:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge4;
													break;
												case 5:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge5;
													break;
												case 6:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge6;
													break;
												case 7:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge7;
													break;
												default:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edgesExtended[edgeSlot - 8];
													break;
												}
												int vertA = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertA;
												int vertB = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertB;
												Vector3 neighbourPos;
												if (vertA != vertexIndex)
												{
													neighbourPos = component.ar_VertexGeometryInfos[vertA].vPos_XXX;
												}
												else
												{
													neighbourPos = component.ar_VertexGeometryInfos[vertB].vPos_XXX;
												}
												Vector3 direction = neighbourPos - position;
												float length = direction.Length();
												float difference = length - averageLength;
												// Each spoke pulls the vertex by a quarter of its
												// excess over the average spoke length, capped at
												// half the spoke. For example, with spokes 2 and 4
												// (average 3), the short spoke gives −0.25 along its
												// direction and the long one +0.25, so the vertex
												// drifts towards the far neighbour.
												float step = (float)Math.Sign(difference) * Math.Min(0.5f * length, 0.25f * Math.Abs(difference));
												direction = My3DUtil.NormalizeVector3(direction);
												offset += step * direction;
											}
											equalizedPositions[vertexIndex] = position + offset;
										}
										else
										{
											equalizedPositions[vertexIndex] = position;
										}
									}
								}
							}
							else
							{
								Parallel.ForEach<Tuple<int, int>>(Partitioner.Create(0, component.ar_Vertexs.Length), delegate(Tuple<int, int> range, ParallelLoopState loopState)
								{
									int vertexIndex = range.Item1;
									while (vertexIndex < range.Item2 && !AbstractGraphicWindow.IsSideProcessThreadCancelled)
									{
										equalizedPositions[vertexIndex] = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX;
										if (component.ar_Vertexs[vertexIndex] != null && !ar_VertexFlags[vertexIndex] && ar_VertexMoveFlags[vertexIndex] && !vertexFlagsTemp[vertexIndex])
										{
											Vector3 position = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX;
											int numEdges = (int)component.ar_VertexEdgeInfos[vertexIndex].numEdges;
											float averageLength = 0f;
											float minLength = float.MaxValue;
											float maxLength = float.MinValue;
											for (int edgeSlot = 0; edgeSlot < numEdges; edgeSlot++)
											{
												int edgeIdx;
												switch (edgeSlot)
												{
												case 0:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge0;
													break;
												case 1:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge1;
													break;
												case 2:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge2;
													break;
												case 3:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge3;
													break;
												case 4:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge4;
													break;
												case 5:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge5;
													break;
												case 6:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge6;
													break;
												case 7:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge7;
													break;
												default:
													edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edgesExtended[edgeSlot - 8];
													break;
												}
												int vertA = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertA;
												int vertB = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertB;
												Vector3 neighbourPos;
												if (vertA != vertexIndex)
												{
													neighbourPos = component.ar_VertexGeometryInfos[vertA].vPos_XXX;
												}
												else
												{
													neighbourPos = component.ar_VertexGeometryInfos[vertB].vPos_XXX;
												}
												float length = (neighbourPos - position).Length();
												averageLength += length;
												if (minLength > length)
												{
													minLength = length;
												}
												if (maxLength < length)
												{
													maxLength = length;
												}
											}
											Vector3 offset = Vector3.Zero;
											if (maxLength < 3f * minLength)
											{
												averageLength /= (float)numEdges;
												for (int edgeSlot = 0; edgeSlot < numEdges; edgeSlot++)
												{
													int edgeIdx;
													switch (edgeSlot)
													{
													case 0:
														edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge0;
														break;
													case 1:
														edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge1;
														break;
													case 2:
														edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge2;
														break;
													case 3:
														edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge3;
														break;
													case 4:
														edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge4;
														break;
													case 5:
														edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge5;
														break;
													case 6:
														edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge6;
														break;
													case 7:
														edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edge7;
														break;
													default:
														edgeIdx = component.ar_VertexEdgeInfos[vertexIndex].edgesExtended[edgeSlot - 8];
														break;
													}
													int vertA = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertA;
													int vertB = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertB;
													Vector3 neighbourPos;
													if (vertA != vertexIndex)
													{
														neighbourPos = component.ar_VertexGeometryInfos[vertA].vPos_XXX;
													}
													else
													{
														neighbourPos = component.ar_VertexGeometryInfos[vertB].vPos_XXX;
													}
													Vector3 direction = neighbourPos - position;
													float difference = direction.Length() - averageLength;
													direction = My3DUtil.NormalizeVector3(direction);
													// Each spoke adds a quarter of its length minus the
													// average spoke length, taken along its unit
													// direction.
													offset += 0.25f * difference * direction;
												}
												equalizedPositions[vertexIndex] = position + offset;
											}
											else
											{
												equalizedPositions[vertexIndex] = position;
											}
										}
										vertexIndex++;
									}
								});
							}
							for (int vertexIndex = 0; vertexIndex < component.ar_Vertexs.Length; vertexIndex++)
							{
								if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
								{
									break;
								}
								if (component.ar_Vertexs[vertexIndex] != null)
								{
									component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX = equalizedPositions[vertexIndex];
								}
							}
						}
						vertexFlagsTemp = null;
						equalizedPositions = null;
						int[] valences = new int[component.ar_Vertexs.Length];
						// Runs up to two flip sweeps. Each sweep starts from fresh valences and a
						// clean set of queued triangles, and its flips are applied before the next
						// sweep.
						for (int flipRound = 0; flipRound < 2; flipRound++)
						{
							bool[] flippedPolys = new bool[component.ar_Polys.Length];
							if (flipRound > 0)
							{
								for (int polyIndex = 0; polyIndex < flippedPolys.Length; polyIndex++)
								{
									flippedPolys[polyIndex] = false;
								}
							}
							for (int vertexIndex = 0; vertexIndex < component.ar_Vertexs.Length; vertexIndex++)
							{
								valences[vertexIndex] = (int)component.ar_VertexEdgeInfos[vertexIndex].numEdges;
							}
							ArrayList edgesToFlip = new ArrayList();
							ArrayList oppositeVertexsA = new ArrayList();
							ArrayList oppositeVertexsB = new ArrayList();
							foreach (BaseEdge candidateEdge in component.ar_Edges)
							{
								if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
								{
									break;
								}
								// Edges created after hardEdgeFlags was last sized are treated as
								// soft.
								if (candidateEdge != null && (candidateEdge.edgeIndexInArray >= hardEdgeFlags.Length || !hardEdgeFlags[candidateEdge.edgeIndexInArray]))
								{
									int polyAIndex = (int)component.ar_EdgeGeometryInfos[candidateEdge.edgeIndexInArray].polyA;
									int polyBIndex = (int)component.ar_EdgeGeometryInfos[candidateEdge.edgeIndexInArray].polyB;
									if (polyAIndex > -1 && polyBIndex > -1 && !flippedPolys[polyAIndex] && !flippedPolys[polyBIndex] && component.ar_PolyEdgeInfos[polyAIndex].numEdges_XXX == 3 && component.ar_PolyEdgeInfos[polyBIndex].numEdges_XXX == 3)
									{
										int vertA = (int)component.ar_EdgeGeometryInfos[candidateEdge.edgeIndexInArray].vertA;
										int vertB = (int)component.ar_EdgeGeometryInfos[candidateEdge.edgeIndexInArray].vertB;
										if ((int)valences[vertA] > 3 && (int)valences[vertB] > 3)
										{
											int polyAVert0 = (int)component.ar_PolyVertexInfos[polyAIndex].vertex0;
											int polyAVert1 = (int)component.ar_PolyVertexInfos[polyAIndex].vertex1;
											int polyAVert2 = (int)component.ar_PolyVertexInfos[polyAIndex].vertex2;
											int polyBVert0 = (int)component.ar_PolyVertexInfos[polyBIndex].vertex0;
											int polyBVert1 = (int)component.ar_PolyVertexInfos[polyBIndex].vertex1;
											int polyBVert2 = (int)component.ar_PolyVertexInfos[polyBIndex].vertex2;
											int oppositeA;
											if (polyAVert0 != vertA && polyAVert0 != vertB)
											{
												oppositeA = polyAVert0;
											}
											else
											{
												if (polyAVert1 != vertA && polyAVert1 != vertB)
												{
													oppositeA = polyAVert1;
												}
												else
												{
													oppositeA = polyAVert2;
												}
											}
											int oppositeB;
											if (polyBVert0 != vertA && polyBVert0 != vertB)
											{
												oppositeB = polyBVert0;
											}
											else
											{
												if (polyBVert1 != vertA && polyBVert1 != vertB)
												{
													oppositeB = polyBVert1;
												}
												else
												{
													oppositeB = polyBVert2;
												}
											}
											// In these sweeps, all four vertices must be movable,
											// so flips stay inside the region changed during this
											// call.
											if (ar_VertexMoveFlags[vertA] && ar_VertexMoveFlags[vertB] && ar_VertexMoveFlags[oppositeA] && ar_VertexMoveFlags[oppositeB])
											{
												Vector3 posA = component.ar_VertexGeometryInfos[vertA].vPos_XXX;
												Vector3 posB = component.ar_VertexGeometryInfos[vertB].vPos_XXX;
												Vector3 posOppA = component.ar_VertexGeometryInfos[oppositeA].vPos_XXX;
												Vector3 posOppB = component.ar_VertexGeometryInfos[oppositeB].vPos_XXX;
												float dotA1 = Vector3.Dot(posOppA - posA, posB - posA);
												float dotA2 = Vector3.Dot(posOppA - posB, posB - posA);
												float dotB1 = Vector3.Dot(posOppB - posA, posB - posA);
												float dotB2 = Vector3.Dot(posOppB - posB, posB - posA);
												bool doFlip = false;
												if (dotA1 * dotA2 < 0f && dotB1 * dotB2 < 0f)
												{
													float minAngleBefore = 0f;
													float lengthBefore = 0f;
													float minAngleAfter = 0f;
													float lengthAfter = 0f;
													for (int config = 0; config < 2; config++)
													{
														if (config == 1)
														{
															Vector3 swapA = posA;
															Vector3 swapB = posB;
															posA = posOppA;
															posB = posOppB;
															posOppA = swapA;
															posOppB = swapB;
														}
														float angle1 = My3DUtil.GetAngleBetweenTwoVectors(posB - posA, posOppA - posA);
														float angle2 = My3DUtil.GetAngleBetweenTwoVectors(posB - posA, posOppB - posA);
														float angle3 = My3DUtil.GetAngleBetweenTwoVectors(posA - posB, posOppA - posB);
														float angle4 = My3DUtil.GetAngleBetweenTwoVectors(posA - posB, posOppB - posB);
														float minAngle = Math.Min(angle1, Math.Min(angle2, Math.Min(angle3, angle4)));
														tempVector = posA - posB;
														float diagonalLength = tempVector.Length();
														if (config == 0)
														{
															minAngleBefore = minAngle;
															lengthBefore = diagonalLength;
														}
														else
														{
															minAngleAfter = minAngle;
															lengthAfter = diagonalLength;
														}
													}
													if (minAngleAfter > 1.25f * minAngleBefore && lengthAfter < 1.75f * lengthBefore)
													{
														doFlip = true;
													}
													if (!doFlip && isLastDivision && !ar_VertexFlags[oppositeA] && !ar_VertexFlags[oppositeB] && !ar_VertexFlags[vertA] && !ar_VertexFlags[vertB])
													{
														float angleDiff = Math.Abs(minAngleAfter - minAngleBefore);
														// The valence-based rule here accepts only changes
														// in minimum angle under a quarter of the new angle,
														// which is stricter than the half allowed in the
														// first flip stage.
														if (angleDiff < 0.25f * minAngleAfter)
														{
															int valenceA = valences[vertA];
															int valenceB = valences[vertB];
															int valenceOppA = valences[oppositeA];
															int valenceOppB = valences[oppositeB];
															int maxValence = Math.Max(valenceA, valenceB);
															int minValence = Math.Min(valenceA, valenceB);
															int maxOppValence = Math.Max(valenceOppA, valenceOppB);
															if (maxValence > maxOppValence + 1 && minValence >= maxOppValence)
															{
																doFlip = true;
															}
														}
													}
												}
												if (doFlip)
												{
													flippedPolys[polyAIndex] = true;
													flippedPolys[polyBIndex] = true;
													edgesToFlip.Add(candidateEdge);
													oppositeVertexsA.Add(oppositeA);
													oppositeVertexsB.Add(oppositeB);
													valences[vertA]--;
													valences[vertB]--;
													valences[oppositeA]++;
													valences[oppositeB]++;
												}
											}
										}
									}
								}
							}
							component.AllocateNewGeometryInMemory(0, edgesToFlip.Count, 3 * edgesToFlip.Count);
							for (int flipIndex = 0; flipIndex < edgesToFlip.Count; flipIndex++)
							{
								if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
								{
									break;
								}
								Edge flipEdge = (Edge)edgesToFlip[flipIndex];
								Vertex oppositeVertexA = (Vertex)component.ar_Vertexs[(int)oppositeVertexsA[flipIndex]];
								Vertex oppositeVertexB = (Vertex)component.ar_Vertexs[(int)oppositeVertexsB[flipIndex]];
								bool alreadyConnected = false;
								foreach (Edge vertexEdge in BaseVertex.GetEdgeArray(oppositeVertexA))
								{
									if (BaseEdge.GetVertA(vertexEdge) == oppositeVertexB || BaseEdge.GetVertB(vertexEdge) == oppositeVertexB)
									{
										alreadyConnected = true;
										break;
									}
								}
								if (!alreadyConnected)
								{
									ArrayList unusedList1;
									ArrayList unusedList2;
									bool unusedFlag;
									Polygon mergedPolygon;
									if (Util.RemoveClosedEdge(component, flipEdge, false, out unusedList1, out unusedList2, out unusedFlag, out mergedPolygon))
									{
										Edge createdEdge1;
										Edge createdEdge2;
										Vertex createdVertex;
										Polygon createdPoly1;
										Polygon createdPoly2;
										Polygon createdPoly3;
										Util.CreateAnEdgeBtwTwoVertices(component, mergedPolygon, oppositeVertexA, oppositeVertexB, false, out createdEdge1, out createdEdge2, out createdVertex, out createdPoly1, out createdPoly2, out createdPoly3);
									}
								}
							}
						}
						valences = null;
					}
					if (IncMeshDensityForm.frm != null)
					{
						IncMeshDensityForm.frm.SetProgressBar((float)7 / progressSteps);
					}
					// Projects movable, unfixed vertices onto surfaceComponent along their local
					// surface normal.
					if (surfaceComponent != null && !isFlat)
					{
						ArrayList surfaceComponents = new ArrayList();
						surfaceComponents.Add(surfaceComponent);
						// The ray is cast in world space, and the hit is mapped back to the
						// component's local space with this inverse.
						Matrix inverseMatrix = Matrix.Invert(component.frame.CombinedTransformationMatrix);
						// Face normals are recomputed, because splitting, flips and welds have
						// changed the polygons since the first pass.
						polyNormals = new Vector3[component.ar_Polys.Length];
						for (int polyIndex = 0; polyIndex < component.ar_Polys.Length; polyIndex++)
						{
							if (component.ar_Polys[polyIndex] != null)
							{
								polyNormals[polyIndex] = BasePolygon.GetAverageNormal(component.ar_Polys[polyIndex]);
							}
						}
						foreach (Vertex vertex in component.ar_Vertexs)
						{
							if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
							{
								break;
							}
							if (vertex != null && !ar_VertexFlags[vertex.vertexIndexInArray] && ar_VertexMoveFlags[vertex.vertexIndexInArray])
							{
								int vertexIndexInArray = vertex.vertexIndexInArray;
								Vector3 position = component.ar_VertexGeometryInfos[vertexIndexInArray].vPos_XXX;
								int numEdges = (int)component.ar_VertexEdgeInfos[vertexIndexInArray].numEdges;
								float maxLength = float.MinValue;
								// The longest spoke sets the limit on how far a vertex may jump
								// onto the surface.
								for (int edgeSlot = 0; edgeSlot < numEdges; edgeSlot++)
								{
									int edgeIdx;
									switch (edgeSlot)
									{
									case 0:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndexInArray].edge0;
										break;
									case 1:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndexInArray].edge1;
										break;
									case 2:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndexInArray].edge2;
										break;
									case 3:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndexInArray].edge3;
										break;
									case 4:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndexInArray].edge4;
										break;
									case 5:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndexInArray].edge5;
										break;
									case 6:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndexInArray].edge6;
										break;
									case 7:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndexInArray].edge7;
										break;
									default:
										edgeIdx = component.ar_VertexEdgeInfos[vertexIndexInArray].edgesExtended[edgeSlot - 8];
										break;
									}
									int vertA = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertA;
									int vertB = (int)component.ar_EdgeGeometryInfos[edgeIdx].vertB;
									Vector3 neighbourPos;
									if (vertA != vertexIndexInArray)
									{
										neighbourPos = component.ar_VertexGeometryInfos[vertA].vPos_XXX;
									}
									else
									{
										neighbourPos = component.ar_VertexGeometryInfos[vertB].vPos_XXX;
									}
									tempVector = neighbourPos - position;
									float length = tempVector.Length();
									if (maxLength < length)
									{
										maxLength = length;
									}
								}
								Vector3 normalSum = Vector3.Zero;
								// Sums the normals of the polygons around the vertex to get the
								// ray direction.
								foreach (Polygon polygon in BaseVertex.GetAllPolysFromEdges(vertex))
								{
									BasePolygon.GetAverageNormalBaseOnBorder(polygon);
									normalSum += polyNormals[polygon.polyIndexInArray];
								}
								// The summed normal and the vertex position are taken to world
								// space with the component's combined transform, and the direction
								// is normalized.
								Vector3 rayDirection = My3DUtil.NormalizeVector3(Vector3.TransformNormal(normalSum, component.frame.CombinedTransformationMatrix));
								Vector3 rayOrigin = Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix);
								Polygon hitPolygon;
								Vector3 hitPoint;
								component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(true, false, false, true, surfaceComponents, null, null, null, rayOrigin, rayDirection, out hitPolygon, out hitPoint, null, null);
								if (hitPolygon != null)
								{
									Vector3 localHitPoint = Vector3.TransformCoordinate(hitPoint, inverseMatrix);
									tempVector = localHitPoint - position;
									// The hit is accepted only when it lies within ten times the
									// longest spoke. For example, with a longest spoke of 0.3, a
									// hit 2.5 away is taken and one 4 away is ignored, and the
									// vertex stays where it is.
									if (tempVector.Length() < 10f * maxLength)
									{
										component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = localHitPoint;
									}
								}
							}
						}
					}
					if (IncMeshDensityForm.frm != null)
					{
						IncMeshDensityForm.frm.SetProgressBar((float)8 / progressSteps);
					}
				}
				if (IncMeshDensityForm.frm != null)
				{
					IncMeshDensityForm.frm.SetProgressBar(1f);
				}
				// Flags are stored on the edge and vertex objects before TidyUpSubobjectArrays, so
				// they follow each object. They are read back afterwards under whatever index each
				// object then has.
				if (!AbstractGraphicWindow.IsSideProcessThreadCancelled)
				{
					foreach (Edge edge in component.ar_Edges)
					{
						if (edge != null)
						{
							// The range checks let edges indexed past a flag array's length read
							// as false.
							edge.generalFlag = (edge.edgeIndexInArray < hardEdgeFlags.Length && hardEdgeFlags[edge.edgeIndexInArray]);
							edge.generalFlag1 = (edge.edgeIndexInArray < edgeSurfaceFlags.Length && edgeSurfaceFlags[edge.edgeIndexInArray]);
							edge.generalFlag2 = (edge.edgeIndexInArray < edgeBorderFlags.Length && edgeBorderFlags[edge.edgeIndexInArray]);
						}
					}
					// On a pass that is not the last division, the indexes covered by the previous
					// pass's move array take that array's values, replacing this pass's marks
					// there. On the last division, the previous values were already copied in
					// before the work began.
					if (ar_VertexMoveFlagsPrev != null && !isLastDivision)
					{
						ar_VertexMoveFlagsPrev.CopyTo(ar_VertexMoveFlags, 0);
					}
					for (int vertexIndex = 0; vertexIndex < component.ar_Vertexs.Length; vertexIndex++)
					{
						if (component.ar_Vertexs[vertexIndex] != null)
						{
							component.ar_Vertexs[vertexIndex].generalFlag = (vertexIndex < ar_VertexMoveFlags.Length && ar_VertexMoveFlags[vertexIndex]);
							component.ar_Vertexs[vertexIndex].generalFlag1 = (vertexIndex < ar_VertexFlags.Length && ar_VertexFlags[vertexIndex]);
						}
					}
					component.TidyUpSubobjectArrays();
					component.SynclonizeSelectionByPolygons();
					// The next pass starts from these arrays and skips the geometry tests.
					ar_EdgeFlagsPrev = new bool[component.ar_Edges.Length];
					ar_EdgeSurfaceFlagsPrev = new bool[component.ar_Edges.Length];
					ar_EdgeBorderFlagsPrev = new bool[component.ar_Edges.Length];
					foreach (Edge edge in component.ar_Edges)
					{
						// With allEdgesHard, every edge and vertex, including the new ones, stays
						// hard or fixed and never movable.
						ar_EdgeFlagsPrev[edge.edgeIndexInArray] = (allEdgesHard || edge.generalFlag);
						ar_EdgeSurfaceFlagsPrev[edge.edgeIndexInArray] = edge.generalFlag1;
						ar_EdgeBorderFlagsPrev[edge.edgeIndexInArray] = edge.generalFlag2;
					}
					ar_VertexMoveFlagsPrev = new bool[component.ar_Vertexs.Length];
					ar_VertexFlagsPrev = new bool[component.ar_Vertexs.Length];
					foreach (Vertex vertex in component.ar_Vertexs)
					{
						ar_VertexMoveFlagsPrev[vertex.vertexIndexInArray] = (!allEdgesHard && vertex.generalFlag);
						ar_VertexFlagsPrev[vertex.vertexIndexInArray] = (allEdgesHard || vertex.generalFlag1);
					}
				}
				// This break skips the last dividing pass, whose passCount was reset to zero. It
				// ends the loop after the final pass that follows it, or after a face-budget stop.
				if (isLastDivision && passCount > 0)
				{
					break;
				}
				// After the last division, the next pass runs as the final one.
				isFinalPass = isLastDivision;
			}
			component.TidyUpSubobjectArrays();
			// This is the change in vertex-array length since the call began. It counts midpoints
			// added, less any vertices removed by welding.
			int addedVertexCount = component.ar_Vertexs.Length - initialVertexCount;
			if (IncMeshDensityForm.frm != null)
			{
				IncMeshDensityForm.frm.lblAddedVerts.Text = addedVertexCount.ToString();
				int numTris = 0;
				for (int polyIndex = 0; polyIndex < component.ar_Polys.Length; polyIndex++)
				{
					// A polygon with n corners counts as n − 2 triangles; a quad adds 2.
					numTris += (int)(component.ar_PolyVertexInfos[polyIndex].numVertexs_XXX - 2);
				}
				IncMeshDensityForm.frm.lblFaces.Text = "Tris:  " + numTris.ToString();
				float maxLength = float.MinValue;
				for (int edgeIndex = 0; edgeIndex < component.ar_Edges.Length; edgeIndex++)
				{
					// Measures the longest edge under the same eligibility rules used for
					// splitting. Because the per-pass flag arrays are out of scope here,
					// surface-border and open edges are recognised again from polygon selection
					// and polygon indexes.
					if ((!useSelectedPolysOnly || (component.ar_Edges[edgeIndex].selected && (!keepSurfaceBorderEdges || component.ar_EdgeGeometryInfos[edgeIndex].polyA <= -1 || component.ar_EdgeGeometryInfos[edgeIndex].polyB <= -1 || component.ar_Polys[(int)component.ar_EdgeGeometryInfos[edgeIndex].polyA].selected == component.ar_Polys[(int)component.ar_EdgeGeometryInfos[edgeIndex].polyB].selected))) && (!keepOpenEdges || (component.ar_EdgeGeometryInfos[edgeIndex].polyA >= 0 && component.ar_EdgeGeometryInfos[edgeIndex].polyB >= 0)))
					{
						float length = BaseEdge.ComputeLength(component.ar_Edges[edgeIndex]);
						if (maxLength < length)
						{
							maxLength = length;
						}
					}
				}
				// If no edge qualifies, float.MinValue is what gets formatted.
				IncMeshDensityForm.frm.lblMaxEdgeLength.Text = "Max edge length:  " + My3DUtil.ConvertFloatValueToUnitString(maxLength, 8, false, false);
				return;
			}
			return;
		}
	}
}
