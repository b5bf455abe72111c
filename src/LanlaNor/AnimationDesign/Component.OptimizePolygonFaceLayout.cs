/*
 * Decides, polygon by polygon, whether drawing a polygon as a plain triangle fan from its first
 * vertex is good enough. When it is not, the code stores one of two alternative layouts: a rotated
 * fan start in vertexOffset, or an explicit triangle list in triFaces. A first pass fills the
 * shared canGoes flags by testing for coincident vertices, folded fans, sliver triangles and
 * whether an already stored layout still holds. A second pass runs Util.CreateOptimizedPolygons on
 * each flagged polygon and converts its output into the stored layout, or, in checking mode, only
 * reports whether anything would change. Both passes run either sequentially or with
 * Parallel.ForEach.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
    public partial class Component : BaseComponent
    {
        /// <summary>
        /// In checking mode, only the polygons listed in polysIn are examined and no new layout is
        /// computed, although oversized and triangle entries are still reset. The result is true as
        /// soon as one listed polygon needs a layout or already carries one. Otherwise, every slot
        /// of ar_PolyVertexInfos is examined and rewritten in place, and polysIn is used only by
        /// TidyUpPolyVertexOffset. Every path of that mode returns false, so the return value only
        /// carries information when forChecking is true.
        /// </summary>
        public bool OptimizePolygonFaceLayout(bool forChecking, System.Collections.ArrayList polysIn)
        {
            // Runs before any test, including the failure-flag test, so the stored offsets of the
            // polygons in polysIn are tidied even when the method then returns early.
            TidyUpPolyVertexOffset(polysIn);

            // flexiFaceLayoutFailed is set by the catch block below. Once it is set, every call
            // clears all layout data and returns false without examining any polygon, for as long
            // as the flag stays set.
            if (flexiFaceLayoutFailed)
            {
                ClearPolygonFaceLayoutInfo(this);
                return false;
            }

            // Declared outside the try so that the catch block can still reach it and release its
            // arrays when an exception occurs.
            Component tempComponent = null;
            try
            {
                // A component that has a subdivision parent never keeps a custom layout. Every
                // entry is reset to the default fan (offset 0, no triangle list), and the method
                // reports false even in checking mode.
                if (subdivisionParentComponent != null)
                {
                    for (int i = 0; i < ar_PolyVertexInfos.Length; i++)
                    {
                        ar_PolyVertexInfos[i].vertexOffset = 0;
                        ar_PolyVertexInfos[i].triFaces = null;
                    }
                    return false;
                }

                // Caps the first pass; the per-polygon checks below are at least quadratic in
                // vertex count for the coincidence scan.
                const int maxNumPolygonVertsCanCheck = 200;
                // The normal threshold reuses generalSnapRange, the same constant that serves
                // below as the per-axis position tolerance. Here it is compared against dot
                // products of unit normals. The angle threshold is compared against the absolute
                // dot product of two unit edge directions.
                float dotThreshold_Normal = My3DUtil.generalSnapRange;
                float dotThreshold_Angle = My3DUtil.SnapRangeAngleDot;

                if (!forChecking) tempComponent = new LanlaNor.AnimationDesign.Component();

                System.Collections.ArrayList checkPolyList = new System.Collections.ArrayList();

                // In checking mode the loop runs over positions in polysIn; otherwise it runs over
                // every slot of ar_PolyVertexInfos. The two meanings of the loop position are
                // reconciled where the polygon index i is computed inside each loop.
                int polyCount = forChecking ? polysIn.Count : ar_PolyVertexInfos.Length;

                // Returning here also skips the parallel branches, so Partitioner.Create is never
                // asked for an empty range.
                if (polyCount == 0) return false;//no polygons to check

                // One flag per loop position, not per polygon index. With polysIn holding polygons
                // whose indices are 7 and 2, canGoes[0] describes polygon 7 and canGoes[1]
                // describes polygon 2. A slot left false means that polygon is not sent to the
                // optimizer in the second pass.
                bool[] canGoes = new bool[polyCount];
                for (int i = 0; i < polyCount; i++)
                {
                    canGoes[i] = false;
                }

                float dot_threshold = (float)System.Math.Cos(LanlaNor.Geometry.DegreeToRadian(15));//at 15 deg up vs. 30 deg up, the Z component is different by ~0.0358.

                // The first pass runs on the calling thread when multithreading is disabled;
                // otherwise the same checks run in Parallel.ForEach below. In both forms a loop
                // position writes only its own canGoes slot.
                if (AbstractGraphicWindow.MultiThreadingDisabled || polyCount < 1)
                {
                    for (int loopCount = 0; loopCount < polyCount; loopCount++)
                    {
                        // Maps the loop position to the polygon slot. The Polygon cast throws if
                        // polysIn holds anything else, and the catch block then treats that as a
                        // layout failure.
                        int i = forChecking ? ((Polygon)polysIn[loopCount]).polyIndexInArray : loopCount;

                        // Empty polygon slots are skipped, so their canGoes flag stays false and
                        // the second pass ignores them.
                        if (ar_Polys[i] != null)
                        {
                            bool canGo = false;
                            // This branch resets the stored layout even in checking mode, unlike
                            // the reset further down, which only happens when forChecking is
                            // false.
                            if (ar_PolyVertexInfos[i].numVertexs_XXX > maxNumPolygonVertsCanCheck)
                            {//that many verts on a polygon not likely to give optimal triangle fan (because of vertex norms differences) and algorithm is O(n^2) we don't want any outliers
                                ar_PolyVertexInfos[i].vertexOffset = 0;
                                ar_PolyVertexInfos[i].triFaces = null;
                                canGo = false;
                            }
                            else if (ar_PolyVertexInfos[i].numVertexs_XXX == 3)
                            {
                                // A triangle has only one possible layout, so any stored offset or
                                // triangle list is dropped and the polygon is never flagged. The
                                // write is guarded so that entries that are already default are
                                // left untouched.
                                if (ar_PolyVertexInfos[i].vertexOffset != 0 || ar_PolyVertexInfos[i].triFaces != null)
                                {
                                    ar_PolyVertexInfos[i].vertexOffset = 0;
                                    ar_PolyVertexInfos[i].triFaces = null;
                                }
                                canGo = false;
                            }
                            else if (ar_PolyVertexInfos[i].triFaces != null && ar_PolyVertexInfos[i].triFaces.Length != ar_PolyVertexInfos[i].numVertexs_XXX - 2)
                            {
                                // A stored triangle list must hold exactly n - 2 triangles for an
                                // n-vertex polygon. For example, a list of 3 kept for a polygon
                                // that now has 6 vertices, which needs 4, is stale, so the polygon
                                // is flagged for recomputation without further tests.
                                canGo = true;
                            }
                            else
                            {
                                // Coincidence scan: resolves each vertex position j to a vertex
                                // index, since the first four positions live in vertex0 to vertex3
                                // and the rest in vertexsExtended starting at 0. The scan then
                                // compares that vertex with the non-neighbouring vertices of the
                                // polygon.
                                for (int j = 0; j < ar_PolyVertexInfos[i].numVertexs_XXX; j++)
                                {
                                    int j_index;
                                    switch (j)
                                    {
                                        case 0:     j_index = ar_PolyVertexInfos[i].vertex0; break;
                                        case 1:     j_index = ar_PolyVertexInfos[i].vertex1; break;
                                        case 2:     j_index = ar_PolyVertexInfos[i].vertex2; break;
                                        case 3:     j_index = ar_PolyVertexInfos[i].vertex3; break;
                                        default:    j_index = ar_PolyVertexInfos[i].vertexsExtended[j - 4]; break;
                                    }
                                    // k runs from 2 to n - 3, so vertex j is compared with
                                    // positions j + 2 to j + n - 3, taken modulo n. For n = 6,
                                    // vertex 0 meets positions 2 and 3, and vertex 4 meets
                                    // positions 0 and 1. For n = 4 the loop is empty, so quads
                                    // never take this path to being flagged.
                                    for (int k = 2; k < ar_PolyVertexInfos[i].numVertexs_XXX - 2; k++)
                                    {
                                        int k_temp = (j + k) % ar_PolyVertexInfos[i].numVertexs_XXX;
                                        int k_index;
                                        switch (k_temp)
                                        {
                                            case 0:     k_index = ar_PolyVertexInfos[i].vertex0; break;
                                            case 1:     k_index = ar_PolyVertexInfos[i].vertex1; break;
                                            case 2:     k_index = ar_PolyVertexInfos[i].vertex2; break;
                                            case 3:     k_index = ar_PolyVertexInfos[i].vertex3; break;
                                            default:    k_index = ar_PolyVertexInfos[i].vertexsExtended[k_temp - 4]; break;
                                        }

                                        // The two vertices count as coincident only when all three
                                        // coordinates differ by less than generalSnapRange. This
                                        // is a per-axis box test, not a distance test. A polygon
                                        // folding back onto one of its own vertices cannot be
                                        // drawn correctly as a simple fan.
                                        if (System.Math.Abs(ar_VertexGeometryInfos[j_index].vPos_XXX.X - ar_VertexGeometryInfos[k_index].vPos_XXX.X) < LanlaNor.My3DUtil.generalSnapRange &&
                                            System.Math.Abs(ar_VertexGeometryInfos[j_index].vPos_XXX.Y - ar_VertexGeometryInfos[k_index].vPos_XXX.Y) < LanlaNor.My3DUtil.generalSnapRange &&
                                            System.Math.Abs(ar_VertexGeometryInfos[j_index].vPos_XXX.Z - ar_VertexGeometryInfos[k_index].vPos_XXX.Z) < LanlaNor.My3DUtil.generalSnapRange)
                                        {
                                            canGo = true;
                                            break;
                                        }
                                    }
                                    // Leaves the outer scan at the first coincident pair, since
                                    // one pair is enough to flag the polygon.
                                    if (canGo) break;
                                }
                                // Fan test on the default layout: the fan from position 0 gives
                                // the triangles (0, j+1, j+2) for j = 0 to n - 3. Each pass of the
                                // loop below compares triangle j with triangle j + 1, and it also
                                // checks triangle j for a sliver.
                                if (!canGo)
                                {
                                    // For n = 5, j takes 0 and 1. This compares (0,1,2) with
                                    // (0,2,3), then (0,2,3) with (0,3,4). The highest position
                                    // read is j + 3 = n - 1, so none of the lookups in this loop
                                    // needs a modulo.
                                    for (int j = 0; j < ar_PolyVertexInfos[i].numVertexs_XXX - 3; j++)
                                    {
                                        int fanStartVertex;
                                        // The default fan always starts at position 0. Stored
                                        // offsets are only considered further down, once the
                                        // default fan has failed.
                                        fanStartVertex = ar_PolyVertexInfos[i].vertex0;
                                        SlimDX.Vector3 vPos0 = ar_VertexGeometryInfos[fanStartVertex].vPos_XXX;

                                        int j_p1 = j + 1;
                                        int j_p2 = j + 2;
                                        int index_p1;
                                        switch (j_p1)
                                        {
                                            case 0:     index_p1 = ar_PolyVertexInfos[i].vertex0; break;
                                            case 1:     index_p1 = ar_PolyVertexInfos[i].vertex1; break;
                                            case 2:     index_p1 = ar_PolyVertexInfos[i].vertex2; break;
                                            case 3:     index_p1 = ar_PolyVertexInfos[i].vertex3; break;
                                            default:    index_p1 = ar_PolyVertexInfos[i].vertexsExtended[j_p1 - 4]; break;
                                        }
                                        int index_p2;
                                        switch (j_p2)
                                        {
                                            case 0:     index_p2 = ar_PolyVertexInfos[i].vertex0; break;
                                            case 1:     index_p2 = ar_PolyVertexInfos[i].vertex1; break;
                                            case 2:     index_p2 = ar_PolyVertexInfos[i].vertex2; break;
                                            case 3:     index_p2 = ar_PolyVertexInfos[i].vertex3; break;
                                            default:    index_p2 = ar_PolyVertexInfos[i].vertexsExtended[j_p2 - 4]; break;
                                        }

                                        SlimDX.Vector3 vPos_p1 = ar_VertexGeometryInfos[index_p1].vPos_XXX;
                                        SlimDX.Vector3 vPos_p2 = ar_VertexGeometryInfos[index_p2].vPos_XXX;

                                        // j_p3 equals j_p2, so the second triangle shares the edge
                                        // from the fan start to position j + 2 with the first.
                                        // That shared edge is why comparing their normals measures
                                        // a fold along it.
                                        int j_p3 = j + 2;
                                        int j_p4 = j + 3;
                                        int index_p3;
                                        switch (j_p3)
                                        {
                                            case 0:     index_p3 = ar_PolyVertexInfos[i].vertex0; break;
                                            case 1:     index_p3 = ar_PolyVertexInfos[i].vertex1; break;
                                            case 2:     index_p3 = ar_PolyVertexInfos[i].vertex2; break;
                                            case 3:     index_p3 = ar_PolyVertexInfos[i].vertex3; break;
                                            default:    index_p3 = ar_PolyVertexInfos[i].vertexsExtended[j_p3 - 4]; break;
                                        }
                                        int index_p4;
                                        switch (j_p4)
                                        {
                                            case 0:     index_p4 = ar_PolyVertexInfos[i].vertex0; break;
                                            case 1:     index_p4 = ar_PolyVertexInfos[i].vertex1; break;
                                            case 2:     index_p4 = ar_PolyVertexInfos[i].vertex2; break;
                                            case 3:     index_p4 = ar_PolyVertexInfos[i].vertex3; break;
                                            default:    index_p4 = ar_PolyVertexInfos[i].vertexsExtended[j_p4 - 4]; break;
                                        }
                                        SlimDX.Vector3 vPos_p3 = ar_VertexGeometryInfos[index_p3].vPos_XXX;
                                        SlimDX.Vector3 vPos_p4 = ar_VertexGeometryInfos[index_p4].vPos_XXX;

                                        // Both cross products use the fan start as the common
                                        // corner, so for a flat, consistently wound polygon the
                                        // unit normals match and their dot is 1. A fold or a
                                        // winding flip lowers the dot, and at or below the
                                        // threshold the fan is flagged as non-planar.
                                        if (SlimDX.Vector3.Dot(My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(vPos_p1 - vPos0, vPos_p2 - vPos0)), My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(vPos_p3 - vPos0, vPos_p4 - vPos0))) <= dotThreshold_Normal)
                                        {
                                            canGo = true;
                                            break;
                                        }

                                        if (!canGo)
                                        {
                                            // Sliver test: takes the two edges of triangle j from
                                            // the fan start as unit directions. If the absolute
                                            // value of their dot exceeds the angle threshold, the
                                            // edges are nearly parallel or nearly opposite. The
                                            // triangle is then close to degenerate, and the
                                            // polygon is flagged.
                                            SlimDX.Vector3 v1m0 = My3DUtil.NormalizeVector3(vPos_p1 - vPos0);
                                            SlimDX.Vector3 v2m0 = My3DUtil.NormalizeVector3(vPos_p2 - vPos0);
                                            if (System.Math.Abs(SlimDX.Vector3.Dot(v1m0, v2m0)) > dotThreshold_Angle)
                                            {
                                                canGo = true;
                                                break;
                                            }

                                            // Only the last pass, j = n - 4, also tests the second
                                            // triangle, because for earlier j that triangle is
                                            // tested as the first one of the next pass. For n = 5
                                            // this adds the check of (0,3,4) at j = 1.
                                            if (j == ar_PolyVertexInfos[i].numVertexs_XXX - 4)
                                            {
                                                SlimDX.Vector3 v3m0 = My3DUtil.NormalizeVector3(vPos_p3 - vPos0);
                                                SlimDX.Vector3 v4m0 = My3DUtil.NormalizeVector3(vPos_p4 - vPos0);
                                                if (System.Math.Abs(SlimDX.Vector3.Dot(v3m0, v4m0)) > dotThreshold_Angle)
                                                {
                                                    canGo = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // The default fan is poor. Before keeping the polygon flagged,
                                    // the code checks whether the layout already stored still
                                    // passes. If it does, continue skips the canGoes assignment
                                    // and the slot keeps its initial false, so the stored layout
                                    // survives untouched.
                                    if (canGo)
                                    {
                                        // A non-zero vertexOffset means a rotated fan was stored
                                        // earlier. canGo is reset and only set again if the
                                        // rotated fan also fails the normal test.
                                        if (ar_PolyVertexInfos[i].vertexOffset != 0)
                                        {
                                            canGo = false;
                                            for (int j = 0; j < ar_PolyVertexInfos[i].numVertexs_XXX - 3; j++)
                                            {
                                                int fanStartVertex = ar_PolyVertexInfos[i].vertex0;
                                                // vertexOffset is a position within the polygon,
                                                // resolved like every other position, so values from
                                                // 4 upward index vertexsExtended at offset - 4.
                                                // Unlike the rotated positions below, the offset
                                                // itself is not reduced modulo n.
                                                switch (ar_PolyVertexInfos[i].vertexOffset)
                                                {
                                                    case 0:     fanStartVertex = ar_PolyVertexInfos[i].vertex0; break;
                                                    case 1:     fanStartVertex = ar_PolyVertexInfos[i].vertex1; break;
                                                    case 2:     fanStartVertex = ar_PolyVertexInfos[i].vertex2; break;
                                                    case 3:     fanStartVertex = ar_PolyVertexInfos[i].vertex3; break;
                                                    default:    fanStartVertex = ar_PolyVertexInfos[i].vertexsExtended[ar_PolyVertexInfos[i].vertexOffset - 4]; break;
                                                }
                                                SlimDX.Vector3 vPos0 = ar_VertexGeometryInfos[fanStartVertex].vPos_XXX;

                                                int j_p1 = j + 1;
                                                int j_p2 = j + 2;
                                                int index_p1;
                                                // Every fan position is shifted by the offset and
                                                // wrapped. For n = 5 and offset 2 at j = 0 the
                                                // triangles are (2,3,4) and (2,4,0). At j = 1 they
                                                // are (2,4,0) and (2,0,1).
                                                switch ((j_p1 + ar_PolyVertexInfos[i].vertexOffset) % ar_PolyVertexInfos[i].numVertexs_XXX)
                                                {
                                                    case 0:     index_p1 = ar_PolyVertexInfos[i].vertex0; break;
                                                    case 1:     index_p1 = ar_PolyVertexInfos[i].vertex1; break;
                                                    case 2:     index_p1 = ar_PolyVertexInfos[i].vertex2; break;
                                                    case 3:     index_p1 = ar_PolyVertexInfos[i].vertex3; break;
                                                    default:    index_p1 = ar_PolyVertexInfos[i].vertexsExtended[((j_p1 + ar_PolyVertexInfos[i].vertexOffset) % ar_PolyVertexInfos[i].numVertexs_XXX) - 4]; break;
                                                }
                                                int index_p2;
                                                switch ((j_p2 + ar_PolyVertexInfos[i].vertexOffset) % ar_PolyVertexInfos[i].numVertexs_XXX)
                                                {
                                                    case 0:     index_p2 = ar_PolyVertexInfos[i].vertex0; break;
                                                    case 1:     index_p2 = ar_PolyVertexInfos[i].vertex1; break;
                                                    case 2:     index_p2 = ar_PolyVertexInfos[i].vertex2; break;
                                                    case 3:     index_p2 = ar_PolyVertexInfos[i].vertex3; break;
                                                    default:    index_p2 = ar_PolyVertexInfos[i].vertexsExtended[((j_p2 + ar_PolyVertexInfos[i].vertexOffset) % ar_PolyVertexInfos[i].numVertexs_XXX) - 4]; break;
                                                }

                                                SlimDX.Vector3 vPos_p1 = ar_VertexGeometryInfos[index_p1].vPos_XXX;
                                                SlimDX.Vector3 vPos_p2 = ar_VertexGeometryInfos[index_p2].vPos_XXX;

                                                // Here the wrap is applied before the switch, while
                                                // for p1 and p2 it is applied inside the switch
                                                // expressions; the resulting positions are the same.
                                                int j_p3 = (j + 2 + ar_PolyVertexInfos[i].vertexOffset) % ar_PolyVertexInfos[i].numVertexs_XXX;
                                                int j_p4 = (j + 3 + ar_PolyVertexInfos[i].vertexOffset) % ar_PolyVertexInfos[i].numVertexs_XXX;
                                                int index_p3;
                                                switch (j_p3)
                                                {
                                                    case 0:     index_p3 = ar_PolyVertexInfos[i].vertex0; break;
                                                    case 1:     index_p3 = ar_PolyVertexInfos[i].vertex1; break;
                                                    case 2:     index_p3 = ar_PolyVertexInfos[i].vertex2; break;
                                                    case 3:     index_p3 = ar_PolyVertexInfos[i].vertex3; break;
                                                    default:    index_p3 = ar_PolyVertexInfos[i].vertexsExtended[j_p3 - 4]; break;
                                                }
                                                int index_p4;
                                                switch (j_p4)
                                                {
                                                    case 0:     index_p4 = ar_PolyVertexInfos[i].vertex0; break;
                                                    case 1:     index_p4 = ar_PolyVertexInfos[i].vertex1; break;
                                                    case 2:     index_p4 = ar_PolyVertexInfos[i].vertex2; break;
                                                    case 3:     index_p4 = ar_PolyVertexInfos[i].vertex3; break;
                                                    default:    index_p4 = ar_PolyVertexInfos[i].vertexsExtended[j_p4 - 4]; break;
                                                }
                                                SlimDX.Vector3 vPos_p3 = ar_VertexGeometryInfos[index_p3].vPos_XXX;
                                                SlimDX.Vector3 vPos_p4 = ar_VertexGeometryInfos[index_p4].vPos_XXX;

                                                // Only the normal test is repeated for the rotated
                                                // fan; the sliver and coincidence tests are not. As
                                                // in the default test, one folded pair is enough to
                                                // keep the polygon flagged.
                                                if (SlimDX.Vector3.Dot(My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(vPos_p1 - vPos0, vPos_p2 - vPos0)), My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(vPos_p3 - vPos0, vPos_p4 - vPos0))) <= dotThreshold_Normal)
                                                {
                                                    canGo = true;
                                                    break;
                                                }
                                            }
                                            // The rotated fan is still flat enough, so the polygon
                                            // is left out of the second pass and its offset is
                                            // kept.
                                            if (!canGo)
                                                continue;
                                        }
                                        else if (ar_PolyVertexInfos[i].triFaces != null && ar_PolyVertexInfos[i].triFaces.Length == ar_PolyVertexInfos[i].numVertexs_XXX - 2)
                                        {
                                            // A stored triangle list with the correct count of n -
                                            // 2 is revalidated. As with the offset case, canGo
                                            // becomes true again only if the list itself shows a
                                            // fold.
                                            canGo = false;
                                            SlimDX.Vector3 normal0 = SlimDX.Vector3.Zero;

                                            // Each TriFace holds polygon positions, not vertex
                                            // indices, so every corner passes through the same
                                            // position-to-index switch used for the fan.
                                            int _pt0 = ar_PolyVertexInfos[i].triFaces[0].pt0;
                                            int _pt1 = ar_PolyVertexInfos[i].triFaces[0].pt1;
                                            int _pt2 = ar_PolyVertexInfos[i].triFaces[0].pt2;
                                            int pt0;
                                            switch (_pt0)
                                            {
                                                case 0:     pt0 = ar_PolyVertexInfos[i].vertex0; break;
                                                case 1:     pt0 = ar_PolyVertexInfos[i].vertex1; break;
                                                case 2:     pt0 = ar_PolyVertexInfos[i].vertex2; break;
                                                case 3:     pt0 = ar_PolyVertexInfos[i].vertex3; break;
                                                default:    pt0 = ar_PolyVertexInfos[i].vertexsExtended[_pt0 - 4]; break;
                                            }
                                            int pt1;
                                            switch (_pt1)
                                            {
                                                case 0:     pt1 = ar_PolyVertexInfos[i].vertex0; break;
                                                case 1:     pt1 = ar_PolyVertexInfos[i].vertex1; break;
                                                case 2:     pt1 = ar_PolyVertexInfos[i].vertex2; break;
                                                case 3:     pt1 = ar_PolyVertexInfos[i].vertex3; break;
                                                default:    pt1 = ar_PolyVertexInfos[i].vertexsExtended[_pt1 - 4]; break;
                                            }
                                            int pt2;
                                            switch (_pt2)
                                            {
                                                case 0:     pt2 = ar_PolyVertexInfos[i].vertex0; break;
                                                case 1:     pt2 = ar_PolyVertexInfos[i].vertex1; break;
                                                case 2:     pt2 = ar_PolyVertexInfos[i].vertex2; break;
                                                case 3:     pt2 = ar_PolyVertexInfos[i].vertex3; break;
                                                default:    pt2 = ar_PolyVertexInfos[i].vertexsExtended[_pt2 - 4]; break;
                                            }

                                            SlimDX.Vector3 p0pos = ar_VertexGeometryInfos[pt0].vPos_XXX;
                                            SlimDX.Vector3 p1pos = ar_VertexGeometryInfos[pt1].vPos_XXX;
                                            SlimDX.Vector3 p2pos = ar_VertexGeometryInfos[pt2].vPos_XXX;
                                            // The first stored triangle serves as the reference.
                                            // Every later triangle is compared with it, not with
                                            // its neighbour, so the test measures the spread of
                                            // normals against one fixed direction.
                                            normal0 = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(p1pos - p0pos, p2pos - p0pos));

                                            // Starts at 1 because triangle 0 is the reference. A
                                            // list of one triangle, from a 3-vertex polygon, never
                                            // reaches here, because triangles are handled earlier.
                                            for (int j = 1; j < ar_PolyVertexInfos[i].triFaces.Length; j++)
                                            {
                                                _pt0 = ar_PolyVertexInfos[i].triFaces[j].pt0;
                                                _pt1 = ar_PolyVertexInfos[i].triFaces[j].pt1;
                                                _pt2 = ar_PolyVertexInfos[i].triFaces[j].pt2;
                                                switch (_pt0)
                                                {
                                                    case 0:     pt0 = ar_PolyVertexInfos[i].vertex0; break;
                                                    case 1:     pt0 = ar_PolyVertexInfos[i].vertex1; break;
                                                    case 2:     pt0 = ar_PolyVertexInfos[i].vertex2; break;
                                                    case 3:     pt0 = ar_PolyVertexInfos[i].vertex3; break;
                                                    default:    pt0 = ar_PolyVertexInfos[i].vertexsExtended[_pt0 - 4]; break;
                                                }
                                                switch (_pt1)
                                                {
                                                    case 0:     pt1 = ar_PolyVertexInfos[i].vertex0; break;
                                                    case 1:     pt1 = ar_PolyVertexInfos[i].vertex1; break;
                                                    case 2:     pt1 = ar_PolyVertexInfos[i].vertex2; break;
                                                    case 3:     pt1 = ar_PolyVertexInfos[i].vertex3; break;
                                                    default:    pt1 = ar_PolyVertexInfos[i].vertexsExtended[_pt1 - 4]; break;
                                                }
                                                switch (_pt2)
                                                {
                                                    case 0:     pt2 = ar_PolyVertexInfos[i].vertex0; break;
                                                    case 1:     pt2 = ar_PolyVertexInfos[i].vertex1; break;
                                                    case 2:     pt2 = ar_PolyVertexInfos[i].vertex2; break;
                                                    case 3:     pt2 = ar_PolyVertexInfos[i].vertex3; break;
                                                    default:    pt2 = ar_PolyVertexInfos[i].vertexsExtended[_pt2 - 4]; break;
                                                }
                                                p0pos = ar_VertexGeometryInfos[pt0].vPos_XXX;
                                                p1pos = ar_VertexGeometryInfos[pt1].vPos_XXX;
                                                p2pos = ar_VertexGeometryInfos[pt2].vPos_XXX;
                                                SlimDX.Vector3 normalj = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(p1pos - p0pos, p2pos - p0pos));

                                                // A stored triangle whose normal has a dot product
                                                // with the reference at or below the threshold means
                                                // the triangle list no longer lies flat, so the
                                                // polygon is sent for recomputation.
                                                if (SlimDX.Vector3.Dot(normalj, normal0) <= dotThreshold_Normal)
                                                {
                                                    canGo = true;
                                                    break;
                                                }
                                            }
                                            // Every stored triangle is still within the threshold,
                                            // so the list is kept and this polygon's canGoes slot
                                            // stays false.
                                            if (!canGo)
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    else if (!forChecking)
                                    {
                                        // The default fan passed every test, so any stored offset
                                        // or triangle list is no longer needed and is dropped. In
                                        // checking mode the stored layout is left as it is, so the
                                        // second pass can report it.
                                        ar_PolyVertexInfos[i].vertexOffset = 0;
                                        ar_PolyVertexInfos[i].triFaces = null;
                                    }
                                }
                            }
                            // Reached only when no continue was taken, so this records the result
                            // of the default-fan tests for every polygon that did not keep a
                            // validated stored layout.
                            canGoes[loopCount] = canGo;

                        }
                    }
                }
                else
                {
                    // Parallel form of the first pass. Partitioner.Create(0, polyCount) splits the
                    // positions into contiguous ranges, and each worker runs the same per-polygon
                    // checks over its range. Each worker writes its own canGoes slots and the
                    // ar_PolyVertexInfos entries of its polygons.
                    Parallel.ForEach(Partitioner.Create(0, polyCount), (range, loopState) =>
                    {
                        // range.Item1 is inclusive and range.Item2 is exclusive, so the ranges
                        // together cover 0 to polyCount - 1 once.
                        for (int loopCount = range.Item1; loopCount < range.Item2; loopCount++)
                        {
                            // Same mapping from loop position to polygon slot as in the sequential
                            // pass.
                            int i = forChecking ? ((Polygon)polysIn[loopCount]).polyIndexInArray : loopCount;

                            if (ar_Polys[i] != null)
                            {
                                bool canGo = false;
                                // In checking mode as well, an oversized polygon's layout is reset
                                // here and the polygon is not flagged.
                                if (ar_PolyVertexInfos[i].numVertexs_XXX > maxNumPolygonVertsCanCheck)
                                {//that many verts on a polygon not likely to give optimal triangle fan (because of vertex norms differences) and algorithm is O(n^2) we don't want any outliers
                                    ar_PolyVertexInfos[i].vertexOffset = 0;
                                    ar_PolyVertexInfos[i].triFaces = null;
                                    canGo = false;
                                }
                                else if (ar_PolyVertexInfos[i].numVertexs_XXX == 3)
                                {
                                    // Triangles are reset to the default fan only when something
                                    // is stored, and they are never flagged.
                                    if (ar_PolyVertexInfos[i].vertexOffset != 0 || ar_PolyVertexInfos[i].triFaces != null)
                                    {
                                        ar_PolyVertexInfos[i].vertexOffset = 0;
                                        ar_PolyVertexInfos[i].triFaces = null;
                                    }
                                    canGo = false;
                                }
                                else if (ar_PolyVertexInfos[i].triFaces != null && ar_PolyVertexInfos[i].triFaces.Length != ar_PolyVertexInfos[i].numVertexs_XXX - 2)
                                {
                                    // A stored triangle list whose count no longer matches n - 2
                                    // flags the polygon immediately.
                                    canGo = true;
                                }
                                else
                                {
                                    // canGo is still false at this point, so the default-fan tests
                                    // below always run. This pass does not perform the
                                    // coincident-vertex scan of the sequential pass.
                                    if (!canGo)
                                    {
                                        // Same default-fan normal and sliver tests as the
                                        // sequential pass, from position 0 with no wrap needed,
                                        // because j + 3 stays at or below n - 1.
                                        for (int j = 0; j < ar_PolyVertexInfos[i].numVertexs_XXX - 3; j++)
                                        {
                                            int fanStartVertex;
                                            fanStartVertex = ar_PolyVertexInfos[i].vertex0;
                                            SlimDX.Vector3 vPos0 = ar_VertexGeometryInfos[fanStartVertex].vPos_XXX;

                                            int j_p1 = j + 1;
                                            int j_p2 = j + 2;
                                            int index_p1;
                                            switch (j_p1)
                                            {
                                                case 0:     index_p1 = ar_PolyVertexInfos[i].vertex0; break;
                                                case 1:     index_p1 = ar_PolyVertexInfos[i].vertex1; break;
                                                case 2:     index_p1 = ar_PolyVertexInfos[i].vertex2; break;
                                                case 3:     index_p1 = ar_PolyVertexInfos[i].vertex3; break;
                                                default:    index_p1 = ar_PolyVertexInfos[i].vertexsExtended[j_p1 - 4]; break;
                                            }
                                            int index_p2;
                                            switch (j_p2)
                                            {
                                                case 0:     index_p2 = ar_PolyVertexInfos[i].vertex0; break;
                                                case 1:     index_p2 = ar_PolyVertexInfos[i].vertex1; break;
                                                case 2:     index_p2 = ar_PolyVertexInfos[i].vertex2; break;
                                                case 3:     index_p2 = ar_PolyVertexInfos[i].vertex3; break;
                                                default:    index_p2 = ar_PolyVertexInfos[i].vertexsExtended[j_p2 - 4]; break;
                                            }

                                            SlimDX.Vector3 vPos_p1 = ar_VertexGeometryInfos[index_p1].vPos_XXX;
                                            SlimDX.Vector3 vPos_p2 = ar_VertexGeometryInfos[index_p2].vPos_XXX;

                                            int j_p3 = j + 2;
                                            int j_p4 = j + 3;
                                            int index_p3;
                                            switch (j_p3)
                                            {
                                                case 0:     index_p3 = ar_PolyVertexInfos[i].vertex0; break;
                                                case 1:     index_p3 = ar_PolyVertexInfos[i].vertex1; break;
                                                case 2:     index_p3 = ar_PolyVertexInfos[i].vertex2; break;
                                                case 3:     index_p3 = ar_PolyVertexInfos[i].vertex3; break;
                                                default:    index_p3 = ar_PolyVertexInfos[i].vertexsExtended[j_p3 - 4]; break;
                                            }
                                            int index_p4;
                                            switch (j_p4)
                                            {
                                                case 0:     index_p4 = ar_PolyVertexInfos[i].vertex0; break;
                                                case 1:     index_p4 = ar_PolyVertexInfos[i].vertex1; break;
                                                case 2:     index_p4 = ar_PolyVertexInfos[i].vertex2; break;
                                                case 3:     index_p4 = ar_PolyVertexInfos[i].vertex3; break;
                                                default:    index_p4 = ar_PolyVertexInfos[i].vertexsExtended[j_p4 - 4]; break;
                                            }
                                            SlimDX.Vector3 vPos_p3 = ar_VertexGeometryInfos[index_p3].vPos_XXX;
                                            SlimDX.Vector3 vPos_p4 = ar_VertexGeometryInfos[index_p4].vPos_XXX;

                                            if (SlimDX.Vector3.Dot(My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(vPos_p1 - vPos0, vPos_p2 - vPos0)), My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(vPos_p3 - vPos0, vPos_p4 - vPos0))) <= dotThreshold_Normal)
                                            {
                                                canGo = true;
                                                break;
                                            }

                                            if (!canGo)
                                            {
                                                SlimDX.Vector3 v1m0 = My3DUtil.NormalizeVector3(vPos_p1 - vPos0);
                                                SlimDX.Vector3 v2m0 = My3DUtil.NormalizeVector3(vPos_p2 - vPos0);
                                                if (System.Math.Abs(SlimDX.Vector3.Dot(v1m0, v2m0)) > dotThreshold_Angle)
                                                {
                                                    canGo = true;
                                                    break;
                                                }

                                                if (j == ar_PolyVertexInfos[i].numVertexs_XXX - 4)
                                                {
                                                    SlimDX.Vector3 v3m0 = My3DUtil.NormalizeVector3(vPos_p3 - vPos0);
                                                    SlimDX.Vector3 v4m0 = My3DUtil.NormalizeVector3(vPos_p4 - vPos0);
                                                    if (System.Math.Abs(SlimDX.Vector3.Dot(v3m0, v4m0)) > dotThreshold_Angle)
                                                    {
                                                        canGo = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        // Same revalidation as the sequential pass: a stored
                                        // rotated fan or a correctly sized triangle list that
                                        // still passes its normal test keeps the polygon out of
                                        // the second pass through continue.
                                        if (canGo)
                                        {
                                            // Rotated-fan revalidation using positions wrapped
                                            // modulo n, with the normal test only.
                                            if (ar_PolyVertexInfos[i].vertexOffset != 0)
                                            {
                                                canGo = false;
                                                for (int j = 0; j < ar_PolyVertexInfos[i].numVertexs_XXX - 3; j++)
                                                {
                                                    int fanStartVertex = ar_PolyVertexInfos[i].vertex0;
                                                    switch (ar_PolyVertexInfos[i].vertexOffset)
                                                    {
                                                        case 0:     fanStartVertex = ar_PolyVertexInfos[i].vertex0; break;
                                                        case 1:     fanStartVertex = ar_PolyVertexInfos[i].vertex1; break;
                                                        case 2:     fanStartVertex = ar_PolyVertexInfos[i].vertex2; break;
                                                        case 3:     fanStartVertex = ar_PolyVertexInfos[i].vertex3; break;
                                                        default:    fanStartVertex = ar_PolyVertexInfos[i].vertexsExtended[ar_PolyVertexInfos[i].vertexOffset - 4]; break;
                                                    }
                                                    SlimDX.Vector3 vPos0 = ar_VertexGeometryInfos[fanStartVertex].vPos_XXX;

                                                    int j_p1 = j + 1;
                                                    int j_p2 = j + 2;
                                                    int index_p1;
                                                    switch ((j_p1 + ar_PolyVertexInfos[i].vertexOffset) % ar_PolyVertexInfos[i].numVertexs_XXX)
                                                    {
                                                        case 0:     index_p1 = ar_PolyVertexInfos[i].vertex0; break;
                                                        case 1:     index_p1 = ar_PolyVertexInfos[i].vertex1; break;
                                                        case 2:     index_p1 = ar_PolyVertexInfos[i].vertex2; break;
                                                        case 3:     index_p1 = ar_PolyVertexInfos[i].vertex3; break;
                                                        default:    index_p1 = ar_PolyVertexInfos[i].vertexsExtended[((j_p1 + ar_PolyVertexInfos[i].vertexOffset) % ar_PolyVertexInfos[i].numVertexs_XXX) - 4]; break;
                                                    }
                                                    int index_p2;
                                                    switch ((j_p2 + ar_PolyVertexInfos[i].vertexOffset) % ar_PolyVertexInfos[i].numVertexs_XXX)
                                                    {
                                                        case 0:     index_p2 = ar_PolyVertexInfos[i].vertex0; break;
                                                        case 1:     index_p2 = ar_PolyVertexInfos[i].vertex1; break;
                                                        case 2:     index_p2 = ar_PolyVertexInfos[i].vertex2; break;
                                                        case 3:     index_p2 = ar_PolyVertexInfos[i].vertex3; break;
                                                        default:    index_p2 = ar_PolyVertexInfos[i].vertexsExtended[((j_p2 + ar_PolyVertexInfos[i].vertexOffset) % ar_PolyVertexInfos[i].numVertexs_XXX) - 4]; break;
                                                    }

                                                    SlimDX.Vector3 vPos_p1 = ar_VertexGeometryInfos[index_p1].vPos_XXX;
                                                    SlimDX.Vector3 vPos_p2 = ar_VertexGeometryInfos[index_p2].vPos_XXX;

                                                    // Same wrap as the p1 and p2 lookups; for n = 6 and
                                                    // offset 4 at j = 0 these give positions 0 and 1.
                                                    int j_p3 = (j + 2 + ar_PolyVertexInfos[i].vertexOffset) % ar_PolyVertexInfos[i].numVertexs_XXX;
                                                    int j_p4 = (j + 3 + ar_PolyVertexInfos[i].vertexOffset) % ar_PolyVertexInfos[i].numVertexs_XXX;
                                                    int index_p3;
                                                    switch (j_p3)
                                                    {
                                                        case 0:     index_p3 = ar_PolyVertexInfos[i].vertex0; break;
                                                        case 1:     index_p3 = ar_PolyVertexInfos[i].vertex1; break;
                                                        case 2:     index_p3 = ar_PolyVertexInfos[i].vertex2; break;
                                                        case 3:     index_p3 = ar_PolyVertexInfos[i].vertex3; break;
                                                        default:    index_p3 = ar_PolyVertexInfos[i].vertexsExtended[j_p3 - 4]; break;
                                                    }
                                                    int index_p4;
                                                    switch (j_p4)
                                                    {
                                                        case 0:     index_p4 = ar_PolyVertexInfos[i].vertex0; break;
                                                        case 1:     index_p4 = ar_PolyVertexInfos[i].vertex1; break;
                                                        case 2:     index_p4 = ar_PolyVertexInfos[i].vertex2; break;
                                                        case 3:     index_p4 = ar_PolyVertexInfos[i].vertex3; break;
                                                        default:    index_p4 = ar_PolyVertexInfos[i].vertexsExtended[j_p4 - 4]; break;
                                                    }
                                                    SlimDX.Vector3 vPos_p3 = ar_VertexGeometryInfos[index_p3].vPos_XXX;
                                                    SlimDX.Vector3 vPos_p4 = ar_VertexGeometryInfos[index_p4].vPos_XXX;

                                                    if (SlimDX.Vector3.Dot(My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(vPos_p1 - vPos0, vPos_p2 - vPos0)), My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(vPos_p3 - vPos0, vPos_p4 - vPos0))) <= dotThreshold_Normal)
                                                    {
                                                        canGo = true;
                                                        break;
                                                    }
                                                }
                                                if (!canGo)
                                                    continue;
                                            }
                                            else if (ar_PolyVertexInfos[i].triFaces != null && ar_PolyVertexInfos[i].triFaces.Length == ar_PolyVertexInfos[i].numVertexs_XXX - 2)
                                            {
                                                // Revalidates a triangle list of the correct size
                                                // against the normal of its first triangle.
                                                canGo = false;
                                                SlimDX.Vector3 normal0 = SlimDX.Vector3.Zero;

                                                int _pt0 = ar_PolyVertexInfos[i].triFaces[0].pt0;
                                                int _pt1 = ar_PolyVertexInfos[i].triFaces[0].pt1;
                                                int _pt2 = ar_PolyVertexInfos[i].triFaces[0].pt2;
                                                int pt0;
                                                switch (_pt0)
                                                {
                                                    case 0:     pt0 = ar_PolyVertexInfos[i].vertex0; break;
                                                    case 1:     pt0 = ar_PolyVertexInfos[i].vertex1; break;
                                                    case 2:     pt0 = ar_PolyVertexInfos[i].vertex2; break;
                                                    case 3:     pt0 = ar_PolyVertexInfos[i].vertex3; break;
                                                    default:    pt0 = ar_PolyVertexInfos[i].vertexsExtended[_pt0 - 4]; break;
                                                }
                                                int pt1;
                                                switch (_pt1)
                                                {
                                                    case 0:     pt1 = ar_PolyVertexInfos[i].vertex0; break;
                                                    case 1:     pt1 = ar_PolyVertexInfos[i].vertex1; break;
                                                    case 2:     pt1 = ar_PolyVertexInfos[i].vertex2; break;
                                                    case 3:     pt1 = ar_PolyVertexInfos[i].vertex3; break;
                                                    default:    pt1 = ar_PolyVertexInfos[i].vertexsExtended[_pt1 - 4]; break;
                                                }
                                                int pt2;
                                                switch (_pt2)
                                                {
                                                    case 0:     pt2 = ar_PolyVertexInfos[i].vertex0; break;
                                                    case 1:     pt2 = ar_PolyVertexInfos[i].vertex1; break;
                                                    case 2:     pt2 = ar_PolyVertexInfos[i].vertex2; break;
                                                    case 3:     pt2 = ar_PolyVertexInfos[i].vertex3; break;
                                                    default:    pt2 = ar_PolyVertexInfos[i].vertexsExtended[_pt2 - 4]; break;
                                                }

                                                SlimDX.Vector3 p0pos = ar_VertexGeometryInfos[pt0].vPos_XXX;
                                                SlimDX.Vector3 p1pos = ar_VertexGeometryInfos[pt1].vPos_XXX;
                                                SlimDX.Vector3 p2pos = ar_VertexGeometryInfos[pt2].vPos_XXX;
                                                normal0 = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(p1pos - p0pos, p2pos - p0pos));

                                                for (int j = 1; j < ar_PolyVertexInfos[i].triFaces.Length; j++)
                                                {
                                                    _pt0 = ar_PolyVertexInfos[i].triFaces[j].pt0;
                                                    _pt1 = ar_PolyVertexInfos[i].triFaces[j].pt1;
                                                    _pt2 = ar_PolyVertexInfos[i].triFaces[j].pt2;
                                                    switch (_pt0)
                                                    {
                                                        case 0:     pt0 = ar_PolyVertexInfos[i].vertex0; break;
                                                        case 1:     pt0 = ar_PolyVertexInfos[i].vertex1; break;
                                                        case 2:     pt0 = ar_PolyVertexInfos[i].vertex2; break;
                                                        case 3:     pt0 = ar_PolyVertexInfos[i].vertex3; break;
                                                        default:    pt0 = ar_PolyVertexInfos[i].vertexsExtended[_pt0 - 4]; break;
                                                    }
                                                    switch (_pt1)
                                                    {
                                                        case 0:     pt1 = ar_PolyVertexInfos[i].vertex0; break;
                                                        case 1:     pt1 = ar_PolyVertexInfos[i].vertex1; break;
                                                        case 2:     pt1 = ar_PolyVertexInfos[i].vertex2; break;
                                                        case 3:     pt1 = ar_PolyVertexInfos[i].vertex3; break;
                                                        default:    pt1 = ar_PolyVertexInfos[i].vertexsExtended[_pt1 - 4]; break;
                                                    }
                                                    switch (_pt2)
                                                    {
                                                        case 0:     pt2 = ar_PolyVertexInfos[i].vertex0; break;
                                                        case 1:     pt2 = ar_PolyVertexInfos[i].vertex1; break;
                                                        case 2:     pt2 = ar_PolyVertexInfos[i].vertex2; break;
                                                        case 3:     pt2 = ar_PolyVertexInfos[i].vertex3; break;
                                                        default:    pt2 = ar_PolyVertexInfos[i].vertexsExtended[_pt2 - 4]; break;
                                                    }
                                                    p0pos = ar_VertexGeometryInfos[pt0].vPos_XXX;
                                                    p1pos = ar_VertexGeometryInfos[pt1].vPos_XXX;
                                                    p2pos = ar_VertexGeometryInfos[pt2].vPos_XXX;
                                                    SlimDX.Vector3 normalj = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(p1pos - p0pos, p2pos - p0pos));

                                                    if (SlimDX.Vector3.Dot(normalj, normal0) <= dotThreshold_Normal)
                                                    {
                                                        canGo = true;
                                                        break;
                                                    }
                                                }
                                                // continue moves to the next position in this
                                                // worker's range only; other workers are not
                                                // affected.
                                                if (!canGo)
                                                {
                                                    continue;
                                                }
                                            }
                                        }
                                        else if (!forChecking)
                                        {
                                            // Drops the stored layout when the default fan is
                                            // acceptable, but only outside checking mode.
                                            ar_PolyVertexInfos[i].vertexOffset = 0;
                                            ar_PolyVertexInfos[i].triFaces = null;
                                        }
                                    }
                                }
                                // Each worker writes only the slots of its own range, so no two
                                // workers write the same element of canGoes.
                                canGoes[loopCount] = canGo;

                            }
                        }
                        return;
                    });
                }

                // Second pass: uses the flags from the first pass. It has to start after the whole
                // first pass, parallel or not, because it reads every slot of canGoes.
                if (AbstractGraphicWindow.MultiThreadingDisabled || polyCount < 1)
                {
                    for (int loopCount = 0; loopCount < polyCount; loopCount++)
                    {
                        // Uses the same mapping as the first pass, so canGoes[loopCount] and
                        // polygon i refer to the same polygon.
                        int i = forChecking ? ((LanlaNor.AnimationDesign.Polygon)polysIn[loopCount]).polyIndexInArray : loopCount;

                        if (canGoes[loopCount])
                        {
                            // In checking mode a single flagged polygon is enough to answer true,
                            // so the remaining polygons are not examined.
                            if (forChecking) return true;

                            bool isCompleteOptimization;
                            System.Collections.ArrayList optimizedPolys;

                            // Each flagged polygon gets a fresh scratch component for the
                            // optimizer's output, so the results for different polygons do not
                            // mix.
                            LanlaNor.AnimationDesign.Component tempCompOptimize = new Component();

                            // Asks the optimizer to split polygon i of this component into pieces,
                            // which it places in tempCompOptimize. optimizedPolys lists those
                            // pieces, and isCompleteOptimization reports whether the split covers
                            // the polygon.
                            LanlaNor.AnimationDesign.Util.CreateOptimizedPolygons(tempCompOptimize, this, i, 0, false, out isCompleteOptimization, out optimizedPolys);

                            // An incomplete or empty result falls to the reset below, so the
                            // polygon goes back to the default fan.
                            if (isCompleteOptimization && optimizedPolys.Count > 0)
                            {
                                // A single output polygon means a rotated fan is enough, so no
                                // triangle list is stored.
                                if (optimizedPolys.Count == 1)
                                {
                                    {
                                        // The first vertex entry of the scratch component's first
                                        // polygon is stored as the new fan start and narrowed to
                                        // short. The value is therefore read as a position within
                                        // polygon i, in the same way the first pass reads
                                        // vertexOffset.
                                        short vertexOffset = ((short)tempCompOptimize.ar_PolyVertexInfos[0].vertex0);
                                        ar_PolyVertexInfos[i].vertexOffset = vertexOffset;
                                        ar_PolyVertexInfos[i].triFaces = null;
                                    }
                                }
                                else
                                {
                                    //this means we are going to have more than one polygon representing the current polygon...
                                    int count = 0;
                                    // Counts the triangles the pieces would produce when each is
                                    // fanned: a piece with m vertices gives m - 2.
                                    foreach (LanlaNor.AnimationDesign.Polygon ccPoly in optimizedPolys)
                                    {
                                        count += tempCompOptimize.ar_PolyVertexInfos[ccPoly.polyIndexInArray].numVertexs_XXX - 2;
                                    }
                                    // The list is stored only when the pieces give exactly the
                                    // triangle count of the original polygon. For a hexagon split
                                    // into two quads, 2 + 2 = 4 = 6 - 2. For a pentagon split into
                                    // a quad and a triangle, 2 + 1 = 3. Any other total resets the
                                    // polygon to the default fan.
                                    if (count == ar_PolyVertexInfos[i].numVertexs_XXX - 2)
                                    {
                                        ar_PolyVertexInfos[i].vertexOffset = 0;
                                        // vertexOffset is cleared because a triangle list and a
                                        // rotated fan are not stored together. Every result
                                        // written by this pass has at most one of them set.
                                        ar_PolyVertexInfos[i].triFaces = new TriFace[count];
                                        count = 0;//use as index, now
                                        // Fans each piece from its own first vertex and appends
                                        // the triangles in piece order, with count as the running
                                        // write position.
                                        for (int j = 0; j < optimizedPolys.Count; j++)
                                        {
                                            LanlaNor.AnimationDesign.Polygon outputPoly = (LanlaNor.AnimationDesign.Polygon)optimizedPolys[j];
                                            // Piece k of m vertices yields the triangles (v0, v1,
                                            // v2) to (v0, v[m-2], v[m-1]). A quad with entries a0
                                            // to a3 adds (a0,a1,a2) and (a0,a2,a3).
                                            for (int k = 0; k < tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].numVertexs_XXX - 2; k++)
                                            {
                                                // The corner values are copied as they appear in the
                                                // scratch component's vertex entries, and the first
                                                // pass later resolves them as positions within
                                                // polygon i.
                                                int triCorner0 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex0;
                                                int triCorner1;
                                                int offsetIndex = k + 1;
                                                int offsetIndex2 = k + 2;
                                                switch (offsetIndex)
                                                {
                                                    case 0:     triCorner1 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex0; break;
                                                    case 1:     triCorner1 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex1; break;
                                                    case 2:     triCorner1 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex2; break;
                                                    case 3:     triCorner1 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex3; break;
                                                    default:    triCorner1 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertexsExtended[offsetIndex - 4]; break;
                                                }
                                                int triCorner2;
                                                switch (offsetIndex2)
                                                {
                                                    case 0:     triCorner2 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex0; break;
                                                    case 1:     triCorner2 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex1; break;
                                                    case 2:     triCorner2 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex2; break;
                                                    case 3:     triCorner2 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex3; break;
                                                    default:    triCorner2 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertexsExtended[offsetIndex2 - 4]; break;
                                                }
                                                // Corners are narrowed to short; a value outside the
                                                // range of short would wrap here without an error.
                                                ar_PolyVertexInfos[i].triFaces[count].pt0 = ((short)triCorner0);
                                                ar_PolyVertexInfos[i].triFaces[count].pt1 = ((short)triCorner1);
                                                ar_PolyVertexInfos[i].triFaces[count].pt2 = ((short)triCorner2);
                                                count++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The triangle total does not match n - 2, so no partial
                                        // list is stored.
                                        ar_PolyVertexInfos[i].vertexOffset = 0;
                                        ar_PolyVertexInfos[i].triFaces = null;
                                    }
                                }
                            }
                            else
                            {
                                // The optimizer did not produce a usable split, so the polygon
                                // falls back to the default fan.
                                ar_PolyVertexInfos[i].vertexOffset = 0;
                                ar_PolyVertexInfos[i].triFaces = null;
                            }
                        }
                        else if (forChecking)
                        {
                            // In checking mode, an unflagged polygon still returns true if it
                            // carries any stored layout. That includes a layout the first pass
                            // validated and kept, so true means something non-default is present
                            // or needed.
                            if (ar_PolyVertexInfos[i].vertexOffset != 0 || ar_PolyVertexInfos[i].triFaces != null)
                            {
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    // Shared by all workers of the second pass. It is set only in checking mode,
                    // so outside checking mode every flagged polygon is processed.
                    bool mustExit = false;
                    // Parallel second pass: each worker builds its own scratch component per
                    // flagged polygon and writes only the entries of the polygons in its own
                    // range.
                    Parallel.ForEach(Partitioner.Create(0, polyCount), (range, loopState) =>
                    {
                        for (int loopCount = range.Item1; loopCount < range.Item2; loopCount++)
                        {
                            // Once any worker has found an answer, the other workers stop at the
                            // start of their next iteration. A polygon already in progress is
                            // finished first.
                            if (mustExit) break;

                            int i = forChecking ? ((LanlaNor.AnimationDesign.Polygon)polysIn[loopCount]).polyIndexInArray : loopCount;

                            if (canGoes[loopCount])
                            {
                                // Returning from the lambda ends only this worker's range. The
                                // method's true result is produced after Parallel.ForEach returns,
                                // by checking mustExit.
                                if (forChecking)
                                {
                                    mustExit = true;
                                    return;
                                }

                                bool isCompleteOptimization;
                                System.Collections.ArrayList optimizedPolys;

                                LanlaNor.AnimationDesign.Component tempCompOptimize = new Component();

                                // Called concurrently from several workers, each with its own
                                // scratch component and all with this component as the source.
                                LanlaNor.AnimationDesign.Util.CreateOptimizedPolygons(tempCompOptimize, this, i, 0, false, out isCompleteOptimization, out optimizedPolys);

                                if (isCompleteOptimization && optimizedPolys.Count > 0)
                                {
                                    // Same conversion as the sequential pass: a single piece
                                    // becomes a fan offset, and several pieces whose triangle
                                    // count sums to n - 2 become a triangle list.
                                    if (optimizedPolys.Count == 1)
                                    {
                                        {
                                            short vertexOffset = ((short)tempCompOptimize.ar_PolyVertexInfos[0].vertex0);
                                            ar_PolyVertexInfos[i].vertexOffset = vertexOffset;
                                            ar_PolyVertexInfos[i].triFaces = null;
                                        }
                                    }
                                    else
                                    {
                                        //this means we are going to have more than one polygon representing the current polygon...
                                        int count = 0;
                                        foreach (LanlaNor.AnimationDesign.Polygon ccPoly in optimizedPolys)
                                        {
                                            count += tempCompOptimize.ar_PolyVertexInfos[ccPoly.polyIndexInArray].numVertexs_XXX - 2;
                                        }
                                        // A triangle total different from n - 2 discards the
                                        // result, and the reset below restores the default fan.
                                        if (count == ar_PolyVertexInfos[i].numVertexs_XXX - 2)
                                        {
                                            ar_PolyVertexInfos[i].vertexOffset = 0;
                                            ar_PolyVertexInfos[i].triFaces = new TriFace[count];
                                            count = 0;//use as index, now
                                            for (int j = 0; j < optimizedPolys.Count; j++)
                                            {
                                                LanlaNor.AnimationDesign.Polygon outputPoly = (LanlaNor.AnimationDesign.Polygon)optimizedPolys[j];
                                                for (int k = 0; k < tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].numVertexs_XXX - 2; k++)
                                                {
                                                    int triCorner0 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex0;
                                                    int triCorner1;
                                                    int offsetIndex = k + 1;
                                                    int offsetIndex2 = k + 2;
                                                    switch (offsetIndex)
                                                    {
                                                        case 0:     triCorner1 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex0; break;
                                                        case 1:     triCorner1 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex1; break;
                                                        case 2:     triCorner1 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex2; break;
                                                        case 3:     triCorner1 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex3; break;
                                                        default:    triCorner1 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertexsExtended[offsetIndex - 4]; break;
                                                    }
                                                    int triCorner2;
                                                    switch (offsetIndex2)
                                                    {
                                                        case 0:     triCorner2 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex0; break;
                                                        case 1:     triCorner2 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex1; break;
                                                        case 2:     triCorner2 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex2; break;
                                                        case 3:     triCorner2 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertex3; break;
                                                        default:    triCorner2 = tempCompOptimize.ar_PolyVertexInfos[outputPoly.polyIndexInArray].vertexsExtended[offsetIndex2 - 4]; break;
                                                    }
                                                    ar_PolyVertexInfos[i].triFaces[count].pt0 = ((short)triCorner0);
                                                    ar_PolyVertexInfos[i].triFaces[count].pt1 = ((short)triCorner1);
                                                    ar_PolyVertexInfos[i].triFaces[count].pt2 = ((short)triCorner2);
                                                    count++;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ar_PolyVertexInfos[i].vertexOffset = 0;
                                            ar_PolyVertexInfos[i].triFaces = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // An incomplete or empty optimizer result restores the default
                                    // fan.
                                    ar_PolyVertexInfos[i].vertexOffset = 0;
                                    ar_PolyVertexInfos[i].triFaces = null;
                                }
                            }
                            else if (forChecking)
                            {
                                // As in the sequential pass, a stored layout on an unflagged
                                // polygon counts as a reason to answer true.
                                if (ar_PolyVertexInfos[i].vertexOffset != 0 || ar_PolyVertexInfos[i].triFaces != null)
                                {
                                    mustExit = true;
                                    return;
                                }
                            }
                        }
                        return;
                    });
                    // Turns the flag set by the workers into the method's result once all workers
                    // have finished.
                    if (mustExit)
                        return true;
                }

                // Reached only on the normal path; the catch block releases the same component on
                // the error path.
                if (tempComponent != null)
                {
                    tempComponent.ClearSubobjectArrays();
                }
                // Outside checking mode this is the only normal exit after both passes, so a full
                // optimization run always reports false.
                return false;
            }
            catch (System.Exception e)
            {
                // An exception in either pass, including an AggregateException from
                // Parallel.ForEach, disables this method for later calls through the flag tested
                // at the top.
                flexiFaceLayoutFailed = true;
                // Clears the layout data because an exception may have left some entries rewritten
                // and others not, mid-pass.
                ClearPolygonFaceLayoutInfo(this);

                if (tempComponent != null)
                {
                    tempComponent.ClearSubobjectArrays();
                }

                // The full exception text is shown to the user only when DebugingStatic is set;
                // otherwise the failure stays silent apart from the flag.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(e.ToString());
                }
                // Failure always reports false, so in checking mode it cannot be told apart from
                // "no layout needed" except through flexiFaceLayoutFailed.
                return false;
            }

        }

    }
}
