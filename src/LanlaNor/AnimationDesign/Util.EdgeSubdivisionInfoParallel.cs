/*
 * Two parallel steps of mesh subdivision on Component data. SmoothingAdjVertexsSub works on one
 * range of vertex indices. For each vertex it sums the offsets to its listed neighbours, each
 * scaled by a stored modifier, and adds that sum times the vertex's smoothing weight to the
 * vertex's smoothing value. CreateEdgeSubdivisionInfoParallel splits the parent's edges into
 * ranges with Partitioner and, for each edge that is flagged or when updateAll is set, stores the
 * position at which the new edge vertex divides that edge. That position is 0.5 at the first level
 * or with even spacing; otherwise it is shifted away from 0.5 by the difference between crease
 * values found around the edge's two endpoints, then narrowed by the subdivision level.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using LanlaNor;
using SlimDX;
using System.Drawing.Imaging;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        #region Parallel Extension Methods

        /// <summary>
        /// Loop body for one block of vertex indices, from range.Item1 up to but not including
        /// range.Item2; the parameter list matches the body that Parallel.ForEach takes over
        /// Partitioner ranges. Each vertex writes only its own entry of vertexSubdSmoothingValues
        /// and reads vertex positions from ar_VertexGeometryInfos. Example: one neighbour with
        /// modifier 0.5 at offset (2,0,0) from the vertex, with smoothing weight 0.25, gives a
        /// total of (1,0,0) and adds (0.25,0,0).
        /// </summary>
        private static void SmoothingAdjVertexsSub(Component component, Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState)
        {
            // loop through the range of assigned jobs
            for (int i_verts = range.Item1; i_verts < range.Item2; i_verts++)
            {
                // calculate the vertex position with respect to its adjacent vertexs, using their positions
                // weighted by their calculated distance from the target vertex
                Vector3 adjVertexPosTotal = Vector3.Zero;
                // Scratch values reused for each neighbour in turn: the stored weight and the
                // neighbour's index into ar_VertexGeometryInfos.
                float adjVertexModifier;
                int adjVertexIndex;
                // The first four neighbours are held in the fixed fields
                // subdivisionInfosSmoothAdjVertex0 to 3, and any beyond four in
                // subdivisionInfosSmoothAdjVertexsExtended; cases 1 to 4 each read exactly that
                // many fixed slots and no more.
                switch (component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].numEffectedEdges)
                {
                    case 1:
                        adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
                        adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex0.adjVertexIndex;
                        // Adding modifier times (neighbour minus self), rather than a weighted raw
                        // position, means a neighbour sitting exactly on the vertex contributes
                        // nothing, whatever its modifier.
                        adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);
                        break;
                    case 2:
                        adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
                        adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex0.adjVertexIndex;
                        adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);

                        adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex1.adjVertexModifier;
                        adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex1.adjVertexIndex;
                        adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);
                        break;
                    case 3:
                        adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
                        adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex0.adjVertexIndex;
                        adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);

                        adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex1.adjVertexModifier;
                        adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex1.adjVertexIndex;
                        adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);

                        adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex2.adjVertexModifier;
                        adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex2.adjVertexIndex;
                        adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);
                        break;
                    case 4:
                        adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
                        adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex0.adjVertexIndex;
                        adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);

                        adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex1.adjVertexModifier;
                        adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex1.adjVertexIndex;
                        adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);

                        adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex2.adjVertexModifier;
                        adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex2.adjVertexIndex;
                        adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);

                        adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex3.adjVertexModifier;
                        adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex3.adjVertexIndex;
                        adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);
                        break;
                    default:
                        // For counts above four, all four fixed slots are read first and the
                        // remainder comes from the extended array.
                        adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex0.adjVertexModifier;
                        adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex0.adjVertexIndex;
                        adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);

                        adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex1.adjVertexModifier;
                        adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex1.adjVertexIndex;
                        adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);

                        adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex2.adjVertexModifier;
                        adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex2.adjVertexIndex;
                        adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);

                        adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex3.adjVertexModifier;
                        adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertex3.adjVertexIndex;
                        adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);

                        // Extended entries start at index 0 for the fifth neighbour, so a count of
                        // 6 reads extended[0] and extended[1] after the four fixed slots.
                        for (int i_numEffectedEdges = 0; i_numEffectedEdges < component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].numEffectedEdges - 4; i_numEffectedEdges++)
                        {
                            adjVertexModifier = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertexsExtended[i_numEffectedEdges].adjVertexModifier;
                            adjVertexIndex = component.vertexSubdivisionInfosSmoothAdjVertexs[i_verts].subdivisionInfosSmoothAdjVertexsExtended[i_numEffectedEdges].adjVertexIndex;
                            adjVertexPosTotal += adjVertexModifier * (component.ar_VertexGeometryInfos[adjVertexIndex].vPos_XXX - component.ar_VertexGeometryInfos[i_verts].vPos_XXX);
                        }
                        break;
                }

                // apply any smoothing weight
                component.vertexSubdSmoothingValues[i_verts] += (component.vertexSubdivisionInfosAdjSmoothWeight[i_verts] * adjVertexPosTotal);
            }
        }
        #endregion

        #region Parallel Extension Methods

        #region Parallel EdgeSubdivisionInfo Creation

        /// <summary>
        /// Fills the child's edge divide position, and in the crease path also the between-crease
        /// flag, for every parent edge, at child index parentComponent_totalNumVertexs plus the
        /// edge index. Both output arrays must therefore be at least as long as the parent vertex
        /// count plus parentComponent.totalNumEdges. Parallel.ForEach returns only after every
        /// range has run, so the outputs are complete when this method returns.
        /// </summary>
        private static void CreateEdgeSubdivisionInfoParallel(Component component, Component baseComponent, int numEdgeSegs, int subdivisionLevel, bool evenEdgeSpacingOnCreaseSubdivision, bool updateAll,
            bool[] parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag, float[] component_vertexSubdivisionInfosEdgeDividePos, int parentComponent_totalNumVertexs,
            int[] component_edgeSubdivisionInfosSegPosOnTopParentEdge, int[] parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge, bool[] component_vertexSubdivisionInfosIsBetweenCreaseVertices, bool[] parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices,
            Component parentComponent, float[] parentComponent_vertexSubdivisionInfosCreaseWeight, int finalSubLevel,
            bool[] parentComponent_polySubdivisionInfosSubdivisionInfoUpdateFlag, BasePolygon[] parentComponent_ar_Polys, bool s2ECrease, Vertex.SubdivisionInfo.CreaseInfo[] component_vertexSubdivisionInfosCreaseInfo,
            int parentComponent_totalNumEdges, bool[] component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag, BaseVertex[] component_ar_Vertexs, float[] component_vertexSubdivisionInfosCreaseWeight, int[] component_vertexSubdivisionInfosNumberCreaseEdges, bool[] component_vertexSubdivisionInfosHasOpenEdges, bool[] component_vertexSubdivisionInfosHasAdjCreaseEdges,
            Component.SubdivisionInfosSmoothAdjVertexs[] component_vertexSubdivisionInfosSmoothAdjVertexs, float subdivPos,
            float[] component_vertexSubdivisionInfosAdjSmoothWeight)
        {

            // Partitioner.Create(0, n) hands out contiguous index blocks, so each task loops over
            // a block of edges instead of making one delegate call per edge; the upper bound,
            // parentComponent.totalNumEdges, is exclusive.
            System.Threading.Tasks.Parallel.ForEach(Partitioner.Create(0, parentComponent.totalNumEdges),
                        (range, loopState) =>
                        {
                            // Each edge index maps to exactly one child slot, so no two iterations
                            // write the same output entry. Edges that are neither flagged nor
                            // covered by updateAll keep whatever values their slots already hold.
                            for (int i_edgeSegVertIndices = range.Item1; i_edgeSegVertIndices < range.Item2; i_edgeSegVertIndices += 1)
                            {
                                // if all subdivisionInfos are needing update or this particular vertexSubdivisionInfo needs to be updated
                                if (updateAll || parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag[i_edgeSegVertIndices])
                                {
                                    // define subdivision pos for edge verts

                                    if ((subdivisionLevel == 1) | evenEdgeSpacingOnCreaseSubdivision)
                                    {
                                        // Child slots for edge points come after the parent's
                                        // vertices: for example, edge 5 of a parent with 100
                                        // vertices writes slot 105. This branch does not touch
                                        // IsBetweenCreaseVertices, so that slot keeps its earlier
                                        // value. Both operands of | are evaluated, which for bools
                                        // gives the same result as ||.
                                        component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + i_edgeSegVertIndices] = 0.5f;
                                    }
                                    else
                                    {
                                        // Populate the component_vertexSubdivisionInfosIsBetweenCreaseVertices array...
                                        // Determine if this edge is between two crease verts or between a crease vert and regular subD vert
                                        component_vertexSubdivisionInfosIsBetweenCreaseVertices[parentComponent_totalNumVertexs + i_edgeSegVertIndices] =
                                            (parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices[parentComponent.ar_EdgeGeometryInfos[i_edgeSegVertIndices].vertA] ||
                                            parentComponent_vertexSubdivisionInfosCreaseWeight[parentComponent.ar_EdgeGeometryInfos[i_edgeSegVertIndices].vertA] != 0f) &&
                                            (parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices[parentComponent.ar_EdgeGeometryInfos[i_edgeSegVertIndices].vertB] ||
                                            parentComponent_vertexSubdivisionInfosCreaseWeight[parentComponent.ar_EdgeGeometryInfos[i_edgeSegVertIndices].vertB] != 0f);

                                        // Define Edge division and adj weight based on adjacent input edge crease weight, if there is no incoming edge crease weight use adjacent polygon edges

                                        float vertAmodifier = 0f;
                                        // vertAmodifier and vertBmodifier end up holding the
                                        // crease value picked around each endpoint. Both start at
                                        // 0, and 0 is also the value an endpoint keeps when it has
                                        // no qualifying neighbour edge.
                                        float vertBmodifier = 0f;

                                        // These are the faces on either side of the edge. A
                                        // neighbour edge counts only if it borders one of them, so
                                        // edges around the endpoint that lie on other faces are
                                        // ignored.
                                        int polyA = parentComponent.ar_EdgeGeometryInfos[i_edgeSegVertIndices].polyA;
                                        int polyB = parentComponent.ar_EdgeGeometryInfos[i_edgeSegVertIndices].polyB;

                                        // This is an exact float comparison: only an edge whose
                                        // own crease weight is exactly zero takes this
                                        // minimum-only path, and any nonzero weight, however
                                        // small, takes the soft-crease path below.
                                        if (parentComponent.ar_EdgeSubdCreaseValues[i_edgeSegVertIndices].creaseWeight == 0)
                                        {
                                            // Pass 0 handles vertA and pass 1 handles vertB,
                                            // running the same scan for each.
                                            for (int i_verts = 0; i_verts < 2; i_verts++)
                                            {
                                                int vertIndex = (i_verts == 0) ? parentComponent.ar_EdgeGeometryInfos[i_edgeSegVertIndices].vertA :
                                                    parentComponent.ar_EdgeGeometryInfos[i_edgeSegVertIndices].vertB;

                                                // Holds this endpoint's result until it is copied
                                                // into vertAmodifier or vertBmodifier at the end of
                                                // the pass.
                                                float vertModifier = 0;

                                                #region Logic for SHARP CREASES

                                                // SHARP EDGE CASE

                                                float adjacentNonCreaseMax = 0;
                                                // Starts at float.MaxValue so the first qualifying
                                                // edge sets the minimum. It is read only when at
                                                // least one edge qualified, so MaxValue never
                                                // reaches the result.
                                                float adjEdgeCreaseMin = float.MaxValue;

                                                // Counts neighbour edges around this endpoint that
                                                // share a face with the current edge.
                                                int adjEdgeContrib = 0;

                                                // Walks all numEdges edges that touch the endpoint,
                                                // including the current edge, which is skipped
                                                // inside the loop.
                                                for (int i_edges = 0; i_edges < parentComponent.ar_VertexEdgeInfos[vertIndex].numEdges; i_edges++)
                                                {
                                                    int adjEdge;

                                                    // Edges 0 to 7 are stored in fixed fields and the
                                                    // rest in edgesExtended, so index 8 reads
                                                    // edgesExtended[0] and index 10 reads
                                                    // edgesExtended[2].
                                                    switch (i_edges)
                                                    {
                                                        case 0:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge0;
                                                            break;
                                                        case 1:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge1;
                                                            break;
                                                        case 2:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge2;
                                                            break;
                                                        case 3:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge3;
                                                            break;
                                                        case 4:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge4;
                                                            break;
                                                        case 5:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge5;
                                                            break;
                                                        case 6:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge6;
                                                            break;
                                                        case 7:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge7;
                                                            break;
                                                        default:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edgesExtended[i_edges - 8];
                                                            break;
                                                    }

                                                    // don't use itself as one of the edges to check
                                                    if (adjEdge != i_edgeSegVertIndices)
                                                    {
                                                        // The -1 tests below mean a face index of -1 is
                                                        // never matched. Without them, an edge with -1 on
                                                        // one side would match any other edge that also
                                                        // holds -1, even though they share no real face.
                                                        int adjEdgePolyA = parentComponent.ar_EdgeGeometryInfos[adjEdge].polyA;
                                                        int adjEdgePolyB = parentComponent.ar_EdgeGeometryInfos[adjEdge].polyB;

                                                        // test if one of the adjacent edgePolys shares any polys with itself, if so, proceed
                                                        if ((adjEdgePolyA != -1 && (adjEdgePolyA == polyA || adjEdgePolyA == polyB)) ||
                                                            (adjEdgePolyB != -1 && (adjEdgePolyB == polyA || adjEdgePolyB == polyB)))
                                                        {
                                                            // Each neighbour that shares a face adds to the
                                                            // count, the running sum and the running minimum of
                                                            // crease weights.
                                                            adjEdgeContrib++;
                                                            adjacentNonCreaseMax += parentComponent.ar_EdgeSubdCreaseValues[adjEdge].creaseWeight;
                                                            adjEdgeCreaseMin = Math.Min(adjEdgeCreaseMin, parentComponent.ar_EdgeSubdCreaseValues[adjEdge].creaseWeight);
                                                        }
                                                    }
                                                }

                                                if (adjEdgeContrib > 0)
                                                {
                                                    adjacentNonCreaseMax *= (1f / adjEdgeContrib);
                                                }

                                                // With at least one qualifying neighbour, the
                                                // endpoint takes the lowest of their crease weights;
                                                // for example, weights 0.3 and 0.8 give 0.3. With
                                                // none, it takes 0.
                                                if (adjEdgeContrib > 0)
                                                {
                                                    vertModifier = adjEdgeCreaseMin;
                                                }
                                                else
                                                {
                                                    vertModifier = 0;
                                                }

                                                // Stores the result for the endpoint handled in this
                                                // pass: pass 0 goes to vertA and pass 1 to vertB.
                                                if (i_verts == 0)
                                                {
                                                    vertAmodifier = vertModifier;
                                                }
                                                else
                                                {
                                                    vertBmodifier = vertModifier;
                                                }

                                                #endregion
                                            }
                                        }
                                        else
                                        {
                                            #region logic for soft crease adjustment modifiers (not sharp crease at its base)

                                            // This runs the same endpoint scan as the zero-weight
                                            // path, but the value chosen also depends on how many
                                            // edges meet at the endpoint.
                                            for (int i_verts = 0; i_verts < 2; i_verts++)
                                            {
                                                int vertIndex = (i_verts == 0) ? parentComponent.ar_EdgeGeometryInfos[i_edgeSegVertIndices].vertA :
                                                    parentComponent.ar_EdgeGeometryInfos[i_edgeSegVertIndices].vertB;

                                                // This accumulates a sum inside the loop, but it is
                                                // overwritten by the maximum or minimum whenever any
                                                // edge qualified. It stays 0 when none did.
                                                float vertModifierContrib = 0;
                                                float adjEdgeCreaseMin = float.MaxValue;

                                                // Becomes true when the endpoint has more than three
                                                // edges and at least one neighbour qualified; it
                                                // switches the result from the minimum to the
                                                // maximum.
                                                bool has4EdgesHardCrease = false;
                                                float adjEdgeCreaseMax4Edge = 0;

                                                int adjEdgeContrib = 0;

                                                // This is the same edge walk as above: fixed fields
                                                // for indices 0 to 7, then edgesExtended starting at
                                                // index 0.
                                                for (int i_edges = 0; i_edges < parentComponent.ar_VertexEdgeInfos[vertIndex].numEdges; i_edges++)
                                                {
                                                    int adjEdge;

                                                    switch (i_edges)
                                                    {
                                                        case 0:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge0;
                                                            break;
                                                        case 1:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge1;
                                                            break;
                                                        case 2:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge2;
                                                            break;
                                                        case 3:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge3;
                                                            break;
                                                        case 4:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge4;
                                                            break;
                                                        case 5:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge5;
                                                            break;
                                                        case 6:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge6;
                                                            break;
                                                        case 7:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edge7;
                                                            break;
                                                        default:
                                                            adjEdge = parentComponent.ar_VertexEdgeInfos[vertIndex].edgesExtended[i_edges - 8];
                                                            break;
                                                    }

                                                    // don't use itself as one of the edges to check
                                                    if (adjEdge != i_edgeSegVertIndices)
                                                    {
                                                        // Only faces other than -1 are matched, as in the
                                                        // zero-weight path, so edges whose missing side is
                                                        // -1 are not paired through that value.
                                                        int adjEdgePolyA = parentComponent.ar_EdgeGeometryInfos[adjEdge].polyA;
                                                        int adjEdgePolyB = parentComponent.ar_EdgeGeometryInfos[adjEdge].polyB;

                                                        // test if one of the adjacent edgePolys shares any polys with itself, if so, proceed
                                                        if ((adjEdgePolyA != -1 && (adjEdgePolyA == polyA || adjEdgePolyA == polyB)) ||
                                                            (adjEdgePolyB != -1 && (adjEdgePolyB == polyA || adjEdgePolyB == polyB)))
                                                        {
                                                            // The test uses the endpoint's total edge count, not
                                                            // the number of qualifying edges, so at a vertex
                                                            // with four edges a single qualifying neighbour is
                                                            // enough to select the maximum.
                                                            if (parentComponent.ar_VertexEdgeInfos[vertIndex].numEdges > 3)
                                                            {
                                                                has4EdgesHardCrease = true;
                                                                adjEdgeCreaseMax4Edge = Math.Max(adjEdgeCreaseMax4Edge, parentComponent.ar_EdgeSubdCreaseValues[adjEdge].creaseWeight);
                                                            }

                                                            // Every qualifying edge also updates the count and
                                                            // the minimum, so the three-or-fewer-edge case below
                                                            // can use them.
                                                            adjEdgeContrib++;
                                                            vertModifierContrib += parentComponent.ar_EdgeSubdCreaseValues[adjEdge].creaseWeight;
                                                            adjEdgeCreaseMin = Math.Min(adjEdgeCreaseMin, parentComponent.ar_EdgeSubdCreaseValues[adjEdge].creaseWeight);
                                                        }
                                                    }
                                                }

                                                // More than three edges selects the largest
                                                // qualifying weight; otherwise the smallest is used.
                                                // For example, weights 0.2 and 0.7 give 0.7 at a
                                                // four-edge vertex and 0.2 at a three-edge vertex.
                                                if (has4EdgesHardCrease)
                                                {
                                                    vertModifierContrib = adjEdgeCreaseMax4Edge;
                                                }
                                                else if (adjEdgeContrib > 0)
                                                {
                                                    vertModifierContrib = adjEdgeCreaseMin;
                                                }

                                                // Stores the chosen value for vertA on pass 0 and
                                                // for vertB on pass 1.
                                                if (i_verts == 0)
                                                {
                                                    vertAmodifier = vertModifierContrib;
                                                }
                                                else
                                                {
                                                    vertBmodifier = vertModifierContrib;
                                                }
                                            }

                                            #endregion
                                        }

                                        #region Clumped up

                                        // This is a signed difference. The split moves above 0.5
                                        // when vertB's value is larger and below 0.5 when vertA's
                                        // is larger; equal values give 0 and hence exactly 0.5.
                                        float workingEdgeCreaseWeight = vertBmodifier - vertAmodifier;

                                        // Level 1 never reaches this point because it takes the
                                        // 0.5 branch; for level 2 and above the modifier becomes
                                        // subdivisionLevel minus 1.
                                        int subdivisionLevelModifier = subdivisionLevel;
                                        int finalSubLevelModifier = finalSubLevel;

                                        // additional decrease by one for all levels greater than 1
                                        if (subdivisionLevel > 1)
                                        {
                                            subdivisionLevelModifier--;
                                            finalSubLevelModifier--;
                                        }

                                        // power the crease weight by the number of subdivisions
                                        for (int i_subdiv = 0; i_subdiv < subdivisionLevelModifier - 1; i_subdiv++)
                                        {
                                            // Each pass replaces w with w cubed, which keeps its
                                            // sign, and the pass count is modifier minus 1. So
                                            // level 2 runs no passes, level 3 gives w^3 and level
                                            // 4 gives w^9. A magnitude below 1 shrinks toward 0,
                                            // moving the split closer to 0.5, while a magnitude
                                            // above 1 grows.
                                            workingEdgeCreaseWeight *= workingEdgeCreaseWeight * workingEdgeCreaseWeight;
                                        }

                                        // Maps w from -1..1 onto 0..1 and clamps anything beyond
                                        // that. Example: vertA 0.2 and vertB 0.6 give w = 0.4, so
                                        // level 2 yields 0.7; at level 3, w becomes 0.064 and the
                                        // position 0.532. A w of 1.5 at level 3 cubes to 3.375 and
                                        // clamps to 1.
                                        float dividePos = Math.Max(0f, Math.Min(1f, 0.5f + workingEdgeCreaseWeight * 0.5f));
                                        // Writes to the same child slot as the 0.5 branch,
                                        // parentComponent_totalNumVertexs plus the edge index.
                                        component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + i_edgeSegVertIndices] = dividePos;

                                        #endregion
                                    }
                                }
                            }
                        });
        }

        #endregion

        #endregion
    }
}
