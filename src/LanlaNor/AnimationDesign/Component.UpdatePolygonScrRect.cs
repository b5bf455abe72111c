/*
 * Computes the screen-space data the designer view uses for one component: a screen bounding
 * rectangle per visible polygon and, for non-instance components, the 2D end points and visibility
 * flag of every edge. Every path reads the per-vertex screen X, Y and depth arrays of the present
 * target selected in the graphic window, and treats a depth strictly between 0 and 1 as in view.
 * In perspective views, edges that cross out of view are clipped through
 * GetLineIntersectionPointWithViewPlane. UpdatePolygonScrRect runs a full pass,
 * UpdatePolygonScrRect_ForSideThread caps parallelism and polls designer flags so a newer request
 * can cut the pass short, and GetEdgeScreenPoints resolves one edge on demand.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Drawing;
using SlimDX;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
    public partial class Component : BaseComponent
    {
        /// <summary>
        /// Resolves the screen end points of one edge from the cached per-vertex screen arrays of
        /// the selected present target. An endpoint whose depth lies in (0, 1) is taken as is. If
        /// only one endpoint is in view, the other is replaced by the clip point that
        /// GetLineIntersectionPointWithViewPlane computes from the two world positions. Returns
        /// false only when that clip point cannot be found.
        /// </summary>
        public bool GetEdgeScreenPoints(Edge edge, out float scrXA, out float scrYA, out float scrXB, out float scrYB)
        {
            // Present target indices 1, 2 and 3 pick their own array sets; 0 and any other value
            // fall back to set 0. The same selection is repeated for X, Y and depth so all three
            // arrays come from one target.
            int pind = modelDesigner.graphicWindow.SelectedPresentTargetIndex;
            float[] ScrX = this.ar_VertexScrPresentInfosScrX0;
            if (pind == 1) ScrX = this.ar_VertexScrPresentInfosScrX1;
            if (pind == 2) ScrX = this.ar_VertexScrPresentInfosScrX2;
            if (pind == 3) ScrX = this.ar_VertexScrPresentInfosScrX3;
            //
            float[] ScrY = this.ar_VertexScrPresentInfosScrY0;
            if (pind == 1) ScrY = this.ar_VertexScrPresentInfosScrY1;
            if (pind == 2) ScrY = this.ar_VertexScrPresentInfosScrY2;
            if (pind == 3) ScrY = this.ar_VertexScrPresentInfosScrY3;
            //
            float[] ScrZ = this.ar_VertexScrPresentInfosScrZ0;
            if (pind == 1) ScrZ = this.ar_VertexScrPresentInfosScrZ1;
            if (pind == 2) ScrZ = this.ar_VertexScrPresentInfosScrZ2;
            if (pind == 3) ScrZ = this.ar_VertexScrPresentInfosScrZ3;
            //
            scrXA = 0;
            scrYA = 0;
            scrXB = 0;
            scrYB = 0;

            //Live Update  in View
            if (ScrZ[BaseEdge.GetVertA(edge).vertexIndexInArray] > 0 && ScrZ[BaseEdge.GetVertA(edge).vertexIndexInArray] < 1)
            {
                // A is in view, so its cached screen point is used directly. For example, ScrZ =
                // 0.5 passes the test, while 0, 1 and 1.2 all fail it.
                scrXA = ScrX[BaseEdge.GetVertA(edge).vertexIndexInArray];
                scrYA = ScrY[BaseEdge.GetVertA(edge).vertexIndexInArray];
                if (ScrZ[BaseEdge.GetVertB(edge).vertexIndexInArray] > 0 && ScrZ[BaseEdge.GetVertB(edge).vertexIndexInArray] < 1)
                {
                    scrXB = ScrX[BaseEdge.GetVertB(edge).vertexIndexInArray];
                    scrYB = ScrY[BaseEdge.GetVertB(edge).vertexIndexInArray];
                }
                else
                {
                    bool intersectionForScrBPointExists;
                    // Only A is in view. The in-view endpoint A is passed first and the
                    // out-of-view endpoint B second, and the clip point on the A–B segment is
                    // written into the B outputs.
                    this.GetLineIntersectionPointWithViewPlane(BaseVertex.ComputeWorldPosition((Vertex)this.ar_Vertexs[BaseEdge.GetVertA(edge).vertexIndexInArray]), BaseVertex.ComputeWorldPosition((Vertex)this.ar_Vertexs[BaseEdge.GetVertB(edge).vertexIndexInArray]), out scrXB, out scrYB, out intersectionForScrBPointExists);
                    // If no clip point exists, the A outputs are already set but the B outputs
                    // stay 0, and the caller gets false.
                    if (!intersectionForScrBPointExists)
                        return false;
                }
            }
            else if (ScrZ[BaseEdge.GetVertB(edge).vertexIndexInArray] > 0 && ScrZ[BaseEdge.GetVertB(edge).vertexIndexInArray] < 1)
            {
                // Mirror of the A branch, reached only when A is out of view and B is in view, so
                // the inner check on A below fails in this path.
                scrXB = ScrX[BaseEdge.GetVertB(edge).vertexIndexInArray];
                scrYB = ScrY[BaseEdge.GetVertB(edge).vertexIndexInArray];
                if (ScrZ[BaseEdge.GetVertA(edge).vertexIndexInArray] > 0 && ScrZ[BaseEdge.GetVertA(edge).vertexIndexInArray] < 1)
                {
                    scrXA = ScrX[BaseEdge.GetVertA(edge).vertexIndexInArray];
                    scrYA = ScrY[BaseEdge.GetVertA(edge).vertexIndexInArray];
                }
                else
                {
                    bool intersectionForScrAPointExists;
                    // B is the in-view endpoint and is therefore passed first, so the clip point
                    // lands in the A outputs.
                    this.GetLineIntersectionPointWithViewPlane(BaseVertex.ComputeWorldPosition((Vertex)this.ar_Vertexs[BaseEdge.GetVertB(edge).vertexIndexInArray]), BaseVertex.ComputeWorldPosition((Vertex)this.ar_Vertexs[BaseEdge.GetVertA(edge).vertexIndexInArray]), out scrXA, out scrYA, out intersectionForScrAPointExists);
                    if (!intersectionForScrAPointExists)
                        return false;
                }
            }
            // Reached when both endpoints are in view, when one endpoint was clipped successfully,
            // or when neither endpoint is in view.
            return true;
        }
        /// <summary>
        /// Convenience overload that respects the freeze state, because it passes false for
        /// ignoreFreezeStatus.
        /// </summary>
        public void UpdatePolygonScrRect()
        {
            this.UpdatePolygonScrRect(false);
        }

        /// <summary>
        /// Variant meant for a background thread. It does the same polygon and edge work as
        /// UpdatePolygonScrRect(bool), with three differences: it does not check
        /// updateScrData_Forced, it limits parallelism to leave cores free, and each loop polls a
        /// designer flag so it can stop early when new screen data is requested.
        /// </summary>
        public void UpdatePolygonScrRect_ForSideThread(bool ignoreFreezeStatus)
        {
            // A frozen character holder skips the update unless the caller explicitly overrides
            // the freeze.
            if (this.characterHolder.FreezedSoUnsnapable && !ignoreFreezeStatus)
                return;

            if (Disabled)
                return;
            // While the view is being navigated, no screen data is updated, so the previous
            // results stay in place until a later call.
            if (modelDesigner.graphicWindow.viewNavigationActivated)
                return;

            // The region is created here and disposed at the end of the method. Any code added
            // between those two points must not return early, or the region will not be disposed.
            Region sceneRegion = this.GetSceneRegion();

            //Set Present Target
            int pind = modelDesigner.graphicWindow.SelectedPresentTargetIndex;
            // Same present-target selection as in GetEdgeScreenPoints. Index 0 and any unknown
            // index use set 0.
            float[] ScrX = this.ar_VertexScrPresentInfosScrX0;
            if (pind == 1) ScrX = this.ar_VertexScrPresentInfosScrX1;
            if (pind == 2) ScrX = this.ar_VertexScrPresentInfosScrX2;
            if (pind == 3) ScrX = this.ar_VertexScrPresentInfosScrX3;

            //
            float[] ScrY = this.ar_VertexScrPresentInfosScrY0;
            if (pind == 1) ScrY = this.ar_VertexScrPresentInfosScrY1;
            if (pind == 2) ScrY = this.ar_VertexScrPresentInfosScrY2;
            if (pind == 3) ScrY = this.ar_VertexScrPresentInfosScrY3;
            //
            float[] ScrZ = this.ar_VertexScrPresentInfosScrZ0;
            if (pind == 1) ScrZ = this.ar_VertexScrPresentInfosScrZ1;
            if (pind == 2) ScrZ = this.ar_VertexScrPresentInfosScrZ2;
            if (pind == 3) ScrZ = this.ar_VertexScrPresentInfosScrZ3;
            // An instance computes polygon rectangles only, and reads each polygon's hidden flag
            // from its source component at the same index. This requires
            // instanceSourceComponent.ar_Polys to have at least as many entries as this.ar_Polys.
            if (IsInstance)
            {
                //Live Update  in View
                if (ar_Polys.Length > 0)
                {

                    // Sequential path, used when multithreading is globally disabled.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || (ar_Polys.Length < 1))
                    {
                        for (int i = 0; i < this.ar_Polys.Length; i++)
                        {
                            //Get Out if needed:
                            if (modelDesigner.updateScrDataRequired_NotWaitingForScrDataGeneralThreadCompleted == true)
                                break;

                            // Between polygons the loop checks
                            // updateScrDataRequired_NotWaitingForScrDataGeneralThreadCompleted;
                            // once it is true, the remaining polygons keep their previous
                            // rectangles.
                            if (this.instanceSourceComponent.ar_Polys[i].hidden==false)
                                this.GetPolyScrBoundingRectangle(i);
                        }
                    }
                    else
                    {
                        // Partitioner.Create(0, n) splits the index range into contiguous
                        // half-open chunks [Item1, Item2), so each worker loops over a block of
                        // indices instead of taking one delegate call per polygon.
                        var rangePartitioner = Partitioner.Create(0, ar_Polys.Length);
                        int procCount = Environment.ProcessorCount;                        
                        // Leaves one core free on machines with up to 4 cores and two on larger
                        // ones, with a minimum of 1. For example, 8 cores give 6 workers, 4 give
                        // 3, 2 give 1 and 1 gives max(1, 0) = 1.
                        int degreeOfParallelism = Math.Max(1, procCount - ((procCount > 4) ? 2 : 1));
                        ParallelOptions parallelOptions = new ParallelOptions();
                        parallelOptions.MaxDegreeOfParallelism = degreeOfParallelism;
                        Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                        {
                            // Chunks cover disjoint index ranges, so each polygon index is handled
                            // by exactly one worker.
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                //Get Out if needed:
                                if (modelDesigner.updateScrDataRequired_NotWaitingForScrDataGeneralThreadCompleted == true)
                                    break;

                                // The break above leaves only the current chunk's loop. The other
                                // chunks stop on their own when they next read the same flag, so a
                                // cancelled pass can leave a mix of updated and old rectangles.
                                if (this.instanceSourceComponent.ar_Polys[i].hidden == false)
                                    this.GetPolyScrBoundingRectangle(i);
                            }
                        });
                    }
                }                
            }
            else
            {
                // Non-instance components use their own hidden flags and also refresh the edge
                // screen data below.
                if (ar_Polys.Length > 0)
                {

                    if (AbstractGraphicWindow.MultiThreadingDisabled || (ar_Polys.Length < 1))
                    {
                        for (int i = 0; i < this.ar_Polys.Length; i++)
                        {
                            //Get Out if needed:
                            if (modelDesigner.updateScrDataRequired_NotWaitingForScrDataGeneralThreadCompleted == true)
                                break;

                            if (this.ar_Polys[i].hidden == false)
                                this.GetPolyScrBoundingRectangle(i);
                        }
                    }
                    else
                    {
                        // Same chunking and worker cap as in the instance branch.
                        var rangePartitioner = Partitioner.Create(0, ar_Polys.Length);
                        int procCount = Environment.ProcessorCount;                        
                        int degreeOfParallelism = Math.Max(1, procCount - ((procCount > 4) ? 2 : 1));
                        ParallelOptions parallelOptions = new ParallelOptions();
                        parallelOptions.MaxDegreeOfParallelism = degreeOfParallelism;
                        Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                //Get Out if needed:
                                if (modelDesigner.updateScrDataRequired_NotWaitingForScrDataGeneralThreadCompleted == true)
                                    break;

                                if (this.ar_Polys[i].hidden == false)
                                    this.GetPolyScrBoundingRectangle(i);
                            }
                        });
                    }
                }

                //Update Edge Screen Points:
                if (ar_Edges.Length > 0)
                {
                    // Each edge gets an isInView flag and two screen points in
                    // ar_EdgeScrPresentInfos at the same index as the edge.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || (ar_Edges.Length < 1))
                    {
                        for (int i = 0; i < this.ar_Edges.Length; i++)
                        {
                            // The edge loops poll updateScrDataRequired, a different flag from the
                            // one the polygon loops poll. A cancelled pass leaves later edges with
                            // their previous values.
                            if (modelDesigner.updateScrDataRequired == true)
                                break;
                            // Edge endpoints are vertex indices into the screen arrays and into
                            // ar_VertexGeometryInfos.
                            int av = ar_EdgeGeometryInfos[i].vertA;
                            int bv = ar_EdgeGeometryInfos[i].vertB;

                            // Both points default to the raw cached screen positions. They are
                            // only replaced when a perspective edge is clipped.
                            PointF scrA = new PointF(ScrX[av], ScrY[av]);
                            PointF scrB = new PointF(ScrX[bv], ScrY[bv]);
                            bool isInView = false;
                            // Orthographic view: one endpoint with depth in (0, 1) is enough to
                            // mark the edge visible, and the unclipped screen points are kept even
                            // if the other endpoint is outside the depth range.
                            if (modelDesigner.graphicWindow.orthographicView == true)
                            {
                                if ((ScrZ[av] > 0 && ScrZ[av] < 1) || (ScrZ[bv] > 0 && ScrZ[bv] < 1))
                                    isInView = true;

                            }
                            else
                            {
                                // Perspective view: both endpoints in range means the edge is
                                // visible as is. If neither endpoint is in range, isInView stays
                                // false.
                                if (ScrZ[av] > 0 && ScrZ[av] < 1 && ScrZ[bv] > 0 && ScrZ[bv] < 1)
                                    isInView = true;
                                else
                                {
                                    // Exactly one endpoint is in range here, so one side is taken
                                    // from the cache and the other is computed as a clip point.
                                    if ((ScrZ[av] > 0 && ScrZ[av] < 1) || (ScrZ[bv] > 0 && ScrZ[bv] < 1))
                                    {
                                        float scrXA;
                                        float scrYA;
                                        bool inViewA;
                                        if (ScrZ[av] > 0 && ScrZ[av] < 1)
                                        {
                                            scrXA = ScrX[av];
                                            scrYA = ScrY[av];
                                            inViewA = true;
                                        }
                                        else
                                        {

                                            // The vertex positions are transformed with the
                                            // frame's combined matrix. The in-view endpoint B is
                                            // passed first, following the same argument order as
                                            // GetEdgeScreenPoints.
                                            this.GetLineIntersectionPointWithViewPlane(Vector3.TransformCoordinate(ar_VertexGeometryInfos[bv].vPos_XXX, frame.CombinedTransformationMatrix), Vector3.TransformCoordinate(ar_VertexGeometryInfos[av].vPos_XXX, frame.CombinedTransformationMatrix), out scrXA, out scrYA, out inViewA);
                                        }
                                        float scrXB;
                                        float scrYB;
                                        bool inViewB;
                                        if (ScrZ[bv] > 0 && ScrZ[bv] < 1)
                                        {
                                            scrXB = ScrX[bv];
                                            scrYB = ScrY[bv];
                                            inViewB = true;
                                        }
                                        else
                                        {
                                            // The in-view endpoint A is passed first, and the clip
                                            // point becomes B's screen position.
                                            this.GetLineIntersectionPointWithViewPlane(Vector3.TransformCoordinate(ar_VertexGeometryInfos[av].vPos_XXX, frame.CombinedTransformationMatrix), Vector3.TransformCoordinate(ar_VertexGeometryInfos[bv].vPos_XXX, frame.CombinedTransformationMatrix), out scrXB, out scrYB, out inViewB);
                                        }
                                        // If the clip point was found, the edge is marked visible
                                        // and its points are replaced: the A result is stored in
                                        // scrB and the B result in scrA. If it was not found, the
                                        // edge stays not in view with its raw points.
                                        if (inViewA && inViewB)
                                        {
                                            scrB = new PointF(scrXA, scrYA);
                                            scrA = new PointF(scrXB, scrYB);
                                            isInView = true;
                                        }
                                    }
                                }
                            }

                            // The three fields are written from locals at the end of each
                            // iteration, and each index belongs to a single chunk, so parallel
                            // workers never write the same entry.
                            this.ar_EdgeScrPresentInfos[i].isInView = isInView;
                            this.ar_EdgeScrPresentInfos[i].scrPtA = scrA;
                            this.ar_EdgeScrPresentInfos[i].scrPtB = scrB;
                        }
                    }
                    else
                    {
                        var rangePartitioner = Partitioner.Create(0, ar_Edges.Length);
                        int procCount = Environment.ProcessorCount;                            
                        // Same worker cap as the polygon pass, for example 16 cores give 14
                        // workers.
                        int degreeOfParallelism = Math.Max(1, procCount - ((procCount > 4) ? 2 : 1));
                        ParallelOptions parallelOptions = new ParallelOptions();
                        parallelOptions.MaxDegreeOfParallelism = degreeOfParallelism;
                        Parallel.ForEach(rangePartitioner, parallelOptions, (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                // Per-chunk cancellation check for the parallel edge pass, using
                                // the same flag as the sequential edge loop.
                                if (modelDesigner.updateScrDataRequired == true)
                                    break;
                                int av = ar_EdgeGeometryInfos[i].vertA;
                                int bv = ar_EdgeGeometryInfos[i].vertB;

                                PointF scrA = new PointF(ScrX[av], ScrY[av]);
                                PointF scrB = new PointF(ScrX[bv], ScrY[bv]);
                                bool isInView = false;
                                if (modelDesigner.graphicWindow.orthographicView == true)
                                {
                                    if ((ScrZ[av] > 0 && ScrZ[av] < 1) || (ScrZ[bv] > 0 && ScrZ[bv] < 1))
                                        isInView = true;

                                }
                                else
                                {
                                    if (ScrZ[av] > 0 && ScrZ[av] < 1 && ScrZ[bv] > 0 && ScrZ[bv] < 1)
                                        isInView = true;
                                    else
                                    {
                                        if ((ScrZ[av] > 0 && ScrZ[av] < 1) || (ScrZ[bv] > 0 && ScrZ[bv] < 1))
                                        {
                                            float scrXA;
                                            float scrYA;
                                            bool inViewA;
                                            if (ScrZ[av] > 0 && ScrZ[av] < 1)
                                            {
                                                scrXA = ScrX[av];
                                                scrYA = ScrY[av];
                                                inViewA = true;
                                            }
                                            else
                                            {

                                                this.GetLineIntersectionPointWithViewPlane(Vector3.TransformCoordinate(ar_VertexGeometryInfos[bv].vPos_XXX, frame.CombinedTransformationMatrix), Vector3.TransformCoordinate(ar_VertexGeometryInfos[av].vPos_XXX, frame.CombinedTransformationMatrix), out scrXA, out scrYA, out inViewA);
                                            }
                                            float scrXB;
                                            float scrYB;
                                            bool inViewB;
                                            if (ScrZ[bv] > 0 && ScrZ[bv] < 1)
                                            {
                                                scrXB = ScrX[bv];
                                                scrYB = ScrY[bv];
                                                inViewB = true;
                                            }
                                            else
                                            {
                                                this.GetLineIntersectionPointWithViewPlane(Vector3.TransformCoordinate(ar_VertexGeometryInfos[av].vPos_XXX, frame.CombinedTransformationMatrix), Vector3.TransformCoordinate(ar_VertexGeometryInfos[bv].vPos_XXX, frame.CombinedTransformationMatrix), out scrXB, out scrYB, out inViewB);
                                            }
                                            if (inViewA && inViewB)
                                            {
                                                scrB = new PointF(scrXA, scrYA);
                                                scrA = new PointF(scrXB, scrYB);
                                                isInView = true;
                                            }
                                        }
                                    }
                                }

                                // Results are stored per edge index, exactly as in the sequential
                                // path.
                                this.ar_EdgeScrPresentInfos[i].isInView = isInView;
                                this.ar_EdgeScrPresentInfos[i].scrPtA = scrA;
                                this.ar_EdgeScrPresentInfos[i].scrPtB = scrB;
                            }
                        });
                    }
                }
            }
            // Reached on every non-returning path, including passes that were cut short by the
            // flags.
            sceneRegion.Dispose();
        }

        /// <summary>
        /// Das Ermitteln der Liniensegmente die aktuell im Clip sind,
        /// sowie der dafür nötigen Bildschirmkoordinaten der Würfelebene(projection)
        /// </summary>
        
        public void UpdatePolygonScrRect(bool ignoreFreezeStatus)
        {
            // When a forced screen-data update is pending, this pass does nothing. The side-thread
            // variant does not perform this check.
            if (this.updateScrData_Forced)
                return;

            // Same freeze, disabled and navigation guards as in the side-thread variant, checked
            // in the same order after the forced check.
            if (this.characterHolder.FreezedSoUnsnapable && !ignoreFreezeStatus)
                return;

            if (Disabled)
                return;
            
            if (modelDesigner.graphicWindow.viewNavigationActivated)
                return;

            // Disposed at the end of the method, so any new early return must come before this
            // line.
            Region sceneRegion = this.GetSceneRegion();

            //Set Present Target
            int pind = modelDesigner.graphicWindow.SelectedPresentTargetIndex;
            float[] ScrX = this.ar_VertexScrPresentInfosScrX0;
            if (pind == 1) ScrX = this.ar_VertexScrPresentInfosScrX1;
            if (pind == 2) ScrX = this.ar_VertexScrPresentInfosScrX2;
            if (pind == 3) ScrX = this.ar_VertexScrPresentInfosScrX3;
            //
            float[] ScrY = this.ar_VertexScrPresentInfosScrY0;
            if (pind == 1) ScrY = this.ar_VertexScrPresentInfosScrY1;
            if (pind == 2) ScrY = this.ar_VertexScrPresentInfosScrY2;
            if (pind == 3) ScrY = this.ar_VertexScrPresentInfosScrY3;
            //
            float[] ScrZ = this.ar_VertexScrPresentInfosScrZ0;
            if (pind == 1) ScrZ = this.ar_VertexScrPresentInfosScrZ1;
            if (pind == 2) ScrZ = this.ar_VertexScrPresentInfosScrZ2;
            if (pind == 3) ScrZ = this.ar_VertexScrPresentInfosScrZ3;
            // Instances compute polygon rectangles only, with hidden flags taken from the source
            // component at the same index.
            if (this.IsInstance)
            {
                //Live Update  in View
                if (ar_Polys.Length > 0)
                {
                    // This method has no cancellation checks, so every pass always processes all
                    // polygons and edges.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || (ar_Polys.Length < 1))
                    {
                        for (int i = 0; i < this.ar_Polys.Length; i++)
                        {
                            if (this.instanceSourceComponent.ar_Polys[i].hidden == false)
                                this.GetPolyScrBoundingRectangle(i);
                        }
                    }
                    else
                    {
                        var rangePartitioner = Partitioner.Create(0, ar_Polys.Length);
                        // No ParallelOptions are passed, so the default scheduler decides how many
                        // workers run, unlike the capped side-thread variant.
                        Parallel.ForEach(rangePartitioner, (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                                if (this.instanceSourceComponent.ar_Polys[i].hidden == false)
                                    this.GetPolyScrBoundingRectangle(i);
                        });
                    }
                }                
            }
            else
            {
                if (ar_Polys.Length > 0)
                {

                    if (AbstractGraphicWindow.MultiThreadingDisabled || (ar_Polys.Length < 1))
                    {
                        for (int i = 0; i < this.ar_Polys.Length; i++)
                        {
                            if (this.ar_Polys[i].hidden == false)
                                this.GetPolyScrBoundingRectangle(i);
                        }
                    }
                    else
                    {
                        var rangePartitioner = Partitioner.Create(0, ar_Polys.Length);
                        // Each chunk walks its own half-open index range, so polygon indices are
                        // never shared between workers.
                        Parallel.ForEach(rangePartitioner, (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                                if (this.ar_Polys[i].hidden == false)
                                    this.GetPolyScrBoundingRectangle(i);
                        });
                    }
                }

                //Update Edges screen points
                if (ar_Edges.Length > 0)
                {
                    // The edge pass uses the same visibility rules as the side-thread variant: an
                    // orthographic view needs one endpoint in the depth range, and a perspective
                    // view needs both in range or a successful clip of the out-of-range end.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || (ar_Edges.Length < 1))
                    {
                        for (int i = 0; i < this.ar_Edges.Length; i++)
                        {
                            // Endpoint indices are read per edge and used for both the cached
                            // screen arrays and the geometry positions.
                            int av = ar_EdgeGeometryInfos[i].vertA;
                            int bv = ar_EdgeGeometryInfos[i].vertB;

                            PointF scrA = new PointF(ScrX[av], ScrY[av]);
                            PointF scrB = new PointF(ScrX[bv], ScrY[bv]);
                            bool isInView = false;
                            if (modelDesigner.graphicWindow.orthographicView == true)
                            {
                                if ((ScrZ[av] > 0 && ScrZ[av] < 1) || (ScrZ[bv] > 0 && ScrZ[bv] < 1))
                                    isInView = true;

                            }
                            else
                            {
                                if (ScrZ[av] > 0 && ScrZ[av] < 1 && ScrZ[bv] > 0 && ScrZ[bv] < 1)
                                    isInView = true;
                                else
                                {
                                    if ((ScrZ[av] > 0 && ScrZ[av] < 1) || (ScrZ[bv] > 0 && ScrZ[bv] < 1))
                                    {
                                        float scrXA;
                                        float scrYA;
                                        bool inViewA;
                                        if (ScrZ[av] > 0 && ScrZ[av] < 1)
                                        {
                                            scrXA = ScrX[av];
                                            scrYA = ScrY[av];
                                            inViewA = true;
                                        }
                                        else
                                        {

                                            // The out-of-view A endpoint is clipped against the
                                            // view plane, with the in-view B endpoint passed
                                            // first.
                                            this.GetLineIntersectionPointWithViewPlane(Vector3.TransformCoordinate(ar_VertexGeometryInfos[bv].vPos_XXX, frame.CombinedTransformationMatrix), Vector3.TransformCoordinate(ar_VertexGeometryInfos[av].vPos_XXX, frame.CombinedTransformationMatrix), out scrXA, out scrYA, out inViewA);
                                        }
                                        float scrXB;
                                        float scrYB;
                                        bool inViewB;
                                        if (ScrZ[bv] > 0 && ScrZ[bv] < 1)
                                        {
                                            scrXB = ScrX[bv];
                                            scrYB = ScrY[bv];
                                            inViewB = true;
                                        }
                                        else
                                        {
                                            this.GetLineIntersectionPointWithViewPlane(Vector3.TransformCoordinate(ar_VertexGeometryInfos[av].vPos_XXX, frame.CombinedTransformationMatrix), Vector3.TransformCoordinate(ar_VertexGeometryInfos[bv].vPos_XXX, frame.CombinedTransformationMatrix), out scrXB, out scrYB, out inViewB);
                                        }
                                        // When both sides resolve, A's result is stored in scrB
                                        // and B's in scrA, and the edge is flagged visible.
                                        if (inViewA && inViewB)
                                        {
                                            scrB = new PointF(scrXA, scrYA);
                                            scrA = new PointF(scrXB, scrYB);
                                            isInView = true;
                                        }
                                    }
                                }
                            }

                            // Every edge entry is overwritten on each full pass, including edges
                            // that turn out not to be in view.
                            this.ar_EdgeScrPresentInfos[i].isInView = isInView;
                            this.ar_EdgeScrPresentInfos[i].scrPtA = scrA;
                            this.ar_EdgeScrPresentInfos[i].scrPtB = scrB;
                        }
                    }
                    else
                    {
                        var rangePartitioner = Partitioner.Create(0, ar_Edges.Length);
                        // Disjoint chunks mean each ar_EdgeScrPresentInfos entry is written by one
                        // worker only.
                        Parallel.ForEach(rangePartitioner, (range, loopState) =>
                        {

                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                int av = ar_EdgeGeometryInfos[i].vertA;
                                int bv = ar_EdgeGeometryInfos[i].vertB;

                                PointF scrA = new PointF(ScrX[av], ScrY[av]);
                                PointF scrB = new PointF(ScrX[bv], ScrY[bv]);
                                bool isInView = false;
                                if (modelDesigner.graphicWindow.orthographicView == true)
                                {
                                    if ((ScrZ[av] > 0 && ScrZ[av] < 1) || (ScrZ[bv] > 0 && ScrZ[bv] < 1))
                                        isInView = true;

                                }
                                else
                                {
                                    if (ScrZ[av] > 0 && ScrZ[av] < 1 && ScrZ[bv] > 0 && ScrZ[bv] < 1)
                                        isInView = true;
                                    else
                                    {
                                        if ((ScrZ[av] > 0 && ScrZ[av] < 1) || (ScrZ[bv] > 0 && ScrZ[bv] < 1))
                                        {
                                            float scrXA;
                                            float scrYA;
                                            bool inViewA;
                                            if (ScrZ[av] > 0 && ScrZ[av] < 1)
                                            {
                                                scrXA = ScrX[av];
                                                scrYA = ScrY[av];
                                                inViewA = true;
                                            }
                                            else
                                            {

                                                this.GetLineIntersectionPointWithViewPlane(Vector3.TransformCoordinate(ar_VertexGeometryInfos[bv].vPos_XXX, frame.CombinedTransformationMatrix), Vector3.TransformCoordinate(ar_VertexGeometryInfos[av].vPos_XXX, frame.CombinedTransformationMatrix), out scrXA, out scrYA, out inViewA);
                                            }
                                            float scrXB;
                                            float scrYB;
                                            bool inViewB;
                                            if (ScrZ[bv] > 0 && ScrZ[bv] < 1)
                                            {
                                                scrXB = ScrX[bv];
                                                scrYB = ScrY[bv];
                                                inViewB = true;
                                            }
                                            else
                                            {
                                                // B is out of range here, so its screen point comes
                                                // from the clip against the A–B segment, with A
                                                // passed first.
                                                this.GetLineIntersectionPointWithViewPlane(Vector3.TransformCoordinate(ar_VertexGeometryInfos[av].vPos_XXX, frame.CombinedTransformationMatrix), Vector3.TransformCoordinate(ar_VertexGeometryInfos[bv].vPos_XXX, frame.CombinedTransformationMatrix), out scrXB, out scrYB, out inViewB);
                                            }
                                            if (inViewA && inViewB)
                                            {
                                                scrB = new PointF(scrXA, scrYA);
                                                scrA = new PointF(scrXB, scrYB);
                                                isInView = true;
                                            }
                                        }
                                    }
                                }

                                this.ar_EdgeScrPresentInfos[i].isInView = isInView;
                                this.ar_EdgeScrPresentInfos[i].scrPtA = scrA;
                                this.ar_EdgeScrPresentInfos[i].scrPtB = scrB;
                            }
                        });
                    }
                }
            }
            // Releases the region obtained at the start of the method.
            sceneRegion.Dispose();
        }
    }
}
