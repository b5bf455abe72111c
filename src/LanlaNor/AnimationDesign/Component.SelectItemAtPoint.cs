/*
 * Hit-tests a mesh component's vertices, edges or polygons against a screen point and appends each
 * hit to a caller-supplied ArrayList. SelectItemAtPoint is the entry point: it skips disabled
 * components and points outside the bounding rectangle, then dispatches on the designer's current
 * object mode. Vertex and edge tests read per-view screen projections and cull flags held in four
 * parallel sets, chosen by the graphic window's SelectedPresentTargetIndex, so hits are only as
 * current as those arrays. Long loops are split into index ranges for Parallel.ForEach unless
 * multithreading is disabled, and adds from those loops go through lock(this) because ArrayList is
 * not thread-safe. Nothing here clears the list, so earlier contents stay in it.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Drawing;
using System.Threading.Tasks;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Component : BaseComponent
    {
        /// <summary>
        /// Adds every visible vertex whose projected screen position lies within allowance of (x,
        /// y) on both axes. Regular vertices come from ar_Vertexs and are tested against the
        /// regular arrays; ISO vertices come from ar_ISOVertexs and use the ISO arrays. Both kinds
        /// are looked up by their vertexIndexInArray, so that index must be valid for the arrays of
        /// the chosen view.
        /// </summary>
        private void SelectMeshVertexAtPoint(float x, float y, ArrayList objects, float allowance)
        {
            // Views 1, 2 and 3 pick their own array sets; 0 or any other value falls back to set
            // 0. The same choice is repeated for each of the eight arrays below, so they all
            // describe one view.
            int selectTargetIndx = this.modelDesigner.graphicWindow.SelectedPresentTargetIndex;
            bool[] ar_VertexCullInfos = this.ar_VertexCullInfos0;
            if (selectTargetIndx == 1)
            {
                ar_VertexCullInfos = this.ar_VertexCullInfos1;
            }
            else if (selectTargetIndx == 2)
            {
                ar_VertexCullInfos = this.ar_VertexCullInfos2;
            }
            else if (selectTargetIndx == 3)
            {
                ar_VertexCullInfos = this.ar_VertexCullInfos3;
            }
            bool[] ar_ISOVertexCullInfos = this.ar_ISOVertexCullInfos0;
            if (selectTargetIndx == 1)
            {
                ar_ISOVertexCullInfos = this.ar_ISOVertexCullInfos1;
            }
            else if (selectTargetIndx == 2)
            {
                ar_ISOVertexCullInfos = this.ar_ISOVertexCullInfos2;
            }
            else if (selectTargetIndx == 3)
            {
                ar_ISOVertexCullInfos = this.ar_ISOVertexCullInfos3;
            }
            // Screen X and Y are compared with the cursor, and Z is the depth used below to reject
            // points outside the visible depth range.
            float[] ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX0;
            if (selectTargetIndx == 1)
            {
                ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX1;
            }
            else if (selectTargetIndx == 2)
            {
                ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX2;
            }
            else if (selectTargetIndx == 3)
            {
                ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX3;
            }
            float[] ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY0;
            if (selectTargetIndx == 1)
            {
                ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY1;
            }
            else if (selectTargetIndx == 2)
            {
                ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY2;
            }
            else if (selectTargetIndx == 3)
            {
                ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY3;
            }
            float[] ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ0;
            if (selectTargetIndx == 1)
            {
                ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ1;
            }
            else if (selectTargetIndx == 2)
            {
                ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ2;
            }
            else if (selectTargetIndx == 3)
            {
                ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ3;
            }
            float[] ar_ISOVertexScrPresentInfosScrX = this.ar_ISOVertexScrPresentInfosScrX0;
            if (selectTargetIndx == 1)
            {
                ar_ISOVertexScrPresentInfosScrX = this.ar_ISOVertexScrPresentInfosScrX1;
            }
            else if (selectTargetIndx == 2)
            {
                ar_ISOVertexScrPresentInfosScrX = this.ar_ISOVertexScrPresentInfosScrX2;
            }
            else if (selectTargetIndx == 3)
            {
                ar_ISOVertexScrPresentInfosScrX = this.ar_ISOVertexScrPresentInfosScrX3;
            }
            float[] ar_ISOVertexScrPresentInfosScrY = this.ar_ISOVertexScrPresentInfosScrY0;
            if (selectTargetIndx == 1)
            {
                ar_ISOVertexScrPresentInfosScrY = this.ar_ISOVertexScrPresentInfosScrY1;
            }
            else if (selectTargetIndx == 2)
            {
                ar_ISOVertexScrPresentInfosScrY = this.ar_ISOVertexScrPresentInfosScrY2;
            }
            else if (selectTargetIndx == 3)
            {
                ar_ISOVertexScrPresentInfosScrY = this.ar_ISOVertexScrPresentInfosScrY3;
            }
            float[] ar_ISOVertexScrPresentInfosScrZ = this.ar_ISOVertexScrPresentInfosScrZ0;
            if (selectTargetIndx == 1)
            {
                ar_ISOVertexScrPresentInfosScrZ = this.ar_ISOVertexScrPresentInfosScrZ1;
            }
            else if (selectTargetIndx == 2)
            {
                ar_ISOVertexScrPresentInfosScrZ = this.ar_ISOVertexScrPresentInfosScrZ2;
            }
            else if (selectTargetIndx == 3)
            {
                ar_ISOVertexScrPresentInfosScrZ = this.ar_ISOVertexScrPresentInfosScrZ3;
            }
            // Components that are not mesh objects add nothing.
            if (this.characterHolder.isMeshObject)
            {
                if (this.ar_Vertexs.Length != 0)
                {
                    // With multithreading disabled the vertices are tested one after another on
                    // the calling thread.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || this.ar_Vertexs.Length < 1)
                    {
                        for (int i = 0; i < this.ar_Vertexs.Length; i++)
                        {
                            Vertex srcvertex = (Vertex)this.ar_Vertexs[i];
                            // The test is a square, not a circle. With x = 100, y = 50 and
                            // allowance 3, a vertex at (102.9, 52.9) passes because each offset is
                            // under 3, while one at (103, 50) fails because the comparison is
                            // strict. Z must lie strictly between 0 and 1, so a depth of exactly 0
                            // or 1 is rejected.
                            if (!BaseVertex.IsHidden(srcvertex) && !ar_VertexCullInfos[srcvertex.vertexIndexInArray] && Math.Abs(ar_VertexScrPresentInfosScrX[srcvertex.vertexIndexInArray] - x) < allowance && Math.Abs(ar_VertexScrPresentInfosScrY[srcvertex.vertexIndexInArray] - y) < allowance && ar_VertexScrPresentInfosScrZ[srcvertex.vertexIndexInArray] > 0f && ar_VertexScrPresentInfosScrZ[srcvertex.vertexIndexInArray] < 1f)
                            {
                                // The serial loop takes the same lock as the parallel branch.
                                lock (this)
                                {
                                    objects.Add(srcvertex);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Partitioner.Create splits 0..Length into contiguous ranges, so each
                        // worker runs a plain for loop instead of calling the delegate once per
                        // vertex. The captured arrays are only read here, and only the shared list
                        // is written.
                        Parallel.ForEach(Partitioner.Create(0, this.ar_Vertexs.Length), delegate (Tuple<int, int> range, ParallelLoopState loopState)
                        {
                            for (int j = range.Item1; j < range.Item2; j++)
                            {
                                Vertex srcvertex2 = (Vertex)this.ar_Vertexs[j];
                                if (!BaseVertex.IsHidden(srcvertex2) && !ar_VertexCullInfos[srcvertex2.vertexIndexInArray] && Math.Abs(ar_VertexScrPresentInfosScrX[srcvertex2.vertexIndexInArray] - x) < allowance && Math.Abs(ar_VertexScrPresentInfosScrY[srcvertex2.vertexIndexInArray] - y) < allowance && ar_VertexScrPresentInfosScrZ[srcvertex2.vertexIndexInArray] > 0f && ar_VertexScrPresentInfosScrZ[srcvertex2.vertexIndexInArray] < 1f)
                                {
                                    // Concurrent workers append to one ArrayList, so each append
                                    // is serialized on the component.
                                    lock (this)
                                    {
                                        objects.Add(srcvertex2);
                                    }
                                }
                            }
                        });
                    }
                }
                // Parallel.ForEach returns only after all ranges finish, so this loop never runs
                // alongside the workers and adds without a lock. It sits outside the length check,
                // so ISO vertices are still tested when ar_Vertexs is empty.
                foreach (Vertex srcvertex3 in this.ar_ISOVertexs)
                {
                    if (!BaseVertex.IsHidden(srcvertex3) && !ar_ISOVertexCullInfos[srcvertex3.vertexIndexInArray] && Math.Abs(ar_ISOVertexScrPresentInfosScrX[srcvertex3.vertexIndexInArray] - x) < allowance && Math.Abs(ar_ISOVertexScrPresentInfosScrY[srcvertex3.vertexIndexInArray] - y) < allowance && ar_ISOVertexScrPresentInfosScrZ[srcvertex3.vertexIndexInArray] > 0f && ar_ISOVertexScrPresentInfosScrZ[srcvertex3.vertexIndexInArray] < 1f)
                    {
                        objects.Add(srcvertex3);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the designer-wide mouseSelectionAllowance as the pick tolerance.
        /// </summary>
        public void SelectEdgeAtPoint(float x, float y, ArrayList objects, bool ignoreCulling)
        {
            this.SelectEdgeAtPoint(x, y, objects, ignoreCulling, ModelDesigner.mouseSelectionAllowance);
        }

        /// <summary>
        /// Public callers get neither subdivision-hidden edges nor endpoint snapping, unless the
        /// static AllowSubdEdgeSelection switch turns the former on.
        /// </summary>
        public void SelectEdgeAtPoint(float x, float y, ArrayList objects, bool ignoreCulling, float allowance)
        {
            this.SelectEdgeAtPoint(x, y, objects, ignoreCulling, false, false, allowance);
        }

        /// <summary>
        /// Adds the edges under (x, y) to objects. Instance components test InstanceEdge wrappers
        /// with IsCursorOverInstanceEdge and skip edges already in the list. Ordinary components
        /// test Edge objects with IsCursorOverEdge, honour the snapping-exclusion list, and append
        /// without checking for duplicates.
        /// </summary>
        private void SelectEdgeAtPoint(float x, float y, ArrayList objects, bool ignoreCulling, bool allowSubdEdges, bool canSnapToEndPoint, float allowance)
        {
            bool[] ar_EdgeCullInfos;
            // A global switch overrides whatever the caller passed.
            if (Component.AllowSubdEdgeSelection)
            {
                allowSubdEdges = true;
            }
            if (this.characterHolder.isMeshObject && this.ar_Edges.Length != 0)
            {
                // For an instance with a known source, the source's world placement is undone, its
                // vScale reapplied and the instance transform added. SlimDX multiplies row
                // vectors, so the matrices apply left to right. The result is refreshed in the
                // field before any edge is tested.
                if (this.IsInstance && this.instanceSourceComponent != null)
                {
                    Component comp = this;
                    CharacterHolder charAssIfMesh = (CharacterHolder)comp.characterHolder;
                    this.matWorldFromInstanceSource = Matrix.Invert(((BasicVisibleObject)comp.instanceSourceComponent.characterHolder.CharacterObject).ObjectMatrix) * Matrix.Scaling(((BasicVisibleObject)comp.instanceSourceComponent.characterHolder.CharacterObject).vScale) * charAssIfMesh.InstanceTransformMatrix;
                }
                // The cull set follows the same view choice as the vertex arrays: 1 to 3 select
                // their own set, anything else uses set 0.
                int selectTargetIndx = this.modelDesigner.graphicWindow.SelectedPresentTargetIndex;
                ar_EdgeCullInfos = this.ar_EdgeCullInfos0;
                if (selectTargetIndx == 1)
                {
                    ar_EdgeCullInfos = this.ar_EdgeCullInfos1;
                }
                else if (selectTargetIndx == 2)
                {
                    ar_EdgeCullInfos = this.ar_EdgeCullInfos2;
                }
                else if (selectTargetIndx == 3)
                {
                    ar_EdgeCullInfos = this.ar_EdgeCullInfos3;
                }
                // Instance components keep InstanceEdge entries in ar_Edges, so these casts hold
                // only for them.
                if (this.IsInstance)
                {
                    if (this.ar_Edges.Length != 0)
                    {
                        if (AbstractGraphicWindow.MultiThreadingDisabled || this.ar_Edges.Length < 1)
                        {
                            for (int i = 0; i < this.ar_Edges.Length; i++)
                            {
                                InstanceEdge instEdge = (InstanceEdge)this.ar_Edges[i];
                                // Edges of hidden polygons are always skipped, and edges hidden by
                                // subdivision count only when allowSubdEdges is set.
                                if (!BaseEdge.IsPolyHidden(instEdge.edge) && (allowSubdEdges || !instEdge.edge.subdivisionHidden))
                                {
                                    // ignoreCulling lets back-facing or otherwise culled edges be
                                    // picked.
                                    if ((!ar_EdgeCullInfos[instEdge.edgeIndexInArray] || ignoreCulling) && this.IsCursorOverInstanceEdge(x, y, instEdge, allowance, canSnapToEndPoint))
                                    {
                                        lock (this)
                                        {
                                            // The Contains check keeps an InstanceEdge from being
                                            // added twice when the list already holds it from an
                                            // earlier call. It runs inside the lock, so the check
                                            // and the add happen as one step.
                                            if (!objects.Contains(instEdge))
                                            {
                                                objects.Add(instEdge);
                                            }
                                        }
                                        continue;
                                    }
                                    continue;
                                }
                            }
                            return;
                        }
                        // Same tests as the serial loop, spread over index ranges, with appends
                        // serialized on the component.
                        Parallel.ForEach(Partitioner.Create(0, this.ar_Edges.Length), delegate (Tuple<int, int> range, ParallelLoopState loopState)
                        {
                            for (int j = range.Item1; j < range.Item2; j++)
                            {
                                InstanceEdge instEdge2 = (InstanceEdge)this.ar_Edges[j];
                                if (!BaseEdge.IsPolyHidden(instEdge2.edge) && (allowSubdEdges || !instEdge2.edge.subdivisionHidden))
                                {
                                    if ((!ar_EdgeCullInfos[instEdge2.edgeIndexInArray] || ignoreCulling) && this.IsCursorOverInstanceEdge(x, y, instEdge2, allowance, canSnapToEndPoint))
                                    {
                                        lock (this)
                                        {
                                            if (!objects.Contains(instEdge2))
                                            {
                                                objects.Add(instEdge2);
                                            }
                                        }
                                        continue;
                                    }
                                    continue;
                                }
                            }
                        });
                        return;
                    }
                }
                else
                {
                    // Exclusion is enabled only when the transform manager has excluded edges and
                    // lists this component among the ones whose sub-objects are excluded from
                    // snapping.
                    bool hasExclusiveEdges = false;
                    if (ModelDesigner.TransformManager.excludeSnappingEdges.Count > 0 && ModelDesigner.TransformManager.excludeSnappingSuobjectComponents.Contains(this))
                    {
                        hasExclusiveEdges = true;
                    }
                    if (hasExclusiveEdges)
                    {
                        // Every flag of this component is cleared first, so flags set by an
                        // earlier call do not linger after the exclusion list changes.
                        for (int j = 0; j < this.ar_Edges.Length; j++)
                        {
                            Edge srcEdge = (Edge)this.ar_Edges[j];
                            this.ar_EdgeModelingAidInfos[srcEdge.edgeIndexInArray].snappingExcludeFlag = false;
                        }
                        // Flags are written into each excluded edge's own component, which may not
                        // be this one. Edges that ContainedInComponent rejects are left alone.
                        foreach (Edge exclusiveEdge in ModelDesigner.TransformManager.excludeSnappingEdges)
                        {
                            if (BaseEdge.ContainedInComponent(exclusiveEdge))
                            {
                                ((Component)exclusiveEdge.component).ar_EdgeModelingAidInfos[exclusiveEdge.edgeIndexInArray].snappingExcludeFlag = true;
                            }
                        }
                    }
                    // When the extra-tiny selection tolerance is on, subdivision-hidden edges
                    // become pickable too. This applies only to ordinary components, not to
                    // instances.
                    if (ModelDesigner.useExtraTinyMouseSelectionAllowance)
                    {
                        allowSubdEdges = true;
                    }
                    if (this.ar_Edges.Length != 0)
                    {
                        if (AbstractGraphicWindow.MultiThreadingDisabled || this.ar_Edges.Length < 1)
                        {
                            for (int k = 0; k < this.ar_Edges.Length; k++)
                            {
                                Edge srcEdge2 = (Edge)this.ar_Edges[k];
                                if (!BaseEdge.IsPolyHidden(srcEdge2))
                                {
                                    // The checks run in order: subdivision visibility, then
                                    // culling, then snapping exclusion, then the geometric test.
                                    // An edge the earlier flags reject never reaches
                                    // IsCursorOverEdge. There is no Contains check here, so
                                    // calling again with the same list can add an edge twice.
                                    if ((allowSubdEdges || !srcEdge2.subdivisionHidden) && (!ar_EdgeCullInfos[srcEdge2.edgeIndexInArray] || ignoreCulling) && (!hasExclusiveEdges || !this.ar_EdgeModelingAidInfos[srcEdge2.edgeIndexInArray].snappingExcludeFlag) && this.IsCursorOverEdge(x, y, srcEdge2, allowance, canSnapToEndPoint))
                                    {
                                        lock (this)
                                        {
                                            objects.Add(srcEdge2);
                                        }
                                        continue;
                                    }
                                    continue;
                                }
                            }
                            return;
                        }
                        // Parallel form of the loop above, reading the hasExclusiveEdges value
                        // computed before it starts.
                        Parallel.ForEach(Partitioner.Create(0, this.ar_Edges.Length), delegate (Tuple<int, int> range, ParallelLoopState loopState)
                        {
                            for (int m = range.Item1; m < range.Item2; m++)
                            {
                                Edge srcEdge3 = (Edge)this.ar_Edges[m];
                                if (!BaseEdge.IsPolyHidden(srcEdge3))
                                {
                                    if ((allowSubdEdges || !srcEdge3.subdivisionHidden) && (!ar_EdgeCullInfos[srcEdge3.edgeIndexInArray] || ignoreCulling) && (!hasExclusiveEdges || !this.ar_EdgeModelingAidInfos[srcEdge3.edgeIndexInArray].snappingExcludeFlag) && this.IsCursorOverEdge(x, y, srcEdge3, allowance, canSnapToEndPoint))
                                    {
                                        lock (this)
                                        {
                                            objects.Add(srcEdge3);
                                        }
                                        continue;
                                    }
                                    continue;
                                }
                            }
                        });
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Tests only the edges in ar_EdgesIn, not the whole component. The list must hold
        /// InstanceEdge items for instance components and Edge items otherwise, matching the casts
        /// below.
        /// </summary>
        private void SelectEdgeAtPoint(float x, float y, ArrayList objects, bool ignoreCulling, ArrayList ar_EdgesIn)
        {
            // This path ignores the designer's allowance: it always uses a 2-pixel tolerance and
            // allows snapping to endpoints.
            float allowance = 2f;
            bool canSnapToEndPoint = true;
            if (this.characterHolder.isMeshObject && ar_EdgesIn.Count > 0)
            {
                if (this.IsInstance && this.instanceSourceComponent != null)
                {
                    Component comp = this;
                    CharacterHolder charAssIfMesh = (CharacterHolder)comp.characterHolder;
                    this.matWorldFromInstanceSource = Matrix.Invert(((BasicVisibleObject)comp.instanceSourceComponent.characterHolder.CharacterObject).ObjectMatrix) * Matrix.Scaling(((BasicVisibleObject)comp.instanceSourceComponent.characterHolder.CharacterObject).vScale) * charAssIfMesh.InstanceTransformMatrix;
                }
                int selectTargetIndx = this.modelDesigner.graphicWindow.SelectedPresentTargetIndex;
                bool[] ar_EdgeCullInfos = this.ar_EdgeCullInfos0;
                if (selectTargetIndx == 1)
                {
                    ar_EdgeCullInfos = this.ar_EdgeCullInfos1;
                }
                else if (selectTargetIndx == 2)
                {
                    ar_EdgeCullInfos = this.ar_EdgeCullInfos2;
                }
                else if (selectTargetIndx == 3)
                {
                    ar_EdgeCullInfos = this.ar_EdgeCullInfos3;
                }
                if (this.IsInstance)
                {
                    if (ar_EdgesIn.Count > 0)
                    {
                        if (AbstractGraphicWindow.MultiThreadingDisabled || ar_EdgesIn.Count < 1)
                        {
                            for (int i = 0; i < ar_EdgesIn.Count; i++)
                            {
                                InstanceEdge instEdge = (InstanceEdge)ar_EdgesIn[i];
                                // Unlike the full overload, subdivision-hidden edges are not
                                // filtered out, and the results are still de-duplicated.
                                if (!BaseEdge.IsPolyHidden((BaseEdge)instEdge.edge) && (!ar_EdgeCullInfos[instEdge.edgeIndexInArray] || ignoreCulling) && this.IsCursorOverInstanceEdge(x, y, instEdge, allowance, canSnapToEndPoint))
                                {
                                    lock (this)
                                    {
                                        if (!objects.Contains(instEdge))
                                        {
                                            objects.Add(instEdge);
                                        }
                                    }
                                }
                            }
                            return;
                        }
                        Parallel.ForEach(Partitioner.Create(0, ar_EdgesIn.Count), delegate (Tuple<int, int> range, ParallelLoopState loopState)
                        {
                            for (int j = range.Item1; j < range.Item2; j++)
                            {
                                InstanceEdge instEdge2 = (InstanceEdge)ar_EdgesIn[j];
                                if (!BaseEdge.IsPolyHidden((BaseEdge)instEdge2.edge) && (!ar_EdgeCullInfos[instEdge2.edgeIndexInArray] || ignoreCulling) && this.IsCursorOverInstanceEdge(x, y, instEdge2, allowance, canSnapToEndPoint))
                                {
                                    lock (this)
                                    {
                                        if (!objects.Contains(instEdge2))
                                        {
                                            objects.Add(instEdge2);
                                        }
                                    }
                                }
                            }
                        });
                        return;
                    }
                }
                else if (ar_EdgesIn.Count > 0)
                {
                    if (AbstractGraphicWindow.MultiThreadingDisabled || ar_EdgesIn.Count < 1)
                    {
                        for (int j = 0; j < ar_EdgesIn.Count; j++)
                        {
                            Edge srcEdge = (Edge)ar_EdgesIn[j];
                            // Snapping-exclusion flags are not consulted here, and edges are
                            // appended without a duplicate check.
                            if (!BaseEdge.IsPolyHidden(srcEdge) && (!ar_EdgeCullInfos[srcEdge.edgeIndexInArray] || ignoreCulling) && this.IsCursorOverEdge(x, y, srcEdge, allowance, canSnapToEndPoint))
                            {
                                lock (this)
                                {
                                    objects.Add(srcEdge);
                                }
                            }
                        }
                        return;
                    }
                    // Parallel form of the loop above, appending under the component lock.
                    Parallel.ForEach(Partitioner.Create(0, ar_EdgesIn.Count), delegate (Tuple<int, int> range, ParallelLoopState loopState)
                    {
                        for (int k = range.Item1; k < range.Item2; k++)
                        {
                            Edge srcEdge2 = (Edge)ar_EdgesIn[k];
                            if (!BaseEdge.IsPolyHidden(srcEdge2) && (!ar_EdgeCullInfos[srcEdge2.edgeIndexInArray] || ignoreCulling) && this.IsCursorOverEdge(x, y, srcEdge2, allowance, canSnapToEndPoint))
                            {
                                lock (this)
                                {
                                    objects.Add(srcEdge2);
                                }
                            }
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Polygon hits come from FindUnderScrPtPolys, which receives the point as a Vector2.
        /// Components that are not mesh objects add nothing.
        /// </summary>
        public void SelectPolygonAtPoint(float x, float y, ArrayList objects)
        {
            if (this.characterHolder.isMeshObject)
            {
                this.FindUnderScrPtPolys(new Vector2(x, y), objects);
            }
        }

        /// <summary>
        /// Entry point for a click. Adds to objects whatever lies under pt in the current object
        /// mode and leaves the list unchanged for disabled components or points outside the
        /// bounding rectangle.
        /// </summary>
        public void SelectItemAtPoint(Point pt, ArrayList objects)
        {
            if (!this.Disabled)
            {
                int clickX = pt.X;
                int clickY = pt.Y;
                // The cheap rectangle test comes first, so components far from the click never run
                // the per-element loops.
                if (base.BoundingRectContainsPoint(clickX, clickY))
                {
                    // Only the vertex, skin, edge and polygon modes pick anything, and every other
                    // mode adds nothing.
                    switch (this.modelDesigner.currentObjectMode)
                    {
                        case ModelDesigner.ObjectMode.vertex:
                        case ModelDesigner.ObjectMode.skin:
                            // Skin mode picks vertices just as vertex mode does. No allowance is
                            // passed in this call.
                            this.SelectMeshVertexAtPoint((float)pt.X, (float)pt.Y, objects);
                            break;
                        case ModelDesigner.ObjectMode.edge:
                            // Clicks respect culling, and tolerance, subdivision and snapping
                            // settings come from the public overload's defaults.
                            this.SelectEdgeAtPoint((float)pt.X, (float)pt.Y, objects, false);
                            break;
                        case ModelDesigner.ObjectMode.polygon:
                            // The int coordinates widen implicitly to the float parameters.
                            this.SelectPolygonAtPoint(clickX, clickY, objects);
                            break;
                    }
                }
            }
        }
    }
}
