/*
 * Prepares line data for the retopology tool's screen-data pass and applies symmetry cuts.
 * RefineLines_ScrDataGenerating swaps the point lists of line copies for denser ones and records
 * the originals in tb_refinedLine_originalPoints. RestoreRefinedLines_ScrDataGenerating reads that
 * table to put them back, so the two calls must be paired around the geometry core.
 * WaitForScrDataProcessingCompleted rebuilds stale screen data on the spot and stores it in
 * scrFinalPts and scrLines. SymmetryCutLines trims lines to the non-negative side of the symmetry
 * plane, splitting them into new lines with undo records, while the remaining handlers map menu
 * and option-control events to tool actions and help text.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo
        {
            /// <summary>Original point lists of the line copies refined for screen data, restored afterwards.</summary>
            Hashtable tb_refinedLine_originalPoints = new Hashtable();

            /// <summary>The full core; the screen data and patch lists it builds are not used here.</summary>
            void CreateGeometryCore(CharacterHolder hintObj, bool isPatchSecondTry, ArrayList intersectTestObjects,
                    bool isForNewLineProcessing, bool canCheckIntersectDistance, bool use3DLineIntersectChecking, bool forMeshGenerating,
                    bool forScrDataGenerating, bool forPathchFetching)
            {
                ArrayList finalPts, scrLinesBuilt;
                CreateGeometryCore_ScrDataGenerating(hintObj, isPatchSecondTry, intersectTestObjects, isForNewLineProcessing,
                    canCheckIntersectDistance, use3DLineIntersectChecking, forMeshGenerating, forScrDataGenerating, forPathchFetching,
                    out finalPts, out scrLinesBuilt);
            }

            /// <summary>
            /// Oversamples the line copies (values of src2cpy) so that no segment is longer than pixelStep
            /// on screen; with a distance threshold a segment is not split below that world length.
            /// Stops early when new screen data is requested while generating screen data.
            /// </summary>
            void RefineLines_ScrDataGenerating(Hashtable src2cpy, System.Drawing.RectangleF wndRect, bool forGuideLinesOnly,
                bool use3DLineIntersectChecking, float pixelStep, float distThreshold, bool forScrDataGenerating)
            {
                // Entries from an earlier pass are dropped first, so only lines refined in this
                // call can be restored.
                tb_refinedLine_originalPoints.Clear();
                var clerk = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk;
                foreach (CharacterHolder chCpy in src2cpy.Values)
                {
                    // This is checked once per line. On return, lines already refined stay refined
                    // and recorded in the table, so the restore call can still put them back.
                    if (forScrDataGenerating && (modelDesigner.updateScrDataRequired || this.updateScrDataRequired))
                    {
                        return;
                    }
                    CurveCharacter curveCharacter = (CurveCharacter)chCpy.character;
                    Curve crv = (Curve)curveCharacter.curves[0];
                    // A line with fewer than two points has no segment to split and is left alone.
                    if (crv.points.Count < 2)
                    {
                        continue;
                    }
                    Matrix ctMat = curveCharacter.GetCurveHoldingMatrix();
                    int count = crv.points.Count;
                    // A closed line also has the segment from its last point back to the first, so
                    // it has count segments; an open one has count - 1.
                    int segCount = crv.isEnclosed ? count : count - 1;
                    ArrayList refined = new ArrayList();
                    // When not limited to guide lines, every line counts as visible; otherwise a
                    // line counts only once an endpoint of one of its segments projects into
                    // wndRect.
                    bool lineInWnd = !forGuideLinesOnly;
                    for (int i = 0; i < count; i++)
                    {
                        CubicPoint cpA = (CubicPoint)crv.points[i];
                        refined.Add(cpA);
                        // The last point of an open line is added but starts no segment.
                        if (i >= segCount)
                        {
                            continue;
                        }
                        CubicPoint cpB = (CubicPoint)crv.points[(i + 1) % count];
                        Vector3 wA = Vector3.TransformCoordinate(cpA.vPos, ctMat);
                        Vector3 wB = Vector3.TransformCoordinate(cpB.vPos, ctMat);
                        Vector3 sA = clerk.GetScreenPtWithZFromWorldSpacePt(wA);
                        Vector3 sB = clerk.GetScreenPtWithZFromWorldSpacePt(wB);
                        if (!lineInWnd && (wndRect.Contains(sA.X, sA.Y) || wndRect.Contains(sB.X, sB.Y)))
                        {
                            lineInWnd = true;
                        }
                        float scrLen = new Vector2(sB.X - sA.X, sB.Y - sA.Y).Length();
                        // Example: a 25-pixel segment with pixelStep 10 gives n = 3, so points at
                        // 1/3 and 2/3 are inserted; a segment shorter than pixelStep gives n = 1
                        // and nothing is inserted.
                        int n = (int)Math.Ceiling(scrLen / pixelStep);
                        if (distThreshold > 0)
                        {
                            // The world-length limit can only lower n: for the 25-pixel segment
                            // above, a world length of 0.5 and distThreshold 0.3 give ceil(1.67) =
                            // 2, so only the midpoint is inserted.
                            n = Math.Min(n, (int)Math.Ceiling((wB - wA).Length() / distThreshold));
                        }
                        for (int k = 1; k < n; k++)
                        {
                            // New points are interpolated in the curve's own space on the straight
                            // chord between the two original points.
                            refined.Add(new CubicPoint(Vector3.Lerp(cpA.vPos, cpB.vPos, (float)k / n)));
                        }
                    }
                    // guide lines outside the window need no screen data, they stay as they are
                    if (!lineInWnd || refined.Count == count)
                    {
                        // refined.Count == count means no segment got extra points, so the
                        // original list is kept and nothing is recorded.
                        continue;
                    }
                    // The original list is stored under the line copy before it is replaced, and
                    // the restore looks it up by that same object; SetupCurveSegment follows every
                    // swap of the point list, here and in the restore.
                    tb_refinedLine_originalPoints[chCpy] = crv.points;
                    crv.points = refined;
                    CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                }
            }

            /// <summary>
            /// Puts the original points back into the refined line copies. The retopo lines keep the
            /// refined points they were built from.
            /// </summary>
            void RestoreRefinedLines_ScrDataGenerating(Hashtable src2cpy, ArrayList lines)
            {
                // With no copy table, the stored lists are discarded without being put back.
                if (src2cpy == null)
                {
                    tb_refinedLine_originalPoints.Clear();
                    return;
                }
                foreach (RetopoLine line in lines)
                {
                    // Lines that were not refined have no entry and keep their points.
                    ArrayList original = (ArrayList)tb_refinedLine_originalPoints[line.chCurve];
                    if (original == null)
                    {
                        continue;
                    }
                    CurveCharacter curveCharacter = (CurveCharacter)line.chCurve.character;
                    ((Curve)curveCharacter.curves[0]).points = original;
                    CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                    tb_refinedLine_originalPoints.Remove(line.chCurve);
                }
                // Entries whose line is not in lines are dropped here without being restored.
                tb_refinedLine_originalPoints.Clear();
            }

            /// <summary>
            /// Screen data is built on the calling thread; when it is stale it is built now, so the
            /// caller can read it (and the cancel flag) afterwards.
            /// </summary>
            void WaitForScrDataProcessingCompleted()
            {
                // Nothing is done while neither this tool nor the designer has flagged the screen
                // data as stale.
                if (!(modelDesigner.updateScrDataRequired || this.updateScrDataRequired))
                {
                    return;
                }
                // Both flags are cleared before the rebuild, because the refinement step returns
                // early while either is set; left set, they would cancel this very pass.
                modelDesigner.updateScrDataRequired = false;
                this.updateScrDataRequired = false;
                ArrayList finalPts, lines;
                // Runs the core with no hint object, an empty intersection list and
                // forScrDataGenerating true, then keeps both outputs as the current screen data.
                CreateGeometryCore_ScrDataGenerating(null, false, new ArrayList(), false, true, false, false, true, false,
                    out finalPts, out lines);
                scrFinalPts = finalPts;
                scrLines = lines;
            }

            /// <summary>
            /// The polygon holds the click point: two neighbouring corners of it lie on the hint line
            /// and the clicked position (selectedCurveLength) is between them.
            /// </summary>
            bool ContainsClickPoint(ArrayList polyPts, CharacterHolder hintObj)
            {
                for (int i = 0; i < polyPts.Count; i++)
                {
                    // Each corner is paired with the next, and the last with the first, so every
                    // edge of the closed polygon is tested.
                    FinalPoint fpA = (FinalPoint)polyPts[i];
                    FinalPoint fpB = (FinalPoint)polyPts[(i + 1) % polyPts.Count];
                    if (fpA.connectPts == null)
                    {
                        continue;
                    }
                    foreach (ConnectPoint cp in fpA.connectPts)
                    {
                        if (cp.line == null || cp.line.chCurve != hintObj)
                        {
                            continue;
                        }
                        // posA is the corner's position along the hint line and posB is the next
                        // corner's position on that same line; a negative posB rejects the edge.
                        float posA = cp.GetInLinePos();
                        float posB = fpB.GetInLinePos(cp.line);
                        // Min and Max make the test independent of edge direction and inclusive at
                        // both ends: for example, posA 3.5, posB 2.0 and a click at 3.0 give true.
                        if (posB >= 0 && selectedCurveLength >= Math.Min(posA, posB) && selectedCurveLength <= Math.Max(posA, posB))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            #region option control delegates

            /// <summary>The control's symmetry button: cuts all normal lines at the symmetry plane.</summary>
            void SymmetryCut()
            {
                // The list is copied because SymmetryCutLines can add new lines to chCurves while
                // walking its argument, and changing a list during its enumeration would throw.
                SymmetryCutLines(new ArrayList(chCurves), "Symmetry cut lines");
            }

            void mnuSymmetryCut_Click(object sender, EventArgs e)
            {
                // With no line or guide line under the cursor, the menu entry does nothing.
                CharacterHolder ch = LineOrGuideLineUnderCursor;
                if (ch != null)
                {
                    SymmetryCutLines(new ArrayList(new object[] { ch }), "Symmetry cut line");
                }
            }

            void mnuSymmetryCutAllNormalLines_Click(object sender, EventArgs e)
            {
                // Copied for the same reason as the symmetry button: new parts are added to
                // chCurves.
                SymmetryCutLines(new ArrayList(chCurves), "Symmetry cut lines");
            }

            void mnuSymmetryCutAllGuideLines_Click(object sender, EventArgs e)
            {
                // Copied for the same reason: new parts of guide lines are added to guideLines.
                SymmetryCutLines(new ArrayList(guideLines), "Symmetry cut guide lines");
            }

            /// <summary>
            /// Cuts the lines at the symmetry plane of the mesh symmetry works on and keeps the parts on
            /// the positive side; the cut points are marked as lying on the symmetry centre. A part
            /// beyond the first becomes a new line of the same kind; a line with nothing left is removed.
            /// </summary>
            void SymmetryCutLines(ArrayList lines, string description)
            {
                Component comp;
                int axis;
                GetSymmetryIndex(out comp, out axis);
                // Without a symmetry component, with a negative axis or with no lines, nothing is
                // cut and no undo record is made.
                if (comp == null || axis < 0 || lines.Count == 0)
                {
                    return;
                }
                // Points go through the curve's holding matrix and then this inverse, so d holds
                // each point's coordinate along the symmetry axis in the component's own space.
                Matrix toLocal = Matrix.Invert(comp.frame.CombinedTransformationMatrix);
                // This single record receives the add records of every new line the call creates.
                UndoRedoManager.Record record = undoRedoManager.CreateRecord(description);
                ArrayList emptyLines = new ArrayList();
                foreach (CharacterHolder ch in lines)
                {
                    CurveCharacter curveCharacter = (CurveCharacter)ch.character;
                    Curve crv = (Curve)curveCharacter.curves[0];
                    int count = crv.points.Count;
                    if (count == 0)
                    {
                        continue;
                    }
                    Matrix toComp = curveCharacter.GetCurveHoldingMatrix() * toLocal;
                    float[] d = new float[count];
                    int firstNegative = -1;
                    for (int i = 0; i < count; i++)
                    {
                        Vector3 v = Vector3.TransformCoordinate(((CubicPoint)crv.points[i]).vPos, toComp);
                        // Axis 0, 1 and 2 select X, Y and Z; any larger value is treated as Z.
                        d[i] = axis == 0 ? v.X : (axis == 1 ? v.Y : v.Z);
                        if (firstNegative < 0 && d[i] < 0)
                        {
                            firstNegative = i;
                        }
                    }
                    // A line with no point below zero already lies on the kept side and is left
                    // unchanged, helper lines included.
                    if (firstNegative < 0)
                    {
                        continue;
                    }
                    // a closed line is walked from a point on the negative side, so each kept part is one open run
                    int start = crv.isEnclosed ? firstNegative : 0;
                    // A closed line takes one extra step back to its start, so that its closing
                    // edge is tested for a crossing.
                    int steps = crv.isEnclosed ? count + 1 : count;
                    ArrayList parts = new ArrayList();
                    ArrayList run = null;
                    // Example: an open line with d = 2, -1, 3 yields two parts, point 0 plus a cut
                    // point, then a cut point plus point 2.
                    for (int s = 0; s < steps; s++)
                    {
                        int i = (start + s) % count;
                        CubicPoint cp = (CubicPoint)crv.points[i];
                        if (s > 0)
                        {
                            int j = (start + s - 1) % count;
                            // A sign change between the previous point and this one means the edge
                            // crosses the plane; zero counts as the kept side.
                            if ((d[j] < 0) != (d[i] < 0))
                            {
                                // t = d[j] / (d[j] - d[i]) puts the cut where the axis coordinate
                                // is zero: for example, d[j] = -1 and d[i] = 3 give t = 0.25, a
                                // quarter of the way from j.
                                CubicPoint cut = new CubicPoint(Vector3.Lerp(((CubicPoint)crv.points[j]).vPos, cp.vPos, d[j] / (d[j] - d[i])));
                                cut.snappedToSymmetryCenter = true;
                                if (run == null)
                                {
                                    run = new ArrayList();
                                    parts.Add(run);
                                }
                                run.Add(cut);
                                // Entering the negative side ends the current run with this cut
                                // point; leaving it starts a new run with the cut point first.
                                if (d[i] < 0)
                                {
                                    run = null;
                                }
                            }
                        }
                        // On a closed line the last step revisits the start point, which is not
                        // added a second time.
                        if (d[i] >= 0 && !(crv.isEnclosed && s == steps - 1))
                        {
                            if (run == null)
                            {
                                run = new ArrayList();
                                parts.Add(run);
                            }
                            run.Add(cp);
                        }
                    }
                    ClearHelperLines(ch);
                    bool isGuide = guideLines.Contains(ch);
                    bool first = true;
                    foreach (ArrayList part in parts)
                    {
                        // A part of fewer than two points, such as a lone cut point, is dropped.
                        if (part.Count < 2)
                        {
                            continue;
                        }
                        // The first kept part is written back into the original line, reusing its
                        // point objects. Each later part goes into a new curve object copied from
                        // the original and registered as a guide line or normal line to match it,
                        // with an add record placed in the undo record.
                        CharacterHolder target = ch;
                        if (!first)
                        {
                            target = CreateACurveObject(curveCharacter.lineList);
                            CopyContents(ch, target);
                            if (isGuide)
                            {
                                guideLines.Add(target);
                                undoRedoManager.InsertAddGuideLineRecord(record, target);
                            }
                            else
                            {
                                chCurves.Add(target);
                                undoRedoManager.InsertAddLineRecord(record, target);
                            }
                        }
                        CurveCharacter targetCharacter = (CurveCharacter)target.character;
                        Curve targetCurve = (Curve)targetCharacter.curves[0];
                        // relation maps from the source line's space to the new line's space, so
                        // cloned points keep their world positions; it is not applied to the first
                        // part.
                        Matrix relation = curveCharacter.GetCurveHoldingMatrix() * Matrix.Invert(targetCharacter.GetCurveHoldingMatrix());
                        ArrayList pts = new ArrayList();
                        foreach (CubicPoint p in part)
                        {
                            CubicPoint q = first ? p : p.Clone();
                            if (!first)
                            {
                                q.vPos = Vector3.TransformCoordinate(p.vPos, relation);
                            }
                            pts.Add(q);
                        }
                        targetCurve.points = pts;
                        // Every kept part is open, including parts cut from a closed line.
                        targetCurve.isEnclosed = false;
                        CurveCharacter.SetupCurveSegment(targetCharacter, 0);
                        first = false;
                    }
                    // If first is still true, no part had two points, so the whole line lay on the
                    // cut side and is collected for removal.
                    if (first)
                    {
                        emptyLines.Add(ch);
                    }
                }
                if (emptyLines.Count > 0)
                {
                    // Empty lines are removed together after the loop, not while lines is being
                    // walked.
                    RemoveLines(emptyLines);
                }
                // Changed geometry makes the screen data stale, so
                // WaitForScrDataProcessingCompleted will rebuild it.
                updateScrDataRequired = true;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>A tool option was switched: the highlight of the old option goes and the views are redrawn.</summary>
            void OnOptChanged()
            {
                underCursorCharacter = null;
                underCursorGuideLine = null;
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>Shows the help of the entered option in the hotkey box.</summary>
            void OnOptionControlEnter(object sender)
            {
                DrawMeshControl c = DrawMeshControlUsed;
                string str = null;
                // Each radio button maps to its own help string; a sender not in the chain leaves
                // the hotkey box unchanged.
                if (sender == c.rdbDraw) str = str_DRAW;
                else if (sender == c.rdbResume) str = str_RESUME;
                else if (sender == c.rdbJoin) str = str_JOIN;
                else if (sender == c.rdbBreak) str = str_BREAK;
                else if (sender == c.rdbClose) str = str_CLOSE;
                else if (sender == c.rdbRefine) str = str_REFINE;
                else if (sender == c.rdbRemove) str = str_REMOVE;
                else if (sender == c.rdbMask) str = str_MASK;
                else if (sender == c.rdbAutoWeldThreshold) str = str_AUTOWELDTHRESHOLD;
                else if (sender == c.rdbColor) str = str_Color;
                else if (sender == c.rdbSetView) str = str_SETVIEW;
                else if (sender == c.rdbCut) str = str_CUT;
                else if (sender == c.rdbTransform) str = str_TRANSFORM;
                else if (sender == c.rdbExtrude) str = str_EXTRUDE;
                else if (sender == c.rdbPatch) str = str_PATCH;
                else if (sender == c.rdbBridge) str = str_BRIDGE;
                else if (sender == c.rdbFill) str = str_FILL;
                else if (sender == c.rdbMeshTweak) str = str_MeshTweak;
                else if (sender == c.rdbMeshBrush) str = str_MeshBrush;
                else if (sender == c.rdbMeshCut) str = str_MeshCut;
                if (str != null)
                {
                    // The help string is wrapped into a minimal RTF document, so any RTF control
                    // words it contains take effect as formatting.
                    c.txtHotKey.Rtf = "{\\rtf1 " + str + "}";
                }
            }

            /// <summary>Before the control moves into the tool dialog: the hotkey box shows only when it has help text.</summary>
            void SetTxtHotkeyVisible()
            {
                // Visibility follows TextLength, so a box that OnOptionControlEnter never filled
                // stays hidden.
                DrawMeshControlUsed.txtHotKey.Visible = DrawMeshControlUsed.txtHotKey.TextLength > 0;
            }

            /// <summary>The control grew or shrank with its hotkey box: its host lays it out again.</summary>
            void OnControlSizeChanged()
            {
                Control parent = DrawMeshControlUsed.Parent;
                // A control not yet placed in a host has no parent, and nothing is laid out.
                if (parent != null)
                {
                    parent.PerformLayout();
                }
            }

            /// <summary>
            /// These menu entries only check the matching radio button; switching the option is
            /// left to whatever handles that change on the control.
            /// </summary>
            void mnuJoin_Click(object sender, EventArgs e) { DrawMeshControlUsed.rdbJoin.Checked = true; }
            void mnuResume_Click(object sender, EventArgs e) { DrawMeshControlUsed.rdbResume.Checked = true; }

            #endregion
        }
    }
}
