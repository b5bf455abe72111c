/*
 * Rebuilds the component's render mesh and refreshes the normals stored in its render vertices.
 * For the triangle-based hard-edge style, BuildMeshTriangleBaseHardEdgeStyle emits one mesh vertex
 * for each triangle that touches a source vertex. It writes face normals into the primary vertex
 * arrays and the smooth-group normal into optional parallel arrays, while
 * SetVertexMeshVerticesIndexInfo records each emitted slot against its source vertex. UpdateMesh
 * rebuilds the mesh through BuildMesh and then keeps or disposes the result depending on the
 * export flags; for base character holders it reads normals before the rebuild and re-applies them
 * afterwards. The normal-update entry points pick one of four styles per vertex from the
 * soft-edge, sharp-edge and polygon-based flags, and SetupVertexNormalUpdateFlags decides which
 * vertices the flag-driven path visits.
 */
using SlimDX;
using SlimDX.Direct3D9;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace LanlaNor
{
	public partial class BaseComponent	
    {
		/// <summary>
		/// Emits mesh vertices for one source vertex within one smooth group. Each vertex is
		/// written at index count, which the caller owns and which advances once per emitted
		/// vertex, so every output array and the vertexIndexMap, attachingGroupIndexMap and
		/// uvVertexIndexMap tables must have room past the starting count. Position comes from the
		/// vertex geometry, UVs from vag, and the primary arrays get the normal of the specific
		/// triangle. The four arrays ending in 2 may be null; when given, they receive the same
		/// data at the same index but carry the smooth-group normal.
		/// </summary>
		private void BuildMeshTriangleBaseHardEdgeStyle(	ref VertexAttachingGroup vag, ref VertexAttachingSmoothGroup vasg,
														int vertex, bool meshTextured, 
														int vertexColor,
														int vertexAttachingGroupIndex, int uvCount,
														ref int count,
														ref VertexMeshVerticesIndexInfo vertexMeshVerticesIndexInfo,
														CustomVertex.PositionNormalTextured[]		vertsPositionNormalTextured,
														CustomVertex.PositionNormal[]				vertsPositionNormal,
														CustomVertex.PositionNormalColored[]		vertsPositionNormalColored,
														Character.PositionNormalColoredTextured[]	vertsPositionNormalColoredTextured,
														
														CustomVertex.PositionNormalTextured[]		vertsPositionNormalTextured2,
														CustomVertex.PositionNormal[]				vertsPositionNormal2,
														CustomVertex.PositionNormalColored[]		vertsPositionNormalColored2,
														Character.PositionNormalColoredTextured[]	vertsPositionNormalColoredTextured2)
		{
			Vector3			vertexSmoothGroupNormal ;
			
			// Smooth group 0 is stored inline; any higher group number g is read from
			// smoothGroupsExtended[g - 1], so group 3 reads element 2.
			if (vasg.vertexSmoothGroup == 0)
			{
				vertexSmoothGroupNormal = ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal ;
			}
			else
			{
				vertexSmoothGroupNormal = ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal ;
			}
			
			// Only polygons listed in this smooth group contribute, so a vertex that sits in
			// several smooth groups is emitted across several calls, one per group.
			for (int lp = 0; lp < vasg.polysExtended.Length; lp++)
			{
				int			polygon = vasg.polysExtended[lp] ;
			
				// Polygons with an explicit triangle list are handled triangle by triangle;
				// polygons without one fall to the else branch, which works out the triangles from
				// corner order.
				if (ar_PolyVertexInfos[polygon].triFaces != null)
				{
					for (int lp1 = 0; lp1 < ar_PolyVertexInfos[polygon].triFaces.Length; lp1++)
					{
						int		pt0, pt1, pt2 ;
					
						// Triangle corners are local corner numbers: 0 to 3 are the inline vertex
						// fields and 4 or more index vertexsExtended at n - 4, so local corner 6
						// reads vertexsExtended[2]. The same mapping repeats for pt1 and pt2.
						switch (ar_PolyVertexInfos[polygon].triFaces[lp1].pt0)
						{
						case 0:
							pt0 = ar_PolyVertexInfos[polygon].vertex0 ;
							break ;
							
						case 1:
							pt0 = ar_PolyVertexInfos[polygon].vertex1 ;
							break ;
							
						case 2:
							pt0 = ar_PolyVertexInfos[polygon].vertex2 ;
							break ;
							
						case 3:
							pt0 = ar_PolyVertexInfos[polygon].vertex3 ;
							break ;
							
						default:
							pt0 = ar_PolyVertexInfos[polygon].vertexsExtended[ar_PolyVertexInfos[polygon].triFaces[lp1].pt0 - 4] ;
							break ;
						}
				
						switch (ar_PolyVertexInfos[polygon].triFaces[lp1].pt1)
						{
						case 0:
							pt1 = ar_PolyVertexInfos[polygon].vertex0 ;
							break ;
							
						case 1:
							pt1 = ar_PolyVertexInfos[polygon].vertex1 ;
							break ;
							
						case 2:
							pt1 = ar_PolyVertexInfos[polygon].vertex2 ;
							break ;
							
						case 3:
							pt1 = ar_PolyVertexInfos[polygon].vertex3 ;
							break ;
							
						default:
							pt1 = ar_PolyVertexInfos[polygon].vertexsExtended[ar_PolyVertexInfos[polygon].triFaces[lp1].pt1 - 4] ;
							break ;
						}
				
						switch (ar_PolyVertexInfos[polygon].triFaces[lp1].pt2)
						{
						case 0:
							pt2 = ar_PolyVertexInfos[polygon].vertex0 ;
							break ;
							
						case 1:
							pt2 = ar_PolyVertexInfos[polygon].vertex1 ;
							break ;
							
						case 2:
							pt2 = ar_PolyVertexInfos[polygon].vertex2 ;
							break ;
							
						case 3:
							pt2 = ar_PolyVertexInfos[polygon].vertex3 ;
							break ;
							
						default:
							pt2 = ar_PolyVertexInfos[polygon].vertexsExtended[ar_PolyVertexInfos[polygon].triFaces[lp1].pt2 - 4] ;
							break ;
						}
					
						// A triangle adds a mesh vertex only if one of its corners is this source
						// vertex, so the number of vertices emitted for the polygon equals the
						// number of its triangles that touch the vertex.
						if (pt0 == vertex || pt1 == vertex || pt2 == vertex)
						{
							// The slot is registered with the vertex, and the three lookup tables
							// are filled before any vertex data is written, so the maps stay
							// index-aligned with the output arrays whichever branch writes the
							// data.
							SetVertexMeshVerticesIndexInfo(ref vertexMeshVerticesIndexInfo, count) ;
							vertexIndexMap[count] = vertex ;
							attachingGroupIndexMap[count] = vertexAttachingGroupIndex;
							uvVertexIndexMap[count] = uvCount;
								
							// The normal is taken per triangle (lp1) rather than per vertex, which
							// is what gives the flat, hard-edged shading.
							Vector3			normal = BasePolygon.ComputeFaceNormal(this, polygon, lp1);									
							
							// Exactly one primary array is written per vertex: the vertex-colour
							// flag picks the coloured pair and meshTextured picks the textured
							// member of that pair. The arrays that are not selected are never read
							// here.
							if (buildMeshInVertexColor == false)
							{
								if (meshTextured == true)
								{
									vertsPositionNormalTextured[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
									vertsPositionNormalTextured[count].Normal = normal ;
									vertsPositionNormalTextured[count].Tu = vag.u ;
									vertsPositionNormalTextured[count].Tv = vag.v ;
									
									if (vertsPositionNormalTextured2 != null)
									{							
										vertsPositionNormalTextured2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormalTextured2[count].Normal = vertexSmoothGroupNormal ;
										vertsPositionNormalTextured2[count].Tu = vag.u ;
										vertsPositionNormalTextured2[count].Tv = vag.v ;
									}
								}
								else
								{
									vertsPositionNormal[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
									vertsPositionNormal[count].Normal = normal ;
									
									if (vertsPositionNormal2 != null)
									{							
										vertsPositionNormal2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormal2[count].Normal = vertexSmoothGroupNormal ;
									}
								}
							}
							else
							{
								if (meshTextured == true)
								{
									vertsPositionNormalColoredTextured[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX) ;
									vertsPositionNormalColoredTextured[count].SetNormal(normal) ;
									vertsPositionNormalColoredTextured[count].Color = vertexColor ;
									vertsPositionNormalColoredTextured[count].Tu = vag.u ;
									vertsPositionNormalColoredTextured[count].Tv = vag.v ;

									if (vertsPositionNormalColoredTextured2 != null)
									{							
										vertsPositionNormalColoredTextured2[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX) ;
										vertsPositionNormalColoredTextured2[count].SetNormal(vertexSmoothGroupNormal) ;
										vertsPositionNormalColoredTextured2[count].Color = vertexColor ;
										vertsPositionNormalColoredTextured2[count].Tu = vag.u ;
										vertsPositionNormalColoredTextured2[count].Tv = vag.v ;
									}
								}
								else
								{
									vertsPositionNormalColored[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
									vertsPositionNormalColored[count].Normal = normal ;
									vertsPositionNormalColored[count].Color = vertexColor ;

									if (vertsPositionNormalColored2 != null)
									{							
										vertsPositionNormalColored2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormalColored2[count].Normal = vertexSmoothGroupNormal ;
										vertsPositionNormalColored2[count].Color = vertexColor ;
									}
								}
							}
							
							// count moves on only after the vertex is fully written, so it always
							// names the next free slot.
							count++ ;
						}
					}
				}
				else
				{

					int			vpos = -1 ;
					int			numVertexs = ar_PolyVertexInfos[polygon].numVertexs_XXX ;
					
					// Linear scan over the polygon's corners, using the same mapping of 0 to 3
					// inline and 4 or more extended, to find the local corner that holds this
					// vertex; the first match wins.
					for (int lp1 = 0; lp1 < numVertexs; lp1++)
					{
						int		vertexNum ;
						
						switch (lp1)
						{
						case 0:
							vertexNum = ar_PolyVertexInfos[polygon].vertex0 ;
							break ;
							
						case 1:
							vertexNum = ar_PolyVertexInfos[polygon].vertex1 ;
							break ;
							
						case 2:
							vertexNum = ar_PolyVertexInfos[polygon].vertex2 ;
							break ;
							
						case 3:
							vertexNum = ar_PolyVertexInfos[polygon].vertex3 ;
							break ;
							
						default:
							vertexNum = ar_PolyVertexInfos[polygon].vertexsExtended[lp1 - 4] ;
							break ;
						}
						
						if (vertexNum == vertex)
						{
							vpos = lp1 ;
							break ;
						}
					}
					
					// Rotates the local corner so that the corner at vertexOffset becomes position
					// 0; adding numVertexs first keeps the value non-negative before the modulo.
					// Example: 4 corners, vertex at local corner 1, vertexOffset 2 gives (4 + 1 -
					// 2) % 4 = 3.
					vpos = (numVertexs + vpos - ar_PolyVertexInfos[polygon].vertexOffset) % numVertexs ;
					
					// The triangle indices chosen below match a fan from rotated position 0, where
					// triangle k covers positions 0, k + 1 and k + 2. Position 0 lies in all
					// numVertexs - 2 triangles, so a pentagon emits 3 vertices here, each with a
					// different triangle normal.
					if (vpos == 0)
					{
						for (int lp1 = 0; lp1 < ar_PolyVertexInfos[polygon].numVertexs_XXX - 2; lp1++)
						{
							SetVertexMeshVerticesIndexInfo(ref vertexMeshVerticesIndexInfo, count) ;
							vertexIndexMap[count] = vertex ;
							attachingGroupIndexMap[count] = vertexAttachingGroupIndex;
							uvVertexIndexMap[count] = uvCount;
									
							// lp1 is the fan triangle index here, so each emitted copy of the
							// vertex carries its own triangle's normal.
							Vector3			normal = BasePolygon.ComputeFaceNormal(this, polygon, lp1);									
							
							if (buildMeshInVertexColor == false)
							{
								if (meshTextured == true)
								{
									vertsPositionNormalTextured[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
									vertsPositionNormalTextured[count].Normal = normal ;
									vertsPositionNormalTextured[count].Tu = vag.u ;
									vertsPositionNormalTextured[count].Tv = vag.v ;
									
									if (vertsPositionNormalTextured2 != null)
									{							
										vertsPositionNormalTextured2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormalTextured2[count].Normal = vertexSmoothGroupNormal ;
										vertsPositionNormalTextured2[count].Tu = vag.u ;
										vertsPositionNormalTextured2[count].Tv = vag.v ;
									}
								}
								else
								{
									vertsPositionNormal[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
									vertsPositionNormal[count].Normal = normal ;
									
									if (vertsPositionNormal2 != null)
									{							
										vertsPositionNormal2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormal2[count].Normal = vertexSmoothGroupNormal ;
									}
								}
							}
							else
							{
								if (meshTextured == true)
								{
									vertsPositionNormalColoredTextured[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX) ;
									vertsPositionNormalColoredTextured[count].SetNormal(normal) ;
									vertsPositionNormalColoredTextured[count].Color = vertexColor ;
									vertsPositionNormalColoredTextured[count].Tu = vag.u ;
									vertsPositionNormalColoredTextured[count].Tv = vag.v ;

									if (vertsPositionNormalColoredTextured2 != null)
									{							
										vertsPositionNormalColoredTextured2[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX) ;
										vertsPositionNormalColoredTextured2[count].SetNormal(vertexSmoothGroupNormal) ;
										vertsPositionNormalColoredTextured2[count].Color = vertexColor ;
										vertsPositionNormalColoredTextured2[count].Tu = vag.u ;
										vertsPositionNormalColoredTextured2[count].Tv = vag.v ;
									}
								}
								else
								{
									vertsPositionNormalColored[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
									vertsPositionNormalColored[count].Normal = normal ;
									vertsPositionNormalColored[count].Color = vertexColor ;

									if (vertsPositionNormalColored2 != null)
									{							
										vertsPositionNormalColored2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormalColored2[count].Normal = vertexSmoothGroupNormal ;
										vertsPositionNormalColored2[count].Color = vertexColor ;
									}
								}
							}
							
							count++ ;
						}
					}
					else
					{
						// Positions 1 and numVertexs - 1 each touch only one fan triangle, the
						// first and the last. With 5 corners, position 4 uses triangle 5 - 3 = 2.
						if (vpos == 1 || vpos == ar_PolyVertexInfos[polygon].numVertexs_XXX - 1)
						{
							SetVertexMeshVerticesIndexInfo(ref vertexMeshVerticesIndexInfo, count) ;
							vertexIndexMap[count] = vertex ;
							attachingGroupIndexMap[count] = vertexAttachingGroupIndex;
							uvVertexIndexMap[count] = uvCount;
						
							if (vpos == 1)
							{								
								// Position 1 belongs only to triangle 0.
								Vector3			normal = BasePolygon.ComputeFaceNormal(this, polygon, 0);									

								if (buildMeshInVertexColor == false)
								{
									if (meshTextured == true)
									{
										vertsPositionNormalTextured[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormalTextured[count].Normal = normal ;
										vertsPositionNormalTextured[count].Tu = vag.u ;
										vertsPositionNormalTextured[count].Tv = vag.v ;
										
										if (vertsPositionNormalTextured2 != null)
										{							
											vertsPositionNormalTextured2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
											vertsPositionNormalTextured2[count].Normal = vertexSmoothGroupNormal ;
											vertsPositionNormalTextured2[count].Tu = vag.u ;
											vertsPositionNormalTextured2[count].Tv = vag.v ;
										}
									}
									else
									{
										vertsPositionNormal[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormal[count].Normal = normal ;
										
										if (vertsPositionNormal2 != null)
										{							
											vertsPositionNormal2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
											vertsPositionNormal2[count].Normal = vertexSmoothGroupNormal ;
										}
									}
								}
								else
								{
									if (meshTextured == true)
									{
										vertsPositionNormalColoredTextured[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX) ;
										vertsPositionNormalColoredTextured[count].SetNormal(normal) ;
										vertsPositionNormalColoredTextured[count].Color = vertexColor ;
										vertsPositionNormalColoredTextured[count].Tu = vag.u ;
										vertsPositionNormalColoredTextured[count].Tv = vag.v ;

										if (vertsPositionNormalColoredTextured2 != null)
										{							
											vertsPositionNormalColoredTextured2[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX) ;
											vertsPositionNormalColoredTextured2[count].SetNormal(vertexSmoothGroupNormal) ;
											vertsPositionNormalColoredTextured2[count].Color = vertexColor ;
											vertsPositionNormalColoredTextured2[count].Tu = vag.u ;
											vertsPositionNormalColoredTextured2[count].Tv = vag.v ;
										}
									}
									else
									{
										vertsPositionNormalColored[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormalColored[count].Normal = normal ;
										vertsPositionNormalColored[count].Color = vertexColor ;

										if (vertsPositionNormalColored2 != null)
										{							
											vertsPositionNormalColored2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
											vertsPositionNormalColored2[count].Normal = vertexSmoothGroupNormal ;
											vertsPositionNormalColored2[count].Color = vertexColor ;
										}
									}
								}
							}
							else
							{
								// The last position belongs only to the last triangle, numVertexs
								// - 3.
								Vector3			normal = BasePolygon.ComputeFaceNormal(this, polygon, ar_PolyVertexInfos[polygon].numVertexs_XXX - 3);									
															
								if (buildMeshInVertexColor == false)
								{
									if (meshTextured == true)
									{
										vertsPositionNormalTextured[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormalTextured[count].Normal = normal ;
										vertsPositionNormalTextured[count].Tu = vag.u ;
										vertsPositionNormalTextured[count].Tv = vag.v ;
										
										if (vertsPositionNormalTextured2 != null)
										{							
											vertsPositionNormalTextured2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
											vertsPositionNormalTextured2[count].Normal = vertexSmoothGroupNormal ;
											vertsPositionNormalTextured2[count].Tu = vag.u ;
											vertsPositionNormalTextured2[count].Tv = vag.v ;
										}
									}
									else
									{
										vertsPositionNormal[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormal[count].Normal = normal ;
										
										if (vertsPositionNormal2 != null)
										{							
											vertsPositionNormal2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
											vertsPositionNormal2[count].Normal = vertexSmoothGroupNormal ;
										}
									}
								}
								else
								{
									if (meshTextured == true)
									{
										vertsPositionNormalColoredTextured[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX) ;
										vertsPositionNormalColoredTextured[count].SetNormal(normal) ;
										vertsPositionNormalColoredTextured[count].Color = vertexColor ;
										vertsPositionNormalColoredTextured[count].Tu = vag.u ;
										vertsPositionNormalColoredTextured[count].Tv = vag.v ;

										if (vertsPositionNormalColoredTextured2 != null)
										{							
											vertsPositionNormalColoredTextured2[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX) ;
											vertsPositionNormalColoredTextured2[count].SetNormal(vertexSmoothGroupNormal) ;
											vertsPositionNormalColoredTextured2[count].Color = vertexColor ;
											vertsPositionNormalColoredTextured2[count].Tu = vag.u ;
											vertsPositionNormalColoredTextured2[count].Tv = vag.v ;
										}
									}
									else
									{
										vertsPositionNormalColored[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormalColored[count].Normal = normal ;
										vertsPositionNormalColored[count].Color = vertexColor ;

										if (vertsPositionNormalColored2 != null)
										{							
											vertsPositionNormalColored2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
											vertsPositionNormalColored2[count].Normal = vertexSmoothGroupNormal ;
											vertsPositionNormalColored2[count].Color = vertexColor ;
										}
									}
								}
							}
							
							count++ ;
						}
						else
						{
							// Any other position p lies in exactly two fan triangles, p - 2 and p
							// - 1. With 5 corners, position 3 emits two vertices with the normals
							// of triangles 1 and 2.
							for (int lp1 = 0; lp1 < 2 ; lp1++)
							{
								SetVertexMeshVerticesIndexInfo(ref vertexMeshVerticesIndexInfo, count) ;
								vertexIndexMap[count] = vertex ;
								attachingGroupIndexMap[count] = vertexAttachingGroupIndex;
								uvVertexIndexMap[count] = uvCount;
								
								// Gives triangle vpos - 2 on the first pass and vpos - 1 on the
								// second.
								Vector3			normal = BasePolygon.ComputeFaceNormal(this, polygon, (vpos - 2) + lp1);									

								if (buildMeshInVertexColor == false)
								{
									if (meshTextured == true)
									{
										vertsPositionNormalTextured[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormalTextured[count].Normal = normal ;
										vertsPositionNormalTextured[count].Tu = vag.u ;
										vertsPositionNormalTextured[count].Tv = vag.v ;
										
										if (vertsPositionNormalTextured2 != null)
										{							
											vertsPositionNormalTextured2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
											vertsPositionNormalTextured2[count].Normal = vertexSmoothGroupNormal ;
											vertsPositionNormalTextured2[count].Tu = vag.u ;
											vertsPositionNormalTextured2[count].Tv = vag.v ;
										}
									}
									else
									{
										vertsPositionNormal[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormal[count].Normal = normal ;
										
										if (vertsPositionNormal2 != null)
										{							
											vertsPositionNormal2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
											vertsPositionNormal2[count].Normal = vertexSmoothGroupNormal ;
										}
									}
								}
								else
								{
									if (meshTextured == true)
									{
										vertsPositionNormalColoredTextured[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX) ;
										vertsPositionNormalColoredTextured[count].SetNormal(normal) ;
										vertsPositionNormalColoredTextured[count].Color = vertexColor ;
										vertsPositionNormalColoredTextured[count].Tu = vag.u ;
										vertsPositionNormalColoredTextured[count].Tv = vag.v ;

										if (vertsPositionNormalColoredTextured2 != null)
										{							
											vertsPositionNormalColoredTextured2[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX) ;
											vertsPositionNormalColoredTextured2[count].SetNormal(vertexSmoothGroupNormal) ;
											vertsPositionNormalColoredTextured2[count].Color = vertexColor ;
											vertsPositionNormalColoredTextured2[count].Tu = vag.u ;
											vertsPositionNormalColoredTextured2[count].Tv = vag.v ;
										}
									}
									else
									{
										vertsPositionNormalColored[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
										vertsPositionNormalColored[count].Normal = normal ;
										vertsPositionNormalColored[count].Color = vertexColor ;

										if (vertsPositionNormalColored2 != null)
										{							
											vertsPositionNormalColored2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX ;
											vertsPositionNormalColored2[count].Normal = vertexSmoothGroupNormal ;
											vertsPositionNormalColored2[count].Color = vertexColor ;
										}
									}
								}
								
								count++ ;
							}
						}
					}
				}
			}
		}		
		
		/// <summary>
		/// Appends a mesh-vertex index to the per-vertex list: the first eight go into the inline
		/// fields meshVerticesIndex0 to 7 and later ones go into meshVerticesIndicesExtended.
		/// numMeshVerts is both the current length and the slot to write, and it rises by one on
		/// every call.
		/// </summary>
		private void SetVertexMeshVerticesIndexInfo(ref VertexMeshVerticesIndexInfo vertexMeshVerticesIndexInfo, int index)
		{
			switch(vertexMeshVerticesIndexInfo.numMeshVerts)
			{
			case 0:
				vertexMeshVerticesIndexInfo.meshVerticesIndex0 = index ;
				break ;
				
			case 1:
				vertexMeshVerticesIndexInfo.meshVerticesIndex1 = index ;
				break ;
				
			case 2:
				vertexMeshVerticesIndexInfo.meshVerticesIndex2 = index ;
				break ;
				
			case 3:
				vertexMeshVerticesIndexInfo.meshVerticesIndex3 = index ;
				break ;
				
			case 4:
				vertexMeshVerticesIndexInfo.meshVerticesIndex4 = index ;
				break ;
				
			case 5:
				vertexMeshVerticesIndexInfo.meshVerticesIndex5 = index ;
				break ;
				
			case 6:
				vertexMeshVerticesIndexInfo.meshVerticesIndex6 = index ;
				break ;
				
			case 7:
				vertexMeshVerticesIndexInfo.meshVerticesIndex7 = index ;
				break ;
				
			// From the ninth entry on, the extended array is replaced by one exactly one element
			// longer and the old entries are copied over, so after the increment it holds
			// numMeshVerts - 8 entries. Example: at numMeshVerts 9 a two-element array is made,
			// element 0 is copied, and the index goes into element 1.
			default:
				if (vertexMeshVerticesIndexInfo.meshVerticesIndicesExtended == null)
				{
					vertexMeshVerticesIndexInfo.meshVerticesIndicesExtended = new int[vertexMeshVerticesIndexInfo.numMeshVerts + 1 - 8] ;
				}
				else
				{					
					int[]		extendedIndices = new int[vertexMeshVerticesIndexInfo.numMeshVerts + 1 - 8] ;
					
					for (int lp = 0; lp < vertexMeshVerticesIndexInfo.meshVerticesIndicesExtended.Length; lp++)
					{
						extendedIndices[lp] = vertexMeshVerticesIndexInfo.meshVerticesIndicesExtended[lp] ;
					}
					
					vertexMeshVerticesIndexInfo.meshVerticesIndicesExtended = extendedIndices ;
				}
				
				// numMeshVerts - 8 is the last element of the array just sized.
				vertexMeshVerticesIndexInfo.meshVerticesIndicesExtended[vertexMeshVerticesIndexInfo.numMeshVerts - 8] = index ;
				break ;
			}
			
			vertexMeshVerticesIndexInfo.numMeshVerts++ ;
		}	
		
		private void SetTriFace_VertexEdgeIndexData()
		{
		}
		
		/// <summary>
		/// Rebuilds the rendered mesh from the component's current data. The three Embree flags and
		/// embreeBreak are raised before any check, so they are set even when nothing is built
		/// because the holder is not a mesh object or the frame or mesh container is missing.
		/// </summary>
		public void UpdateMesh(AbstractGraphicWindow graphicWindow)
		{
			meshUpdated_Embree_Poly = true ;
			meshUpdated_Embree_Edge = true ;
			meshUpdated_Embree_Vertex = true ;

			// embreeBreak is static on AbstractGraphicWindow, so setting it changes state shared
			// across all windows, not only the one passed in.
			AbstractGraphicWindow.embreeBreak = true ;
			
			TidyUpSubobjectArrays() ;

			SetTriFace_VertexEdgeIndexData() ;
			
			if (characterHolder.isMeshObject == true)
			{
				if (frame != null)
				{
					if (frame.MeshContainer != null)
					{
						System.Collections.ArrayList		normalSets = null ;
						
						// For base character holders, the current normals are captured before the
						// rebuild and re-applied at the end, so normals set on the old mesh carry
						// over to the new one.
						if (characterHolder != null && characterHolder.isBaseCharacterHolder == true)
						{
							normalSets = RetrieveNormals() ;
						}
						
						((MeshContainerDerived) frame.MeshContainer).component = baseMeshComponent ;
						
						// An exported component with no polygons loses its mesh container entirely
						// instead of getting an empty mesh.
						if (totalNumPolys == 0 && characterHolder.exporting)
						{
							frame.MeshContainer = null ;
						}
						else
						{
							// Skin frames are trimmed only when exporting with the trim option on,
							// and this happens before BuildMesh runs.
							if (characterHolder.exporting && characterHolder.trimSkinFramesOnExporting)
							{
								UpdateSkinFramesByVerticesForExport();
							}
						
							int[]           vertexOrder ;
							
							SlimDX.Direct3D9.Mesh			mesh = BuildMesh(graphicWindow, out vertexOrder) ;
							
							vertexOrder = null ;

							// The container's mesh is replaced or disposed here only when there is
							// no subdivision component.
							if (subdivisionComponent == null)
							{
								// When the exportingToXNew path produced no mesh, adjacency,
								// materials and skin info are cleared on the container, as long as
								// it still holds mesh data.
								if (characterHolder.exportingToXNew == true && mesh == null)
								{
									int[]			adjacency = null ;

									if (frame.MeshContainer.MeshData != null)
									{
										frame.MeshContainer.SetAdjacency(adjacency) ;
										
										frame.MeshContainer.SetMaterials(null) ;
										
										frame.MeshContainer.SkinInfo = null ;
									}
								}
								
								// In the exportingToXNew path, the newly built mesh replaces the
								// container's mesh; the previous mesh is disposed first.
								if (characterHolder.exportingToXNew == true)
								{					
									if (frame.MeshContainer.MeshData != null)
									{
										if (frame.MeshContainer.MeshData.Mesh != null)
										{                                   
											frame.MeshContainer.MeshData.Mesh.Dispose() ;
										}
									}

									frame.MeshContainer.MeshData = new SlimDX.Direct3D9.MeshData(mesh) ;
								}
								else
								{
									// In every other path, the built mesh is disposed here; when
									// exporting, the container's existing mesh is disposed as
									// well.
									if (characterHolder.exporting)
									{
										if (frame.MeshContainer.MeshData != null)
										{									
											if (frame.MeshContainer.MeshData.Mesh != null)
											{                                   
												frame.MeshContainer.MeshData.Mesh.Dispose() ;
											}
										}
									}
								
									if (mesh != null)
									{
										mesh.Dispose() ;
									}
								}
							}
						}
						
						// Re-applies the normals captured before the rebuild, onto the newly built
						// vertices.
						if (characterHolder != null && characterHolder.isBaseCharacterHolder == true)
						{
							ApplyNormals(normalSets) ;
						}
					}
				}
			}
		}

		/// <summary>
		/// Captures normals, rebuilds and re-applies them for any holder, not only base character
		/// holders. For base holders, UpdateMesh also does the same round trip internally.
		/// </summary>
		public void UpdateMeshWithCustomNormalsMaintained(AbstractGraphicWindow g)
		{
			System.Collections.ArrayList		normalSets = RetrieveNormals() ;
			
			UpdateMesh(g) ;
			
			ApplyNormals(normalSets) ;
		}
		
		/// <summary>
		/// Writes one normal into whichever vertex array the container holds, checking them in the
		/// order textured, plain, coloured-textured, coloured. Only the first non-null array is
		/// written, nothing happens if all are null, and meshVertIndex must lie inside that array.
		/// </summary>
		private void UpdateNormals(MeshContainerDerived mesh, int meshVertIndex, Vector3 normal)
		{
			if (mesh.vertsPositionNormalTextured != null)
			{
				mesh.vertsPositionNormalTextured[meshVertIndex].Normal = normal ;
			}
			else
			if (mesh.vertsPositionNormal != null)
			{
				mesh.vertsPositionNormal[meshVertIndex].Normal = normal ;
			}
			else
			if (mesh.vertsPositionNormalColoredTextured != null)
			{
				mesh.vertsPositionNormalColoredTextured[meshVertIndex].SetNormal(normal) ;
			}
			else
			if (mesh.vertsPositionNormalColored != null)
			{
				mesh.vertsPositionNormalColored[meshVertIndex].Normal = normal ;
			}
		}
		
		/// <summary>
		/// Marks which vertices and polygons the flag-driven normal update will revisit. A null or
		/// empty list changes nothing, and all flags keep their previous values.
		/// </summary>
		public void SetupVertexNormalUpdateFlags(System.Collections.ArrayList affectedVertices)
		{
			if (affectedVertices != null && affectedVertices.Count > 0)
			{				
				//We need to refresh all the vertexs...
				for (int lp = 0; lp < this.ar_VertexFlags.Length; lp++)
				{
					ar_VertexFlags[lp].normalUpdateFlag = false ;
				}
				
				for (int lp = 0; lp < this.ar_PolygonFlags.Length; lp++)
				{
					ar_PolygonFlags[lp].normalUpdateFlag = false ;
				}
			
				// Each affected vertex marks every polygon in its smooth groups and every vertex
				// of those polygons, so the ring of vertices around each affected vertex gets its
				// normal recomputed.
				foreach (BaseVertex v in affectedVertices)
				{
					ArrayList	polys = BaseVertex.GetAllPolysFromSmoothGroups(v) ;
				
					foreach (BasePolygon p in polys)
					{
						ar_PolygonFlags[p.polyIndexInArray].normalUpdateFlag = true ;
						
						BaseVertex[]	verts = BasePolygon.GetVertexArray(p) ;
						
						foreach (BaseVertex vert in verts)
						{
							ar_VertexFlags[vert.vertexIndexInArray].normalUpdateFlag = true ;
						}
					}
				}
				
				// This pass marks the polygons of every non-null vertex in the component, not only
				// the affected ones. Polygon flags end up set for each polygon reached from any
				// vertex, while vertex flags stay limited to the neighbourhood marked above.
				for (int lp = 0; lp < this.ar_Vertexs.Length; lp++)
				{
					if (ar_Vertexs[lp] != null)
					{
						ArrayList	polys = BaseVertex.GetAllPolysFromSmoothGroups(ar_Vertexs[lp]) ;
				
						foreach (BasePolygon p in polys)
						{
							ar_PolygonFlags[p.polyIndexInArray].normalUpdateFlag = true ;
						}
					}
				}
			}
		}

		
		/// <summary>
		/// Recomputes normals, then, when applyMeshNormals is set and there is no subdivision
		/// component, pushes them to the render vertices of each vertex whose normalUpdateFlag is
		/// set. SetupVertexNormalUpdateFlags chooses which vertices those are.
		/// </summary>
		public void UpdateNormals_Obselete(bool applyMeshNormals)
		{
			changeFlags.geometryTransformed = true ;
			
			ComputeNormals() ;
	
			if (applyMeshNormals == true && subdivisionComponent == null)
			{
				normalsModified = true ;
			
				// The sharp-edge setting is read once into a local, so every vertex, including
				// those handled on worker threads, uses the same style.
				bool		renderInSharpEdges = renderInSharpEdgesUsed ;
				
				if (ar_Vertexs.Length > 0)
				{
					if (AbstractGraphicWindow.MultiThreadingDisabled == true || ar_Vertexs.Length < 1)
					{
						for (int lp = 0; lp < ar_Vertexs.Length; lp++)
						{
							if (ar_VertexFlags[lp].normalUpdateFlag == true)
							{
								// count starts at 0 for each vertex and belongs to this iteration
								// only.
								int			count = 0 ;
						
								// Style precedence: soft edges win over sharp edges; the standard
								// style is used only when both are off; and with sharp edges the
								// static polygonBaseSharpEdgeRenderStyle switch picks
								// polygon-based over triangle-based output.
								if (renderInSharpEdges == false && characterHolder.renderInSoftEdges == false)
								{
									UpdateNormalStandard(lp, ref count) ;
								}
								else
								if (characterHolder.renderInSoftEdges == true)
								{
									UpdateNormalSoftEdgeStyle(lp, ref count) ;
								}
								else
								if (BaseCharacterHolder.polygonBaseSharpEdgeRenderStyle == true)
								{
									UpdateNormalPolygonBaseHardEdgeStyle(lp, ref count) ;
								}
								else
								{
									UpdateNormalTriangleBaseHardEdgeStyle(lp, ref count) ;
								}
							}
						}
					}
					else
					{
						// Partitioner.Create splits 0 to Length into contiguous ranges, each given
						// to one task as a tuple whose Item1 is inclusive and Item2 exclusive, so
						// vertices are batched instead of being scheduled one task each.
						Parallel.ForEach(Partitioner.Create(0, ar_Vertexs.Length), (range, loopState) =>
						{
							for (int lp = range.Item1; lp < range.Item2; lp++)
							{
								if (ar_VertexFlags[lp].normalUpdateFlag == true)
								{
									// Each iteration declares its own count, so no counter is
									// shared between threads.
									int			count = 0 ;
							
									if (renderInSharpEdges == false && characterHolder.renderInSoftEdges == false)
									{
										UpdateNormalStandard(lp, ref count) ;
									}
									else
									if (characterHolder.renderInSoftEdges == true)
									{
										UpdateNormalSoftEdgeStyle(lp, ref count) ;
									}
									else
									if (BaseCharacterHolder.polygonBaseSharpEdgeRenderStyle == true)
									{
										UpdateNormalPolygonBaseHardEdgeStyle(lp, ref count) ;
									}
									else
									{
										UpdateNormalTriangleBaseHardEdgeStyle(lp, ref count) ;
									}
								}
							}
						});
					}
				}
			}
		}	
		
		/// <summary>
		/// Uses the same style dispatch as the flag-driven update, but runs serially over every
		/// vertex and ignores normalUpdateFlag.
		/// </summary>
		public void UpdateVertexRenderNormals()
		{
			bool		renderInSharpEdges = renderInSharpEdgesUsed ;
			
			for (int lp = 0; lp < ar_Vertexs.Length; lp++)
			{
				int			count = 0 ;
				
				if (renderInSharpEdges == false && characterHolder.renderInSoftEdges == false)
				{
					UpdateNormalStandard(lp, ref count) ;
				}
				else
				if (characterHolder.renderInSoftEdges == true)
				{
					UpdateNormalSoftEdgeStyle(lp, ref count) ;
				}
				else
				if (BaseCharacterHolder.polygonBaseSharpEdgeRenderStyle == true)
				{
					UpdateNormalPolygonBaseHardEdgeStyle(lp, ref count) ;
				}
				else
				{
					UpdateNormalTriangleBaseHardEdgeStyle(lp, ref count) ;
				}
			}
		}
				
		/// <summary>
		/// Walks the vertex's attaching groups in order: group 0 is inline and group g above 0 is
		/// attachingGroupsExtended[g - 1]. The same count is passed through all groups, so it ends
		/// at the total each group advanced it by.
		/// </summary>
		private void UpdateNormalStandard(int vertex, ref int count)
		{
			for (int lp2 = 0; lp2 < ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; lp2++)
			{
				if (lp2 == 0)
				{
					UpdateNormalStandard(ref ar_VertexAttachingGroupInfos[vertex].attachingGroup0, vertex, ref count) ;
				}
				else
				{
					UpdateNormalStandard(ref ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[lp2 - 1], vertex, ref count) ;
				}
			}
		}
		
		private void UpdateNormalStandard(ref VertexAttachingGroup vag, int vertex, ref int count)
		{		
			// Zero smooth groups does nothing; otherwise smoothGroup0 comes first.
			switch (vag.numSmoothGroups)
			{			
			case 0:
				break ;
				
			case 1:
				UpdateNormalStandard(ref vag.smoothGroup0, vertex, ref count);
				break ;
				
			// With two or more groups, every element of smoothGroupsExtended is visited, so that
			// array's length, not numSmoothGroups, sets how many further groups are processed.
			default:
				UpdateNormalStandard(ref vag.smoothGroup0, vertex, ref count);
				for (int lp = 0; lp < vag.smoothGroupsExtended.Length; lp++)
				{
					UpdateNormalStandard(ref vag.smoothGroupsExtended[lp], vertex, ref count);
				}
				break ;
			}
		}
	}
}
