/*
 * Builds and measures UV layouts for polygon meshes, as nested helper classes of the unwrap
 * operation. UVPoly flags which of a polygon's edges lie on a seam, using the attaching groups of
 * each edge's end vertices. It also finds runs of quads by crossing each quad to its opposite
 * edge, and measures a polygon's area in UV space. UVVertexHolder gives a mesh vertex one UV
 * vertex per attaching group. UnfoldGroup works on one island: it lists the island's vertices,
 * solves UVs with LSCM into each VertexInfo's vagu/vagv, rotates the result, and measures area,
 * texel density, edge distortion and border winding from those UVs. Its faceInfos, vertexInfos,
 * edgeInfos and mainBorder must be filled before those methods run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using System.Threading.Tasks;
using System.Collections.Concurrent;

using SlimDX;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class UVUnwrapOp : BaseModelingOperation
	{
		private partial class UVPoly
		{
			/// <summary>
			/// Sets onSeams[k] for each edge k of the polygon. An edge is a seam when it has a
			/// missing side polygon. It is also a seam when either end vertex has no attaching
			/// group that holds both side polygons, so the UVs can't be shared across it.
			/// </summary>
			public UVPoly(Polygon poly, int polyIndex)
			{
				this.poly = poly;
				this.polyIndex = polyIndex;

				// Starts empty here; UV vertices are added to this list later.
				this.uvVertices = new ArrayList();

				BaseEdge[] edgeArr = Polygon.GetEdgeArray(this.poly);

				this.onSeams = new bool[edgeArr.Length];
				for (int edgeIndex = 0; edgeIndex < edgeArr.Length; edgeIndex++)
				{
					//get adjacent polys of each edge
					this.onSeams[edgeIndex] = false;
					// The cast throws InvalidCastException if the edge array holds a BaseEdge that
					// is not an Edge.
					Edge edge = (Edge)edgeArr[edgeIndex];
					if (BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null)
					{
						//no adjacent polys, always on seam
						this.onSeams[edgeIndex] = true;
						continue;
					}
					//both sides edges are connected on the same attaching group, not on seam
					bool connectedOnA = false;
					bool connectedOnB = false;
					// Pass 0 checks vertex A and pass 1 checks vertex B; the edge is joined only
					// when both passes find a shared group.
					for (int i = 0; i < 2; i++)
					{
						BaseVertex vert;
						if (i == 0)
						{
							vert = BaseEdge.GetVertA(edge);
						}
						else
						{
							vert = BaseEdge.GetVertB(edge);
						}
						for (int j = 0; j < vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups; j++)
						{//for each attaching group that the vert is a part of

							bool isOuterEdge = false;
							// Group 0 is stored apart from the others and is tested together with
							// the vertex's smoothGroup0. Groups 1 and up are read from
							// attachingGroupsExtended, shifted down by one index.
							if (j == 0)
							{
								if (VertexAttachingGroup.ContainsPoly(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0, ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0, BaseEdge.GetPolyA(edge)) &&
										VertexAttachingGroup.ContainsPoly(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0, ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0, BaseEdge.GetPolyB(edge)))
								{
									if (i == 0)
									{
										connectedOnA = true;
									}
									else
									{
										connectedOnB = true;
									}
									isOuterEdge = true;
								}
							}
							else
							{
								if ((VertexAttachingGroup.ContainsPoly(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[j - 1], BaseEdge.GetPolyA(edge))) &&
										(VertexAttachingGroup.ContainsPoly(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[j - 1], BaseEdge.GetPolyB(edge))))
								{
									if (i == 0)
									{
										connectedOnA = true;
									}
									else
									{
										connectedOnB = true;
									}
									isOuterEdge = true;
								}
							}
							// Stop scanning this vertex's groups at the first group that holds
							// both polygons; one match is enough.
							if (isOuterEdge == true)
							{
								break;
							}
						}
					}
					if (connectedOnA == false || connectedOnB == false)
					{
						this.onSeams[edgeIndex] = true;
					}
				}
			}

			/// <summary>
			/// Walks a strip of quads from poly across edge, stepping each time to the edge
			/// opposite the one it entered by. Start polygon included, the result lists the quads
			/// in walking order. It is empty when poly is not a quad. The walk stops at a missing
			/// opposite edge, a border, a quad already listed, or a non-quad neighbour. Example:
			/// quads P0, P1, P2 in a row ending at an open border gives [P0, P1, P2].
			/// </summary>
			private static ArrayList GetQuadLoop(UVPoly poly, UVEdge edge)
			{
				ArrayList quadLoop = new ArrayList();
				if (poly.outerEdges.Length == 4)
				{
					UVPoly curPoly = poly;
					UVEdge curEdge = edge;
					while (true)
					{
						UVEdge quadOpositeEdge = UVEdge.GetQuadOpositeEdge(curEdge, curPoly);
						bool abort = false;
						if (quadOpositeEdge == null)
						{
							abort = true;
						}
						else
						{
							// The current quad is added before its neighbour is checked, so the
							// last quad of an open strip is still included.
							quadLoop.Add(curPoly);
							UVPoly nextPoly = null;
							// Takes whichever side of the opposite edge is not the current quad;
							// that side is the next quad in the strip.
							if (quadOpositeEdge.faceA != null && quadOpositeEdge.faceA.uvPoly != curPoly)
							{
								nextPoly = quadOpositeEdge.faceA.uvPoly;
							}
							else if (quadOpositeEdge.faceB != null && quadOpositeEdge.faceB.uvPoly != curPoly)
							{
								nextPoly = quadOpositeEdge.faceB.uvPoly;
							}
							if (nextPoly == null || quadLoop.Contains(nextPoly) || nextPoly.outerEdges.Length != 4)
							{
								abort = true;
							}
							else
							{
								curPoly = nextPoly;
								curEdge = quadOpositeEdge;
							}
						}
						if (abort == true)
						{
							break;
						}
					}
				}
				return quadLoop;
			}

			/// <summary>
			/// Returns the quads that link polyA to polyB, or an empty list if they are the same
			/// polygon or either is not a quad. If the two share an edge, the result joins the two
			/// strips that leave polyA through that edge and through its opposite edge. polyA heads
			/// each strip, so it can appear more than once. If they don't share an edge, the result
			/// is the shortest strip prefix from polyA up to polyB.
			/// </summary>
			public static ArrayList GetGuadLoop(UVPoly polyA, UVPoly polyB)
			{
				ArrayList guadLoop = new ArrayList();
				if (polyA != polyB && polyA.outerEdges.Length == 4 && polyB.outerEdges.Length == 4)
				{
					bool touching = false;
					UVEdge commonBorder = null;
					UVEdge commonBorderOpposite = null;
					foreach (UVEdge edgeA in polyA.outerEdges)
					{
						foreach (UVEdge edgeB in polyB.outerEdges)
						{
							// Edges are compared by reference, so touching quads are found only
							// when they hold the same UVEdge object.
							if (edgeA == edgeB)
							{
								touching = true;
								commonBorder = edgeA;
								commonBorderOpposite = UVEdge.GetQuadOpositeEdge(edgeA, polyA);
								break;
							}
						}
						if (touching == true)
						{
							break;
						}
					}

					ArrayList buffer = null;
					int minNum = int.MaxValue;
					ArrayList quadLoops = new ArrayList();
					foreach (UVEdge eachEdge in polyA.outerEdges)
					{
						// When the quads touch, only the shared edge and its opposite are walked.
						// Otherwise all four edges of polyA are tried as strip directions.
						if (touching == false || eachEdge == commonBorder || eachEdge == commonBorderOpposite)
						{
							ArrayList quadLoop = GetQuadLoop(polyA, eachEdge);
							quadLoops.Add(quadLoop);
							if (quadLoop.Contains(polyB) && touching == false)
							{
								// Cuts the strip just after polyB. Example: strip [A, X, B, Y]
								// gives the path [A, X, B] of length 3.
								ArrayList path = new ArrayList();
								for (int i = 0; i < quadLoop.Count; i++)
								{
									UVPoly p = (UVPoly)quadLoop[i];
									path.Add(p);
									if (p == polyB)
									{
										break;
									}
								}
								// Keeps the shortest path over all directions; with equal lengths,
								// the first one found is kept.
								if (path.Count < minNum)
								{
									minNum = path.Count;
									buffer = path;
								}
							}
						}
					}

					if (touching == true)
					{
						foreach (ArrayList paths in quadLoops)
						{
							foreach (UVPoly p in paths)
							{
								guadLoop.Add(p);
							}
						}
					}
					else if (buffer != null)
					{
						foreach (UVPoly p in buffer)
						{
							guadLoop.Add(p);
						}
					}
				}
				return guadLoop;
			}

			/// <summary>
			/// Sums the fan of triangles (v0, vi+1, vi+2) using 0.5·|a|·|b|·sin(angle). Example:
			/// the unit square (0,0),(1,0),(1,1),(0,1) gives two triangles of 0.5 each, so 1. With
			/// fewer than three UV vertices the loop doesn't run and the result is 0. An empty list
			/// throws when index 0 is read.
			/// </summary>
			public static float GetPolygonArea(UVPoly p)
			{
				float area = 0;

				UVVertex uve0 = (UVVertex)p.uvVertices[0];
				Vector2 vert0 = new Vector2(uve0.vagu, uve0.vagv);

				for (int i = 0; i < p.uvVertices.Count - 2; ++i)
				{
					UVVertex uve1 = (UVVertex)p.uvVertices[i + 1];
					UVVertex uve2 = (UVVertex)p.uvVertices[i + 2];

					Vector2 vert1 = new Vector2(uve1.vagu, uve1.vagv);
					Vector2 vert2 = new Vector2(uve2.vagu, uve2.vagv);

					Vector2 vec1 = vert1 - vert0;
					Vector2 vec2 = vert2 - vert0;
					float angleInRadians = My3DUtil.GetAngleBetweenTwoVectors(My3DUtil.NormalizeVector2(vec1), My3DUtil.NormalizeVector2(vec2));
					area += 0.5f * vec1.Length() * vec2.Length() * (float)Math.Sin(angleInRadians);
				}
				return area;
			}
		}

		/// <summary>
		/// Pairs a mesh vertex with one UVVertex per attaching group, in group order. Every
		/// UVVertex gets the same onSeam flag.
		/// </summary>
		private class UVVertexHolder
		{
			public Vertex vertex;
			public ArrayList uvVertices;
			public UVVertexHolder(Vertex vertex)
			{
				this.vertex = vertex;
				bool onSeam = false;
				if (onSeam == false)
				{
					// The vertex counts as on a seam if any of its edges lacks a polygon on one
					// side, that is, if it touches an open border.
					foreach (Edge edge in BaseVertex.GetEdgeArray(vertex))
					{
						if (BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null)
						{
							onSeam = true;
							break;
						}
					}
				}
				this.uvVertices = new ArrayList();
				for (int arIndex = 0; arIndex < this.vertex.component.ar_VertexAttachingGroupInfos[this.vertex.vertexIndexInArray].numAttachingGroups; arIndex++)
				{
					if (arIndex == 0)
					{
						this.uvVertices.Add(new UVVertex(this, this.vertex, 0, onSeam));
					}
					else
					{
						this.uvVertices.Add(new UVVertex(this, this.vertex, arIndex, onSeam));
					}
				}
			}
		}

		private partial class UnfoldGroup
		{
			private bool CanDelayDisplayVisualProgress
			{
				get
				{
					return this.uvUnwrapOp.CanDelayDisplayVisualProgress;
				}
			}

			public bool HasMainBorder
			{
				get
				{
					if (mainBorder != null)
					{
						return true;
					}
					return false;
				}
			}

			/// <summary>
			/// Owning operation; settings such as autoUnfoldViewDirection, textureResolution and
			/// CanDelayDisplayVisualProgress are read from it.
			/// </summary>
			private UVUnwrapOp uvUnwrapOp;
			public Component component;
			private bool forPelt;
			public UVIsland island;
			public ArrayList polys;//array of Polygon
			/// <summary>
			/// Each mesh vertex appears once, in first-seen order; the constructor fills it.
			/// </summary>
			private ArrayList vertices = new ArrayList();//array of Vertex

			public ArrayList faceInfos = new ArrayList();
			public ArrayList vertexInfos = new ArrayList();//array of VertexInfo
			public ArrayList holeFillVertexInfos = new ArrayList();
			public ArrayList edgeInfos = new ArrayList();
			public bool isAllPolysInSamePlane = false;
			//where is outer border
			public Border mainBorder = null;
			public ArrayList borders = new ArrayList();//fill holes
			float pulingCircleRadius;
			float pulingCircleRadius_Ini;
			Vector2 pulingCenter;
			//pulling center, which is defined as original uv radius, will be translated to this point
			float uvRadiusToPullingCenter_Ini;
			/// <summary>
			/// Multiplies the 3D edge lengths in ComputeEdgeDistortionInfo, so the distortion
			/// ratios are measured against the scaled size.
			/// </summary>
			float pullingScale = 1f;//0f~1.0f
			float staticPullAmount = 1.0f;
			float minStaticPullAmount = 0.1f;
			bool unfolded = false;
			bool useExistingUVs = false;
			bool usePolygonSelection = false;
			bool hasLockedVerts = false;
			bool canChangeUV = true;

			/// <summary>
			/// Filled by ComputeEdgeDistortionInfo; 1 until it runs.
			/// </summary>
			float minEdgeDistortion = 1f;
			float maxEdgeDistortion = 1f;

			/// <summary>
			/// vPt_BorderAnchor and scale_BorderCheck map UV points into the pixel space of
			/// borderRegion; see IsInsideBorderRegion.
			/// </summary>
			Vector2 vPt_BorderAnchor;
			float scale_BorderCheck;
			System.Drawing.Region borderRegion = null;
			System.Drawing.Region borderRegion_Expanded = null;

			ArrayList faceAnlgeRelaxers = new ArrayList();
			ArrayList faceAnlgeRelaxThreads = new ArrayList();

			Matrix[] borderMats_Prev;
			Matrix[] borderMats_Now;

			bool useLocalNormalProj
			{
				get
				{
					return !this.uvUnwrapOp.autoUnfoldViewDirection;
				}
			}

			public string minEdgeDistortionString
			{
				get
				{
					try
					{
						// Formats with two decimals, for example 1.2345 becomes "1.23"; any
						// formatting error gives an empty string.
						return this.minEdgeDistortion.ToString("f2");
					}
					catch
					{
					}
					return string.Empty;
				}
			}

			public string maxEdgeDistortionString
			{
				get
				{
					try
					{
						return this.maxEdgeDistortion.ToString("f2");
					}
					catch
					{
					}
					return string.Empty;
				}
			}

			public bool PeltRelaxAngle_OK = false;

			/// <summary>
			/// Keeps the inputs and builds the list of distinct vertices used by the given
			/// polygons.
			/// </summary>
			public UnfoldGroup(UVUnwrapOp uvUnwrapOp, Component component, ArrayList polys, bool forPelt, bool canChangeUV)
			{
				this.XAtlasUnfoldTest();

				this.uvUnwrapOp = uvUnwrapOp;
				this.component = component;
				this.polys = polys;
				this.forPelt = forPelt;
				this.canChangeUV = canChangeUV;

				//enum all the vertices in given polys. 1 vertex = 1 element even if there are multiple vertex attaching groups

				ArrayList verts = new ArrayList();
				foreach (object item in polys)
				{
					Polygon p = (Polygon)item;
					foreach (Vertex v3d in BasePolygon.GetVertexArray(p))
					{
						verts.Add(v3d);
					}
				}

				foreach (object item in verts)
				{
					Vertex v = (Vertex)item;
					// generalFlag is a shared per-vertex field, so it is cleared for every vertex
					// first. Without this, a flag left set by other code would drop that vertex
					// from the list.
					v.generalFlag = false;
				}

				// Adds each vertex the first time it is seen. Example: two triangles sharing an
				// edge list 6 vertex uses but add 4 vertices. The flags are left set to true
				// afterwards.
				foreach (Vertex v in verts)
				{
					if (v.generalFlag == false)
					{
						v.generalFlag = true;
						this.vertices.Add(v);
					}
				}
			}

			/// <summary>
			/// Rotates the island's UVs about the centroid of its border vertices, to the angle
			/// that gives the lowest value from ComputeOrientRegionInfo. It does nothing when there
			/// are two or fewer border vertices.
			/// </summary>
			public void Orient()
			{
				foreach (VertexInfo vertexInfo in this.vertexInfos)
				{
					vertexInfo.generalFlag = false;
				}

				//flag outer vertices
				for (int i = 0; i < this.edgeInfos.Count; i++)
				{
					EdgeInfo edgeInfo = (EdgeInfo)this.edgeInfos[i];
					// An edge with only one face is on the island's outline, so both of its ends
					// are marked as border vertices.
					if (edgeInfo.faceA == null || edgeInfo.faceB == null)
					{
						edgeInfo.vertA.generalFlag = true;
						edgeInfo.vertB.generalFlag = true;
					}
				}

				ArrayList outerVertInfos = new ArrayList();
				foreach (VertexInfo vertInfo in this.vertexInfos)
				{
					if (vertInfo.generalFlag == true)
					{
						outerVertInfos.Add(vertInfo);
					}
				}

				if (outerVertInfos.Count > 2)
				{
					ArrayList outerVertCoords = new ArrayList();
					Vector3 averageCoord = Vector3.Zero;
					foreach (VertexInfo vertInfo in outerVertInfos)
					{
						Vector3 coord = new Vector3(vertInfo.vagu, vertInfo.vagv, 0f);
						averageCoord += coord;
						outerVertCoords.Add(coord);
					}
					averageCoord /= (float)outerVertInfos.Count;

					const float MAX_RADIUS = 1000f;
					const float TARGET_ANGLE_INTERVAL = 5f;
					float maxR = MAX_RADIUS;

					// (int)(360/5 + 0.5) = 72 trial angles, 360/72 = 5 degrees apart.
					int numRot = (int)(360f / TARGET_ANGLE_INTERVAL + 0.5f);
					float min_numRot_360 = 360f / numRot;

					float rightAngle = Geometry.DegreeToRadian(90f);
					float centerTheta = Geometry.DegreeToRadian(45f);

					float lowestPermittedBorder = float.MaxValue;
					Matrix bestMat = Matrix.Identity;

					/*INITIAL ANGLE EVALUATION*/
					float bestTheta = 0f;
					int bestIndex = -1;

					// Coarse pass: tries every 5 degree step and keeps the one with the smallest
					// border value. Ties keep the earlier angle.
					for (int i = 0; i < numRot; i++)
					{
						float curTheta = Geometry.DegreeToRadian(i * min_numRot_360);
						float border;
						ComputeOrientRegionInfo(averageCoord, curTheta, maxR, outerVertCoords, out border);
						if (lowestPermittedBorder > border)
						{
							lowestPermittedBorder = border;
							bestIndex = i;
							bestTheta = curTheta;
						}
					}

					//fine tuning 
					if (bestIndex > -1)
					{
						// Fine pass: scans from one coarse step before the best angle to one step
						// after, with 50 samples. Example: bestIndex 10 scans 45° to 55° in steps
						// of 10/49 ≈ 0.204°.
						float str = (bestIndex - 1) * min_numRot_360;
						float range = (bestIndex + 1) * min_numRot_360 - str;
						int num = 50;
						float step = range / (num - 1);
						float tempMininumBorder = float.MaxValue;
						bestIndex = -1;
						for (int i = 0; i < num; i++)
						{
							float curTheta = Geometry.DegreeToRadian(str + i * step);
							float tempBorder;
							ComputeOrientRegionInfo(averageCoord, curTheta, maxR, outerVertCoords, out tempBorder);
							if (tempMininumBorder > tempBorder)
							{
								tempMininumBorder = tempBorder;
								bestIndex = i;
								bestTheta = curTheta;
							}
						}

						// A second, narrower pass around the best fine sample, again with 50
						// samples.
						if (bestIndex > -1)
						{
							float curTheta = str + (bestIndex + 1) * step;
							str = str + (bestIndex - 1) * step;
							range = curTheta - str;
							num = 50;
							step = range / (num - 1);
							tempMininumBorder = float.MaxValue;
							bestIndex = -1;
							for (int i = 0; i < num; i++)
							{
								curTheta = Geometry.DegreeToRadian(str + i * step);
								float tempBorder;
								ComputeOrientRegionInfo(averageCoord, curTheta, maxR, outerVertCoords, out tempBorder);
								if (tempMininumBorder > tempBorder)
								{
									tempMininumBorder = tempBorder;
									bestIndex = i;
									bestTheta = curTheta;
								}
							}
						}
					}


					// Folds the angle into ±45°: it is reduced modulo 90°, then moved by a quarter
					// turn if it lies past 45°. Example: 60° becomes 60 − 90 = −30°. A turn of a
					// multiple of 90° gives the same outline value, so the smallest rotation is
					// used.
					bestTheta %= rightAngle;
					if (Math.Abs(bestTheta) > centerTheta)
					{
						if (bestTheta < 0f)
						{
							bestTheta = rightAngle + bestTheta;
						}
						else
						{
							bestTheta = bestTheta - rightAngle;
						}
					}

					// With SlimDX row vectors this moves the centroid to the origin, rotates by
					// −bestTheta, and moves it back, so the island turns in place.
					bestMat = Matrix.Invert(Matrix.Translation(averageCoord)) * Matrix.RotationZ(-bestTheta) * Matrix.Translation(averageCoord);

					foreach (VertexInfo vertInfo in this.vertexInfos)
					{
						Vector3 coord = new Vector3(vertInfo.vagu, vertInfo.vagv, 0f);
						coord = Vector3.TransformCoordinate(coord, bestMat);
						vertInfo.vagu = coord.X;
						vertInfo.vagv = coord.Y;
					}
				}
			}

			/// <summary>
			/// Sums the 3D areas of the island's polygons. In parallel mode each range writes only
			/// its own array slots, so no lock is needed. The total is added up afterwards on the
			/// calling thread.
			/// </summary>
			public float ComputeIsland3DArea()
			{
				float[] areas_3d = new float[this.polys.Count];
				// An empty list takes the serial path, because Partitioner.Create(0, 0) throws
				// ArgumentOutOfRangeException.
				if (AbstractGraphicWindow.MultiThreadingDisabled || this.polys.Count < 1)
				{
					for (int i = 0; i < this.polys.Count; i++)
					{
						areas_3d[i] = BasePolygon.GetPolygonArea(this.component, ((Polygon)this.polys[i]).polyIndexInArray);
					}
				}
				else
				{
					Parallel.ForEach(Partitioner.Create(0, this.polys.Count), (range, loopState) =>
					{
						for (int i = range.Item1; i < range.Item2; i++)
						{
							areas_3d[i] = BasePolygon.GetPolygonArea(this.component, ((Polygon)this.polys[i]).polyIndexInArray);
						}
					});

				}

				float area3D = 0f;
				foreach (float area in areas_3d)
				{
					area3D += area;
				}
				return area3D;
			}

			/// <summary>
			/// Sums FaceInfo.GetFaceArea over all faces, in the same way as the 3D area, so it
			/// reflects the UVs as they are now.
			/// </summary>
			public float ComputeUVArea()
			{
				float[] areas_uv = new float[this.faceInfos.Count];
				if (AbstractGraphicWindow.MultiThreadingDisabled || this.faceInfos.Count < 1)
				{
					for (int i = 0; i < this.faceInfos.Count; i++)
					{
						areas_uv[i] = FaceInfo.GetFaceArea((FaceInfo)this.faceInfos[i]);
					}
				}
				else
				{
					Parallel.ForEach(Partitioner.Create(0, this.faceInfos.Count), (range, loopState) =>
					{
						for (int i = range.Item1; i < range.Item2; i++)
						{
							areas_uv[i] = FaceInfo.GetFaceArea((FaceInfo)this.faceInfos[i]);
						}
					});
				}

				float areaUV = 0f;
				foreach (float area in areas_uv)
				{
					areaUV += area;
				}
				return areaUV;
			}

			/// <summary>
			/// Returns the texels per unit of 3D length: sqrt(UV area / 3D area) × texture
			/// resolution. Example: UV area 0.25 and 3D area 4 give sqrt(0.0625) = 0.25, so 256 at
			/// resolution 1024. Zero 3D area, NaN, or a ratio over 1e12 gives NaN.
			/// </summary>
			public float ComputeTexelDensity()
			{
				float area3D = this.ComputeIsland3DArea();
				float areaUV = this.ComputeUVArea();

				float texelDensity = areaUV / area3D;

				if (float.IsNaN(texelDensity) || float.IsInfinity(texelDensity) || texelDensity > 1E+12f)
				{
					return float.NaN;
				}
				texelDensity = (float)Math.Sqrt(texelDensity);

				float div = 1f;
				texelDensity = texelDensity * (float)this.uvUnwrapOp.uvUnwrapForm.textureResolution;
				texelDensity = texelDensity / div;
				return texelDensity;
			}

			/// <summary>
			/// Solves LSCM for the island. Each VertexInfo gets index i so that triangles can point
			/// to it. The positions passed in are world space, taken through the component frame's
			/// combined transform. The two pinned vertices come from the steps below, and the
			/// solved UVs are written back into vagu/vagv.
			/// </summary>
			public void UnfoldLSCM()
			{
				for (int i = 0; i < this.vertexInfos.Count; i++)
				{
					VertexInfo uvv = (VertexInfo)this.vertexInfos[i];
					uvv.index = i;
				}

				float[] pts = new float[3 * this.vertexInfos.Count];
				for (int i = 0; i < this.vertexInfos.Count; i++)
				{

					VertexInfo uvv = (VertexInfo)this.vertexInfos[i];
					Vertex v = uvv.vertex;
					Vector3 vec = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, v.component.frame.CombinedTransformationMatrix);
					pts[3 * i + 0] = vec.X;
					pts[3 * i + 1] = vec.Y;
					pts[3 * i + 2] = vec.Z;
				}

				// Uses only the first three vertexInfos of each face, so every FaceInfo is treated
				// as a triangle.
				int[] tris = new int[3 * this.faceInfos.Count];
				for (int i = 0; i < this.faceInfos.Count; i++)
				{

					FaceInfo uvp = (FaceInfo)this.faceInfos[i];
					tris[3 * i + 0] = uvp.vertexInfos[0].index;
					tris[3 * i + 1] = uvp.vertexInfos[1].index;
					tris[3 * i + 2] = uvp.vertexInfos[2].index;
				}

				// Default pins are vertices 0 and 1. With a main border, the two border vertices
				// farthest apart in local vPos_XXX space are used instead, chosen by an O(n²) pair
				// search.
				int pin_index = 0, pin_index2 = 1;
				if (this.mainBorder != null)
				{
					pin_index = ((VertexInfo)this.mainBorder.vertexInfos[0]).index;
					pin_index2 = ((VertexInfo)this.mainBorder.vertexInfos[1]).index;

					float maxDis = 0;
					for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
					{
						VertexInfo uvvInfo_i = (VertexInfo)this.mainBorder.vertexInfos[i];
						Vector3 vec3d_i = uvvInfo_i.vertex.component.ar_VertexGeometryInfos[uvvInfo_i.vertex.vertexIndexInArray].vPos_XXX;

						for (int j = i + 1; j < this.mainBorder.vertexInfos.Count; j++)
						{
							VertexInfo uvvInfo_j = (VertexInfo)this.mainBorder.vertexInfos[j];
							Vector3 vec3d_j = uvvInfo_j.vertex.component.ar_VertexGeometryInfos[uvvInfo_j.vertex.vertexIndexInArray].vPos_XXX;

							float dist = (vec3d_i - vec3d_j).Length();
							if (maxDis < dist)
							{
								maxDis = dist;
								pin_index = uvvInfo_i.index;
								pin_index2 = uvvInfo_j.index;
							}
						}
					}
				}
				ArrayList pinned = new ArrayList();
				foreach (VertexInfo vertexInfo in this.vertexInfos)
				{
					if (vertexInfo.uvVertex.locked == true)
					{
						pinned.Add(vertexInfo);
					}
				}
				// Exactly two locked UV vertices override the border pins. Any other count of
				// locked vertices leaves the border or default pins in place.
				if (pinned.Count == 2)
				{
					pin_index = ((VertexInfo)pinned[0]).index;
					pin_index2 = ((VertexInfo)pinned[1]).index;
				}


				// The result is a flat array with two entries per vertex: u at 2i and v at 2i+1.
				float[] uvs = LscmParameterizer_2.LscmParameterizer.ComputeLscm(pts, tris, pin_index, pin_index2);


				for (int i = 0; i < this.vertexInfos.Count; i++)
				{
					VertexInfo uvv = (VertexInfo)this.vertexInfos[i];
					uvv.vagu = (float)uvs[2 * i];
					uvv.vagv = (float)uvs[2 * i + 1];
				}
			}
			/// <summary>
			/// Same pipeline as UnfoldLSCM, but it calls the LscmParameterizer_New solver with
			/// Vertex3D and Triangle lists and gets back one Vector2D per vertex. Locked vertices
			/// are not checked here.
			/// </summary>
			private void LSCMSimple()
			{
				for (int i = 0; i < this.vertexInfos.Count; i++)
				{
					VertexInfo uvv = (VertexInfo)this.vertexInfos[i];
					uvv.index = i;
				}

				List<LscmParameterizer_New.Vertex3D> pts = new List<LscmParameterizer_New.Vertex3D>();
				for (int i = 0; i < this.vertexInfos.Count; i++)
				{

					VertexInfo uvv = (VertexInfo)this.vertexInfos[i];
					Vertex v = uvv.vertex;
					Vector3 vec = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, v.component.frame.CombinedTransformationMatrix);
					pts.Add(new LanlaNor.LscmParameterizer_New.Vertex3D((double)vec.X, (double)vec.Y, (double)vec.Z));
				}

				List<LscmParameterizer_New.Triangle> tris = new List<LscmParameterizer_New.Triangle>();
				for (int i = 0; i < this.faceInfos.Count; i++)
				{

					FaceInfo uvp = (FaceInfo)this.faceInfos[i];
					tris.Add(new LscmParameterizer_New.Triangle(uvp.vertexInfos[0].index, uvp.vertexInfos[1].index, uvp.vertexInfos[2].index));
				}

				int pin_index = 0, pin_index2 = 1;
				if (this.mainBorder != null)
				{
					// The pins here take their index from the VertexInfo's uvVertex rather than
					// the VertexInfo index set above.
					pin_index = ((VertexInfo)this.mainBorder.vertexInfos[0]).uvVertex.index;
					pin_index2 = ((VertexInfo)this.mainBorder.vertexInfos[1]).uvVertex.index;

					float maxDis = 0;
					for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
					{
						VertexInfo uvvInfo_i = (VertexInfo)this.mainBorder.vertexInfos[i];
						Vector3 vec3d_i = uvvInfo_i.vertex.component.ar_VertexGeometryInfos[uvvInfo_i.vertex.vertexIndexInArray].vPos_XXX;

						for (int j = i + 1; j < this.mainBorder.vertexInfos.Count; j++)
						{
							VertexInfo uvvInfo_j = (VertexInfo)this.mainBorder.vertexInfos[j];
							Vector3 vec3d_j = uvvInfo_j.vertex.component.ar_VertexGeometryInfos[uvvInfo_j.vertex.vertexIndexInArray].vPos_XXX;

							float dist = (vec3d_i - vec3d_j).Length();
							if (maxDis < dist)
							{
								maxDis = dist;
								pin_index = uvvInfo_i.uvVertex.index;
								pin_index2 = uvvInfo_j.uvVertex.index;
							}
						}
					}
				}

				LscmParameterizer_New.Vector2D[] uvs = LanlaNor.LscmParameterizer_New.LscmUnwrapper.ComputeLscm(pts, tris, pin_index, pin_index2);

				for (int i = 0; i < this.vertexInfos.Count; i++)
				{
					VertexInfo uvv = (VertexInfo)this.vertexInfos[i];
					uvv.vagu = (float)uvs[i].X;
					uvv.vagv = (float)uvs[i].Y;
				}
			}
			/// <summary>
			/// Runs the LscmParameterizer_New solver on a unit square split into two triangles,
			/// pinned at corners 0 and 2, and shows each solved UV in a message box.
			/// </summary>
			private void LSCMTest()
			{
				List<LscmParameterizer_New.Vertex3D> pts = new List<LscmParameterizer_New.Vertex3D>();
				pts.Add(new LscmParameterizer_New.Vertex3D(0, 0, 0));
				pts.Add(new LscmParameterizer_New.Vertex3D(1, 0, 0));
				pts.Add(new LscmParameterizer_New.Vertex3D(1, 1, 0));
				pts.Add(new LscmParameterizer_New.Vertex3D(0, 1, 0));

				List<LscmParameterizer_New.Triangle> tris = new List<LscmParameterizer_New.Triangle>() { new LscmParameterizer_New.Triangle(0, 1, 2), new LscmParameterizer_New.Triangle(0, 2, 3) };

				LscmParameterizer_New.Vector2D[] uvs = LscmParameterizer_New.LscmUnwrapper.ComputeLscm(pts, tris, 0, 2);

				for (int i = 0; i < uvs.Length; i++)
				{
					System.Windows.Forms.MessageBox.Show(uvs[i].X.ToString() + ", " + uvs[i].Y.ToString());
				}
			}

			public void XAtlasUnfoldTest()
			{
			}



			/// <summary>
			/// For each real mesh edge, divides its UV length by its 3D length scaled by
			/// pullingScale, and stores the result on the edge. Example: 3D length 2, pullingScale
			/// 0.5 and UV length 0.8 give 0.8, so the edge is marked not stretched. Infinite or NaN
			/// ratios are stored with stretched = true but are left out of the min/max. If no ratio
			/// is valid, min stays float.MaxValue and max stays float.MinValue.
			/// </summary>
			public void ComputeEdgeDistortionInfo()
			{
				float minEdgeDistortion = float.MaxValue;
				float maxEdgeDistortion = float.MinValue;

				foreach (EdgeInfo edgeInfo in this.edgeInfos)
				{
					// Edges that have no mesh edge and hole-fill edges are skipped, so they keep
					// their old distortion values.
					if (edgeInfo.faceEdge.edge != null && edgeInfo.isHoleFillEdge == false)
					{
						float lengthIn3DScaled = pullingScale * edgeInfo.length;
						float lengthInUV = Vector2.Subtract(
							new Vector2(edgeInfo.vertA.vagu, edgeInfo.vertA.vagv),
							new Vector2(edgeInfo.vertB.vagu, edgeInfo.vertB.vagv)).Length();
						float edgeDistortion = lengthInUV / lengthIn3DScaled;
						edgeInfo.stretched = true;
						edgeInfo.distortion = edgeDistortion;
						if (float.IsInfinity(edgeDistortion) == false && float.IsNaN(edgeDistortion) == false)
						{
							if (edgeDistortion >= 1.0f)
							{
								edgeInfo.stretched = true;
							}
							else
							{
								edgeInfo.stretched = false;
							}
							if (minEdgeDistortion > edgeDistortion)
							{
								minEdgeDistortion = edgeDistortion;
							}
							if (maxEdgeDistortion < edgeDistortion)
							{
								maxEdgeDistortion = edgeDistortion;
							}
						}
					}
				}

				this.minEdgeDistortion = minEdgeDistortion;
				this.maxEdgeDistortion = maxEdgeDistortion;
			}

			static int Resolution
			{
				// Example: GUIScale 1.5 gives 3000; the product is cut to an integer.
				get { return (int)(My3DUtil.GUIScale * 2000f); }
			}

			/// <summary>
			/// Moves the point into region space by subtracting the anchor and then scaling, and
			/// tests it against borderRegion. It returns false when no region has been built.
			/// </summary>
			private bool IsInsideBorderRegion(float x, float y)
			{
				if (this.borderRegion == null)
				{
					return false;
				}

				return this.borderRegion.IsVisible(scale_BorderCheck * (x - vPt_BorderAnchor.X), scale_BorderCheck * (y - vPt_BorderAnchor.Y));
			}

			/// <summary>
			/// Finds the winding of the UV triangle beside the first main-border edge that is not
			/// degenerate. Degenerate means an edge of zero length, or a dot product of at least
			/// Dot15 in absolute value. It then returns true if any non-degenerate border triangle
			/// winds the other way, which means that part of the border is flipped.
			/// </summary>
			private bool IsBorderFacesOverlapped()
			{
				if (this.mainBorder != null)
				{
					Vector3 normal = Vector3.Zero;
					for (int i = 0; i < this.mainBorder.edgeInfos.Count; i++)
					{
						EdgeInfo edge0 = (EdgeInfo)this.mainBorder.edgeInfos[i];
						// A border edge has one missing side, so the face on the side that exists
						// is used.
						FaceInfo face0 = edge0.faceA != null ? edge0.faceA : edge0.faceB;
						Vector3 vA = new Vector3(face0.vertexInfos[0].uvVertex.vagu, face0.vertexInfos[0].uvVertex.vagv, 0f);
						Vector3 vB = new Vector3(face0.vertexInfos[1].uvVertex.vagu, face0.vertexInfos[1].uvVertex.vagv, 0f);
						Vector3 vC = new Vector3(face0.vertexInfos[2].uvVertex.vagu, face0.vertexInfos[2].uvVertex.vagv, 0f);
						Vector3 A = My3DUtil.NormalizeVector3(vB - vA);
						Vector3 B = My3DUtil.NormalizeVector3(vC - vA);
						if (A != Vector3.Zero && B != Vector3.Zero && Math.Abs(Vector3.Dot(A, B)) < Dot15)
						{
							// Both vectors lie in the UV plane, so the cross product points only
							// along Z, and its sign gives the triangle's winding.
							normal = Vector3.Cross(A, B);
							for (int j = 0; j < this.mainBorder.edgeInfos.Count; j++)
							{
								EdgeInfo edge1 = (EdgeInfo)this.mainBorder.edgeInfos[j];
								FaceInfo face1 = edge1.faceA != null ? edge1.faceA : edge1.faceB;
								vA = new Vector3(face1.vertexInfos[0].uvVertex.vagu, face1.vertexInfos[0].uvVertex.vagv, 0f);
								vB = new Vector3(face1.vertexInfos[1].uvVertex.vagu, face1.vertexInfos[1].uvVertex.vagv, 0f);
								vC = new Vector3(face1.vertexInfos[2].uvVertex.vagu, face1.vertexInfos[2].uvVertex.vagv, 0f);
								A = My3DUtil.NormalizeVector3(vB - vA);
								B = My3DUtil.NormalizeVector3(vC - vA);
								if (A != Vector3.Zero && B != Vector3.Zero && Math.Abs(Vector3.Dot(A, B)) < Dot15 && Vector3.Dot(Vector3.Cross(A, B), normal) < 0f)
								{
									return true;
								}
							}
							// Only the first valid reference face is compared against the others;
							// the later faces in the outer loop are not used as references.
							break;
						}
					}
				}
				return false;
			}
		}
	}
}
