/*
 * Builds the control data a child mesh component needs for one subdivision step, from its parent
 * and its base mesh: weights for the two child edges of each parent edge, the divide position of
 * each edge point, a crease record for each face point, and per-vertex crease summaries with
 * neighbour smoothing modifiers. Later passes read what earlier ones wrote, so their order
 * matters: child edge weights feed the vertex summaries, and edge divide positions feed the face
 * records. Each pass has a serial loop and a Parallel.ForEach copy, chosen by
 * AbstractGraphicWindow.MultiThreadingDisabled. Base-mesh edge weights are raised during the edge
 * pass and restored afterwards.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using System.Threading.Tasks;
using SlimDX;
using DevExpress.XtraBars;
using System.IO.Compression;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Fills the child component at component.subdivisionLevel from parentComponent, the level
        /// directly above it. The child arrays follow a fixed layout. The first parent-vertex-count
        /// child vertices mirror the parent vertices. Edge points come next, offset by parent edge
        /// index, and face points follow them, offset by parent polygon index. Parent edge e owns
        /// child edges 2e and 2e+1. Unless updateAll is true, only entries whose update flag is set
        /// are rewritten. finalSubLevel is compared with the child level to scale the raising of
        /// crease weights and the radius terms.
        /// </summary>
        private static void UpdateSubdvisionControlData(Component component, Component parentComponent, int finalSubLevel, bool updateAll)
        {
            // s2ECrease stays true for the whole call. The face-point pass enters its
            // single-corner branch only when this is false, so with it true every crease-active
            // polygon takes the general per-edge branch instead.
            bool s2ECrease = true;
            // The static setting is read once into a local. Every pass of this call, including the
            // lambdas run on worker threads, therefore sees one value even if the setting changes
            // meanwhile. The value selects the fixed 0.5 edge divide position below and the 1.05
            // power applied to crease weights in the smoothing pass.
            bool evenEdgeSpacingOnCreaseSubdivision = AnimationDesignGraphicWindow.evenEdgeSpacingOnCreaseSubdivision;
            // Both components record the setting as 1 when on and -1 when off. This stamp is
            // written before the old-algorithm check, so it happens on both paths.
            component.evenEdgeSpacingOnCreaseSubdivisionFlag = evenEdgeSpacingOnCreaseSubdivision ? 1 : -1;
            parentComponent.evenEdgeSpacingOnCreaseSubdivisionFlag = evenEdgeSpacingOnCreaseSubdivision ? 1 : -1;

            // With UseOldSubdAlgorithm set, the whole job goes to
            // UpdateSubdvisionControlData_Original with the same four arguments, and nothing below
            // runs.
            if (UseOldSubdAlgorithm)
            {
                UpdateSubdvisionControlData_Original(component, parentComponent, finalSubLevel, updateAll);
                return;
            }

            // The parent arrays are copied into locals so that the loops, and the lambdas passed
            // to Parallel.ForEach, index them directly instead of going through the component each
            // time. Arrays are reference types, so a write through one of these locals changes the
            // component's own array, not a copy.
            BaseEdge[] parentComponent_ar_Edges;
            BasePolygon[] parentComponent_ar_Polys;
            bool[] parentComponent_polySubdivisionInfosSubdivisionInfoUpdateFlag;
            bool[] parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag;
            int[] parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge;
            bool[] parentComponent_vertexSubdivisionInfosSubdivisionInfoUpdateFlag;
            bool[] parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices;
            int parentComponent_totalNumVertexs;
            int parentComponent_totalNumEdges;
            float[] parentComponent_vertexSubdivisionInfosCreaseWeight;
            bool[] parentComponent_vertexSubdivisionInfosHasAdjCreaseEdges;

            // Child-side array locals, the main targets of the writes below. Each pass reads only
            // arrays that earlier passes have finished, so the passes have to stay in the order
            // written.
            BaseVertex[] component_ar_Vertexs;
            BaseEdge[] component_ar_Edges;
            bool[] component_vertexSubdivisionInfosIsBetweenCreaseVertices;
            float[] component_vertexSubdivisionInfosEdgeDividePos;
            Vertex.SubdivisionInfo.CreaseInfo[] component_vertexSubdivisionInfosCreaseInfo;
            bool[] component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag;
            float[] component_vertexSubdivisionInfosCreaseWeight;
            int[] component_vertexSubdivisionInfosNumberCreaseEdges;
            bool[] component_vertexSubdivisionInfosHasOpenEdges;
            bool[] component_vertexSubdivisionInfosHasAdjCreaseEdges;
            Component.SubdivisionInfosSmoothAdjVertexs[] component_vertexSubdivisionInfosSmoothAdjVertexs;
            float[] component_vertexSubdivisionInfosAdjSmoothWeight;
            int[] component_edgeSubdivisionInfosSegPosOnTopParentEdge;

            parentComponent_ar_Edges = parentComponent.ar_Edges;
            parentComponent_ar_Polys = parentComponent.ar_Polys;
            parentComponent_polySubdivisionInfosSubdivisionInfoUpdateFlag = parentComponent.polySubdivisionInfosSubdivisionInfoUpdateFlag;
            parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag = parentComponent.edgeSubdivisionInfosSubdivisionInfoUpdateFlag;
            parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge = parentComponent.edgeSubdivisionInfosSegPosOnTopParentEdge;
            parentComponent_vertexSubdivisionInfosSubdivisionInfoUpdateFlag = parentComponent.vertexSubdivisionInfosSubdivisionInfoUpdateFlag;
            parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices = parentComponent.vertexSubdivisionInfosIsBetweenCreaseVertices;
            // The parent vertex and edge counts are the offsets of the edge-point and face-point
            // blocks in the child vertex arrays. Parent edge e maps to child vertex
            // totalNumVertexs + e, and parent polygon p to totalNumVertexs + totalNumEdges + p.
            // Example: a parent with 8 vertices and 12 edges puts the point for edge 3 at child
            // index 11 and the point for polygon 2 at child index 22.
            parentComponent_totalNumVertexs = parentComponent.totalNumVertexs;
            parentComponent_totalNumEdges = parentComponent.totalNumEdges;
            parentComponent_vertexSubdivisionInfosCreaseWeight = parentComponent.vertexSubdivisionInfosCreaseWeight;
            parentComponent_vertexSubdivisionInfosHasAdjCreaseEdges = parentComponent.vertexSubdivisionInfosHasAdjCreaseEdges;

            component_ar_Vertexs = component.ar_Vertexs;
            component_ar_Edges = component.ar_Edges;
            component_vertexSubdivisionInfosIsBetweenCreaseVertices = component.vertexSubdivisionInfosIsBetweenCreaseVertices;
            component_vertexSubdivisionInfosEdgeDividePos = component.vertexSubdivisionInfosEdgeDividePos;
            component_vertexSubdivisionInfosCreaseInfo = component.vertexSubdivisionInfosCreaseInfo;
            component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag = component.vertexSubdivisionInfosSubdivisionInfoUpdateFlag;
            component_vertexSubdivisionInfosCreaseWeight = component.vertexSubdivisionInfosCreaseWeight;
            component_vertexSubdivisionInfosNumberCreaseEdges = component.vertexSubdivisionInfosNumberCreaseEdges;
            component_vertexSubdivisionInfosHasOpenEdges = component.vertexSubdivisionInfosHasOpenEdges;
            component_vertexSubdivisionInfosHasAdjCreaseEdges = component.vertexSubdivisionInfosHasAdjCreaseEdges;
            component_vertexSubdivisionInfosSmoothAdjVertexs = component.vertexSubdivisionInfosSmoothAdjVertexs;
            component_vertexSubdivisionInfosAdjSmoothWeight = component.vertexSubdivisionInfosAdjSmoothWeight;
            component_edgeSubdivisionInfosSegPosOnTopParentEdge = component.edgeSubdivisionInfosSegPosOnTopParentEdge;

            int subdivisionLevel;
            int numEdgeSegs;

            float subdivPos;

            Component baseComponent;

            // numEdgeSegs is 2 raised to the child level, because the loop doubles it
            // subdivisionLevel - 1 times. Level 1 gives 2, level 2 gives 4 and level 3 gives 8; a
            // level of 0 or less leaves it at 2. This matches the doubling of
            // SegPosOnTopParentEdge in the edge pass, so segment positions on one base edge run
            // from 0 to numEdgeSegs - 1 at this level.
            subdivisionLevel = component.subdivisionLevel;
            numEdgeSegs = 2;
            for (int j = 0; j < subdivisionLevel - 1; j++)
                numEdgeSegs *= 2;

            // subdivPos places the child level between level 1 and finalSubLevel as a fraction.
            // With finalSubLevel 4, level 1 gives 0, level 2 gives 1/3 and level 4 gives 1. With
            // finalSubLevel 1 or less it stays 1, so the division by finalSubLevel - 1 never gets
            // a zero. It is read only in the radius branches of the smoothing pass.
            subdivPos = 1.0f;
            if (finalSubLevel > 1) subdivPos = 1.0f - (finalSubLevel - subdivisionLevel) / (finalSubLevel - 1.0f);

            int halfFinalSubdiv = (int)(0.5f * finalSubLevel + 0.1f);
            if (finalSubLevel > halfFinalSubdiv)
                Math.Max(0.0f, 1 - (finalSubLevel - subdivisionLevel) / (finalSubLevel - halfFinalSubdiv));

            // The base mesh holds the authored crease data: edge weights, bias weights and
            // per-vertex crease counts. Child edge weights below are interpolated along the base
            // edge each child edge descends from, not taken from the parent's own edge weights.
            baseComponent = component.baseMeshComponent;

            // The per-vertex crease-edge counts and open-edge flags of the base mesh are recounted
            // only when the parent is the base mesh itself. Deeper steps read whatever counts the
            // base mesh already holds.
            if (parentComponent == baseComponent)
            {
                for (int vIndx = 0; vIndx < baseComponent.totalNumVertexs; vIndx++)
                {
                    int numCreaseEdges = 0;
                    bool hasOpenEdges = false;
                    // Walks the incident edges of each base vertex. An edge counts as a crease
                    // edge when its authored weight is nonzero, and as open when it lacks a
                    // polygon on one side, that is, when polyA or polyB is negative. One open edge
                    // is enough to flag the vertex.
                    for (int eIndx = 0; eIndx < baseComponent.ar_VertexEdgeInfos[vIndx].numEdges; eIndx++)
                    {
                        // ar_VertexEdgeInfos keeps the first eight incident edges in the fields
                        // edge0 to edge7 and any further ones in edgesExtended from index 0, hence
                        // the offset of 8 in the default case. The same switch shape recurs in
                        // every vertex edge walk below.
                        switch (eIndx)
                        {
                            case 0: if (baseComponent.ar_EdgeSubdCreaseValues[baseComponent.ar_VertexEdgeInfos[vIndx].edge0].creaseWeight != 0.0f) numCreaseEdges++; if (baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge0].polyA < 0 || baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge0].polyB < 0) hasOpenEdges = true; break;
                            case 1: if (baseComponent.ar_EdgeSubdCreaseValues[baseComponent.ar_VertexEdgeInfos[vIndx].edge1].creaseWeight != 0.0f) numCreaseEdges++; if (baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge1].polyA < 0 || baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge1].polyB < 0) hasOpenEdges = true; break;
                            case 2: if (baseComponent.ar_EdgeSubdCreaseValues[baseComponent.ar_VertexEdgeInfos[vIndx].edge2].creaseWeight != 0.0f) numCreaseEdges++; if (baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge2].polyA < 0 || baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge2].polyB < 0) hasOpenEdges = true; break;
                            case 3: if (baseComponent.ar_EdgeSubdCreaseValues[baseComponent.ar_VertexEdgeInfos[vIndx].edge3].creaseWeight != 0.0f) numCreaseEdges++; if (baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge3].polyA < 0 || baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge3].polyB < 0) hasOpenEdges = true; break;
                            case 4: if (baseComponent.ar_EdgeSubdCreaseValues[baseComponent.ar_VertexEdgeInfos[vIndx].edge4].creaseWeight != 0.0f) numCreaseEdges++; if (baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge4].polyA < 0 || baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge4].polyB < 0) hasOpenEdges = true; break;
                            case 5: if (baseComponent.ar_EdgeSubdCreaseValues[baseComponent.ar_VertexEdgeInfos[vIndx].edge5].creaseWeight != 0.0f) numCreaseEdges++; if (baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge5].polyA < 0 || baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge5].polyB < 0) hasOpenEdges = true; break;
                            case 6: if (baseComponent.ar_EdgeSubdCreaseValues[baseComponent.ar_VertexEdgeInfos[vIndx].edge6].creaseWeight != 0.0f) numCreaseEdges++; if (baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge6].polyA < 0 || baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge6].polyB < 0) hasOpenEdges = true; break;
                            case 7: if (baseComponent.ar_EdgeSubdCreaseValues[baseComponent.ar_VertexEdgeInfos[vIndx].edge7].creaseWeight != 0.0f) numCreaseEdges++; if (baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge7].polyA < 0 || baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edge7].polyB < 0) hasOpenEdges = true; break;
                            default: if (baseComponent.ar_EdgeSubdCreaseValues[baseComponent.ar_VertexEdgeInfos[vIndx].edgesExtended[eIndx - 8]].creaseWeight != 0.0f) numCreaseEdges++; if (baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edgesExtended[eIndx - 8]].polyA < 0 || baseComponent.ar_EdgeGeometryInfos[baseComponent.ar_VertexEdgeInfos[vIndx].edgesExtended[eIndx - 8]].polyB < 0) hasOpenEdges = true; break;
                        }
                    }
                    // The child edge pass reads these counts as numCreaseEdgeAs and
                    // numCreaseEdgeBs. There, a count of exactly 2 makes an endpoint keep its
                    // averaged vertex weight rather than switch to the edge's own weight.
                    baseComponent.vertexSubdivisionInfosNumberCreaseEdges[vIndx] = numCreaseEdges;
                    baseComponent.vertexSubdivisionInfosHasOpenEdges[vIndx] = hasOpenEdges;
                }
            }

            // hasCrease turns true once any nonzero base edge weight has been raised. It decides
            // whether the weights need restoring afterwards, and it ends the m loop after one pass
            // when nothing changed.
            bool hasCrease = false;

            // With no parent edges there is nothing to split. The whole crease stage is skipped,
            // including the raising and restoring of base weights.
            if (parentComponent_totalNumEdges > 0)
            {
                // The m loop is a two-step wrapper rather than a real iteration. With m == 0 it
                // raises the base weights and then runs the child edge pass. With m == 1 it only
                // restores the backed-up weights and breaks before reaching the edge pass. So the
                // edge work runs at most once, and each m == 0 test inside it is true whenever it
                // is reached.
                for (int m = 0; m < 2; m++)
                {
                    if (m == 0)
                    {
                        // Raising happens only when finalSubLevel exceeds 1. Otherwise the
                        // authored weights are used unchanged, hasCrease stays false, and the loop
                        // ends after the first edge pass.
                        if (finalSubLevel > 1)
                        {
                            for (int eIndx = 0; eIndx < baseComponent.ar_Edges.Length; eIndx++)
                            {
                                // Every base edge weight is backed up into creaseWeight2 before
                                // any is changed, because the m == 1 step copies all of them back
                                // from there, including the uncreased ones.
                                baseComponent.edgeSubdivisionInfos[eIndx].creaseWeight2 = baseComponent.ar_EdgeSubdCreaseValues[eIndx].creaseWeight;

                                if (baseComponent.ar_EdgeSubdCreaseValues[eIndx].creaseWeight != 0.0f)
                                {
                                    // authoredWeightShare = max(0, 1 - (finalSubLevel - level) /
                                    // (finalSubLevel - 1)) is the share of the authored weight
                                    // kept at this level. With finalSubLevel 4, level 1 gives 0,
                                    // level 2 gives 1/3, level 3 gives 2/3 and level 4 gives 1, so
                                    // the authored weight is used as is only at the final level.
                                    // The float cast stops the division from truncating to an
                                    // integer.
                                    int sharpenStartLevel = 1;
                                    float authoredWeightShare = 1.0f;
                                    if (finalSubLevel > sharpenStartLevel)
                                        authoredWeightShare = Math.Max(0.0f, 1 - (finalSubLevel - subdivisionLevel) / (float)(finalSubLevel - sharpenStartLevel));
                                    float fs = authoredWeightShare;

                                    hasCrease = true;

                                    // y1 = 1 - (1 - w)^10 is a raised version of the authored
                                    // weight w. For w in 0..1 it stays in 0..1 and never falls
                                    // below w. Examples: w = 0.1 gives about 0.651, w = 0.5 gives
                                    // about 0.999, and w = 1 gives 1.
                                    float y1 = 1.0f - baseComponent.ar_EdgeSubdCreaseValues[eIndx].creaseWeight;
                                    y1 = (float)Math.Pow(y1, 10.0f);
                                    y1 = 1.0f - y1;

                                    // The stored weight becomes a blend of the authored and raised
                                    // values, using fs as the share of the authored one. Example:
                                    // w = 0.5 at level 2 of 4 (fs = 1/3) gives 0.5/3 +
                                    // (2/3)(0.999) ≈ 0.833. Earlier levels thus carry a heavier
                                    // crease that comes back to the authored value at the final
                                    // level. The change is made in place on the base mesh and
                                    // undone in the m == 1 step.
                                    baseComponent.ar_EdgeSubdCreaseValues[eIndx].creaseWeight = fs * baseComponent.ar_EdgeSubdCreaseValues[eIndx].creaseWeight + (1 - fs) * y1;
                                }
                            }

                            // Vertex crease weights are recomputed only when at least one edge
                            // weight was raised. This keeps them in line with the raised edge
                            // weights that the child edge pass reads.
                            if (hasCrease)
                            {
                                for (int vIndx = 0; vIndx < baseComponent.ar_Vertexs.Length; vIndx++)
                                {
                                    // Vertices whose stored crease weight is already zero stay at
                                    // zero. Each of the others gets the mean of its nonzero
                                    // incident edge weights. Example: raised incident weights of
                                    // 0.833 and 0.651 give 0.742. Unlike the edge weights, these
                                    // vertex values are not put back in the m == 1 step.
                                    if (baseComponent.vertexSubdivisionInfosCreaseWeight[vIndx] != 0.0f)
                                    {
                                        float y = 0.0f;
                                        int numCreaseEdges = 0;

                                        for (int eIndx = 0; eIndx < baseComponent.ar_VertexEdgeInfos[vIndx].numEdges; eIndx++)
                                        {
                                            int connectEdgeIndx;

                                            switch (eIndx)
                                            {
                                                case 0: connectEdgeIndx = baseComponent.ar_VertexEdgeInfos[vIndx].edge0; break;
                                                case 1: connectEdgeIndx = baseComponent.ar_VertexEdgeInfos[vIndx].edge1; break;
                                                case 2: connectEdgeIndx = baseComponent.ar_VertexEdgeInfos[vIndx].edge2; break;
                                                case 3: connectEdgeIndx = baseComponent.ar_VertexEdgeInfos[vIndx].edge3; break;
                                                case 4: connectEdgeIndx = baseComponent.ar_VertexEdgeInfos[vIndx].edge4; break;
                                                case 5: connectEdgeIndx = baseComponent.ar_VertexEdgeInfos[vIndx].edge5; break;
                                                case 6: connectEdgeIndx = baseComponent.ar_VertexEdgeInfos[vIndx].edge6; break;
                                                case 7: connectEdgeIndx = baseComponent.ar_VertexEdgeInfos[vIndx].edge7; break;
                                                default: connectEdgeIndx = baseComponent.ar_VertexEdgeInfos[vIndx].edgesExtended[eIndx - 8]; break;
                                            }

                                            if (baseComponent.ar_EdgeSubdCreaseValues[connectEdgeIndx].creaseWeight != 0.0f)
                                            {
                                                numCreaseEdges++;
                                                y += baseComponent.ar_EdgeSubdCreaseValues[connectEdgeIndx].creaseWeight;
                                            }
                                        }
                                        // The count guard avoids a division by zero. A vertex
                                        // whose incident edges all have zero weight ends with
                                        // weight 0.
                                        if (numCreaseEdges > 0)
                                        {
                                            y *= 1.0f / numCreaseEdges;
                                        }

                                        baseComponent.vertexSubdivisionInfosCreaseWeight[vIndx] = y;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // In the m == 1 step, if no base edge was raised there is nothing to
                        // restore.
                        if (!hasCrease)
                            break;

                        // Copies the backed-up authored weights back over the raised ones. This
                        // keeps the raising from carrying into the next call, or into anything
                        // else that reads the base mesh weights after this method.
                        for (int eIndx = 0; eIndx < baseComponent.ar_Edges.Length; eIndx++)
                            baseComponent.ar_EdgeSubdCreaseValues[eIndx].creaseWeight = baseComponent.edgeSubdivisionInfos[eIndx].creaseWeight2;

                        // This branch ends the m loop on both of its paths, so the edge pass below
                        // runs only with m == 0.
                        break;
                    }

                    // The same parent edge count drives both the plain loop and the range
                    // partition. The plain loop is used when multithreading is switched off
                    // globally.
                    int edgeDivs = parentComponent_totalNumEdges;

                    if (AbstractGraphicWindow.MultiThreadingDisabled || edgeDivs < 1)
                    {
                        // Serial child edge pass: for each parent edge, fills the crease weights
                        // of its two child edges from the base edge they lie on.
                        for (int edgeIndx = 0; edgeIndx < parentComponent_totalNumEdges; edgeIndx++)
                        {
                            // Without updateAll, a parent edge whose update flag is clear keeps
                            // the child weights and segment positions it already had.
                            if (updateAll || parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag[edgeIndx])
                            {
                                int childEdgeIndx0, childEdgeIndx1;

                                // Parent edge e is split into child edges 2e and 2e+1. If the
                                // parent sits at segment position p along its base edge, the
                                // children sit at 2p and 2p+1. Example: parent edge 5 at position
                                // 3 gives child edges 10 and 11 at positions 6 and 7.
                                childEdgeIndx0 = 2 * edgeIndx + 0;
                                childEdgeIndx1 = 2 * edgeIndx + 1;
                                component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx0] = 2 * (int)parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge[edgeIndx];
                                component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx1] = 2 * (int)parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge[edgeIndx] + 1;
                                float segCrAt0, segCrAt1;

                                // The base edge is looked up through the first child only, since
                                // both children lie on the same base edge. A negative index leaves
                                // both child weights untouched.
                                int topParentEdgeIndx = component.edgeSubdivisionInfosTopParentEdgeIndex[childEdgeIndx0];
                                if (topParentEdgeIndx > -1)
                                {
                                    // A nonzero authored weight on the base edge means the child
                                    // weights are interpolated between the edge's two end values.
                                    // A zero weight sends control to the else branch, which clears
                                    // both children.
                                    if (baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseWeight != 0.0f)
                                    {
                                        int vertAIndx, vertBIndx;
                                        float creaseBA, creaseBB;
                                        int numCreaseEdgeAs;
                                        int numCreaseEdgeBs;
                                        float creaseWeightA;
                                        float creaseWeightB;
                                        float creaseWeightExtA = 0.0f;
                                        float creaseWeightExtB = 0.0f;

                                        // Gathers the inputs for each end of the base edge: its
                                        // vertex, the edge's bias weight at that end, the vertex's
                                        // crease-edge count, and its averaged vertex crease
                                        // weight. That average is the raised one when the raising
                                        // step ran.
                                        vertAIndx = baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].vertA;
                                        vertBIndx = baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].vertB;
                                        creaseBA = baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseBiasWeightA;
                                        creaseBB = baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseBiasWeightB;
                                        numCreaseEdgeAs = baseComponent.vertexSubdivisionInfosNumberCreaseEdges[baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].vertA];
                                        numCreaseEdgeBs = baseComponent.vertexSubdivisionInfosNumberCreaseEdges[baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].vertB];
                                        creaseWeightA = baseComponent.vertexSubdivisionInfosCreaseWeight[baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].vertA];
                                        creaseWeightB = baseComponent.vertexSubdivisionInfosCreaseWeight[baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].vertB];

                                        // An endpoint whose crease-edge count is not exactly 2
                                        // takes the edge's own weight as its end value. A count of
                                        // 2 keeps the vertex average, so both crease edges meeting
                                        // there start from the same end value.
                                        if (numCreaseEdgeAs != 2)
                                        {
                                            creaseWeightA = baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseWeight;

                                            // Only an endpoint with exactly four incident edges is
                                            // searched for a second crease edge to blend with. At
                                            // any other valence, creaseWeightExtA stays 0.
                                            if (baseComponent.ar_VertexEdgeInfos[vertAIndx].numEdges == 4)
                                            {
                                                for (int vI = 0; vI < baseComponent.ar_VertexEdgeInfos[vertAIndx].numEdges; vI++)
                                                {
                                                    int edgeIndxI;

                                                    switch (vI)
                                                    {
                                                        case 0: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge0; break;
                                                        case 1: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge1; break;
                                                        case 2: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge2; break;
                                                        case 3: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge3; break;
                                                        case 4: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge4; break;
                                                        case 5: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge5; break;
                                                        case 6: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge6; break;
                                                        case 7: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge7; break;
                                                        default: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edgesExtended[vI - 8]; break;
                                                    }

                                                    // A candidate must be a different creased edge with
                                                    // polygons on both sides, neither of which is one of
                                                    // this edge's polygons. If several match, the last
                                                    // one found wins.
                                                    if ((edgeIndxI != topParentEdgeIndx) &&
                                                        (baseComponent.ar_EdgeSubdCreaseValues[edgeIndxI].creaseWeight != 0.0f) &&
                                                        (baseComponent.ar_EdgeGeometryInfos[edgeIndxI].polyA != -1) &&
                                                        (baseComponent.ar_EdgeGeometryInfos[edgeIndxI].polyA != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyA) &&
                                                        (baseComponent.ar_EdgeGeometryInfos[edgeIndxI].polyA != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyB) &&
                                                        (baseComponent.ar_EdgeGeometryInfos[edgeIndxI].polyB != -1) &&
                                                        (baseComponent.ar_EdgeGeometryInfos[edgeIndxI].polyB != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyA) &&
                                                        (baseComponent.ar_EdgeGeometryInfos[edgeIndxI].polyB != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyB))
                                                    {
                                                        // The end value becomes the mean of the two edge
                                                        // weights. Example: this edge at 0.4 and the matched
                                                        // edge at 0.8 give 0.6.
                                                        creaseWeightExtA = 0.5f * (baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseWeight + baseComponent.ar_EdgeSubdCreaseValues[edgeIndxI].creaseWeight);
                                                    }
                                                }
                                            }

                                            // The mean is turned into an offset from the end
                                            // weight: 0.6 - 0.4 = 0.2 in the example. It is added
                                            // later in proportion to how close a child lies to end
                                            // A. With no match it stays 0 and adds nothing.
                                            if (creaseWeightExtA != 0.0f)
                                                creaseWeightExtA -= creaseWeightA;
                                        }

                                        // Applies the same end treatment to endpoint B, producing
                                        // creaseWeightExtB.
                                        if (numCreaseEdgeBs != 2)
                                        {
                                            creaseWeightB = baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseWeight;

                                            if (baseComponent.ar_VertexEdgeInfos[vertBIndx].numEdges == 4)
                                            {
                                                for (int vj = 0; vj < baseComponent.ar_VertexEdgeInfos[vertBIndx].numEdges; vj++)
                                                {
                                                    int edgeIndxj;

                                                    switch (vj)
                                                    {
                                                        case 0: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge0; break;
                                                        case 1: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge1; break;
                                                        case 2: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge2; break;
                                                        case 3: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge3; break;
                                                        case 4: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge4; break;
                                                        case 5: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge5; break;
                                                        case 6: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge6; break;
                                                        case 7: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge7; break;
                                                        default: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edgesExtended[vj - 8]; break;
                                                    }

                                                    if ((edgeIndxj != topParentEdgeIndx) &&
                                                        (baseComponent.ar_EdgeSubdCreaseValues[edgeIndxj].creaseWeight != 0.0f) &&
                                                        (baseComponent.ar_EdgeGeometryInfos[edgeIndxj].polyA != -1) &&
                                                        (baseComponent.ar_EdgeGeometryInfos[edgeIndxj].polyA != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyA) &&
                                                        (baseComponent.ar_EdgeGeometryInfos[edgeIndxj].polyA != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyB) &&
                                                        (baseComponent.ar_EdgeGeometryInfos[edgeIndxj].polyB != -1) &&
                                                        (baseComponent.ar_EdgeGeometryInfos[edgeIndxj].polyB != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyA) &&
                                                        (baseComponent.ar_EdgeGeometryInfos[edgeIndxj].polyB != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyB))
                                                    {
                                                        creaseWeightExtB = 0.5f * (baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseWeight + baseComponent.ar_EdgeSubdCreaseValues[edgeIndxj].creaseWeight);
                                                    }
                                                }
                                            }

                                            if (creaseWeightExtB != 0.0f)
                                                creaseWeightExtB -= creaseWeightB;
                                        }

                                        // Bias path, taken when either end's bias weight is more
                                        // than 0.0001 away from zero. Otherwise the plain linear
                                        // path in the else branch is used.
                                        if ((Math.Abs(creaseBA) > 0.0001f) || (Math.Abs(creaseBB) > 0.0001f))
                                        {
                                            // An end with exactly two crease edges is pulled half
                                            // a segment step toward the other end. Example: A 0.2,
                                            // B 0.6 and 4 segments give a step of 0.1, so A
                                            // becomes 0.25 and B becomes 0.55 when both ends
                                            // qualify.
                                            float v1 = (creaseWeightB - creaseWeightA) / numEdgeSegs;
                                            if (numCreaseEdgeAs == 2)
                                                creaseWeightA += 0.5f * v1;
                                            if (numCreaseEdgeBs == 2)
                                                creaseWeightB -= 0.5f * v1;

                                            // Dividing by numEdgeSegs - 1 maps segment positions
                                            // to 0..1 along the base edge. With 4 segments,
                                            // positions 0, 1, 2 and 3 become 0, 1/3, 2/3 and 1. At
                                            // level 1, positions 0 and 1 land exactly on the two
                                            // ends.
                                            segCrAt0 = component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx0] / (float)(numEdgeSegs - 1);
                                            segCrAt1 = component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx1] / (float)(numEdgeSegs - 1);

                                            // creaseBias b becomes y2 = (b + 1) / 2, the position
                                            // of the middle point along the edge: b = 0 gives 0.5
                                            // and b = -0.6 gives 0.2. The clamp keeps y2 away from
                                            // 0 and 1, so the divisions by y2 and 1 - y2 below
                                            // have nonzero divisors.
                                            float creaseBias = baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseBias;

                                            float y2 = 0.5f * (creaseBias + 1.0f);
                                            y2 = Math.Max(0.00001f, Math.Min(0.99999f, y2));

                                            // A negative bias at end A scales its weight down
                                            // linearly: -0.25 halves it and -0.5 brings it to 0. A
                                            // positive bias moves the weight toward 1: with weight
                                            // 0.4, a bias of 0.25 gives 0.7 and a bias of 0.5
                                            // gives 1.
                                            if (creaseBA < 0.0f)
                                            {
                                                creaseWeightA = 2 * (creaseBA + 0.5f) * creaseWeightA;
                                            }
                                            else
                                            {
                                                creaseWeightA = creaseWeightA + 2 * creaseBA * (1.0f - creaseWeightA);
                                            }

                                            // Applies the same bias formulas to end B.
                                            if (creaseBB < 0.0f)
                                            {
                                                creaseWeightB = 2 * (creaseBB + 0.5f) * creaseWeightB;
                                            }
                                            else
                                            {
                                                creaseWeightB = creaseWeightB + 2 * creaseBB * (1.0f - creaseWeightB);
                                            }

                                            // midWeight is the straight-line value between the
                                            // biased end weights, taken at position y2. Example:
                                            // ends 0.2 and 0.6 with y2 = 0.5 give 0.4.
                                            float midWeight = creaseWeightA + y2 * (creaseWeightB - creaseWeightA);

                                            float distA = creaseWeightA;
                                            float distB = creaseWeightB;

                                            // Each of the two children is evaluated at its own
                                            // position x on a two-piece line through (0, A), (y2,
                                            // midWeight) and (1, B).
                                            for (int i = 0; i < 2; i++)
                                            {
                                                float x = i == 0 ? segCrAt0 : segCrAt1;

                                                float distY;

                                                // Left of y2, distY is the fraction of the way from
                                                // y2 back to the A end. Example: y2 = 0.5 and x =
                                                // 1/3 give 1/3, so the weight is 0.4 + (1/3)(0.2 -
                                                // 0.4) ≈ 0.333.
                                                if (x < y2)
                                                {
                                                    distY = (y2 - x) / y2;

                                                    // A fraction that is not a finite number is replaced
                                                    // by 1, which yields the end weight itself.
                                                    if (float.IsInfinity(distY) || float.IsNaN(distY))
                                                        distY = 1.0f;

                                                    distY = midWeight + distY * (creaseWeightA - midWeight);
                                                }
                                                else
                                                {
                                                    // Right of y2, the fraction runs from y2 toward the
                                                    // B end. Example: y2 = 0.5 and x = 2/3 give 1/3, so
                                                    // the weight is 0.4 + (1/3)(0.6 - 0.4) ≈ 0.467.
                                                    distY = (x - y2) / (1.0f - y2);

                                                    if (float.IsInfinity(distY) || float.IsNaN(distY))
                                                        distY = 1.0f;

                                                    distY = midWeight + distY * (creaseWeightB - midWeight);
                                                }

                                                // distA receives the first child's value and distB
                                                // the second's.
                                                if (i == 0)
                                                    distA = distY;
                                                else
                                                    distB = distY;
                                            }

                                            if (m == 0)
                                            {
                                                // posA and posB are the same fractions as segCrAt0
                                                // and segCrAt1, computed again for the offset blend.
                                                float posA = ((float)component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx0]) / (float)(numEdgeSegs - 1);
                                                float posB = ((float)component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx1]) / (float)(numEdgeSegs - 1);

                                                // Blends the end offsets from the valence-4 search
                                                // linearly: a child at 0 gets all of extA and one at
                                                // 1 gets all of extB. Example: extA = 0.2, extB = 0
                                                // and position 1/3 add 0.2 × 2/3 ≈ 0.133.
                                                if ((creaseWeightExtA != 0.0f) || (creaseWeightExtB != 0.0f))
                                                {
                                                    float oMPosA = 1.0f - posA;
                                                    float oMPosB = 1.0f - posB;

                                                    distA += oMPosA * creaseWeightExtA + posA * creaseWeightExtB;
                                                    distB += oMPosB * creaseWeightExtA + posB * creaseWeightExtB;
                                                }

                                                // Both child weights are clamped to 0.0001..1. The
                                                // lower bound keeps a child of a creased base edge
                                                // off exactly zero, which the later passes would
                                                // read as no crease, since they test creaseWeight !=
                                                // 0.
                                                component.ar_EdgeSubdCreaseValues[childEdgeIndx0].creaseWeight = Math.Max(0.0001f, Math.Min(1.0f, distA));
                                                component.ar_EdgeSubdCreaseValues[childEdgeIndx1].creaseWeight = Math.Max(0.0001f, Math.Min(1.0f, distB));
                                            }
                                        }
                                        else
                                        {
                                            // Unbiased path: applies the same half-step pull to
                                            // ends with exactly two crease edges, then runs a
                                            // straight line from A to B.
                                            float v1 = (creaseWeightB - creaseWeightA) / numEdgeSegs;
                                            if (numCreaseEdgeAs == 2)
                                                creaseWeightA += 0.5f * v1;
                                            if (numCreaseEdgeBs == 2)
                                                creaseWeightB -= 0.5f * v1;

                                            if (m == 0)
                                            {
                                                float posA = ((float)component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx0]) / (float)(numEdgeSegs - 1);
                                                float posB = ((float)component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx1]) / (float)(numEdgeSegs - 1);

                                                // Example: ends 0.2 and 0.4 at level 2, where only A
                                                // has two crease edges. The step is (0.4 - 0.2)/4 =
                                                // 0.05, so A becomes 0.225 and B stays 0.4. Children
                                                // at 2/3 and 1 then get about 0.342 and 0.4.
                                                float distA = creaseWeightA + posA * (creaseWeightB - creaseWeightA);
                                                float distB = creaseWeightA + posB * (creaseWeightB - creaseWeightA);

                                                if ((creaseWeightExtA != 0.0f) || (creaseWeightExtB != 0.0f))
                                                {
                                                    float oMPosA = 1.0f - posA;
                                                    float oMPosB = 1.0f - posB;

                                                    distA += oMPosA * creaseWeightExtA + posA * creaseWeightExtB;
                                                    distB += oMPosB * creaseWeightExtA + posB * creaseWeightExtB;
                                                }

                                                // Uses the same 0.0001..1 clamp as the bias path, so
                                                // both paths hand the vertex pass nonzero weights
                                                // for creased base edges.
                                                component.ar_EdgeSubdCreaseValues[childEdgeIndx0].creaseWeight = Math.Max(0.0001f, Math.Min(1.0f, distA));
                                                component.ar_EdgeSubdCreaseValues[childEdgeIndx1].creaseWeight = Math.Max(0.0001f, Math.Min(1.0f, distB));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // An uncreased base edge sets both child weights to
                                        // exactly zero rather than keeping their old values, so
                                        // removing a crease from the base edge also clears it on
                                        // this child.
                                        if (m == 0)
                                        {
                                            component.ar_EdgeSubdCreaseValues[childEdgeIndx0].creaseWeight = 0.0f;
                                            component.ar_EdgeSubdCreaseValues[childEdgeIndx1].creaseWeight = 0.0f;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Parallel copy of the loop above. Partitioner.Create(0, n) hands each
                        // worker a contiguous [Item1, Item2) range of parent edges. Each edge
                        // writes only child slots 2i and 2i+1, and during this pass it only reads
                        // the base mesh. Parallel.ForEach returns only after every range has
                        // finished, so the hasCrease check after it sees the complete weights.
                        Parallel.ForEach(Partitioner.Create(0, edgeDivs), (Tuple<int, int> edg) =>
                        {
                            for (int i = edg.Item1; i < edg.Item2; i++)
                            {
                                // Applies the same update-flag filter as the serial pass: a
                                // skipped edge keeps its previous child data.
                                if (updateAll || parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag[i])
                                {
                                    int childEdgeIndx0, childEdgeIndx1;

                                    // Forms the child edge pair and the doubled segment positions
                                    // as in the serial pass: parent position 0 gives children at 0
                                    // and 1, and position 1 gives 2 and 3.
                                    childEdgeIndx0 = 2 * i + 0;
                                    childEdgeIndx1 = 2 * i + 1;
                                    component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx0] = 2 * (int)parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge[i];
                                    component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx1] = 2 * (int)parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge[i] + 1;
                                    float segCrAt0, segCrAt1;

                                    // Looks up the base edge through the first child. A negative
                                    // index means nothing more is written for this pair.
                                    int topParentEdgeIndx = component.edgeSubdivisionInfosTopParentEdgeIndex[childEdgeIndx0];
                                    if (topParentEdgeIndx > -1)
                                    {
                                        // A nonzero base weight means interpolate along the edge;
                                        // a zero weight means clear both children.
                                        if (baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseWeight != 0.0f)
                                        {
                                            int vertAIndx, vertBIndx;
                                            float creaseBA, creaseBB;
                                            int numCreaseEdgeAs;
                                            int numCreaseEdgeBs;
                                            float creaseWeightA;
                                            float creaseWeightB;
                                            float creaseWeightExtA = 0.0f;
                                            float creaseWeightExtB = 0.0f;

                                            vertAIndx = baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].vertA;
                                            vertBIndx = baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].vertB;
                                            creaseBA = baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseBiasWeightA;
                                            creaseBB = baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseBiasWeightB;
                                            numCreaseEdgeAs = baseComponent.vertexSubdivisionInfosNumberCreaseEdges[baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].vertA];
                                            numCreaseEdgeBs = baseComponent.vertexSubdivisionInfosNumberCreaseEdges[baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].vertB];
                                            creaseWeightA = baseComponent.vertexSubdivisionInfosCreaseWeight[baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].vertA];
                                            creaseWeightB = baseComponent.vertexSubdivisionInfosCreaseWeight[baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].vertB];

                                            // End A: any crease-edge count other than exactly 2
                                            // switches to the edge's own weight, and a four-edge
                                            // end may also pick up an offset toward a second
                                            // crease edge.
                                            if (numCreaseEdgeAs != 2)
                                            {
                                                creaseWeightA = baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseWeight;

                                                if (baseComponent.ar_VertexEdgeInfos[vertAIndx].numEdges == 4)
                                                {
                                                    for (int vI = 0; vI < baseComponent.ar_VertexEdgeInfos[vertAIndx].numEdges; vI++)
                                                    {
                                                        int edgeIndxI;

                                                        switch (vI)
                                                        {
                                                            case 0: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge0; break;
                                                            case 1: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge1; break;
                                                            case 2: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge2; break;
                                                            case 3: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge3; break;
                                                            case 4: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge4; break;
                                                            case 5: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge5; break;
                                                            case 6: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge6; break;
                                                            case 7: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edge7; break;
                                                            default: edgeIndxI = baseComponent.ar_VertexEdgeInfos[vertAIndx].edgesExtended[vI - 8]; break;
                                                        }

                                                        // Uses the same candidate test as the serial pass:
                                                        // another creased edge, closed on both sides, that
                                                        // shares no polygon with this edge.
                                                        if ((edgeIndxI != topParentEdgeIndx) &&
                                                            (baseComponent.ar_EdgeSubdCreaseValues[edgeIndxI].creaseWeight != 0.0f) &&
                                                            (baseComponent.ar_EdgeGeometryInfos[edgeIndxI].polyA != -1) &&
                                                            (baseComponent.ar_EdgeGeometryInfos[edgeIndxI].polyA != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyA) &&
                                                            (baseComponent.ar_EdgeGeometryInfos[edgeIndxI].polyA != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyB) &&
                                                            (baseComponent.ar_EdgeGeometryInfos[edgeIndxI].polyB != -1) &&
                                                            (baseComponent.ar_EdgeGeometryInfos[edgeIndxI].polyB != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyA) &&
                                                            (baseComponent.ar_EdgeGeometryInfos[edgeIndxI].polyB != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyB))
                                                        {
                                                            creaseWeightExtA = 0.5f * (baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseWeight + baseComponent.ar_EdgeSubdCreaseValues[edgeIndxI].creaseWeight);
                                                        }
                                                    }
                                                }

                                                // Turns the blended value into an offset from end
                                                // A's weight. A zero offset means no match was
                                                // found.
                                                if (creaseWeightExtA != 0.0f)
                                                    creaseWeightExtA -= creaseWeightA;
                                            }

                                            // Handles end B the same way as end A.
                                            if (numCreaseEdgeBs != 2)
                                            {
                                                creaseWeightB = baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseWeight;

                                                if (baseComponent.ar_VertexEdgeInfos[vertBIndx].numEdges == 4)
                                                {
                                                    for (int vj = 0; vj < baseComponent.ar_VertexEdgeInfos[vertBIndx].numEdges; vj++)
                                                    {
                                                        int edgeIndxj;

                                                        switch (vj)
                                                        {
                                                            case 0: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge0; break;
                                                            case 1: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge1; break;
                                                            case 2: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge2; break;
                                                            case 3: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge3; break;
                                                            case 4: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge4; break;
                                                            case 5: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge5; break;
                                                            case 6: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge6; break;
                                                            case 7: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edge7; break;
                                                            default: edgeIndxj = baseComponent.ar_VertexEdgeInfos[vertBIndx].edgesExtended[vj - 8]; break;
                                                        }

                                                        if ((edgeIndxj != topParentEdgeIndx) &&
                                                            (baseComponent.ar_EdgeSubdCreaseValues[edgeIndxj].creaseWeight != 0.0f) &&
                                                            (baseComponent.ar_EdgeGeometryInfos[edgeIndxj].polyA != -1) &&
                                                            (baseComponent.ar_EdgeGeometryInfos[edgeIndxj].polyA != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyA) &&
                                                            (baseComponent.ar_EdgeGeometryInfos[edgeIndxj].polyA != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyB) &&
                                                            (baseComponent.ar_EdgeGeometryInfos[edgeIndxj].polyB != -1) &&
                                                            (baseComponent.ar_EdgeGeometryInfos[edgeIndxj].polyB != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyA) &&
                                                            (baseComponent.ar_EdgeGeometryInfos[edgeIndxj].polyB != baseComponent.ar_EdgeGeometryInfos[topParentEdgeIndx].polyB))
                                                        {
                                                            creaseWeightExtB = 0.5f * (baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseWeight + baseComponent.ar_EdgeSubdCreaseValues[edgeIndxj].creaseWeight);
                                                        }
                                                    }
                                                }

                                                if (creaseWeightExtB != 0.0f)
                                                    creaseWeightExtB -= creaseWeightB;
                                            }

                                            // Bias path, chosen by the same 0.0001 threshold as in
                                            // the serial pass.
                                            if ((Math.Abs(creaseBA) > 0.0001f) || (Math.Abs(creaseBB) > 0.0001f))
                                            {
                                                // Applies the half-step pull toward the other end
                                                // for ends with two crease edges. With ends 0.3 and
                                                // 0.7 at level 3 (8 segments), the step is 0.05, so
                                                // the ends become 0.325 and 0.675 when both qualify.
                                                float v1 = (creaseWeightB - creaseWeightA) / numEdgeSegs;
                                                if (numCreaseEdgeAs == 2)
                                                    creaseWeightA += 0.5f * v1;
                                                if (numCreaseEdgeBs == 2)
                                                    creaseWeightB -= 0.5f * v1;

                                                // Scales positions by numEdgeSegs - 1: at level 3,
                                                // the eight positions become multiples of 1/7.
                                                segCrAt0 = component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx0] / (float)(numEdgeSegs - 1);
                                                segCrAt1 = component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx1] / (float)(numEdgeSegs - 1);

                                                float creaseBias = baseComponent.ar_EdgeSubdCreaseValues[topParentEdgeIndx].creaseBias;

                                                // Maps creaseBias into y2, clamped to lie strictly
                                                // inside 0..1.
                                                float y2 = 0.5f * (creaseBias + 1.0f);
                                                y2 = Math.Max(0.00001f, Math.Min(0.99999f, y2));

                                                // Applies the bias at end A: a bias of -0.1 keeps 80
                                                // percent of the weight, and a bias of 0.1 moves a
                                                // weight of 0.5 to 0.6.
                                                if (creaseBA < 0.0f)
                                                {
                                                    creaseWeightA = 2 * (creaseBA + 0.5f) * creaseWeightA;
                                                }
                                                else
                                                {
                                                    creaseWeightA = creaseWeightA + 2 * creaseBA * (1.0f - creaseWeightA);
                                                }

                                                // Applies the same bias formulas at end B.
                                                if (creaseBB < 0.0f)
                                                {
                                                    creaseWeightB = 2 * (creaseBB + 0.5f) * creaseWeightB;
                                                }
                                                else
                                                {
                                                    creaseWeightB = creaseWeightB + 2 * creaseBB * (1.0f - creaseWeightB);
                                                }

                                                // Computes the middle value at y2. With biased ends
                                                // 0.3 and 0.9 and y2 = 0.25, it is 0.45.
                                                float midWeight = creaseWeightA + y2 * (creaseWeightB - creaseWeightA);

                                                float distA = creaseWeightA;
                                                float distB = creaseWeightB;

                                                // The loop variable is named ite here because i
                                                // already names the parent edge inside this lambda.
                                                for (int ite = 0; ite < 2; ite++)
                                                {
                                                    float x = ite == 0 ? segCrAt0 : segCrAt1;

                                                    float distY;

                                                    // Left piece. Example: y2 = 0.25 and x = 1/7 ≈ 0.143
                                                    // give a fraction of (0.25 - 0.143)/0.25 ≈ 0.429, so
                                                    // the weight is 0.45 + 0.429 × (0.3 - 0.45) ≈ 0.386.
                                                    if (x < y2)
                                                    {
                                                        distY = (y2 - x) / y2;

                                                        if (float.IsInfinity(distY) || float.IsNaN(distY))
                                                            distY = 1.0f;

                                                        distY = midWeight + distY * (creaseWeightA - midWeight);
                                                    }
                                                    else
                                                    {
                                                        // Right piece. Example: y2 = 0.25 and x = 2/7 ≈
                                                        // 0.286 give a fraction of (0.286 - 0.25)/0.75 ≈
                                                        // 0.048, so the weight is 0.45 + 0.048 × 0.45 ≈
                                                        // 0.471.
                                                        distY = (x - y2) / (1.0f - y2);

                                                        if (float.IsInfinity(distY) || float.IsNaN(distY))
                                                            distY = 1.0f;

                                                        distY = midWeight + distY * (creaseWeightB - midWeight);
                                                    }

                                                    if (ite == 0)
                                                        distA = distY;
                                                    else
                                                        distB = distY;
                                                }

                                                if (m == 0)
                                                {
                                                    // Recomputes the positions for the offset blend.
                                                    float posA = ((float)component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx0]) / (float)(numEdgeSegs - 1);
                                                    float posB = ((float)component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx1]) / (float)(numEdgeSegs - 1);

                                                    // Blends the end offsets by position, as in the
                                                    // serial pass.
                                                    if ((creaseWeightExtA != 0.0f) || (creaseWeightExtB != 0.0f))
                                                    {
                                                        float oMPosA = 1.0f - posA;
                                                        float oMPosB = 1.0f - posB;

                                                        distA += oMPosA * creaseWeightExtA + posA * creaseWeightExtB;
                                                        distB += oMPosB * creaseWeightExtA + posB * creaseWeightExtB;
                                                    }

                                                    // The 0.0001..1 clamp keeps creased children nonzero
                                                    // for the later crease counts.
                                                    component.ar_EdgeSubdCreaseValues[childEdgeIndx0].creaseWeight = Math.Max(0.0001f, Math.Min(1.0f, distA));
                                                    component.ar_EdgeSubdCreaseValues[childEdgeIndx1].creaseWeight = Math.Max(0.0001f, Math.Min(1.0f, distB));
                                                }
                                            }
                                            else
                                            {
                                                // Unbiased path: applies the half-step pull, then a
                                                // straight line between the ends.
                                                float v1 = (creaseWeightB - creaseWeightA) / numEdgeSegs;
                                                if (numCreaseEdgeAs == 2)
                                                    creaseWeightA += 0.5f * v1;
                                                if (numCreaseEdgeBs == 2)
                                                    creaseWeightB -= 0.5f * v1;

                                                if (m == 0)
                                                {
                                                    float posA = ((float)component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx0]) / (float)(numEdgeSegs - 1);
                                                    float posB = ((float)component_edgeSubdivisionInfosSegPosOnTopParentEdge[childEdgeIndx1]) / (float)(numEdgeSegs - 1);

                                                    // Example: ends 0.3 and 0.7 at level 3 with no pull.
                                                    // Children at 4/7 and 5/7 get about 0.529 and 0.586.
                                                    float distA = creaseWeightA + posA * (creaseWeightB - creaseWeightA);
                                                    float distB = creaseWeightA + posB * (creaseWeightB - creaseWeightA);

                                                    if ((creaseWeightExtA != 0.0f) || (creaseWeightExtB != 0.0f))
                                                    {
                                                        float oMPosA = 1.0f - posA;
                                                        float oMPosB = 1.0f - posB;

                                                        distA += oMPosA * creaseWeightExtA + posA * creaseWeightExtB;
                                                        distB += oMPosB * creaseWeightExtA + posB * creaseWeightExtB;
                                                    }

                                                    // Applies the same clamp as the bias path.
                                                    component.ar_EdgeSubdCreaseValues[childEdgeIndx0].creaseWeight = Math.Max(0.0001f, Math.Min(1.0f, distA));
                                                    component.ar_EdgeSubdCreaseValues[childEdgeIndx1].creaseWeight = Math.Max(0.0001f, Math.Min(1.0f, distB));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // An uncreased base edge clears both children to zero.
                                            if (m == 0)
                                            {
                                                component.ar_EdgeSubdCreaseValues[childEdgeIndx0].creaseWeight = 0.0f;
                                                component.ar_EdgeSubdCreaseValues[childEdgeIndx1].creaseWeight = 0.0f;
                                            }
                                        }
                                    }
                                }
                            }
                        });
                    }

                    // When no base weight was raised there is nothing to restore, so the loop ends
                    // after this single pass. Otherwise it goes on to m == 1, which restores the
                    // authored weights.
                    if (!hasCrease)
                        break;
                }
            }

            // The first parent-vertex-count child vertices correspond one to one with the parent
            // vertices. Their IsBetweenCreaseVertices flags are copied straight across whenever
            // the parent vertex is flagged for update.
            for (int i = 0; i < parentComponent_totalNumVertexs; i++)
            {
                if (updateAll || parentComponent_vertexSubdivisionInfosSubdivisionInfoUpdateFlag[i])
                {
                    component_vertexSubdivisionInfosIsBetweenCreaseVertices[i] = parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices[i];
                }
            }

            // Edge-point pass: for each parent edge, decides where along the edge its child point
            // sits, stored as EdgeDividePos at the edge-point slot. Off the even-spacing path, it
            // also decides whether that point lies between crease vertices.
            if (parentComponent_totalNumEdges > 0)
            {
                int edgeDivs = parentComponent_totalNumEdges;

                if (AbstractGraphicWindow.MultiThreadingDisabled || edgeDivs < 1)
                {
                    for (int i = 0; i < parentComponent_totalNumEdges; i++)
                    {
                        if (updateAll || parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag[i])
                        {
                            // At level 1, or with the even-spacing setting, every edge point sits
                            // at 0.5 and its IsBetweenCreaseVertices flag is left as it was. The
                            // single | evaluates both sides, which gives the same result as ||
                            // here.
                            if ((subdivisionLevel == 1) | evenEdgeSpacingOnCreaseSubdivision)
                            {
                                component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + i] = 0.5f;
                            }
                            else
                            {

                                // The edge point lies between crease vertices only when each end
                                // of the edge either is itself between crease vertices or has a
                                // nonzero crease weight on the parent.
                                component_vertexSubdivisionInfosIsBetweenCreaseVertices[parentComponent_totalNumVertexs + i] = (parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices[parentComponent.ar_EdgeGeometryInfos[i].vertA]
                                    || (parentComponent_vertexSubdivisionInfosCreaseWeight[parentComponent.ar_EdgeGeometryInfos[i].vertA] != 0.0f))
                                    && (parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices[parentComponent.ar_EdgeGeometryInfos[i].vertB]
                                    || !(parentComponent_vertexSubdivisionInfosCreaseWeight[parentComponent.ar_EdgeGeometryInfos[i].vertB] == 0.0f));

                                // adjA and adjB collect, for each end of the parent edge, a weight
                                // taken from neighbouring edges that border this edge's polygons.
                                // Their difference then decides how far the point moves from 0.5.
                                float adjA = 0.0f, adjB = 0.0f;
                                int parentPolyIndx0, parentPolyIndx1;

                                parentPolyIndx0 = parentComponent.ar_EdgeGeometryInfos[i].polyA;
                                parentPolyIndx1 = parentComponent.ar_EdgeGeometryInfos[i].polyB;

                                // Uncreased parent edge: each end takes the smallest weight among
                                // its matching neighbours.
                                if (parentComponent.ar_EdgeSubdCreaseValues[i].creaseWeight == 0.0f)
                                {
                                    for (int vertI = 0; vertI < 2; vertI++)
                                    {
                                        int vertIndx;

                                        vertIndx = vertI == 0 ? parentComponent.ar_EdgeGeometryInfos[i].vertA : parentComponent.ar_EdgeGeometryInfos[i].vertB;

                                        float cW = 0.0f;
                                        float minCreaseWeight = float.MaxValue;

                                        int minValueCount = 0;
                                        // Walks the edges at this end, skipping the parent edge
                                        // itself, and keeps those that share at least one polygon
                                        // with it. On a closed quad mesh, these are the two edges
                                        // beside it at that corner.
                                        for (int eIndx = 0; eIndx < parentComponent.ar_VertexEdgeInfos[vertIndx].numEdges; eIndx++)

                                        {
                                            int edgeIndx;

                                            switch (eIndx)
                                            {
                                                case 0: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge0; break;
                                                case 1: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge1; break;
                                                case 2: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge2; break;
                                                case 3: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge3; break;
                                                case 4: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge4; break;
                                                case 5: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge5; break;
                                                case 6: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge6; break;
                                                case 7: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge7; break;
                                                default: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edgesExtended[eIndx - 8]; break;
                                            }

                                            if (edgeIndx != i)
                                            {
                                                int polyIndx0, polyIndx1;

                                                polyIndx0 = parentComponent.ar_EdgeGeometryInfos[edgeIndx].polyA;
                                                polyIndx1 = parentComponent.ar_EdgeGeometryInfos[edgeIndx].polyB;

                                                // A polygon index of -1 is excluded before the
                                                // comparison, so two open edges do not match each
                                                // other through their missing sides.
                                                if (((polyIndx0 != -1) && ((polyIndx0 == parentPolyIndx0) || (polyIndx0 == parentPolyIndx1))) ||
                                                   ((polyIndx1 != -1) && ((polyIndx1 == parentPolyIndx0) || (polyIndx1 == parentPolyIndx1))))
                                                {
                                                    minValueCount += 1;
                                                    cW += parentComponent.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight;
                                                    minCreaseWeight = Math.Min(minCreaseWeight, parentComponent.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight);
                                                }
                                            }
                                        }
                                        if (minValueCount > 0)
                                        {
                                            cW *= 1.0f / minValueCount;
                                        }
                                        // cW ends as the smallest matched weight, or 0 when
                                        // nothing matched. Example: neighbours at 0.3 and 0 give
                                        // 0, so one uncreased neighbour holds this end at zero.
                                        if (minValueCount > 0)
                                            cW = minCreaseWeight;
                                        else
                                            cW = 0.0f;

                                        // The value for the first end goes to adjA and the value
                                        // for the second end to adjB.
                                        if (vertI == 0)
                                            adjA = cW;
                                        else
                                            adjB = cW;
                                    }
                                }
                                else
                                {
                                    // Creased parent edge: each end takes the largest matched
                                    // weight when its vertex has more than three edges, and the
                                    // smallest matched weight otherwise.
                                    for (int vertI = 0; vertI < 2; vertI++)
                                    {
                                        int vertIndx;

                                        vertIndx = vertI == 0 ? parentComponent.ar_EdgeGeometryInfos[i].vertA : parentComponent.ar_EdgeGeometryInfos[i].vertB;

                                        float cW = 0.0f;
                                        float minCreaseWeight = float.MaxValue;
                                        bool hasMaxNumEdges = false;
                                        float eWMaxNumEdges = 0.0f;

                                        int minValueCount = 0;
                                        for (int eIndx = 0; eIndx < parentComponent.ar_VertexEdgeInfos[vertIndx].numEdges; eIndx++)
                                        {
                                            int edgeIndx;

                                            switch (eIndx)
                                            {
                                                case 0: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge0; break;
                                                case 1: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge1; break;
                                                case 2: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge2; break;
                                                case 3: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge3; break;
                                                case 4: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge4; break;
                                                case 5: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge5; break;
                                                case 6: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge6; break;
                                                case 7: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge7; break;
                                                default: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edgesExtended[eIndx - 8]; break;
                                            }

                                            if (edgeIndx != i)
                                            {
                                                int polyIndx0 = parentComponent.ar_EdgeGeometryInfos[edgeIndx].polyA;
                                                int polyIndx1 = parentComponent.ar_EdgeGeometryInfos[edgeIndx].polyB;

                                                if (((polyIndx0 != -1) && ((polyIndx0 == parentPolyIndx0) || (polyIndx0 == parentPolyIndx1))) ||
                                                   ((polyIndx1 != -1) && ((polyIndx1 == parentPolyIndx0) || (polyIndx1 == parentPolyIndx1))))
                                                {
                                                    // At a vertex with four or more edges, the largest
                                                    // matched weight is tracked alongside the count and
                                                    // the minimum.
                                                    if (parentComponent.ar_VertexEdgeInfos[vertIndx].numEdges > 3)
                                                    {
                                                        hasMaxNumEdges = true;
                                                        eWMaxNumEdges = Math.Max(eWMaxNumEdges, parentComponent.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight);
                                                    }
                                                    minValueCount += 1;
                                                    cW += parentComponent.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight;
                                                    minCreaseWeight = Math.Min(minCreaseWeight, parentComponent.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight);
                                                }
                                            }
                                        }
                                        // Any match at a vertex with more than three edges sets
                                        // hasMaxNumEdges, so the maximum is used there. At a lower
                                        // valence the minimum is used, and with no match cW stays
                                        // 0.
                                        if (hasMaxNumEdges)
                                        {
                                            cW = eWMaxNumEdges;
                                        }
                                        else if (minValueCount > 0)
                                        {
                                            cW = minCreaseWeight;
                                        }

                                        if (vertI == 0)
                                            adjA = cW;
                                        else
                                            adjB = cW;
                                    }
                                }

                                // val is the difference between the two end weights, in -1..1 when
                                // the weights lie in 0..1. A positive difference moves the point
                                // above 0.5 and a negative one below it.
                                float diffABWeight = adjB - adjA;

                                float val = diffABWeight;

                                // This branch is reached only with subdivisionLevel above 1, since
                                // level 1 took the 0.5 path. So sL ends as subdivisionLevel - 1,
                                // and val is cubed subdivisionLevel - 2 times.
                                int sL, fL;
                                sL = subdivisionLevel;
                                fL = finalSubLevel;

                                if (subdivisionLevel > 1)
                                {
                                    sL--;
                                    fL--;
                                }

                                // Cubing keeps the sign and shrinks any magnitude below 1, so
                                // deeper levels move the point less. Example with adjA = 0 and
                                // adjB = 0.6: level 2 gives 0.8, level 3 gives 0.608, and level 4
                                // gives about 0.505.
                                for (int j = 0; j < sL - 1; j++)
                                    val = val * val * val;

                                // The result is clamped to 0..1. A difference of -0.6 at level 2
                                // gives 0.2.
                                float evenPointRes = Math.Max(0.0f, Math.Min(1.0f, 0.5f + val * 0.5f));

                                // Stores the position at the edge point's child index. The
                                // face-point pass below reads these values, so this pass must
                                // finish first.
                                component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + i] = evenPointRes;

                            }
                        }
                    }
                }
                else
                {
                    // Parallel copy of the edge-point pass. Each parent edge writes only its own
                    // edge-point slots. The parent data it reads is not written during this pass.
                    Parallel.ForEach<Tuple<int, int>>(Partitioner.Create(0, parentComponent_totalNumEdges), (Action<Tuple<int, int>>)(i =>
                    {
                        for (int edgeDiv = i.Item1; edgeDiv < i.Item2; edgeDiv++)
                        {
                            // Applies the same update-flag filter as the serial pass.
                            if (updateAll || parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag[edgeDiv])
                            {
                                // Level 1 or even spacing gives the fixed 0.5 divide position.
                                if ((subdivisionLevel == 1) | evenEdgeSpacingOnCreaseSubdivision)
                                {
                                    component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edgeDiv] = 0.5f;
                                }
                                else
                                {
                                    // Sets the crease-vertex flag for the edge point: both ends
                                    // must be creased or already lie between crease vertices.
                                    component_vertexSubdivisionInfosIsBetweenCreaseVertices[parentComponent_totalNumVertexs + edgeDiv] = (parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices[parentComponent.ar_EdgeGeometryInfos[edgeDiv].vertA]
                                     || (parentComponent_vertexSubdivisionInfosCreaseWeight[parentComponent.ar_EdgeGeometryInfos[edgeDiv].vertA] != 0.0f))
                                     && (parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices[parentComponent.ar_EdgeGeometryInfos[edgeDiv].vertB]
                                     || !(parentComponent_vertexSubdivisionInfosCreaseWeight[parentComponent.ar_EdgeGeometryInfos[edgeDiv].vertB] == 0.0f));

                                    // Gathers the end weights from neighbouring edges that share a
                                    // polygon with this edge.
                                    float adjA = 0.0f, adjB = 0.0f;
                                    int parentPolyIndx0, parentPolyIndx1;

                                    parentPolyIndx0 = parentComponent.ar_EdgeGeometryInfos[edgeDiv].polyA;
                                    parentPolyIndx1 = parentComponent.ar_EdgeGeometryInfos[edgeDiv].polyB;

                                    // Uncreased edge: each end uses the minimum of its matched
                                    // neighbours.
                                    if (parentComponent.ar_EdgeSubdCreaseValues[edgeDiv].creaseWeight == 0.0f)
                                    {
                                        for (int vertI = 0; vertI < 2; vertI++)
                                        {
                                            int vertIndx;

                                            vertIndx = vertI == 0 ? parentComponent.ar_EdgeGeometryInfos[edgeDiv].vertA : parentComponent.ar_EdgeGeometryInfos[edgeDiv].vertB;

                                            float cW = 0.0f;
                                            float minCreaseWeight = float.MaxValue;

                                            int minValueCount = 0;

                                            // Walks the neighbours at one end; the switch maps
                                            // slot numbers to edge0..edge7 and then to
                                            // edgesExtended.
                                            for (int eIndx = 0; eIndx < parentComponent.ar_VertexEdgeInfos[vertIndx].numEdges; eIndx++)
                                            {
                                                int edgeIndx;

                                                switch (eIndx)
                                                {
                                                    case 0: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge0; break;
                                                    case 1: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge1; break;
                                                    case 2: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge2; break;
                                                    case 3: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge3; break;
                                                    case 4: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge4; break;
                                                    case 5: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge5; break;
                                                    case 6: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge6; break;
                                                    case 7: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge7; break;
                                                    default: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edgesExtended[eIndx - 8]; break;
                                                }

                                                if (edgeIndx != edgeDiv)
                                                {
                                                    int polyIndx0, polyIndx1;

                                                    polyIndx0 = parentComponent.ar_EdgeGeometryInfos[edgeIndx].polyA;
                                                    polyIndx1 = parentComponent.ar_EdgeGeometryInfos[edgeIndx].polyB;

                                                    // A neighbour matches when it shares a polygon with
                                                    // this edge, ignoring the missing side -1.
                                                    if (((polyIndx0 != -1) && ((polyIndx0 == parentPolyIndx0) || (polyIndx0 == parentPolyIndx1))) ||
                                                       ((polyIndx1 != -1) && ((polyIndx1 == parentPolyIndx0) || (polyIndx1 == parentPolyIndx1))))
                                                    {
                                                        minValueCount += 1;
                                                        cW += parentComponent.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight;
                                                        minCreaseWeight = Math.Min(minCreaseWeight, parentComponent.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight);
                                                    }
                                                }
                                            }
                                            if (minValueCount > 0)
                                            {
                                                cW *= 1.0f / minValueCount;
                                            }
                                            // cW ends as the minimum of the matched weights, or 0
                                            // when nothing matched.
                                            if (minValueCount > 0)
                                                cW = minCreaseWeight;
                                            else
                                                cW = 0.0f;

                                            if (vertI == 0)
                                                adjA = cW;
                                            else
                                                adjB = cW;
                                        }
                                    }
                                    else
                                    {
                                        // Creased edge: the maximum is used at ends with more than
                                        // three edges and the minimum otherwise.
                                        for (int vertI = 0; vertI < 2; vertI++)
                                        {
                                            int vertIndx;

                                            vertIndx = vertI == 0 ? parentComponent.ar_EdgeGeometryInfos[edgeDiv].vertA : parentComponent.ar_EdgeGeometryInfos[edgeDiv].vertB;

                                            float cW = 0.0f;
                                            float minCreaseWeight = float.MaxValue;
                                            bool hasMaxNumEdges = false;
                                            float eWMaxNumEdges = 0.0f;

                                            int minValueCount = 0;

                                            for (int eIndx = 0; eIndx < parentComponent.ar_VertexEdgeInfos[vertIndx].numEdges; eIndx++)
                                            {
                                                int edgeIndx;

                                                switch (eIndx)
                                                {
                                                    case 0: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge0; break;
                                                    case 1: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge1; break;
                                                    case 2: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge2; break;
                                                    case 3: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge3; break;
                                                    case 4: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge4; break;
                                                    case 5: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge5; break;
                                                    case 6: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge6; break;
                                                    case 7: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edge7; break;
                                                    default: edgeIndx = parentComponent.ar_VertexEdgeInfos[vertIndx].edgesExtended[eIndx - 8]; break;
                                                }

                                                if (edgeIndx != edgeDiv)
                                                {
                                                    int polyIndx0 = parentComponent.ar_EdgeGeometryInfos[edgeIndx].polyA;
                                                    int polyIndx1 = parentComponent.ar_EdgeGeometryInfos[edgeIndx].polyB;

                                                    if (((polyIndx0 != -1) && ((polyIndx0 == parentPolyIndx0) || (polyIndx0 == parentPolyIndx1))) ||
                                                       ((polyIndx1 != -1) && ((polyIndx1 == parentPolyIndx0) || (polyIndx1 == parentPolyIndx1))))
                                                    {
                                                        // At a vertex with more than three edges, tracks the
                                                        // largest matched weight.
                                                        if (parentComponent.ar_VertexEdgeInfos[vertIndx].numEdges > 3)
                                                        {
                                                            hasMaxNumEdges = true;
                                                            eWMaxNumEdges = Math.Max(eWMaxNumEdges, parentComponent.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight);
                                                        }
                                                        minValueCount += 1;
                                                        cW += parentComponent.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight;
                                                        minCreaseWeight = Math.Min(minCreaseWeight, parentComponent.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight);
                                                    }
                                                }
                                            }
                                            // The maximum wins when it was tracked, otherwise the
                                            // minimum, otherwise 0.
                                            if (hasMaxNumEdges)
                                            {
                                                cW = eWMaxNumEdges;
                                            }
                                            else if (minValueCount > 0)
                                            {
                                                cW = minCreaseWeight;
                                            }

                                            if (vertI == 0)
                                                adjA = cW;
                                            else
                                                adjB = cW;
                                        }
                                    }

                                    // The difference of the end weights drives the shift away from
                                    // 0.5.
                                    float diffABWeight = adjB - adjA;

                                    float val = diffABWeight;

                                    int sL, fL;
                                    sL = subdivisionLevel;
                                    fL = finalSubLevel;

                                    if (subdivisionLevel > 1)
                                    {
                                        sL--;
                                        fL--;
                                    }

                                    // Cubing pulls the shift toward zero as levels deepen. For a
                                    // difference of 0.9 at level 3, the stored position is 0.5 +
                                    // 0.5 × 0.729 ≈ 0.865.
                                    for (int j = 0; j < sL - 1; j++)
                                        val = val * val * val;

                                    // Clamps to 0..1 before storing at the edge-point slot.
                                    float evenPointRes = Math.Max(0.0f, Math.Min(1.0f, 0.5f + val * 0.5f));

                                    component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edgeDiv] = evenPointRes;
                                }
                            }
                        }
                    }));
                }
            }

            // Face-point pass: for each parent polygon, records in the child face point's
            // CreaseInfo whether crease data applies. If it does, the record also holds the divide
            // positions and endpoint data of the polygon's edges.
            if (parentComponent.totalNumPolys > 0)
            {
                int polyDivs = parentComponent.totalNumPolys;

                if (AbstractGraphicWindow.MultiThreadingDisabled || polyDivs < 1)
                {
                    for (int i = 0; i < parentComponent.totalNumPolys; i++)
                    {
                        // Polygons not flagged for update keep their previous CreaseInfo.
                        if (updateAll || parentComponent_polySubdivisionInfosSubdivisionInfoUpdateFlag[i])
                        {
                            // The polygon object is what the attaching-group lookups below search
                            // for.
                            Polygon parentPoly = (Polygon)parentComponent_ar_Polys[i];
                            // These locals are the values written into CreaseInfo. The fields that
                            // no branch sets, the B3S and B4S indices and their group indices, go
                            // out as 0. The corner fields stay 0 or false on the general branch,
                            // and the five arrays stay null on the corner branch.
                            bool creaseActive = false;
                            bool crCornerCreasedA = false;
                            int crCornerCreasedIndxAS = 0;
                            int crCornerCreasedIndxASWithin = 0;
                            int crCornerCreasedIndxB1S = 0;
                            int crCornerCreasedIndxB2S = 0;
                            int crCornerCreasedIndxB3S = 0;
                            int crCornerCreasedIndxB4S = 0;
                            int crCornerCreasedIndxB1SWith2n = 0;
                            int crCornerCreasedIndxB2SWith2n = 0;
                            int crCornerCreasedIndxB3SWith2n = 0;
                            int crCornerCreasedIndxB4SWith2n = 0;
                            float crCornerCreasedIndxB1PosA = 0.0f;
                            float crCornerCreasedIndxB2PosA = 0.0f;
                            float[] _crIndexPos = null;
                            int[] _crIndexVertsA = null;
                            int[] _crIndexVertsB = null;
                            int[] _crIndexWithin = null;
                            int[] _crIndexWithin2 = null;
                            bool vertexHasCreaseAndIsValid = false;
                            int numActiveEdges = 0;
                            int crEdgeIndex = -1;
                            bool v2eValid = false;
                            // A polygon qualifies when any of its parent vertices has a nonzero
                            // crease weight; the search stops at the first one. Polygon vertex
                            // infos keep four vertices in vertex0..vertex3 and the rest in
                            // vertexsExtended from index 0.
                            for (int vertexIndxI = 0; vertexIndxI < parentComponent.ar_PolyVertexInfos[i].numVertexs_XXX; vertexIndxI++)
                            {
                                int vertexIndx;

                                switch (vertexIndxI)
                                {
                                    case 0: vertexIndx = parentComponent.ar_PolyVertexInfos[i].vertex0; break;
                                    case 1: vertexIndx = parentComponent.ar_PolyVertexInfos[i].vertex1; break;
                                    case 2: vertexIndx = parentComponent.ar_PolyVertexInfos[i].vertex2; break;
                                    case 3: vertexIndx = parentComponent.ar_PolyVertexInfos[i].vertex3; break;
                                    default: vertexIndx = parentComponent.ar_PolyVertexInfos[i].vertexsExtended[vertexIndxI - 4]; break;
                                }

                                if (parentComponent_vertexSubdivisionInfosCreaseWeight[vertexIndx] != 0.0)
                                {
                                    vertexHasCreaseAndIsValid = true;
                                    break;
                                }
                            }
                            // Only a qualifying polygon has its edges checked for shifted edge
                            // points.
                            if (vertexHasCreaseAndIsValid)
                            {
                                // Polygon edge infos use the same four-field layout as the
                                // vertices, with edgesExtended holding edges past the fourth.
                                for (int edgeIndxI = 0; edgeIndxI < parentComponent.ar_PolyEdgeInfos[i].numEdges_XXX; edgeIndxI++)
                                {
                                    int edgeIndx;

                                    switch (edgeIndxI)
                                    {
                                        case 0: edgeIndx = parentComponent.ar_PolyEdgeInfos[i].edge0; break;
                                        case 1: edgeIndx = parentComponent.ar_PolyEdgeInfos[i].edge1; break;
                                        case 2: edgeIndx = parentComponent.ar_PolyEdgeInfos[i].edge2; break;
                                        case 3: edgeIndx = parentComponent.ar_PolyEdgeInfos[i].edge3; break;
                                        default: edgeIndx = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[edgeIndxI - 4]; break;
                                    };
                                    // An edge counts as active when its edge point's divide
                                    // position differs from 0.5 by more than 1e-7, read from the
                                    // values the edge-point pass just stored. With even spacing,
                                    // or at level 1, every position is 0.5, so no edge is active.
                                    bool valid = Math.Abs((component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edgeIndx] - 0.5f)) > 0.0000001f;

                                    if (valid)
                                    {
                                        numActiveEdges += 1;

                                        int numEdges = parentComponent.ar_PolyEdgeInfos[i].numEdges_XXX;
                                        // Neighbouring slots wrap around the polygon. With 4
                                        // edges, slot 0 has previous slot 3 and next slot 1, and
                                        // slot 3 has previous slot 2 and next slot 0.
                                        int prevI = (numEdges + edgeIndxI - 1) % numEdges;
                                        int nextI = (edgeIndxI + 1) % numEdges;

                                        int edgeIndxPrev;

                                        switch (prevI)
                                        {
                                            case 0: edgeIndxPrev = parentComponent.ar_PolyEdgeInfos[i].edge0; break;
                                            case 1: edgeIndxPrev = parentComponent.ar_PolyEdgeInfos[i].edge1; break;
                                            case 2: edgeIndxPrev = parentComponent.ar_PolyEdgeInfos[i].edge2; break;
                                            case 3: edgeIndxPrev = parentComponent.ar_PolyEdgeInfos[i].edge3; break;
                                            default: edgeIndxPrev = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[prevI - 4]; break;
                                        };

                                        int edgeIndxNext;

                                        switch (nextI)
                                        {
                                            case 0: edgeIndxNext = parentComponent.ar_PolyEdgeInfos[i].edge0; break;
                                            case 1: edgeIndxNext = parentComponent.ar_PolyEdgeInfos[i].edge1; break;
                                            case 2: edgeIndxNext = parentComponent.ar_PolyEdgeInfos[i].edge2; break;
                                            case 3: edgeIndxNext = parentComponent.ar_PolyEdgeInfos[i].edge3; break;
                                            default: edgeIndxNext = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[nextI - 4]; break;
                                        };

                                        // crEdgeIndex records the later slot of a run of two
                                        // active edges, and the last run found wins. Example: in a
                                        // quad where only slots 1 and 2 are active, slot 1 sees
                                        // its next slot active and records 2, and slot 2 sees its
                                        // previous slot active and records 2 again.
                                        if (Math.Abs((component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edgeIndxPrev] - 0.5f)) > 0.0000001f)
                                        {
                                            crEdgeIndex = edgeIndxI;
                                        }
                                        else if (Math.Abs((component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edgeIndxNext] - 0.5f)) > 0.0000001f)
                                        {
                                            crEdgeIndex = nextI;
                                        }
                                    }
                                }
                            }
                            // v2eValid is never set to true in this method, so crease data is
                            // written exactly when one of the polygon's vertices is creased.
                            if (vertexHasCreaseAndIsValid ? true : v2eValid)
                            {
                                creaseActive = true;
                                {
                                    int parentPolyIndx = i;
                                    int numPolyEdges = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].numEdges_XXX;

                                    // Single-corner branch. It needs s2ECrease to be false,
                                    // exactly two active edges, a run recorded in crEdgeIndex, and
                                    // a child level above 1. Otherwise the general branch records
                                    // every edge of the polygon.
                                    if (!s2ECrease && (numActiveEdges == 2) && (crEdgeIndex > -1) && (subdivisionLevel > 1))
                                    {
                                        int crIndxCenter;

                                        // The code takes polygon vertex k to lie between edges k-1
                                        // and k. The corner is the vertex at slot crEdgeIndex,
                                        // crE1I is the edge in the previous slot, and crE2I is the
                                        // edge in slot crEdgeIndex.
                                        switch (crEdgeIndex)
                                        {
                                            case 0: crIndxCenter = parentComponent.ar_PolyVertexInfos[parentPolyIndx].vertex0; break;
                                            case 1: crIndxCenter = parentComponent.ar_PolyVertexInfos[parentPolyIndx].vertex1; break;
                                            case 2: crIndxCenter = parentComponent.ar_PolyVertexInfos[parentPolyIndx].vertex2; break;
                                            case 3: crIndxCenter = parentComponent.ar_PolyVertexInfos[parentPolyIndx].vertex3; break;
                                            default: crIndxCenter = parentComponent.ar_PolyVertexInfos[parentPolyIndx].vertexsExtended[crEdgeIndex - 4]; break;
                                        }

                                        int crE1I;

                                        // The previous slot wraps around, so crEdgeIndex 0 in a
                                        // quad reads edge slot 3.
                                        switch ((numPolyEdges + crEdgeIndex - 1) % numPolyEdges)
                                        {
                                            case 0: crE1I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge0; break;
                                            case 1: crE1I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge1; break;
                                            case 2: crE1I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge2; break;
                                            case 3: crE1I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge3; break;
                                            default: crE1I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edgesExtended[(numPolyEdges + crEdgeIndex - 1) % numPolyEdges - 4]; break;
                                        }

                                        int crE2I;

                                        switch (crEdgeIndex)
                                        {
                                            case 0: crE2I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge0; break;
                                            case 1: crE2I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge1; break;
                                            case 2: crE2I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge2; break;
                                            case 3: crE2I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge3; break;
                                            default: crE2I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edgesExtended[crEdgeIndex - 4]; break;
                                        }

                                        // Marks this face point as corner-creased and records the
                                        // corner vertex index.
                                        crCornerCreasedA = true;
                                        crCornerCreasedIndxAS = crIndxCenter;

                                        // Finds which attaching group at the corner vertex
                                        // contains this polygon. Group 0 is tested through
                                        // smoothGroup0 and attachingGroup0, later groups through
                                        // attachingGroupsExtended[cI - 1]. The first hit is kept;
                                        // with no hit the index stays 0.
                                        for (int cI = 0; cI < parentComponent.ar_VertexAttachingGroupInfos[crCornerCreasedIndxAS].numAttachingGroups; cI++)
                                        {
                                            bool breakOut = false;
                                            if (cI == 0)
                                            {
                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[crCornerCreasedIndxAS].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[crCornerCreasedIndxAS].attachingGroup0, (BasePolygon)parentPoly))
                                                {
                                                    crCornerCreasedIndxASWithin = cI;
                                                    breakOut = true;
                                                }
                                            }
                                            else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[crCornerCreasedIndxAS].attachingGroupsExtended[cI - 1], (BasePolygon)parentPoly))
                                            {
                                                crCornerCreasedIndxASWithin = cI;
                                                breakOut = true;
                                            }
                                            if (breakOut)
                                                break;
                                        }

                                        crCornerCreasedIndxB1S = 0;
                                        crCornerCreasedIndxB1SWith2n = 0;
                                        crCornerCreasedIndxB1PosA = 0.0f;

                                        // For the first corner edge, records the far vertex and
                                        // the divide position measured from the corner. The stored
                                        // value is used as is when the corner is the edge's vertA,
                                        // and as 1 minus it when the corner is vertB. Example: a
                                        // stored 0.7 with the corner at vertB is recorded as 0.3.
                                        if (parentComponent.ar_EdgeGeometryInfos[crE1I].vertA == crCornerCreasedIndxAS)
                                        {
                                            crCornerCreasedIndxB1S = parentComponent.ar_EdgeGeometryInfos[crE1I].vertB;
                                            crCornerCreasedIndxB1PosA = component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + crE1I];

                                            // Group search at the far vertex, using the same
                                            // scheme as at the corner.
                                            for (int cI = 0; cI < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertB].numAttachingGroups; cI++)
                                            {
                                                bool breakOut = false;
                                                if (cI == 0)
                                                {
                                                    if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertB].attachingGroup0, (BasePolygon)parentPoly))
                                                    {
                                                        crCornerCreasedIndxB1SWith2n = cI;
                                                        breakOut = true;
                                                    }
                                                }
                                                else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertB].attachingGroupsExtended[cI - 1], (BasePolygon)parentPoly))
                                                {
                                                    crCornerCreasedIndxB1SWith2n = cI;
                                                    breakOut = true;
                                                }
                                                if (breakOut)
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            // Corner at vertB: the far vertex is vertA and the
                                            // position is flipped.
                                            crCornerCreasedIndxB1S = parentComponent.ar_EdgeGeometryInfos[crE1I].vertA;
                                            crCornerCreasedIndxB1PosA = 1.0f - (component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + crE1I]);

                                            for (int cI = 0; cI < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertA].numAttachingGroups; cI++)
                                            {
                                                bool breakOut = false;
                                                if (cI == 0)
                                                {
                                                    if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertA].attachingGroup0, (BasePolygon)parentPoly))
                                                    {
                                                        crCornerCreasedIndxB1SWith2n = cI;
                                                        breakOut = true;
                                                    }
                                                }
                                                else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertA].attachingGroupsExtended[cI - 1], (BasePolygon)parentPoly))
                                                {
                                                    crCornerCreasedIndxB1SWith2n = cI;
                                                    breakOut = true;
                                                }
                                                if (breakOut)
                                                    break;
                                            }
                                        }

                                        // The second corner edge is handled the same way and fills
                                        // the B2 fields.
                                        crCornerCreasedIndxB2S = 0;
                                        crCornerCreasedIndxB2SWith2n = 0;
                                        crCornerCreasedIndxB2PosA = 0.0f;

                                        if (parentComponent.ar_EdgeGeometryInfos[crE2I].vertA == crCornerCreasedIndxAS)
                                        {
                                            crCornerCreasedIndxB2S = parentComponent.ar_EdgeGeometryInfos[crE2I].vertB;
                                            crCornerCreasedIndxB2PosA = component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + crE2I];

                                            for (int cI = 0; cI < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertB].numAttachingGroups; cI++)
                                            {
                                                bool breakOut = false;
                                                if (cI == 0)
                                                {
                                                    if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertB].attachingGroup0, (BasePolygon)parentPoly))
                                                    {
                                                        crCornerCreasedIndxB2SWith2n = cI;
                                                        breakOut = true;
                                                    }
                                                }
                                                else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertB].attachingGroupsExtended[cI - 1], (BasePolygon)parentPoly))
                                                {
                                                    crCornerCreasedIndxB2SWith2n = cI;
                                                    breakOut = true;
                                                }
                                                if (breakOut)
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            crCornerCreasedIndxB2S = parentComponent.ar_EdgeGeometryInfos[crE2I].vertA;
                                            crCornerCreasedIndxB2PosA = 1.0f - (component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + crE2I]);

                                            for (int cI = 0; cI < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertA].numAttachingGroups; cI++)
                                            {
                                                bool breakOut = false;
                                                if (cI == 0)
                                                {
                                                    if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertA].attachingGroup0, (BasePolygon)parentPoly))
                                                    {
                                                        crCornerCreasedIndxB2SWith2n = cI;
                                                        breakOut = true;
                                                    }
                                                }
                                                else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertA].attachingGroupsExtended[cI - 1], (BasePolygon)parentPoly))
                                                {
                                                    crCornerCreasedIndxB2SWith2n = cI;
                                                    breakOut = true;
                                                }
                                                if (breakOut)
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // General branch: one entry per polygon edge, in polygon
                                        // edge order. Each entry holds the edge point's divide
                                        // position, both endpoint indices, and the attaching-group
                                        // index of each endpoint that contains this polygon. Fresh
                                        // arrays are allocated for each polygon and handed to its
                                        // CreaseInfo, so no two face points share them.
                                        _crIndexPos = new float[numPolyEdges];
                                        _crIndexVertsA = new int[numPolyEdges];
                                        _crIndexVertsB = new int[numPolyEdges];
                                        _crIndexWithin = new int[numPolyEdges];
                                        _crIndexWithin2 = new int[numPolyEdges];

                                        {
                                            for (int edgeIndxN = 0; edgeIndxN < numPolyEdges; edgeIndxN++)
                                            {
                                                int edgeIndxM;

                                                switch (edgeIndxN)
                                                {
                                                    case 0: edgeIndxM = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge0; break;
                                                    case 1: edgeIndxM = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge1; break;
                                                    case 2: edgeIndxM = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge2; break;
                                                    case 3: edgeIndxM = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge3; break;
                                                    default: edgeIndxM = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edgesExtended[edgeIndxN - 4]; break;
                                                };
                                                // The divide position is copied as stored, and it is
                                                // paired with the edge's vertA and vertB indices.
                                                _crIndexPos[edgeIndxN] = component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edgeIndxM];
                                                _crIndexVertsA[edgeIndxN] = parentComponent.ar_EdgeGeometryInfos[edgeIndxM].vertA;
                                                _crIndexVertsB[edgeIndxN] = parentComponent.ar_EdgeGeometryInfos[edgeIndxM].vertB;

                                                // For each endpoint, the first attaching group
                                                // containing this polygon gives the index stored in
                                                // _crIndexWithin for vertA or _crIndexWithin2 for
                                                // vertB. With no match, the slot keeps the array
                                                // default of 0.
                                                for (int vertexIndxM = 0; vertexIndxM < 2; vertexIndxM++)
                                                {
                                                    int adjIndx = vertexIndxM == 0 ? parentComponent.ar_EdgeGeometryInfos[edgeIndxM].vertA : parentComponent.ar_EdgeGeometryInfos[edgeIndxM].vertB;

                                                    bool breakOut = false;
                                                    for (int cI = 0; cI < parentComponent.ar_VertexAttachingGroupInfos[adjIndx].numAttachingGroups; cI++)
                                                    {
                                                        if (cI == 0)
                                                        {
                                                            if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[adjIndx].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[adjIndx].attachingGroup0, (BasePolygon)parentPoly))
                                                            {
                                                                if (vertexIndxM == 0)
                                                                {
                                                                    _crIndexWithin[edgeIndxN] = cI;
                                                                }
                                                                else
                                                                {
                                                                    _crIndexWithin2[edgeIndxN] = cI;
                                                                }
                                                                breakOut = true;
                                                            }
                                                        }
                                                        else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[adjIndx].attachingGroupsExtended[cI - 1], (BasePolygon)parentPoly))
                                                        {
                                                            if (vertexIndxM == 0)
                                                            {
                                                                _crIndexWithin[edgeIndxN] = cI;
                                                            }
                                                            else
                                                            {
                                                                _crIndexWithin2[edgeIndxN] = cI;
                                                            }
                                                            breakOut = true;
                                                        }
                                                        if (breakOut)
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // The face point's CreaseInfo sits at child index parent vertices +
                            // parent edges + polygon index. Example: 6 parent vertices, 9 edges
                            // and polygon 1 give slot 16.
                            if (creaseActive)
                            {
                                // The test and the assignment together leave assigned true in both
                                // cases.
                                if (!component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].assigned)
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].assigned = true;

                                // Every content field is rewritten each time, so a face point that
                                // moves between the corner and general branches keeps no fields
                                // from the other one.
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.cornerCreased = crCornerCreasedA;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseCornerVertexIndex = crCornerCreasedIndxAS;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseCornerVertexVAGIndex = crCornerCreasedIndxASWithin;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideEdgeDividePos1 = crCornerCreasedIndxB1PosA;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexIndexA1 = crCornerCreasedIndxB3S;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexIndexB1 = crCornerCreasedIndxB1S;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexVAGIndexA1 = crCornerCreasedIndxB3SWith2n;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexVAGIndexB1 = crCornerCreasedIndxB1SWith2n;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideEdgeDividePos2 = crCornerCreasedIndxB2PosA;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexIndexA2 = crCornerCreasedIndxB4S;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexIndexB2 = crCornerCreasedIndxB2S;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexVAGIndexA2 = crCornerCreasedIndxB4SWith2n;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexVAGIndexB2 = crCornerCreasedIndxB2SWith2n;
                                // The arrays are stored by reference, and they are null when the
                                // corner branch ran.
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideEdgeDividePos = _crIndexPos;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideVertexIndexA = _crIndexVertsA;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideVertexIndexB = _crIndexVertsB;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideVertexVAGIndexA = _crIndexWithin;
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideVertexVAGIndexB = _crIndexWithin2;
                            }
                            else
                            {
                                // Only assigned is cleared; the contents keep their old values, so
                                // this flag is what tells a reader whether they apply.
                                component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].assigned = false;
                            }
                        }
                    }
                }
                else
                {
                    // Parallel copy of the face-point pass. Each polygon writes only its own
                    // CreaseInfo slot and allocates its own arrays. The edge divide positions it
                    // reads were completed by the pass before.
                    Parallel.ForEach(Partitioner.Create(0, parentComponent.totalNumPolys), (Action<Tuple<int, int>>)(polyDiv =>
                    {
                        for (int i = polyDiv.Item1; i < polyDiv.Item2; i++)
                        {
                            // Applies the same update-flag filter as the serial pass.
                            if (updateAll || parentComponent_polySubdivisionInfosSubdivisionInfoUpdateFlag[i])
                            {
                                Polygon parentPoly = (Polygon)parentComponent_ar_Polys[i];
                                bool creaseActive = false;
                                bool crCornerCreasedA = false;
                                int crCornerCreasedIndxAS = 0;
                                int crCornerCreasedIndxASWithin = 0;
                                int crCornerCreasedIndxB1S = 0;
                                int crCornerCreasedIndxB2S = 0;
                                int crCornerCreasedIndxB3S = 0;
                                int crCornerCreasedIndxB4S = 0;
                                int crCornerCreasedIndxB1SWith2n = 0;
                                int crCornerCreasedIndxB2SWith2n = 0;
                                int crCornerCreasedIndxB3SWith2n = 0;
                                int crCornerCreasedIndxB4SWith2n = 0;
                                float crCornerCreasedIndxB1PosA = 0.0f;
                                float crCornerCreasedIndxB2PosA = 0.0f;
                                float[] _crIndexPos = null;
                                int[] _crIndexVertsA = null;
                                int[] _crIndexVertsB = null;
                                int[] _crIndexWithin = null;
                                int[] _crIndexWithin2 = null;
                                // Declares the same per-polygon state as the serial pass.
                                // Declaring it inside the lambda gives each polygon on each worker
                                // its own copy.
                                bool vertexHasCreaseAndIsValid = false;
                                int numActiveEdges = 0;
                                int crEdgeIndex = -1;
                                bool v2eValid = false;
                                // The creased-vertex test stops at the first creased vertex it
                                // finds.
                                for (int vertexIndxI = 0; vertexIndxI < parentComponent.ar_PolyVertexInfos[i].numVertexs_XXX; vertexIndxI++)
                                {
                                    int vertexIndx;

                                    switch (vertexIndxI)
                                    {
                                        case 0: vertexIndx = parentComponent.ar_PolyVertexInfos[i].vertex0; break;
                                        case 1: vertexIndx = parentComponent.ar_PolyVertexInfos[i].vertex1; break;
                                        case 2: vertexIndx = parentComponent.ar_PolyVertexInfos[i].vertex2; break;
                                        case 3: vertexIndx = parentComponent.ar_PolyVertexInfos[i].vertex3; break;
                                        default: vertexIndx = parentComponent.ar_PolyVertexInfos[i].vertexsExtended[vertexIndxI - 4]; break;
                                    }

                                    if (parentComponent_vertexSubdivisionInfosCreaseWeight[vertexIndx] != 0.0)
                                    {
                                        vertexHasCreaseAndIsValid = true;
                                        break;
                                    }
                                }
                                if (vertexHasCreaseAndIsValid)
                                {
                                    for (int edgeIndxI = 0; edgeIndxI < parentComponent.ar_PolyEdgeInfos[i].numEdges_XXX; edgeIndxI++)
                                    {
                                        int edgeIndx;

                                        switch (edgeIndxI)
                                        {
                                            case 0: edgeIndx = parentComponent.ar_PolyEdgeInfos[i].edge0; break;
                                            case 1: edgeIndx = parentComponent.ar_PolyEdgeInfos[i].edge1; break;
                                            case 2: edgeIndx = parentComponent.ar_PolyEdgeInfos[i].edge2; break;
                                            case 3: edgeIndx = parentComponent.ar_PolyEdgeInfos[i].edge3; break;
                                            default: edgeIndx = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[edgeIndxI - 4]; break;
                                        };
                                        // An edge is active when its divide position is more than
                                        // 1e-7 off 0.5.
                                        bool valid = Math.Abs((component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edgeIndx] - 0.5f)) > 0.0000001f;

                                        if (valid)
                                        {
                                            numActiveEdges += 1;

                                            int numEdges = parentComponent.ar_PolyEdgeInfos[i].numEdges_XXX;
                                            // Wraps the previous and next slots: slot 0 of a
                                            // triangle has previous slot 2 and next slot 1.
                                            int prevI = (numEdges + edgeIndxI - 1) % numEdges;
                                            int nextI = (edgeIndxI + 1) % numEdges;

                                            int edgeIndxPrev;

                                            switch (prevI)
                                            {
                                                case 0: edgeIndxPrev = parentComponent.ar_PolyEdgeInfos[i].edge0; break;
                                                case 1: edgeIndxPrev = parentComponent.ar_PolyEdgeInfos[i].edge1; break;
                                                case 2: edgeIndxPrev = parentComponent.ar_PolyEdgeInfos[i].edge2; break;
                                                case 3: edgeIndxPrev = parentComponent.ar_PolyEdgeInfos[i].edge3; break;
                                                default: edgeIndxPrev = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[prevI - 4]; break;
                                            };

                                            int edgeIndxNext;

                                            switch (nextI)
                                            {
                                                case 0: edgeIndxNext = parentComponent.ar_PolyEdgeInfos[i].edge0; break;
                                                case 1: edgeIndxNext = parentComponent.ar_PolyEdgeInfos[i].edge1; break;
                                                case 2: edgeIndxNext = parentComponent.ar_PolyEdgeInfos[i].edge2; break;
                                                case 3: edgeIndxNext = parentComponent.ar_PolyEdgeInfos[i].edge3; break;
                                                default: edgeIndxNext = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[nextI - 4]; break;
                                            };

                                            // The last run of two active edges decides
                                            // crEdgeIndex.
                                            if (Math.Abs((component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edgeIndxPrev] - 0.5f)) > 0.0000001f)
                                            {
                                                crEdgeIndex = edgeIndxI;
                                            }
                                            else if (Math.Abs((component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edgeIndxNext] - 0.5f)) > 0.0000001f)
                                            {
                                                crEdgeIndex = nextI;
                                            }
                                        }
                                    }
                                }
                                // With v2eValid false, a creased vertex alone makes the polygon
                                // crease-active.
                                if (vertexHasCreaseAndIsValid ? true : v2eValid)
                                {
                                    creaseActive = true;
                                    {
                                        int parentPolyIndx = i;
                                        int numPolyEdges = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].numEdges_XXX;

                                        // Corner branch, under the same four conditions as in the
                                        // serial pass.
                                        if (!s2ECrease && (numActiveEdges == 2) && (crEdgeIndex > -1) && (subdivisionLevel > 1))
                                        {
                                            int crIndxCenter;

                                            switch (crEdgeIndex)
                                            {
                                                case 0: crIndxCenter = parentComponent.ar_PolyVertexInfos[parentPolyIndx].vertex0; break;
                                                case 1: crIndxCenter = parentComponent.ar_PolyVertexInfos[parentPolyIndx].vertex1; break;
                                                case 2: crIndxCenter = parentComponent.ar_PolyVertexInfos[parentPolyIndx].vertex2; break;
                                                case 3: crIndxCenter = parentComponent.ar_PolyVertexInfos[parentPolyIndx].vertex3; break;
                                                default: crIndxCenter = parentComponent.ar_PolyVertexInfos[parentPolyIndx].vertexsExtended[crEdgeIndex - 4]; break;
                                            }

                                            int crE1I;

                                            switch ((numPolyEdges + crEdgeIndex - 1) % numPolyEdges)
                                            {
                                                case 0: crE1I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge0; break;
                                                case 1: crE1I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge1; break;
                                                case 2: crE1I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge2; break;
                                                case 3: crE1I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge3; break;
                                                default: crE1I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edgesExtended[(numPolyEdges + crEdgeIndex - 1) % numPolyEdges - 4]; break;
                                            }

                                            int crE2I;

                                            switch (crEdgeIndex)
                                            {
                                                case 0: crE2I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge0; break;
                                                case 1: crE2I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge1; break;
                                                case 2: crE2I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge2; break;
                                                case 3: crE2I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge3; break;
                                                default: crE2I = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edgesExtended[crEdgeIndex - 4]; break;
                                            }

                                            crCornerCreasedA = true;
                                            crCornerCreasedIndxAS = crIndxCenter;

                                            // Finds the attaching-group index at the corner vertex
                                            // that holds this polygon.
                                            for (int cI = 0; cI < parentComponent.ar_VertexAttachingGroupInfos[crCornerCreasedIndxAS].numAttachingGroups; cI++)
                                            {
                                                bool breakOut = false;
                                                if (cI == 0)
                                                {
                                                    if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[crCornerCreasedIndxAS].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[crCornerCreasedIndxAS].attachingGroup0, (BasePolygon)parentPoly))
                                                    {
                                                        crCornerCreasedIndxASWithin = cI;
                                                        breakOut = true;
                                                    }
                                                }
                                                else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[crCornerCreasedIndxAS].attachingGroupsExtended[cI - 1], (BasePolygon)parentPoly))
                                                {
                                                    crCornerCreasedIndxASWithin = cI;
                                                    breakOut = true;
                                                }
                                                if (breakOut)
                                                    break;
                                            }

                                            crCornerCreasedIndxB1S = 0;
                                            crCornerCreasedIndxB1SWith2n = 0;
                                            crCornerCreasedIndxB1PosA = 0.0f;

                                            // First corner edge: records the far vertex and the
                                            // divide position measured from the corner.
                                            if (parentComponent.ar_EdgeGeometryInfos[crE1I].vertA == crCornerCreasedIndxAS)
                                            {
                                                crCornerCreasedIndxB1S = parentComponent.ar_EdgeGeometryInfos[crE1I].vertB;
                                                crCornerCreasedIndxB1PosA = component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + crE1I];

                                                for (int cI = 0; cI < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertB].numAttachingGroups; cI++)
                                                {
                                                    bool breakOut = false;
                                                    if (cI == 0)
                                                    {
                                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertB].attachingGroup0, (BasePolygon)parentPoly))
                                                        {
                                                            crCornerCreasedIndxB1SWith2n = cI;
                                                            breakOut = true;
                                                        }
                                                    }
                                                    else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertB].attachingGroupsExtended[cI - 1], (BasePolygon)parentPoly))
                                                    {
                                                        crCornerCreasedIndxB1SWith2n = cI;
                                                        breakOut = true;
                                                    }
                                                    if (breakOut)
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                // Corner at vertB: flips the stored position to 1
                                                // minus it, so 0.25 becomes 0.75.
                                                crCornerCreasedIndxB1S = parentComponent.ar_EdgeGeometryInfos[crE1I].vertA;
                                                crCornerCreasedIndxB1PosA = 1.0f - (component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + crE1I]);

                                                for (int cI = 0; cI < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertA].numAttachingGroups; cI++)
                                                {
                                                    bool breakOut = false;
                                                    if (cI == 0)
                                                    {
                                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertA].attachingGroup0, (BasePolygon)parentPoly))
                                                        {
                                                            crCornerCreasedIndxB1SWith2n = cI;
                                                            breakOut = true;
                                                        }
                                                    }
                                                    else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE1I].vertA].attachingGroupsExtended[cI - 1], (BasePolygon)parentPoly))
                                                    {
                                                        crCornerCreasedIndxB1SWith2n = cI;
                                                        breakOut = true;
                                                    }
                                                    if (breakOut)
                                                        break;
                                                }
                                            }

                                            crCornerCreasedIndxB2S = 0;
                                            crCornerCreasedIndxB2SWith2n = 0;
                                            crCornerCreasedIndxB2PosA = 0.0f;

                                            // Handles the second corner edge the same way.
                                            if (parentComponent.ar_EdgeGeometryInfos[crE2I].vertA == crCornerCreasedIndxAS)
                                            {
                                                crCornerCreasedIndxB2S = parentComponent.ar_EdgeGeometryInfos[crE2I].vertB;
                                                crCornerCreasedIndxB2PosA = component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + crE2I];

                                                for (int cI = 0; cI < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertB].numAttachingGroups; cI++)
                                                {
                                                    bool breakOut = false;
                                                    if (cI == 0)
                                                    {
                                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertB].attachingGroup0, (BasePolygon)parentPoly))
                                                        {
                                                            crCornerCreasedIndxB2SWith2n = cI;
                                                            breakOut = true;
                                                        }
                                                    }
                                                    else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertB].attachingGroupsExtended[cI - 1], (BasePolygon)parentPoly))
                                                    {
                                                        crCornerCreasedIndxB2SWith2n = cI;
                                                        breakOut = true;
                                                    }
                                                    if (breakOut)
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                crCornerCreasedIndxB2S = parentComponent.ar_EdgeGeometryInfos[crE2I].vertA;
                                                crCornerCreasedIndxB2PosA = 1.0f - (component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + crE2I]);

                                                for (int cI = 0; cI < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertA].numAttachingGroups; cI++)
                                                {
                                                    bool breakOut = false;
                                                    if (cI == 0)
                                                    {
                                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertA].attachingGroup0, (BasePolygon)parentPoly))
                                                        {
                                                            crCornerCreasedIndxB2SWith2n = cI;
                                                            breakOut = true;
                                                        }
                                                    }
                                                    else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[crE2I].vertA].attachingGroupsExtended[cI - 1], (BasePolygon)parentPoly))
                                                    {
                                                        crCornerCreasedIndxB2SWith2n = cI;
                                                        breakOut = true;
                                                    }
                                                    if (breakOut)
                                                        break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Allocates the per-edge arrays for the general
                                            // branch, one set per polygon.
                                            _crIndexPos = new float[numPolyEdges];
                                            _crIndexVertsA = new int[numPolyEdges];
                                            _crIndexVertsB = new int[numPolyEdges];
                                            _crIndexWithin = new int[numPolyEdges];
                                            _crIndexWithin2 = new int[numPolyEdges];

                                            {
                                                for (int edgeIndxN = 0; edgeIndxN < numPolyEdges; edgeIndxN++)
                                                {
                                                    int edgeIndxM;

                                                    switch (edgeIndxN)
                                                    {
                                                        case 0: edgeIndxM = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge0; break;
                                                        case 1: edgeIndxM = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge1; break;
                                                        case 2: edgeIndxM = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge2; break;
                                                        case 3: edgeIndxM = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edge3; break;
                                                        default: edgeIndxM = parentComponent.ar_PolyEdgeInfos[parentPolyIndx].edgesExtended[edgeIndxN - 4]; break;
                                                    };
                                                    _crIndexPos[edgeIndxN] = component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edgeIndxM];
                                                    _crIndexVertsA[edgeIndxN] = parentComponent.ar_EdgeGeometryInfos[edgeIndxM].vertA;
                                                    _crIndexVertsB[edgeIndxN] = parentComponent.ar_EdgeGeometryInfos[edgeIndxM].vertB;

                                                    // Finds the attaching-group index at both ends of
                                                    // each edge.
                                                    for (int vertexIndxM = 0; vertexIndxM < 2; vertexIndxM++)
                                                    {
                                                        int adjIndx = vertexIndxM == 0 ? parentComponent.ar_EdgeGeometryInfos[edgeIndxM].vertA : parentComponent.ar_EdgeGeometryInfos[edgeIndxM].vertB;

                                                        bool breakOut = false;
                                                        for (int cI = 0; cI < parentComponent.ar_VertexAttachingGroupInfos[adjIndx].numAttachingGroups; cI++)
                                                        {
                                                            if (cI == 0)
                                                            {
                                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[adjIndx].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[adjIndx].attachingGroup0, (BasePolygon)parentPoly))
                                                                {
                                                                    if (vertexIndxM == 0)
                                                                    {
                                                                        _crIndexWithin[edgeIndxN] = cI;
                                                                    }
                                                                    else
                                                                    {
                                                                        _crIndexWithin2[edgeIndxN] = cI;
                                                                    }
                                                                    breakOut = true;
                                                                }
                                                            }
                                                            else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[adjIndx].attachingGroupsExtended[cI - 1], (BasePolygon)parentPoly))
                                                            {
                                                                if (vertexIndxM == 0)
                                                                {
                                                                    _crIndexWithin[edgeIndxN] = cI;
                                                                }
                                                                else
                                                                {
                                                                    _crIndexWithin2[edgeIndxN] = cI;
                                                                }
                                                                breakOut = true;
                                                            }
                                                            if (breakOut)
                                                                break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // Writes the face point's CreaseInfo at parent vertices + parent
                                // edges + polygon index.
                                if (creaseActive)
                                {
                                    if (!component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].assigned)
                                        component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].assigned = true;

                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.cornerCreased = crCornerCreasedA;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseCornerVertexIndex = crCornerCreasedIndxAS;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseCornerVertexVAGIndex = crCornerCreasedIndxASWithin;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideEdgeDividePos1 = crCornerCreasedIndxB1PosA;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexIndexA1 = crCornerCreasedIndxB3S;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexIndexB1 = crCornerCreasedIndxB1S;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexVAGIndexA1 = crCornerCreasedIndxB3SWith2n;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexVAGIndexB1 = crCornerCreasedIndxB1SWith2n;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideEdgeDividePos2 = crCornerCreasedIndxB2PosA;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexIndexA2 = crCornerCreasedIndxB4S;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexIndexB2 = crCornerCreasedIndxB2S;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexVAGIndexA2 = crCornerCreasedIndxB4SWith2n;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexVAGIndexB2 = crCornerCreasedIndxB2SWith2n;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideEdgeDividePos = _crIndexPos;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideVertexIndexA = _crIndexVertsA;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideVertexIndexB = _crIndexVertsB;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideVertexVAGIndexA = _crIndexWithin;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideVertexVAGIndexB = _crIndexWithin2;
                                }
                                else
                                {
                                    // When the polygon is not crease-active, only the assigned
                                    // flag is cleared.
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].assigned = false;
                                }
                            }
                        }
                    }));
                }
            }

            // Child vertex crease summary. For each child vertex it stores four values: the mean
            // of its nonzero incident crease weights, how many such edges there are, whether it
            // touches an open edge, and whether two of its crease edges border a common polygon.
            // It reads the child edge weights written by the edge pass.
            if (component.totalNumVertexs > 0)
            {
                int vertDivs = component.totalNumVertexs;

                if (AbstractGraphicWindow.MultiThreadingDisabled || vertDivs < 1)
                {
                    for (int i = 0; i < component.totalNumVertexs; i++)
                    {
                        // Without updateAll, only vertices whose child update flag is set are
                        // summarised.
                        if (updateAll || component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag[i])
                        {
                            Vertex vertex = (Vertex)component_ar_Vertexs[i];
                            vertex.generalFlag = true;
                            vertex.generalFlag1 = false;

                            float sum = 0.0f;
                            int minValueCount = 0;
                            bool hasOpenEdge = false;
                            // Walks the incident child edges, summing the nonzero weights and
                            // noting any open edge.
                            for (int edgeIndxN = 0; edgeIndxN < component.ar_VertexEdgeInfos[i].numEdges; edgeIndxN++)
                            {
                                int edgeIndx;

                                switch (edgeIndxN)
                                {
                                    case 0: edgeIndx = component.ar_VertexEdgeInfos[i].edge0; break;
                                    case 1: edgeIndx = component.ar_VertexEdgeInfos[i].edge1; break;
                                    case 2: edgeIndx = component.ar_VertexEdgeInfos[i].edge2; break;
                                    case 3: edgeIndx = component.ar_VertexEdgeInfos[i].edge3; break;
                                    case 4: edgeIndx = component.ar_VertexEdgeInfos[i].edge4; break;
                                    case 5: edgeIndx = component.ar_VertexEdgeInfos[i].edge5; break;
                                    case 6: edgeIndx = component.ar_VertexEdgeInfos[i].edge6; break;
                                    case 7: edgeIndx = component.ar_VertexEdgeInfos[i].edge7; break;
                                    default: edgeIndx = component.ar_VertexEdgeInfos[i].edgesExtended[edgeIndxN - 8]; break;
                                };

                                if (component.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight != 0.0f)
                                {
                                    minValueCount += 1;
                                    sum += component.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight;
                                }

                                if (component.ar_EdgeGeometryInfos[edgeIndx].polyA < 0 || component.ar_EdgeGeometryInfos[edgeIndx].polyB < 0)
                                {
                                    hasOpenEdge = true;
                                }
                            }

                            // Takes the mean of the nonzero weights: 0.4 and 0.8 give 0.6, and a
                            // vertex with no creased edge keeps 0.
                            if (minValueCount > 0)
                            {
                                sum *= 1.0f / minValueCount;
                            }

                            bool hasAdjCrease = false;

                            // The adjacency check needs at least two crease edges at the vertex.
                            if (minValueCount > 1)
                            {
                                for (int edgeIndxN = 0; edgeIndxN < component.ar_VertexEdgeInfos[i].numEdges; edgeIndxN++)
                                {
                                    int edgeIndxA;

                                    switch (edgeIndxN)
                                    {
                                        case 0: edgeIndxA = component.ar_VertexEdgeInfos[i].edge0; break;
                                        case 1: edgeIndxA = component.ar_VertexEdgeInfos[i].edge1; break;
                                        case 2: edgeIndxA = component.ar_VertexEdgeInfos[i].edge2; break;
                                        case 3: edgeIndxA = component.ar_VertexEdgeInfos[i].edge3; break;
                                        case 4: edgeIndxA = component.ar_VertexEdgeInfos[i].edge4; break;
                                        case 5: edgeIndxA = component.ar_VertexEdgeInfos[i].edge5; break;
                                        case 6: edgeIndxA = component.ar_VertexEdgeInfos[i].edge6; break;
                                        case 7: edgeIndxA = component.ar_VertexEdgeInfos[i].edge7; break;
                                        default: edgeIndxA = component.ar_VertexEdgeInfos[i].edgesExtended[edgeIndxN - 8]; break;
                                    };

                                    if (component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight != 0.0f)
                                    {
                                        // Tests each unordered pair of incident edges once,
                                        // because the inner walk starts one slot after the outer
                                        // one.
                                        for (int edgeIndxNJ = edgeIndxN + 1; edgeIndxNJ < component.ar_VertexEdgeInfos[i].numEdges; edgeIndxNJ++)
                                        {
                                            int edgeIndxJ;

                                            switch (edgeIndxNJ)
                                            {
                                                case 0: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge0; break;
                                                case 1: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge1; break;
                                                case 2: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge2; break;
                                                case 3: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge3; break;
                                                case 4: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge4; break;
                                                case 5: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge5; break;
                                                case 6: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge6; break;
                                                case 7: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge7; break;
                                                default: edgeIndxJ = component.ar_VertexEdgeInfos[i].edgesExtended[edgeIndxNJ - 8]; break;
                                            };

                                            if (component.ar_EdgeSubdCreaseValues[edgeIndxJ].creaseWeight != 0.0f)
                                            {
                                                // Two crease edges count as adjacent when they share
                                                // a real polygon, as two creases meeting at a corner
                                                // of one face do. Two creases running straight
                                                // through a four-edge vertex share none.
                                                if ((component.ar_EdgeGeometryInfos[edgeIndxJ].polyA > -1 && ((component.ar_EdgeGeometryInfos[edgeIndxJ].polyA == component.ar_EdgeGeometryInfos[edgeIndxA].polyA) || (component.ar_EdgeGeometryInfos[edgeIndxJ].polyA == component.ar_EdgeGeometryInfos[edgeIndxA].polyB))) ||
                                                    (component.ar_EdgeGeometryInfos[edgeIndxJ].polyB > -1 && ((component.ar_EdgeGeometryInfos[edgeIndxJ].polyB == component.ar_EdgeGeometryInfos[edgeIndxA].polyA) || (component.ar_EdgeGeometryInfos[edgeIndxJ].polyB == component.ar_EdgeGeometryInfos[edgeIndxA].polyB))))
                                                {
                                                    hasAdjCrease = true;

                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // The first adjacent pair found ends both loops.
                                    if (hasAdjCrease)
                                        break;
                                }
                            }

                            // These four values are what the smoothing pass reads next, so that
                            // pass must run after this one.
                            component_vertexSubdivisionInfosCreaseWeight[i] = sum;
                            component_vertexSubdivisionInfosNumberCreaseEdges[i] = minValueCount;
                            component_vertexSubdivisionInfosHasOpenEdges[i] = hasOpenEdge;
                            component_vertexSubdivisionInfosHasAdjCreaseEdges[i] = hasAdjCrease;
                        }
                    }
                }
                else
                {
                    // Parallel copy of the summary pass; each vertex writes only its own array
                    // slots.
                    Parallel.ForEach(Partitioner.Create(0, component.totalNumVertexs), (Action<Tuple<int, int>>)(vert =>
                    {
                        for (int i = vert.Item1; i < vert.Item2; i++)
                        {
                            // Applies the same update-flag filter as the serial pass.
                            if (updateAll || component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag[i])
                            {
                                Vertex vertex = (Vertex)component_ar_Vertexs[i];
                                vertex.generalFlag = true;
                                vertex.generalFlag1 = false;

                                float sum = 0.0f;
                                int minValueCount = 0;
                                bool hasOpenEdge = false;
                                // Sums and counts the nonzero weights and runs the open-edge test.
                                for (int edgeIndxN = 0; edgeIndxN < component.ar_VertexEdgeInfos[i].numEdges; edgeIndxN++)
                                {
                                    int edgeIndx;

                                    switch (edgeIndxN)
                                    {
                                        case 0: edgeIndx = component.ar_VertexEdgeInfos[i].edge0; break;
                                        case 1: edgeIndx = component.ar_VertexEdgeInfos[i].edge1; break;
                                        case 2: edgeIndx = component.ar_VertexEdgeInfos[i].edge2; break;
                                        case 3: edgeIndx = component.ar_VertexEdgeInfos[i].edge3; break;
                                        case 4: edgeIndx = component.ar_VertexEdgeInfos[i].edge4; break;
                                        case 5: edgeIndx = component.ar_VertexEdgeInfos[i].edge5; break;
                                        case 6: edgeIndx = component.ar_VertexEdgeInfos[i].edge6; break;
                                        case 7: edgeIndx = component.ar_VertexEdgeInfos[i].edge7; break;
                                        default: edgeIndx = component.ar_VertexEdgeInfos[i].edgesExtended[edgeIndxN - 8]; break;
                                    };

                                    if (component.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight != 0.0f)
                                    {
                                        minValueCount += 1;
                                        sum += component.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight;
                                    }

                                    if (component.ar_EdgeGeometryInfos[edgeIndx].polyA < 0 || component.ar_EdgeGeometryInfos[edgeIndx].polyB < 0)
                                    {
                                        hasOpenEdge = true;
                                    }
                                }

                                // Takes the mean, guarded against an empty count.
                                if (minValueCount > 0)
                                {
                                    sum *= 1.0f / minValueCount;
                                }

                                bool hasAdjCrease = false;

                                // Runs the pair test only when there are two or more crease edges.
                                if (minValueCount > 1)
                                {
                                    for (int edgeIndxN = 0; edgeIndxN < component.ar_VertexEdgeInfos[i].numEdges; edgeIndxN++)
                                    {
                                        int edgeIndxA;

                                        switch (edgeIndxN)
                                        {
                                            case 0: edgeIndxA = component.ar_VertexEdgeInfos[i].edge0; break;
                                            case 1: edgeIndxA = component.ar_VertexEdgeInfos[i].edge1; break;
                                            case 2: edgeIndxA = component.ar_VertexEdgeInfos[i].edge2; break;
                                            case 3: edgeIndxA = component.ar_VertexEdgeInfos[i].edge3; break;
                                            case 4: edgeIndxA = component.ar_VertexEdgeInfos[i].edge4; break;
                                            case 5: edgeIndxA = component.ar_VertexEdgeInfos[i].edge5; break;
                                            case 6: edgeIndxA = component.ar_VertexEdgeInfos[i].edge6; break;
                                            case 7: edgeIndxA = component.ar_VertexEdgeInfos[i].edge7; break;
                                            default: edgeIndxA = component.ar_VertexEdgeInfos[i].edgesExtended[edgeIndxN - 8]; break;
                                        };

                                        if (component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight != 0.0f)
                                        {
                                            // The inner walk starts after the outer slot, so no
                                            // pair is tested twice.
                                            for (int edgeIndxNJ = edgeIndxN + 1; edgeIndxNJ < component.ar_VertexEdgeInfos[i].numEdges; edgeIndxNJ++)
                                            {
                                                int edgeIndxJ;

                                                switch (edgeIndxNJ)
                                                {
                                                    case 0: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge0; break;
                                                    case 1: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge1; break;
                                                    case 2: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge2; break;
                                                    case 3: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge3; break;
                                                    case 4: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge4; break;
                                                    case 5: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge5; break;
                                                    case 6: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge6; break;
                                                    case 7: edgeIndxJ = component.ar_VertexEdgeInfos[i].edge7; break;
                                                    default: edgeIndxJ = component.ar_VertexEdgeInfos[i].edgesExtended[edgeIndxNJ - 8]; break;
                                                };

                                                if (component.ar_EdgeSubdCreaseValues[edgeIndxJ].creaseWeight != 0.0f)
                                                {
                                                    // Adjacency means a shared polygon index other than
                                                    // -1.
                                                    if ((component.ar_EdgeGeometryInfos[edgeIndxJ].polyA > -1 && ((component.ar_EdgeGeometryInfos[edgeIndxJ].polyA == component.ar_EdgeGeometryInfos[edgeIndxA].polyA) || (component.ar_EdgeGeometryInfos[edgeIndxJ].polyA == component.ar_EdgeGeometryInfos[edgeIndxA].polyB))) ||
                                                        (component.ar_EdgeGeometryInfos[edgeIndxJ].polyB > -1 && ((component.ar_EdgeGeometryInfos[edgeIndxJ].polyB == component.ar_EdgeGeometryInfos[edgeIndxA].polyA) || (component.ar_EdgeGeometryInfos[edgeIndxJ].polyB == component.ar_EdgeGeometryInfos[edgeIndxA].polyB))))
                                                    {
                                                        hasAdjCrease = true;

                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                        if (hasAdjCrease)
                                            break;
                                    }
                                }

                                // Stores the four values for the smoothing pass.
                                component_vertexSubdivisionInfosCreaseWeight[i] = sum;
                                component_vertexSubdivisionInfosNumberCreaseEdges[i] = minValueCount;
                                component_vertexSubdivisionInfosHasOpenEdges[i] = hasOpenEdge;
                                component_vertexSubdivisionInfosHasAdjCreaseEdges[i] = hasAdjCrease;
                            }
                        }
                    }));
                }
            }

            // Smoothing pass: for each child vertex, stores one entry per relevant neighbour, each
            // holding the neighbour's index and a modifier derived from nearby crease weights,
            // plus one smoothing weight for the vertex. A closed vertex lists all its neighbours;
            // a vertex on an open edge lists only the neighbours across its open edges.
            if (component.totalNumVertexs > 0)
            {
                int vertDivs = component.totalNumVertexs;

                // radiusEnabled is a local set to false, so the radius branches below do not run
                // and accumOSDir adds nothing to the stored modifiers.
                bool radiusEnabled = false;

                if (AbstractGraphicWindow.MultiThreadingDisabled || vertDivs < 1)
                {
                    for (int i = 0; i < component.totalNumVertexs; i++)
                    {
                        // The serial copy honours the update flags. The parallel copy below has no
                        // such test and recomputes every vertex.
                        if (updateAll || component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag[i])
                        {
                            #region SubdAdjVertCalc
                            // Reads the values written by the summary pass.
                            int compNumCreaseEdges = component_vertexSubdivisionInfosNumberCreaseEdges[i];
                            float compCreaseWeight = component_vertexSubdivisionInfosCreaseWeight[i];
                            bool compHasOpenEdges = component_vertexSubdivisionInfosHasOpenEdges[i];
                            float compMaxCrVal = 0.0f;
                            int compNumEdges;
                            // compMaxCrVal is the largest incident crease weight, or 0 when no
                            // incident edge is creased.
                            for (int eIndx = 0; eIndx < component.ar_VertexEdgeInfos[i].numEdges; eIndx++)
                            {
                                int edgeIndx;

                                switch (eIndx)
                                {
                                    case 0: edgeIndx = component.ar_VertexEdgeInfos[i].edge0; break;
                                    case 1: edgeIndx = component.ar_VertexEdgeInfos[i].edge1; break;
                                    case 2: edgeIndx = component.ar_VertexEdgeInfos[i].edge2; break;
                                    case 3: edgeIndx = component.ar_VertexEdgeInfos[i].edge3; break;
                                    case 4: edgeIndx = component.ar_VertexEdgeInfos[i].edge4; break;
                                    case 5: edgeIndx = component.ar_VertexEdgeInfos[i].edge5; break;
                                    case 6: edgeIndx = component.ar_VertexEdgeInfos[i].edge6; break;
                                    case 7: edgeIndx = component.ar_VertexEdgeInfos[i].edge7; break;
                                    default: edgeIndx = component.ar_VertexEdgeInfos[i].edgesExtended[eIndx - 8]; break;
                                }

                                compMaxCrVal = Math.Max(compMaxCrVal, component.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight);
                            }
                            compNumEdges = component.ar_VertexEdgeInfos[i].numEdges;
                            // Closed vertex: no incident edge is open.
                            if (!compHasOpenEdges)
                            {
                                bool s2ECrEdge = compNumCreaseEdges == 2 && s2ECrease;
                                // Here numEffectedEdges is the vertex valence. Entries past the
                                // fourth go in a fresh extended array of length valence - 4. A
                                // valence of 4 or less leaves the existing extended array as it
                                // was.
                                component_vertexSubdivisionInfosSmoothAdjVertexs[i].numEffectedEdges = compNumEdges;
                                if (compNumEdges > 4)
                                {
                                    component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended = new Component.SubdivisionInfosSmoothAdjVertex[compNumEdges - 4];
                                }

                                // The smoothing weight depends on valence and, at valence 3 and at
                                // valences above 4, on compMaxCrVal.
                                const float vram = 0.28f;
                                const float hora = 1.12f;
                                float adjSmoothValue = vram;

                                // Both settings of even spacing select identical formulas below.
                                if (evenEdgeSpacingOnCreaseSubdivision)
                                {
                                    if (compNumEdges == 2)
                                    {
                                        adjSmoothValue = vram;
                                    }
                                    else if (compNumEdges == 3)
                                    {
                                        // Valence 3 blends 0.28 and 4 × 1.12 / 9 ≈ 0.498 by the
                                        // largest incident weight. A maximum of 0 gives 0.498, 0.5
                                        // gives about 0.389, and 1 gives 0.28.
                                        adjSmoothValue = (vram) * compMaxCrVal + (1.0f - compMaxCrVal) * (4.0f * hora / (compNumEdges * compNumEdges));
                                    }
                                    else if (compNumEdges == 4)
                                    {
                                        // Valence 4 gives 4 × 1.12 / 16 = 0.28, the same as
                                        // valence 2, whatever the crease weights are.
                                        adjSmoothValue = 4.0f * hora / (compNumEdges * compNumEdges);
                                    }
                                    else
                                    {
                                        // Higher valences use the same blend with 4 × 1.12 / n².
                                        // At valence 5 that term is 0.1792, so a maximum of 0
                                        // gives 0.179 and 0.5 gives about 0.230. The integer n × n
                                        // is promoted to float by the float numerator.
                                        adjSmoothValue = (vram) * compMaxCrVal + (1.0f - compMaxCrVal) * (4.0f * hora / (compNumEdges * compNumEdges));
                                    }
                                }
                                else
                                {
                                    if (compNumEdges == 2)
                                    {
                                        adjSmoothValue = vram;
                                    }
                                    else if (compNumEdges == 3)
                                    {
                                        adjSmoothValue = (vram) * compMaxCrVal + (1.0f - compMaxCrVal) * (4.0f * hora / (compNumEdges * compNumEdges));
                                    }
                                    else if (compNumEdges == 4)
                                    {
                                        adjSmoothValue = 4.0f * hora / (compNumEdges * compNumEdges);
                                    }
                                    else
                                    {
                                        adjSmoothValue = (vram) * compMaxCrVal + (1.0f - compMaxCrVal) * (4.0f * hora / (compNumEdges * compNumEdges));
                                    }
                                }

                                // Builds one entry per incident edge, in the vertex's edge order.
                                for (int eIndx = 0; eIndx < component.ar_VertexEdgeInfos[i].numEdges; eIndx++)
                                {
                                    int edgeIndx;

                                    switch (eIndx)
                                    {
                                        case 0: edgeIndx = component.ar_VertexEdgeInfos[i].edge0; break;
                                        case 1: edgeIndx = component.ar_VertexEdgeInfos[i].edge1; break;
                                        case 2: edgeIndx = component.ar_VertexEdgeInfos[i].edge2; break;
                                        case 3: edgeIndx = component.ar_VertexEdgeInfos[i].edge3; break;
                                        case 4: edgeIndx = component.ar_VertexEdgeInfos[i].edge4; break;
                                        case 5: edgeIndx = component.ar_VertexEdgeInfos[i].edge5; break;
                                        case 6: edgeIndx = component.ar_VertexEdgeInfos[i].edge6; break;
                                        case 7: edgeIndx = component.ar_VertexEdgeInfos[i].edge7; break;
                                        default: edgeIndx = component.ar_VertexEdgeInfos[i].edgesExtended[eIndx - 8]; break;
                                    }

                                    // otherIndx is whichever end of the edge is not this vertex.
                                    int otherIndx = component.ar_EdgeGeometryInfos[edgeIndx].vertA != i ? component.ar_EdgeGeometryInfos[edgeIndx].vertA : component.ar_EdgeGeometryInfos[edgeIndx].vertB;

                                    // The modifier stays 1 when the vertex has no crease edge.
                                    float modifierValue = 1.0f;

                                    if (compNumCreaseEdges > 0)
                                    {
                                        bool useMultiPolyAvg = false;
                                        float accumOSDir = 0.0f;

                                        // Valence 3 with at least two crease edges uses the max,
                                        // min and middle scheme. Valence 3 with a single crease
                                        // edge leaves useMultiPolyAvg false, so the modifier
                                        // becomes 1.
                                        if (compNumEdges == 3)
                                        {
                                            if (compNumCreaseEdges > 1)
                                            {
                                                float maxV = float.MinValue;
                                                float minV = float.MaxValue;

                                                int maxIndx = -1;
                                                int minIndx = -1;

                                                // Finds the largest and smallest weight among the
                                                // three edges. The strict comparisons keep the
                                                // earliest edge when weights tie.
                                                for (int cIndx = 0; cIndx < 3; cIndx++)
                                                {
                                                    int subIndx;
                                                    switch (cIndx)
                                                    {
                                                        case 0: subIndx = component.ar_VertexEdgeInfos[i].edge0; break;
                                                        case 1: subIndx = component.ar_VertexEdgeInfos[i].edge1; break;
                                                        default: subIndx = component.ar_VertexEdgeInfos[i].edge2; break;
                                                    }

                                                    if (maxV < component.ar_EdgeSubdCreaseValues[subIndx].creaseWeight)
                                                    {
                                                        maxV = component.ar_EdgeSubdCreaseValues[subIndx].creaseWeight; maxIndx = subIndx;
                                                    }
                                                    if (minV > component.ar_EdgeSubdCreaseValues[subIndx].creaseWeight)
                                                    {
                                                        minV = component.ar_EdgeSubdCreaseValues[subIndx].creaseWeight; minIndx = subIndx;
                                                    }
                                                }

                                                if (maxIndx != -1 && minIndx != -1)
                                                {
                                                    float modifyWeight;

                                                    {
                                                        int minimumIndx;

                                                        // The maximum and minimum land on the same edge only
                                                        // when all three weights are equal. In that case
                                                        // edge0, edge1 and edge2 are taken as the maximum,
                                                        // middle and minimum.
                                                        if (maxIndx == minIndx)
                                                        {
                                                            maxV = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge0].creaseWeight;
                                                            maxIndx = component.ar_VertexEdgeInfos[i].edge0;

                                                            modifyWeight = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge1].creaseWeight;
                                                            minimumIndx = component.ar_VertexEdgeInfos[i].edge1;

                                                            minV = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge2].creaseWeight;
                                                            minIndx = component.ar_VertexEdgeInfos[i].edge2;
                                                        }
                                                        else if (component.ar_VertexEdgeInfos[i].edge0 != maxIndx && component.ar_VertexEdgeInfos[i].edge0 != minIndx)
                                                        {
                                                            modifyWeight = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge0].creaseWeight;
                                                            minimumIndx = component.ar_VertexEdgeInfos[i].edge0;
                                                        }
                                                        else if (component.ar_VertexEdgeInfos[i].edge1 != maxIndx && component.ar_VertexEdgeInfos[i].edge1 != minIndx)
                                                        {
                                                            modifyWeight = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge1].creaseWeight;
                                                            minimumIndx = component.ar_VertexEdgeInfos[i].edge1;
                                                        }
                                                        else
                                                        {
                                                            modifyWeight = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge2].creaseWeight;
                                                            minimumIndx = component.ar_VertexEdgeInfos[i].edge2;
                                                        }

                                                        float a, o;
                                                        float o2;
                                                        int oI;
                                                        int o2I;

                                                        // a is whichever extreme lies closer to the middle
                                                        // weight, with ties going to the minimum. o is the
                                                        // other extreme, and oI is the edge holding a.
                                                        if (Math.Abs(modifyWeight - maxV) < Math.Abs(modifyWeight - minV))
                                                        {
                                                            a = maxV;
                                                            o = minV;
                                                            oI = maxIndx;
                                                        }
                                                        else
                                                        {
                                                            a = minV;
                                                            o = maxV;
                                                            oI = minIndx;
                                                        }
                                                        o2 = modifyWeight;
                                                        o2I = minimumIndx;

                                                        // The edge holding a and the middle edge both get
                                                        // the far extreme o. Example: weights 0.2, 0.5 and
                                                        // 0.9 give a = 0.2 and o = 0.9, so the first two
                                                        // edges get 0.9. The 0.9 edge takes the later branch
                                                        // and gets min(0.2, 0.5) = 0.2.
                                                        if (edgeIndx == oI || edgeIndx == o2I)
                                                        {
                                                            modifyWeight = o;
                                                        }
                                                        else
                                                        {
                                                            float o2w = o2;

                                                            // For the far extreme itself: when it is the minimum
                                                            // edge it takes the larger of a and the middle
                                                            // weight, and when it is the maximum edge it takes
                                                            // the smaller.
                                                            if (edgeIndx == minIndx)
                                                            {
                                                                modifyWeight = Math.Max(a, o2w);
                                                            }
                                                            else if (edgeIndx == maxIndx)
                                                            {
                                                                modifyWeight = Math.Min(a, o2w);
                                                            }
                                                            else
                                                            {
                                                                modifyWeight = o;
                                                            }
                                                        }

                                                        // Marks that a crease-derived weight was chosen, so
                                                        // the modifier is not reset to 1 below.
                                                        useMultiPolyAvg = true;

                                                        // With even spacing, the weight is raised to the
                                                        // power 1.05: 0.5 becomes about 0.483 and 0.9 about
                                                        // 0.895.
                                                        if (evenEdgeSpacingOnCreaseSubdivision)
                                                        {
                                                            modifyWeight = (float)Math.Pow(modifyWeight, 1.05f);
                                                        }

                                                        // ComputeSubdivisionModifierValue_New turns the
                                                        // chosen weight into this neighbour's modifier; it
                                                        // also takes the current and final levels.
                                                        modifierValue = ComputeSubdivisionModifierValue_New(modifyWeight, subdivisionLevel, finalSubLevel);

                                                        // Radius branch: mod is 1 up to a weight of 0.9 and
                                                        // then falls linearly, since it is divided by about
                                                        // 0.1, reaching 0 at a weight of 1. Example: a
                                                        // weight of 0.6 with subdivPos 1/3 gives 1.75 ×
                                                        // (1/3) × 0.6 = 0.35.
                                                        if ((radiusEnabled) && (finalSubLevel > 1))
                                                        {
                                                            float mod = 1.0f;

                                                            if (modifyWeight > 0.9f)
                                                            {
                                                                mod *= 1.0f - (modifyWeight - 0.9f) / 0.100000024f;
                                                            }

                                                            accumOSDir = mod * 1.75f * subdivPos * modifyWeight;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Other valences: weightA takes the first qualifying
                                            // neighbour and weightB the last. A value of -1 marks
                                            // that none was found, since real weights are not
                                            // negative.
                                            float weightA = -1.0f;
                                            float weightB = -1.0f;

                                            for (int edgeIndxN = 0; edgeIndxN < component.ar_VertexEdgeInfos[i].numEdges; edgeIndxN++)
                                            {
                                                int edgeIndxA;

                                                switch (edgeIndxN)
                                                {
                                                    case 0: edgeIndxA = component.ar_VertexEdgeInfos[i].edge0; break;
                                                    case 1: edgeIndxA = component.ar_VertexEdgeInfos[i].edge1; break;
                                                    case 2: edgeIndxA = component.ar_VertexEdgeInfos[i].edge2; break;
                                                    case 3: edgeIndxA = component.ar_VertexEdgeInfos[i].edge3; break;
                                                    case 4: edgeIndxA = component.ar_VertexEdgeInfos[i].edge4; break;
                                                    case 5: edgeIndxA = component.ar_VertexEdgeInfos[i].edge5; break;
                                                    case 6: edgeIndxA = component.ar_VertexEdgeInfos[i].edge6; break;
                                                    case 7: edgeIndxA = component.ar_VertexEdgeInfos[i].edge7; break;
                                                    default: edgeIndxA = component.ar_VertexEdgeInfos[i].edgesExtended[edgeIndxN - 8]; break;
                                                }

                                                if (edgeIndxA != edgeIndx)
                                                {
                                                    // A neighbour qualifies when it is creased. If the
                                                    // current edge is creased too, the neighbour must
                                                    // also share a polygon with it. An uncreased current
                                                    // edge accepts any creased neighbour.
                                                    if (component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight != 0.0f || compNumEdges == 3)
                                                    {
                                                        if (component.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight == 0.0f ||
                                                            ((component.ar_EdgeGeometryInfos[edgeIndxA].polyA != -1) &&
                                                            ((component.ar_EdgeGeometryInfos[edgeIndxA].polyA == component.ar_EdgeGeometryInfos[edgeIndx].polyA) ||
                                                            (component.ar_EdgeGeometryInfos[edgeIndxA].polyA == component.ar_EdgeGeometryInfos[edgeIndx].polyB)) ||
                                                            (component.ar_EdgeGeometryInfos[edgeIndxA].polyB != -1) &&
                                                            ((component.ar_EdgeGeometryInfos[edgeIndxA].polyB == component.ar_EdgeGeometryInfos[edgeIndx].polyA) ||
                                                            (component.ar_EdgeGeometryInfos[edgeIndxA].polyB == component.ar_EdgeGeometryInfos[edgeIndx].polyB))))
                                                        {
                                                            // The first match fills weightA, and every later
                                                            // match overwrites weightB, so the result averages
                                                            // the first and last matches.
                                                            if (weightA < 0)
                                                            {
                                                                weightA = component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight;
                                                            }
                                                            else
                                                            {
                                                                weightB = component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // A weightA above -1 means at least one neighbour
                                            // matched.
                                            if (weightA > -1)
                                            {
                                                useMultiPolyAvg = true;

                                                float modifyWeight = weightA;

                                                if (weightB > -1)
                                                {
                                                    // With two matches the weight is their mean: 0.4 and
                                                    // 0.8 give 0.6. This path applies no 1.05 power.
                                                    modifyWeight = 0.5f * (weightA + weightB);
                                                }

                                                modifierValue = ComputeSubdivisionModifierValue_New(modifyWeight, subdivisionLevel, finalSubLevel);
                                            }
                                        }

                                        // With no usable neighbour the modifier falls back to 1.
                                        if (!useMultiPolyAvg)
                                        {
                                            modifierValue = 1.0f;

                                        }

                                        if (radiusEnabled)
                                        {
                                            modifierValue += accumOSDir;
                                        }
                                    }

                                    // Slots 0 to 3 go in four fixed fields and later slots in the
                                    // extended array at eIndx - 4, which is why that array has
                                    // valence - 4 entries.
                                    switch (eIndx)
                                    {
                                        case 0: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex0.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex0.adjVertexModifier = modifierValue; break;
                                        case 1: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex1.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex1.adjVertexModifier = modifierValue; break;
                                        case 2: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex2.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex2.adjVertexModifier = modifierValue; break;
                                        case 3: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex3.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex3.adjVertexModifier = modifierValue; break;
                                        default: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended[eIndx - 4].adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended[eIndx - 4].adjVertexModifier = modifierValue; break;
                                    }
                                }

                                // Stores the vertex's smoothing weight.
                                component_vertexSubdivisionInfosAdjSmoothWeight[i] = adjSmoothValue;
                            }
                            else
                            {
                                // Vertex on an open edge: counts how many incident edges are open.
                                int numOpenEdges = 0;
                                for (int eIndx = 0; eIndx < component.ar_VertexEdgeInfos[i].numEdges; eIndx++)
                                {
                                    int edgeIndx;

                                    switch (eIndx)
                                    {
                                        case 0: edgeIndx = component.ar_VertexEdgeInfos[i].edge0; break;
                                        case 1: edgeIndx = component.ar_VertexEdgeInfos[i].edge1; break;
                                        case 2: edgeIndx = component.ar_VertexEdgeInfos[i].edge2; break;
                                        case 3: edgeIndx = component.ar_VertexEdgeInfos[i].edge3; break;
                                        case 4: edgeIndx = component.ar_VertexEdgeInfos[i].edge4; break;
                                        case 5: edgeIndx = component.ar_VertexEdgeInfos[i].edge5; break;
                                        case 6: edgeIndx = component.ar_VertexEdgeInfos[i].edge6; break;
                                        case 7: edgeIndx = component.ar_VertexEdgeInfos[i].edge7; break;
                                        default: edgeIndx = component.ar_VertexEdgeInfos[i].edgesExtended[eIndx - 8]; break;
                                    }

                                    if (component.ar_EdgeGeometryInfos[edgeIndx].polyA < 0 || component.ar_EdgeGeometryInfos[edgeIndx].polyB < 0)
                                    {
                                        numOpenEdges += 1;
                                    }
                                }
                                // The default weight is 0.28. A two-edge vertex marked
                                // isSubdHardCorner gets 0 when NoSubdCornerSmooth is set.
                                float adjSmoothValue;
                                adjSmoothValue = 0.28f;
                                if (component.ar_VertexEdgeInfos[i].numEdges == 2 && NoSubdCornerSmooth)
                                {
                                    if (component.ar_VertexGeometryInfos[i].isSubdHardCorner)
                                        adjSmoothValue *= 0.0f;
                                }
                                // Only open edges become entries, so numEffectedEdges is the
                                // open-edge count and the extended array holds any open edges past
                                // the fourth.
                                component_vertexSubdivisionInfosSmoothAdjVertexs[i].numEffectedEdges = numOpenEdges;
                                if (numOpenEdges > 4)
                                {
                                    component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended = new Component.SubdivisionInfosSmoothAdjVertex[numOpenEdges - 4];
                                }

                                Vector3 tempV = Vector3.Zero;
                                // r numbers the open edges in the order found. Example: incident
                                // edges that are interior, open and open fill slots 0 and 1 from
                                // the second and third edges.
                                int r = -1;
                                for (int eIndx = 0; eIndx < component.ar_VertexEdgeInfos[i].numEdges; eIndx++)
                                {
                                    int edgeIndx;

                                    switch (eIndx)
                                    {
                                        case 0: edgeIndx = component.ar_VertexEdgeInfos[i].edge0; break;
                                        case 1: edgeIndx = component.ar_VertexEdgeInfos[i].edge1; break;
                                        case 2: edgeIndx = component.ar_VertexEdgeInfos[i].edge2; break;
                                        case 3: edgeIndx = component.ar_VertexEdgeInfos[i].edge3; break;
                                        case 4: edgeIndx = component.ar_VertexEdgeInfos[i].edge4; break;
                                        case 5: edgeIndx = component.ar_VertexEdgeInfos[i].edge5; break;
                                        case 6: edgeIndx = component.ar_VertexEdgeInfos[i].edge6; break;
                                        case 7: edgeIndx = component.ar_VertexEdgeInfos[i].edge7; break;
                                        default: edgeIndx = component.ar_VertexEdgeInfos[i].edgesExtended[eIndx - 8]; break;
                                    }

                                    if (component.ar_EdgeGeometryInfos[edgeIndx].polyA < 0 || component.ar_EdgeGeometryInfos[edgeIndx].polyB < 0)
                                    {
                                        r += 1;
                                        int otherIndx = component.ar_EdgeGeometryInfos[edgeIndx].vertA != i ? component.ar_EdgeGeometryInfos[edgeIndx].vertA : component.ar_EdgeGeometryInfos[edgeIndx].vertB;

                                        // sum is the largest crease weight among the vertex's
                                        // interior edges, those with polygons on both sides. It is
                                        // the same for every open edge of this vertex.
                                        float sum = 0.0f;

                                        for (int edgeIndxN = 0; edgeIndxN < component.ar_VertexEdgeInfos[i].numEdges; edgeIndxN++)
                                        {
                                            int edgeIndxA;

                                            switch (edgeIndxN)
                                            {
                                                case 0: edgeIndxA = component.ar_VertexEdgeInfos[i].edge0; break;
                                                case 1: edgeIndxA = component.ar_VertexEdgeInfos[i].edge1; break;
                                                case 2: edgeIndxA = component.ar_VertexEdgeInfos[i].edge2; break;
                                                case 3: edgeIndxA = component.ar_VertexEdgeInfos[i].edge3; break;
                                                case 4: edgeIndxA = component.ar_VertexEdgeInfos[i].edge4; break;
                                                case 5: edgeIndxA = component.ar_VertexEdgeInfos[i].edge5; break;
                                                case 6: edgeIndxA = component.ar_VertexEdgeInfos[i].edge6; break;
                                                case 7: edgeIndxA = component.ar_VertexEdgeInfos[i].edge7; break;
                                                default: edgeIndxA = component.ar_VertexEdgeInfos[i].edgesExtended[edgeIndxN - 8]; break;
                                            }

                                            if (component.ar_EdgeGeometryInfos[edgeIndxA].polyA > -1 && component.ar_EdgeGeometryInfos[edgeIndxA].polyB > -1)
                                            {
                                                sum = Math.Max(component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight, sum);
                                            }
                                        }

                                        float accumOpenSurface = 1.0f;

                                        float accumOSDir = 0.0f;

                                        // A crease-derived modifier is considered only when the
                                        // vertex has at least one crease edge.
                                        if (compNumCreaseEdges > 0)
                                        {
                                            bool hasOSmoothValue = false;

                                            float w0i = -1.0f;

                                            for (int edgeIndxN = 0; edgeIndxN < component.ar_VertexEdgeInfos[i].numEdges; edgeIndxN++)
                                            {
                                                int edgeIndxA;

                                                switch (edgeIndxN)
                                                {
                                                    case 0: edgeIndxA = component.ar_VertexEdgeInfos[i].edge0; break;
                                                    case 1: edgeIndxA = component.ar_VertexEdgeInfos[i].edge1; break;
                                                    case 2: edgeIndxA = component.ar_VertexEdgeInfos[i].edge2; break;
                                                    case 3: edgeIndxA = component.ar_VertexEdgeInfos[i].edge3; break;
                                                    case 4: edgeIndxA = component.ar_VertexEdgeInfos[i].edge4; break;
                                                    case 5: edgeIndxA = component.ar_VertexEdgeInfos[i].edge5; break;
                                                    case 6: edgeIndxA = component.ar_VertexEdgeInfos[i].edge6; break;
                                                    case 7: edgeIndxA = component.ar_VertexEdgeInfos[i].edge7; break;
                                                    default: edgeIndxA = component.ar_VertexEdgeInfos[i].edgesExtended[edgeIndxN - 8]; break;
                                                }

                                                if (edgeIndxA != edgeIndx)
                                                {
                                                    // Uses the same neighbour filter as the closed case,
                                                    // except that at a three-edge vertex uncreased
                                                    // neighbours also pass.
                                                    if (component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight != 0.0f || component.ar_VertexEdgeInfos[i].numEdges == 3)
                                                    {
                                                        if (
                                                            component.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight == 0.0f ||
                                                            ((component.ar_EdgeGeometryInfos[edgeIndxA].polyA != -1) &&
                                                            ((component.ar_EdgeGeometryInfos[edgeIndxA].polyA == component.ar_EdgeGeometryInfos[edgeIndx].polyA) ||
                                                            (component.ar_EdgeGeometryInfos[edgeIndxA].polyA == component.ar_EdgeGeometryInfos[edgeIndx].polyB)) ||
                                                            (component.ar_EdgeGeometryInfos[edgeIndxA].polyB != -1) &&
                                                            ((component.ar_EdgeGeometryInfos[edgeIndxA].polyB == component.ar_EdgeGeometryInfos[edgeIndx].polyA) ||
                                                            (component.ar_EdgeGeometryInfos[edgeIndxA].polyB == component.ar_EdgeGeometryInfos[edgeIndx].polyB)))
                                                           )
                                                        {
                                                            // w0i tracks the largest 1 - weight seen so far. It
                                                            // starts at -1, so the first qualifying neighbour
                                                            // always passes, and each lighter neighbour after
                                                            // that passes again.
                                                            if (w0i < (1.0f - component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight))
                                                            {
                                                                w0i = 1.0f - component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight;
                                                                float spQ = component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight;
                                                                // spQ is replaced by sum straight away, so the
                                                                // matched neighbour only decides whether a modifier
                                                                // is computed. Each recomputation then gives the
                                                                // same value.
                                                                spQ = sum;
                                                                hasOSmoothValue = true;
                                                                if (evenEdgeSpacingOnCreaseSubdivision)
                                                                {
                                                                    spQ = (float)Math.Pow(spQ, 1.05f);
                                                                }
                                                                // Example: an interior weight of 0.5 with even
                                                                // spacing passes about 0.483 to
                                                                // ComputeSubdivisionModifierValue_New.
                                                                accumOpenSurface = ComputeSubdivisionModifierValue_New(spQ, subdivisionLevel, finalSubLevel);

                                                                if ((radiusEnabled) && (finalSubLevel > 1))
                                                                {
                                                                    float mod = 1.0f;

                                                                    if (spQ > 0.9f)
                                                                    {
                                                                        mod *= 1.0f - (spQ - 0.9f) / 0.100000024f;
                                                                    }

                                                                    accumOSDir = mod * 1.75f * subdivPos * spQ;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // With no qualifying neighbour the modifier stays 1.
                                            if (!hasOSmoothValue)
                                            {
                                                accumOpenSurface = 1.0f;
                                            }

                                            if (radiusEnabled)
                                            {
                                                accumOpenSurface += accumOSDir;
                                            }
                                        }

                                        // Stores the entry in slot r, counting only open edges.
                                        switch (r)
                                        {
                                            case 0: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex0.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex0.adjVertexModifier = accumOpenSurface; break;
                                            case 1: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex1.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex1.adjVertexModifier = accumOpenSurface; break;
                                            case 2: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex2.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex2.adjVertexModifier = accumOpenSurface; break;
                                            case 3: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex3.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex3.adjVertexModifier = accumOpenSurface; break;
                                            default: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended[r - 4].adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended[r - 4].adjVertexModifier = accumOpenSurface; break;
                                        }
                                    }
                                }

                                // Stores the vertex's smoothing weight, 0.28 or 0 for a hard
                                // corner.
                                component_vertexSubdivisionInfosAdjSmoothWeight[i] = adjSmoothValue;
                            }
                            #endregion
                        }
                    }
                }
                else
                {
                    // Parallel copy of the smoothing pass. Unlike the serial loop it has no
                    // update-flag test, so every vertex is recomputed. Each vertex writes only its
                    // own entries and weight.
                    Parallel.ForEach(Partitioner.Create(0, component.totalNumVertexs), (Action<Tuple<int, int>>)(vert =>
                    {
                        for (int i = vert.Item1; i < vert.Item2; i++)
                        {
                            #region SubdAdjVertCalc
                            // Reads the count, mean weight and open-edge flag stored by the
                            // summary pass.
                            int compNumCreaseEdges = component_vertexSubdivisionInfosNumberCreaseEdges[i];
                            float compCreaseWeight = component_vertexSubdivisionInfosCreaseWeight[i];
                            bool compHasOpenEdges = component_vertexSubdivisionInfosHasOpenEdges[i];
                            float compMaxCrVal = 0.0f;
                            int compNumEdges;
                            // Finds the largest incident crease weight for the valence blend.
                            for (int eIndx = 0; eIndx < component.ar_VertexEdgeInfos[i].numEdges; eIndx++)
                            {
                                int edgeIndx;

                                switch (eIndx)
                                {
                                    case 0: edgeIndx = component.ar_VertexEdgeInfos[i].edge0; break;
                                    case 1: edgeIndx = component.ar_VertexEdgeInfos[i].edge1; break;
                                    case 2: edgeIndx = component.ar_VertexEdgeInfos[i].edge2; break;
                                    case 3: edgeIndx = component.ar_VertexEdgeInfos[i].edge3; break;
                                    case 4: edgeIndx = component.ar_VertexEdgeInfos[i].edge4; break;
                                    case 5: edgeIndx = component.ar_VertexEdgeInfos[i].edge5; break;
                                    case 6: edgeIndx = component.ar_VertexEdgeInfos[i].edge6; break;
                                    case 7: edgeIndx = component.ar_VertexEdgeInfos[i].edge7; break;
                                    default: edgeIndx = component.ar_VertexEdgeInfos[i].edgesExtended[eIndx - 8]; break;
                                }

                                compMaxCrVal = Math.Max(compMaxCrVal, component.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight);
                            }
                            compNumEdges = component.ar_VertexEdgeInfos[i].numEdges;
                            // Closed vertex: lists all incident neighbours.
                            if (!compHasOpenEdges)
                            {
                                bool s2ECrEdge = compNumCreaseEdges == 2 && s2ECrease;
                                // Sets the entry count to the valence, allocating a fresh extended
                                // array past four entries.
                                component_vertexSubdivisionInfosSmoothAdjVertexs[i].numEffectedEdges = compNumEdges;
                                if (compNumEdges > 4)
                                {
                                    component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended = new Component.SubdivisionInfosSmoothAdjVertex[compNumEdges - 4];
                                }

                                // Sets the same valence-based weights as the serial pass. Example:
                                // at valence 6 with no crease, 4 × 1.12 / 36 ≈ 0.124.
                                const float vram = 0.28f;
                                const float hora = 1.12f;
                                float adjSmoothValue = vram;

                                if (evenEdgeSpacingOnCreaseSubdivision)
                                {
                                    if (compNumEdges == 2)
                                    {
                                        adjSmoothValue = vram;
                                    }
                                    else if (compNumEdges == 3)
                                    {
                                        adjSmoothValue = (vram) * compMaxCrVal + (1.0f - compMaxCrVal) * (4.0f * hora / (compNumEdges * compNumEdges));
                                    }
                                    else if (compNumEdges == 4)
                                    {
                                        adjSmoothValue = 4.0f * hora / (compNumEdges * compNumEdges);
                                    }
                                    else
                                    {
                                        adjSmoothValue = (vram) * compMaxCrVal + (1.0f - compMaxCrVal) * (4.0f * hora / (compNumEdges * compNumEdges));
                                    }
                                }
                                else
                                {
                                    if (compNumEdges == 2)
                                    {
                                        adjSmoothValue = vram;
                                    }
                                    else if (compNumEdges == 3)
                                    {
                                        adjSmoothValue = (vram) * compMaxCrVal + (1.0f - compMaxCrVal) * (4.0f * hora / (compNumEdges * compNumEdges));
                                    }
                                    else if (compNumEdges == 4)
                                    {
                                        adjSmoothValue = 4.0f * hora / (compNumEdges * compNumEdges);
                                    }
                                    else
                                    {
                                        adjSmoothValue = (vram) * compMaxCrVal + (1.0f - compMaxCrVal) * (4.0f * hora / (compNumEdges * compNumEdges));
                                    }
                                }

                                // Builds one entry per incident edge.
                                for (int eIndx = 0; eIndx < component.ar_VertexEdgeInfos[i].numEdges; eIndx++)
                                {
                                    int edgeIndx;

                                    switch (eIndx)
                                    {
                                        case 0: edgeIndx = component.ar_VertexEdgeInfos[i].edge0; break;
                                        case 1: edgeIndx = component.ar_VertexEdgeInfos[i].edge1; break;
                                        case 2: edgeIndx = component.ar_VertexEdgeInfos[i].edge2; break;
                                        case 3: edgeIndx = component.ar_VertexEdgeInfos[i].edge3; break;
                                        case 4: edgeIndx = component.ar_VertexEdgeInfos[i].edge4; break;
                                        case 5: edgeIndx = component.ar_VertexEdgeInfos[i].edge5; break;
                                        case 6: edgeIndx = component.ar_VertexEdgeInfos[i].edge6; break;
                                        case 7: edgeIndx = component.ar_VertexEdgeInfos[i].edge7; break;
                                        default: edgeIndx = component.ar_VertexEdgeInfos[i].edgesExtended[eIndx - 8]; break;
                                    }

                                    // The neighbour is the edge's other end.
                                    int otherIndx = component.ar_EdgeGeometryInfos[edgeIndx].vertA != i ? component.ar_EdgeGeometryInfos[edgeIndx].vertA : component.ar_EdgeGeometryInfos[edgeIndx].vertB;

                                    float modifierValue = 1.0f;

                                    // A crease-derived modifier applies only when the vertex has
                                    // crease edges.
                                    if (compNumCreaseEdges > 0)
                                    {
                                        bool useMultiPolyAvg = false;
                                        float accumOSDir = 0.0f;

                                        // Valence 3 with two or more crease edges uses the
                                        // extreme-and-middle scheme.
                                        if (compNumEdges == 3)
                                        {
                                            if (compNumCreaseEdges > 1)
                                            {
                                                float maxV = float.MinValue;
                                                float minV = float.MaxValue;

                                                int maxIndx = -1;
                                                int minIndx = -1;

                                                // Finds the maximum and minimum, keeping the first
                                                // edge on ties.
                                                for (int cIndx = 0; cIndx < 3; cIndx++)
                                                {
                                                    int subIndx;
                                                    switch (cIndx)
                                                    {
                                                        case 0: subIndx = component.ar_VertexEdgeInfos[i].edge0; break;
                                                        case 1: subIndx = component.ar_VertexEdgeInfos[i].edge1; break;
                                                        default: subIndx = component.ar_VertexEdgeInfos[i].edge2; break;
                                                    }

                                                    if (maxV < component.ar_EdgeSubdCreaseValues[subIndx].creaseWeight)
                                                    {
                                                        maxV = component.ar_EdgeSubdCreaseValues[subIndx].creaseWeight; maxIndx = subIndx;
                                                    }
                                                    if (minV > component.ar_EdgeSubdCreaseValues[subIndx].creaseWeight)
                                                    {
                                                        minV = component.ar_EdgeSubdCreaseValues[subIndx].creaseWeight; minIndx = subIndx;
                                                    }
                                                }

                                                if (maxIndx != -1 && minIndx != -1)
                                                {
                                                    float modifyWeight;

                                                    {
                                                        int minimumIndx;

                                                        // Equal weights on all three edges are split as
                                                        // edge0, edge1 and edge2.
                                                        if (maxIndx == minIndx)
                                                        {
                                                            maxV = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge0].creaseWeight;
                                                            maxIndx = component.ar_VertexEdgeInfos[i].edge0;

                                                            modifyWeight = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge1].creaseWeight;
                                                            minimumIndx = component.ar_VertexEdgeInfos[i].edge1;

                                                            minV = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge2].creaseWeight;
                                                            minIndx = component.ar_VertexEdgeInfos[i].edge2;
                                                        }
                                                        else if (component.ar_VertexEdgeInfos[i].edge0 != maxIndx && component.ar_VertexEdgeInfos[i].edge0 != minIndx)
                                                        {
                                                            modifyWeight = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge0].creaseWeight;
                                                            minimumIndx = component.ar_VertexEdgeInfos[i].edge0;
                                                        }
                                                        else if (component.ar_VertexEdgeInfos[i].edge1 != maxIndx && component.ar_VertexEdgeInfos[i].edge1 != minIndx)
                                                        {
                                                            modifyWeight = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge1].creaseWeight;
                                                            minimumIndx = component.ar_VertexEdgeInfos[i].edge1;
                                                        }
                                                        else
                                                        {
                                                            modifyWeight = component.ar_EdgeSubdCreaseValues[component.ar_VertexEdgeInfos[i].edge2].creaseWeight;
                                                            minimumIndx = component.ar_VertexEdgeInfos[i].edge2;
                                                        }

                                                        float a, o;
                                                        float o2;
                                                        int oI;
                                                        int o2I;

                                                        // Picks the extreme closest to the middle weight.
                                                        // Example: weights 0.2, 0.8 and 0.9 give a = 0.9 and
                                                        // o = 0.2.
                                                        if (Math.Abs(modifyWeight - maxV) < Math.Abs(modifyWeight - minV))
                                                        {
                                                            a = maxV;
                                                            o = minV;
                                                            oI = maxIndx;
                                                        }
                                                        else
                                                        {
                                                            a = minV;
                                                            o = maxV;
                                                            oI = minIndx;
                                                        }
                                                        o2 = modifyWeight;
                                                        o2I = minimumIndx;

                                                        // Continuing that example, the 0.9 and 0.8 edges get
                                                        // 0.2, and the 0.2 edge gets max(0.9, 0.8) = 0.9.
                                                        if (edgeIndx == oI || edgeIndx == o2I)
                                                        {
                                                            modifyWeight = o;
                                                        }
                                                        else
                                                        {
                                                            float o2w = o2;

                                                            if (edgeIndx == minIndx)
                                                            {
                                                                modifyWeight = Math.Max(a, o2w);
                                                            }
                                                            else if (edgeIndx == maxIndx)
                                                            {
                                                                modifyWeight = Math.Min(a, o2w);
                                                            }
                                                            else
                                                            {
                                                                modifyWeight = o;
                                                            }
                                                        }

                                                        useMultiPolyAvg = true;

                                                        // With even spacing, applies the 1.05 power before
                                                        // the weight becomes a modifier.
                                                        if (evenEdgeSpacingOnCreaseSubdivision)
                                                        {
                                                            modifyWeight = (float)Math.Pow(modifyWeight, 1.05f);
                                                        }

                                                        // Converts the weight into the modifier through the
                                                        // shared level-based function.
                                                        modifierValue = ComputeSubdivisionModifierValue_New(modifyWeight, subdivisionLevel, finalSubLevel);

                                                        // The radius term runs only when radiusEnabled is
                                                        // true.
                                                        if ((radiusEnabled) && (finalSubLevel > 1))
                                                        {
                                                            float mod = 1.0f;

                                                            if (modifyWeight > 0.9f)
                                                            {
                                                                mod *= 1.0f - (modifyWeight - 0.9f) / 0.100000024f;
                                                            }

                                                            accumOSDir = mod * 1.75f * subdivPos * modifyWeight;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Other valences record the first and last qualifying
                                            // neighbour weights.
                                            float weightA = -1.0f;
                                            float weightB = -1.0f;

                                            for (int edgeIndxN = 0; edgeIndxN < component.ar_VertexEdgeInfos[i].numEdges; edgeIndxN++)
                                            {
                                                int edgeIndxA;

                                                switch (edgeIndxN)
                                                {
                                                    case 0: edgeIndxA = component.ar_VertexEdgeInfos[i].edge0; break;
                                                    case 1: edgeIndxA = component.ar_VertexEdgeInfos[i].edge1; break;
                                                    case 2: edgeIndxA = component.ar_VertexEdgeInfos[i].edge2; break;
                                                    case 3: edgeIndxA = component.ar_VertexEdgeInfos[i].edge3; break;
                                                    case 4: edgeIndxA = component.ar_VertexEdgeInfos[i].edge4; break;
                                                    case 5: edgeIndxA = component.ar_VertexEdgeInfos[i].edge5; break;
                                                    case 6: edgeIndxA = component.ar_VertexEdgeInfos[i].edge6; break;
                                                    case 7: edgeIndxA = component.ar_VertexEdgeInfos[i].edge7; break;
                                                    default: edgeIndxA = component.ar_VertexEdgeInfos[i].edgesExtended[edgeIndxN - 8]; break;
                                                }

                                                if (edgeIndxA != edgeIndx)
                                                {
                                                    // Uses the same creased-neighbour and shared-polygon
                                                    // filter as the serial pass.
                                                    if (component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight != 0.0f || compNumEdges == 3)
                                                    {
                                                        if (component.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight == 0.0f ||
                                                            ((component.ar_EdgeGeometryInfos[edgeIndxA].polyA != -1) &&
                                                            ((component.ar_EdgeGeometryInfos[edgeIndxA].polyA == component.ar_EdgeGeometryInfos[edgeIndx].polyA) ||
                                                            (component.ar_EdgeGeometryInfos[edgeIndxA].polyA == component.ar_EdgeGeometryInfos[edgeIndx].polyB)) ||
                                                            (component.ar_EdgeGeometryInfos[edgeIndxA].polyB != -1) &&
                                                            ((component.ar_EdgeGeometryInfos[edgeIndxA].polyB == component.ar_EdgeGeometryInfos[edgeIndx].polyA) ||
                                                            (component.ar_EdgeGeometryInfos[edgeIndxA].polyB == component.ar_EdgeGeometryInfos[edgeIndx].polyB))))
                                                        {
                                                            // The first match goes to weightA, and later matches
                                                            // overwrite weightB.
                                                            if (weightA < 0)
                                                            {
                                                                weightA = component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight;
                                                            }
                                                            else
                                                            {
                                                                weightB = component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // Averages the first and last matches when both exist,
                                            // then converts the result to a modifier.
                                            if (weightA > -1)
                                            {
                                                useMultiPolyAvg = true;

                                                float modifyWeight = weightA;

                                                if (weightB > -1)
                                                {
                                                    modifyWeight = 0.5f * (weightA + weightB);
                                                }

                                                modifierValue = ComputeSubdivisionModifierValue_New(modifyWeight, subdivisionLevel, finalSubLevel);
                                            }
                                        }

                                        // Falls back to a modifier of 1 when nothing qualified.
                                        if (!useMultiPolyAvg)
                                        {
                                            modifierValue = 1.0f;

                                        }

                                        if (radiusEnabled)
                                        {
                                            modifierValue += accumOSDir;
                                        }
                                    }

                                    // Fixed fields hold slots 0 to 3, and the extended array holds
                                    // slots from 4.
                                    switch (eIndx)
                                    {
                                        case 0: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex0.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex0.adjVertexModifier = modifierValue; break;
                                        case 1: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex1.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex1.adjVertexModifier = modifierValue; break;
                                        case 2: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex2.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex2.adjVertexModifier = modifierValue; break;
                                        case 3: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex3.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex3.adjVertexModifier = modifierValue; break;
                                        default: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended[eIndx - 4].adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended[eIndx - 4].adjVertexModifier = modifierValue; break;
                                    }
                                }

                                // Stores the smoothing weight.
                                component_vertexSubdivisionInfosAdjSmoothWeight[i] = adjSmoothValue;
                            }
                            else
                            {
                                // Open vertex: counts its open incident edges.
                                int numOpenEdges = 0;
                                for (int eIndx = 0; eIndx < component.ar_VertexEdgeInfos[i].numEdges; eIndx++)
                                {
                                    int edgeIndx;

                                    switch (eIndx)
                                    {
                                        case 0: edgeIndx = component.ar_VertexEdgeInfos[i].edge0; break;
                                        case 1: edgeIndx = component.ar_VertexEdgeInfos[i].edge1; break;
                                        case 2: edgeIndx = component.ar_VertexEdgeInfos[i].edge2; break;
                                        case 3: edgeIndx = component.ar_VertexEdgeInfos[i].edge3; break;
                                        case 4: edgeIndx = component.ar_VertexEdgeInfos[i].edge4; break;
                                        case 5: edgeIndx = component.ar_VertexEdgeInfos[i].edge5; break;
                                        case 6: edgeIndx = component.ar_VertexEdgeInfos[i].edge6; break;
                                        case 7: edgeIndx = component.ar_VertexEdgeInfos[i].edge7; break;
                                        default: edgeIndx = component.ar_VertexEdgeInfos[i].edgesExtended[eIndx - 8]; break;
                                    }

                                    if (component.ar_EdgeGeometryInfos[edgeIndx].polyA < 0 || component.ar_EdgeGeometryInfos[edgeIndx].polyB < 0)
                                    {
                                        numOpenEdges += 1;
                                    }
                                }
                                float adjSmoothValue;
                                adjSmoothValue = 0.28f;
                                // A hard two-edge corner gets smoothing weight 0 when
                                // NoSubdCornerSmooth is on.
                                if (component.ar_VertexEdgeInfos[i].numEdges == 2 && NoSubdCornerSmooth)
                                {
                                    if (component.ar_VertexGeometryInfos[i].isSubdHardCorner)
                                        adjSmoothValue *= 0.0f;
                                }
                                // The entry count is the number of open edges.
                                component_vertexSubdivisionInfosSmoothAdjVertexs[i].numEffectedEdges = numOpenEdges;
                                if (numOpenEdges > 4)
                                {
                                    component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended = new Component.SubdivisionInfosSmoothAdjVertex[numOpenEdges - 4];
                                }

                                Vector3 tempV = Vector3.Zero;
                                // r gives each open edge the next free slot.
                                int r = -1;
                                for (int eIndx = 0; eIndx < component.ar_VertexEdgeInfos[i].numEdges; eIndx++)
                                {
                                    int edgeIndx;

                                    switch (eIndx)
                                    {
                                        case 0: edgeIndx = component.ar_VertexEdgeInfos[i].edge0; break;
                                        case 1: edgeIndx = component.ar_VertexEdgeInfos[i].edge1; break;
                                        case 2: edgeIndx = component.ar_VertexEdgeInfos[i].edge2; break;
                                        case 3: edgeIndx = component.ar_VertexEdgeInfos[i].edge3; break;
                                        case 4: edgeIndx = component.ar_VertexEdgeInfos[i].edge4; break;
                                        case 5: edgeIndx = component.ar_VertexEdgeInfos[i].edge5; break;
                                        case 6: edgeIndx = component.ar_VertexEdgeInfos[i].edge6; break;
                                        case 7: edgeIndx = component.ar_VertexEdgeInfos[i].edge7; break;
                                        default: edgeIndx = component.ar_VertexEdgeInfos[i].edgesExtended[eIndx - 8]; break;
                                    }

                                    if (component.ar_EdgeGeometryInfos[edgeIndx].polyA < 0 || component.ar_EdgeGeometryInfos[edgeIndx].polyB < 0)
                                    {
                                        r += 1;
                                        int otherIndx = component.ar_EdgeGeometryInfos[edgeIndx].vertA != i ? component.ar_EdgeGeometryInfos[edgeIndx].vertA : component.ar_EdgeGeometryInfos[edgeIndx].vertB;

                                        // Finds the largest weight among interior incident edges.
                                        float sum = 0.0f;

                                        for (int edgeIndxN = 0; edgeIndxN < component.ar_VertexEdgeInfos[i].numEdges; edgeIndxN++)
                                        {
                                            int edgeIndxA;

                                            switch (edgeIndxN)
                                            {
                                                case 0: edgeIndxA = component.ar_VertexEdgeInfos[i].edge0; break;
                                                case 1: edgeIndxA = component.ar_VertexEdgeInfos[i].edge1; break;
                                                case 2: edgeIndxA = component.ar_VertexEdgeInfos[i].edge2; break;
                                                case 3: edgeIndxA = component.ar_VertexEdgeInfos[i].edge3; break;
                                                case 4: edgeIndxA = component.ar_VertexEdgeInfos[i].edge4; break;
                                                case 5: edgeIndxA = component.ar_VertexEdgeInfos[i].edge5; break;
                                                case 6: edgeIndxA = component.ar_VertexEdgeInfos[i].edge6; break;
                                                case 7: edgeIndxA = component.ar_VertexEdgeInfos[i].edge7; break;
                                                default: edgeIndxA = component.ar_VertexEdgeInfos[i].edgesExtended[edgeIndxN - 8]; break;
                                            }

                                            if (component.ar_EdgeGeometryInfos[edgeIndxA].polyA > -1 && component.ar_EdgeGeometryInfos[edgeIndxA].polyB > -1)
                                            {
                                                sum = Math.Max(component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight, sum);
                                            }
                                        }

                                        float accumOpenSurface = 1.0f;

                                        float accumOSDir = 0.0f;

                                        // A modifier is computed only for a vertex with crease
                                        // edges.
                                        if (compNumCreaseEdges > 0)
                                        {
                                            bool hasOSmoothValue = false;

                                            float w0i = -1.0f;

                                            for (int edgeIndxN = 0; edgeIndxN < component.ar_VertexEdgeInfos[i].numEdges; edgeIndxN++)
                                            {
                                                int edgeIndxA;

                                                switch (edgeIndxN)
                                                {
                                                    case 0: edgeIndxA = component.ar_VertexEdgeInfos[i].edge0; break;
                                                    case 1: edgeIndxA = component.ar_VertexEdgeInfos[i].edge1; break;
                                                    case 2: edgeIndxA = component.ar_VertexEdgeInfos[i].edge2; break;
                                                    case 3: edgeIndxA = component.ar_VertexEdgeInfos[i].edge3; break;
                                                    case 4: edgeIndxA = component.ar_VertexEdgeInfos[i].edge4; break;
                                                    case 5: edgeIndxA = component.ar_VertexEdgeInfos[i].edge5; break;
                                                    case 6: edgeIndxA = component.ar_VertexEdgeInfos[i].edge6; break;
                                                    case 7: edgeIndxA = component.ar_VertexEdgeInfos[i].edge7; break;
                                                    default: edgeIndxA = component.ar_VertexEdgeInfos[i].edgesExtended[edgeIndxN - 8]; break;
                                                }

                                                if (edgeIndxA != edgeIndx)
                                                {
                                                    if (component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight != 0.0f || component.ar_VertexEdgeInfos[i].numEdges == 3)
                                                    {
                                                        if (
                                                            component.ar_EdgeSubdCreaseValues[edgeIndx].creaseWeight == 0.0f ||
                                                            ((component.ar_EdgeGeometryInfos[edgeIndxA].polyA != -1) &&
                                                            ((component.ar_EdgeGeometryInfos[edgeIndxA].polyA == component.ar_EdgeGeometryInfos[edgeIndx].polyA) ||
                                                            (component.ar_EdgeGeometryInfos[edgeIndxA].polyA == component.ar_EdgeGeometryInfos[edgeIndx].polyB)) ||
                                                            (component.ar_EdgeGeometryInfos[edgeIndxA].polyB != -1) &&
                                                            ((component.ar_EdgeGeometryInfos[edgeIndxA].polyB == component.ar_EdgeGeometryInfos[edgeIndx].polyA) ||
                                                            (component.ar_EdgeGeometryInfos[edgeIndxA].polyB == component.ar_EdgeGeometryInfos[edgeIndx].polyB)))
                                                           )
                                                        {
                                                            // Each lighter qualifying neighbour triggers a
                                                            // recomputation, always from sum.
                                                            if (w0i < (1.0f - component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight))
                                                            {
                                                                w0i = 1.0f - component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight;
                                                                float spQ = component.ar_EdgeSubdCreaseValues[edgeIndxA].creaseWeight;
                                                                // Overwrites spQ with the interior maximum,
                                                                // discarding the neighbour's own weight.
                                                                spQ = sum;
                                                                hasOSmoothValue = true;
                                                                if (evenEdgeSpacingOnCreaseSubdivision)
                                                                {
                                                                    spQ = (float)Math.Pow(spQ, 1.05f);
                                                                }
                                                                accumOpenSurface = ComputeSubdivisionModifierValue_New(spQ, subdivisionLevel, finalSubLevel);

                                                                if ((radiusEnabled) && (finalSubLevel > 1))
                                                                {
                                                                    float mod = 1.0f;

                                                                    if (spQ > 0.9f)
                                                                    {
                                                                        mod *= 1.0f - (spQ - 0.9f) / 0.100000024f;
                                                                    }

                                                                    accumOSDir = mod * 1.75f * subdivPos * spQ;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // With no qualifying neighbour the modifier is 1.
                                            if (!hasOSmoothValue)
                                            {
                                                accumOpenSurface = 1.0f;
                                            }

                                            if (radiusEnabled)
                                            {
                                                accumOpenSurface += accumOSDir;
                                            }
                                        }

                                        // Stores the entry in the open-edge slot r.
                                        switch (r)
                                        {
                                            case 0: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex0.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex0.adjVertexModifier = accumOpenSurface; break;
                                            case 1: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex1.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex1.adjVertexModifier = accumOpenSurface; break;
                                            case 2: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex2.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex2.adjVertexModifier = accumOpenSurface; break;
                                            case 3: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex3.adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertex3.adjVertexModifier = accumOpenSurface; break;
                                            default: component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended[r - 4].adjVertexIndex = otherIndx; component_vertexSubdivisionInfosSmoothAdjVertexs[i].subdivisionInfosSmoothAdjVertexsExtended[r - 4].adjVertexModifier = accumOpenSurface; break;
                                        }
                                    }
                                }

                                // Stores the open vertex's smoothing weight.
                                component_vertexSubdivisionInfosAdjSmoothWeight[i] = adjSmoothValue;
                            }
                            #endregion
                        }
                    }));
                }
            }
        }
    }
}
