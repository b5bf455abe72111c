/*
 * Builds a subdivided child component from its parent component. It first gives each of the
 * child's first totalNumVertexs vertices the attributes, flags and symmetry data of the parent
 * vertex with the same index, and records a one-to-one parent/child index mapping. It then hands
 * new-vertex creation to SubdivideComponentGeometry. Unless the component's character holder turns
 * smoothing off, it calls UpdateSubdvisionControlData and turns that per-vertex adjacency data
 * into a smoothing offset added to every position. All offsets are computed before any position
 * moves. At the end it resets the symmetry records and clears every temporary split link on
 * vertices, edges and polygons.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Threading;
using System.Threading.Tasks;

using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class Util
    {
		public static void SubDivideComponent(Component component, Component parentComponent, int finalSubLevel) 
		{
			// Walks only the parent's vertex count, so the child's arrays must already hold
			// objects in at least that many leading slots; the child vertex with index i is the
			// carried-over copy of parent vertex i.
			for(int i = 0; i < parentComponent.totalNumVertexs; i ++){
				// Carried-over vertices start as connected, and their stored index is made to
				// match their array slot so the index-based info arrays below line up with them.
				component.ar_Vertexs[i].isIsolated = false;
				component.ar_Vertexs[i].vertexIndexInArray = i;
				// Copies the per-vertex attributes through CopyVertexAttributes, using the same
				// index i on both sides; the lines after it copy further fields one by one.
				component.CopyVertexAttributes(i, parentComponent, i);
				((Vertex)component.ar_Vertexs[i]).splitVertex = ((Vertex)parentComponent.ar_Vertexs[i]).splitVertex;
				// The child starts from the parent's exact position. Any smoothing change is added
				// later as an offset, not computed from a fresh position.
				component.ar_VertexGeometryInfos[i].vPos_XXX = parentComponent.ar_VertexGeometryInfos[i].vPos_XXX;
				((Vertex)component.ar_Vertexs[i]).isOriginalSubVertex = ((Vertex)parentComponent.ar_Vertexs[i]).isOriginalSubVertex;
				// The edge count is carried over, but the next statement only sizes edgesExtended
				// to the parent's length; its entries are not copied here and start at zero.
				component.ar_VertexEdgeInfos[i].numEdges = parentComponent.ar_VertexEdgeInfos[i].numEdges;
				// When the parent has no extended edge array, the child's edgesExtended is left as
				// it already was.
				if(parentComponent.ar_VertexEdgeInfos[i].edgesExtended != null)
					component.ar_VertexEdgeInfos[i].edgesExtended = new int[parentComponent.ar_VertexEdgeInfos[i].edgesExtended.Length];

				// Both hidden flags are inherited, so a vertex hidden on the parent stays hidden
				// after subdivision.
				component.ar_Vertexs[i].selfHidden = parentComponent.ar_Vertexs[i].selfHidden;
				component.ar_Vertexs[i].polyHidden = parentComponent.ar_Vertexs[i].polyHidden;
			
				((Vertex)component.ar_Vertexs[i]).weight = ((Vertex)parentComponent.ar_Vertexs[i]).weight;
				((Vertex)component.ar_Vertexs[i]).splitVertex = ((Vertex)parentComponent.ar_Vertexs[i]).splitVertex;
				((Vertex)component.ar_Vertexs[i]).subdivisionHidden = ((Vertex)parentComponent.ar_Vertexs[i]).subdivisionHidden;
				// The four symmetry fields are copied as they are. symmetryVertexIndex still holds
				// a parent index, which equals the child index for carried-over vertices because
				// the indices match one to one.
				component.ar_VertexSymmetryInfos[i].symmetryVertexIndex = parentComponent.ar_VertexSymmetryInfos[i].symmetryVertexIndex;
				component.ar_VertexSymmetryInfos[i].symmetryNone = parentComponent.ar_VertexSymmetryInfos[i].symmetryNone;
				component.ar_VertexSymmetryInfos[i].symmetryCenter = parentComponent.ar_VertexSymmetryInfos[i].symmetryCenter;
				component.ar_VertexSymmetryInfos[i].symmetryPositive = parentComponent.ar_VertexSymmetryInfos[i].symmetryPositive;
			}
			// A second pass over the same range records how each carried-over vertex maps across
			// levels. It runs after the attribute copy, though it does not read what that copy
			// wrote.
			for(int j = 0; j < parentComponent.totalNumVertexs; j ++){
				// Marks each carried-over vertex's subdivision record as filled in.
				component.vertexSubdivisionInfos[j].assigned = true;
				Vertex pV = (Vertex)parentComponent.ar_Vertexs[j];
				Vertex cV = (Vertex)component.ar_Vertexs[j];
				// Both directions of the mapping are identity: parent vertex j's child is j, and
				// child vertex j's parent is j.
				parentComponent.vertexSubdivisionInfosChildVertexIndex[j] = j;
				component.vertexSubdivisionInfosParentVertexIndex[j] = j;
				// At level 1 the parent is the top mesh, so the top ancestor of vertex j is j
				// itself. At deeper levels the parent's stored top ancestor is passed down. For
				// example, at level 3, vertex 5 points to whatever top vertex level-2 vertex 5
				// pointed to.
				if(component.subdivisionLevel == 1)
					component.vertexSubdivisionInfosTopParentVertexIndex[j] = j;
				else
					component.vertexSubdivisionInfosTopParentVertexIndex[j] = parentComponent.vertexSubdivisionInfosTopParentVertexIndex[j];
				// A vertex is a hard corner in the child if the parent marked it either by hand or
				// automatically (isSubdHardCorner_Auto). The child keeps only the combined flag.
				component.ar_VertexGeometryInfos[j].isSubdHardCorner = parentComponent.ar_VertexGeometryInfos[j].isSubdHardCorner || parentComponent.ar_VertexGeometryInfos[j].isSubdHardCorner_Auto;
			}
			int subLevel = component.subdivisionLevel;
			// Starts a timer; diagnose gathers the elapsed time at each stage, labelled pStart,
			// pEnd, smth start and so on.
			float beginTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
			string diagnose = String.Empty; diagnose += (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - beginTime).ToString();
			bool isSymmetry = false;
			if(component.symmetryAxis == 5)
				isSymmetry = false;
			// These four tables are passed empty to SubdivideComponentGeometry. Later they are
			// read only in the branch where isSymmetry is set.
			Hashtable vertSplit_Edges = new Hashtable();
			Hashtable edgeSplit_Vertexs = new Hashtable();
			Hashtable polySplit_Vertexs = new Hashtable();
			Hashtable vertexSplit_Polygon = new Hashtable();
			if(isSymmetry){
				if(isSymmetry){
					foreach(Vertex v in component.ar_Vertexs){
						if(v != null){
							if(v != null){
								v.splitVertex = null;
							}
						}
					}
					foreach(Edge e in component.ar_Edges){
						if(e != null){
							if(e != null){
								component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge = null;
							}
						}
					}

					foreach(Polygon p in component.ar_Polys){
						if(p != null){
							if(p != null)
								p.splitPoly = null;
						}
					}
					foreach(Vertex v in component.ar_Vertexs){
						if(v != null){
							if(component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone || !component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter){
								if(v.splitVertex == null){
									Vertex symV = (Vertex)BaseVertex.GetSymmetricalVertex(v);
									if(symV != null && symV != v){
										v.splitVertex = symV;
										symV.splitVertex = v;
									}
								}
							}
						}
					}

					foreach(Vertex v in component.ar_Vertexs){
						if(v != null){
							if(component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone || !component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter){
								if(v.splitVertex != null){
									if(v.splitVertex != null){
										BaseEdge[] v1Edges = BaseVertex.GetEdgeArray(v);
										BaseEdge[] splitV1Edges = BaseVertex.GetEdgeArray(v.splitVertex);
										foreach(Edge e1 in v1Edges){
											if(component.ar_EdgeModelingAidInfos[e1.edgeIndexInArray].splitEdge == null){
												Vertex otherVert = BaseEdge.GetVertA(e1) != v ? (Vertex)BaseEdge.GetVertA(e1) : (Vertex)BaseEdge.GetVertB(e1);
												foreach(Edge e2 in splitV1Edges){
													if(e2 != e1){
														Vertex otherSplitVert = BaseEdge.GetVertA(e2) != v.splitVertex ? (Vertex)BaseEdge.GetVertA(e2) : (Vertex)BaseEdge.GetVertB(e2);
														if(otherSplitVert.splitVertex == otherVert || otherSplitVert == otherVert){
															component.ar_EdgeModelingAidInfos[e1.edgeIndexInArray].splitEdge = e2;
															component.ar_EdgeModelingAidInfos[e2.edgeIndexInArray].splitEdge = e1;
															break;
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
					foreach(Polygon poly in component.ar_Polys){
						if(poly != null){
							if(poly.splitPoly == null){
								Polygon splitPoly = Util.GetSymmetricalPolygon(poly);
								if(splitPoly != null){
									poly.splitPoly = splitPoly;
									splitPoly.splitPoly = poly;
								}
							}
						}
					}
				}
			}
			ArrayList vertex_all = new ArrayList();
			foreach(object v in component.ar_Vertexs)
				vertex_all.Add(v);
			ArrayList edge_all = new ArrayList();
			foreach(object e in component.ar_Edges)
				edge_all.Add(e);

			diagnose += "\r\n"; diagnose += (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - beginTime).ToString(); diagnose += " pStart";
			// Creates the subdivided topology and new vertices. Everything below uses
			// component.ar_Vertexs as it stands after this call, including the new vertices.
			SubdivideComponentGeometry(component, parentComponent, isSymmetry, vertSplit_Edges, edgeSplit_Vertexs, polySplit_Vertexs, vertexSplit_Polygon, finalSubLevel);
			diagnose += "\r\n"; diagnose += (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - beginTime).ToString(); diagnose += " pEnd";

			bool doNormals = false;
			if(doNormals){
				foreach(BasePolygon p in component.ar_Polys)
					BasePolygon.ComputeNormals(p);
			}
			diagnose += "\r\n"; diagnose += (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - beginTime).ToString(); diagnose += " smth start";
			// Smoothing runs when there is no character holder, or when the holder's sudNotSmooth
			// flag is false. Otherwise positions stay exactly as SubdivideComponentGeometry left
			// them.
			if(component.characterHolder == null || !component.characterHolder.sudNotSmooth){
				//we will smooth using the attaching group on the parentcomponent
				//it has already been recorded
				//but we need to record vertexIndexInArray
				BaseVertex[] allVerts = component.ar_Vertexs;
				SlimDX.Vector2[] originalUV_AG = null;
				bool pack = false;
				VertexAttachingGroupPolyIndexInfo[] vertexAttachingGroupPolyIndicesInfos = null;
				PolygonVertexPostionUVInfo[] vertexPostionUVInfos = null;
				// Re-numbers each vertex to its slot and saves its unsmoothed position in
				// vertexSubdivisionInfosPosBeforeSmooth. This happens before
				// UpdateSubdvisionControlData and before any offset is applied, so the saved value
				// is the raw subdivided position.
				for(int i = 0; i < component.totalNumVertexs; i ++){
					((Vertex)allVerts[i]).vertexIndexInArray = i;
					component.vertexSubdivisionInfosPosBeforeSmooth[i] = component.ar_VertexGeometryInfos[i].vPos_XXX;
				}
				// Fills the per-vertex adjacency lists, modifiers and weights that both smoothing
				// loops below read. It must run before them.
				UpdateSubdvisionControlData(component,parentComponent, finalSubLevel, true);
				//now record the smooth weighted values
				int numVertexs = allVerts.Length;
				// With no vertices, both loops are skipped and nothing is accumulated.
				if(numVertexs > 0){
					// The serial loop is used when multithreading is disabled; otherwise the
					// parallel branch below does the same per-vertex work.
					if(AbstractGraphicWindow.MultiThreadingDisabled || numVertexs < 1){
						for(int vertI = 0; vertI < numVertexs; vertI ++){
							// vSmooVal is the weighted sum of the vectors from this vertex to each
							// of its affecting neighbours: the sum over k of modifier_k ×
							// (pos[adj_k] − pos[vertI]).
							SlimDX.Vector3 vSmooVal = SlimDX.Vector3.Zero;
							int numEffectedEdges = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].numEffectedEdges;
							float adjModifier;
							int adjIndex;
							// The first four neighbours sit in fixed slots 0–3 and any further
							// ones sit in subdivisionInfosSmoothAdjVertexsExtended, so each case
							// reads exactly numEffectedEdges entries. A count of zero or less also
							// lands in default, which reads the four fixed slots.
							switch(numEffectedEdges)
							{
							case 1:
								adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
								adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexIndex);
								// Worked example with two neighbours, both modifiers 0.5: vertex
								// at (0,0,0), neighbours at (2,0,0) and (0,2,0). The contributions
								// are 0.5×(2,0,0) + 0.5×(0,2,0), giving vSmooVal = (1,1,0).
								vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								break;
							case 2:
								adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
								adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexIndex);
								vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexModifier;
								adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexIndex);
								vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								break;
							case 3:
								adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
								adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexIndex);
								vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexModifier;
								adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexIndex);
								vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex2.adjVertexModifier;
								adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex2.adjVertexIndex);
								vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								break;
							case 4:
								adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
								adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexIndex);
								vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexModifier;
								adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexIndex);
								vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex2.adjVertexModifier;
								adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex2.adjVertexIndex);
								vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex3.adjVertexModifier;
								adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex3.adjVertexIndex);
								vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								break;
							default:
								adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
								adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexIndex);
								vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexModifier;
								adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexIndex);
								vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex2.adjVertexModifier;
								adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex2.adjVertexIndex);
								vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex3.adjVertexModifier;
								adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex3.adjVertexIndex);
								vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								// For more than four neighbours the extended array holds the rest
								// from index 0. With numEffectedEdges = 6 this loop reads
								// Extended[0] and Extended[1] after slots 0–3.
								for(int i = 0; i < component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].numEffectedEdges - 4; i ++)
								{
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertexsExtended[i].adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertexsExtended[i].adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
								}
								break;
							}
							// The summed vector is scaled by the vertex's own smoothing weight and
							// added to, not written over, the stored smoothing value. With weight
							// 0.25 and vSmooVal (1,1,0), the vertex gains (0.25,0.25,0).
							component.vertexSubdSmoothingValues[vertI] += component.vertexSubdivisionInfosAdjSmoothWeight[vertI] * vSmooVal;
						}
					}
					else{
						// Partitioner.Create splits 0..numVertexs into contiguous ranges; Item1 is
						// inclusive and Item2 exclusive. Each iteration reads positions, which
						// nothing changes until the apply loop, and writes only its own
						// vertexSubdSmoothingValues slot, so the ranges give the same result in
						// any order.
						Parallel.ForEach(Partitioner.Create(0, numVertexs), (range, loopState) =>
						{
							for(int vertI = range.Item1; vertI < range.Item2; vertI ++){
								// vSmooVal, adjModifier and adjIndex are declared inside the range
								// loop, so each worker thread has its own copies and no
								// accumulator is shared.
								SlimDX.Vector3 vSmooVal = SlimDX.Vector3.Zero;
								float adjModifier;
								int adjIndex;
								int numEffectedEdges = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].numEffectedEdges;
								// Same neighbour layout as in the serial switch: fixed slots 0–3,
								// then the extended array for counts above four.
								switch(numEffectedEdges)
								{
								case 1:
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									break;
								case 2:
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									break;
								case 3:
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex2.adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex2.adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									break;
								case 4:
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex2.adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex2.adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex3.adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex3.adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									break;
								default:
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex0.adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex1.adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex2.adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex2.adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex3.adjVertexModifier;
									adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertex3.adjVertexIndex);
									vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									// As in the serial loop, this reads numEffectedEdges − 4
									// extended entries.
									for(int i = 0; i < component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].numEffectedEdges - 4; i ++)
									{
										adjModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertexsExtended[i].adjVertexModifier;
										adjIndex = (component.vertexSubdivisionInfosSmoothAdjVertexs[vertI].subdivisionInfosSmoothAdjVertexsExtended[i].adjVertexIndex);
										vSmooVal += adjModifier * (component.ar_VertexGeometryInfos[adjIndex].vPos_XXX - component.ar_VertexGeometryInfos[vertI].vPos_XXX);
									}
									break;
								}
								// Each vertex's weighted offset is added to its own slot only,
								// matching the serial path exactly.
								component.vertexSubdSmoothingValues[vertI] += component.vertexSubdivisionInfosAdjSmoothWeight[vertI] * vSmooVal;
							}
							// Ends the work for this range; the other ranges carry on.
							return;
						});
					}
				}


				//we use attaching group on the smoothed vertex
				//because it is attaching group not attached group


				if(pack){
					int numVerts = 0; foreach(Vertex v in allVerts) numVerts += v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups;
					originalUV_AG = new SlimDX.Vector2[numVerts];
				}
				diagnose += "\r\n"; diagnose += (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - beginTime).ToString(); diagnose += " smth middle";
				if(pack){
					for(int v = 0; v < allVerts.Length; v++){
						try{
							Vertex v_ = (Vertex)allVerts[v];
							//we compute the attaching group seperately because we need t and b for this smoothed vertex
							Vector3 t; Vector3[] bs; Vector3[] ns;
							ComputeTextureTengents(v_, out t, out bs, out ns);
							Vector3 vSmooVal = component.vertexSubdSmoothingValues[v] - SlimDX.Vector3.Dot(component.vertexSubdSmoothingValues[v], t) * t;
							for(int i = 0; i < v_.component.ar_VertexAttachingGroupInfos[v_.vertexIndexInArray].numAttachingGroups; i++){
								Vector3 bT = bs[i];
								Vector3 nT = ns[i];
								Vector3 tT = t;
								nT = nT.Length() * My3DUtil.NormalizeVector3(Vector3.Cross(tT, bT));
								Matrix local = Matrix.Identity;
								local.M11 = bT.X; local.M12 = bT.Y; local.M13 = bT.Z;
								local.M21 = nT.X; local.M22 = nT.Y; local.M23 = nT.Z;
								local.M31 = tT.X; local.M32 = tT.Y; local.M33 = tT.Z;
								vSmooVal = Vector3.TransformNormal(vSmooVal, Matrix.Invert(local));
								if(float.IsInfinity(vSmooVal.X)||float.IsNaN(vSmooVal.X))
									vSmooVal.X = 0;
								if(float.IsInfinity(vSmooVal.Y)||float.IsNaN(vSmooVal.Y))
									vSmooVal.Y = 0;
								originalUV_AG[v + i] = new Vector2(vSmooVal.X, vSmooVal.Y);
							}
						}
						catch(Exception e){
							if(AbstractGraphicWindow.DebugingStatic){
								MessageBox.Show(e.ToString());
							}
						}
					}
				}
				diagnose += "\r\n"; diagnose += (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - beginTime).ToString(); diagnose += " smth middle2";
				{//apply smoothed value
					bool adjUVWAfterSmooth = false;
					{
						if(adjUVWAfterSmooth){
							vertexAttachingGroupPolyIndicesInfos = null;
							vertexPostionUVInfos = null;
							//now we update the  AG UVI_POVRWrapper
							BaseComponent.RecordVertexPostionUVInfoRecord(component, out vertexAttachingGroupPolyIndicesInfos, out vertexPostionUVInfos);
						}

						// Applies the smoothing. Each vertex moves by its accumulated offset, e.g.
						// (0,0,0) plus (0.25,0.25,0) gives (0.25,0.25,0). This is done only after
						// every offset has been computed, so each offset was based on unmoved
						// neighbour positions.
						for(int v = 0; v < allVerts.Length; v++){
							component.ar_VertexGeometryInfos[v].vPos_XXX += component.vertexSubdSmoothingValues[v];
							if(pack){
								for(int i = 0; i < component.ar_VertexAttachingGroupInfos[v].numAttachingGroups; i++){
									if(i == 0){
										component.ar_VertexAttachingGroupInfos[v].attachingGroup0.u += originalUV_AG[v + i].X;// this value is uv, not xyz
										component.ar_VertexAttachingGroupInfos[v].attachingGroup0.v += originalUV_AG[v + i].Y;
									}
									else{
										component.ar_VertexAttachingGroupInfos[v].attachingGroupsExtended[i - 1].u += originalUV_AG[v + i].X;
										component.ar_VertexAttachingGroupInfos[v].attachingGroupsExtended[i - 1].v += originalUV_AG[v + i].Y;
									}
								}
							}
						}
						if(adjUVWAfterSmooth){
							foreach(Vertex v in component.ar_Vertexs){
								LanlaNor.BaseComponent.UpdateVertexUVAfterTransformed(component, v, vertexAttachingGroupPolyIndicesInfos, vertexPostionUVInfos);
							}
						}
					}
				}
			}
			diagnose += "\r\n"; diagnose += (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - beginTime).ToString(); diagnose += " smth end";
			// With isSymmetry off, every vertex in the first totalNumVertexs slots is marked as
			// having no symmetry partner, overriding the flag copied from the parent.
			if(!isSymmetry)
			{
				for(int i = 0; i < component.totalNumVertexs; i ++){
					component.ar_VertexSymmetryInfos[i].symmetryNone = true;
				}
			}
			else{
				for(int i = 0; i < component.totalNumVertexs; i ++)
				{
					((Vertex)component.ar_Vertexs[i]).vertexIndexInArray = i;
					component.ar_VertexSymmetryInfos[i].symmetryVertexIndex = -1;
				}
				foreach(Vertex v in component.ar_Vertexs)
				{
					if(v.splitVertex != null){
						v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryVertexIndex = v.splitVertex.vertexIndexInArray;
					}
				}
				foreach(Vertex v0 in edgeSplit_Vertexs.Values)
				{
					Edge e = (Edge)vertSplit_Edges[v0];
					if(v0.component.ar_VertexSymmetryInfos[v0.vertexIndexInArray].symmetryNone || !v0.component.ar_VertexSymmetryInfos[v0.vertexIndexInArray].symmetryCenter)
					{
						if(v0.splitVertex == null && component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge != null)
						{
							Vertex splitVert = (Vertex)edgeSplit_Vertexs[component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge];
							if(splitVert != null)
							{
								v0.component.ar_VertexSymmetryInfos[v0.vertexIndexInArray].symmetryVertexIndex = splitVert.vertexIndexInArray;
								v0.splitVertex = splitVert;
								splitVert.component.ar_VertexSymmetryInfos[splitVert.vertexIndexInArray].symmetryNone = false;
								splitVert.component.ar_VertexSymmetryInfos[splitVert.vertexIndexInArray].symmetryCenter = false;
								splitVert.component.ar_VertexSymmetryInfos[splitVert.vertexIndexInArray].symmetryPositive = !v0.component.ar_VertexSymmetryInfos[v0.vertexIndexInArray].symmetryPositive;
								splitVert.component.ar_VertexSymmetryInfos[splitVert.vertexIndexInArray].symmetryVertexIndex = v0.vertexIndexInArray;
								splitVert.splitVertex = v0;
							}
						}
					}
				}
				foreach(Vertex v0 in vertexSplit_Polygon.Values)
				{
					Polygon p = (Polygon)polySplit_Vertexs[v0];
					if(v0.component.ar_VertexSymmetryInfos[v0.vertexIndexInArray].symmetryNone || !v0.component.ar_VertexSymmetryInfos[v0.vertexIndexInArray].symmetryCenter)
					{
						if(v0.splitVertex == null && p.splitPoly != null)
						{
							Vertex splitVert = (Vertex)vertexSplit_Polygon[p.splitPoly];
							if(splitVert != null)
							{
								v0.component.ar_VertexSymmetryInfos[v0.vertexIndexInArray].symmetryVertexIndex = splitVert.vertexIndexInArray;
								v0.splitVertex = splitVert;
								splitVert.component.ar_VertexSymmetryInfos[splitVert.vertexIndexInArray].symmetryNone = false;
								splitVert.component.ar_VertexSymmetryInfos[splitVert.vertexIndexInArray].symmetryCenter = false;
								splitVert.component.ar_VertexSymmetryInfos[splitVert.vertexIndexInArray].symmetryPositive = !v0.component.ar_VertexSymmetryInfos[v0.vertexIndexInArray].symmetryPositive;
								splitVert.component.ar_VertexSymmetryInfos[splitVert.vertexIndexInArray].symmetryVertexIndex = v0.vertexIndexInArray;
								splitVert.splitVertex = v0;
							}
						}
					}
				}
			}
			// Clears each vertex's split link so none carries over into a later subdivision. A
			// vertex still holding a negative partner index is given its own index, e.g. vertex 7
			// with −1 becomes 7. Indices of zero or more, including ones copied from the parent,
			// are kept.
			foreach(Vertex v in component.ar_Vertexs){
				v.splitVertex = null;
				if(component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryVertexIndex < 0)
					component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryVertexIndex = v.vertexIndexInArray;
			}
			// Every edge's splitEdge link is cleared the same way, so no edge-to-edge pairing
			// survives this call.
			foreach(Edge e in component.ar_Edges){
				component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge = null;
			}
			// Polygon splitPoly links are cleared too, so the component leaves with no vertex,
			// edge or polygon split links set.
			foreach(Polygon p in component.ar_Polys){
				p.splitPoly = null;
			}
			// Adds the total elapsed time as the last entry in diagnose.
			diagnose += "\r\n"; diagnose += (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - beginTime).ToString();
		}
	}
}
