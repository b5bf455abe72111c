/*
 * Cleans up the border of a chamfered region once its geometry exists, and provides helpers the
 * chamfer unit uses around that step. RelaxLoopEdges sorts fully weighted vertices into border and
 * inner groups and optionally relaxes selected edge loops. It then smooths folded or collapsed
 * vertices near the border, removes extra edges, re-optimizes the border polygons and sets edge
 * hardness. The other methods check triangle indices, preallocate geometry memory, set smoothing
 * groups once per unit, and keep split chamfer edges tracked. Vertex and polygon generalFlag
 * values serve as scratch marks throughout, and TidyUpSubobjectArrays follows each topology
 * change.
 */
using LanlaNor;
using SlimDX;
using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ChamferEdgeOp : BaseExtrudeOp
    {
        private partial class ChamferUnit
        {
            /// <summary>
            /// Returns true only when edge removal or one of the polygon optimization passes
            /// reports a change. Relaxing loops, smoothing vertices and hardening edges also change
            /// the mesh but never set the result. With no border vertices, only the classification
            /// and the face layout pass run, and the method returns false.
            /// </summary>
            private bool RelaxLoopEdges()
            {
                // Set only by RemoveEdges or by the changed flag of the two polygon optimization
                // passes.
                bool result = false;
                // borderVertices holds fully weighted vertices that touch a zero-weight vertex.
                // innerVertices holds the remaining fully weighted vertices. edgeVertices is the
                // subset of inner vertices that are endpoints of a chamfer edge still in the
                // component.
                ArrayList borderVertices = new ArrayList();
                ArrayList innerVertices = new ArrayList();
                ArrayList edgeVertices = new ArrayList();
                foreach (Vertex vertex in this.component.ar_Vertexs)
                {
                    // Only vertices with weight exactly 1 are classified; vertices with any other
                    // weight, including partial ones, are ignored here.
                    if (vertex.weight == 1f)
                    {
                        // Becomes true as soon as one incident edge leads to a vertex of weight
                        // exactly 0; the loop stops at that first hit.
                        bool touchesUnweighted = false;
                        BaseEdge[] edgeArray = BaseVertex.GetEdgeArray(vertex);
                        for (int j = 0; j < edgeArray.Length; j++)
                        {
                            Edge edge = (Edge)edgeArray[j];
                            Vertex endA = (Vertex)BaseEdge.GetVertA(edge);
                            Vertex endB = (Vertex)BaseEdge.GetVertB(edge);
                            // Both ends are tested because the vertex may be stored as either end
                            // of the edge; the end equal to the vertex itself is skipped.
                            if (endA != vertex && endA.weight == 0f)
                            {
                                touchesUnweighted = true;
                                break;
                            }
                            if (endB != vertex && endB.weight == 0f)
                            {
                                touchesUnweighted = true;
                                break;
                            }
                        }
                        if (touchesUnweighted)
                        {
                            borderVertices.Add(vertex);
                        }
                        else
                        {
                            innerVertices.Add(vertex);
                        }
                    }
                }
                // Inner flags are cleared first, so that after the next loop an inner vertex is
                // flagged only if a live chamfer edge touches it. Border vertex flags are left as
                // they were, but they are not read before being set again.
                foreach (object innerObj in innerVertices)
                {
                    ((Vertex)innerObj).generalFlag = false;
                }
                // Edges already removed from the component are skipped, so their endpoints are not
                // marked.
                foreach (Edge chamferEdge in this.edges)
                {
                    if (BaseEdge.ContainedInComponent(chamferEdge))
                    {
                        BaseEdge.GetVertA(chamferEdge).generalFlag = true;
                        BaseEdge.GetVertB(chamferEdge).generalFlag = true;
                    }
                }
                // Collects the marked inner vertices. Later, the edges joining two of them form
                // the inner link set used for hardening.
                foreach (Vertex innerVertex in innerVertices)
                {
                    if (innerVertex.generalFlag)
                    {
                        edgeVertices.Add(innerVertex);
                    }
                }
                // A whole-component face layout pass (null polygon list) runs before any border
                // information is gathered.
                this.component.OptimizePolygonFaceLayout(false, null);
                // Everything below needs at least one border vertex.
                if (borderVertices.Count > 0)
                {
                    // Snapshot of the current edge selection. The loop relaxing replaces the
                    // selection, so this list is restored after edge removal and is also the set
                    // whose hardness is reset near the end.
                    ArrayList selectedEdges = new ArrayList();
                    foreach (Edge selEdge in this.component.ar_Edges)
                    {
                        if (selEdge.selected)
                        {
                            selectedEdges.Add(selEdge);
                        }
                    }
                    // Parallel arrays. Index k of each one describes borderVertices[k], as filled
                    // by GetBorderVertexInfo. The edge lists hold indices into ar_Edges, not Edge
                    // objects.
                    ArrayList[] borderEdgeLists = new ArrayList[borderVertices.Count];
                    ArrayList[] borderPolygonLists = new ArrayList[borderVertices.Count];
                    ArrayList[] adjacentEdgeLists = new ArrayList[borderVertices.Count];
                    BaseEdge[] borderEdgesA = new BaseEdge[borderVertices.Count];
                    BaseEdge[] borderEdgesB = new BaseEdge[borderVertices.Count];
                    BaseEdge[] sideEdgesA = new BaseEdge[borderVertices.Count];
                    BaseEdge[] sideEdgesB = new BaseEdge[borderVertices.Count];
                    ReferenceVector3[] referenceVectors = new ReferenceVector3[borderVertices.Count];
                    for (int k = 0; k < borderVertices.Count; k++)
                    {
                        ArrayList edgeIndices;
                        ArrayList polygons;
                        ArrayList adjacentEdges;
                        BaseEdge borderEdgeA;
                        BaseEdge borderEdgeB;
                        Edge sideEdgeA;
                        Edge sideEdgeB;
                        ReferenceVector3 referenceVector;
                        // Gathers, for one border vertex, its edge index ring, polygons, adjacent
                        // edges, the two border edges, the two side edges and a reference vector,
                        // all as out values.
                        ChamferEdgeOp.GetBorderVertexInfo((Vertex)borderVertices[k], out edgeIndices, out polygons, out adjacentEdges, out borderEdgeA, out borderEdgeB, out sideEdgeA, out sideEdgeB, out referenceVector);
                        borderEdgeLists[k] = edgeIndices;
                        borderPolygonLists[k] = polygons;
                        adjacentEdgeLists[k] = adjacentEdges;
                        borderEdgesA[k] = borderEdgeA;
                        borderEdgesB[k] = borderEdgeB;
                        sideEdgesA[k] = sideEdgeA;
                        sideEdgesB[k] = sideEdgeB;
                        referenceVectors[k] = referenceVector;
                    }
                    // Loop relaxing runs only when the static RelaxResult switch is on; the rest
                    // of the border processing runs regardless.
                    if (ChamferEdgeOp.ChamferUnit.RelaxResult)
                    {
                        ArrayList edgeLoops = new ArrayList();
                        // Flags every border vertex so it can start a loop. Walking a loop clears
                        // the flags of every vertex it passes, so a border vertex already on a
                        // found loop does not start another one.
                        foreach (object borderObj in borderVertices)
                        {
                            ((Vertex)borderObj).generalFlag = true;
                        }
                        for (int l = 0; l < borderVertices.Count; l++)
                        {
                            Vertex borderVertex = (Vertex)borderVertices[l];
                            if (borderVertex.generalFlag)
                            {
                                Edge startEdge = null;
                                ArrayList indices = borderEdgeLists[l];
                                // Looks for an edge whose predecessor and successor in the cyclic
                                // index ring are also selected, which marks a run of at least
                                // three selected edges. With 4 indices and m = 0, prev uses (4 + 0
                                // - 1) % 4 = 3 and next uses 1; adding Count keeps the modulo
                                // operand non-negative.
                                for (int m = 0; m < indices.Count; m++)
                                {
                                    Edge prevEdge = (Edge)this.component.ar_Edges[(int)indices[(indices.Count + m - 1) % indices.Count]];
                                    Edge currEdge = (Edge)this.component.ar_Edges[(int)indices[m]];
                                    Edge nextEdge = (Edge)this.component.ar_Edges[(int)indices[(m + 1) % indices.Count]];
                                    if (prevEdge.selected && currEdge.selected && nextEdge.selected)
                                    {
                                        startEdge = currEdge;
                                        break;
                                    }
                                }
                                // If no such run exists around this border vertex, no loop starts
                                // here.
                                if (startEdge != null)
                                {
                                    // Picks VertB only when VertA is the border vertex itself;
                                    // otherwise VertA is taken. When the start edge touches the
                                    // border vertex, the walk begins at the end away from it.
                                    Vertex startVertex = (BaseEdge.GetVertA(startEdge) != borderVertex) ? ((Vertex)BaseEdge.GetVertA(startEdge)) : ((Vertex)BaseEdge.GetVertB(startEdge));
                                    ArrayList loop = new ArrayList();
                                    Edge loopEdge = startEdge;
                                    Vertex loopVertex = startVertex;
                                    // Stops when an edge repeats, which happens when a closed loop
                                    // returns to its start, or when no next edge was found.
                                    while (loopEdge != null && !loop.Contains(loopEdge))
                                    {
                                        loop.Add(loopEdge);
                                        BaseVertex vertA = BaseEdge.GetVertA(loopEdge);
                                        BaseVertex vertB = BaseEdge.GetVertB(loopEdge);
                                        // Clearing both ends marks these vertices as used, so
                                        // border vertices reached by this loop are skipped as
                                        // later start points.
                                        vertA.generalFlag = false;
                                        vertB.generalFlag = false;
                                        // Takes the edge straight across from the current edge at
                                        // loopVertex. The loop continues only through selected
                                        // edges, so an unselected or missing continuation ends an
                                        // open loop.
                                        Edge nextLoopEdge = Util.GetCrossOppositeEge(loopEdge, loopVertex);
                                        if (nextLoopEdge == null || !nextLoopEdge.selected)
                                        {
                                            break;
                                        }
                                        // Moves to the far end of the next edge: VertB when VertA
                                        // is the current vertex, else VertA.
                                        loopVertex = ((BaseEdge.GetVertA(nextLoopEdge) != loopVertex) ? ((Vertex)BaseEdge.GetVertA(nextLoopEdge)) : ((Vertex)BaseEdge.GetVertB(nextLoopEdge)));
                                        loopEdge = nextLoopEdge;
                                    }
                                    // Single-edge walks are dropped; only loops of two or more
                                    // edges are relaxed.
                                    if (loop.Count > 1)
                                    {
                                        edgeLoops.Add(loop);
                                    }
                                }
                            }
                        }
                        if (edgeLoops.Count > 0)
                        {
                            // All loop edges are flattened into one list, and the selection is
                            // replaced by exactly these edges before relaxing and spacing.
                            ArrayList loopEdges = new ArrayList();
                            foreach (object loopObj in edgeLoops)
                            {
                                foreach (object edgeObj in ((ArrayList)loopObj))
                                {
                                    loopEdges.Add(edgeObj);
                                }
                            }
                            this.component.MergeEdgeSelection(loopEdges, ModelDesigner.SelectionOperator.replace);
                            // Two relax passes. The first and last entries of each ordered vertex
                            // list are never moved, which pins the ends of open loops; closed
                            // loops are handled the same way here.
                            for (int pass = 0; pass < 2; pass++)
                            {
                                foreach (object loopObj in edgeLoops)
                                {
                                    ArrayList orderedVertices;
                                    bool closed;
                                    // Turns the edge list into an ordered vertex list. The closed
                                    // flag is returned, but the relax range below does not use it.
                                    Edge.RetrieveOrderdVerticesFromEdgeLoop((ArrayList)loopObj, out orderedVertices, out closed);
                                    for (int index = 1; index < orderedVertices.Count - 1; index++)
                                    {
                                        float moved;
                                        // The moved distance is returned but not used; each
                                        // interior vertex is relaxed once per pass.
                                        Util.LoopRelaxVertex((Vertex)orderedVertices[index], false, float.NaN, out moved);
                                    }
                                }
                            }
                            // Spacing is applied in edge mode to a character list holding only
                            // this component's character holder.
                            ArrayList characters = new ArrayList();
                            characters.Add(this.component.characterHolder);
                            this.chamferEdgeOp.modelDesigner.LoopSpace_Core(true, false, characters, ModelDesigner.ObjectMode.edge, false);
                        }
                    }
                    // The polygons beside the chamfer edges are laid out again before the folding
                    // and sliding tests below read face normals.
                    this.OptimizeBorderPolys();
                    // closeDistance is half of ChamferAmount(true), and maxSlideLength is four
                    // times ChamferAmount(false). For example, if those return 0.4 and 1.2,
                    // closeDistance is 0.2 and maxSlideLength is 4.8.
                    float closeDistance = 0.5f * this.ChamferAmount(true);
                    float maxSlideLength = 4f * this.ChamferAmount(false);
                    // cos45 is about 0.7071 and cos30 about 0.8660. A dot product below -cos30
                    // means two face normals are more than 150 degrees apart.
                    float cos45 = (float)Math.Cos((double)Geometry.DegreeToRadian(45f));
                    float cos30 = (float)Math.Cos((double)Geometry.DegreeToRadian(30f));
                    // Caps each phase at 10 iterations. Each iteration runs two smoothing passes,
                    // so there are at most 20 rounds of smoothing in all.
                    int maxIterations = 10;
                    // Phase 0 picks side vertices that are folded over or have slid along a border
                    // edge. Phase 1 picks neighbors that sit almost on top of a border vertex.
                    // Each phase keeps iterating until it finds nothing to move or reaches the
                    // cap.
                    for (int phase = 0; phase < 2; phase++)
                    {
                        for (int iteration = 0; iteration < maxIterations; iteration++)
                        {
                            ArrayList verticesToRelax = new ArrayList();
                            for (int borderIndex = 0; borderIndex < borderVertices.Count; borderIndex++)
                            {
                                Vertex borderVertex = (Vertex)borderVertices[borderIndex];
                                if (phase == 1)
                                {
                                    // Neighbors are found through the adjacent edges gathered for
                                    // this border vertex. Border vertices themselves are never
                                    // added, so they stay fixed.
                                    foreach (Edge adjacentEdge in adjacentEdgeLists[borderIndex])
                                    {
                                        BaseVertex vertA = BaseEdge.GetVertA(adjacentEdge);
                                        BaseVertex vertB = BaseEdge.GetVertB(adjacentEdge);
                                        BaseVertex neighbor = (vertA != borderVertex) ? vertA : vertB;
                                        // Only X and Y are compared, each against closeDistance,
                                        // so Z is ignored and the test region is a square, not a
                                        // sphere. With closeDistance 0.2, offsets dx 0.1 and dy
                                        // 0.15 qualify; dx 0.25 does not.
                                        if (Math.Abs(this.component.ar_VertexGeometryInfos[neighbor.vertexIndexInArray].vPos_XXX.X - this.component.ar_VertexGeometryInfos[borderVertex.vertexIndexInArray].vPos_XXX.X) < closeDistance && Math.Abs(this.component.ar_VertexGeometryInfos[neighbor.vertexIndexInArray].vPos_XXX.Y - this.component.ar_VertexGeometryInfos[borderVertex.vertexIndexInArray].vPos_XXX.Y) < closeDistance && !verticesToRelax.Contains(neighbor) && !borderVertices.Contains(neighbor))
                                        {
                                            verticesToRelax.Add(neighbor);
                                        }
                                    }
                                }
                                else
                                {
                                    BaseEdge borderEdgeA = borderEdgesA[borderIndex];
                                    BaseEdge sideEdgeA = sideEdgesA[borderIndex];
                                    BaseEdge borderEdgeB = borderEdgesB[borderIndex];
                                    BaseEdge sideEdgeB = sideEdgesB[borderIndex];
                                    // The two sides use the A and B pairs of border and side edges
                                    // recorded for this border vertex.
                                    for (int side = 0; side < 2; side++)
                                    {
                                        BaseEdge sideEdge = (side == 0) ? sideEdgeA : sideEdgeB;
                                        BaseEdge borderEdge = (side == 0) ? borderEdgeA : borderEdgeB;
                                        // A side is tested only when both its side edge and its
                                        // border edge exist.
                                        if (sideEdge != null && borderEdge != null)
                                        {
                                            BaseVertex sideA = BaseEdge.GetVertA(sideEdge);
                                            BaseVertex sideB = BaseEdge.GetVertB(sideEdge);
                                            // sideVertex is the far end of the side edge, and
                                            // borderNeighbor is the far end of the border edge.
                                            // Both are measured from the border vertex.
                                            BaseVertex sideVertex = (sideA != borderVertex) ? sideA : sideB;
                                            BaseVertex refA = BaseEdge.GetVertA(borderEdge);
                                            BaseVertex refB = BaseEdge.GetVertB(borderEdge);
                                            BaseVertex borderNeighbor = (refA != borderVertex) ? refA : refB;
                                            bool folded = false;
                                            BasePolygon polyA = BaseEdge.GetPolyA(sideEdge);
                                            BasePolygon polyB = BaseEdge.GetPolyB(sideEdge);
                                            // The fold test needs two faces on the side edge; an
                                            // edge with one face goes straight to the slide test.
                                            if (polyA != null && polyB != null)
                                            {
                                                Vector3 normalA = BasePolygon.GetFaceNormal(polyA, sideEdge);
                                                Vector3 normalB = BasePolygon.GetFaceNormal(polyB, sideEdge);
                                                float normalDot = Vector3.Dot(normalA, normalB);
                                                // Strong fold: the faces meet at more than 150
                                                // degrees between normals, so the side vertex is
                                                // relaxed without further checks.
                                                if ((double)normalDot < -(double)cos30)
                                                {
                                                    folded = true;
                                                    if (!verticesToRelax.Contains(sideVertex) && !borderVertices.Contains(sideVertex))
                                                    {
                                                        verticesToRelax.Add(sideVertex);
                                                    }
                                                }
                                                else if (normalDot < 0f)
                                                {
                                                    foreach (Edge otherEdge in adjacentEdgeLists[borderIndex])
                                                    {
                                                        if (otherEdge != sideEdge)
                                                        {
                                                            BasePolygon otherPolyA = BaseEdge.GetPolyA(otherEdge);
                                                            BasePolygon otherPolyB = BaseEdge.GetPolyB(otherEdge);
                                                            if (otherPolyA != null && otherPolyB != null && (otherPolyA == polyA || otherPolyA == polyB || otherPolyB == polyA || otherPolyB == polyB))
                                                            {
                                                                Vector3 otherNormalA = BasePolygon.GetFaceNormal(otherPolyA, otherEdge);
                                                                Vector3 otherNormalB = BasePolygon.GetFaceNormal(otherPolyB, otherEdge);
                                                                if (Vector3.Dot(otherNormalA, otherNormalB) < 0f)
                                                                {
                                                                    folded = true;
                                                                    if (!verticesToRelax.Contains(sideVertex) && !borderVertices.Contains(sideVertex))
                                                                    {
                                                                        verticesToRelax.Add(sideVertex);
                                                                        // The search ends at the first qualifying edge,
                                                                        // whether or not the side vertex was already queued.
                                                                        break;
                                                                    }
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // The slide test runs only when no fold was found. It
                                            // checks whether the side vertex lies close to the
                                            // direction of the border edge.
                                            if (!folded)
                                            {
                                                SlimDX.Vector3 offset = this.component.ar_VertexGeometryInfos[sideVertex.vertexIndexInArray].vPos_XXX - this.component.ar_VertexGeometryInfos[borderVertex.vertexIndexInArray].vPos_XXX;
                                                Vector3 offsetDir = My3DUtil.NormalizeVector3(offset);
                                                SlimDX.Vector3 borderDir = My3DUtil.NormalizeVector3(this.component.ar_VertexGeometryInfos[borderNeighbor.vertexIndexInArray].vPos_XXX - this.component.ar_VertexGeometryInfos[borderVertex.vertexIndexInArray].vPos_XXX);
                                                float dirDot = Vector3.Dot(offsetDir, borderDir);
                                                float length = offset.Length();
                                                // Example: a direction dot of 0.8 exceeds cos45
                                                // (0.7071), and a length of 3 is below a
                                                // maxSlideLength of 4.8, so the side vertex is
                                                // queued. A length of 5 or a dot of 0.6 would leave
                                                // it in place.
                                                if (dirDot > cos45 && !verticesToRelax.Contains(sideVertex) && !borderVertices.Contains(sideVertex) && length < maxSlideLength)
                                                {
                                                    verticesToRelax.Add(sideVertex);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // When nothing qualifies, this phase ends early, since further
                            // iterations would find the same result.
                            if (verticesToRelax.Count == 0)
                            {
                                break;
                            }
                            // Polygon-adjacent neighbor lists are gathered once per iteration and
                            // reused by both smoothing passes.
                            ArrayList[] neighborLists = new ArrayList[verticesToRelax.Count];
                            for (int idx = 0; idx < verticesToRelax.Count; idx++)
                            {
                                ArrayList adjVertices_Polygon = BaseVertex.GetAdjVertices_Polygon((Vertex)verticesToRelax[idx]);
                                neighborLists[idx] = adjVertices_Polygon;
                            }
                            for (int smoothPass = 0; smoothPass < 2; smoothPass++)
                            {
                                // All averages are computed before any vertex moves. Within a
                                // pass, every queued vertex therefore uses the old positions of
                                // its neighbors, and the order of the list does not matter.
                                SlimDX.Vector3[] averages = new SlimDX.Vector3[verticesToRelax.Count];
                                for (int idx = 0; idx < verticesToRelax.Count; idx++)
                                {
                                    ArrayList neighbors = neighborLists[idx];
                                    SlimDX.Vector3 sum = SlimDX.Vector3.Zero;
                                    foreach (object adjacentObj in neighbors)
                                    {
                                        Vertex adjacent = (Vertex)adjacentObj;
                                        sum += this.component.ar_VertexGeometryInfos[adjacent.vertexIndexInArray].vPos_XXX;
                                    }
                                    averages[idx] = sum * (1f / (float)neighbors.Count);
                                }
                                // Each pass moves a vertex 10% of the way to its neighbor average.
                                // For example, x = 0 with an average x of 10 becomes 1; the next
                                // pass uses freshly computed averages.
                                float blend = 0.1f;
                                for (int idx = 0; idx < verticesToRelax.Count; idx++)
                                {
                                    Vertex vertex = (Vertex)verticesToRelax[idx];
                                    this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = (1f - blend) * this.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX + blend * averages[idx];
                                }
                            }
                        }
                    }
                    // At every border vertex with more than one adjacent edge, only the shortest
                    // edge is kept and the rest are queued for removal. Because the comparison is
                    // strict, the first of equally short edges wins. For example, lengths 0.5, 0.3
                    // and 0.9 keep the 0.3 edge.
                    ArrayList edgesToRemove = new ArrayList();
                    for (int idx = 0; idx < borderVertices.Count; idx++)
                    {
                        ArrayList adjacentEdges = adjacentEdgeLists[idx];
                        if (adjacentEdges.Count > 1)
                        {
                            float shortestLength = float.MaxValue;
                            Edge shortestEdge = null;
                            foreach (Edge candidate in adjacentEdges)
                            {
                                BaseVertex vertA = BaseEdge.GetVertA(candidate);
                                BaseVertex vertB = BaseEdge.GetVertB(candidate);
                                float length = (this.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX - this.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX).Length();
                                if (shortestLength > length)
                                {
                                    shortestLength = length;
                                    shortestEdge = candidate;
                                }
                            }
                            if (shortestEdge != null)
                            {
                                foreach (Edge adjacentEdge in adjacentEdges)
                                {
                                    if (adjacentEdge != shortestEdge)
                                    {
                                        edgesToRemove.Add(adjacentEdge);
                                    }
                                }
                            }
                        }
                    }
                    // RemoveEdges is skipped for an empty list. The result becomes true only when
                    // it reports success.
                    if (edgesToRemove.Count > 0 && this.RemoveEdges(edgesToRemove))
                    {
                        result = true;
                    }
                    // Arrays are tidied after removal before the earlier selection snapshot is
                    // reapplied.
                    this.component.TidyUpSubobjectArrays();
                    this.component.MergeEdgeSelection(selectedEdges, ModelDesigner.SelectionOperator.replace);
                    // Border information is gathered again because edge removal changed the
                    // topology. Pass 0 runs the general polygon optimizer, and pass 1 runs the
                    // triangle-first variant on the refreshed polygons.
                    for (int pass = 0; pass < 2; pass++)
                    {
                        for (int idx = 0; idx < borderVertices.Count; idx++)
                        {
                            ArrayList edgeIndices;
                            ArrayList polygons;
                            ArrayList adjacentEdges;
                            BaseEdge borderEdgeA;
                            BaseEdge borderEdgeB;
                            Edge sideEdgeA;
                            Edge sideEdgeB;
                            ReferenceVector3 referenceVector;
                            ChamferEdgeOp.GetBorderVertexInfo((Vertex)borderVertices[idx], out edgeIndices, out polygons, out adjacentEdges, out borderEdgeA, out borderEdgeB, out sideEdgeA, out sideEdgeB, out referenceVector);
                            borderEdgeLists[idx] = edgeIndices;
                            borderPolygonLists[idx] = polygons;
                            adjacentEdgeLists[idx] = adjacentEdges;
                            borderEdgesA[idx] = borderEdgeA;
                            borderEdgesB[idx] = borderEdgeB;
                            referenceVectors[idx] = referenceVector;
                        }
                        // Deduplicates polygons shared by several border vertices. All of them are
                        // flagged first, then the first encounter clears the flag and adds the
                        // polygon, so each polygon is listed once.
                        ArrayList borderPolygons = new ArrayList();
                        for (int idx = 0; idx < borderVertices.Count; idx++)
                        {
                            foreach (object polygonObj in borderPolygonLists[idx])
                            {
                                ((Polygon)polygonObj).generalFlag = true;
                            }
                        }
                        for (int idx = 0; idx < borderVertices.Count; idx++)
                        {
                            foreach (Polygon polygon in borderPolygonLists[idx])
                            {
                                if (polygon.generalFlag)
                                {
                                    polygon.generalFlag = false;
                                    borderPolygons.Add(polygon);
                                }
                            }
                        }
                        if (borderPolygons.Count > 0)
                        {
                            // Polygons removed from the component by the previous steps are
                            // filtered out before optimizing.
                            ArrayList livePolygons = new ArrayList();
                            foreach (Polygon polygon in borderPolygons)
                            {
                                if (BasePolygon.ContainedInComponent(polygon))
                                {
                                    livePolygons.Add(polygon);
                                }
                            }
                            if (pass == 0)
                            {
                                bool changed;
                                // Arguments as passed: the border polygons, true, 0, false, 4 and
                                // true. Any reported change sets the result.
                                Util.OptimizePolygons(this.component, livePolygons, true, 0, false, 4, true, out changed);
                                if (changed)
                                {
                                    result = true;
                                }
                            }
                            else
                            {
                                bool changed;
                                Util.OptimizePolygonsWithOptimizeTriangleFaceFirst(this.component, livePolygons, out changed);
                                if (changed)
                                {
                                    result = true;
                                }
                            }
                            // Tidied after each optimization pass, so the next pass and the info
                            // gathering work on compacted arrays.
                            this.component.TidyUpSubobjectArrays();
                        }
                    }
                    // The restored selected edges get their hardness recomputed with a 180 degree
                    // threshold.
                    BaseEdge.HardenSoftenEdgesBaseOnAngleThreshold(selectedEdges, Geometry.DegreeToRadian(180f));
                    // Link edges are edges whose two ends are both border vertices. Each one is
                    // listed once, even though it is reached from both ends.
                    ArrayList borderLinkEdges = new ArrayList();
                    foreach (Vertex vertex in borderVertices)
                    {
                        BaseEdge[] edgeArray = BaseVertex.GetEdgeArray(vertex);
                        for (int j = 0; j < edgeArray.Length; j++)
                        {
                            Edge edge = (Edge)edgeArray[j];
                            BaseVertex vertA = BaseEdge.GetVertA(edge);
                            BaseVertex vertB = BaseEdge.GetVertB(edge);
                            BaseVertex other = (vertA != vertex) ? vertA : vertB;
                            if (borderVertices.Contains(other) && !borderLinkEdges.Contains(edge))
                            {
                                borderLinkEdges.Add(edge);
                            }
                        }
                    }
                    // With exactly one offset segment, each link edge is replaced by the selected
                    // edge across the quad from it, trying polygon A before polygon B. Link edges
                    // with no selected opposite edge are dropped.
                    if (this.chamferEdgeOp.OffsetSegmentUsed == 1)
                    {
                        ArrayList oppositeEdges = new ArrayList();
                        foreach (object linkObj in borderLinkEdges)
                        {
                            Edge linkEdge = (Edge)linkObj;
                            Polygon polyA = (Polygon)BaseEdge.GetPolyA(linkEdge);
                            Polygon polyB = (Polygon)BaseEdge.GetPolyB(linkEdge);
                            Edge oppositeA = null;
                            Edge oppositeB = null;
                            if (polyA != null)
                            {
                                oppositeA = Util.GetQuadPolygonCrossOppositeEge(linkEdge, polyA);
                            }
                            if (polyB != null)
                            {
                                oppositeB = Util.GetQuadPolygonCrossOppositeEge(linkEdge, polyB);
                            }
                            if (oppositeA != null && oppositeA.selected)
                            {
                                oppositeEdges.Add(oppositeA);
                            }
                            else if (oppositeB != null && oppositeB.selected)
                            {
                                oppositeEdges.Add(oppositeB);
                            }
                        }
                        borderLinkEdges = oppositeEdges;
                    }
                    // The inner link set holds edges joining two chamfer-edge inner vertices, each
                    // listed once.
                    ArrayList innerLinkEdges = new ArrayList();
                    foreach (Vertex vertex in edgeVertices)
                    {
                        BaseEdge[] edgeArray = BaseVertex.GetEdgeArray(vertex);
                        for (int j = 0; j < edgeArray.Length; j++)
                        {
                            Edge edge = (Edge)edgeArray[j];
                            BaseVertex vertA = BaseEdge.GetVertA(edge);
                            BaseVertex vertB = BaseEdge.GetVertB(edge);
                            BaseVertex other = (vertA != vertex) ? vertA : vertB;
                            if (edgeVertices.Contains(other) && !innerLinkEdges.Contains(edge))
                            {
                                innerLinkEdges.Add(edge);
                            }
                        }
                    }
                    // Rounded chamfers skip this step. Otherwise Flatten chooses the border link
                    // edges and its absence chooses the inner link edges, each hardened or
                    // softened with a near-zero 0.001 degree threshold.
                    if (!this.chamferEdgeOp.Rounded)
                    {
                        if (this.chamferEdgeOp.Flatten)
                        {
                            BaseEdge.HardenSoftenEdgesBaseOnAngleThreshold(borderLinkEdges, Geometry.DegreeToRadian(0.001f));
                        }
                        else
                        {
                            BaseEdge.HardenSoftenEdgesBaseOnAngleThreshold(innerLinkEdges, Geometry.DegreeToRadian(0.001f));
                        }
                    }
                    // Final tidy after the hardness changes.
                    this.component.TidyUpSubobjectArrays();
                }
                return result;
            }

            /// <summary>
            /// Returns true at the first triangle of any polygon whose corner index falls outside 0
            /// to vertex count minus 1, and false when every index fits. Polygons with no triangle
            /// data are skipped. Example: a 4-vertex polygon with a triangle corner of 4 or -1 is
            /// reported as bad.
            /// </summary>
            private bool IsGeoBad()
            {
                foreach (Polygon polygon in this.component.ar_Polys)
                {
                    BaseVertex[] vertexArray = BasePolygon.GetVertexArray(polygon);
                    BasePolygon.GetEdgeArray(polygon);
                    if (polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].triFaces != null)
                    {
                        for (int i = 0; i < polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].triFaces.Length; i++)
                        {
                            for (int j = 0; j < 3; j++)
                            {
                                int pointIndex;
                                // The j values map to pt0, pt2 and pt1 in that order; all three
                                // corners are checked either way.
                                if (j == 0)
                                {
                                    pointIndex = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].triFaces[i].pt0;
                                }
                                else if (j == 2)
                                {
                                    pointIndex = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].triFaces[i].pt1;
                                }
                                else
                                {
                                    pointIndex = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].triFaces[i].pt2;
                                }
                                if (pointIndex < 0 || pointIndex > vertexArray.Length - 1)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Collects each polygon on either side of the live chamfer edges exactly once and
            /// passes only those to the face layout pass. The first loop flags them all, so a stale
            /// flag from earlier work cannot cause a polygon to be skipped. The second loop clears
            /// each flag on first sight and adds the polygon.
            /// </summary>
            private void OptimizeBorderPolys()
            {
                ArrayList polygons = new ArrayList();
                foreach (object edgeObj in this.edges)
                {
                    Edge edge = (Edge)edgeObj;
                    if (BaseEdge.ContainedInComponent(edge))
                    {
                        Polygon polyA = (Polygon)BaseEdge.GetPolyA(edge);
                        Polygon polyB = (Polygon)BaseEdge.GetPolyB(edge);
                        if (polyA != null)
                        {
                            polyA.generalFlag = true;
                        }
                        if (polyB != null)
                        {
                            polyB.generalFlag = true;
                        }
                    }
                }
                foreach (object edgeObj in this.edges)
                {
                    Edge edge = (Edge)edgeObj;
                    if (BaseEdge.ContainedInComponent(edge))
                    {
                        Polygon polyA = (Polygon)BaseEdge.GetPolyA(edge);
                        Polygon polyB = (Polygon)BaseEdge.GetPolyB(edge);
                        if (polyA != null && polyA.generalFlag)
                        {
                            polyA.generalFlag = false;
                            polygons.Add(polyA);
                        }
                        if (polyB != null && polyB.generalFlag)
                        {
                            polyB.generalFlag = false;
                            polygons.Add(polyB);
                        }
                    }
                }
                this.component.OptimizePolygonFaceLayout(false, polygons);
            }

            /// <summary>
            /// Reserves room for new geometry before the chamfer is built. Each unit vertex adds 2
            /// × segments × its edge count to each of the vertex, edge and polygon totals. For
            /// example, 3 segments and a vertex with 4 edges add 24 to each.
            /// </summary>
            public void AllocateMemory()
            {
                int vertexCount = 0;
                int edgeCount = 0;
                int polyCount = 0;
                // Chamfer segments plus one plus the offset segments. In extrude style, this count
                // is replaced by the extrude op's shoulder segment count.
                int segments = this.chamferEdgeOp.SegmentEdgeChamferUsed + 1 + this.chamferEdgeOp.OffsetSegmentUsed;
                if (chamferEdgeOp.extrudeStyle)
                {
                    segments = chamferEdgeOp.modelDesigner.extrudeEdgeOp.ShoulderSegment;
                }
                foreach (object vertexObj in this.vertices)
                {
                    Vertex vertex = (Vertex)vertexObj;
                    vertexCount += 2 * segments * this.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges;
                    edgeCount += 2 * segments * this.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges;
                    polyCount += 2 * segments * this.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges;
                }
                // In boolean style, each total is raised to at least the current array length of
                // the component.
                if (ChamferEdgeOp.ChamferUnit.isBooleanStyle)
                {
                    vertexCount = Math.Max(vertexCount, this.component.ar_Vertexs.Length);
                    edgeCount = Math.Max(edgeCount, this.component.ar_Edges.Length);
                    polyCount = Math.Max(polyCount, this.component.ar_Polys.Length);
                }
                this.component.AllocateNewGeometryInMemory(vertexCount, edgeCount, polyCount);
            }

            /// <summary>
            /// Passes divideBySegs to the op's own ChamferAmount, then passes that value with this
            /// unit's component to the two-argument overload, whose result is returned.
            /// </summary>
            private float ChamferAmount(bool divideBySegs)
            {
                return this.chamferEdgeOp.ChamferAmount(this.component, this.chamferEdgeOp.ChamferAmount(divideBySegs));
            }

            /// <summary>
            /// Runs at most once per unit, guarded by smoothingSorted. It first sets smoothing
            /// groups with symmetry setting allowed. Then it either updates the object profile and
            /// returns, or only tidies the arrays, depending on whether subdivision applies.
            /// </summary>
            public void SetSmoothingGroup(int extrusionDivision)
            {
                if (!this.smoothingSorted)
                {
                    this.smoothingSorted = true;
                    this.SetSmoothingGroupCore(null, true);
                    bool subdivide = false;
                    // Subdivision applies only with a positive division count and at least one
                    // chamfer loop edge. The count must also differ from 1 unless Refine is on,
                    // and extrude style must have subdivision enabled. For example, a division of
                    // 1 without Refine does not subdivide.
                    if (extrusionDivision > 0 && this.chamferLoopEdges != null && this.chamferLoopEdges.Count > 0 && (extrusionDivision != 1 || this.chamferEdgeOp.Refine) && (!this.chamferEdgeOp.extrudeStyle || this.chamferEdgeOp.sudivideInExtrudeStyleEnabled))
                    {
                        subdivide = true;
                    }
                    if (!subdivide)
                    {
                        this.component.UpdateMesh_ComputeObjectProfile();
                        return;
                    }
                    this.component.TidyUpSubobjectArrays();
                }
            }

            /// <summary>
            /// Does work only outside extrude style and only with a non-empty updateVertices list.
            /// Normals of those vertices are refreshed, then every non-null edge gets its old/new
            /// flag set up. Finally, smoothing groups are set from the hard-edge threshold angle,
            /// converted from degrees, for each listed vertex still in the component.
            /// </summary>
            private void SetSmoothingGroupCore(ArrayList extraVerts, bool canSetSymmetryOne)
            {
                // The guard flag is set here as well, so calling the core directly also blocks a
                // later SetSmoothingGroup from running again.
                smoothingSorted = true;
                if (!chamferEdgeOp.extrudeStyle)
                {
                    if (this.updateVertices != null && this.updateVertices.Count > 0)
                    {
                        ArrayList verts = this.updateVertices;
                        this.component.UpdateNormals(verts, false);
                        foreach (Edge edge in this.component.ar_Edges)
                        {
                            if (edge != null)
                            {
                                Edge.SetupOldNewFlag(edge);
                            }
                        }
                        foreach (Vertex vertex in verts)
                        {
                            if (BaseVertex.ContainedInComponent(vertex))
                            {
                                BaseVertex.SetSmoothingGroupBaseOnThresholdAngle(vertex, Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle), canSetSymmetryOne, true);
                            }
                        }
                        // Extra vertices are processed the same way, except those already handled
                        // in the update list and those no longer in the component.
                        if (extraVerts != null)
                        {
                            foreach (Vertex extra in extraVerts)
                            {
                                if (BaseVertex.ContainedInComponent(extra) && !verts.Contains(extra))
                                {
                                    BaseVertex.SetSmoothingGroupBaseOnThresholdAngle(extra, Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle), canSetSymmetryOne, true);
                                }
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Splits the edge through Util and then keeps the chamfer-edge tracking in step. If
            /// the split edge was tracked as coming from an original chamfer edge, every created
            /// edge is tracked as well; the split edge stays in the list.
            /// </summary>
            private void InsertVerticesOnAnEdge(Component component, Edge edge, ArrayList positions, bool optimizeAfftectedPolys, out ArrayList createdVertices, out ArrayList createdEdges)
            {
                Util.InsertVerticesOnAnEdge(component, edge, positions, optimizeAfftectedPolys, out createdVertices, out createdEdges);
                if (this.edgesSplitFromOrigianlChamferEdge.Contains(edge))
                {
                    foreach (Edge item in createdEdges)
                    {
                        this.edgesSplitFromOrigianlChamferEdge.Add(item);
                    }
                }
            }
        }
    }
}
