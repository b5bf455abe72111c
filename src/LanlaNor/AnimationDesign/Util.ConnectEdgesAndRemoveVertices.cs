#define _SMOOTH_PTCLOUD__USE_EDGE_COLLAPSE_
using System;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using SlimDX;
using LanlaNor;
namespace LanlaNor.AnimationDesign
{
	public partial class Util
	{
		public static void CutPolygonAtOnePointFromVertex(Component component,Polygon poly,Vector3 vPos,float u,float v,Vertex vertexA,Vertex vertexB,Vertex vertexC,out Vertex createdVertex,out Edge createdEdge)
		{
			component.AllocateNewGeometryInMemory(1,2,2);

			// reorder vertex
			ReorderPolygonVertices(poly,vertexA);
						
			Vertex newVertex=new Vertex(component);
			component.AddVertexIntoComponent(newVertex);
			newVertex.component.ar_VertexGeometryInfos[newVertex.vertexIndexInArray].vPos_XXX=vPos;
			SetNewVertexSymmetryNatrue(newVertex,poly);

			Edge newEdgeA=new Edge(component);
			Edge newEdgeB=new Edge(component);

			component.AddEdgeIntoArray(newEdgeA);
			component.AddEdgeIntoArray(newEdgeB);
			BaseEdge.SetVertA(newEdgeA,vertexA);
			BaseEdge.SetVertB(newEdgeA,newVertex);				
			BaseEdge.SetVertA(newEdgeB,newVertex);
			BaseEdge.SetVertB(newEdgeB,vertexB);
			
			createdEdge=newEdgeA;
			
			BaseVertex.AddEdge(newVertex,newEdgeA);
			BaseVertex.AddEdge(newVertex,newEdgeB);
			BaseVertex.AddEdge(vertexA,newEdgeA);
			BaseVertex.AddEdge(vertexB,newEdgeB);

			Polygon polyA=new Polygon(component);	
			Polygon polyB=new Polygon(component);	

			component.AddPolyIntoArray(polyA);
			component.AddPolyIntoArray(polyB);

            if (poly.polygonGroupHolder != null && poly.polygonGroupHolder.groups != null && poly.polygonGroupHolder.groups.Count > 0)
            {
                polyA.polygonGroupHolder = new GeneralGroupHolder();
                foreach (object group in poly.polygonGroupHolder.groups)
                {
                    polyA.polygonGroupHolder.groups.Add(group);
                }

                polyB.polygonGroupHolder = new GeneralGroupHolder();
                foreach (object group in poly.polygonGroupHolder.groups)
                {
                    polyB.polygonGroupHolder.groups.Add(group);
                }
            }
	    
            polyA.isNonsymmetryPolygon = poly.isNonsymmetryPolygon;
            polyB.isNonsymmetryPolygon = poly.isNonsymmetryPolygon;

			BasePolygon.SetPolygonGroupHolder(polyA,poly.polygonGroupHolder);
			BasePolygon.SetPolygonGroupHolder(polyB,poly.polygonGroupHolder);

			ArrayList polyAVertices=new ArrayList();
			ArrayList polyBVertices=new ArrayList();
			ArrayList polyANotProcessed=new ArrayList();
			ArrayList polyBNotProcessed=new ArrayList();			
			ArrayList polyAEdges=new ArrayList();
			ArrayList polyBEdges=new ArrayList();

			bool isPolyAFilled=false;	
			BaseEdge[] oldEdges=BasePolygon.GetEdgeArray(poly);
			BaseVertex[] oldVertexs=BasePolygon.GetVertexArray(poly);

			for(int i=0;i<oldVertexs.Length; i++)
			{
				Vertex vrtx=(Vertex)oldVertexs[i];
				
				if (isPolyAFilled!=true)
				{
					polyAVertices.Add(vrtx);
					polyANotProcessed.Add(vrtx);		
					if (vrtx==vertexB)
					{
						polyAVertices.Add(newVertex);
						polyBVertices.Add(vertexA);
						polyBVertices.Add(newVertex);
						polyBVertices.Add(vertexB);
						BasePolygon.AddEdge(polyA,newEdgeB);
						BasePolygon.AddEdge(polyA,newEdgeA);	
						BasePolygon.AddEdge(polyB,newEdgeA);
						BasePolygon.AddEdge(polyB,newEdgeB);
						BasePolygon.AddEdge(polyB,oldEdges[i]);
						polyBEdges.Add(oldEdges[i]);
						isPolyAFilled=true;						
					}
					else
					{
						BasePolygon.AddEdge(polyA,oldEdges[i]);
						polyAEdges.Add(oldEdges[i]);
					}
				}
				else
				{					
					polyBVertices.Add(vrtx);
					polyBNotProcessed.Add(vrtx);
					BasePolygon.AddEdge(polyB,oldEdges[i]);	
					polyBEdges.Add(oldEdges[i]);
				}
			}
			
			BasePolygon.SetPolygonVertices(polyA,BaseVertex.Convert(polyAVertices));
			BasePolygon.SetPolygonVertices(polyB,BaseVertex.Convert(polyBVertices));
			polyA.smoothFlags|=(poly.smoothFlags);
			polyB.smoothFlags|=(poly.smoothFlags);
			// process for newVertex
			ArrayList polyAs=new ArrayList();
			polyAs.Add(polyA);
			polyAs.Add(polyB);
			BaseVertex.AssignSmoothGroupNew(newVertex,polyAs);
			ArrayList createdPolys=new ArrayList();
			createdPolys.Add(polyA);
			createdPolys.Add(polyB);
			BaseVertex.AddAttachingGroup(newVertex,createdPolys,u,v);
			BaseVertex.AssignAttachingSmoothGroup(newVertex);

			BaseEdge.SetPolyA(newEdgeA,polyA);									
			BaseEdge.SetPolyB(newEdgeA,polyB);									
			BaseEdge.SetPolyA(newEdgeB,polyA);									
			BaseEdge.SetPolyB(newEdgeB,polyB);									

			OptimizePolyTriangleFace(polyA);
			OptimizePolyTriangleFace(polyB);

			foreach(Vertex vert in polyANotProcessed)
			{
				if ((vert==vertexA)||(vert==vertexB))
				{
					Vertex.SplitPoly(vert,poly,polyA,polyB);
				}
				else
				{
					Vertex.ReplacePoly(vert,poly,polyA);
				}
			}
			foreach(Vertex vert in polyBNotProcessed)
			{
				if ((vert!=vertexA)&&(vert!=vertexB))
				{
					Vertex.ReplacePoly(vert,poly,polyB);
				}
			}
			foreach(Edge e in polyAEdges)
			{
				Edge.ReplacePoly(e,poly,polyA);
			}
			foreach(Edge e in polyBEdges)
			{
				Edge.ReplacePoly(e,poly,polyB);
			}

			// compute vertex skin info ...
			Component.ComputeVertexSkinWeightFromNeighbouringVertices((Vertex)newVertex,BaseVertex.Convert(oldVertexs),component);
			
			component.RemovePolyFromArray(poly);

			polyA.skinMaterial=poly.skinMaterial;
			polyB.skinMaterial=poly.skinMaterial;

			if (vertexC!=null)
			{
				Edge edge;
				Util.CreateAnEdgeBtwTwoVertices(component,newVertex,vertexC,out edge);
			}

			createdVertex=newVertex;
		}


		public static void CutPolygonAtOnePointFromEdge(Component component,Polygon poly,Vector3 vPos,float u,float v,Edge edge,float pos,Vertex vertexA,Vertex vertexB,out Vertex createdVertexEdge,out Vertex createdVertexPt,out Edge createdEdge)
		{
			Edge aaa,bbb;
			CutPolygonAtOnePointFromEdge(component,poly,vPos,u,v,edge,pos,vertexA,vertexB,out createdVertexEdge,out createdVertexPt,out createdEdge,out aaa,out bbb);
		}
		public static void CutPolygonAtOnePointFromEdge(Component component,Polygon poly,Vector3 vPos,float u,float v,Edge edge,float pos,Vertex vertexA,Vertex vertexB,out Vertex createdVertexEdge,out Vertex createdVertexPt,out Edge createdEdge,out Edge createdEdge1,out Edge createdEdge2)
		{
			InsertOneVertexOnAnEdge(component,edge,pos,true,out createdVertexEdge,out createdEdge1,out createdEdge2);
			CutPolygonAtOnePointFromVertex(component,poly,vPos,u,v,createdVertexEdge,vertexA,vertexB,out createdVertexPt,out createdEdge);
		}

		public static void GetPolygonCenterInfo(Polygon p,out Vector3 vPos,out float u,out float v)
		{
			vPos=BasePolygon.GetPolygonCenter(p);
			BaseVertex[] vertices=BasePolygon.GetVertexArray(p);
			u=0;
			v=0;
			int success=0;
			Component c=(Component)p.component;
			foreach(Vertex v1 in vertices)
			{
				ArrayList groups=VertexAttachingGroupInfo.GetAttachingGroups(ref c.ar_VertexAttachingGroupInfos[v1.vertexIndexInArray]);
				for(int i=0; i<groups.Count; i++)
				{
					VertexAttachingGroup group=(VertexAttachingGroup)groups[i];
					ArrayList polyList=VertexAttachingGroup.GetPolyList(c,ref c.ar_VertexSmoothGroupInfos[v1.vertexIndexInArray].smoothGroup0,ref group);
					if (polyList.Contains(p))
					{
						u+=group.u;
						v+=group.v;
						success++;
						break;
					}
				}
			}
			if(success>0)
			{
				u= u/(float)success;
				v= v/(float)success;
			}
		}

		public static bool IsTwoEdgesInSameFacingOrderInCommonPolygon(Edge edgeA,Edge edgeB)
		{
			Polygon commonPoly=null;
			if(BaseEdge.GetPolyA(edgeA)!=null)
			{
				if((BaseEdge.GetPolyA(edgeA)==BaseEdge.GetPolyA(edgeB))||
					(BaseEdge.GetPolyA(edgeA)==BaseEdge.GetPolyB(edgeB)))
				{
					commonPoly=(Polygon)BaseEdge.GetPolyA(edgeA);
				}
			}
			if (commonPoly==null&&BaseEdge.GetPolyB(edgeA)!=null)
			{
				if((BaseEdge.GetPolyB(edgeA)==BaseEdge.GetPolyA(edgeB))||
					(BaseEdge.GetPolyB(edgeA)==BaseEdge.GetPolyB(edgeB)))
				{
					commonPoly=(Polygon)BaseEdge.GetPolyB(edgeA);
				}
			}
			if (commonPoly!=null)
			{
				bool commonOrderA=Util.IsVertexOrderInversedInPoly((Vertex)BaseEdge.GetVertA(edgeA),(Vertex)BaseEdge.GetVertB(edgeA),commonPoly);														
				bool commonOrderB=Util.IsVertexOrderInversedInPoly((Vertex)BaseEdge.GetVertA(edgeB),(Vertex)BaseEdge.GetVertB(edgeB),commonPoly);														
				return commonOrderA==commonOrderB;
			}
			return false;
		}


		public static void ConnectEdges(bool selectionOnly,ArrayList edges,int numConnections,Hashtable triEdge_triVert_table,bool maintainCurvature,					
					out ArrayList createdEdges)
		{
			ConnectEdges(selectionOnly,edges,numConnections,triEdge_triVert_table,maintainCurvature,null,null,
				out createdEdges);

		}
		public static void ConnectEdges(bool selectionOnly,ArrayList edges,int numConnections,Hashtable triEdge_triVert_table,bool maintainCurvature,
			ArrayList insertSourceEdges,ArrayList arInsertedVerts,					
					out ArrayList createdEdges)
		{
			createdEdges=new ArrayList();
			
			if(edges==null||edges.Count<2)
				return;
			if(numConnections<1)
			{
				return;
			}
			
			Component c=(Component)((Edge)edges[0]).component;

			int numEdges=numConnections*edges.Count;
			int numEdgesInPt=(numConnections+1)*edges.Count+
				numConnections*(edges.Count+2);
			int numPolysInPt=(numConnections+1)*(edges.Count+2);

			c.AllocateNewGeometryInMemory(numEdges,numEdgesInPt,numPolysInPt);

			ArrayList srcEdgesSelected=new ArrayList();
			if(selectionOnly==true)
			{
				for(int i=0;i<edges.Count;i++)
				{
					Edge e=(Edge)edges[i];
					// a closed loop repeats its first edge at the end
					if(i==0||i!=edges.Count-1||(object)e!=edges[0])
					{
						if(triEdge_triVert_table!=null&&triEdge_triVert_table[e]!=null)
						{
							if(selectionOnly==false||e.selected==true)
							{
								if(srcEdgesSelected.Contains(e)==false)
									srcEdgesSelected.Add(e);
							}
						}
					}
				}
				for(int i=0;i<edges.Count-1;i++)
				{
					Edge e0=(Edge)edges[i];
					Edge e1=(Edge)edges[i+1];
					if(OnSamePolygon(e0,e1))
					{
						if(selectionOnly==false||(e0.selected==true&&e1.selected==true))
						{
							if(srcEdgesSelected.Contains(e0)==false)
								srcEdgesSelected.Add(e0);
							if(srcEdgesSelected.Contains(e1)==false)
								srcEdgesSelected.Add(e1);
						}
					}
				}
			}

			// evenly spaced positions along each edge
			int numSegments=numConnections+1;
			ArrayList insertPositions=new ArrayList();
			float step=1f/numSegments;
			for(int i=0;i<numSegments-1;i++)
			{
				insertPositions.Add((i+1)*step);
			}

			bool[] sameFacingOrders=new bool[edges.Count-1];
			for(int i=0;i<edges.Count-1;i++)
			{
				sameFacingOrders[i]=IsTwoEdgesInSameFacingOrderInCommonPolygon((Edge)edges[i],(Edge)edges[i+1]);
			}

			ArrayList[] insertedVertices=new ArrayList[edges.Count];
			for(int i=0;i<edges.Count;i++)
			{
				Edge e=(Edge)edges[i];
				if(i==edges.Count-1&&edges[0]==edges[edges.Count-1])
				{
					insertedVertices[edges.Count-1]=insertedVertices[0];
				}
				else if(selectionOnly==false||srcEdgesSelected.Contains(e))
				{
					ArrayList curvedPositions=null;
					if(maintainCurvature)
					{
						curvedPositions=ComputeCurvature(e,(Vertex)BaseEdge.GetVertA(e),(Vertex)BaseEdge.GetVertB(e),insertPositions);
					}
					ArrayList newVertices,newEdges;
					InsertVerticesOnAnEdge(c,e,insertPositions,true,out newVertices,out newEdges);
					if(curvedPositions!=null)
					{
						for(int j=0;j<curvedPositions.Count;j++)
						{
							Vertex nv=(Vertex)newVertices[j];
							nv.component.ar_VertexGeometryInfos[nv.vertexIndexInArray].vPos_XXX=(Vector3)curvedPositions[j];
						}
					}
					if(insertSourceEdges!=null)
					{
						insertSourceEdges.Add(e);
						arInsertedVerts.Add(newVertices);
					}
					if(triEdge_triVert_table!=null&&triEdge_triVert_table[e]!=null)
					{
						foreach(Vertex nv in newVertices)
						{
							Edge createdEdge;
							CreateAnEdgeBtwTwoVertices((Component)nv.component,nv,(Vertex)triEdge_triVert_table[e],out createdEdge);
							createdEdges.Add(createdEdge);
						}
					}
					insertedVertices[i]=newVertices;
				}
			}

			// connect the inserted vertices of neighbouring edges
			for(int i=0;i<edges.Count-1;i++)
			{
				Edge e0=(Edge)edges[i];
				Edge e1=(Edge)edges[i+1];
				if(selectionOnly==false||(srcEdgesSelected.Contains(e0)&&srcEdgesSelected.Contains(e1)))
				{
					ArrayList vertsA=insertedVertices[i];
					ArrayList vertsB=insertedVertices[i+1];
					if(sameFacingOrders[i])
					{
						ArrayList reversed=new ArrayList();
						for(int j=vertsA.Count-1;j>-1;j--)
						{
							reversed.Add(vertsA[j]);
						}
						vertsA=reversed;
					}
					for(int j=0;j<vertsA.Count;j++)
					{
						Vertex va=(Vertex)vertsA[j];
						Vertex vb=(Vertex)vertsB[j];
						if(OnSamePolygon(va,vb))
						{
							Edge createdEdge;
							CreateAnEdgeBtwTwoVertices(c,va,vb,out createdEdge);
							createdEdges.Add(createdEdge);
						}
					}
				}
			}
		}

		public static void AutoSmooth(Component c, ArrayList edgesIn) {
            ArrayList edges = new ArrayList();
            foreach (Edge e in edgesIn) {
                if (BaseEdge.ContainedInComponent(e)) {
                    edges.Add(e);
                    if (c.modelDesigner.IsSymmetryFlagOn && c.symmetryAxis > -1) {
                        BaseVertex v1 = BaseEdge.GetVertA(e);
                        BaseVertex v2 = BaseEdge.GetVertB(e);
                        bool symInfo1 = !c.ar_VertexSymmetryInfos[v1.vertexIndexInArray].symmetryNone && c.ar_VertexSymmetryInfos[v1.vertexIndexInArray].symmetryCenter;
                        bool symInfo2 = !c.ar_VertexSymmetryInfos[v2.vertexIndexInArray].symmetryNone && c.ar_VertexSymmetryInfos[v2.vertexIndexInArray].symmetryCenter;
                        if (symInfo1 != symInfo2) {
                            BaseEdge symE = BaseEdge.GetSymmetricalEdge(e);
                            if (symE != null) {
                                if (!edges.Contains(symE)) {
                                    edges.Add(symE);
                                }
                            }
                        }
                    }
                }
            }

            ArrayList edgesToSoften = new ArrayList();
            ArrayList edgesToHarden = new ArrayList();

            float radianHardThreshold = (float)Math.Cos(Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle));
            foreach (Edge e in edges) {
                if (BaseEdge.ContainedInComponent(e)) {
                    bool shouldHarden = false;
                    BasePolygon polyA = BaseEdge.GetPolyA(e);
                    BasePolygon polyB = BaseEdge.GetPolyB(e);
                    // if any of two polygons's larger normal angle between average normals of the two polys is larger than the (hardEdgeThreshold seekbar in setting panel), we will apply hard edge
                    if (c.characterHolder.isOrganicType == false) {
                        if (polyA != null && polyB != null) {
                            Vector3 normalA = BasePolygon.GetAverageNormal(polyA);
                            Vector3 normalB = BasePolygon.GetAverageNormal(polyB);
                            shouldHarden = Vector3.Dot(normalA, normalB) < radianHardThreshold;
                        }
                    }
                    if (shouldHarden == false) {
                        edgesToSoften.Add(e);
                    } else {
                        edgesToHarden.Add(e);
                    }
                }
            }
            if (edgesToHarden.Count > 0) {
                BaseComponent.HardenEdges(c, edgesToHarden);
            }
            if (edgesToSoften.Count > 0) {
                BaseComponent.SoftenEdges(c, edgesToSoften);
            }
        }
		/// <param name="polygonRemoveAllowed">if polygonRemoveAllowed, polygon can be removed totally while receiving vertex removing operation</param>
		public static bool RemoveVertices(Component c,ArrayList selectedVertices,bool polygonRemoveAllowed)
		{
			return RemoveVertices(c,selectedVertices,polygonRemoveAllowed,true);
		}
		/// <param name="polygonRemoveAllowed">if polygonRemoveAllowed, polygon can be removed totally while receiving vertex removing operation</param>
		public static bool RemoveVertices(Component c,ArrayList selectedVertices,bool polygonRemoveAllowed,bool checkResultPolygonShape)
		{
			// allocate memory
 			c.AllocateNewGeometryInMemory(0,selectedVertices.Count,selectedVertices.Count);

			// previous selected face will be unselected
			foreach(Polygon p in c.ar_Polys)
			{
				if(p!=null)
				{
					p.selected=false;
				}
			}

			bool polyRemoved=false;
			foreach(Vertex v in c.ar_Vertexs)
			{
				if(v!=null)
				{
					v.weight=0;
				}
			}
			foreach(Vertex v in selectedVertices)
			{
				v.weight=1;
			}

			// if we try to remove all vertex....just remove all polygon
			if(polygonRemoveAllowed&&selectedVertices.Count==c.totalNumVertexs)
			{
				polyRemoved=true;
				c.Clear(false);
				return polyRemoved;
			}
			else
			{
				while(true)
				{
#if _SMOOTH_PTCLOUD__USE_EDGE_COLLAPSE_
					if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
						break;
#endif
					ArrayList oneLineVertices=new ArrayList();
					ArrayList twoLineVertices=new ArrayList();
					ArrayList noLineVertices=new ArrayList();
					foreach(Vertex v in c.ar_Vertexs)
					{
						if (v!=null&&v.weight!=0)
						{
							
							if(!polygonRemoveAllowed&&checkResultPolygonShape)
							{
								// ensure that the angle of two edges of vertex is less than 180 (in countour of polygon set)

								bool shouldSkip=false;
								BaseEdge[] vertexEdges=BaseVertex.GetEdgeArray(v);
								foreach(Edge e in vertexEdges)
								{
									if(BaseEdge.GetPolyA(e)!=null&&BaseEdge.GetPolyB(e)!=null)
									{
										BaseVertex v1=BaseEdge.GetVertA(e)!=v?BaseEdge.GetVertA(e):BaseEdge.GetVertB(e);

										Edge edgeNb0=null;
										Edge edgeNb1=null;
										foreach(Edge eNb1 in BaseVertex.GetEdgeArray(v1))
										{
											if(eNb1!=e)
											{
												if(BaseEdge.GetPolyA(eNb1)==BaseEdge.GetPolyA(e)||
													BaseEdge.GetPolyB(eNb1)==BaseEdge.GetPolyA(e))
												{
													edgeNb0=eNb1;
												}
												if(BaseEdge.GetPolyA(eNb1)==BaseEdge.GetPolyB(e)||
													BaseEdge.GetPolyB(eNb1)==BaseEdge.GetPolyB(e))
												{
													edgeNb1=eNb1;
												}

											}
											if(edgeNb0!=null&&edgeNb1!=null)
											{
												break;
											}
										}
										if(edgeNb0!=edgeNb1&&edgeNb0!=null&&edgeNb1!=null)
										{
											BaseVertex v0=BaseEdge.GetVertA(edgeNb0)!=v1?BaseEdge.GetVertA(edgeNb0):BaseEdge.GetVertB(edgeNb0);
											BaseVertex vb1=BaseEdge.GetVertA(edgeNb1)!=v1?BaseEdge.GetVertA(edgeNb1):BaseEdge.GetVertB(edgeNb1);

											// check to see if the resulted shape is very bad
											BaseVertex center=v1;
											BaseVertex other=v;
											Vector3 d1=(v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX-center.component.ar_VertexGeometryInfos[center.vertexIndexInArray].vPos_XXX);
											Vector3 d1b=(vb1.component.ar_VertexGeometryInfos[vb1.vertexIndexInArray].vPos_XXX-center.component.ar_VertexGeometryInfos[center.vertexIndexInArray].vPos_XXX);
											Vector3 d=(other.component.ar_VertexGeometryInfos[other.vertexIndexInArray].vPos_XXX-center.component.ar_VertexGeometryInfos[center.vertexIndexInArray].vPos_XXX);
											float fAngle=My3DUtil.GetAngleBetweenTwoVectors(d1,d);
											float fAngle2=My3DUtil.GetAngleBetweenTwoVectors(d1b,d);
											if(fAngle+fAngle2>3.1730087f)
											{
												shouldSkip=true;
												break;
											}
												
										}
									}
								}
								// if this vertex is not applicable to remove, check next one
								if(shouldSkip)continue;
							}
							ArrayList edges=BaseVertex.GetOrderedEdges(v);
							// if vertex is in 2 side curve....remove vertex directly																											
							if(BaseVertex.NumVertexEdges(v)==2)
							{									
								twoLineVertices.Add(v);
							}
							// or if vertex is open vertex , remove them after...may cause the result of not smooth group if polygonRemoveAllowed==false
							else if(Vertex.IsOpenVertex(v))
							{
								oneLineVertices.Add(v);
							}
							else if(edges.Count==1)
							{
								// we should check if this vertex is containing too less (2 or less) polygon...if so, remove it one the same time of removing open vertex
								// else the less polygon vertex will be removed when all vertices in ar_vertexs that haven't been processed all goes zero
								if(polygonRemoveAllowed&&VertexHasTooManyClosedPolyGroup(v))
								{
									oneLineVertices.Add(v);
								}
								else
								{
									// else we should add it to no line vertex group in order to remove them at the same time of ending of ar_Vertex
									noLineVertices.Add(v);
								}
							}
						}
					}
					// remove vertex for closed face (more than 3 lines)																
					{
						bool removedOnCircle=false;
						// try to get rid of the vertices outside a circle first, if no one could be removed , then do the one that is in the circle
						if(oneLineVertices.Count>0)
						{																	
							ArrayList removedVerticesInOpenRun=new ArrayList();
							foreach(Vertex v in oneLineVertices)
							{
								//try to remove vertices at open edges
								if(!removedVerticesInOpenRun.Contains(v))
								{
									ArrayList removedVertices;
									if (RemoveOpenVertex(c,v,out removedVertices))
										removedOnCircle=true;
									if(removedVertices!=null)
									{
										foreach(Vertex vVic in removedVertices)
										{
											removedVerticesInOpenRun.Add(vVic);
										}
									}
								}
							}
						}
						// remove vertex with two edges
						if(removedOnCircle==false&&twoLineVertices.Count>0)
						{																	
							foreach(Vertex v in twoLineVertices)
							{
								ArrayList verticesCombining;
								if (RemoveVertexInBtwTwoEdges(c,v,polygonRemoveAllowed,out verticesCombining))
									removedOnCircle=true;
							}
						}
						// remove vertex that removal allows for none 2 vertice case
						if(removedOnCircle==false&&noLineVertices.Count>0)
						{																		
							foreach(Vertex v in noLineVertices)
							{
								if(BaseVertex.ContainedInComponent(v))
								{
									ArrayList verticesCombining;
									if (RemoveClosedVertex(c,v,polygonRemoveAllowed,out verticesCombining))
										removedOnCircle=true;																				
								}
							}
						}
						if(removedOnCircle==false)
						{
							break;
						}
						else
						{
							polyRemoved=true;																
						}
					}
				}
				return polyRemoved;
			}
		}

		public static bool RemoveEdges(bool removeOpenSingleLineVertices, Component component,bool deleteIsolatedVertices,bool removeClosedSingleLineVertices)
		{
			return RemoveEdges(component,true,deleteIsolatedVertices,removeClosedSingleLineVertices,removeOpenSingleLineVertices,false);
		}
		public static bool RemoveEdges( Component component,bool optimizePoly,bool deleteIsolatedVertices,bool removeSingleLineVertices)
		{
			return RemoveEdges(component,optimizePoly,deleteIsolatedVertices,removeSingleLineVertices,false);
		}
		public static bool RemoveEdges( Component component,bool optimizePoly,bool deleteIsolatedVertices,bool removeSingleLineVertices,
					bool keepPolySelectionStatus)
		{
			return RemoveEdges(component,optimizePoly,deleteIsolatedVertices,removeSingleLineVertices,removeSingleLineVertices,keepPolySelectionStatus);
		}

		public static bool RemoveEdges( Component component,bool optimizePoly, bool deleteIsolatedVertices, 
			bool removeClosedSingleLineVertices, bool removeOpenSingleLineVertices, bool keepPolySelectionStatus)
		{
			return RemoveEdges(component,optimizePoly,deleteIsolatedVertices,removeClosedSingleLineVertices,removeOpenSingleLineVertices,keepPolySelectionStatus,false);
		}
	}
}
