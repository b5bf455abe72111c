/*
 * Decides whether a new FaceCutPoint duplicates one already stored on a FaceEdge and records it
 * only if it does not, and searches for a cut point where an edge meets a single face. Each
 * FaceCutPoint sits on a vertex, an edge or a face of its own mesh and links through
 * cutPtOnBooleanObject to a partner point on the other boolean object. The conflict checks branch
 * first on where the partner lies, then on where the earlier point lies, and test adjacency
 * through ar_VertexFaceInfos, an edge's faceA/faceB or a face's own lists.
 * AddCutPointIntoEdgeCutPointsCaseEdgeInFacePlane picks the check by whether the new point holds a
 * vertex, an edge or neither, and stops at the first earlier point that conflicts. The face search
 * snaps positions with booleanSnapRange, builds a linked pair of cut points, and passes the one
 * holding the target face's feature to AddCutPointIntoEdgeCutPointsCaseEdgeNotInFacePlane when
 * CutPointMatchesPriority accepts it.
 */
using static LanlaNor.AnimationDesign.ModelDesigner;
using SlimDX;
using System;
using System.CodeDom;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using static LanlaNor.AnimationDesign.Util;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        #region original helper functions

        //TRIED to not duplicate these but not enough info in FaceCutPoint (or imbedded
        //"othre" cut points)
        static bool CheckOnFaceCutPointConflictionOnVertexNotNullCaseEdgeInFacePlane(FaceCutPoint cutPoint, FaceCutPoint cpPrev)
        {
            // Runs when the new point lies on a vertex of its own mesh; true means it conflicts
            // with cpPrev. The cutPtOnBooleanObject of both points is dereferenced without a null
            // test, and the neighbourhood of cutPoint.vertex comes from its Component's
            // ar_VertexFaceInfos entry at vertexIndexInArray. If the partner lies on neither a
            // vertex nor an edge, or no branch below matches, the result is false.
            if (cutPoint.cutPtOnBooleanObject.vertex != null)
            {
                // Partner on a vertex: the earlier point is tested by which of its own vertex,
                // edge or face is set, in that order, so only the first non-null one counts.
                if (cpPrev.vertex != null)
                {
                    // The same mesh vertex already cut is a duplicate whatever the partners are.
                    if (cpPrev.vertex == cutPoint.vertex)
                    {
                        return true;
                    }
                    else if (cpPrev.cutPtOnBooleanObject.vertex != null)
                    {
                        // Two different vertices paired with the same partner vertex conflict only
                        // when a face around cutPoint.vertex that is not outsideCutRange also
                        // holds cpPrev.vertex. Example: new point on V1 and earlier point on V2,
                        // both paired with P; if V1's face list includes an in-range triangle
                        // V1-V2-V3, the new point is dropped.
                        if (cutPoint.cutPtOnBooleanObject.vertex == cpPrev.cutPtOnBooleanObject.vertex)
                        {
                            Component c = (Component)cutPoint.vertex.component;
                            foreach (Face f in c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faces)
                            {
                                if (f.outsideCutRange == false && f.vertices.Contains(cpPrev.vertex))
                                    return true;
                            }
                        }
                    }
                    else if (cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.edge != null)
                {
                    // Earlier point on an edge: with a shared partner vertex, that edge must bound
                    // an in-range face around cutPoint.vertex.
                    if (cpPrev.cutPtOnBooleanObject.vertex != null)
                    {
                        if (cutPoint.cutPtOnBooleanObject.vertex == cpPrev.cutPtOnBooleanObject.vertex)
                        {
                            Component c = (Component)cutPoint.vertex.component;
                            foreach (Face f in c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faces)
                            {
                                if (f.outsideCutRange == false && f.faceEdges.Contains(cpPrev.edge))
                                    return true;
                            }
                        }
                    }
                    else if (cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                        // When the earlier partner is on an edge, partners are not compared: the
                        // earlier edge just has to touch cutPoint.vertex, either through the
                        // vertex's own faceEdges list or through an in-range face flagged
                        // isInvalidFace that holds it.
                        Component c = (Component)cutPoint.vertex.component;
                        if (c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faceEdges.Contains(cpPrev.edge))
                            return true;

                        foreach (Face f in c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faces)
                        {
                            if (f.outsideCutRange == false && f.isInvalidFace && f.faceEdges.Contains(cpPrev.edge))
                                return true;
                        }
                    }
                }
                else if (cpPrev.face != null)
                {
                    // Earlier point on a face: it conflicts if that face is one of
                    // cutPoint.vertex's faces and either both partners are the same vertex or the
                    // earlier partner is on an edge. Unlike the vertex and edge cases,
                    // outsideCutRange is not consulted here.
                    if (cpPrev.cutPtOnBooleanObject.vertex != null)
                    {
                        Component c = (Component)cutPoint.vertex.component;
                        if (cutPoint.cutPtOnBooleanObject.vertex == cpPrev.cutPtOnBooleanObject.vertex
                            && c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faces.Contains(cpPrev.face))
                        {
                            return true;
                        }
                    }
                    else if (cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                        Component c = (Component)cutPoint.vertex.component;
                        if (c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faces.Contains(cpPrev.face))
                            return true;
                    }
                }
            }
            else if (cutPoint.cutPtOnBooleanObject.edge != null)
            {
                // Partner on an edge: apart from a repeat of the same mesh vertex, only earlier
                // points whose partner is also on an edge (with no vertex) take part in the
                // adjacency tests.
                if (cpPrev.vertex != null)
                {
                    if (cpPrev.vertex == cutPoint.vertex)
                    {
                        return true;
                    }
                    else if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.edge != null)
                {
                    // Same edge-to-vertex adjacency test as in the vertex-partner case above: the
                    // vertex's faceEdges list first, then in-range invalid faces around it.
                    if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                        Component c = (Component)cutPoint.vertex.component;
                        if (c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faceEdges.Contains(cpPrev.edge))
                            return true;

                        foreach (Face f in c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faces)
                        {
                            if (f.outsideCutRange == false && f.isInvalidFace && f.faceEdges.Contains(cpPrev.edge))
                                return true;
                        }
                    }
                }
                else if (cpPrev.face != null)
                {
                    // An earlier face point conflicts when its face surrounds cutPoint.vertex.
                    if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                        Component c = (Component)cutPoint.vertex.component;
                        if (c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faces.Contains(cpPrev.face))
                        {
                            return true;
                        }
                    }
                }
            }

            // No matching case means no conflict, so the caller goes on to the remaining points on
            // the edge.
            return false;
        }

        /// <summary>
        /// Conflict test for a new point lying on an edge of its own mesh. Adjacency is judged only
        /// through the two faces that share cutPoint.edge, faceA and faceB, either of which may be
        /// null and is then skipped; the vertex-face tables are not used. A repeat of the same edge
        /// returns true for either partner kind.
        /// </summary>
        static bool CheckOnFaceCutPointConflictionOnEdgeNotNullCaseEdgeInFacePlane(FaceCutPoint cutPoint, FaceCutPoint cpPrev)
        {
            if (cutPoint.cutPtOnBooleanObject.vertex != null)
            {
                if (cpPrev.vertex != null)
                {
                    // Earlier point on a vertex: with a shared partner vertex, that vertex must be
                    // a corner of faceA or faceB.
                    if (cpPrev.cutPtOnBooleanObject.vertex != null)
                    {
                        if (cpPrev.cutPtOnBooleanObject.vertex == cutPoint.cutPtOnBooleanObject.vertex)
                        {
                            // The loop visits faceA at i = 0 and faceB at i = 1, the same two-face
                            // walk used in the branches below.
                            for (int i = 0; i < 2; i++)
                            {
                                Face f;
                                if (i == 0)
                                    f = cutPoint.edge.faceA;
                                else
                                    f = cutPoint.edge.faceB;

                                if (f != null && f.vertices.Contains(cpPrev.vertex))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    else if (cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.edge != null)
                {
                    // The same mesh edge already cut counts as a duplicate regardless of partners.
                    if (cpPrev.edge == cutPoint.edge)
                    {
                        return true;
                    }
                    else if (cpPrev.cutPtOnBooleanObject.vertex != null)
                    {
                        // With a shared partner vertex, the earlier edge must be a side of faceA
                        // or faceB, for example a neighbouring edge of the same triangle.
                        if (cpPrev.cutPtOnBooleanObject.vertex == cutPoint.cutPtOnBooleanObject.vertex)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                Face f;
                                if (i == 0)
                                    f = cutPoint.edge.faceA;
                                else
                                    f = cutPoint.edge.faceB;

                                if (f != null && f.faceEdges.Contains(cpPrev.edge))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    else if (cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.face != null)
                {
                    // o1 and o2 record whether the earlier point's face is one of the two faces
                    // beside cutPoint.edge.
                    bool o1 = cutPoint.edge.faceA == cpPrev.face;
                    bool o2 = cutPoint.edge.faceB == cpPrev.face;
                    // An adjacent face with the same partner vertex, or an adjacent face with any
                    // partner on an edge, is a conflict.
                    if (cpPrev.cutPtOnBooleanObject.vertex != null)
                    {
                        if ((o1 || o2) && cpPrev.cutPtOnBooleanObject.vertex == cutPoint.cutPtOnBooleanObject.vertex)
                        {
                            return true;
                        }
                    }
                    else if (cpPrev.cutPtOnBooleanObject.edge != null && (o1 || o2))
                    {
                        return true;
                    }
                }
            }
            else if (cutPoint.cutPtOnBooleanObject.edge != null)
            {
                // Partner on an edge: only a repeat of the same mesh edge, or an earlier face
                // point beside it whose partner is on an edge, is treated as a duplicate.
                if (cpPrev.vertex != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.edge != null)
                {
                    if (cpPrev.edge == cutPoint.edge)
                    {
                        return true;
                    }
                    else if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.face != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                        if (cutPoint.edge.faceA == cpPrev.face || cutPoint.edge.faceB == cpPrev.face)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Conflict test for a new point inside a face, reached when it has neither vertex nor edge
        /// set. Comparisons use cutPoint.face and the earlier point's feature; with a vertex
        /// partner, the two partners must be the same vertex in every branch that returns true.
        /// </summary>
        static bool CheckOnFaceCutPointConflictionOnFaceNotNullCaseEdgeInFacePlane(FaceCutPoint cutPoint, FaceCutPoint cpPrev)
        {
            if (cutPoint.cutPtOnBooleanObject.vertex != null)
            {
                if (cpPrev.vertex != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex != null)
                    {
                        // An earlier vertex point conflicts whenever both partners are the same
                        // vertex.
                        if (cpPrev.cutPtOnBooleanObject.vertex == cutPoint.cutPtOnBooleanObject.vertex
                            && cpPrev.cutPtOnBooleanObject.vertex != null)
                        {
                            return true;
                        }
                    }
                    else if (cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.edge != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex != null)
                    {
                        // An earlier edge point conflicts when the partners share a vertex and the
                        // edge is a side of cutPoint.face.
                        if (cpPrev.cutPtOnBooleanObject.vertex == cutPoint.cutPtOnBooleanObject.vertex
                            && cutPoint.face.faceEdges.Contains(cpPrev.edge))
                        {
                            return true;
                        }
                    }
                    else if (cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.face != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex != null)
                    {
                        // The same face with the same partner vertex, or the same face with an
                        // edge partner, is a conflict.
                        if (cpPrev.cutPtOnBooleanObject.vertex == cutPoint.cutPtOnBooleanObject.vertex &&
                            (cpPrev.face == cutPoint.face))
                        {
                            return true;
                        }
                    }
                    else if (cpPrev.cutPtOnBooleanObject.edge != null && (cpPrev.face == cutPoint.face))
                    {
                        return true;
                    }
                }
            }
            else if (cutPoint.cutPtOnBooleanObject.edge != null)
            {
                // With the partner on an edge, the first earlier point of any kind returns true,
                // so the new face point is stored only if the edge had no cut points yet.
                return true;
            }

            return false;
        }

        //checks for duplicates first
        static void AddCutPointIntoEdgeCutPointsCaseEdgeInFacePlane(FaceEdge edge, FaceCutPoint cutPoint)
        {
            // Stores cutPoint through AddCutPointToEdges unless it conflicts with a point already
            // in edge.cutPoints. The check is chosen from cutPoint's own location: vertex first,
            // then edge, otherwise the face check. An empty cutPoints list means the point is
            // always added.
            bool shouldDiscard = false;

            foreach (FaceCutPoint cpPrev in edge.cutPoints)
            {
                if (cutPoint.vertex != null)
                {
                    shouldDiscard = CheckOnFaceCutPointConflictionOnVertexNotNullCaseEdgeInFacePlane(cutPoint,cpPrev);
                }
                else if (cutPoint.edge != null)
                {
                    shouldDiscard = CheckOnFaceCutPointConflictionOnEdgeNotNullCaseEdgeInFacePlane(cutPoint, cpPrev);
                }
                else
                {
                    shouldDiscard = CheckOnFaceCutPointConflictionOnFaceNotNullCaseEdgeInFacePlane(cutPoint, cpPrev);
                }

                // shouldDiscard is overwritten on every pass, so the loop must stop at the first
                // true; otherwise a later non-conflicting point would reset it. Example: with
                // earlier points [A, B] where only A conflicts, the break after A keeps the new
                // point out.
                if (shouldDiscard) break;
            }

            if (!shouldDiscard)
            {
                // Only the cut point is passed on; the edge argument serves just to supply the
                // earlier points to compare against.
                AddCutPointToEdges(cutPoint);
            }
        }

        #endregion

        #region edges in face plane functions

        //NOT BEING CALLED
        static void FindEdgeCutOnSingleFaceCaseFaceInvalid_NotUsed(FaceEdge e, Face targetFace,
            BooleanBlockUnit targetFaceBlu, CutPointTarget objectBCutPtTarget, CutPointTarget objectACutPtTarget)
        {
            // Looks for one cut point where edge e meets targetFace and hands at most one point to
            // AddCutPointIntoEdgeCutPointsCaseEdgeNotInFacePlane, returning right after it. The
            // snap range comes from the component of e's vertA and is used as a per-axis
            // tolerance, so two points match when each of X, Y and Z differs by less than it. A
            // face whose first three vertices all lie within range of each other is handled as a
            // single point; otherwise each face edge is tested against e.
            float booleanSnapRange = Util.booleanSnapRange((Component)e.vertA.component);

            // Only vertices 0 to 2 are read, so the face must hold at least three vertices.
            Vertex v1 = targetFace.vertices[0];
            Vertex v2 = targetFace.vertices[1];
            Vertex v3 = targetFace.vertices[2];

            SlimDX.Vector3 vPos0 = v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
            SlimDX.Vector3 vPos1 = v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX;
            SlimDX.Vector3 vPos2 = v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX;

            // This collapse test uses the untransformed vPos_XXX values, while the positions
            // compared below are moved into world space with each component's frame
            // CombinedTransformationMatrix.
            if (Math.Abs(vPos0.X - vPos1.X) < booleanSnapRange
                && Math.Abs(vPos0.Y - vPos1.Y) < booleanSnapRange
                && Math.Abs(vPos0.Z - vPos1.Z) < booleanSnapRange
                && Math.Abs(vPos0.X - vPos2.X) < booleanSnapRange
                && Math.Abs(vPos0.Y - vPos2.Y) < booleanSnapRange
                && Math.Abs(vPos0.Z - vPos2.Z) < booleanSnapRange
                && Math.Abs(vPos1.X - vPos2.X) < booleanSnapRange
                && Math.Abs(vPos1.Y - vPos2.Y) < booleanSnapRange
                && Math.Abs(vPos1.Z - vPos2.Z) < booleanSnapRange)
            {
                FaceCutPoint cutPoint2 = null;
                // v is the collapsed face's position; v1a and v2a are e's endpoints in the same
                // space.
                SlimDX.Vector3 v = SlimDX.Vector3.TransformCoordinate(vPos0, v1.component.frame.CombinedTransformationMatrix);
                SlimDX.Vector3 v1a = SlimDX.Vector3.TransformCoordinate(e.vertA.component.ar_VertexGeometryInfos[e.vertA.vertexIndexInArray].vPos_XXX, e.vertA.component.frame.CombinedTransformationMatrix);
                SlimDX.Vector3 v2a = SlimDX.Vector3.TransformCoordinate(e.vertB.component.ar_VertexGeometryInfos[e.vertB.vertexIndexInArray].vPos_XXX, e.vertB.component.frame.CombinedTransformationMatrix);
                // The face point is matched to e's vertA, then vertB, then to a spot along e; the
                // first match fixes where the partner cutPoint2 lies on e.
                if (Math.Abs(v.X - v1a.X) < booleanSnapRange
                    && Math.Abs(v.Y - v1a.Y) < booleanSnapRange
                    && Math.Abs(v.Z - v1a.Z) < booleanSnapRange)
                {
                    cutPoint2 = new FaceCutPoint(e, targetFace);
                    cutPoint2.vertex = e.vertA;
                }
                else if (Math.Abs(v.X - v2a.X) < booleanSnapRange
                    && Math.Abs(v.Y - v2a.Y) < booleanSnapRange
                    && Math.Abs(v.Z - v2a.Z) < booleanSnapRange)
                {
                    cutPoint2 = new FaceCutPoint(e, targetFace);
                    cutPoint2.vertex = e.vertB;
                }
                else
                {
                    float edgePosition03;
                    // PointSnapsToLine reports through edgePosition03 where v falls along v1a to
                    // v2a; that value becomes the partner's edgePosition.
                    if (My3DUtil.PointSnapsToLine(v, v1a, v2a, booleanSnapRange, true, out edgePosition03))
                    {
                        cutPoint2 = new FaceCutPoint(e, targetFace);
                        cutPoint2.edge = e;
                        cutPoint2.edgePosition = edgePosition03;
                    }
                }

                if (cutPoint2 != null)
                {
                    // cutPoint3 carries the face side (its first vertex) and cutPoint2 the e side;
                    // each is set as the other's cutPtOnBooleanObject before the priority test,
                    // which receives the face-side point.
                    FaceCutPoint cutPoint3 = new FaceCutPoint(e, targetFace);
                    cutPoint3.vertex = v1;
                    cutPoint3.cutPtOnBooleanObject = cutPoint2;
                    cutPoint2.cutPtOnBooleanObject = cutPoint3;


                    // When CutPointMatchesPriority rejects the point nothing is stored and the
                    // method ends.
                    if (Util.CutPointMatchesPriority(cutPoint3, objectBCutPtTarget, objectACutPtTarget))
                    {
                        Util.AddCutPointIntoEdgeCutPointsCaseEdgeNotInFacePlane(e, cutPoint3);
                        return;
                    }
                }
            }
            else
            {
                // Each face edge fe2 is tried in list order; the first one that yields a cut pair
                // ends the scan, whether or not it is stored.
                foreach (FaceEdge fe2 in targetFace.faceEdges)
                {
                    // v34 and v35 are fe2's endpoints and v36 and v37 are e's, all in world space.
                    SlimDX.Vector3 v34 = SlimDX.Vector3.TransformCoordinate(fe2.vertA.component.ar_VertexGeometryInfos[fe2.vertA.vertexIndexInArray].vPos_XXX, fe2.vertA.component.frame.CombinedTransformationMatrix);
                    SlimDX.Vector3 v35 = SlimDX.Vector3.TransformCoordinate(fe2.vertB.component.ar_VertexGeometryInfos[fe2.vertB.vertexIndexInArray].vPos_XXX, fe2.vertB.component.frame.CombinedTransformationMatrix);
                    SlimDX.Vector3 v36 = SlimDX.Vector3.TransformCoordinate(e.vertA.component.ar_VertexGeometryInfos[e.vertA.vertexIndexInArray].vPos_XXX, e.vertA.component.frame.CombinedTransformationMatrix);
                    SlimDX.Vector3 v37 = SlimDX.Vector3.TransformCoordinate(e.vertB.component.ar_VertexGeometryInfos[e.vertB.vertexIndexInArray].vPos_XXX, e.vertB.component.frame.CombinedTransformationMatrix);
                    // A face edge whose endpoints coincide within range, compared untransformed,
                    // is treated as one point at v34 and matched to e as the collapsed face was
                    // above.
                    if (Math.Abs(fe2.vertA.component.ar_VertexGeometryInfos[fe2.vertA.vertexIndexInArray].vPos_XXX.X - fe2.vertB.component.ar_VertexGeometryInfos[fe2.vertB.vertexIndexInArray].vPos_XXX.X) < booleanSnapRange
                        && Math.Abs(fe2.vertA.component.ar_VertexGeometryInfos[fe2.vertA.vertexIndexInArray].vPos_XXX.Y - fe2.vertB.component.ar_VertexGeometryInfos[fe2.vertB.vertexIndexInArray].vPos_XXX.Y) < booleanSnapRange
                        && Math.Abs(fe2.vertA.component.ar_VertexGeometryInfos[fe2.vertA.vertexIndexInArray].vPos_XXX.Z - fe2.vertB.component.ar_VertexGeometryInfos[fe2.vertB.vertexIndexInArray].vPos_XXX.Z) < booleanSnapRange)
                    {

                        FaceCutPoint cutPoint2 = null;
                        float edgePosition04;

                        if (Math.Abs(v34.X - v36.X) < booleanSnapRange
                            && Math.Abs(v34.Y - v36.Y) < booleanSnapRange
                            && Math.Abs(v34.Z - v36.Z) < booleanSnapRange)
                        {
                            cutPoint2 = new FaceCutPoint(e, targetFace);
                            cutPoint2.vertex = e.vertA;
                        }
                        else if (Math.Abs(v34.X - v37.X) < booleanSnapRange
                            && Math.Abs(v34.Y - v37.Y) < booleanSnapRange
                            && Math.Abs(v34.Z - v37.Z) < booleanSnapRange)
                        {
                            cutPoint2 = new FaceCutPoint(e, targetFace);
                            cutPoint2.vertex = e.vertB;
                        }
                        else
                        {
                            if (My3DUtil.PointSnapsToLine(v34, v36, v37, booleanSnapRange, true, out edgePosition04))
                            {
                                cutPoint2 = new FaceCutPoint(e, targetFace);
                                cutPoint2.edge = e;
                                cutPoint2.edgePosition = edgePosition04;
                            }
                        }

                        if (cutPoint2 != null)
                        {
                            // The point offered for storage holds fe2.vertA on the face side,
                            // linked to cutPoint2 on e.
                            FaceCutPoint cutPoint4 = new FaceCutPoint(e, targetFace);
                            cutPoint4.vertex = fe2.vertA;
                            cutPoint4.cutPtOnBooleanObject = cutPoint2;
                            cutPoint2.cutPtOnBooleanObject = cutPoint4;

                            if (Util.CutPointMatchesPriority(cutPoint4, objectBCutPtTarget, objectACutPtTarget))
                            {
                                Util.AddCutPointIntoEdgeCutPointsCaseEdgeNotInFacePlane(e, cutPoint4);
                                return;
                            }

                            // A match rejected by priority still stops the scan, so later face
                            // edges are not tried.
                            break;
                        }
                    }
                    else
                    {

                        float edgePosition05;
                        float edgePosition06;

                        // For a face edge of real length, GetCrossLineIntersectPosition must first
                        // report a crossing within range; by the use below, edgePosition06 is the
                        // position along e (v36 to v37) and edgePosition05 the position along fe2
                        // (v34 to v35).
                        if (LanlaNor.My3DUtil.GetCrossLineIntersectPosition(v36, v37,
                            v34, v35, booleanSnapRange, out edgePosition05, out edgePosition06))
                        {
                            FaceCutPoint cutPoint2 = null;
                            FaceCutPoint cutPoint3 = null;

                            // Endpoint pairs are tried as e.vertA with fe2.vertA, e.vertA with
                            // fe2.vertB, e.vertB with fe2.vertA, then e.vertB with fe2.vertB;
                            // cutPoint3 always holds e's feature and cutPoint2 fe2's.
                            if (Math.Abs(v36.X - v34.X) < booleanSnapRange
                                && Math.Abs(v36.Y - v34.Y) < booleanSnapRange
                                && Math.Abs(v36.Z - v34.Z) < booleanSnapRange)
                            {
                                cutPoint3 = new FaceCutPoint(e, targetFace);
                                cutPoint3.vertex = e.vertA;
                                cutPoint2 = new FaceCutPoint(e, targetFace);
                                cutPoint2.vertex = fe2.vertA;
                            }
                            else if (Math.Abs(v36.X - v35.X) < booleanSnapRange
                                && Math.Abs(v36.Y - v35.Y) < booleanSnapRange
                                && Math.Abs(v36.Z - v35.Z) < booleanSnapRange)
                            {
                                cutPoint3 = new FaceCutPoint(e, targetFace);
                                cutPoint3.vertex = e.vertA;
                                cutPoint2 = new FaceCutPoint(e, targetFace);
                                cutPoint2.vertex = fe2.vertB;
                            }
                            else if (Math.Abs(v37.X - v34.X) < booleanSnapRange
                                && Math.Abs(v37.Y - v34.Y) < booleanSnapRange
                                && Math.Abs(v37.Z - v34.Z) < booleanSnapRange)
                            {
                                cutPoint3 = new FaceCutPoint(e, targetFace);
                                cutPoint3.vertex = e.vertB;
                                cutPoint2 = new FaceCutPoint(e, targetFace);
                                cutPoint2.vertex = fe2.vertA;
                            }
                            else if (Math.Abs(v37.X - v35.X) < booleanSnapRange
                                && Math.Abs(v37.Y - v35.Y) < booleanSnapRange
                                && Math.Abs(v37.Z - v35.Z) < booleanSnapRange)
                            {
                                cutPoint3 = new FaceCutPoint(e, targetFace);
                                cutPoint3.vertex = e.vertB;
                                cutPoint2 = new FaceCutPoint(e, targetFace);
                                cutPoint2.vertex = fe2.vertB;
                            }
                            else
                            {
                                // Without a shared endpoint, an endpoint of fe2 lying on e is
                                // tried first, then an endpoint of e lying on fe2; edgePosition07
                                // is the position on whichever edge the endpoint snaps to.
                                float edgePosition07;
                                if (My3DUtil.PointSnapsToLine(v34, v36, v37, booleanSnapRange, true, out edgePosition07))
                                {
                                    cutPoint3 = new FaceCutPoint(e, targetFace);
                                    cutPoint3.edge = e;
                                    cutPoint3.edgePosition = edgePosition07;
                                    cutPoint2 = new FaceCutPoint(e, targetFace);
                                    cutPoint2.vertex = fe2.vertA;
                                }
                                else if (My3DUtil.PointSnapsToLine(v35, v36, v37, booleanSnapRange, true, out edgePosition07))
                                {
                                    cutPoint3 = new FaceCutPoint(e, targetFace);
                                    cutPoint3.edge = e;
                                    cutPoint3.edgePosition = edgePosition07;
                                    cutPoint2 = new FaceCutPoint(e, targetFace);
                                    cutPoint2.vertex = fe2.vertB;
                                }
                                else if (My3DUtil.PointSnapsToLine(v36, v34, v35, booleanSnapRange, true, out edgePosition07))
                                {
                                    cutPoint3 = new FaceCutPoint(e, targetFace);
                                    cutPoint3.vertex = e.vertA;
                                    cutPoint2 = new FaceCutPoint(e, targetFace);
                                    cutPoint2.edge = fe2;
                                    cutPoint2.edgePosition = edgePosition07;
                                }
                                else if (My3DUtil.PointSnapsToLine(v37, v34, v35, booleanSnapRange, true, out edgePosition07))
                                {
                                    cutPoint3 = new FaceCutPoint(e, targetFace);
                                    cutPoint3.vertex = e.vertB;
                                    cutPoint2 = new FaceCutPoint(e, targetFace);
                                    cutPoint2.edge = fe2;
                                    cutPoint2.edgePosition = edgePosition07;
                                }
                                else if (edgePosition05 > 0.0 && edgePosition05 < 1.0
                                    && edgePosition06 > 0.0 && edgePosition06 < 1.0)
                                {
                                    // Example: e from (0,0,0) to (2,0,0) with edgePosition06 =
                                    // 0.25 gives r1 = (0.5,0,0); fe2 from (0.5,-1,0) to (0.5,1,0)
                                    // with edgePosition05 = 0.5 gives r2 = (0.5,0,0), so both cut
                                    // points land on edges at those positions.
                                    SlimDX.Vector3 r1 = v36 + edgePosition06 * (v37 - v36);
                                    SlimDX.Vector3 r2 = v34 + edgePosition05 * (v35 - v34);

                                    if (Math.Abs(r1.X - r2.X) < booleanSnapRange
                                        && Math.Abs(r1.Y - r2.Y) < booleanSnapRange
                                        && Math.Abs(r1.Z - r2.Z) < booleanSnapRange)
                                    {
                                        cutPoint3 = new FaceCutPoint(e, targetFace);
                                        cutPoint3.edge = e;
                                        cutPoint3.edgePosition = edgePosition06;
                                        cutPoint2 = new FaceCutPoint(e, targetFace);
                                        cutPoint2.edge = fe2;
                                        cutPoint2.edgePosition = edgePosition05;
                                    }
                                }
                            }

                            // If no case matched, cutPoint2 stays null and the loop moves on to
                            // the next face edge.
                            if (cutPoint2 != null)
                            {
                                // As in the collapsed cases, the point offered for storage holds
                                // the face edge's feature and its partner holds e's.
                                cutPoint2.cutPtOnBooleanObject = cutPoint3;
                                cutPoint3.cutPtOnBooleanObject = cutPoint2;

                                if (Util.CutPointMatchesPriority(cutPoint2, objectBCutPtTarget, objectACutPtTarget))
                                {
                                    Util.AddCutPointIntoEdgeCutPointsCaseEdgeNotInFacePlane(e, cutPoint2);
                                    return;
                                }
                                
                                // A pair rejected by priority still ends the scan.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Face-invalid counterpart of the vertex conflict test above, with the same branch layout.
        /// The difference lies in earlier edge points with a partner vertex or edge: adjacency to
        /// cutPoint.vertex is taken from BaseVertex.ContainsEdge against
        /// cpPrev.edge.edge.sourceEdge instead of the faces around the vertex, so cpPrev.edge.edge
        /// must be set in those branches.
        /// </summary>
        static bool CheckOnFaceCutPointConflictionOnVertexNotNullCaseFaceInvalid(FaceCutPoint cutPoint, FaceCutPoint cpPrev)
        {
            if (cutPoint.cutPtOnBooleanObject.vertex != null)
            {
                if (cpPrev.vertex != null)
                {
                    // The same mesh vertex already cut is a duplicate.
                    if (cpPrev.vertex == cutPoint.vertex)
                    {
                        return true;
                    }
                    else if (cpPrev.cutPtOnBooleanObject.vertex != null)
                    {
                        // A shared partner vertex plus an in-range face around cutPoint.vertex
                        // holding cpPrev.vertex is a conflict, exactly as in the plane case.
                        if (cutPoint.cutPtOnBooleanObject.vertex == cpPrev.cutPtOnBooleanObject.vertex)
                        {
                            Component c = (Component)cutPoint.vertex.component;
                            foreach (Face f in c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faces)
                            {
                                if (f.outsideCutRange == false && f.vertices.Contains(cpPrev.vertex))
                                    return true;
                            }
                        }
                    }
                    else if (cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.edge != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex != null)
                    {
                        // With a shared partner vertex, the earlier edge's source edge must touch
                        // cutPoint.vertex; no face or cut-range test is made.
                        if (cutPoint.cutPtOnBooleanObject.vertex == cpPrev.cutPtOnBooleanObject.vertex
                            && BaseVertex.ContainsEdge(cutPoint.vertex, cpPrev.edge.edge.sourceEdge))
                        {
                            return true;
                        }
                    }
                    else if (cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                        // With an edge partner, a source edge touching the vertex is enough;
                        // otherwise an in-range invalid face around the vertex that holds
                        // cpPrev.edge also counts.
                        Component c = (Component)cutPoint.vertex.component;
                        if (BaseVertex.ContainsEdge(cutPoint.vertex, cpPrev.edge.edge.sourceEdge))
                            return true;

                        foreach (Face f in c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faces)
                        {
                            if (f.outsideCutRange == false && f.isInvalidFace && f.faceEdges.Contains(cpPrev.edge))
                                return true;
                        }
                    }
                }
                else if (cpPrev.face != null)
                {
                    // Face tests match the plane version: the earlier face must surround
                    // cutPoint.vertex.
                    if (cpPrev.cutPtOnBooleanObject.vertex != null)
                    {
                        Component c = (Component)cutPoint.vertex.component;
                        if (cutPoint.cutPtOnBooleanObject.vertex == cpPrev.cutPtOnBooleanObject.vertex
                            && c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faces.Contains(cpPrev.face))
                        {
                            return true;
                        }
                    }
                    else if (cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                        Component c = (Component)cutPoint.vertex.component;
                        if (c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faces.Contains(cpPrev.face))
                            return true;
                    }
                }
            }
            else if (cutPoint.cutPtOnBooleanObject.edge != null)
            {
                // Partner on an edge: the same vertex, an adjacent edge with an edge partner, or a
                // surrounding face with an edge partner is a conflict; here adjacency uses the
                // vertex's faceEdges list rather than ContainsEdge.
                if (cpPrev.vertex != null)
                {
                    if (cpPrev.vertex == cutPoint.vertex)
                    {
                        return true;
                    }
                    else if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.edge != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                        Component c = (Component)cutPoint.vertex.component;
                        if (c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faceEdges.Contains(cpPrev.edge))
                            return true;

                        foreach (Face f in c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faces)
                        {
                            if (f.outsideCutRange == false && f.isInvalidFace && f.faceEdges.Contains(cpPrev.edge))
                                return true;
                        }
                    }
                }
                else if (cpPrev.face != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex == null && (cpPrev.cutPtOnBooleanObject.edge != null) && (cpPrev.cutPtOnBooleanObject.edge != null))
                    { 
                        Component c = (Component)cutPoint.vertex.component;
                        if (c.ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faces.Contains(cpPrev.face))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Face-invalid counterpart of the edge conflict test, again walking only faceA and faceB
        /// of cutPoint.edge. A repeat of the same mesh edge is a duplicate for either partner kind,
        /// and when both partners are on edges the earlier edge must lie on one of those faces that
        /// is flagged isInvalidFace.
        /// </summary>
        static bool CheckOnFaceCutPointConflictionOnEdgeNotNullCaseFaceInvalid(FaceCutPoint cutPoint, FaceCutPoint cpPrev)
        {
            if (cutPoint.cutPtOnBooleanObject.vertex != null)
            {
                if (cpPrev.vertex != null)
                {
                    // An earlier vertex point with a shared partner vertex conflicts when faceA or
                    // faceB has that vertex as a corner, with no outsideCutRange test on either
                    // face.
                    if (cpPrev.cutPtOnBooleanObject.vertex != null)
                    {
                        if (cpPrev.cutPtOnBooleanObject.vertex == cutPoint.cutPtOnBooleanObject.vertex)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                Face f;
                                if (i == 0)
                                    f = cutPoint.edge.faceA;
                                else
                                    f = cutPoint.edge.faceB;
                                //no fooling around with outside's here, thought about checking if outside but no
                                //cuz still might leave dups
                                if (f != null && f.vertices.Contains(cpPrev.vertex))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    else if (cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            Face f;
                            if (i == 0)
                                f = cutPoint.edge.faceA;
                            else
                                f = cutPoint.edge.faceB;
                            if (f != null && f.isInvalidFace && f.faceEdges.Contains(cpPrev.edge))
                            {
                                return true;
                            }
                        }
                    }
                }
                else if (cpPrev.edge != null)
                {
                    if (cpPrev.edge == cutPoint.edge)
                    {
                        return true;
                    }
                    else if (cpPrev.cutPtOnBooleanObject.vertex != null)
                    {
                        // With a shared partner vertex, the earlier edge must be a side of either
                        // neighbouring face, valid or not.
                        if (cpPrev.cutPtOnBooleanObject.vertex == cutPoint.cutPtOnBooleanObject.vertex)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                Face f;
                                if (i == 0)
                                    f = cutPoint.edge.faceA;
                                else
                                    f = cutPoint.edge.faceB;
                                if (f != null && f.faceEdges.Contains(cpPrev.edge))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    else if (cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                        // With an edge partner, only a neighbouring face flagged isInvalidFace can
                        // link the two edges.
                        for (int i = 0; i < 2; i++)
                        {
                            Face f;
                            if (i == 0)
                                f = cutPoint.edge.faceA;
                            else
                                f = cutPoint.edge.faceB;
                            if (f != null && f.isInvalidFace && f.faceEdges.Contains(cpPrev.edge))
                            {
                                return true;
                            }
                        }
                    }
                }
                else if (cpPrev.face != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
            }
            else if (cutPoint.cutPtOnBooleanObject.edge != null)
            {
                if (cpPrev.vertex != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.edge != null)
                {
                    if (cpPrev.edge == cutPoint.edge)
                    {
                        return true;
                    }
                    else if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.face != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex == null)
                    {
                        if (cpPrev.cutPtOnBooleanObject.edge != null)
                        {
                        }
                    }
                }
            }

            return false;
        }

        static bool CheckOnFaceCutPointConflictionOnFaceNotNullCaseFaceInvalid(FaceCutPoint cutPoint, FaceCutPoint cpPrev)
        {
            if (cutPoint.cutPtOnBooleanObject.vertex != null)
            {
                if (cpPrev.vertex != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.edge != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.face != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {

                    }
                }
            }
            else if (cutPoint.cutPtOnBooleanObject.edge != null)
            {
                if (cpPrev.vertex != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.edge != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex == null && cpPrev.cutPtOnBooleanObject.edge != null)
                    {
                    }
                }
                else if (cpPrev.face != null)
                {
                    if (cpPrev.cutPtOnBooleanObject.vertex == null)
                    {
                        if (cpPrev.cutPtOnBooleanObject.edge != null)
                        {
                        }
                    }
                }
            }

            return false;
        }

        #endregion
    }
}
