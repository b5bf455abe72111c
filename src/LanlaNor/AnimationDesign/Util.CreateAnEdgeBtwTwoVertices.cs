/*
 * Splits polygons of a mesh component by inserting edges, and uses that to triangulate polygons. A
 * polygon can be cut from one of its vertices either to another of its vertices or to a new vertex
 * placed on one of its edges. Either way, the polygon's vertex and edge rings are walked from the
 * starting vertex and divided into two new polygons. The vertices, edges and neighbouring polygons
 * that pointed at the old polygon are then rewired, and the old polygon is removed from the
 * component. Triangulation calls the vertex-to-vertex split over and over, each time on whichever
 * piece still contains both endpoints.
 */
using System;
using System.Collections;
using SlimDX;
	
namespace LanlaNor.AnimationDesign
{

	public partial class Util
	{

/// <summary>
/// Geometry counts requested before a vertex-to-edge split, matching what that split creates: one
/// vertex, three edges (the two halves of the cut edge plus the dividing edge) and two polygons.
/// </summary>
private const int ALLOC_VERTEX = 1;

private const int ALLOC_EDGE = 3;

private const int ALLOC_POLYGON = 2;
/// <summary>
/// Cuts the polygon shared by vertex and edge with a new edge from vertex to a new vertex placed at
/// parameter pos along edge. The old polygon and the old edge are replaced: the edge by two halves,
/// the polygon by two new polygons.
/// </summary>
public static void CreateAnEdgeBtwOneVertexAndOneEdge(Component component, Edge edge, float pos, Vertex vertex, out Vertex createdVertex, out Edge createdEdge, out Edge edge1, out Edge edge2)
{
		
		// The new edge must start from a vertex that is not an endpoint of the edge being cut.
		if(vertex == edge.GetVertA() || vertex == edge.GetVertB())
		{
			throw new Exception();
		}
		
		
		// Throws if vertex and edge do not share a polygon.
		Polygon polyBeSplit = (Polygon)(BaseVertex.GetCommonPolygon(vertex, edge));
		if(polyBeSplit == null)
		{
			throw new Exception();
		}			
		
		BaseVertex[] vertexArray = polyBeSplit.GetVertexArray();
		int index = BaseVertex.IndexOf(vertex, vertexArray);
		if(index < 0)
		{
			throw new Exception();
		}
		
		// Memory is requested up front, before any geometry is created or added to the component.
		component.AllocateNewGeometryInMemory(ALLOC_VERTEX, ALLOC_EDGE, ALLOC_POLYGON);
		
		BaseEdge[] edges = polyBeSplit.GetEdgeArray();			
		
		// Rotates both rings so that vertex sits at index 0 and the walk below starts there. For
		// example, with vertices [Q,P,R] and vertex P (index 1), the new ring is [P,R,Q]. The
		// edges are rotated by the same offset.
		if(index != 0)
		{
			ArrayList vertices = new ArrayList();
			ArrayList edgeNeed = new ArrayList();
			for(int i = 0; i < vertexArray.Length; i++)
			{
				vertices.Add(vertexArray[(i + index) % vertexArray.Length]);
				edgeNeed.Add(edges[(i + index) % edges.Length]);
			}	
			
			
			polyBeSplit.AssignVertexs(vertices);
			polyBeSplit.AssignEdges(edgeNeed);	
			
			
			// The edge array is re-read so that edges[i] lines up with the rotated vertexArray.
			edges = polyBeSplit.GetEdgeArray();
		}  
		
		// reorder edge's vert in same order of polygon
		// swap the pos for point location computation
		ReorderEdgeVertexAccordingToPolygon(polyBeSplit, edge, ref pos);

		// The new vertex gets the position that ComputePositionInVector gives for pos, computed
		// after the reordering step above may have changed pos.
		Vertex vert = new Vertex(component);
		component.AddVertexIntoComponent(vert);
		createdVertex = vert;
		vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = edge.ComputePositionInVector(pos);
		SetInsertedVertexSymmetryInfo(vert, (Vertex)edge.GetVertA(), (Vertex)edge.GetVertB(), pos);
		
		Edge newEdge1 = new Edge(component);
		Edge newEdge2 = new Edge(component);
		edge1 = newEdge1;
		edge2 = newEdge2;
		component.AddEdgeIntoArray(newEdge1);
		component.AddEdgeIntoArray(newEdge2);
		
		// Both halves take the crease weight and the auto-crease flag from the edge they replace.
		ref EdgeSubdCreaseValues subdidInfo1 = ref component.ar_EdgeSubdCreaseValues[newEdge1.edgeIndexInArray];
		ref EdgeSubdCreaseValues subdidInfo2 = ref component.ar_EdgeSubdCreaseValues[newEdge2.edgeIndexInArray];
		subdidInfo1.creaseWeight = subdidInfo2.creaseWeight = component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight;
		ref EdgeSubdCreaseValues subdidInfo3 = ref component.ar_EdgeSubdCreaseValues[newEdge1.edgeIndexInArray];
		ref EdgeSubdCreaseValues subdidInfo4 = ref component.ar_EdgeSubdCreaseValues[newEdge2.edgeIndexInArray];
		subdidInfo3.autCreaseWeightSet = subdidInfo4.autCreaseWeightSet = component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].autCreaseWeightSet;
		
		// Both halves also take the harden and soften flags from the edge they replace.
		ref EdgeModelingAidInfo edgeHardenSoftenInfo1 = ref component.ar_EdgeModelingAidInfos[newEdge1.edgeIndexInArray];
		ref EdgeModelingAidInfo edgeHardenSoftenInfo2 = ref component.ar_EdgeModelingAidInfos[newEdge2.edgeIndexInArray];
		edgeHardenSoftenInfo1.hardenFlag = edgeHardenSoftenInfo2.hardenFlag = component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].hardenFlag;
		ref EdgeModelingAidInfo edgeHardenSoftenInfo3 = ref component.ar_EdgeModelingAidInfos[newEdge1.edgeIndexInArray];
		ref EdgeModelingAidInfo edgeHardenSoftenInfo4 = ref component.ar_EdgeModelingAidInfos[newEdge2.edgeIndexInArray];
		edgeHardenSoftenInfo3.softenFlag = edgeHardenSoftenInfo4.softenFlag = component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].softenFlag;

		Edge divideEdge = new Edge(component);  
		component.AddEdgeIntoArray(divideEdge);
		createdEdge = divideEdge;

		// newEdge1 runs from VertA to the new vertex and newEdge2 from the new vertex to VertB.
		// The walk below depends on this, because it reaches VertA before VertB.
		newEdge1.SetVertA(edge.GetVertA());
		newEdge1.SetVertB(vert);
		newEdge2.SetVertA(vert);
		newEdge2.SetVertB(edge.GetVertB());
		
		newEdge1.selected = newEdge2.selected = edge.selected;
		
		divideEdge.SetVertA(vertex);
		divideEdge.SetVertB(vert);
		
		// VertA and VertB are not given the halves here; ReplaceEdge swaps them in for the old
		// edge further down.
		vert.AddEdge(newEdge1);
		vert.AddEdge(newEdge2);
		vert.AddEdge(divideEdge);
		((Vertex)divideEdge.GetVertA()).AddEdge(divideEdge);   
		
		Polygon newPoly1 = new Polygon(component);
		Polygon newPoly2 = new Polygon(component);
		component.AddPolyIntoArray(newPoly1);
		component.AddPolyIntoArray(newPoly2);
	
		
		newPoly1.isNonsymmetryPolygon = polyBeSplit.isNonsymmetryPolygon;
		newPoly2.isNonsymmetryPolygon = polyBeSplit.isNonsymmetryPolygon;
		newPoly1.SetPolygonGroupHolder(polyBeSplit.polygonGroupHolder);
		newPoly2.SetPolygonGroupHolder(polyBeSplit.polygonGroupHolder);
		
		newPoly1.selected = newPoly2.selected = polyBeSplit.selected;
		
		
		// vEnd collects newPoly1's vertices and vStart collects newPoly2's. pStart/eStart and
		// pEnd/eEnd hold the vertices and edges whose polygon reference must move to newPoly1 or
		// newPoly2.
		ArrayList pStart = new ArrayList();
		ArrayList pEnd = new ArrayList();
		ArrayList eStart = new ArrayList();
		ArrayList eEnd = new ArrayList();
		
		ArrayList vStart = new ArrayList();
		ArrayList vEnd = new ArrayList();
		bool addEndFlag = false;
		vertexArray = polyBeSplit.GetVertexArray();
		// Example: the ring is [P,Q,A,B,R], with vertex P and edge A-B. newPoly1 gets P,Q,A,new
		// with edges P-Q, Q-A, newEdge1, divideEdge. newPoly2 gets P,new,B,R with edges
		// divideEdge, newEdge2, B-R, R-P.
		for(int i = 0; i < vertexArray.Length; i++)
		{
			Vertex vertexSide2 = (Vertex)((BaseVertex)vertexArray[i]);
			if(addEndFlag == false)
			{
				vEnd.Add(vertexSide2);
				
				pStart.Add(vertexSide2);
				
				if (vertexSide2 == ((Vertex)(edge.GetVertA())) )
				{
					vEnd.Add(vert);
					vStart.Add(vertex);
					vStart.Add(vert);
					newPoly1.AddEdge(newEdge1);        
					newPoly1.AddEdge(divideEdge);              
					newPoly2.AddEdge(divideEdge);             
					newPoly2.AddEdge(newEdge2);
					addEndFlag = true;
				}
				else
				{
					// edges[i] is treated as the edge that leaves vertex i. At VertA that edge is
					// the one being cut, so it goes into neither polygon.
					newPoly1.AddEdge(edges[i]);            
					eStart.Add(edges[i]);					
				}
			}
			else
			{
				vStart.Add(vertexSide2);

				pEnd.Add(vertexSide2);
				
				newPoly2.AddEdge(edges[i]);              
				eEnd.Add(edges[i]);
			}
		}
		
		// Vertex lists are set after the walk, so each new polygon's vertex order matches the
		// order its edges were added.
		newPoly1.SetPolygonVertices(BaseVertex.Convert(vEnd));
		newPoly2.SetPolygonVertices(BaseVertex.Convert(vStart));        
		
		divideEdge.SetPolyA(newPoly1);
		divideEdge.SetPolyB(newPoly2);
		
		// On the far side, the halves border the polygon that edge.GetPolyB() returns. That
		// polygon is rewired to the halves by ReEdgeSidePolygonAfterEdgeDivided.
		newEdge1.SetPolyA(newPoly1);        
		newEdge1.SetPolyB(edge.GetPolyB());
		
		newEdge2.SetPolyA(newPoly2);
		newEdge2.SetPolyB(edge.GetPolyB());			
		
		GroupEdgeDividingVertexPolys(vert, polyBeSplit, newPoly1, newPoly2, (Polygon)(edge.GetPolyB()), (Vertex)edge.GetVertA(), (Vertex)edge.GetVertB(), pos);
		
		( (Vertex)edge.GetVertA()).ReplaceEdge(edge, newEdge1);        
		( (Vertex)edge.GetVertB()).ReplaceEdge(edge, newEdge2);
		
		// The starting vertex belongs to both new polygons, so it is split rather than replaced.
		// Every other vertex belongs to exactly one side.
		foreach (Vertex v in pStart)
		{
			if(v == vertex)
			{
				v.SplitPoly(polyBeSplit, newPoly1, newPoly2);
				continue;
			}
			v.ReplacePoly(polyBeSplit, newPoly1); 
		}
		
		foreach (Vertex v in pEnd)
			v.ReplacePoly(polyBeSplit, newPoly2);
		
		foreach (Edge e in eStart)
			e.ReplacePoly(polyBeSplit, newPoly1);
		
		foreach (Edge e in eEnd)
			e.ReplacePoly(polyBeSplit, newPoly2);
		
		ReEdgeSidePolygonAfterEdgeDivided((Polygon)(edge.GetPolyB()), vert, edge,
			newEdge1, newEdge2);
		
		OptimizePolyTriangleFace(newPoly1);
		OptimizePolyTriangleFace(newPoly2);
		OptimizePolyTriangleFace(((Polygon)(edge.GetPolyB())));

		// The new vertex's skin weights are derived from the two endpoints of the cut edge.
		ArrayList cpIndices = new ArrayList();
		cpIndices.Add(edge.GetVertA());
		cpIndices.Add(edge.GetVertB());
		Component.ComputeVertexSkinWeightFromNeighbouringVertices(vert, cpIndices, component);

		// The old edge and polygon are removed only here, because every step above still reads
		// from them. skinMaterial is copied after the removal.
		component.RemoveEdgeFromArray(edge);
		component.RemovePolyFromArray(polyBeSplit);
    
    newPoly1.skinMaterial = polyBeSplit.skinMaterial;
    newPoly2.skinMaterial = polyBeSplit.skinMaterial;
		return;
}
		
		
/// <summary>
/// Convenience overload: finds the common polygon itself, turns off quad preservation and discards
/// the extra outputs.
/// </summary>
public static void CreateAnEdgeBtwTwoVertices(Component component, Vertex vertexA, Vertex vertexB, out Edge createdEdge)
{
			Vertex additionalNewVert; Edge createdEdge2; Polygon commonPoly; Polygon poly1; Polygon poly2;
			CreateAnEdgeBtwTwoVertices(component, null, vertexA, vertexB, false, out createdEdge, out createdEdge2, out additionalNewVert, out commonPoly, out poly1, out poly2);
}

public static void CreateAnEdgeBtwTwoVertices(Component component, Polygon polyIn, Vertex vertexA, Vertex vertexB, out Edge createdEdge)
{
			Vertex additionalNewVert; Edge createdEdge2; Polygon commonPoly; Polygon poly1; Polygon poly2;
			CreateAnEdgeBtwTwoVertices(component, polyIn, vertexA, vertexB, false, out createdEdge, out createdEdge2, out additionalNewVert, out commonPoly, out poly1, out poly2);
}		
		
/// <summary>
/// Overload that keeps quad preservation and its extra outputs but finds the common polygon itself.
/// </summary>
public static void CreateAnEdgeBtwTwoVertices(Component component, Vertex vertexA, Vertex vertexB, 
	bool maintainPolyQuad, out Edge createdEdge, out Edge createdEdge2, out Vertex additionalNewVert)
{
	Polygon commonPoly; Polygon poly1; Polygon poly2;
  CreateAnEdgeBtwTwoVertices(component, null, vertexA, vertexB, 
    maintainPolyQuad, out createdEdge, out createdEdge2, out additionalNewVert, out commonPoly, out poly1, out poly2);
}
/// <summary>
/// Splits commonPoly with a new edge from vertexA to vertexB and returns the two resulting polygons
/// in poly1 and poly2. When maintainPolyQuad is set and the polygon has six edges, it adds a centre
/// vertex and a second cut so that the result is three quads.
/// </summary>
public static void CreateAnEdgeBtwTwoVertices(Component component, Polygon polyIn, Vertex vertexA, Vertex vertexB, 
	bool maintainPolyQuad, 
  out Edge createdEdge, 
  out Edge createdEdge2, 
  out Vertex additionalNewVert, 
  out Polygon commonPoly, out Polygon poly1, out Polygon poly2)
{
		
		// A vertex cannot be joined to itself.
		if(vertexA == vertexB)
		{
			throw new Exception();
		}

		additionalNewVert = null;
		createdEdge2 = null;
		
		// A polygon passed in as polyIn takes priority over searching for a common polygon,
		// because the two vertices may share more than one polygon.
		if (polyIn != null)
		{
			commonPoly = polyIn;
		}
		else
			commonPoly = (Polygon)(BaseVertex.GetCommonPolygon(vertexA, vertexB));

		if(commonPoly == null)
		{
			throw new Exception();
		}		
		
		
		BaseEdge[] edges = commonPoly.GetEdgeArray();
		BaseVertex[] vertexArray = commonPoly.GetVertexArray();  
		Vertex c = null;
		Vector3 cpPos = Vector3.Zero;
		// Quad preservation applies only to hexagons. It looks for a vertex i whose two ring
		// neighbours are A and B; the vertex three steps past i is the opposite corner c. Example:
		// ring v0..v5 with A=v0 and B=v2 gives i=1 and c=v4.
		if ( maintainPolyQuad  && edges.Length == 6)
		{
			for(int i = 0; i < vertexArray.Length; i++)
			{
				BaseVertex bv_m_1 = (BaseVertex)vertexArray[(vertexArray.Length + i - 1) % vertexArray.Length];
				BaseVertex bv_p = (BaseVertex)vertexArray[i];
				BaseVertex bv_p_1 = (BaseVertex)vertexArray[(i + 1) % vertexArray.Length];
				if ((bv_m_1 == vertexA && bv_p_1 == vertexB) ||  (bv_p_1 == vertexA && bv_m_1 == vertexB) )
				{
					c = (Vertex)vertexArray[(i + 3) % vertexArray.Length];
				}
				if( bv_p != vertexA && bv_p != vertexB )
				{
					// cpPos sums every vertex other than A and B. For a hexagon that is four
					// vertices, averaged next.
					cpPos += ((Vertex)bv_p).component.ar_VertexGeometryInfos[bv_p.vertexIndexInArray].vPos_XXX;
				}
			}
			// If A and B are not two steps apart, c stays null and this average is never used.
			cpPos *= 1.0f / (vertexArray.Length - 2);
		}
		
		// allocate 2 polygon + 1 edge
		if ( maintainPolyQuad && c != null )
			component.AllocateNewGeometryInMemory(1, 3, 4);
		else
			component.AllocateNewGeometryInMemory(0, 1, 2);
		
		// After reordering, the arrays are re-read so that the walk starts at vertexA.
		ReorderPolygonVertices(commonPoly, vertexA);
		
		edges = commonPoly.GetEdgeArray();          
		vertexArray = commonPoly.GetVertexArray();
		// reject vertices that are already adjacent
		for(int i = 0; i < vertexArray.Length; i++)
		{
			// A and B must not already be neighbours in the ring, or the new edge would duplicate
			// an existing side.
			if((Vertex)((BaseVertex)vertexArray[i]) == vertexA)
			{
				BaseVertex precedenceVertex  = (BaseVertex)vertexArray[vertexArray.Length + i - 1];
				BaseVertex sequentVertex  = (BaseVertex)vertexArray[(i + 1) % vertexArray.Length];
				if ((Vertex)precedenceVertex == vertexB || (Vertex)sequentVertex == vertexB)
				{
					throw new Exception();
				}
			}
		}		
		
		
		Edge divideEdge = new Edge(component);
		component.AddEdgeIntoArray(divideEdge);
		
		divideEdge.SetVertA(vertexA);
		divideEdge.SetVertB(vertexB);
		
		vertexA.AddEdge(divideEdge);
		vertexB.AddEdge(divideEdge);
		
		
		Polygon newPoly1 = new Polygon(component);
		Polygon newPoly2 = new Polygon(component);
		poly1 = newPoly1;
		poly2 = newPoly2;
		component.AddPolyIntoArray(newPoly1);
		component.AddPolyIntoArray(newPoly2);

		// remain symmetry connectivity
		newPoly1.isNonsymmetryPolygon = commonPoly.isNonsymmetryPolygon;
		newPoly2.isNonsymmetryPolygon = commonPoly.isNonsymmetryPolygon;
		newPoly1.SetPolygonGroupHolder(commonPoly.polygonGroupHolder);
		newPoly2.SetPolygonGroupHolder(commonPoly.polygonGroupHolder);
		
		newPoly1.smoothFlags = newPoly2.smoothFlags = commonPoly.smoothFlags;
    
    
    newPoly1.selected = newPoly2.selected = commonPoly.selected;
		
		
		
		ArrayList pStart = new ArrayList();
		ArrayList pEnd = new ArrayList();
		ArrayList eStart = new ArrayList();
		ArrayList eEnd = new ArrayList();
		
		ArrayList vStart = new ArrayList();
		ArrayList vEnd = new ArrayList();
		bool addEndFlag = false;
		// Example: the ring is [A,P,B,Q,R]. newPoly1 gets A,P,B with edges A-P, P-B, divideEdge.
		// newPoly2 gets A,B,Q,R with edges divideEdge, B-Q, Q-R, R-A.
		for(int i = 0; i < vertexArray.Length; i++)
		{
			Vertex vertexSide2 = (Vertex)((BaseVertex)vertexArray[i]);
			if(addEndFlag == false)
			{
				vEnd.Add(vertexSide2);
				
				pStart.Add(vertexSide2);
				
				// The edge leaving B already belongs to newPoly2's side, so it is added there and
				// not to newPoly1.
				if (vertexSide2 == vertexB )
				{
					vStart.Add(vertexA);
					vStart.Add(vertexB);
					newPoly1.AddEdge(divideEdge);              
					newPoly2.AddEdge(divideEdge);   
					newPoly2.AddEdge(edges[i]);
					eEnd.Add(edges[i]);	
					addEndFlag = true;
				}
				else
				{
					newPoly1.AddEdge(edges[i]);            
					eStart.Add(edges[i]);					
				}
			}
			else
			{
				// add to new Poly2
				vStart.Add(vertexSide2);

				pEnd.Add(vertexSide2);
				
				newPoly2.AddEdge(edges[i]);              
				eEnd.Add(edges[i]);
			}
		}
		
		newPoly1.SetPolygonVertices(BaseVertex.Convert(vEnd));
		newPoly2.SetPolygonVertices(BaseVertex.Convert(vStart));        
		
		divideEdge.SetPolyA(newPoly1);
		divideEdge.SetPolyB(newPoly2);

		
		// A and B border both new polygons and are split. The other vertices before B move to
		// newPoly1.
		foreach (Vertex v in pStart)
		{
			if(v == vertexA || v == vertexB)
			{
				v.SplitPoly(commonPoly, newPoly1, newPoly2);
				continue;
			}
			v.ReplacePoly(commonPoly, newPoly1); 
		}
		foreach (Vertex v in pEnd)
		{
			if(v != vertexA && v != vertexB)
			{
				v.ReplacePoly(commonPoly, newPoly2);
			}
		}
		
		foreach (Edge e in eStart)
			e.ReplacePoly(commonPoly, newPoly1);
		
		foreach (Edge e in eEnd)
			e.ReplacePoly(commonPoly, newPoly2);
		
		
		// The old polygon is removed before its skinMaterial is copied, so that field must still
		// be readable after removal.
		component.RemovePolyFromArray(commonPoly);
    
    newPoly1.skinMaterial = commonPoly.skinMaterial;
    newPoly2.skinMaterial = commonPoly.skinMaterial;
    
    createdEdge = divideEdge;
    // Continuing the hexagon example: the cut v0-v2 gets a midpoint vertex, which is moved to
    // cpPos. Joining c=v4 to it leaves quads v0,v1,v2,m / m,v2,v3,v4 / v0,m,v4,v5. The two halves
    // of the first cut are returned in place of it.
    if ( maintainPolyQuad && c != null )
    {
      Edge edge1, edge2;
      InsertOneVertexOnAnEdge(component, createdEdge, 0.5f, false, out additionalNewVert, out edge1, out edge2);
      additionalNewVert.component.ar_VertexGeometryInfos[additionalNewVert.vertexIndexInArray].vPos_XXX = cpPos;
      Edge ce0, ce1;
      Vertex cv0;
      // This second cut passes false, so it does not try to preserve quads again.
      Util.CreateAnEdgeBtwTwoVertices(component, c, additionalNewVert, false, out ce0, out ce1, out cv0);
      ce0.selected = true;
      createdEdge = edge1;
      createdEdge2 = edge2;
    }

	}


/// <summary>
/// Triangulates p by repeated vertex-to-vertex splits and returns the list of polygons it produced.
/// A polygon with three or fewer vertices yields an empty list, not p itself. The list may hold
/// polygons that a later split removed from the component.
/// </summary>
public static ArrayList TriangulatPolygon(Component c, Polygon p)
{
	BaseVertex[] bvs = p.GetVertexArray();
	ArrayList triPolys = new ArrayList();
	if (bvs.Length > 3)
    {
      int numVertices = 0;
      int numEdges = 0;
      int numPolys = 0;

      // Memory budget: when precomputed triangles exist, it is sized from their count. Otherwise
      // it assumes a fan of n-3 diagonals, each creating one edge and two polygons.
      if (c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces != null)
      {
        numEdges += 2 * c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces.Length;
        numPolys += 4 * c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces.Length;
      }
      else
      {
        // Example: a pentagon needs 2 diagonals, so 2 edges and 4 polygons are requested.
        numEdges += p.NumPolyEdges_XXX() - 3;
        numPolys += 2 * (p.NumPolyEdges_XXX() - 3);
      }

      c.AllocateNewGeometryInMemory(numVertices, numEdges, numPolys);
      if (c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces != null)
      {
        BaseEdge[] edges = p.GetEdgeArray();

        ArrayList reEdges = new ArrayList();
        Polygon poly1 = null; Polygon poly2 = null;
				// Triangulat own face firstly. Conducting Face split would need compute Triangle subdivision edge type.
				triPolys.Add(p);

        // Each precomputed triangle stores indexes into bvs. Each of its three sides is cut only
        // if it is not already an edge.
        for (int polyIdx = 0; polyIdx < c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces.Length; polyIdx++)
        {
          Vertex v0 = (Vertex)bvs[c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces[polyIdx].pt0];
          Vertex v1 = (Vertex)bvs[c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces[polyIdx].pt1];
          Vertex v2 = (Vertex)bvs[c.ar_PolyVertexInfos[p.polyIndexInArray].triFaces[polyIdx].pt2];

					Edge edge, createdEdge2; Vertex additionalNewVert;
					Polygon combinedPoly;

					Polygon polyBeSplit = p; polyBeSplit = null;
          // Earlier splits remove polygons, so only entries still in the component are searched,
          // for one containing both vertices.
          foreach (Polygon pOwnFace in triPolys)
          {
            if (pOwnFace.ContainedInComponent())
            {
              BaseVertex[] bvOwns = pOwnFace.GetVertexArray();

              if (BaseVertex.Contains(v0, bvOwns) && BaseVertex.Contains(v1, bvOwns))
              {
                polyBeSplit = pOwnFace;
                break;
              }
						}
					}
					if ( polyBeSplit == null)
					{
						throw new Exception();
					}
					
					BaseEdge commonEdge = GetCommonEdge(v0, v1);
					// A side is skipped when its edge already exists, either as one of p's
					// original edges or as one added by this loop. An edge joining the two
					// vertices elsewhere does not count.
					if (commonEdge == null || !(BaseEdge.Contains(commonEdge, edges) || reEdges.Contains(commonEdge)))
					{
						Util.CreateAnEdgeBtwTwoVertices(c, polyBeSplit, v0, v1, false, out edge, out createdEdge2, out additionalNewVert, out combinedPoly, out poly1, out poly2);

						triPolys.Add(poly1);
						triPolys.Add(poly2);
						reEdges.Add(edge);
					}

          polyBeSplit = null;
          foreach (Polygon pOwnFace in triPolys)
          {
            if (pOwnFace.ContainedInComponent())
            {
              BaseVertex[] bvOwns = pOwnFace.GetVertexArray();

              if (BaseVertex.Contains(v0, bvOwns) && BaseVertex.Contains(v2, bvOwns))
              {
                polyBeSplit = pOwnFace;
                break;
              }
            }
					}
					if (polyBeSplit == null)
						throw new Exception();
					
					commonEdge = GetCommonEdge(v0, v2);
					if (commonEdge == null || !(BaseEdge.Contains(commonEdge, edges) || reEdges.Contains(commonEdge)))
          {
            Util.CreateAnEdgeBtwTwoVertices(c, polyBeSplit, v0, v2, false, out edge, out createdEdge2, out additionalNewVert, out combinedPoly, out poly1, out poly2);
            triPolys.Add(poly1);
            triPolys.Add(poly2);
            reEdges.Add(edge);
          }

          polyBeSplit = null;
          foreach (Polygon pOwnFace in triPolys)
          {
            if (pOwnFace.ContainedInComponent())
            {
              BaseVertex[] bvOwns = pOwnFace.GetVertexArray();

              if (BaseVertex.Contains(v1, bvOwns) && BaseVertex.Contains(v2, bvOwns))
              {
                polyBeSplit = pOwnFace;
                break;
              }
            }
					}
					if (polyBeSplit == null)
						throw new Exception();
					
					BaseEdge subdivisionEdge = GetCommonEdge(v1, v2);
					if (subdivisionEdge == null || !(BaseEdge.Contains(subdivisionEdge, edges)  || reEdges.Contains(subdivisionEdge) ) )
          {
            Util.CreateAnEdgeBtwTwoVertices(c, polyBeSplit, v1, v2, false, out edge, out createdEdge2, out additionalNewVert, out combinedPoly, out poly1, out poly2);

            triPolys.Add(poly1);
            triPolys.Add(poly2);
            reEdges.Add(edge);
          }
        }
      }
      else
      {
        // The fan starts at vertexOffset and wraps around the ring with modulo.
        int rotateOffset = c.ar_PolyVertexInfos[p.polyIndexInArray].vertexOffset;
        if (bvs.Length == 4)
        {
          foreach (Polygon polyResult in TriangulatePolygon_4(c, p, rotateOffset))
          {
            triPolys.Add(polyResult);
          }
        }
        else
        {
          Polygon lastPolyBeSplit = null;
          Polygon lastPolyBeCombined = null;
          // Step k joins v0 to the vertex k+2 steps ahead. For a pentagon with offset 0, that is
          // v0-v2 and then v0-v3.
          for (int newPolyIdx = 0; newPolyIdx < bvs.Length - 3; newPolyIdx++)
          {
            Vertex v0 = (Vertex)bvs[(rotateOffset) % bvs.Length];
            Vertex v1 = (Vertex)bvs[(newPolyIdx + 2 + rotateOffset) % bvs.Length];

            Edge edge, createdEdge2; Vertex additionalNewVert;
            Polygon combinedPoly;

            Polygon polyIn = null;

            // The first diagonal cuts p itself. Each later one cuts whichever of the two previous
            // pieces contains both endpoints.
            if (newPolyIdx == 0)
              polyIn = p;
            else
            {
              // find which of lastPolyBeSplit and lastPolyBeCombined contains the two vertices

              // mentioning split polygon need to be deleted after split operation completed. Thus, to identify whether splitted polygons would be removed, it is necessary to use the bv list.
              bool foundPoly1 = false; bool foundPoly2 = false;
              BaseVertex[] bvs1 = lastPolyBeSplit.GetVertexArray();
              BaseVertex[] bvs2 = lastPolyBeCombined.GetVertexArray();
              if (BaseVertex.Contains(v0, bvs1) && BaseVertex.Contains(v1, bvs1))
                foundPoly1 = true;
              else if (BaseVertex.Contains(v0, bvs2) && BaseVertex.Contains(v1, bvs2))
                foundPoly2 = true;
              else
                throw new Exception();

              if (foundPoly1)
                polyIn = lastPolyBeSplit;
              else if (foundPoly2)
                polyIn = lastPolyBeCombined;
            }

            Util.CreateAnEdgeBtwTwoVertices(c, polyIn, v0, v1, false,
              out edge, out createdEdge2, out additionalNewVert, out combinedPoly, out lastPolyBeSplit, out lastPolyBeCombined);

            // Both pieces are recorded, including a piece that the next diagonal will split and
            // remove.
            triPolys.Add(lastPolyBeSplit);
            triPolys.Add(lastPolyBeCombined);
          }
        }
      }
    }
    return triPolys;
}						
	}
}
