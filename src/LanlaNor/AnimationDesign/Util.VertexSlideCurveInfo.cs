/*
 * Builds ordered chains of mesh border vertices and three-point slide curves that a vertex can
 * move along. SortVertexGroups links each vertex in a list to its two neighbours along border
 * edges, then walks those links in both directions to split the list into open chains, closed
 * loops and lone vertices. The three CreateVertexSlideCurveInfo overloads each choose three
 * positions from a vertex's edges and polygons: the far end of one edge, the shared vertex, and
 * either the far end of a continuing edge or a given point. Each overload turns these into a Curve
 * through the same three calls in the same order: SetupSegments, tangent calculation, then segment
 * lengths. Positions are read from each vertex's component array at vertexIndexInArray.
 */
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
  //*********************************************************************************
  public partial class Util
  {
    //********************************************************** 
    // if return array verts has single element, it is not a member of a vertex group
    //*********************************************************** 
    static public void SortVertexGroups(ArrayList verts, out ArrayList arVerts, out ArrayList arIsCloseds)
    {
      // arVerts and arIsCloseds are parallel: each group adds one ArrayList of vertices to arVerts
      // and one bool to arIsCloseds. Both are created before the empty check, so an empty input
      // returns two empty lists.
      arVerts = new ArrayList();
      arIsCloseds = new ArrayList();

      if (verts.Count == 0) return;

      // Edge border status is looked up in this first vertex's component for every vertex, so all
      // verts are expected to share one component.
      Component component = ((Vertex)verts[0]).component;
      //-------- flag verts to see if they are members of a group yet
      foreach (Vertex v in verts)
        v.generalFlag = false;
      //----------

      //-------- find the next vert for each verts.  the next vert can be null if there is only 1 or zero polygons that
      ArrayList arVertNext, arVertNext2;

      // arVertNext[i] and arVertNext2[i] hold the two border neighbours of verts[i], or null for
      // both when the vertex does not have exactly two border edges.
      arVertNext = new ArrayList();
      arVertNext2 = new ArrayList();
      foreach (Vertex v in verts)
      {
        BaseEdge[] ar = BaseVertex.GetEdgeArray(v);
        Edge border = null, border2 = null;

        foreach (Edge e in ar)
        {
          // An edge counts as a border when either side's polygon index is negative, meaning it
          // has a polygon on at most one side.
          if (component.ar_EdgeGeometryInfos[e.edgeIndexInArray].polyA < 0 || component.ar_EdgeGeometryInfos[e.edgeIndexInArray].polyB < 0)
          {
            if (border == null)
              border = e;
            else if (border2 == null)
              border2 = e;
            else
            {
              // A third border edge makes the vertex ambiguous, so it gets no neighbours and ends
              // up as a single-vertex group.
              border = border2 = null;
              break;
            }
          }
        }

        if (border != null && border2 != null)
        {
          BaseVertex a = BaseEdge.GetVertA(border);
          BaseVertex b = BaseEdge.GetVertB(border);
          BaseVertex c = BaseEdge.GetVertA(border2);
          BaseVertex d = BaseEdge.GetVertB(border2);
          // e and f are the far ends of the two border edges, the vertices reached by stepping
          // away from v along each one.
          BaseVertex e = (a != v) ? a : b;
          BaseVertex f = (c != v) ? c : d;

          arVertNext.Add(e);
          arVertNext2.Add(f);
        }
        else
        {
          arVertNext.Add(null);
          arVertNext2.Add(null);
        }
      }
      //-------- 

      for (int i = 0; i < verts.Count; i++)
      {
        Vertex vert = (Vertex)verts[i];

        if (!vert.generalFlag)
        {
          // A vertex without border neighbours becomes a one-element open group, which is the
          // single-element case named above the method.
          if (arVertNext[i] == null)
          {
            vert.generalFlag = true;

            ArrayList groupSingle = new ArrayList();
            groupSingle.Add(vert);
            arVerts.Add(groupSingle);
            arIsCloseds.Add(false);
          }
          else
          {
            // for each verto in group, we find TWO verts, Vertex is not necessarily ordered in any way
            Vertex next = (Vertex)arVertNext[i];
            Vertex next2 = (Vertex)arVertNext2[i];

            // now loop twice, in each loop to chain up the verts in either directions 
            ArrayList aGroup1 = new ArrayList();
            ArrayList aGroup2 = new ArrayList();
            bool isClosed = false;

            // Pass 0 walks from vert through next and pass 1 through next2. A closed loop is found
            // on the first pass and skips the second.
            for (int ii = 0; ii < 2; ii++)
            {
              Vertex cur1 = vert;
              Vertex cur2 = (ii == 0) ? next : next2;
              ArrayList aGrou = (ii == 0) ? aGroup1 : aGroup2;

              aGrou.Add(cur1);
              cur1.generalFlag = true;

              //while true
              while (true)
              {
                Vertex next1 = null; Vertex next22 = null;
                int iii;

                // Linear search for cur2's index in verts. It does not stop at a match, so
                // duplicates resolve to the last one. A cur2 outside verts leaves next1 null.
                for (iii = 0; iii < verts.Count; iii++)
                {
                  if (verts[iii] == cur2)
                  {
                    next1 = (Vertex)arVertNext[iii];
                    next22 = (Vertex)arVertNext2[iii];
                  }
                }

                // The walk stops at a neighbour that is not in verts or has no neighbours, and
                // that neighbour is not added to the chain.
                if (next1 == null) break;

                aGrou.Add(cur2);
                cur2.generalFlag = true;

                // The step continues away from where it came from: with neighbours (cur1, X), nxt
                // is X. Otherwise it goes to the first neighbour.
                Vertex nxt = (next1 != cur1) ? next1 : next22;
                if (nxt == vert)
                { isClosed = true; break; }

                cur1 = cur2;
                cur2 = nxt;
              }

              if (isClosed) break;
            }

            // A closed loop keeps only aGroup1, which starts at vert and runs once around the
            // loop.
            if (isClosed)
            {
              arVerts.Add(aGroup1);
              arIsCloseds.Add(true);
            }
            else
            {
              arIsCloseds.Add(false);

              //-------- put together as a 2 way chain
              ArrayList agroup = new ArrayList();

              // The chain is aGroup2 reversed without its first element, followed by aGroup1, so
              // vert appears once. For example, aGroup2 = [v, p, q] and aGroup1 = [v, r] give [q,
              // p, v, r].
              arVerts.Add(agroup);

              // add from aGroup2 in reverse
              for (int ii = 0; ii < aGroup2.Count - 1; ii++)
                agroup.Add(aGroup2[aGroup2.Count - 1 - ii]);

              for (int ii = 0; ii < aGroup1.Count; ii++)
                agroup.Add(aGroup1[ii]);
              //-----------
            }
          }
        }
      }
    }

    //*************************************************************
    static public Curve CreateVertexSlideCurveInfo(Vertex vertexA, Vertex vertexB,
      Vector3 vPosA)
    {
      // Returns null when vertexA and vertexB share no edge or no continuing edge is found at
      // vertexB. Otherwise the curve runs from beyond vertexB, through vertexB, to vPosA.
      Curve curveInfos = null;
      BaseEdge[] ar = BaseVertex.GetEdgeArray(vertexB);
      Edge eCommon = null;
      foreach (Edge e in ar)
        if (BaseEdge.GetVertA(e) == vertexA || BaseEdge.GetVertB(e) == vertexA)
        {
          eCommon = e;
          break;
        }

      if (eCommon != null)
      {
        // eOpp is the edge at vertexB opposite eCommon, whose far end extends the line from
        // vertexA through vertexB.
        Edge eOpp = GetCrossOppositeEge(eCommon, vertexB);

        //-------- non-opp could be tricycle case (mesh cap)
        if (eOpp == null && ar.Length == 3)
        {
          BasePolygon polyEge0A = BaseEdge.GetPolyA(eCommon);
          BasePolygon polyEge0B = BaseEdge.GetPolyB(eCommon);

          // With three edges, when eCommon is a border edge (one side has no polygon), the other
          // border edge at vertexB is used as the continuation.
          if (polyEge0A == null || polyEge0B == null)
          {
            foreach (Edge e in ar)
            {
              if (e != eCommon)
              {
                BasePolygon polyA = BaseEdge.GetPolyA(e);
                BasePolygon polyB = BaseEdge.GetPolyB(e);

                if (polyA == null || polyB == null)
                {
                  eOpp = e;
                  break;
                }
              }
            }
          }
        }
        //----------

        if (eOpp != null)
        {
          // nextv is eOpp's endpoint other than vertexB.
          Vertex nextv = (BaseEdge.GetVertA(eOpp) != (BaseVertex)vertexB) ? (Vertex)BaseEdge.GetVertA(eOpp) :
            (Vertex)BaseEdge.GetVertB(eOpp);

          curveInfos = new Curve();
          // The third point is vPosA as passed in, not vertexA's stored position.
          curveInfos.points = new ArrayList() {
            new LanlaNor.CubicPoint(nextv.component.ar_VertexGeometryInfos[nextv.vertexIndexInArray].vPos_XXX),
            new LanlaNor.CubicPoint(vertexB.component.ar_VertexGeometryInfos[vertexB.vertexIndexInArray].vPos_XXX),
            new LanlaNor.CubicPoint(vPosA)};
          // The points must be set before these calls. The other two overloads run the same
          // sequence.
          curveInfos.SetupSegments(false);
          CurveCharacter.CalculateTangentsFromAllPointsOnePass(curveInfos);
          curveInfos.ComputeSegmentLength(false);
        }
      }
      return curveInfos;
    }

    //*********************************************************************************
    static public Curve CreateVertexSlideCurveInfo(Vertex vertex, Edge edge0, Edge edge1,
      bool reversed)
    {
      // Reversal only applies when both edges are the same. Two different edges always keep their
      // natural order.
      if (edge0 != edge1)
        reversed = false;

      Curve curveInfos = null;

      if (edge0 != null && edge1 != null)
      {
        Vertex[] arVs = new Vertex[3];

        // Same edge: the curve runs from the edge's other endpoint through vertex. The third point
        // is overwritten below by extrapolation.
        if (edge0 == edge1)
        {
          arVs[1] = vertex;
          if (BaseEdge.GetVertA(edge0) != (BaseVertex)vertex && BaseEdge.GetVertA(edge0) != (BaseVertex)vertex)
            arVs[0] = arVs[2] = (Vertex)BaseEdge.GetVertA(edge0);
          else
            arVs[0] = arVs[2] = (Vertex)BaseEdge.GetVertB(edge0);
        }
        else
        {
          // arVs[0] is edge0's endpoint that edge1 does not share. For example, edge0 = (P, Q) and
          // edge1 = (Q, R) give arVs[0] = P.
          if (BaseEdge.GetVertA(edge0) != BaseEdge.GetVertA(edge1) && BaseEdge.GetVertA(edge0) != BaseEdge.GetVertB(edge1))
            arVs[0] = (Vertex)BaseEdge.GetVertA(edge0);
          else
            arVs[0] = (Vertex)BaseEdge.GetVertB(edge0);

          // arVs[1] is the vertex the two edges share and arVs[2] is edge1's far end, so the
          // example gives [P, Q, R]. The vertex parameter is not used on this path.
          if (BaseEdge.GetVertA(edge1) == BaseEdge.GetVertA(edge0) || BaseEdge.GetVertA(edge1) == BaseEdge.GetVertB(edge0))
          {
            arVs[1] = (Vertex)BaseEdge.GetVertA(edge1);
            arVs[2] = (Vertex)BaseEdge.GetVertB(edge1);
          }
          else
          {
            arVs[1] = (Vertex)BaseEdge.GetVertB(edge1);
            arVs[2] = (Vertex)BaseEdge.GetVertA(edge1);
          }
        }

        curveInfos = new Curve();
        curveInfos.points = new ArrayList();

        Vector3 v0 = arVs[0].component.ar_VertexGeometryInfos[arVs[0].vertexIndexInArray].vPos_XXX;
        Vector3 v1 = arVs[1].component.ar_VertexGeometryInfos[arVs[1].vertexIndexInArray].vPos_XXX;
        Vector3 v2 = arVs[2].component.ar_VertexGeometryInfos[arVs[2].vertexIndexInArray].vPos_XXX;

        if (edge0 == edge1)
        {
          // Extends past v1 along the v0→v1 direction by PointStratchRate times the edge vector.
          // With v0 = (0,0,0) and v1 = (1,0,0), v2 becomes (1 + PointStratchRate, 0, 0).
          v2 = v1 + Curve.PointStratchRate * (v1 - v0);
          curveInfos.endPtStretched = true;
        }

        curveInfos.points.Add(new LanlaNor.CubicPoint(v0));
        curveInfos.points.Add(new LanlaNor.CubicPoint(v1));
        curveInfos.points.Add(new LanlaNor.CubicPoint(v2));

        // Reverses the point order so the curve is traversed from the other end.
        if (reversed)
        {
          ArrayList newArray = new ArrayList();
          for (int i = 0; i < curveInfos.points.Count; i++)
            newArray.Add(curveInfos.points[curveInfos.points.Count - 1 - i]);

          curveInfos.points = newArray;

          // After reversal the extrapolated point is first, so the stretched flag moves from the
          // end to the start.
          if (curveInfos.endPtStretched)
          {
            curveInfos.endPtStretched = false;
            curveInfos.startPtStretched = true;
          }
        }

        curveInfos.SetupSegments(false);
        CurveCharacter.CalculateTangentsFromAllPointsOnePass(curveInfos);
        curveInfos.ComputeSegmentLength(false);
      }

      return curveInfos;
    }

    //*********************************************************************************
    static public Curve CreateVertexSlideCurveInfo(Vertex vertex, Edge edge)
    {
      Curve gaInfos = null;

      Edge e0, e1;

      e0 = edge;
      e1 = null;
      BaseEdge[] ar = BaseVertex.GetEdgeArray(vertex);

      // Finds e1, the edge through vertex that continues on from edge, depending on the vertex's
      // edge count. Any count other than 2, 3 or 4 leaves e1 null, and the method returns null.
      if (ar.Length == 4)
      {
        // The outer loop only checks that at least one edge has polygons on both sides. It then
        // breaks whether or not an opposite edge was found.
        foreach (Edge e in ar)
          if (BaseEdge.GetPolyA(e) != null && BaseEdge.GetPolyB(e) != null)
          {
            // With four edges, the opposite edge is the one sharing neither of edge's polygons.
            foreach (Edge ee in ar)
              if (ee != edge &&
                BaseEdge.GetPolyA(ee) != BaseEdge.GetPolyA(edge) && BaseEdge.GetPolyA(ee) != BaseEdge.GetPolyB(edge) &&
                BaseEdge.GetPolyB(ee) != BaseEdge.GetPolyA(edge) && BaseEdge.GetPolyB(ee) != BaseEdge.GetPolyB(edge))
              {
                e1 = ee;
                break;
              }
            break;
          }
      }
      else if (ar.Length == 3)
      {
        // With three edges, e1 is the first edge whose polygons are each either missing or not one
        // of edge's polygons.
        foreach (Edge e in ar)
          if ((BaseEdge.GetPolyA(e) == null ||
            (BaseEdge.GetPolyA(e) != BaseEdge.GetPolyA(edge) && BaseEdge.GetPolyA(e) != BaseEdge.GetPolyB(edge))) &&
            (BaseEdge.GetPolyB(e) == null ||
            (BaseEdge.GetPolyB(e) != BaseEdge.GetPolyA(edge) && BaseEdge.GetPolyB(e) != BaseEdge.GetPolyB(edge))))
          {
            e1 = e;
            break;
          }
      }
      else if (ar.Length == 2)
      {
        // With two edges, the other edge is the continuation.
        if (ar[0] != edge)
          e1 = (Edge)ar[0];
        else
          e1 = (Edge)ar[1];
      }

      // now e0 and e1 has the info to compute curve
      if (e0 != null && e1 != null)
      {
        // Points are ordered as in the two-edge overload: e0's far end, the vertex shared with e1,
        // then e1's far end.
        Vertex[] arVs = new Vertex[3];

        if (BaseEdge.GetVertA(e0) != BaseEdge.GetVertA(e1) && BaseEdge.GetVertA(e0) != BaseEdge.GetVertB(e1))
          arVs[0] = (Vertex)BaseEdge.GetVertA(e0);
        else
          arVs[0] = (Vertex)BaseEdge.GetVertB(e0);

        if (BaseEdge.GetVertA(e1) == BaseEdge.GetVertA(e0) || BaseEdge.GetVertA(e1) == BaseEdge.GetVertB(e0))
        {
          arVs[1] = (Vertex)BaseEdge.GetVertA(e1);
          arVs[2] = (Vertex)BaseEdge.GetVertB(e1);
        }
        else
        {
          arVs[1] = (Vertex)BaseEdge.GetVertB(e1);
          arVs[2] = (Vertex)BaseEdge.GetVertA(e1);
        }

        gaInfos = new Curve();
        gaInfos.points = new ArrayList();
        gaInfos.points.Add(new LanlaNor.CubicPoint(arVs[0].component.ar_VertexGeometryInfos[arVs[0].vertexIndexInArray].vPos_XXX));
        gaInfos.points.Add(new LanlaNor.CubicPoint(arVs[1].component.ar_VertexGeometryInfos[arVs[1].vertexIndexInArray].vPos_XXX));
        gaInfos.points.Add(new LanlaNor.CubicPoint(arVs[2].component.ar_VertexGeometryInfos[arVs[2].vertexIndexInArray].vPos_XXX));

        gaInfos.SetupSegments(false);
        CurveCharacter.CalculateTangentsFromAllPointsOnePass(gaInfos);
        gaInfos.ComputeSegmentLength(false);
      }
      // Null when no continuing edge was found.
      return gaInfos;
    }
  }
}
