/*
 * Cuts a projection line into the component for an extrude unit. Each vertex in verts is traced
 * back to its position before extrusion: directly, through tb_vertWeldTo_vertWelding, or through
 * its symmetry mirror. The offset from that position to the vertex's current position gives its
 * cut direction. If every vertex yields a position, the method builds an exclusion set, creates
 * one cut point per vertex (serially or in parallel) and, if all of them hit, runs
 * CutBySplineCameraDirection over eg.includedPolys that are still in the component. It then
 * returns vertsNew, where neighbours that left the component are replaced by endpoints of their
 * border edges.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class BaseExtrudeOp : BaseModelingOperation
    {
        #region extrude unit class
        protected partial class ExtrudeUnit
        {
            /// <summary>
            /// cut operation
            /// </summary>
            /// <param name="vertsTotal">all vertices of the tapped polygon(s)</param>
            private void CarveProjectionLine(
                ExtrudeGroup eg,
                ArrayList vertsTotal,
                bool isSingleBorder,
                ArrayList borderEdges, ArrayList verts,
                ref bool changed,
                ref bool[] flagsOwn, ref bool[] flagsOthers,
                out ArrayList cutPtInfos,
                out ArrayList resultVerts0,
                out ArrayList arResultVerts0,
                out ArrayList resultVerts1,
                out ArrayList arResultVerts1,
                out ArrayList vertsNew,
                ref bool successful)
            {
                // These are assigned only when every vertex has an original position, and they are
                // read only inside that branch.
                ArrayList excludeVerts;
                bool[] excludedVertFlags;
                BaseCutOperation.CutPointInfo[] ar_cutInfos;

                // Every out value starts null, so a caller sees null for each result whose stage
                // was not reached; for example, cutPtInfos stays null when an original position is
                // missing.
                cutPtInfos = null;
                resultVerts0 = null;
                arResultVerts0 = null;
                resultVerts1 = null;
                arResultVerts1 = null;
                vertsNew = null;

                // dirs and positions are indexed like verts: slot k holds the cut direction and
                // the pre-extrude position of verts[k]. extrudeDir accumulates the raw sum of all
                // directions.
                Vector3[] dirs = new Vector3[verts.Count];
                Vector3[] positions = new Vector3[verts.Count];
                Vector3 extrudeDir = Vector3.Zero;
                int countNumberOriginalPositions = 0;

                // Each vertex is resolved in order of preference: its own entry in
                // extrudedVertexOriginalPositionTable, then the entry of the vertex it maps to in
                // tb_vertWeldTo_vertWelding, then, with symmetry on, its mirror's entry. Only a
                // successful lookup increments countNumberOriginalPositions.
                for (int k = 0; k < verts.Count; k++)
                {
                    Vertex v_0 = (Vertex)verts[k];
                    // This stays zero when no lookup succeeds. The count check below then stops
                    // the carve before this position or its direction is used for cutting.
                    Vector3 cutPosition_yyy = Vector3.Zero;
                    if (eg.extrudedVertexOriginalPositionTable[v_0] != null)
                    {
                        Vertex my_v_0 = v_0;
                        cutPosition_yyy = (Vector3)eg.extrudedVertexOriginalPositionTable[my_v_0];
                        countNumberOriginalPositions++;
                    }
                    else if (eg.tb_vertWeldTo_vertWelding[v_0] != null &&
                        eg.extrudedVertexOriginalPositionTable[eg.tb_vertWeldTo_vertWelding[v_0]] != null)
                    {
                        // Second choice: the vertex that v_0 maps to in tb_vertWeldTo_vertWelding,
                        // when that vertex has an original position of its own.
                        Vertex my_v_0 = ((Vertex)eg.tb_vertWeldTo_vertWelding[v_0]);
                        cutPosition_yyy = (Vector3)eg.extrudedVertexOriginalPositionTable[my_v_0];
                        countNumberOriginalPositions++;
                    }
                    else if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                    {
                        // A vertex outside the component is first replaced by the vertex it maps
                        // to in tb_vertWelding_vertWeldTo, because only a vertex contained in the
                        // component is asked for its mirror.
                        Vertex mirrorCheckVertex = v_0;
                        if (!v_0.ContainedInComponent())
                        {
                            mirrorCheckVertex = (Vertex)eg.tb_vertWelding_vertWeldTo[v_0];
                        }
                        if (mirrorCheckVertex != null && mirrorCheckVertex.ContainedInComponent())
                        {
                            BaseVertex mirrorVertex = mirrorCheckVertex.GetSymmetricalVertex();
                            if (mirrorVertex != null)
                            {
                                if (eg.extrudedVertexOriginalPositionTable[mirrorVertex] != null)
                                {
                                    cutPosition_yyy = (Vector3)eg.extrudedVertexOriginalPositionTable[mirrorVertex];
                                    countNumberOriginalPositions++;

                                    // The mirror's stored position is reflected across the
                                    // symmetry plane by negating one coordinate: axis 0 negates X,
                                    // 1 negates Y, 2 negates Z. For example, on axis 0 a stored
                                    // (2, 1, 3) becomes (-2, 1, 3); any other axis value leaves it
                                    // unchanged.
                                    switch (component.symmetryAxis)
                                    {
                                        case 0:
                                            cutPosition_yyy.X = -cutPosition_yyy.X;
                                            break;
                                        case 1:
                                            cutPosition_yyy.Y = -cutPosition_yyy.Y;
                                            break;
                                        case 2:
                                            cutPosition_yyy.Z = -cutPosition_yyy.Z;
                                            break;
                                    }
                                }
                                else if (eg.tb_vertWeldTo_vertWelding[mirrorVertex] != null &&
                                    eg.extrudedVertexOriginalPositionTable[eg.tb_vertWeldTo_vertWelding[mirrorVertex]] != null)
                                {
                                    // If the mirror has no entry itself, the vertex it maps to in
                                    // tb_vertWeldTo_vertWelding supplies the position, reflected
                                    // the same way.
                                    cutPosition_yyy = (Vector3)eg.extrudedVertexOriginalPositionTable[
                                        eg.tb_vertWeldTo_vertWelding[mirrorVertex]];
                                    countNumberOriginalPositions++;

                                    switch (component.symmetryAxis)
                                    {
                                        case 0:
                                            cutPosition_yyy.X = -cutPosition_yyy.X;
                                            break;
                                        case 1:
                                            cutPosition_yyy.Y = -cutPosition_yyy.Y;
                                            break;
                                        case 2:
                                            cutPosition_yyy.Z = -cutPosition_yyy.Z;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    // The direction runs from the pre-extrude position to the current vPos_XXX,
                    // read from ar_VertexGeometryInfos by vertexIndexInArray. For example, from
                    // (0,0,0) to (0,0,2) it normalizes to (0,0,1).
                    dirs[k] = My3DUtil.NormalizeVector3(
                        component.ar_VertexGeometryInfos[v_0.vertexIndexInArray].vPos_XXX - cutPosition_yyy);
                    positions[k] = cutPosition_yyy;
                    extrudeDir += dirs[k];
                }

                // Any vertex without an original position fails the whole carve: successful is
                // cleared and nothing below runs. The method never sets successful to true, so on
                // success the caller's value is kept.
                if (countNumberOriginalPositions != verts.Count)
                {
                    successful = false;
                }

                if (countNumberOriginalPositions == verts.Count)
                {
                    // A reference direction on eg overrides the summed directions. The result is
                    // then turned by the frame's CombinedTransformationMatrix as a normal, so
                    // without translation, and normalized.
                    if (eg.refEXtrudeDir != null)
                    {
                        extrudeDir = eg.refEXtrudeDir.v;
                    }
                    extrudeDir = My3DUtil.NormalizeVector3(Vector3.TransformNormal(extrudeDir, component.frame.CombinedTransformationMatrix));
                    // When the result is zero, as when directions (1,0,0) and (-1,0,0) sum to
                    // nothing, the first vertex's direction is used instead.
                    if (extrudeDir == Vector3.Zero)
                    {
                        extrudeDir = dirs[0];
                    }
                    // changed is set as soon as every position was found, before it is known
                    // whether the cut points hit.
                    changed = true;

                    //=======
                    // mark welded verts
                    //
                    ArrayList weldedVerts = new ArrayList();
                    foreach (Vertex v in verts)
                    {
                        bool found = false;
                        foreach (Vertex v2 in eg.tb_vertWelding_vertWeldTo.Keys)
                        {
                            if (v2 == v)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            foreach (Vertex v2 in eg.tb_vertWeldTo_vertWelding.Keys)
                            {
                                if (v2 == v)
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }
                        if (found)
                        {
                            weldedVerts.Add(v);
                        }
                    }
                    if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                    {
                        ArrayList arWelding1 = new ArrayList();
                        foreach (Vertex v in weldedVerts)
                        {
                            BaseVertex v2 = v.GetSymmetricalVertex();
                            if (v2 != null)
                            {
                                arWelding1.Add(v2);
                            }
                        }
                        foreach (Vertex v in arWelding1)
                        {
                            weldedVerts.Add(v);
                        }
                    }
                    ArrayList restVertsTotal = new ArrayList();

                    foreach (Vertex v in vertsTotal)
                    {
                        if (!weldedVerts.Contains(v))
                        {
                            restVertsTotal.Add(v);
                        }
                    }

                    //=======
                    // prevent self-intersection by excluding neighboring verts from the poly tap
                    //
                    excludeVerts = new ArrayList();
                    // Only vertices in the component that are keys in neither weld table qualify;
                    // with symmetry on, their mirror must not be a weld key either. Welded
                    // vertices therefore stay out of the exclusion set.
                    foreach (Vertex v in verts)
                    {
                        if (v.ContainedInComponent())
                        {
                            if (!eg.tb_vertWelding_vertWeldTo.Contains(v) && !eg.tb_vertWeldTo_vertWelding.Contains(v))
                            {
                                BaseVertex mv = null;
                                if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                                {
                                    mv = v.GetSymmetricalVertex();
                                }
                                if (mv == null || (!eg.tb_vertWelding_vertWeldTo.Contains(mv) && !eg.tb_vertWeldTo_vertWelding.Contains(mv)))
                                {
                                    excludeVerts.Add(v);
                                }
                            }
                        }
                    }
                    // The same test runs on eg.iniBorderVerts. A vertex found in both lists is
                    // added twice, which only sets its flag twice.
                    foreach (Vertex v in eg.iniBorderVerts)
                    {
                        if (v.ContainedInComponent())
                        {
                            if (!eg.tb_vertWelding_vertWeldTo.Contains(v) && !eg.tb_vertWeldTo_vertWelding.Contains(v))
                            {
                                BaseVertex mv = null;
                                if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                                {
                                    mv = v.GetSymmetricalVertex();
                                }
                                if (mv == null || (!eg.tb_vertWelding_vertWeldTo.Contains(mv) && !eg.tb_vertWeldTo_vertWelding.Contains(mv)))
                                {
                                    excludeVerts.Add(v);
                                }
                            }
                        }
                    }
                    // Mirrors are collected in a separate list and appended afterwards, because an
                    // ArrayList cannot be changed while it is being enumerated. This way each
                    // excluded vertex also excludes its counterpart across the symmetry plane.
                    if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                    {
                        ArrayList arExclude1 = new ArrayList();
                        foreach (Vertex v in excludeVerts)
                        {
                            if (v.ContainedInComponent())
                            {
                                BaseVertex v2 = v.GetSymmetricalVertex();
                                if (v2 != null)
                                {
                                    arExclude1.Add(v2);
                                }
                            }
                        }
                        foreach (Vertex v in arExclude1)
                        {
                            excludeVerts.Add(v);
                        }
                    }
                    // The flag array is sized from ar_Vertexs after TidyUpSubobjectArrays and
                    // indexed by vertexIndexInArray, so the flags follow the vertex array as it
                    // stands after that call. Vertices outside the component get no flag.
                    component.TidyUpSubobjectArrays();
                    excludedVertFlags = new bool[component.ar_Vertexs.Length];
                    foreach (Vertex v in excludeVerts)
                    {
                        if (v.ContainedInComponent())
                        {
                            excludedVertFlags[v.vertexIndexInArray] = true;
                        }
                    }

                    // ar_cutInfos has one slot per entry in verts, so results keep vertex order
                    // whether they are filled serially or in parallel.
                    cutPtInfos = new ArrayList();
                    ar_cutInfos = new BaseCutOperation.CutPointInfo[verts.Count];

                    // The serial path runs when multithreading is disabled. Both paths do the same
                    // work for each index.
                    if (AbstractGraphicWindow.MultiThreadingDisabled || verts.Count < 1)
                    {
                        for (int k = 0; k < verts.Count; k++)
                        {
                            // On cancellation the loop stops early and the remaining slots stay
                            // null, which later fails the hit check.
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                            {
                                break;
                            }
                            Vertex v = (Vertex)verts[k];
                            // A vertex that is a key in either weld table gets a CutPointInfo
                            // holding only the vertex itself, with no projection.
                            if (eg.tb_vertWelding_vertWeldTo.Contains(v) ||
                                eg.tb_vertWeldTo_vertWelding.Contains(v))
                            {
                                // borders of soft selections or welding borders are marked from outside as weldings when all their verts 
                                // are cut with direction suggestions
                                BaseCutOperation.CutPointInfo cInfo = new BaseCutOperation.CutPointInfo();
                                cInfo.vertex = v;
                                ar_cutInfos[k] = cInfo;
                            }
                            else
                            {
                                // Any other vertex gets a cut point from CreateCutPointInfo,
                                // starting at its pre-extrude position and using the still
                                // untransformed direction from dirs, together with the exclusion
                                // list and flags.
                                Vector3 cutPosition_yyy = positions[k];
                                Vector3 dir2_yxx = dirs[k];

                                BaseCutOperation.CutPointInfo cInfo =
                                    baseExtrudeOp.modelDesigner.cutOperation.CreateCutPointInfo(
                                        component, cutPosition_yyy,
                                        dir2_yxx, excludeVerts,
                                        excludedVertFlags);
                                ar_cutInfos[k] = cInfo;
                            }
                        }
                    }
                    else
                    {
                        // Partitioner.Create splits 0..verts.Count into index ranges. Each k
                        // writes only its own slot of ar_cutInfos, and this loop only reads verts,
                        // positions, dirs, excludeVerts and the flags.
                        Parallel.ForEach(Partitioner.Create(0, verts.Count),
                            (range, loopState) =>
                            {
                                for (int k = range.Item1; k < range.Item2; k++)
                                {
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                    {
                                        // break leaves only the current range; other ranges test
                                        // the same flag before each of their own indices.
                                        break;
                                    }
                                    Vertex v = (Vertex)verts[k];
                                    if (eg.tb_vertWelding_vertWeldTo.Contains(v) ||
                                        eg.tb_vertWeldTo_vertWelding.Contains(v))
                                    {
                                        // borders of soft selections or welding borders are marked from outside as weldings when all their verts 
                                        // are cut with direction suggestions
                                        BaseCutOperation.CutPointInfo cInfo = new BaseCutOperation.CutPointInfo();
                                        cInfo.vertex = v;
                                        ar_cutInfos[k] = cInfo;
                                    }
                                    else
                                    {
                                        Vector3 cutPosition_yyy = positions[k];
                                        Vector3 dir2_yxx = dirs[k];

                                        BaseCutOperation.CutPointInfo cInfo =
                                            baseExtrudeOp.modelDesigner.cutOperation.CreateCutPointInfo(
                                                component, cutPosition_yyy,
                                                dir2_yxx, excludeVerts,
                                                excludedVertFlags);
                                        ar_cutInfos[k] = cInfo;
                                    }
                                }
                            });
                    }

                    // Copying in array order keeps cutPtInfos[k] matched to verts[k] and dirs[k],
                    // since the cut below receives both lists.
                    foreach (BaseCutOperation.CutPointInfo cInfo in ar_cutInfos)
                    {
                        cutPtInfos.Add(cInfo);
                    }

                    // A null slot, as left by cancellation, or a cut point whose GetPosition
                    // returns null counts as a miss. Then successful is cleared and the cut is
                    // skipped, leaving the result lists and vertsNew null.
                    bool allDirectionSuggestionsHit = true;
                    foreach (BaseCutOperation.CutPointInfo cInfo in cutPtInfos)
                    {
                        if (cInfo == null || BaseCutOperation.CutPointInfo.GetPosition(cInfo) == null)
                        {
                            allDirectionSuggestionsHit = false;
                        }
                    }
                    if (!allDirectionSuggestionsHit)
                    {
                        successful = false;
                    }
                    if (allDirectionSuggestionsHit)
                    {
                        bool flip = true;

                        // The per-vertex directions are now turned by the same
                        // CombinedTransformationMatrix as extrudeDir and normalized, so both kinds
                        // of direction passed to the cut share one frame.
                        for (int k = 0; k < dirs.Length; k++)
                        {
                            dirs[k] =
                                My3DUtil.NormalizeVector3(
                                Vector3.TransformNormal(dirs[k], component.frame.CombinedTransformationMatrix));
                        }
                        // Only polygons of eg.includedPolys still contained in the component are
                        // handed to the cut.
                        ArrayList tappedPolys = new ArrayList();
                        foreach (Polygon poly in eg.includedPolys)
                        {
                            if (poly.ContainedInComponent())
                            {
                                tappedPolys.Add(poly);
                            }
                        }

                        //
                        //  CUT!
                        //
                        ArrayList extraPolys = new ArrayList();
                        // The cut takes extrudeDir wrapped in a ReferenceVector3, the per-vertex
                        // dirs, the cut points and the exclusion flags. It returns two pairs of
                        // vertex lists through resultVerts0/arResultVerts0 and
                        // resultVerts1/arResultVerts1. flip is always true here.
                        baseExtrudeOp.modelDesigner.cutOperation.CutBySplineCameraDirection(
                            false,
                            true,
                            null, component, 0, false,
                            new ReferenceVector3(extrudeDir),
                            dirs, // dirs
                            cutPtInfos, true, flip,
                            out resultVerts0, out arResultVerts0, out resultVerts1, out arResultVerts1, excludedVertFlags,
                            tappedPolys, extraPolys);
                        // Cancellation during the cut aborts the operation by throwing instead of
                        // returning partial results.
                        if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                        {
                            throw new Exception();
                        }

                        // arMappedVerts[k] stays null unless verts[k] must be replaced, and in
                        // that case vertsNew falls back to the original vertex.
                        BaseVertex[] arMappedVerts = new BaseVertex[verts.Count];
                        //===========
                        // where a border vert lies in the component but its neighbor does not,
                        // map the neighbor to the other vert of the connecting border edge
                        //
                        for (int k = 0; k < verts.Count; k++)
                        {
                            // Neighbours wrap around cyclically: with 4 vertices, k = 0 gives v0 =
                            // verts[(4 + 0 - 1) % 4] = verts[3] and v1 = verts[1]. borderEdges[k]
                            // is read as the edge after verts[k] and borderEdges[k - 1] as the
                            // edge before it, so borderEdges is expected in the same cyclic order
                            // as verts.
                            Vertex v0 = (Vertex)verts[(verts.Count + k - 1) % verts.Count];
                            Vertex v = (Vertex)verts[k];
                            Vertex v1 = (Vertex)verts[(k + 1) % verts.Count];

                            Edge e0 = (Edge)borderEdges[(borderEdges.Count + k - 1) % borderEdges.Count];
                            Edge e1 = (Edge)borderEdges[k];

                            // Only a vertex inside the component can substitute its neighbours,
                            // and only through a border edge that is itself still in the
                            // component.
                            if (v.ContainedInComponent())
                            {
                                // When the previous neighbour has left the component, its slot
                                // receives the endpoint of e0 that is not v. If neither endpoint
                                // equals v, nothing is mapped.
                                if (!v0.ContainedInComponent() && e0.ContainedInComponent())
                                {
                                    BaseVertex other0 = e0.GetVertA();
                                    BaseVertex other1 = e0.GetVertB();
                                    if (other0 == v)
                                    {
                                        int mod0 = (verts.Count + k - 1) % verts.Count;
                                        // use other1 to prevent on the border a created vert that has been removed at the copied surface
                                        arMappedVerts[mod0] = other1;
                                    }
                                    if (other1 == v)
                                    {
                                        int mod0 = (verts.Count + k - 1) % verts.Count;
                                        // use other0 to prevent on the border a created vert that has been removed at the copied surface
                                        arMappedVerts[mod0] = other0;
                                    }
                                }
                                // The same substitution for the next neighbour through e1, writing
                                // into slot (k + 1) % verts.Count; with 4 vertices and k = 3 that
                                // is slot 0.
                                if (!v1.ContainedInComponent() && e1.ContainedInComponent())
                                {
                                    BaseVertex other0 = e1.GetVertA();
                                    BaseVertex other1 = e1.GetVertB();
                                    if (other0 == v)
                                    {
                                        int plus1 = (k + 1) % verts.Count;
                                        // use other1 to prevent on the border a created vert that has been removed at the copied surface
                                        arMappedVerts[plus1] = other1;
                                    }
                                    if (other1 == v)
                                    {
                                        int plus1 = (k + 1) % verts.Count;
                                        // use other0 to prevent on the border a created vert that has been removed at the copied surface
                                        arMappedVerts[plus1] = other0;
                                    }
                                }
                            }
                        }
                        //
                        // build substituted verts
                        //
                        vertsNew = new ArrayList();
                        // vertsNew keeps the length and order of verts, taking the mapped vertex
                        // wherever one was set.
                        for (int k = 0; k < verts.Count; k++)
                        {
                            if (arMappedVerts[k] != null)
                            {
                                vertsNew.Add(arMappedVerts[k]);
                            }
                            else
                            {
                                vertsNew.Add(verts[k]);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
