/*
 * Runs one chamfer unit's staged mesh edits and the welding and edge-removal passes around its
 * selected edges. Construct drives it: in boolean style it first tries rearranging vertex edges,
 * removing blocking edges and creating connection lines. It stops after the first stage that
 * changes the mesh, then builds chamfer points, then tries welding over-limit vertices and
 * removing edges at pivot vertices, again returning after the first change. The passes share the
 * component's vertex and edge arrays, the per-vertex weight (1 counts as selected, 0 as
 * unselected), the generalFlag scratch flags and the weldTime counter. Each long loop checks
 * IsSideProcessThreadCancelled and returns true when it is set.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class ChamferEdgeOp : BaseExtrudeOp
	{
		private partial class ChamferUnit
        {
            /// <summary>
            /// Splits the given polygon, and then each polygon produced, by adding an edge between
            /// the closest selected and unselected vertices. The polygons to visit form a worklist
            /// that shrinks as polygons stop yielding a split. Returns true if at least one edge
            /// was added, and also returns true on cancellation.
            /// </summary>
            private bool CreateConnectionLines(Polygon poly)
            {

                bool modified = false;
                // Worklist of polygons still to be examined. A successful split puts both
                // resulting polygons at its front so they are examined next.
                ArrayList polysToProcess = new ArrayList();
                polysToProcess.Add(poly);

                while (polysToProcess.Count > 0)
                {
                    // Cancellation returns true, the same value as a real change, so the caller
                    // stops as it would after a modification.
                    if (IsSideProcessThreadCancelled)
                        return true;

                    Polygon connPoly = null;
                    Polygon connPoly_inner = null;

                    // With no split found in any polygon, this default makes the copy loop below
                    // start past the end, so the worklist empties and the outer loop ends.
                    int weldingIndex = polysToProcess.Count - 1;
                    for (int h = 0; h < polysToProcess.Count; h++)
                    {
                        Polygon p = (Polygon)polysToProcess[h];
                        BaseVertex[] ar = BasePolygon.GetVertexArray(p);

                        bool[] unselecteds;
                        bool[] unselecteds_inner;
                        bool[] selecteds;
                        bool[] selecteds_inner;
                        // Classifies each corner of p by its weight and the weights of its two
                        // ring neighbours; see GetConnectionLinesInfo.
                        GetConnectionLinesInfo(p, out unselecteds, out unselecteds_inner, out selecteds, out selecteds_inner);

                        connPoly = null;
                        connPoly_inner = null;

                        Vertex bestVert1 = null;
                        Vertex bestVert2 = null;

                        // First attempt: pair a selected vertex whose two neighbours are also
                        // selected with any unselected vertex, keeping the pair with the smallest
                        // distance between their positions.
                        float shortestDis = float.MaxValue;
                        for (int i = 0; i < ar.Length; i++)
                        {
                            if (selecteds_inner[i])
                            {
                                Vertex v1 = (Vertex)ar[i];
                                for (int j = 0; j < ar.Length; j++)
                                {
                                    if (unselecteds[j])
                                    {
                                        Vertex v2 = (Vertex)ar[j];
                                        float dist = (component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX - component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX).Length();
                                        if (dist < shortestDis)
                                        {
                                            shortestDis = dist;
                                            bestVert1 = v1;
                                            bestVert2 = v2;
                                        }
                                    }
                                }
                            }
                        }
                        // Vertices with more than two selected edges are never used as an end of a
                        // connection line. CreateAnEdgeBtwTwoVertices returns the two polygons on
                        // either side of the new edge through connPoly_inner and connPoly.
                        if (bestVert1 != null && bestVert2 != null && !vertices_WithMoreThanTwoSelectedEdges.Contains(bestVert1) && !vertices_WithMoreThanTwoSelectedEdges.Contains(bestVert2))
                        {
                            Edge e1, e2;
                            Vertex newVert;
                            Polygon newPoly;
                            Util.CreateAnEdgeBtwTwoVertices(component, p, bestVert1, bestVert2, false, out e1, out e2, out newVert, out newPoly, out connPoly_inner, out connPoly);
                        }
                        // The first attempt found no pair or made no split, so it tries the
                        // mirrored case: an unselected vertex with unselected neighbours paired
                        // with any selected vertex.
                        if (connPoly_inner == null)
                        {
                            bestVert1 = null;
                            bestVert2 = null;
                            shortestDis = float.MaxValue;
                            for (int i = 0; i < ar.Length; i++)
                            {
                                if (unselecteds_inner[i])
                                {
                                    Vertex v1 = (Vertex)ar[i];
                                    for (int j = 0; j < ar.Length; j++)
                                    {
                                        if (selecteds[j])
                                        {
                                            Vertex v2 = (Vertex)ar[j];
                                            float dist = (component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX - component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX).Length();
                                            if (dist < shortestDis)
                                            {
                                                shortestDis = dist;
                                                bestVert1 = v1;
                                                bestVert2 = v2;
                                            }
                                        }
                                    }
                                }
                            }

                            if (bestVert1 != null && bestVert2 != null &&
                                !vertices_WithMoreThanTwoSelectedEdges.Contains(bestVert1) &&
                                !vertices_WithMoreThanTwoSelectedEdges.Contains(bestVert2))
                            {
                                Edge e1, e2;
                                Vertex newVert;
                                Polygon newPoly;
                                Util.CreateAnEdgeBtwTwoVertices(component, p, bestVert1, bestVert2, false, out e1, out e2, out newVert, out newPoly, out connPoly_inner, out connPoly);
                            }
                        }

                        // Stops at the first polygon that was split and remembers its position, so
                        // the polygons examined before it are not visited again.
                        if (connPoly_inner != null)
                        {
                            weldingIndex = h;
                            break;
                        }
                    }

                    // Builds the next worklist: the two new polygons first, when a split happened,
                    // then every polygon that came after the split one.
                    ArrayList newPolysToProcess = new ArrayList();
                    if (connPoly_inner != null)
                    {
                        modified = true;
                        newPolysToProcess.Add(connPoly_inner);
                        newPolysToProcess.Add(connPoly);
                    }

                    for (int i = weldingIndex + 1; i < polysToProcess.Count; i++)
                    {
                        newPolysToProcess.Add(polysToProcess[i]);
                    }

                    polysToProcess = newPolysToProcess;
                }

                return modified;
            }


            /// <summary>
            /// Fills four flags per corner of poly. A corner is unselected when its weight is 0 and
            /// selected when it is 1, and it is inner when both ring neighbours have the same
            /// weight. Example: weights [1,1,1,0,0] give selecteds_inner only at index 1; index 4
            /// is not unselected-inner because its next neighbour, index 0, has weight 1. Corners
            /// with any other weight set no flag.
            /// </summary>
            private void GetConnectionLinesInfo(Polygon poly, out bool[] unselecteds, out bool[] unselecteds_inner, out bool[] selecteds, out bool[] selecteds_inner)
            {
                BaseVertex[] ar = BasePolygon.GetVertexArray(poly);
                unselecteds = new bool[ar.Length];
                unselecteds_inner = new bool[ar.Length];
                selecteds = new bool[ar.Length];
                selecteds_inner = new bool[ar.Length];
                for (int i = 0; i < ar.Length; i++)
                {
                    // Adding ar.Length before taking the modulus keeps the previous index
                    // non-negative at i = 0, so the ring wraps to the last corner.
                    Vertex v_prev = (Vertex)ar[(ar.Length + i - 1) % ar.Length];
                    Vertex v = (Vertex)ar[i];
                    Vertex v_next = (Vertex)ar[(i + 1) % ar.Length];
                    unselecteds[i] = v.weight == 0;
                    unselecteds_inner[i] = v_prev.weight == 0 && v.weight == 0 && v_next.weight == 0;
                    selecteds[i] = v.weight == 1;
                    selecteds_inner[i] = v_prev.weight == 1 && v.weight == 1 && v_next.weight == 1;
                }
            }


            /// <summary>
            /// Welds vertices whose chamfer movement would come too close to their move limit onto
            /// a nearby chamfer vertex. It first groups over-limit chamfer points by their limit
            /// vertex, then assigns each limit vertex to the closest moving vertex, then welds.
            /// Elapsed time is added to weldTime.
            /// </summary>
            private bool WeldAdjOverMoveLimitVertices2(float iniAmount)
            {
                DateTime debugTime = DateTime.Now;

                Hashtable limitVertexTable_movingVertexTable = new Hashtable();
                //检查所有的移动限制点，看哪些是当前移动特超过了限制，把这些点收集起来
                foreach (ChamferPoint cp in chamferPoints)
                {
                    float tempIniAmount = iniAmount;
                    // Only points whose limit vertex lies outside this unit's vertex set are
                    // checked.
                    if (cp.moveLimitVertex != null && !vertices.Contains(cp.moveLimitVertex))
                    {
                        Vector3 moveVect = tempIniAmount * cp.MoveDirA(vertex_weight_table, edge_weight_table);
                        float limit = cp.moveAMax;
                        if (cp.originalEdgeB != null)
                        {
                            // When the point also has a second original edge, the combined
                            // direction replaces the direction along edge A, but the limit stays
                            // moveAMax.
                            moveVect = tempIniAmount * cp.MoveDir(vertex_weight_table, edge_weight_table);
                        }
                        // The 1.25 factor flags points a quarter ahead of the limit. Example: a
                        // move length of 0.9 against a limit of 1.0 gives 1.125 > 1.0, so the
                        // point is collected.
                        if (1.25f * moveVect.Length() > limit)
                        {
                            if (limitVertexTable_movingVertexTable[cp.moveLimitVertex] == null)
                            {
                                limitVertexTable_movingVertexTable[cp.moveLimitVertex] = new ArrayList();
                            }
                            ((ArrayList)limitVertexTable_movingVertexTable[cp.moveLimitVertex]).Add(cp.originalVertex);
                        }
                    }
                }

                bool modified = false;
                if (limitVertexTable_movingVertexTable.Count > 0)
                {


                    // Inverts the grouping. Each limit vertex is assigned to the one collected
                    // original vertex nearest to it, and that vertex becomes the target the limit
                    // vertex is welded onto.
                    Hashtable movingVertexTable_limitVertexTable = new Hashtable();
                    //对同一个限制点对应的移动点中，选择最近的移动点，以它为准来焊接
                    foreach (Vertex movingPoint in limitVertexTable_movingVertexTable.Keys)
                    {
                        Vector3 movingPoint_pos = component.ar_VertexGeometryInfos[movingPoint.vertexIndexInArray].vPos_XXX;
                        ArrayList vs = (ArrayList)limitVertexTable_movingVertexTable[movingPoint];
                        float closest_dist = float.MaxValue;
                        Vertex closestVert = null;
                        foreach (Vertex v in vs)
                        {
                            float dist = (component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - movingPoint_pos).Length();
                            if (dist < closest_dist)
                            {
                                closest_dist = dist;
                                closestVert = v;
                            }
                        }

                        if (movingVertexTable_limitVertexTable[closestVert] == null)
                        {
                            movingVertexTable_limitVertexTable[closestVert] = new ArrayList();
                        }
                        ((ArrayList)movingVertexTable_limitVertexTable[closestVert]).Add(movingPoint);
                    }


                    ArrayList vertsToWeldWithMovingVert = new ArrayList();
                    foreach (Vertex weldToVert in movingVertexTable_limitVertexTable.Keys)
                    {
                        // Earlier welds in this loop may already have removed the target from the
                        // component.
                        if (!BaseVertex.ContainedInComponent(weldToVert)) continue;

                        ArrayList weldingVerts = (ArrayList)movingVertexTable_limitVertexTable[weldToVert];

                        vertsToWeldWithMovingVert.Clear();

                        foreach (Vertex weldingVert in weldingVerts)
                        {
                            if (!BaseVertex.ContainedInComponent(weldingVert)) continue;

                            bool canWeldWithMove = true;
                            int sum = 0;
                            bool needSkip = false;
                            // Counts the edges of weldingVert that end at weldToVert. More than
                            // one such edge means the two vertices are joined twice.
                            for (int j = 0; j < component.ar_VertexEdgeInfos[weldingVert.vertexIndexInArray].numEdges; j++)
                            {
                                int edge;
                                switch (j)
                                {
                                    case 0: edge = component.ar_VertexEdgeInfos[weldingVert.vertexIndexInArray].edge0; break;
                                    case 1: edge = component.ar_VertexEdgeInfos[weldingVert.vertexIndexInArray].edge1; break;
                                    case 2: edge = component.ar_VertexEdgeInfos[weldingVert.vertexIndexInArray].edge2; break;
                                    case 3: edge = component.ar_VertexEdgeInfos[weldingVert.vertexIndexInArray].edge3; break;
                                    case 4: edge = component.ar_VertexEdgeInfos[weldingVert.vertexIndexInArray].edge4; break;
                                    case 5: edge = component.ar_VertexEdgeInfos[weldingVert.vertexIndexInArray].edge5; break;
                                    case 6: edge = component.ar_VertexEdgeInfos[weldingVert.vertexIndexInArray].edge6; break;
                                    case 7: edge = component.ar_VertexEdgeInfos[weldingVert.vertexIndexInArray].edge7; break;
                                    // The first eight edge indices are stored inline and any
                                    // further ones in edgesExtended, offset by 8.
                                    default: edge = component.ar_VertexEdgeInfos[weldingVert.vertexIndexInArray].edgesExtended[j - 8]; break;
                                }
                                int v = component.ar_EdgeGeometryInfos[edge].vertA;
                                int other = component.ar_EdgeGeometryInfos[edge].vertB;
                                if ((v == weldToVert.vertexIndexInArray || other == weldToVert.vertexIndexInArray))
                                {
                                    sum++;
                                }
                            }
                            BaseEdge[] edges = BaseVertex.GetEdgeArray(weldingVert);
                            // Doubly joined vertices are not welded in this first pass but are put
                            // in the deferred list.
                            if (sum > 1 | needSkip)
                            {
                                canWeldWithMove = false;
                            }
                            if (canWeldWithMove)
                            {
                                // A failed weld is not dropped: the vertex goes to the deferred
                                // list and is tried again after the other welds onto this target.
                                if (Util.Weld2Vertices(weldingVert, weldToVert, false, false, false, true, false, null))
                                {
                                    modified = true;
                                }
                                else
                                {
                                    vertsToWeldWithMovingVert.Add(weldingVert);
                                }
                            }
                            else
                            {
                                vertsToWeldWithMovingVert.Add(weldingVert);
                            }
                        }

                        // Second pass: earlier welds may have changed the local topology, so
                        // deferred vertices that still exist are tried once more.
                        foreach (Vertex weldingVert in vertsToWeldWithMovingVert)
                        {
                            if (!BaseVertex.ContainedInComponent(weldingVert)) continue;

                            if (Util.Weld2Vertices(weldingVert, weldToVert, false, false, false, true, false, null))
                            {
                                modified = true;
                            }
                        }
                    }
                }

                TimeSpan timeSpan = DateTime.Now - debugTime;
                weldTime += (int)timeSpan.TotalMilliseconds;
                return modified;
            }

            /// <summary>
            /// Welds weldingVert onto weldToVert unless both have weight 1, so two selected
            /// vertices are never merged here. Returns whether the weld succeeded.
            /// </summary>
            private bool WeldAdjOverMoveLimitVertices(Vertex weldingVert, Vertex weldToVert)
            {
                if (weldingVert.weight == 1 && weldToVert.weight == 1)
                {
                    return false;
                }
                return Util.Weld2Vertices(weldingVert, weldToVert, false, false, false, true, false, null);
            }

            /// <summary>
            /// Welding pass used by Construct. It collects over-limit chamfer points with a
            /// per-segment tolerance rather than a fixed factor, and before each weld it clears
            /// vertices that are joined twice to the target. Returns true if any weld succeeded, or
            /// on cancellation.
            /// </summary>
            private bool WeldAdjOverMoveLimitVertices(float iniAmount, int count)
            {
                DateTime debugTime = DateTime.Now;

                Hashtable limitVertexTable_movingVertexTable = new Hashtable();
                //检查所有的移动限制点，看哪些是当前移动特超过了限制，把这些点收集起来
                foreach (ChamferPoint cp in chamferPoints)
                {
                    float tempIniAmount = iniAmount;
                    // Only limit vertices outside this unit's vertex set are considered; the
                    // direction choice below matches WeldAdjOverMoveLimitVertices2.
                    if (cp.moveLimitVertex != null && !vertices.Contains(cp.moveLimitVertex))
                    {
                        Vector3 moveVect = tempIniAmount * cp.MoveDirA(vertex_weight_table, edge_weight_table);
                        float limit = cp.moveAMax;
                        if (cp.originalEdgeB != null)
                        {
                            moveVect = tempIniAmount * cp.MoveDir(vertex_weight_table, edge_weight_table);
                        }
                        float chamferLength = moveVect.Length();

                        float segmentUnitLength = 0;
                        int numberOfSegments = chamferEdgeOp.SegmentEdgeChamferUsed + chamferEdgeOp.OffsetSegmentUsed;
                        bool rounded = chamferEdgeOp.Rounded;
                        bool flatten = chamferEdgeOp.Flatten;
                        // When both options are set, rounded takes precedence and flatten is
                        // cleared.
                        if (rounded) flatten = false;
                        if (flatten) rounded = false;

                        // The offset segments only count toward the segment total for rounded or
                        // flattened chamfers.
                        if (!rounded && !flatten)
                        {
                            numberOfSegments -= chamferEdgeOp.OffsetSegmentUsed;
                        }

                        // With a segment total of zero, a non-zero length divides to infinity and
                        // the point is collected below, while a zero length gives NaN and is never
                        // collected.
                        segmentUnitLength = chamferLength / numberOfSegments;

                        // Collects the point when the gap left before the limit is under a quarter
                        // of one segment. Example: length 0.9 over 3 segments gives a unit of 0.3
                        // and a threshold of 0.075, so any limit below 0.975 qualifies.
                        if (.25f * segmentUnitLength > limit - chamferLength)
                        {
                            if (limitVertexTable_movingVertexTable[cp.moveLimitVertex] == null)
                            {
                                limitVertexTable_movingVertexTable[cp.moveLimitVertex] = new ArrayList();
                            }
                            ((ArrayList)limitVertexTable_movingVertexTable[cp.moveLimitVertex]).Add(cp.originalVertex);
                        }
                    }
                }

                bool modified = false;
                if (limitVertexTable_movingVertexTable.Count > 0)
                {


                    Hashtable movingVertexTable_limitVertexTable = new Hashtable();
                    //对同一个限制点对应的移动点中，选择最近的移动点，以它为准来焊接
                    foreach (Vertex movingPoint in limitVertexTable_movingVertexTable.Keys)
                    {
                        Vector3 movingPoint_pos = component.ar_VertexGeometryInfos[movingPoint.vertexIndexInArray].vPos_XXX;
                        ArrayList vs = (ArrayList)limitVertexTable_movingVertexTable[movingPoint];
                        float closest_dist = float.MaxValue;
                        Vertex closestVert = null;
                        foreach (Vertex v in vs)
                        {
                            float dist = (component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - movingPoint_pos).Length();
                            if (dist < closest_dist)
                            {
                                closest_dist = dist;
                                closestVert = v;
                            }
                        }

                        if (movingVertexTable_limitVertexTable[closestVert] == null)
                        {
                            movingVertexTable_limitVertexTable[closestVert] = new ArrayList();
                        }
                        ((ArrayList)movingVertexTable_limitVertexTable[closestVert]).Add(movingPoint);
                    }


                    ArrayList vertsToWeldWithMovingVert = new ArrayList();
                    foreach (Vertex weldToVert in movingVertexTable_limitVertexTable.Keys)
                    {
                        if (IsSideProcessThreadCancelled)
                            return true;

                        if (!BaseVertex.ContainedInComponent(weldToVert)) continue;

                        ArrayList weldingVerts = (ArrayList)movingVertexTable_limitVertexTable[weldToVert];
                        ArrayList processedVerts = new ArrayList();
                        foreach (Vertex weldingVert in weldingVerts)
                        {
                            // generalFlag marks a vertex already chosen and welded for this
                            // target; both flags are cleared before the selection loop.
                            weldingVert.generalFlag = false;
                            weldingVert.generalFlag1 = false;
                        }
                        bool alreadyProcessed = false;
                        // Each round picks one unwelded vertex still in the component and welds it
                        // onto the target. The loop ends when no candidate is left, and since
                        // every chosen vertex gets marked, each vertex is chosen at most once.
                        while (true)
                        {
                            if (IsSideProcessThreadCancelled)
                                return true;

                            Vertex weldingVert = null;
                            foreach (Vertex v in weldingVerts)
                            {
                                if (!v.generalFlag && BaseVertex.ContainedInComponent(v))
                                {
                                    // A vertex joined to the target by more than one edge cannot
                                    // be chosen directly. The vertices that lie between those
                                    // joins around the target are welded away first.
                                    if (TwoVertsShareSameEdges(weldToVert.vertexIndexInArray, v.vertexIndexInArray))
                                    {
                                        if (!v.generalFlag1)
                                        {
                                            ArrayList neighbors = new ArrayList();
                                            // Repeatedly looks for an edge of the target whose far
                                            // vertex is not v, not another welding vertex and not
                                            // already tried, and which IsAdjExtralWeldEdge
                                            // accepts. That far vertex is welded onto the target,
                                            // and the loop stops when no such edge is left.
                                            while (true)
                                            {
                                                if (IsSideProcessThreadCancelled)
                                                    return true;

                                                Vertex extraWeldingVert = null;
                                                foreach (BaseEdge e in BaseVertex.GetEdgeArray(weldToVert))
                                                {
                                                    BaseVertex vertA = BaseEdge.GetVertA(e);
                                                    BaseVertex vertB = BaseEdge.GetVertB(e);
                                                    BaseVertex ve = vertA != weldToVert ? vertA : vertB;
                                                    if (ve != v && !weldingVerts.Contains(ve) && !neighbors.Contains(ve) && IsAdjExtralWeldEdge(e, weldToVert, v))
                                                    {
                                                        extraWeldingVert = (Vertex)ve;
                                                        break;
                                                    }
                                                }
                                                if (extraWeldingVert == null)
                                                {
                                                    break;
                                                }
                                                neighbors.Add(extraWeldingVert);
                                                if (WeldAdjOverMoveLimitVertices(extraWeldingVert, weldToVert))
                                                {
                                                    modified = true;
                                                }
                                            }
                                            // v becomes a candidate only if clearing the
                                            // neighbours left it with a single join. There is no
                                            // break, so a later vertex in the list can still
                                            // replace it.
                                            if (!TwoVertsShareSameEdges(weldToVert.vertexIndexInArray, v.vertexIndexInArray))
                                            {
                                                weldingVert = v;
                                            }
                                        }

                                    }
                                    else
                                    {
                                        // A vertex with at most one join to the target is chosen
                                        // immediately.
                                        weldingVert = v;
                                        break;
                                    }
                                }
                            }

                            if (weldingVert == null)
                            {
                                break;
                            }
                            weldingVert.generalFlag = true;

                            if (WeldAdjOverMoveLimitVertices(weldingVert, weldToVert))
                            {
                                modified = true;
                            }
                        }


                        // Final pass: every welding vertex that still exists, including ones
                        // skipped by the selection loop, gets one more weld attempt.
                        vertsToWeldWithMovingVert.Clear();
                        foreach (Vertex v in weldingVerts)
                        {
                            if (!BaseVertex.ContainedInComponent(v))
                            {
                                continue;
                            }
                            vertsToWeldWithMovingVert.Add(v);
                        }

                        if (vertsToWeldWithMovingVert.Count > 0)
                        {
                            foreach (Vertex weldingVert in vertsToWeldWithMovingVert)
                            {
                                if (!BaseVertex.ContainedInComponent(weldingVert)) continue;

                                if (WeldAdjOverMoveLimitVertices(weldingVert, weldToVert))
                                {
                                    modified = true;
                                }
                            }
                        }
                    }
                }

                TimeSpan timeSpan = DateTime.Now - debugTime;
                weldTime += (int)timeSpan.TotalMilliseconds;
                return modified;
            }

            /// <summary>
            /// Returns true when more than one edge of vert ends at weldToVert, meaning the two
            /// vertices are joined twice. If both indices are equal, every edge counts, so any
            /// vertex with two or more edges gives true.
            /// </summary>
            private bool TwoVertsShareSameEdges(int weldToVert, int vert)
            {
                int sum = 0;
                for (int j = 0; j < component.ar_VertexEdgeInfos[vert].numEdges; j++)
                {
                    int edge;
                    switch (j)
                    {
                        case 0: edge = component.ar_VertexEdgeInfos[vert].edge0; break;
                        case 1: edge = component.ar_VertexEdgeInfos[vert].edge1; break;
                        case 2: edge = component.ar_VertexEdgeInfos[vert].edge2; break;
                        case 3: edge = component.ar_VertexEdgeInfos[vert].edge3; break;
                        case 4: edge = component.ar_VertexEdgeInfos[vert].edge4; break;
                        case 5: edge = component.ar_VertexEdgeInfos[vert].edge5; break;
                        case 6: edge = component.ar_VertexEdgeInfos[vert].edge6; break;
                        case 7: edge = component.ar_VertexEdgeInfos[vert].edge7; break;
                        default: edge = component.ar_VertexEdgeInfos[vert].edgesExtended[j - 8]; break;
                    }
                    int v = component.ar_EdgeGeometryInfos[edge].vertA;
                    int other = component.ar_EdgeGeometryInfos[edge].vertB;
                    if ((v == weldToVert || other == weldToVert))
                    {
                        sum++;
                    }
                }
                return sum > 1;
            }

            /// <summary>
            /// Checks whether edge e of weldToVert lies in a fan of faces between two joins to
            /// vert. Starting from each face of e, it walks around weldToVert face by face through
            /// its other edges. Each walk must reach an edge touching vert before hitting a
            /// selected edge, an open border or a dead end. Returns true only if both walks
            /// succeed.
            /// </summary>
            private bool IsAdjExtralWeldEdge(BaseEdge e, Vertex weldToVert, Vertex vert)
            {
                BasePolygon p1 = BaseEdge.GetPolyA(e);
                BasePolygon p2 = BaseEdge.GetPolyB(e);

                // The edges around weldToVert are read once here and reused in both walks.
                BaseEdge[] edges = BaseVertex.GetEdgeArray(weldToVert);
                for (int k = 0; k < 2; k++)
                {
                    BasePolygon p = k == 0 ? p1 : p2;
                    BaseEdge previousE = e;
                    while (true)
                    {
                        // A missing face means the walk reached an open border.
                        if (p == null)
                        {
                            return false;
                        }

                        BaseEdge nextE = null;
                        BasePolygon nextP = null;
                        // Finds the next edge around weldToVert that borders the current face,
                        // excluding e and the edge just crossed; the face on its other side is
                        // where the walk goes next.
                        foreach (BaseEdge t in edges)
                        {
                            if (t != e && t != previousE)
                            {
                                BasePolygon tp1 = BaseEdge.GetPolyA(t);
                                BasePolygon tp2 = BaseEdge.GetPolyB(t);
                                if (tp1 != null && tp1 == p)
                                {
                                    nextE = t;
                                    nextP = tp2;
                                    break;
                                }
                                else if (tp2 != null && tp2 == p)
                                {
                                    nextE = t;
                                    nextP = tp1;
                                    break;
                                }
                            }
                        }
                        // A selected edge bounds the fan, so crossing it rejects e. Finding no
                        // continuing edge also rejects it, which stops the walk from circling back
                        // to e.
                        if (nextE == null || nextE.selected)
                        {
                            return false;
                        }
                        // Reached an edge that also touches vert, so this direction is bounded by
                        // a join to vert.
                        if (BaseEdge.GetVertA(nextE) == vert || BaseEdge.GetVertB(nextE) == vert)
                        {
                            break;
                        }
                        p = nextP;
                        previousE = nextE;
                    }
                }
                return true;
            }

            /// <summary>
            /// For each unit vertex with more than two selected edges, removes every unselected
            /// edge at that vertex. Returns true if at least one removal succeeded.
            /// </summary>
            private bool RemoveEdgesOnPivotChamferVertices()
            {
                ArrayList edgesToRemove = new ArrayList();
                foreach (Vertex v in vertices)
                {
                    BaseEdge[] lEdges = BaseVertex.GetEdgeArray(v);
                    int numSelecedEdges = 0;
                    foreach (Edge e in lEdges)
                    {
                        if (e.selected)
                        {
                            numSelecedEdges++;
                        }
                    }

                    if (numSelecedEdges > 2)
                    {
                        foreach (Edge e in lEdges)
                        {
                            if (!e.selected)
                            {
                                // An edge whose two ends both qualify is added twice, because the
                                // list is not deduplicated.
                                edgesToRemove.Add(e);
                            }
                        }
                    }
                }

                if (edgesToRemove.Count > 0)
                {
                    // Reserves memory for up to four new elements per listed edge before any
                    // removal starts.
                    component.AllocateNewGeometryInMemory(0, 0, 4 * edgesToRemove.Count);
                    bool modified = false;
                    foreach (Edge e in edgesToRemove)
                    {
                        // Entries no longer in the component are skipped, which covers duplicate
                        // entries of an edge already removed.
                        if (BaseEdge.ContainedInComponent(e))
                        {
                            ArrayList lvertices, ledges;
                            bool wasClosed;
                            Polygon face;
                            if (Util.RemoveClosedEdge(component, e, false, out lvertices, out ledges, out wasClosed, out face))
                            {
                                modified = true;
                            }
                        }
                    }
                    if (modified)
                    {
                        return true;
                    }
                }
                return false;
            }

            
            private void TidyUpSubobjectArrays()
            {
            }

            /// <summary>
            /// Diagnostic only. Follows chains of selected edges from each unvisited edge in the
            /// edges list and shows the total count, the loop count, and each chain's length and
            /// whether it closes, in message boxes. It always returns false. A chain that stops at
            /// an already visited edge is recorded in isLoops as not closed.
            /// </summary>
            private bool LoopTest()
            {
                // In this diagnostic, generalFlag set to true means the edge has not been visited
                // yet.
                foreach (Edge e in edges)
                {
                    e.generalFlag = true;
                }
                ArrayList loops = new ArrayList();
                ArrayList isLoops = new ArrayList();
                while (true)
                {
                    Edge selectedEdge = null;
                    foreach (Edge e in edges)
                    {
                        if (e.generalFlag)
                        {
                            selectedEdge = e;
                            break;
                        }
                    }
                    if (selectedEdge == null)
                    {
                        break;
                    }
                    BaseEdge currEdge = selectedEdge;

                    // The walk only goes from the start edge's vertex A, so when the start is in
                    // the middle of an open chain, the edges beyond vertex B become later chains.
                    BaseVertex currVert = BaseEdge.GetVertA(currEdge);
                    ArrayList thisLoop;

                    thisLoop = new ArrayList();
                    loops.Add(thisLoop);

                    while (currEdge != null)
                    {
                        // Running into an already visited edge ends the chain, and the chain is
                        // recorded as not closed.
                        if (!currEdge.generalFlag)
                        {
                            isLoops.Add(false);
                            
                            break;
                        }
                        thisLoop.Add(currEdge);
                        currEdge.generalFlag = false;

                        BaseEdge nextEdge = null;
                        // At a vertex with several selected edges, the first one other than the
                        // current edge is followed.
                        foreach (BaseEdge e in BaseVertex.GetEdgeArray(currVert))
                        {
                            if (e.selected && e != currEdge)
                            {
                                nextEdge = e;
                                break;
                            }
                        }
                        if (nextEdge == null)
                        {
                            isLoops.Add(false);
                            
                            break;
                        }
                        // The chain is a loop only when the walk comes back to its own start edge.
                        if (nextEdge == selectedEdge)
                        {
                            isLoops.Add(true);
                          
                            break;
                        }
                        else
                        {
                            currEdge = nextEdge;
                            // Steps to the far vertex of the next edge so the walk keeps going
                            // forward.
                            currVert = BaseEdge.GetVertA(nextEdge) != currVert ? BaseEdge.GetVertA(nextEdge) : BaseEdge.GetVertB(nextEdge);
                        }
                    }
                    
                }
                MessageBox.Show(""+edges.Count+"\r"+loops.Count);
                for (int i = 0; i < loops.Count; i++)
                {
                    ArrayList l = (ArrayList)loops[i];
                    bool isLoop = (bool)isLoops[i];
                    MessageBox.Show("" + l.Count + isLoop);
                }
                return false;
            }

            
            /// <summary>
            /// Removes the listed edges one at a time, taking only edges whose removal leaves no
            /// open edges. It then welds away weight-0 vertices left on remaining listed edges that
            /// have exactly two edges. Returns true if any removal or weld succeeded.
            /// </summary>
            private bool RemoveEdges(ArrayList edgesToRemove)
            {
                component.AllocateNewGeometryInMemory(0, 0, 4 * edgesToRemove.Count);
                bool modified = false;
                foreach (Edge e in edgesToRemove)
                {
                    // generalFlag marks an edge already tried, so each edge gets at most one
                    // removal attempt.
                    e.generalFlag = false;
                }

                // The list is scanned again after every removal, because each removal can change
                // which remaining edges can be deleted without opening the mesh.
                while (true)
                {
                    Edge selectedEdge = null;
                    foreach (Edge e in edgesToRemove)
                    {
                        if (!e.generalFlag && BaseEdge.ContainedInComponent(e))
                        {
                            if (Util.CanDeleteEdgeWithoutResultInOpenEdges(e))
                            {
                                selectedEdge = e;
                                break;
                            }
                        }
                    }

                    if (selectedEdge == null)
                    {
                        break;
                    }
                    selectedEdge.generalFlag = true;
                    ArrayList vertices, edges;
                    bool wasClosed;
                    Polygon face;
                    // The vertices and edges outputs are locals that hide the fields of the same
                    // names and are not used afterward.
                    if (Util.RemoveClosedEdge(component, selectedEdge, false, out vertices, out edges, out wasClosed, out face))
                    {
                        modified = true;
                    }
                }

                // Second pass, over listed edges that could not be removed and still exist.
                foreach (Edge e in edgesToRemove)
                {
                    if (BaseEdge.ContainedInComponent(e))
                    {
                        Vertex vertA = (Vertex)BaseEdge.GetVertA(e);
                        Vertex vertB = (Vertex)BaseEdge.GetVertB(e);
                        // Prefers vertex A unless its weight is 1. Example: vertA weight 1 and
                        // vertB weight 0 selects vertB; if vertB has only these two edges, it is
                        // welded onto vertA, collapsing the edge.
                        Vertex vert = vertA.weight != 1 ? vertA : vertB;
                        if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].numEdges == 2)
                        {
                            Vertex otherVert = vertA != vert ? vertA : vertB;
                          
                            if (Util.Weld2Vertices(vert, otherVert, false, false, false, true, false, null))
                            {
                                modified = true;
                            }
                        }
                    }
                }

                return modified;

            }

            /// <summary>
            /// Runs one round of mesh edits for this unit. Each modifying stage sets
            /// modifiedOnConstruct, writes its stage name and the current millisecond into the main
            /// form's title bar, and returns. Any later call starts again from the top, passing
            /// through stages that no longer change anything.
            /// </summary>
            public void Construct(bool refine, float iniAmount,int count)
            {
                // The requested amount is first converted through the operation's ChamferAmount
                // for this component, and the converted value feeds the move-limit checks below.
                iniAmount = chamferEdgeOp.ChamferAmount(component, iniAmount);

                // tidy up PolyVertexOffset
                component.TidyUpPolyVertexOffset(null);
                OptimizeBorderPolys();
                if (isBooleanStyle)
                {
                    ShowInfo("RearrangeVertexEdges");
                    // Rearrangement only runs while canDoRearrangeVertexEdges is set. It is
                    // cleared after one attempt, whether or not the attempt changed anything.
                    if (canDoRearrangeVertexEdges && RearrangeVertexEdges(count))
                    {
                        TidyUpSubobjectArrays();
                        canDoRearrangeVertexEdges = false;
                        modifiedOnConstruct = true;
                        component.modelDesigner.mainForm.Text="CRearrangeVertexEdges"+DateTime.Now.Millisecond.ToString();
                        return;
                    }
                    TidyUpSubobjectArrays();

                    canDoRearrangeVertexEdges = false;
                    ShowInfo("RemoveBlockingEdges");
                    if (RemoveBlockingEdges())
                    {
                        TidyUpSubobjectArrays();
                        modifiedOnConstruct = true;
                        component.modelDesigner.mainForm.Text="CRemoveBlockingEdges"+DateTime.Now.Millisecond.ToString();
                        // Removing blocking edges re-enables rearrangement, so the next call tries
                        // it again on the changed mesh.
                        canDoRearrangeVertexEdges = true;
                        return;
                    }

                    TidyUpSubobjectArrays();
                    ShowInfo("CreateConnectionLines");
                    // This stage does not re-enable rearrangement, unlike the blocking-edge and
                    // welding stages.
                    if (CreateConnectionLines())
                    {
                        TidyUpSubobjectArrays();
                        modifiedOnConstruct = true;
                        component.modelDesigner.mainForm.Text="CCreateConnectionLines"+DateTime.Now.Millisecond.ToString();
                        return;
                    }
                }

                ShowInfo("CreateChamferPoints");
                // Chamfer points are built only when no earlier boolean-style stage changed the
                // mesh. The welding pass reads them through chamferPoints.
                CreateChamferPoints();
			
                if (isBooleanStyle)
                {
                    ShowInfo("WeldAdjOverMoveLimitVertices");
                    // Welding vertices whose movement would reach their limit also re-enables
                    // rearrangement for the next call.
                    if (WeldAdjOverMoveLimitVertices(iniAmount, count))
                    {
                        modifiedOnConstruct = true;
                        canDoRearrangeVertexEdges = true;
                        component.modelDesigner.mainForm.Text="CWeldAdjOverMoveLimitVertices"+DateTime.Now.Millisecond.ToString();
                        TidyUpSubobjectArrays();
                        return;
                    }

                    ShowInfo("RemoveEdgesOnPivotChamferVertices");
                    // Removing edges at vertices with more than two selected edges is the last
                    // stage and runs only when the welding pass changed nothing.
                    if (RemoveEdgesOnPivotChamferVertices())
                    {
                        TidyUpSubobjectArrays();
                        modifiedOnConstruct = true;
                        component.modelDesigner.mainForm.Text="CRemoveEdgesOnPivotChamferVertices"+DateTime.Now.Millisecond.ToString();
                        return;
                    }
                }
            }
	    }
    }
}
