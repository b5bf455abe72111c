/*
 * Removes polygons from a mesh component while keeping its edge and vertex connections consistent,
 * and uses edge sizes to find and delete coinciding duplicate polygons. RemovePolygons gets the
 * selection's edge and vertex lists from GetSelectedPolygonGroupInfo. It detaches selected
 * polygons from the vertices and edges they share with the rest of the mesh, drops edges and
 * vertices left with no connections, and only then removes them from the component's arrays.
 * RemoveOverlappingPolygons derives a tolerance from GetShortestNoneZeroEdgeSize and pairs each
 * given polygon with a coinciding polygon outside the list. It deletes both through
 * RemovePolygons, then welds the matched vertices and open edges. Several routines use generalFlag
 * on edges and vertices as scratch marks, overwriting whatever values they held.
 */
using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
  public partial class Util
  {
    /// <summary>
    /// Convenience overload for callers that do not need the lists of edges and vertices that were
    /// removed; it clears both lists before returning.
    /// </summary>
    public static void RemovePolygons(Component component, 
                                      ArrayList polys)
    {
      ArrayList isolatedVertices, isolatedEdges;
      RemovePolygons(component, polys, out isolatedVertices, out isolatedEdges);
      if (isolatedVertices != null)
      {
        isolatedVertices.Clear();
      }
      if (isolatedEdges != null)
      {
        isolatedEdges.Clear();
      }
    }

    /// <summary>
    /// Decides what to detach from each polygon's selected flag, not from membership in polys, so
    /// the selected flags should match polys; the polys list only drives the final array removal.
    /// </summary>
    public static void RemovePolygons(Component                                        component, 
                                      ArrayList                                        polys,
                                      out ArrayList                                    isolatedVertices,
                                      out ArrayList                                    isolatedEdges)
    {
      isolatedVertices = new System.Collections.ArrayList();
      isolatedEdges = new System.Collections.ArrayList();
      ArrayList facingVertexPairs, borderVertexPairs;
      ArrayList facingEdgePairs, borderEdgePairs;
      ArrayList polyEdges, polyVertices;
      ArrayList neitherEdgeList, NeitherVertexList;
      ArrayList otherEdgeList, otherVertexList;
      // Fills the classification lists this method reads; the code treats the vertex lists as
      // holding Vertex items and the edge lists as holding Edge items.
      GetSelectedPolygonGroupInfo(polys, out facingVertexPairs, out borderVertexPairs, out facingEdgePairs, out borderEdgePairs,
        out polyEdges, out polyVertices, out neitherEdgeList, out NeitherVertexList, out otherEdgeList, out otherVertexList);

      // remove the internal polygons from the smooth groups in the external vertices
      foreach(Vertex v in borderVertexPairs)
      {
        // A border vertex keeps its unselected polygons; only selected ones leave its smooth
        // groups.
        ArrayList polysAssociated = v.GetAllPolysFromSmoothGroups();
        foreach(Polygon p in polysAssociated)
        {
          if (p.selected)
          {
            Vertex.RemovePoly(v, p);
          }
        }
      }
      
      // eliminate the inner facing edges
      ArrayList isolatedEdgeList = new System.Collections.ArrayList();
      // The two marking passes run in this order so that an edge appearing in both lists ends up
      // false; only edges found solely in facingEdgePairs count as interior and are stripped
      // below.
      foreach(Edge e in facingEdgePairs)
      {
        e.generalFlag = true;
      }
      foreach(Edge e in borderEdgePairs)
      {
        e.generalFlag = false;
      }
      foreach(Edge e in facingEdgePairs)
      {
        if (e.generalFlag) // is facing edge
        {
          // An interior edge belongs only to removed polygons, so it is unlinked from both end
          // vertices, queued for array removal and reported as isolated.
          isolatedEdgeList.Add(e);
          e.GetVertA().RemoveEdge(e);
          e.GetVertB().RemoveEdge(e);
          isolatedEdges.Add(e);
        }
      }
      foreach(Edge e in borderEdgePairs)
      {
        // The flag is set true and not changed in this loop, so every step it guards runs.
        bool proceed = true;
        // remove rogue edge from its corresponding polygon
        if (e.GetPolyA() != null && ((Polygon)e.GetPolyA()).selected)
        {
          // The selected side of a border edge is cleared; if the other side is already empty the
          // edge has no polygon left, so it is detached from its vertices and queued like an
          // interior edge.
          if (proceed)
          {
            e.SetPolyA(null);
          }
          if (e.GetPolyB() == null)
          {
            isolatedEdges.Add(e);
            if (proceed)
            {
              e.GetVertA().RemoveEdge(e);
              e.GetVertB().RemoveEdge(e);
            }
            isolatedEdgeList.Add(e);
          }

        }
        else if (e.GetPolyB() != null && ((Polygon)e.GetPolyB()).selected)
        {
          if (proceed)
          {
            e.SetPolyB(null);
          }
          if (e.GetPolyA() == null)
          {
            isolatedEdges.Add(e);
            if (proceed)
            {
              e.GetVertA().RemoveEdge(e);
              e.GetVertB().RemoveEdge(e);
            }
            isolatedEdgeList.Add(e);
          }
        }
      }

      // Same marking order as for edges: a vertex listed as both facing and border ends with the
      // flag false and is handled by the else branch below.
      foreach(Vertex v in facingVertexPairs)
      {
        v.generalFlag = true;
      }
      foreach(Vertex v in borderVertexPairs)
      {
        v.generalFlag = false;
      }
      foreach(Vertex v in facingVertexPairs)
      {
        if (v.generalFlag) // is facing vertex
        {
          // remove its inner polys
          // but only if it still belongs to a non selected polygon
          ArrayList vPolys = v.GetAllPolysFromSmoothGroups();
          // A facing vertex whose polygons are all selected would be left with no polygon, so it
          // is queued for removal as a whole, with no need to detach its polygons or edges.
          bool foundNonSelected = false;
          foreach(Polygon p in vPolys)
          {
            if (! p.selected)
            {
              foundNonSelected = true;
              break;
            }
          }
          if (! foundNonSelected)
          {
            isolatedVertices.Add(v);
            continue;
          }


          // Only selected polygons are dropped, so the vertex stays attached to the unselected
          // ones found above.
          foreach(Polygon p in vPolys)
          {
            if (p.selected)
            {
              Vertex.RemovePoly(v, p);
            }
          }
          // remove its inner edges
          ArrayList edgesToRemove = new System.Collections.ArrayList();
          // Edges are gathered first and removed in a second pass, which keeps RemoveEdge calls
          // out of the enumeration; the test uses the edge's own selected flag.
          foreach(Edge e in v.GetEdgeArray())
          {
            if (e.selected)
            {
              edgesToRemove.Add(e);
            }
          }
          foreach(Edge e in edgesToRemove)
          {
            v.RemoveEdge(e);
          }
        }
        else if (v.NumVertexEdges() == 0)
        {
          isolatedVertices.Add(v);
        }
      }

      // Array removal comes last, after all connectivity changes, in the order vertices, edges,
      // polygons.
      foreach(Vertex v in isolatedVertices)
      {
        component.RemoveVertexFromArray(v);
      }
      component.RemoveEdgesFromArray(isolatedEdgeList);
      component.RemovePolysFromArray(polys);
    }

    /// <summary>
    /// Removes one polygon without relying on selection flags. An edge with an empty side is used
    /// only by this polygon, so it is detached and queued; otherwise whichever side holds this
    /// polygon is cleared. After that, a vertex left with no edges is removed from the component,
    /// and any other vertex just has the polygon dropped from its smooth groups.
    /// </summary>
    public static void RemoveSinglePolygon(Polygon poly)
    {
      Component C = (Component)poly.component;
      BaseEdge[] edges = poly.GetEdgeArray();
      BaseVertex[] verts = poly.GetVertexArray();
      ArrayList isolatedEdgeList = new System.Collections.ArrayList();
      foreach(BaseEdge e in edges)
      {
        BasePolygon a = e.GetPolyA();
        BasePolygon b = e.GetPolyB();
        if (a == null || b == null)
        {
          isolatedEdgeList.Add(e);
          e.GetVertA().RemoveEdge(e);
          e.GetVertB().RemoveEdge(e);
        }
        else if (a == poly)
        {
          e.SetPolyA(null);
        }
        else
        {
          e.SetPolyB(null);
        }
      }

      foreach(Vertex v in verts)
      {
        if (v.NumVertexEdges() == 0)
        {
          C.RemoveVertexFromArray(v);
        }
        else
        {
          Vertex.RemovePoly(v, poly);
        }
      }

      C.RemoveEdgesFromArray(isolatedEdgeList);
      C.RemovePolysFromArray(new Polygon[] {poly});
    }

    /// <summary>
    /// Returns 0 for an empty list, and float.MinValue if the polygons have no edges. Positions are
    /// read from the component of the first polygon, indexed by each vertex's vertexIndexInArray.
    /// </summary>
    public static float GetLongestEdgeSize(ArrayList polys)
    {
      if (polys.Count > 0)
      {
        Component c = (Component)((Polygon)polys[0]).component;
        ArrayList edges = new ArrayList();
        // Marking every edge true and then clearing the flag on first visit adds an edge shared by
        // two listed polygons only once.
        foreach(Polygon p in polys)
        {
          foreach(Edge edge in p.GetEdgeArray())
          {
            edge.generalFlag = true;
          }
        }
        foreach(Polygon p in polys)
        {
          foreach(Edge edge in p.GetEdgeArray())
          {
            if (edge.generalFlag)
            {
              edge.generalFlag = false;
              edges.Add(edge);
            }
          }
        }
        float longestEdgeSize = float.MinValue;
        foreach(Edge edge in edges)
        {
          Vertex vA = (Vertex)edge.GetVertA();
          Vertex vB = (Vertex)edge.GetVertB();
          SlimDX.Vector3 pA = c.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX;
          SlimDX.Vector3 pB = c.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX;
          // Size is the largest absolute coordinate difference, not the Euclidean length: an edge
          // from (0,0,0) to (3,4,0) measures 4, not 5.
          float edgeSize = Math.Max(Math.Abs(pB.X-pA.X),
                                    Math.Max(Math.Abs(pB.Y-pA.Y),
                                    Math.Abs(pB.Z-pA.Z)));
          if (longestEdgeSize < edgeSize)
          {
            longestEdgeSize = edgeSize;
          }
        }
        return longestEdgeSize;
      }
      return 0.0f;
    }

    /// <summary>
    /// Uses the same unique-edge collection and the same per-axis size as GetLongestEdgeSize, then
    /// finds the smallest size above 0.0001 times the longest. Example: with a longest edge of 2
    /// the cutoff is 0.0002, so sizes 0, 0.0001 and 0.5 give 0.5. Returns 0 when the list is empty
    /// or no edge passes the cutoff.
    /// </summary>
    public static float GetShortestNoneZeroEdgeSize(ArrayList polys)
    {
      if (polys.Count > 0)
      {
        Component c = (Component)((Polygon)polys[0]).component;
        ArrayList edges = new ArrayList();
        foreach(Polygon p in polys)
        {
          foreach(Edge edge in p.GetEdgeArray())
          {
            edge.generalFlag = true;
          }
        }
        foreach(Polygon p in polys)
        {
          foreach(Edge edge in p.GetEdgeArray())
          {
            if (edge.generalFlag)
            {
              edge.generalFlag = false;
              edges.Add(edge);
            }
          }
        }
        float longestEdgeSize = float.MinValue;
        foreach(Edge edge in edges)
        {
          Vertex vA = (Vertex)edge.GetVertA();
          Vertex vB = (Vertex)edge.GetVertB();
          SlimDX.Vector3 pA = c.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX;
          SlimDX.Vector3 pB = c.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX;
          float edgeSize = Math.Max(Math.Abs(pB.X-pA.X),
                                    Math.Max(Math.Abs(pB.Y-pA.Y),
                                    Math.Abs(pB.Z-pA.Z)));
          if (longestEdgeSize < edgeSize)
          {
            longestEdgeSize = edgeSize;
          }
        }
        float minEdgeSize = float.MaxValue;
        bool found = false;
        foreach(Edge edge in edges)
        {
          Vertex vA = (Vertex)edge.GetVertA();
          Vertex vB = (Vertex)edge.GetVertB();
          SlimDX.Vector3 pA = c.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX;
          SlimDX.Vector3 pB = c.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX;
          float edgeSize = Math.Max(Math.Abs(pB.X-pA.X),
                                    Math.Max(Math.Abs(pB.Y-pA.Y),
                                    Math.Abs(pB.Z-pA.Z)));
          if (edgeSize > (0.0001f * longestEdgeSize))
          {
            if (minEdgeSize > edgeSize)
            {
              found = true;
              minEdgeSize = edgeSize;
            }
          }
        }
        if (found)
        {
          return minEdgeSize;
        }
      }
      return 0.0f;
    }

    public static bool RemoveOverlappingPolygons(Component c, ArrayList polysIn)
    {
      ArrayList resultedEdges;
      return RemoveOverlappingPolygons(c, polysIn, out resultedEdges);
    }

    /// <summary>
    /// Returns true when at least one pair was found and removed. resultedEdges receives the edges
    /// of the matched polygons that still exist after welding.
    /// </summary>
    public static bool RemoveOverlappingPolygons(Component c, ArrayList polysIn, out ArrayList resultedEdges)
    {
      resultedEdges = new System.Collections.ArrayList();
      ArrayList polys = new System.Collections.ArrayList();
      // assure uniqueness
      foreach(Polygon p in polysIn)
      {
        // Null polygons, polygons no longer in a component and repeats are dropped, so each
        // candidate is tested once.
        if (p != null && p.ContainedInComponent() && (!polys.Contains(p)) )
        {
          polys.Add(p);
        }
      }

      float distToRegard = 0.0f;
      // Tolerance is 1% of the shortest non-zero edge, and centers may differ by ten times that: a
      // shortest edge of 0.5 gives 0.005 per vertex and 0.05 per axis for centers. If the result
      // is 0, the strict center test below can never pass, so nothing matches.
      distToRegard = 0.01f * Util.GetShortestNoneZeroEdgeSize(polys);

      ArrayList bestVMatchesA = new ArrayList();
      ArrayList bestVMatchesB = new ArrayList();
      // These arrays run parallel to c.ar_Polys and are indexed by polyIndexInArray; a null slot
      // gets null vertices and a zero center.
      Vector3[] polyCenters = new Vector3[c.ar_Polys.Length];
      BaseVertex[][] polyVertices = new BaseVertex[c.ar_Polys.Length][];
      bool[] exemptPolys = new bool[c.ar_Polys.Length];
      // precalc
      for(int i=0;i<c.ar_Polys.Length;i++)
      {
        BaseVertex[] verts = null;
        SlimDX.Vector3 center = SlimDX.Vector3.Zero;
        if (c.ar_Polys[i] != null)
        {
          verts = c.ar_Polys[i].GetVertexArray();
          foreach(BaseVertex v in verts)
          {
            center += c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
          }
          // The center is the mean vertex position: a triangle at (0,0,0), (3,0,0), (0,3,0) gets
          // (1,1,0).
          center *= (1.0f / (float)verts.Length);
        }
        polyVertices[i] = verts;
        polyCenters[i] = center;
      }
      // check polys
      ArrayList matchingPolys = new System.Collections.ArrayList();
      // mark any candidate poly as exempt
      foreach(Polygon candidatePoly in polys)
      {
        // Candidates are exempt from the start, so a candidate is never compared with another
        // candidate; the unexempt list holds every other non-null polygon.
        exemptPolys[candidatePoly.polyIndexInArray] = true;
      }
      ArrayList unexemptPolys = new System.Collections.ArrayList();
      foreach(Polygon p in c.ar_Polys)
      {
        if (p != null)
        {
          if (! exemptPolys[p.polyIndexInArray])
          {
            unexemptPolys.Add(p);
          }
        }
      }

      float centerDiff = 10.0f * distToRegard;
      // foreach candidate
      foreach(Polygon candidatePoly in polys)
      {
        // foreach comparison
        foreach(Polygon comparisonPoly in unexemptPolys)
        {
          // A comparison polygon is made exempt when it matches, so it pairs with at most one
          // candidate, while a candidate keeps scanning and may collect several matches.
          if (exemptPolys[comparisonPoly.polyIndexInArray])
          {
            continue; // can't use it anymore
          }

          BaseVertex[] vertsCmp = polyVertices[comparisonPoly.polyIndexInArray];
          SlimDX.Vector3 center = polyCenters[comparisonPoly.polyIndexInArray];
          
          BaseVertex[] vertsCand = polyVertices[candidatePoly.polyIndexInArray];
          // presort by center first
          if (vertsCmp.Length == vertsCand.Length)
          {
            SlimDX.Vector3 candCenter = polyCenters[candidatePoly.polyIndexInArray];
            if (Math.Abs(center.X - candCenter.X) < centerDiff)
            {
              if (Math.Abs(center.Y - candCenter.Y) < centerDiff)
              {
                if (Math.Abs(center.Z - candCenter.Z) < centerDiff)
                {
                  ArrayList temp1 = new System.Collections.ArrayList();
                  ArrayList temp2 = new System.Collections.ArrayList();
                  // try both windings
                  bool go = false;
                  // Pass 0 uses the candidate's vertex order and pass 1 reverses it, so polygons
                  // wound in opposite directions can still match.
                  for(int k=0; k<2;k++)
                  {
                    BaseVertex[] ar;
                    if (k==0)
                    {
                      ar = vertsCand;
                    }
                    else
                    {
                      ar = new BaseVertex[vertsCand.Length];
                      for(int n=0;n<vertsCand.Length;n++)
                      {
                        ar[n] = vertsCand[vertsCand.Length-1-n];
                      }
                    }
                    // try every rotation of the winding
                    for(int i=0;i<vertsCmp.Length;i++)
                    {
                      temp1.Clear();
                      temp2.Clear();

                      bool geometriesMatch = true;
                      for(int j=0;j<vertsCmp.Length;j++)
                      {
                        BaseVertex v1 = vertsCmp[j];
                        Vector3 pos1 = (Vector3)c.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
                        BaseVertex v2 = ar[(j+i)%vertsCmp.Length];
                        Vector3 pos2 = (Vector3)c.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX;
                        // check distance
                        if ((pos1 - pos2).Length() > distToRegard)
                        {
                          geometriesMatch = false;
                          break;
                        }
                      }

                      if ( geometriesMatch )
                      {
                        // verify
                        bool topologyMatch = true;
                        for(int j=0;j<vertsCmp.Length;j++)
                        {
                          BaseVertex v1 = vertsCmp[j];
                          Vector3 pos1 = (Vector3)c.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
                          BaseVertex v1n = vertsCmp[(j+1)%vertsCmp.Length];
                          Vector3 pos1n = (Vector3)c.ar_VertexGeometryInfos[v1n.vertexIndexInArray].vPos_XXX;


                          BaseVertex v2 = ar[(j+i)%vertsCmp.Length];
                          Vector3 pos2 = (Vector3)c.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX;
                          BaseVertex v2n = ar[(j+i+1)%vertsCmp.Length];
                          Vector3 pos2n = (Vector3)c.ar_VertexGeometryInfos[v2n.vertexIndexInArray].vPos_XXX;
                          

                          // Rejects the alignment when corresponding edges point in opposing
                          // directions, when pos2 lies past pos1n along the comparison edge, or
                          // when pos2n lies behind pos1.
                          if (Vector3.Dot(pos1n - pos1, pos2n - pos2) < 0.0f||
                              Vector3.Dot(pos1n - pos1, pos1n - pos2) < 0.0f||
                              Vector3.Dot(pos1 - pos1n, pos1 - pos2n) < 0.0f)
                          {
                            topologyMatch = false;
                            break;
                          }
                        }

                        if (topologyMatch)
                        {
                          // The aligned vertex pairs go into temp1 and temp2 in the same order, so
                          // bestVMatchesA[i] and bestVMatchesB[i] line up entry by entry for
                          // welding later.
                          for(int j=0;j<vertsCmp.Length;j++)
                          {
                            BaseVertex v1 = vertsCmp[j];
                            BaseVertex v2 = ar[(j+i)%vertsCmp.Length];
                            // match
                            temp1.Add(v1);
                            temp2.Add(v2);
                          }
                          exemptPolys[comparisonPoly.polyIndexInArray] = true;
                          matchingPolys.Add(comparisonPoly);
                          matchingPolys.Add(candidatePoly);
                          bestVMatchesA.Add(temp1);
                          bestVMatchesB.Add(temp2);
                          go = true;
                          break;
                        }
                      }
                    }
                    if (go)
                    {
                      break;
                    }
                  }
                }
              }
            }
          }
        } // inner loop
      } // outer loop

      if (matchingPolys.Count > 0)
      {
        // Edges are gathered before the polygons are removed, because afterwards they can no
        // longer be reached through those polygons.
        ArrayList edges = new System.Collections.ArrayList();
        foreach(Polygon p in matchingPolys)
        {
          foreach(BaseEdge e in p.GetEdgeArray())
          {
            if (! edges.Contains(e))
            {
              edges.Add(e);
            }
          }
        }
        // remove matching polys
        c.TidyUpSubobjectArrays();
        // RemovePolygons works from selected flags, so the selection is saved, replaced by exactly
        // the matched polygons, and restored after removal.
        ArrayList formerlySelectedPolys = new System.Collections.ArrayList();
        foreach(Polygon p in c.ar_Polys)
        {
          if (p != null && p.selected)
          {
            formerlySelectedPolys.Add(p);
          }
        }
        foreach(Polygon p in c.ar_Polys)
        {
          if (p != null)
          {
            p.selected = false;
          }
        }
        foreach(Polygon p in matchingPolys)
        {
          if (p != null)
          {
            p.selected = true;
          }
        }
        Util.RemovePolygons(c, matchingPolys);
        c.TidyUpSubobjectArrays();

        // restore the former selection
        foreach(Polygon p in formerlySelectedPolys)
        {
          p.selected = true;
        }

        // foreach pair of verts, discover if they can be merged, and merge the two if so
        for(int i=0;i<bestVMatchesA.Count;i++)
        {
          ArrayList vArrayA = (ArrayList)bestVMatchesA[i];
          ArrayList vArrayB = (ArrayList)bestVMatchesB[i];
          for(int j=0;j<vArrayA.Count;j++)
          {
            Vertex vA = (Vertex)vArrayA[j];
            Vertex vB = (Vertex)vArrayB[j];
            if (vA != vB)
            {
              if (vA.ContainedInComponent() && vB.ContainedInComponent())
              {
                ModelUtil.Weld2Vertices(vA, vB, false, false, false, true, false, null);
              }
            }
          }
        }
        // weld corresponding edges
        foreach(Edge e in edges)
        {
          if (e.ContainedInComponent())
          {
            Vertex vertA = (Vertex)e.GetVertA();
            Vertex vertB = (Vertex)e.GetVertB();
            BaseEdge[] edgesA = vertA.GetEdgeArray();
            BaseEdge[] edgesB = vertB.GetEdgeArray();
            Edge edgeA = null;
            Edge edgeB = null;
            foreach(Edge e1 in edgesA)
            {
              foreach(Edge e2 in edgesB)
              {
                if (e1 == e2)
                {
                  if (e1.GetPolyA() == null || e1.GetPolyB() == null)
                  {
                    if (e1 == e)
                    {
                      edgeA = e1;
                    }
                    else
                    {
                      edgeB = e1;
                    }
                  }
                }
              }
            }
            if (edgeA != null && edgeB != null && edgeA != edgeB)
            {
              WeldOverlapEdges(c, edgeA, edgeB);
            }
          }
        }
        // Only edges still in the component after welding are reported back to the caller.
        foreach(Edge e in edges)
        {
          if (e.ContainedInComponent())
          {
            resultedEdges.Add(e);
          }
        }
        return true;
      }
      return false;
    }

  }
}
