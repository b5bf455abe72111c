/*
 * Breaks and splits retopology lines for the Strln_DrawRetopo tool. BreakLine is the interactive
 * entry point. It first uses IsLineDetectPointUnderCurserPoint to confirm that the spot at
 * parameter selectedCurveLength on the line under the cursor lies near the mouse. It then opens an
 * enclosed curve or cuts an open one into two objects, recording undo entries and updating
 * chCurve_spline_table, which maps a displayed curve holder to the spline holder it is regenerated
 * from. DivideLineByConnectPoints cuts a RetopoLine's curve at its sorted connect points into new
 * curve objects, and DisplayLineEndPoints shows the end points of a result as temporary render
 * items.
 */
using LanlaNor;
using SlimDX;
using System;
using System.Collections;
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo : StrLn_BuiltInTool
        {
            /// <summary>
            /// Shows the two end points of an open curve as temporary render points; nothing is set
            /// for an enclosed or empty curve.
            /// </summary>
            private void DisplayLineEndPoints(CurveCharacter ch)
            {
                // Only the first curve of the character is considered, here and throughout this
                // class.
                Curve curve = (Curve)ch.curves[0];
                if (curve.points.Count > 0 && !curve.isEnclosed)
                {
                    // Point positions are stored in the curve's local space, so head and tail are
                    // moved to world space through the holding matrix before display.
                    Matrix mWor = ch.GetCurveHoldingMatrix();
                    CubicPoint ptHead = (CubicPoint)curve.points[0];
                    CubicPoint ptTail = (CubicPoint)curve.points[curve.points.Count - 1];
                    Vector3 vHead = Vector3.TransformCoordinate(ptHead.vPos, mWor);
                    Vector3 vTail = Vector3.TransformCoordinate(ptTail.vPos, mWor);
                    // The list always holds exactly two entries, head first; for a single-point
                    // curve both are the same position.
                    ArrayList vl = new ArrayList() { vHead, vTail };
                    ModelDesigner.SetRenderTemporaryItemPts(vl);
                }
            }

            /// <summary>
            /// Returns true only when a line is under the cursor and the point at parameter
            /// selectedCurveLength on it projects to within a square of twice the mouse selection
            /// allowance around the current cursor position.
            /// </summary>
            private bool IsLineDetectPointUnderCurserPoint()
            {
                //Caveat: selectedCurveLength < 0.01 or selectedCurveLength > 0.99 will not work in break-line operation. (Check BreakLine().)

                if (this.selectedCurveLength >= 0 && this.selectedCurveLength <= 1)
                {
                    // The same precedence is used by BreakLine: a curve under the cursor wins over
                    // a guide line, and a guide line counts only while guide lines are not frozen.
                    CharacterHolder chCurveOrHelper = null;
                    if (this.underCursorCharacter != null)
                        chCurveOrHelper = this.underCursorCharacter;
                    else if (this.underCursorGuideLine != null && !this.guideLineFrozen)
                        chCurveOrHelper = this.underCursorGuideLine;
                    if (chCurveOrHelper != null)
                    {
                        CurveCharacter curveChar = (CurveCharacter)chCurveOrHelper.character;
                        // A curve with fewer than two points has no length to cut, so it is never
                        // reported as hit.
                        if(((Curve)curveChar.curves[0]).points.Count > 1)
                        {
                            // The allowance is doubled and applied per axis as a box, not a
                            // radius. For example, with an allowance of 4, dx = 5 and dy = -7 pass
                            // (both under 8), but dx = 9 fails.
                            float allowance = 2 * AnimationDesignGraphicWindow.mouseSelectionAllowance;
                            // The point is evaluated in world space at the normalized curve
                            // parameter, then projected to screen coordinates for the comparison
                            // with the cursor.
                            Vector3 v3d = curveChar.GetPoint(0, this.selectedCurveLength, true);
                            ReferencePointF p_ = GetScreenPoint(v3d);
                            // When no screen point is returned, the test fails and the method
                            // falls through to false.
                            if (p_ != null)
                            {
                                float dx = p_.X - ((AbstractGraphicWindow)this.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.xCurrent;
                                float dy = p_.Y - ((AbstractGraphicWindow)this.modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.yCurrent;
                                if (Math.Abs(dx) < allowance && Math.Abs(dy) < allowance)
                                    return true;
                            }
                        }
                    }
                }

                return false;
            }

            private void BreakLine()
            {
                // The break goes ahead only when the cut point is actually near the mouse, which
                // also ensures selectedCurveLength is within 0 to 1.
                if (!IsLineDetectPointUnderCurserPoint())
                    return;

                // Break this.underCursorCharacter or this.underCursorGuideLine.
                CharacterHolder chCurveOrHelper = null;
                if (this.underCursorCharacter != null)
                    chCurveOrHelper = this.underCursorCharacter;
                else if (this.underCursorGuideLine != null && !this.guideLineFrozen)
                    chCurveOrHelper = this.underCursorGuideLine;
                if(chCurveOrHelper != null)
                {
                    CurveCharacter curveChar = (CurveCharacter)chCurveOrHelper.character;
                    Curve curve = (Curve)curveChar.curves[0];
                    // Curves with one point or none are left untouched, and the under-cursor
                    // fields are then not reset either.
                    if(curve.points.Count > 1)
                    {
                        // Turn off the curve highlight.
                        CurveCharacter.SetCurveHighlightStatus(curveChar, 0, false);
                        
                        // An enclosed curve is opened at the cut point and stays one object. An
                        // open curve is split into two objects, which needs an undo record able to
                        // hold the added line.
                        if(curveChar.IsEnclosed)
                        {
                            this.undoRedoManager.CreateRecord("Break line");

                            // A non-null table entry means the displayed curve is generated from a
                            // spline holder, so the spline is edited and the displayed curve is
                            // rebuilt from it; otherwise the curve's own points are edited
                            // directly.
                            if(this.chCurve_spline_table[chCurveOrHelper] != null)
                            {
                                // This is a helper line for an enclosed line.
                                CharacterHolder splineLine = (CharacterHolder)this.chCurve_spline_table[chCurveOrHelper];

                                // InsertLinePoint returns the spline index of the new cut point,
                                // or -1 when nothing was inserted; in that case only the undo
                                // record and the highlight change remain.
                                int insertPos = this.InsertLinePoint(chCurveOrHelper, false);
                                if (insertPos > -1)
                                {
                                    CurveCharacter bkChChilled = (CurveCharacter)splineLine.character;
                                    Curve bkCurveChilled = (Curve)bkChChilled.curves[0];
                                    ArrayList points = new ArrayList();
                                    // Rotates the closed spline so the cut point becomes the first
                                    // point. For example, with 5 points and insertPos 2, the order
                                    // becomes 2,3,4,0,1; the appended clone makes 6 points whose
                                    // first and last coincide, so the opened curve still covers
                                    // the full loop.
                                    for (int i = 0; i < bkCurveChilled.points.Count; i++)
                                        points.Add(bkCurveChilled.points[(i + insertPos) % bkCurveChilled.points.Count]);
                                    // Add an interweaving point.
                                    points.Add(((CubicPoint)points[0]).Clone());
                                    bkCurveChilled.points = points;
                                    // Proceed to break the line.
                                    bkCurveChilled.isEnclosed = false;
                                    // After the list is replaced and the curve is opened, tangents
                                    // must be recomputed and segments rebuilt before the spline is
                                    // converted, or the conversion would use tangents of the
                                    // closed shape.
                                    bkCurveChilled.NaturalizeWithOwnMethodEnabled = true;
                                    ArrayList al;
                                    CurveCharacter.NaturalizeAllTangents(bkChChilled, 0, out al);
                                    CurveCharacter.SetupCurveSegment(bkChChilled, 0);

                                    // The spline is converted into a scratch holder whose contents
                                    // overwrite the displayed curve, and the scratch holder is
                                    // disposed right away. ProjectSpline then runs against the
                                    // same spline so the displayed curve follows it again.
                                    CharacterHolder bkChSpline = this.ConvertFromSpline(splineLine, false, true);
                                    CopyContents(bkChSpline, chCurveOrHelper);
                                    DisposeCurveObject(bkChSpline);
                                    this.ProjectSpline(chCurveOrHelper, splineLine);

                                    ClearHelperLines(chCurveOrHelper);
                                }
                            }
                            else
                            {
                                // We have taken care of this one.
                                this.chCurve_spline_table.Remove(chCurveOrHelper);

                                // This is a frozen directrix curve character.
                                int nearestIndex = CurveCharacter.GetNearPointIndex(curveChar, 0, this.selectedCurveLength);
                                // InsertPoint adds a point at the cut parameter and reports its
                                // index through nearestIndex; any earlier value of nearestIndex is
                                // replaced here.
                                CurveCharacter.InsertPoint(curveChar, 0, this.selectedCurveLength, out nearestIndex);
                                // An index outside the point range means the insertion could not
                                // be located, and the curve is left enclosed.
                                if (nearestIndex > -1 && nearestIndex < curve.points.Count)
                                {
                                    // Steps back one index with wrap-around, so the curve is
                                    // opened at the point preceding the inserted one. For example,
                                    // with 6 points an index of 0 becomes 5 and an index of 3
                                    // becomes 2.
                                    nearestIndex = (curve.points.Count + nearestIndex - 1) % curve.points.Count;
                                    CurveCharacter.OpenCurveAt(curveChar, 0, nearestIndex);
                                    // A clone of the new first point is appended so the opened
                                    // curve ends exactly where it starts, keeping the former
                                    // loop's shape.
                                    CubicPoint pt = ((CubicPoint)curve.points[0]).Clone();
                                    curve.points.Add(pt);
                                    CurveCharacter.SetupCurveSegment(curveChar, 0);
                                    ClearHelperLines(chCurveOrHelper);
                                }
                                // Runs even when the curve was not opened; DisplayLineEndPoints
                                // then shows nothing for a curve that is still enclosed.
                                this.DisplayLineEndPoints(curveChar);
                            }
                        }
                        else if (this.selectedCurveLength > 0.01f && this.selectedCurveLength < 0.99f)
                        {
                            // The record is kept in rcd because the second half created below must
                            // be attached to this same undo step.
                            var rcd = this.undoRedoManager.CreateRecord("Break line");
                            
                            if(this.chCurve_spline_table[chCurveOrHelper] != null)
                            {
                                // This is a helper line for an open line.
                                CharacterHolder chSpline = (CharacterHolder)this.chCurve_spline_table[chCurveOrHelper];
                                CurveCharacter splineChar = (CurveCharacter)chSpline.character;
                                Curve splineCurve = (Curve)splineChar.curves[0];

                                // tempCurve becomes a copy of the spline that will hold its tail
                                // part, and ySpline becomes the displayed curve for that tail
                                // part; both start as fresh curve objects.
                                CharacterHolder tempCurve = this.CreateACurveObject(false);
                                CharacterHolder ySpline = this.CreateACurveObject(false);
                                CopyContents(chSpline, tempCurve);
                                CurveCharacter tCurveChar = (CurveCharacter)tempCurve.character;
                                Curve tCurve = (Curve)tCurveChar.curves[0];
                                // The two holding matrices can differ, so the cut point is
                                // converted separately into each curve's local space.
                                Matrix m1 = splineChar.GetCurveHoldingMatrix();
                                Matrix m2 = tCurveChar.GetCurveHoldingMatrix();
                                tCurve.NaturalizeWithOwnMethodEnabled = true;
                                ArrayList alTemp;
                                CurveCharacter.NaturalizeAllTangents(tCurveChar, 0, out alTemp);
                                CurveCharacter.SetupCurveSegment(tCurveChar, 0);

                                // ySpline first receives the curve generated from the whole copied
                                // spline, and it is overwritten by the tail part in the loop
                                // below.
                                CharacterHolder xSpline = this.ConvertFromSpline(tempCurve, false, true);
                                CopyContents(xSpline, ySpline);
                                DisposeCurveObject(xSpline);

                                // Find the above inserted point.
                                int insertPos = -1;
                                // Finds the first spline point whose position along the curve is
                                // at or past the cut parameter; the cut point is inserted before
                                // it. For example, with positions 0, 0.3, 0.7, 1 and a cut at 0.5,
                                // insertPos is 2.
                                for (int i = 0; i < splineCurve.points.Count; i++)
                                {
                                    float fi = Curve.GetPointInCurvePosition(splineCurve, i);
                                    if(this.selectedCurveLength <= fi)
                                    {
                                        insertPos = i;
                                        break;
                                    }
                                }
                                // Clamps the index so that each part keeps at least one original
                                // point besides the cut point; when no point qualifies, -1 becomes
                                // 1.
                                insertPos = Math.Max(1, Math.Min(splineCurve.points.Count - 1, insertPos));

                                // Cut off the post of splineCurve, as well as tempCurve.
                                Vector3 v3d = curveChar.GetPoint(0, this.selectedCurveLength, true);
                                // The world position is taken from the displayed curve rather than
                                // the spline, so both halves meet exactly where the user clicked.
                                CubicPoint p1 = new CubicPoint(Vector3.TransformCoordinate(v3d, Matrix.Invert(m1)));
                                CubicPoint p2 = new CubicPoint(Vector3.TransformCoordinate(v3d, Matrix.Invert(m2)));
                                // When a reference surface normal exists at the cut, each new
                                // point gets its own copy of it, so the two halves do not share
                                // one normal object.
                                ReferenceVector3 surfaceNormal = this.GetReferenceSurfaceNormal(v3d);
                                if (surfaceNormal != null)
                                {
                                    p1.refSnapNormal = new ReferenceVector3(surfaceNormal.v);
                                    p2.refSnapNormal = new ReferenceVector3(surfaceNormal.v);
                                }
                                // Both curves receive the cut point at the same index because
                                // tempCurve is a copy of the spline and has the same point count.
                                splineCurve.points.Insert(insertPos, p1);
                                tCurve.points.Insert(insertPos, p2);

                                // The spline keeps points 0 through insertPos, ending on the cut
                                // point. For example, after inserting at 2 into 4 points, indices
                                // 0, 1 and 2 are kept.
                                ArrayList al2 = new ArrayList();
                                for (int i = 0; i < splineCurve.points.Count; i++)
                                {
                                    al2.Add(splineCurve.points[i]);
                                    if (i == insertPos)
                                        break;
                                }
                                splineCurve.points = al2;

                                // The copy keeps points from insertPos onward, starting on the cut
                                // point, so the two halves share that one position. In the same
                                // example it keeps 2, 3 and 4.
                                ArrayList al3 = new ArrayList();
                                for(int i=0; i<tCurve.points.Count; i++)
                                {
                                    if(i >= insertPos)
                                        al3.Add(tCurve.points[i]);
                                }
                                tCurve.points = al3;

                                // In pass 0 the shortened spline rebuilds the original displayed
                                // curve; in pass 1 the tail copy rebuilds ySpline. Each pass
                                // recomputes tangents, converts, copies, disposes the scratch
                                // holder and reprojects.
                                for(int j=0; j<2; j++)
                                {
                                    CharacterHolder ch_ = j == 0? chSpline : tempCurve;
                                    CurveCharacter curveChar_ = (CurveCharacter)ch_.character;
                                    Curve curve_ = (Curve)curveChar_.curves[0];
                                    CharacterHolder ych = j == 0? chCurveOrHelper : ySpline;
                                    CurveCharacter curveCharO = (CurveCharacter)ych.character;
                                    Curve curveO = (Curve)curveCharO.curves[0];
                                    curve_.NaturalizeWithOwnMethodEnabled = true;
                                    ArrayList al3__;
                                    CurveCharacter.NaturalizeAllTangents(curveChar_, 0, out al3__);
                                    CurveCharacter.SetupCurveSegment(curveChar_, 0);

                                    CharacterHolder xCh = this.ConvertFromSpline(ch_, false, true);
                                    CopyContents(xCh, ych);
                                    DisposeCurveObject(xCh);
                                    this.ProjectSpline(ych, ch_);
                                    ClearHelperLines(ych);
                                }
                                // Registers tempCurve as the spline behind the new displayed
                                // piece, so later breaks on it take this same spline path.
                                this.chCurve_spline_table[ySpline] = tempCurve;
                                // The new piece joins the same collection as the line it was cut
                                // from, either the curves or the guide lines.
                                if (this.chCurves.Contains(chCurveOrHelper))
                                    this.chCurves.Add(ySpline);
                                else
                                    guideLines.Add(ySpline);
                                // Checked after the insertion above, but against the original
                                // holder, so the undo entry type matches the kind of line that was
                                // broken.
                                if(guideLines.Contains(chCurveOrHelper))
                                    this.undoRedoManager.InsertAddGuideLineRecord(rcd, ySpline);
                                else
                                    this.undoRedoManager.InsertAddLineRecord(rcd, ySpline);
                                this.ClearHelperLines(chCurveOrHelper);
                                this.ClearHelperLines(ySpline);
                            }
                            else
                            {
                                // We have taken care of this one.
                                this.chCurve_spline_table.Remove(chCurveOrHelper);

                                // This is a frozen directrix curve character.
                                int nearestIndex;
                                // Gets the index of the newly inserted cut point in the curve's
                                // own point list.
                                CurveCharacter.InsertPoint(curveChar, 0, this.selectedCurveLength, out nearestIndex);
                                // The cut must be an interior point; a cut landing on the first or
                                // last point leaves the curve unchanged.
                                if(nearestIndex > 0 && nearestIndex < curve.points.Count - 1)
                                {
                                    // pts1 takes indices 0 through the cut, and pts2 takes the cut
                                    // through the end, so both contain the cut point. Because the
                                    // cut index is interior, each list holds at least two points.
                                    ArrayList pts1 = new ArrayList();
                                    ArrayList pts2 = new ArrayList();
                                    // WARNING.
                                    // curveChar is a directrix curve, and curve as well. Therefore its grid points 
                                    // are positioned locally. We are confident that problems arise when Clear()
                                    // is called below even the curveChar.m is not rotated nor dislocated yet.
                                    Matrix m = curveChar.GetCurveHoldingMatrix();
                                    // The same CubicPoint objects are referenced from both lists
                                    // and from the curve until it is cleared below.
                                    for (int i = 0; i < curve.points.Count; i++)
                                    {
                                        CubicPoint pt = (CubicPoint)curve.points[i];
                                        if (i <= nearestIndex)
                                            pts1.Add(pt);
                                        if (i >= nearestIndex)
                                            pts2.Add(pt);
                                    }

                                    // The original object is rebuilt with the head part: it is
                                    // cleared and the points are added back in world space through
                                    // the saved matrix.
                                    if(pts1.Count > 1)
                                    {
                                        // Assign all points of curveChar to the newly created object.
                                        CurveCharacter.Clear(curveChar, 0);
                                        // Add points to the curve.
                                        int actualPointIndex = 0;
                                        ArrayList npcPts = null;
                                        // AddPoint reports where each point actually landed, and
                                        // the point's obj reference is carried over to that index.
                                        foreach (CubicPoint pt in pts1)
                                        {
                                            Vector3 v3d = Vector3.TransformCoordinate(pt.vPos, m);
                                            CurveCharacter.AddPoint(curveChar, 0, v3d, false, out actualPointIndex, out npcPts);
                                            ((CubicPoint)curve.points[actualPointIndex]).obj = pt.obj;
                                        }
                                        this.DisplayLineEndPoints(curveChar);
                                    }

                                    if(pts2.Count > 1)
                                    {
                                        // The tail part goes into a new curve object. Its color is
                                        // copied into a separate ReferenceInt only when the source
                                        // has one.
                                        CharacterHolder tempCurve = this.CreateACurveObject(false);
                                        CurveCharacter tCurveChar = (CurveCharacter)tempCurve.character;
                                        Curve tCurve = (Curve)tCurveChar.curves[0];
                                        // Assign all points of curveChar to the newly created object.
                                        if(curve.refColor != null)
                                            tCurve.refColor = new ReferenceInt(curve.refColor.i);
                                        int actualPointIndex = 0;
                                        ArrayList npcPts = null;
                                        // The same world-space conversion uses the matrix of the
                                        // original curve, captured before it was cleared.
                                        foreach (CubicPoint pt in pts2)
                                        {
                                            Vector3 v3d = Vector3.TransformCoordinate(pt.vPos, m);
                                            CurveCharacter.AddPoint(tCurveChar, 0, v3d, false, out actualPointIndex, out npcPts);
                                            ((CubicPoint)tCurve.points[actualPointIndex]).obj = pt.obj;
                                        }
                                        // The new piece keeps the symmetry axis setting of the
                                        // line it came from.
                                        tempCurve.symmetryAxis_SSS = chCurveOrHelper.symmetryAxis_SSS;

                                        // The new piece joins the same collection as its source:
                                        // AddCurveObject for curves, or the guide line list
                                        // directly.
                                        if (this.chCurves.Contains(chCurveOrHelper))
                                            this.AddCurveObject(tempCurve);
                                        else
                                            guideLines.Add(tempCurve);

                                        // The undo entry is attached to rcd with a type matching
                                        // the source line, so undoing the break removes the new
                                        // piece.
                                        if (guideLines.Contains(chCurveOrHelper))
                                            this.undoRedoManager.InsertAddGuideLineRecord(rcd, tempCurve);
                                        else
                                            this.undoRedoManager.InsertAddLineRecord(rcd, tempCurve);
                                        this.ClearHelperLines(chCurveOrHelper);
                                        this.ClearHelperLines(tempCurve);
                                        this.DisplayLineEndPoints(tCurveChar);
                                    }
                                }
                            }
                        }
                        // All done. We don't want to break the line again by accidents.
                        this.underCursorCharacter = null;
                        // Both fields are cleared whenever a curve with at least two points was
                        // selected, even if no branch above changed it, so the next call returns
                        // early until the cursor finds a line again.
                        this.underCursorGuideLine = null;
                    }
                }
            }

            // This function is obsolete.
            private ArrayList DivideLineByConnectPoints_Obselete(RetopoLine line)
            {
                // Returns the new curve objects cut from line.chCurve at its connect points. The
                // source curve itself keeps the points inserted here.
                ArrayList outLines = new ArrayList();
                ArrayList docLines = new ArrayList();
                // With fewer than two connect points there is nothing to split, and an empty list
                // is returned.
                if(line.connectPts.Count > 1)
                {
                    CharacterHolder curveChar_ = line.chCurve;
                    docLines.Add(curveChar_);
                    CurveCharacter curveChR = (CurveCharacter)curveChar_.character;
                    Curve curve = (Curve)curveChR.curves[0];
                    Matrix m = Matrix.Invert(curveChR.GetCurveHoldingMatrix());
                    // The connect points are ordered with ConnectPoint.SortClass before their cut
                    // indices are collected, and segments are built between consecutive entries of
                    // that order.
                    line.connectPts.Sort(new ConnectPoint.SortClass());
                    int[] nis = new int[line.connectPts.Count];
                    // The cut parameter is kept strictly inside 0 to 1 so that InsertPoint never
                    // works at either end. The inserted point is then moved to the connect point's
                    // final position, converted into curve-local space through the inverse holding
                    // matrix.
                    for(int i=0; i<line.connectPts.Count; i++)
                    {
                        ConnectPoint cp = (ConnectPoint)line.connectPts[i];
                        float f1 = Math.Max(0.000001f, Math.Min(0.999999f, cp.posInCurve));
                        int nearestIndex;
                        CurveCharacter.InsertPoint(curveChR, 0, f1, out nearestIndex);
                        // Make sure to use the same posture as the directrix curve.
                        ((CubicPoint)curve.points[nearestIndex]).vPos = Vector3.TransformCoordinate(cp.finalPt.vPos, m);
                        nis[i] = nearestIndex;
                    }
                    // A Vertex attached to the curve's first or last point is moved onto the first
                    // or last cut point, so the outer segments keep that attachment.
                    if (((CubicPoint)curve.points[0]).obj != null && ((CubicPoint)curve.points[0]).obj is Vertex)
                        ((CubicPoint)curve.points[nis[0]]).obj = ((CubicPoint)curve.points[0]).obj;
                    if (((CubicPoint)curve.points[curve.points.Count - 1]).obj != null && ((CubicPoint)curve.points[curve.points.Count - 1]).obj is Vertex)
                        ((CubicPoint)curve.points[nis[nis.Length - 1]]).obj = ((CubicPoint)curve.points[curve.points.Count - 1]).obj;
                    // An open curve with n cuts gives n - 1 segments, and an enclosed curve gives
                    // n, the last wrapping around. For example, cuts at 2, 5 and 8 on an open
                    // curve give segments 2..5 and 5..8.
                    for (int i = 0; i < nis.Length; i++)
                    {
                        if (i == nis.Length - 1 && !curve.isEnclosed)
                            break;
                        CharacterHolder chA = this.CreateACurveObject(false);
                        chA.refObj = curveChar_;
                        CurveCharacter curveChRA = (CurveCharacter)chA.character;
                        Curve curveA = (Curve)curveChRA.curves[0];
                        int nn1 = nis[i];
                        // The modulo pairs the last cut with the first one, which is used only for
                        // enclosed curves.
                        int nn2 = nis[(i + 1) % nis.Length];
                        // The wrapping segment runs from the last cut to the end of the point list
                        // and then from index 0 up to the first cut. For example, with 10 points
                        // and cuts 2, 5 and 8, it takes 8 and 9, then 0, 1 and 2.
                        if (curve.isEnclosed && i == nis.Length - 1)
                        {
                            Vector3 v3d = new Vector3();
                            int actualPointIndex = 0;
                            ArrayList npcPts = null;
                            for (int j = 0; j < curve.points.Count - nn1; j++)
                            {
                                int n_ = nn1 + j;
                                curveChR.GetPointInfo(0, n_, out v3d);
                                CurveCharacter.AddPoint(curveChRA, 0, v3d, false, out actualPointIndex, out npcPts);
                            }
                            Vector3 v3d2 = new Vector3();
                            int actualPointIndex2 = 0;
                            ArrayList npcPts2 = null;
                            for (int j = 0; j < nn2 + 1; j++)
                            {
                                int n_ = j;
                                curveChR.GetPointInfo(0, n_, out v3d2);
                                CurveCharacter.AddPoint(curveChRA, 0, v3d2, false, out actualPointIndex2, out npcPts2);
                            }
                        }
                        else
                        {
                            Vector3 v3d = new Vector3();
                            int actualPointIndex = 0;
                            ArrayList npcPts = null;
                            // Copies points nn1 through nn2 inclusive, so adjacent segments share
                            // their cut point.
                            for (int j = 0; j < (nn2 + 1) - nn1; j++)
                            {
                                int n_ = nn1 + j;
                                curveChR.GetPointInfo(0, n_, out v3d);
                                CurveCharacter.AddPoint(curveChRA, 0, v3d, false, out actualPointIndex, out npcPts);
                                ((CubicPoint)curveA.points[actualPointIndex]).obj = ((CubicPoint)curve.points[n_]).obj;
                            }
                        }
                        CurveCharacter.SetupCurveSegment(curveChR, 0);
                        chA.symmetryAxis_SSS = curveChar_.symmetryAxis_SSS;
                        // Each new segment records the source holder in refObj and copies its
                        // symmetry axis.
                        outLines.Add(chA);
                    }
                }
                return outLines;
            }

            /// <summary>
            /// Cuts line.chCurve at its sorted connect points into new curve objects. It first
            /// flags and later drops curve points lying strictly between the outermost intersection
            /// positions of a connect point, and it disposes segments that end with fewer than two
            /// points. The source curve keeps the inserted cut points.
            /// </summary>
            private ArrayList DivideLineByConnectPoints(RetopoLine line)
            {
                ArrayList outLines = new ArrayList();
                // With fewer than two connect points nothing is split, and an empty list is
                // returned.
                if (line.connectPts.Count > 1)
                {
                    CharacterHolder curveChar_ = line.chCurve;
                    CurveCharacter curveChR = (CurveCharacter)curveChar_.character;
                    Curve curve = (Curve)curveChR.curves[0];
                    Matrix m = Matrix.Invert(curveChR.GetCurveHoldingMatrix());
                    line.connectPts.Sort(new ConnectPoint.SortClass());

                    // Unmark head/tail points, if marked.
                    for (int i = 0; i < curve.points.Count; i++)
                        ((CubicPoint)curve.points[i]).generalFlag = false;

                    // There may be a couple of connect points located bewteen sweep segment startPos and sweepPos (we must take care of circular line).
                    // If so, we mark the points located between startPos and sweepPos in the original directrix curve. They are going to be removed later.
                    for (int i = 0; i < line.connectPts.Count; i++)
                    {
                        // f1 collects the largest and f2 the smallest PosInCurve among the connect
                        // point's intersections. With no intersections, f1 stays at float.MinValue
                        // and the range test below fails.
                        ConnectPoint cp = (ConnectPoint)line.connectPts[i];
                        float f1 = float.MinValue;
                        float f2 = float.MaxValue;
                        foreach(IntersectPoint isPt in cp.intersectPts)
                        {
                            float f1_ = isPt.PosInCurve;
                            if (f1 < f1_)
                                f1 = f1_;
                            if (f2 > f1_)
                                f2 = f1_;
                        }
                        // Flagging happens only on open curves and only when both extremes are
                        // valid parameters and distinct.
                        if (f1 >= 0 && f1 <= 1 && f2 >= 0 && f2 <= 1 && f1 > f2 && !curve.isEnclosed)
                        {
                            for (int j = 0; j < curve.points.Count; j++)
                            {
                                CubicPoint pt = (CubicPoint)curve.points[j];
                                float f3 = CurveCharacter.GetPointInCurvePosition(curveChR, 0, j);
                                // The bounds are strict, so points exactly at either intersection
                                // position stay. For example, with intersections at 0.40 and 0.46,
                                // points at 0.42 and 0.45 are flagged but a point at 0.40 is not.
                                if (f3 < f1 && f3 > f2)
                                    pt.generalFlag = true;
                            }
                        }
                    }

                    // This MUST BE DONE last, because previous operations may have placed new points into 'curve', which must
                    // have already been set in proper positions. (This condition has been met in the last routine.)
                    int[] nis = new int[line.connectPts.Count];
                    for (int i = 0; i < line.connectPts.Count; i++)
                    {
                        ConnectPoint cp = (ConnectPoint)line.connectPts[i];
                        // The cut parameter is clamped strictly inside 0 to 1. Each inserted point
                        // is then moved to the connect point's final position in curve-local
                        // space, and its index is stored for building segments.
                        float f1 = Math.Max(0.000001f, Math.Min(0.999999f, cp.posInCurve));
                        int nearestIndex;
                        CurveCharacter.InsertPoint(curveChR, 0, f1, out nearestIndex);
                        // Make sure to use the same posture as the directrix curve.
                        ((CubicPoint)curve.points[nearestIndex]).vPos = Vector3.TransformCoordinate(cp.finalPt.vPos, m);
                        nis[i] = nearestIndex;
                    }
                    // A Vertex on the curve's first or last point is moved onto the first or last
                    // cut point, so the outer segments keep that attachment.
                    if (((CubicPoint)curve.points[0]).obj != null && ((CubicPoint)curve.points[0]).obj is Vertex)
                        ((CubicPoint)curve.points[nis[0]]).obj = ((CubicPoint)curve.points[0]).obj;
                    if (((CubicPoint)curve.points[curve.points.Count - 1]).obj != null && ((CubicPoint)curve.points[curve.points.Count - 1]).obj is Vertex)
                        ((CubicPoint)curve.points[nis[nis.Length - 1]]).obj = ((CubicPoint)curve.points[curve.points.Count - 1]).obj;
                    // An open curve with n cuts yields up to n - 1 segments, and an enclosed curve
                    // yields up to n, the last wrapping around from the last cut to the first.
                    for (int i = 0; i < nis.Length; i++)
                    {
                        if (i == nis.Length - 1 && !curve.isEnclosed)
                            break;
                        CharacterHolder chA = this.CreateACurveObject(false);
                        chA.refObj = curveChar_;
                        CurveCharacter curveChRA = (CurveCharacter)chA.character;
                        Curve curveA = (Curve)curveChRA.curves[0];
                        int nn1 = nis[i];
                        int nn2 = nis[(i + 1) % nis.Length];
                        // The wrap segment takes the last cut to the end of the list and then
                        // index 0 through the first cut. Both obj and generalFlag are copied with
                        // every point so the removal step below can see the marks.
                        if (curve.isEnclosed && i == nis.Length - 1)
                        {
                            Vector3 v3d = new Vector3();
                            int actualPointIndex = 0;
                            ArrayList npcPts = null;
                            for (int j = 0; j < curve.points.Count - nn1; j++)
                            {
                                int n_ = nn1 + j;
                                curveChR.GetPointInfo(0, n_, out v3d);
                                CurveCharacter.AddPoint(curveChRA, 0, v3d, false, out actualPointIndex, out npcPts);
                                ((CubicPoint)curveA.points[actualPointIndex]).obj = ((CubicPoint)curve.points[n_]).obj;
                                ((CubicPoint)curveA.points[actualPointIndex]).generalFlag = ((CubicPoint)curve.points[n_]).generalFlag;
                            }
                            Vector3 v3d2 = new Vector3();
                            int actualPointIndex2 = 0;
                            ArrayList npcPts2 = null;
                            for (int j = 0; j < nn2 + 1; j++)
                            {
                                int n_ = j;
                                curveChR.GetPointInfo(0, n_, out v3d2);
                                CurveCharacter.AddPoint(curveChRA, 0, v3d2, false, out actualPointIndex2, out npcPts2);
                                ((CubicPoint)curveA.points[actualPointIndex2]).obj = ((CubicPoint)curve.points[n_]).obj;
                                ((CubicPoint)curveA.points[actualPointIndex2]).generalFlag = ((CubicPoint)curve.points[n_]).generalFlag;
                            }
                        }
                        else
                        {
                            Vector3 v3d = new Vector3();
                            int actualPointIndex = 0;
                            ArrayList npcPts = null;
                            // Copies points nn1 through nn2 inclusive with their attachments and
                            // flags, so adjacent segments share their cut point.
                            for (int j = 0; j < (nn2 + 1) - nn1; j++)
                            {
                                int n_ = nn1 + j;
                                curveChR.GetPointInfo(0, n_, out v3d);
                                CurveCharacter.AddPoint(curveChRA, 0, v3d, false, out actualPointIndex, out npcPts);
                                ((CubicPoint)curveA.points[actualPointIndex]).obj = ((CubicPoint)curve.points[n_]).obj;
                                ((CubicPoint)curveA.points[actualPointIndex]).generalFlag = ((CubicPoint)curve.points[n_]).generalFlag;
                            }
                        }
                        // Remove points that have generalFlag value being true.
                        if (curveA.points.Count > 1)
                        {
                            // Keeps only unflagged points, but the filtered list replaces the
                            // segment only if at least two points survive; otherwise the segment
                            // keeps all its points, flagged ones included.
                            ArrayList alTemp = new ArrayList();
                            foreach (CubicPoint pt in curveA.points)
                            {
                                if (!pt.generalFlag)
                                    alTemp.Add(pt);
                            }
                            if (alTemp.Count > 1)
                                curveA.points = alTemp;
                            // Segments are rebuilt after the point list changes, and each kept
                            // segment inherits the source's symmetry axis.
                            CurveCharacter.SetupCurveSegment(curveChRA, 0);
                            chA.symmetryAxis_SSS = curveChar_.symmetryAxis_SSS;
                            outLines.Add(chA);
                        }
                        else
                        {
                            // A segment with fewer than two points cannot form a line, so its
                            // curve object is disposed instead of returned.
                            DisposeCurveObject(chA);
                        }
                    }
                }
                // Segments come back in the order of the sorted connect points, each with refObj
                // pointing at the source holder.
                return outLines;
            }
        }
    }
}
