/*
 * Builds the working graph for one UV-unwrap group and the helpers that inspect and project it.
 * BuildAttachingGroup must run first: it turns the group's triangulated polygons into FaceInfo,
 * VertexInfo and EdgeInfo records, walks open edges into Border loops, keeps the longest as
 * mainBorder and can cap the other loops with triangle fans. LinkUVVertexToVertexInfo then pairs
 * vertex records with cached UV vertices and finds the owning island. DoUnfold needs mainBorder,
 * and UpdateBorderRegion rasterises that border's UV outline. The projection helpers derive a
 * viewing basis from polygon normals, the view matrix or a reference matrix.
 */
using System;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class UVUnwrapOp : BaseModelingOperation
	{
		private partial class UnfoldGroup
		{
			/// <summary>
			/// Turns mainBorder's UV outline into a Region in a local square grid of size
			/// Resolution. The outline is shifted so its bounding box minimum becomes the origin,
			/// then scaled uniformly by Resolution over the longer side. Example: UV span 0.2 by
			/// 0.1 with Resolution 512 gives scale 2560, so the shape fills 512 by 256. Any earlier
			/// regions are released first.
			/// </summary>
			void UpdateBorderRegion()
			{
				DisposeBorderRegion();

				int resolution = Resolution;

				// Fewer than three border vertices cannot enclose an area, so no region is built
				// and borderRegion stays null.
				if (this.mainBorder != null && this.mainBorder.vertexInfos.Count > 2)
				{
					float minX = float.MaxValue;
					float maxX = float.MinValue;
					float minY = float.MaxValue;
					float maxY = float.MinValue;
					System.Drawing.PointF[] pts = new System.Drawing.PointF[this.mainBorder.vertexInfos.Count];
					for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
					{
						VertexInfo info = (VertexInfo)this.mainBorder.vertexInfos[i];
						pts[i].X = info.vagu;
						pts[i].Y = info.vagv;

						if (minX > pts[i].X)
							minX = pts[i].X;

						if (maxX < pts[i].X)
							maxX = pts[i].X;

						if (minY > pts[i].Y)
							minY = pts[i].Y;

						if (maxY < pts[i].Y)
							maxY = pts[i].Y;
					}

					// The min corner is stored so callers can map grid coordinates back to UV with
					// vPt_BorderAnchor plus a point divided by scale_BorderCheck.
					vPt_BorderAnchor = new Vector2(minX, minY);

					float differX = maxX - minX;
					float differY = maxY - minY;

					// A zero-width outline divides by zero here, which the check below catches
					// before any point is scaled.
					this.scale_BorderCheck = resolution / Math.Max(differX, differY);

					// One extra slot holds a copy of the first point so the path ends where it
					// started.
					System.Drawing.PointF[] newPts = new System.Drawing.PointF[this.mainBorder.vertexInfos.Count + 1];

					if (!float.IsInfinity(this.scale_BorderCheck) && !float.IsNaN(this.scale_BorderCheck))
					{
						for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
						{
							VertexInfo info = (VertexInfo)this.mainBorder.vertexInfos[i];
							newPts[i].X = this.scale_BorderCheck * (pts[i].X - minX);
							newPts[i].Y = this.scale_BorderCheck * (pts[i].Y - minY);
						}
					}

					newPts[newPts.Length - 1] = newPts[0];

					// Every point is tagged as a straight line segment, so the region is the plain
					// polygon through the border vertices in order.
					byte[] types = new byte[newPts.Length];
					for (int i = 0; i < types.Length; i++)
					{
						types[i] = (byte)System.Drawing.Drawing2D.PathPointType.Line;
					}

					using (System.Drawing.Drawing2D.GraphicsPath gPath = new System.Drawing.Drawing2D.GraphicsPath(newPts, types))
					{
						if (gPath != null)
						{
							this.borderRegion = new System.Drawing.Region(gPath);
						}
					}
				}
			}

			/// <summary>
			/// Releases both the plain and the expanded border region and nulls the fields, so
			/// calling it twice or on a fresh group does nothing.
			/// </summary>
			void DisposeBorderRegion()
			{
				if (this.borderRegion != null)
				{
					this.borderRegion.Dispose();
				}

				this.borderRegion = null;

				if (this.borderRegion_Expanded != null)
				{
					this.borderRegion_Expanded.Dispose();
				}

				this.borderRegion_Expanded = null;
			}

			/// <summary>
			/// Builds the group's topology in stages that depend on each other's order: face
			/// records and adjacency, vertex records per attaching group, shared edge records,
			/// border loops, optional hole fill, and finally each edge's slot index in its two
			/// faces.
			/// </summary>
			public void BuildAttachingGroup(bool maintainOriginalUV, bool canBuildPolyAttachingGroup, bool canChangeUV, bool canFillHole)
			{
				// Maps each mesh Face to its FaceInfo; faces outside this group are absent, so a
				// lookup for them yields null.
				Hashtable faceHT = new Hashtable();

				foreach (Polygon poly in this.polys)
				{
					foreach (Face face in this.component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces)
					{
						this.faceInfos.Add(new FaceInfo(face));
						faceHT[face] = this.faceInfos[this.faceInfos.Count - 1];
					}
				}

				// Adjacency is recorded across an edge unless it is a pelt seam. A null edge is an
				// internal triangulation edge of a polygon, so it always links its two faces.
				foreach (Polygon poly in this.polys)
				{
					foreach (Face face in this.component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces)
					{
						FaceInfo faceInfo = (FaceInfo)faceHT[face];

						for (int i = 0; i < 3; i++)
						{
							FaceEdge faceEdge = (FaceEdge)face.faceEdges[i];

							// The other face across this edge, or null on an open mesh edge, in
							// which case the slot stays empty.
							Face oppositeFace = (face == faceEdge.faceA) ? faceEdge.faceB : faceEdge.faceA;

							if (faceEdge.edge == null || !this.component.ar_EdgeModelingAidInfos[faceEdge.edge.sourceEdge.edgeIndexInArray].isUVPeltEdge)
							{
								if (oppositeFace != null)
								{
									faceInfo.adjFaceInfos[i] = (FaceInfo)faceHT[oppositeFace];
								}
							}
						}
					}
				}

				foreach (Vertex vertex in this.vertices)
				{
					if (canBuildPolyAttachingGroup)
					{
						BuildPolyAttachingGroup(vertex, this.polys, 0, 0, maintainOriginalUV || !canChangeUV);
					}

					// A single mesh vertex can be split into several attaching groups, and each
					// one in this group gets its own VertexInfo, so seams separate UV positions.
					ArrayList polysFromAllSmoothGroups = BaseVertex.GetAllPolysFromSmoothGroups(vertex);
					VertexAttachingGroup[] vaGroups = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);

					for (int i = 0; i < vaGroups.Length; i++)
					{
						VertexAttachingGroup vaGroup = vaGroups[i];
						BasePolygon[] curPolys = VertexAttachingGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref vaGroup);

						#region hitTest
						// Polygons around the vertex are cleared and this group's polygons marked,
						// so generalFlag on the group's first polygon tells whether that attaching
						// group belongs here.
						foreach (Polygon poly in polysFromAllSmoothGroups)
						{
							poly.generalFlag = false;
						}

						foreach (Polygon poly in this.polys)
						{
							poly.generalFlag = true;
						}
						#endregion

						if (((Polygon)curPolys[0]).generalFlag)
						{
							Vector3 vPos = vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
							VertexInfo vertInfo = new VertexInfo(vertex, vPos, i, curPolys);
							this.vertexInfos.Add(vertInfo);

							#region put vertInfo pointer to related face structures
							// Writes this VertexInfo into every face slot of these polygons that
							// uses the vertex.
							foreach (Polygon poly in curPolys)
							{
								int polyVertIndex = -1;

								BaseVertex[] vertexArray = BasePolygon.GetVertexArray(poly);

								for (int j = 0; j < vertexArray.Length; j++)
								{
									if (vertexArray[j] == vertex)
									{
										polyVertIndex = j;
										break;
									}
								}

								if (polyVertIndex == -1)
								{
									throw new Exception();
								}

								ArrayList relatedFaces = new ArrayList();

								// The choice assumes the polygon is fanned from its vertex 0, face
								// k being vertices 0, k+1 and k+2. Vertex 0 is in all faces,
								// vertex 1 only in face 0, the last vertex only in the last face,
								// and any other vertex j in faces j-2 and j-1. Example: for a
								// quad, vertex 2 lies in faces 0 and 1.
								if (polyVertIndex == 0)
								{
									foreach (Face face in this.component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces)
									{
										relatedFaces.Add(face);
									}
								}
								else if (polyVertIndex == 1)
								{
									relatedFaces.Add(this.component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[0]);
								}
								else if (polyVertIndex == vertexArray.Length - 1)
								{
									relatedFaces.Add(this.component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[this.component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces.Length - 1]);
								}
								else
								{
									relatedFaces.Add(this.component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[polyVertIndex - 2]);
									relatedFaces.Add(this.component.ar_PolygonFaceInfos[poly.polyIndexInArray].faces[polyVertIndex - 1]);
								}

								foreach (Face face in relatedFaces)
								{
									FaceInfo faceInfo = (FaceInfo)faceHT[face];

									int faceVertIndex = -1;

									for (int j = 0; j < 3; j++)
									{
										if (face.vertices[j] == vertex)
										{
											faceVertIndex = j;
											break;
										}
									}

									// A vertex missing from a face it should belong to means the
									// triangulation does not match the fan layout above, so
									// building stops with an exception.
									if (faceVertIndex == -1)
									{
										throw new Exception();
									}

									faceInfo.vertexInfos[faceVertIndex] = vertInfo;
								}
							}
							#endregion
						}
					}
				}

				// Edge i of a face joins its vertexInfos i and i+1. Because seam-split vertices
				// have distinct VertexInfos, faces meeting across a seam do not share an EdgeInfo,
				// and both copies end up with one face.
				foreach (FaceInfo faceInfo in this.faceInfos)
				{
					for (int i = 0; i < faceInfo.vertexInfos.Length; i++)
					{
						VertexInfo vertInfoA = faceInfo.vertexInfos[i];
						VertexInfo vertInfoB = faceInfo.vertexInfos[(i + 1) % faceInfo.vertexInfos.Length];

						#region get edgeInfo
						// Existing edges are found through vertInfoA's edge list, matched in
						// either direction, so the second face to reach an edge reuses the first
						// face's record.
						EdgeInfo edgeInfo = null;

						foreach (EdgeInfo tEdgeInfo in vertInfoA.edgeInfos)
						{
							if ((tEdgeInfo.vertA == vertInfoA && tEdgeInfo.vertB == vertInfoB) || (tEdgeInfo.vertA == vertInfoB && tEdgeInfo.vertB == vertInfoA))
							{
								edgeInfo = tEdgeInfo;
								break;
							}
						}

						// The first face to see an edge becomes faceA. Its length in mesh space is
						// stored now from the two vertex positions.
						if (edgeInfo == null)
						{
							edgeInfo = new EdgeInfo((FaceEdge)faceInfo.face.faceEdges[i], vertInfoA, vertInfoB);
							vertInfoA.edgeInfos.Add(edgeInfo);
							vertInfoB.edgeInfos.Add(edgeInfo);
							edgeInfo.faceA = faceInfo;
							this.edgeInfos.Add(edgeInfo);

							BaseVertex bVertA = vertInfoA.vertex;
							BaseVertex bVertB = vertInfoB.vertex;

							Vector3 vPosA = bVertA.component.ar_VertexGeometryInfos[bVertA.vertexIndexInArray].vPos_XXX;
							Vector3 vPosB = bVertB.component.ar_VertexGeometryInfos[bVertB.vertexIndexInArray].vPos_XXX;

							edgeInfo.edgeLengthMesh = (vPosA - vPosB).Length();
						}
						else
						{
							// A later face becomes faceB, so an edge keeps a null faceB only when
							// one face touches it.
							edgeInfo.faceB = faceInfo;
						}
						#endregion

						faceInfo.edgeInfos[i] = edgeInfo;
					}
				}

				// Loops no longer than this distance, which is derived from the component's
				// bounding radius, can still be borders but never the main border.
				float snapRange = My3DUtil.GetSnapRange(this.component.boundingRadius);

				// generalFlag marks open edges not yet claimed by a border walk; GrowBorder clears
				// it as it goes.
				foreach (EdgeInfo edgeInfo in this.edgeInfos)
				{
					edgeInfo.generalFlag = true;
				}

				foreach (EdgeInfo edgeInfo in this.edgeInfos)
				{
					if (edgeInfo.faceA == null || edgeInfo.faceB == null)
					{
						if (edgeInfo.generalFlag)
						{
							ArrayList borderEdges;
							{
								borderEdges = new ArrayList();
								// The first walk claims the seed edge and follows the chain from
								// vertA. The second cannot re-add the seed, because its flag is
								// cleared, and follows the chain from vertB.
								this.GrowBorder(edgeInfo, edgeInfo.vertA, borderEdges);
							}

							ArrayList borderEdges2;
							{
								borderEdges2 = new ArrayList();
								this.GrowBorder(edgeInfo, edgeInfo.vertB, borderEdges2);
							}

							// Reversing the vertB chain and appending the vertA chain gives one
							// continuous sequence through the seed edge.
							ArrayList newBorderEdges = new ArrayList();
							for (int i = borderEdges2.Count - 1; i > -1; i--)
							{
								newBorderEdges.Add(borderEdges2[i]);
							}

							foreach (EdgeInfo tEdgeInfo in borderEdges)
							{
								newBorderEdges.Add(tEdgeInfo);
							}

							Border border;
							{
								border = new Border(newBorderEdges);

								this.borders.Add(border);

								// mainBorder ends as the longest valid border longer than
								// snapRange; if none qualifies it stays null and DoUnfold does
								// nothing.
								if (border.isValid && border.length > snapRange)
								{
									if (this.mainBorder == null || this.mainBorder.length < border.length)
									{
										this.mainBorder = border;
									}
								}
							}
						}
					}
				}

				foreach (Border border in this.borders)
				{
					foreach (VertexInfo info in border.vertexInfos)
					{
						info.isBorderVertex_General = true;
					}
				}

				if (this.mainBorder != null)
				{
					// One matrix per main border edge, for the previous and current state.
					this.borderMats_Prev = new Matrix[this.mainBorder.edgeInfos.Count];
					this.borderMats_Now = new Matrix[this.mainBorder.edgeInfos.Count];
				}

				#region fillHole
				// Every other valid border is treated as a hole and capped with a fan of triangles
				// around a new centre vertex, only when pelting with a main border present.
				if (this.mainBorder != null && this.forPelt && canFillHole)
				{
					foreach (Border border in borders)
					{
						if (border.isValid && border != this.mainBorder)
						{
							// The centre vertex sits at the average of the loop's 3D positions and
							// UV positions. Example: a square loop with UVs
							// (0,0),(1,0),(1,1),(0,1) gives centre UV (0.5,0.5).
							Vector3 vAnchorPos = Vector3.Zero;
							Vector2 vAnchorUV = Vector2.Zero;

							foreach (VertexInfo vertInfo in border.vertexInfos)
							{
								vAnchorPos += vertInfo.vertexPos;
								vAnchorUV += new Vector2(vertInfo.vagu, vertInfo.vagv);
							}

							vAnchorPos = (1f / border.vertexInfos.Count) * vAnchorPos;
							vAnchorUV = (1f / border.vertexInfos.Count) * vAnchorUV;

							Vertex anchorVertex = new Vertex(this.component);
							{
								VertexInfo anchorVertexInfo = new VertexInfo(anchorVertex, vAnchorPos, -1, null);
								anchorVertexInfo.isHoleFillVertex = true;
								anchorVertexInfo.vagu = vAnchorUV.X;
								anchorVertexInfo.vagv = vAnchorUV.Y;

								this.vertexInfos.Add(anchorVertexInfo);
								this.holeFillVertexInfos.Add(anchorVertexInfo);

								ArrayList newFaceInfos;
								{
									newFaceInfos = new ArrayList();

									ArrayList newEdgeInfos;
									{
										newEdgeInfos = new ArrayList();

										for (int i = 0; i < border.vertexInfos.Count; i++)
										{
											VertexInfo vertInfo = (VertexInfo)border.vertexInfos[i];
											VertexInfo previousVertInfo = (VertexInfo)border.vertexInfos[(border.vertexInfos.Count + i - 1) % border.vertexInfos.Count];
											VertexInfo nextVertInfo = (VertexInfo)border.vertexInfos[(border.vertexInfos.Count + i + 1) % border.vertexInfos.Count];

											// Triangle i is centre, loop vertex i and loop vertex
											// i+1, and closes the open side of border edge i by
											// becoming its faceB.
											Face newFace = new Face(null);

											newFace.vertices[0] = anchorVertex;
											newFace.vertices[1] = vertInfo.vertex;
											newFace.vertices[2] = nextVertInfo.vertex;

											FaceInfo newFaceInfo = new FaceInfo(newFace);
											newFaceInfos.Add(newFaceInfo);
											this.faceInfos.Add(newFaceInfo);

											newFaceInfo.vertexInfos[0] = anchorVertexInfo;
											newFaceInfo.vertexInfos[1] = vertInfo;
											newFaceInfo.vertexInfos[2] = nextVertInfo;

											EdgeInfo borderEdgeInfo = (EdgeInfo)border.edgeInfos[i];

											borderEdgeInfo.faceB = newFaceInfo;

											MeshEdge meshEdge = new MeshEdge(null);
											meshEdge.vertA = anchorVertex;
											meshEdge.vertB = vertInfo.vertex;

											// A spoke edge from the centre to loop vertex i is
											// added; its face links are set in the next loop once
											// all triangles exist.
											EdgeInfo edgeInfo = new EdgeInfo(new FaceEdge() { edge = meshEdge }, anchorVertexInfo, vertInfo);
											edgeInfo.isHoleFillEdge = true;
											this.edgeInfos.Add(edgeInfo);
											newEdgeInfos.Add(edgeInfo);

											vertInfo.edgeInfos.Add(edgeInfo);

											BaseVertex bVertA = vertInfo.vertex;
											Vector3 vPosA = bVertA.component.ar_VertexGeometryInfos[bVertA.vertexIndexInArray].vPos_XXX;
											Vector3 vPosB = vAnchorPos;

											edgeInfo.edgeLengthMesh = (vPosA - vPosB).Length();
										}

										// Triangle i's edges are spoke i, border edge i and spoke
										// i+1, matching its vertex order. Spoke i sits between
										// triangle i and triangle i-1, wrapping to the last
										// triangle for i equal to 0.
										for (int i = 0; i < border.vertexInfos.Count; i++)
										{
											EdgeInfo borderEdgeInfo = (EdgeInfo)border.edgeInfos[i];
											EdgeInfo leftEdge = (EdgeInfo)newEdgeInfos[i];
											EdgeInfo rightEdge = (EdgeInfo)newEdgeInfos[(i + 1) % newEdgeInfos.Count];

											FaceInfo faceInfo = (borderEdgeInfo.faceA == null) ? borderEdgeInfo.faceA : borderEdgeInfo.faceB;
											FaceInfo newFaceInfo = (FaceInfo)newFaceInfos[i];
											FaceInfo previousFaceInfo = (FaceInfo)newFaceInfos[(newFaceInfos.Count + i - 1) % newFaceInfos.Count];

											newFaceInfo.edgeInfos[0] = leftEdge;
											newFaceInfo.edgeInfos[1] = borderEdgeInfo;
											newFaceInfo.edgeInfos[2] = rightEdge;

											leftEdge.faceA = newFaceInfo;
											leftEdge.faceB = previousFaceInfo;

											// The centre vertex receives its spokes in loop order.
											anchorVertexInfo.edgeInfos.Add(leftEdge);
										}
									}
								}
							}
						}
					}
				}
				#endregion

				// Records which of the three slots each edge occupies in faceA and faceB, or -1
				// when that face is null.
				foreach (EdgeInfo edgeInfo in this.edgeInfos)
				{
					for (int i = 0; i < 2; i++)
					{
						FaceInfo faceInfo = (i == 0) ? edgeInfo.faceA : edgeInfo.faceB;

						int index = -1;

						if (faceInfo != null)
						{
							if (faceInfo.edgeInfos[0] == edgeInfo)
							{
								index = 0;
							}
							else if (faceInfo.edgeInfos[1] == edgeInfo)
							{
								index = 1;
							}
							else
							{
								// Any edge that is not in slot 0 or 1 is taken to be in slot 2.
								index = 2;
							}
						}

						if (i == 0)
						{
							edgeInfo.indexInFaceA = index;
						}
						else
						{
							edgeInfo.indexInFaceB = index;
						}
					}
				}
			}

			/// <summary>
			/// Depth-first walk along open edges: claims edgeInfo, then recurses through each
			/// unclaimed open edge at vertexInfo into its far vertex. Recursion depth grows with
			/// the loop's edge count.
			/// </summary>
			void GrowBorder(EdgeInfo edgeInfo, VertexInfo vertexInfo, ArrayList borderEdges)
			{
				if (edgeInfo.generalFlag)
				{
					edgeInfo.generalFlag = false;
					borderEdges.Add(edgeInfo);
				}

				foreach (EdgeInfo connectedEdgeInfo in vertexInfo.edgeInfos)
				{
					if (connectedEdgeInfo.faceA == null || connectedEdgeInfo.faceB == null)
					{
						if (connectedEdgeInfo.generalFlag)
						{
							if (connectedEdgeInfo != edgeInfo)
							{
								VertexInfo newAnchorVertexInfo = (connectedEdgeInfo.vertA != vertexInfo) ? connectedEdgeInfo.vertA : connectedEdgeInfo.vertB;

								this.GrowBorder(connectedEdgeInfo, newAnchorVertexInfo, borderEdges);
							}
						}
					}
				}
			}

			/// <summary>
			/// Collects every vertex whose surrounding UV edges fold over one another, as judged by
			/// HasOverlappingEdges.
			/// </summary>
			ArrayList DetectOverlappingVertices()
			{
				ArrayList overlappingInfos = new ArrayList();
				foreach (VertexInfo vertInfo in this.vertexInfos)
				{
					if (HasOverlappingEdges(vertInfo))
					{
						overlappingInfos.Add(vertInfo);
					}
				}
				return overlappingInfos;
			}

			/// <summary>
			/// When a UV vertex is linked the test is delegated to it. Otherwise the UV fan around
			/// the vertex is checked for a consistent turning direction. A vertex with no edges
			/// returns false.
			/// </summary>
			bool HasOverlappingEdges(VertexInfo vert)
			{
				if (vert.uvVertex != null)
				{
					return UVVertex.HasOverlappingEdges(vert.uvVertex, this.usePolygonSelection);
				}

				ArrayList edges = vert.edgeInfos;
				Vector3 vertCoord = new Vector3(vert.vagu, vert.vagv, 0f);
				Vector3 normalBase = Vector3.Zero;
				bool firstNormalGenerated = false;
				for (int i = 0; i < edges.Count; i++)
				{
					EdgeInfo edgeinfo = (EdgeInfo)edges[i];
					// Consecutive pairs are taken in edge-list order, wrapping the last edge to
					// the first, so the result depends on that list order.
					EdgeInfo edgeinfo2 = (EdgeInfo)edges[(i + 1) % edges.Count];
					VertexInfo otherVert = (edgeinfo.vertA != vert) ? edgeinfo.vertA : edgeinfo.vertB;
					VertexInfo otherVert2 = (edgeinfo2.vertA != vert) ? edgeinfo2.vertA : edgeinfo2.vertB;
					Vector3 otherVertCoord = new Vector3(otherVert.vagu, otherVert.vagv, 0f);
					Vector3 otherVertCoord2 = new Vector3(otherVert2.vagu, otherVert2.vagv, 0f);
					Vector3 midpoint = 0.5f * (otherVertCoord + otherVertCoord2);
					// All points have z zero, so the cross product points along z and its sign
					// gives the turn from one neighbour towards the midpoint with the next.
					Vector3 normal = Vector3.Cross(otherVertCoord - vertCoord, midpoint - vertCoord);
					if (!firstNormalGenerated)
					{
						normalBase = normal;
						firstNormalGenerated = true;
					}
					else
					{
						// A sign opposite to the first pair's means the fan turns back on itself,
						// which is reported as overlap at once.
						if (Vector3.Dot(normal, normalBase) < 0)
						{
							return true;
						}
					}
				}
				return false;
			}


			/// <summary>
			/// Pairs each VertexInfo with the cached UV vertex for the same mesh vertex and
			/// attaching group, then finds the UV island that holds any of this group's polygons.
			/// </summary>
			public void LinkUVVertexToVertexInfo(Hashtable vertex_uvVertices_table)
			{
				#region assign uvVertex cache to each vertexInfo
				foreach (VertexInfo vertInfo in this.vertexInfos)
				{
					// The table maps a mesh vertex to an ArrayList of UVVertex; vertices without
					// an entry keep no uvVertex.
					if (vertex_uvVertices_table[vertInfo.vertex] != null)
					{
						foreach (UVVertex uvVertexCache in (ArrayList)vertex_uvVertices_table[vertInfo.vertex])
						{
							int vag = uvVertexCache.vag;

							if (vag.Equals(vertInfo.vag))
							{
								vertInfo.uvVertex = uvVertexCache;

								// The first UV vertex with a matching attaching group wins; a
								// locked match also sets hasLockedVerts.
								if (!uvVertexCache.locked)
								{
									break;
								}
								else
								{
									this.hasLockedVerts = true;
									break;
								}
							}
						}
					}
				}
				#endregion

				#region get uvIsland
				// generalFlag2 is cleared on every island polygon and set on this group's
				// polygons, so the search below finds the first island sharing a polygon.
				foreach (UVIsland uvIsland in this.uvUnwrapOp.uvUnwrapForm.uvIslands)
				{
					foreach (UVPoly poly in uvIsland.uvPolys)
					{
						poly.poly.generalFlag2 = false;
					}
				}

				foreach (Polygon poly in this.polys)
				{
					poly.generalFlag2 = true;
				}

				foreach (UVIsland uvIsland in this.uvUnwrapOp.uvUnwrapForm.uvIslands)
				{
					foreach (UVPoly poly in uvIsland.uvPolys)
					{
						if (poly.poly.generalFlag2)
						{
							this.island = uvIsland;
							break;
						}
					}

					if (this.island != null)
						break;
				}
				#endregion
			}

			/// <summary>
			/// Returns true only when a main border exists and pelt or unfold ran. A wait cursor is
			/// shown while it runs and the earlier cursor is put back afterwards.
			/// </summary>
			public bool DoUnfold(bool forPelt, bool useExistingUVs)
			{
				bool success = false;

				System.Windows.Forms.Cursor originCursor = this.uvUnwrapOp.modelDesigner.mainForm.Cursor;
				this.uvUnwrapOp.modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				if (this.mainBorder != null)
				{
					if (forPelt)
					{
						this.Pelt(useExistingUVs, this.usePolygonSelection);
					}
					else
					{
						this.Unfold();
					}
					success = true;
				}

				this.uvUnwrapOp.modelDesigner.mainForm.Cursor = originCursor;

				return success;
			}

			/// <summary>
			/// Inverts the selected view matrix and negates its second and third rows, flipping the
			/// Y and Z axes of the camera basis while the translation row stays as inverted.
			/// </summary>
			private Matrix ComputePeltProjectionMatrix()
			{
				Matrix matProj = Matrix.Invert(this.uvUnwrapOp.graphicWindow.selectedPresentTarget.matView);

				matProj.M21 = -(matProj.M21);
				matProj.M22 = -(matProj.M22);
				matProj.M23 = -(matProj.M23);
				matProj.M31 = -(matProj.M31);
				matProj.M32 = -(matProj.M32);
				matProj.M33 = -(matProj.M33);

				return matProj;
			}

			/// <summary>
			/// Returns a basis whose Z axis is the chosen view direction in world space, or null
			/// when that direction is zero. minDot and maxDot give the range of absolute cosines
			/// between each polygon normal and the direction. On a null return they stay at 1 and
			/// -1.
			/// </summary>
			ReferenceMatrix ComputePeltProjectionMatrix_PolyNormal(ReferenceMatrix refMat, out float minDot, out float maxDot)
			{
				minDot = 1;
				maxDot = -1;

				#region compute viewVec
				Vector3 viewVec = Vector3.Zero;

				Vector3[] normals = new Vector3[this.polys.Count];

				for(int i = 0; i < this.polys.Count; i++)
				{
					int polyIndex = ((Polygon)this.polys[i]).polyIndexInArray;

					normals[i].X = this.component.ar_BasePolygonModelingAidInfos[polyIndex].aveNormal.X;
					normals[i].Y = this.component.ar_BasePolygonModelingAidInfos[polyIndex].aveNormal.Y;
					normals[i].Z = this.component.ar_BasePolygonModelingAidInfos[polyIndex].aveNormal.Z;

					Vector3 normal = normals[i];

					// Each normal is flipped to agree with the running sum, so opposite-facing
					// polygons add up rather than cancel. The first is never flipped because the
					// sum starts at zero.
					if (Vector3.Dot(normal, viewVec) < 0)
					{
						normal = -normal;
					}

					// Each normal is weighted by its polygon's area, so large polygons steer the
					// direction most.
					float area = BasePolygon.GetPolygonArea(this.component, polyIndex);

					viewVec += Vector3.Multiply(normal, area);
				}

				// A reference matrix overrides the computed direction with its Z axis, brought
				// into the component's local space so it compares with the local normals.
				if (refMat != null)
				{
					viewVec = Vector3.TransformNormal(new Vector3(0, 0, 1), refMat.matrix * Matrix.Invert(this.component.frame.CombinedTransformationMatrix));
				}

				viewVec = My3DUtil.NormalizeVector3(viewVec);
				#endregion

				if (viewVec != Vector3.Zero)
				{
					foreach (Vector3 normal in normals)
					{
						// Absolute values make a polygon facing directly away count as aligned;
						// example: normals at 0 and 60 degrees give minDot 0.5 and maxDot 1.
						float dot = Math.Abs(Vector3.Dot(normal, viewVec));

						if (minDot > dot)
							minDot = dot;

						if (maxDot < dot)
							maxDot = dot;
					}

					// The direction is moved to world space and negated before the basis is built.
					viewVec = -My3DUtil.NormalizeVector3(Vector3.TransformNormal(viewVec, this.component.frame.CombinedTransformationMatrix));
					Matrix matrix = My3DUtil.BuildMatrixFromZAxis(viewVec);

					return new ReferenceMatrix(matrix);
				}

				return null;
			}

			/// <summary>
			/// Weights the normal of the face beside each main border edge by that edge's length,
			/// then builds a basis from the negated world-space result.
			/// </summary>
			Matrix ComputePeltProjectionMatrix_PolyNormal_Old()
			{
				Vector3 viewVec = Vector3.Zero;
				for (int i = 0; i < this.mainBorder.edgeInfos.Count; i++)
				{
					EdgeInfo edgeInfo = (EdgeInfo)this.mainBorder.edgeInfos[i];
					FaceInfo faceInfo = (edgeInfo.faceA != null) ? edgeInfo.faceA : edgeInfo.faceB;
					viewVec += Vector3.Multiply(faceInfo.face.normal, edgeInfo.length);
				}

				viewVec = -My3DUtil.NormalizeVector3(Vector3.TransformNormal(viewVec, this.component.frame.CombinedTransformationMatrix));

				Matrix matProj = Matrix.Identity;
				Vector3 uAxis = Vector3.UnitX;
				Vector3 vAxis = -Vector3.UnitY;

				if (viewVec != Vector3.Zero)
				{
					return My3DUtil.BuildMatrixFromZAxis(viewVec);
				}

				// When the direction is zero, the fallback basis uses X for u and -Y for v, making
				// the normal axis their cross product, -Z.
				Vector3 nAxis = Vector3.Cross(uAxis, vAxis);
				matProj.M11 = uAxis.X;
				matProj.M12 = uAxis.Y;
				matProj.M13 = uAxis.Z;
				matProj.M21 = vAxis.X;
				matProj.M22 = vAxis.Y;
				matProj.M23 = vAxis.Z;
				matProj.M31 = nAxis.X;
				matProj.M32 = nAxis.Y;
				matProj.M33 = nAxis.Z;

				return matProj;
			}

			bool IsAllPolysInSamePlane(Matrix matProj)
			{
				Matrix projectionRefWorldMatrix = this.component.frame.CombinedTransformationMatrix * Matrix.Invert(matProj);

				foreach (VertexInfo vertInfo in this.vertexInfos)
				{
					BaseVertex bVert = vertInfo.uvVertex.vertex;
					Vector3.TransformCoordinate(this.component.ar_VertexGeometryInfos[bVert.vertexIndexInArray].vPos_XXX, projectionRefWorldMatrix);
				}

				return false;
			}
		}
	}
}
