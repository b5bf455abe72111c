/*
 * Finds the vertices, edges and polygons lying under a screen point. Each public picker gathers
 * the enabled, non-excluded components, projects all vertices of a component to pixels once, and
 * tests that component's items in screen space. Every hit goes into hits with a matching entry in
 * depths, and these two parallel lists must stay in step. FinishPickList then optionally sorts the
 * hits by depth.
 */
using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Screen positions (pixels, with depth in Z) of every vertex of component in the
        /// graphic window's selected view.
        /// </summary>
        static Vector3[] ProjectComponentVertices(AnimationDesignGraphicWindow graphicWindow, Component component)
        {
            AbstractGraphicWindow.PresentTarget target = graphicWindow.selectedPresentTarget;
            float width = target.renderTarget.Width;
            float height = target.renderTarget.Height;
            // Component frame, then view, then projection. TransformCoordinate divides by w, so
            // the result is in normalized device coordinates (-1..1).
            Matrix m = component.frame.CombinedTransformationMatrix * target.matView * target.matProj;
            // The array is indexed by vertex index, so callers read a vertex's screen position as
            // scr[v.vertexIndexInArray].
            Vector3[] scr = new Vector3[component.ar_Vertexs.Length];
            for (int i = 0; i < scr.Length; i++)
            {
                Vector3 p = Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[i].vPos_XXX, m);
                // This maps device coordinates to pixels, flipping Y because screen Y grows
                // downward. For example, with a width of 800, X = 0 gives 400, and Y = 1 gives row
                // 0. Z is kept as the sort depth.
                scr[i] = new Vector3((p.X + 1f) * 0.5f * width, (1f - p.Y) * 0.5f * height, p.Z);
            }
            return scr;
        }

        /// <summary>
        /// The enabled components of the characters, the excluded ones left out.
        /// </summary>
        static ArrayList GetPickComponents(ArrayList characters, ArrayList excludedComponents)
        {
            ArrayList result = new ArrayList();
            foreach (CharacterHolder ch in characters)
            {
                foreach (Component c in ch.components)
                {
                    if (!c.Disabled && (excludedComponents == null || !excludedComponents.Contains(c)))
                    {
                        result.Add(c);
                    }
                }
            }
            return result;
        }

        /// <summary>Orders the hits by their depths, nearest first, when sortByDepth.</summary>
        static ArrayList FinishPickList(ArrayList hits, ArrayList depths, bool sortByDepth)
        {
            if (sortByDepth && hits.Count > 1)
            {
                object[] items = hits.ToArray();
                // depths holds boxed floats. ToArray(typeof(float)) unboxes them into a key array
                // parallel to items. Array.Sort then reorders items together with keys by
                // ascending depth, and equal depths have no guaranteed order.
                float[] keys = (float[])depths.ToArray(typeof(float));
                Array.Sort(keys, items);
                return new ArrayList(items);
            }
            // Unsorted hits keep discovery order: component order, then array order within each
            // component.
            return hits;
        }

        /// <summary>
        /// Every vertex of the characters lying within the mouse allowance of the screen point
        /// (x, y), hidden or occluded ones included unless skipHidden; excluded items are left
        /// out.
        /// </summary>
        public static ArrayList GetRayInterceptVertices(float x, float y, AnimationDesignGraphicWindow graphicWindow, ArrayList characters, ArrayList excludedComponents, ArrayList excludedItems, bool skipHidden, bool sortByDepth)
        {
            ArrayList hits = new ArrayList(), depths = new ArrayList();
            float allowance = AnimationDesignGraphicWindow.mouseSelectionAllowance;
            foreach (Component c in GetPickComponents(characters, excludedComponents))
            {
                Vector3[] scr = ProjectComponentVertices(graphicWindow, c);
                foreach (BaseVertex v in c.ar_Vertexs)
                {
                    // Empty slots in the vertex array are skipped. Hiding by the vertex itself or
                    // by its polygons both count as hidden.
                    if (v == null || (skipHidden && (v.selfHidden || v.polyHidden)) || (excludedItems != null && excludedItems.Contains(v)))
                    {
                        continue;
                    }
                    Vector3 s = scr[v.vertexIndexInArray];
                    // This is a square window, not a circle. A vertex offset by (allowance,
                    // allowance) still hits, while edges below use true distance.
                    if (Math.Abs(s.X - x) <= allowance && Math.Abs(s.Y - y) <= allowance)
                    {
                        hits.Add(v);
                        depths.Add(s.Z);
                    }
                }
            }
            return FinishPickList(hits, depths, sortByDepth);
        }

        /// <summary>
        /// Every edge of the characters passing within the mouse allowance of the screen point.
        /// </summary>
        public static ArrayList GetRayInterceptEdges(float x, float y, AnimationDesignGraphicWindow graphicWindow, ArrayList characters, ArrayList excludedComponents, ArrayList excludedItems, bool skipHidden, bool sortByDepth)
        {
            ArrayList hits = new ArrayList(), depths = new ArrayList();
            float allowance = AnimationDesignGraphicWindow.mouseSelectionAllowance;
            Vector2 pt = new Vector2(x, y);
            foreach (Component c in GetPickComponents(characters, excludedComponents))
            {
                Vector3[] scr = ProjectComponentVertices(graphicWindow, c);
                foreach (BaseEdge e in c.ar_Edges)
                {
                    if (e == null || (excludedItems != null && excludedItems.Contains(e)))
                    {
                        continue;
                    }
                    BaseVertex a = BaseEdge.GetVertA(e), b = BaseEdge.GetVertB(e);
                    // An edge counts as hidden when either endpoint is hidden.
                    if (skipHidden && (a.selfHidden || a.polyHidden || b.selfHidden || b.polyHidden))
                    {
                        continue;
                    }
                    Vector3 sa = scr[a.vertexIndexInArray], sb = scr[b.vertexIndexInArray];
                    Vector2 d = new Vector2(sb.X - sa.X, sb.Y - sa.Y);
                    float len2 = Vector2.Dot(d, d);
                    // t is the point's projection onto the segment, clamped to 0..1 so the nearest
                    // point stays on the edge. For example, with sa (0,0), sb (10,0) and point
                    // (14,3), t = 140/100 = 1.4 is clamped to 1, so the nearest point is (10,0) at
                    // distance 5. A zero-length edge uses t = 0.
                    float t = len2 > 0f ? Math.Max(0f, Math.Min(1f, Vector2.Dot(pt - new Vector2(sa.X, sa.Y), d) / len2)) : 0f;
                    Vector2 closest = new Vector2(sa.X, sa.Y) + t * d;
                    if ((pt - closest).Length() <= allowance)
                    {
                        hits.Add(e);
                        // The depth is interpolated linearly in screen space at the same t as the
                        // closest point.
                        depths.Add(sa.Z + t * (sb.Z - sa.Z));
                    }
                }
            }
            return FinishPickList(hits, depths, sortByDepth);
        }

        /// <summary>
        /// Every polygon of the characters whose screen image covers the screen point.
        /// </summary>
        public static ArrayList GetRayInterceptPolys(float x, float y, AnimationDesignGraphicWindow graphicWindow, ArrayList characters, ArrayList excludedComponents, ArrayList excludedItems, bool skipHidden, bool sortByDepth)
        {
            ArrayList hits = new ArrayList(), depths = new ArrayList();
            foreach (Component c in GetPickComponents(characters, excludedComponents))
            {
                Vector3[] scr = ProjectComponentVertices(graphicWindow, c);
                foreach (BasePolygon p in c.ar_Polys)
                {
                    // Polygons use their own hidden flag rather than their vertices' flags.
                    if (p == null || (skipHidden && p.hidden) || (excludedItems != null && excludedItems.Contains(p)))
                    {
                        continue;
                    }
                    // A polygon with n vertices is covered by n - 2 triangles taken from
                    // GetPolyTriangle.
                    int numFaces = c.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 2;
                    for (int f = 0; f < numFaces; f++)
                    {
                        int i0, i1, i2;
                        GetPolyTriangle(c, p.polyIndexInArray, f, out i0, out i1, out i2);
                        Vector3 s0 = scr[i0], s1 = scr[i1], s2 = scr[i2];
                        // Each value is the 2D cross product of a triangle edge with the vector to
                        // the point. If all three have the same sign, the point is inside
                        // whichever way the triangle winds, so back-facing polygons are picked
                        // too. A zero value, meaning the point is on an edge, counts as inside.
                        float d0 = (s1.X - s0.X) * (y - s0.Y) - (s1.Y - s0.Y) * (x - s0.X);
                        float d1 = (s2.X - s1.X) * (y - s1.Y) - (s2.Y - s1.Y) * (x - s1.X);
                        float d2 = (s0.X - s2.X) * (y - s2.Y) - (s0.Y - s2.Y) * (x - s2.X);
                        if ((d0 >= 0f && d1 >= 0f && d2 >= 0f) || (d0 <= 0f && d1 <= 0f && d2 <= 0f))
                        {
                            hits.Add(p);
                            depths.Add((s0.Z + s1.Z + s2.Z) / 3f);
                            // The first covering triangle ends the test, so each polygon is added
                            // once. Its depth is that triangle's average corner depth, not the
                            // depth at the point.
                            break;
                        }
                    }
                }
            }
            return FinishPickList(hits, depths, sortByDepth);
        }
    }
}
