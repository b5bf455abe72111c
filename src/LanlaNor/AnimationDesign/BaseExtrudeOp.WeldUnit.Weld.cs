/*
 * Merges the two strips of border polygons that an extrude operation builds side by side, welding
 * side-2 vertices onto the matching side-1 vertices. Weld walks the border segments in order. For
 * each pair of facing polygons it deletes both, then either merges their duplicate shared edge or
 * welds vertices where the direction turns within a threshold angle. It stops at the first segment
 * that cannot be welded. A weld table passed in by the caller is shared across calls, so a vertex
 * welded by one unit counts as welded for the next, while extrudeGroup keeps each weld pair in
 * both directions. WeldToTarget separately welds a moved edge end onto vertA or vertB, and
 * ComputeIniNormals stores the starting average normals of those two vertices.
 */
using SlimDX;
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Schema;

namespace LanlaNor.AnimationDesign
{
    public partial class BaseExtrudeOp: BaseModelingOperation
    {
        private partial class WeldUnit
        {
            // return value: true == settled weld state
            public bool Weld(float thresholdAngle, Hashtable vertexWeldTable, out ArrayList vertsToSetSmoothGroup,
                out ArrayList edgesToSetSmoothGroup)
            {
                // ret is set true only after a segment succeeds, so if segment 0 already fails the
                // method returns false even though it passed every outer check.
                Boolean ret = false;
                // Both out lists are created before any early return, so callers always get
                // non-null, possibly empty lists of vertices and edges whose smoothing group
                // should be reset.
                vertsToSetSmoothGroup = new ArrayList();
                edgesToSetSmoothGroup = new ArrayList();

                // Returning here leaves the mesh, the shared weld table and the out lists
                // untouched.
                if (extrudeGroup.extrudeUnit.baseExtrudeOp.extrudeInCursorDirection &&
                    !extrudeGroup.extrudeUnit.baseExtrudeOp.modelDesigner.transformManager.gizmoHighlighted)
                {
                    // CursorDirection押し出しの場合、Gizmo上にマウスカーソルが無い場合はスキップ（Weld自体できないように、Target選択を行わせる）
                    return false;
                }

                // dirA2 and dirB2 are the reference directions for the angle test further down, so
                // an exact zero vector in either one disables the whole weld, as does a missing
                // check vertex.
                if (checkVertA != null && checkVertB != null && dirA2 != Vector3.Zero && dirB2 != Vector3.Zero)
                {
                    // A check vertex passes if it is still in its component or if the shared table
                    // already records it as welded, which covers vertices another unit has already
                    // merged away.
                    if(Vertex.ContainedInComponent(checkVertA) || vertexWeldTable[checkVertA] != null)
                    {
                        if (Vertex.ContainedInComponent(checkVertB) || vertexWeldTable[checkVertB] != null)
                        {
                            // The initial vertices must still exist because they are the
                            // previous-segment points used to build the direction for segment 0.
                            if (Vertex.ContainedInComponent(iniVertA) && Vertex.ContainedInComponent(iniVertB))
                            {
                                // Only segments present on both sides are walked; with 3 polygons
                                // on side 1 and 2 on side 2, numBorderPolys is 2 and the third
                                // side-1 polygon is left alone.
                                Int32 numBorderPolys = Math.Min(polysSide1.Count, polysSide2.Count);

                                Vertex lastSegVertA = iniVertA;
                                Vertex lastSegVertB = iniVertB;
                                // Index i pairs polysSide1[i] with polysSide2[i] and with entry i
                                // of the four parallel vertex lists, so each of those lists must
                                // hold at least numBorderPolys entries.
                                for (Int32 borderEnum = 0; borderEnum < numBorderPolys; borderEnum++)
                                {
                                    Boolean foundWeldable = false;

                                    Polygon polySide1 = (Polygon)polysSide1[borderEnum];
                                    Vertex vertASide1 = (Vertex)vertsASide1[borderEnum];
                                    Vertex vertBSide1 = (Vertex)vertsBSide1[borderEnum];
                                    Polygon polySide2 = (Polygon)polysSide2[borderEnum];
                                    Vertex vertASide2 = (Vertex)vertsASide2[borderEnum];
                                    Vertex vertBSide2 = (Vertex)vertsBSide2[borderEnum];

                                    // For segment 0 the previous points are iniVertA and iniVertB;
                                    // from segment 1 on they are the previous segment's side-1
                                    // vertices, e.g. segment 2 uses vertsASide1[1] and
                                    // vertsBSide1[1].
                                    if (borderEnum > 0)
                                    {
                                        lastSegVertA = (Vertex)vertsASide1[borderEnum-1];
                                        lastSegVertB = (Vertex)vertsBSide1[borderEnum-1];
                                    }
                                    // Both polygons and both side-1 vertices must still exist; if
                                    // any has been removed, foundWeldable stays false and the walk
                                    // ends after this segment.
                                    if (BasePolygon.ContainedInComponent(polySide1) && 
                                        BasePolygon.ContainedInComponent(polySide2) && 
                                        Vertex.ContainedInComponent(vertASide1) && 
                                        Vertex.ContainedInComponent(vertBSide1))
                                    {
                                        // Side-2 vertices may already be gone from the mesh, but
                                        // only if the shared table records where they were welded.
                                        if ((Vertex.ContainedInComponent(vertASide2) || vertexWeldTable[vertASide2] != null) &&
                                            (Vertex.ContainedInComponent(vertBSide2) || vertexWeldTable[vertBSide2] != null))
                                        {
                                            // Each of the four vertices needs more than two edges;
                                            // if any has two or fewer, nothing is welded for this
                                            // segment and the loop stops.
                                            if (BaseVertex.NumVertexEdges(vertASide1) > 2 && BaseVertex.NumVertexEdges(vertBSide1) > 2 && 
                                                BaseVertex.NumVertexEdges(vertASide2) > 2 && BaseVertex.NumVertexEdges(vertBSide2) > 2)
                                            { 
                                                // Taken when both side-2 vertices are already mapped
                                                // to exactly this segment's side-1 vertices, so no
                                                // vertex weld is needed and only the duplicate edge
                                                // between them is merged.
                                                if(vertexWeldTable[vertASide2] != null && vertexWeldTable[vertASide2] == vertASide1 && vertexWeldTable[vertBSide2] != null && vertexWeldTable[vertBSide2] == vertBSide1)
                                                {
                                                    BaseEdge foundEdgeSide1 = null;
                                                    BaseEdge foundEdgeSide2 = null;

                                                    // Both searches look for the edge joining vertASide1
                                                    // and vertBSide1, each within its own polygon, so
                                                    // foundEdgeSide1 and foundEdgeSide2 are the two
                                                    // copies of that edge; either stays null if its
                                                    // polygon has no such edge.
                                                    BaseEdge[] edgesSide1 = BasePolygon.GetEdgeArray(polySide1);
                                                    BaseEdge[] edgesSide2 = BasePolygon.GetEdgeArray(polySide2);

                                                    // Each BaseEdge from the array is cast to Edge by
                                                    // the foreach, and the match ignores which end is A
                                                    // and which is B.
                                                    foreach(Edge e in edgesSide1)
                                                    {
                                                        BaseVertex v1 = BaseEdge.GetVertA(e);
                                                        BaseVertex v2 = BaseEdge.GetVertB(e);
                                                        if((v1 == vertASide1 && v2 == vertBSide1) || (v1 == vertBSide1 && v2 == vertASide1))
                                                        {
                                                            foundEdgeSide1 = e;
                                                            break;
                                                        }
                                                    }

                                                    foreach(Edge e in edgesSide2)
                                                    {
                                                        BaseVertex v1 = BaseEdge.GetVertA(e);
                                                        BaseVertex v2 = BaseEdge.GetVertB(e);
                                                        if ((v1 == vertASide1 && v2 == vertBSide1) || (v1 == vertBSide1 && v2 == vertASide1))
                                                        {
                                                            foundEdgeSide2 = e;
                                                            break;
                                                        }
                                                    }


                                                    // polySide1 を削除
                                                    Util.RemoveSinglePolygon(polySide1);

                                                    // polySide2 を削除
                                                    Util.RemoveSinglePolygon(polySide2);

                                                    // Collect vertices and edges of the removed polygons for smoothing
                                                    Polygon[] polySideArray = { polySide1, polySide2 };

                                                    // Vertices and edges are read from the two polygons
                                                    // after their removal; ArrayList.Contains is a
                                                    // linear scan, so duplicates shared by both polygons
                                                    // or earlier segments are added once.
                                                    for (Int32 ar_Enum = 0; ar_Enum < 2; ar_Enum++)
                                                    {
                                                        Polygon tbgtCurTopBotPoly = polySideArray[ar_Enum];
                                                        BaseVertex[] innerVertexs = BasePolygon.GetVertexArray(tbgtCurTopBotPoly);
                                                        foreach (BaseVertex v in innerVertexs)
                                                        {
                                                            if (!vertsToSetSmoothGroup.Contains(v))
                                                            {
                                                                vertsToSetSmoothGroup.Add(v);
                                                            }
                                                        }

                                                        BaseEdge[] innerEdges = BasePolygon.GetEdgeArray(tbgtCurTopBotPoly);
                                                        foreach (BaseEdge eg in innerEdges)
                                                        {
                                                            if (!edgesToSetSmoothGroup.Contains(eg))
                                                            {
                                                                edgesToSetSmoothGroup.Add(eg);
                                                            }
                                                        }
                                                    }

                                                    // Union edge pair and remove one of them
                                                    if(foundEdgeSide1 != null && BaseEdge.ContainedInComponent(foundEdgeSide1) && foundEdgeSide2 != null && BaseEdge.ContainedInComponent(foundEdgeSide2))
                                                    {
                                                        BasePolygon polyAOfEdgeSide1 = BaseEdge.GetPolyA(foundEdgeSide1);
                                                        BasePolygon polyBOfEdgeSide1 = BaseEdge.GetPolyB(foundEdgeSide1);
                                                        BasePolygon polyAOfEdgeSide2 = BaseEdge.GetPolyA(foundEdgeSide2);
                                                        BasePolygon polyBOfEdgeSide2 = BaseEdge.GetPolyB(foundEdgeSide2);
                                                        // If foundEdgeSide1 has an empty polygon slot and
                                                        // foundEdgeSide2 has one too, the polygon still on
                                                        // foundEdgeSide2 is put into the empty slot of
                                                        // foundEdgeSide1 and its edge reference is swapped,
                                                        // so that polygon now borders the kept edge.
                                                        if (polyAOfEdgeSide1 == null || polyBOfEdgeSide1 == null)
                                                        {
                                                            if (polyAOfEdgeSide2 == null || polyBOfEdgeSide2 == null)
                                                            {
                                                                BasePolygon remainsPolyE2 = polyAOfEdgeSide2 != null ? polyAOfEdgeSide2 : polyBOfEdgeSide2;
                                                                if(polyAOfEdgeSide1 == null)
                                                                {
                                                                    BaseEdge.SetPolyA(foundEdgeSide1, remainsPolyE2);
                                                                }
                                                                else
                                                                {
                                                                    BaseEdge.SetPolyB(foundEdgeSide1, remainsPolyE2);
                                                                }
                                                                BasePolygon.ReplaceEdge(remainsPolyE2, foundEdgeSide2, foundEdgeSide1);
                                                            }
                                                        }
                                                        // foundEdgeSide2 is then detached from both end
                                                        // vertices and dropped from the edge array of
                                                        // vertASide1's component, leaving foundEdgeSide1 as
                                                        // the single edge; this runs whether or not the
                                                        // polygon transfer above happened.
                                                        BaseVertex.RemoveEdge(vertASide1, foundEdgeSide2);
                                                        BaseVertex.RemoveEdge(vertBSide1, foundEdgeSide2);
                                                        vertASide1.component.RemoveEdgeFromArray(foundEdgeSide2);
                                                    }


                                                    // Marking the segment as welded lets the walk go on
                                                    // to the next index.
                                                    foundWeldable = true;
                                                }
                                                else
                                                {
                                                    // dirA1 runs from the previous segment's A point to
                                                    // this segment's side-1 A vertex, each position read
                                                    // from its own component's geometry array; dirB1
                                                    // does the same for the B points.
                                                    Vector3 dirA1 = vertASide1.component.ar_VertexGeometryInfos[vertASide1.vertexIndexInArray].vPos_XXX - lastSegVertA.component.ar_VertexGeometryInfos[lastSegVertA.vertexIndexInArray].vPos_XXX;
                                                    Vector3 dirB1 = vertBSide1.component.ar_VertexGeometryInfos[vertBSide1.vertexIndexInArray].vPos_XXX - lastSegVertB.component.ar_VertexGeometryInfos[lastSegVertB.vertexIndexInArray].vPos_XXX;
                                                    // Angles are compared with thresholdAngle directly,
                                                    // so the threshold must be in the unit
                                                    // GetAngleBetweenTwoVectors returns.
                                                    float angleA1 = My3DUtil.GetAngleBetweenTwoVectors(dirA1, dirA2);
                                                    float angleB1 = My3DUtil.GetAngleBetweenTwoVectors(dirB1, dirB2);

                                                    // One side turning within the threshold is enough,
                                                    // e.g. angleA1 below the threshold and angleB1 above
                                                    // it still lets the segment go on.
                                                    if((angleA1 < thresholdAngle) || (angleB1 < thresholdAngle))
                                                    {
                                                        // weldA needs side-2 A unwelded and side-2 B either
                                                        // unwelded or mapped to this segment's B; weldB is
                                                        // the mirror. Both unwelded gives both true; A2
                                                        // mapped to A1 with B2 unwelded gives only weldB; A2
                                                        // mapped to some other vertex gives neither.
                                                        bool weldA = vertexWeldTable[vertASide2] == null &&
                                                                     (vertexWeldTable[vertBSide2] == null || vertexWeldTable[vertBSide2] == vertBSide1);
                                                        bool weldB = vertexWeldTable[vertBSide2] == null &&
                                                                     (vertexWeldTable[vertASide2] == null || vertexWeldTable[vertASide2] == vertASide1);
                                                        if(weldA || weldB)
                                                        {
                                                            // Both polygons are removed and their parts
                                                            // collected as soon as either weld is planned,
                                                            // before Weld2Vertices runs, so they are gone even
                                                            // if the weld calls below return false.
                                                            Util.RemoveSinglePolygon(polySide1);
                                                            Util.RemoveSinglePolygon(polySide2);

                                                            // Collect vertices and edges of the removed polygons for smoothing
                                                            Polygon[] polySideArray = { polySide1, polySide2 };

                                                            for (Int32 ar_Enum = 0; ar_Enum < 2; ar_Enum++)
                                                            {
                                                                Polygon tbgtCurTopBotPoly = polySideArray[ar_Enum];
                                                                BaseVertex[] innerVertexs = BasePolygon.GetVertexArray(tbgtCurTopBotPoly);
                                                                foreach (BaseVertex v in innerVertexs)
                                                                {
                                                                    if (!vertsToSetSmoothGroup.Contains(v))
                                                                    {
                                                                        vertsToSetSmoothGroup.Add(v);
                                                                    }
                                                                }

                                                                BaseEdge[] innerEdges = BasePolygon.GetEdgeArray(tbgtCurTopBotPoly);
                                                                foreach (BaseEdge eg in innerEdges)
                                                                {
                                                                    if (!edgesToSetSmoothGroup.Contains(eg))
                                                                    {
                                                                        edgesToSetSmoothGroup.Add(eg);
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // Weld2Vertices gets the side-2 vertex first and the
                                                        // side-1 vertex second; on success the pair is
                                                        // written to both extrudeGroup tables and to the
                                                        // shared table, which is what the table checks above
                                                        // read on later segments and calls.
                                                        if (weldA && ModelUtil.Weld2Vertices(vertASide2, vertASide1, false, false, false, true, false, null))
                                                        {
                                                            extrudeGroup.tb_vertWeldTo_vertWelding[vertASide1] = vertASide2;
                                                            extrudeGroup.tb_vertWelding_vertWeldTo[vertASide2] = vertASide1;
                                                            vertexWeldTable[vertASide2] = vertASide1;

                                                            // Only the last walked segment sets the result
                                                            // vertex; with numBorderPolys 2 that is
                                                            // vertsASide1[1]. The tagVertA entry maps the
                                                            // extruded vertex to it, and weldToVertAPos is built
                                                            // from its position value read at this moment.
                                                            if (borderEnum == numBorderPolys - 1)
                                                            {
                                                                tagResultVertA = vertASide1;
                                                                if(tagVertA != null)
                                                                {
                                                                    // 2022/05/07 to modify collapsed tagVertA, should use this information
                                                                    extrudeGroup.extrudedVertex_tagResultVertex_table[tagVertA] = vertASide1;                                                                        
                                                                }
                                                                weldToVertAPos = new ReferenceVector3(vertASide1.component.ar_VertexGeometryInfos[vertASide1.vertexIndexInArray].vPos_XXX);
                                                            }
                                                            foundWeldable = true;
                                                        }
                                                        // The B side follows the same steps independently of
                                                        // A, so one segment can weld one vertex, both, or
                                                        // neither.
                                                        if (weldB && ModelUtil.Weld2Vertices(vertBSide2, vertBSide1, false, false, false, true, false, null))
                                                        {
                                                            extrudeGroup.tb_vertWeldTo_vertWelding[vertBSide1] = vertBSide2;
                                                            extrudeGroup.tb_vertWelding_vertWeldTo[vertBSide2] = vertBSide1;
                                                            vertexWeldTable[vertBSide2] = vertBSide1;

                                                            if (borderEnum == numBorderPolys - 1)
                                                            {
                                                                tagResultVertB = vertBSide1;
                                                                if(tagVertB != null)
                                                                {
                                                                    extrudeGroup.extrudedVertex_tagResultVertex_table[tagVertB] = vertBSide1;
                                                                }
                                                                weldToVertBPos = new ReferenceVector3(vertBSide1.component.ar_VertexGeometryInfos[vertBSide1.vertexIndexInArray].vPos_XXX);
                                                            }
                                                            foundWeldable = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // The first segment that welds nothing ends the walk; segments
                                    // already welded stay welded, and ret tells whether at least
                                    // one succeeded.
                                    if (!foundWeldable)
                                    {
                                        break;
                                    }
                                    ret = true;
                                }
                            }
                        }
                    }
                }
                return ret;
            }

            /// <summary>
            /// Tries side A and then side B, each on its own, to weld a moved edge end vertex onto
            /// vertA or vertB, returning true if either weld succeeds.
            /// </summary>
            public Boolean WeldToTarget()
            {
                Boolean ret = false;

                // Side A runs only when edgeAVertBPosChanged is set and edgeAVertC still exists in
                // its component.
                if (edgeAVertBPosChanged && edgeAVertC != null && Vertex.ContainedInComponent(edgeAVertC))
                {
                    Vertex tgtVert = vertA;
                    if (tgtVert != null && Vertex.ContainedInComponent(tgtVert))
                    {
                        Vertex curVert = edgeAVertC;
                        // The two vertices are welded only when Util.OnSameEdge reports them as
                        // sharing an edge.
                        if (Util.OnSameEdge(tgtVert, curVert))
                        {
                            Vertex tgtVertA = null;
                            Vertex tgtVertB = null;
                            // On success the pair is recorded in both extrudeGroup tables, and
                            // vertA's slot in the extrude unit's geometry array takes the position
                            // stored at edgeAVertC's index, both indexes being read from the
                            // vertex objects after the weld.
                            if (ModelUtil.Weld2Vertices(curVert, tgtVert, false, false, false, true, false, null))
                            {
                                extrudeGroup.tb_vertWeldTo_vertWelding[tgtVert] = curVert;
                                extrudeGroup.tb_vertWelding_vertWeldTo[curVert] = tgtVert;
                                extrudeGroup.extrudeUnit.component.ar_VertexGeometryInfos[tgtVert.vertexIndexInArray].vPos_XXX =
                                    extrudeGroup.extrudeUnit.component.ar_VertexGeometryInfos[curVert.vertexIndexInArray].vPos_XXX;
                                ret = true;
                                if (tgtVertA != null && tgtVertB != null)
                                {
                                    ModelUtil.Weld2Vertices(tgtVertB, tgtVertA, false, false, false, true, false, null);
                                    extrudeGroup.tb_vertWeldTo_vertWelding[tgtVertA] = tgtVertB;
                                    extrudeGroup.tb_vertWelding_vertWeldTo[tgtVertB] = tgtVertA;
                                }
                            }
                        }
                    }
                }
                // Side B repeats the same checks with edgeBVertBPosChanged, edgeBVertC and vertB,
                // and runs whether or not side A welded.
                if (edgeBVertBPosChanged && edgeBVertC != null && Vertex.ContainedInComponent(edgeBVertC))
                {
                    Vertex tgtVert = vertB;
                    if (tgtVert != null && Vertex.ContainedInComponent(tgtVert))
                    {
                        Vertex curVert = edgeBVertC;
                        if (Util.OnSameEdge(tgtVert, curVert))
                        {
                            Vertex tgtVertA = null;
                            Vertex tgtVertB = null;
                            if (ModelUtil.Weld2Vertices(curVert, tgtVert, false, false, false, true, false, null))
                            {
                                extrudeGroup.tb_vertWeldTo_vertWelding[tgtVert] = curVert;
                                extrudeGroup.tb_vertWelding_vertWeldTo[curVert] = tgtVert;
                                extrudeGroup.extrudeUnit.component.ar_VertexGeometryInfos[tgtVert.vertexIndexInArray].vPos_XXX =
                                    extrudeGroup.extrudeUnit.component.ar_VertexGeometryInfos[curVert.vertexIndexInArray].vPos_XXX;
                                ret = true;
                            }
                            if (tgtVertA != null && tgtVertB != null)
                            {
                                ModelUtil.Weld2Vertices(tgtVertB, tgtVertA, false, false, false, true, false, null);
                                extrudeGroup.tb_vertWeldTo_vertWelding[tgtVertA] = tgtVertB;
                                extrudeGroup.tb_vertWelding_vertWeldTo[tgtVertB] = tgtVertA;
                            }
                        }
                    }
                }
                return ret;
            }

            /// <summary>
            /// Stores the average normals of vertA and vertB, as returned by
            /// BaseVertex.GetAverageNormal with its flag set to true, in iniVertANormal and
            /// iniVertBNormal.
            /// </summary>
            internal void ComputeIniNormals()
            {
                iniVertANormal = BaseVertex.GetAverageNormal(vertA, true);
                iniVertBNormal = BaseVertex.GetAverageNormal(vertB, true);
            }
        }

    }
}
