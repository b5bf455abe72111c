/*
 * Builds the interactive loop-slide state for a mesh edge loop from a clicked edge, the ordered
 * edges of its loop and the cursor point. The result is an on-screen slide direction plus one
 * slide record for each vertex along the loop. The static builder first finds the neighbouring
 * vertices on both sides of the clicked edge and projects them through the selected present target
 * to get a 2D start/end segment. It then walks the loop outward from the clicked edge, calling
 * Util.CreateLoopSlideVertexInfo for each vertex, in up to two passes so the second can apply a
 * weight limit gathered by the first. The instance wrapper checks the current character and edge,
 * calls the builder, adds symmetrical vertices when symmetry is on, stores the result in the
 * designer's loopSlideInfo field with loopSlided reset, and can open a temporary vertex-position
 * undo record plus a smooth-group record.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using SlimDX;

namespace LanlaNor.AnimationDesign {
    partial class ModelDesigner : IVertexSelector {
        #region OutsideAccessFunction
        /// <summary>
        /// Both outputs stay null unless the clicked edge's component is not subdivided and the
        /// component of vertA_Out is enabled and unsubdivided. loopSlideInfo is set only if at
        /// least one vertex yields slide info (matching focusedVertex when given) and the screen
        /// segment spans more than 4 pixels on some axis. verts is allocated once the component
        /// check passes, so a caller can get a non-null but empty verts together with a null
        /// loopSlideInfo.
        /// </summary>
        private static void CreateLoopSlideInfoStatic(
            ModelDesigner modelDesigner,
            bool onlyWorkOn4EdgeVertex,
            Edge initialEdge,
            ArrayList edgesInLoop,
            Point initialPoint,
            Vertex focusedVertex,
            out LoopSlideInfo loopSlideInfo,
            out ArrayList verts) {
            // Stays false, so the weight-of-one test on each vertex's out and opposite neighbours
            // is never applied and every vertex that gets slide info is kept.
            var checkVertexWeightIsOneOnly = false;
            loopSlideInfo = null;
            verts = null;

            if (!initialEdge.component.Subdivided) {
                Vertex vertA_Out = null;
                Vertex vertA_Opposite = null;
                Vertex vertB_Out = null;
                Vertex vertB_Opposite = null;
                // For each endpoint of the clicked edge, scan its other edges: one that borders
                // the clicked edge's polyA gives the out neighbour at that end, one that borders
                // polyB gives the opposite neighbour. If several edges match, the last one in the
                // edge array wins; on a border edge, where one polygon is null, that side's
                // neighbours stay null.
                for (int i = 0; i < 2; i++) {
                    Vertex vert = null;
                    if (i == 0) {
                        vert = (Vertex)initialEdge.GetVertA();
                    } else {
                        vert = (Vertex)initialEdge.GetVertB();
                    }

                    Edge[] edges = vert.GetEdgeArray();

                    var polyA = initialEdge.GetPolyA();
                    var polyB = initialEdge.GetPolyB();
                    foreach (Edge edge in edges) {
                        if (edge != initialEdge) {
                            if (polyA != null) {
                                if (edge.GetPolyA() == polyA || edge.GetPolyB() == polyA) {
                                    // The neighbour is whichever end of the side edge is not the
                                    // current endpoint.
                                    Vertex vertOut = edge.GetVertA() != vert ? (Vertex)edge.GetVertA() : (Vertex)edge.GetVertB();
                                    if (i == 0)
                                        vertA_Out = vertOut;
                                    else
                                        vertB_Out = vertOut;
                                }
                            }

                            if (polyB != null) {
                                if (edge.GetPolyA() == polyB || edge.GetPolyB() == polyB) {
                                    Vertex oppVert = edge.GetVertA() != vert ? (Vertex)edge.GetVertA() : (Vertex)edge.GetVertB();
                                    if (i == 0)
                                        vertA_Opposite = oppVert;
                                    else
                                        vertB_Opposite = oppVert;
                                }
                            }
                        }

                    }
                }

                // Remember which neighbours were missing before they are replaced, because the
                // mirroring step below needs to know which screen points come from real
                // neighbours.
                var isVertAOutNull = vertA_Out == null;
                var isVertAOppNull = vertA_Opposite == null;
                var isVertBOutNull = vertB_Out == null;
                var isVertBOppNull = vertB_Opposite == null;

                // A missing neighbour falls back to the endpoint itself, so the projections below
                // still have a vertex; that zero-length side is later mirrored from the other side
                // when both points are visible.
                if (vertA_Out == null)
                    vertA_Out = (Vertex)initialEdge.GetVertA();
                if (vertB_Out == null)
                    vertB_Out = (Vertex)initialEdge.GetVertB();
                if (vertA_Opposite == null)
                    vertA_Opposite = (Vertex)initialEdge.GetVertA();
                if (vertB_Opposite == null)
                    vertB_Opposite = (Vertex)initialEdge.GetVertB();

                if (vertA_Out != null && vertB_Out != null && vertA_Opposite != null && vertB_Opposite != null) {

                    // Split the loop at the clicked edge into two lists that both run outward from
                    // it: edges before it are inserted at the front, reversing their order, and
                    // edges after it are appended. Example: loop [e1, e2, E, e3, e4] gives before
                    // = [e2, e1] and after = [e3, e4]. If E is not in the loop at all, every edge
                    // lands in the before list, reversed.
                    var edgesInLoopBefore = new ArrayList();
                    var edgesInLoopAfter = new ArrayList();
                    var isAfter = false;
                    foreach (Edge edge in edgesInLoop) {
                        if (edge == initialEdge) {
                            isAfter = true;
                        } else {
                            if (isAfter)
                                edgesInLoopAfter.Add(edge);
                            else
                                edgesInLoopBefore.Insert(0, edge);
                        }
                    }
                    // The clicked edge is prepended only to non-empty lists, giving [E, e2, e1]
                    // and [E, e3, e4] in the example, so the walk below pairs it with its
                    // neighbour to find their shared vertex; an empty list stays empty and is
                    // skipped.
                    if (edgesInLoopBefore.Count > 0) {
                        edgesInLoopBefore.Insert(0, initialEdge);
                    }
                    if (edgesInLoopAfter.Count > 0) {
                        edgesInLoopAfter.Insert(0, initialEdge);
                    }

                    //计算屏幕坐标
                    var currentComponent = vertA_Out.component;
                    // World times view times projection; TransformCoordinate divides by w, so Z
                    // ends up as normalized depth, where the open range 0 to 1 lies between the
                    // near and far planes in the Direct3D convention.
                    var matVP = currentComponent.frame.CombinedTransformationMatrix
                            * modelDesigner.graphicWindow.selectedPresentTarget.matView
                            * modelDesigner.graphicWindow.selectedPresentTarget.matProj;
                    var vOutA_XXX = SlimDX.Vector3.TransformCoordinate(vertA_Out.component.ar_VertexGeometryInfos[vertA_Out.vertexIndexInArray].vPos_XXX, matVP);
                    var vOutB_XXX = SlimDX.Vector3.TransformCoordinate(vertB_Out.component.ar_VertexGeometryInfos[vertB_Out.vertexIndexInArray].vPos_XXX, matVP);
                    var vOppA_XXX = SlimDX.Vector3.TransformCoordinate(vertA_Opposite.component.ar_VertexGeometryInfos[vertA_Opposite.vertexIndexInArray].vPos_XXX, matVP);
                    var vOppB_XXX = SlimDX.Vector3.TransformCoordinate(vertB_Opposite.component.ar_VertexGeometryInfos[vertB_Opposite.vertexIndexInArray].vPos_XXX, matVP);
                    // A neighbour counts as visible only if its depth lies strictly inside that
                    // range, so points behind the camera or past the far plane are dropped before
                    // any screen projection is attempted.
                    var vertAOutVisiable = vOutA_XXX.Z > 0.0f && vOutA_XXX.Z < 1.0f;
                    var vertBOutVisiable = vOutB_XXX.Z > 0.0f && vOutB_XXX.Z < 1.0f;
                    var vertAOppVisiable = vOppA_XXX.Z > 0.0f && vOppA_XXX.Z < 1.0f;
                    var vertBOppVisiable = vOppB_XXX.Z > 0.0f && vOppB_XXX.Z < 1.0f;
                    // Back-buffer rectangle used to reject neighbours that project off screen.
                    var rect = new RectangleF(0, 0, modelDesigner.graphicWindow.selectedPresentTarget.backBufferWidth, modelDesigner.graphicWindow.selectedPresentTarget.backBufferHeight);
                    var vScreenAout_ZZX = new SlimDX.Vector2(0, 0);
                    var vScreenBout_ZZX = new SlimDX.Vector2(0, 0);
                    var vScreenAOpp_ZZX = new SlimDX.Vector2(0, 0);
                    var vScreenBOpp_ZZX = new SlimDX.Vector2(0, 0);
                    // Screen positions come from the cursor helper using points moved only by the
                    // component's frame matrix; a point outside the back buffer clears its
                    // visibility flag, and invisible points keep the zero vector.
                    if (vertAOutVisiable) {
                        vScreenAout_ZZX = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(SlimDX.Vector3.TransformCoordinate(vertA_Out.component.ar_VertexGeometryInfos[vertA_Out.vertexIndexInArray].vPos_XXX, currentComponent.frame.CombinedTransformationMatrix));
                        if (!rect.Contains(vScreenAout_ZZX.X, vScreenAout_ZZX.Y)) vertAOutVisiable = false;
                    }
                    if (vertBOutVisiable) {
                        vScreenBout_ZZX = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(SlimDX.Vector3.TransformCoordinate(vertB_Out.component.ar_VertexGeometryInfos[vertB_Out.vertexIndexInArray].vPos_XXX, currentComponent.frame.CombinedTransformationMatrix));
                        if (!rect.Contains(vScreenBout_ZZX.X, vScreenBout_ZZX.Y)) vertBOutVisiable = false;
                    }
                    if (vertAOppVisiable) {
                        vScreenAOpp_ZZX = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(SlimDX.Vector3.TransformCoordinate(vertA_Opposite.component.ar_VertexGeometryInfos[vertA_Opposite.vertexIndexInArray].vPos_XXX, currentComponent.frame.CombinedTransformationMatrix));
                        if (!rect.Contains(vScreenAOpp_ZZX.X, vScreenAOpp_ZZX.Y)) vertAOppVisiable = false;
                    }
                    if (vertBOppVisiable) {
                        vScreenBOpp_ZZX = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(SlimDX.Vector3.TransformCoordinate(vertB_Opposite.component.ar_VertexGeometryInfos[vertB_Opposite.vertexIndexInArray].vPos_XXX, currentComponent.frame.CombinedTransformationMatrix));
                        if (!rect.Contains(vScreenBOpp_ZZX.X, vScreenBOpp_ZZX.Y)) vertBOppVisiable = false;
                    }

                    // When one neighbour at this end was missing and replaced by the endpoint, the
                    // real neighbour is reflected through the endpoint to stand in for it.
                    // Example: opposite at (10, 0) and substituted out (the endpoint) at (20, 0)
                    // gives out = (10, 0) + 2 * ((20, 0) - (10, 0)) = (30, 0), so the pair still
                    // spans both sides of the loop.
                    if (vertAOutVisiable & vertAOppVisiable) {
                        if (isVertAOutNull && !isVertAOppNull) {
                            vScreenAout_ZZX = vScreenAOpp_ZZX + 2 * (vScreenAout_ZZX - vScreenAOpp_ZZX);
                        } else if (!isVertAOutNull && isVertAOppNull) {
                            vScreenAOpp_ZZX = vScreenAout_ZZX + 2 * (vScreenAOpp_ZZX - vScreenAout_ZZX);
                        }
                    }
                    // Same mirroring for the clicked edge's B endpoint.
                    if (vertBOutVisiable & vertBOppVisiable) {
                        if (isVertBOutNull && !isVertBOppNull) {
                            vScreenBout_ZZX = vScreenBOpp_ZZX + 2 * (vScreenBout_ZZX - vScreenBOpp_ZZX);
                        } else if (!isVertBOutNull && isVertBOppNull) {
                            vScreenBOpp_ZZX = vScreenBout_ZZX + 2 * (vScreenBOpp_ZZX - vScreenBout_ZZX);
                        }
                    }
                    var screenPtValid = true;
                    SlimDX.Vector2 startPoint;
                    SlimDX.Vector2 endPoint;
                    // The slide segment runs from the out side toward the opposite side. With both
                    // ends' pairs visible it joins the midpoint of the two out points to the
                    // midpoint of the two opposite points; with one pair visible it uses that pair
                    // alone.
                    if ((vertAOutVisiable & vertAOppVisiable) || (vertBOutVisiable & vertBOppVisiable)) {
                        if ((vertAOutVisiable & vertAOppVisiable) && (vertBOutVisiable & vertBOppVisiable)) {
                            startPoint = 0.5f * (vScreenAout_ZZX + vScreenBout_ZZX);
                            endPoint = 0.5f * (vScreenAOpp_ZZX + vScreenBOpp_ZZX);
                        } else if ((vertAOutVisiable & vertAOppVisiable)) {
                            startPoint = vScreenAout_ZZX;
                            endPoint = vScreenAOpp_ZZX;
                        } else {
                            startPoint = vScreenBout_ZZX;
                            endPoint = vScreenBOpp_ZZX;
                        }
                    } else {
                        // No usable pair: a placeholder horizontal segment from the origin to half
                        // the back-buffer width is used and marked invalid, so the clipped
                        // fallback below is tried.
                        startPoint = new SlimDX.Vector2(0, 0);
                        endPoint = new SlimDX.Vector2(modelDesigner.graphicWindow.selectedPresentTarget.backBufferWidth / 2, 1);
                        screenPtValid = false;
                    }

                    // Segments shorter than 4 pixels give no reliable direction, so they are
                    // handled like the no-visible-pair case.
                    if ((startPoint - endPoint).Length() < 4) {
                        startPoint = new SlimDX.Vector2(0, 0);
                        endPoint = new SlimDX.Vector2(modelDesigner.graphicWindow.selectedPresentTarget.backBufferWidth / 2, 1);
                        screenPtValid = false;
                    }

                    // Fallback: take the world-space midpoint of the two out neighbours and of the
                    // two opposite neighbours, clip the line between them with
                    // Character.DrawLineFrom2PointsCliping, and project the clipped ends. If the
                    // clip call returns false, the placeholder segment stays in place.
                    if (!screenPtValid) {
                        var pA1 = SlimDX.Vector3.TransformCoordinate(0.5f * (currentComponent.ar_VertexGeometryInfos[vertA_Out.vertexIndexInArray].vPos_XXX + currentComponent.ar_VertexGeometryInfos[vertB_Out.vertexIndexInArray].vPos_XXX), currentComponent.frame.CombinedTransformationMatrix);
                        var pB1 = SlimDX.Vector3.TransformCoordinate(0.5f * (currentComponent.ar_VertexGeometryInfos[vertA_Opposite.vertexIndexInArray].vPos_XXX + currentComponent.ar_VertexGeometryInfos[vertB_Opposite.vertexIndexInArray].vPos_XXX), currentComponent.frame.CombinedTransformationMatrix);
                        SlimDX.Vector3 start1 = default(SlimDX.Vector3), end1 = default(SlimDX.Vector3);
                        if (Character.DrawLineFrom2PointsCliping(null, 0, modelDesigner.graphicWindow, pA1, pB1, SlimDX.Matrix.Identity, false, false, true, ref start1, ref end1)) {
                            startPoint = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(start1);
                            endPoint = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(end1);
                            // The clipped segment is also rejected below 4 pixels, which restores
                            // the placeholder.
                            if ((startPoint - endPoint).Length() < 4) {
                                startPoint = new SlimDX.Vector2(0, 0);
                                endPoint = new SlimDX.Vector2(modelDesigner.graphicWindow.selectedPresentTarget.backBufferWidth / 2, 1);
                                screenPtValid = false;
                            }
                        }
                    }

                    // Slide records collected here run parallel to verts: entry i of each list
                    // refers to the same vertex.
                    var vertexSlideInfos = new ArrayList();
                    {
                        // Only the component of vertA_Out (the A-side out neighbour, or the A
                        // endpoint itself) is processed.
                        var component = currentComponent;
                        if (!component.Disabled && !component.Subdivided) {
                            verts = new ArrayList();

                            ReferenceFloat minWeight = null;
                            ReferenceFloat maxWeight = null;
                            var hasMinWeightVert = false;
                            var hasMaxWeightVert = false;
                            // Up to two passes. The first collects slide info with no weight limit
                            // while recording the largest weight result of each kind; the second,
                            // run only if the first saw a min-kind result, rebuilds both lists
                            // from scratch with a limit passed in.
                            for (int lp = 0; lp < 2; lp++) {
                                verts.Clear();
                                vertexSlideInfos.Clear();

                                ReferenceFloat minMaxloopWeight = null;
                                // The second pass's limit is the minWeight object itself, not a
                                // copy, so the adjustment below also changes minWeight; it takes
                                // the largest max-kind value instead when that value times 1000
                                // exceeds the min value.
                                if (lp == 1 && minWeight != null) {
                                    minMaxloopWeight = minWeight;
                                    if (maxWeight != null && maxWeight.f * 1000.0f > minMaxloopWeight.f)
                                        minMaxloopWeight.f = maxWeight.f;
                                    if (!hasMaxWeightVert)
                                        minMaxloopWeight.f *= 1.0f;

                                }

                                ReferenceFloat minMax_WeightResult;
                                // With loop edges on either side, walk each side's list; with
                                // none, only the clicked edge's two endpoints are examined.
                                if (edgesInLoopBefore.Count > 0 || edgesInLoopAfter.Count > 0) {
                                    for (int lp2 = 0; lp2 < 2; lp2++) {
                                        ArrayList edges;
                                        if (lp2 == 0)
                                            edges = edgesInLoopBefore;
                                        else
                                            edges = edgesInLoopAfter;

                                        // flipped tracks whether the current edge's polyA/polyB
                                        // naming is swapped relative to the clicked edge, so the
                                        // polygon passed first stays on the same side of the loop.
                                        // It restarts as false for each side because both lists
                                        // begin at the clicked edge.
                                        if (edges.Count > 0) {
                                            var flipped = false;
                                            for (int edgeIndex = 0; edgeIndex < edges.Count; edgeIndex++) {
                                                // When only one side has edges, the clicked edge's
                                                // far endpoint, the one not shared with the next
                                                // edge, would never be reached by the shared-vertex
                                                // step, so it is added here. edges[1] exists because
                                                // a non-empty list holds the clicked edge plus at
                                                // least one other.
                                                if (edgeIndex == 0) {
                                                    if (edgesInLoopBefore.Count == 0 || edgesInLoopAfter.Count == 0) {
                                                        var edge1 = (Edge)edges[0];
                                                        var edge2 = (Edge)edges[1];
                                                        // Picks the end of edge1 that is not an endpoint of
                                                        // edge2: its A end if that is not shared, otherwise
                                                        // its B end.
                                                        Vertex sameVert = edge1.GetVertA() != edge2.GetVertA() && edge1.GetVertA() != edge2.GetVertB() ? (Vertex)edge1.GetVertA() : (Vertex)edge1.GetVertB();
                                                        // Always false, so polyA is passed as the first
                                                        // polygon and polyB as the second.
                                                        bool reversed = false;

                                                        Vertex vertOut, vertOppst;
                                                        var slideInfo = Util.CreateLoopSlideVertexInfo(onlyWorkOn4EdgeVertex, sameVert, (!reversed ? (Polygon)edge1.GetPolyA() : (Polygon)edge1.GetPolyB()), (!reversed ? (Polygon)edge1.GetPolyB() : (Polygon)edge1.GetPolyA()), edgesInLoop, out vertOut, out vertOppst, minMaxloopWeight, out minMax_WeightResult);
                                                        if (slideInfo != null) {
                                                            if (!checkVertexWeightIsOneOnly || (vertOut.weight == 1 && vertOppst.weight == 1)) {
                                                                // Only the first pass gathers limits: a result with
                                                                // flag false feeds minWeight and one with flag true
                                                                // feeds maxWeight, each keeping the largest value
                                                                // seen. The has-flags record that a result of that
                                                                // kind appeared at all.
                                                                if (lp == 0 && minMax_WeightResult != null) {
                                                                    if (!minMax_WeightResult.flag) {
                                                                        hasMinWeightVert = true;
                                                                        if (minWeight == null)
                                                                            minWeight = new ReferenceFloat(minMax_WeightResult.f);
                                                                        else {
                                                                            if (minWeight.f < minMax_WeightResult.f)
                                                                                minWeight.f = minMax_WeightResult.f;
                                                                        }
                                                                    } else {
                                                                        hasMaxWeightVert = true;
                                                                        if (maxWeight == null)
                                                                            maxWeight = new ReferenceFloat(minMax_WeightResult.f);
                                                                        else {
                                                                            if (maxWeight.f < minMax_WeightResult.f)
                                                                                maxWeight.f = minMax_WeightResult.f;
                                                                        }

                                                                    }
                                                                }


                                                                // verts and vertexSlideInfos are appended together
                                                                // so their indexes stay aligned for the
                                                                // focusedVertex filter below.
                                                                verts.Add(sameVert);
                                                                vertexSlideInfos.Add(new LoopSlideInfo.LoopSlideVertexInfo(sameVert, slideInfo, vertOut, vertOppst));

                                                            }
                                                        }

                                                    }
                                                }

                                                // For every edge but the last, the vertex shared
                                                // with the next edge is processed; for the last
                                                // edge, its far end is processed. In [E, e3, e4]
                                                // that visits E∩e3, e3∩e4 and the outer end of e4,
                                                // each once.
                                                var edgeCurrent = (Edge)edges[edgeIndex];

                                                if (edgeIndex < edges.Count - 1) {
                                                    var edgeNext = (Edge)edges[edgeIndex + 1];

                                                    // Shared vertex: edgeCurrent's A end if it touches
                                                    // edgeNext, otherwise its B end.
                                                    Vertex vert = edgeCurrent.GetVertA() == edgeNext.GetVertA() || edgeCurrent.GetVertA() == edgeNext.GetVertB() ? (Vertex)edgeCurrent.GetVertA() : (Vertex)edgeCurrent.GetVertB();
                                                    Vertex vertOut, vertOppst;
                                                    var slideInfo = Util.CreateLoopSlideVertexInfo(onlyWorkOn4EdgeVertex, vert, flipped ? (Polygon)edgeCurrent.GetPolyB() : (Polygon)edgeCurrent.GetPolyA(), flipped ? (Polygon)edgeCurrent.GetPolyA() : (Polygon)edgeCurrent.GetPolyB(), edgesInLoop, out vertOut, out vertOppst, minMaxloopWeight, out minMax_WeightResult);
                                                    if (slideInfo != null) {
                                                        if (!checkVertexWeightIsOneOnly || (vertOut.weight == 1 && vertOppst.weight == 1)) {
                                                            if (lp == 0 && minMax_WeightResult != null) {
                                                                if (!minMax_WeightResult.flag) {
                                                                    hasMinWeightVert = true;
                                                                    if (minWeight == null)
                                                                        minWeight = new ReferenceFloat(minMax_WeightResult.f);
                                                                    else {
                                                                        if (minWeight.f < minMax_WeightResult.f)
                                                                            minWeight.f = minMax_WeightResult.f;
                                                                    }
                                                                } else {
                                                                    hasMaxWeightVert = true;
                                                                    if (maxWeight == null)
                                                                        maxWeight = new ReferenceFloat(minMax_WeightResult.f);
                                                                    else {
                                                                        if (maxWeight.f < minMax_WeightResult.f)
                                                                            maxWeight.f = minMax_WeightResult.f;
                                                                    }

                                                                }
                                                            }

                                                            verts.Add(vert);
                                                            vertexSlideInfos.Add(new LoopSlideInfo.LoopSlideVertexInfo(vert, slideInfo, vertOut, vertOppst));
                                                        }
                                                    }
                                                    // Decide whether polygon naming swaps between this
                                                    // edge and the next. A side edge at the shared
                                                    // vertex borders a polygon of the current edge and a
                                                    // polygon of the next edge lying on the same side of
                                                    // the loop. If those are current.polyA with
                                                    // next.polyB, or current.polyB with next.polyA, in
                                                    // either order on the side edge, the A/B sides swap
                                                    // and flipped toggles. Only the first matching side
                                                    // edge counts, and side edges with a null polygon
                                                    // are skipped.
                                                    foreach (Edge edge in vert.GetEdgeArray()) {
                                                        if (edge != edgeCurrent && edge != edgeNext) {
                                                            if (edge.GetPolyA() != null && edge.GetPolyB() != null) {
                                                                if (edge.GetPolyA() == edgeCurrent.GetPolyA() && edge.GetPolyB() == edgeNext.GetPolyB()) {
                                                                    flipped = !flipped;
                                                                    break;
                                                                }
                                                                if (edge.GetPolyB() == edgeCurrent.GetPolyA() && edge.GetPolyA() == edgeNext.GetPolyB()) {
                                                                    flipped = !flipped;
                                                                    break;
                                                                }
                                                                if (edge.GetPolyA() == edgeCurrent.GetPolyB() && edge.GetPolyB() == edgeNext.GetPolyA()) {
                                                                    flipped = !flipped;
                                                                    break;
                                                                }
                                                                if (edge.GetPolyB() == edgeCurrent.GetPolyB() && edge.GetPolyA() == edgeNext.GetPolyA()) {
                                                                    flipped = !flipped;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                } else {
                                                    // Last edge of this side: take the endpoint not
                                                    // shared with the previous edge, the outer end of
                                                    // the strip.
                                                    var edgePrev = (Edge)edges[edgeIndex - 1];
                                                    Vertex vert = edgeCurrent.GetVertA() == edgePrev.GetVertA() || edgeCurrent.GetVertA() == edgePrev.GetVertB() ? (Vertex)edgeCurrent.GetVertB() : (Vertex)edgeCurrent.GetVertA();
                                                    Vertex vertOut, vertOppst;
                                                    var slideInfo = Util.CreateLoopSlideVertexInfo(onlyWorkOn4EdgeVertex, vert, flipped ? (Polygon)edgeCurrent.GetPolyB() : (Polygon)edgeCurrent.GetPolyA(), flipped ? (Polygon)edgeCurrent.GetPolyA() : (Polygon)edgeCurrent.GetPolyB(), edgesInLoop, out vertOut, out vertOppst, minMaxloopWeight, out minMax_WeightResult);
                                                    if (slideInfo != null) {
                                                        if (!checkVertexWeightIsOneOnly || (vertOut.weight == 1 && vertOppst.weight == 1)) {
                                                            if (lp == 0 && minMax_WeightResult != null) {
                                                                if (!minMax_WeightResult.flag) {
                                                                    hasMinWeightVert = true;
                                                                    if (minWeight == null)
                                                                        minWeight = new ReferenceFloat(minMax_WeightResult.f);
                                                                    else {
                                                                        if (minWeight.f < minMax_WeightResult.f)
                                                                            minWeight.f = minMax_WeightResult.f;
                                                                    }
                                                                } else {
                                                                    hasMaxWeightVert = true;
                                                                    if (maxWeight == null)
                                                                        maxWeight = new ReferenceFloat(minMax_WeightResult.f);
                                                                    else {
                                                                        if (maxWeight.f < minMax_WeightResult.f)
                                                                            maxWeight.f = minMax_WeightResult.f;
                                                                    }

                                                                }
                                                            }

                                                            verts.Add(vert);
                                                            vertexSlideInfos.Add(new LoopSlideInfo.LoopSlideVertexInfo(vert, slideInfo, vertOut, vertOppst));
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }
                                } else {
                                    // No loop edges: each endpoint of the clicked edge is
                                    // processed with its polygons in their given order, limited to
                                    // focusedVertex when one is given.
                                    for (int vIndex = 0; vIndex < 2; vIndex++) {
                                        var vert = vIndex == 0 ? (Vertex)initialEdge.GetVertA() : (Vertex)initialEdge.GetVertB();
                                        if (focusedVertex == null || vert == focusedVertex) {
                                            Vertex vertOut, vertOppst;
                                            var slideInfo = Util.CreateLoopSlideVertexInfo(onlyWorkOn4EdgeVertex, vert, (Polygon)initialEdge.GetPolyA(), (Polygon)initialEdge.GetPolyB(), edgesInLoop, out vertOut, out vertOppst, minMaxloopWeight, out minMax_WeightResult);
                                            if (slideInfo != null) {
                                                if (!checkVertexWeightIsOneOnly || (vertOut.weight == 1 && vertOppst.weight == 1)) {
                                                    if (lp == 0 && minMax_WeightResult != null) {
                                                        if (!minMax_WeightResult.flag) {
                                                            hasMinWeightVert = true;
                                                            if (minWeight == null)
                                                                minWeight = new ReferenceFloat(minMax_WeightResult.f);
                                                            else {
                                                                if (minWeight.f < minMax_WeightResult.f)
                                                                    minWeight.f = minMax_WeightResult.f;
                                                            }
                                                        } else {
                                                            hasMaxWeightVert = true;
                                                            if (maxWeight == null)
                                                                maxWeight = new ReferenceFloat(minMax_WeightResult.f);
                                                            else {
                                                                if (maxWeight.f < minMax_WeightResult.f)
                                                                    maxWeight.f = minMax_WeightResult.f;
                                                            }

                                                        }
                                                    }
                                                    verts.Add(vert);
                                                    vertexSlideInfos.Add(new LoopSlideInfo.LoopSlideVertexInfo(vert, slideInfo, vertOut, vertOppst));
                                                }
                                            }
                                        }
                                    }
                                }

                                // Without a min-kind result the second pass is skipped and the
                                // first pass's lists are final.
                                if (!hasMinWeightVert)
                                    break;
                            }
                        }

                        if (verts != null && verts.Count > 0) {
                            // With a focused vertex only its first matching entry and its slide
                            // record are kept; if it is not among the collected vertices, both
                            // lists are emptied and no slide info is created.
                            if (focusedVertex != null) {
                                var vertsNew = new ArrayList();
                                var vertexSlideInfosNew = new ArrayList();
                                for (int vIndex = 0; vIndex < verts.Count; vIndex++) {
                                    if (verts[vIndex] == focusedVertex) {
                                        vertsNew.Add(verts[vIndex]);
                                        vertexSlideInfosNew.Add(vertexSlideInfos[vIndex]);
                                        break;
                                    }
                                }

                                if (vertsNew.Count > 0) {
                                    verts = vertsNew;
                                    vertexSlideInfos = vertexSlideInfosNew;
                                } else {
                                    verts.Clear();
                                    vertexSlideInfos.Clear();
                                }
                            }

                            if (verts.Count > 0) {
                                // The segment must differ by more than 4 pixels on X or Y. The
                                // placeholder segment passes once half the back-buffer width
                                // exceeds 4, so a slide can still be created with the default
                                // horizontal direction.
                                if (Math.Abs(startPoint.X - endPoint.X) > 4 || Math.Abs(startPoint.Y - endPoint.Y) > 4) {
                                    // The cursor position becomes the slide's starting point, and
                                    // verts is passed as the same list object returned through the
                                    // out parameter.
                                    loopSlideInfo = new LoopSlideInfo(
                                            modelDesigner,
                                      startPoint, endPoint,
                                      new SlimDX.Vector2(initialPoint.X, initialPoint.Y),
                                      vertexSlideInfos,
                                      component, verts);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Default overload: always opens an undo record for the slide.
        /// </summary>
        private void CreateLoopSlideInfo(
            Edge initialEdge,
            ArrayList edgesInLoop,
            Point initialPoint,
            Vertex focusedVertex) {
            CreateLoopSlideInfo(initialEdge, edgesInLoop, initialPoint, focusedVertex, true);
        }

        /// <summary>
        /// Does nothing unless a character is current and is a mesh object, the edge is selected or
        /// a focused vertex is given, and the edge's component is not subdivided. With recordeKey
        /// false the undo and smooth-group records are skipped, but the active slide state is still
        /// replaced.
        /// </summary>
        private void CreateLoopSlideInfo(
                   Edge initialEdge,
                   ArrayList edgesInLoop,
                   Point initialPoint,
                   Vertex focusedVertex,
                   bool recordeKey) {
            if (this.characterCurrent != null) {
                if (this.characterCurrent.isMeshObject) {
                    if (initialEdge.selected || focusedVertex != null) {
                        if (!initialEdge.component.Subdivided) {

                            var componentArraysAffected = new ArrayList();
                            var symmetricalComponentArraysAffected = new ArrayList();
                            var affectComponentVertexArrays = new ArrayList();


                            LoopSlideInfo loopSlideInfo2;
                            ArrayList lastVertexes;
                            // Called with onlyWorkOn4EdgeVertex set to false.
                            CreateLoopSlideInfoStatic(
                                this,
                                false,
                                 initialEdge,
                                 edgesInLoop,
                                 initialPoint,
                                 focusedVertex, out loopSlideInfo2, out lastVertexes);

                            if (loopSlideInfo2 != null) {
                                // With symmetry on and a component symmetry axis set, the mirrored
                                // vertex of each slid vertex is added once, skipping nulls and
                                // vertices already present. A new list is built because
                                // lastVertexes is the same list held by the new LoopSlideInfo; the
                                // widened list only feeds the undo record.
                                if (this.IsSymmetryFlagOn && initialEdge.component.symmetryAxis > -1) {
                                    var list1 = new System.Collections.ArrayList();
                                    foreach (Vertex vert in lastVertexes) {
                                        list1.Add(vert);
                                    }
                                    foreach (var item in lastVertexes) {
                                        var symVert = LanlaNor.BaseVertex.GetSymmetricalVertex((Vertex)item);
                                        if (symVert != null && !list1.Contains(symVert))
                                            list1.Add(symVert);
                                    }

                                    lastVertexes = list1;
                                }

                                // Parallel per-component lists with one entry each: the component,
                                // no separate symmetrical component, and the vertex list whose
                                // positions are recorded.
                                componentArraysAffected.Add(initialEdge.component);
                                symmetricalComponentArraysAffected.Add(null);
                                affectComponentVertexArrays.Add(lastVertexes);

                                // Replaces any previous slide state; loopSlided starts false, and
                                // the loop's edges are kept on the info.
                                this.loopSlideInfo = loopSlideInfo2;
                                this.loopSlided = false;
                                this.loopSlideInfo.edgesInLoop = edgesInLoop;

                                // The outer lists are per character holder, each holding the
                                // per-component lists built above, which is the nested shape the
                                // undo manager takes.
                                var characterHolders = new ArrayList();
                                var arraysAffected = new ArrayList();
                                var arraysAffectedSym = new ArrayList();
                                var arraysVerAffected = new ArrayList();

                                characterHolders.Add(initialEdge.component.characterHolder);
                                arraysAffected.Add(componentArraysAffected);
                                arraysAffectedSym.Add(symmetricalComponentArraysAffected);
                                arraysVerAffected.Add(affectComponentVertexArrays);

                                // The temporary position record is opened before any vertex moves,
                                // then each affected component's smooth-group info is recorded;
                                // the flag on the slide info marks that this second record exists.
                                if (recordeKey) {
                                    this.undoRedoManager.CreateTemperaryVertexPositionRecord(
                                            "Loop slide",
                                            characterHolders,
                                            arraysAffected,
                                            arraysAffectedSym,
                                            arraysVerAffected,
                                            false);
                                    foreach (var item in arraysAffected) {
                                        LanlaNor.BaseComponent.RecordVertexSmoothGroupInfoRecord((System.Collections.ArrayList)item);
                                    }
                                    loopSlideInfo2.vertexSmoothGroupInfoRecorded = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

    }
}
