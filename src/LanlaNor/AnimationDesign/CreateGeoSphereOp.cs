/*
 * Builds geodesic sphere primitives in the model designer, both from the geosphere parameter panel
 * and from code, and lets the user reshape them with the mouse. The panel's controls hold the
 * radius, the subdivision level, the base solid and the placement options, and most members read
 * or write those controls directly. CreateComponent turns the settings into a triangle mesh
 * through CreateGeoSphereComponent, then for odd levels splits every edge into thirds, then runs
 * UVMapSphere, and finally sorts the faces into six static side lists shared with
 * CreateBasicObjectOp. The mouse handlers create the sphere by dragging out a radius, then change
 * its size or level by dragging on it. Clicking a side face switches SetSizeCore into moving that
 * side while the opposite side stays in place. Settings persist through DataSet tables, and
 * undo/redo carries the level and the radius.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Data;
using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public class CreateGeoSphereOp:CreateBasicObjectOp
	{
		/// <summary>
		/// Cached direction of each vertex of the created sphere, filled by CreateVerteDirs. Radius
		/// changes multiply these cached directions, so every rescale starts from the same
		/// directions rather than from the last positions.
		/// </summary>
		Vector3[] vertexDirs = null;

		/// <summary>
		/// Reports the opposite of the panel's organic checkbox, and the setter stores the opposite
		/// back, so a value that is written and then read comes back unchanged.
		/// </summary>
		protected override bool Organic
		{
			get
			{
				return !modelDesigner.mainForm.bodyModControl.geoSphereParamControl.cbxOrganic.Checked;
			}
			set
			{
				modelDesigner.mainForm.bodyModControl.geoSphereParamControl.cbxOrganic.Checked=!value;
			}
		}

		/// <summary>
		/// This override and the two read-only overrides after it forward directly to the
		/// same-named state of the geosphere parameter panel.
		/// </summary>
		protected override bool UsingSnapPtNormal
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.geoSphereParamControl. UsingSnapNormal;
			}
		}

		protected override bool DropToCreate
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.geoSphereParamControl.DropToCreate;
			}
		}

		public override bool TabControlFocused
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.geoSphereParamControl.TabControlFocused;
			}
		}

		/// <summary>
		/// Builds a triangle mesh component from a base-solid code and a segment count in three
		/// passes: vertices first, then edges shared by neighbouring triangles, then one polygon
		/// per triangle with smoothing and attaching groups. The returned material list has one
		/// entry, the default skin material, and every polygon references that same material.
		/// </summary>
		public static void CreateGeoSphereComponent(ModelDesigner modelDesigner,float radius,int geoSphereBaseType,int segment,out Component component,out System.Collections.ArrayList materials)
		{
			component =new Component();			

			materials=new System.Collections.ArrayList();
			SkinMaterial skinMat=GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials);
			materials.Add(skinMat);

			ushort[] triIndices;
			Vector3[] axes;
			// axes receives one direction per vertex, and triIndices receives three vertex indices
			// per triangle. Each vertex is placed at radius times its axis.
			My3DUtil.BuildGeoSphereMeshData(geoSphereBaseType,segment,out axes,out triIndices);
			int numVertices=axes.Length;

			// The loop that follows reads ar_Vertexs[n] for axes[n], so it assumes vertex indices
			// follow insertion order starting from zero.
			component.ExpandVertexArray(numVertices);
			for(int i=0;i<numVertices;i++)
			{
				component.AddVertexIntoArray(new Vertex(component));
			}

			int n=0;
			foreach(Vector3 axis in axes)
			{
				Vertex vert=component.ar_Vertexs[n] as Vertex;
				n++;
				vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX=radius*axis;
			}
			
			// Space for edges is requested as three per vertex, ahead of the find-or-create pass.
			component.ExpandEdgeArray(3*axes.Length);
			ArrayList edgesNew=new ArrayList();

			// edges gathers, for each triangle in order, the edge triple {v0-v1, v1-v2, v2-v0}.
			// Both later passes index it with the same triangle number.
			ArrayList edges=new ArrayList();
			//	add edges to vertices
			for(int i=0;i<triIndices.Length/3;i++)
			{
				int id0=triIndices[3*i];
				int id1=triIndices[3*i+1];
				int id2=triIndices[3*i+2];

				Vertex vert0=component.ar_Vertexs[id0] as Vertex;
				Vertex vert1=component.ar_Vertexs[id1] as Vertex;
				Vertex vert2=component.ar_Vertexs[id2] as Vertex;

				Edge edgeA=null;
				// An existing edge between two vertices is found as the object that appears in
				// both vertices' edge lists. The break only leaves the inner loop, so the outer
				// loop keeps scanning. Because this pass creates only one edge per vertex pair,
				// any further match is the same edge.
				BaseEdge[] edgesVertA=Vertex.GetEdgeArray(vert0);
				BaseEdge[] edgesVertB=Vertex.GetEdgeArray(vert1);
				BaseEdge[] edgesVertC=Vertex.GetEdgeArray(vert2);

				foreach(Edge edgeAA in edgesVertA)
				{
					foreach(Edge edgeBB in edgesVertB)
					{
						if(edgeBB==edgeAA)
						{
							edgeA=edgeAA;
							break;
						}
					}
				}
				// No shared edge means this triangle is the first to use v0-v1. The new edge is
				// linked to both ends, and all three edge lists are re-read so that the searches
				// for edgeB and edgeC see it. For example, the first triangle creates all three of
				// its edges, and a neighbour that shares v1-v2 later finds that edge instead of
				// making a second one.
				if(edgeA==null)
				{
					edgeA=new Edge(component);
					component.AddEdgeIntoArray(edgeA);
					edgesNew.Add(edgeA);
					
					Vertex.AddEdge(vert0,edgeA);
					Vertex.AddEdge(vert1,edgeA);

					edgesVertA=Vertex.GetEdgeArray(vert0);
					edgesVertB=Vertex.GetEdgeArray(vert1);
					edgesVertC=Vertex.GetEdgeArray(vert2);		
				}

				//the following two edges
				Edge edgeB=null;
				// The same find-or-create step runs for v1-v2. The one after it runs for v2-v0 and
				// searches the lists in the order C then A.
				foreach(Edge edgeAA in edgesVertB)
				{
					foreach(Edge edgeBB in edgesVertC)
					{
						if(edgeBB==edgeAA)
						{
							edgeB=edgeAA;
							break;
						}
					}
				}
				if(edgeB==null)
				{
					edgeB=new Edge(component);
					component.AddEdgeIntoArray(edgeB);
					edgesNew.Add(edgeB);
					
					Vertex.AddEdge(vert1,edgeB);
					Vertex.AddEdge(vert2,edgeB);

					edgesVertA=Vertex.GetEdgeArray(vert0);
					edgesVertB=Vertex.GetEdgeArray(vert1);
					edgesVertC=Vertex.GetEdgeArray(vert2);
				}
			

				Edge edgeC=null;
				foreach(Edge edgeAA in edgesVertC)
				{
					foreach(Edge edgeBB in edgesVertA)
					{
						if(edgeBB==edgeAA)
						{
							edgeC=edgeAA;
							break;
						}
					}
				}
				if(edgeC==null)
				{
					edgeC=new Edge(component);
					component.AddEdgeIntoArray(edgeC);
					edgesNew.Add(edgeC);
					
					Vertex.AddEdge(vert2,edgeC);
					Vertex.AddEdge(vert0,edgeC);

					edgesVertA=Vertex.GetEdgeArray(vert0);
					edgesVertB=Vertex.GetEdgeArray(vert1);
					edgesVertC=Vertex.GetEdgeArray(vert2);	
				}
				// The triple is stored in the fixed order {v0-v1, v1-v2, v2-v0}, which is the
				// order the later passes assume.
				edges.Add(new Edge[]{edgeA,edgeB,edgeC});
			}

			// Records each edge's endpoint indices. A shared edge is written once for each
			// triangle that uses it, so it keeps the direction from the last such triangle, for
			// example a-b from one triangle and then b-a from its neighbour.
			for(int i=0;i<triIndices.Length/3;i++)
			{
				int id0=triIndices[3*i];
				int id1=triIndices[3*i+1];
				int id2=triIndices[3*i+2];

				Vertex vert0=component.ar_Vertexs[id0] as Vertex;
				Vertex vert1=component.ar_Vertexs[id1] as Vertex;
				Vertex vert2=component.ar_Vertexs[id2] as Vertex;

				Edge[] edgesTri=(Edge[])edges[i];
				Edge edgeA=edgesTri[0];
				Edge edgeB=edgesTri[1];
				Edge edgeC=edgesTri[2];

				//edgeA
				component.ar_EdgeGeometryInfos[edgeA.edgeIndexInArray].vertA=vert0.vertexIndexInArray;
				component.ar_EdgeGeometryInfos[edgeA.edgeIndexInArray].vertB=vert1.vertexIndexInArray;

				//edgeB
				component.ar_EdgeGeometryInfos[edgeB.edgeIndexInArray].vertA=vert1.vertexIndexInArray;
				component.ar_EdgeGeometryInfos[edgeB.edgeIndexInArray].vertB=vert2.vertexIndexInArray;

				//edgeC
				component.ar_EdgeGeometryInfos[edgeC.edgeIndexInArray].vertA=vert2.vertexIndexInArray;
				component.ar_EdgeGeometryInfos[edgeC.edgeIndexInArray].vertB=vert0.vertexIndexInArray;

			}

			//create polygons
			int numPolys=triIndices.Length/3;
			// One polygon is made per triangle, so polygon i, triangle i and edges[i] all describe
			// the same face.
			component.ExpandPolyArray(numPolys);
			for(int i=0;i<numPolys;i++)
			{
				component.AddPolyIntoArray(new Polygon(component));
			}
			{
				for(int i=0;i<triIndices.Length/3;i++)
				{
					int id0=triIndices[3*i];
					int id1=triIndices[3*i+1];
					int id2=triIndices[3*i+2];

					Vertex vert0=component.ar_Vertexs[id0] as Vertex;
					Vertex vert1=component.ar_Vertexs[id1] as Vertex;
					Vertex vert2=component.ar_Vertexs[id2] as Vertex;

					Edge[] edgesTri=(Edge[])edges[i];
					Edge edgeA=edgesTri[0];
					Edge edgeB=edgesTri[1];
					Edge edgeC=edgesTri[2];

					Polygon poly=component.ar_Polys[i] as Polygon;;
					Polygon.SetPolygonVertices(poly,new BaseVertex[]{vert0,vert1,vert2});
					Polygon.AssignEdges(poly,new BaseEdge[]{edgeA,edgeB,edgeC});
					//edge.poly=polygon
					if(edgeA.polyA==null)
					{
						edgeA.polyA=poly;
					}
					else
					{
						edgeA.polyB=poly;
					}
					if(edgeB.polyA==null)
					{
						edgeB.polyA=poly;
					}
					else
					{
						edgeB.polyB=poly;
					}
					if(edgeC.polyA==null)
					{
						edgeC.polyA=poly;
					}
					else
					{
						edgeC.polyB=poly;
					}
				}//for end

				//create smoothing group
				foreach(Vertex vert in component.ar_Vertexs)
				{
					// Each vertex gets one smooth group and one attaching group that cover every
					// polygon around it. The sphere therefore shades smoothly and each vertex
					// starts with a single u/v set; UVMapSphere later splits the seam vertices.
					ArrayList arrayOfPolysA=vert.GetAllPolysFromEdges();

					VertexSmoothGroup smGrp=new VertexSmoothGroup();
					smGrp.AddPolys(arrayOfPolysA);
					vert.AddSmoothGroup(ref smGrp);

					VertexAttachingGroup atGrp=new VertexAttachingGroup();
					atGrp.AssignPolys(arrayOfPolysA);
					vert.AssignAttachingGroup(ref atGrp);
					vert.AssignAttachingSmoothGroup();
				}

				// Every polygon gets the default skin material and smoothing group 1.
				foreach(Polygon poly in component.ar_Polys)
				{
					poly.skinMaterial=skinMat;
					poly.AddSmoothGroup(1);
				}
			}
		}

		/// <summary>
		/// Assigns spherical texture coordinates to each vertex's first attaching group. It then
		/// gives the vertices on the wrap-around seam a second group, so polygons on each side of
		/// the seam can use u values near 0 and near 1. The component needs at least one vertex,
		/// because the pole step dereferences the highest and lowest vertex it finds.
		/// </summary>
		public static void UVMapSphere(Component component)
		{
			//	1	this is a first pass u v process

			//	1	compute top and bottom uv
			foreach(Vertex vert in component.ar_Vertexs)
			{
				//comparing with y axis
				Vector3 vpos=vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
				// vpos1 drops Y, giving the direction around the vertical axis that is used for u.
				// vpos gives the angle down from +Y that is used for v.
				Vector3 vpos1=vpos;
				vpos1.Y=0;
			
				vpos.Normalize();
				vpos1.Normalize();
				// v is the angle from +Y divided by π: a vertex on +Y gets 0, one on the equator
				// gets 0.5, and one on -Y gets 1. u is the angle from +Z around Y divided by 2π,
				// so an angle of π/2 gives 0.25 before the mirror step at the end. A vertex on the
				// Y axis has no direction around the axis; the pole step overwrites its u.
				float angleV=My3DUtil.GetAngleBetweenTwoVectors(new Vector3(0,1.0f,0),vpos);
				float angleU=My3DUtil.GetAngleBetweenTwoVectors(new Vector3(0,0,1.0f),vpos1,new Vector3(0,1.0f,0),true);

				float u= 0.5f*angleU/(float)Math.PI;
				float v=angleV/(float)Math.PI;

				// Clamps u and v into the range 0 to 1.
				u=Math.Min(1.0f,u);
				u=Math.Max(0.0f,u);
				v=Math.Min(1.0f,v);
				v=Math.Max(0.0f,v);

				vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u=u;
				vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v=v;
			}

			//	2	find top bottom vert
			float topY=float.MinValue;
			// The highest and lowest vertices by Y are taken as the poles, and their u is set to
			// 0.5, the middle of the range.
			float bottomY=float.MaxValue;
			Vertex topVert=null;
			Vertex bottomVert=null;
			foreach(Vertex v in component.ar_Vertexs)
			{
				if(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y>topY)
				{
					topY=v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y;
					topVert=v;
				}
				if(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y<bottomY)
				{
					bottomY=v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y;
					bottomVert=v;
				}
			}
			topVert.component.ar_VertexAttachingGroupInfos[topVert.vertexIndexInArray].attachingGroup0.u=0.5f;
			bottomVert.component.ar_VertexAttachingGroupInfos[bottomVert.vertexIndexInArray].attachingGroup0.u=0.5f;


			//	3	find vertex along the V-Z plane
			ArrayList edgeVerts=new ArrayList();
			//	for each poly, if it has two vertex that is close to left and right 1.0 u, the other one is at around 0.0f u, record that
			//	those verts are edge vert
			//	find all that are 0f or 1.0f u
			foreach(Polygon p in component.ar_Polys)
			{
				// Seam test: a polygon straddles the seam when it has vertices with u above 0.75
				// and below 0.25 and none strictly between those values. Its low-u vertices go
				// into edgeVerts, and a vertex can appear there more than once because
				// neighbouring polygons share it.
				ArrayList arrayOfVerts0=new ArrayList();
				ArrayList arrayOfVerts1=new ArrayList();
				foreach(Vertex vert in p.GetVertexArray())
				{
					if(vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u>0.75f)
					{
						arrayOfVerts1.Add(vert);
					}
					else if(vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u<0.250f)
					{

						arrayOfVerts0.Add(vert);
					}
					// A vertex in the middle range empties the high list and stops the loop, so
					// the count test below rejects the polygon. A vertex with u exactly 0.25 or
					// 0.75 lands in neither list and does not trigger this test.
					if(vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u>0.25f &&
						vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u<0.75f)
					{
						arrayOfVerts1.Clear();
						break;
					}
				}

				// A polygon counts as a seam polygon only when both buckets are non-empty.
				if(arrayOfVerts0.Count>0 && arrayOfVerts1.Count>0)
				{
					foreach(Vertex vert in arrayOfVerts0)
					{
						edgeVerts.Add(vert);
					}					
				}
			}

			// generalFlag removes duplicates. Seam vertices are set false and the poles true, then
			// each seam vertex is added once as its flag flips to true, and the poles are left
			// out. For example, the list [a, b, a, top] becomes [a, b]. The flags are left true
			// afterwards.
			foreach(Vertex vert in edgeVerts)
			{
				vert.generalFlag=false;
			}
			topVert.generalFlag=true;
			bottomVert.generalFlag=true;
			//	4
			ArrayList edgeVertsRight=new ArrayList();
			foreach(Vertex vert in edgeVerts)
			{
				if(vert.generalFlag==false)
				{
					vert.generalFlag=true;
					edgeVertsRight.Add(vert);
				}
			}
			edgeVerts.Clear();

			foreach(Vertex edgeVert in edgeVertsRight)
			{
				ArrayList leftPolys=new ArrayList();
				ArrayList rightPolys=new ArrayList();

				// The polygons around each seam vertex are split by whether any of their vertices
				// has u above 0.75.
				foreach(Polygon poly in edgeVert.GetAllPolysFromSmoothGroups())
				{
					bool bRight=false;
					foreach(Vertex v in poly.GetVertexArray())
					{
						if(v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u>0.75f)
						{
							bRight=true;
							break;
						}
					}
					if(bRight)
					{
						rightPolys.Add(poly);
					}
					else
					{
						leftPolys.Add(poly);
					}
				}

				// Only vertices with polygons on both sides are split. The left group keeps the
				// original u, the right group gets 1+u, and both keep the same v. For example, a
				// seam vertex with u 0 ends with u 0 for the left polygons and u 1 for the right
				// polygons.
				if(leftPolys.Count>0 && rightPolys.Count>0)
				{
					float origU=edgeVert.component.ar_VertexAttachingGroupInfos[edgeVert.vertexIndexInArray].attachingGroup0.u;
					float origV=edgeVert.component.ar_VertexAttachingGroupInfos[edgeVert.vertexIndexInArray].attachingGroup0.v;

					edgeVert.ClearAttachingGroups();

					VertexAttachingGroup newaGrp=new VertexAttachingGroup();
					newaGrp.AssignPolys(leftPolys);
					newaGrp.u=origU;
					newaGrp.v=origV;

					VertexAttachingGroup newbGrp=new VertexAttachingGroup();
					newbGrp.AssignPolys(rightPolys);
					newbGrp.u=1.0f+origU;
					newbGrp.v=origV;

					edgeVert.AddAttachingGroup(ref newaGrp);
					edgeVert.AddAttachingGroup(ref newbGrp);

					edgeVert.AssignAttachingSmoothGroup();

				}

			}			

			//	mirror the u: 1-u

			foreach(Vertex vert in component.ar_Vertexs)
			{
				// Mirrors every attaching group's u to 1-u, seam groups included; the example
				// above becomes 1 and 0. Group 0 lives in attachingGroup0, and group i above 0
				// lives in attachingGroupsExtended[i-1].
				for(int i=0;i<(int)vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups;i++)
				{
					if(i==0)
					{
						vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u=1.0f-vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u;				
					}
					else
					{
						vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i-1].u=1.0f-vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i-1].u;				
					}
				}
			}


		}//	end of UVMapSphere
		
		/// <summary>
		/// Hooks the panel's create, parameter, radius, reset and facing events to this operation
		/// and registers it as the radius field's primitiveCreator. It then captures the current
		/// panel values as defaults, so LoadDefaultPrimitiveSettings has values from the start.
		/// </summary>
		public CreateGeoSphereOp(ModelDesigner modelDesigner):base(modelDesigner,modelDesigner.mainForm.bodyModControl.cbxGeoSphere,modelDesigner.mainForm.bodyModControl.geoSphereParamControl)
		{
			gbxSettings=this.modelDesigner.mainForm.bodyModControl.geoSphereParamControl.gbxParams;
			objectName="GeoSphere";
			this.modelDesigner.mainForm.bodyModControl.geoSphereParamControl.create+=new GeoSphereParamControl.Create(CreateObject);
			this.modelDesigner.mainForm.bodyModControl.geoSphereParamControl.onObjectParamValueChanged+=new GeoSphereParamControl.OnObjectParamValueChanged(OnObjectParamValueChanged);
			this.modelDesigner.mainForm.bodyModControl.geoSphereParamControl.onObjectRadiusValueChanged+=new GeoSphereParamControl.OnObjectRadiusValueChanged(OnObjectRadiusValueChanged);
  			this.modelDesigner.mainForm.bodyModControl.geoSphereParamControl.cbxReset.Click+=new EventHandler(cbxReset_Click);
        
            this.modelDesigner.mainForm.bodyModControl.geoSphereParamControl.onFacingOptionChanged += new GeoSphereParamControl.OnFacingOptionChanged(OnFacingOptionChanged);

 
            this.modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.primitiveCreator = this;

			SavePrimitiveSettingsAsDefault();
		}

		public override System.Collections.ArrayList GetOperationCueStrs()
		{
			ArrayList arrayOfStrs=new ArrayList();

			SetCommonOperationCueStrs(arrayOfStrs);
			
			// The level and size drag hints appear only after a sphere exists and while no drag
			// point is pending.
			if(CreatedCharacter!=null && dragStartPt==null && dragSecondPt==null && dragThirdPt==null && dragFourthPt==null)
			{
				arrayOfStrs.Add("Level<>LMB-Drag");
                arrayOfStrs.Add("Size<>Ctrl+LMB-Drag");
            }
			

			// The condition always holds here, so the snapping hint is added every time.
			if(arrayOfStrs!=null)
			{
				arrayOfStrs.Add("Disable snapping<>Space Ctrl+Space");
			}

			return arrayOfStrs;
		}

		/// <summary>
		/// Segment count captured when the drag direction locks in OnMouseMove; it is reset to -1
		/// on each left press.
		/// </summary>
		int segsBeforeChange=-1;
		/// <summary>
		/// Creates a sphere from arguments without disturbing the interactive session. It stores
		/// the created character, the placement flags and the panel values, forces creation at the
		/// origin, writes the arguments into the panel, runs CreateObject_Params and then restores
		/// everything. createdCharacter is cleared first so the call builds a new object instead of
		/// editing the current one. The three base flags go straight to the radio buttons; if more
		/// than one is set, CreateComponent prefers tetra over octa over icosa.
		/// </summary>
		public void Create(float radius,int level,bool icosa,bool octa,bool tetra)
		{
			CharacterHolder createdCharacterBefore=this.createdCharacter;
			this.createdCharacter=null;
			bool valCreateInOriginBefore=createInOrigin;
			bool valCreateInSelectedObjectsWorldBoundingBoxBefore=createInSelectedObjectsWorldBoundingBox;
			bool valCreateInSelectedObjectsBoundingBoxBefore=createInSelectedObjectsBoundingBox;
			bool valCreateInSelectedSubobjctsBoundingBoxBefore=createInSelectedSubobjctsBoundingBox;

			createInOrigin=true;
			createInSelectedObjectsWorldBoundingBox=false;
			createInSelectedObjectsBoundingBox=false;
			createInSelectedSubobjctsBoundingBox=false;

			float radiusBefore=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value;
			int levelBefore=(int)(modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nudCtrlPairLevel.GetValue());
			bool icosaBefore=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.rdbIcosa.Checked;
			bool octaBefore=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.rdbOcta.Checked;
			bool tetraBefore=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.rdbTetra.Checked;

			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value=radius;
			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nudCtrlPairLevel.SetValue(level);
			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.rdbIcosa.Checked=icosa;
			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.rdbOcta.Checked=octa;
			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.rdbTetra.Checked=tetra;

			this.CreateObject_Params();

			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value=radiusBefore;
			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nudCtrlPairLevel.SetValue(levelBefore);
			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.rdbIcosa.Checked=icosaBefore;
			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.rdbOcta.Checked=octaBefore;
			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.rdbTetra.Checked=tetraBefore;

			createInOrigin=valCreateInOriginBefore;
			createInSelectedObjectsWorldBoundingBox=valCreateInSelectedObjectsWorldBoundingBoxBefore;
			createInSelectedObjectsBoundingBox=valCreateInSelectedObjectsBoundingBoxBefore;
			createInSelectedSubobjctsBoundingBox=valCreateInSelectedSubobjctsBoundingBoxBefore;
			this.createdCharacter=createdCharacterBefore;
		}

		/// <summary>
		/// Registers a composite tool whose parameter string carries the current panel values in
		/// the order radius; level; icosa; octa; tetra.
		/// </summary>
		public override void CreateCompositeToolFromSettings()
		{
			string toolName="Create GeoSphere";
			string toolGroupName=modelDesigner.shortCutToolManager.objectToolGroupName;
			string shortcut="P_Create GeoSphere";
			ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType elementType=ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType.Object;

			float radius=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value;
			int level=(int)modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nudCtrlPairLevel.GetValue();
			bool icosa=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.rdbIcosa.Checked;
			bool octa=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.rdbOcta.Checked;
			bool tetra=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.rdbTetra.Checked;

			// For example, radius 1.5 at level 3 with the icosahedron gives "1.5000; 3; True;
			// False; False". The radius has four decimals and is formatted with the current
			// culture.
			string additionalParams=radius.ToString("f4")+"; "+level.ToString()+"; "+icosa.ToString()+"; "+octa.ToString()+"; "+tetra.ToString();
			
			modelDesigner.AddNewCompositeTool(toolName,toolGroupName,shortcut,additionalParams,elementType);
		}

		public override void OnPreferenceCustomized()
		{
			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.OnPreferenceCustomized();
		}

		/// <summary>
		/// The four placement flags live on the panel. These wrappers let Create save, override and
		/// restore them.
		/// </summary>
		bool createInOrigin
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.geoSphereParamControl.createInOrigin;					
			}
			set
			{
				modelDesigner.mainForm.bodyModControl.geoSphereParamControl.createInOrigin=value;
			}
		}

		bool createInSelectedObjectsWorldBoundingBox
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.geoSphereParamControl.createInSelectedObjectsWorldBoundingBox;					
			}
			set
			{
				modelDesigner.mainForm.bodyModControl.geoSphereParamControl.createInSelectedObjectsWorldBoundingBox=value;
			}
		}

		bool createInSelectedObjectsBoundingBox
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.geoSphereParamControl.createInSelectedObjectsBoundingBox;					
			}
			set
			{
				modelDesigner.mainForm.bodyModControl.geoSphereParamControl.createInSelectedObjectsBoundingBox=value;
			}
		}

		bool createInSelectedSubobjctsBoundingBox
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.geoSphereParamControl.createInSelectedSubobjctsBoundingBox;					
			}
			set
			{
				modelDesigner.mainForm.bodyModControl.geoSphereParamControl.createInSelectedSubobjctsBoundingBox=value;
			}
		}

		/// <summary>
		/// Volume scale and panel values captured when the defaults were last saved.
		/// LoadDefaultPrimitiveSettings rescales the radius by the ratio of the current volume
		/// scale to defaultSceneScale.
		/// </summary>
		float defaultSceneScale;
		float defaultRadius;
		int defaultLevel=0;


		/// <summary>
		/// Handles creation when a bounding-box placement option is set, this tool is active and
		/// nothing has been created yet. In that case it fits the sphere to the selection and gives
		/// the object the selection's reference matrix; otherwise it falls back to base creation.
		/// </summary>
		public override void CreateObject()
		{
			ReferenceMatrix refMat=null;
			float width=0;
			float height=0;
			float depth=0;
			if(modelDesigner.currentOperation==this && this.createdCharacter==null)
			{
				if((createInSelectedObjectsBoundingBox || createInSelectedSubobjctsBoundingBox || createInSelectedObjectsWorldBoundingBox))
				{
					GetSelectionSpaceInfo(modelDesigner,createInSelectedObjectsWorldBoundingBox,createInSelectedObjectsBoundingBox,createInSelectedSubobjctsBoundingBox,out width,out height,out depth,out refMat);
				}
			}
			if(refMat!=null)
			{					
				// The radius becomes half the largest extent; for example, a 2×4×3 selection gives
				// radius 2. A selection with no size keeps the panel radius.
				if(width>0|| height>0 ||depth>0)
				{
					modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value=0.5f*Math.Max(width,Math.Max(height,depth));
				}
				CreateTheObject(true);
				if(this.createdCharacter!=null)
				{
					createdCharacter.CharacterObject.BaseMatrix=refMat.matrix;
					objectOriginalCreationMatrix=character.baseMatrix;
					this.SetFacing(createdCharacter);
				}
			}
			else
			{
				base.CreateObject();
			}
		}



		/// <summary>
		/// Fills vertexDirs with normalized vertex positions from the first component.
		/// </summary>
		void CreateVerteDirs()
		{
			if(this.createdCharacter!=null)
			{
				Component component=createdCharacter.components[0] as Component;
				// Only the vertex count is compared, so a cached array is reused for any component
				// with the same count until Exit clears it.
				if(vertexDirs==null || vertexDirs.Length!=component.ar_Vertexs.Length)
				{
					vertexDirs=new Vector3[component.ar_Vertexs.Length];
					for(int i=0;i<component.ar_Vertexs.Length;i++)
					{
                        vertexDirs[i] = My3DUtil.NormalizeVector3(component.ar_VertexGeometryInfos[i].vPos_XXX);
					}
				}
			}
		}

		protected override void ClearCreationInfo()
		{
			ClearInternalInfo();
			base.ClearCreationInfo();		
		}

		/// <summary>
		/// Resets the static side lists shared through CreateBasicObjectOp, the six side flags and
		/// the hover highlight. It runs both when creation info is cleared and when the tool exits.
		/// </summary>
		void ClearInternalInfo()
		{
			CreateBasicObjectOp.PolysTop.Clear();
			CreateBasicObjectOp.PolysBottom.Clear();
			CreateBasicObjectOp.PolysLeft.Clear();
			CreateBasicObjectOp.PolysRight.Clear();
			CreateBasicObjectOp.PolysFront.Clear();
			CreateBasicObjectOp.PolysBack.Clear();

			leftSideSelected=false;
			rightSideSelected=false;			
			topSideSelected=false;
			bottomSideSelected=false;
			frontSideSelected=false;
			backSideSelected=false;

			this.highlightedPoly=null;

		}

		/// <summary>
		/// Exit also drops the direction cache, so the next sphere rebuilds it.
		/// </summary>
		public override void Exit()
		{
			ClearInternalInfo();
			vertexDirs=null;
			base.Exit();			
		}

		bool canSelectSidePolys
		{
			get
			{
				return (createdCharacter!=null);
			}
		}

		Polygon highlightedPolyInternal;
		/// <summary>
		/// The getter returns the stored polygon only while it belongs to the first component of
		/// the current created character. A polygon from an earlier or rebuilt mesh is ignored
		/// without clearing the field.
		/// </summary>
		Polygon highlightedPoly
		{
			get
			{
				if(createdCharacter!=null && highlightedPolyInternal!=null && highlightedPolyInternal.component.characterHolder==createdCharacter && highlightedPolyInternal.component==createdCharacter.components[0])
				{
					return highlightedPolyInternal;
				}
				else return null;
			}
			set
			{
				highlightedPolyInternal=value;
			}
		}

		/// <summary>
		/// Draws the hovered polygon, then runs an unlit, alpha-blended pass over the created
		/// component's polygons using the polygon selection material.
		/// </summary>
		public override void RenderOneHalf()
		{
			if(canSelectSidePolys==true)
			{
				if(highlightedPoly!=null && highlightedPoly!=null)
				{
					modelDesigner.streamLineEngine.RenderPolygon(highlightedPoly,false,false);
				}
				
				// Lighting and cull mode are read before the pass so they can be written back
				// afterwards.
				Device device=graphicWindow.device;
				Cull cull=(Cull)device.GetRenderState(RenderState.CullMode);
				bool lighting=device.GetRenderState<bool>(RenderState.Lighting);
				device.SetRenderState<bool>(RenderState.Lighting,false);
				device.SetRenderState<bool>(RenderState.AlphaBlendEnable,true);
				device.SetRenderState<Blend>(RenderState.SourceBlend,Blend.SourceAlpha);
				device.SetRenderState<Blend>(RenderState.DestinationBlend,Blend.InverseSourceAlpha);
				device.VertexFormat=CustomVertex.PositionColored.Format;
				device.SetTexture(0, null);
				device.Material=Component.polygonSelectionMaterial;
				((Component)createdCharacter.components[0]).RenderPolygons();
				device.SetRenderState<bool>(RenderState.Lighting,lighting);
				device.SetRenderState<bool>(RenderState.AlphaBlendEnable,false);
				device.SetRenderState<Cull>(RenderState.CullMode,cull);
				
			}
			base.RenderOneHalf ();
		}
		

		/// <summary>
		/// After a parameter change, marks the screen rectangles dirty, reapplies the side
		/// selection to the current polygons, drops the hover highlight and redraws, all before the
		/// base handling runs.
		/// </summary>
		protected override void OnObjectParamValueChanged()
		{
			if(createdCharacter!=null)
			{
				createdCharacter.updatePolyScrRectRequired=true;
			}

			if(createdCharacter!=null)
			{				
				UpdateSidePolySelection();
				this.highlightedPoly=null;
				graphicWindow.UpdateAllViews();
			}

			base.OnObjectParamValueChanged ();
		}

		/// <summary>
		/// A radius change rescales the existing vertices instead of rebuilding the mesh. Each
		/// vertex becomes its cached direction times the new radius, so topology and u/v stay
		/// unchanged, and ComputeProfileData refreshes the derived data.
		/// </summary>
		void OnObjectRadiusValueChanged()
		{
			if(createdCharacter!=null)
			{
				createdCharacter.updatePolyScrRectRequired=true;
			}

			if(createdCharacter!=null)
			{				
				Component component=(Component)createdCharacter.components[0];
				float radius=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value;

				// The cache is rebuilt only if it is missing or the vertex count changed.
				CreateVerteDirs();
				
				for(int i=0;i<component.ar_Vertexs.Length;i++)
				{
                    component.ar_VertexGeometryInfos[i].vPos_XXX = vertexDirs[i] * radius;
				}
				createdCharacter.ComputeProfileData();
				
				graphicWindow.UpdateAllViews();
			}
		}

		protected override void OnCharacterCreated()
		{	
			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.OnCharacterCreated();
		}

		
		protected override void OnToolBegin()
		{
			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.OnToolBegin();			
		}

		/// <summary>
		/// The setter keeps the panel's facing checkboxes in step before storing the value in the
		/// base.
		/// </summary>
		protected override int FacingAxis
		{
			get
			{
				return base.FacingAxis;
			}
			set
			{
				modelDesigner.mainForm.bodyModControl.geoSphereParamControl.SetFacingOptionsCheckState(value);
				base.FacingAxis=value;
			}
		}

		public override void OnVolumeScaleChanged(float volumeScalePrev,float volumeScaleCurrent)
		{
			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.OnVolumeScaleChanged(volumeScalePrev,volumeScaleCurrent);		
		}

		/// <summary>
		/// Writes a one-row table holding the defaults, the current values and the current volume
		/// scale as scenScale, so a later load can convert the radius. A failure is shown only in
		/// debug mode, and the base save runs either way.
		/// </summary>
		public override void SavePrimitiveSettings(DataSet ds)
		{
			try
			{
				DataTable table=new DataTable("GeoSphereCreationSettings");
				ds.Tables.Add(table);
				table.Columns.Add(new DataColumn("defaultSceneScale",typeof(float)));
				table.Columns.Add(new DataColumn("defaultRadius",typeof(float)));
				table.Columns.Add(new DataColumn("defaultLevel",typeof(int)));
				
				table.Columns.Add(new DataColumn("scenScale",typeof(float)));				
				table.Columns.Add(new DataColumn("Radius",typeof(float)));				
				table.Columns.Add(new DataColumn("Level",typeof(int)));
				table.Columns.Add(new DataColumn("Organic",typeof(bool)));
				table.Columns.Add(new DataColumn("FacingAxis",typeof(int)));
				DataRow row=table.NewRow();
				table.Rows.Add(row);
				row["defaultSceneScale"]=defaultSceneScale;
				row["defaultRadius"]=defaultRadius;
				row["defaultLevel"]=defaultLevel;

				// The scale the radius was measured in is stored next to it; LoadPrimitiveSettings
				// divides by it.
				row["scenScale"]=graphicWindow.volumeScale;
				row["Radius"]=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value;
				row["Level"]=(int)(modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nudCtrlPairLevel.GetValue());
				row["Organic"]=this.Organic;
				row["FacingAxis"]=this.FacingAxis;
			}
			catch(Exception ex)
			{
				if(AbstractGraphicWindow.DebugingStatic)
				{
					MessageBox.Show(ex.ToString());
				}
			}
			base.SavePrimitiveSettings (ds);
		}
		
		/// <summary>
		/// Reads the table written by SavePrimitiveSettings. A missing row or a column of another
		/// type throws into the catch, leaving the fields after it unread, and the base load still
		/// runs.
		/// </summary>
		public override void LoadPrimitiveSettings(DataSet ds)
		{
			try
			{
				DataTable table=ds.Tables["GeoSphereCreationSettings"];
				if(table!=null)
				{					
					DataRow row=table.Rows[0];
					defaultSceneScale=(float)row["defaultSceneScale"];
					defaultRadius=(float)row["defaultRadius"];
					defaultLevel=(int)row["defaultLevel"];

					float scenScale=(float)row["scenScale"];
					
					// The radius is converted by current scale over saved scale; for example,
					// radius 2 saved at scale 1 loads as 20 at scale 10. Radius and level are
					// skipped when the stored scale is not positive.
					if(scenScale>0)
					{						
						modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value=((float)row["Radius"])*graphicWindow.volumeScale/scenScale;
						modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nudCtrlPairLevel.SetValue((int)row["Level"]);
					}
					
					// Organic and FacingAxis are read only when the table has those columns.
					if(table.Columns["Organic"]!=null)
					{
						this.Organic=(bool)row["Organic"];
					}
					if(table.Columns["FacingAxis"]!=null)
					{
						this.FacingAxis=(int)row["FacingAxis"];
					}
				}
			}
			catch(Exception ex)
			{
				if(AbstractGraphicWindow.DebugingStatic)
				{
					MessageBox.Show(ex.ToString());
				}
			}		
			base.LoadPrimitiveSettings (ds);
		}

		/// <summary>
		/// Stores the current volume scale with the panel radius and level, so a later default load
		/// can rescale the radius.
		/// </summary>
		public override void SavePrimitiveSettingsAsDefault()
		{
			defaultSceneScale=graphicWindow.volumeScale;
			defaultRadius=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value;
			defaultLevel=(int)(modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nudCtrlPairLevel.GetValue());
			base.SavePrimitiveSettingsAsDefault();
		}
		
		/// <summary>
		/// Restores the default radius scaled by current volume scale over defaultSceneScale; for
		/// example, default 1 at scale 1 becomes 5 at scale 5.
		/// </summary>
		public override void LoadDefaultPrimitiveSettings()
		{
			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value=defaultRadius*graphicWindow.volumeScale/defaultSceneScale;
			modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nudCtrlPairLevel.SetValue(defaultLevel,false);
			base.LoadDefaultPrimitiveSettings();
		}

		/// <summary>
		/// Consumes at most one cue left by OnMouseMove per call, then clears it so the same drag
		/// step is not applied twice.
		/// </summary>
		public override void Update()
		{
			CreateBasicObjectOp.SegModeCueInfo aSegModeCueInfo=this.segModeCueInfo;
			
			if(aSegModeCueInfo!=null)
			{
				float extrudeLength=aSegModeCueInfo.extrudeScrLength;

				// Size mode converts the cue's screen length into world movement, passes it
				// through ComputeIncreaseValue, adds it to the size along segAxis and floors the
				// result at 0.
				if(isInSizeMode)
				{
					float cursorMoveAmount=GetCursorWorldMoveAmount(extrudeLength,aSegModeCueInfo.mouseDragX,aSegModeCueInfo.mouseDragY);

					cursorMoveAmount=ComputeIncreaseValue(cursorMoveAmount) ;						
					
					float sizeBefore=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.GetSize(this.segAxis);
					float sizeAfter=Math.Max(0,sizeBefore+cursorMoveAmount);
					modelDesigner.mainForm.bodyModControl.geoSphereParamControl.SetSize(this.segAxis,sizeAfter ) ;							
					
					segChanged=true;
				}
				else
				{
					// Level mode steps the count by one per cue, up for a positive length and down
					// for a negative one. A count of 0 or less is left unchanged.
					int nSegmentAxis=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.GetSegments(this.segAxis);

					if(nSegmentAxis>0)
					{
						if(extrudeLength>0)
						{
                            nSegmentAxis++;
						}
						else
						{
                            nSegmentAxis--;
						}

						modelDesigner.mainForm.bodyModControl.geoSphereParamControl.SetSegments(nSegmentAxis,this.segAxis);
						
						segChanged=true;
					}
				}
			}

			this.segModeCueInfo=null;

			base.Update ();
		}



		/// <summary>
		/// Drag state: isInSizeMode is fixed when the direction locks, segChanged records whether
		/// the drag changed anything (a release without change counts as a click), and
		/// VHChangingDirSet and isSizeDir hold the locked direction.
		/// </summary>
		bool isInSizeMode=false;
		float sizeBeforeChange=0;

		bool segChanged=false;

		bool VHChangingDirSet=false;
		bool isSizeDir=false;

		/// <summary>
		/// mouseDownPtPrev is the reference for the next delta, and cursorPrevPt is where the
		/// cursor is warped back to on every move. The press point sets all four.
		/// </summary>
		System.Drawing.Point mouseDownPtFixed;
		System.Drawing.Point mouseDownPt;
		System.Drawing.Point mouseDownPtPrev;
		System.Drawing.Point cursorPrevPt;

		/// <summary>
		/// A left press on an existing sphere, with no second drag point, starts a seg-mode drag.
		/// It clears the change and direction flags, stores the press point as every reference
		/// point and initializes the stepping values.
		/// </summary>
		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			if(this.createdCharacter!=null && dragSecondPt==null)
			{
                // Shift with the right button and without Ctrl does nothing in this handler.
                if (e.Button == MouseButtons.Right && modelDesigner.mainForm.Key_Shift_Down && !modelDesigner.mainForm.Key_Ctrl_Down)
                {
                }
                else
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        isInSegMode = true;

                        this.segsBeforeChange = -1;
                        segChanged = false;
                        VHChangingDirSet = false;

                        mouseDownPtFixed = new System.Drawing.Point(e.X, e.Y);
                        mouseDownPt = new System.Drawing.Point(e.X, e.Y);
                        mouseDownPtPrev = new System.Drawing.Point(e.X, e.Y);
                        cursorPrevPt = new System.Drawing.Point(e.X, e.Y);

                        InitializeSteppingValues();
                    }
                }
			}

            // With nothing created and drop-to-create off, a left press starts looking for the
            // first drag point.
            if (e.Button == MouseButtons.Left && createdCharacter == null && !DropToCreate)
            {
                DetectFirstDragePoint(e.X, e.Y);
            }
			base.OnMouseDown (sender,e);
		}

		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			// With no button held, the face under the cursor is picked for highlighting.
			if(e.Button==MouseButtons.None)
			{
				Polygon poly=null;
				if(canSelectSidePolys)
				{
					Component component=(Component)createdCharacter.components[0];

					// numFaces is filled lazily as triangles per polygon, that is, vertices minus
					// two; a triangle gives 1 and a quad gives 2.
					if(component.numFaces==0)
					{
						for(int i=0;i<component.ar_Polys.Length;i++)
						{
							component.numFaces+=component.ar_PolyVertexInfos[i].numVertexs_XXX-2;
						}
						component.UpdateElementSceneInfoDataHolder();
					}

					ArrayList polys=new ArrayList();
					Edge edgeOut;
					// Hits on several faces are sorted with the ray-intersection comparer, and the
					// last element after sorting is taken.
					component.FindUnderScrPtPolys(new Vector2(e.X,e.Y),false,polys,false,true,out edgeOut);
					if(polys.Count>0)
					{
						if(polys.Count>1)
						{
							polys.Sort(new PolygonSortByRayIntersectClass(graphicWindow));
						}
						poly=(Polygon)polys[polys.Count-1];
					}
					// Only a face that belongs to one of the six side lists can be highlighted.
					if(CreateBasicObjectOp.PolysTop.Contains(poly)==false &&
						CreateBasicObjectOp.PolysBottom.Contains(poly)==false &&
						CreateBasicObjectOp.PolysLeft.Contains(poly)==false &&
						CreateBasicObjectOp.PolysRight.Contains(poly)==false &&
						CreateBasicObjectOp.PolysFront.Contains(poly)==false &&
						CreateBasicObjectOp.PolysBack.Contains(poly)==false)
					{
						poly=null;
					}
					//not allow intersecing with other than current axis
					if(poly!=null) 
					{
						// A face on the side that is already selected is not highlighted, so
						// hovering marks only the other sides to click.
						if(topSideSelected && CreateBasicObjectOp.PolysTop.Contains(poly))
						{
							poly=null;
						}
						else if(bottomSideSelected && CreateBasicObjectOp.PolysBottom.Contains(poly))
						{
							poly=null;
						}
						else if(leftSideSelected && CreateBasicObjectOp.PolysLeft.Contains(poly))
						{
							poly=null;
						}
						else if(rightSideSelected  && CreateBasicObjectOp.PolysRight.Contains(poly)) 
						{
							poly=null;
						}
						else if(frontSideSelected  && CreateBasicObjectOp.PolysFront.Contains(poly)) 
						{
							poly=null;
						}
						else if(backSideSelected  && CreateBasicObjectOp.PolysBack.Contains(poly)) 
						{
							poly=null;
						}
					}
				}
				highlightedPoly=poly;
			}

			if(createdCharacter!=null && dragSecondPt==null)
			{
				// A left drag in seg mode measures the delta from mouseDownPtPrev.
				if(isInSegMode && (e.Button & MouseButtons.Left)==MouseButtons.Left)
				{
					int vX=e.X-mouseDownPtPrev.X;
					int vY=e.Y-mouseDownPtPrev.Y;

					int vXX=vX;
					int vYY=vY;

					// extrudeLength defaults to -vY, so moving up the screen is positive. Window
					// settings can invert this or switch to horizontal movement.
					float extrudeLength=-vY;
					if(AnimationDesignGraphicWindow.cursorUpDownTransformingInvert==true)
					{
						extrudeLength=-extrudeLength;
					}

					if(AnimationDesignGraphicWindow.cursorLeftRightTransforming || AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
					{
						extrudeLength=-vX;
						if(AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert==true)
						{
							extrudeLength=-extrudeLength;
						}
					}

					// The direction locks once the drag passes 16 pixels on either axis, and a
					// mainly vertical move sets isSizeDir. The screen delta is mapped to world
					// space and then into object space, and its largest component picks segAxis,
					// with ties going to X and then Y.
					if(VHChangingDirSet==false)
					{
						if(Math.Max(Math.Abs(vX),Math.Abs(vY))>16)
						{
							VHChangingDirSet=true;							
							isSizeDir=Math.Abs(vY)>Math.Abs(vX);							

							Vector2 v2=new Vector2(vX,vY);
							Vector3 v3=Vector3.TransformNormal(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(v2),Matrix.Invert ( character.baseMatrix));
							float vX3Abs=Math.Abs(v3.X);						
							float vY3Abs=Math.Abs(v3.Y);						
							float vZ3Abs=Math.Abs(v3.Z);

							if(vX3Abs>=vY3Abs && vX3Abs>=vZ3Abs)
							{
								segAxis=0;
							}
							else if(vY3Abs>=vX3Abs && vY3Abs>=vZ3Abs)
							{
								segAxis=1;
							}
							else
							{
								segAxis=2;
							}
							
							// Size mode needs Ctrl alone; any other modifier combination selects
							// level mode. The size and segment count at lock time are captured,
							// and an undo key is opened before anything changes.
							this.isInSizeMode=System.Windows.Forms.Control.ModifierKeys==Keys.Control;
							sizeBeforeChange=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.GetSize(this.segAxis);
					
							
							
							segsBeforeChange=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.GetSegments(segAxis);
							CreateUndoRedoKey(true);					
						}
					}
					else
					{				
						// After the lock, movement is read along the locked direction: -vY for
						// vertical, vX for horizontal. Size mode instead uses whichever axis moved
						// more this time.
						if(isSizeDir)
						{
							extrudeLength=-vY;
						}
						else
						{
							extrudeLength=vX;
						}
						if(this.isInSizeMode)
						{
							if(Math.Abs(vY)>Math.Abs(vX))
							{
								extrudeLength=-vY;
							}
							else
							{
								extrudeLength=vX;
							}
						}
						// A cue is emitted once movement passes 1 pixel in size mode or 16 pixels
						// in level mode. The reference point advances only then, so small moves
						// add up until they pass the threshold.
						if(Math.Abs(extrudeLength)>(this.isInSizeMode?1:16))
						{
							this.segModeCueInfo=new SegModeCueInfo(extrudeLength,vXX,vYY);						
							mouseDownPtPrev=new System.Drawing.Point(e.X,e.Y);
						}
					}

					//maintain fixed cursor pt
					System.Drawing.Point adjust=new System.Drawing.Point(cursorPrevPt.X-e.X,cursorPrevPt.Y-e.Y);
					// The cursor is warped back to cursorPrevPt and the reference is shifted by
					// the same offset, so the measured delta keeps accumulating while the drag
					// never reaches the screen edge. For example, with cursorPrevPt at (100,100),
					// an event at (110,100) with no cue moves the reference from (100,100) to
					// (90,100), and a next event at (103,100) reads a delta of 13.
					System.Windows.Forms.Cursor.Position=modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.PointToScreen(cursorPrevPt);
					mouseDownPtPrev.X+=adjust.X;
					mouseDownPtPrev.Y+=adjust.Y;

				}
			}
			else 
			{
				// This is the creation drag: once the second point is found, the distance between
				// the two points becomes the radius.
				if(e.Button == MouseButtons.Left && this.dragStartPt!=null)
				{
					DetectSecondDragePoint();
					if(dragSecondPt!=null)
					{

						ResetFacingAxis();

						float distance=(dragSecondPt.v-dragStartPt.v).Length();	
						// The first sphere is built at a tiny radius of 0.001 times the volume
						// scale and placed at dragMatrix. Later moves rescale it.
						modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value=0.001f*graphicWindow.volumeScale;						
						if(this.createdCharacter==null)
						{							
							CreateTheObject(false);
							if(createdCharacter!=null)
							{
								Matrix newMat=Matrix.Translation( new Vector3(0,0,0))*dragMatrix;
								createdCharacter.CharacterObject.BaseMatrix=newMat;
								objectOriginalCreationMatrix=character.baseMatrix;
							} 
							
						}
						else if(distance>0.001f*graphicWindow.volumeScale && distance<10000.0f*graphicWindow.volumeScale )
						{
							// The rescale applies only for distances between 0.001 and 10000 times
							// the volume scale, and it starts from the cached directions. The
							// panel radius takes the distance either way.
							Component component=createdCharacter.components[0] as Component;
							
							CreateVerteDirs();

                            for (int i = 0; i < component.ar_Vertexs.Length; i++)
                            {
                                component.ar_VertexGeometryInfos[i].vPos_XXX = distance * vertexDirs[i];
                            }							
							createdCharacter.ComputeProfileData();
						}
						modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value=distance;
					}
				}
				
				if(this.dragStartPt!=null)
				{
					if(modelDesigner.transformManager.updateAllViewsOnTransforming)
					{
						graphicWindow.UpdateAllViews();
					}
				}
			}
			base.OnMouseMove (sender,e);
		}

		public override void OnMouseUp(object sender, MouseEventArgs e)
		{
			// A left release ends seg mode.
			if(e.Button==MouseButtons.Left)
			{		
				segModeCueInfo=null;
				// A press and release that changed nothing counts as a click. The side flags are
				// reset, and the highlighted face selects its side.
				if(isInSegMode && !segChanged)
				{
					topSideSelected=false;
					bottomSideSelected=false;
					leftSideSelected=false;
					rightSideSelected=false;
					frontSideSelected=false;
					backSideSelected=false;
					
					// The lists are checked in the order top, bottom, left, right, front, back,
					// and the first list holding the face wins. Clicking with no highlighted face
					// leaves all flags false, which ends size-setting mode.
					if(highlightedPoly!=null)
					{
						if(CreateBasicObjectOp.PolysTop.Contains(highlightedPoly))
						{
							topSideSelected=true;
						}
						else if(CreateBasicObjectOp.PolysBottom.Contains(highlightedPoly))
						{
							bottomSideSelected=true;
						}
						else if(CreateBasicObjectOp.PolysLeft.Contains(highlightedPoly))
						{
							leftSideSelected=true;
						}
						else if(CreateBasicObjectOp.PolysRight.Contains(highlightedPoly))
						{
							rightSideSelected=true;
						}
						else if(CreateBasicObjectOp.PolysFront.Contains(highlightedPoly))
						{
							frontSideSelected=true;
						}
						else if(CreateBasicObjectOp.PolysBack.Contains(highlightedPoly))
						{
							backSideSelected=true;
						}
					}
					UpdateSidePolySelection();
					highlightedPoly=null;
				}
				
				isInSegMode=false;
					
				ConfirmTemporaryUndoRedoKey();
			}

			if(e.Button==MouseButtons.Left)
			{				
				isInSegMode=false;
				ConfirmTemporaryUndoRedoKey();
			}

			// Drag points are cleared and the object matrix is tidied on every left release.
			if(e.Button == MouseButtons.Left)
			{
				dragStartPt=null;
				dragSecondPt=null;				
				this.TidyUpObjectMatrix(this.createdCharacter);
			}
			base.OnMouseUp (sender,e);
            
		}

		/// <summary>
		/// Size-setting mode means that any one of the six sides is selected.
		/// </summary>
		public override bool IsInSizeSettingMode
		{
			get
			{
				return leftSideSelected || rightSideSelected || topSideSelected || bottomSideSelected || frontSideSelected || backSideSelected;
			}
		}

		/// <summary>
		/// Returns a matrix placed at the centre of the selected side's surface, with its X axis
		/// pointing outward from that side. SetSizeCore reads relMove.X in this frame as outward
		/// growth.
		/// </summary>
		public override Matrix GetSideSettingMatrix()
		{		
			Matrix mat=(createdCharacter.character as BasicVisibleObject).baseMatrix;

			float rad=CreatedRadius;
			Vector3 v=Vector3.Zero;
			// The side lists put faces facing -Y in PolysTop, so the top point is (0,-rad,0), and
			// the same holds for left at -X and front at -Z. The point is then taken through the
			// component frame matrix.
			if(this.topSideSelected)
			{
				v=new Vector3(0,-rad,0);
			}
			else if(this.bottomSideSelected)
			{
				v=new Vector3(0,rad,0);
			}
			else if(this.leftSideSelected)
			{
				v=new Vector3(-rad,0,0);
			}
			else if(this.rightSideSelected)
			{
				v=new Vector3(rad,0,0);
			}
			else if(this.frontSideSelected)
			{
				v=new Vector3(0,0,-rad);
			}
			else if(this.backSideSelected)
			{
				v=new Vector3(0,0,rad);
			}
			v=Vector3.TransformCoordinate(v,((Component)createdCharacter.components[0]).frame.CombinedTransformationMatrix );
			mat.M41=v.X;
			mat.M42=v.Y;
			mat.M43=v.Z;

			// The rotations turn X outward: RotationZ(-90°) turns X into -Y for top, and
			// RotationY(90°) turns X into -Z for front. They are applied on top of baseMatrix.
			// With no side selected, the point stays at the centre and no rotation is added.
			if(this.leftSideSelected)
			{
				mat=Matrix.RotationZ(Geometry.DegreeToRadian(180))* mat;
			}
			else if(this.rightSideSelected)
			{
				mat=mat;
			}
			else if(this.topSideSelected)
			{
				mat=Matrix.RotationZ(-Geometry.DegreeToRadian(90))* mat;
			}
			else if(this.bottomSideSelected)
			{
				mat=Matrix.RotationZ(Geometry.DegreeToRadian(90))* mat; 
			}
			else if(this.frontSideSelected)
			{
				mat=Matrix.RotationY(Geometry.DegreeToRadian(90))* mat;
			}
			else if(this.backSideSelected)
			{
				mat=Matrix.RotationY(-Geometry.DegreeToRadian(90))* mat;
			}
			return mat;
		}	

	
		/// <summary>
		/// Resizes the sphere from a move made in side-setting mode.
		/// </summary>
		public override void SetSizeCore(Vector3 vMoveIn,ReferenceVector3 snapPt,ReferenceVector3 refVMove)
		{
			// Whole-object handling from the base runs first, and this method returns if it
			// handled the move.
			bool handled=SetSizeCore_WholeObject(ref vMoveIn,snapPt,refVMove);
			
			if(handled)
			{
				return;
			}

			if(snapPt!=null)
			{
				refSnapPt=new ReferenceVector3(snapPt.v);
			}
			else
			{
				refSnapPt=null;
			}
			// inverMat holds the frame's combined matrix; its inverse maps world vectors and
			// points into component space.
			Matrix inverMat=((Component)createdCharacter.components[0]).frame.CombinedTransformationMatrix;
			Vector3 realMove=Vector3.TransformNormal( vMoveIn,Matrix.Invert(inverMat));
			
			if(snapPt!=null)
			{
				// The caller's snapPt.v is overwritten with the component-space point.
				snapPt.v=Vector3.TransformCoordinate(snapPt.v, Matrix.Invert(inverMat) );
			}

			Matrix mm=My3DUtil.NormalizeMatrix ( this.GetSideSettingMatrix()* Matrix.Invert(inverMat));
			
			
		
			// The move is expressed in the side frame, where X is outward from the selected side.
			// A supplied refVMove replaces it; OnValueChanged uses this path.
			Vector3 relMove=Vector3.TransformNormal(realMove,Matrix.Invert(mm));
			if(refVMove!=null)
			{
				relMove=refVMove.v;
			}

			ReferenceVector3 refRelSnapPt=null;
			if(snapPt!=null)
			{
				refRelSnapPt=new ReferenceVector3( Vector3.TransformCoordinate(snapPt.v,Matrix.Invert(mm) ));
			}

			bool snapMoved=modelDesigner.mainForm.Key_Alt_Down && modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated;
			
			#region set size
			float tubeRadius=this.CreatedCylinderRadia1;
			// With a snap point and at most two gizmo axes active, relMove is rebuilt so the new
			// surface passes through the snap point.
			if(refRelSnapPt!=null && modelDesigner.transformManager.motionGismo.selectedAxisIndex3<0)
			{
				if( (modelDesigner.transformManager.motionGismo.selectedAxisIndex1==0 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2==0  ) &&
					(modelDesigner.transformManager.motionGismo.selectedAxisIndex1==1 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2==1))
				{
					// For pairs that include X, c2Local is the opposite surface point at -2r. The
					// new radius is that of a sphere through c2Local and the snap point with its
					// centre on X: half the chord length divided by the cosine of the chord's
					// angle to X.
					Vector3 c2Local=new Vector3(-2*tubeRadius,0,0);
					Vector3 pp1=new Vector3(refRelSnapPt.v.X,refRelSnapPt.v.Y,0);
					Vector3 v1=pp1 - c2Local;
					float dist=v1.Length();
					float angV1X=My3DUtil.GetAngleBetweenTwoVectors(pp1-c2Local, new Vector3(1.0f,0,0));
					if(angV1X<Geometry.DegreeToRadian(85))
					{
						//so real distance
						float realDist=0.5f*dist/(float)Math.Cos(angV1X);
						// For example, with r=1 and a snap at (1,1), the chord is (3,1) with
						// length √10, realDist is 10/6≈1.667 and relMove.X is -2+3.333≈1.333.
						// Chords at 85° or more are skipped.
						float localX=c2Local.X + 2f*realDist;
						relMove.X=localX;
						relMove.Y=0;
						relMove.Z=0;
					}
				}
				else if( (modelDesigner.transformManager.motionGismo.selectedAxisIndex1==0 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2==0  ) &&
					(modelDesigner.transformManager.motionGismo.selectedAxisIndex1==2 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2==2))
				{
					Vector3 c2Local=new Vector3(-2*tubeRadius,0,0);
					Vector3 pp1=new Vector3(refRelSnapPt.v.X,0,refRelSnapPt.v.Z);
					Vector3 v1=pp1 - c2Local;
					float dist=v1.Length();
					float angV1X=My3DUtil.GetAngleBetweenTwoVectors(pp1-c2Local, new Vector3(1.0f,0,0));
					if(angV1X<Geometry.DegreeToRadian(85))
					{
						//so real distance
						float realDist=0.5f*dist/(float)Math.Cos(angV1X);
						float localX=c2Local.X + 2f*realDist;
						relMove.X=localX;
						relMove.Y=0;
						relMove.Z=0;
					}
				}
				else if( (modelDesigner.transformManager.motionGismo.selectedAxisIndex1==1 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2==1  ) &&
					(modelDesigner.transformManager.motionGismo.selectedAxisIndex1==2 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2==2))
				{
					// For the Y-Z pair, the snap point's distance from the side axis minus r goes
					// into Y, which drives r2 below.
					relMove.Z=0;
					relMove.Y=(float)Math.Sqrt(refRelSnapPt.v.Y*refRelSnapPt.v.Y+refRelSnapPt.v.Z*refRelSnapPt.v.Z) - tubeRadius;
				}
			    else if( (modelDesigner.transformManager.motionGismo.selectedAxisIndex1==1 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2==1  ))
				{
					// For a single Y or Z axis, the absolute coordinate minus r is used. For a
					// single X axis, the snap point's X is used directly.
					relMove.X=0;
					relMove.Y=Math.Abs(refRelSnapPt.v.Y)-tubeRadius;
					relMove.Z=0;
				}
				else if( (modelDesigner.transformManager.motionGismo.selectedAxisIndex1==2 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2==2  ))
				{
					relMove.X=0;
					relMove.Y=Math.Abs(refRelSnapPt.v.Z)-tubeRadius;
					relMove.Z=0;
				}
				else if( (modelDesigner.transformManager.motionGismo.selectedAxisIndex1==0 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2==0  ))
				{
					relMove.X=refRelSnapPt.v.X;
					relMove.Y=0;
					relMove.Z=0;
				}
			}
			#endregion

			#region
			// localChange is the centre shift in component space; it stays zero when no size
			// changes.
			Vector3 localChange=Vector3.Zero;			
			
			const float epsilon=0.0001f;
			
			// All six side branches derive the new radius in the same way and differ only in the
			// axis and sign of the centre shift. This branch is for the side at +Y.
			if(this.bottomSideSelected)
			{
				float cylinderH=2f*tubeRadius;
				float ratioFinal=0f;
				bool yzChanged=false;
				if(Math.Abs(relMove.X)>epsilon*Math.Abs(relMove.Y) && Math.Abs(relMove.X)>epsilon*Math.Abs(relMove.Z))
				{
					// heightFinal is max(X,-2r)+2r, the new diameter. For example, r=1 and X=0.5
					// give 2.5 and radius 1.25.
					float heightFinal=Math.Max(relMove.X, - cylinderH)+0.5f*cylinderH + 0.5f*cylinderH;
					if(heightFinal<0) heightFinal=0;
					// A move beyond -2r, which passes through the opposite side, collapses the
					// diameter to 0. The toggle is passed on only when no refVMove was given.
					bool toggle=relMove.X < -cylinderH;
					HandleSideToggle(toggle && refVMove==null);
					if(toggle) heightFinal=0;
					ratioFinal=0.5f*heightFinal;	//	1 unit=0.5f
					yzChanged=true;
				}

				float r2=0;
				bool r2Changed=false;
				// A sideways Y/Z move gives a radius of r+Y or r-Z, whichever component has the
				// larger absolute value, floored at 0. When both the outward and the sideways
				// parts changed, the larger radius wins.
				if(Math.Abs(relMove.Y)>epsilon*Math.Abs(relMove.X) || Math.Abs(relMove.Z)>epsilon*Math.Abs(relMove.X) )
				{
					float value=(Math.Abs(relMove.Y)>Math.Abs(relMove.Z))?relMove.Y:-relMove.Z;
					r2=Math.Max(0,tubeRadius+ value);
					r2Changed=true;
				}

				float max=Math.Max(ratioFinal,r2);
				if(yzChanged && r2Changed)
				{
					max=Math.Max(ratioFinal,r2);
				}
				else if(yzChanged)
				{
					max=ratioFinal;
				}
				else if(r2Changed)
				{
					max=r2;
				}

				if(yzChanged || r2Changed)
				{
				// mov is max-r, which moves the centre toward the selected side by the growth so
				// the opposite side stays fixed. For example, going from r=1 to 1.25 moves the
				// centre to +0.25 while the far side stays at -1.
				float mov=0.5f*(2*max-0.5f*cylinderH-0.5f*cylinderH);					
				localChange=new Vector3(0,mov,0);
				//valid positive val
				modelDesigner.mainForm.bodyModControl.geoSphereParamControl.AssignSize(max);
				}
			}
			else if(this.topSideSelected)
			{
				float cylinderH=2f*tubeRadius;
				float ratioFinal=0f;
				bool yzChanged=false;
				if(Math.Abs(relMove.X)>epsilon*Math.Abs(relMove.Y) && Math.Abs(relMove.X)>epsilon*Math.Abs(relMove.Z))
				{
					// For the -Y side, 2r-min(-X,2r) gives the same diameter as the +Y formula,
					// and mov=r-max moves the centre toward -Y.
					float heightFinal=-(Math.Min(-relMove.X,cylinderH)-0.5f*cylinderH) + 0.5f*cylinderH;
					if(heightFinal<0) heightFinal=0;
					bool toggle=((-relMove.X) > cylinderH);
					HandleSideToggle(toggle && refVMove==null);
					if(toggle) heightFinal=0;
					ratioFinal=0.5f*heightFinal;	//	1 unit=0.5f
					yzChanged=true;
				}

				float r2=0;
				bool r2Changed=false;
				if(Math.Abs(relMove.Y)>epsilon*Math.Abs(relMove.X) || Math.Abs(relMove.Z)>epsilon*Math.Abs(relMove.X) )
				{
					float value=(Math.Abs(relMove.Y)>Math.Abs(relMove.Z))?relMove.Y:-relMove.Z;
					r2=Math.Max(0,tubeRadius+ value);
					r2Changed=true;
				}

				float max=Math.Max(ratioFinal,r2);
				if(yzChanged && r2Changed)
				{
					max=Math.Max(ratioFinal,r2);
				}
				else if(yzChanged)
				{
					max=ratioFinal;
				}
				else if(r2Changed)
				{
					max=r2;
				}

				if(yzChanged || r2Changed)
				{
				float mov=0.5f*(0.5f*cylinderH-2*max+0.5f*cylinderH);					
				localChange=new Vector3(0,mov,0);
				//valid positive val
				modelDesigner.mainForm.bodyModControl.geoSphereParamControl.AssignSize(max);
				}
			}
			else if(this.rightSideSelected)
			{
				// Same as the +Y side, but along +X.
				float cylinderH=2f*tubeRadius;
				float ratioFinal=0f;
				bool yzChanged=false;
				if(Math.Abs(relMove.X)>epsilon*Math.Abs(relMove.Y) && Math.Abs(relMove.X)>epsilon*Math.Abs(relMove.Z))
				{
					float heightFinal=Math.Max(relMove.X, - cylinderH)+0.5f*cylinderH + 0.5f*cylinderH;
					if(heightFinal<0) heightFinal=0;
					bool toggle=relMove.X < -cylinderH;
					HandleSideToggle(toggle && refVMove==null);
					if(toggle) heightFinal=0;
					ratioFinal=0.5f*heightFinal;	//	1 unit=0.5f
					yzChanged=true;
				}

				float r2=0;
				bool r2Changed=false;
				if(Math.Abs(relMove.Y)>epsilon*Math.Abs(relMove.X) || Math.Abs(relMove.Z)>epsilon*Math.Abs(relMove.X) )
				{
					float value=(Math.Abs(relMove.Y)>Math.Abs(relMove.Z))?relMove.Y:-relMove.Z;
					r2=Math.Max(0,tubeRadius+ value);
					r2Changed=true;
				}

				float max=Math.Max(ratioFinal,r2);
				if(yzChanged && r2Changed)
				{
					max=Math.Max(ratioFinal,r2);
				}
				else if(yzChanged)
				{
					max=ratioFinal;
				}
				else if(r2Changed)
				{
					max=r2;
				}

				if(yzChanged || r2Changed)
				{
					float mov=0.5f*(2*max-0.5f*cylinderH-0.5f*cylinderH);					
					localChange=new Vector3(mov,0,0);
					//valid positive val
					modelDesigner.mainForm.bodyModControl.geoSphereParamControl.AssignSize(max);
				}
			}
			else if(this.leftSideSelected)
			{
				// Same as the -Y side, but along -X.
				float cylinderH=2f*tubeRadius;
				float ratioFinal=0f;
				bool yzChanged=false;
				if(Math.Abs(relMove.X)>epsilon*Math.Abs(relMove.Y) && Math.Abs(relMove.X)>epsilon*Math.Abs(relMove.Z))
				{
					float heightFinal=-(Math.Min(-relMove.X,cylinderH)-0.5f*cylinderH) + 0.5f*cylinderH;
					if(heightFinal<0) heightFinal=0;
					bool toggle=((-relMove.X) > cylinderH);
					HandleSideToggle(toggle && refVMove==null);
					if(toggle) heightFinal=0;
					ratioFinal=0.5f*heightFinal;	//	1 unit=0.5f
					yzChanged=true;
				}

				float r2=0;
				bool r2Changed=false;
				if(Math.Abs(relMove.Y)>epsilon*Math.Abs(relMove.X) || Math.Abs(relMove.Z)>epsilon*Math.Abs(relMove.X) )
				{
					float value=(Math.Abs(relMove.Y)>Math.Abs(relMove.Z))?relMove.Y:-relMove.Z;
					r2=Math.Max(0,tubeRadius+ value);
					r2Changed=true;
				}

				float max=Math.Max(ratioFinal,r2);
				if(yzChanged && r2Changed)
				{
					max=Math.Max(ratioFinal,r2);
				}
				else if(yzChanged)
				{
					max=ratioFinal;
				}
				else if(r2Changed)
				{
					max=r2;
				}

				if(yzChanged || r2Changed)
				{
					float mov=0.5f*(0.5f*cylinderH-2*max+0.5f*cylinderH);					
					localChange=new Vector3(mov,0,0);
					//valid positive val
					modelDesigner.mainForm.bodyModControl.geoSphereParamControl.AssignSize(max);
				}
			}
			else if(this.backSideSelected)
			{
				// Same as the +Y side, but along +Z.
				float cylinderH=2f*tubeRadius;
				float ratioFinal=0f;
				bool yzChanged=false;
				if(Math.Abs(relMove.X)>epsilon*Math.Abs(relMove.Y) && Math.Abs(relMove.X)>epsilon*Math.Abs(relMove.Z))
				{
					float heightFinal=Math.Max(relMove.X, - cylinderH)+0.5f*cylinderH + 0.5f*cylinderH;
					if(heightFinal<0) heightFinal=0;
					bool toggle=relMove.X < -cylinderH;
					HandleSideToggle(toggle && refVMove==null);
					if(toggle) heightFinal=0;
					ratioFinal=0.5f*heightFinal;	//	1 unit=0.5f
					yzChanged=true;
				}

				float r2=0;
				bool r2Changed=false;
				if(Math.Abs(relMove.Y)>epsilon*Math.Abs(relMove.X) || Math.Abs(relMove.Z)>epsilon*Math.Abs(relMove.X) )
				{
					float value=(Math.Abs(relMove.Y)>Math.Abs(relMove.Z))?relMove.Y:-relMove.Z;
					r2=Math.Max(0,tubeRadius+ value);
					r2Changed=true;
				}

				float max=Math.Max(ratioFinal,r2);
				if(yzChanged && r2Changed)
				{
					max=Math.Max(ratioFinal,r2);
				}
				else if(yzChanged)
				{
					max=ratioFinal;
				}
				else if(r2Changed)
				{
					max=r2;
				}

				if(yzChanged || r2Changed)
				{
				float mov=0.5f*(2*max-0.5f*cylinderH-0.5f*cylinderH);					
				localChange=new Vector3(0,0,mov);
				//valid positive val
				modelDesigner.mainForm.bodyModControl.geoSphereParamControl.AssignSize(max);
				}
			}
			else if(this.frontSideSelected)
			{
				// Same as the -Y side, but along -Z.
				float cylinderH=2f*tubeRadius;
				float ratioFinal=0f;
				bool yzChanged=false;
				if(Math.Abs(relMove.X)>epsilon*Math.Abs(relMove.Y) && Math.Abs(relMove.X)>epsilon*Math.Abs(relMove.Z))
				{
					float heightFinal=-(Math.Min(-relMove.X,cylinderH)-0.5f*cylinderH) + 0.5f*cylinderH;
					if(heightFinal<0) heightFinal=0;
					bool toggle=((-relMove.X) > cylinderH);
					HandleSideToggle(toggle && refVMove==null);
					if(toggle) heightFinal=0;
					ratioFinal=0.5f*heightFinal;	//	1 unit=0.5f
					yzChanged=true;
				}

				float r2=0;
				bool r2Changed=false;
				if(Math.Abs(relMove.Y)>epsilon*Math.Abs(relMove.X) || Math.Abs(relMove.Z)>epsilon*Math.Abs(relMove.X) )
				{
					float value=(Math.Abs(relMove.Y)>Math.Abs(relMove.Z))?relMove.Y:-relMove.Z;
					r2=Math.Max(0,tubeRadius+ value);
					r2Changed=true;
				}

				float max=Math.Max(ratioFinal,r2);
				if(yzChanged && r2Changed)
				{
					max=Math.Max(ratioFinal,r2);
				}
				else if(yzChanged)
				{
					max=ratioFinal;
				}
				else if(r2Changed)
				{
					max=r2;
				}

				if(yzChanged || r2Changed)
				{
					float mov=0.5f*(0.5f*cylinderH-2*max+0.5f*cylinderH);					
					localChange=new Vector3(0,0,mov);
					//valid positive val
					modelDesigner.mainForm.bodyModControl.geoSphereParamControl.AssignSize(max);
				}
			}
			#endregion
			

			// The base matrix is saved before the parameter change is applied.
			Matrix refMatOld=character.baseMatrix;
			OnObjectParamValueChanged();

			// With no shift, the saved base matrix is put back so the object keeps its placement.
			if(localChange==Vector3.Zero)
			{
				character.baseMatrix=refMatOld;				
			}
			else
			{
				// Otherwise the shift is taken through the frame matrix and written as the base
				// matrix translation, and the frame matrices are updated.
				localChange=Vector3.TransformCoordinate(localChange,inverMat);
				Matrix tt=character.baseMatrix;
				tt.M41=localChange.X;
				tt.M42=localChange.Y;
				tt.M43=localChange.Z;
				character.baseMatrix=tt;
				character.UpdateFrameMatrices();
			}
			
		}

		#region
		/// <summary>
		/// Deselects every polygon, then selects the list for the active side and flags the
		/// selection change for rendering.
		/// </summary>
		protected override void UpdateSidePolySelection()
		{	
			if(canSelectSidePolys==true)
			{
				Component component=(Component)createdCharacter.components[0];
				foreach(BasePolygon poly in component.ar_Polys)
				{
					((Polygon)poly).selected=false;
				}

				ArrayList selectedPolys=new ArrayList();
				if(topSideSelected)
				{
					selectedPolys=CreateBasicObjectOp.PolysTop;
				}
				else if(bottomSideSelected)
				{
					selectedPolys=CreateBasicObjectOp.PolysBottom;
				}
				else if(leftSideSelected)
				{
					selectedPolys=CreateBasicObjectOp.PolysLeft;
				}
				else if(rightSideSelected)
				{
					selectedPolys=CreateBasicObjectOp.PolysRight;
				}
				else if(frontSideSelected)
				{
					selectedPolys=CreateBasicObjectOp.PolysFront;
				}
				else if(backSideSelected)
				{
					selectedPolys=CreateBasicObjectOp.PolysBack;
				}

				foreach(Polygon poly in selectedPolys)
				{
					poly.selected=true;
				}
				// An active side whose list is empty selects every polygon. With no side active,
				// nothing is selected.
				if(selectedPolys.Count==0)
				{
					if(topSideSelected || bottomSideSelected || leftSideSelected || rightSideSelected || frontSideSelected || backSideSelected)
					{
						foreach(BasePolygon poly in component.ar_Polys)
						{
							((Polygon)poly).selected=true;
						}
					}
				}
				component.changeFlags.subObjectSelectionChanged=true;
				component.UpdateElementsRenderInfo();
			}
		}
		#endregion

		public override void OnValueChanged(object sender, float valOld, float valNew)
		{
			bool handled=false;
			// While a side is selected, a typed radius is reverted on the control and routed
			// through SetSizeCore as an outward move of twice the difference. The diameter then
			// grows on the selected side only.
			if(IsInSizeSettingMode && sender==modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius)
			{
				//because object param changed raise min value so it may not being changed as multiple times of radius1,
				//we need to input to side size setting to get the proper value
				handled=true;
				modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value=valOld;
				// For example, changing the radius from 1 to 1.5 gives the move (1,0,0),
				// heightFinal 3, radius 1.5 and a centre shift of 0.5.
				Vector3 vMove=new Vector3(2*(valNew-valOld),0,0 );
				SetSizeCore(Vector3.Zero,null,new ReferenceVector3(vMove));
			}

			// Otherwise the value is accepted and the parameter change is applied.
			if(!handled)
			{
				(sender as NTxtUnitPair).Value=valNew;
				
				this.OnObjectParamValueChanged();
			}

			// Both paths flag a selection change and refresh the transform manager.
			modelDesigner.changeFlags.selectionChanged=true;
			modelDesigner.transformManager.Update();
			base.OnValueChanged (sender,valOld,valNew);
		}
        
		/// <summary>
		/// A view change invalidates the polygons' screen rectangles used for hover picking.
		/// </summary>
		public override void OnViewChanged()
		{
			if(canSelectSidePolys==true)
			{
				createdCharacter.updatePolyScrRectRequired=true;
			}
			base.OnViewChanged ();
		}


		
		/// <summary>
		/// Sizes derived from the panel radius: the height is the diameter, and both "radia" equal
		/// the radius. SetSizeCore uses CreatedCylinderRadia1.
		/// </summary>
		float CreatedCylinderHeight
		{
			get
			{
				return 2*modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value;					
			}
		}
		float CreatedCylinderRadia1
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value;					
			}
		}
		float CreatedCylinderRadia2
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value;					
			}
		}
		float CreatedRadius
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value;					
			}
		}
		
		
		#region create a geosphere object

		/// <summary>
		/// Builds the sphere mesh from the panel, lays out u/v and fills the side lists.
		/// </summary>
		protected override void CreateComponent(bool final, out Component component, out System.Collections.ArrayList materials)
		{
			float radius=0;
			// If reading the radius fails, the radius stays 0.
			try
			{
				radius=modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nTxtPairRadius.Value;
			}
			catch
			{
				
			}

			//base type
			int geoSphereBaseType=2;
			// The base type is 2 by default, 1 for octa and 0 for tetra. Tetra is checked last, so
			// it wins if both are set.
			if(modelDesigner.mainForm.bodyModControl.geoSphereParamControl.rdbOcta.Checked)
			{
				geoSphereBaseType=1;
			}
			if(modelDesigner.mainForm.bodyModControl.geoSphereParamControl.rdbTetra.Checked)
			{
				geoSphereBaseType=0;
			}

			//level
			int level=My3DUtil.GetIntegerValueFromNudControl(modelDesigner.mainForm.bodyModControl.geoSphereParamControl.nudLevel);
			//segment
			int segment=level;
			// Level 1 passes as segment 1. An even level L gives L/2+1, and an odd level above 1
			// gives L/2 plus a one-third edge split. For example, 2→2, 4→3, 3→1 with split, 5→2
			// with split, and 0→1.
			bool needsReduce=false;
			if(level!=1)
			{
				if(level%2!=0)//odd
				{
					needsReduce=true;
					segment=level/2;					
				}
				else
				{
					segment=level/2+1;
				}
			}

	
			CreateGeoSphereComponent(modelDesigner,radius,geoSphereBaseType,segment,out component,out materials);
		
			if(needsReduce)
			{			
				// Requests room for the vertices, edges and polygons the split adds.
				component.ExpandVertexArray(2*component.totalNumEdges+component.totalNumPolys);
				component.ExpandEdgeArray(3*component.totalNumEdges+9*component.totalNumPolys);
				component.ExpandPolyArray(12*component.totalNumPolys);
				//	1	snapshot for vertices available and existing
				ArrayList verticesExistList=new ArrayList();
				// The original vertices and edges are taken as snapshots so that elements inserted
				// during the split are not processed again.
				foreach (Vertex vert in component.ar_Vertexs)
				{
					if(vert!=null)
					{
						verticesExistList.Add(vert);
					}
				}

				// 2	subdivide all edges twice
				ArrayList edgesExistList0=new ArrayList();
				foreach(Edge edge in component.ar_Edges)
				{
					if(edge!=null)
					{
						edgesExistList0.Add(edge);
					}
				}
				
				foreach(Edge edge in edgesExistList0)
				{	
					ArrayList vHRatios=new ArrayList();
					vHRatios.Add((float)(1/3f));					
					vHRatios.Add((float)(2/3f));
					ArrayList vertices;
					ArrayList edges;	
					// Each original edge gets vertices at 1/3 and 2/3, splitting it into three.
					Util.InsertVerticesOnAnEdge(component,edge,vHRatios,false,out vertices,out edges);
				}
				
				#region created additional edges among vertices created on new subdvissions
				// At each original vertex, any pair of its edges that border the same polygon has
				// its far ends joined by a new edge. This cuts off a corner triangle and leaves a
				// central polygon with more than three edges.
				foreach(Vertex vertA in verticesExistList)
				{					
					BaseEdge[] edgesOnA=Vertex.GetEdgeArray(vertA);
					for(int i=0;i<edgesOnA.Length;i++)
					{
						Edge edgeA=edgesOnA[i] as Edge;
						
						for(int j=i+1;j<edgesOnA.Length;j++)
						{
							Edge edgeB=edgesOnA[j] as Edge;
							
							if(edgeB.polyA==edgeA.polyA || edgeB.polyB==edgeA.polyA || edgeB.polyA==edgeA.polyB || edgeB.polyB==edgeA.polyB)
							{
								Vertex vertB=edgeA.vertA!=vertA? edgeA.vertA:edgeA.vertB ;
								Vertex vertC=edgeB.vertA!=vertA? edgeB.vertA:edgeB.vertB ;
								Edge newEdge;
								Util.CreateAnEdgeBtwTwoVertices(component,vertB,vertC,out newEdge);
							}							
						}
					}
				}
				#endregion
				
				//creating regular polys with four vertices need subdivision
				ArrayList needsSubdivision=new ArrayList();
				// Polygons that are not triangles are collected for subdivision.
				foreach(Polygon poly in component.ar_Polys)
				{
					if(poly!=null && component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX!=3)
					{
						needsSubdivision.Add(poly);
					}
				}
				
				foreach(Polygon poly in needsSubdivision)
				{
					// Gathers the centroid and the averaged u/v of the polygon.
					Vector3 pos=Vector3.Zero;
                    float uu = 0;
                    float vv=0;
					BaseVertex[] vertices=poly.GetVertexArray();
					foreach(Vertex vert in vertices)
					{
						pos+=vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
                        // Each vertex adds the u/v of its first attaching group that contains this
                        // polygon, and group 0 is tested together with the first smooth group. For
                        // example, u values 0.2, 0.4 and 0.6 average to 0.4.
                        for (int i = 0; i < vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups; i++)
                        {
                            bool bFound = false;
                            if (i == 0)
                            {
                                if (VertexAttachingGroup.ContainsPoly(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0, ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0, poly))
                                {

                                    uu += vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u;
                                    vv += vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v;
                                    bFound = true;
                                }
                            }
                            else
                            {
                                if (VertexAttachingGroup.ContainsPoly(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i - 1], poly))
                                {

                                    uu += vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i - 1].u;
                                    vv += vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i - 1].v;
                                    bFound = true;
                                }
                            }
                            if (bFound)
                            {
                                break;
                            }
                        }
					}
					// Sums are divided by the full vertex count, including vertices where no group
					// matched.
					pos*=(1/(float)vertices.Length);
                    uu /= vertices.Length;
                    vv /= vertices.Length;
					//	3	performs subidvision
					Vertex topVert;
					// The polygon is subdivided around its centroid, and the new centre vertex
					// gets the averaged u/v.
					Util.SubDividePolygonFull(component,poly,pos,uu,vv,false,out topVert);
				}
				
				//scale
				foreach(Vertex vert in component.ar_Vertexs)
				{
					// Every vertex is projected onto the sphere by normalizing it and multiplying
					// by the radius, which lifts the new vertices off the flat faces.
					if(vert!=null)
					{
						vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Normalize();
						vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX*= (float)(radius);
					}
				}
			}		
			
			
			component.TidyUpSubobjectArrays();

            // UVMapSphere recomputes u and v for every vertex after the split.
            UVMapSphere(component);

			//do sides
			CreateBasicObjectOp.PolysTop.Clear();
			// The side lists are static and shared, so they are rebuilt for each new mesh.
			CreateBasicObjectOp.PolysBottom.Clear();
			CreateBasicObjectOp.PolysLeft.Clear();
			CreateBasicObjectOp.PolysRight.Clear();
			CreateBasicObjectOp.PolysFront.Clear();
			CreateBasicObjectOp.PolysBack.Clear();

			// A face joins a side when its average normal is within 45° of an axis, that is, a dot
			// product above cos45≈0.707. The first match wins in the order +Y, -Y, +X, -X, +Z, -Z.
			// Faces near the diagonals join no list.
			float cosV= (float)Math.Cos (Geometry.DegreeToRadian(45.0f));
			float cosEdgeAce= (float)Math.Cos ((Geometry.DegreeToRadian(60.0f))) ;
			Vector3 vX=new Vector3(1,0,0);
			Vector3 vXX=new Vector3(-1,0,0);
			Vector3 vY=new Vector3(0,1,0);
			Vector3 vYY=new Vector3(0,-1,0);
			Vector3 vZ=new Vector3(0,0,1);
			Vector3 vZZ=new Vector3(0,0,-1);
			foreach(Polygon poly in component.ar_Polys)
			{
				Vector3 avgNorm=poly.GetAverageNormal();
				avgNorm=My3DUtil.NormalizeVector3(avgNorm);
				
				
				// Faces facing +Y go to PolysBottom and faces facing -Y to PolysTop, which matches
				// the points GetSideSettingMatrix uses.
				if(Vector3.Dot(avgNorm,vY)> cosV  ) //y
				{
					CreateBasicObjectOp.PolysBottom.Add(poly);
				}
				else if(Vector3.Dot(avgNorm,vYY)> cosV)
				{
					CreateBasicObjectOp.PolysTop.Add(poly);
				}
				else if(Vector3.Dot(avgNorm,vX)> cosV)//x
				{
					CreateBasicObjectOp.PolysRight.Add(poly);
				}
				else if(Vector3.Dot(avgNorm,vXX)> cosV)
				{
					CreateBasicObjectOp.PolysLeft.Add(poly);
				}
				else if(Vector3.Dot(avgNorm,vZ)> cosV)//z
				{
					CreateBasicObjectOp.PolysBack.Add(poly);
				}
				else if(Vector3.Dot(avgNorm,vZZ)> cosV)
				{
					CreateBasicObjectOp.PolysFront.Add(poly);
				}
			}

			// If no face lies within 45° of an axis, a 60° test (dot above 0.5) fills that list
			// instead. This fallback ignores the other lists, so a face can then belong to several
			// sides.
			if(CreateBasicObjectOp.PolysBottom.Count==0)
			{
				foreach(Polygon poly in component.ar_Polys)
				{
					if(Vector3.Dot(My3DUtil.NormalizeVector3(poly.GetAverageNormal()),vY)> cosEdgeAce)
					{
						CreateBasicObjectOp.PolysBottom.Add(poly);
					}
				}
			}
			if(CreateBasicObjectOp.PolysTop.Count==0)
			{
				foreach(Polygon poly in component.ar_Polys)
				{
					if(Vector3.Dot(My3DUtil.NormalizeVector3(poly.GetAverageNormal()),vYY)> cosEdgeAce)
					{
						CreateBasicObjectOp.PolysTop.Add(poly);
					}
				}
			}
			if(CreateBasicObjectOp.PolysRight.Count==0)
			{
				foreach(Polygon poly in component.ar_Polys)
				{
					if(Vector3.Dot(My3DUtil.NormalizeVector3(poly.GetAverageNormal()),vX)> cosEdgeAce)
					{
						CreateBasicObjectOp.PolysRight.Add(poly);
					}
				}
			}
			if(CreateBasicObjectOp.PolysLeft.Count==0)
			{
				foreach(Polygon poly in component.ar_Polys)
				{
					if(Vector3.Dot(My3DUtil.NormalizeVector3(poly.GetAverageNormal()),vXX)> cosEdgeAce)
					{
						CreateBasicObjectOp.PolysLeft.Add(poly);
					}
				}
			}
			if(CreateBasicObjectOp.PolysBack.Count==0)
			{
				foreach(Polygon poly in component.ar_Polys)
				{
					if(Vector3.Dot(My3DUtil.NormalizeVector3(poly.GetAverageNormal()),vZ)> cosEdgeAce)
					{
						CreateBasicObjectOp.PolysBack.Add(poly);
					}
				}
			}
			if(CreateBasicObjectOp.PolysFront.Count==0)
			{
				foreach(Polygon poly in component.ar_Polys)
				{
					if(Vector3.Dot(My3DUtil.NormalizeVector3(poly.GetAverageNormal()),vZZ)> cosEdgeAce)
					{
						CreateBasicObjectOp.PolysFront.Add(poly);
					}
				}
			}
			// Applies the current side selection to the new polygons.
			UpdateSidePolySelection();
		
		}

        

	#endregion

		#region undo redo related
		

		/// <summary>
		/// The undo snapshot holds the level and the radius, taken as the size along axis 0.
		/// </summary>
		protected override object RetrieveUndoRedoExtraData()
		{
			UndorRedoExtraData obj=new UndorRedoExtraData();
			obj.Level=this.modelDesigner.mainForm.bodyModControl.geoSphereParamControl.Level;
			obj.radius=this.modelDesigner.mainForm.bodyModControl.geoSphereParamControl.GetSize(0);
			return obj;
		}

		/// <summary>
		/// Restores the level and radius, rescales the existing vertices through
		/// OnObjectRadiusValueChanged, then runs the usual parameter-change handling.
		/// </summary>
		protected override void ApplyUndoRedoExtraData(object dataIn)
		{
			UndorRedoExtraData obj=dataIn as UndorRedoExtraData;
			this.modelDesigner.mainForm.bodyModControl.geoSphereParamControl.Level=obj.Level;
			this.modelDesigner.mainForm.bodyModControl.geoSphereParamControl.SetSize(0,obj.radius);
			OnObjectRadiusValueChanged();
			this.OnObjectParamValueChanged();
		}

		/// <summary>
		/// Payload stored with each undo/redo key.
		/// </summary>
		class UndorRedoExtraData
		{
			public int Level;
			public float radius;
		}


		#endregion
	}
}
