/*
 * Clears the cull flags of a component's polygons, vertices and edges wherever a triangle of that
 * polygon is marked visible. The results go into one of four numbered sets of flag arrays, chosen
 * by a present target index. Each polygon is split as a fan around vertex slot 0: triangle t uses
 * slots 0, t + 1 and t + 2 and has its own visibility flag. When that flag is set, the polygon's
 * flag, the three vertex flags and the edge flags owned by that triangle are cleared. The work
 * runs either as one sequential loop or as a range-partitioned Parallel.ForEach, and both poll the
 * model designer's updateScrDataRequired flag so they can stop partway through. Only false is ever
 * written, so a flag still true after a pass was true before it and was touched by no visible
 * triangle in that pass.
 */
using System;
using System.Linq;
using System.Collections.Concurrent;
using System.Threading.Tasks;

using SlimDX.Direct3D9;
using SlimDX;
using Rectangle = System.Drawing.Rectangle;

namespace LanlaNor.AnimationDesign
{
    public partial class Component
    {
        /// <summary>
        /// presentTargetIndex 1, 2 or 3 selects the array set with that number. Any other value,
        /// including 0 and negatives, falls back to set 0. Nothing is returned; the result is the
        /// entries cleared in the chosen polygon, edge and vertex cull arrays. After an early exit,
        /// those arrays keep whatever was cleared before the exit.
        /// </summary>
        private void UpdateCullStatusByFaceVisiblility_ForSideThread(int presentTargetIndex)
        {
            // Checked once before any array selection, so a pass never begins on model data the
            // main thread has already flagged. The same flag is checked again before each polygon
            // in both loops below.
            if (this.modelDesigner.updateScrDataRequired)
            {
                return;
            }

            // With no polygons there is nothing to clear. This return also keeps
            // Partitioner.Create from receiving a range whose end is not above its start, which it
            // rejects with an exception.
            if (this.ar_Polys.Length == 0) return;

            // Read once so every entry in this pass is cast the same way. Instance components hold
            // InstancePolygon entries in ar_Polys and others hold Polygon entries; a mismatch
            // throws InvalidCastException at the cast.
            bool isInstance = this.characterHolder.isInstance;
            // Visibility source for the chosen target. Set 0 is the default, and the chain below
            // replaces it only for index 1, 2 or 3.
            LanlaNor.BasePolygonVisibleInfo[] ar_BasePolygonVisibleInfos = this.ar_BasePolygonVisibleInfos0;

            if (presentTargetIndex == 1)
            {
                ar_BasePolygonVisibleInfos = this.ar_BasePolygonVisibleInfos1;
            }
            else if (presentTargetIndex == 2)
            {
                ar_BasePolygonVisibleInfos = this.ar_BasePolygonVisibleInfos2;
            }
            else if (presentTargetIndex == 3)
            {
                ar_BasePolygonVisibleInfos = this.ar_BasePolygonVisibleInfos3;
            }

            // Polygon flags use the same index-to-set mapping as the visibility array, so a
            // visibility entry and the polygon flag it clears always belong to the same target.
            bool[] ar_PolygonCullInfos = this.ar_PolygonCullInfos0;

            if (presentTargetIndex == 1)
            {
                ar_PolygonCullInfos = this.ar_PolygonCullInfos1;
            }
            else if (presentTargetIndex == 2)
            {
                ar_PolygonCullInfos = this.ar_PolygonCullInfos2;
            }
            else if (presentTargetIndex == 3)
            {
                ar_PolygonCullInfos = this.ar_PolygonCullInfos3;
            }

            // Edge flags for the target, indexed by the edge numbers stored in the per-polygon
            // edge infos rather than by position inside a polygon.
            bool[] ar_EdgeCullInfos = this.ar_EdgeCullInfos0;

            if (presentTargetIndex == 1)
            {
                ar_EdgeCullInfos = this.ar_EdgeCullInfos1;
            }
            else if (presentTargetIndex == 2)
            {
                ar_EdgeCullInfos = this.ar_EdgeCullInfos2;
            }
            else if (presentTargetIndex == 3)
            {
                ar_EdgeCullInfos = this.ar_EdgeCullInfos3;
            }

            // Vertex flags for the target, indexed by the vertex numbers stored in the per-polygon
            // vertex infos. A vertex shared by several polygons therefore maps to one entry, which
            // any of those polygons can clear.
            bool[] ar_VertexCullInfos = this.ar_VertexCullInfos0;

            if (presentTargetIndex == 1)
            {
                ar_VertexCullInfos = this.ar_VertexCullInfos1;
            }
            else if (presentTargetIndex == 2)
            {
                ar_VertexCullInfos = this.ar_VertexCullInfos2;
            }
            else if (presentTargetIndex == 3)
            {
                ar_VertexCullInfos = this.ar_VertexCullInfos3;
            }

            // Sequential path, taken when multithreading is switched off globally. Its loop body
            // repeats the per-polygon work of the parallel body further down, so a change to
            // either one must be made in both.
            if (LanlaNor.AbstractGraphicWindow.MultiThreadingDisabled || this.ar_Polys.Length < 1)
            {
                // kp walks the polygons in ar_Polys order. Here a raised update flag ends the
                // whole method with return, while in the parallel path it only ends one worker's
                // range.
                for (int kp = 0; kp < this.ar_Polys.Length; kp++)
                {
                    // Break out if model data is invalidated by main thread
                    if (this.modelDesigner.updateScrDataRequired)
                    {
                        return;
                    }

                    // polygon supplies hidden state and vertex data in both cases. instancePolygon
                    // is filled only for instance components.
                    Polygon polygon;
                    InstancePolygon instancePolygon;
                    // For instances, the entry wraps a source Polygon. The wrapper gives the
                    // triangle count and the index into this component's visibility and
                    // polygon-flag arrays. The wrapped polygon gives hidden state, vertex data and
                    // the index into the edge infos.
                    if (isInstance)
                    {
                        instancePolygon = (InstancePolygon)this.ar_Polys[kp];
                        polygon = instancePolygon.polygon;
                    }
                    else
                    {
                        // Assigned null so the variable is definitely assigned; it is read only
                        // inside the isInstance branches below.
                        instancePolygon = null;
                        polygon = (Polygon)this.ar_Polys[kp];
                    }

                    // Hidden polygons are skipped, so none of their polygon, vertex or edge flags
                    // are cleared by this pass, even if their visibility entries are set.
                    if (!polygon.hidden)
                    {
                        if (isInstance)
                        {
                            // A fan over n vertex slots has n - 2 triangles; for example, n = 5
                            // gives triangles 0, 1 and 2. The count comes from the instance
                            // wrapper, and an n below 3 runs no iterations.
                            for (int triangle = 0; triangle < instancePolygon.NumVertexs - 2; triangle++)
                            {
                                bool triangleVisible;
                                // Triangles 0 and 1 have fixed fields. Triangle t from 2 upward
                                // reads visiblesExtended[t - 2], so for a hexagon triangles 2 and
                                // 3 read visiblesExtended[0] and visiblesExtended[1].
                                switch (triangle)
                                {
                                    case 0:
                                        triangleVisible = ar_BasePolygonVisibleInfos[instancePolygon.polyIndexInArray].visibles0;
                                        break;
                                    case 1:
                                        triangleVisible = ar_BasePolygonVisibleInfos[instancePolygon.polyIndexInArray].visibles1;
                                        break;
                                    default:
                                        triangleVisible = ar_BasePolygonVisibleInfos[instancePolygon.polyIndexInArray].visiblesExtended[triangle - 2];
                                        break;
                                }

                                if (triangleVisible)
                                {
                                    // One visible triangle is enough to clear the whole polygon's
                                    // flag. Later visible triangles of the same polygon write the
                                    // same false again.
                                    ar_PolygonCullInfos[instancePolygon.polyIndexInArray] = false;
                                    // The slot count comes from the vertex info of the source
                                    // polygon's own component, not from the instance wrapper. It
                                    // picks which of the three edge rules below applies.
                                    int numVertexs_XXX = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX;

                                    // Triangle 0 covers slots 0, 1 and 2 and owns edges 0 and 1. A
                                    // plain triangle (n = 3) has no later fan triangle, so it also
                                    // clears edge 2 here.
                                    if (triangle == 0)
                                    {
                                        int vertexA = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                        int vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                        int vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;

                                        ar_VertexCullInfos[vertexA] = false;
                                        ar_VertexCullInfos[vertexB] = false;
                                        ar_VertexCullInfos[vertexC] = false;

                                        // For instances, edge numbers come from
                                        // instanceSourceComponent's edge infos, looked up by the
                                        // source polygon's index. The flags they clear are in this
                                        // component's target edge array.
                                        ar_EdgeCullInfos[this.instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                        ar_EdgeCullInfos[this.instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;

                                        if (numVertexs_XXX == 3)
                                        {
                                            ar_EdgeCullInfos[this.instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                        }
                                    }
                                    else
                                    {
                                        // Last fan triangle, where t = n - 3, covering slots 0, n
                                        // - 2 and n - 1. For n = 5 this is triangle 2 with slots
                                        // 0, 3 and 4. It owns the final two edges. For n = 3 this
                                        // branch is not reached, because t = 0 was handled above.
                                        if (triangle == numVertexs_XXX - 3)
                                        {
                                            int vertexA = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                            int vertexB;

                                            // Slot k maps to vertex0 through vertex3 when k is
                                            // below 4, and to vertexsExtended[k - 4] otherwise.
                                            // For n = 6, slot 4 reads vertexsExtended[0].
                                            switch (numVertexs_XXX - 2)
                                            {
                                                case 0:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[numVertexs_XXX - 2 - 4];
                                                    break;
                                            }

                                            int vertexC;

                                            // Same slot mapping, here for slot n - 1. For n = 5 it
                                            // reads vertex3, and for n = 6 it reads
                                            // vertexsExtended[1].
                                            switch (numVertexs_XXX - 1)
                                            {
                                                case 0:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[numVertexs_XXX - 1 - 4];
                                                    break;
                                            }

                                            // Slot 0 is cleared by every visible triangle, since
                                            // all fan triangles share it. Slots n - 2 and n - 1
                                            // are cleared only when this last triangle is visible.
                                            ar_VertexCullInfos[vertexA] = false;
                                            ar_VertexCullInfos[vertexB] = false;
                                            ar_VertexCullInfos[vertexC] = false;

                                            // Edge positions are counted from the edge info's own
                                            // numEdges_XXX, not from the vertex count. The last
                                            // triangle clears edges numEdges - 2 and numEdges - 1,
                                            // which for five edges means edge3 and
                                            // edgesExtended[0].
                                            switch (instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 2)
                                            {
                                                case 0:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                                    break;
                                                case 1:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;
                                                    break;
                                                case 2:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                                    break;
                                                case 3:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge3] = false;
                                                    break;
                                                default:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edgesExtended[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 2 - 4]] = false;
                                                    break;
                                            }

                                            // Final edge numEdges - 1. When numEdges_XXX equals n,
                                            // triangle 0 covers edges 0 and 1, middle triangles
                                            // cover 2 through n - 3 and this one covers n - 2 and
                                            // n - 1, so every edge is cleared when all triangles
                                            // are visible.
                                            switch (instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 1)
                                            {
                                                case 0:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                                    break;
                                                case 1:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;
                                                    break;
                                                case 2:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                                    break;
                                                case 3:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge3] = false;
                                                    break;
                                                default:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edgesExtended[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 1 - 4]] = false;
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            // Middle fan triangles, where 0 < t < n - 3, cover
                                            // slots 0, t + 1 and t + 2. For n = 6, triangle 1 uses
                                            // slots 0, 2 and 3, and triangle 2 uses slots 0, 3 and
                                            // 4.
                                            int vertexA = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                            int vertexB;

                                            // Slot t + 1 uses the same mapping as above. For n = 7
                                            // and t = 3 it gives slot 4, read from
                                            // vertexsExtended[0].
                                            switch (triangle + 1)
                                            {
                                                case 0:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[triangle + 1 - 4];
                                                    break;
                                            }

                                            int vertexC;

                                            // Slot t + 2, one past vertexB. For n = 6 and t = 2
                                            // this is slot 4, so vertexC comes from
                                            // vertexsExtended[0] while vertexB is vertex3.
                                            switch (triangle + 2)
                                            {
                                                case 0:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[triangle + 2 - 4];
                                                    break;
                                            }

                                            ar_VertexCullInfos[vertexA] = false;
                                            ar_VertexCullInfos[vertexB] = false;
                                            ar_VertexCullInfos[vertexC] = false;

                                            // A middle triangle clears exactly one edge, at
                                            // position t + 1. That position is counted from the
                                            // triangle index rather than from numEdges_XXX; for
                                            // example, triangle 2 clears edge3 and triangle 3
                                            // clears edgesExtended[0].
                                            switch (triangle + 1)
                                            {
                                                case 0:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                                    break;
                                                case 1:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;
                                                    break;
                                                case 2:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                                    break;
                                                case 3:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge3] = false;
                                                    break;
                                                default:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edgesExtended[triangle + 1 - 4]] = false;
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Non-instance polygons take the triangle count from the vertex info
                            // of their own component. Their polyIndexInArray indexes the
                            // visibility array, the polygon-flag array, that vertex info array and
                            // this component's edge infos.
                            for (int j = 0; j < polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX - 2; j++)
                            {
                                bool triangleVisible;
                                // Same mapping from triangle to visibility field as the instance
                                // branch: 0 and 1 use fixed fields, and j from 2 upward uses
                                // visiblesExtended[j - 2].
                                switch (j)
                                {
                                    case 0:
                                        triangleVisible = ar_BasePolygonVisibleInfos[polygon.polyIndexInArray].visibles0;
                                        break;
                                    case 1:
                                        triangleVisible = ar_BasePolygonVisibleInfos[polygon.polyIndexInArray].visibles1;
                                        break;
                                    default:
                                        triangleVisible = ar_BasePolygonVisibleInfos[polygon.polyIndexInArray].visiblesExtended[j - 2];
                                        break;
                                }

                                if (triangleVisible)
                                {
                                    // Cleared once any triangle is visible. A polygon with all
                                    // triangles invisible keeps its flag, though other polygons
                                    // sharing its vertices or edges may still clear those flags.
                                    ar_PolygonCullInfos[polygon.polyIndexInArray] = false;
                                    int numVertexs_XXX = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX;

                                    // First fan triangle again. For a quad (n = 4), this clears
                                    // slots 0, 1 and 2 and edges 0 and 1, leaving slot 3 and edges
                                    // 2 and 3 to triangle 1.
                                    if (j == 0)
                                    {
                                        int vertexA = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                        int vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                        int vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;

                                        ar_VertexCullInfos[vertexA] = false;
                                        ar_VertexCullInfos[vertexB] = false;
                                        ar_VertexCullInfos[vertexC] = false;

                                        // Non-instance edge numbers come from this component's own
                                        // ar_PolyEdgeInfos instead of instanceSourceComponent.
                                        ar_EdgeCullInfos[this.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                        ar_EdgeCullInfos[this.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;

                                        if (numVertexs_XXX == 3)
                                        {
                                            ar_EdgeCullInfos[this.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                        }
                                    }
                                    else
                                    {
                                        // For a quad, j = 1 equals n - 3, so its second and final
                                        // triangle comes here with slots 0, 2 and 3.
                                        if (j == numVertexs_XXX - 3)
                                        {
                                            int vertexA = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                            int vertexB;

                                            // Slot n - 2 resolved through the fixed fields or
                                            // vertexsExtended. For a quad this is vertex2.
                                            switch (numVertexs_XXX - 2)
                                            {
                                                case 0:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[numVertexs_XXX - 2 - 4];
                                                    break;
                                            }

                                            int vertexC;

                                            // Slot n - 1. For a quad this is vertex3, and from n =
                                            // 5 upward it is vertex3 or a vertexsExtended entry.
                                            switch (numVertexs_XXX - 1)
                                            {
                                                case 0:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[numVertexs_XXX - 1 - 4];
                                                    break;
                                            }

                                            ar_VertexCullInfos[vertexA] = false;
                                            ar_VertexCullInfos[vertexB] = false;
                                            ar_VertexCullInfos[vertexC] = false;

                                            // numEdges_XXX is read from this component's edge
                                            // info. For a four-edge polygon, the last triangle
                                            // clears edge2 here and edge3 in the next switch.
                                            switch (ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 2)
                                            {
                                                case 0:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                                    break;
                                                case 1:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;
                                                    break;
                                                case 2:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                                    break;
                                                case 3:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge3] = false;
                                                    break;
                                                default:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edgesExtended[ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 2 - 4]] = false;
                                                    break;
                                            }

                                            // Closing edge at position numEdges - 1. With eight
                                            // edges it is read from edgesExtended[3].
                                            switch (ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 1)
                                            {
                                                case 0:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                                    break;
                                                case 1:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;
                                                    break;
                                                case 2:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                                    break;
                                                case 3:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge3] = false;
                                                    break;
                                                default:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edgesExtended[ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 1 - 4]] = false;
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            // Middle triangle of a non-instance polygon. For n =
                                            // 5, only j = 1 comes here, using slots 0, 2 and 3.
                                            int vertexA = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                            int vertexB;

                                            // Slot j + 1. Values of 4 and above map to
                                            // vertexsExtended[j + 1 - 4].
                                            switch (j + 1)
                                            {
                                                case 0:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[j + 1 - 4];
                                                    break;
                                            }

                                            int vertexC;

                                            // Slot j + 2. For n = 7 and j = 2 this is slot 4, read
                                            // from vertexsExtended[0].
                                            switch (j + 2)
                                            {
                                                case 0:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[j + 2 - 4];
                                                    break;
                                            }

                                            ar_VertexCullInfos[vertexA] = false;
                                            ar_VertexCullInfos[vertexB] = false;
                                            ar_VertexCullInfos[vertexC] = false;

                                            // One edge per middle triangle, at position j + 1. For
                                            // n = 5, j = 1 clears edge2, which lies between the
                                            // edges cleared by the first and last triangles.
                                            switch (j + 1)
                                            {
                                                case 0:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                                    break;
                                                case 1:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;
                                                    break;
                                                case 2:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                                    break;
                                                case 3:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge3] = false;
                                                    break;
                                                default:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edgesExtended[j + 1 - 4]] = false;
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Ends the sequential path so the partitioned loop below does not make a second
                // pass over the same polygons.
                return;
            }

            // Partition the range [0, this.ar_Polys.Length) based on the available logical cores
            // Parallel.ForEach will use this partitioner to divide work
            System.Collections.Concurrent.OrderablePartitioner<Tuple<int, int>> rangePartitioner = System.Collections.Concurrent.Partitioner.Create(0, this.ar_Polys.Length);

            // The worker cap leaves cores free. 8 logical processors allow 6 workers and 4 allow
            // 3. With 1 or 2 processors the cap is 1, since Math.Max raises a result of 0 to 1.
            ParallelOptions parallelOptions = new ParallelOptions
            {
                MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - (Environment.ProcessorCount > 4 ? 2 : 1))
            };

            // Each worker receives a contiguous index range from the partitioner and loops over it
            // itself. All workers write into the same shared cull arrays. Neighbouring polygons in
            // different ranges can clear the same vertex or edge entry at once, but every write
            // stores false, so the final contents do not depend on write order.
            Parallel.ForEach(rangePartitioner, parallelOptions,
            (Tuple<int, int> range, ParallelLoopState loopState) =>
            {
                // 'range.Item1' is the inclusive start index of the partition.
                // 'range.Item2' is the exclusive end index of the partition.
                for (int p = range.Item1; p < range.Item2; p++)
                {
                    // Break out if model data is invalidated by main thread
                    if (this.modelDesigner.updateScrDataRequired)
                    {
                        // break ends only this worker's range. Other ranges keep going until their
                        // own next check sees the flag, and Parallel.ForEach returns once every
                        // worker has stopped. The arrays are left partly cleared.
                        break;
                    }

                    Polygon polygon;
                    InstancePolygon instancePolygon;
                    // Same per-entry cast as the sequential path. Each worker reads isInstance and
                    // the chosen arrays from the enclosing method.
                    if (isInstance)
                    {
                        instancePolygon = (InstancePolygon)this.ar_Polys[p];
                        polygon = instancePolygon.polygon;
                    }
                    else
                    {
                        instancePolygon = null;
                        polygon = (Polygon)this.ar_Polys[p];
                    }

                    // Hidden polygons contribute nothing. Their vertices and edges can still be
                    // cleared by another, visible polygon that shares them.
                    if (!polygon.hidden)
                    {
                        if (isInstance)
                        {
                            // The triangle count comes from the instance wrapper, while the slot
                            // count used for edge rules below comes from the source polygon's
                            // vertex info.
                            for (int triangle = 0; triangle < instancePolygon.NumVertexs - 2; triangle++)
                            {
                                bool triangleVisible;
                                // Triangle 0 reads visibles0 and triangle 1 reads visibles1.
                                // Triangle t from 2 upward reads visiblesExtended[t - 2], so a
                                // seven-slot polygon's triangle 4 reads visiblesExtended[2].
                                switch (triangle)
                                {
                                    case 0:
                                        triangleVisible = ar_BasePolygonVisibleInfos[instancePolygon.polyIndexInArray].visibles0;
                                        break;
                                    case 1:
                                        triangleVisible = ar_BasePolygonVisibleInfos[instancePolygon.polyIndexInArray].visibles1;
                                        break;
                                    default:
                                        triangleVisible = ar_BasePolygonVisibleInfos[instancePolygon.polyIndexInArray].visiblesExtended[triangle - 2];
                                        break;
                                }

                                if (triangleVisible)
                                {
                                    // Indexed by the instance polygon's own index, matching the
                                    // visibility lookup above, not by the source polygon's index.
                                    ar_PolygonCullInfos[instancePolygon.polyIndexInArray] = false;
                                    int numVertexs_XXX = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX;

                                    // First fan triangle: slots 0, 1 and 2, edges 0 and 1, plus
                                    // edge 2 when the polygon is a triangle.
                                    if (triangle == 0)
                                    {
                                        int vertexA = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                        int vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                        int vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;

                                        ar_VertexCullInfos[vertexA] = false;
                                        ar_VertexCullInfos[vertexB] = false;
                                        ar_VertexCullInfos[vertexC] = false;

                                        // Edge numbers come from instanceSourceComponent's edge
                                        // infos at the source polygon's index.
                                        ar_EdgeCullInfos[this.instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                        ar_EdgeCullInfos[this.instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;

                                        if (numVertexs_XXX == 3)
                                        {
                                            ar_EdgeCullInfos[this.instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                        }
                                    }
                                    else
                                    {
                                        // Last fan triangle for n of 4 or more, covering slots 0,
                                        // n - 2 and n - 1. For n = 4 this is triangle 1 with slots
                                        // 0, 2 and 3.
                                        if (triangle == numVertexs_XXX - 3)
                                        {
                                            int vertexA = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                            int vertexB;

                                            // Slot n - 2. Below 4 it is a fixed field, otherwise
                                            // vertexsExtended[n - 6]; for n = 8 that is
                                            // vertexsExtended[2].
                                            switch (numVertexs_XXX - 2)
                                            {
                                                case 0:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[numVertexs_XXX - 2 - 4];
                                                    break;
                                            }

                                            int vertexC;

                                            // Slot n - 1. For n = 8 this reads vertexsExtended[3].
                                            switch (numVertexs_XXX - 1)
                                            {
                                                case 0:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[numVertexs_XXX - 1 - 4];
                                                    break;
                                            }

                                            ar_VertexCullInfos[vertexA] = false;
                                            ar_VertexCullInfos[vertexB] = false;
                                            ar_VertexCullInfos[vertexC] = false;

                                            // The last two edges are counted from the instance
                                            // source edge info's numEdges_XXX. For six edges these
                                            // are edgesExtended[0] and edgesExtended[1].
                                            switch (instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 2)
                                            {
                                                case 0:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                                    break;
                                                case 1:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;
                                                    break;
                                                case 2:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                                    break;
                                                case 3:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge3] = false;
                                                    break;
                                                default:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edgesExtended[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 2 - 4]] = false;
                                                    break;
                                            }

                                            // Closing edge at position numEdges - 1 of the
                                            // instance source edge info.
                                            switch (instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 1)
                                            {
                                                case 0:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                                    break;
                                                case 1:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;
                                                    break;
                                                case 2:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                                    break;
                                                case 3:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge3] = false;
                                                    break;
                                                default:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edgesExtended[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 1 - 4]] = false;
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            // Middle instance triangle, covering slots 0, t + 1
                                            // and t + 2, with one edge at position t + 1.
                                            int vertexA = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                            int vertexB;

                                            // Slot t + 1. For t = 2 this is vertex3.
                                            switch (triangle + 1)
                                            {
                                                case 0:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[triangle + 1 - 4];
                                                    break;
                                            }

                                            int vertexC;

                                            // Slot t + 2. For t = 2 this is slot 4, read from
                                            // vertexsExtended[0].
                                            switch (triangle + 2)
                                            {
                                                case 0:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[triangle + 2 - 4];
                                                    break;
                                            }

                                            ar_VertexCullInfos[vertexA] = false;
                                            ar_VertexCullInfos[vertexB] = false;
                                            ar_VertexCullInfos[vertexC] = false;

                                            // Single edge at position t + 1 from the instance
                                            // source edge info. For t = 3 this is
                                            // edgesExtended[0].
                                            switch (triangle + 1)
                                            {
                                                case 0:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                                    break;
                                                case 1:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;
                                                    break;
                                                case 2:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                                    break;
                                                case 3:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge3] = false;
                                                    break;
                                                default:
                                                    ar_EdgeCullInfos[instanceSourceComponent.ar_PolyEdgeInfos[polygon.polyIndexInArray].edgesExtended[triangle + 1 - 4]] = false;
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Non-instance body of the parallel path. The slot count comes from
                            // the vertex info of the polygon's component, and both visibility and
                            // flags use the polygon's own index.
                            for (int j = 0; j < polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX - 2; j++)
                            {
                                bool triangleVisible;
                                // Visibility field chosen by triangle index exactly as in the
                                // sequential path.
                                switch (j)
                                {
                                    case 0:
                                        triangleVisible = ar_BasePolygonVisibleInfos[polygon.polyIndexInArray].visibles0;
                                        break;
                                    case 1:
                                        triangleVisible = ar_BasePolygonVisibleInfos[polygon.polyIndexInArray].visibles1;
                                        break;
                                    default:
                                        triangleVisible = ar_BasePolygonVisibleInfos[polygon.polyIndexInArray].visiblesExtended[j - 2];
                                        break;
                                }

                                if (triangleVisible)
                                {
                                    // Polygon flag cleared by the first visible triangle found.
                                    // Further visible triangles of the same polygon write false
                                    // again.
                                    ar_PolygonCullInfos[polygon.polyIndexInArray] = false;
                                    int numVertexs_XXX = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX;

                                    // First fan triangle. For n = 3 it is also the only triangle
                                    // and clears all three edges.
                                    if (j == 0)
                                    {
                                        int vertexA = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                        int vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                        int vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;

                                        ar_VertexCullInfos[vertexA] = false;
                                        ar_VertexCullInfos[vertexB] = false;
                                        ar_VertexCullInfos[vertexC] = false;

                                        // Edge numbers come from this component's own edge infos,
                                        // not instanceSourceComponent.
                                        ar_EdgeCullInfos[this.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                        ar_EdgeCullInfos[this.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;

                                        if (numVertexs_XXX == 3)
                                        {
                                            ar_EdgeCullInfos[this.ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                        }
                                    }
                                    else
                                    {
                                        // Last fan triangle, covering slots 0, n - 2 and n - 1,
                                        // plus edges numEdges - 2 and numEdges - 1.
                                        if (j == numVertexs_XXX - 3)
                                        {
                                            int vertexA = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                            int vertexB;

                                            // Slot n - 2. For a pentagon this is vertex3.
                                            switch (numVertexs_XXX - 2)
                                            {
                                                case 0:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[numVertexs_XXX - 2 - 4];
                                                    break;
                                            }

                                            int vertexC;

                                            // Slot n - 1. For a pentagon this is
                                            // vertexsExtended[0].
                                            switch (numVertexs_XXX - 1)
                                            {
                                                case 0:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[numVertexs_XXX - 1 - 4];
                                                    break;
                                            }

                                            ar_VertexCullInfos[vertexA] = false;
                                            ar_VertexCullInfos[vertexB] = false;
                                            ar_VertexCullInfos[vertexC] = false;

                                            // Second-to-last edge. For a pentagon with five edges
                                            // this is edge3.
                                            switch (ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 2)
                                            {
                                                case 0:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                                    break;
                                                case 1:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;
                                                    break;
                                                case 2:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                                    break;
                                                case 3:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge3] = false;
                                                    break;
                                                default:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edgesExtended[ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 2 - 4]] = false;
                                                    break;
                                            }

                                            // Last edge. For a pentagon with five edges this is
                                            // edgesExtended[0].
                                            switch (ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 1)
                                            {
                                                case 0:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                                    break;
                                                case 1:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;
                                                    break;
                                                case 2:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                                    break;
                                                case 3:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge3] = false;
                                                    break;
                                                default:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edgesExtended[ar_PolyEdgeInfos[polygon.polyIndexInArray].numEdges_XXX - 1 - 4]] = false;
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            // Middle non-instance triangle, where 0 < j < n - 3.
                                            int vertexA = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                            int vertexB;

                                            // Slot j + 1, using the same mapping to vertex0
                                            // through vertex3 or vertexsExtended[k - 4].
                                            switch (j + 1)
                                            {
                                                case 0:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexB = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[j + 1 - 4];
                                                    break;
                                            }

                                            int vertexC;

                                            // Slot j + 2. For a hexagon, j = 2 gives slot 4, read
                                            // from vertexsExtended[0].
                                            switch (j + 2)
                                            {
                                                case 0:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex0;
                                                    break;
                                                case 1:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex1;
                                                    break;
                                                case 2:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex2;
                                                    break;
                                                case 3:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertex3;
                                                    break;
                                                default:
                                                    vertexC = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].vertexsExtended[j + 2 - 4];
                                                    break;
                                            }

                                            ar_VertexCullInfos[vertexA] = false;
                                            ar_VertexCullInfos[vertexB] = false;
                                            ar_VertexCullInfos[vertexC] = false;

                                            // Single edge at position j + 1. For a hexagon, j = 1
                                            // clears edge2 and j = 2 clears edge3.
                                            switch (j + 1)
                                            {
                                                case 0:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge0] = false;
                                                    break;
                                                case 1:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge1] = false;
                                                    break;
                                                case 2:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge2] = false;
                                                    break;
                                                case 3:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edge3] = false;
                                                    break;
                                                default:
                                                    ar_EdgeCullInfos[ar_PolyEdgeInfos[polygon.polyIndexInArray].edgesExtended[j + 1 - 4]] = false;
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            );
        }
    }
}
