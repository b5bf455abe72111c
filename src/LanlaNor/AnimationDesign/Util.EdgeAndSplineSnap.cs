/*
 * Screen-space snapping and picking for the editor views. Edge and spline snapping project
 * candidate points to pixels with ProjectWorldPoint and keep the candidate nearest the cursor.
 * Polygon picking instead carries the cursor ray into each component's local space and keeps the
 * nearest hit in world space. All three drop points whose projected depth falls outside 0 to 1.
 * Edge and polygon searches filter characters through IsSnapCandidate and place instance geometry
 * with GetPickWorldMatrix, so an instance is tested on its source component's arrays.
 */
using System;
using System.Collections;
using LanlaNor;
using SlimDX;
using TransformManager = LanlaNor.AnimationDesign.ModelDesigner.TransformManager;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>Screen position (pixels, depth in Z) of a world point in the selected view.</summary>
        static Vector3 ProjectWorldPoint(AnimationDesignGraphicWindow graphicWindow, Vector3 world)
        {
            // The selected target supplies both the view and projection matrices and the render
            // target size used for the pixel mapping.
            AbstractGraphicWindow.PresentTarget target = graphicWindow.selectedPresentTarget;
            // TransformCoordinate divides by w, so X and Y land in normalized device range -1 to 1
            // and Z is the depth used by callers to reject points.
            Vector3 p = Vector3.TransformCoordinate(world, target.matView * target.matProj);
            // Y is flipped because pixel rows grow downward. On an 800x600 target, p = (0.5, -0.5)
            // maps to pixel (600, 450).
            return new Vector3((p.X + 1f) * 0.5f * target.renderTarget.Width, (1f - p.Y) * 0.5f * target.renderTarget.Height, p.Z);
        }

        /// <summary>
        /// Local-to-world matrix of the geometry a component draws: its own frame, or for an
        /// instance the source frame followed by the instance transform.
        /// </summary>
        static Matrix GetPickWorldMatrix(CharacterHolder ch, Component c)
        {
            // For an instance, the source's placement is undone by inverting its ObjectMatrix and
            // reapplying its scale. The instance's own transform then positions the geometry.
            // SlimDX row-vector order applies the leftmost matrix first.
            if (c.IsInstance)
            {
                Matrix mat = Matrix.Invert(((BasicVisibleObject)c.instanceSourceComponent.characterHolder.CharacterObject).ObjectMatrix) * Matrix.Scaling(((BasicVisibleObject)c.instanceSourceComponent.characterHolder.CharacterObject).vScale) * ch.InstanceTransformMatrix;
                // The source frame's combined transform comes first because the geometry arrays
                // read by callers belong to the source component.
                return c.instanceSourceComponent.frame.CombinedTransformationMatrix * mat;
            }
            return c.frame.CombinedTransformationMatrix;
        }

        /// <summary>Whether a character takes part in snapping under the usual filters.</summary>
        static bool IsSnapCandidate(CharacterHolder ch, CharacterHolder exclusiveCharacter, ArrayList excludeChs, bool selectedOnly, bool includeFrozen)
        {
            // excludeChs may be null, meaning no per-call exclusions. The global
            // excludeSnappingObjects list is always consulted.
            return ch != exclusiveCharacter && !ch.hidden_XXX && ch.isMeshObject && (includeFrozen || !ch.FreezedSoUnsnapable) &&
                (!selectedOnly || ch.Selected) && !TransformManager.excludeSnappingObjects.Contains(ch) &&
                (excludeChs == null || !excludeChs.Contains(ch));
        }

        /// <summary>
        /// Finds the edge whose screen image passes nearest (within tolerance pixels) to (x, y)
        /// among the mesh characters; intersectPt is the world point on it under the cursor, or
        /// its midpoint with snapToMidPoint. visibleEdgesOnly skips hidden edges; the other
        /// filters are those of GetVertexSnapPoint. Returns false with a zero point and null edge
        /// when none is near.
        /// </summary>
        public static bool GetEdgeSnapPoint(float x, float y, bool visibleEdgesOnly, bool excludeUnselectedObjects, float tolerance, bool snapToMidPoint,
            AnimationDesignGraphicWindow graphicWindow, ArrayList characters, CharacterHolder exclusiveCharacter, ArrayList excludeChs, Component hintComponent,
            bool freezedComponentBlocked, out Vector3 intersectPt, out object snappedEdge)
        {
            intersectPt = Vector3.Zero;
            snappedEdge = null;
            // minOff starts at the tolerance, and the first candidate only has to beat
            // float.MaxValue in depth. So an edge exactly at the tolerance is still accepted. With
            // tolerance 5, an edge at 5 pixels and depth 0.3 qualifies.
            float minOff = tolerance, minDepth = float.MaxValue;
            Vector2 pt = new Vector2(x, y);
            foreach (CharacterHolder ch in characters)
            {
                // The cheap bounding-rectangle test on truncated pixel coordinates prunes whole
                // characters before any edge is projected.
                if (!IsSnapCandidate(ch, exclusiveCharacter, excludeChs, excludeUnselectedObjects, false) || !ch.BoundingRectContainsPoint((int)x, (int)y))
                    continue;
                foreach (Component c in ch.components)
                {
                    // A non-null hintComponent restricts the search to that one component.
                    if (c.hidden || c.Disabled || (c.Freezed && freezedComponentBlocked) || TransformManager.excludeSnappingComponents.Contains(c) ||
                        (hintComponent != null && c != hintComponent))
                        continue;
                    // Edges and vertex positions come from the instance source, while the world
                    // matrix places them where the instance draws.
                    Component geo = c.IsInstance ? (Component)c.instanceSourceComponent : c;
                    Matrix world = GetPickWorldMatrix(ch, c);
                    for (int i = 0; i < geo.ar_Edges.Length; i++)
                    {
                        BaseEdge e = geo.ar_Edges[i];
                        if (e == null || (visibleEdgesOnly && BaseEdge.IsHidden(e)))
                            continue;
                        Vector3 wa = Vector3.TransformCoordinate(geo.ar_VertexGeometryInfos[BaseEdge.GetVertA(e).vertexIndexInArray].vPos_XXX, world);
                        Vector3 wb = Vector3.TransformCoordinate(geo.ar_VertexGeometryInfos[BaseEdge.GetVertB(e).vertexIndexInArray].vPos_XXX, world);
                        Vector3 sa = ProjectWorldPoint(graphicWindow, wa), sb = ProjectWorldPoint(graphicWindow, wb);
                        // An edge is dropped whole if either end lies behind the eye or beyond the
                        // far plane, even when part of it would be visible.
                        if (sa.Z <= 0f || sa.Z >= 1f || sb.Z <= 0f || sb.Z >= 1f)
                            continue;
                        Vector2 d = new Vector2(sb.X - sa.X, sb.Y - sa.Y);
                        float len2 = Vector2.Dot(d, d);
                        // t is the cursor's projection onto the screen segment, clamped to the
                        // ends. Example: sa = (0,0), sb = (10,0) and cursor (4,3) give t = 0.4,
                        // closest point (4,0) and offset 3. A zero-length edge uses its A end.
                        float t = len2 > 0f ? Math.Max(0f, Math.Min(1f, Vector2.Dot(pt - new Vector2(sa.X, sa.Y), d) / len2)) : 0f;
                        float off = (pt - (new Vector2(sa.X, sa.Y) + t * d)).Length();
                        // Depth is interpolated linearly in screen space and serves only to break
                        // ties in screen distance.
                        float depth = sa.Z + t * (sb.Z - sa.Z);
                        // Nearer on screen wins; an equal screen distance goes to the nearer depth.
                        if (off < minOff || (off == minOff && depth < minDepth))
                        {
                            minOff = off;
                            minDepth = depth;
                            // The screen-space t is applied to the world endpoints, so the
                            // returned point follows the screen parameter, not a
                            // perspective-corrected one.
                            intersectPt = snapToMidPoint ? 0.5f * (wa + wb) : wa + t * (wb - wa);
                            // On instances the instance's own edge at the same index is reported
                            // when it exists; otherwise the source edge is reported.
                            snappedEdge = c.IsInstance && i < c.ar_Edges.Length ? c.ar_Edges[i] : e;
                        }
                    }
                }
            }
            return snappedEdge != null;
        }

        public static bool GetScrRayObjectInterceptPoint(float x, float y, AnimationDesignGraphicWindow graphicWindow, ArrayList characters, CharacterHolder exclusiveCharacter,
            bool cullBackFaces, out Vector3 position, out Vector3 rayVec, out object hitPolygon)
        {
            // Shortest form: no frozen or unselected filtering, no exclusion list or hint, hidden
            // polygons skipped. It delegates to the overload taking includeFrozen first.
            return GetScrRayObjectInterceptPoint(false, x, y, graphicWindow, characters, exclusiveCharacter, null, false, cullBackFaces, false, false, true,
                out position, out rayVec, out hitPolygon);
        }

        public static bool GetScrRayObjectInterceptPoint(bool includeFrozen, bool selectedOnly, bool cullBackFaces, float x, float y, bool skipHiddenPolys,
            AnimationDesignGraphicWindow graphicWindow, ArrayList characters, CharacterHolder exclusiveCharacter, ArrayList excludeChs, Component hintComponent,
            bool freezedComponentBlocked, bool bothDirections, bool ignoreWired, bool instancesExcluded, bool transparentIncluded, out Vector3 position, out Vector3 rayVec, out object hitPolygon)
        {
            // The trailing true only selects the private overload, whose parameter list otherwise
            // matches this one.
            return GetScrRayObjectInterceptPoint(includeFrozen, selectedOnly, cullBackFaces, x, y, skipHiddenPolys, graphicWindow, characters, exclusiveCharacter, excludeChs, hintComponent,
                freezedComponentBlocked, bothDirections, ignoreWired, instancesExcluded, transparentIncluded, out position, out rayVec, out hitPolygon, true);
        }

        public static bool GetScrRayObjectInterceptPoint(bool includeFrozen, float x, float y, AnimationDesignGraphicWindow graphicWindow, ArrayList characters, CharacterHolder exclusiveCharacter,
            Component hintComponent, bool freezedComponentBlocked, bool cullBackFaces, bool ignoreWired, bool selectedOnly, bool skipHiddenPolys,
            out Vector3 position, out Vector3 rayVec, out object hitPolygon)
        {
            // Defaults supplied here: no exclusion list, hits in front of the eye only, instances
            // and transparent characters included.
            return GetScrRayObjectInterceptPoint(includeFrozen, selectedOnly, cullBackFaces, x, y, skipHiddenPolys, graphicWindow, characters, exclusiveCharacter, null, hintComponent,
                freezedComponentBlocked, false, ignoreWired, false, true, out position, out rayVec, out hitPolygon, true);
        }

        /// <summary>
        /// Casts the cursor ray through screen point (x, y) of the selected view against the
        /// polygons of the mesh characters and returns the nearest hit: its world position, the
        /// ray direction and the polygon hit (an InstancePolygon on instances). Filters:
        /// frozen characters only with includeFrozen, selected ones only with selectedOnly,
        /// wireframe ones skipped with ignoreWired, transparent ones unless
        /// transparentIncluded, instances with instancesExcluded, hidden polygons with
        /// skipHiddenPolys; back faces are culled with cullBackFaces and hits behind the eye
        /// count with bothDirections.
        /// </summary>
        static bool GetScrRayObjectInterceptPoint(bool includeFrozen, bool selectedOnly, bool cullBackFaces, float x, float y, bool skipHiddenPolys,
            AnimationDesignGraphicWindow graphicWindow, ArrayList characters, CharacterHolder exclusiveCharacter, ArrayList excludeChs, Component hintComponent,
            bool freezedComponentBlocked, bool bothDirections, bool ignoreWired, bool instancesExcluded, bool transparentIncluded, out Vector3 position, out Vector3 rayVec, out object hitPolygon, bool core)
        {
            // These values are returned unchanged when nothing is hit; rayVec is always set by the
            // cursor query.
            position = Vector3.Zero;
            hitPolygon = null;
            Vector3 rayPt;
            // The pixel is turned into a world-space ray origin and direction.
            graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out rayPt, out rayVec);
            float minDist = float.MaxValue;
            foreach (CharacterHolder ch in characters)
            {
                if (!IsSnapCandidate(ch, exclusiveCharacter, excludeChs, selectedOnly, includeFrozen))
                    continue;
                // Wireframe and transparency flags of an instance are read from its source
                // character.
                Character charObj = ch.isInstance ? ch.instanceSourceCharacterHolder.CharacterObject : ch.CharacterObject;
                if ((ignoreWired && charObj.drawInWireFrame) || (!transparentIncluded && charObj.drawInTransparent) || (instancesExcluded && ch.isInstance))
                    continue;
                foreach (Component c in ch.components)
                {
                    if (c.hidden || c.Disabled || (c.Freezed && freezedComponentBlocked) || (hintComponent != null && c != hintComponent))
                        continue;
                    Component geo = c.IsInstance ? (Component)c.instanceSourceComponent : c;
                    Matrix world = GetPickWorldMatrix(ch, c);
                    // Moving the ray into local space avoids transforming every vertex.
                    // TransformNormal drops translation, as a direction needs.
                    Matrix inv = Matrix.Invert(world);
                    Vector3 localPt = Vector3.TransformCoordinate(rayPt, inv);
                    Vector3 localDir = Vector3.TransformNormal(rayVec, inv);
                    for (int i = 0; i < geo.ar_Polys.Length; i++)
                    {
                        BasePolygon p = geo.ar_Polys[i];
                        if (p == null || (skipHiddenPolys && p.hidden))
                            continue;
                        // localMin is reset for each polygon, so polygons are compared by their
                        // world distance below, not by the local parameter.
                        float localMin = float.MaxValue;
                        int faceIndex, faceEdgeIndex;
                        float baryV, baryW;
                        Vector3 hit;
                        if (GetPolygonRayIntersectInfo(geo, p, 0f, false, bothDirections, x, y, cullBackFaces, localPt, localDir, ref localMin,
                            out faceIndex, out faceEdgeIndex, out baryV, out baryW, out hit))
                        {
                            // The hit comes back in the component's local space. Distances are
                            // measured in world space because each component's scale can differ.
                            Vector3 worldHit = Vector3.TransformCoordinate(hit, world);
                            float dist = (worldHit - rayPt).Length();
                            if (dist < minDist)
                            {
                                minDist = dist;
                                position = worldHit;
                                // An instance reports its own polygon at the same index when
                                // present; otherwise the source polygon.
                                hitPolygon = c.IsInstance && i < c.ar_Polys.Length ? (object)c.ar_Polys[i] : p;
                            }
                        }
                    }
                }
            }
            return hitPolygon != null;
        }

        /// <summary>
        /// Finds the spline point whose screen image is nearest (within tolerance.i pixels) to
        /// (x, y) among the curve characters, sampling each curve along its length. Outputs the
        /// world point (also as projectedPt), the world tangent there, the curve's holder and the
        /// length along the curve from its start.
        /// </summary>
        public static bool GetSplineSnapPoint(float x, float y, ReferenceInt tolerance, AnimationDesignGraphicWindow graphicWindow, ArrayList characters,
            CharacterHolder exclusiveCharacter, ArrayList excludeChs, out Vector3 snapPt, out Vector3 projectedPt, out Vector3 tangent, out CharacterHolder curveHolder, out float curvePos)
        {
            snapPt = projectedPt = tangent = Vector3.Zero;
            curveHolder = null;
            curvePos = 0f;
            // tolerance.i is the pixel radius. Unlike the edge search, the strict comparison below
            // rejects a point exactly at the tolerance.
            float minOff = tolerance.i;
            const int samplesPerSeg = 16;
            foreach (CharacterHolder ch in characters)
            {
                // This filter is separate from IsSnapCandidate. It ignores selection and the
                // global exclusion list, and it keeps only non-mesh curve characters.
                if (ch == exclusiveCharacter || ch.isMeshObject || ch.hidden_XXX || ch.FreezedSoUnsnapable || (excludeChs != null && excludeChs.Contains(ch)) ||
                    !(ch.character is CurveCharacter))
                    continue;
                CurveCharacter cc = (CurveCharacter)ch.character;
                for (int ci = 0; ci < cc.curves.Count; ci++)
                {
                    Curve curve = (Curve)cc.curves[ci];
                    float total = curve.TotalLength;
                    // Sixteen samples per control point, at least two. Example: a curve with 3
                    // points gets 48 intervals, so 49 positions spaced TotalLength/48 apart, both
                    // ends included.
                    int samples = Math.Max(2, curve.points.Count * samplesPerSeg);
                    for (int s = 0; s <= samples; s++)
                    {
                        float len = total * s / samples;
                        Vector3 pos, tan;
                        cc.GetPoint(ci, len, true, out pos, out tan);
                        Vector3 scr = ProjectWorldPoint(graphicWindow, pos);
                        // Samples behind the eye or past the far plane cannot be snapped to.
                        if (scr.Z <= 0f || scr.Z >= 1f)
                            continue;
                        float off = (float)Math.Sqrt((scr.X - x) * (scr.X - x) + (scr.Y - y) * (scr.Y - y));
                        if (off < minOff)
                        {
                            minOff = off;
                            // Both outputs get the same sampled world position, so the snap lands
                            // on a sample, not between samples.
                            snapPt = projectedPt = pos;
                            tangent = tan;
                            curveHolder = ch;
                            curvePos = len;
                        }
                    }
                }
            }
            // Success means some sample fell inside the tolerance. curvePos is then the length
            // along that curve where the sample lies.
            return curveHolder != null;
        }
    }
}
