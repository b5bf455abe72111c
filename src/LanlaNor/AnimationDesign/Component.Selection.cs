/*
 * Picks polygons inside a screen-space selection region and assigns soft-selection weights for one
 * component of a 3D model editor. CollectPolygonsFromRegion reads cached per-viewport screen data
 * for the viewport given by SelectedPresentTargetIndex. It marks each polygon that overlaps the
 * region, or whose vertices all lie inside it, through its generalFlag, then gathers the marked
 * polygons in array order. BuildLatticeSoftSelection spreads falloff weights from fully weighted
 * lattice points to nearby points in world space. BuildSoftSelection weights mesh vertices by
 * their distance to one or two centres, obeying the crossing options on the soft-selection panel.
 * All three read screen arrays and weights that are computed beforehand.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Drawing2D;
using SlimDX;
using Matrix = System.Drawing.Drawing2D.Matrix;
using SlimDX.Direct3D9;
using LanlaNor;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
 {

    public partial class Component : LanlaNor.BaseComponent 
    {
        /// <summary>
        /// The scan rectangles of a region in its own coordinates (identity matrix).
        /// </summary>
        static RectangleF[] RegionScans(System.Drawing.Region rg)
        {
            // A new Matrix is the identity, so the scans come back in the region's own
            // coordinates; the using block disposes the matrix once the scans have been read.
            using (Matrix scanMatrix = new Matrix())
            {
                // GetRegionScans splits the region into rectangles that together cover it, so an
                // empty result means the region covers no area. Callers use that to tell whether
                // an intersection is empty.
                return rg.GetRegionScans(scanMatrix);
            }
        }

        /// <summary>
        /// Returns the polygons hit by a selection region given in screen coordinates. boundingRect
        /// is a quick rectangle test done before the exact Region test. When raycast is true, the
        /// camera-facing and cull filters are skipped. When corssing is true, any overlap with the
        /// region counts; when false, every vertex of the polygon must lie inside the region. The
        /// list holds InstancePolygon items for an instance and Polygon items otherwise.
        /// </summary>
        public ArrayList CollectPolygonsFromRegion(RectangleF boundingRect, System.Drawing.Region region, bool raycast, bool corssing)//not used for face
        {
            // The caller gets this list back. When the component has no polygons it is returned
            // empty.
            ArrayList ar_hit = new ArrayList();
            if (ar_Polys.Length != 0)
            {
                bool ignoreCameraFacing;
                // An instance takes its cull mode from the character of its source component, so
                // an instance is filtered the same way as its source. The flag is true for any
                // cull mode except None.
                if (IsInstance)
                {
                    ignoreCameraFacing = instanceSourceBaseComponent.characterHolder.CharacterObject.FaceCullMode != SlimDX.Direct3D9.Cull.None;
                }
                else
                {
                    ignoreCameraFacing = characterHolder.
                        CharacterObject.FaceCullMode != SlimDX.Direct3D9.Cull.None;
                }

                // Each present target (viewport) has its own sets of cached facing, cull and
                // screen arrays. Index 1, 2 or 3 selects that set, and any other value, 0
                // included, falls back to the arrays ending in 0.
                int presentTargetIndex = ((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTargetIndex;

                BasePolygonFrontFacingInfo[] usedBasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos0;
                if (presentTargetIndex == 1)
                {
                    usedBasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos1;
                }
                else if (presentTargetIndex == 2)
                {
                    usedBasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos2;
                }
                else if (presentTargetIndex == 3)
                {
                    usedBasePolygonFrontFacingInfos = ar_BasePolygonFrontFacingInfos3;
                }
                // The back-facing set is chosen with the same index mapping as the front-facing
                // set above, but neither set is read later in this method.
                BasePolygonBackFacingInfo[] usedBasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos0;
                if (presentTargetIndex == 1)
                {
                    usedBasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos1;
                }
                else if (presentTargetIndex == 2)
                {
                    usedBasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos2;
                }
                else if (presentTargetIndex == 3)
                {
                    usedBasePolygonBackFacingInfos = ar_BasePolygonBackFacingInfos3;
                }
                // One bool per polygon, indexed by polyIndexInArray. A true entry here or in the
                // cull array can remove the polygon from a non-raycast pick.
                bool[] usedPolygonCameraFacingInfos = ar_PolygonCameraFacingInfos0;
                if (presentTargetIndex == 1)
                {
                    usedPolygonCameraFacingInfos = ar_PolygonCameraFacingInfos1;
                }
                else if (presentTargetIndex == 2)
                {
                    usedPolygonCameraFacingInfos = ar_PolygonCameraFacingInfos2;
                }
                else if (presentTargetIndex == 3)
                {
                    usedPolygonCameraFacingInfos = ar_PolygonCameraFacingInfos3;
                }
                bool[] usedPolygonCullInfos = ar_PolygonCullInfos0;
                if (presentTargetIndex == 1)
                {
                    usedPolygonCullInfos = ar_PolygonCullInfos1;
                }
                else if (presentTargetIndex == 2)
                {
                    usedPolygonCullInfos = ar_PolygonCullInfos2;
                }
                else if (presentTargetIndex == 3)
                {
                    usedPolygonCullInfos = ar_PolygonCullInfos3;
                }
                // Screen X and Y per vertex, indexed by vertex index. The window mode below tests
                // these points against the region.
                float[] usedVertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX0;
                if (presentTargetIndex == 1)
                {
                    usedVertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX1;
                }
                else if (presentTargetIndex == 2)
                {
                    usedVertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX2;
                }
                else if (presentTargetIndex == 3)
                {
                    usedVertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX3;
                }
                float[] usedVertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY0;
                if (presentTargetIndex == 1)
                {
                    usedVertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY1;
                }
                else if (presentTargetIndex == 2)
                {
                    usedVertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY2;
                }
                else if (presentTargetIndex == 3)
                {
                    usedVertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY3;
                }
                float[] usedVertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ0;
                if (presentTargetIndex == 1)
                {
                    usedVertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ1;
                }
                else if (presentTargetIndex == 2)
                {
                    usedVertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ2;
                }
                else if (presentTargetIndex == 3)
                {
                    usedVertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ3;
                }

                // Instance polygons wrap a source Polygon (polygon.polygon). Hidden state and
                // vertex lists come from the source, while screen rectangles and facing and cull
                // flags are looked up by the instance's own polyIndexInArray in this component's
                // arrays.
                if (IsInstance)
                {
                    // Clears the marks from any earlier pick before the tests run. Without this,
                    // polygons hit last time would be returned again even if they miss now.
                    foreach (InstancePolygon polygon in ar_Polys)
                    {
                        polygon.generalFlag = false;
                    }
                    // The sequential path runs when multithreading is turned off in the graphic
                    // window. Otherwise the same tests run in parallel below and give the same
                    // marks.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < 1)
                    {
                       
                        for(int i = 0; i < ar_Polys.Length; i++)
                        {
                            InstancePolygon polygon = (InstancePolygon)ar_Polys[i];
                            // Polygons hidden on the source polygon can never be picked, raycast
                            // or not.
                            if (polygon.polygon.hidden)
                            {
                                continue;
                            }
                            // When the cull mode is None (ignoreCameraFacing is false), a
                            // non-raycast pick skips polygons whose camera-facing entry is true.
                            // With any other cull mode this test has no effect.
                            if (false == raycast && 
                                (false == ignoreCameraFacing && 
                                usedPolygonCameraFacingInfos[polygon.polyIndexInArray]))
                            {
                                continue;
                            }
                            // A non-raycast pick skips every polygon whose cull entry is true,
                            // whatever the cull mode.
                            if (false == raycast && 
                                (false != usedPolygonCullInfos[polygon.polyIndexInArray]))
                            {
                                continue;
                            }
                            bool pass = false;

                            pass = true;
                            if (pass)
                            {
                                // This is the polygon's cached screen bounding rectangle for the
                                // current viewport. It gives a cheap rejection before any Region
                                // work.
                                RectangleF scrRect0 = ar_PolygonScrPresentInfos[polygon.polyIndexInArray].scrRect;

                                // Crossing mode: the polygon is hit if its screen area overlaps
                                // the selection region at all.
                                if (corssing)
                                {
                                    // Only polygons whose bounding rectangle touches the selection
                                    // bounds are tested further. This skips building a Region for
                                    // polygons that cannot overlap.
                                    if (scrRect0.IntersectsWith(boundingRect))
                                    {
                                        RectangleF scrRect1;
                                        System.Drawing.Region rg;
                                        // Builds the polygon's screen-space outline as a Region,
                                        // passing the source polygon and the instance. When rg
                                        // comes back null, the polygon is not marked.
                                        GetPolygonRegion(polygon.polygon, polygon, false, 1.0f, out scrRect1, out rg);
                                        if (rg != null)
                                        {
                                            // Intersect reads the shared selection region, so it
                                            // is taken under polyRegionLock. The parallel path
                                            // needs this; here it only keeps the two paths alike.
                                            // Only rg is changed by the call.
                                            lock (polyRegionLock)
                                            {
                                                rg.Intersect(region);
                                            }
                                            // After the intersection, rg holds only the shared
                                            // area. At least one scan rectangle means the polygon
                                            // and the selection overlap.
                                            RectangleF[] rect_array = RegionScans(rg);
                                            if (rect_array != null && rect_array.Length > 0)
                                            {
                                                polygon.generalFlag = true;
                                            }
                                            // Each temporary Region owns a GDI+ handle, so it is
                                            // disposed once per tested polygon, hit or not.
                                            rg.Dispose();
                                        }
                                    }
                                }
                                else
                                {
                                    // Window mode: the polygon's whole screen rectangle must fit
                                    // inside boundingRect before its vertices are tested one by
                                    // one.
                                    if (boundingRect.Contains(scrRect0))
                                    {
                                        bool hit = true;
                                        // The vertex count and indices come from the source
                                        // polygon's component, because an instance shares its
                                        // source's polygon layout. The indices then look up the
                                        // screen coordinates of this component.
                                        for (int j = 0; j < polygon.polygon.component.ar_PolyVertexInfos[polygon.polygon.polyIndexInArray].numVertexs_XXX; j++)
                                        {
                                            int vertexIndex;
                                            if (j == 0)
                                            {
                                                vertexIndex = polygon.polygon.component.ar_PolyVertexInfos[polygon.polygon.polyIndexInArray].vertex0;
                                            }
                                            else if (j == 1)
                                            {
                                                vertexIndex = polygon.polygon.component.ar_PolyVertexInfos[polygon.polygon.polyIndexInArray].vertex1;
                                            }
                                            else if (j == 2)
                                            {
                                                vertexIndex = polygon.polygon.component.ar_PolyVertexInfos[polygon.polygon.polyIndexInArray].vertex2;
                                            }
                                            else if (j == 3)
                                            {
                                                vertexIndex = polygon.polygon.component.ar_PolyVertexInfos[polygon.polygon.polyIndexInArray].vertex3;
                                            }
                                            else
                                            {
                                                // Indices past the fourth are stored in
                                                // vertexsExtended starting at 0. For a hexagon, j =
                                                // 4 reads vertexsExtended[0] and j = 5 reads
                                                // vertexsExtended[1].
                                                vertexIndex = polygon.polygon.component.ar_PolyVertexInfos[polygon.polygon.polyIndexInArray].vertexsExtended[j - 4];
                                            }
                                            // The first vertex outside the region stops the loop
                                            // and leaves the polygon unmarked. All vertices must
                                            // pass for a hit.
                                            if (false == region.IsVisible(usedVertexScrPresentInfosScrX[vertexIndex], usedVertexScrPresentInfosScrY[vertexIndex]))
                                            {
                                                hit = false;
                                                break;
                                            }
                                        }
                                        if (hit)
                                        {
                                            polygon.generalFlag = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Partitioner.Create(0, n) splits the polygon indices into contiguous
                        // ranges. Each worker walks its range from Item1 up to, but not including,
                        // Item2. The filters match the sequential path, so the result depends only
                        // on the tests, not on thread timing.
                        Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, ar_Polys.Length),
                            (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                InstancePolygon polygon = (InstancePolygon)ar_Polys[i];
                                if (polygon.polygon.hidden)
                                {
                                    continue;
                                }
                                if (false == raycast &&
                                    (false == ignoreCameraFacing && usedPolygonCameraFacingInfos[polygon.polyIndexInArray]))
                                {
                                    continue;
                                }
                                if (false == raycast &&
                                    (false != usedPolygonCullInfos[polygon.polyIndexInArray]))
                                {
                                    continue;
                                }
                                bool pass = false;

                                pass = true;
                                if (pass)
                                {
                                    RectangleF scrRect0 = ar_PolygonScrPresentInfos[polygon.polyIndexInArray].scrRect;

                                    if (corssing)
                                    {
                                        if (scrRect0.IntersectsWith(boundingRect))
                                        {
                                            RectangleF scrRect1;
                                            System.Drawing.Region rg;
                                            GetPolygonRegion(polygon.polygon, polygon, false, 1.0f, out scrRect1, out rg);
                                            if (rg != null)
                                            {
                                                lock (polyRegionLock)
                                                {
                                                    // Many workers share the one selection region, so
                                                    // each Intersect that reads it is serialised on
                                                    // polyRegionLock. Each worker's rg is its own and
                                                    // needs no lock.
                                                    rg.Intersect(region);
                                                }
                                                RectangleF[] rect_array = RegionScans(rg);
                                                if (rect_array != null && rect_array.Length > 0)
                                                {
                                                    polygon.generalFlag = true;
                                                }
                                                rg.Dispose();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (boundingRect.Contains(scrRect0))
                                        {
                                            bool hit = true;
                                            for (int j = 0; j < polygon.polygon.component.ar_PolyVertexInfos[polygon.polygon.polyIndexInArray].numVertexs_XXX; j++)
                                            {
                                                int vertexIndex;
                                                if (j == 0)
                                                {
                                                    vertexIndex = polygon.polygon.component.ar_PolyVertexInfos[polygon.polygon.polyIndexInArray].vertex0;
                                                }
                                                else if (j == 1)
                                                {
                                                    vertexIndex = polygon.polygon.component.ar_PolyVertexInfos[polygon.polygon.polyIndexInArray].vertex1;
                                                }
                                                else if (j == 2)
                                                {
                                                    vertexIndex = polygon.polygon.component.ar_PolyVertexInfos[polygon.polygon.polyIndexInArray].vertex2;
                                                }
                                                else if (j == 3)
                                                {
                                                    vertexIndex = polygon.polygon.component.ar_PolyVertexInfos[polygon.polygon.polyIndexInArray].vertex3;
                                                }
                                                else
                                                {
                                                    vertexIndex = polygon.polygon.component.ar_PolyVertexInfos[polygon.polygon.polyIndexInArray].vertexsExtended[j - 4];
                                                }
                                                bool vertexVisible;
                                                // The IsVisible hit test on the shared selection
                                                // region is serialised as well. Only the boolean
                                                // result leaves the lock, and the early exit is
                                                // handled outside it.
                                                lock (polyRegionLock)
                                                {
                                                    vertexVisible = region.IsVisible(usedVertexScrPresentInfosScrX[vertexIndex], usedVertexScrPresentInfosScrY[vertexIndex]);
                                                }
                                                if (false == vertexVisible)
                                                {
                                                    hit = false;
                                                    break;
                                                }
                                            }
                                            if (hit)
                                            {
                                                // Each worker writes only the flag of the polygon it
                                                // is testing, so no two threads write the same flag.
                                                polygon.generalFlag = true;
                                            }
                                        }
                                    }
                                }
                            }
                        });
                    }
                    // Collects the marks after every worker has finished, in ar_Polys order. This
                    // keeps the output order fixed, even in the parallel path.
                    foreach (InstancePolygon polygon in ar_Polys)
                    {
                        if (polygon.generalFlag)
                        {
                            ar_hit.Add(polygon);
                        }
                    }
                }
                else
                {
                    // Non-instance branch: the same pipeline, but hidden state, indices and vertex
                    // lists come straight from this component's Polygon objects.
                    foreach (Polygon polygon in ar_Polys)
                    {
                        polygon.generalFlag = false;
                    }
                    if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < 1)
                    {
                       
                        for(int i = 0; i < ar_Polys.Length; i++)
                        {
                            Polygon polygon = (Polygon)ar_Polys[i];
                            if (polygon.hidden)
                            {
                                continue;
                            }
                            if (false == raycast && 
                                (false == ignoreCameraFacing && 
                                usedPolygonCameraFacingInfos[polygon.polyIndexInArray]))
                            {
                                continue;
                            }
                            if (false == raycast && 
                                (false != usedPolygonCullInfos[polygon.polyIndexInArray]))
                            {
                                continue;
                            }
                            bool pass = false;
                              
                            pass = true;
                            if (pass)
                            {
                                RectangleF scrRect0 = ar_PolygonScrPresentInfos[polygon.polyIndexInArray].scrRect;

                                if (corssing)
                                {
                                    if (scrRect0.IntersectsWith(boundingRect))
                                    {
                                        RectangleF scrRect1;
                                        System.Drawing.Region rg;
                                        // For a plain polygon no instance is passed, so the Region
                                        // is built from the polygon alone.
                                        GetPolygonRegion(polygon, null, false, 1.0f, out scrRect1, out rg);
                                        if (rg != null)
                                        {
                                            lock (polyRegionLock)
                                            {
                                                rg.Intersect(region);
                                            }
                                            RectangleF[] rect_array = RegionScans(rg);
                                            if (rect_array != null && rect_array.Length > 0)
                                            {
                                                polygon.generalFlag = true;
                                            }
                                            rg.Dispose();
                                            // Clearing the local makes sure the disposed region is
                                            // not used again in this pass.
                                            rg = null;
                                        }
                                    }
                                }
                                else
                                {
                                    if (boundingRect.Contains(scrRect0))
                                    {
                                        bool hit = true;
                                        // Vertex lists here come from this component's own
                                        // ar_PolyVertexInfos, indexed by the polygon's
                                        // polyIndexInArray.
                                        for (int j = 0; j < ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX; j++)
                                        {
                                            int vertexIndex;
                                            if (j == 0)
                                            {
                                                vertexIndex = ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                            }
                                            else if (j == 1)
                                            {
                                                vertexIndex = ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                            }
                                            else if (j == 2)
                                            {
                                                vertexIndex = ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                            }
                                            else if (j == 3)
                                            {
                                                vertexIndex = ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                            }
                                            else
                                            {
                                                vertexIndex = ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[j - 4];
                                            }
                                            if (false == region.IsVisible(
                                                usedVertexScrPresentInfosScrX[vertexIndex],
                                                usedVertexScrPresentInfosScrY[vertexIndex]))
                                            {
                                                hit = false;
                                                break;
                                            }
                                        }
                                        if (hit)
                                        {
                                            polygon.generalFlag = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Parallel version of the plain-polygon tests, split into index ranges
                        // like the instance path. Every use of the shared selection region stays
                        // under polyRegionLock.
                        Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, ar_Polys.Length),
                            (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                Polygon polygon = (Polygon)ar_Polys[i];
                                if (polygon.hidden)
                                {
                                    continue;
                                }
                                if (false == raycast &&
                                    (false == ignoreCameraFacing && usedPolygonCameraFacingInfos[polygon.polyIndexInArray]))
                                {
                                    continue;
                                }
                                if (false == raycast &&
                                    (false != usedPolygonCullInfos[polygon.polyIndexInArray]))
                                {
                                    continue;
                                }
                                bool pass = false;

                                pass = true;
                                if (pass)
                                {
                                    RectangleF scrRect0 = ar_PolygonScrPresentInfos[polygon.polyIndexInArray].scrRect;

                                    if (corssing)
                                    {
                                        if (scrRect0.IntersectsWith(boundingRect))
                                        {
                                            RectangleF scrRect1;
                                            System.Drawing.Region rg;
                                            // Same overlap test as the sequential path. The Region
                                            // built here is local to the worker until it is
                                            // disposed below.
                                            GetPolygonRegion(polygon, null, false, 1.0f, out scrRect1, out rg);
                                            if (rg != null)
                                            {
                                                lock (polyRegionLock)
                                                {
                                                    rg.Intersect(region);
                                                }
                                                RectangleF[] rect_array = RegionScans(rg);
                                                if (rect_array != null && rect_array.Length > 0)
                                                {
                                                    polygon.generalFlag = true;
                                                }
                                                rg.Dispose();
                                                rg = null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (boundingRect.Contains(scrRect0))
                                        {
                                            bool hit = true;
                                            for (int j = 0; j < ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX; j++)
                                            {
                                                int vertexIndex;
                                                if (j == 0)
                                                {
                                                    vertexIndex = ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                }
                                                else if (j == 1)
                                                {
                                                    vertexIndex = ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                }
                                                else if (j == 2)
                                                {
                                                    vertexIndex = ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                }
                                                else if (j == 3)
                                                {
                                                    vertexIndex = ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                }
                                                else
                                                {
                                                    vertexIndex = ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[j - 4];
                                                }
                                                bool vertexVisible;
                                                // IsVisible on the shared region is serialised, as
                                                // in the instance path.
                                                lock (polyRegionLock)
                                                {
                                                    vertexVisible = region.IsVisible(
                                                        usedVertexScrPresentInfosScrX[vertexIndex],
                                                        usedVertexScrPresentInfosScrY[vertexIndex]);
                                                }
                                                if (false == vertexVisible)
                                                {
                                                    hit = false;
                                                    break;
                                                }
                                            }
                                            if (hit)
                                            {
                                                polygon.generalFlag = true;
                                            }
                                        }
                                    }
                                }
                            }
                        });
                    }
                    // Gathers the marked polygons in array order, as the instance branch does.
                    foreach (Polygon polygon in ar_Polys)
                    {
                        if (polygon.generalFlag)
                        {
                            ar_hit.Add(polygon);
                        }
                    }
                }
            }
         
            // The list is empty when nothing was hit or the component has no polygons.
            return ar_hit;
        }

        /// <summary>
        /// Recomputes soft-selection weights on the 3D lattice. Points with weight exactly 1 are
        /// the hard selection and stay as they are. Every other point is set to 0 and then, if soft
        /// selection is on, gets a falloff value based on its world distance to the nearest point
        /// with weight 1. Nothing happens when the component has no lattice.
        /// </summary>
        public void BuildLatticeSoftSelection(float fallOut)
        {
            if (false == (this.ar_LatticeVertexs is null))
            {
                // The lattice is a three-dimensional array whose sides give the grid size on each
                // axis.
                int sumX = ar_LatticeVertexs.GetLength(0);
                int sumY = ar_LatticeVertexs.GetLength(1);
                int sumZ = ar_LatticeVertexs.GetLength(2);
                ArrayList ar_Vertexs = new ArrayList();
                // Reset pass: every weight other than exactly 1 goes to 0. Without soft selection,
                // this leaves a plain hard selection.
                for (int x = 0; x < sumX; x++)
                {
                    for (int z = 0; z < sumZ; z++)
                    {
                        for (int y = 0; y < sumY; y++)
                        {
                            if (ar_LatticeVertexs[x, y, z].weight != 1.0f)
                            {
                                ar_LatticeVertexs[x, y, z].weight = 0;
                            }
                        }
                    }
                }
                if (modelDesigner.SoftSelectionEnabled)
                {

                    // A falloff too small to measure gives no soft weights, so only the reset
                    // above takes effect. It also avoids dividing by fallOut further down.
                    if (fallOut > 0.0000001f)
                    {
                        int XXXsumX = ar_LatticeVertexs.GetLength(0);
                        int XXXsumY = ar_LatticeVertexs.GetLength(1);
                        int XXXsumZ = ar_LatticeVertexs.GetLength(2);
                        ArrayList ar_Vertexs2 = new ArrayList();
                        // Collects the hard-selected points first, so the weights written below
                        // cannot change which points count as sources during this pass.
                        for (int x = 0; x < XXXsumX; x++)
                        {
                            for (int z = 0; z < XXXsumZ; z++)
                            {
                                for (int y = 0; y < XXXsumY; y++)
                                {
                                    if (ar_LatticeVertexs[x, y, z].weight == 1)
                                    {
                                        ar_Vertexs2.Add(ar_LatticeVertexs[x, y, z]);
                                    }
                                }
                            }
                        }
                        // With no hard-selected point there is nothing to spread from, and all
                        // other weights stay 0.
                        if (ar_Vertexs2.Count > 0)
                        {
                            for (int x = 0; x < XXXsumX; x++)
                            {
                                for (int z = 0; z < XXXsumZ; z++)
                                {
                                    for (int y = 0; y < XXXsumY; y++)
                                    {
                                        // Brute-force search: each point that is not hard-selected
                                        // is compared with every hard-selected point. The cost
                                        // grows with their product.
                                        if (ar_LatticeVertexs[x, y, z].weight != 1)
                                        {
                                            Vector3 dif;
                                            // Distances are measured in world space, after the
                                            // frame's combined transform, so scaling the frame
                                            // changes which points fall inside the falloff.
                                            Vector3 df0 = SlimDX.Vector3.TransformCoordinate(ar_LatticeVertexs[x, y, z].vPos, frame.
                                                                                 CombinedTransformationMatrix);
                                            float XXXfallOut = fallOut;
                                            bool XXXhit = false;
                                            // XXXfallOut starts at the full falloff and shrinks to
                                            // each closer hit, so after the loop it holds the
                                            // distance to the nearest hard-selected point within
                                            // range.
                                            foreach (LatticeVertex XXXvertex1 in ar_Vertexs2)
                                            {
                                                dif = ((SlimDX.Vector3.TransformCoordinate(XXXvertex1.vPos, frame.
                                                    CombinedTransformationMatrix)) - df0);
                                                // An axis-aligned box check rules out far points
                                                // before the square root. A point must be closer
                                                // than the current best on every axis before its
                                                // true distance is computed.
                                                if ((Math.Abs(dif.X) < XXXfallOut) && (Math.Abs(dif.Y) < XXXfallOut) && (Math.Abs(dif.Z) < XXXfallOut))
                                                {
                                                    float XXXdis = (float)Math.Sqrt(dif.X * dif.X + dif.Y * dif.Y + dif.Z * dif.Z);
                                                    if (XXXdis < XXXfallOut)
                                                    {
                                                        XXXhit = true;
                                                        // Only a strictly closer point updates the best, so
                                                        // of two points at the same distance the first one
                                                        // found wins.
                                                        XXXfallOut = XXXdis;
                                                    }
                                                }
                                            }
                                            if (XXXhit)
                                            {
                                                // The distance is normalised by the falloff before
                                                // it is mapped to a weight. For example, fallOut 2
                                                // with the nearest source 0.5 away passes 0.25 to
                                                // GetValue, and the value it returns becomes the
                                                // weight.
                                                float value = modelDesigner.softSelectionClerk.GetValue(XXXfallOut / fallOut);
                                                ar_LatticeVertexs[x, y, z].weight = value;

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

        /// <summary>
        /// Gives soft-selection weights to this component's unweighted vertices by their world
        /// distance to softSelectCenter, or to the line through both centres when softSelectCenter2
        /// is set. With surface style, it uses distances along each shell. pickedComponent and
        /// pickedShellIndex limit which components and shells are processed, depending on the
        /// crossing checkboxes; a null pickedComponent or an index of -1 or less lifts that limit.
        /// </summary>
        public void BuildSoftSelection(float fallOut,
              ReferenceVector3 softSelectCenter,
                ReferenceVector3 softSelectCenter2,
                     Component pickedComponent,
                     int pickedShellIndex)
        {


            // Only the screen depth (Z) array of the chosen viewport is read below. It uses the
            // same index mapping as CollectPolygonsFromRegion, with 0 as the fallback.
            int presentTargetIndex = ((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTargetIndex;

            float[] usedVertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX0;
            if (presentTargetIndex == 1)
            {
                usedVertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX1;
            }
            else if (presentTargetIndex == 2)
            {
                usedVertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX2;
            }
            else if (presentTargetIndex == 3)
            {
                usedVertexScrPresentInfosScrX = ar_VertexScrPresentInfosScrX3;
            }
            float[] usedVertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY0;
            if (presentTargetIndex == 1)
            {
                usedVertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY1;
            }
            else if (presentTargetIndex == 2)
            {
                usedVertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY2;
            }
            else if (presentTargetIndex == 3)
            {
                usedVertexScrPresentInfosScrY = ar_VertexScrPresentInfosScrY3;
            }
            float[] usedVertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ0;
            if (presentTargetIndex == 1)
            {
                usedVertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ1;
            }
            else if (presentTargetIndex == 2)
            {
                usedVertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ2;
            }
            else if (presentTargetIndex == 3)
            {
                usedVertexScrPresentInfosScrZ = ar_VertexScrPresentInfosScrZ3;
            }
            // Disabled components, components without shell vertices and falloffs that are too
            // small are left as they are. This also keeps the later division by fallOut away from
            // zero.
            if (((!this.Disabled) && (!this.IsShellVerticesArrayEmpty)) && (fallOut > 0.0000001f))

            {
                // The crossing options are read directly from the checkboxes on the main form's
                // soft-selection panel each time this runs.
                bool allowCrossingObjects = ((ModelingSoftSelectionControl)modelDesigner.mainForm.modellingSoftSelectionControl).
                                      cbxAllowCrossingObjects.Checked;
                bool allowCrossingMeshes = ((ModelingSoftSelectionControl)modelDesigner.mainForm.modellingSoftSelectionControl).
                                      cbxAllowCrossingMeshes.Checked;
                bool allowCrossingShells = ((ModelingSoftSelectionControl)modelDesigner.mainForm.modellingSoftSelectionControl).
                                      cbxAllowCrossingShells.Checked;
                bool overSurface = modelDesigner.mainForm.modellingSoftSelectionControl.SurfaceSoftSelectionStyle;
                // The options nest: allowing objects also allows meshes and shells, and allowing
                // meshes also allows shells. The checks below rely on this order.
                if (allowCrossingObjects)
                {
                    allowCrossingMeshes = true;
                    allowCrossingShells = true;
                }
                if (allowCrossingMeshes)
                {
                    allowCrossingShells = true;
                }

                // With object crossing off, a pick on a component of another character holder
                // gives this component no soft weights.
                if (((!allowCrossingObjects) ||
                    (!allowCrossingMeshes)) || (!allowCrossingShells))
                {
                    if ((!(pickedComponent == null)) && (!object.ReferenceEquals(pickedComponent.characterHolder, this.characterHolder)))
                    {
                        return;
                    }
                }
                // With mesh crossing off, a pick on any other component gives this component no
                // weights, even within the same character holder.
                if (((!allowCrossingMeshes) || (!allowCrossingShells)))
                {

                    if (((pickedComponent != null) && (!object.ReferenceEquals(pickedComponent, this))))
                    {
                        return;
                    }
                }
                
               // A shell is processed when shell crossing is allowed, or when the pick is on this
               // component (or none) and targets this shell (or none). Because && binds tighter
               // than ||, the pick test applies only when shells may not be crossed.
               Vertex[][] shells = this.GetShellVerticesArray();
               for (int shellIndex = 0; shellIndex < shells.Length; shellIndex++)
               {
                   if (allowCrossingShells || ((pickedComponent == null) ||
                       Object.ReferenceEquals(pickedComponent, this)) &&
                       ((pickedShellIndex <= -1) || (pickedShellIndex == shellIndex)))

                   {
                       // Over surface: the distance runs along the shell's edges instead of straight.
                       System.Collections.Generic.Dictionary<BaseVertex, float> surfaceDistances = overSurface ?
                           GetSurfaceDistances(shells[shellIndex], softSelectCenter, softSelectCenter2, fallOut) : null;
                       // Each vertex of an accepted shell is weighted on its own; there is no
                       // ordering between vertices.
                       foreach (Vertex v0 in shells[shellIndex])
                       {
                           // Hidden vertices keep their weight and never receive soft weight.
                           if (false == BaseVertex.IsHidden(v0))   

                           {
                               // Only vertices with weight 0 are considered, so hard-selected
                               // vertices keep their weight. Vertices whose screen depth is
                               // outside the open range 0 to 1 in this viewport are skipped too.
                               if ((v0.weight == 0) && (usedVertexScrPresentInfosScrZ[v0.vertexIndexInArray] > 0) &&
                                  (usedVertexScrPresentInfosScrZ[v0.vertexIndexInArray] < 1))
                               {
                                   float XXXfallOut = fallOut;
                                   bool XXXhit = false;

                                   // In surface mode a vertex is hit only if the dictionary has a
                                   // distance for it. A missing entry means it lies beyond reach
                                   // along the surface.
                                   if (surfaceDistances != null)
                                   {
                                       // TryGetValue stores the surface distance in XXXfallOut on
                                       // success. On failure XXXhit is false, so the value left in
                                       // XXXfallOut is not used.
                                       XXXhit = surfaceDistances.TryGetValue(v0, out XXXfallOut);
                                   }
                                   else if (softSelectCenter2 == null)
                                   {
                                       // Straight-line distance from the vertex's world position
                                       // to the single centre, with the same per-axis box check
                                       // before the square root as the lattice version.
                                       Vector3 dif = BaseVertex.ComputeWorldPosition(v0) -
                                                       softSelectCenter.v;
                                       if ((Math.Abs(dif.X) < XXXfallOut) && (Math.Abs(dif.Y) < XXXfallOut) && (Math.Abs(dif.Z) < XXXfallOut))
                                       {
                                           float XXXdis = (float)Math.Sqrt(dif.X * dif.X + dif.Y * dif.Y + dif.Z * dif.Z);
                                           if (XXXdis < XXXfallOut)
                                           {
                                               XXXhit = true;
                                               XXXfallOut = XXXdis;
                                           }
                                       }
                                   }
                                   else
                                   {
                                       // With two centres, the distance is measured to the line
                                       // they define, using My3DUtil.GetPointToLineDistance. A
                                       // vertex counts only when that distance is strictly below
                                       // fallOut.
                                       XXXfallOut = My3DUtil.GetPointToLineDistance(
                                         BaseVertex.ComputeWorldPosition(v0),
                                                                softSelectCenter.v,
                                                                 softSelectCenter2.v);
                                       XXXhit = (XXXfallOut < fallOut);
                                   }
                                   if (XXXhit)
                                   {
                                       // Same normalisation as for the lattice. For example,
                                       // fallOut 4 and distance 1 pass 0.25 to GetValue, and the
                                       // result is stored as the vertex weight.
                                       float value = modelDesigner.softSelectionClerk.GetValue(XXXfallOut / fallOut);
                                       Vertex.SetVertexWeight(v0, value);

                                       // Marks that at least one vertex of this component got a
                                       // weight in this pass.
                                       this.hasSelectedVertices = true;

                                   }
                               }
                           }
                       }

                       // For a component made by subdivision, its weights are copied back to the
                       // base mesh. This runs again after each processed shell, each time with the
                       // current weights of all vertices.
                       if (subdivisionParentComponent != null)
                       {
                           // The base mesh's weights are reset first, so a base vertex that no
                           // longer has a weighted subdivided vertex ends at 0.
                           foreach (BaseVertex v in ((Component)base.baseMeshComponent).ar_Vertexs)
                           {
                               ((Vertex)v).weight = 0;
                           }
                           // Only visible vertices with an assigned subdivision record are copied
                           // to their top parent vertex. Several subdivided vertices can share one
                           // parent, and the calls then happen in ar_Vertexs order.
                           foreach (Vertex v in this.ar_Vertexs)
                           {
                               if ((false == BaseVertex.IsHidden(v)) &&
                                   vertexSubdivisionInfos[v.vertexIndexInArray].assigned)
                               {
                                   Vertex v2 = Vertex.GetTopSubParentVertex(v);
                                   Vertex.SetVertexWeight(v2, v.weight);
                               }
                           }
                       }
                   }
               }
            }
        }
    }
}
