/*
 * Moves the vertices created by an edge extrusion as the user drags, and finishes or tidies up
 * afterwards. MoveExtrudeGroup always recomputes each vertex from the original position stored in
 * vertex_originalPostion_table, so every call sets an absolute result rather than adding to the
 * last one. It either insets the group toward its centre, offsets it along a sloped or normal or
 * cursor direction, or, in snapping mode, only measures the amount that would reach a snap point.
 * After each position is written, auto-weld and symmetry are applied, and edge-insert vertices and
 * retopology projection come after the main vertices are placed. The other methods tidy the unit's
 * vertex lists and mark the new edges as always visible.
 */
using System;
using SlimDX;

namespace LanlaNor.AnimationDesign;

public partial class ExtrudeEdgeOp
{
    private partial class ExtrudeUnit
    {
        /// <summary>
        /// Places every extruded vertex of each open-edge selection group for the given extrude
        /// amount. When isForSnappingAmountCalculation is true, the normal-direction branch only
        /// measures: for the vertex whose original world position is nearest snapPt, it sets
        /// snappingAmount to the amount that would carry it to snapPt along its extrusion
        /// direction. mindistToSnapPt is passed by ref, so a caller can keep one running minimum
        /// across several units. Nothing happens unless the unit is constructed.
        /// </summary>
        public void MoveExtrudeGroup(float amount, Vector3 cursorDir, ReferenceVector3 snapPt,
                                     bool isForSnappingAmountCalculation, out ReferenceFloat snappingAmount, ref float mindistToSnapPt)
        {
            // snappingAmount stays null on every path that does not find a vertex closer than
            // mindistToSnapPt. That includes an unconstructed unit, inset style and the slope
            // branch.
            snappingAmount = null;
            if (this.constructed)
            {
                // This flag, which reads whether the undo/redo manager's auto-weld table is
                // populated, gates each ApplyAutoWeldPosition call below. The transform manager
                // setting on the next line does not.
                var autoWeldEnabled = op.modelDesigner.undoRedoManager.IsAutoWeldTablePopulated;
                // Runs before any position is changed in this call. It builds three parallel lists
                // with one entry per group, repeating the same component for each group, and hands
                // them to FindAutoWeldVertex.
                if (op.modelDesigner.transformManager.AutoWeldEnabled)
                {
                    var components = new System.Collections.ArrayList();
                    var vertexLists = new System.Collections.ArrayList();
                    var selectedVLists = new System.Collections.ArrayList();
                    foreach (OpenEdgeSelectionGroup oesg in this.openEdgeSelectionGroups)
                    {
                        components.Add(this.component);
                        vertexLists.Add(oesg.extrudedVertices);
                        selectedVLists.Add(oesg.iniVerts);
                    }
                    ModelDesigner.TransformManager.FindAutoWeldVertex(op.modelDesigner, components, vertexLists, selectedVLists);
                }
                // This inverse of the frame's combined matrix maps world points into the
                // component's local space. It is used at the end to turn retopology intersection
                // points back into vertex positions.
                var extrudedWorldToLocalTransformationMatrix = Matrix.Invert(this.component.frame.CombinedTransformationMatrix);
                // Inset style ignores amount and cursorDir. Each vertex is scaled about its
                // group's geoCenter by op.TotalScale, and in snapping mode nothing is done at all.
                if (op.IsInsetStyle)
                {
                    if (!isForSnappingAmountCalculation)
                    {
                        foreach (OpenEdgeSelectionGroup oesg in this.openEdgeSelectionGroups)
                        {
                            foreach (Vertex v in oesg.extrudedVertices)
                            {
                                if (BaseVertex.ContainedInComponent(v))
                                {
                                    // Vertices without a stored original position are skipped,
                                    // since the new position is built only from that original.
                                    if (oesg.vertex_originalPostion_table[v] != null)
                                    {
                                        // Example: geoCenter (1,0,0), original (3,0,0), TotalScale
                                        // 0.5 gives aaPoint (2,0,0) and a new position (2,0,0).
                                        // TotalScale 1 leaves the vertex at its original place,
                                        // and 0 collapses it onto geoCenter.
                                        var ainitialPosition = (Vector3)oesg.vertex_originalPostion_table[v];
                                        var aaPoint = ainitialPosition - oesg.geoCenter;
                                        var apos = new Vector3(oesg.geoCenter.X + op.TotalScale * aaPoint.X,
                                                               oesg.geoCenter.Y + op.TotalScale * aaPoint.Y,
                                                               oesg.geoCenter.Z + op.TotalScale * aaPoint.Z);
                                        // The computed position is passed through
                                        // Util.ConfinePositionValue before it is stored in the
                                        // component's geometry array.
                                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Util.ConfinePositionValue(apos);


                                        // For each vertex the weld step comes after the position
                                        // is written, and MoveSymmetryVertex comes last.
                                        if (autoWeldEnabled)
                                        {
                                            op.modelDesigner.undoRedoManager.ApplyAutoWeldPosition(v);
                                        }



                                        op.MoveSymmetryVertex(this, v);
                                    }
                                }
                            } //foreach (Vertex v in extrudedVertices)
                        } //foreach(OpenEdgeSelectionGroup oesg in this.openEdgeSelectionGroups)
                        // Edge-insert vertices are updated in a separate pass, once every group's
                        // extruded vertices have been placed. Deleted ones are skipped, and only
                        // those still in a component have their symmetry partner moved.
                        foreach (OpenEdgeSelectionGroup oesg in this.openEdgeSelectionGroups)
                        {
                            foreach (EdgeInsertVertex eiv in oesg.edgeInsertVerts)
                            {
                                if (!eiv.deleted)
                                {
                                    eiv.UpdatePos();
                                    if (BaseVertex.ContainedInComponent(eiv.vert))
                                    {
                                        op.MoveSymmetryVertex(this, eiv.vert);
                                    }
                                }
                            }
                        }
                    } //if (!isForSnappingAmountCalculation)
                } // if (op.isInSetStyle)
                else
                {
                    // Non-inset path: the world-space cursor direction is converted into the
                    // component's local space so offsets can be added to local positions.
                    var extrudedWorldToLocalTransformationMatrix2 = Matrix.Invert(this.component.frame.CombinedTransformationMatrix);
                    var converted_cursorDir = Vector3.TransformNormal(cursorDir, extrudedWorldToLocalTransformationMatrix2);
                    // scale converts a world-space amount into local units as the ratio of local
                    // to world length. Example: if the inverse matrix halves lengths, a unit
                    // cursorDir becomes length 0.5, so scale is 0.5 and an amount of 4 moves
                    // vertices 2 local units.
                    var scale = 1f;
                    if (cursorDir != Vector3.Zero)
                    {
                        scale = converted_cursorDir.Length() / cursorDir.Length();
                    }
                    else
                    {
                        // With no cursor direction, scale is the mean local length of amount laid
                        // along each world axis, divided by |amount|. Example: if the inverse
                        // scales the axes by 1, 2 and 3, scale is (1+2+3)/3 = 2. A zero amount
                        // leaves scale at 1.
                        if (amount != 0)
                        {
                            var vx = new Vector3(amount, 0, 0);
                            var vy = new Vector3(0, amount, 0);
                            var vz = new Vector3(0, 0, amount);
                            var convertedVX = Vector3.TransformNormal(vx, extrudedWorldToLocalTransformationMatrix2);
                            var convertedVZ = Vector3.TransformNormal(vz, extrudedWorldToLocalTransformationMatrix2);
                            var convertedVY = Vector3.TransformNormal(vy, extrudedWorldToLocalTransformationMatrix2);
                            scale = (convertedVX.Length() + convertedVZ.Length() + convertedVY.Length()) / (3 * Math.Abs(amount));
                        }
                    }
                    // A degenerate frame matrix can make scale NaN or infinite. Forcing it to 0
                    // makes camount 0, so the vertices fall back to their original positions.
                    if (float.IsNaN(scale) || float.IsInfinity(scale))
                    {
                        scale = 0;
                    }
                    // Normalized only after scale is measured, because scale needs the
                    // unnormalized local length.
                    converted_cursorDir = My3DUtil.NormalizeVector3(converted_cursorDir);
                    // camount is the local-space distance used for every offset below.
                    var camount = scale * amount;
                    foreach (OpenEdgeSelectionGroup oesg in this.openEdgeSelectionGroups)
                    {
                        // Slope mode offsets each segment, from extruded vertex i to vertex i+1
                        // (wrapping to vertex 0), along a direction tilted by SlopeAngle. Each
                        // vertex is then placed where its two neighbouring offset segments meet.
                        // This branch writes vertices even in snapping mode.
                        if (op.SlopeDirection)
                        {
                            var angle = Geometry.DegreeToRadian(op.SlopeAngle);
                            // v4ss0 and v4ss1 hold the offset start and end points of each
                            // segment, indexed like normalsH and normalsV.
                            var v4ss0 = new Vector3[oesg.normalsH.Count];
                            var v4ss1 = new Vector3[oesg.normalsH.Count];
                            for (var i = 0; i < oesg.normalsH.Count; i++)
                            {
                                var norH = (Vector3)oesg.normalsH[i];
                                var norV = (Vector3)oesg.normalsV[i];
                                var norH2 = norH;
                                var norV2 = norV;
                                // These two cross products build an orthonormal frame from the
                                // segment's normals: norH, then norH2B = norV × norH, then norV2B
                                // = norH × norH2B.
                                var norH2B = My3DUtil.NormalizeVector3(Vector3.Cross(norV2, norH2));
                                var norV2B = My3DUtil.NormalizeVector3(Vector3.Cross(norH2, norH2B));
                                var norExt = Vector3.Zero;
                                // If any frame axis comes out zero, for example because norH and
                                // norV are parallel, norExt stays zero and this segment is not
                                // offset.
                                if ((norH2 != Vector3.Zero) && (norH2B != Vector3.Zero) && (norV2B != Vector3.Zero))
                                {
                                    Matrix mt = Matrix.Identity;
                                    mt.M11 = norH2.X;
                                    mt.M12 = norH2.Y;
                                    mt.M13 = norH2.Z;

                                    mt.M21 = norH2B.X;
                                    mt.M22 = norH2B.Y;
                                    mt.M23 = norH2B.Z;

                                    mt.M31 = norV2B.X;
                                    mt.M32 = norV2B.Y;
                                    mt.M33 = norV2B.Z;
                                    // With SlimDX row vectors, (1,0,0)·RotationY(a)·mt works out
                                    // to cos(a)·norH − sin(a)·norV2B. At a slope of 0° the segment
                                    // moves along norH, and at 90° it moves along −norV2B.
                                    mt = Matrix.RotationY(angle) * mt;
                                    norExt = Vector3.TransformNormal(new Vector3(1, 0, 0), mt);
                                }
                                var ex0 = (Vertex)oesg.extrudedVertices[i];
                                var ex1 = (Vertex)oesg.extrudedVertices[(i + 1) % oesg.extrudedVertices.Count];
                                var pos0 = (Vector3)oesg.vertex_originalPostion_table[ex0];
                                var pos1 = (Vector3)oesg.vertex_originalPostion_table[ex1];
                                // Both ends of the segment are shifted by the same vector, so the
                                // offset segment stays parallel to the original one.
                                var v4s0 = pos0 + camount * norExt;
                                var v4s1 = pos1 + camount * norExt;
                                v4ss0[i] = v4s0;
                                v4ss1[i] = v4s1;
                            }
                            for (var i = 0; i < oesg.extrudedVertices.Count; i++)
                            {
                                var v = (Vertex)oesg.extrudedVertices[i];
                                if (BaseVertex.ContainedInComponent(v))
                                {



                                    // v0→v1 is the offset segment before vertex i and v2→v3 the
                                    // one after it. At the ends of an open chain only one segment
                                    // exists, so it is reused for both lines.
                                    Vector3 v0, v1, v2, v3;
                                    // First vertex of an open chain: v0→v1 is the current segment
                                    // reversed, hence parallel. The midpoint case then gives
                                    // 0.5·(v2+v2) = v2, which is vertex 0 moved by its one segment
                                    // offset.
                                    if ((i == 0) && (!oesg.closed))
                                    {
                                        v2 = v4ss0[i];
                                        v3 = v4ss1[i];
                                        v0 = v3;
                                        v1 = v2;
                                    }
                                    else if ((i == (oesg.extrudedVertices.Count - 1)) && (!oesg.closed))
                                    {
                                        v0 = v4ss0[i - 1];
                                        v1 = v4ss1[i - 1];
                                        v2 = v1;
                                        v3 = v0;
                                    }
                                    else
                                    {
                                        // The modulo wraps segment index −1 to the last segment,
                                        // so vertex 0 of a closed chain uses the closing segment.
                                        v0 = v4ss0[(v4ss0.Length + i - 1) % v4ss0.Length];
                                        v1 = v4ss1[(v4ss1.Length + i - 1) % v4ss1.Length];
                                        v2 = v4ss0[i];
                                        v3 = v4ss1[i];
                                    }



                                    Vector3 newPos;

                                    // Only segments whose directions are far enough from parallel,
                                    // with |dot| below SnapRangeAngleDot, are intersected. Nearly
                                    // parallel lines take the midpoint of v1 and v2, which is the
                                    // original vertex moved by the average of its two segment
                                    // offsets.
                                    if (Math.Abs(Vector3.Dot(My3DUtil.NormalizeVector3(v1 - v0), My3DUtil.NormalizeVector3(v3 - v2))) < My3DUtil.SnapRangeAngleDot)
                                    {
                                        newPos = 0.5f * (v1 + v2);
                                        // Line intersection is run in both argument orders and the
                                        // two results are averaged. If either call fails, the
                                        // midpoint set just above is kept.
                                        if (My3DUtil.GetCrossLineInterceptPoint(v0, v1, v2, v3, 0, out var intersectionPos0)
                                        && My3DUtil.GetCrossLineInterceptPoint(v2, v3, v0, v1, 0, out var intersectionPos1)
                                        )
                                        {
                                            newPos = 0.5f * (intersectionPos0 + intersectionPos1);
                                        }
                                    }
                                    else
                                    {
                                        newPos = 0.5f * (v1 + v2);
                                    }

                                    // The raw intersection is stored first and then confined in
                                    // place, so the confined value is the one welded and mirrored.
                                    v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = newPos;
                                    v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Util.ConfinePositionValue(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);



                                    if (autoWeldEnabled)
                                    {
                                        op.modelDesigner.undoRedoManager.ApplyAutoWeldPosition(v);
                                    }
                                    op.MoveSymmetryVertex(this, v);
                                }
                            } //foreach (Vertex v in extrudedVertices)
                        } //if(op.SlopeDirection)
                        else
                        {
                            // Non-slope mode: each vertex moves from its original position by
                            // camount along a per-vertex direction, dir, chosen below.
                            for (var i = 0; i < oesg.extrudedVertices.Count; i++)
                            {
                                var v = (Vertex)oesg.extrudedVertices[i];
                                if (BaseVertex.ContainedInComponent(v))
                                {
                                    Vector3 dir;
                                    // dirA and dirB are filled only in the blended-edge-normal
                                    // branch. They let snapping measure against each neighbouring
                                    // segment normal separately.
                                    ReferenceVector3 dirA = null;
                                    ReferenceVector3 dirB = null;
                                    // The direction is chosen in this order: per-vertex normals
                                    // for a separate-extrusion group without cursor mode, then the
                                    // cursor direction, then the extrudeSeparately modes (group
                                    // average normal, centre direction, or blended edge normals),
                                    // and otherwise the operation-wide average normal.
                                    if (oesg.seperateExtrusion && !op.extrudeInCursorDirection)
                                    {
                                        dir = (Vector3)oesg.normals[i];
                                    }
                                    else
                                    {
                                        if (op.extrudeInCursorDirection)
                                        {
                                            dir = converted_cursorDir;
                                        }
                                        else
                                        {
                                            if (op.extrudeSeparately)
                                            {
                                                if (op.AveNormalDiretion)
                                                {
                                                    dir = oesg.aveNormal;
                                                }
                                                else if (op.CenterlDiretion)
                                                {
                                                    dir = (Vector3)oesg.centerDirs[i];
                                                }
                                                else
                                                {
                                                    System.Collections.ArrayList normals;
                                                    if (op.extrudeHorizontaly)
                                                    {
                                                        normals = oesg.normalsH;
                                                    }
                                                    else
                                                    {
                                                        normals = oesg.normalsV;
                                                    }
                                                    var n0 = Vector3.Zero;
                                                    var n1 = Vector3.Zero;
                                                    // For vertex 0 of an open chain, n0 stays zero, so
                                                    // dir is just the first segment's normal. In a
                                                    // closed chain it blends with the last segment's
                                                    // normal.
                                                    if (i == 0)
                                                    {
                                                        if (oesg.closed)
                                                        {
                                                            n0 = (Vector3)normals[normals.Count - 1];
                                                            dirA = new ReferenceVector3(n0);
                                                        }
                                                        n1 = (Vector3)normals[i];
                                                        dirB = new ReferenceVector3(n1);
                                                    }
                                                    else if (i == (oesg.extrudedVertices.Count - 1))
                                                    {
                                                        n0 = (Vector3)normals[i - 1];
                                                        dirA = new ReferenceVector3(n0);
                                                        if (oesg.closed)
                                                        {
                                                            n1 = (Vector3)normals[i];
                                                            dirB = new ReferenceVector3(n1);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        n0 = (Vector3)normals[i - 1];
                                                        dirA = new ReferenceVector3(n0);
                                                        n1 = (Vector3)normals[i];
                                                        dirB = new ReferenceVector3(n1);
                                                    }
                                                    // Mitre: dir is the normalized bisector, lengthened
                                                    // by the mean of 1/cos of its angle to each normal
                                                    // so the offset edges keep their distance from the
                                                    // original segments. Example: normals 90° apart are
                                                    // each 45° from dir, giving 1/cos ≈ 1.414.
                                                    dir = My3DUtil.NormalizeVector3(n0 + n1);
                                                    //angle between n0,dir
                                                    var angle0 = My3DUtil.GetAngleBetweenTwoVectors(n0, dir);
                                                    var angle1 = My3DUtil.GetAngleBetweenTwoVectors(n1, dir);
                                                    var length0 = 1f / (float)Math.Cos(angle0);
                                                    var length1 = 1f / (float)Math.Cos(angle1);
                                                    // If either length comes out NaN or infinite, dir
                                                    // keeps unit length. Each factor is capped at 100,
                                                    // so nearly opposite normals cannot make the step
                                                    // explode.
                                                    if (!float.IsNaN(length0) && !float.IsInfinity(length0) && !float.IsNaN(length1) && !float.IsInfinity(length1))
                                                    {
                                                        length0 = Math.Min(100, length0);
                                                        length1 = Math.Min(100, length1);
                                                        dir *= 0.5f * (length0 + length1);
                                                    }
                                                }
                                            }
                                            else
                                            {

                                                if (op.extrudeHorizontaly)
                                                {
                                                    dir = op.averageNormalH;
                                                }
                                                else
                                                {
                                                    dir = op.averageNormalV;
                                                }


                                            }
                                        }
                                    }
                                    
                                    // Snapping only measures and writes no vertex position here.
                                    // The vertex whose original world position is closest to
                                    // snapPt decides the result.
                                    if (isForSnappingAmountCalculation)
                                    {
                                        if (oesg.vertex_originalPostion_table[v] != null)
                                        {
                                            var ppos = Vector3.TransformCoordinate((Vector3)oesg.vertex_originalPostion_table[v], component.frame.CombinedTransformationMatrix);
                                            // the distance between the original position to the snapping destination
                                            var dist = (snapPt.v - (ppos)).Length();
                                            if (dist < mindistToSnapPt)
                                            {
                                                mindistToSnapPt = dist;
                                                // With two neighbouring normals, the world offset to
                                                // snapPt is projected on each and the larger
                                                // magnitude wins. Example: offset (0,3,0), dirA
                                                // (0,1,0), dirB (1,0,0) gives amountA 3 and amountB
                                                // 0, so the result is scale·3.
                                                if (dirA != null && dirB != null)
                                                {
                                                    var _dirA = Vector3.TransformNormal(dirA.v, component.frame.CombinedTransformationMatrix);
                                                    var amountA = Vector3.Dot(snapPt.v - ppos, _dirA);
                                                    var _dirB = Vector3.TransformNormal(dirB.v, component.frame.CombinedTransformationMatrix);
                                                    var amountB = Vector3.Dot(snapPt.v - ppos, _dirB);
                                                    if (Math.Abs(amountA) > Math.Abs(amountB))
                                                    {
                                                        snappingAmount = new ReferenceFloat(scale * amountA);
                                                    }
                                                    else
                                                    {
                                                        snappingAmount = new ReferenceFloat(scale * amountB);
                                                    }
                                                }
                                                else
                                                {
                                                    // Otherwise the offset is projected on the
                                                    // world-space dir itself, which may be a mitred,
                                                    // non-unit vector.
                                                    var _dir = Vector3.TransformNormal(dir, component.frame.CombinedTransformationMatrix);
                                                    snappingAmount = new ReferenceFloat(scale * Vector3.Dot(snapPt.v - ppos, _dir));
                                                }
                                                if (snappingAmount != null)
                                                {
                                                    // A NaN or infinite snapping amount is reset to 0,
                                                    // so the caller never receives an unusable amount.
                                                    if (float.IsNaN(snappingAmount.f) || float.IsInfinity(snappingAmount.f))
                                                    {
                                                        snappingAmount.f = 0;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    else
                                    {
                                        // In cursor-direction mode the position is written only
                                        // when axis-direction moving is off (or channelled mode
                                        // without externalCallAxisMove_New) and the gizmo is not
                                        // highlighted. Otherwise the stored position is left as it
                                        // was, but it is still confined, welded and mirrored.
                                        if (op.extrudeInCursorDirection)
                                        {
                                            var transform = op.modelDesigner.mainForm.modellingControlBottomBar.cbxMove.Checked;
                                            if (!op.AxisDirection || (op.isInChanneledOperationMode && !op.externalCallAxisMove_New))
                                            {
                                                if (!op.modelDesigner.transformManager.gizmoHighlighted)
                                                {
                                                    if (oesg.vertex_originalPostion_table[v] != null)
                                                    {
                                                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)oesg.vertex_originalPostion_table[v] + camount * dir;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (oesg.vertex_originalPostion_table[v] != null)
                                            {
                                                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)oesg.vertex_originalPostion_table[v] + camount * dir;
                                            }
                                        }

                                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Util.ConfinePositionValue(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);

                                        if (autoWeldEnabled)
                                        {
                                            op.modelDesigner.undoRedoManager.ApplyAutoWeldPosition(v);
                                        }
                                        op.MoveSymmetryVertex(this, v);
                                    }
                                }
                            }


                        
                        } //else for if(op.SlopeDirection)
                        // Runs for each group after its vertices are moved along the cursor, when
                        // an orient style is set. It turns the group about its moved centre so the
                        // extruded edge leans toward the direction of travel.
                        if (op.modelDesigner.PolygonCursorControlExtrusionOrientStyle != 0 && op.extrudeInCursorDirection && !isForSnappingAmountCalculation)
                        {
                            var shift = op.modelDesigner.mainForm.modellingControlBottomBar.cbxMove.Checked;
                            if (!op.AxisDirection || (op.isInChanneledOperationMode && !op.externalCallAxisMove_New))
                            {
                                if (!op.modelDesigner.transformManager.gizmoHighlighted)
                                {
                                    if (oesg.normalsH != null && oesg.normalsH.Count > 0)
                                    {
                                        var extendingVtxs = new System.Collections.ArrayList();
                                        foreach (Vertex vex in oesg.extrudedVertices)
                                        {
                                            if (BaseVertex.ContainedInComponent(vex))
                                            {
                                                extendingVtxs.Add(vex);
                                            }
                                        }
                                        if (extendingVtxs.Count > 0)
                                        {
                                            // preMovingPos is the centroid of the original
                                            // positions and movedVtxsBasePos is the centroid of
                                            // the positions just written. Their difference gives
                                            // the direction the group actually moved.
                                            var preMovingPos = Vector3.Zero;
                                            foreach (Vertex vex in extendingVtxs)
                                            {
                                                preMovingPos += (Vector3)oesg.vertex_originalPostion_table[vex];
                                            }
                                            preMovingPos *= (1.0f / extendingVtxs.Count);
                                            var movedVtxsBasePos = Vector3.Zero;
                                            foreach (Vertex vex in extendingVtxs)
                                            {
                                                movedVtxsBasePos += vex.component.ar_VertexGeometryInfos[vex.vertexIndexInArray].vPos_XXX;
                                            }
                                            movedVtxsBasePos *= (1.0f / extendingVtxs.Count);

                                            var movedVtxsDir = My3DUtil.NormalizeVector3(movedVtxsBasePos - preMovingPos);

                                            var movedVtxsDirSum = Vector3.Zero;
                                            foreach (Vector3 nv in oesg.normalsH)
                                            {
                                                movedVtxsDirSum += nv;
                                            }
                                            movedVtxsDirSum *= (1.0f / oesg.normalsH.Count);
                                            // The horizontal normals are averaged, and the move
                                            // direction is flipped if it points against them. This
                                            // keeps the rotation to at most a half turn away from
                                            // the normal side.
                                            if (Vector3.Dot(movedVtxsDirSum, movedVtxsDir) < 0)
                                            {
                                                movedVtxsDir = -movedVtxsDir;
                                            }
                                            var rotationAxis = My3DUtil.NormalizeVector3(Vector3.Cross(movedVtxsDirSum, movedVtxsDir));
                                            // A zero axis means the move is parallel to the
                                            // averaged normal, so no rotation is applied.
                                            if (rotationAxis != Vector3.Zero)
                                            {
                                                // threshold eases the rotation in. While amount is
                                                // below threshold1 (twice the largest distance of an
                                                // original vertex from the axis line, but at least
                                                // generalSnapRange), the fraction amount/threshold1
                                                // is clamped to [0,1] and shaped by sin(t·π/2).
                                                var threshold = 1f;
                                                // the largest distance of the original positions from the rotation axis through their center
                                                var threshold1 = 0f;
                                                foreach (Vertex vex in extendingVtxs)
                                                {
                                                    var offset = (Vector3)oesg.vertex_originalPostion_table[vex] - preMovingPos;
                                                    offset -= Vector3.Dot(offset, rotationAxis) * rotationAxis;
                                                    var distFromAxis = offset.Length();
                                                    if (threshold1 < distFromAxis)
                                                    {
                                                        threshold1 = distFromAxis;
                                                    }
                                                }
                                                var amount_threshold = amount;
                                                threshold1 = Math.Max(2 * threshold1, My3DUtil.generalSnapRange);
                                                if (amount_threshold < threshold1)
                                                {
                                                    // Example: threshold1 4 and amount 2 give t 0.5 and
                                                    // a factor of sin(π/4) ≈ 0.707. A negative amount
                                                    // gives 0, and an amount of 4 or more keeps the full
                                                    // rotation.
                                                    threshold = amount_threshold / threshold1;
                                                    if (float.IsInfinity(threshold) || float.IsNaN(threshold))
                                                    {
                                                        threshold = 0;
                                                    }
                                                    threshold = Math.Max(0f, Math.Min(1f, threshold));
                                                    threshold = (float)Math.Sin(threshold * 0.5f * Math.PI);
                                                }
                                                var rotationAngle = My3DUtil.GetAngleBetweenTwoVectors(movedVtxsDirSum, movedVtxsDir, rotationAxis);
                                                // Orient style 2 doubles the angle between the
                                                // averaged normal and the move direction.
                                                if (op.modelDesigner.PolygonCursorControlExtrusionOrientStyle == 2)
                                                {
                                                    rotationAngle *= 2;
                                                }
                                                var ve = Matrix.RotationAxis(rotationAxis, threshold * rotationAngle);
                                                // With row vectors this translates the moved
                                                // centroid to the origin, rotates, and translates
                                                // back, so the rotation pivots on the group's
                                                // current centre.
                                                ve = Matrix.Invert(Matrix.Translation(movedVtxsBasePos)) * ve * Matrix.Translation(movedVtxsBasePos);

                                                for (var i = 0; i < extendingVtxs.Count; i++)
                                                {
                                                    var v = (Vertex)extendingVtxs[i];
                                                    if (BaseVertex.ContainedInComponent(v))
                                                    {
                                                        if (oesg.vertex_originalPostion_table[v] != null)
                                                        {
                                                            // The rotation is applied to the position written
                                                            // earlier in this call. Because that position was
                                                            // rebuilt from the original, rotations do not build
                                                            // up across calls.
                                                            v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, ve);
                                                            if (autoWeldEnabled)
                                                            {
                                                                op.modelDesigner.undoRedoManager.ApplyAutoWeldPosition(v);
                                                            }
                                                            op.MoveSymmetryVertex(this, v);
                                                        }
                                                    }
                                                } //foreach (Vertex v in extendingVtxs)
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    } //foreach(OpenEdgeSelectionGroup oesg in this.openEdgeSelectionGroups)
                    // Edge-insert vertices are updated only after every group has been moved and
                    // rotated.
                    if (!isForSnappingAmountCalculation)
                    {
                        foreach (OpenEdgeSelectionGroup oesg in this.openEdgeSelectionGroups)
                        {
                            foreach (EdgeInsertVertex eiv in oesg.edgeInsertVerts)
                            {
                                if (!eiv.deleted)
                                {
                                    eiv.UpdatePos();
                                    if (BaseVertex.ContainedInComponent(eiv.vert))
                                    {
                                        op.MoveSymmetryVertex(this, eiv.vert);
                                    }
                                }
                            }
                        }
                        // With cursor-direction extrusion and a retopology reference object, each
                        // update vertex is projected onto the reference along a ray from
                        // GetRetopProjectInfo. The world hit is converted back to local space.
                        if (op.extrudeInCursorDirection && op.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                        {
                            foreach (OpenEdgeSelectionGroup oesg in this.openEdgeSelectionGroups)
                            {
                                var startPts = new System.Collections.ArrayList();
                                var dirLines = new System.Collections.ArrayList();
                                // All rays are gathered before any vertex is moved, so each ray
                                // comes from positions as they were before this projection pass.
                                for (var i = 0; i < oesg.updateVertices.Count; i++)
                                {
                                    var v = (Vertex)oesg.updateVertices[i];
                                    if (BaseVertex.ContainedInComponent(v))
                                    {
                                        //both none and center symmetry vertices are going to be computed
                                        if (this.component.modelDesigner.IsSymmetryFlagOn && this.component.symmetryAxis > -1)
                                        {
                                            if (!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter
                                            && ((this.hasSelectedPositiveEdge && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
                                            || (this.hasSelectedNegativeEdge && v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive))
                                            )
                                            {
                                                continue;
                                            }
                                        }
                                        BaseVertex.GetRetopProjectInfo(v, out var sP, out var dirL);
                                        startPts.Add(sP);
                                        dirLines.Add(dirL);
                                    }
                                }
                                var spt_counter = 0;
                                for (var i = 0; i < oesg.updateVertices.Count; i++)
                                {
                                    var v = (Vertex)oesg.updateVertices[i];
                                    if (BaseVertex.ContainedInComponent(v))
                                    {
                                        //both none and center symmetry vertices are going to be computed
                                        if (this.component.modelDesigner.IsSymmetryFlagOn && this.component.symmetryAxis > -1)
                                        {
                                            if (!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter
                                            && ((this.hasSelectedPositiveEdge && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
                                            || (this.hasSelectedNegativeEdge && v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive))
                                            )
                                            {
                                                continue;
                                            }
                                        }
                                        var wPos = BaseVertex.ComputeWorldPosition(v);
                                        op.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(wPos);
                                        var spt = (Vector3)startPts[spt_counter];
                                        var dirl = (Vector3)dirLines[spt_counter];
                                        spt_counter += 1;
                                        // The vertex is moved only when an intersection is found.
                                        // Otherwise it keeps the position set above.
                                        if (op.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(spt, dirl, out var newWPos))
                                        {
                                            v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(newWPos, extrudedWorldToLocalTransformationMatrix);


                                            if (autoWeldEnabled)
                                            {
                                                op.modelDesigner.undoRedoManager.ApplyAutoWeldPosition(v);
                                            }
                                            op.MoveSymmetryVertex(this, v);
                                        }
                                    }
                                } //foreach (Vertex v in oesg.updateVertices)                                
                                //retopo crossing line calculation for newly inserted edge vertices
                                var startPts1 = new System.Collections.ArrayList();
                                var dirLines1 = new System.Collections.ArrayList();
                                foreach (EdgeInsertVertex eiv in oesg.edgeInsertVerts)
                                {
                                    if (!eiv.deleted)
                                    {
                                        BaseVertex.GetRetopProjectInfo(eiv.vert, out var sP, out var dirL);
                                        startPts1.Add(sP);
                                        dirLines1.Add(dirL);
                                    }
                                }
                                spt_counter = 0;
                                foreach (EdgeInsertVertex eiv in oesg.edgeInsertVerts)
                                {
                                    if (!eiv.deleted)
                                    {
                                        var v = (Vertex)eiv.vert;
                                        if (BaseVertex.ContainedInComponent(v))
                                        {
                                            var wPos = BaseVertex.ComputeWorldPosition(v);
                                            op.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(wPos);
                                            var spt = (Vector3)startPts1[spt_counter];
                                            var dirl = (Vector3)dirLines1[spt_counter];
                                            spt_counter += 1;
                                            if (op.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(spt, dirl, out var newWPos))
                                            {
                                                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(newWPos, extrudedWorldToLocalTransformationMatrix);

                                                if (autoWeldEnabled)
                                                {
                                                    op.modelDesigner.undoRedoManager.ApplyAutoWeldPosition(v);
                                                }
                                                op.MoveSymmetryVertex(this, v);
                                            }
                                        }
                                    }
                                } //foreach(EdgeInsertVertex eiv in oesg.edgeInsertVerts)
                            } //foreach (OpenEdgeSelectionGroup oesg in extrudedOpenEdgeSelectionGroups)
                        }
                    } //if (!forSnappingAmountCalculation)
                }
                if (!isForSnappingAmountCalculation)
                {
                    // The operation is marked as extruded only by real moves, never by a snapping
                    // measurement.
                    op.extruded = true;
                } //if (!forSnappingAmountCalculation)
            } //if (constructed)           
        }
        /// <summary>
        /// Finishes a drag. On every call it clears the component's vertex smooth-group info
        /// record, whatever the extrude mode.
        /// </summary>
        public void FinalUpdate()
        {
            if (op.extrudeInCursorDirection)
            {
                if (op.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                {
                    var retopogeoReposition = false;
                    foreach (OpenEdgeSelectionGroup oesg in this.openEdgeSelectionGroups)
                    {
                    }
                    if (retopogeoReposition)
                    {
                        // When reached, this reapplies the smooth-group record, then updates any
                        // subdivision component from the base vertices, and only then recomputes
                        // the mesh profile.
                        BaseComponent.ApplyVertexSmoothGroupInfoRecord(component, op.modelDesigner.IsSymmetryFlagOn);
                        if (component.subdivisionComponent != null)
                        {
                            Component.UpdateSubdivisionComponentAfterBaseComponentTransformed
                                        (component, BaseVertex.Convert(component.ar_Vertexs), component.modelDesigner.IsSymmetryFlagOn);
                        }
                        component.UpdateMesh_ComputeObjectProfile();
                    }
                }
            }
                BaseComponent.ClearVertexSmoothGroupInfoRecord(component);
        }

        /// <summary>
        /// Refreshes the unit's vertex lists using generalFlag as a shared scratch mark. The flag
        /// is cleared across the whole component vertex array between phases so no mark leaks from
        /// one phase into the next.
        /// </summary>
        public void RemoveDeletedVerticesInUpdateVertices()
        {
            foreach (Vertex v in this.component.ar_Vertexs)
            {
                if (v != null)
                {
                    v.generalFlag = false;
                }
            }
            // affectedVertices is rebuilt in the order of the component's vertex array. Listed
            // vertices that are no longer in ar_Vertexs are dropped because they never get their
            // mark read back.
            foreach (Vertex v in this.affectedVertices)
            {
                v.generalFlag = true;
            }
            this.affectedVertices = new System.Collections.ArrayList();
            foreach (Vertex v in this.component.ar_Vertexs)
            {
                if (v != null && v.generalFlag)
                {
                    v.generalFlag = false;
                    this.affectedVertices.Add(v);
                    // With symmetry on, each kept vertex's mirror partner is added too, unless it
                    // is already in the list.
                    if (op.modelDesigner.IsSymmetryFlagOn && this.component.symmetryAxis > -1)
                    {
                        var sv = BaseVertex.GetSymmetricalVertex(v);
                        if (sv != null)
                        {
                            if (!this.affectedVertices.Contains(sv))
                            {
                                this.affectedVertices.Add(sv);
                            }
                        }
                    }
                }
            }
            //mark all vertices to be deleted
            foreach (OpenEdgeSelectionGroup oesg in openEdgeSelectionGroups)
            {
                foreach (Vertex vertex in oesg.updateVertices)
                {
                    vertex.generalFlag = true;
                }
            }

            foreach (Vertex v in this.component.ar_Vertexs)
            {
                if (v != null)
                {
                    v.generalFlag = false;
                }
            }
            // Each group's updateVertices is rebuilt to hold only the vertices whose generalFlag
            // is false at this point.
            foreach (OpenEdgeSelectionGroup oesg in openEdgeSelectionGroups)
            {
                var n_updateVertices = new System.Collections.ArrayList();
                foreach (Vertex vertex in oesg.updateVertices)
                {
                    if (!vertex.generalFlag) //those to remain
                    {
                        n_updateVertices.Add(vertex);
                    }
                }
                oesg.updateVertices = n_updateVertices;
            }
            //mark all edge insert vertices
            foreach (OpenEdgeSelectionGroup oesg in openEdgeSelectionGroups)
            {
                foreach (EdgeInsertVertex eiv in oesg.edgeInsertVerts)
                {
                    eiv.vert.generalFlag = true;
                }
            }
            foreach (Vertex v in this.component.ar_Vertexs)
            {
                if (v != null)
                {
                    v.generalFlag = false;
                }
            }
            // An edge-insert vertex is marked deleted when its vertex's generalFlag is set at this
            // point. Deleted ones are then skipped by MoveExtrudeGroup.
            foreach (OpenEdgeSelectionGroup oesg in openEdgeSelectionGroups)
            {
                //mark to be deleted vertices
                foreach (EdgeInsertVertex eiv in oesg.edgeInsertVerts)
                {
                    if (eiv.vert.generalFlag)
                    {
                        eiv.deleted = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets visibleAllTime on every bridge edge and extruded edge of each group, skipping
        /// groups whose edge lists are null.
        /// </summary>
        public void SetNewEdgesVisibleAllTime()
        {
            foreach (OpenEdgeSelectionGroup oesg in this.openEdgeSelectionGroups)
            {
                if (oesg.bridgeEdges != null)
                {
                    foreach (Edge se in oesg.bridgeEdges)
                    {
                        ((Component)se.component).ar_EdgeModelingAidInfos[se.edgeIndexInArray].visibleAllTime = true;
                    }
                }
                if (oesg.extrudedEdges != null)
                {
                    foreach (Edge e in oesg.extrudedEdges)
                    {
                        ((Component)e.component).ar_EdgeModelingAidInfos[e.edgeIndexInArray].visibleAllTime = true;
                    }
                }
            }
        }
    }
}
