/*
 * Rebuilds a grid of spline curves that fills the region between rows of mesh vertices while an
 * edge is being dragged. Boundary curves are first bound to the vertex rows, and any missing side
 * is interpolated or aimed at a corner point taken from the cursor. The method then reads those
 * boundaries back to blend every grid point, writes the results into all curves, and rebinds the
 * inner curve ends. On a final pass it may snap points and returns the mesh that CreateMesh_Fill
 * builds. Two helpers find the open edges at the corner vertex and compute a floating corner point
 * from the cursor.
 */
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo : StrLn_BuiltInTool
        {
            private partial class EdgeDragUnit
            {
                /// <summary>
                /// Works in phases that must stay in this order: bind boundary curves to vertices,
                /// fill any unbound side, compute the blended grid from the boundary curves, write
                /// the grid, rebind inner ends, then set up segments and symmetry flags. splinesV
                /// runs across vertsHA and splinesH across vertsVA, so point j of H spline i and
                /// point i of V spline j are the same grid cell. Returns null when splinesH is null
                /// or isFinal is false.
                /// </summary>
                private System.Collections.ArrayList UpdateFillSplines(bool isFinal)
                {
                    // Without horizontal splines there is no grid to update; splinesV is not
                    // checked and is indexed freely from here on.
                    if (splinesH == null)
                    {
                        return null;
                    }
                    // The first H spline carries one point per vertsHA entry, and each point is
                    // tied to its vertex.
                    CurveCharacter charCurveH = (CurveCharacter)splinesH[0].character;
                    Curve curveH = (Curve)charCurveH.curves[0];
                    var mtxH = SlimDX.Matrix.Invert(charCurveH.GetCurveHoldingMatrix());
                    for (int i = 0; i < curveH.points.Count; i++)
                    {
                        var cp = (CubicPoint)curveH.points[i];
                        cp.obj = vertsHA[i];
                        // vPos lives in the curve's own space, so each world position goes through
                        // the inverse of the curve's holding matrix; every position write in this
                        // method follows the same pattern.
                        cp.vPos = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsHA[i]), mtxH);
                    }
                    // The first and last V splines start at the two end vertices of the HA row, so
                    // the grid's corners match that row.
                    CurveCharacter charCurveV = (CurveCharacter)splinesV[0].character;
                    Curve curveV = (Curve)charCurveV.curves[0];
                    var mtxV = SlimDX.Matrix.Invert(charCurveV.GetCurveHoldingMatrix());
                    var cpV = (CubicPoint)curveV.points[0];
                    cpV.obj = vertsHA[0];
                    cpV.vPos = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsHA[0]), mtxV);
                    CurveCharacter charEndV = (CurveCharacter)splinesV[splinesV.Length - 1].character;
                    Curve curveEndV = (Curve)charEndV.curves[0];
                    var mtxEndV = SlimDX.Matrix.Invert(charEndV.GetCurveHoldingMatrix());
                    var cpEndV = (CubicPoint)curveEndV.points[0];
                    cpEndV.obj = vertsHA[vertsHA.Length - 1];
                    cpEndV.vPos = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsHA[vertsHA.Length - 1]), mtxEndV);
                    CurveCharacter charCurveV1 = (CurveCharacter)splinesV[0].character;
                    Curve curveV1 = (Curve)charCurveV1.curves[0];
                    SlimDX.Matrix mtxV1 = SlimDX.Matrix.Invert(charCurveV1.GetCurveHoldingMatrix());
                    // The first V spline runs along vertsVA, so its point count must not exceed
                    // vertsVA.Length; point 0 is rebound here to vertsVA[0].
                    for (int i = 0; i < curveV1.points.Count; i++)
                    {
                        var cp = (CubicPoint)curveV1.points[i];
                        cp.obj = vertsVA[i];
                        cp.vPos = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsVA[i]), mtxV1);
                    }
                    // The first and last H splines start at the two ends of the VA row; point 0 of
                    // the first H spline is rebound here to vertsVA[0].
                    CurveCharacter charStartH = (CurveCharacter)splinesH[0].character;
                    Curve curveStartH = (Curve)charStartH.curves[0];
                    var mtxStartH = SlimDX.Matrix.Invert(charStartH.GetCurveHoldingMatrix());
                    var cpStartH = (CubicPoint)curveStartH.points[0];
                    cpStartH.obj = vertsVA[0];
                    cpStartH.vPos = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsVA[0]), mtxStartH);
                    CurveCharacter charEndH = (CurveCharacter)splinesH[splinesH.Length - 1].character;
                    Curve curveEndH = (Curve)charEndH.curves[0];
                    var mtxEndH = SlimDX.Matrix.Invert(charEndH.GetCurveHoldingMatrix());
                    var cpEndH = (CubicPoint)curveEndH.points[0];
                    cpEndH.obj = vertsVA[vertsVA.Length - 1];
                    cpEndH.vPos = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsVA[vertsVA.Length - 1]), mtxEndH);

                    // When a far horizontal row exists, the last H spline follows it and the V
                    // splines end on its ends.
                    if (vertsHB != null)
                    {
                        CurveCharacter charB = (CurveCharacter)splinesH[splinesH.Length - 1].character;
                        Curve curveB = (Curve)charB.curves[0];
                        SlimDX.Matrix mtxB = SlimDX.Matrix.Invert(charB.GetCurveHoldingMatrix());
                        // Both ends of vertsHB are converted unconditionally, so they must be
                        // non-null even when inner entries are null.
                        var v1 = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsHB[0]), mtxB);
                        var v2 = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsHB[vertsHB.Length - 1]), mtxB);
                        for (int i = 0; i < curveB.points.Count; i++)
                        {
                            var cp = (CubicPoint)curveB.points[i];
                            cp.obj = vertsHB[i];
                            if (vertsHB[i] != null)
                            {
                                cp.vPos = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsHB[i]), mtxB);
                            }
                            else
                            {
                                // A null inner vertex has its point placed on the straight line
                                // between the row ends; for example positionsHB[i] = 0.25 puts it
                                // a quarter of the way from v1 to v2.
                                cp.vPos = v1 + (v2 - v1) * positionsHB[i];
                            }
                        }
                        // The last points of the first and last V splines close the grid on the
                        // ends of the HB row.
                        CurveCharacter charFirstV = (CurveCharacter)splinesV[0].character;
                        Curve curveFirstV = (Curve)charFirstV.curves[0];
                        var mtxFirstV = SlimDX.Matrix.Invert(charFirstV.GetCurveHoldingMatrix());
                        var cpFirstV = (CubicPoint)curveFirstV.points[curveFirstV.points.Count - 1];
                        cpFirstV.obj = vertsHB[0];
                        cpFirstV.vPos = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsHB[0]), mtxFirstV);
                        CurveCharacter charLastV = (CurveCharacter)splinesV[splinesV.Length - 1].character;
                        Curve curveLastV = (Curve)charLastV.curves[0];
                        var mtxLastV = SlimDX.Matrix.Invert(charLastV.GetCurveHoldingMatrix());
                        var cpLastV = (CubicPoint)curveLastV.points[curveLastV.points.Count - 1];
                        cpLastV.obj = vertsHB[vertsHB.Length - 1];
                        cpLastV.vPos = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsHB[vertsHB.Length - 1]), mtxLastV);
                    }

                    // Mirrors the HB branch for a far vertical row: the last V spline follows
                    // vertsVB, with null gaps placed along the straight line between its ends.
                    if (vertsVB != null)
                    {
                        CurveCharacter charA = (CurveCharacter)splinesV[splinesV.Length - 1].character;
                        Curve curveA = (Curve)charA.curves[0];
                        SlimDX.Matrix mtxA = SlimDX.Matrix.Invert(charA.GetCurveHoldingMatrix());
                        var vA1 = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsVB[0]), mtxA);
                        var vA2 = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsVB[vertsVB.Length - 1]), mtxA);
                        for (int i = 0; i < curveA.points.Count; i++)
                        {
                            var cp = (CubicPoint)curveA.points[i];
                            cp.obj = vertsVB[i];
                            if (vertsVB[i] != null)
                            {
                                cp.vPos = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsVB[i]), mtxA);
                            }
                            else
                            {
                                cp.vPos = vA1 + (vA2 - vA1) * positionsVB[i];
                            }
                        }
                        // The first and last H splines now end on the ends of the VB row.
                        CurveCharacter charFirstH = (CurveCharacter)splinesH[0].character;
                        Curve curveFirstH = (Curve)charFirstH.curves[0];
                        var mtxFirstH = SlimDX.Matrix.Invert(charFirstH.GetCurveHoldingMatrix());
                        var cpFirstH = (CubicPoint)curveFirstH.points[curveFirstH.points.Count - 1];
                        cpFirstH.obj = vertsVB[0];
                        cpFirstH.vPos = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsVB[0]), mtxFirstH);
                        CurveCharacter charLastH = (CurveCharacter)splinesH[splinesH.Length - 1].character;
                        Curve curveLastH = (Curve)charLastH.curves[0];
                        var mtxLastH = SlimDX.Matrix.Invert(charLastH.GetCurveHoldingMatrix());
                        var cpLastH = (CubicPoint)curveLastH.points[curveLastH.points.Count - 1];
                        cpLastH.obj = vertsVB[vertsVB.Length - 1];
                        cpLastH.vPos = SlimDX.Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(vertsVB[vertsVB.Length - 1]), mtxLastH);
                    }

                    // With neither far row bound, both far sides are aimed at one floating corner
                    // point; if no corner point is found, those sides keep their current
                    // positions.
                    if (vertsHB == null && vertsVB == null)
                    {
                        // The corner comes from the cursor, either through a retopo surface pick
                        // or a camera-facing plane; see GetCornerFillFloatPoint.
                        ReferenceVector3 vCorn = GetCornerFillFloatPoint();
                        if (vCorn != null)
                        {
                            if (cornerVert != null)
                            {
                                // When a corner vertex exists, the point is adjusted by
                                // ConfineSymmetryPosition before either side uses it, so both new
                                // sides meet at the same adjusted point.
                                vCorn.v = ConfineSymmetryPosition(vCorn.v, BaseVertex.ComputeWorldPosition(cornerVert), cornerVert.component);
                            }
                            CurveCharacter charLastH = (CurveCharacter)splinesH[splinesH.Length - 1].character;
                            Curve curveLastH = (Curve)charLastH.curves[0];
                            SlimDX.Matrix mtxLastH = SlimDX.Matrix.Invert(charLastH.GetCurveHoldingMatrix());
                            CurveCharacter charFirstV = (CurveCharacter)splinesV[0].character;
                            Curve curveFirstV = (Curve)charFirstV.curves[0];
                            SlimDX.Matrix mtxFirstV = SlimDX.Matrix.Invert(charFirstV.GetCurveHoldingMatrix());
                            SlimDX.Vector3 firstVisPtV = new SlimDX.Vector3(0f, 0f, 0f);
                            // The result of GetPointInfo is treated as world space, as it is later
                            // mapped through the inverse holding matrix; here it is the end point
                            // of the first V spline.
                            charFirstV.GetPointInfo(0, curveFirstV.points.Count - 1, out firstVisPtV);
                            SlimDX.Vector3 vf = vCorn.v;
                            for (int i = 0; i < curveLastH.points.Count; i++)
                            {
                                var cpLH = (CubicPoint)curveLastH.points[i];
                                // Each point of the last H spline is a blend from the first V
                                // spline's end to the corner; positionsHB[i] = 0 gives that end
                                // and 1 gives the corner.
                                cpLH.vPos = SlimDX.Vector3.TransformCoordinate((1 - positionsHB[i]) * firstVisPtV + positionsHB[i] * vf, mtxLastH);
                            }
                            CurveCharacter charLastV = (CurveCharacter)splinesV[splinesV.Length - 1].character;
                            Curve curveLastV = (Curve)charLastV.curves[0];
                            SlimDX.Matrix mtxLastV = SlimDX.Matrix.Invert(charLastV.GetCurveHoldingMatrix());
                            CurveCharacter charFirstH = (CurveCharacter)splinesH[0].character;
                            Curve curveFirstH = (Curve)charFirstH.curves[0];
                            SlimDX.Matrix mtxFirstH = SlimDX.Matrix.Invert(charFirstH.GetCurveHoldingMatrix());
                            SlimDX.Vector3 firstVisPtH = new SlimDX.Vector3(0f, 0f, 0f);
                            // The matching start for the last V spline is the end point of the
                            // first H spline.
                            charFirstH.GetPointInfo(0, curveFirstH.points.Count - 1, out firstVisPtH);
                            SlimDX.Vector3 vp = vCorn.v;
                            for (int i = 0; i < curveLastV.points.Count; i++)
                            {
                                var cpLV = (CubicPoint)curveLastV.points[i];
                                // Same blend for the last V spline, driven by positionsVB; both
                                // sides reach vCorn when their last position is 1.
                                cpLV.vPos = SlimDX.Vector3.TransformCoordinate((1 - positionsVB[i]) * firstVisPtH + positionsVB[i] * vp, mtxLastV);
                            }
                        }
                    }
                    else if (vertsVB == null)
                    {
                        // Only the vertical far side is missing: despite the variable name,
                        // charFirstV is the last V spline, which is laid straight between the far
                        // ends of the first and last H splines.
                        CurveCharacter charFirstV = (CurveCharacter)splinesV[splinesV.Length - 1].character;
                        Curve curveFirstV = (Curve)charFirstV.curves[0];
                        SlimDX.Matrix mtxFirstV = SlimDX.Matrix.Invert(charFirstV.GetCurveHoldingMatrix());
                        CurveCharacter charFirstH = (CurveCharacter)splinesH[0].character;
                        Curve curveFirstH = (Curve)charFirstH.curves[0];
                        SlimDX.Matrix mtxFirstH = SlimDX.Matrix.Invert(charFirstH.GetCurveHoldingMatrix());
                        CurveCharacter charLastH = (CurveCharacter)splinesH[splinesH.Length - 1].character;
                        Curve curveLastH = (Curve)charLastH.curves[0];
                        SlimDX.Matrix mtxLastH = SlimDX.Matrix.Invert(charLastH.GetCurveHoldingMatrix());
                        SlimDX.Vector3 v0 = new SlimDX.Vector3(0f, 0f, 0f);
                        SlimDX.Vector3 v1 = new SlimDX.Vector3(0f, 0f, 0f);
                        // v0 and v1 are the end points of the outer H splines, which the HB branch
                        // has just tied to the HB row ends.
                        charFirstH.GetPointInfo(0, curveFirstH.points.Count - 1, out v0);
                        charLastH.GetPointInfo(0, curveLastH.points.Count - 1, out v1);
                        for (int i = 0; i < curveFirstV.points.Count; i++)
                        {
                            var cp = (CubicPoint)curveFirstV.points[i];
                            // Example: positionsVB[i] = 0.4 places the point 40% of the way from
                            // v0 to v1.
                            var v = (1 - positionsVB[i]) * v0 + positionsVB[i] * v1;
                            cp.vPos = SlimDX.Vector3.TransformCoordinate(v, mtxFirstV);
                        }
                    }
                    else if (vertsHB == null)
                    {
                        // Only the horizontal far side is missing: the last H spline is laid
                        // straight between the far ends of the first and last V splines, set by
                        // the VB branch.
                        CurveCharacter charLastH = (CurveCharacter)splinesH[splinesH.Length - 1].character;
                        Curve curveLastH = (Curve)charLastH.curves[0];
                        SlimDX.Matrix mtxLastH = SlimDX.Matrix.Invert(charLastH.GetCurveHoldingMatrix());
                        CurveCharacter charFirstV = (CurveCharacter)splinesV[0].character;
                        Curve curveFirstV = (Curve)charFirstV.curves[0];
                        CurveCharacter charLastV = (CurveCharacter)splinesV[splinesV.Length - 1].character;
                        Curve curveLastV = (Curve)charLastV.curves[0];
                        SlimDX.Vector3 v0 = new SlimDX.Vector3(0f, 0f, 0f);
                        SlimDX.Vector3 v1 = new SlimDX.Vector3(0f, 0f, 0f);
                        charFirstV.GetPointInfo(0, curveFirstV.points.Count - 1, out v0);
                        charLastV.GetPointInfo(0, curveLastV.points.Count - 1, out v1);
                        for (int i = 0; i < curveLastH.points.Count; i++)
                        {
                            var cp = (CubicPoint)curveLastH.points[i];
                            var v = (1 - positionsHB[i]) * v0 + positionsHB[i] * v1;
                            cp.vPos = SlimDX.Vector3.TransformCoordinate(v, mtxLastH);
                        }
                    }

                    // From here every boundary curve is final, and the grid is computed only from
                    // their current points, not from the vertex arrays.
                    CurveCharacter charH0 = (CurveCharacter)splinesH[0].character;
                    CurveCharacter charH1 = (CurveCharacter)splinesH[splinesH.Length - 1].character;
                    CurveCharacter charV0 = (CurveCharacter)splinesV[0].character;
                    CurveCharacter charV1 = (CurveCharacter)splinesV[splinesV.Length - 1].character;
                    // First pass: each column i is interpolated between the two outer H splines,
                    // with the spacing blended from positionsVA to positionsVB across the columns.
                    SlimDX.Vector3[][] workValsA = new SlimDX.Vector3[vertsHA.Length][];
                    for (int i = 0; i < vertsHA.Length; i++)
                    {
                        SlimDX.Vector3 pv0 = new SlimDX.Vector3(0f, 0f, 0f);
                        charH0.GetPointInfo(0, i, out pv0);
                        SlimDX.Vector3 pv1 = new SlimDX.Vector3(0f, 0f, 0f);
                        charH1.GetPointInfo(0, i, out pv1);
                        workValsA[i] = new SlimDX.Vector3[vertsVA.Length];
                        for (int j = 0; j < vertsVA.Length; j++)
                        {
                            SlimDX.Vector3 ph0 = new SlimDX.Vector3(0f, 0f, 0f);
                            charV0.GetPointInfo(0, j, out ph0);
                            SlimDX.Vector3 ph1 = new SlimDX.Vector3(0f, 0f, 0f);
                            charV1.GetPointInfo(0, j, out ph1);
                            SlimDX.Vector3 workVal = SlimDX.Vector3.Zero;
                            // Example: with five HA vertices and i = 2, sectA = 0.5;
                            // positionsVA[j] = 0.2 and positionsVB[j] = 0.4 give factor 0.3, so
                            // workVal = 0.7 * pv0 + 0.3 * pv1.
                            float sectA = (float)i / (float)(vertsHA.Length - 1);
                            float factor = (1- sectA) * positionsVA[j] + sectA * positionsVB[j];
                            workVal = (1 - factor) * pv0 + factor * pv1;
                            workValsA[i][j] = workVal;
                        }
                    }
                    // Second pass corrects the first toward the two outer V splines, in the manner
                    // of a transfinite patch, so all four boundaries are reproduced exactly.
                    SlimDX.Vector3[][] workVals = new SlimDX.Vector3[vertsHA.Length][];
                    for (int i = 0; i < vertsHA.Length; i++)
                    {
                        SlimDX.Vector3 pv0 = new SlimDX.Vector3(0f, 0f, 0f);
                        charH0.GetPointInfo(0, i, out pv0);
                        SlimDX.Vector3 pv1 = new SlimDX.Vector3(0f, 0f, 0f);
                        charH1.GetPointInfo(0, i, out pv1);
                        workVals[i] = new SlimDX.Vector3[vertsVA.Length];
                        for (int j = 0; j < vertsVA.Length; j++)
                        {
                            SlimDX.Vector3 ph0 = new SlimDX.Vector3(0f, 0f, 0f);
                            charV0.GetPointInfo(0, j, out ph0);
                            SlimDX.Vector3 ph1 = new SlimDX.Vector3(0f, 0f, 0f);
                            charV1.GetPointInfo(0, j, out ph1);
                            SlimDX.Vector3 workVal = SlimDX.Vector3.Zero;
                            // Boundary cells copy the boundary curves directly; i is tested before
                            // j, so each corner takes its value from an outer V spline.
                            if (i == 0)
                            {
                                workVal = ph0;
                            }
                            else if (i == vertsHA.Length - 1)
                            {
                                workVal = ph1;
                            }
                            else if (j == 0)
                            {
                                workVal = pv0;
                            }
                            else if (j == vertsVA.Length - 1)
                            {
                                workVal = pv1;
                            }
                            else
                            {
                                // Spacing along j is blended from positionsHA to positionsHB, the
                                // same way the first pass blends across i.
                                float sectA = (float)j / (float)(vertsVA.Length - 1);
                                float factor = (1 - sectA) * positionsHA[i] + sectA * positionsHB[i];
                                SlimDX.Vector3 otherTopVal = ph0 - workValsA[0][j];
                                SlimDX.Vector3 otherBottomVal = ph1 - workValsA[vertsHA.Length - 1][j];
                                // The first pass misses the outer V splines by otherTopVal and
                                // otherBottomVal; these are added with weights 1 - factor and
                                // factor. Example: factor 0.25 adds 75% of the top mismatch and
                                // 25% of the bottom mismatch to workValsA[i][j].
                                workVal = workValsA[i][j] + (1 - factor) * otherTopVal + (factor) * otherBottomVal;
                            }
                            
                            workVals[i][j] = workVal;
                        }
                    }
                    // H spline i takes column entries workVals[j][i], so a curve's point count
                    // must not exceed vertsHA.Length, and there must be no more H splines than
                    // vertsVA.Length.
                    for (int i = 0; i < splinesH.Length; i++)
                    {
                        CurveCharacter charCurve = (CurveCharacter)splinesH[i].character;
                        Curve curve = (Curve)charCurve.curves[0];
                        SlimDX.Matrix mtx = SlimDX.Matrix.Invert(charCurve.GetCurveHoldingMatrix());
                        for (int j = 0; j < curve.points.Count; j++)
                        {
                            var cp = (CubicPoint)curve.points[j];
                            SlimDX.Vector3 v = workVals[j][i];
                            // Snapping to the screen surface happens only on the final pass in
                            // retopo mode; a null snap result keeps the blended position.
                            if (isFinal)
                            {
                                if (op.modelDesigner_sceneExplorerControl_RetopoModeEnabled)
                                {
                                    ReferenceVector3 refVec = op.GetScreenSnapPoint(v);
                                    if (refVec != null)
                                    {
                                        v = refVec.v;
                                    }
                                }
                            }
                            cp.vPos = SlimDX.Vector3.TransformCoordinate(v, mtx);
                        }
                    }
                    // V spline i takes row workVals[i][j] directly, so shared grid cells get the
                    // same blended value from both directions before any snapping.
                    for (int i = 0; i < splinesV.Length; i++)
                    {
                        CurveCharacter charCurve = (CurveCharacter)splinesV[i].character;
                        Curve curve = (Curve)charCurve.curves[0];
                        SlimDX.Matrix mtx = SlimDX.Matrix.Invert(charCurve.GetCurveHoldingMatrix());
                        for (int j = 0; j < curve.points.Count; j++)
                        {
                            var cp = (CubicPoint)curve.points[j];
                            SlimDX.Vector3 v = workVals[i][j];
                            if (isFinal)
                            {
                                if (op.modelDesigner_sceneExplorerControl_RetopoModeEnabled)
                                {
                                    ReferenceVector3 refVec = op.GetScreenSnapPoint(v);
                                    if (refVec != null)
                                    {
                                        v = refVec.v;
                                    }
                                }
                            }
                            cp.vPos = SlimDX.Vector3.TransformCoordinate(v, mtx);
                        }
                    }
                    // assign obj so that inner spline ends impacted
                    for (int i = 1; i < splinesH.Length - 1; i++)
                    {
                        CurveCharacter charCurve = (CurveCharacter)splinesH[i].character;
                        Curve curve = (Curve)charCurve.curves[0];
                        // Inner H splines start on vertsVA and end on vertsVB at the same index;
                        // only the end bindings change, not positions.
                        if (vertsVA != null)
                        {
                            var cp = (CubicPoint)curve.points[0];
                            cp.obj = vertsVA[i];
                        }
                        if (vertsVB != null)
                        {
                            var cp = (CubicPoint)curve.points[curve.points.Count - 1];
                            cp.obj = vertsVB[i];
                        }
                    }
                    // Inner V splines start on vertsHA and end on vertsHB in the same way.
                    for (int i = 1; i < splinesV.Length - 1; i++)
                    {
                        CurveCharacter charCurve = (CurveCharacter)splinesV[i].character;
                        Curve curve = (Curve)charCurve.curves[0];
                        if (vertsHA != null)
                        {
                            var cp = (CubicPoint)curve.points[0];
                            cp.obj = vertsHA[i];
                        }
                        if (vertsHB != null)
                        {
                            var cp = (CubicPoint)curve.points[curve.points.Count - 1];
                            cp.obj = vertsHB[i];
                        }
                    }

                    // Segment setup runs only after every point and binding is written, so it
                    // works from the final grid rather than from the intermediate boundary values.
                    foreach (CharacterHolder ch in splinesH)
                    {
                        CurveCharacter.SetupCurveSegment((CurveCharacter)ch.character, 0);
                    }
                    foreach (CharacterHolder ch in splinesV)
                    {
                        CurveCharacter.SetupCurveSegment((CurveCharacter)ch.character, 0);
                    }
                    // Two passes apply the symmetry flag to all H splines first, then to all V
                    // splines.
                    for (int word = 0; word < 2; word++)
                    {
                        foreach (CharacterHolder ch in (word == 0) ? splinesH : splinesV)
                        {
                            op.SetCurveSymmetryFlagBySnapVertex(ch);
                        }
                    }
                    System.Collections.ArrayList objs = null;
                    // The mesh is built only on the final pass; interim drag updates return null.
                    if (isFinal)
                    {
                        objs = CreateMesh_Fill();
                    }
                    return objs;
                }

                /// <summary>
                /// Reports the two open edges at cornerVert and their far vertices. All outputs are
                /// null when there is no corner vertex or more than two open edges; with a single
                /// open edge, only edgeA is set.
                /// </summary>
                private void GetCornerVertTwoAdjEdgesAndVerts(out Edge edgeA, out Edge edgeB, out Vertex vertA, out Vertex vertB)
                {
                    edgeA = null;
                    edgeB = null;
                    vertA = null;
                    vertB = null;
                    if (cornerVert != null)
                    {
                        foreach (Edge edge in BaseVertex.GetEdgeArray(cornerVert))
                        {
                            // An edge counts as open when it lacks a polygon on either side.
                            if (BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null)
                            {
                                if (edgeA == null)
                                {
                                    edgeA = edge;
                                }
                                else if (edgeB == null)
                                {
                                    edgeB = edge;
                                }
                                else
                                {
                                    // A third open edge makes the corner ambiguous, so both edges
                                    // are cleared and the search stops.
                                    edgeA = null;
                                    edgeB = null;
                                    break;
                                }
                            }
                        }
                        // Far vertices are filled only when exactly two open edges were found.
                        if (edgeA != null && edgeB != null)
                        {
                            // The far end is whichever endpoint is not cornerVert.
                            vertA = (Vertex)(BaseEdge.GetVertA(edgeA) != cornerVert ? BaseEdge.GetVertA(edgeA) : BaseEdge.GetVertB(edgeA));
                            vertB = (Vertex)(BaseEdge.GetVertA(edgeB) != cornerVert ? BaseEdge.GetVertA(edgeB) : BaseEdge.GetVertB(edgeB));
                        }
                    }
                }

                /// <summary>
                /// Returns a world-space corner point under the cursor, or null when neither the
                /// surface pick nor the plane intersection yields one.
                /// </summary>
                private ReferenceVector3 GetCornerFillFloatPoint()
                {
                    ReferenceVector3 vCorn = null;
                    if (op.modelDesigner_sceneExplorerControl_RetopoModeEnabled)
                    {
                        // In retopo mode the cursor is first picked against the surface in screen
                        // coordinates.
                        vCorn = op.GetPoint((float)op.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent,
                        (float)op.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent, true);
                    }
                    if (vCorn == null || !op.modelDesigner_sceneExplorerControl_RetopoModeEnabled)
                    {
                        Vertex vert = null;
                        // The plane fallback is anchored at the last HA vertex when present,
                        // otherwise at cornerVert; if neither exists, the result stays null.
                        if (vertsHA != null && vertsHA.Length > 0 && vertsHA[vertsHA.Length - 1] != null)
                        {
                            vert = vertsHA[vertsHA.Length - 1];
                        }
                        else if (cornerVert != null)
                        {
                            vert = cornerVert;
                        }
                        if (vert != null)
                        {
                            AbstractGraphicWindow.PresentTarget pt = op.modelDesigner.graphicWindow.selectedPresentTarget;
                            SlimDX.Vector3 cpt = BaseVertex.ComputeWorldPosition(vert);
                            // The plane faces the camera: its normal is the normalized view
                            // direction from eye to look-at point.
                            SlimDX.Vector3 nLoc = My3DUtil.NormalizeVector3(pt.vEyeLookAtPt - pt.vEyePt);
                            SlimDX.Vector3 cursorPos = new SlimDX.Vector3();
                            SlimDX.Vector3 cursorDir = new SlimDX.Vector3();
                            pt.cursorClerk.GetCursorPtAndDirInWorldSpace((float)pt.cursorClerk.xCurrent,
                                (float)pt.cursorClerk.yCurrent, out cursorPos, out cursorDir);
                            SlimDX.Vector3 vInt = new SlimDX.Vector3();
                            bool hit = false;
                            bool paraFlag = false;
                            // The cursor ray meets that plane, so the corner keeps the anchor
                            // vertex's depth. Example: with the eye at the origin looking along +Z
                            // and the anchor at z = 10, the result is the ray's point where z =
                            // 10.
                            My3DUtil.GetLineAndPlaneIntersetPoint(cursorPos, cursorDir, cpt, nLoc, ref vInt, ref hit, ref paraFlag);
                            // A ray parallel to the plane gives no hit, and null is returned.
                            if (hit)
                            {
                                vCorn = new ReferenceVector3(vInt);
                            }
                        }
                    }
                    return vCorn;
                }

            }
        }
    }
}
