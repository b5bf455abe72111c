/*
 * Gives BaseExtrudeOp per-vertex soft-selection records, a weld record, a WeldUnit that walks
 * strips of quads away from an initial edge, and the ExtrudeGroup's soft-selection and
 * border-remap steps. BuildSoftSelection floods outward from the group's selected polygon vertices
 * across smooth-group polygons and stores each reached vertex's surface distance and owning group
 * in a shared array indexed by vertexIndexInArray. CollectSoftSelection and
 * ComputeOrientCenterBaseOnSoftSelection then read which entries this group owns. The flood steps
 * share the vertices' generalFlag, generalFlag1, generalFlag2 and generalFlag3 as scratch state,
 * so each pass resets them before use.
 */
using System;
using System.Collections;
using LanlaNor;
using SlimDX;
using Util=LanlaNor.AnimationDesign.Util;


namespace LanlaNor.AnimationDesign
{
	/*************************************************************************/
	public partial class BaseExtrudeOp:BaseModelingOperation
	{
		/*************************************Class VertexSoftSelectionInfo********************************************/	
		protected class VertexSoftSelectionInfo
		{
			public Vertex vert;
			/// <summary>
			/// Group that last claimed this vertex in BuildSoftSelection; the other soft-selection
			/// methods select vertices by comparing it with their own group.
			/// </summary>
			public ExtrudeGroup eg;
			/// <summary>
			/// Shortest surface distance found so far. BuildSoftSelection only overwrites it with a
			/// smaller value, so it must start above any reachable distance for the flood to claim
			/// anything.
			/// </summary>
			public float distToSource;

			public VertexSoftSelectionInfo(Vertex vert)
			{
				this.vert=vert;
			}
		}

		/*************************************Class WeldUnitRecord********************************************/	
		private class WeldUnitRecord
		{
			public Vector3 dirA1;
			public Vector3 dirA2;
			public Vector3 dirB1;
			public Vector3 dirB2;
			public float angleA;
			public float angleB;

			public WeldUnitRecord(Vector3 dirA1,Vector3 dirA2,Vector3 dirB1,Vector3 dirB2,float angleA,float angleB)
			{
				this.dirA1=dirA1;
				this.dirA2=dirA2;
				this.dirB1=dirB1;
				this.dirB2=dirB2;
				this.angleA=angleA;
				this.angleB=angleB;
			}

			/// <summary>
			/// Puts the four directions and the two angles, converted from radians to degrees, each
			/// followed by "\n\r".
			/// </summary>
			public string GetString()
			{
				return ""+dirA1.ToString()+"\n\r"
					+dirA2.ToString()+"\n\r"
					+dirB1.ToString()+"\n\r"
					+dirB2.ToString()+"\n\r"
					+Geometry.RadianToDegree(angleA).ToString()+"\n\r"
					+Geometry.RadianToDegree(angleB).ToString()+"\n\r";
			}
		}

		/*************************************Class WeldUnit********************************************/	
		private partial class WeldUnit
		{
			/// <summary>
			/// Its extrudedVertices decides which side-2 vertices become tagVertA and tagVertB in
			/// Grow.
			/// </summary>
			public ExtrudeGroup extrudeGroup;

			/// <summary>
			/// Parallel lists: entry i holds the i-th polygon walked on side 1 and the two ends of
			/// its far edge, the A entry being the end on vertA's side.
			/// </summary>
			public System.Collections.ArrayList polysSide1=new System.Collections.ArrayList();
			public System.Collections.ArrayList vertsASide1=new System.Collections.ArrayList();
			public System.Collections.ArrayList vertsBSide1=new System.Collections.ArrayList();

			/// <summary>
			/// Same layout as the side-1 lists, filled by the walk that starts across iniEdge.
			/// </summary>
			public System.Collections.ArrayList polysSide2=new System.Collections.ArrayList();
			public System.Collections.ArrayList vertsASide2=new System.Collections.ArrayList();
			public System.Collections.ArrayList vertsBSide2=new System.Collections.ArrayList();

			public Vertex vertA;
			public Vertex vertB;
			public Vector3 vertAPos;
			public Vector3 vertBPos;

			public Edge iniEdge;
			public Vertex iniEdgeVertA;
			public Vertex iniEdgeVertB;
			public Vector3 iniEdgeVertAPos;
			public Vector3 iniEdgeVertBPos;
			public bool iniEdgeVertAPosChanged;
			public bool iniEdgeVertBPosChanged;

			public Vertex iniVertA;
			public Vertex iniVertB;
			public Polygon iniPoly;
			public int segment;
			public Vector3 iniVertAPos;
			public Vector3 iniVertBPos;
			public Vector3 iniVertANormal;
			public Vector3 iniVertBNormal;
			public bool iniVertAPosChanged;
			public bool iniVertBPosChanged;

			public Edge edgeA;
			public Edge edgeB;
			public Vertex edgeAVertB;
			public Vertex edgeAVertC;
			public Vertex edgeBVertB;
			public Vertex edgeBVertC;
			public Vector3 edgeAVertBPos;
			public Vector3 edgeAVertCPos;
			public Vector3 edgeBVertBPos;
			public Vector3 edgeBVertCPos;
			public bool edgeAVertBPosChanged;
			public bool edgeBVertBPosChanged;

			public bool weldA;
			public bool weldB;
			public Vector3 weldAPos;
			public Vector3 weldBPos;
			private ReferenceVector3  weldToVertAPos;
			private ReferenceVector3  weldToVertBPos;
			/// <summary>
			/// Picks the longer displacement from the initial positions, with a tie going to B.
			/// Example: A moved by (3,0,0) and B by (0,1,0) give lengths 3 and 1, so A's vector is
			/// returned. Null only when neither target is set; each call builds a new
			/// ReferenceVector3.
			/// </summary>
			public ReferenceVector3  weldToDir
			{
				get
				{
					if(weldToVertAPos!=null && weldToVertBPos!=null)
					{
						Vector3 dirA=weldToVertAPos.v-iniVertAPos;
						Vector3 dirB=weldToVertBPos.v-iniVertBPos;
						if(dirA.Length()>dirB.Length())
							return new ReferenceVector3(dirA);
						else
							return new ReferenceVector3(dirB);
					}
					else if(weldToVertAPos!=null)
						return new ReferenceVector3(weldToVertAPos.v-iniVertAPos);
					else if(weldToVertBPos!=null)
						return new ReferenceVector3(weldToVertBPos.v-iniVertBPos);
					else
						return null;
				}
			}
			/// <summary>
			/// Displacement of A's weld target from iniVertAPos, recomputed on each read; null when
			/// no target is set.
			/// </summary>
			public ReferenceVector3  weldToDirA
			{
				get
				{
					if(weldToVertAPos!=null)
						return new ReferenceVector3(weldToVertAPos.v-iniVertAPos);
					else
						return null;
				}
			}
			public ReferenceVector3  weldToDirB
			{
				get
				{
					if(weldToVertBPos!=null)
						return new ReferenceVector3(weldToVertBPos.v-iniVertBPos);
					else
						return null;
				}
			}

			public Vertex tagVertA;
			public Vertex tagVertB;

			public Vertex tagResultVertA;
			public Vertex tagResultVertB;

			public Vertex checkVertA;
			public Vertex checkVertB;

			public Vector3 dirA2;
			public Vector3 dirB2;

			public WeldUnit(ExtrudeGroup extrudeGroup,Edge iniEdge,Vertex iniVertA,Vertex iniVertB,Polygon iniPoly,int segment,
				Vertex vertA,Vertex vertB,
				Edge edgeA,Edge edgeB)
			{
				this.extrudeGroup=extrudeGroup;

				this.iniEdge=iniEdge;
				this.iniVertA=iniVertA;
				this.iniVertB=iniVertB;
				this.iniPoly=iniPoly;
				this.segment=segment;
				this.vertA=vertA;
				this.vertB=vertB;
				this.edgeA=edgeA;
				this.edgeB=edgeB;

				// All four positions are read from iniVertA's or iniVertB's component array using
				// the given vertices' indices, so vertA and vertB must live in those same
				// components.
				this.iniVertAPos=iniVertA.component.ar_VertexGeometryInfos[iniVertA.vertexIndexInArray].vPos_XXX;
				this.iniVertBPos=iniVertB.component.ar_VertexGeometryInfos[iniVertB.vertexIndexInArray].vPos_XXX;
				this.vertAPos=iniVertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX;
				this.vertBPos=iniVertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX;
			}

			/// <summary>
			/// Side 1 starts in iniPoly. Side 2 starts in whichever of iniEdge's two polygons is
			/// not iniPoly. In both cases segment is the number of polygons to gather.
			/// </summary>
			public void Grow(bool side1,ArrayList polys)
			{
				if(side1)
					Grow(true,iniEdge,iniPoly,iniVertA,iniVertB,segment,polys);
				else
				{
					Polygon polyA=(Polygon)iniEdge.GetPolyA();
					Polygon polyB=(Polygon)iniEdge.GetPolyB();
					Polygon firstPoly=polyA!=iniPoly?polyA:polyB;

					Grow(false,iniEdge,firstPoly,iniVertA,iniVertB,segment,polys);
				}
			}

			/// <summary>
			/// Walks across quads: finds the edge opposite the entry edge, orders its ends to match
			/// vertA and vertB, records them, then recurses into the polygon beyond that edge. The
			/// walk stops at a selected polygon, at a polygon with no opposite edge, at a missing
			/// neighbour, or once length polygons are gathered on this side.
			/// </summary>
			private void Grow(bool side1,Edge edge,Polygon poly,Vertex vertA,Vertex vertB,int length,ArrayList polys)
			{
				if(poly.selected)
					return;

				Edge oppositeEdge=Util.GetQuadPolygonCrossOppositeEge(edge,poly);
				if(oppositeEdge==null)
					return;

				Vertex vert1=(Vertex)oppositeEdge.GetVertA();
				Vertex vert2=(Vertex)oppositeEdge.GetVertB();
				Vertex vert3=null;
				Vertex vert4=null;
				// A side edge of poly at vert1 that touches vertA puts vert1 on A's side.
				// Otherwise vert2 is, so vert3 always continues the A line and vert4 the B line.
				foreach(Edge ed in vert1.GetEdgeArray())
				{
					if(ed==oppositeEdge)
						continue;

					if(ed.GetPolyA()==poly || ed.GetPolyB()==poly)
					{
						if(ed.GetVertA()==vertA || ed.GetVertB()==vertA)
						{
							vert3=vert1;
							vert4=vert2;
						}
						else
						{
							vert3=vert2;
							vert4=vert1;
						}
					}
				}
				// No side edge of poly at vert1 was found, so the ends cannot be matched and the
				// walk ends here.
				if(vert3==null || vert4==null)
					return;

				bool finish=false;
				if(side1)
				{
					// Only side-1 polygons are reported to the caller's list.
					polys.Add(poly);

					polysSide1.Add(poly);
					vertsASide1.Add(vert3);
					vertsBSide1.Add(vert4);
					
					// The count starts at 1 after the first add, so a length of 0 never matches
					// and the walk runs until a stop condition ends it.
					finish=polysSide1.Count==length;
				}
				else
				{
					polysSide2.Add(poly);
					vertsASide2.Add(vert3);
					vertsBSide2.Add(vert4);
					// Later matches overwrite earlier ones, so the tags hold the farthest extruded
					// vertices found along side 2.
					if(extrudeGroup.extrudedVertices.Contains(vert3))
						tagVertA=vert3;
					if(extrudeGroup.extrudedVertices.Contains(vert4))
						tagVertB=vert4;

					finish=polysSide2.Count==length;
				}
				if(!finish)
				{
					// The next polygon is the one across oppositeEdge that is not poly; recursion
					// depth grows by one per polygon walked.
					Polygon  nextP=(Polygon)oppositeEdge.GetPolyA()!=poly?(Polygon)oppositeEdge.GetPolyA():(Polygon)oppositeEdge.GetPolyB();
					if(nextP!=null)
						Grow(side1,oppositeEdge,nextP,vert3,vert4,length,polys);
				}
			}

			public void Test()
			{
			}
		}

		/************************ExtrudeGroup*******************************/
		protected partial class ExtrudeGroup
		{
			/// <summary>
			/// Multi-source flood over the component. Sources are the unique vertices of the
			/// group's selected polygons, at distance 0 with no owner. Each round expands the
			/// frontier (generalFlag1), and generalFlag2 removes duplicate neighbours seen through
			/// shared polygons. A neighbour still open (generalFlag) with nonzero weight gets edge
			/// length plus the frontier vertex's distance if that is smaller than its stored
			/// distance. Updated vertices (generalFlag3) form the next frontier and are closed. The
			/// loop ends when a round changes nothing.
			/// </summary>
			public void BuildSoftSelection(VertexSoftSelectionInfo[] vertexSoftSelectionInfos)
			{
				if(!extrudeUnit.baseExtrudeOp.modelDesigner.SoftSelectionEnabled)
					return;

				Component component=extrudeUnit.component;
				BaseVertex[] bvers=component.ar_Vertexs;				
				// Marks every selection vertex; the next loop clears each mark on first sight, so
				// num counts each vertex once even when polygons share it.
				foreach(Polygon poly in this.polygonSelectionGroup.polys)
				{
					foreach(BaseVertex ver in poly.GetVertexArray())
						((Vertex)ver).generalFlag=true;
				}		
				int num=0;
				foreach(Polygon poly in this.polygonSelectionGroup.polys)
				{
					foreach(Vertex ver in poly.GetVertexArray())
					{
						if(ver.generalFlag)
						{
							ver.generalFlag=false;
							num++;
						}
					}
				}
				Vertex[] edgeVertsAlone=new Vertex[num];
				// Same marking repeated because the count pass cleared the flags; this pass fills
				// the array in the same order.
				foreach(Polygon poly in this.polygonSelectionGroup.polys)
				{
					foreach(BaseVertex ver in poly.GetVertexArray())
						((Vertex)ver).generalFlag=true;
				}
				num=0;
				foreach(Polygon poly in this.polygonSelectionGroup.polys)
				{
					foreach(Vertex ver in poly.GetVertexArray())
					{
						if(ver.generalFlag)
						{
							ver.generalFlag=false;
							edgeVertsAlone[num]=ver;
							num++;
						}
					}
				}

				// Opens every vertex for updates and clears the frontier before only the sources
				// are put into it.
				foreach(BaseVertex bver in bvers)
				{
					Vertex ver=(Vertex)bver;
					ver.generalFlag=true;
					ver.generalFlag1=false;
				}

				foreach(Vertex edgeVert in edgeVertsAlone)
				{
					// Sources keep eg null, so no group claims them and later per-group passes
					// skip them.
					component.ar_VertexModelingAidInfos[edgeVert.vertexIndexInArray].surfaceSofltSelectionDistance=0;
					vertexSoftSelectionInfos[edgeVert.vertexIndexInArray].distToSource=0;
					vertexSoftSelectionInfos[edgeVert.vertexIndexInArray].eg=null;
					edgeVert.generalFlag=false;
					edgeVert.generalFlag1=true;
				}


				while(true)
				{
					bool found=false;

					foreach(BaseVertex bver in bvers)
						((Vertex)bver).generalFlag3=false;

					foreach(Vertex ver in bvers)
					{
						if(ver.generalFlag1)
						{
							ver.generalFlag1=false;

							ArrayList surfacePolys=BaseVertex.GetAllPolysFromSmoothGroups(ver);
							foreach(Polygon poly in surfacePolys)
							{
								foreach(BaseVertex bv in poly.GetVertexArray())
									((Vertex)bv).generalFlag2=true;
							}
							ver.generalFlag2=false;

							foreach(Polygon poly in surfacePolys)
							{
								foreach(Vertex ver1 in poly.GetVertexArray())
								{
									if(ver1.generalFlag2)
									{
										ver1.generalFlag2=false;
										if(ver1.generalFlag &&ver1.weight!=0)
										{
											VertexSoftSelectionInfo vssi=vertexSoftSelectionInfos[ver1.vertexIndexInArray];

											// Example: a neighbour 2 units from a frontier vertex
											// whose surface distance is 1.5 gets 3.5, and only if
											// its stored distance is above 3.5.
											float len=(ver1.component.ar_VertexGeometryInfos[ver1.vertexIndexInArray].vPos_XXX-ver.component.ar_VertexGeometryInfos[ver.vertexIndexInArray].vPos_XXX).Length()
												+component.ar_VertexModelingAidInfos[ver.vertexIndexInArray].surfaceSofltSelectionDistance;
											if(vssi.distToSource>len)
											{
								
												component.ar_VertexModelingAidInfos[ver1.vertexIndexInArray].surfaceSofltSelectionDistance=len;
												vssi.distToSource=len;
												// Distances are shared across groups, so a vertex
												// claimed by an earlier group moves to this one when
												// this group reaches it by a shorter path.
												vssi.eg=this;
												
												ver1.generalFlag3=true;
												found=true;
											}
										}
									}
								}
							}
						}
					}
					if(!found)
						break;

					// A vertex is closed in the round it is first updated, so its distance is
					// fixed from then on, even if a later round could reach it by a shorter path.
					foreach(Vertex ver in bvers)
					{
						if(ver.generalFlag3)
						{
							ver.generalFlag1=true;
							ver.generalFlag=false;
						}
					}
				}
			}

			/// <summary>
			/// Gathers the vertices this group claimed, with their current positions and average
			/// normals. Both passes apply the same filter, one to size the arrays and one to fill
			/// them, and they must stay identical or the fill pass overruns or leaves null slots.
			/// </summary>
			public void CollectSoftSelection(VertexSoftSelectionInfo[] vertexSoftSelectionInfos)
			{
				if(!extrudeUnit.baseExtrudeOp.modelDesigner.SoftSelectionEnabled)
					return;

				int num=0;
				foreach(VertexSoftSelectionInfo vssi in vertexSoftSelectionInfos)
				{
					if(vssi.eg==this)
					{
						// With symmetry on and an axis set, unpaired and center vertices are
						// always kept. Positive-side vertices are kept only if this unit selected
						// a positive polygon, and the others only if it did not.
						if(extrudeUnit.baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && extrudeUnit.component.symmetryAxis>-1)
						{
							if(vssi.vert.component.ar_VertexSymmetryInfos[vssi.vert.vertexIndexInArray].symmetryNone ||
								vssi.vert.component.ar_VertexSymmetryInfos[vssi.vert.vertexIndexInArray].symmetryCenter )
							{
								num++;
							}
							else
							{
								if(vssi.vert.component.ar_VertexSymmetryInfos[vssi.vert.vertexIndexInArray].symmetryPositive)
								{
									if(extrudeUnit.hasSelectedPositivePoly)
										num++;
								}
								else
								{
									if(!extrudeUnit.hasSelectedPositivePoly)
										num++;
								}
							}

						}
						else
							num++;
					}
				}

				this.additionalVerts=new Vertex[num];
				this.aditionalVertOriginalPositions=new Vector3[num];
				this.aditionalVertNormalDirs=new Vector3[num];
				num=0;
				foreach(VertexSoftSelectionInfo vssi in vertexSoftSelectionInfos)
				{
					if(vssi.eg==this)
					{
						if(extrudeUnit.baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && extrudeUnit.component.symmetryAxis>-1)
						{
							if(vssi.vert.component.ar_VertexSymmetryInfos[vssi.vert.vertexIndexInArray].symmetryNone ||
								vssi.vert.component.ar_VertexSymmetryInfos[vssi.vert.vertexIndexInArray].symmetryCenter )
							{
								this.additionalVerts[num]=vssi.vert;
								this.aditionalVertOriginalPositions[num]=vssi.vert.component.ar_VertexGeometryInfos[vssi.vert.vertexIndexInArray].vPos_XXX;
								num++;
							}
							else
							{
								if(vssi.vert.component.ar_VertexSymmetryInfos[vssi.vert.vertexIndexInArray].symmetryPositive)
								{
									if(extrudeUnit.hasSelectedPositivePoly)
									{
										this.additionalVerts[num]=vssi.vert;
										this.aditionalVertOriginalPositions[num]=vssi.vert.component.ar_VertexGeometryInfos[vssi.vert.vertexIndexInArray].vPos_XXX;
										num++;
									}
								}
								else
								{
									if(!extrudeUnit.hasSelectedPositivePoly)
									{
										this.additionalVerts[num]=vssi.vert;
										this.aditionalVertOriginalPositions[num]=vssi.vert.component.ar_VertexGeometryInfos[vssi.vert.vertexIndexInArray].vPos_XXX;
										num++;
									}
								}
							}

						}
						else
						{
							this.additionalVerts[num]=vssi.vert;
							this.aditionalVertOriginalPositions[num]=vssi.vert.component.ar_VertexGeometryInfos[vssi.vert.vertexIndexInArray].vPos_XXX;
							num++;
						}
					}
				}
				// Normals are computed after the fill so each index lines up with additionalVerts.
				for(int i=0;i<this.aditionalVertNormalDirs.Length;i++)
					this.aditionalVertNormalDirs[i]=BaseVertex.GetAverageNormal(this.additionalVerts[i], false);
			}

			/// <summary>
			/// Repeats the source seeding and flood of BuildSoftSelection, but advances only into
			/// vertices this group owns, without touching distances. A claimed frontier vertex with
			/// no new claimed neighbour is an outer edge of the region and goes into
			/// releasePointList. The orient center becomes the average of those vertices' positions
			/// and is left unchanged when there are none.
			/// </summary>
			public void ComputeOrientCenterBaseOnSoftSelection(VertexSoftSelectionInfo[] vertexSoftSelectionInfos)
			{
				if (!extrudeUnit.baseExtrudeOp.modelDesigner.SoftSelectionEnabled)
					return;

				Component component = extrudeUnit.component;
				BaseVertex[] bvers = component.ar_Vertexs;

				foreach (Polygon poly in this.polygonSelectionGroup.polys)
				{
					foreach (BaseVertex bv in poly.GetVertexArray())
						((Vertex)bv).generalFlag = true;
				}


				int num = 0;
				foreach (Polygon poly in this.polygonSelectionGroup.polys)
				{
					foreach (Vertex ver in poly.GetVertexArray())
					{
						if (ver.generalFlag)
						{
							ver.generalFlag = false;
							num++;
						}
					}
				}
				Vertex[] edgeVertsAlone = new Vertex[num];

				foreach (Polygon poly in this.polygonSelectionGroup.polys)
				{
					foreach (BaseVertex ver in poly.GetVertexArray())
						((Vertex)ver).generalFlag = true;
				}

				num = 0;
				foreach (Polygon poly in this.polygonSelectionGroup.polys)
				{
					foreach (Vertex ver in poly.GetVertexArray())
					{
						if (ver.generalFlag)
						{
							ver.generalFlag = false;
							edgeVertsAlone[num] = ver;
							num++;
						}
					}
				}

				foreach (BaseVertex bver in bvers)
				{
					Vertex ver = (Vertex)bver;
					ver.generalFlag = true;
					ver.generalFlag1 = false;
				}

				foreach (Vertex edgeVert in edgeVertsAlone)
				{
					component.ar_VertexModelingAidInfos[edgeVert.vertexIndexInArray].surfaceSofltSelectionDistance = 0;
					edgeVert.generalFlag = false;
					edgeVert.generalFlag1 = true;
				}

				ArrayList releasePointList = new ArrayList();
				while (true)
				{
					bool found = false;

					foreach (BaseVertex bver in bvers)
						((Vertex)bver).generalFlag3 = false;

					foreach (Vertex ver in bvers)
					{
						if (ver.generalFlag1)
						{
							ver.generalFlag1 = false;

							ArrayList surfacePolys = BaseVertex.GetAllPolysFromSmoothGroups(ver);
							foreach (Polygon poly in surfacePolys)
							{
								foreach (BaseVertex bv in poly.GetVertexArray())
									((Vertex)bv).generalFlag2 = true;
							}
							ver.generalFlag2 = false;

							// Set when at least one open, claimed neighbour was reached from ver;
							// if none was, ver is a boundary of the claimed region.
							bool hasEmpty = false;
							foreach (Polygon poly in surfacePolys)
							{
								foreach (Vertex ver1 in poly.GetVertexArray())
								{
									if (ver1.generalFlag2)
									{
										ver1.generalFlag2 = false;
										if (ver1.generalFlag && ver1.weight!=0 )
										{
											if (((VertexSoftSelectionInfo)vertexSoftSelectionInfos[ver1.vertexIndexInArray]).eg == this)
											{
												ver1.generalFlag3 = true;
												found = true;
												hasEmpty = true;
											}
											
										}
									}
								}
							}
							// Sources have eg null after BuildSoftSelection, so a source with no
							// claimed neighbour is not added.
							if (!hasEmpty && ((VertexSoftSelectionInfo)vertexSoftSelectionInfos[ver.vertexIndexInArray]).eg==this)
							{
								releasePointList.Add(ver);
							}
						}
					}

					if (!found)
						break;

					foreach (Vertex ver in bvers)
					{
						if (ver.generalFlag3)
						{
							ver.generalFlag1 = true;
							ver.generalFlag = false;
						}
					}
				}
				if (releasePointList.Count > 0)
				{
					Vector3 pos = Vector3.Zero;

					foreach (Vertex ver in releasePointList)
					{
						pos += ver.component.ar_VertexGeometryInfos[ver.vertexIndexInArray].vPos_XXX;
					}

					// Example: release points (0,0,0) and (2,4,0) give a center of (1,2,0).
					pos *= 1 / (float)releasePointList.Count;
					this.refOrientCenter = new ReferenceVector3(pos);
				}
			}


			internal void RetrieveAffectedPolys(ArrayList polys)
			{
				// Appends without removing duplicates, and does nothing when includedPolys is
				// null.
				if(this.includedPolys!=null)
				{
					foreach(Polygon p in includedPolys)
						polys.Add(p);
				}
			}

			internal bool RestoredSnappedGeo()
			{
				return false;
			}

			/// <summary>
			/// Records the first selected smooth-group polygon around the vertex and the vertex's
			/// slot in that polygon's vertex array. Only that first selected polygon is searched;
			/// poly stays null when none is selected, and the slot stays 0 when the vertex is not
			/// found in it.
			/// </summary>
			public class VertexPolygConnectInfo
			{
				public Vertex vert;
				public Polygon poly;
				public int vertIndexInPoly;
				
				public VertexPolygConnectInfo(Vertex vert)
				{
					this.vert=vert;

					foreach(Polygon p in vert.GetAllPolysFromSmoothGroups())
					{
						if(p.selected)
						{
							BaseVertex[] bvers=p.GetVertexArray();
							for(int i=0;i<bvers.Length;i++)
							{
								if(bvers[i]==vert)
								{
									this.poly=p;
									this.vertIndexInPoly=i;
									break;

								}
							}
							break;
						}
					}
				}
			}


			internal void RecordBorderVertexConnectInfo()
			{
			}

			/// <summary>
			/// Rebuilds borderVerts in the same order. A vertex no longer in the component is
			/// replaced by whatever vertex now occupies its recorded slot in the recorded polygon.
			/// A vertex still present, or one with no recorded entry, is kept as is.
			/// </summary>
			public void RemapBorderVertexConnect()
			{
				ArrayList newBorderVerts=new ArrayList();
				foreach(Vertex v in this.borderVerts)
				{
					Vertex newB=v;

					if(!v.ContainedInComponent())
					{
						if(this.tb_vertexPolygConnectInfos[v]!=null)
						{
							VertexPolygConnectInfo info=(VertexPolygConnectInfo)this.tb_vertexPolygConnectInfos[v];
							newB=(Vertex)info.poly.GetVertexArray()[info.vertIndexInPoly];
						}

					}
					newBorderVerts.Add(newB);
				}

				this.borderVerts=newBorderVerts;
			}

		}
		/*************************************************/	
	}
}
