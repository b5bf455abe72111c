/*
 * Builds the polyline of cut points, stored in the cutPoints field, that runs across one component
 * from the initial element (vertex, edge or polygon point) to the element under the cursor.
 * Adjacent cases are handled directly. Otherwise a cutting plane through both points is built from
 * a given direction, the surface normals or the camera. CutPolygon and the Util route helpers then
 * trace it over seed polygons into cut routes. The routes are trimmed, joined or split into one
 * path, oriented from the initial end, given edge end points, and checked against excluded
 * polygons.
 */
using LanlaNor;
using static LanlaNor.AnimationDesign.ModelDesigner;
using SlimDX;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class BaseCutOperation : BaseModelingOperation
    {
        /// <summary>
        /// Reads the initial and under-cursor element fields, with their edge positions and polygon
        /// points, and leaves the answer in cutPoints: a list of two or more CutPoint objects, or
        /// null or empty when no cut was found. When no component can be found, or the cutting
        /// plane comes out as Vector3.Zero, the method returns without writing cutPoints, so any
        /// earlier list stays in place. It also writes currentCutPointsOrderReversed and, for
        /// polygon ends, the ExtraCutVertex fields. excludePolys and excludedVertFlags limit where
        /// the plane may cut, and canGetShortcut allows the small polygon set that is built below.
        /// </summary>
        void FindCutsSameComponent(float x, float y, bool useGeoNormal, ReferenceVector3 vDirIn, bool[] excludedVertFlags, ArrayList excludePolys, bool canGetShortcut, int orderIndex)
        {
            // The cursor-ray branch is the only code that writes these two. After the inverse
            // combined transformation they hold values in the component's frame space, even though
            // their names say world space.
            Vector3 vPos_World = new Vector3();
            Vector3 vDirection_World = new Vector3();
            bool debugFlag = orderIndex == 0;

            // First direct case: the initial vertex is an end of the edge under the cursor. The
            // cut then runs along that edge from the vertex to the hovered edge position. Two
            // points are enough, and no plane search or route bookkeeping is needed.
            if (initialVertex != null && underCursorEdge != null)
            {
                if (initialVertex == underCursorEdge.GetVertA() || initialVertex == underCursorEdge.GetVertB())
                {
                    cutPoints = new ArrayList();
                    ModelDesigner.CutPoint cutPt_Initial = new CutPoint();
                    cutPt_Initial.vertex = initialVertex;
                    ModelDesigner.CutPoint cutPt_UnderCursor = new CutPoint();
                    cutPt_UnderCursor.edge = underCursorEdge;
                    cutPt_UnderCursor.edgePosition = underCursorEdgePos;
                    cutPoints.Add(cutPt_Initial);
                    cutPoints.Add(cutPt_UnderCursor);
                    return;
                }
            }
            // The mirror case: the hovered vertex is an end of the initial edge. The list still
            // starts with the initial end, so the order from initial to under cursor holds in
            // every direct case.
            if (underCursorVertex != null && initialEdge != null)
            {
                if (underCursorVertex == initialEdge.GetVertA() || underCursorVertex == initialEdge.GetVertB())
                {
                    cutPoints = new ArrayList();
                    ModelDesigner.CutPoint cutPt_Initial = new CutPoint();
                    cutPt_Initial.edge = initialEdge;
                    cutPt_Initial.edgePosition = initialEdgePos;
                    ModelDesigner.CutPoint cutPt_UnderCursor = new CutPoint();
                    cutPt_UnderCursor.vertex = underCursorVertex;
                    cutPoints.Add(cutPt_Initial);
                    cutPoints.Add(cutPt_UnderCursor);
                    return;
                }
            }
            // Both ends lie on the same edge, so the cut is just the two positions along it, for
            // example 0.2 and 0.7. Two points at the same position are still returned, because no
            // distance check is made here.
            if (initialEdge != null && initialEdge == underCursorEdge)
            {
                cutPoints = new ArrayList();
                ModelDesigner.CutPoint cutPt_Initial = new CutPoint();
                cutPt_Initial.edge = initialEdge;
                cutPt_Initial.edgePosition = initialEdgePos;
                ModelDesigner.CutPoint cutPt_UnderCursor = new CutPoint();
                cutPt_UnderCursor.edge = underCursorEdge;
                cutPt_UnderCursor.edgePosition = underCursorEdgePos;
                cutPoints.Add(cutPt_Initial);
                cutPoints.Add(cutPt_UnderCursor);
                return;
            }

            // Picks the component from the first initial element that is set, in the order vertex,
            // edge, polygon. The same order is used for every later decision about the initial
            // end, so an initial vertex always outranks an initial edge or polygon.
            Component comp = null;

            if(initialVertex != null)
            {
                comp = (Component)initialVertex.component;
            }
            else if (initialEdge != null)
            {
                comp = (Component)initialEdge.component;
            }
            else if (initialPoly != null)
            {
                comp = (Component)initialPoly.component;
            }

            // With no initial element there is nothing to cut from, and cutPoints keeps whatever
            // value it had before.
            if (comp == null)
            {
                return;
            }

            // Component.ClearRouteCutInfo runs here before any tracing. It runs again after each
            // idGen pass, in the catch, and on exit, so every search starts and ends with it
            // having been called on this component.
            Component.ClearRouteCutInfo(comp);

            bool trySecond = false;

            // At most two trials run. The second one runs only when trySecond is true and a second
            // under-cursor candidate exists. It overwrites the underCursor fields with their
            // Second versions and repeats the whole computation, and the swapped values stay in
            // the fields after return.
            for (int trial = 0; trial < 2; trial++)
            {
                if (trial == 1)
                {
                    if (!trySecond)
                    {
                        break;
                    }
                    // A second vertex is checked before a second edge. For an edge, the second
                    // position replaces the first too, so that the end point's position comes from
                    // the swapped edge.
                    if (underCursorVertex != null && underCursorVertexSecond != null)
                    {
                        underCursorVertex = underCursorVertexSecond;
                    }
                    else if (underCursorEdge != null && underCursorEdgeSecond != null)
                    {
                        underCursorEdge = underCursorEdgeSecond;
                        underCursorEdgePos = underCursorEdgePosSecond;
                    }
                    else
                    {
                        break;
                    }
                }

                // Both ends must be known before a plane can be built. Without them this trial
                // does nothing and leaves cutPoints as it was.
                if (initialVertex != null || initialEdge != null || initialPoly != null)
                {
                    if (underCursorVertex != null || underCursorEdge != null || underCursorPoly != null)
                    {
                        Vector3 vPt_Initial = Vector3.Zero;
                        // The initial point is taken from the geometry info of the vertex's
                        // component, indexed by vertexIndexInArray. It is in the same space as
                        // every other position in this method, and the camera vectors below are
                        // moved into that space.
                        if (initialVertex != null)
                        {
                            comp = (Component)initialVertex.component;
                            vPt_Initial = initialVertex.component.ar_VertexGeometryInfos[initialVertex.vertexIndexInArray].vPos_XXX;
                        }
                        else if (initialEdge != null)
                        {
                            // For an edge, the point is vA + pos·(vB − vA). With vA = (0,0,0), vB
                            // = (4,2,0) and initialEdgePos = 0.25, it is (1, 0.5, 0). A position
                            // of 0 gives vA and 1 gives vB.
                            comp = (Component)((Vertex)initialEdge.GetVertA()).component;
                            BaseVertex vA = initialEdge.GetVertA();
                            BaseVertex vB = initialEdge.GetVertB();
                            vPt_Initial = vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX
                                + initialEdgePos * ((vB.component.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX - vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX));
                        }
                        else if (initialPoly != null)
                        {
                            comp = (Component)initialPoly.component;
                            vPt_Initial = initialPolyPt;
                        }

                        Vector3 vPt_UnderCursor = Vector3.Zero;
                        if (underCursorVertex != null || underCursorEdge != null || underCursorPoly != null)
                        {

                            // The under-cursor point is found the same way as the initial one: the
                            // vertex position, the interpolated edge position, or the stored
                            // polygon hit point underCursorPolyPt.
                            if (underCursorVertex != null)
                            {
                                vPt_UnderCursor = underCursorVertex.component.ar_VertexGeometryInfos[underCursorVertex.vertexIndexInArray].vPos_XXX;
                            }
                            else if (underCursorEdge != null)
                            {
                                BaseVertex vA = underCursorEdge.GetVertA();
                                BaseVertex vB = underCursorEdge.GetVertB();
                                vPt_UnderCursor = vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX
                                    + underCursorEdgePos * ((vB.component.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX - vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX));
                            }
                            else if (underCursorPoly != null)
                            {
                                vPt_UnderCursor = underCursorPolyPt;
                            }
                        }

                        // The cut is the plane through vPt_Initial with this vector as its normal.
                        // Each branch forms the normal as a cross product of two directions that
                        // lie in the wanted plane. The first branch that applies wins: an explicit
                        // direction, then the geometric normals, then the camera, and last the
                        // cursor ray.
                        Vector3 vDirection_World_Cross;
                        if (vDirIn != null)
                        {
                            // The plane holds the given direction vDirIn.v and the segment from
                            // the initial to the under-cursor point. If the two are parallel, the
                            // cross product is zero and no cut is traced.
                            vDirection_World_Cross = Vector3.Cross(vDirIn.v, vPt_UnderCursor - vPt_Initial);
                        }
                        else if (useGeoNormal)
                        {
                            // The plane holds the segment and the sum of the two unit surface
                            // normals at its ends, so it stands roughly upright on the surface. If
                            // the normals point in opposite directions, the sum is zero and so is
                            // the cross product, and no cut is traced.
                            Vector3 vNormalInitial = Vector3.Zero;
                            
                            if (initialVertex != null)
                            {
                                vNormalInitial = initialVertex.GetAverageNormal(false);
                            }
                            else if (initialEdge != null)
                            {
                                vNormalInitial = initialEdge.GetNormal();
                            }
                            else if (initialPoly != null)
                            {
                                vNormalInitial = initialPoly.GetAverageNormal();
                            }

                            Vector3 vNormalUnderCursor = Vector3.Zero;
                            if (underCursorVertex != null)
                            {
                                vNormalUnderCursor = underCursorVertex.GetAverageNormal(false);
                            }
                            else if (underCursorEdge != null)
                            {
                                vNormalUnderCursor = underCursorEdge.GetNormal();
                            }
                            else if (underCursorPoly != null)
                            {
                                vNormalUnderCursor = underCursorPoly.GetAverageNormal();
                            }

                            vDirection_World_Cross = Vector3.Cross(vPt_Initial - vPt_UnderCursor, My3DUtil.NormalizeVector3(vNormalInitial) + My3DUtil.NormalizeVector3(vNormalUnderCursor));
                        }
                        else if (underCursorVertex != null || underCursorEdge != null || underCursorPoly != null)
                        {
                            // Orthographic view: the eye and look-at points are moved into the
                            // component's frame space, and the plane holds the segment and the
                            // view direction. A plane that holds the view direction projects to a
                            // straight line on screen, so the cut looks like a straight stroke
                            // between the two picked points.
                            if (graphicWindow.orthographicView)
                            {
                                Vector3 vEyePtTemp = graphicWindow.vEyePt;
                                vEyePtTemp = Vector3.TransformCoordinate(vEyePtTemp, Matrix.Invert(comp.frame.CombinedTransformationMatrix));
                                Vector3 vEyeLookAtPtTemp = graphicWindow.vEyeLookAtPt;
                                vEyeLookAtPtTemp = Vector3.TransformCoordinate(vEyeLookAtPtTemp, Matrix.Invert(comp.frame.CombinedTransformationMatrix));
                                vDirection_World_Cross = Vector3.Cross((vPt_Initial - vPt_UnderCursor), (vEyeLookAtPtTemp - vEyePtTemp));
                            }
                            else
                            {
                                // Perspective view: the plane passes through the eye point, moved
                                // into component space, and through both end points. It is formed
                                // as the cross of the eye-to-initial and under-to-initial offsets,
                                // so it too projects to the straight screen line between the
                                // points.
                                vDirection_World_Cross = Vector3.Cross(Vector3.TransformCoordinate(graphicWindow.vEyePt,
                                    Matrix.Invert(comp.frame.CombinedTransformationMatrix)) - vPt_Initial,
                                vPt_UnderCursor - vPt_Initial);
                            }
                        }
                        else
                        {
                            // Cursor-ray plane: the ray at screen coordinates (x, y) is moved into
                            // component space, with TransformNormal for its direction so
                            // translation is ignored. The plane then holds the ray and the initial
                            // point.
                            graphicWindow.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out vPos_World, out vDirection_World);
                            vPos_World = Vector3.TransformCoordinate(vPos_World, Matrix.Invert(comp.frame.CombinedTransformationMatrix));
                            vDirection_World = Vector3.TransformNormal(vDirection_World, Matrix.Invert(comp.frame.CombinedTransformationMatrix));
                            vDirection_World_Cross = Vector3.Cross((vPt_Initial - vPos_World), vDirection_World);
                        }
                        // The search runs only when the normalized vector differs from
                        // Vector3.Zero. A zero cross product comes from coincident end points, or
                        // from a direction that is parallel to the segment.
                        vDirection_World_Cross = My3DUtil.NormalizeVector3(vDirection_World_Cross);
                        if (vDirection_World_Cross != Vector3.Zero)
                        {
                            // The plane is passed to CutPolygon as this point plus the normal.
                            Vector3 vCurPt = vPt_Initial;

                            #region Process PolyShortcuts

                            ArrayList polys_Initial_Under;
                            ArrayList cutPtsOtherPass;

                            polys_Initial_Under = null;

                            // When allowed, looks for the case where both ends share a polygon or
                            // sit on adjacent polygons. polys_Initial_Under then narrows both the
                            // resetting of cut data and the seed polygons to that small set,
                            // instead of the whole component.
                            if (canGetShortcut)
                            {
                                if (initialPoly != null && underCursorPoly != null)
                                {
                                    // Same polygon: the set is that polygon. Different polygons:
                                    // they count as adjacent when one edge of the initial polygon
                                    // names the hovered polygon as its polyA or polyB, and the set
                                    // is then both polygons.
                                    if (initialPoly == underCursorPoly)
                                    {
                                        polys_Initial_Under = new ArrayList();
                                        polys_Initial_Under.Add(underCursorPoly);
                                    }
                                    else
                                    {
                                        BaseEdge[] edges = initialPoly.GetEdgeArray();
                                        foreach (Edge edge in edges)
                                        {
                                            BasePolygon polyA = edge.GetPolyA();
                                            BasePolygon polyB = edge.GetPolyB();
                                            if (polyA == underCursorPoly || polyB == underCursorPoly)
                                            {
                                                polys_Initial_Under = new ArrayList();
                                                polys_Initial_Under.Add(initialPoly);
                                                polys_Initial_Under.Add(underCursorPoly);
                                                break;
                                            }
                                        }
                                    }
                                }
                                else if (initialEdge != null && underCursorPoly != null)
                                {
                                    // An initial edge and a hovered polygon share a set only when
                                    // that polygon is on one side of the edge. The set then holds
                                    // only the polygon, because the edge point already lies on its
                                    // border.
                                    BasePolygon polyA = initialEdge.GetPolyA();
                                    BasePolygon polyB = initialEdge.GetPolyB();
                                    if (polyA == underCursorPoly || polyB == underCursorPoly)
                                    {
                                        polys_Initial_Under = new ArrayList();
                                        polys_Initial_Under.Add(underCursorPoly);
                                    }
                                }
                                else if (initialPoly != null && underCursorEdge != null)
                                {
                                    // The mirror case: the hovered edge must border the initial
                                    // polygon, and the set holds that polygon only.
                                    BasePolygon polyA = underCursorEdge.GetPolyA();
                                    BasePolygon polyB = underCursorEdge.GetPolyB();
                                    if (polyA == initialPoly || polyB == initialPoly)
                                    {
                                        polys_Initial_Under = new ArrayList();
                                        polys_Initial_Under.Add(initialPoly);
                                    }
                                }
                                else
                                {
                                    Vertex initialOrUnderCursorVertexX = null;
                                    Polygon initialOrUnderCursorPolyX = null;

                                    // A vertex at one end and a polygon at the other share a set
                                    // when the vertex's Contains check against the polygon's
                                    // vertex array succeeds. Both directions, initial vertex with
                                    // hovered polygon and the reverse, end up in the same pair of
                                    // locals.
                                    if (initialVertex != null && underCursorPoly != null)
                                    {
                                        initialOrUnderCursorVertexX = initialVertex;
                                        initialOrUnderCursorPolyX = underCursorPoly;
                                    }
                                    else if (initialPoly != null && underCursorVertex != null)
                                    {
                                        initialOrUnderCursorVertexX = underCursorVertex;
                                        initialOrUnderCursorPolyX = initialPoly;
                                    }

                                    if (initialOrUnderCursorVertexX != null && initialOrUnderCursorPolyX != null)
                                    {
                                        BaseVertex[] vertsX = initialOrUnderCursorPolyX.GetVertexArray();
                                        if (initialOrUnderCursorVertexX.Contains(vertsX))
                                        {
                                            polys_Initial_Under = new ArrayList();
                                            polys_Initial_Under.Add(initialOrUnderCursorPolyX);
                                        }
                                    }
                                }

                                if (polys_Initial_Under != null && polys_Initial_Under.Count > 0)
                                {
                                    // Widens the set with every polygon from the smooth groups of
                                    // each vertex of the set's polygons. This gives a cut that
                                    // leaves the small set a ring of neighbours to run through.
                                    // Example: one quad whose four corners each touch three other
                                    // polygons gains up to twelve, fewer when they share.
                                    ArrayList smoothGroupPolys = new ArrayList();

                                    foreach (Polygon polyFromPolys in polys_Initial_Under)
                                    {
                                        BaseVertex[] vertsFromPolys = polyFromPolys.GetVertexArray();
                                        foreach (Vertex vertFromPoly in vertsFromPolys)
                                        {
                                            ArrayList smoothGroupPolysFromVert = vertFromPoly.GetAllPolysFromSmoothGroups();
                                            foreach (Polygon polyFromVert in smoothGroupPolysFromVert)
                                            {
                                                if (!polys_Initial_Under.Contains(polyFromVert) && !smoothGroupPolys.Contains(polyFromVert))
                                                {
                                                    smoothGroupPolys.Add(polyFromVert);
                                                }
                                            }
                                        }
                                    }

                                    // New polygons are gathered in a separate list and appended
                                    // after the scan, because adding to polys_Initial_Under while
                                    // a foreach runs over it would throw.
                                    foreach (Polygon polyFoundFromVert in smoothGroupPolys)
                                    {
                                        polys_Initial_Under.Add(polyFoundFromVert);
                                    }
                                }
                            }
                            #endregion
                            {
                                cutPtsOtherPass = null;


                                // Pass 0 traces outward from the initial end and pass 1 from the
                                // under-cursor end. cutPtsOtherPass is the slot the end-of-pass
                                // comparison reads to choose between the two passes' results.
                                for (int reverse = 0; reverse < 2; reverse++)
                                {
                                    // Clears each polygon's cuts list and cut flag, limited to the
                                    // shortcut set when there is one, or else over every polygon
                                    // of the component. The cuts lists read after CutPolygon then
                                    // hold only what this pass produced.
                                    if (polys_Initial_Under != null)
                                    {
                                        foreach (Polygon poly in polys_Initial_Under)
                                        {
                                            comp.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts = null;
                                            comp.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cut = false;
                                        }
                                    }
                                    else
                                    {
                                        for (int i = 0; i < comp.ar_Polys.Length; i++)
                                        {
                                            comp.ar_PolygonModelingAidInfos[i].cuts = null;
                                            comp.ar_PolygonModelingAidInfos[i].cut = false;
                                        }
                                    }

                                    ArrayList polys = new ArrayList();

                                    // The seed polygons for this pass come from the element at
                                    // this pass's end: all smooth-group polygons of a vertex, the
                                    // one or two polygons beside an edge (nulls are skipped, such
                                    // as on a border), or the polygon itself.
                                    if (reverse == 0)
                                    {
                                        if (initialVertex != null)
                                        {
                                            polys = initialVertex.GetAllPolysFromSmoothGroups();
                                        }
                                        else if (initialEdge != null)
                                        {
                                            if (initialEdge.GetPolyA() != null)
                                            {
                                                polys.Add(initialEdge.GetPolyA());
                                            }
                                            if (initialEdge.GetPolyB() != null)
                                            {
                                                polys.Add(initialEdge.GetPolyB());
                                            }
                                        }
                                        else if (initialPoly != null)
                                        {
                                            polys.Add(initialPoly);
                                        }
                                    }
                                    else
                                    {
                                        if (underCursorVertex != null)
                                        {
                                            polys = underCursorVertex.GetAllPolysFromSmoothGroups();
                                        }
                                        else if (underCursorEdge != null)
                                        {
                                            if (underCursorEdge.GetPolyA() != null)
                                            {
                                                polys.Add(underCursorEdge.GetPolyA());
                                            }
                                            if (underCursorEdge.GetPolyB() != null)
                                            {
                                                polys.Add(underCursorEdge.GetPolyB());
                                            }
                                        }
                                        else if (underCursorPoly != null)
                                        {
                                            polys.Add(underCursorPoly);
                                        }
                                    }

                                    // With a shortcut set, seeds outside it are dropped. A vertex
                                    // end can bring in polygons from its smooth groups that lie
                                    // outside the set, and with no seed left the pass does
                                    // nothing.
                                    if (polys_Initial_Under != null)
                                    {
                                        ArrayList polysToRemove = new ArrayList();
                                        foreach (Polygon polyInPolys in polys)
                                        {
                                            if (!polys_Initial_Under.Contains(polyInPolys))
                                            {
                                                polysToRemove.Add(polyInPolys);
                                            }
                                        }
                                        foreach (Polygon polyToRemove in polysToRemove)
                                        {
                                            polys.Remove(polyToRemove);
                                        }
                                    }

                                    // Seeds found in excludePolys are dropped too. As above,
                                    // removals are gathered first so the list is not changed while
                                    // it is being enumerated.
                                    if (excludePolys != null)
                                    {
                                        ArrayList polysToRemove = new ArrayList();
                                        foreach (Polygon polyInPolys in polys)
                                        {
                                            if (excludePolys.Contains(polyInPolys))
                                            {
                                                polysToRemove.Add(polyInPolys);
                                            }
                                        }
                                        foreach (Polygon polyToRemove in polysToRemove)
                                        {
                                            polys.Remove(polyToRemove);
                                        }
                                    }

                                    // The first remaining seed polygon starts the cut, and the
                                    // cuts on all seeds are then scanned for a start cut. With no
                                    // seed left there is nothing to start from.
                                    Polygon poly_Initial = polys.Count > 0 ? (Polygon)polys[0] : null;

                                    if (poly_Initial != null)
                                    {
                                        try
                                        {
                                            // Up to two generations. idGen 1 is reached only when
                                            // idGen 0 ends without finished. That happens when no
                                            // start cut was found, or no rotation produced a
                                            // joined route. The second try passes true to
                                            // IntegrateCutPoints and GrowCutRouteNew.
                                            for (int idGen = 0; idGen < 2; idGen++)
                                            {
                                                bool finished = false;

                                                ArrayList cutPts_Initial = new ArrayList();

                                                // Traces the plane from vCurPt, starting in the
                                                // first seed polygon. excludedVertFlags, the
                                                // shortcut set and excludePolys are passed on to
                                                // limit it. The per-polygon cuts lists are read
                                                // right after, so CutPolygon must run after the
                                                // reset above.
                                                CutPolygon(vCurPt, vDirection_World_Cross, poly_Initial, cutPts_Initial, excludedVertFlags, polys_Initial_Under, excludePolys);
                                                Util.IntegrateCutPoints(cutPts_Initial, idGen == 1);

                                                ModelDesigner.PolygonCut cutFound = null;
                                                ModelDesigner.PolygonCut cutFound_FirstInPoly = null;

                                                // Scans the cuts on every seed polygon, not only the
                                                // first, for one that IsStartPolyCut_Initial accepts
                                                // (pass 0) or IsStartPolyCut_UnderCursor accepts
                                                // (pass 1). Only a start cut with more than one
                                                // point is taken, and the first such cut ends both
                                                // loops.
                                                foreach (Polygon polygonX in polys)
                                                {
                                                    if (comp.ar_PolygonModelingAidInfos[polygonX.polyIndexInArray].cuts != null)
                                                    {
                                                        foreach (ModelDesigner.PolygonCut cut in comp.ar_PolygonModelingAidInfos[polygonX.polyIndexInArray].cuts)
                                                        {
                                                            bool isStartCut;
                                                            if (reverse == 0)
                                                            {
                                                                isStartCut = IsStartPolyCut_Initial(cut);
                                                            }
                                                            else
                                                            {
                                                                isStartCut = IsStartPolyCut_UnderCursor(cut);
                                                            }
                                                            if (isStartCut)
                                                            {
                                                                cutFound_FirstInPoly = cut;
                                                                if (cut.cutPoints.Count > 1)
                                                                {
                                                                    cutFound = cut;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    if (cutFound != null)
                                                    {
                                                        break;
                                                    }
                                                }
                                                if (cutFound != null)
                                                {
                                                    // newPolys is filled with CutRoute objects, despite
                                                    // its name. It starts with one empty route, which
                                                    // GrowCutRouteNew fills by walking adjacent cut
                                                    // points from the start cut's first point; the rest
                                                    // of this method then reads every entry as a
                                                    // CutRoute.
                                                    ArrayList newPolys = new ArrayList();

                                                    if (cutFound.cutPoints.Count > 0)
                                                    {
                                                        ModelDesigner.CutRoute cutRoute = new ModelDesigner.CutRoute();
                                                        newPolys.Add(cutRoute);
                                                        ModelDesigner.CutPoint cutPtLast = (ModelDesigner.CutPoint)cutFound.cutPoints[cutFound.cutPoints.Count - 1];
                                                        ModelDesigner.CutPoint cutPt = (ModelDesigner.CutPoint)cutFound.cutPoints[0];
                                                        if (cutPt.adjCutPts.Count > 0)
                                                        {
                                                            ModelDesigner.CutPoint cutPtNew = (ModelDesigner.CutPoint)cutPt.adjCutPts[0];
                                                        }
                                                        ModelDesigner.CutPoint cutPtOther = null;
                                                        Util.GrowCutRouteNew(cutPt, null, true, true, cutRoute, newPolys, false, ref cutPtOther, true, idGen == 1);
                                                    }
                                                    // Each route is tried in turn as the first one in
                                                    // the searches below. The first-match searches then
                                                    // favour a different route on each try, and the loop
                                                    // stops at the first try that leaves cutPoints with
                                                    // at least two points.
                                                    int countToTest = newPolys.Count;
                                                    ArrayList polysArray = new ArrayList();

                                                    foreach (ModelDesigner.CutRoute cr in newPolys)
                                                    {
                                                        polysArray.Add(cr);
                                                    }

                                                    int start1 = 0;
                                                    int end1 = countToTest - 1;
                                                    ArrayList cutPtsExcluded = null;

                                                    for (int i = start1; i < end1 + 1; i++)
                                                    {
                                                        newPolys.Clear();
                                                        for (int j = 0; j < countToTest; j++)
                                                        {
                                                            // The order for this try is a rotation of the saved
                                                            // routes. With routes R0, R1, R2 and i = 1, the
                                                            // order is R1, R2, R0.
                                                            newPolys.Add(polysArray[(j + i) % polysArray.Count]);
                                                        }
                                                        ModelDesigner.CutRoute cutRouteTemp = null;
                                                        ArrayList deg1Nodes = new ArrayList();

                                                        ModelDesigner.CutPoint cutPt1InitialGen = null;
                                                        ModelDesigner.CutPoint cutPt1UnderCur = null;

                                                        // A closed route that holds both an initial and an
                                                        // under-cursor cut point is used as it is. It is
                                                        // split into two arcs further down.
                                                        foreach (ModelDesigner.CutRoute cutRouteX in newPolys)
                                                        {
                                                            if (cutRouteX.closed)
                                                            {
                                                                cutPt1InitialGen = FindInitialCutPoint(cutRouteX.cutPoints);
                                                                cutPt1UnderCur = FindUnderCursorCutPoint(cutRouteX.cutPoints);
                                                                if (cutPt1InitialGen != null && cutPt1UnderCur != null)
                                                                {
                                                                    cutRouteTemp = cutRouteX;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        if (cutRouteTemp == null)
                                                        {
                                                            ArrayList cutPt1InitialGenList = new ArrayList();
                                                            ArrayList cutPt1UnderCurList = new ArrayList();

                                                            ArrayList cutPt1InitialGenListOther = new ArrayList();
                                                            ArrayList cutPt1UnderCurListOther = new ArrayList();

                                                            ModelDesigner.CutRoute pickedRoute = null;


                                                            // Otherwise open routes are checked. The first one
                                                            // that holds both end points is picked. A route
                                                            // holding only the initial point is recorded with
                                                            // that point, and one holding only the under-cursor
                                                            // point goes into the Other lists, to be joined in
                                                            // pairs later.
                                                            foreach (ModelDesigner.CutRoute cutRouteXX in newPolys)
                                                            {
                                                                if (!deg1Nodes.Contains(cutRouteXX) && !cutRouteXX.closed)
                                                                {
                                                                    ModelDesigner.CutPoint cutPt1i = FindInitialCutPoint(cutRouteXX.cutPoints);
                                                                    ModelDesigner.CutPoint cutPt1u = FindUnderCursorCutPoint(cutRouteXX.cutPoints);

                                                                    if (cutPt1i != null && cutPt1u != null)
                                                                    {
                                                                        // When both ends are in one polygon, the picked
                                                                        // route is cut down to just the two end points, so
                                                                        // the cut crosses that polygon directly.
                                                                        if (initialPoly != null && initialPoly == underCursorPoly)
                                                                        {
                                                                            cutRouteXX.cutPoints.Clear();
                                                                            cutRouteXX.cutPoints.Add(cutPt1i);
                                                                            cutRouteXX.cutPoints.Add(cutPt1u);
                                                                        }

                                                                        cutPt1InitialGen = cutPt1i;
                                                                        cutPt1UnderCur = cutPt1u;

                                                                        pickedRoute = cutRouteXX;
                                                                        break;
                                                                    }
                                                                    else if (cutPt1i != null)
                                                                    {
                                                                        cutPt1InitialGenList.Add(cutRouteXX);
                                                                        cutPt1UnderCurList.Add(cutPt1i);
                                                                    }
                                                                    else if (cutPt1u != null)
                                                                    {
                                                                        cutPt1InitialGenListOther.Add(cutRouteXX);
                                                                        cutPt1UnderCurListOther.Add(cutPt1u);
                                                                    }
                                                                }
                                                            }
                                                            // Copies the stretch of the picked route from
                                                            // whichever end point comes first through the other,
                                                            // both included. With route [a, i, b, u, c] the
                                                            // result is [i, b, u]. If a single point is both
                                                            // ends, the copy is that one point.
                                                            if (pickedRoute != null)
                                                            {
                                                                cutRouteTemp = new ModelDesigner.CutRoute();
                                                                bool read = false;
                                                                foreach (ModelDesigner.CutPoint c in pickedRoute.cutPoints)
                                                                {
                                                                    if (c == cutPt1InitialGen || c == cutPt1UnderCur)
                                                                    {
                                                                        if (!read)
                                                                        {
                                                                            read = true;
                                                                        }
                                                                        else
                                                                        {
                                                                            cutRouteTemp.cutPoints.Add(c);
                                                                            break;
                                                                        }
                                                                    }
                                                                    if (read)
                                                                    {
                                                                        cutRouteTemp.cutPoints.Add(c);
                                                                    }
                                                                    if ((c == cutPt1InitialGen && c == cutPt1UnderCur))
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // No single route joins the ends, so the method
                                                                // looks for a route from the initial end and one
                                                                // from the under-cursor end that can be joined. It
                                                                // takes the first pair, in list order, that passes
                                                                // the overlap test below.
                                                                ModelDesigner.CutRoute cutRouteInitialGen = null;
                                                                ModelDesigner.CutRoute cutRouteUnderCur = null;
                                                                for (int p = 0; p < cutPt1InitialGenList.Count; p++)
                                                                {
                                                                    ModelDesigner.CutRoute cutRoute0 = (ModelDesigner.CutRoute)cutPt1InitialGenList[p];
                                                                    for (int k = 0; k < cutPt1InitialGenListOther.Count; k++)
                                                                    {
                                                                        ModelDesigner.CutRoute cutRoute1 = (ModelDesigner.CutRoute)cutPt1InitialGenListOther[k];
                                                                        int count = 0;
                                                                        bool diff = true;
                                                                        // Walks both routes from index 1 at the same index.
                                                                        // The pair is rejected only when both routes hold
                                                                        // the same point at some index before route0 reaches
                                                                        // its initial point and route1 reaches its
                                                                        // under-cursor point. Running out of points on
                                                                        // either route keeps the pair.
                                                                        while (true)
                                                                        {
                                                                            count++;
                                                                            if (count > cutRoute0.cutPoints.Count - 1 || count > cutRoute1.cutPoints.Count - 1)
                                                                            {
                                                                                break;
                                                                            }
                                                                            else
                                                                            {
                                                                                if (cutRoute0.cutPoints[count] == cutPt1UnderCurList[p])
                                                                                {
                                                                                    break;
                                                                                }
                                                                                if (cutRoute1.cutPoints[count] != cutPt1UnderCurListOther[k])
                                                                                {
                                                                                    if (cutRoute0.cutPoints[count] != cutRoute1.cutPoints[count])
                                                                                    {
                                                                                        continue;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        diff = false;
                                                                                    }                                                                                   
                                                                                }
                                                                                break;
                                                                            }
                                                                        }

                                                                        if (diff)
                                                                        {
                                                                            cutRouteInitialGen = cutRoute0;
                                                                            cutRouteUnderCur = cutRoute1;
                                                                            cutPt1InitialGen = (ModelDesigner.CutPoint)cutPt1UnderCurList[p];
                                                                            cutPt1UnderCur = (ModelDesigner.CutPoint)cutPt1UnderCurListOther[k];
                                                                            break;
                                                                        }
                                                                    }
                                                                    if (cutRouteInitialGen != null)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                                if (cutRouteInitialGen != null)
                                                                {
                                                                    // Joins the pair: route0 is walked backwards from
                                                                    // its initial point to its first point, then route1
                                                                    // is walked forwards up to its under-cursor point,
                                                                    // skipping points equal to route0's first. Example:
                                                                    // [s, a, i] and [s, b, u] give [i, a, s, b, u].
                                                                    cutRouteTemp = new ModelDesigner.CutRoute();
                                                                    bool read = false;
                                                                    for (int j = cutRouteInitialGen.cutPoints.Count - 1; j > -1; j--)
                                                                    {
                                                                        if (cutRouteInitialGen.cutPoints[j] == cutPt1InitialGen)
                                                                        {
                                                                            read = true;
                                                                        }
                                                                        if (read)
                                                                        {
                                                                            cutRouteTemp.cutPoints.Add(cutRouteInitialGen.cutPoints[j]);
                                                                        }
                                                                    }
                                                                    for (int j = 0; j < cutRouteUnderCur.cutPoints.Count; j++)
                                                                    {
                                                                        if (cutRouteUnderCur.cutPoints[j] != cutRouteInitialGen.cutPoints[0])
                                                                        {
                                                                            cutRouteTemp.cutPoints.Add(cutRouteUnderCur.cutPoints[j]);
                                                                        }
                                                                        if (cutRouteUnderCur.cutPoints[j] == cutPt1UnderCur)
                                                                        {
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        if (cutRouteTemp != null)
                                                        {
                                                            ModelDesigner.CutRoute cutRouteToUseNext = null;


                                                            // A closed route is split at the two end points into
                                                            // two arcs, with indices going around twice.
                                                            // Example: with [a, i, b, u, c], Part1 = [i, b, u]
                                                            // and Part2 = [u, c, a, i]. When one point is both
                                                            // ends, each part is just that point.
                                                            if (cutRouteTemp.closed)
                                                            {
                                                                ModelDesigner.CutRoute cutRouteNew_Part1 = new ModelDesigner.CutRoute();
                                                                ModelDesigner.CutRoute cutRouteNew_Part2 = new ModelDesigner.CutRoute();

                                                                bool studyFlag = false;
                                                                bool studyFlagDone = false;

                                                                for (int k = 0; k < cutRouteTemp.cutPoints.Count * 2; k++)
                                                                {
                                                                    ModelDesigner.CutPoint cutPtToStudy = (ModelDesigner.CutPoint)cutRouteTemp.cutPoints[k % cutRouteTemp.cutPoints.Count];
                                                                    if (studyFlag && !studyFlagDone)
                                                                    {
                                                                        cutRouteNew_Part1.cutPoints.Add(cutPtToStudy);
                                                                    }
                                                                    else if (studyFlagDone)
                                                                    {
                                                                        cutRouteNew_Part2.cutPoints.Add(cutPtToStudy);
                                                                    }
                                                                    if (cutPtToStudy == cutPt1InitialGen && cutPtToStudy == cutPt1UnderCur)
                                                                    {
                                                                        cutRouteNew_Part1.cutPoints.Clear();
                                                                        cutRouteNew_Part1.cutPoints.Add(cutPtToStudy);

                                                                        cutRouteNew_Part2.cutPoints.Clear();
                                                                        cutRouteNew_Part2.cutPoints.Add(cutPtToStudy);

                                                                        break;
                                                                    }
                                                                    else if (cutPtToStudy == cutPt1InitialGen || cutPtToStudy == cutPt1UnderCur)
                                                                    {
                                                                        if (!studyFlag)
                                                                        {
                                                                            studyFlag = true;
                                                                            cutRouteNew_Part1.cutPoints.Add(cutPtToStudy);
                                                                        }
                                                                        else
                                                                        {
                                                                            if (studyFlagDone)
                                                                            {
                                                                                break;
                                                                            }
                                                                            else
                                                                            {
                                                                                studyFlagDone = true;
                                                                                cutRouteNew_Part2.cutPoints.Add(cutPtToStudy);
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                finished = false;

                                                                // With excluded polygons, each arc is checked step
                                                                // by step. A step between two vertex points that
                                                                // runs along an edge with an excluded polygon on
                                                                // either side marks the arc as not clear. Steps
                                                                // involving edge or polygon points are not checked,
                                                                // and the arc is not wrapped from its last point
                                                                // back to its first.
                                                                if (excludePolys != null)
                                                                {
                                                                    bool part1VertedExcluded = false;
                                                                    bool part2VertedExcluded = false;

                                                                    for (int j = 0; j < 2; j++)
                                                                    {
                                                                        ModelDesigner.CutRoute curRoute = j == 0 ? cutRouteNew_Part1 : cutRouteNew_Part2;

                                                                        bool curVertedExcluded = true;
                                                                        for (int k = 0; k < curRoute.cutPoints.Count - 1; k++)
                                                                        {
                                                                            ModelDesigner.CutPoint cutPtA = (ModelDesigner.CutPoint)curRoute.cutPoints[k];
                                                                            ModelDesigner.CutPoint cutPtB = (ModelDesigner.CutPoint)curRoute.cutPoints[(k + 1) % curRoute.cutPoints.Count];

                                                                            if (cutPtA.vertex != null && cutPtB.vertex != null)
                                                                            {
                                                                                BaseEdge[] edgesA = cutPtA.vertex.GetEdgeArray();
                                                                                foreach (Edge edgeA in edgesA)
                                                                                {
                                                                                    if (edgeA.GetVertA() == cutPtB.vertex || edgeA.GetVertB() == cutPtB.vertex)
                                                                                    {
                                                                                        if (!excludePolys.Contains(edgeA.GetPolyA()) && !excludePolys.Contains(edgeA.GetPolyB()))
                                                                                        {
                                                                                            break;
                                                                                        }
                                                                                        curVertedExcluded = false;
                                                                                        break;
                                                                                    }
                                                                                }
                                                                            }
                                                                            if (!curVertedExcluded)
                                                                            {
                                                                                break;
                                                                            }
                                                                        }

                                                                        if (j == 0)
                                                                        {
                                                                            part1VertedExcluded = curVertedExcluded;
                                                                        }
                                                                        else
                                                                        {
                                                                            part2VertedExcluded = curVertedExcluded;
                                                                        }
                                                                    }

                                                                    // When exactly one arc is clear, that arc is used
                                                                    // and the pass counts as finished. The
                                                                    // non-short-circuit & gives the same result as &&
                                                                    // here, since both sides are plain bools.
                                                                    if (part1VertedExcluded & !part2VertedExcluded)
                                                                    {
                                                                        finished = true;
                                                                        cutRouteToUseNext = cutRouteNew_Part1;
                                                                    }
                                                                    else if (!part1VertedExcluded & part2VertedExcluded)
                                                                    {
                                                                        finished = true;
                                                                        cutRouteToUseNext = cutRouteNew_Part2;
                                                                    }
                                                                }

                                                                // Otherwise the shorter arc by polyline length
                                                                // becomes cutPoints directly, and a tie goes to
                                                                // Part2. Example: lengths 3.0 and 4.4 pick Part1.
                                                                // cutRouteToUseNext stays null on this path, so the
                                                                // orientation step below is skipped for it.
                                                                if (!finished)
                                                                {
                                                                    float[] lengths = new float[2];
                                                                    for (int j = 0; j < 2; j++)
                                                                    {
                                                                        ArrayList curCutPts = j == 0 ? cutRouteNew_Part1.cutPoints : cutRouteNew_Part2.cutPoints;
                                                                        for (int k = 0; k < curCutPts.Count - 1; k++)
                                                                        {
                                                                            ModelDesigner.CutPoint cutPt1 = (ModelDesigner.CutPoint)curCutPts[k];
                                                                            ModelDesigner.CutPoint cutPt2 = (ModelDesigner.CutPoint)curCutPts[k + 1];
                                                                            Vector3 vec1 = CutPoint.GetPosition(cutPt1);
                                                                            Vector3 vec2 = CutPoint.GetPosition(cutPt2);
                                                                            lengths[j] += ((vec1 - vec2).Length());
                                                                        }
                                                                    }
                                                                    if (lengths[0] < lengths[1])
                                                                    {
                                                                        cutPoints = cutRouteNew_Part1.cutPoints;
                                                                    }
                                                                    else
                                                                    {
                                                                        cutPoints = cutRouteNew_Part2.cutPoints;
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A route that is not closed already runs from one
                                                                // end to the other and is used as it is.
                                                                cutRouteToUseNext = cutRouteTemp;
                                                            }

                                                            int cutCount1 = 0;
                                                            if (cutRouteToUseNext != null)
                                                            {
                                                                cutCount1 = cutRouteToUseNext.cutPoints.Count;
                                                            }

                                                            // With two or more points, the route's end points
                                                            // are compared with the initial element to decide
                                                            // whether the list must be reversed so that it
                                                            // starts at the initial end.
                                                            if (cutRouteToUseNext != null && cutRouteToUseNext.cutPoints.Count > 1)
                                                            {
                                                                ModelDesigner.CutPoint cutPt1InitialNorm = (ModelDesigner.CutPoint)cutRouteToUseNext.cutPoints[0];
                                                                ModelDesigner.CutPoint cutPt1UnderCurNorm = (ModelDesigner.CutPoint)cutRouteToUseNext.cutPoints[1];
                                                                ModelDesigner.CutPoint cutPt1Last = (ModelDesigner.CutPoint)cutRouteToUseNext.cutPoints[cutRouteToUseNext.cutPoints.Count - 1];
                                                                ModelDesigner.CutPoint cutPt1SecondToLast = (ModelDesigner.CutPoint)cutRouteToUseNext.cutPoints[cutRouteToUseNext.cutPoints.Count - 2];


                                                                bool reversed1 = false;

                                                                // Where an end is a polygon point,
                                                                // SetPolygonCutPtExtraCutVertices fills
                                                                // ExtraCutVertexC/D for the initial polygon and
                                                                // ExtraCutVertexA/B for the hovered polygon, using
                                                                // the end point and its neighbour. Finding the
                                                                // hovered polygon first, or the initial polygon
                                                                // last, marks the route as reversed. The
                                                                // under-cursor test runs second and can override the
                                                                // initial one.
                                                                if (initialPoly != null || underCursorPoly != null)
                                                                {
                                                                    if (initialPoly != null)
                                                                    {
                                                                        if (cutPt1InitialNorm.poly == initialPoly)
                                                                        {
                                                                            SetPolygonCutPtExtraCutVertices(cutPt1InitialNorm, cutPt1UnderCurNorm, out ExtraCutVertexC, out ExtraCutVertexD);
                                                                        }
                                                                        else if (cutPt1Last.poly == initialPoly)
                                                                        {
                                                                            reversed1 = true;
                                                                            SetPolygonCutPtExtraCutVertices(cutPt1Last, cutPt1SecondToLast, out ExtraCutVertexC, out ExtraCutVertexD);
                                                                        }
                                                                    }
                                                                    if (underCursorPoly != null)
                                                                    {
                                                                        if (cutPt1InitialNorm.poly == underCursorPoly)
                                                                        {
                                                                            reversed1 = true;
                                                                            SetPolygonCutPtExtraCutVertices(cutPt1InitialNorm, cutPt1UnderCurNorm, out ExtraCutVertexA, out ExtraCutVertexB);
                                                                        }
                                                                        else if (cutPt1Last.poly == underCursorPoly)
                                                                        {
                                                                            SetPolygonCutPtExtraCutVertices(cutPt1Last, cutPt1SecondToLast, out ExtraCutVertexA, out ExtraCutVertexB);
                                                                        }
                                                                    }
                                                                }
                                                                else if (initialVertex != null)
                                                                {
                                                                    if (cutPt1InitialNorm.vertex != initialVertex)
                                                                    {
                                                                        reversed1 = true;
                                                                    }
                                                                }
                                                                else if (initialEdge != null)
                                                                {

                                                                    if (cutPt1InitialNorm.edge != initialEdge && (cutPt1InitialNorm.vertex != initialEdge.GetVertA()
                                                                        && cutPt1InitialNorm.vertex != initialEdge.GetVertB()))
                                                                    {
                                                                        reversed1 = true;
                                                                    }
                                                                }

                                                                // currentCutPointsOrderReversed records whether the
                                                                // reversal below was applied. Without reversal,
                                                                // cutPoints is the route's own list, not a copy.
                                                                currentCutPointsOrderReversed = reversed1;

                                                                if (reversed1)
                                                                {
                                                                    cutPoints = new ArrayList();
                                                                    for (int m = cutRouteToUseNext.cutPoints.Count - 1; m > -1; m--)
                                                                    {
                                                                        cutPoints.Add(cutRouteToUseNext.cutPoints[m]);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    cutPoints = cutRouteToUseNext.cutPoints;
                                                                }
                                                            }
                                                            else if (cutRouteToUseNext != null && cutRouteToUseNext.cutPoints.Count == 1)
                                                            {
                                                                cutPoints = cutRouteToUseNext.cutPoints;
                                                            }

                                                            // Any joined route marks this generation as
                                                            // finished, so idGen 1 is skipped even if later
                                                            // checks empty cutPoints.
                                                            finished = true;
                                                        }



                                                        // Makes sure the end nearer the initialCutPt
                                                        // position comes first. Example: first point 5.0
                                                        // away and last point 0.5 away means the list is
                                                        // reversed into a new list.
                                                        if (cutPoints != null && cutPoints.Count > 1)
                                                        {
                                                            Vector3 vec0 = CutPoint.GetPosition(initialCutPt);
                                                            Vector3 vec1 = CutPoint.GetPosition((ModelDesigner.CutPoint)cutPoints[0]);
                                                            Vector3 vec2 = CutPoint.GetPosition((ModelDesigner.CutPoint)cutPoints[cutPoints.Count - 1]);
                                                            float length1 = (vec1 - vec0).Length();
                                                            float length2 = (vec2 - vec0).Length();
                                                            if (length2 < length1)
                                                            {
                                                                ArrayList cutPts = new ArrayList();
                                                                for (int m = cutPoints.Count - 1; m > -1; m--)
                                                                {
                                                                    cutPts.Add(cutPoints[m]);
                                                                }
                                                                cutPoints = cutPts;
                                                            }
                                                        }

                                                        if (cutPoints != null)
                                                        {
                                                            if (cutPoints.Count > 0)
                                                            {
                                                                // When an end was picked on an edge, the exact edge
                                                                // position is added wherever the traced cut stops at
                                                                // a vertex of that edge. Otherwise the cut would
                                                                // begin or end at the vertex instead of at the
                                                                // picked spot.
                                                                if (initialEdge != null || underCursorEdge != null)
                                                                {
                                                                    // A single vertex point that is an end of the
                                                                    // initial edge gets the initial edge point in front
                                                                    // of it. If it is an end of the hovered edge, the
                                                                    // hovered edge point is appended after it.
                                                                    if (cutPoints.Count == 1)
                                                                    {
                                                                        ModelDesigner.CutPoint cutPtAdd = (ModelDesigner.CutPoint)cutPoints[0];
                                                                        if (cutPtAdd.vertex != null)
                                                                        {
                                                                            if (initialEdge != null)
                                                                            {
                                                                                if (cutPtAdd.vertex == initialEdge.GetVertA() || cutPtAdd.vertex == initialEdge.GetVertB())
                                                                                {
                                                                                    ModelDesigner.CutPoint cutPt_Initial = new CutPoint();
                                                                                    cutPt_Initial.edge = initialEdge;
                                                                                    cutPt_Initial.edgePosition = initialEdgePos;
                                                                                    cutPoints.Insert(0, cutPt_Initial);
                                                                                }
                                                                            }

                                                                            if (underCursorEdge != null)
                                                                            {
                                                                                if (cutPtAdd.vertex == underCursorEdge.GetVertA() || cutPtAdd.vertex == underCursorEdge.GetVertB())
                                                                                {
                                                                                    ModelDesigner.CutPoint cutPt_Underneath = new CutPoint();
                                                                                    cutPt_Underneath.edge = underCursorEdge;
                                                                                    cutPt_Underneath.edgePosition = underCursorEdgePos;
                                                                                    cutPoints.Add(cutPt_Underneath);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // For each edge that no point already lies on, the
                                                                        // front end is tried and then the back. The edge
                                                                        // point is added next to the first end vertex that
                                                                        // belongs to the edge, and then the loop stops for
                                                                        // that edge.
                                                                        for (int m = 0; m < 2; m++)
                                                                        {

                                                                            Edge edgeToAdd = m == 0 ? initialEdge : underCursorEdge;

                                                                            foreach (ModelDesigner.CutPoint cutPtExisting in cutPoints)
                                                                            {
                                                                                if (cutPtExisting.edge == edgeToAdd)
                                                                                {
                                                                                    edgeToAdd = null;
                                                                                    break;
                                                                                }
                                                                            }

                                                                            if (edgeToAdd != null)
                                                                            {
                                                                                for (int n = 0; n < 2; n++)
                                                                                {
                                                                                    // With exactly two points, the initial edge (m = 0)
                                                                                    // may attach only at the front (n = 0) and the
                                                                                    // hovered edge only at the back. With any other
                                                                                    // count, both ends are tried.
                                                                                    if (cutPoints.Count != 2 || m == n)
                                                                                    {
                                                                                        ModelDesigner.CutPoint cutPtAdd = (ModelDesigner.CutPoint)cutPoints[n == 0 ? 0 : cutPoints.Count - 1];
                                                                                        if (cutPtAdd.vertex != null)
                                                                                        {

                                                                                            if (cutPtAdd.vertex == edgeToAdd.GetVertA() || cutPtAdd.vertex == edgeToAdd.GetVertB())
                                                                                            {
                                                                                                // When the neighbour of the end vertex is also on
                                                                                                // that edge, the cut runs along the edge itself. The
                                                                                                // edge point is placed between the two vertices, at
                                                                                                // index 1 or Count − 1, instead of outside them.
                                                                                                bool isInMiddle = false;

                                                                                                if (cutPoints.Count > 1)
                                                                                                {
                                                                                                    ModelDesigner.CutPoint cutPtMid = (ModelDesigner.CutPoint)cutPoints[n == 0 ? 1 : cutPoints.Count - 2];
                                                                                                    if (cutPtMid.vertex != null)
                                                                                                    {
                                                                                                        if (cutPtMid.vertex == edgeToAdd.GetVertA() || cutPtMid.vertex == edgeToAdd.GetVertB())
                                                                                                        {
                                                                                                            isInMiddle = true;
                                                                                                        }
                                                                                                    }
                                                                                                }

                                                                                                ModelDesigner.CutPoint cutPt = new CutPoint();
                                                                                                cutPt.edge = edgeToAdd;
                                                                                                cutPt.edgePosition = m == 0 ? initialEdgePos : underCursorEdgePos;
                                                                                                if (isInMiddle)
                                                                                                {
                                                                                                    if (n == 0)
                                                                                                    {
                                                                                                        cutPoints.Insert(1, cutPt);
                                                                                                        break;
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        cutPoints.Insert(cutPoints.Count - 1, cutPt);
                                                                                                        break;
                                                                                                    }
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    if (n == 0)
                                                                                                    {
                                                                                                        cutPoints.Insert(0, cutPt);
                                                                                                        break;
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        cutPoints.Add(cutPt);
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
                                                                }
                                                            }

                                                            // Drops an end vertex when its neighbour is the cut
                                                            // point on an edge that the vertex belongs to.
                                                            // Example: [V, E(0.3), …] on an edge of V becomes
                                                            // [E(0.3), …]. Each index is worked out again after
                                                            // a removal.
                                                            if (cutPoints.Count > 1)
                                                            {

                                                                for (int m = 0; m < 2; m++)
                                                                {
                                                                    Edge edgeTocheck = m == 0 ? initialEdge : underCursorEdge;
                                                                    if (edgeTocheck != null)
                                                                    {
                                                                        for (int n = 0; n < 2; n++)
                                                                        {
                                                                            ModelDesigner.CutPoint cutPtCheck = (ModelDesigner.CutPoint)cutPoints[n == 0 ? 0 : cutPoints.Count - 1];
                                                                            if (cutPtCheck.vertex != null && cutPoints.Count > 1)
                                                                            {
                                                                                if (((ModelDesigner.CutPoint)cutPoints[n == 0 ? 1 : cutPoints.Count - 2]).edge == edgeTocheck)
                                                                                {
                                                                                    if (cutPtCheck.vertex == edgeTocheck.GetVertA() || cutPtCheck.vertex == edgeTocheck.GetVertB())
                                                                                    {
                                                                                        if (n == 0)
                                                                                        {
                                                                                            cutPoints.RemoveAt(0);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            cutPoints.RemoveAt(cutPoints.Count - 1);
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            // Fewer than two points is not a usable cut, so the
                                                            // list is cleared and set to null.
                                                            if (cutPoints.Count < 2)
                                                            {
                                                                cutPoints.Clear();
                                                                cutPoints = null;
                                                            }
                                                        }

                                                        // When FindInitialCutPoint finds a point in the list
                                                        // that is not first, the list is reversed so that
                                                        // the initial end leads. This applies only when an
                                                        // under-cursor point was also found in this
                                                        // rotation.
                                                        if (cutPoints != null && cutPoints.Count > 1)
                                                        {
                                                            ModelDesigner.CutPoint cpInitial = FindInitialCutPoint(cutPoints);
                                                            if (cpInitial != null && cutPt1UnderCur != null)
                                                            {
                                                                if (cpInitial != cutPoints[0])
                                                                {
                                                                    ArrayList rev = new ArrayList();
                                                                    for (int m = cutPoints.Count - 1; m > -1; m--)
                                                                    {
                                                                        rev.Add(cutPoints[m]);
                                                                    }
                                                                    cutPoints = rev;
                                                                }
                                                            }
                                                        }

                                                        // Checks every step, including the closing step from
                                                        // the last point back to the first, for a move along
                                                        // an edge next to an excluded polygon. Only steps
                                                        // between two vertex points are tested, as in the
                                                        // arc check above.
                                                        if (excludePolys != null && cutPoints != null && cutPoints.Count > 1)
                                                        {
                                                            bool noExcludePolys = true;

                                                            for (int k = 0; k < cutPoints.Count; k++)
                                                            {
                                                                ModelDesigner.CutPoint cutPtA = (ModelDesigner.CutPoint)cutPoints[k];
                                                                ModelDesigner.CutPoint cutPtB = (ModelDesigner.CutPoint)cutPoints[(k + 1) % cutPoints.Count];

                                                                if (cutPtA.vertex != null && cutPtB.vertex != null)
                                                                {
                                                                    BaseEdge[] edgesA = cutPtA.vertex.GetEdgeArray();
                                                                    foreach (Edge edgeA in edgesA)
                                                                    {
                                                                        if (edgeA.GetVertA() == cutPtB.vertex || edgeA.GetVertB() == cutPtB.vertex)
                                                                        {
                                                                            if (!excludePolys.Contains(edgeA.GetPolyA()) && !excludePolys.Contains(edgeA.GetPolyB()))
                                                                            {
                                                                                break;
                                                                            }
                                                                            noExcludePolys = false;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                                if (!noExcludePolys)
                                                                {
                                                                    break;
                                                                }
                                                            }
                                                            // A cut that touches excluded polygons is set aside
                                                            // and replaced by an empty list. The rotation loop
                                                            // then goes on and tries the next route ordering.
                                                            if (!noExcludePolys)
                                                            {
                                                                cutPtsExcluded = cutPoints;
                                                                cutPoints = new ArrayList();
                                                            }
                                                        }

                                                        // If the last rotation is reached with a cut set
                                                        // aside, that cut is returned anyway, since no other
                                                        // ordering produced a better one. cutPtsExcluded
                                                        // holds the most recent one set aside.
                                                        if (i == end1 && cutPtsExcluded != null)
                                                        {
                                                            cutPoints = cutPtsExcluded;
                                                        }

                                                        // When the side process thread is cancelled, the
                                                        // exception thrown here is caught by the catch
                                                        // below, which clears the result and reports the
                                                        // operation as failed.
                                                        if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                                        {
                                                            throw new System.Exception();
                                                        }

                                                        // A usable cut ends the rotation loop. Empty or null
                                                        // results go on to the next ordering.
                                                        if (cutPoints != null && cutPoints.Count > 1)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }

                                                // The component's route and cut data are cleared
                                                // after each generation, whether or not it finished.
                                                // A finished generation ends the idGen loop.
                                                Component.ClearRouteCutInfo(comp);
                                                if (finished)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Any failure during tracing, including cancellation,
                                            // shows the exception text only in debugging mode,
                                            // sets strOperationError, and leaves cutPoints null.
                                            if (graphicWindow.Debuging)
                                            {
                                                MessageBox.Show(ex.ToString());
                                            }
                                            modelDesigner.graphicWindow.strOperationError = "Operation failed";
                                            Component.ClearRouteCutInfo(comp);
                                            if (cutPoints != null)
                                            {
                                                cutPoints.Clear();
                                                cutPoints = null;
                                            }
                                        }
                                    }

                                    // Pass 0 leaves the loop here, so the seeds and start-cut test
                                    // from the initial end decide the result returned.
                                    if (reverse == 0)
                                    {
                                        break;
                                    }
                                    else if (cutPoints != null && cutPoints.Count > 1)
                                    {
                                        if (cutPtsOtherPass != null && cutPtsOtherPass.Count > 1)
                                        {
                                            float[] lengths = new float[2];
                                            for (int j = 0; j < 2; j++)
                                            {
                                                ArrayList curCutPts = j == 0 ? cutPtsOtherPass : cutPoints;
                                                for (int k = 0; k < curCutPts.Count - 1; k++)
                                                {
                                                    ModelDesigner.CutPoint cutPt1 = (ModelDesigner.CutPoint)curCutPts[k];
                                                    ModelDesigner.CutPoint cutPt2 = (ModelDesigner.CutPoint)curCutPts[k + 1];
                                                    Vector3 vec1 = CutPoint.GetPosition(cutPt1);
                                                    Vector3 vec2 = CutPoint.GetPosition(cutPt2);
                                                    lengths[j] += ((vec1 - vec2).Length());
                                                }
                                            }
                                            if (lengths[0] < lengths[1])
                                            {
                                                cutPoints = cutPtsOtherPass;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        cutPoints = cutPtsOtherPass;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Route and cut data are cleared once more on the normal way out, after every trial.
            Component.ClearRouteCutInfo(comp);
        }
    }
}
