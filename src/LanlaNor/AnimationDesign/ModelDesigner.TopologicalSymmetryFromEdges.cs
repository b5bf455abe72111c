/*
 * Works out mirror symmetry for a mesh component from the user's edge selection. It picks one of
 * three strategies. When exactly two visible edges are selected, it looks for a pair of
 * mirror-image polygons next to them. Otherwise it traces open chains of selected edges and finds
 * the single polygon each chain lies on. If neither yields polygons, it grows symmetry outward
 * from each interior edge, one shell at a time. A matched polygon pair is turned into two vertex
 * rings of opposite winding and passed to calculateSymmetryOp.CalculateSymmetry. Any success then
 * triggers mesh, subdivision and profile refreshes.
 */
using System;
using System.Collections;
using SlimDX;




namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {                
        /// <summary>
        /// Returns true when at least one CalculateSymmetry call succeeded. Only then is the
        /// component updated, deselected and re-subdivided. edgesTemp drives the chain and
        /// per-shell paths, while the two-edge path reads the selection from c.ar_Edges.
        /// </summary>
        private bool CalculateSymmetryTopologicallyFromSelectedEdge_Core(Component c, ArrayList edgesTemp, bool resetNeeded)
        {
            bool symmetryCalculated = false;

            // Polygons chosen as symmetry seeds. The pair check further down only acts when this
            // holds exactly two distinct polygons.
            ArrayList pickedPolys = new ArrayList();
            // Parallel to pickedPolys: entry k is an ordered ArrayList of vertices that pins down
            // where polygon k's ring starts and which way it runs.
            ArrayList symmetrySmoothGroupVerts = new ArrayList();
            bool bClickedEdgeFromBorder = false;

            // Only visible selected edges are counted here, so hidden selected edges never turn a
            // selection into the two-edge case.
            ArrayList selectedEdges = new ArrayList();
            foreach (Edge e in c.ar_Edges)
            {
                if (Edge.IsHidden(e))
                    continue;

                if (e.selected)
                {
                    selectedEdges.Add(e);
                }

            }

            if (selectedEdges.Count == 2)
            {
                bClickedEdgeFromBorder = true;
            }

            // Exactly two selected edges means the user clicked a mirror pair of edges. Any other
            // count falls through to chain tracing over edgesTemp.
            if (bClickedEdgeFromBorder)
            {

                if (selectedEdges.Count == 2)
                {
                    Edge e1 = (Edge)selectedEdges[0];
                    Edge e2 = (Edge)selectedEdges[1];


                    Polygon p1 = null;
                    Polygon p2 = null;



                    // First check whether the two edges border a common polygon. If they do, the
                    // mirror pair is taken to be the polygons on the far sides of the two edges.
                    if ((BaseEdge.GetPolyA(e1) != null && BaseEdge.GetPolyA(e2) != null && BaseEdge.GetPolyA(e1) == BaseEdge.GetPolyA(e2)) ||
                        (BaseEdge.GetPolyA(e1) != null && BaseEdge.GetPolyB(e2) != null && BaseEdge.GetPolyA(e1) == BaseEdge.GetPolyB(e2)) ||
                        (BaseEdge.GetPolyB(e1) != null && BaseEdge.GetPolyA(e2) != null && BaseEdge.GetPolyB(e1) == BaseEdge.GetPolyA(e2)) ||
                        (BaseEdge.GetPolyB(e1) != null && BaseEdge.GetPolyB(e2) != null && BaseEdge.GetPolyB(e1) == BaseEdge.GetPolyB(e2)))
                    {
                        // Branches are tested in the same order as the condition above, so the
                        // first shared side wins. The opposite sides are taken even if null, and
                        // the null check before use rejects that result.
                        if (BaseEdge.GetPolyA(e1) != null && BaseEdge.GetPolyA(e2) != null && BaseEdge.GetPolyA(e1) == BaseEdge.GetPolyA(e2))
                        {
                            p1 = (Polygon)BaseEdge.GetPolyB(e1);
                            p2 = (Polygon)BaseEdge.GetPolyB(e2);
                        }
                        else if (BaseEdge.GetPolyA(e1) != null && BaseEdge.GetPolyB(e2) != null && BaseEdge.GetPolyA(e1) == BaseEdge.GetPolyB(e2))
                        {
                            p1 = (Polygon)BaseEdge.GetPolyB(e1);
                            p2 = (Polygon)BaseEdge.GetPolyA(e2);
                        }
                        else if (BaseEdge.GetPolyB(e1) != null && BaseEdge.GetPolyA(e2) != null && BaseEdge.GetPolyB(e1) == BaseEdge.GetPolyA(e2))
                        {
                            p1 = (Polygon)BaseEdge.GetPolyA(e1);
                            p2 = (Polygon)BaseEdge.GetPolyB(e2);
                        }
                        else if (BaseEdge.GetPolyB(e1) != null && BaseEdge.GetPolyB(e2) != null && BaseEdge.GetPolyB(e1) == BaseEdge.GetPolyB(e2))
                        {
                            p1 = (Polygon)BaseEdge.GetPolyA(e1);
                            p2 = (Polygon)BaseEdge.GetPolyA(e2);
                        }
                    }
                    else
                    {
                        // The edges share no polygon, so the mirror plane is guessed from
                        // geometry, and the neighbouring faces are then matched by direction.
                        BaseVertex e1v1 = BaseEdge.GetVertA(e1);
                        BaseVertex e1v2 = BaseEdge.GetVertB(e1);
                        BaseVertex e2v1 = BaseEdge.GetVertA(e2);
                        BaseVertex e2v2 = BaseEdge.GetVertB(e2);

                        Vector3 oo1 = c.ar_VertexGeometryInfos[e1v1.vertexIndexInArray].vPos_XXX;
                        Vector3 oo2 = c.ar_VertexGeometryInfos[e1v2.vertexIndexInArray].vPos_XXX;
                        Vector3 oo3 = c.ar_VertexGeometryInfos[e2v1.vertexIndexInArray].vPos_XXX;
                        Vector3 oo4 = c.ar_VertexGeometryInfos[e2v2.vertexIndexInArray].vPos_XXX;



                        // symType ends as 0, 1 or 2 for a mirror across the X, Y or Z axis. Ties
                        // keep the earlier axis because the comparison is strict.
                        int symType = 0;
                        float maxTotError = float.MaxValue;
                        {
                            // Reflects e1's end points through each coordinate plane in turn and
                            // measures how close they land on e2's end points.
                            for (int counter = 0; counter < 3; counter += 1)
                            {

                                Vector3 newV1 = oo1;
                                Vector3 newV2 = oo2;

                                if (counter == 0)
                                {
                                    newV1.X = -newV1.X;
                                    newV2.X = -newV2.X;
                                }
                                else if (counter == 1)
                                {
                                    newV1.Y = -newV1.Y;
                                    newV2.Y = -newV2.Y;
                                }
                                else
                                {
                                    newV1.Z = -newV1.Z;
                                    newV2.Z = -newV2.Z;
                                }

                                // Both vertex pairings are tried because the edges may run in
                                // opposite directions. For example, e1 (1,0,0)-(1,1,0) and e2
                                // (-1,0,0)-(-1,1,0) give error 0 for X. For Y, the best pairing
                                // gives about 4.47, so X is chosen.
                                float error1_1 = (newV1 - oo3).Length() + (newV2 - oo4).Length();
                                float error1_2 = (newV1 - oo4).Length() + (newV2 - oo3).Length();
                                float error1 = Math.Min(error1_1, error1_2);

                                if (maxTotError > error1)
                                {
                                    maxTotError = error1;
                                    symType = counter;
                                }

                            }

                        }

                        // Edge midpoints are read through each vertex's own component rather than
                        // through c.
                        Vector3 midEdge1 = 0.5f * (e1v1.component.ar_VertexGeometryInfos[e1v1.vertexIndexInArray].vPos_XXX + e1v2.component.ar_VertexGeometryInfos[e1v2.vertexIndexInArray].vPos_XXX);
                        Vector3 midEdge2 = 0.5f * (e2v1.component.ar_VertexGeometryInfos[e2v1.vertexIndexInArray].vPos_XXX + e2v2.component.ar_VertexGeometryInfos[e2v2.vertexIndexInArray].vPos_XXX);


                        // Up to two faces per edge; a border edge has a null side, which is
                        // skipped below.
                        Polygon f11 = (Polygon)BaseEdge.GetPolyA(e1);
                        Polygon f12 = (Polygon)BaseEdge.GetPolyB(e1);
                        Polygon f21 = (Polygon)BaseEdge.GetPolyA(e2);
                        Polygon f22 = (Polygon)BaseEdge.GetPolyB(e2);


                        // Face centroids are plain averages of their vertex positions. A null face
                        // leaves its centre at zero, and the f != null guards keep it out of the
                        // comparison.
                        Vector3 center11 = Vector3.Zero;
                        Vector3 center12 = Vector3.Zero;
                        Vector3 center21 = Vector3.Zero;
                        Vector3 center22 = Vector3.Zero;

                        if (f11 != null)
                        {
                            BaseVertex[] vs = BasePolygon.GetVertexArray(f11);
                            foreach (Vertex v in vs)
                            {
                                center11 += v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                            }
                            center11 *= 1.0f / vs.Length;
                        }

                        if (f12 != null)
                        {
                            BaseVertex[] vs = BasePolygon.GetVertexArray(f12);
                            foreach (Vertex v in vs)
                            {
                                center12 += v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                            }
                            center12 *= 1.0f / vs.Length;
                        }

                        if (f21 != null)
                        {
                            BaseVertex[] vs = BasePolygon.GetVertexArray(f21);
                            foreach (Vertex v in vs)
                            {
                                center21 += v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                            }
                            center21 *= 1.0f / vs.Length;
                        }

                        if (f22 != null)
                        {
                            BaseVertex[] vs = BasePolygon.GetVertexArray(f22);
                            foreach (Vertex v in vs)
                            {
                                center22 += v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                            }
                            center22 *= 1.0f / vs.Length;
                        }

                        // Unit direction from each face's centre out to the shared edge midpoint,
                        // that is, which way the face lies relative to its edge.
                        Vector3 outDotEdge11 = My3DUtil.NormalizeVector3(midEdge1 - center11);
                        Vector3 outDotEdge12 = My3DUtil.NormalizeVector3(midEdge1 - center12);
                        Vector3 outDotEdge21 = My3DUtil.NormalizeVector3(midEdge2 - center21);
                        Vector3 outDotEdge22 = My3DUtil.NormalizeVector3(midEdge2 - center22);

                        // Tracks the highest dot product. The face pair whose outward directions
                        // best line up after mirroring wins.
                        float bestDot = float.MinValue;

                        // A zero direction (centroid on the midpoint) cannot be compared, so that
                        // face is skipped.
                        if (f11 != null && outDotEdge11 != Vector3.Zero)
                        {
                            // Mirrors e1's face direction across the chosen plane so it can be
                            // compared directly with e2's faces.
                            switch (symType)
                            {
                                case 0:
                                    outDotEdge11.X = -outDotEdge11.X;
                                    break;

                                case 1:
                                    outDotEdge11.Y = -outDotEdge11.Y;
                                    break;

                                case 2:
                                    outDotEdge11.Z = -outDotEdge11.Z;
                                    break;
                            }


                            // A face is never paired with itself, which could happen when both
                            // edges border the same polygon.
                            if (f21 != null && outDotEdge21 != Vector3.Zero && f11 != f21)
                            {
                                // Example: f11 points (1,0,0), which mirrors to (-1,0,0). f21
                                // pointing (-1,0,0) scores 1 and beats f22 pointing (1,0,0), which
                                // scores -1.
                                float d = Vector3.Dot(outDotEdge11, outDotEdge21);

                                if (bestDot < d)
                                {
                                    bestDot = d;
                                    p1 = f11;
                                    p2 = f21;
                                }
                            }

                            if (f22 != null && outDotEdge22 != Vector3.Zero && f11 != f22)
                            {
                                float d = Vector3.Dot(outDotEdge11, outDotEdge22);

                                if (bestDot < d)
                                {
                                    bestDot = d;
                                    p1 = f11;
                                    p2 = f22;
                                }
                            }
                        }

                        // Same test for e1's second face. A better score here replaces the pair
                        // picked from f11.
                        if (f12 != null && outDotEdge12 != Vector3.Zero)
                        {
                            switch (symType)
                            {
                                case 0:
                                    outDotEdge12.X = -outDotEdge12.X;
                                    break;

                                case 1:
                                    outDotEdge12.Y = -outDotEdge12.Y;
                                    break;

                                case 2:
                                    outDotEdge12.Z = -outDotEdge12.Z;
                                    break;

                            }

                            if (f21 != null && outDotEdge21 != Vector3.Zero && f12 != f21)
                            {
                                float d = Vector3.Dot(outDotEdge12, outDotEdge21);

                                if (bestDot < d)
                                {
                                    bestDot = d;
                                    p1 = f12;
                                    p2 = f21;
                                }
                            }
                            if (f22 != null && outDotEdge22 != Vector3.Zero && f12 != f22)
                            {
                                float d = Vector3.Dot(outDotEdge12, outDotEdge22);

                                if (bestDot < d)
                                {
                                    bestDot = d;
                                    p1 = f12;
                                    p2 = f22;
                                }
                            }
                        }
                    }
                    // Only a valid, distinct pair produces seeds. Otherwise pickedPolys stays
                    // empty and control reaches the per-shell fallback.
                    if (p1 != null && p2 != null && p1 != p2)
                    {
                        pickedPolys.Add(p1);
                        pickedPolys.Add(p2);

                        // The first vertex list keeps e1 in A to B order and becomes the anchor
                        // for polygon p1's ring.
                        ArrayList edge1Vertices = new ArrayList();
                        edge1Vertices.Add(BaseEdge.GetVertA(e1));
                        edge1Vertices.Add(BaseEdge.GetVertB(e1));

                        BaseVertex e1v1 = BaseEdge.GetVertA(e1);
                        BaseVertex e1v2 = BaseEdge.GetVertB(e1);
                        BaseVertex e2v1 = BaseEdge.GetVertA(e2);
                        BaseVertex e2v2 = BaseEdge.GetVertB(e2);

                        ArrayList edge2Vertices = new ArrayList();

                        // Orders e2's end points so that its A-to-B vector points the same way as
                        // e1's, judged on unmirrored positions with a positive dot product.
                        // Otherwise they are swapped.
                        if (Vector3.Dot(e1v1.component.ar_VertexGeometryInfos[e1v1.vertexIndexInArray].vPos_XXX - e1v2.component.ar_VertexGeometryInfos[e1v2.vertexIndexInArray].vPos_XXX, e2v1.component.ar_VertexGeometryInfos[e2v1.vertexIndexInArray].vPos_XXX - e2v2.component.ar_VertexGeometryInfos[e2v2.vertexIndexInArray].vPos_XXX) > 0)
                        {
                            edge2Vertices.Add(BaseEdge.GetVertA(e2));
                            edge2Vertices.Add(BaseEdge.GetVertB(e2));

                        }
                        else
                        {
                            edge2Vertices.Add(BaseEdge.GetVertB(e2));
                            edge2Vertices.Add(BaseEdge.GetVertA(e2));
                        }

                        symmetrySmoothGroupVerts.Add(edge1Vertices);
                        symmetrySmoothGroupVerts.Add(edge2Vertices);
                    }
                    
                }
            }
            else
            {
                // Non-pair case: gather the end edges of open chains of selected edges.
                ArrayList edgeArray = new ArrayList();

                foreach (Edge e in edgesTemp)
                {
                    // generalFlag marks an edge as not yet walked. The chain walk clears it, so a
                    // chain reached from its other end is not traced twice.
                    e.generalFlag = true;
                    // An edge is a chain end if vertex A has no other selected edge. Failing that,
                    // it is checked again from vertex B.
                    bool ee1 = true;
                    foreach (Edge ee in BaseVertex.GetEdgeArray(BaseEdge.GetVertA(e)))
                    {
                        if (ee != e && ee.selected == true)
                        {
                            ee1 = false;
                            break;
                        }
                    }

                    if (ee1 == false)
                    {
                        ee1 = true;
                        foreach (Edge ee in BaseVertex.GetEdgeArray(BaseEdge.GetVertB(e)))
                        {
                            if (ee != e && ee.selected == true)
                            {
                                ee1 = false;
                                break;
                            }
                        }
                    }

                    // An isolated selected edge also qualifies, but the walk below drops
                    // single-edge chains.
                    if (ee1)
                    {
                        edgeArray.Add(e);
                    }
                }

                {
                    ArrayList vertices = new ArrayList();
                    ArrayList start = new ArrayList();

                    // Each still-flagged end edge starts a walk along its chain.
                    foreach (Edge e in edgeArray)
                    {
                        if (e.generalFlag)
                        {
                            Edge ee = e;

                            BaseVertex v0;
                            // v0 is the chain's free end, the vertex with no other selected edge,
                            // and becomes the chain's start vertex.
                            bool a1 = true;
                            foreach (Edge e1 in BaseVertex.GetEdgeArray(BaseEdge.GetVertA(ee)))
                            {
                                if (e1 != ee && e1.selected == true)
                                {
                                    a1 = false;
                                    break;
                                }
                            }

                            if (a1)
                            {
                                v0 = BaseEdge.GetVertA(ee);
                            }
                            else
                            {
                                v0 = BaseEdge.GetVertB(ee);
                            }


                            BaseVertex v = v0;
                            ArrayList temp = new ArrayList();
                            {
                                // Steps edge to edge: vv is the far end of the current edge from
                                // v, and the next edge is the first other selected edge touching
                                // vv.
                                while (ee != null)
                                {
                                    ee.generalFlag = false;
                                    temp.Add(ee);
                                    bool bBreak = false;
                                    Edge oo = null;
                                    // v holds the vertex already passed, so vv is always the end
                                    // not yet visited.
                                    BaseVertex vv = (BaseEdge.GetVertA(ee) != v) ? BaseEdge.GetVertA(ee) : BaseEdge.GetVertB(ee);
                                    foreach (Edge e1 in BaseVertex.GetEdgeArray(vv))
                                    {
                                        if (e1 != ee && e1.selected == true)
                                        {
                                            oo = e1;
                                            break;
                                        }

                                    }

                                    // More than two selected edges at either end of the next edge
                                    // means the chain branches. The whole chain is discarded
                                    // rather than split.
                                    if (oo != null)
                                    {
                                        int selectedAtVertA = 0;
                                        foreach (Edge oo1 in BaseVertex.GetEdgeArray(BaseEdge.GetVertA(oo)))
                                        {
                                            if (oo1.selected)
                                                selectedAtVertA++;
                                        }

                                        int selectedAtVertB = 0;
                                        foreach (Edge oo1 in BaseVertex.GetEdgeArray(BaseEdge.GetVertB(oo)))
                                        {
                                            if (oo1.selected)
                                                selectedAtVertB++;
                                        }
                                        if (selectedAtVertA > 2 || selectedAtVertB > 2)
                                        {
                                            bBreak = true;
                                        }
                                    }

                                    // Advances to the next edge; the loop ends when vv has no
                                    // further selected edge.
                                    ee = oo;
                                    v = vv;

                                    if (bBreak)
                                    {
                                        temp.Clear();
                                        break;
                                    }
                                }

                                // Only chains of two or more edges are kept, each with its start
                                // vertex at the same index in start.
                                if (temp.Count > 1)
                                {
                                    vertices.Add(temp);
                                    start.Add(v0);
                                }
                            }


                        }
                    }

                    // For each chain, find the polygons that contain every vertex of the chain.
                    for (int index1 = 0; index1 < vertices.Count; index1++)
                    {

                        ArrayList smoothGroup = (ArrayList)vertices[index1];
                        BaseVertex ss = (BaseVertex)start[index1];

                        // Starts from all polygons reachable through the start vertex's smooth
                        // groups and narrows the set at each vertex along the chain.
                        ArrayList allPolysFromSmoothGroups1 = BaseVertex.GetAllPolysFromSmoothGroups(ss);

                        // backUpVerts collects the chain's vertices in walk order, beginning with
                        // the free end.
                        ArrayList backUpVerts = new ArrayList();
                        BaseVertex bsWasCame = ss;

                        backUpVerts.Add(bsWasCame);
                        for (int i = 0; i < smoothGroup.Count; i++)
                        {
                            Edge e = (Edge)smoothGroup[i];
                            // The next vertex is the end of this edge not equal to the one just
                            // left.
                            BaseVertex vv = (BaseEdge.GetVertA(e) != bsWasCame) ? BaseEdge.GetVertA(e) : BaseEdge.GetVertB(e);
                            backUpVerts.Add(vv);

                            bsWasCame = vv;

                            ArrayList allPolysFromSmoothGroups2 = BaseVertex.GetAllPolysFromSmoothGroups(vv);

                            ArrayList allPolysFromSmoothGroups1Temp = new ArrayList();
                            // Intersection by flags: clear every current candidate, set the flag
                            // on polygons of the new vertex, and keep candidates still flagged.
                            // Clearing first keeps stale flags from earlier steps out of the
                            // result.
                            foreach (var polygon in allPolysFromSmoothGroups1)
                            {
                                ((Polygon)polygon).generalFlag = false;
                            }
                            foreach (var polygon in allPolysFromSmoothGroups2)
                            {
                                ((Polygon)polygon).generalFlag = true;
                            }
                            foreach (Polygon polygon in allPolysFromSmoothGroups1)
                            {
                                if (polygon.generalFlag)
                                {
                                    allPolysFromSmoothGroups1Temp.Add(polygon);
                                }
                            }
                            // The candidate set can only shrink; once empty it stays empty.
                            allPolysFromSmoothGroups1 = allPolysFromSmoothGroups1Temp;

                        }

                        // A chain seeds symmetry only if exactly one polygon holds all its
                        // vertices; zero or several is ambiguous and skipped.
                        if (allPolysFromSmoothGroups1.Count == 1)
                        {
                            pickedPolys.Add((Polygon)allPolysFromSmoothGroups1[0]);
                            symmetrySmoothGroupVerts.Add(backUpVerts);
                        }
                    }
                }
            }
            // Seeded polygons take the polygon-pair path; no seeds at all fall back to per-shell
            // edge growth.
            if (pickedPolys.Count > 0)
            {
                // A pair is usable only if the polygons differ, their seed lists have equal
                // length, and both polygons have the same vertex count.
                if (pickedPolys.Count == 2 && pickedPolys[0] != pickedPolys[1] &&
                    ((ArrayList)symmetrySmoothGroupVerts[0]).Count == ((ArrayList)symmetrySmoothGroupVerts[1]).Count &&
                    BasePolygon.NumPolyVertexs_XXX((Polygon)pickedPolys[0]) == BasePolygon.NumPolyVertexs_XXX((Polygon)pickedPolys[1]))
                {
                    Polygon pp1 = (Polygon)pickedPolys[0];
                    Polygon pp2 = (Polygon)pickedPolys[1];
                    ArrayList aaa1 = (ArrayList)symmetrySmoothGroupVerts[0];
                    ArrayList aaa2 = (ArrayList)symmetrySmoothGroupVerts[1];

                    // Position of the first two seed vertices inside each polygon's vertex array,
                    // -1 if absent.
                    int index1_pp1 = -1;
                    int index2_pp1 = -1;

                    BaseVertex[] v1 = BasePolygon.GetVertexArray(pp1);
                    for (int i = 0; i < v1.Length; i++)
                    {
                        if (v1[i] == aaa1[0])
                        {
                            index1_pp1 = i;
                        }
                        if (v1[i] == aaa1[1])
                        {
                            index2_pp1 = i;
                        }
                    }

                    int index1_pp2 = -1;
                    int index2_pp2 = -1;
                    BaseVertex[] v2 = BasePolygon.GetVertexArray(pp2);
                    for (int i = 0; i < v2.Length; i++)
                    {
                        if (v2[i] == aaa2[0])
                        {
                            index1_pp2 = i;
                        }
                        if (v2[i] == aaa2[1])
                        {
                            index2_pp2 = i;
                        }
                    }

                    // Both seed vertices must be found and be neighbours around the ring. For a
                    // 4-gon, indices 0 and 3 give min(3, 4-3) = 1, so they count as adjacent.
                    if (index1_pp1 != -1 && index2_pp1 != -1 && index1_pp2 != -1 && index2_pp2 != -1 &&
                        Math.Min(Math.Abs(index1_pp1 - index2_pp1), v1.Length - Math.Abs(index1_pp1 - index2_pp1)) == 1 &&
                        Math.Min(Math.Abs(index1_pp2 - index2_pp2), v2.Length - Math.Abs(index1_pp2 - index2_pp2)) == 1)
                    {
                        // True when the second seed vertex is not the next one after the first in
                        // array order, meaning the seed runs backwards against the polygon's
                        // vertex order.
                        bool b1_p1 = aaa1[1] != v1[(index1_pp1 + 1) % v1.Length];
                        bool b1_p2 = aaa2[1] != v2[(index1_pp2 + 1) % v2.Length];

                        // Mirror images run in opposite directions. If both seeds run the same
                        // way, aaa1 is reversed so they disagree.
                        if (b1_p1 == b1_p2)
                        {
                            // Reversing puts the former last seed vertex first, so the ring start
                            // is looked up again, and the direction flag is flipped to match.
                            ArrayList list = new ArrayList();
                            for (int i = aaa1.Count - 1; i > -1; i--)
                            {
                                list.Add(aaa1[i]);
                            }
                            aaa1 = list;

                            index1_pp1 = -1;
                            for (int i = 0; i < v1.Length; i++)
                            {
                                if (v1[i] == aaa1[0])
                                {
                                    index1_pp1 = i;
                                }
                            }

                            b1_p1 = !b1_p1;
                        }


                        // Can stay -1 if the reversed first vertex is not in pp1, in which case
                        // nothing is computed.
                        if (index1_pp1 != -1)
                        {
                            aaa1.Clear();
                            for (int i = 0; i < v1.Length; i++)
                            {
                                // Rebuilds aaa1 as the full ring of pp1, starting at the seed and
                                // stepping backwards or forwards. Example: n=4, start 1, backwards
                                // gives indices 1,0,3,2. Adding n keeps the modulo operand
                                // non-negative.
                                aaa1.Add(v1[(v1.Length + (b1_p1 ? -1 : 1) * i + index1_pp1) % v1.Length]);
                            }

                            // aaa2 is emptied and refilled in place, so the list held in
                            // symmetrySmoothGroupVerts becomes the full ring of pp2.
                            aaa2.Clear();
                            for (int i = 0; i < v2.Length; i++)
                            {
                                aaa2.Add(v2[(v2.Length + (b1_p2 ? -1 : 1) * i + index1_pp2) % v2.Length]);
                            }

                            Hashtable hashTabl11 = new Hashtable();

                            // Hands both polygons and their matched rings to the symmetry
                            // operation along with a fresh hashtable. The method's result is
                            // recorded only if the call reports success.
                            if (calculateSymmetryOp.CalculateSymmetry(c, null, pp1, pp2, aaa1, aaa2, hashTabl11, false, false))
                            {
                                symmetryCalculated = true;
                            }
                        }

                    }
                }
            }
            else
            {
                // Fallback: no seed polygons, so symmetry is grown from edges within each
                // connected shell of the component.
                if (c.IsShellVerticesArrayEmpty == false)
                {
                    BaseVertex[][] ve = c.GetShellVerticesArray();
                    foreach (var b in ve)
                    {
                        ArrayList edges = new ArrayList();

                        // An edge joins a shell when its vertex A is in that shell's vertex array.
                        foreach (Edge e in edgesTemp)
                        {
                            BaseVertex v1 = BaseEdge.GetVertA(e);
                            BaseVertex[] vvv1 = b;

                            if (Vertex.Contains(v1, vvv1))
                            {
                                edges.Add(e);
                            }
                        }

                        {

                            // Builds a duplicate-free list of the shell edges' vertices. Flags are
                            // set on all of them first, then each is taken on first sight and its
                            // flag cleared, so every vertex is added once and left with
                            // generalFlag false.
                            ArrayList backupVertices = new ArrayList();

                            foreach (Edge e in edges)
                            {
                                BaseEdge.GetVertA(e).generalFlag = true;
                                BaseEdge.GetVertB(e).generalFlag = true;
                            }

                            foreach (Edge e in edges)
                            {
                                if (BaseEdge.GetVertA(e).generalFlag)
                                {
                                    BaseEdge.GetVertA(e).generalFlag = false;
                                    backupVertices.Add(BaseEdge.GetVertA(e));
                                }
                                if (BaseEdge.GetVertB(e).generalFlag)
                                {
                                    BaseEdge.GetVertB(e).generalFlag = false;
                                    backupVertices.Add(BaseEdge.GetVertB(e));
                                }


                            }
                            {

                                ArrayList backupVertices1 = new ArrayList();

                                // Tries each shell edge as a seed until the mapped vertices cover
                                // it.
                                foreach (Edge e in edges)
                                {
                                    // Only interior edges, with polygons on both sides, are used
                                    // as seeds.
                                    if (BaseEdge.GetPolyA(e) != null && BaseEdge.GetPolyB(e) != null)
                                    {
                                        // Skips an edge whose two vertices already appear in an
                                        // earlier successful mapping, so the same region is not
                                        // computed twice.
                                        if (backupVertices1.Contains(BaseEdge.GetVertA(e)) == false || backupVertices1.Contains(BaseEdge.GetVertB(e)) == false)
                                        {
                                            Hashtable hashTabl11;
                                            // Unlike the polygon-pair call, this overload passes
                                            // resetNeeded through and returns the vertex mapping
                                            // it produced.
                                            if (calculateSymmetryOp.CalculateSymmetry(c, backupVertices, e, resetNeeded, out hashTabl11))
                                            {
                                                symmetryCalculated = true;

                                                // Both sides of every mapped pair are recorded so
                                                // later edges covered by either side are skipped.
                                                foreach (var k in hashTabl11.Keys)
                                                {
                                                    backupVertices1.Add((Vertex)k);
                                                    backupVertices1.Add(hashTabl11[k]);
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


            // The refresh steps run only after a success, so a failed attempt leaves the mesh and
            // selection untouched.
            if (symmetryCalculated)
            {
                {
                    // Runs the symmetry result through DoubleCheckSymmetry before the mesh is
                    // rebuilt.
                    calculateSymmetryOp.DoubleCheckSymmetry(c);
                }

                // Rebuilds the mesh while keeping custom normals, then clears the component's
                // selected flag.
                c.UpdateMeshWithCustomNormalsMaintained();
                c.selected = false;

                // The subdivided copy is rebuilt at the current level, but only when one exists
                // and the mesh has vertices.
                if (c.subdivisionComponent != null && c.totalNumVertexs > 0)
                {
                    Component.SubDivideComponent(c, c.subdivisionLevel);
                }
                // Recomputes the character's profile data, then clears the selection of symmetry
                // sub-objects.
                c.characterHolder.ComputeProfileData();
                calculateSymmetryOp.SelectNoneSymmetrySubobjects(c);
            }

            // False here means no strategy produced a symmetry, and every refresh step was
            // skipped.
            return symmetryCalculated;
        }
    }
}
