/*
 * Finds contact points between one element of boolean object B and one element of object A: vertex
 * against edge, edge against vertex, edge against edge, vertex against face, and edge against
 * face. Each hit is recorded as a pair of FaceCutPoint objects linked to each other through
 * cutPtOnBooleanObject. The first five methods start with a cheap cube test around element
 * centres. Unless FindEdgeCutOnSingleFace_NotConflictCheck is set, they then skip contacts already
 * stored in the cutPoints of B's edges, and finally test geometry against booleanSnapRange using
 * world positions held by each BooleanBlockUnit. Both points of a pair share one
 * SubobjectMiscInfo, and only the point lying on A's element goes through CutPointMatchesPriority
 * and then AddCutPointToEdges. The last method handles an edge lying in a face's plane; it
 * transforms vertex positions itself and stores points through
 * AddCutPointIntoEdgeCutPointsCaseEdgeInFacePlane.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        //these methods are only valid when neither edge containes face lies in face plane
        private static bool FindEdgeCutOnSingleFace_VertexToEdge(Vertex edgeVert, FaceEdge edge,
            BooleanBlockUnit bluA, BooleanBlockUnit bluB,
            ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget, float booleanSnapRange)
       {
            // edgeVert is read from bluB and the ends of edge from bluA further down, so here the
            // vertex belongs to object B and the edge to object A.
            Vector3 iPos = bluB.vertexWorldPositions[edgeVert.vertexIndexInArray];
            Vector3 iEdgeCenter = edge.center;
            // Cube rejection: on every axis the vertex must lie within the edge radius plus twice
            // the snap range of the edge centre. For example, radius 1 with snap 0.01 gives a
            // range of 1.02, so a vertex 1.5 away on X returns false before any line test.
            float range = edge.radius + 2 * booleanSnapRange;
            if (Math.Abs(iPos.X - iEdgeCenter.X) > range ||
                Math.Abs(iPos.Y - iEdgeCenter.Y) > range ||
                Math.Abs(iPos.Z - iEdgeCenter.Z) > range)
            {
                return false;
            }
            // True only when this call adds at least one pair; cut points left by earlier calls do
            // not count, unlike the edge-based methods below.
            bool anyNewCut = false;
            // Stays null because a vertex-to-edge contact involves no face, so every FaceCutPoint
            // here is built with a null face.
            Face targetFace = null;

            // Walks every edge of object B that meets edgeVert and creates a separate pair for
            // each incident edge, so each of those edges records the contact.
            for (int j = 0; j < bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].numEdges; j++)
            {
                // The first eight incident edge indices sit in fields edge0 to edge7 and the rest
                // in edgesExtended from index 0; for example, j = 9 reads edgesExtended[1].
                int sgParentEdgeIndex;
                if (j == 0) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge0;
                else if (j == 1) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge1;
                else if (j == 2) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge2;
                else if (j == 3) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge3;
                else if (j == 4) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge4;
                else if (j == 5) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge5;
                else if (j == 6) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge6;
                else if (j == 7) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge7;
                else sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edgesExtended[j - 8];

                FaceEdge containedFromEdge = (FaceEdge)bluB.faceEdges[sgParentEdgeIndex];

                // Overwrites the parameter for the rest of the call. Each iteration picks ON_EDGE
                // when the incident FaceEdge has an underlying edge and ON_FACE otherwise, and
                // that value feeds both the new points and the priority check.
                objectBCutPtTarget = containedFromEdge.edge != null ? ModelDesigner.CutPointTarget.ON_EDGE : ModelDesigner.CutPointTarget.ON_FACE; //For dragger object A gets some cut point

                //!FindEdgeCutOnSingleFace_NotConflictCheck时为适应非受限操作（构造菱形条带截面多面体）
                bool conflict = false;
                // Scans cut points already on this incident edge; a match means this
                // vertex-to-edge contact was recorded before, so no pair is built for this edge.
                if (!FindEdgeCutOnSingleFace_NotConflictCheck)
                {
                    foreach (ModelDesigner.FaceCutPoint checkpt in containedFromEdge.cutPoints)
                    {
                        if (checkpt.vertex != null)
                        {
                            // Blocks when a cut point at either end of the target edge is already
                            // paired with this same vertex.
                            if (( checkpt.vertex == edge.vertA || checkpt.vertex == edge.vertB)
                                && checkpt.cutPtOnBooleanObject.vertex != null && checkpt.cutPtOnBooleanObject.vertex == edgeVert)
                            {
                                conflict = true;
                                break;
                            }
                        }
                        else if (checkpt.edge != null && checkpt.edge == edge)
                        {
                            // Blocks when a cut point on the target edge itself has a partner that
                            // is this vertex or that has no vertex at all.
                            if (checkpt.cutPtOnBooleanObject.vertex == null || checkpt.cutPtOnBooleanObject.vertex == edgeVert)
                            {
                                conflict = true;
                                break;
                            }
                        }
                        // This broader test rejects any cut point that already refers to the
                        // target edge or its end vertices and is paired with this same vertex.
                        if ((checkpt.edge == edge || checkpt.vertex == edge.vertA || checkpt.vertex == edge.vertB)
                            && checkpt.cutPtOnBooleanObject.vertex != null && checkpt.cutPtOnBooleanObject.vertex == edgeVert)
                        {
                            conflict = true;
                            break;
                        }
                    }
                }

                if (!conflict)
                {
                    // These three positions do not depend on j, so the snap test gives the same
                    // answer for every incident edge; only containedFromEdge changes between
                    // iterations.
                    Vector3 p1 = bluB.vertexWorldPositions[edgeVert.vertexIndexInArray];
                    Vector3 p2 = bluA.vertexWorldPositions[edge.vertA.vertexIndexInArray];
                    Vector3 p3 = bluA.vertexWorldPositions[edge.vertB.vertexIndexInArray];
                    float position1;
                    // When the vertex snaps onto the line through the edge's ends, position1 is
                    // stored below as the edge-side point's edgePosition.
                    if (My3DUtil.PointSnapsToLine(p1, p2, p3, booleanSnapRange, true, out position1))
                    {
                        // targetPoint is the B vertex side of the pair and otherPoint the A edge
                        // side; both carry the incident B edge as their source.
                        ModelDesigner.FaceCutPoint targetPoint = new ModelDesigner.FaceCutPoint(containedFromEdge, targetFace, objectBCutPtTarget, objectACutPtTarget);
                        targetPoint.vertex = edgeVert;
                        ModelDesigner.FaceCutPoint otherPoint = new ModelDesigner.FaceCutPoint(containedFromEdge, targetFace, objectBCutPtTarget, objectACutPtTarget);
                        otherPoint.edge = edge;
                        otherPoint.edgePosition = position1;

                        // Later assignments win: the vertex's info is used unless the edge's
                        // source edge has an info array, in which case that entry replaces it.
                        SubobjectMiscInfo miscInfo = null;
                        //从edge那获取，因为有可能是菱形带刀的新建边
                        if(targetPoint.vertex.component.ar_SubobjectMiscInfo_Vertex!=null)
                            miscInfo = (targetPoint.vertex.component.ar_SubobjectMiscInfo_Vertex[targetPoint.vertex.vertexIndexInArray]);
                        if (otherPoint.edge.edge!=null
                            && otherPoint.edge.edge.sourceEdge!=null
                            && otherPoint.edge.edge.sourceEdge.component.ar_SubobjectMiscInfo_Edge != null)
                            miscInfo = (otherPoint.edge.edge.sourceEdge.component.ar_SubobjectMiscInfo_Edge[otherPoint.edge.edge.sourceEdge.edgeIndexInArray]);

                        // Both halves of the pair share one info object, so either side reports
                        // the same sub-object data.
                        targetPoint.subobjectMiscInfo = miscInfo;
                        otherPoint.subobjectMiscInfo = miscInfo;

                        // The mutual links let code holding either point reach its partner; the
                        // conflict scans in this file read partners through cutPtOnBooleanObject.
                        otherPoint.cutPtOnBooleanObject = targetPoint;
                        targetPoint.cutPtOnBooleanObject = otherPoint;

                        // Only the A side is checked and added. If it fails, the loop moves on to
                        // the next incident edge without setting anyNewCut.
                        if (!CutPointMatchesPriority(otherPoint, objectBCutPtTarget, objectACutPtTarget))
                        {
                            continue;
                        }

                        // anyNewCut is set only after a pair has been handed to
                        // AddCutPointToEdges.
                        AddCutPointToEdges(otherPoint);
                        anyNewCut = true;
                    }
                }
            }

            return anyNewCut;
        }
        /// <summary>
        /// Mirror of the vertex-to-edge case: vert is read from bluA and e from bluB, so here the
        /// vertex belongs to object A and the edge to object B.
        /// </summary>
        private static bool FindEdgeCutOnSingleFace_EdgeToVertex(FaceEdge e, Vertex vert,
            BooleanBlockUnit bluA, BooleanBlockUnit bluB,
            ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget, float booleanSnapRange)
        {
            Vector3 vPos = bluA.vertexWorldPositions[vert.vertexIndexInArray];
            Vector3 edgePos = e.center;
            // Same cube rejection as in the vertex-to-edge case, around the centre of e.
            float range = e.radius + 2 * booleanSnapRange;
            if (Math.Abs(vPos.X - edgePos.X) > range ||
                Math.Abs(vPos.Y - edgePos.Y) > range ||
                Math.Abs(vPos.Z - edgePos.Z) > range)
            {
                return false;
            }
            // No face is involved, so both points are built with a null face.
            Face targetFace = null;

            // The check compares only the vertex field: any cut point on e whose vertex is vert
            // blocks a new pair, whatever its partner is.
            if (!FindEdgeCutOnSingleFace_NotConflictCheck)
            {
                bool skip = false;
                foreach (ModelDesigner.FaceCutPoint checkpt in e.cutPoints)
                {
                    if (checkpt.vertex == vert)
                    {
                        skip = true;
                        break;
                    }
                }
                if (skip)
                {
                    // The scan found a match, so Count is at least one and this early return
                    // always yields true.
                    return e.cutPoints.Count > 0;
                }
            }

            // p1 comes from A and p2, p3 from B, so the test is whether A's vertex snaps onto the
            // line of B's edge.
            Vector3 p1 = bluA.vertexWorldPositions[vert.vertexIndexInArray];
            Vector3 p2 = bluB.vertexWorldPositions[e.vertA.vertexIndexInArray];
            Vector3 p3 = bluB.vertexWorldPositions[e.vertB.vertexIndexInArray];
            float position1;
            if (My3DUtil.PointSnapsToLine(p1, p2, p3, booleanSnapRange, true, out position1))
            {
                // srcPt is the B edge side and carries position1 as its edgePosition; targetPoint
                // is the A vertex side.
                ModelDesigner.FaceCutPoint srcPt = new ModelDesigner.FaceCutPoint(e, targetFace, objectBCutPtTarget, objectACutPtTarget);
                srcPt.edge = e;
                srcPt.edgePosition = position1;

                ModelDesigner.FaceCutPoint targetPoint = new ModelDesigner.FaceCutPoint(e, targetFace, objectBCutPtTarget, objectACutPtTarget);
                targetPoint.vertex = vert;
                // The priority is the reverse of the vertex-to-edge case: the edge's source info
                // is taken first, and the vertex's info replaces it whenever the vertex's
                // component has an info array.
                SubobjectMiscInfo miscInfo = null;
                //从e获取，因为有可能是菱形带刀的新建边
                if (srcPt.edge.edge != null
                    && srcPt.edge.edge.sourceEdge != null
                    && srcPt.edge.edge.sourceEdge.component.ar_SubobjectMiscInfo_Edge != null)
                    miscInfo = (srcPt.edge.edge.sourceEdge.component.ar_SubobjectMiscInfo_Edge[srcPt.edge.edge.sourceEdge.edgeIndexInArray]);
                if (targetPoint.vertex.component.ar_SubobjectMiscInfo_Vertex != null)
                    miscInfo = (targetPoint.vertex.component.ar_SubobjectMiscInfo_Vertex[targetPoint.vertex.vertexIndexInArray]);

                srcPt.subobjectMiscInfo = miscInfo;
                targetPoint.subobjectMiscInfo = miscInfo;

                targetPoint.cutPtOnBooleanObject = srcPt;
                srcPt.cutPtOnBooleanObject = targetPoint;
                // The A side, the vertex point, is checked and added; if it fails, the pair is
                // dropped.
                if (CutPointMatchesPriority(targetPoint, objectBCutPtTarget, objectACutPtTarget))
                {
                    AddCutPointToEdges(targetPoint);
                }
            }
            // Returns whether e holds any cut point, including ones recorded by earlier calls, so
            // true does not prove this call added one.
            return e.cutPoints.Count > 0;
        }
        /// <summary>
        /// Finds the crossing of B's edge e with A's edge and records a position on each of them.
        /// </summary>
        private static bool FindEdgeCutOnSingleFace_EdgeToEdge(FaceEdge e, FaceEdge edge,
            BooleanBlockUnit bluA/*这个是用于切割的边所在的模型信息*/, BooleanBlockUnit bluB/*这个是用于切割e所在的模型信息*/,
            ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget, float booleanSnapRange)
        {
            Vector3 edgeCenter = edge.center;
            Vector3 edgeCenter1 = e.center;
            // Both radii are summed for the cube test; for example, radii 1 and 0.5 with snap 0.01
            // give a range of 1.52.
            float range = e.radius + edge.radius + 2f * booleanSnapRange;
            if (Math.Abs(edgeCenter.X - edgeCenter1.X) > range ||
                Math.Abs(edgeCenter.Y - edgeCenter1.Y) > range ||
                Math.Abs(edgeCenter.Z - edgeCenter1.Z) > range)
            {
                return false;
            }
            Face targetFace = null;
            // Set when e already holds a cut point at an end of edge or on edge itself. No pair is
            // built then, but the return still reflects the cut points e already has.
            bool ruleOut = false;
            if (!FindEdgeCutOnSingleFace_NotConflictCheck)
            {
                foreach (ModelDesigner.FaceCutPoint csiPt in e.cutPoints)
                {
                    if (csiPt.vertex != null)
                    {
                        if (csiPt.vertex == edge.vertA || csiPt.vertex == edge.vertB)
                        {
                            ruleOut = true;
                            break;
                        }
                    }
                    else if (csiPt.edge != null && csiPt.edge == edge)
                    {
                        ruleOut = true;
                        break;
                    }
                }
            }
            if (!ruleOut)
            {
                // p1, p2 span B's edge e and p3, p4 span A's edge. As the reconstruction below
                // shows, position1 is applied to the second line and position2 to the first.
                Vector3 p1 = bluB.vertexWorldPositions[e.vertA.vertexIndexInArray];
                Vector3 p2 = bluB.vertexWorldPositions[e.vertB.vertexIndexInArray];
                Vector3 p3 = bluA.vertexWorldPositions[edge.vertA.vertexIndexInArray];
                Vector3 p4 = bluA.vertexWorldPositions[edge.vertB.vertexIndexInArray];
                float position1;
                float position2;
                // Both positions must lie strictly inside (0, 1), so a crossing exactly at an
                // endpoint is not recorded by this method.
                if (My3DUtil.GetCrossLineIntersectPosition(p1, p2, p3, p4, booleanSnapRange, out position1, out position2)
                    && position1 > 0 && position1 < 1
                    && position2 > 0 && position2 < 1)
                {
                    // Rebuilds the crossing on each line and requires the two points to agree
                    // within the snap range on every axis, which rejects skew lines that pass
                    // further apart. For example, with snap 0.01, points that differ by 0.02 in Z
                    // fail.
                    Vector3 posOnEd = p1 + (p2 - p1) * position2;
                    Vector3 posOnEdge = p3 + (p4 - p3) * position1;
                    if (Math.Abs(posOnEd.X - posOnEdge.X) < booleanSnapRange
                        && Math.Abs(posOnEd.Y - posOnEdge.Y) < booleanSnapRange
                        && Math.Abs(posOnEd.Z - posOnEdge.Z) < booleanSnapRange)
                    {
                        // ptE lies on B's e at position2 and ptEdge on A's edge at position1; both
                        // are constructed with e as their source edge.
                        ModelDesigner.FaceCutPoint ptE = new ModelDesigner.FaceCutPoint(e, targetFace, objectBCutPtTarget, objectACutPtTarget);
                        ptE.edge = e;
                        ptE.edgePosition = position2;
                        ModelDesigner.FaceCutPoint ptEdge = new ModelDesigner.FaceCutPoint(e, targetFace, objectBCutPtTarget, objectACutPtTarget);
                        ptEdge.edge = edge;
                        ptEdge.edgePosition = position1;
                        // The info of e's source edge is taken first, and the info of edge's
                        // source edge overrides it when available.
                        SubobjectMiscInfo miscInfo = null;
                        if (ptE.edge.edge!=null
                            && ptE.edge.edge.sourceEdge != null &&
                            ptE.edge.edge.sourceEdge.component.ar_SubobjectMiscInfo_Edge != null)
                            miscInfo = (ptE.edge.edge.sourceEdge.component.ar_SubobjectMiscInfo_Edge[ptE.edge.edge.sourceEdge.edgeIndexInArray]);
                        if (ptEdge.edge.edge != null
                            && ptEdge.edge.edge.sourceEdge != null
                            && ptEdge.edge.edge.sourceEdge.component.ar_SubobjectMiscInfo_Edge != null)
                            miscInfo = (ptEdge.edge.edge.sourceEdge.component.ar_SubobjectMiscInfo_Edge[ptEdge.edge.edge.sourceEdge.edgeIndexInArray]);

                        ptE.subobjectMiscInfo = miscInfo;
                        ptEdge.subobjectMiscInfo = miscInfo;
                        ptEdge.cutPtOnBooleanObject = ptE;
                        ptE.cutPtOnBooleanObject = ptEdge;

                        // Only ptEdge, the A side, is checked and added.
                        if (CutPointMatchesPriority(ptEdge, objectBCutPtTarget, objectACutPtTarget))
                        {
                            AddCutPointToEdges(ptEdge);
                        }
                    }
                }
            }
            // As in the edge-to-vertex case, this is true whenever e has any cut point, not only a
            // new one.
            return e.cutPoints.Count > 0;
        }
        /// <summary>
        /// Finds where B's vertex touches the inside of A's triangular face and builds one pair for
        /// each B edge that meets the vertex.
        /// </summary>
        private static bool FindEdgeCutOnSingleFace_VertexToFace(Vertex edgeVert, Face targetFace,
            BooleanBlockUnit bluA, BooleanBlockUnit bluB,
            ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget, float booleanSnapRange)
        {
            Vector3 iPos = bluB.vertexWorldPositions[edgeVert.vertexIndexInArray];
            Vector3 iFaceCenter = targetFace.center;
            float range = targetFace.radius + 2f * booleanSnapRange; //注意顶点到面的距离只能为正值，顶点与面是一个整体，在边界上也被认为再穿入！！！
            // Cube rejection around the face centre, using the face radius plus twice the snap
            // range.
            if (Math.Abs(iPos.X - iFaceCenter.X) > range ||
                Math.Abs(iPos.Y - iFaceCenter.Y) > range ||
                Math.Abs(iPos.Z - iFaceCenter.Z) > range)
            {
                return false;
            }

            // Counts only pairs added during this call.
            bool anyNewCut = false;

            // Invalid faces are skipped entirely, and the method then returns false.
            if (!targetFace.isInvalidFace)//浮雕生成过程中，只有目标面才得判断最开始切割的顶点是不是与目标面重合，因为可能在边线上，这样就给ruleOut了
            {                         //造成悬空、缺少面的情况

                // The plane distance is the projection of (vertex minus face vertex 0) onto the
                // face normal, taken on either side. For example, with snap 0.01 a value of 0.004
                // passes and 0.02 fails.
                Vector3 faceNormal = targetFace.normal;
                Vector3 posOfEdgePoint = bluB.vertexWorldPositions[edgeVert.vertexIndexInArray];
                // Vertex 0 of the face, read from bluA, serves as the point on the plane.
                Vertex testVert = targetFace.vertices[0];
                Vector3 posOfTestVert = bluA.vertexWorldPositions[testVert.vertexIndexInArray];
                if (Math.Abs(Vector3.Dot(posOfEdgePoint - posOfTestVert, faceNormal)) < booleanSnapRange)
                {
                    // Same incident-edge walk as in the vertex-to-edge case, so a vertex with
                    // three incident edges can yield up to three pairs.
                    for (int j = 0; j < bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].numEdges; j++)
                    {
                        int sgParentEdgeIndex;
                        if (j == 0) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge0;
                        else if (j == 1) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge1;
                        else if (j == 2) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge2;
                        else if (j == 3) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge3;
                        else if (j == 4) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge4;
                        else if (j == 5) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge5;
                        else if (j == 6) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge6;
                        else if (j == 7) sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edge7;
                        else sgParentEdgeIndex = bluB.ar_VertexFaceEdgeInfos[edgeVert.vertexIndexInArray].edgesExtended[j - 8];

                        FaceEdge containedFromEdge = (FaceEdge)bluB.faceEdges[sgParentEdgeIndex];

                        //!FindEdgeCutOnSingleFace_NotConflictCheck时为适应非受限操作（构造菱形条带截面多面体）
                        bool conflict = false;

                        if (!FindEdgeCutOnSingleFace_NotConflictCheck)
                        {
                            // A conflict is a cut point on this incident edge that already pairs
                            // edgeVert with any vertex or edge of the target face.
                            foreach (ModelDesigner.FaceCutPoint checkpt in containedFromEdge.cutPoints)
                            {
                                if (checkpt.vertex != null)
                                {
                                    if (targetFace.vertices.Contains(checkpt.vertex)
                                        && checkpt.cutPtOnBooleanObject.vertex != null && checkpt.cutPtOnBooleanObject.vertex == edgeVert)
                                    {
                                        conflict = true;
                                        break;
                                    }
                                }
                                else if (checkpt.edge != null)
                                {
                                    if (targetFace.faceEdges.Contains(checkpt.edge)
                                        && checkpt.cutPtOnBooleanObject.vertex != null && checkpt.cutPtOnBooleanObject.vertex == edgeVert)
                                    {
                                        conflict = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (!conflict)
                        {
                            // Reuses the world position from the plane test.
                            Vector3 vertPosInBothLocalXYZ = posOfEdgePoint;
                            int vertIndex;
                            int edgeIndex;
                            int cornerEdgeIndex;
                            float cornerEdgePosition;
                            float txu;
                            float txv;
                            // Only face vertices 0 to 2 are passed, so the face is treated as a
                            // triangle; txu and txv are stored on the face point below.
                            if (GetPointInTriangleFacePosition(My3DUtil.GetSnapRange(edgeVert.component.boundingRadius), targetFace.vertices[0], targetFace.vertices[1], targetFace.vertices[2], targetFace.poly, booleanSnapRange, vertPosInBothLocalXYZ, out vertIndex, out edgeIndex, out cornerEdgeIndex, out cornerEdgePosition, out txu, out txv)) //顺时针方向是正面，上面代码GetFaceToPointDepthAndPoint有描述
                            {
                                if (vertIndex == -1 && cornerEdgeIndex == -1) //顶点不与面上顶点或边线重合才行，否则就本来就只有一个重合点，顶点可以形成新面
                                {
                                    // targetPoint is the B vertex side; otherPoint is the A face
                                    // side and holds the local position and the txu, txv values.
                                    ModelDesigner.FaceCutPoint targetPoint = new ModelDesigner.FaceCutPoint(containedFromEdge, targetFace, objectBCutPtTarget, objectACutPtTarget);
                                    targetPoint.vertex = edgeVert;
                                    ModelDesigner.FaceCutPoint otherPoint = new ModelDesigner.FaceCutPoint(containedFromEdge, targetFace, objectBCutPtTarget, objectACutPtTarget);
                                    otherPoint.face = targetFace;
                                    //注意这里是bluA，因为vertPosInBothLocalXYZ还是B的坐标
                                    otherPoint.facePoint = Vector3.TransformCoordinate(vertPosInBothLocalXYZ,
                                            Matrix.Invert(bluA.component.frame.CombinedTransformationMatrix));
                                    otherPoint.facePointTxU = txu;
                                    otherPoint.facePointTxV = txv;

                                    // The vertex info is taken first, and the polygon's info
                                    // replaces it whenever the polygon's component has an info
                                    // array.
                                    SubobjectMiscInfo miscInfo = null;
                                    //从face获取更合理，考虑到最早生成polyon的生成方法：ALG_planardCaseOnly
                                    if (targetPoint.vertex.component.ar_SubobjectMiscInfo_Vertex != null)
                                        miscInfo = (targetPoint.vertex.component.ar_SubobjectMiscInfo_Vertex[targetPoint.vertex.vertexIndexInArray]);
                                    if (otherPoint.face.poly.component.ar_SubobjectMiscInfo_Polygon != null)
                                        miscInfo = (otherPoint.face.poly.component.ar_SubobjectMiscInfo_Polygon[otherPoint.face.poly.polyIndexInArray]);

                                    targetPoint.subobjectMiscInfo = miscInfo;
                                    otherPoint.subobjectMiscInfo = miscInfo;

                                    otherPoint.cutPtOnBooleanObject = targetPoint;
                                    targetPoint.cutPtOnBooleanObject = otherPoint;
                                    // Only otherPoint, the face side on A, is checked; anyNewCut
                                    // follows whether it was added.
                                    if (CutPointMatchesPriority(otherPoint, objectBCutPtTarget, objectACutPtTarget))
                                    {
                                        AddCutPointToEdges(otherPoint);
                                        anyNewCut = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return anyNewCut;
        }
        /// <summary>
        /// Finds where B's edge e passes through the inside of A's face.
        /// </summary>
        private static bool FindEdgeCutOnSingleFace_EdgeToFace(FaceEdge e, Face targetFace,
            BooleanBlockUnit bluA/*这个是用于切割的边所在的模型信息*/, BooleanBlockUnit bluB/*这个是用于切割e所在的模型信息*/,
            ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget, float booleanSnapRange)
        {
            Vector3 edgeCenter = e.center;
            Vector3 faceCenter = targetFace.center;
            // Cube test with both radii summed; for example, edge radius 0.5, face radius 2 and
            // snap 0.01 give a range of 2.52.
            float range = e.radius + targetFace.radius + 2 * booleanSnapRange;
            if (Math.Abs(edgeCenter.X - faceCenter.X) > range ||
                Math.Abs(edgeCenter.Y - faceCenter.Y) > range ||
                Math.Abs(edgeCenter.Z - faceCenter.Z) > range)
            {
                return false;
            }

            if (!targetFace.isInvalidFace)// 浮雕生成过程中，只有目标面才得判断最开始切割的顶点是不是与目标面重合，因为可能在边线上，这样就给ruleOut了
            {                          //造成悬空、缺少面的情况
                // Rules out e when it already holds a cut point on any vertex or edge of this
                // face, or on the face itself.
                bool ruleOut = false;
                if (!FindEdgeCutOnSingleFace_NotConflictCheck)
                    foreach (ModelDesigner.FaceCutPoint csiPt in e.cutPoints)
                    {
                        if (csiPt.vertex != null)
                        {
                            if (targetFace.vertices.Contains(csiPt.vertex))
                            {
                                ruleOut = true;
                                break;
                            }
                        }
                        else if (csiPt.edge != null)
                        {
                            if (targetFace.faceEdges.Contains(csiPt.edge))
                            {
                                ruleOut = true;
                                break;
                            }
                        }
                        else if (csiPt.face != null && csiPt.face == targetFace)
                        {
                            ruleOut = true;
                            break;
                        }
                    }

                if (!ruleOut)
                {
                    Vector3 p1 = bluB.vertexWorldPositions[e.vertA.vertexIndexInArray];
                    Vector3 p2 = bluB.vertexWorldPositions[e.vertB.vertexIndexInArray];
                    // Signed distances of e's two ends from the face plane, measured from the face
                    // centre along the normal.
                    float _dotOfVertexAgainstFaceCurrent = Vector3.Dot(p1 - targetFace.center, targetFace.normal);
                    float _dotOfVertexBAgainstFaceCurrent = Vector3.Dot(p2 - targetFace.center, targetFace.normal);

                    // The product is negative only when the ends lie on opposite sides; for
                    // example, 0.3 and -0.2 give -0.06. An end exactly on the plane gives 0, so no
                    // cut is made here.
                    if ((_dotOfVertexAgainstFaceCurrent * _dotOfVertexBAgainstFaceCurrent) < 0)
                    {
                        float position2;

                        Vertex v0 = targetFace.vertices[0];
                        Vertex v1 = targetFace.vertices[1];
                        Vertex v2 = targetFace.vertices[2];

                        // The triangle corners come from bluA because the face belongs to object
                        // A.
                        Vector3 v0p = bluA.vertexWorldPositions[v0.vertexIndexInArray];
                        Vector3 v1p = bluA.vertexWorldPositions[v1.vertexIndexInArray];
                        Vector3 v2p = bluA.vertexWorldPositions[v2.vertexIndexInArray];

                        // dir is the full edge vector from vertA to vertB and is not normalised,
                        // so positions along it fit the 0 to 1 range checked afterwards.
                        Vector3 edgePoint = p1;
                        Vector3 dir = (p2 - p1);
                        // t starts at 1 plus the snap range, tExtension is minus the snap range,
                        // and the tolerance argument evaluates to 0. Whatever the call accepts,
                        // only a position2 strictly between 0 and 1 is kept.
                        float tExtension = -booleanSnapRange;
                        float t = (1f + booleanSnapRange);

                        Vector3 posOnIntersectTriangle;
                        int vertexIndexInTriangle;
                        int edgeIndexInTriangle;
                        int cornerEdgeIndexInTriangle;
                        float cornerEdgePostion;
                        float u;
                        float v;
                        if ((GetProjectLineCrossTriangleFacePositionInPolygon_BooleanOperation(0f, v0, v1, v2, v0p, v1p, v2p, edgePoint, dir, targetFace.poly, 0f * booleanSnapRange, tExtension, ref t, false, true,
                                out position2,
                                out posOnIntersectTriangle,
                                out vertexIndexInTriangle,
                                out edgeIndexInTriangle,
                                out cornerEdgeIndexInTriangle,
                                out cornerEdgePostion, out u, out v))
                            && position2 > 0 && position2 < 1)
                        {
                            // ptE is the B edge side with position2; ptFace is the A face side
                            // with the hit point and u, v.
                            ModelDesigner.FaceCutPoint ptE = new ModelDesigner.FaceCutPoint(e, targetFace, objectBCutPtTarget, objectACutPtTarget);
                            ptE.edge = e;
                            ptE.edgePosition = position2;

                            ModelDesigner.FaceCutPoint ptFace = new ModelDesigner.FaceCutPoint(e, targetFace, objectBCutPtTarget, objectACutPtTarget);
                            ptFace.face = targetFace;
                            //注意这里是bluA，因为posOnIntersectTriangle还是B的坐标
                            ptFace.facePoint = Vector3.TransformCoordinate(posOnIntersectTriangle,
                                            Matrix.Invert(bluA.component.frame.CombinedTransformationMatrix));
                            ptFace.facePointTxU = u;
                            ptFace.facePointTxV = v;
                            // The info of e's source edge is taken first, and the face polygon's
                            // info overrides it when available.
                            SubobjectMiscInfo miscInfo = null;
                            //从e那边获取，因为有可能是菱形带刀的新建边
                            if (ptE.edge.edge != null
                                && ptE.edge.edge.sourceEdge != null
                                && ptE.edge.edge.sourceEdge.component.ar_SubobjectMiscInfo_Edge != null)
                                miscInfo = (ptE.edge.edge.sourceEdge.component.ar_SubobjectMiscInfo_Edge[ptE.edge.edge.sourceEdge.edgeIndexInArray]);
                            if (ptFace.face.poly.component.ar_SubobjectMiscInfo_Polygon != null)
                                miscInfo = (ptFace.face.poly.component.ar_SubobjectMiscInfo_Polygon[ptFace.face.poly.polyIndexInArray]);

                            ptE.subobjectMiscInfo = miscInfo;
                            ptFace.subobjectMiscInfo = miscInfo;
                            ptFace.cutPtOnBooleanObject = ptE;
                            ptE.cutPtOnBooleanObject = ptFace;
                            // Only ptFace, the A side, is checked and added.
                            if (CutPointMatchesPriority(ptFace, objectBCutPtTarget, objectACutPtTarget))
                            {
                                AddCutPointToEdges(ptFace);
                            }

                        }
                    }
                }
            }
            // True whenever e has any cut point, including ones recorded earlier.
            return e.cutPoints.Count > 0;
        }
        /// <summary>
        /// Handles an edge e lying in the plane of targetFace in three steps: each end of e against
        /// the triangle, each face vertex against the line of e, then each triangle side crossing
        /// e. Positions are built from ar_VertexGeometryInfos and each component's
        /// CombinedTransformationMatrix, and the points are built without cut point targets.
        /// </summary>
        private static void FindEdgeCutOnSingleFaceCaseEdgeInFacePlane_NotUsed(FaceEdge e, Face targetFace, BooleanBlockUnit targetFaceBlu,
            ModelDesigner.CutPointTarget objectBCutPtTarget, ModelDesigner.CutPointTarget objectACutPtTarget)
        {
            //Just in the face plane, not means the edge is on the face's edge.
            float snapRange1 = booleanSnapRange(e.vertA.component);

            Vertex aTriVert0 = targetFace.vertices[0];
            Vertex aTriVert1 = targetFace.vertices[1];
            Vertex aTriVert2 = targetFace.vertices[2];

            // These flags are set when an end of e lands on the face, whether or not its pair
            // passes the priority check, and they decide whether the side-crossing step runs.
            bool v1NewPtMade = false;
            bool v2NewPtMade = false;
            ModelDesigner.FaceCutPoint writedNewPt1 = null;
            ModelDesigner.FaceCutPoint writedNewPt2 = null;
            // k = 0 handles vertA and k = 1 handles vertB.
            for (int k = 0; k < 2; k++)
            {
                Vertex anEdgeVertex;
                if (k == 0)
                    anEdgeVertex = e.vertA;
                else//k=1
                    anEdgeVertex = e.vertB;

                // World position of this end of e.
                Vector3 vertPos = SlimDX.Vector3.TransformCoordinate(anEdgeVertex.component.ar_VertexGeometryInfos[anEdgeVertex.vertexIndexInArray].vPos_XXX,
                        anEdgeVertex.component.frame.CombinedTransformationMatrix);

                int vertexIndex;
                int edgeIndex;
                int cornerEdgeIndex;
                float cornerEdgePosition;
                float txu;
                float txv;
                if (GetPointInTriangleFacePosition(My3DUtil.GetSnapRange(anEdgeVertex.component.boundingRadius),
                    aTriVert0, aTriVert1, aTriVert2, targetFace.poly, snapRange1, vertPos, out vertexIndex, out edgeIndex, out cornerEdgeIndex, out cornerEdgePosition, out txu, out txv))
                {
                    // vertPt is the end of e; otherPt becomes a face vertex, a face side or an
                    // interior point, tested in that order.
                    ModelDesigner.FaceCutPoint vertPt = new ModelDesigner.FaceCutPoint(e, targetFace);
                    vertPt.vertex = anEdgeVertex;
                    if (k == 0)
                    {
                        v1NewPtMade = true;
                        writedNewPt1 = vertPt;
                    }
                    else
                    {
                        v2NewPtMade = true;
                        writedNewPt2 = vertPt;
                    }
                    ModelDesigner.FaceCutPoint otherPt;
                    if (vertexIndex != -1)
                    {
                        // vertexIndex indexes into the polygon's vertex array.
                        LanlaNor.BaseVertex[] vertices = LanlaNor.BasePolygon.GetVertexArray(targetFace.poly);//托管数组用这个方式得到就可以，不进行copy
                        Vertex triVertex = (Vertex)vertices[vertexIndex];
                        otherPt = new ModelDesigner.FaceCutPoint(e, targetFace);
                        otherPt.vertex = triVertex;
                    }
                    else if (cornerEdgeIndex != -1)
                    {
                        // Re-expresses the side position from the stored side edge's own vertA. It
                        // is flipped when that vertA is vert1, vert2 or vert0 for side 0, 1 or 2
                        // respectively; for example, 0.3 becomes 0.7.
                        FaceEdge triEdge = ((FaceEdge)targetFace.faceEdges[cornerEdgeIndex]);
                        if (cornerEdgeIndex == 0)
                        {
                            if (triEdge.vertA == aTriVert1)
                            {
                                cornerEdgePosition = 1 - cornerEdgePosition;
                            }
                        }
                        else if (cornerEdgeIndex == 1)
                        {
                            if (triEdge.vertA == aTriVert2)
                            {
                                cornerEdgePosition = 1 - cornerEdgePosition;
                            }
                        }
                        else if (cornerEdgeIndex == 2)
                        {
                            if (triEdge.vertA == aTriVert0)
                            {
                                cornerEdgePosition = 1 - cornerEdgePosition;
                            }
                        }
                        otherPt = new ModelDesigner.FaceCutPoint(e, targetFace);
                        otherPt.edge = triEdge;
                        otherPt.edgePosition = cornerEdgePosition;
                    }
                    else
                    {
                        // Otherwise the point is inside the face: facePoint is stored in
                        // targetFaceBlu's local frame together with txu and txv.
                        otherPt = new ModelDesigner.FaceCutPoint(e, targetFace);
                        otherPt.face = targetFace;
                        otherPt.facePoint = SlimDX.Vector3.TransformCoordinate(vertPos, SlimDX.Matrix.Invert(targetFaceBlu.component.frame.CombinedTransformationMatrix));
                        otherPt.facePointTxU = txu;
                        otherPt.facePointTxV = txv;
                    }

                    otherPt.cutPtOnBooleanObject = vertPt;
                    vertPt.cutPtOnBooleanObject = otherPt;
                    // Only the face-side point is checked and added.
                    if (CutPointMatchesPriority(otherPt, objectBCutPtTarget, objectACutPtTarget))
                    {
                        AddCutPointIntoEdgeCutPointsCaseEdgeInFacePlane(e, otherPt);
                    }
                }
            }

            // Second step: tests each face vertex against the line of e, skipping vertices already
            // matched by an end of e.
            foreach (Vertex targetVert in targetFace.vertices)
            {
                //---------For perfomance---start
                //已重合了两倍的顶点，就没必要进一步找边上位置了，calc performance has been improved
                if (writedNewPt1 != null)
                {
                    if (writedNewPt1.cutPtOnBooleanObject.vertex != null)
                        if (writedNewPt1.cutPtOnBooleanObject.vertex == targetVert)
                        {
                            continue;
                        }
                }
                if (writedNewPt2 != null)
                {
                    if (writedNewPt2.cutPtOnBooleanObject.vertex != null)
                        if (writedNewPt2.cutPtOnBooleanObject.vertex == targetVert)
                        {
                            continue;
                        }
                }
                //---------For perfomance---end

                Vector3 otherVertPos = SlimDX.Vector3.TransformCoordinate(targetVert.component.ar_VertexGeometryInfos[targetVert.vertexIndexInArray].vPos_XXX,
                    targetVert.component.frame.CombinedTransformationMatrix);
                float testPos;
                // Snaps the face vertex onto the line of e; testPos becomes the e-side
                // edgePosition.
                if (My3DUtil.PointSnapsToLine(otherVertPos,
                    SlimDX.Vector3.TransformCoordinate(e.vertA.component.ar_VertexGeometryInfos[e.vertA.vertexIndexInArray].vPos_XXX,
                        e.vertA.component.frame.CombinedTransformationMatrix),
                    SlimDX.Vector3.TransformCoordinate(e.vertB.component.ar_VertexGeometryInfos[e.vertB.vertexIndexInArray].vPos_XXX,
                        e.vertB.component.frame.CombinedTransformationMatrix),
                    snapRange1, true, out testPos))
                {
                    ModelDesigner.FaceCutPoint otherPt = new ModelDesigner.FaceCutPoint(e, targetFace);
                    otherPt.edge = e;
                    otherPt.edgePosition = testPos;

                    ModelDesigner.FaceCutPoint isePt = new ModelDesigner.FaceCutPoint(e, targetFace);
                    isePt.vertex = targetVert;
                    otherPt.cutPtOnBooleanObject = isePt;
                    isePt.cutPtOnBooleanObject = otherPt;

                    // The face-vertex side isePt is checked and added.
                    if (CutPointMatchesPriority(isePt, objectBCutPtTarget, objectACutPtTarget))
                    {
                        AddCutPointIntoEdgeCutPointsCaseEdgeInFacePlane(e, isePt);
                    }
                }
            }

            if ((!v1NewPtMade || !v2NewPtMade))//let's see equal to the vertexes or not, if not, find the hidden cross-cut point
            {
                //看看交线的一对边线有没有和边线相交
                for (int s = 0; s < 3; s++)
                {
                    // Third step: tests each of the three sides against e, skipping any side
                    // already touched by an end of e, either at one of the side's vertices or on
                    // the side itself.
                    Vector3 line1V1p1 = SlimDX.Vector3.TransformCoordinate(e.vertA.component.ar_VertexGeometryInfos[e.vertA.vertexIndexInArray].vPos_XXX,
                         e.vertA.component.frame.CombinedTransformationMatrix);
                    Vector3 line1V1p2 = SlimDX.Vector3.TransformCoordinate(e.vertB.component.ar_VertexGeometryInfos[e.vertB.vertexIndexInArray].vPos_XXX,
                          e.vertB.component.frame.CombinedTransformationMatrix);

                    // A zero-length e has no direction, so no crossing is tested for it.
                    Vector3 ss = (line1V1p2 - line1V1p1);

                    if (ss != SlimDX.Vector3.Zero)
                    {
                        FaceEdge sideEdge = ((FaceEdge)targetFace.faceEdges[s]);
                        Vector3 otherVertPos1;
                        Vector3 otherVertPos2;
                        if (writedNewPt1 != null)
                        {
                            if (writedNewPt1.cutPtOnBooleanObject.vertex != null)
                            {
                                if (writedNewPt1.cutPtOnBooleanObject.vertex == sideEdge.vertA
                                    || writedNewPt1.cutPtOnBooleanObject.vertex == sideEdge.vertB)
                                    continue;
                            }
                            if (writedNewPt1.cutPtOnBooleanObject.edge != null)
                            {
                                if (writedNewPt1.cutPtOnBooleanObject.edge == sideEdge)
                                    continue;
                            }
                        }
                        if (writedNewPt2 != null)
                        {
                            if (writedNewPt2.cutPtOnBooleanObject.vertex != null)
                            {
                                if (writedNewPt2.cutPtOnBooleanObject.vertex == sideEdge.vertA
                                    || writedNewPt2.cutPtOnBooleanObject.vertex == sideEdge.vertB)
                                    continue;
                            }
                            if (writedNewPt2.cutPtOnBooleanObject.edge != null)
                            {
                                if (writedNewPt2.cutPtOnBooleanObject.edge == sideEdge)
                                    continue;
                            }
                        }
                        otherVertPos1 = SlimDX.Vector3.TransformCoordinate(sideEdge.vertA.component.ar_VertexGeometryInfos[sideEdge.vertA.vertexIndexInArray].vPos_XXX,
                            sideEdge.vertA.component.frame.CombinedTransformationMatrix);
                        otherVertPos2 = SlimDX.Vector3.TransformCoordinate(sideEdge.vertB.component.ar_VertexGeometryInfos[sideEdge.vertB.vertexIndexInArray].vPos_XXX,
                            sideEdge.vertB.component.frame.CombinedTransformationMatrix);

                        float p;
                        float q;
                        // As in the edge-to-edge case, the first out position belongs to the
                        // second line, so q lies on the side edge and p on e; both must be
                        // strictly inside (0, 1).
                        if (My3DUtil.GetCrossLineIntersectPosition(line1V1p1, line1V1p2, otherVertPos1, otherVertPos2, snapRange1, out q, out p))
                        {
                            if (q > 0f && q < 1f && p > 0f && p < 1f)
                            {
                                ModelDesigner.FaceCutPoint isePt = new ModelDesigner.FaceCutPoint(e, targetFace);
                                isePt.edge = e;
                                isePt.edgePosition = p;

                                ModelDesigner.FaceCutPoint otherPt = new ModelDesigner.FaceCutPoint(e, targetFace);
                                otherPt.edge = sideEdge;
                                otherPt.edgePosition = q;
                                if ((float)otherPt.edgePosition < 0.0f)
                                {
                                    otherPt.edgePosition = 0f;
                                }
                                if ((float)otherPt.edgePosition > 1.0f)
                                {
                                    otherPt.edgePosition = 1f;
                                }

                                otherPt.cutPtOnBooleanObject = isePt;
                                isePt.cutPtOnBooleanObject = otherPt; //备注：有的时候边线和面的切割是与边线交点，则对应的点也得加上，因为这些点可以形成新的封闭面

                                // The side-edge point is checked and added.
                                if (CutPointMatchesPriority(otherPt, objectBCutPtTarget, objectACutPtTarget))
                                {
                                    AddCutPointIntoEdgeCutPointsCaseEdgeInFacePlane(e, otherPt);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
