/*
 * Builds and links the cut points that a boolean operation between two mesh components records
 * where an edge of one meets a face of the other. Each FaceCutPoint sits at a vertex, at a
 * position along an edge, or at a point inside a face, and is paired through cutPtOnBooleanObject
 * with the matching point on the other component. The edge-against-face test creates such a pair,
 * filters it by the wanted vertex, edge, internal-edge or face kind, rejects it if it clashes with
 * a point already stored on the edge, and then stores each side's point on the other side's edges.
 * The adjacency pass then walks a block unit's edges and links each cut point to the others that
 * share a face with it on either component. It then drops links that cross invalid faces, and it
 * reads the edge lists filled by the storing step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        #region Methods
        /// <summary>
        /// Adds cutPoint through AddCutPointToEdges unless one of three conflict checks reports a
        /// clash with a point already in edge.cutPoints. The check is chosen by whether cutPoint
        /// sits at a vertex, on an edge or in a face. The flag is overwritten for each stored
        /// point, but the loop stops at the first true, so any single clash blocks the add. An
        /// empty cutPoints list always leads to the add.
        /// </summary>
        private static void AddCutPointIntoEdgeCutPointsCaseFaceInvalid_NotUsed(FaceEdge edge, ModelDesigner.FaceCutPoint cutPoint)
        {
            bool repeat_Or_AtEdge = false;
            foreach (ModelDesigner.FaceCutPoint item in edge.cutPoints)
            {
                // The vertex test comes first, so a point with both vertex and edge set is checked
                // as a vertex point; the final branch covers points with neither, meaning face
                // points.
                if (cutPoint.vertex != null)
                {
                    repeat_Or_AtEdge = CheckOnFaceCutPointConflictionOnVertexNotNullCaseFaceInvalid(cutPoint, item);
                }
                else if (cutPoint.edge != null)
                {
                    repeat_Or_AtEdge = CheckOnFaceCutPointConflictionOnEdgeNotNullCaseFaceInvalid(cutPoint, item);
                }
                else
                {
                    repeat_Or_AtEdge = CheckOnFaceCutPointConflictionOnFaceNotNullCaseFaceInvalid(cutPoint, item);
                }

                if (repeat_Or_AtEdge)
                    break;
            }

            if (!repeat_Or_AtEdge)
            {
                AddCutPointToEdges(cutPoint);
            }
        }
        /// <summary>
        /// Intersects edge e of one component with the triangle targetFace of the other and, on a
        /// hit, builds a linked pair of cut points. The target-side point of the pair is handed to
        /// AddCutPointIntoEdgeCutPointsCaseEdgeNotInFacePlane. The edge side becomes a vertex point
        /// when an endpoint has generalFlag set, with vertA checked before vertB; otherwise it
        /// becomes an edge point if the hit lies strictly inside the edge. A hit exactly at 0 or 1
        /// with neither flag set makes no pair.
        /// </summary>
        private static void FindEdgeCutOnSingleFaceCaseEdgeNotInFacePlane_NotUsed(FaceEdge e, Face targetFace, BooleanBlockUnit targetFaceBlu, ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget)
        {
            // The snap tolerance comes from e's own component and is used both as the allowed
            // overshoot of the ray and, negated, as dissolveFaceIfDis.
            float eSnapRange = booleanSnapRange((Component)e.vertA.component);
            // Only the first three vertices of targetFace are used, so the face is treated as the
            // triangle they span, while targetFace.poly is passed alongside for the polygon test.
            Vertex targetVert1 = targetFace.vertices[0];
            Vertex targetVert2 = targetFace.vertices[1];
            Vertex targetVert3 = targetFace.vertices[2];

            // Both endpoints are moved into world space with their own component's combined frame
            // matrix, so evRay spans exactly from vertA to vertB and ray parameters 0 and 1 are
            // the two endpoints.
            Vector3 evPos1 = Vector3.TransformCoordinate(e.vertA.component.ar_VertexGeometryInfos[e.vertA.vertexIndexInArray].vPos_XXX, e.vertA.component.frame.CombinedTransformationMatrix);
            Vector3 evRay = Vector3.TransformCoordinate(e.vertB.component.ar_VertexGeometryInfos[e.vertB.vertexIndexInArray].vPos_XXX, e.vertB.component.frame.CombinedTransformationMatrix) - evPos1;
            float dissolveFaceIfDis = -eSnapRange;

            // rayU starts at 1 plus the snap range so a hit slightly beyond vertB is still
            // accepted; it is passed by ref, so the call may change it.
            float rayU = 1.0f + eSnapRange;
            float edgePosition;
            Vector3 facePoint;
            int hitEdgeIndex;
            int hitVertexIndex;
            int hitFaceEdgeIndex;
            float targetEdgePosition;
            float facePointTxU;
            float facePointTxV;
            // On a hit the call fills the out values; the code below treats a hit index of -1 as
            // no hit on that target vertex or face edge, and tests the vertex index before the
            // face-edge index.
            if (GetProjectLineCrossTriangleFacePositionInPolygon_BooleanOperation(LanlaNor.My3DUtil.GetSnapRange(e.vertA.component.boundingRadius), targetVert1, targetVert2, targetVert3, evPos1, evRay, targetFace.poly, eSnapRange, dissolveFaceIfDis, ref rayU, false, out edgePosition, out facePoint, out hitVertexIndex, out hitEdgeIndex, out hitFaceEdgeIndex, out targetEdgePosition, out facePointTxU, out facePointTxV))
            {
                // Stays null when the hit is at an unflagged endpoint, in which case nothing is
                // built or stored for this hit.
                ModelDesigner.FaceCutPoint cutPoint = null;
                if (e.vertA.generalFlag)
                {
                    cutPoint = new ModelDesigner.FaceCutPoint(e, targetFace);
                    cutPoint.vertex = e.vertA;
                }
                else if (e.vertB.generalFlag)
                {
                    cutPoint = new ModelDesigner.FaceCutPoint(e, targetFace);
                    cutPoint.vertex = e.vertB;
                }
                else if (edgePosition > 0.0f && edgePosition < 1.0f)
                {
                    cutPoint = new ModelDesigner.FaceCutPoint(e, targetFace);
                    cutPoint.edge = e;
                    cutPoint.edgePosition = edgePosition;
                }

                if (cutPoint != null)
                {
                    // The partner on targetFace is chosen from the hit indices in priority order:
                    // a vertex hit, then a face-edge hit, else an interior face point.
                    ModelDesigner.FaceCutPoint cutPointOnBooleanObjectB = new ModelDesigner.FaceCutPoint(e, targetFace);
                    if (hitVertexIndex != -1)
                    {
                        // hitVertexIndex indexes the polygon's vertex array from GetVertexArray,
                        // not targetFace.vertices.
                        LanlaNor.BaseVertex[] arrayVertex = LanlaNor.BasePolygon.GetVertexArray(targetFace.poly);
                        cutPointOnBooleanObjectB.vertex = (Vertex)arrayVertex[hitVertexIndex];
                    }
                    else if (hitFaceEdgeIndex != -1)
                    {
                        FaceEdge edge = (FaceEdge)targetFace.faceEdges[hitFaceEdgeIndex];
                        // The returned position is re-expressed from the stored edge's own vertA.
                        // For example, if face edge 0 starts at targetVert2, a position of 0.3
                        // becomes 0.7.
                        if (hitFaceEdgeIndex == 0)
                        {
                            if (edge.vertA == targetVert2)
                            {
                                targetEdgePosition = 1.0f - targetEdgePosition;
                            }
                        }
                        else if (hitFaceEdgeIndex == 1)
                        {
                            // Face edge 1 gets the same flip when the stored edge starts at
                            // targetVert3.
                            if (edge.vertA == targetVert3)
                            {
                                targetEdgePosition = 1.0f - targetEdgePosition;
                            }
                        }
                        else if (hitFaceEdgeIndex == 2)
                        {
                            // This is the same flip for the third triangle edge, whose far vertex
                            // is targetVert1.
                            if (edge.vertA == targetVert1)
                            {
                                targetEdgePosition = 1.0f - targetEdgePosition;
                            }
                        }

                        // Edge points on the target side keep the FaceEdge itself, so later
                        // conflict and adjacency checks can compare edges by reference and reach
                        // faceA and faceB.
                        cutPointOnBooleanObjectB.edge = edge;
                        cutPointOnBooleanObjectB.edgePosition = targetEdgePosition;
                    }
                    else
                    {
                        // A point strictly inside the face is stored in the target component's
                        // local space, through the inverse of its combined frame matrix, together
                        // with the facePointTxU and facePointTxV values from the call.
                        cutPointOnBooleanObjectB.face = targetFace;
                        cutPointOnBooleanObjectB.facePoint = Vector3.TransformCoordinate(facePoint, Matrix.Invert(targetFaceBlu.component.frame.CombinedTransformationMatrix));
                        cutPointOnBooleanObjectB.facePointTxU = facePointTxU;
                        cutPointOnBooleanObjectB.facePointTxV = facePointTxV;
                    }

                    // The two points reference each other. Later steps follow cutPtOnBooleanObject
                    // in both directions, so both links must be set before anything is stored.
                    cutPointOnBooleanObjectB.cutPtOnBooleanObject = cutPoint;
                    cutPoint.cutPtOnBooleanObject = cutPointOnBooleanObjectB;

                    // The check receives the target-side point, so objectBCutPtTarget is tested
                    // against its partner on e and objectACutPtTarget against the target-side
                    // point itself.
                    if (CutPointMatchesPriority(cutPointOnBooleanObjectB, objectBCutPtTarget, objectACutPtTarget))
                    {
                        // The target-side point is the one passed on, so the conflict test
                        // compares it with the target-side points already held in e.cutPoints.
                        AddCutPointIntoEdgeCutPointsCaseEdgeNotInFacePlane(e, cutPointOnBooleanObjectB);
                    }
                }
            }

        }

        /// <summary>
        /// Stores cutPoint through AddCutPointToEdges unless it clashes with a point already in
        /// edge.cutPoints; when FindEdgeCutOnSingleFace_NotConflictCheck is set, no check is made
        /// and the point is always stored. Two points clash when they are the same vertex or edge,
        /// or when one lies on a face that touches the other. A vertex's faces come from
        /// ar_VertexFaceInfos, minus faces marked outsideCutRange; an edge's faces are faceA and
        /// faceB; a face point's face is its own face.
        /// </summary>
        private static void AddCutPointIntoEdgeCutPointsCaseEdgeNotInFacePlane(FaceEdge edge, ModelDesigner.FaceCutPoint cutPoint)
        {
            bool repeat_Or_AtEdge = false;
            if (!FindEdgeCutOnSingleFace_NotConflictCheck)
            {
                // A new vertex point clashes with a stored vertex that is the same vertex or
                // shares an in-range face with it. It also clashes with a stored edge that ends at
                // it or whose side faces contain it, and with a stored face point whose face
                // contains it.
                if (cutPoint.vertex != null)
                {
                    foreach (ModelDesigner.FaceCutPoint item in edge.cutPoints)
                    {
                        if (item.vertex != null)
                        {
                            Component component = (Component)item.vertex.component;
                            if (item.vertex == cutPoint.vertex)
                            {
                                repeat_Or_AtEdge = true;
                                break;
                            }
                            // Only faces not flagged outsideCutRange count as shared around a
                            // stored vertex.
                            foreach (Face face in component.ar_VertexFaceInfos[item.vertex.vertexIndexInArray].faces)
                            {
                                if (!face.outsideCutRange && face.vertices.Contains(cutPoint.vertex))
                                {
                                    repeat_Or_AtEdge = true;
                                    break;
                                }
                            }

                            // The inner face loop's break only leaves that loop, so the flag is
                            // tested again here to stop the outer scan.
                            if (repeat_Or_AtEdge)
                                break;
                        }
                        else if (item.edge != null)
                        {
                            if (item.edge.vertA == cutPoint.vertex || item.edge.vertB == cutPoint.vertex)
                            {
                                repeat_Or_AtEdge = true;
                                break;
                            }

                            // i = 0 and 1 walk the stored edge's two side faces; either may be
                            // null and is then skipped.
                            for (int i = 0; i < 2; i++)
                            {
                                Face face;
                                if (i == 0)
                                {
                                    face = item.edge.faceA;
                                }
                                else
                                {
                                    face = item.edge.faceB;
                                }

                                if (face != null && face.vertices.Contains(cutPoint.vertex))
                                {
                                    repeat_Or_AtEdge = true;
                                    break;
                                }
                            }

                            if (repeat_Or_AtEdge)
                                break;
                        }
                        else
                        {
                            // A stored point with neither vertex nor edge is expected to have face
                            // set, since item.face is read without a null check.
                            if (item.face.vertices.Contains(cutPoint.vertex))
                            {
                                repeat_Or_AtEdge = true;
                                break;
                            }
                        }
                    }
                }
                else if (cutPoint.edge != null)
                {
                    foreach (ModelDesigner.FaceCutPoint item in edge.cutPoints)
                    {
                        if (item.vertex != null)
                        {
                            Component component = (Component)item.vertex.component;
                            if (item.vertex == cutPoint.edge.vertA || item.vertex == cutPoint.edge.vertB)
                            {
                                repeat_Or_AtEdge = true;
                                break;
                            }
                            // This branch has no outer break after the face loop, but the flag is
                            // never cleared once set, so a clash found here still blocks the add
                            // while the scan goes on.
                            foreach (Face face in component.ar_VertexFaceInfos[item.vertex.vertexIndexInArray].faces)
                            {
                                if (!face.outsideCutRange && face.faceEdges.Contains(cutPoint.edge))
                                {
                                    repeat_Or_AtEdge = true;
                                    break;
                                }
                            }
                        }
                        else if (item.edge != null)
                        {
                            // Edges are compared by reference, so the same geometric edge held as
                            // two FaceEdge objects would not count as the same here.
                            if (item.edge == cutPoint.edge)
                            {
                                repeat_Or_AtEdge = true;
                                break;
                            }

                            for (int i = 0; i < 2; i++)
                            {
                                Face face;
                                if (i == 0)
                                {
                                    face = item.edge.faceA;
                                }
                                else
                                {
                                    face = item.edge.faceB;
                                }

                                if (face != null)
                                {
                                    if (face.faceEdges.Contains(cutPoint.edge))
                                    {
                                        repeat_Or_AtEdge = true;
                                        break;
                                    }
                                }
                            }

                            if (repeat_Or_AtEdge)
                                break;
                        }
                        else
                        {
                            // Same precondition as above: a stored point without vertex or edge
                            // must carry its face.
                            if (item.face.faceEdges.Contains(cutPoint.edge))
                            {
                                repeat_Or_AtEdge = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // A new face point clashes with any stored vertex or edge of its face, or with
                    // a stored point in that same face. Unlike the other branches, the flag is set
                    // without an immediate break and tested once per item below.
                    foreach (ModelDesigner.FaceCutPoint item in edge.cutPoints)
                    {
                        if (item.vertex != null)
                        {
                            if (cutPoint.face.vertices.Contains(item.vertex))
                            {
                                repeat_Or_AtEdge = true;
                            }
                        }
                        else if (item.edge != null)
                        {
                            if (cutPoint.face.faceEdges.Contains(item.edge))
                            {
                                repeat_Or_AtEdge = true;
                            }
                        }
                        else
                        {
                            if (cutPoint.face == item.face)
                            {
                                repeat_Or_AtEdge = true;
                            }
                        }

                        if (repeat_Or_AtEdge)
                            break;
                    }
                }
            }
            // No clash, or an empty edge.cutPoints, leads to the add.
            if (!repeat_Or_AtEdge)
            {
                AddCutPointToEdges(cutPoint);
            }
        }

        /// <summary>
        /// Returns false when either point of the pair is not of the required kind, otherwise true.
        /// The first switch tests the partner and the second tests the point itself. Vertex needs a
        /// vertex. Edge needs no vertex and an edge whose own edge field is set, while internalEdge
        /// needs no vertex and that field null. Face, handled only in the second switch, needs
        /// neither vertex nor edge. For example, with objectACutPtTarget set to face, a point lying
        /// on an edge always returns false.
        /// </summary>
        private static bool CutPointMatchesPriority(ModelDesigner.FaceCutPoint cutPoint, ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget)
        {
            // Target values with no case here, face included, place no condition on the partner.
            switch (objectBCutPtTarget)
            {
                case ModelDesigner.CutPointTarget.vertex:
                    if (cutPoint.cutPtOnBooleanObject.vertex == null)
                        return false;
                    break;
                // The FaceEdge's own edge field separates the two edge kinds: set means edge, null
                // means internalEdge.
                case ModelDesigner.CutPointTarget.edge:
                    if (cutPoint.cutPtOnBooleanObject.vertex != null)
                        return false;
                    if (cutPoint.cutPtOnBooleanObject.edge == null)
                        return false;
                    if (cutPoint.cutPtOnBooleanObject.edge.edge == null)
                        return false;
                    break;
                case ModelDesigner.CutPointTarget.internalEdge:
                    if (cutPoint.cutPtOnBooleanObject.vertex != null)
                        return false;
                    if (cutPoint.cutPtOnBooleanObject.edge == null)
                        return false;
                    if (cutPoint.cutPtOnBooleanObject.edge.edge != null)
                        return false;
                    break;
            }

            switch (objectACutPtTarget)
            {
                case ModelDesigner.CutPointTarget.vertex:
                    if (cutPoint.vertex == null)
                        return false;
                    break;
                case ModelDesigner.CutPointTarget.edge:
                    if (cutPoint.vertex != null)
                        return false;
                    if (cutPoint.edge == null)
                        return false;
                    if (cutPoint.edge.edge == null)
                        return false;
                    break;
                case ModelDesigner.CutPointTarget.internalEdge:
                    if (cutPoint.vertex != null)
                        return false;
                    if (cutPoint.edge == null)
                        return false;
                    if (cutPoint.edge.edge != null)
                        return false;
                    break;
                case ModelDesigner.CutPointTarget.face:
                    if (cutPoint.vertex != null)
                        return false;
                    if (cutPoint.edge != null)
                        return false;
                    break;
            }

            return true;
        }
        /// <summary>
        /// Records the pair on both sides' edges, each side's edges holding the other side's point.
        /// A vertex point reaches every face edge listed for that vertex in ar_VertexFaceInfos, and
        /// an edge point reaches only its own edge. A face point adds nothing to edges on its own
        /// side.
        /// </summary>
        private static void AddCutPointToEdges(ModelDesigner.FaceCutPoint cutPoint)
        {
            if (cutPoint.vertex != null)
            {
                // The partner, not cutPoint, goes onto this side's edges; the adjacency pass
                // relies on this crossing when it matches stored points against faces of the
                // opposite side.
                foreach (FaceEdge edge in ((Component)cutPoint.vertex.component).ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faceEdges)
                {
                    edge.cutPoints_Add(cutPoint.cutPtOnBooleanObject);
                }
            }
            else if (cutPoint.edge != null)
            {
                cutPoint.edge.cutPoints_Add(cutPoint.cutPtOnBooleanObject);
            }

            if (cutPoint.cutPtOnBooleanObject.vertex != null)
            {
                foreach (FaceEdge edge in ((Component)cutPoint.cutPtOnBooleanObject.vertex.component).ar_VertexFaceInfos[cutPoint.cutPtOnBooleanObject.vertex.vertexIndexInArray].faceEdges)
                {
                    edge.cutPoints_Add(cutPoint);
                }
            }
            else if (cutPoint.cutPtOnBooleanObject.edge != null)
            {
                // Only this branch checks Contains before adding, so an edge already holding this
                // point is not given it again.
                if (!cutPoint.cutPtOnBooleanObject.edge.GetCutPoints().Contains(cutPoint))
                    cutPoint.cutPtOnBooleanObject.edge.cutPoints_Add(cutPoint);
            }
        }

        /// <summary>
        /// Returns the partner of an existing snap cut point when GetEdgeVertexSnapCutPoint or
        /// GetEdgeEdgeSnapCutPoint finds one for this pair's vertex or edge, otherwise cutPoint
        /// itself. Pairs in which either side is a face point come back unchanged, because neither
        /// lookup runs for them.
        /// </summary>
        private static ModelDesigner.FaceCutPoint ReplaceCutPointWithExistingCutPointsOnBooleanObject(ModelDesigner.FaceCutPoint cutPoint)
        {
            ModelDesigner.FaceCutPoint snappedEdgeCutPtRetVal = null;
            if (cutPoint.vertex != null)
            {
                if (cutPoint.cutPtOnBooleanObject.vertex != null)
                {
                    snappedEdgeCutPtRetVal = GetEdgeVertexSnapCutPoint(cutPoint.vertex, cutPoint.cutPtOnBooleanObject.vertex);
                }
                else if (cutPoint.cutPtOnBooleanObject.edge != null)
                {
                    snappedEdgeCutPtRetVal = GetEdgeVertexSnapCutPoint(cutPoint.vertex, cutPoint.cutPtOnBooleanObject.edge);
                }
            }
            else if (cutPoint.edge != null)
            {
                if (cutPoint.cutPtOnBooleanObject.vertex != null)
                {
                    snappedEdgeCutPtRetVal = GetEdgeEdgeSnapCutPoint(cutPoint.edge, cutPoint.cutPtOnBooleanObject.vertex);
                }
                else if (cutPoint.cutPtOnBooleanObject.edge != null)
                {
                    snappedEdgeCutPtRetVal = GetEdgeEdgeSnapCutPoint(cutPoint.edge, cutPoint.cutPtOnBooleanObject.edge);
                }
            }

            if (snappedEdgeCutPtRetVal != null)
            {
                // The found point's partner is returned, not the found point itself, so the caller
                // gets a point on the same side as the input's partner.
                return snappedEdgeCutPtRetVal.cutPtOnBooleanObject;
            }
            return cutPoint;
        }

        /// <summary>
        /// Collects the cut points stored on edges that lie on any in-range face in faces. Each one
        /// is linked, with its partner, to cutPoint and cutPoint's partner in both directions. A
        /// stored point lies on a face when its vertex is one of the face's vertices, its edge one
        /// of its face edges, or its face is that face; faces marked outsideCutRange are ignored.
        /// </summary>
        private static void FindAdjFaceCutPoints(ModelDesigner.FaceCutPoint cutPoint, System.Collections.ArrayList edges, System.Collections.ArrayList faces, bool isFacesOnObjectB)
        {
            System.Collections.ArrayList adjCutPts = new System.Collections.ArrayList();
            foreach (FaceEdge edge in edges)
            {
                foreach (ModelDesigner.FaceCutPoint item in edge.cutPoints)
                {
                    // The break after a match keeps one entry per stored point per edge, but a
                    // point held on several edges can be collected more than once; the Contains
                    // checks further down keep adjacency lists free of repeats.
                    foreach (Face face in faces)
                    {
                        if (!face.outsideCutRange)
                        {
                            if (item.vertex != null)
                            {
                                if (!face.vertices.Contains(item.vertex))
                                    continue;
                                adjCutPts.Add(item);
                                break;
                            }
                            else if (item.edge != null)
                            {
                                if (!face.faceEdges.Contains(item.edge))
                                    continue;
                                adjCutPts.Add(item);
                                break;
                            }
                            else if (face == item.face)
                            {
                                adjCutPts.Add(item);
                                break;
                            }
                        }
                    }
                }
            }

            // Points found against the other side's faces are swapped for their partners. Since
            // each side's edges hold the other side's points, this puts every collected point on
            // the same side as cutPoint.
            if (isFacesOnObjectB)
            {
                System.Collections.ArrayList adjCutPtsTemp = new System.Collections.ArrayList();
                foreach (ModelDesigner.FaceCutPoint item in adjCutPts)
                {
                    adjCutPtsTemp.Add(item.cutPtOnBooleanObject);
                }
                adjCutPts = adjCutPtsTemp;
            }

            foreach (ModelDesigner.FaceCutPoint item in adjCutPts)
            {
                // cutPoint may itself be among the collected points; it is skipped so that it is
                // never adjacent to itself.
                if (item != cutPoint)
                {
                    // These four links keep the relation symmetric on both sides: cutPoint and
                    // item list each other, and so do their partners.
                    if (!cutPoint.adjCutPts.Contains(item))
                    {
                        cutPoint.adjCutPts.Add(item);
                    }

                    if (!cutPoint.cutPtOnBooleanObject.adjCutPts.Contains(item.cutPtOnBooleanObject))
                    {
                        cutPoint.cutPtOnBooleanObject.adjCutPts.Add(item.cutPtOnBooleanObject);
                    }

                    if (!item.adjCutPts.Contains(cutPoint))
                    {
                        item.adjCutPts.Add(cutPoint);
                    }

                    if (!item.cutPtOnBooleanObject.adjCutPts.Contains(cutPoint.cutPtOnBooleanObject))
                    {
                        item.cutPtOnBooleanObject.adjCutPts.Add(cutPoint.cutPtOnBooleanObject);
                    }
                }
            }
        }

        /// <summary>
        /// Links each not-yet-processed cut point held on bluB's face edges to its neighbours. For
        /// each pairing of this point as a vertex, edge or face point with a partner that is a
        /// vertex or edge point, it first matches the partner side's edges against this side's
        /// faces (false). It then matches this side's edges against the partner side's faces
        /// (true). A vertex contributes its ar_VertexFaceInfos faces, an edge its non-null faceA
        /// and faceB, and a face point its own face. A partner that is a face point gets no linking
        /// here.
        /// </summary>
        private static void FindAdjFaceCutPoints(BooleanBlockUnit bluB)
        {
            foreach (object item in bluB.faceEdges)
            {
                foreach (ModelDesigner.FaceCutPoint cp in ((FaceEdge)item).cutPoints)
                {
                    // Points already handled from another edge, or as the partner of an earlier
                    // point, are skipped.
                    if (!cp.adjCutPointsSet)
                    {
                        if (cp.vertex != null)
                        {
                            Component componentA = (Component)cp.vertex.component;
                            if (cp.cutPtOnBooleanObject.vertex != null)
                            {
                                Component componentB = (Component)cp.cutPtOnBooleanObject.vertex.component;
                                System.Collections.ArrayList objectAFaces = componentA.ar_VertexFaceInfos[cp.vertex.vertexIndexInArray].faces;
                                {
                                    // An edge shared by two gathered faces is added twice; the
                                    // linking overload tolerates this through its Contains checks.
                                    System.Collections.ArrayList objectBEdges = new System.Collections.ArrayList();
                                    foreach (Face face in componentB.ar_VertexFaceInfos[cp.cutPtOnBooleanObject.vertex.vertexIndexInArray].faces)
                                    {
                                        foreach (FaceEdge edge in face.faceEdges)
                                        {
                                            objectBEdges.Add(edge);
                                        }
                                    }
                                    FindAdjFaceCutPoints(cp, objectBEdges, objectAFaces, false);
                                }

                                // Second pass of the same pair: this side's edges against the
                                // partner's faces, so points stored on this side's edges are found
                                // too.
                                System.Collections.ArrayList objectBFaces = componentB.ar_VertexFaceInfos[cp.cutPtOnBooleanObject.vertex.vertexIndexInArray].faces;
                                {
                                    System.Collections.ArrayList objectAEdges = new System.Collections.ArrayList();
                                    foreach (Face face in componentA.ar_VertexFaceInfos[cp.vertex.vertexIndexInArray].faces)
                                    {
                                        foreach (FaceEdge edge in face.faceEdges)
                                        {
                                            objectAEdges.Add(edge);
                                        }
                                    }
                                    FindAdjFaceCutPoints(cp, objectAEdges, objectBFaces, true);
                                }
                            }
                            else if (cp.cutPtOnBooleanObject.edge != null)
                            {
                                // With the partner on an edge, the partner side's faces are only
                                // that edge's non-null faceA and faceB.
                                System.Collections.ArrayList objectAFaces = componentA.ar_VertexFaceInfos[cp.vertex.vertexIndexInArray].faces;
                                System.Collections.ArrayList objectBEdges = new System.Collections.ArrayList();
                                if (cp.cutPtOnBooleanObject.edge.faceA != null)
                                {
                                    foreach (FaceEdge edge in cp.cutPtOnBooleanObject.edge.faceA.faceEdges)
                                    {
                                        objectBEdges.Add(edge);
                                    }
                                }

                                if (cp.cutPtOnBooleanObject.edge.faceB != null)
                                {
                                    foreach (FaceEdge edge in cp.cutPtOnBooleanObject.edge.faceB.faceEdges)
                                    {
                                        objectBEdges.Add(edge);
                                    }
                                }
                                FindAdjFaceCutPoints(cp, objectBEdges, objectAFaces, false);

                                {
                                    System.Collections.ArrayList objectBFaces = new System.Collections.ArrayList();
                                    if (cp.cutPtOnBooleanObject.edge.faceA != null)
                                    {
                                        objectBFaces.Add(cp.cutPtOnBooleanObject.edge.faceA);
                                    }

                                    if (cp.cutPtOnBooleanObject.edge.faceB != null)
                                    {
                                        objectBFaces.Add(cp.cutPtOnBooleanObject.edge.faceB);
                                    }

                                    System.Collections.ArrayList objectAEdges = new System.Collections.ArrayList();
                                    foreach (Face face in componentA.ar_VertexFaceInfos[cp.vertex.vertexIndexInArray].faces)
                                    {
                                        foreach (FaceEdge edge in face.faceEdges)
                                        {
                                            objectAEdges.Add(edge);
                                        }
                                    }
                                    FindAdjFaceCutPoints(cp, objectAEdges, objectBFaces, true);
                                }
                            }
                        }
                        else if (cp.edge != null)
                        {
                            if (cp.cutPtOnBooleanObject.vertex != null)
                            {
                                // Here the partner is a vertex, so its faces and their edges come
                                // from its component's ar_VertexFaceInfos, while this side's faces
                                // are the edge's faceA and faceB.
                                Component componentB = (Component)cp.cutPtOnBooleanObject.vertex.component;
                                System.Collections.ArrayList objectAFaces = new System.Collections.ArrayList();
                                if (cp.edge.faceA != null)
                                {
                                    objectAFaces.Add(cp.edge.faceA);
                                }

                                if (cp.edge.faceB != null)
                                {
                                    objectAFaces.Add(cp.edge.faceB);
                                }
                                System.Collections.ArrayList objectBEdges = new System.Collections.ArrayList();
                                foreach (Face face in componentB.ar_VertexFaceInfos[cp.cutPtOnBooleanObject.vertex.vertexIndexInArray].faces)
                                {
                                    foreach (FaceEdge edge in face.faceEdges)
                                    {
                                        objectBEdges.Add(edge);
                                    }
                                }
                                FindAdjFaceCutPoints(cp, objectBEdges, objectAFaces, false);

                                System.Collections.ArrayList objectBFaces = componentB.ar_VertexFaceInfos[cp.cutPtOnBooleanObject.vertex.vertexIndexInArray].faces;
                                {
                                    System.Collections.ArrayList objectAEdges = new System.Collections.ArrayList();
                                    if (cp.edge.faceA != null)
                                    {
                                        foreach (FaceEdge edge in cp.edge.faceA.faceEdges)
                                        {
                                            objectAEdges.Add(edge);
                                        }
                                    }

                                    if (cp.edge.faceB != null)
                                    {
                                        foreach (FaceEdge edge in cp.edge.faceB.faceEdges)
                                        {
                                            objectAEdges.Add(edge);
                                        }
                                    }
                                    FindAdjFaceCutPoints(cp, objectAEdges, objectBFaces, true);
                                }
                            }
                            else if (cp.cutPtOnBooleanObject.edge != null)
                            {
                                System.Collections.ArrayList objectAFaces = new System.Collections.ArrayList();
                                if (cp.edge.faceA != null)
                                {
                                    objectAFaces.Add(cp.edge.faceA);
                                }

                                if (cp.edge.faceB != null)
                                {
                                    objectAFaces.Add(cp.edge.faceB);
                                }

                                System.Collections.ArrayList objectBEdges = new System.Collections.ArrayList();
                                if (cp.cutPtOnBooleanObject.edge.faceA != null)
                                {
                                    foreach (FaceEdge edge in cp.cutPtOnBooleanObject.edge.faceA.faceEdges)
                                    {
                                        objectBEdges.Add(edge);
                                    }
                                }

                                if (cp.cutPtOnBooleanObject.edge.faceB != null)
                                {
                                    foreach (FaceEdge edge in cp.cutPtOnBooleanObject.edge.faceB.faceEdges)
                                    {
                                        objectBEdges.Add(edge);
                                    }
                                }
                                FindAdjFaceCutPoints(cp, objectBEdges, objectAFaces, false);

                                {
                                    System.Collections.ArrayList objectBFaces = new System.Collections.ArrayList();
                                    if (cp.cutPtOnBooleanObject.edge.faceA != null)
                                    {
                                        objectBFaces.Add(cp.cutPtOnBooleanObject.edge.faceA);
                                    }

                                    if (cp.cutPtOnBooleanObject.edge.faceB != null)
                                    {
                                        objectBFaces.Add(cp.cutPtOnBooleanObject.edge.faceB);
                                    }

                                    System.Collections.ArrayList objectAEdges = new System.Collections.ArrayList();
                                    if (cp.edge.faceA != null)
                                    {
                                        foreach (FaceEdge edge in cp.edge.faceA.faceEdges)
                                        {
                                            objectAEdges.Add(edge);
                                        }
                                    }

                                    if (cp.edge.faceB != null)
                                    {
                                        foreach (FaceEdge edge in cp.edge.faceB.faceEdges)
                                        {
                                            objectAEdges.Add(edge);
                                        }
                                    }
                                    FindAdjFaceCutPoints(cp, objectAEdges, objectBFaces, true);
                                }
                            }
                        }
                        else
                        {
                            if (cp.cutPtOnBooleanObject.vertex != null)
                            {
                                Component componentB = (Component)cp.cutPtOnBooleanObject.vertex.component;
                                System.Collections.ArrayList objectAFaces = new System.Collections.ArrayList();
                                // A face point on this side contributes only its own face, and
                                // only that face's edges in the second pass.
                                objectAFaces.Add(cp.face);
                                System.Collections.ArrayList objectBEdges = new System.Collections.ArrayList();
                                foreach (Face face in componentB.ar_VertexFaceInfos[cp.cutPtOnBooleanObject.vertex.vertexIndexInArray].faces)
                                {
                                    foreach (FaceEdge edge in face.faceEdges)
                                    {
                                        objectBEdges.Add(edge);
                                    }
                                }
                                FindAdjFaceCutPoints(cp, objectBEdges, objectAFaces, false);

                                System.Collections.ArrayList objectBFaces = componentB.ar_VertexFaceInfos[cp.cutPtOnBooleanObject.vertex.vertexIndexInArray].faces;
                                {
                                    System.Collections.ArrayList objectAEdges = new System.Collections.ArrayList();
                                    foreach (FaceEdge edge in cp.face.faceEdges)
                                    {
                                        objectAEdges.Add(edge);
                                    }
                                    FindAdjFaceCutPoints(cp, objectAEdges, objectBFaces, true);
                                }
                            }
                            else if (cp.cutPtOnBooleanObject.edge != null)
                            {
                                System.Collections.ArrayList objectAFaces = new System.Collections.ArrayList();
                                objectAFaces.Add(cp.face);
                                System.Collections.ArrayList objectBEdges = new System.Collections.ArrayList();
                                if (cp.cutPtOnBooleanObject.edge.faceA != null)
                                {
                                    foreach (FaceEdge edge in cp.cutPtOnBooleanObject.edge.faceA.faceEdges)
                                    {
                                        objectBEdges.Add(edge);
                                    }
                                }

                                if (cp.cutPtOnBooleanObject.edge.faceB != null)
                                {
                                    foreach (FaceEdge edge in cp.cutPtOnBooleanObject.edge.faceB.faceEdges)
                                    {
                                        objectBEdges.Add(edge);
                                    }
                                }
                                FindAdjFaceCutPoints(cp, objectBEdges, objectAFaces, false);

                                {
                                    System.Collections.ArrayList objectBFaces = new System.Collections.ArrayList();
                                    if (cp.cutPtOnBooleanObject.edge.faceA != null)
                                    {
                                        objectBFaces.Add(cp.cutPtOnBooleanObject.edge.faceA);
                                    }

                                    if (cp.cutPtOnBooleanObject.edge.faceB != null)
                                    {
                                        objectBFaces.Add(cp.cutPtOnBooleanObject.edge.faceB);
                                    }

                                    System.Collections.ArrayList objectAEdges = new System.Collections.ArrayList();
                                    foreach (FaceEdge edge in cp.face.faceEdges)
                                    {
                                        objectAEdges.Add(edge);
                                    }
                                    FindAdjFaceCutPoints(cp, objectAEdges, objectBFaces, true);
                                }
                            }
                        }

                        // After linking, links across invalid faces are pruned. Each call receives
                        // the point whose adjacency list is pruned and the vertex or edge on the
                        // opposite side. A face point on this side only gets its own list
                        // corrected against the partner's vertex or edge.
                        if (cp.vertex != null)
                        {
                            CorrectEmptyVertexFacesAdjCutPoints(cp.cutPtOnBooleanObject, cp.vertex);
                            if (cp.cutPtOnBooleanObject.vertex != null)
                            {
                                CorrectEmptyVertexFacesAdjCutPoints(cp, cp.cutPtOnBooleanObject.vertex);
                            }
                            else if (cp.cutPtOnBooleanObject.edge != null)
                            {
                                CorrectEmptyEdgeFacesAdjCutPoints(cp, cp.cutPtOnBooleanObject.edge);
                            }
                        }
                        else if (cp.edge != null)
                        {
                            CorrectEmptyEdgeFacesAdjCutPoints(cp.cutPtOnBooleanObject, cp.edge);
                            if (cp.cutPtOnBooleanObject.vertex != null)
                            {
                                CorrectEmptyVertexFacesAdjCutPoints(cp, cp.cutPtOnBooleanObject.vertex);
                            }
                            else if (cp.cutPtOnBooleanObject.edge != null)
                            {
                                CorrectEmptyEdgeFacesAdjCutPoints(cp, cp.cutPtOnBooleanObject.edge);
                            }
                        }
                        else
                        {
                            if (cp.cutPtOnBooleanObject.vertex != null)
                            {
                                CorrectEmptyVertexFacesAdjCutPoints(cp, cp.cutPtOnBooleanObject.vertex);
                            }
                            else if (cp.cutPtOnBooleanObject.edge != null)
                            {
                                CorrectEmptyEdgeFacesAdjCutPoints(cp, cp.cutPtOnBooleanObject.edge);
                            }
                        }

                        // Both flags are set together, so neither half of the pair is processed
                        // again when it is reached from another edge.
                        cp.adjCutPointsSet = true;
                        cp.cutPtOnBooleanObject.adjCutPointsSet = true;
                    }
                }

            }
        }

        /// <summary>
        /// Collects the same candidate points as FindAdjFaceCutPoints but creates no links. It
        /// removes cutPoint and its partner from the list, then shows modal message boxes with the
        /// count and with hash codes and offsets of the rest. It also adds world positions to
        /// ModelDesigner.testPtsBold and ModelDesigner.testPts.
        /// </summary>
        private static void FindAdjFaceCutPoints2(ModelDesigner.FaceCutPoint cutPoint, System.Collections.ArrayList edges, System.Collections.ArrayList faces, bool isFacesOnObjectB)
        {
            System.Collections.ArrayList adjCutPts = new System.Collections.ArrayList();
            foreach (FaceEdge edge in edges)
            {
                foreach (ModelDesigner.FaceCutPoint item in edge.cutPoints)
                {
                    foreach (Face face in faces)
                    {
                        if (!face.outsideCutRange)
                        {
                            if (item.vertex != null)
                            {
                                if (!face.vertices.Contains(item.vertex))
                                    continue;
                                adjCutPts.Add(item);
                                break;
                            }
                            else if (item.edge != null)
                            {
                                if (!face.faceEdges.Contains(item.edge))
                                    continue;
                                adjCutPts.Add(item);
                                break;
                            }
                            else if (face == item.face)
                            {
                                adjCutPts.Add(item);
                                break;
                            }
                        }
                    }
                }
            }

            if (isFacesOnObjectB)
            {
                System.Collections.ArrayList adjCutPtsTemp = new System.Collections.ArrayList();
                foreach (ModelDesigner.FaceCutPoint item in adjCutPts)
                {
                    adjCutPtsTemp.Add(item.cutPtOnBooleanObject);
                }
                adjCutPts = adjCutPtsTemp;
            }

            // ArrayList.Remove drops only the first match, so a point collected from two edges can
            // still remain in the list.
            adjCutPts.Remove(cutPoint);
            adjCutPts.Remove(cutPoint.cutPtOnBooleanObject);
            // MessageBox.Show is modal, so each box blocks this loop until it is closed.
            MessageBox.Show("FF" + adjCutPts.Count.ToString());
            foreach (ModelDesigner.FaceCutPoint item in adjCutPts)
            {
                foreach (FaceEdge e in edges)
                {
                    foreach (ModelDesigner.FaceCutPoint cp in e.cutPoints)
                    {
                        // For each remaining point, every edge in edges that holds it has both
                        // endpoints' world positions added to testPtsBold.
                        if (cp == item && item != cutPoint)
                        {
                            MessageBox.Show("Edge " + e.GetHashCode().ToString() + "\r" + e.cutPoints.Count.ToString() + "\r" + cp.GetHashCode().ToString() + "\r" + cutPoint.GetHashCode().ToString());
                            ModelDesigner.testPtsBold.Add(LanlaNor.BaseVertex.ComputeWorldPosition(e.vertA));
                            ModelDesigner.testPtsBold.Add(LanlaNor.BaseVertex.ComputeWorldPosition(e.vertB));
                        }
                    }
                }
                // ray is the world-space offset from cutPoint to item and is only shown; the
                // partner's world position goes into testPts.
                Vector3 ray = ModelDesigner.FaceCutPoint.GetWorldPosition(item) - ModelDesigner.FaceCutPoint.GetWorldPosition(cutPoint);
                MessageBox.Show(item.GetHashCode().ToString() + "\r" + item.cutPtOnBooleanObject.GetHashCode().ToString() + "\r" + ray.ToString());
                ModelDesigner.testPts.Add(ModelDesigner.FaceCutPoint.GetWorldPosition(item.cutPtOnBooleanObject));
            }
        }

        /// <summary>
        /// Runs the message-box variant only for a face point whose partner is an edge point; every
        /// other pairing does nothing. It passes the partner edge's side-face edges and cp's single
        /// face with isFacesOnObjectB false, as FindAdjFaceCutPoints does for this pairing.
        /// </summary>
        private static void FindAdjFaceCutPoints2(BooleanBlockUnit bluB, ModelDesigner.FaceCutPoint cp)
        {
            if (cp.vertex == null && cp.edge == null && cp.cutPtOnBooleanObject.vertex == null && cp.cutPtOnBooleanObject.edge != null)
            {
                System.Collections.ArrayList objectAFaces = new System.Collections.ArrayList();
                objectAFaces.Add(cp.face);
                System.Collections.ArrayList objectBEdges = new System.Collections.ArrayList();
                if (cp.cutPtOnBooleanObject.edge.faceA != null)
                {
                    foreach (FaceEdge edge in cp.cutPtOnBooleanObject.edge.faceA.faceEdges)
                    {
                        objectBEdges.Add(edge);
                    }
                }

                if (cp.cutPtOnBooleanObject.edge.faceB != null)
                {
                    foreach (FaceEdge edge in cp.cutPtOnBooleanObject.edge.faceB.faceEdges)
                    {
                        objectBEdges.Add(edge);
                    }
                }
                FindAdjFaceCutPoints2(cp, objectBEdges, objectAFaces, false);
            }
        }
        /// <summary>
        /// Removes from cutPoint's adjacency the points that reach across a side face of edge
        /// marked isInvalidFace. For each such face, it takes the first face vertex that is not an
        /// end of edge and finds the first adjacent point whose partner sits at that vertex. It
        /// then unlinks that pair on both sides. For example, for a triangle P, Q, R and edge P–Q,
        /// R is checked, and an adjacent point whose partner is at R loses its links to cutPoint
        /// and to cutPoint's partner.
        /// </summary>
        private static void CorrectEmptyEdgeFacesAdjCutPoints(ModelDesigner.FaceCutPoint cutPoint, FaceEdge edge)
        {
            // Removals are gathered first and applied afterwards, because cutPoint.adjCutPts is
            // enumerated while candidates are found.
            System.Collections.ArrayList prohibitCutPts = new System.Collections.ArrayList();
            // A null side face is skipped; only faces flagged isInvalidFace are examined at all.
            if (edge.faceA != null)
            {
                if (edge.faceA.isInvalidFace)
                {
                    foreach (Vertex vertex in edge.faceA.vertices)
                    {
                        if (vertex != edge.vertA && vertex != edge.vertB)
                        {
                            foreach (ModelDesigner.FaceCutPoint item in cutPoint.adjCutPts)
                            {
                                if (item.cutPtOnBooleanObject.vertex == vertex)
                                {
                                    prohibitCutPts.Add(item);
                                    break;
                                }
                            }
                            // Only the first vertex off the edge is examined per face; this break
                            // leaves the vertex loop whether or not a match was found.
                            break;
                        }
                    }
                }
            }

            if (edge.faceB != null)
            {
                if (edge.faceB.isInvalidFace)
                {
                    foreach (Vertex vertex in edge.faceB.vertices)
                    {
                        if (vertex != edge.vertA && vertex != edge.vertB)
                        {
                            foreach (ModelDesigner.FaceCutPoint item in cutPoint.adjCutPts)
                            {
                                if (item.cutPtOnBooleanObject.vertex == vertex)
                                {
                                    prohibitCutPts.Add(item);
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }

            // Each removal undoes the four links that FindAdjFaceCutPoints adds, so the relation
            // stays symmetric on both sides.
            foreach (ModelDesigner.FaceCutPoint item in prohibitCutPts)
            {
                cutPoint.adjCutPts.Remove(item);
                item.adjCutPts.Remove(cutPoint);
                cutPoint.cutPtOnBooleanObject.adjCutPts.Remove(item.cutPtOnBooleanObject);
                item.cutPtOnBooleanObject.adjCutPts.Remove(cutPoint.cutPtOnBooleanObject);
            }
        }

        #endregion
    }
}
