/*
 * Computes a move vector for each vertex on the rim of each extrude group and stores it in the
 * unit's vertexMoveDirTable, keyed by vertex. For each unit it marks the bridge edges and saves
 * the polygon selection. Then, for each group, it reselects that group's polygons (unless the
 * group is a single polygon), collects the group's rim edges, recomputes the normals of the faces
 * beside them, and visits each rim vertex once. At each vertex it finds two rim edges, builds
 * in-plane perpendiculars that point to the selected side, and then scales, replaces or discards
 * their average depending on the follow-inside mode and the inset style. Polygon selection and the
 * generalFlag marks on polygons and vertices serve as shared scratch state, so the original
 * selection is put back at the end of each unit.
 */
using System;
using System.Collections;
using SlimDX;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    public partial class BaseExtrudeOp : BaseModelingOperation
    {
        #region Public and Read Only Properties

        #endregion

        /// <summary>The extrude units under their other name; the same list as extrudeUnits.</summary>
        protected ArrayList ot { get { return extrudeUnits; } }

        #region Object Manipulation Based Work

        /// <summary>
        /// Results go into each unit's vertexMoveDirTable. The table is created here if absent but
        /// not emptied, so a vertex keeps an older entry unless it is visited again.
        /// </summary>
        void ComputeVertexInsetMoveDirections()
        {
            // ot returns the same list as extrudeUnits. Each unit is handled on its own, and its
            // component's selection is restored before the next unit starts.
            foreach (ExtrudeUnit eu in ot)
            {
                // Mark the edges in our bridged section for easy isolating
                foreach (Edge ed in eu.component.ar_Edges)
                {
                    // Clearing first means that afterwards only edges belonging to the current
                    // unit's bridges carry generalFlag1; marks left over from earlier units or
                    // calls would otherwise survive.
                    ed.generalFlag1 = false;
                }
                // arBridgeEdges holds one edge list per bridge, and every edge in any of those
                // lists is marked.
                foreach (System.Collections.ArrayList arBridge in eu.arBridgeEdges)
                {
                    foreach (Edge ed in arBridge)
                    {
                        ed.generalFlag1 = true;
                    }
                }

                // Save a record of what we had selected
                ArrayList origSel = new ArrayList();
                // The group loop below overwrites p.selected, so the selection as it stood on
                // entry is captured here and reapplied after all groups.
                foreach (Polygon p in eu.component.ar_Polys)
                {
                    if (p.selected)
                        origSel.Add(p);
                }

                // Each group produces its own set of rim edges. A vertex on the rims of two groups
                // is visited twice, and its table entry ends up holding the result of the group
                // handled later.
                foreach (ExtrudeGroup g in eu.extrudeGroups)
                {
                    // If this specific group just has one member, set it.  This is useful as most times we want to inset single shapes
                    Polygon defSel = null;
                    // With exactly one polygon, defSel drives every later test and the selected
                    // flags are left untouched. With zero or several polygons, defSel stays null
                    // and the selection is rebuilt to match the group.
                    if (g.includedPolys.Count == 1)
                        defSel = (Polygon)g.includedPolys[0];

                    // Set standard selected array
                    if (defSel == null)
                    {
                        // Clearing every polygon first makes the selected flag mean exactly "in
                        // this group" for the boundary tests below.
                        foreach (Polygon p in eu.component.ar_Polys)
                            p.selected = false;
                        foreach (Polygon p in g.includedPolys)
                            p.selected = true;
                    }

                    // Created lazily once per unit and shared by all of its groups.
                    if (eu.vertexMoveDirTable == null)
                        eu.vertexMoveDirTable = new Hashtable();

                    // gr is the same group object as g.
                    ExtrudeGroup gr = g;
                    {
                        // arClones gathers the group's rim edges. Example: two selected quads
                        // sharing one edge give six rim edges, because the shared edge has both
                        // faces selected and fails the test below.
                        ArrayList arClones = new ArrayList();
                        foreach (Polygon p in gr.includedPolys)
                        {
                            foreach (Edge ed in BasePolygon.GetEdgeArray(p))
                            {
                                // In defSel mode every edge of the single polygon counts,
                                // including edges shared with neighboring polygons.
                                if (defSel != null)
                                {
                                    arClones.Add(ed);
                                }
                                else if (BaseEdge.GetPolyA(ed) == null || !((Polygon)BaseEdge.GetPolyA(ed)).selected ||
                                    BaseEdge.GetPolyB(ed) == null || !((Polygon)BaseEdge.GetPolyB(ed)).selected)
                                {
                                    // Taken when either side of the edge is missing or unselected,
                                    // so only edges on the border of the group's selection are
                                    // kept.
                                    arClones.Add(ed);
                                }
                            }
                        }

                        // Flags each face touching a rim edge so that its normals are recomputed
                        // only once below, even if it borders several rim edges.
                        foreach (Edge ar in arClones)
                        {
                            if (BaseEdge.GetPolyA(ar) != null)
                                BaseEdge.GetPolyA(ar).generalFlag = true;
                            if (BaseEdge.GetPolyB(ar) != null)
                                BaseEdge.GetPolyB(ar).generalFlag = true;
                        }
                        foreach (Edge ed in arClones)
                        {
                            // The flag is cleared right after ComputeNormals, so a face reached
                            // again through another rim edge is not recomputed. The
                            // GetAverageNormal calls further down run after these recomputations.
                            if (BaseEdge.GetPolyA(ed) != null && BaseEdge.GetPolyA(ed).generalFlag)
                            {
                                BasePolygon.ComputeNormals(BaseEdge.GetPolyA(ed));
                                BaseEdge.GetPolyA(ed).generalFlag = false;
                            }
                            if (BaseEdge.GetPolyB(ed) != null && BaseEdge.GetPolyB(ed).generalFlag)
                            {
                                BasePolygon.ComputeNormals(BaseEdge.GetPolyB(ed));
                                BaseEdge.GetPolyB(ed).generalFlag = false;
                            }
                        }

                        // Set all vertoids to affected generalFlag importance
                        foreach (Edge tr in arClones)
                        {
                            // Marks both endpoints of every rim edge. The mark is consumed on the
                            // first visit, so a vertex shared by two rim edges is processed once
                            // per group.
                            BaseEdge.GetVertA(tr).generalFlag = true;
                            BaseEdge.GetVertB(tr).generalFlag = true;
                        }

                        // Now go through all the edges of the affected group, which is marked above, and do the math to get user expected results
                        foreach (Edge tr in arClones)
                        {
                            // f selects endpoint A on the first pass and endpoint B on the second.
                            for (int f = 0; f < 2; f++)
                            {
                                Vertex cv;
                                if (f == 0)
                                    cv = (Vertex)BaseEdge.GetVertA(tr);
                                else
                                    cv = (Vertex)BaseEdge.GetVertB(tr);

                                if (cv.generalFlag)
                                {
                                    // Cleared before any work so that the other rim edge through
                                    // this vertex does not process it again.
                                    cv.generalFlag = false;

                                    // foundOne becomes true only when a finite move vector is
                                    // stored; otherwise the fallback after the scan records a zero
                                    // vector, so every visited vertex gets an entry.
                                    bool foundOne = false;
                                    // eFound and eFound2 receive the first two matching edges
                                    // around cv, in the order the edge array lists them. A vertex
                                    // where more matching edges meet uses only those first two.
                                    Edge eFound = null;
                                    Edge eFound2 = null;

                                    // The edges around cv are also reused later for the inner and
                                    // outer direction sums.
                                    BaseEdge[] arNeighbors = BaseVertex.GetEdgeArray(cv);
                                    foreach (Edge tr2 in arNeighbors)
                                    {
                                        // In defSel mode an edge matches when either of its faces
                                        // is the single polygon. Otherwise it matches when it
                                        // separates a selected face from an unselected one, or
                                        // when its only face is selected.
                                        bool matched = false;
                                        if (defSel != null)
                                        {
                                            // Find neighbors specific
                                            if (BaseEdge.GetPolyA(tr2) != null && BaseEdge.GetPolyA(tr2) == defSel)
                                                matched = true;
                                            else if (BaseEdge.GetPolyB(tr2) != null && BaseEdge.GetPolyB(tr2) == defSel)
                                                matched = true;
                                        }
                                        else if (BaseEdge.GetPolyA(tr2) != null && BaseEdge.GetPolyB(tr2) != null)
                                        {
                                            // Hits with vert matches that are at the inset/outset boundry
                                            if (BaseEdge.GetPolyA(tr2).selected != BaseEdge.GetPolyB(tr2).selected)
                                                matched = true;
                                        }
                                        else if (BaseEdge.GetPolyA(tr2) != null)
                                            matched = BaseEdge.GetPolyA(tr2).selected;
                                        else
                                            matched = BaseEdge.GetPolyB(tr2).selected;

                                        // Outside defSel mode, the two side-by-side tests restate
                                        // the boundary rule: one side selected and the other
                                        // missing or unselected. Every matched edge passes one of
                                        // them, so each matched edge is recorded.
                                        if (matched)
                                        {
                                            if (defSel != null)
                                            {
                                                // Find neighbors given defSel polys only (one or two)
                                                if (eFound == null)
                                                    eFound = tr2;
                                                else
                                                {
                                                    eFound2 = tr2;
                                                    // Stops the scan as soon as two edges are known.
                                                    break;
                                                }
                                            }
                                            else if ((BaseEdge.GetPolyA(tr2) != null && ((Polygon)BaseEdge.GetPolyA(tr2)).selected) && (BaseEdge.GetPolyB(tr2) == null || !((Polygon)BaseEdge.GetPolyB(tr2)).selected))
                                            {
                                                if (eFound == null)
                                                    eFound = tr2;
                                                else
                                                {
                                                    eFound2 = tr2;
                                                    break;
                                                }
                                            }
                                            else if ((BaseEdge.GetPolyB(tr2) != null && ((Polygon)BaseEdge.GetPolyB(tr2)).selected) && (BaseEdge.GetPolyA(tr2) == null || !((Polygon)BaseEdge.GetPolyA(tr2)).selected))
                                            {
                                                if (eFound == null)
                                                    eFound = tr2;
                                                else
                                                {
                                                    eFound2 = tr2;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // With fewer than two edges, for example when only one rim
                                    // edge meets the vertex, nothing is computed and the vertex
                                    // gets the zero fallback.
                                    if (eFound != null && eFound2 != null)
                                    {
                                        // The vertex normal defines the plane into which both edge
                                        // directions are flattened. It is normalized so that the
                                        // dot product below yields exactly the vertical part.
                                        Vector3 aveNormal = BaseVertex.GetAverageNormal(cv, true);
                                        aveNormal = My3DUtil.NormalizeVector3(aveNormal);
                                        // v1 and v2 are the far ends of the two found edges,
                                        // whichever of A or B is not cv.
                                        Vertex v1 = BaseEdge.GetVertA(eFound) != cv ? (Vertex)BaseEdge.GetVertA(eFound) : (Vertex)BaseEdge.GetVertB(eFound);
                                        Vertex v2 = BaseEdge.GetVertA(eFound2) != cv ? (Vertex)BaseEdge.GetVertA(eFound2) : (Vertex)BaseEdge.GetVertB(eFound2);
                                        // Positions are read from the owning component's geometry
                                        // array at each vertex's own index.
                                        Vector3 vect1 = v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX - cv.component.ar_VertexGeometryInfos[cv.vertexIndexInArray].vPos_XXX;
                                        // vect1b keeps the unflattened edge direction and is used
                                        // later for the face-plane perpendicular; vect1 goes on to
                                        // become the flattened direction.
                                        Vector3 vect1b = My3DUtil.NormalizeVector3(vect1);
                                        // Subtracting the dot product times the unit normal
                                        // projects the vector onto the plane. Example: vect1
                                        // (1,0,1) with normal (0,0,1) becomes (1,0,0).
                                        vect1 -= (Vector3.Dot(vect1, aveNormal) * aveNormal); // Remove vertical component
                                        vect1 = My3DUtil.NormalizeVector3(vect1);
                                        Vector3 vect2 = v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX - cv.component.ar_VertexGeometryInfos[cv.vertexIndexInArray].vPos_XXX;
                                        Vector3 vect2b = My3DUtil.NormalizeVector3(vect2);
                                        vect2 -= (Vector3.Dot(vect2, aveNormal) * aveNormal); // Remove vertical component
                                        vect2 = My3DUtil.NormalizeVector3(vect2);
                                        // An edge running along the vertex normal flattens to
                                        // nothing; the comparison with Vector3.Zero then skips the
                                        // vertex, and it keeps the zero fallback.
                                        if (vect1 != Vector3.Zero && vect2 != Vector3.Zero)
                                        {
                                            // angle is the corner angle between the two flattened
                                            // edges. Half of it is later passed to Math.Sin, so it
                                            // is treated as radians, and an angle not above
                                            // Util.snapRangeAngle produces no move.
                                            float angle = My3DUtil.GetAngleBetweenTwoVectors(vect1, vect2);
                                            if (angle > Util.snapRangeAngle)
                                            {
                                                Vector3 vectFace = Vector3.Zero;

                                                ArrayList arPolys = BaseVertex.GetAllPolysFromEdges(cv);
                                                foreach (Polygon poly in arPolys)
                                                {
                                                    if (poly == defSel || poly.selected)
                                                    {
                                                        Vector3 ave = Vector3.Zero;
                                                        BaseVertex[] arVerts = BasePolygon.GetVertexArray(poly);
                                                        foreach (Vertex ve in arVerts)
                                                            ave += ve.component.ar_VertexGeometryInfos[ve.vertexIndexInArray].vPos_XXX;
                                                        ave *= 1.0f / arVerts.Length;
                                                        foreach (Edge edge in BasePolygon.GetEdgeArray(poly))
                                                        {
                                                            if (BaseEdge.GetVertA(edge) == cv || BaseEdge.GetVertB(edge) == cv)
                                                            {
                                                                if (defSel != null)
                                                                {
                                                                    if (arClones.Contains(edge))
                                                                    {
                                                                        Vector3 polyVect = My3DUtil.NormalizeVector3(ave - BaseEdge.ComputePositionInVector(edge, 0.5f));
                                                                        vectFace += polyVect;
                                                                    }
                                                                }
                                                                else if (((BaseEdge.GetPolyA(edge) == null || !BaseEdge.GetPolyA(edge).selected) && (BaseEdge.GetPolyB(edge) != null && BaseEdge.GetPolyB(edge).selected)) ||
                                                                        ((BaseEdge.GetPolyB(edge) == null || !BaseEdge.GetPolyB(edge).selected) && (BaseEdge.GetPolyA(edge) != null && BaseEdge.GetPolyA(edge).selected)))
                                                                {
                                                                    Vector3 polyVect = My3DUtil.NormalizeVector3(ave - BaseEdge.ComputePositionInVector(edge, 0.5f));
                                                                    vectFace += polyVect;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                vectFace = My3DUtil.NormalizeVector3(vectFace);

                                                // Decides whether the guiding faces, and the final
                                                // direction, come from the selected side (true) or
                                                // the unselected side (false) of each rim edge.
                                                bool followInside = FollowInsideShapInInset;
                                                // Forced on for an open vertex when the tool is an
                                                // inset that creates new polygons, even when the
                                                // setting is off.
                                                if (!followInside && createNewPoly && isInsetTool && Vertex.IsOpenVertex(cv))
                                                    followInside = true;

                                                // Pick the face on each side of the vertex that guides the move direction
                                                Polygon szpo1;
                                                Polygon szpo2;
                                                // In defSel mode with followInside, both sides use
                                                // the single polygon. Otherwise each side uses the
                                                // face across its edge from defSel: polyB when polyA
                                                // is missing or is defSel, and polyA when polyB is
                                                // missing.
                                                if (defSel != null)
                                                {
                                                    if (followInside)
                                                    {
                                                        szpo1 = defSel;
                                                        szpo2 = defSel;
                                                    }
                                                    else
                                                    {
                                                        szpo1 = BaseEdge.GetPolyA(eFound) != null && BaseEdge.GetPolyA(eFound) != defSel ? (Polygon)BaseEdge.GetPolyA(eFound) :
                                                            BaseEdge.GetPolyB(eFound) != null ? (Polygon)BaseEdge.GetPolyB(eFound) : (Polygon)BaseEdge.GetPolyA(eFound);
                                                        szpo2 = BaseEdge.GetPolyA(eFound2) != null && BaseEdge.GetPolyA(eFound2) != defSel ? (Polygon)BaseEdge.GetPolyA(eFound2) :
                                                            BaseEdge.GetPolyB(eFound2) != null ? (Polygon)BaseEdge.GetPolyB(eFound2) : (Polygon)BaseEdge.GetPolyA(eFound2);
                                                    }
                                                }
                                                else if (followInside)
                                                {
                                                    // In selection mode with followInside, the selected
                                                    // face of each edge is preferred, falling back to
                                                    // polyB and then polyA.
                                                    szpo1 = BaseEdge.GetPolyA(eFound) != null && BaseEdge.GetPolyA(eFound).selected ? (Polygon)BaseEdge.GetPolyA(eFound) :
                                                        BaseEdge.GetPolyB(eFound) != null ? (Polygon)BaseEdge.GetPolyB(eFound) : (Polygon)BaseEdge.GetPolyA(eFound);
                                                    szpo2 = BaseEdge.GetPolyA(eFound2) != null && BaseEdge.GetPolyA(eFound2).selected ? (Polygon)BaseEdge.GetPolyA(eFound2) :
                                                        BaseEdge.GetPolyB(eFound2) != null ? (Polygon)BaseEdge.GetPolyB(eFound2) : (Polygon)BaseEdge.GetPolyA(eFound2);
                                                }
                                                else
                                                {
                                                    // Without followInside, the unselected face of each
                                                    // edge is preferred, with the same fallback order.
                                                    szpo1 = BaseEdge.GetPolyA(eFound) != null && !BaseEdge.GetPolyA(eFound).selected ? (Polygon)BaseEdge.GetPolyA(eFound) :
                                                        BaseEdge.GetPolyB(eFound) != null ? (Polygon)BaseEdge.GetPolyB(eFound) : (Polygon)BaseEdge.GetPolyA(eFound);
                                                    szpo2 = BaseEdge.GetPolyA(eFound2) != null && !BaseEdge.GetPolyA(eFound2).selected ? (Polygon)BaseEdge.GetPolyA(eFound2) :
                                                        BaseEdge.GetPolyB(eFound2) != null ? (Polygon)BaseEdge.GetPolyB(eFound2) : (Polygon)BaseEdge.GetPolyA(eFound2);
                                                }

                                                // The vertex position serves as the origin for
                                                // orienting both perpendiculars.
                                                Vector3 ptC2 = cv.component.ar_VertexGeometryInfos[cv.vertexIndexInArray].vPos_XXX;

                                                // Normals of the two guiding faces; faces touching a
                                                // rim edge had their normals recomputed above.
                                                Vector3 vectFace1 = BasePolygon.GetAverageNormal(szpo1);
                                                Vector3 vectFace3 = BasePolygon.GetAverageNormal(szpo2);

                                                // Crossing the face normal with the unflattened edge
                                                // direction gives a vector in the face plane at
                                                // right angles to the edge. Its sign depends on the
                                                // argument order and winding, so it is corrected
                                                // next.
                                                Vector3 vectFace1b = My3DUtil.NormalizeVector3(Vector3.Cross(vectFace1, vect1b));
                                                Vector3 vectFace3b = My3DUtil.NormalizeVector3(Vector3.Cross(vectFace3, vect2b));

                                                // Flipped to point from the vertex toward the center
                                                // GetFaceCenter returns for szpo1 and eFound, i.e.
                                                // into szpo1.
                                                if (Vector3.Dot(vectFace1b, BasePolygon.GetFaceCenter(szpo1, eFound) - ptC2) < 0.0f)
                                                    vectFace1b = -vectFace1b;
                                                if (Vector3.Dot(vectFace3b, BasePolygon.GetFaceCenter(szpo2, eFound2) - ptC2) < 0.0f)
                                                    vectFace3b = -vectFace3b;
                                                // A perpendicular that points into a face outside
                                                // the group is reversed. After these two steps, both
                                                // perpendiculars point toward the defSel or selected
                                                // side of their edge, whichever face was picked.
                                                if (defSel != null)
                                                {
                                                    if (szpo1 != defSel)
                                                        vectFace1b = -vectFace1b;
                                                    if (szpo2 != defSel)
                                                        vectFace3b = -vectFace3b;
                                                }
                                                else
                                                {
                                                    if (!szpo1.selected)
                                                        vectFace1b = -vectFace1b;
                                                    if (!szpo2.selected)
                                                        vectFace3b = -vectFace3b;
                                                }

                                                // take average (can rule for v1 v2)
                                                Vector3 vectII = (vectFace1b + vectFace3b);
                                                // Normalizing the sum gives the bisector of the two
                                                // perpendiculars. If they cancel, the result is zero
                                                // and the vertex keeps the zero fallback.
                                                vectII = My3DUtil.NormalizeVector3(vectII);

                                                if (vectII != Vector3.Zero)
                                                {
                                                    // Dividing by sin(angle/2) makes each edge advance
                                                    // one unit along its own perpendicular when the
                                                    // vertex moves along the bisector. Example: a
                                                    // 90-degree corner gives 1/sin(pi/4) ≈ 1.414, and a
                                                    // straight run (angle pi) gives 1.
                                                    vectII *= 1.0f / (float)Math.Sin(0.5f * angle);
                                                    // A near-zero angle makes the factor huge or
                                                    // infinite, and degenerate inputs can produce NaN.
                                                    // Such results are not stored, and the zero fallback
                                                    // is used instead.
                                                    if (!float.IsInfinity(vectII.X) && !float.IsInfinity(vectII.Y) && !float.IsInfinity(vectII.Z) &&
                                                        !float.IsNaN(vectII.X) && !float.IsNaN(vectII.Y) && !float.IsNaN(vectII.Z) &&
                                                        My3DUtil.NormalizeVector3(vectII) != Vector3.Zero)
                                                    {
                                                        // Caps the length at 100 while keeping the
                                                        // direction. Example: an angle of 0.01 gives about
                                                        // 1/0.005 = 200, which is stored as 100.
                                                        vectII = ((float)Math.Min(100, vectII.Length())) * My3DUtil.NormalizeVector3(vectII);

                                                        // In follow-inside mode the bisector result stands
                                                        // unless vravStyleInset finds an inner edge to slide
                                                        // along.
                                                        if (followInside)
                                                        {
                                                            // Direction along the edges running between two selected faces
                                                            Vector3 vectInner = Vector3.Zero;
                                                            // With defSel the loop is skipped, vectInner stays
                                                            // zero, and the bisector result is kept.
                                                            if (defSel == null)
                                                            {
                                                                // Sums unit vectors from cv along each neighboring
                                                                // edge whose two faces are both selected, that is,
                                                                // edges leading into the selected region.
                                                                foreach (Edge edIn in arNeighbors)
                                                                {
                                                                    if (BaseEdge.GetPolyA(edIn) != null && BaseEdge.GetPolyA(edIn).selected &&
                                                                        BaseEdge.GetPolyB(edIn) != null && BaseEdge.GetPolyB(edIn).selected)
                                                                    {
                                                                        // vNear is the endpoint equal to cv and vFar is the
                                                                        // other end, so each added vector points away from
                                                                        // cv.
                                                                        BaseVertex vNear = BaseEdge.GetVertA(edIn) == cv ? BaseEdge.GetVertA(edIn) : BaseEdge.GetVertB(edIn);
                                                                        BaseVertex vFar = BaseEdge.GetVertA(edIn) == cv ? BaseEdge.GetVertB(edIn) : BaseEdge.GetVertA(edIn);
                                                                        vectInner += My3DUtil.NormalizeVector3(vFar.component.ar_VertexGeometryInfos[vFar.vertexIndexInArray].vPos_XXX - vNear.component.ar_VertexGeometryInfos[vNear.vertexIndexInArray].vPos_XXX);
                                                                    }
                                                                }
                                                            }
                                                            vectInner = My3DUtil.NormalizeVector3(vectInner);
                                                            // The vertex slides along the averaged inner edge
                                                            // instead of the bisector, scaled so that its
                                                            // component along each perpendicular is one unit.
                                                            if (vravStyleInset && vectInner != Vector3.Zero)
                                                            {
                                                                Vector3 vectScaled1 = Vector3.Zero;
                                                                // scale is the reciprocal of the cosine between the
                                                                // inner edge and the perpendicular. Example: a dot
                                                                // of 0.5 gives scale 2, so moving 2 along the inner
                                                                // edge advances the rim edge by 1. An infinite, NaN
                                                                // or non-positive scale, or one of 1000 or more,
                                                                // leaves that side at zero.
                                                                float scale = 1.0f / Vector3.Dot(vectInner, My3DUtil.NormalizeVector3(vectFace1b));
                                                                if (!float.IsInfinity(scale) && !float.IsNaN(scale) && scale > 0.0f && scale < 1000.0f)
                                                                    vectScaled1 = scale * vectInner;
                                                                Vector3 vectScaled2 = Vector3.Zero;
                                                                scale = 1.0f / Vector3.Dot(vectInner, My3DUtil.NormalizeVector3(vectFace3b));
                                                                if (!float.IsInfinity(scale) && !float.IsNaN(scale) && scale > 0.0f && scale < 1000.0f)
                                                                    vectScaled2 = scale * vectInner;
                                                                // Averages the two sides. Example: scales 2 and 2
                                                                // give 2 times vectInner, but scale 2 with the other
                                                                // side rejected gives only 1 times vectInner.
                                                                vectII = 0.5f * (vectScaled1 + vectScaled2);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Direction along the edges running between two unselected faces
                                                            Vector3 vectOuter = Vector3.Zero;
                                                            // Without followInside the bisector result is
                                                            // discarded. The direction becomes the opposite of
                                                            // the normalized sum of unit vectors along
                                                            // neighboring edges whose two faces both lie outside
                                                            // the group (not defSel, or unselected).
                                                            foreach (Edge edOut in arNeighbors)
                                                            {
                                                                if (defSel != null)
                                                                {
                                                                    if (BaseEdge.GetPolyA(edOut) != null && BaseEdge.GetPolyA(edOut) != defSel &&
                                                                        BaseEdge.GetPolyB(edOut) != null && BaseEdge.GetPolyB(edOut) != defSel)
                                                                    {
                                                                        BaseVertex vNear = BaseEdge.GetVertA(edOut) == cv ? BaseEdge.GetVertA(edOut) : BaseEdge.GetVertB(edOut);
                                                                        BaseVertex vFar = BaseEdge.GetVertA(edOut) == cv ? BaseEdge.GetVertB(edOut) : BaseEdge.GetVertA(edOut);
                                                                        vectOuter += My3DUtil.NormalizeVector3(vFar.component.ar_VertexGeometryInfos[vFar.vertexIndexInArray].vPos_XXX - vNear.component.ar_VertexGeometryInfos[vNear.vertexIndexInArray].vPos_XXX);
                                                                    }
                                                                }
                                                                else if (BaseEdge.GetPolyA(edOut) != null && !BaseEdge.GetPolyA(edOut).selected &&
                                                                    BaseEdge.GetPolyB(edOut) != null && !BaseEdge.GetPolyB(edOut).selected)
                                                                {
                                                                    BaseVertex vNear = BaseEdge.GetVertA(edOut) == cv ? BaseEdge.GetVertA(edOut) : BaseEdge.GetVertB(edOut);
                                                                    BaseVertex vFar = BaseEdge.GetVertA(edOut) == cv ? BaseEdge.GetVertB(edOut) : BaseEdge.GetVertA(edOut);
                                                                    vectOuter += My3DUtil.NormalizeVector3(vFar.component.ar_VertexGeometryInfos[vFar.vertexIndexInArray].vPos_XXX - vNear.component.ar_VertexGeometryInfos[vNear.vertexIndexInArray].vPos_XXX);
                                                                }
                                                            }
                                                            // No 1/sin scaling applies here. Example: a single
                                                            // outer edge leaving cv along +X gives (-1,0,0).
                                                            vectII = -My3DUtil.NormalizeVector3(vectOuter);
                                                        }
                                                        // Replaces any vector stored for cv by an earlier
                                                        // group or call.
                                                        eu.vertexMoveDirTable[cv] = vectII;
                                                        foundOne = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // A vertex that failed any test above is given Vector3.Zero,
                                    // so each visited rim vertex ends with an entry.
                                    if (!foundOne)
                                        eu.vertexMoveDirTable[cv] = Vector3.Zero;
                                }
                            }
                        }
                    }
                }

                // Restore the original selection
                foreach (Polygon p in eu.component.ar_Polys)
                    p.selected = false;
                // Needed because each group rebuilt the selected flags. Polygons selected on entry
                // are selected again and all others stay cleared.
                foreach (Polygon p in origSel)
                    p.selected = true;
            }
        }

        #endregion
    }
}
