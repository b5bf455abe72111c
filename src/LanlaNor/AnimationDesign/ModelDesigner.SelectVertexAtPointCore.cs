/*
 * Turns one mouse click at a screen point into a selection change, and returns whether anything
 * was selected. First, a set of guards can reject the click. It then goes down one of these paths:
 * a delegated pick for the normal and skin-envelope operations; spline control-point selection,
 * insertion or removal; lattice vertex selection; or a general path. The general path gathers
 * candidate objects, vertices, edges, polygons, borders, components or bones under the point and
 * merges one or more of them into the selection. Single clicks and double clicks are told apart by
 * comparing timer readings with DoubleClickSelectTime. The "prev…" and "last…" fields are shared
 * state that carries the previous pick, its mouse button and its time from one call to the next.
 * Those fields drive double-click loops, ranges, gaps and cyclic picking through overlapping
 * objects.
 */
using LanlaNor.AnimationDesign;
using SlimDX;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
    // Core mouse point-selection processing
    private bool SelectVertexAtPointCore(System.Drawing.Point pt, MouseEventArgs me, bool isFromMouseUp, bool treatAsInObjectModeIn, bool isLMBRMBObjectSelect, int selectionOperatorIn, bool clearSelectionIfEmptSpace)
        {

            // These guards run only when no boolean stack operation is on and the active tool is
            // not in selection mode. If either of those holds, every guard is skipped and the
            // click goes on to be processed. Each guard returns false before any selection state
            // is touched, so the caller sees a rejected click the same way as one that selected
            // nothing.
            if (!IsBooleanStackOpOn)
            {
                if (!streamLineEngine.ActiveToolInSelectionMode)
                {
                    // A click is ignored while the selected viewport shows a preview, while the UI
                    // is blocked, or while single-point selection is turned off.
                    if (graphicWindow.PreviewInSelectedViewportEnabled) return false;
                    if (UIProcessBlocked) return false;
                    if (singlePointSelectionDisabled) return false;

                    // The running operation can veto item selection through
                    // ItemSelectionSuppressed. This veto is consulted only while visual tool
                    // events are not suspended.
                    if (currentOperation != null && !AnimationDesignGraphicWindow.VisualToolEventSuspended)
                    {
                        if (currentOperation.ItemSelectionSuppressed)
                        {
                            return false;
                        }
                    }

                    // singleMouseSelectionDisabled is also set further down, by the edge and
                    // polygon loop-expansion clicks. Nothing in this method clears it, so once it
                    // is set, every later call that reaches this guard returns here.
                    if (singleMouseSelectionDisabled) return false;
                    // While fence (region) selection is the active selection operation, a point
                    // click must not also select. Without this guard, one drag could both
                    // fence-select and point-select.
                    if (selectionOperation == fenceSelection) return false;
                }
            }

            // Marks that a selection pass is running. The flag is set back to false only at the
            // normal end of the method, after all branches have merged their results.
            selectingObjects = true;

            // The caller can force an operator by passing its integer value. Any value of -1 or
            // below means "use the current selectionOperator". For example, passing
            // (int)SelectionOperator.replace makes this click replace the selection, whatever the
            // UI setting is.
            SelectionOperator selOp = selectionOperator;
            if (selectionOperatorIn > -1) selOp = (SelectionOperator)selectionOperatorIn;

            // always use local variable modelingMode; currentObjectMode may be changed by calls made from this method

            ObjectMode modelingMode = currentObjectMode;

            // True only for a mouse-up that should act as an object-level pick. That happens
            // either because the caller asked for it or because TreatAsInObjectMode judges this
            // mouse event so. Such clicks skip the spline and lattice branches and take the
            // object-selection path below.
            bool isFromMouseUpTreatAsInObjectMode = isFromMouseUp && (treatAsInObjectModeIn || TreatAsInObjectMode(me));

            // isLMBRMBObjectSelect is forced on only when TreatAsInObjectMode(me) itself holds,
            // not when just treatAsInObjectModeIn was passed. In the object path it makes the
            // first step of a cycle use replace instead of include or exclude.
            if (isFromMouseUpTreatAsInObjectMode && TreatAsInObjectMode(me)) isLMBRMBObjectSelect = true;

            // The return value. It stays false in several branches, for example the lattice
            // branch, spline insertion, opening a curve by double click, and bone picking, because
            // those do not set it.
            bool pointSelectionMade = false;

            // Normal editing and skin-envelope editing do their own hit testing. Their result is
            // passed straight through, and only the final bookkeeping at the end of the method
            // runs after them.
            if (currentOperation == normalOp)
            {
                pointSelectionMade = normalOp.SelectAtPoint(pt.X, pt.Y);
            }
            else if (currentOperation == skinEnvelopeOp)
            {
                pointSelectionMade = skinEnvelopeOp.SelectAtPoint(pt.X, pt.Y);
            }
            else if (IsInSplinePointSelectableMode && characterCurrent != null && !characterCurrent.isMeshObject && !isFromMouseUpTreatAsInObjectMode)
            {
                // A highlighted control point means the click selects or removes an existing
                // point. With no highlight, the click may insert a new point (the region below).
                if (streamLineEngine.highlightedCubicPtCurveCharacter != null)
                {
                    // The interval is measured from the previous spline-vertex click of any kind,
                    // including an insertion click. For example, two clicks 0.2 s apart count as a
                    // double click whenever DoubleClickSelectTime is greater than 0.2. The stored
                    // time is updated at once, so a third quick click is compared with the second
                    // click.
                    float currentTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                    float timespan = currentTime - splineVertexPrevSelectTime;
                    splineVertexPrevSelectTime = currentTime;

                    // Only the first curve of the highlighted curve character is examined. The
                    // highlighted point index refers to that curve.
                    LanlaNor.Curve curve = (LanlaNor.Curve)((CurveCharacter)streamLineEngine.highlightedCubicPtCurveCharacter.CharacterObject).curves[0];
                    // CB curves keep their points in curveCBPts and use highlightedCBCurvePtIndex.
                    // Other curves use points and highlightedCubicPtIndex, so the two cases are
                    // handled separately.
                    if (curve.IsCBCurve)
                    {
                        // The bounds check keeps a stale or unset highlight index (-1) from
                        // indexing outside the point list. An out-of-range index makes the click
                        // do nothing.
                        if (streamLineEngine.highlightedCBCurvePtIndex > -1 && streamLineEngine.highlightedCBCurvePtIndex < curve.curveCBPts.Count)
                        {
                            CBCurvePoint pt2 = (CBCurvePoint)curve.curveCBPts[streamLineEngine.highlightedCBCurvePtIndex];
                            // On a double click, renderPauseTime is set to zero and the window's
                            // double-click flag is raised. A single click instead stamps
                            // renderPauseTime with the current time.
                            if (timespan < DoubleClickSelectTime)
                            {
                                mainForm.renderPauseTime = 0;
                                graphicWindow.lmbDoubleClicked = true;

                                // Only a left-button double click removes the point. A double
                                // click with any other button just sets the flags above.
                                if (me.Button == MouseButtons.Left)
                                {
                                    RemoveCurvePointInternal(true);
                                }
                            }
                            else
                            {
                                // A single middle-button click leaves the spline selection
                                // unchanged. It still stamps renderPauseTime below.
                                if (me.Button != MouseButtons.Middle)
                                {
                                    SelectionOperator selOpToUse = selOp;

                                    // When this option is on, the operator follows the clicked
                                    // point's current state: a selected point is excluded and an
                                    // unselected one is included. A plain click therefore flips
                                    // that one point.
                                    if (UseInitialUnderCursorItemSelectStateForSelectionOperator)
                                    {
                                        if (pt2.selected)
                                        {
                                            selOpToUse = SelectionOperator.exclude;
                                        }
                                        else
                                        {
                                            selOpToUse = SelectionOperator.include;
                                        }
                                    }

                                    // The undo key is created before the merge, so the selection
                                    // change recorded next can be undone as one step.
                                    undoRedoManager.CreateSplineVertexSelectionKey();

                                    // MergeCurvePointsSelection takes a list, so the single point
                                    // is wrapped in one.
                                    ArrayList tlpts2 = new ArrayList();
                                    tlpts2.Add(pt2);

                                    // The point is merged only if its character is one of the
                                    // selected, editable spline characters. Otherwise nothing is
                                    // merged and pointSelectionMade stays false.
                                    foreach (CharacterHolder ch in AllSelectedEditableSplineCharacters)
                                    {
                                        if (ch == streamLineEngine.highlightedCubicPtCurveCharacter)
                                        {
                                            ch.MergeCurvePointsSelection(tlpts2, selOpToUse);
                                            pointSelectionMade = true;
                                            break;
                                        }
                                    }

                                    // With replace, selections on all other selected spline
                                    // characters are cleared, so only the clicked character keeps
                                    // selected points. This runs even if the merge above found no
                                    // matching character.
                                    if (selOpToUse == SelectionOperator.replace)
                                    {
                                        foreach (CharacterHolder ch in AllSelectedEditableSplineCharacters)
                                        {
                                            if (ch != streamLineEngine.highlightedCubicPtCurveCharacter)
                                            {
                                                ch.ClearItemSelection();
                                            }
                                        }
                                    }
                                }

                                // A single click records the current time here. The double-click
                                // branch above set renderPauseTime to zero instead.
                                mainForm.renderPauseTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                            }
                        }
                    }
                    else // non-CBcurve
                    {
                        // Same bounds check as for CB curves, applied to the ordinary point list
                        // and its own highlight index.
                        if (streamLineEngine.highlightedCubicPtIndex > -1 && streamLineEngine.highlightedCubicPtIndex < curve.points.Count)
                        {
                            CubicPoint pt2 = (CubicPoint)curve.points[streamLineEngine.highlightedCubicPtIndex];

                            if (timespan < DoubleClickSelectTime)
                            {
                                mainForm.renderPauseTime = 0;
                                graphicWindow.lmbDoubleClicked = true;

                                if (me.Button == MouseButtons.Left)
                                {
                                    // On a curve with break points, a left double click selects
                                    // the whole segment that contains the clicked point instead of
                                    // removing it.
                                    if (curve.HasCurveBreakPoints)
                                    {
                                        // The operator is chosen the same way as for a single
                                        // click: the clicked point's current state decides between
                                        // exclude and include.
                                        SelectionOperator selOpToUse = selOp;

                                        if (UseInitialUnderCursorItemSelectStateForSelectionOperator)
                                        {
                                            if (pt2.selected)
                                            {
                                                selOpToUse = SelectionOperator.exclude;
                                            }
                                            else
                                            {
                                                selOpToUse = SelectionOperator.include;
                                            }
                                        }

                                        undoRedoManager.CreateSplineVertexSelectionKey();
                                        ArrayList tlpts2 = new ArrayList();
                                        tlpts2.Add(pt2);

                                        foreach (CharacterHolder ch in AllSelectedEditableSplineCharacters)
                                        {
                                            if (ch == streamLineEngine.highlightedCubicPtCurveCharacter)
                                            {
                                                // breakPts holds point indices. Each consecutive
                                                // pair defines a segment from its start index up to,
                                                // but not including, its end index. For example,
                                                // with breakPts {0, 4, 9} and the clicked point at
                                                // index 6, the second pair (4, 9) matches and points
                                                // 4, 5, 7 and 8 are added after point 6.
                                                for (int i = 0; i < curve.breakPts.Count - 1; i++)
                                                {
                                                    int startIdx = (int)curve.breakPts[i];
                                                    int endIdx = (int)curve.breakPts[i + 1];

                                                    bool found = false;
                                                    for (int j = startIdx; j < endIdx; j++)
                                                    {
                                                        // Points are matched by reference, so only the exact
                                                        // highlighted point object identifies its segment.
                                                        if (curve.points[j] == pt2)
                                                        {
                                                            found = true;
                                                            for (int k = startIdx; k < endIdx; k++)
                                                            {
                                                                if (k != j)
                                                                {
                                                                    tlpts2.Add(curve.points[k]);
                                                                }
                                                            }

                                                            break;
                                                        }
                                                    }

                                                    // Once the segment has been collected, later pairs
                                                    // are not scanned, so the clicked point's segment is
                                                    // added once.
                                                    if (found) break;
                                                }

                                                // Toggle would flip every point of the segment one
                                                // by one and give a mixed result. Include selects
                                                // the whole segment instead.
                                                if (selOpToUse == SelectionOperator.toggle)
                                                {
                                                    selOpToUse = SelectionOperator.include;
                                                }

                                                ch.MergeCurvePointsSelection(tlpts2, selOpToUse);
                                                pointSelectionMade = true;
                                                break;
                                            }
                                        }

                                        // Replace clears the other spline characters, as for a
                                        // single click.
                                        if (selOpToUse == SelectionOperator.replace)
                                        {
                                            foreach (CharacterHolder ch in AllSelectedEditableSplineCharacters)
                                            {
                                                if (ch != streamLineEngine.highlightedCubicPtCurveCharacter)
                                                {
                                                    ch.ClearItemSelection();
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // On a curve without break points, a left double click
                                        // deletes the point.
                                        RemoveCurvePointInternal(true);
                                    }
                                }
                            }
                            else
                            {
                                // A single click on an ordinary curve follows the same rules as on
                                // a CB curve: middle clicks are ignored, and the other buttons
                                // merge the one point with the chosen operator.
                                if (me.Button != MouseButtons.Middle)
                                {
                                    SelectionOperator selOpToUse = selOp;

                                    if (UseInitialUnderCursorItemSelectStateForSelectionOperator)
                                    {
                                        if (pt2.selected)
                                        {
                                            selOpToUse = SelectionOperator.exclude;
                                        }
                                        else
                                        {
                                            selOpToUse = SelectionOperator.include;
                                        }
                                    }

                                    undoRedoManager.CreateSplineVertexSelectionKey();

                                    ArrayList tlpts2 = new ArrayList();
                                    tlpts2.Add(pt2);

                                    foreach (CharacterHolder ch in AllSelectedEditableSplineCharacters)
                                    {
                                        if (ch == streamLineEngine.highlightedCubicPtCurveCharacter)
                                        {
                                            ch.MergeCurvePointsSelection(tlpts2, selOpToUse);
                                            pointSelectionMade = true;
                                            break;
                                        }
                                    }

                                    if (selOpToUse == SelectionOperator.replace)
                                    {
                                        foreach (CharacterHolder ch in AllSelectedEditableSplineCharacters)
                                        {
                                            if (ch != streamLineEngine.highlightedCubicPtCurveCharacter)
                                            {
                                                ch.ClearItemSelection();
                                            }
                                        }
                                    }
                                }

                                mainForm.renderPauseTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                            }
                        }
                    }
                }
                else
                {
                    #region Insert Spline Vertex

                    // Insertion runs only while selectAtPtFlag is clear. The flag is set just
                    // after this block and is not cleared anywhere in this method, so later calls
                    // skip insertion until it is reset elsewhere.
                    if (!selectAtPtFlag)
                    {
                        float currentTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                        // Stamps the time used by the double-click test above. A click on a
                        // highlighted point soon after this counts as a double click.
                        splineVertexPrevSelectTime = currentTime;

                        // Only the middle button inserts a point. Other buttons just stamp the
                        // time and set the flag.
                        if (me.Button == MouseButtons.Middle)
                        {
                            CharacterHolder charHoldersMouseComeAcross = null;
                            float closestPt = -1;

                            // The search stops at the first selected, editable spline character
                            // whose curve lies under the cursor. Characters with break points and
                            // CB curves are skipped. The highlight on each curve tested is cleared
                            // first.
                            foreach (CharacterHolder ch in AllSelectedEditableSplineCharacters)
                            {
                                if (!ch.HasCurveBreakPoints && !ch.IsCBCurve)
                                {
                                    CurveCharacter charObj = (CurveCharacter)ch.CharacterObject;
                                    CurveCharacter.SetCurveHighlightStatus(charObj, 0, false);
                                    // FindMouseOverPosition returns the curve position nearest the
                                    // cursor through closestPt. That position is handed to the
                                    // insert operation, so the new point goes where the curve was
                                    // clicked.
                                    if (CurveCharacter.FindMouseOverPosition(charObj, 0, new System.Drawing.Point(pt.X, pt.Y), out closestPt))
                                    {
                                        charHoldersMouseComeAcross = ch;
                                        break;
                                    }
                                }
                            }

                            if (charHoldersMouseComeAcross != null) insertCurvePointOp.InsertPoint(charHoldersMouseComeAcross, closestPt);
                        }
                    }

                    // Set after any button, so even a left or right click in this state blocks
                    // later insertions until the flag is reset elsewhere.
                    selectAtPtFlag = true;

                    #endregion
                }
            }
            else if (characterCurrent != null && characterCurrent.IsLatticeObject && !isFromMouseUpTreatAsInObjectMode &&
                     (currentObjectMode == ObjectMode.vertex ||
                      currentObjectMode == ObjectMode.edge ||
                      currentObjectMode == ObjectMode.polygon))
            {
                // Lattice editing applies only while a lattice vertex is highlighted. Otherwise
                // the click does nothing in this branch.
                if (streamLineEngine.highlightedLatticeVertex != null)
                {
                    SelectionOperator selOpToUse = selOp;

                    if (UseInitialUnderCursorItemSelectStateForSelectionOperator)
                    {
                        // A lattice vertex with weight 1 counts as selected. So with this option
                        // on, clicking a fully selected vertex excludes it, and clicking any other
                        // vertex includes it.
                        if (streamLineEngine.highlightedLatticeVertex.weight == 1)
                        {
                            selOpToUse = SelectionOperator.exclude;
                        }
                        else
                        {
                            selOpToUse = SelectionOperator.include;
                        }
                    }

                    // The undo key is recorded before the merge. The merge goes through the
                    // component that owns the highlighted vertex.
                    undoRedoManager.CreateLatticeVertexSelectionKey("Lattice vertex selection");
                    ArrayList latticeVertsToMerge = new ArrayList();
                    latticeVertsToMerge.Add(streamLineEngine.highlightedLatticeVertex);
                    streamLineEngine.highlightedLatticeVertex.component.MergeLatticeVertexSelection(latticeVertsToMerge, selOpToUse);

                    // With replace, other selected lattice characters lose their item selection,
                    // and the clicked character keeps only what the merge left.
                    if (selOpToUse == SelectionOperator.replace)
                    {
                        foreach (CharacterHolder latticeChar in latticeCharacters)
                        {
                            if (latticeChar.Selected &&
                                latticeChar != streamLineEngine.highlightedLatticeVertex.component.characterHolder)
                            {
                                latticeChar.ClearItemSelection();
                            }
                        }
                    }

                    // Soft selection depends on which lattice vertices are selected, so it is
                    // rebuilt after every change. pointSelectionMade is not set here, so this
                    // branch returns false.
                    BuildSoftSelection();
                }
            }
            else
            {
                // Collects everything the click hits. The kind of element gathered depends on the
                // mode and the running operation, and the rest of the method works only from this
                // list.
                ArrayList itemsToMerge = new ArrayList();

                // Object-level collection is used for mouse-up object picks, for body mode, and
                // when no character is current.
                if (isFromMouseUpTreatAsInObjectMode ||
                    currentObjectMode == ObjectMode.body ||
                    characterCurrent == null)
                {
                    // With no current character, the object cycle index is reset, so the next pick
                    // starts from the first candidate again.
                    if (characterCurrent == null)
                    {
                        lastPointSelectObjectIndex = -1;
                    }

                    // While one of the vertex-path modify operations runs, an object-level click
                    // is rejected here, before anything is collected.
                    if (!(CurrentOperation == vertexPathModifyOpSimple ||
                          CurrentOperation == vertexPathModifyOp_Taper ||
                          CurrentOperation == vertexPathModifyOp_Twist))
                    {
                        CollectCharactersUnderPoint(pt.X, pt.Y, itemsToMerge, true, false);
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (characterCurrent != null)
                {
                    // These four operations pick components in steps. Their picks are handled by
                    // the two branches further down.
                    if (!(CurrentOperation == booleanOp ||
                          CurrentOperation == componentMergeOp ||
                          CurrentOperation == componentNormalMapOp ||
                          CurrentOperation == uvDeformOp))
                    {
                        // Element-level picking of the highlighted vertex, edge or polygon happens
                        // only outside body, skin, bone and component modes. It also needs either
                        // middle-button selection enabled or a vertex, edge or polygon mode.
                        if (currentObjectMode != ObjectMode.body &&
                            currentObjectMode != ObjectMode.skin &&
                            currentObjectMode != ObjectMode.bone &&
                            currentObjectMode != ObjectMode.component &&
                            (streamLineEngine.MMBSelectionEnabled ||
                             currentObjectMode == ObjectMode.vertex ||
                             currentObjectMode == ObjectMode.edge ||
                             currentObjectMode == ObjectMode.polygon))
                        {
                            // The select-through shortcut with the left or middle button collects
                            // every element along the cursor ray, not just the highlighted one.
                            if ((me.Button == MouseButtons.Middle || me.Button == MouseButtons.Left) &&
                                ((shortCutToolManager.shortCutSelectThroughOp_KeyMatched())))
                            {
                                // The mode follows the highlight, with precedence vertex, then
                                // edge, then polygon. For example, in polygon mode with a
                                // highlighted vertex, modelingMode becomes vertex, and the mode is
                                // switched near the end of the vertex case.
                                if (streamLineEngine.HighlightedVertex != null)
                                {
                                    modelingMode = ObjectMode.vertex;

                                    // If the pick would change the mode and the active tool
                                    // reports ActivatedToolCanCauseUnwantedMultiSelection, the
                                    // click is dropped. The same check guards the edge and polygon
                                    // picks.
                                    if (modelingMode != currentObjectMode && streamLineEngine.ActivatedToolCanCauseUnwantedMultiSelection)
                                    {
                                        return false;
                                    }
                                }
                                else if (streamLineEngine.HighlightedEdge != null)
                                {
                                    modelingMode = ObjectMode.edge;

                                    if (modelingMode != currentObjectMode && streamLineEngine.ActivatedToolCanCauseUnwantedMultiSelection)
                                    {
                                        return false;
                                    }
                                }
                                else if (streamLineEngine.HighlightedPoly != null)
                                {
                                    modelingMode = ObjectMode.polygon;

                                    if (modelingMode != currentObjectMode && streamLineEngine.ActivatedToolCanCauseUnwantedMultiSelection)
                                    {
                                        return false;
                                    }
                                }

                                // Each case replaces or extends itemsToMerge with all elements the
                                // ray hits, then makes sure the highlighted element is among them.
                                switch (modelingMode)
                                {
                                    case ObjectMode.vertex:
                                        // Only meshes whose screen bounding rectangle contains the
                                        // cursor are ray-tested, which keeps the vertex intercept
                                        // test to likely hits. If the current character is not a
                                        // mesh, the list keeps only what the highlight adds.
                                        if (characterCurrent != null && characterCurrent.isMeshObject)
                                        {
                                            ArrayList tempMeshChars = new ArrayList();

                                            foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
                                            {
                                                if (ch.BoundingRectContainsPoint(me.X, me.Y))
                                                {
                                                    tempMeshChars.Add(ch);
                                                }
                                            }

                                            itemsToMerge = Util.GetRayInterceptVertices((float)me.X, (float)me.Y, graphicWindow, tempMeshChars, null, null, true, false);
                                        }

                                        // The highlighted vertex is added if the ray test did not
                                        // return it. Contains prevents a duplicate entry.
                                        if (streamLineEngine.HighlightedVertex != null && !itemsToMerge.Contains(streamLineEngine.HighlightedVertex))
                                        {
                                            itemsToMerge.Add(streamLineEngine.HighlightedVertex);
                                        }
                                        break;
                                    case ObjectMode.edge:
                                        // Edges are appended straight into itemsToMerge by each
                                        // mesh whose bounding rectangle contains the cursor.
                                        if (characterCurrent != null && characterCurrent.isMeshObject)
                                        {
                                            foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
                                            {
                                                if (ch.BoundingRectContainsPoint(me.X, me.Y))
                                                {
                                                    ch.SelectEdgeAtPoint((float)me.X, (float)me.Y, null, true, true, itemsToMerge);
                                                }
                                            }
                                        }

                                        if (streamLineEngine.HighlightedEdge != null && !itemsToMerge.Contains(streamLineEngine.HighlightedEdge))
                                        {
                                            itemsToMerge.Add(streamLineEngine.HighlightedEdge);
                                        }
                                        break;
                                    case ObjectMode.polygon:
                                        // The polygon ray test is given every selected editable
                                        // mesh, with no bounding-rectangle filter and no check
                                        // that the current character is a mesh.
                                        ArrayList tempMeshChars_Material = new ArrayList();
                                        foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters) tempMeshChars_Material.Add(ch);
                                        itemsToMerge = Util.GetRayInterceptPolys((float)me.X, (float)me.Y, graphicWindow, tempMeshChars_Material, null, null, true, true);

                                        if (streamLineEngine.HighlightedPoly != null && !itemsToMerge.Contains(streamLineEngine.HighlightedPoly))
                                        {
                                            itemsToMerge.Add(streamLineEngine.HighlightedPoly);
                                        }

                                        break;
                                }
                            }
                            else
                            {
                                // Without select-through, only the highlighted element is picked,
                                // with the same vertex, edge, polygon precedence and the same
                                // mode-change guard.
                                if (streamLineEngine.HighlightedVertex != null)
                                {
                                    itemsToMerge.Add(streamLineEngine.HighlightedVertex);
                                    modelingMode = ObjectMode.vertex;

                                    if (modelingMode != currentObjectMode && streamLineEngine.ActivatedToolCanCauseUnwantedMultiSelection)
                                    {
                                        return false;
                                    }
                                }
                                else if (streamLineEngine.HighlightedEdge != null)
                                {
                                    itemsToMerge.Add(streamLineEngine.HighlightedEdge);
                                    modelingMode = ObjectMode.edge;

                                    if (modelingMode != currentObjectMode && streamLineEngine.ActivatedToolCanCauseUnwantedMultiSelection)
                                    {
                                        return false;
                                    }
                                }
                                else if (streamLineEngine.HighlightedPoly != null)
                                {
                                    itemsToMerge.Add(streamLineEngine.HighlightedPoly);
                                    modelingMode = ObjectMode.polygon;

                                    if (modelingMode != currentObjectMode && streamLineEngine.ActivatedToolCanCauseUnwantedMultiSelection)
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In component mode, if every component of the selected meshes is
                            // hidden or frozen, the component cycle index is reset to -1. A later
                            // component pick then starts from the first candidate.
                            if (currentObjectMode == ObjectMode.component && characterCurrent != null)
                            {
                                bool unlockedComponentExists = false;

                                foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
                                {
                                    foreach (Component comp in ch.components)
                                    {
                                        if (!comp.hidden && !comp.freezed)
                                        {
                                            unlockedComponentExists = true;
                                        }
                                    }
                                }

                                if (!unlockedComponentExists)
                                {
                                    lastPointSelectComponentIndex = -1;
                                }
                            }

                            // Each selected editable mesh appends whatever it has under the point,
                            // for the current mode: components, bones, skin items and so on.
                            foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
                            {
                                ch.SelectItemAtPoint(pt, itemsToMerge);
                            }

                            // Bone picking selects a single frame directly and bypasses the
                            // generic merge below.
                            if (currentObjectMode == ObjectMode.bone)
                            {
                                if (itemsToMerge.Count > 0)
                                {
                                    Vector3 worldLineStart = default, worldLineDirection = default;
                                    graphicWindow.cursorClerk.GetCursorPtAndDirInWorldSpace(out worldLineStart, out worldLineDirection);
                                    // The bones are sorted with a comparer built from the cursor
                                    // ray's world-space start. Here the first element is taken,
                                    // whereas most other paths take the last one after sorting.
                                    itemsToMerge.Sort(new FrameDerived.SortClass(worldLineStart));
                                    FrameDerived closestBone = (FrameDerived)itemsToMerge[0];

                                    // The frame is assigned unless the running operation blocks
                                    // point selection.
                                    if (currentOperation == null || !currentOperation.PointSelectBolcked)
                                    {
                                        SelectedFrame = closestBone;
                                    }

                                    // Emptying the list makes the rest of the method treat this as
                                    // a click on empty space. The previous-pick fields are reset,
                                    // and the selection is cleared when clearSelectionIfEmptSpace
                                    // is set. pointSelectionMade stays false.
                                    itemsToMerge.Clear();
                                }
                            }
                        }
                    }
                    else if ((CurrentOperation == booleanOp && !booleanOp.PickingB) ||
                        (CurrentOperation == componentMergeOp && !componentMergeOp.PickingB) ||
                        (CurrentOperation == componentNormalMapOp && !componentNormalMapOp.PickingB) ||
                        (CurrentOperation == uvDeformOp && !uvDeformOp.PickingB && !uvDeformOp.PickingC))
                    {
                                // During the first pick of a two-step component operation, only
                                // the current character is searched.
                                characterCurrent.SelectItemAtPoint(pt, itemsToMerge);
                    }
                    else
                    {
                        // During the second (or third) pick, candidates come from all mesh and
                        // spline characters, or from every model character when the boolean
                        // operation is picking B.
                        ArrayList itemsUnderPoint = meshSplineCharacters;
                        if (CurrentOperation == booleanOp && booleanOp.PickingB)
                        {
                            itemsUnderPoint = AllModelCharacters;
                        }

                        foreach (CharacterHolder ch in itemsUnderPoint)
                        {
                            ch.SelectItemAtPoint(pt, itemsToMerge);
                        }

                        // Removing ComponentA from the candidates keeps the second pick from
                        // landing on the component chosen first. ArrayList.Remove does nothing if
                        // it is absent. uvDeformOp's candidates are not filtered this way.
                        if (CurrentOperation == booleanOp)
                        {
                            itemsToMerge.Remove(booleanOp.ComponentA);
                        }

                        if (CurrentOperation == componentMergeOp)
                        {
                            itemsToMerge.Remove(componentMergeOp.ComponentA);
                        }

                        if (CurrentOperation == componentNormalMapOp)
                        {
                            itemsToMerge.Remove(componentNormalMapOp.ComponentA);
                        }
                    }
                }

                // With nothing hit, the previous point-picked polygon, edge and vertex are
                // forgotten, so the next click on an element cannot be taken as the second half of
                // a double click.
                if (itemsToMerge.Count == 0)
                {
                    prevPointSelectedQuadPoly = null;
                    prevPointSelectedEdge = null;
                    prevPointSelectedVertex = null;
                }

                #region Object Open Edit (Spline Mode or Lattice Mode)

                // This region detects a double click on a curve (non-mesh) object. Such a double
                // click makes it the current character and enters vertex mode. Every path that
                // does not qualify resets lastClickedCurveObj.
                if (currentObjectMode != ObjectMode.vertex)
                {
                    if (lastClickedCurveObj == null || !lastClickedCurveObj.isMeshObject)
                    {
                        // Because && binds tighter than ||, this reads as follows: body mode, or
                        // else edge or polygon mode together with (treatAsInObjectModeIn or a
                        // non-mesh current character) and no highlighted vertex, edge or polygon.
                        if (currentObjectMode == ObjectMode.body ||
                            (currentObjectMode == ObjectMode.edge ||
                             currentObjectMode == ObjectMode.polygon) &&
                            (treatAsInObjectModeIn || (characterCurrent != null && !characterCurrent.isMeshObject)) &&
                            streamLineEngine.HighlightedVertex == null &&
                            streamLineEngine.HighlightedEdge == null &&
                            streamLineEngine.HighlightedPoly == null)
                        {
                            // The interval since the last curve-object click is computed before
                            // any return, so every path below uses the same reading.
                            float currentTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                            float timespan = currentTime - lastClickedCurveObjTime;
                            ArrayList curveCharacters = new ArrayList();

                            // In body mode the list is the same ArrayList object as itemsToMerge.
                            // Sorting it below also reorders itemsToMerge.
                            if (currentObjectMode == ObjectMode.body)
                            {
                                curveCharacters = itemsToMerge;
                            }
                            else if (!(CurrentOperation == vertexPathModifyOpSimple ||
                                       CurrentOperation == vertexPathModifyOp_Taper ||
                                       CurrentOperation == vertexPathModifyOp_Twist))
                            {
                                // Outside body mode, characters under the point are collected
                                // separately. The vertex-path modify operations make the click
                                // return false instead.
                                CollectCharactersUnderPoint(pt.X, pt.Y, curveCharacters, true, false);
                            }
                            else
                            {
                                return false;
                            }

                            // Screen-ray intersection points are computed for mesh characters
                            // other than cameras and guide lines. The sort comparer uses these
                            // points.
                            foreach (CharacterHolder ch in curveCharacters)
                            {
                                if (ch.isMeshObject &&
                                    !ch.IsCameraObject &&
                                    !ch.isGuidLineObject)
                                {
                                    ch.FindShortestScrRayIntersectPoint(me.X, me.Y);
                                }
                            }

                            if (curveCharacters.Count > 1)
                            {
                                curveCharacters.Sort(new CharacterHolderSortByRayIntersectPointClass(graphicWindow));
                            }

                            CharacterHolder curveCharHolder = null;

                            // The last element after sorting is the pick. Only a non-mesh
                            // character can be opened this way, so a mesh in that slot cancels the
                            // check.
                            if (curveCharacters.Count > 0)
                            {
                                CharacterHolder ch = (CharacterHolder)curveCharacters[curveCharacters.Count - 1];
                                if (!ch.isMeshObject)
                                {
                                    curveCharHolder = ch;
                                }
                            }

                            if (curveCharHolder != null)
                            {
                                // A second click on the same curve object within
                                // DoubleClickSelectTime makes it current and switches to vertex
                                // mode. Returning false here skips all further selection. Clearing
                                // lastClickedCurveObj stops a third quick click from triggering
                                // again.
                                if (curveCharHolder == lastClickedCurveObj && timespan < DoubleClickSelectTime)
                                {
                                    graphicWindow.lmbDoubleClicked = true;

                                    if (CharacterCurrent != curveCharHolder)
                                    {
                                        CharacterCurrent = curveCharHolder;
                                    }

                                    SetObjectMode(ObjectMode.vertex);
                                    lastClickedCurveObj = null;
                                    return false;
                                }
                                else
                                {
                                    // The first click only remembers the object and its time, so a
                                    // second click can be matched against them.
                                    lastClickedCurveObj = curveCharHolder;
                                    lastClickedCurveObjTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                                }
                            }
                            else
                            {
                                lastClickedCurveObj = null;
                            }
                        }
                        else
                        {
                            lastClickedCurveObj = null;
                        }
                    }
                    else
                    {
                        lastClickedCurveObj = null;
                    }
                }
                else
                {
                    lastClickedCurveObj = null;
                }

                #endregion

                // When nothing was hit, a mouse-up object pick clears with ClearSelection(true).
                // Any other click clears only if the caller allows clearing on empty space.
                if (itemsToMerge.Count == 0)
                {
                    if (isFromMouseUpTreatAsInObjectMode)
                    {
                        ClearSelection(true);
                    }
                    else if (clearSelectionIfEmptSpace)
                    {
                        ClearSelection();
                    }
                }
                else
                {
                    // From here, at least one item was hit, so the method reports a selection.
                    pointSelectionMade = true;

                    // activeSelectMesh is set by the element cases that touch a mesh. After the
                    // switch it decides whether soft selection is rebuilt.
                    Component activeSelectMesh = null;

                    ArrayList singlePointSelected = new ArrayList();

                    // Object selection. The selection below takes its own undo key.
                    if (isFromMouseUpTreatAsInObjectMode ||
                        currentObjectMode == ObjectMode.body ||
                        characterCurrent == null)
                    {
                        // Object picks compute ray intersection points for real mesh objects,
                        // excluding cameras and guide lines, so the comparer can order overlapping
                        // objects.
                        foreach (CharacterHolder ch in itemsToMerge)
                        {
                            if (ch.isMeshObject &&
                                !ch.IsCameraObject &&
                                !ch.isGuidLineObject)
                            {
                                ch.FindShortestScrRayIntersectPoint(me.X, me.Y);
                            }
                        }

                        if (itemsToMerge.Count > 1)
                        {
                            itemsToMerge.Sort(new CharacterHolderSortByRayIntersectPointClass(graphicWindow));
                        }

                        // Time since the last object pick. It takes part in the double-click test
                        // together with object identity and mouse button.
                        float timeSincePrevMouseClickSelect = DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - prevPointSelectedObjectSelectedTime;

                        // A double click needs the same topmost object as the previous pick,
                        // within DoubleClickSelectTime, and made with the same mouse button.
                        if (itemsToMerge[itemsToMerge.Count - 1] == prevPointSelectedObject &&
                            timeSincePrevMouseClickSelect < DoubleClickSelectTime &&
                            me.Button == prevPointSelectedObjectMouseBtn)
                        {
                            mainForm.renderPauseTime = 0;
                            graphicWindow.lmbDoubleClicked = true;

                            SelectionOperator selOpToUse = selOp;

                            // The cycle button is the left button unless
                            // SwitchObjectCycleSelectionFromMMBToLMB is set, in which case it is
                            // the middle button. The same expression is used for single clicks
                            // below.
                            if (me.Button == MouseButtons.Left && !SwitchObjectCycleSelectionFromMMBToLMB ||
                                me.Button == MouseButtons.Middle && SwitchObjectCycleSelectionFromMMBToLMB)
                            {
                                // For the cycle button, the mapping is the reverse of the
                                // single-click rule. An unselected object gets exclude and a
                                // selected one gets include. The first click has already changed
                                // the object's state.
                                if (UseInitialUnderCursorItemSelectStateForSelectionOperator)
                                {
                                    if (!((CharacterHolder)itemsToMerge[itemsToMerge.Count - 1]).Selected)
                                    {
                                        selOpToUse = SelectionOperator.exclude;
                                    }
                                    else
                                    {
                                        selOpToUse = SelectionOperator.include;
                                    }
                                }
                            }

                            // Forgetting the object makes a third quick click start a new single
                            // click rather than count as another double click.
                            prevPointSelectedObject = null;

                            CharacterHolder ch = (CharacterHolder)itemsToMerge[itemsToMerge.Count - 1];
                            // Frozen objects are never selected within their hierarchy. The double
                            // click is still consumed and reported as a selection.
                            if (!ch.freezed)
                            {
                                SelectWithinHierarchy(ch, selOpToUse);
                            }
                        }
                        else
                        {
                            SelectionOperator selOpToUse = selOp;

                            // Whether a transparent object without wireframe is among the hits. If
                            // one is, the cycle button keeps cycling instead of restarting.
                            bool transparentObjecyAndNoWireFrameObject = HasTransparentAndNoWireFrameObject(this, itemsToMerge);
                            bool isFirstStepInCyclicSelection = false;

                            if (me.Button == MouseButtons.Left && !SwitchObjectCycleSelectionFromMMBToLMB ||
                                me.Button == MouseButtons.Middle && SwitchObjectCycleSelectionFromMMBToLMB)
                            {
                                // A cycle-button click with no transparent, non-wireframe object
                                // restarts the cycle at the topmost candidate and marks it as the
                                // first step. The walk below then applies.
                                if (!transparentObjecyAndNoWireFrameObject)
                                {
                                    lastPointSelectObjectIndex = -1;
                                    isFirstStepInCyclicSelection = true;

                                    if (UseInitialUnderCursorItemSelectStateForSelectionOperator)
                                    {
                                        // isLMBRMBObjectSelect turns the first step into a
                                        // replace. Otherwise a selected topmost object is excluded
                                        // and an unselected one is included.
                                        if (isLMBRMBObjectSelect)
                                        {
                                            selOpToUse = SelectionOperator.replace;
                                        }
                                        else if (((CharacterHolder)itemsToMerge[itemsToMerge.Count - 1]).Selected)
                                        {
                                            selOpToUse = SelectionOperator.exclude;
                                        }
                                        else
                                        {
                                            selOpToUse = SelectionOperator.include;
                                        }
                                    }
                                }
                            }

                            // Cyclic picking walks back from the last sorted candidate on each
                            // click and wraps around. For example, with three hits and the index
                            // at -1: the first click picks item 2, the next item 1, then item 0,
                            // then item 2 again.
                            int selectableObjectIdexToSelect = lastPointSelectObjectIndex + 1;
                            if (selectableObjectIdexToSelect > itemsToMerge.Count - 1)
                            {
                                selectableObjectIdexToSelect = 0;
                            }

                            lastPointSelectObjectIndex = selectableObjectIdexToSelect;

                            // With a single candidate, the index is kept at -1, so cycling never
                            // builds up state.
                            if (itemsToMerge.Count == 1)
                            {
                                lastPointSelectObjectIndex = -1;
                            }

                            CharacterHolder tempCharHolder = (CharacterHolder)itemsToMerge[itemsToMerge.Count - 1 - selectableObjectIdexToSelect];

                            // On the first step, the walk goes from the last candidate towards the
                            // first. It skips image planes and takes each other object in turn. It
                            // stops at the first object that CanSelectThroughAsObject does not let
                            // the click pass through. If every hit is an image plane, the cycled
                            // pick stays.
                            if (isFirstStepInCyclicSelection)
                            {
                                for (int i = itemsToMerge.Count - 1; i > -1; i--)
                                {
                                    CharacterHolder pickedCharacter = (CharacterHolder)itemsToMerge[i];
                                    if (pickedCharacter.character == null || !pickedCharacter.character.isImagePlane)
                                    {
                                        tempCharHolder = pickedCharacter;

                                        if (!CanSelectThroughAsObject(this, pickedCharacter)) break;
                                    }
                                }
                            }

                            // Frozen objects are never merged. The pick is still recorded below,
                            // so cycling and double-click detection keep working across them.
                            if (!tempCharHolder.freezed)
                            {
                                singlePointSelected.Add(tempCharHolder);
                                MergeCharacterSelection(singlePointSelected, selOpToUse);
                            }

                            // Records the pick's hash, the object, the mouse button and the time.
                            // The double-click test and the cycle above use them on the next
                            // click.
                            lastPtSelectedObject = new ReferenceInt(tempCharHolder.GetHashCode());
                            prevPointSelectedObject = tempCharHolder;
                            prevPointSelectedObjectMouseBtn = me.Button;
                            prevPointSelectedObjectSelectedTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                            mainForm.renderPauseTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                        }
                    }
                    else
                    {
                        // Element-level picks use modelingMode, which select-through may have
                        // changed, rather than currentObjectMode.
                        switch (modelingMode)
                        {
                            // Skin mode shares the vertex path. On a non-mesh character, the hits
                            // are treated as curve points instead.
                            case ObjectMode.skin:
                            case ObjectMode.vertex:
                                if (characterCurrent.isMeshObject)
                                {
                                    undoRedoManager.CreateVertexSelectionKey();

                                    // The sort uses VertexSortClass for the graphic window. The
                                    // last element after sorting is the picked vertex.
                                    if (itemsToMerge.Count > 1)
                                    {
                                        itemsToMerge.Sort(new VertexSortClass(graphicWindow));
                                    }

                                    Vertex vertex = (Vertex)itemsToMerge[itemsToMerge.Count - 1];

                                    // A vertex on a subdivided component is replaced by its
                                    // top-level parent vertex, so selection always lands on the
                                    // base mesh.
                                    if (vertex.component.subdivisionParentComponent != null)
                                    {
                                        vertex = Vertex.GetTopSubParentVertex(vertex);
                                    }

                                    singlePointSelected.Add(vertex);

                                    // This reads as (middle button and select-through key) or
                                    // ray-cast selection enabled. In that case every vertex the
                                    // ray hit is selected, not just the pick.
                                    if (me.Button == MouseButtons.Middle && shortCutToolManager.shortCutSelectThroughOp_KeyMatched() || shortCutToolManager.rayCastSelectionEnabled())
                                    {
                                        singlePointSelected = itemsToMerge;
                                    }

                                    activeSelectMesh = vertex.component;

                                    // Vertices are grouped by component, because
                                    // MergeVertexSelection works per component. A Hashtable lookup
                                    // returns null for a key it does not yet hold, which starts a
                                    // new list.
                                    Hashtable componentSelectTable = new Hashtable();

                                    foreach (Vertex v in singlePointSelected)
                                    {
                                        if (componentSelectTable[v.component] == null)
                                        {
                                            componentSelectTable[v.component] = new ArrayList();
                                        }

                                        ((ArrayList)componentSelectTable[v.component]).Add(v);
                                    }

                                    SelectionOperator selOpToUse = selOp;

                                    // The previous-click time comes from the graphic window's
                                    // shared mouse-event time when one is set. Otherwise it comes
                                    // from this method's own record of the last vertex pick.
                                    float prevTime;
                                    if (AnimationDesignGraphicWindow.refMouseEventTime != null)
                                    {
                                        prevTime = AnimationDesignGraphicWindow.refMouseEventTime.f;
                                    }
                                    else
                                    {
                                        prevTime = prevPointSelectedVertexSelectedTime;
                                    }

                                    float timeSincePrevMouseClickSelect = DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - prevTime;
                                    // A double click on a vertex needs the same vertex, within
                                    // DoubleClickSelectTime, and made with the same button.
                                    if (vertex == prevPointSelectedVertex && timeSincePrevMouseClickSelect < DoubleClickSelectTime && me.Button == prevPointSelectedVertexMouseBtn)
                                    {
                                        mainForm.renderPauseTime = 0;
                                        graphicWindow.lmbDoubleClicked = true;

                                        bool similarNormalConstraintEnabled = false;
                                        Vector3 averageVecAtDbClickedVert_NormalConstraint = Vertex.GetAverageNormal(vertex, false);

                                        // With this option on, double clicks use
                                        // DoubleClickSelectionOperator. Toggle is then turned into
                                        // include, so a loop or island is added as a whole instead
                                        // of flipped vertex by vertex.
                                        if (UseInitialUnderCursorItemSelectStateForSelectionOperator)
                                        {
                                            selOpToUse = DoubleClickSelectionOperator;
                                        }

                                        if (selOpToUse == SelectionOperator.toggle)
                                        {
                                            selOpToUse = SelectionOperator.include;
                                        }

                                        bool meshSelected = false;
                                        bool islandSelected = false;

                                        if (me.Button == MouseButtons.Left || me.Button == MouseButtons.Middle)
                                        {
                                            // If an earlier vertex is on record, a left double
                                            // click first tries to select the loop of vertices
                                            // between it and this vertex. The last argument says
                                            // whether that earlier click used the middle button. A
                                            // loop counts only if it has more than one vertex.
                                            if (prevPointSelectedVertex2 != null &&
                                                me.Button == MouseButtons.Left)
                                            {
                                                ArrayList loopedVertexs = CollectLoopVertices(prevPointSelectedVertex2, vertex, prevPointSelectedVertexMouseBtn2 == MouseButtons.Middle);

                                                if (loopedVertexs != null && loopedVertexs.Count > 1)
                                                {
                                                    meshSelected = true;
                                                    singlePointSelected = loopedVertexs;
                                                    ((Vertex)loopedVertexs[0]).component.MergeVertexSelection(loopedVertexs, selOpToUse);
                                                }
                                            }

                                            // Otherwise, a non-isolated vertex on an open boundary
                                            // selects that boundary. Only edges that have no
                                            // polygon on one side and are not hidden are kept.
                                            if (!meshSelected && !vertex.isIsolated)
                                            {
                                                ArrayList vertEdgeArray = Vertex.GetAllEdges(vertex);
                                                if (vertEdgeArray != null && vertEdgeArray.Count > 0)
                                                {
                                                    ArrayList validEdges = new ArrayList();

                                                    foreach (Edge ed in vertEdgeArray)
                                                    {
                                                        if (Edge.GetPolyA(ed) == null || Edge.GetPolyB(ed) == null)
                                                        {
                                                            if (!Edge.IsHidden(ed))
                                                            {
                                                                validEdges.Add(ed);
                                                            }
                                                        }
                                                    }

                                                    vertEdgeArray = validEdges;

                                                    if (vertEdgeArray.Count > 0)
                                                    {
                                                        Edge edge = (Edge)vertEdgeArray[0];
                                                        ArrayList openLoop, openLoopArray;
                                                        // The open loop is grown from the first boundary
                                                        // edge of the vertex.
                                                        CollectOpenLoopEdges(edge, edge, true, false, true, out openLoopArray);

                                                        if (openLoopArray != null && openLoopArray.Count > 0)
                                                        {
                                                            bool allEdgesInLoop = true;

                                                            foreach (Edge ed in vertEdgeArray)
                                                            {
                                                                if (!openLoopArray.Contains(ed))
                                                                {
                                                                    allEdgesInLoop = false;
                                                                    break;
                                                                }
                                                            }

                                                            // If the grown loop misses some boundary edge of the
                                                            // vertex, or has fewer than three edges, every
                                                            // component border that contains one of those edges
                                                            // is used instead, without duplicates. The border
                                                            // data built for this is cleared again afterwards.
                                                            if (!allEdgesInLoop || openLoopArray.Count < 3)
                                                            {
                                                                openLoopArray = new ArrayList();

                                                                Component component = edge.component;
                                                                component.BuildBorders();

                                                                foreach (Border border in component.borders)
                                                                {
                                                                    foreach (Edge ed in vertEdgeArray)
                                                                    {
                                                                        if (border.edges.Contains(ed))
                                                                        {
                                                                            foreach (Edge borderEdge in border.edges)
                                                                            {
                                                                                if (!openLoopArray.Contains(borderEdge))
                                                                                {
                                                                                    openLoopArray.Add(borderEdge);
                                                                                }
                                                                            }

                                                                            break;
                                                                        }
                                                                    }
                                                                }

                                                                component.ClearBorderInfo();
                                                            }

                                                            openLoop = new ArrayList();

                                                            // With an earlier vertex on record and a closed
                                                            // boundary through both vertices, only the shorter
                                                            // arc between them is selected.
                                                            if (prevPointSelectedVertex2 != null)
                                                            {
                                                                ArrayList orderedVertexes;
                                                                bool isClosedLoop;
                                                                Edge.RetrieveOrderdVerticesFromEdgeLoop(openLoopArray, out orderedVertexes, out isClosedLoop);

                                                                if (isClosedLoop &&
                                                                    orderedVertexes.Contains(prevPointSelectedVertex2) &&
                                                                    orderedVertexes.Contains(vertex))
                                                                {
                                                                    int shortestIdx = -1;

                                                                    for (int i = 0; i < orderedVertexes.Count; i++)
                                                                    {
                                                                        if (orderedVertexes[i] == prevPointSelectedVertex2)
                                                                        {
                                                                            shortestIdx = i;
                                                                            break;
                                                                        }
                                                                    }

                                                                    if (shortestIdx != -1)
                                                                    {
                                                                        ArrayList left = new ArrayList();
                                                                        ArrayList right = new ArrayList();
                                                                        bool reachFirstVert = false;

                                                                        // The ordered ring is rotated to start at the
                                                                        // earlier vertex. "left" runs from the earlier
                                                                        // vertex up to the clicked one. "right" runs from
                                                                        // the clicked vertex round to the earlier one. For
                                                                        // example, with ring a–h, earlier vertex c and
                                                                        // clicked vertex f: left = c,d,e,f (4 items) and
                                                                        // right = f,g,h,a,b,c (6 items), so left is chosen.
                                                                        // On a tie, right is chosen.
                                                                        for (int i = 0; i < orderedVertexes.Count; i++)
                                                                        {
                                                                            Vertex rotVert = (Vertex)orderedVertexes[(i + shortestIdx) % orderedVertexes.Count];
                                                                            if (!reachFirstVert)
                                                                            {
                                                                                left.Add(rotVert);

                                                                                if (rotVert == vertex)
                                                                                {
                                                                                    reachFirstVert = true;
                                                                                    right.Add(rotVert);
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                right.Add(rotVert);
                                                                            }
                                                                        }

                                                                        right.Add(orderedVertexes[shortestIdx]);

                                                                        if (left.Count < right.Count)
                                                                        {
                                                                            openLoop = left;
                                                                        }
                                                                        else
                                                                        {
                                                                            openLoop = right;
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            // Without a usable arc, every visible vertex of the
                                                            // boundary edges is selected once.
                                                            if (openLoop.Count == 0)
                                                            {
                                                                foreach (Edge ed in openLoopArray)
                                                                {
                                                                    LanlaNor.BaseVertex vt1 = Edge.GetVertA(ed);
                                                                    LanlaNor.BaseVertex vt2 = Edge.GetVertB(ed);

                                                                    if (!openLoop.Contains(vt1) && !Vertex.IsHidden(vt1))
                                                                    {
                                                                        openLoop.Add(vt1);
                                                                    }

                                                                    if (!openLoop.Contains(vt2) && !Vertex.IsHidden(vt2))
                                                                    {
                                                                        openLoop.Add(vt2);
                                                                    }
                                                                }
                                                            }

                                                            // The boundary or arc vertices are merged into the
                                                            // component of the first vertex in the list.
                                                            if (openLoop != null && openLoop.Count > 0)
                                                            {
                                                                meshSelected = true;
                                                                singlePointSelected = openLoop;
                                                                ((Vertex)singlePointSelected[0]).component.MergeVertexSelection(singlePointSelected, selOpToUse);
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // When no loop or boundary was applied, the double
                                            // click selects the island connected to the selection
                                            // through VertexIslandSelect.
                                            if (!meshSelected && !similarNormalConstraintEnabled)
                                            {
                                                islandSelected = true;
                                                VertexIslandSelect(false);
                                            }
                                        }

                                        if (!meshSelected && !islandSelected)
                                        {
                                            if (me.Button == MouseButtons.Left || me.Button == MouseButtons.Middle)
                                            {
                                                foreach (Vertex v in activeSelectMesh.ar_Vertexs)
                                                {
                                                    v.generalFlag = true;
                                                }

                                                ArrayList owned = new ArrayList();
                                                ArrayList seed = new ArrayList();
                                                seed.Add(vertex);
                                                owned.Add(vertex);
                                                vertex.generalFlag = false;

                                                while (seed.Count > 0)
                                                {
                                                    ArrayList candidates = new ArrayList();

                                                    foreach (Vertex vertOneRing in seed)
                                                    {
                                                        foreach (Edge ed in Vertex.GetEdgeArray(vertOneRing))
                                                        {
                                                            Vertex v = Edge.GetVertA(ed) == vertOneRing ? (Vertex)Edge.GetVertB(ed) : (Vertex)Edge.GetVertA(ed);

                                                            if (v.generalFlag && !v.selfHidden && !v.polyHidden)
                                                            {
                                                                v.generalFlag = false;
                                                                bool add2Owned = true;
                                                                if (similarNormalConstraintEnabled)
                                                                {
                                                                    add2Owned = false;
                                                                    Vector3 averageVecAtTestVert = Vertex.GetAverageNormal(v, false);
                                                                    if (My3DUtil.GetAngleBetweenTwoVectors(averageVecAtDbClickedVert_NormalConstraint, averageVecAtTestVert) <= Geometry.DegreeToRadian(SelectSimilarThresholdNormal))
                                                                    {
                                                                        add2Owned = true;
                                                                    }
                                                                }

                                                                if (add2Owned)
                                                                {
                                                                    candidates.Add(v);
                                                                    owned.Add(v);
                                                                }
                                                            }
                                                        }
                                                    }

                                                    seed = candidates;
                                                }

                                                singlePointSelected = owned;

                                                activeSelectMesh.MergeVertexSelection(owned, selOpToUse);
                                            }
                                        }

                                        // The internal record holds the double-clicked vertex.
                                        // Clearing prevPointSelectedVertex2 keeps the next double
                                        // click from being read as the second end of a range.
                                        prevPointSelectedVertexInternal = vertex;
                                        prevPointSelectedVertex2 = null;
                                    }
                                    else
                                    {
                                        // A single click with this option on flips the first
                                        // picked vertex: weight 1 (selected) gives exclude and any
                                        // other weight gives include.
                                        if (UseInitialUnderCursorItemSelectStateForSelectionOperator)
                                        {
                                            if (singlePointSelected.Count > 0)
                                            {
                                                if (((Vertex)singlePointSelected[0]).weight == 1)
                                                {
                                                    selOpToUse = SelectionOperator.exclude;
                                                }
                                                else
                                                {
                                                    selOpToUse = SelectionOperator.include;
                                                }
                                            }
                                        }

                                        // Each component merges only its own vertices, using the
                                        // one shared operator.
                                        foreach (Component singleSelectMesh in componentSelectTable.Keys)
                                        {
                                            singleSelectMesh.MergeVertexSelection((ArrayList)componentSelectTable[singleSelectMesh], selOpToUse);
                                        }

                                        mainForm.renderPauseTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                                    }

                                    // Replace clears every other enabled component of the selected
                                    // meshes. A component is kept if it, or its base mesh
                                    // component, is among the merged components, so subdivided
                                    // copies of the picked mesh keep their selection.
                                    if (selOpToUse == SelectionOperator.replace)
                                    {
                                        foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
                                        {
                                            foreach (Component comp in ch.components)
                                            {
                                                if (!comp.Disabled && !componentSelectTable.Contains(comp) && !componentSelectTable.Contains(comp.baseMeshComponent))
                                                {
                                                    comp.ClearItemSelection();
                                                }
                                            }
                                        }
                                    }

                                    // If the first vertex is now fully selected, it becomes
                                    // lastSelectedVertex and the previous one moves to
                                    // lastSelectedVertex2, giving a two-deep history.
                                    if (((Vertex)singlePointSelected[0]).weight == 1)
                                    {
                                        lastSelectedVertex2 = lastSelectedVertex;
                                        lastSelectedVertex = (Vertex)singlePointSelected[0];
                                    }

                                    // Records the vertex, mouse button and time that the next
                                    // click's double-click test compares against.
                                    prevPointSelectedVertex = vertex;
                                    prevPointSelectedVertexMouseBtn = me.Button;
                                    prevPointSelectedVertexSelectedTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);

                                    // If select-through picked a different element type and
                                    // something was selected, the mode changes to match. Selection
                                    // conversion is switched off around SetObjectMode, so the new
                                    // selection is not converted. The last undo record is then
                                    // updated with the new mode.
                                    if (modelingMode != currentObjectMode && (modelingMode == ObjectMode.vertex ||
                                                        modelingMode == ObjectMode.edge ||
                                                        modelingMode == ObjectMode.polygon) && singlePointSelected.Count > 0)
                                    {
                                        ConvertSelectionOnObjectModeChangedDisabled = true;
                                        SetObjectMode(modelingMode);
                                        ConvertSelectionOnObjectModeChangedDisabled = false;

                                        undoRedoManager.ModifyObjectModeInfoInLastRecord(modelingMode);
                                    }
                                }
                                else
                                {
                                    characterCurrent.MergeCurvePointsSelection(itemsToMerge, selOp);
                                }

                                break;
                            case ObjectMode.edge:
                                if (characterCurrent.isMeshObject)
                                {
                                    // Edge picks record a temporary undo key, flagged to keep the
                                    // point-selected edge. The key is confirmed only once edges
                                    // are actually merged.
                                    UndoRedoManager.UndoRedoFlags flags = new UndoRedoManager.UndoRedoFlags();
                                    flags.maintainPointSelectedEdge = true;

                                    undoRedoManager.CreateTemperaryEdgeSelectionKey(flags);

                                    SelectionOperator selOpToUse = selOp;

                                    if (UseInitialUnderCursorItemSelectStateForSelectionOperator)
                                    {
                                        selOpToUse = pointSelectionOperator;
                                    }

                                    // The sort uses EdgeSortByRayIntersectClass, and the last
                                    // element after sorting is the pick. On a subdivided
                                    // component, the edge is mapped through the top-parent index
                                    // table to the matching edge of the base mesh.
                                    if (itemsToMerge.Count > 1)
                                    {
                                        itemsToMerge.Sort(new EdgeSortByRayIntersectClass(graphicWindow));
                                    }

                                    Edge edge = (Edge)itemsToMerge[itemsToMerge.Count - 1];
                                    if (edge.component.subdivisionParentComponent != null)
                                    {
                                        int parentCompEdgIdx = edge.component.edgeSubdivisionInfosTopParentEdgeIndex[edge.edgeIndexInArray];
                                        edge = (Edge)edge.component.baseMeshComponent.ar_Edges[parentCompEdgIdx];
                                    }

                                    singlePointSelected.Add(edge);

                                    ArrayList openEdgeLoopToSelect = null;

                                    // Like the vertex path, the previous-click time comes from the
                                    // shared mouse-event time when set, and otherwise from the
                                    // last edge pick.
                                    float prevTime;
                                    if (AnimationDesignGraphicWindow.refMouseEventTime != null)
                                    {
                                        prevTime = AnimationDesignGraphicWindow.refMouseEventTime.f;
                                    }
                                    else
                                    {
                                        prevTime = prevPointSelectedEdgeSelectedTime;
                                    }

                                    float timeSincePrevMouseClickSelect = DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - prevTime;

                                    // A double click on an edge needs the same edge, within
                                    // DoubleClickSelectTime, and made with the same button. Toggle
                                    // is turned into include so the whole loop is added.
                                    if (edge == prevPointSelectedEdge && timeSincePrevMouseClickSelect < DoubleClickSelectTime && me.Button == prevPointSelectedEdgeMouseBtn)
                                    {
                                        mainForm.renderPauseTime = 0;
                                        graphicWindow.lmbDoubleClicked = true;

                                        if (UseInitialUnderCursorItemSelectStateForSelectionOperator)
                                        {
                                            selOpToUse = DoubleClickSelectionOperator;
                                        }

                                        if (selOpToUse == SelectionOperator.toggle)
                                        {
                                            selOpToUse = SelectionOperator.include;
                                        }

                                        if (me.Button == MouseButtons.Left)
                                        {
                                            // A left double click on a boundary edge (no polygon
                                            // on one side) selects either the visible edges of its
                                            // whole border (hole selection, when
                                            // DoubleLMBClickEdgeForHoleSelection is set) or an
                                            // open loop. An interior edge selects an edge loop.
                                            if (Edge.GetPolyA(edge) == null || Edge.GetPolyB(edge) == null)
                                            {
                                                if (DoubleLMBClickEdgeForHoleSelection)
                                                {
                                                    Component component = edge.component;
                                                    component.BuildBorders();
                                                    foreach (Border border in component.borders)
                                                    {
                                                        if (border.edges.Contains(edge))
                                                        {
                                                            openEdgeLoopToSelect = new ArrayList();
                                                            foreach (Edge ed in border.edges)
                                                            {
                                                                if (!Edge.IsHidden(ed))
                                                                {
                                                                    openEdgeLoopToSelect.Add(ed);
                                                                }
                                                            }

                                                            break;
                                                        }
                                                    }

                                                    component.ClearBorderInfo();
                                                }
                                                else
                                                {
                                                    CollectOpenLoopEdges(edge, prevPointSelectedEdge, true, false, true, out openEdgeLoopToSelect);
                                                }
                                            }
                                            else
                                            {
                                                CollectLoopEdges(edge, prevPointSelectedEdge, true, false, true, true, false, false, out openEdgeLoopToSelect);
                                            }

                                            // If an earlier, different edge on record lies on the
                                            // loop, the selection narrows. After a left click it
                                            // becomes the range between the two edges; after any
                                            // other button it becomes a gap selection along the
                                            // loop. A boundary range replaces the loop only if it
                                            // holds more than one edge.
                                            if (openEdgeLoopToSelect != null && prevPointSelectedEdge2 != null && prevPointSelectedEdge2 != prevPointSelectedEdge && openEdgeLoopToSelect.Contains(prevPointSelectedEdge2))
                                            {
                                                if (prevPointSelectedEdgeMouseBtn2 == MouseButtons.Left)
                                                {
                                                    if (Edge.GetPolyA(edge) == null || Edge.GetPolyB(edge) == null)
                                                    {
                                                        ArrayList rangeBoundaryEdges;
                                                        CollectOpenLoopEdges(edge, prevPointSelectedEdge2, false, true, true, out rangeBoundaryEdges);
                                                        if (rangeBoundaryEdges.Count > 1)
                                                        {
                                                            openEdgeLoopToSelect = rangeBoundaryEdges;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        CollectLoopEdges(edge, prevPointSelectedEdge2, false, true, true, true, false, false, out openEdgeLoopToSelect);
                                                    }
                                                }
                                                else
                                                {
                                                    openEdgeLoopToSelect = My3DUtil.GetGapSelection(edge, prevPointSelectedEdge2, openEdgeLoopToSelect);
                                                }
                                            }
                                        }
                                        else if (me.Button == MouseButtons.Middle)
                                        {
                                            // A middle double click grows an edge ring from the
                                            // clicked edge. An earlier edge on that ring narrows
                                            // it to a range after a left click, or to a gap after
                                            // any other button.
                                            openEdgeLoopToSelect = new ArrayList();
                                            bool edgeIsFromTopSubDiv = false;
                                            bool edgeIsFromTopSubMeshComponent = false;
                                            GrowEdgeRingSelection(edge, null, ref edgeIsFromTopSubDiv, ref edgeIsFromTopSubMeshComponent, openEdgeLoopToSelect, false, false);

                                            if (openEdgeLoopToSelect != null && prevPointSelectedEdge2 != null && prevPointSelectedEdge2 != prevPointSelectedEdge && openEdgeLoopToSelect.Contains(prevPointSelectedEdge2))
                                            {
                                                if (prevPointSelectedEdgeMouseBtn2 == MouseButtons.Left)
                                                {
                                                    CollectLoopEdges(edge, prevPointSelectedEdge2, false, true, true, false, true, false, out openEdgeLoopToSelect);
                                                }
                                                else
                                                {
                                                    openEdgeLoopToSelect = My3DUtil.GetGapSelection(edge, prevPointSelectedEdge2, openEdgeLoopToSelect);
                                                }
                                            }
                                        }

                                        // The loop or ring edges are added after the clicked edge,
                                        // without duplicates.
                                        if (openEdgeLoopToSelect != null)
                                        {
                                            foreach (Edge ed in openEdgeLoopToSelect)
                                            {
                                                if (!singlePointSelected.Contains(ed))
                                                {
                                                    singlePointSelected.Add(ed);
                                                }
                                            }
                                        }

                                        // Clearing prevPointSelectedEdge2 ends the range chain, so
                                        // the next double click starts fresh.
                                        prevPointSelectedEdgeInternal = edge;
                                        prevPointSelectedEdge2 = null;
                                    }
                                    else
                                    {
                                        ArrayList additionalEdges = new ArrayList();

                                        // This reads as (unselected edge, middle click, left
                                        // button held) or (left click, middle button held). Either
                                        // combination expands a loop from the clicked edge.
                                        if (!edge.selected && me.Button == MouseButtons.Middle && graphicWindow.selectedPresentTarget.cursorClerk.mouseLeftBtnDown ||
                                            me.Button == MouseButtons.Left && graphicWindow.selectedPresentTarget.cursorClerk.mouseMiddleBtnDown)
                                        {
                                            CollectExpandLoopEdges(edge, me.Button == MouseButtons.Middle, additionalEdges);
                                        }

                                        // After an expansion, single mouse selection is turned
                                        // off, which makes later calls stop at the guard near the
                                        // top. The previous edge is dropped so no double click can
                                        // follow, and the expanded edges become the selection.
                                        if (additionalEdges.Count > 0)
                                        {
                                            singleMouseSelectionDisabled = true;
                                            prevPointSelectedEdge = null;
                                            singlePointSelected = additionalEdges;
                                        }
                                        else
                                        {
                                            // Without an expansion, the edge, mouse button and
                                            // time are recorded for the next double-click test.
                                            prevPointSelectedEdge = edge;
                                            prevPointSelectedEdgeMouseBtn = me.Button;
                                            prevPointSelectedEdgeSelectedTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                                        }

                                        mainForm.renderPauseTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                                    }

                                    // The active mesh is the component of the hovered edge's first
                                    // vertex. That edge is taken as it is, before any mapping to
                                    // the subdivision parent.
                                    Edge edgeMouseOver = (Edge)itemsToMerge[itemsToMerge.Count - 1];
                                    activeSelectMesh = (Component)((Vertex)Edge.GetVertA(edgeMouseOver)).component;

                                    if (me.Button == MouseButtons.Middle && shortCutToolManager.shortCutSelectThroughOp_KeyMatched() || shortCutToolManager.rayCastSelectionEnabled())
                                    {
                                        singlePointSelected = itemsToMerge;
                                    }

                                    // Edges are grouped and merged per component, as in the vertex
                                    // path. The temporary undo key is then confirmed, because a
                                    // change was made.
                                    if (singlePointSelected.Count > 0)
                                    {
                                        Hashtable componentSelectTable = new Hashtable();

                                        foreach (Edge e in singlePointSelected)
                                        {
                                            if (componentSelectTable[e.component] == null)
                                            {
                                                componentSelectTable[e.component] = new ArrayList();
                                            }

                                            ((ArrayList)componentSelectTable[e.component]).Add(e);
                                        }

                                        foreach (Component singleSelectMesh in componentSelectTable.Keys)
                                        {
                                            singleSelectMesh.MergeEdgeSelection((ArrayList)componentSelectTable[singleSelectMesh], selOpToUse);
                                        }

                                        undoRedoManager.ConfirmTemperaryKey();

                                        // Replace clears every other enabled component that is
                                        // neither merged into nor the base mesh of a merged
                                        // component.
                                        if (selOpToUse == SelectionOperator.replace)
                                        {
                                            foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
                                            {
                                                foreach (Component comp in ch.components)
                                                {
                                                    if (!comp.Disabled && !componentSelectTable.Contains(comp) && !componentSelectTable.Contains(comp.baseMeshComponent))
                                                    {
                                                        comp.ClearItemSelection();
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Same mode switch as in the vertex path, when select-through
                                    // picked edges from another mode.
                                    if (modelingMode != currentObjectMode && (modelingMode == ObjectMode.vertex ||
                                        modelingMode == ObjectMode.edge ||
                                        modelingMode == ObjectMode.polygon) && singlePointSelected.Count > 0)
                                    {
                                        ConvertSelectionOnObjectModeChangedDisabled = true;
                                        SetObjectMode(modelingMode);
                                        ConvertSelectionOnObjectModeChangedDisabled = false;

                                        undoRedoManager.ModifyObjectModeInfoInLastRecord(modelingMode);
                                    }
                                }

                                break;
                            case ObjectMode.border:
                                // A border click uses the border stored in the aid info of the
                                // picked edge. If that edge has no border, an empty list is
                                // merged.
                                if (characterCurrent.isMeshObject)
                                {
                                    undoRedoManager.CreateEdgeSelectionKey();

                                    if (itemsToMerge.Count > 1)
                                    {
                                        itemsToMerge.Sort(new EdgeSortByRayIntersectClass(graphicWindow));
                                    }

                                    Edge edge = (Edge)itemsToMerge[itemsToMerge.Count - 1];

                                    if (edge.component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].border != null)
                                    {
                                        // The last two flags come from the keyboard state:
                                        // Ctrl+Shift sets the first, and Ctrl alone sets the
                                        // second.
                                        singlePointSelected.Add(edge.component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].border);
                                    }

                                    ((Component)((Vertex)Edge.GetVertA(edge)).component).MergeBorderSelection(singlePointSelected, false,
                                                                                                    mainForm.Key_Ctrl_Down && mainForm.Key_Shift_Down, mainForm.Key_Ctrl_Down && !mainForm.Key_Shift_Down);

                                    activeSelectMesh = (Component)((Vertex)Edge.GetVertA(edge)).component;
                                }

                                break;
                            case ObjectMode.polygon:
                                if (characterCurrent.isMeshObject)
                                {
                                    // The polygon undo key is created before any merge. With the
                                    // option on, pointSelectionOperator is used.
                                    undoRedoManager.CreatePolygonSelectionKey();

                                    SelectionOperator selOpToUse = selOp;

                                    if (UseInitialUnderCursorItemSelectStateForSelectionOperator)
                                    {
                                        selOpToUse = pointSelectionOperator;
                                    }

                                    // The index is taken before sorting. Sorting does not change
                                    // the count, so it still points at the last element, which is
                                    // the pick.
                                    int index = itemsToMerge.Count - 1;

                                    if (itemsToMerge.Count > 1)
                                    {
                                        itemsToMerge.Sort(new PolygonSortByRayIntersectClass(graphicWindow));
                                    }

                                    singlePointSelected.Add(itemsToMerge[index]);

                                    Polygon quad = (Polygon)itemsToMerge[index];

                                    activeSelectMesh = quad.component;

                                    // On a subdivided mesh, the pick moves to its top-level parent
                                    // polygon and the base mesh, so selection and flood fills work
                                    // on the base mesh.
                                    if (activeSelectMesh.Subdivided)
                                    {
                                        quad = Polygon.GetTopSubParentPoly(quad);
                                        activeSelectMesh = activeSelectMesh.baseMeshComponent;
                                        singlePointSelected.Clear();
                                        singlePointSelected.Add(quad);
                                    }

                                    float prevTime;
                                    if (AnimationDesignGraphicWindow.refMouseEventTime != null)
                                    {
                                        prevTime = AnimationDesignGraphicWindow.refMouseEventTime.f;
                                    }
                                    else
                                    {
                                        prevTime = prevPointSelectedQuadPolySelectedTime;
                                    }

                                    float timeSincePrevMouseClickSelect = DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - prevTime;

                                    // A double click on a polygon needs the same polygon, within
                                    // DoubleClickSelectTime, and made with the same button.
                                    if (quad == prevPointSelectedQuadPoly && timeSincePrevMouseClickSelect < DoubleClickSelectTime && me.Button == prevPointSelectedQuadPolyMouseBtn)
                                    {
                                        mainForm.renderPauseTime = 0;
                                        graphicWindow.lmbDoubleClicked = true;

                                        // The facing constraint is on for the middle button, or
                                        // for the left button when
                                        // SwitchSimilarFacingSelectFromMMBToLMB is set. Its
                                        // reference normal is the area-weighted normal of the
                                        // clicked polygon.
                                        bool similarNormalConstraintEnabled = SwitchSimilarFacingSelectFromMMBToLMB ? me.Button == MouseButtons.Left : me.Button == MouseButtons.Middle;
                                        Vector3 averageNormalAtDbClickedPoly_NormalConstraint = Polygon.GetPolygonNormalBaseOnArea(quad);

                                        if (UseInitialUnderCursorItemSelectStateForSelectionOperator)
                                        {
                                            selOpToUse = DoubleClickSelectionOperator;
                                        }

                                        if (selOpToUse == SelectionOperator.toggle)
                                        {
                                            selOpToUse = SelectionOperator.include;
                                        }

                                        bool isConnectedHole = false;

                                        // A loop between two quads is tried only for a left double
                                        // click after an earlier, different quad was recorded, and
                                        // only when the previous click did not find other polygons
                                        // already selected. Both polygons must have four edges.
                                        if (me.Button == MouseButtons.Left &&
                                            !noOtherPolySelectedOnPrevPolyClick &&
                                            prevPointSelectedQuadPoly2 != null &&
                                            prevPointSelectedQuadPoly2 != prevPointSelectedQuadPoly &&
                                            prevPointSelectedQuadPoly2.component.ar_PolyEdgeInfos[prevPointSelectedQuadPoly2.polyIndexInArray].numEdges_XXX == 4 &&
                                            prevPointSelectedQuadPoly.component.ar_PolyEdgeInfos[prevPointSelectedQuadPoly.polyIndexInArray].numEdges_XXX == 4)
                                        {
                                            // Two quads count as adjacent if they share an edge
                                            // object or if Util.IsRhombusAdjacent says so.
                                            bool isAdjacent = false;
                                            LanlaNor.BaseEdge[] edgArray0 = Polygon.GetEdgeArray(quad);
                                            LanlaNor.BaseEdge[] edgArray1 = Polygon.GetEdgeArray(prevPointSelectedQuadPoly2);

                                            foreach (Edge edg in edgArray0)
                                            {
                                                foreach (Edge edg1 in edgArray1)
                                                {
                                                    if (edg1 == edg)
                                                    {
                                                        isAdjacent = true;
                                                        break;
                                                    }
                                                }

                                                if (isAdjacent) break;
                                            }

                                            if (!isAdjacent && Util.IsRhombusAdjacent(quad, prevPointSelectedQuadPoly2))
                                            {
                                                isAdjacent = true;
                                            }

                                            // After a left click on a non-adjacent quad, the range
                                            // loop between the two quads is used. Otherwise the
                                            // gap loop is used. An empty result leaves
                                            // isConnectedHole false, and the fill below runs
                                            // instead.
                                            if (prevPointSelectedQuadPolyMouseBtn2 == MouseButtons.Left && !isAdjacent)
                                            {
                                                ArrayList quads = GetRangeLoopFromTwoPolygons(prevPointSelectedQuadPoly2, prevPointSelectedQuadPoly, false);

                                                if (quads.Count > 0)
                                                {
                                                    isConnectedHole = true;
                                                    singlePointSelected = quads;
                                                }
                                            }
                                            else
                                            {
                                                ArrayList quads = GetGapLoopFromTwoPolygons(prevPointSelectedQuadPoly2, prevPointSelectedQuadPoly, false);

                                                if (quads.Count > 0)
                                                {
                                                    isConnectedHole = true;
                                                    singlePointSelected = quads;
                                                }
                                            }
                                        }

                                        if (!isConnectedHole)
                                        {
                                            if (me.Button == MouseButtons.Left || me.Button == MouseButtons.Middle)
                                            {
                                                bool tilingSelected = false;

                                                // A left double click, outside UV unwrapping, while
                                                // another polygon of the mesh is already selected
                                                // and the facing constraint is off, hands over to
                                                // PolygonIslandSelect.
                                                if (me.Button == MouseButtons.Left && currentOperation != uvUnwrapOp)
                                                {
                                                    bool selectedPolyAreaExists = false;

                                                    foreach (Polygon poly in activeSelectMesh.ar_Polys)
                                                    {
                                                        if (poly != quad && poly.selected)
                                                        {
                                                            selectedPolyAreaExists = true; ;
                                                            break;
                                                        }
                                                    }

                                                    if (selectedPolyAreaExists && !similarNormalConstraintEnabled)
                                                    {
                                                        tilingSelected = true;
                                                        PolygonIslandSelect(false);
                                                    }
                                                }

                                                if (!tilingSelected)
                                                {
                                                    // Flood fill: generalFlag marks unvisited polygons.
                                                    // Each pass expands the current seed ring into its
                                                    // neighbours, and a polygon is marked visited as
                                                    // soon as it is tested. A polygon rejected by the
                                                    // facing test is therefore never tested again.
                                                    foreach (Polygon poly in activeSelectMesh.ar_Polys)
                                                    {
                                                        poly.generalFlag = true;
                                                    }

                                                    ArrayList owned = new ArrayList();

                                                    ArrayList seed = new ArrayList();
                                                    seed.Add(quad);
                                                    owned.Add(quad);
                                                    quad.generalFlag = false;

                                                    while (seed.Count > 0)
                                                    {
                                                        ArrayList candidates = new ArrayList();

                                                        foreach (Polygon poly in seed)
                                                        {
                                                            // During UV unwrapping, the fill spreads across
                                                            // shared edges only, and it stops at UV seam edges.
                                                            // The facing constraint does not apply on this path.
                                                            if (currentOperation == uvUnwrapOp)
                                                            {
                                                                foreach (Edge e in LanlaNor.BasePolygon.GetEdgeArray(poly))
                                                                {
                                                                    if (Edge.IsUVSeamEdge(e))
                                                                    {
                                                                        continue;
                                                                    }

                                                                    LanlaNor.BasePolygon polyA = Edge.GetPolyA(e);
                                                                    LanlaNor.BasePolygon polyB = Edge.GetPolyB(e);

                                                                    if (polyA != null && polyA.generalFlag && !polyA.hidden)
                                                                    {
                                                                        polyA.generalFlag = false;
                                                                        candidates.Add(polyA);
                                                                        owned.Add(polyA);
                                                                    }

                                                                    if (polyB != null && polyB.generalFlag && !polyB.hidden)
                                                                    {
                                                                        polyB.generalFlag = false;
                                                                        candidates.Add(polyB);
                                                                        owned.Add(polyB);
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                foreach (LanlaNor.BaseVertex v in LanlaNor.BasePolygon.GetVertexArray(poly))
                                                                {
                                                                    // Otherwise, neighbours are the polygons reached
                                                                    // through each vertex's smooth groups. Hidden
                                                                    // polygons are skipped.
                                                                    foreach (Polygon neighbor in Vertex.GetAllPolysFromSmoothGroups((Vertex)v))
                                                                    {
                                                                        if (neighbor.generalFlag && !neighbor.hidden)
                                                                        {
                                                                            neighbor.generalFlag = false;

                                                                            bool add2Owned = true;

                                                                            // With the facing constraint on, a neighbour joins
                                                                            // only if its normal lies within
                                                                            // SelectSimilarThresholdNormal degrees of the
                                                                            // clicked polygon's normal. The angle is compared in
                                                                            // radians.
                                                                            if (similarNormalConstraintEnabled)
                                                                            {
                                                                                add2Owned = false;
                                                                                Vector3 averageVecAtTestPoly = Polygon.GetPolygonNormalBaseOnArea(neighbor);
                                                                                if (My3DUtil.GetAngleBetweenTwoVectors(averageNormalAtDbClickedPoly_NormalConstraint, averageVecAtTestPoly) <= Geometry.DegreeToRadian(SelectSimilarThresholdNormal))
                                                                                {
                                                                                    add2Owned = true;
                                                                                }
                                                                            }

                                                                            if (add2Owned)
                                                                            {
                                                                                candidates.Add(neighbor);
                                                                                owned.Add(neighbor);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        seed = candidates;
                                                    }

                                                    // The whole filled region replaces the single
                                                    // clicked polygon as the selection.
                                                    singlePointSelected = owned;
                                                }
                                            }
                                        }

                                        // As for edges, the double-clicked polygon is kept
                                        // internally, and the range chain is cleared.
                                        prevPointSelectedQuadPolyInternal = quad;
                                        prevPointSelectedQuadPoly2 = null;
                                    }
                                    else
                                    {
                                        ArrayList additionalPolygons = new ArrayList();

                                        // This reads as (unselected polygon, middle click, left
                                        // button held) or (left click, middle button held). Either
                                        // combination expands a polygon loop from the clicked
                                        // polygon.
                                        if (!quad.selected && me.Button == MouseButtons.Middle && graphicWindow.selectedPresentTarget.cursorClerk.mouseLeftBtnDown ||
                                            me.Button == MouseButtons.Left && graphicWindow.selectedPresentTarget.cursorClerk.mouseMiddleBtnDown)
                                        {
                                            CollectExpandLoopPolygons(quad, me.Button == MouseButtons.Middle, additionalPolygons);
                                        }

                                        // An expansion turns off single mouse selection and drops
                                        // the previous polygon, as the edge path does.
                                        if (additionalPolygons.Count > 0)
                                        {
                                            singleMouseSelectionDisabled = true;
                                            prevPointSelectedQuadPoly = null;
                                            singlePointSelected = additionalPolygons;
                                        }
                                        else
                                        {
                                            // The flag stays true unless a left click finds
                                            // another visible, selected polygon in an enabled
                                            // component of the same character. The next double
                                            // click's quad-loop test reads it.
                                            noOtherPolySelectedOnPrevPolyClick = true;

                                            if (me.Button == MouseButtons.Left)
                                            {
                                                foreach (Component comp in activeSelectMesh.characterHolder.components)
                                                {
                                                    if (!comp.Disabled)
                                                    {
                                                        foreach (Polygon poly in comp.ar_Polys)
                                                        {
                                                            if (poly != quad && !poly.hidden && poly.selected)
                                                            {
                                                                noOtherPolySelectedOnPrevPolyClick = false;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            prevPointSelectedQuadPoly = quad;
                                            prevPointSelectedQuadPolyMouseBtn = me.Button;
                                            prevPointSelectedQuadPolySelectedTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                                        }

                                        mainForm.renderPauseTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                                    }

                                    // This reads as (middle button and select-through key) or
                                    // ray-cast selection enabled. Either way, every polygon the
                                    // ray hit is selected.
                                    if (me.Button == MouseButtons.Middle && shortCutToolManager.shortCutSelectThroughOp_KeyMatched() || shortCutToolManager.rayCastSelectionEnabled())
                                    {
                                        singlePointSelected = itemsToMerge;
                                    }

                                    Hashtable componentSelectTable = new Hashtable();

                                    foreach (Polygon p in singlePointSelected)
                                    {
                                        // The operator flips from the polygon's own state only
                                        // when exactly one polygon is being merged. Multi-polygon
                                        // results keep the operator chosen above.
                                        if (singlePointSelected.Count == 1 && UseInitialUnderCursorItemSelectStateForSelectionOperator)
                                        {
                                            if (p.selected)
                                            {
                                                selOpToUse = SelectionOperator.exclude;
                                            }
                                            else
                                            {
                                                selOpToUse = SelectionOperator.include;
                                            }
                                        }

                                        if (componentSelectTable[p.component] == null)
                                        {
                                            componentSelectTable[p.component] = new ArrayList();
                                        }

                                        ((ArrayList)componentSelectTable[p.component]).Add(p);
                                    }

                                    // Each component merges its own polygons. Replace then clears
                                    // the other enabled components, except base meshes of merged
                                    // ones.
                                    foreach (Component singleSelectMesh in componentSelectTable.Keys)
                                    {
                                        singleSelectMesh.MergePolygonSelection((ArrayList)componentSelectTable[singleSelectMesh], selOpToUse);
                                    }

                                    if (selOpToUse == SelectionOperator.replace)
                                    {
                                        foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
                                        {
                                            foreach (Component comp in ch.components)
                                            {
                                                if (!comp.Disabled && !componentSelectTable.Contains(comp) && !componentSelectTable.Contains(comp.baseMeshComponent))
                                                {
                                                    comp.ClearItemSelection();
                                                }
                                            }
                                        }
                                    }

                                    if (modelingMode != currentObjectMode && (modelingMode == ObjectMode.vertex ||
                                        modelingMode == ObjectMode.edge ||
                                        modelingMode == ObjectMode.polygon) && singlePointSelected.Count > 0)
                                    {
                                        ConvertSelectionOnObjectModeChangedDisabled = true;
                                        SetObjectMode(modelingMode);
                                        ConvertSelectionOnObjectModeChangedDisabled = false;

                                        undoRedoManager.ModifyObjectModeInfoInLastRecord(modelingMode);
                                    }
                                }

                                break;
                            case ObjectMode.component:
                                if (characterCurrent.isMeshObject)
                                {
                                    // The component undo key comes first. Ray intersection points
                                    // are then computed, so the comparer can order overlapping
                                    // components. The last element after sorting is the pick.
                                    undoRedoManager.CreateComponentSelectionKey();

                                    foreach (Component pickedComp in itemsToMerge)
                                    {
                                        pickedComp.FindShortestScrRayIntersectPoint(me.X, me.Y);
                                    }

                                    if (itemsToMerge.Count > 1)
                                    {
                                        itemsToMerge.Sort(new ComponentSortByRayIntersectPointClass(graphicWindow));
                                    }

                                    // For the two-step operations, the first pick replace-selects
                                    // the component and stores it as ComponentA, and later picks
                                    // only store B (or C for uvDeformOp). Each break leaves the
                                    // switch at once, so the cycling and soft selection below are
                                    // skipped.
                                    if (CurrentOperation == booleanOp)
                                    {
                                        if (!booleanOp.PickingB)
                                        {
                                            singlePointSelected.Add(itemsToMerge[itemsToMerge.Count - 1]);
                                            ((Component)itemsToMerge[itemsToMerge.Count - 1]).characterHolder.MergeComponentSelection(singlePointSelected, SelectionOperator.replace);
                                            booleanOp.ComponentA = (Component)itemsToMerge[itemsToMerge.Count - 1];
                                        }
                                        else
                                        {
                                            booleanOp.ComponentB = (Component)itemsToMerge[itemsToMerge.Count - 1];
                                        }

                                        break;
                                    }
                                    else if (CurrentOperation == componentMergeOp)
                                    {
                                        if (!componentMergeOp.PickingB)
                                        {
                                            singlePointSelected.Add(itemsToMerge[itemsToMerge.Count - 1]);
                                            ((Component)itemsToMerge[itemsToMerge.Count - 1]).characterHolder.MergeComponentSelection(singlePointSelected, SelectionOperator.replace);
                                            componentMergeOp.ComponentA = (Component)itemsToMerge[itemsToMerge.Count - 1];
                                        }
                                        else
                                        {
                                            componentMergeOp.ComponentB = (Component)itemsToMerge[itemsToMerge.Count - 1];
                                        }

                                        break;
                                    }
                                    else if (CurrentOperation == componentNormalMapOp)
                                    {
                                        if (!componentNormalMapOp.PickingB)
                                        {
                                            singlePointSelected.Add(itemsToMerge[itemsToMerge.Count - 1]);
                                            ((Component)itemsToMerge[itemsToMerge.Count - 1]).characterHolder.MergeComponentSelection(singlePointSelected, SelectionOperator.replace);
                                            componentNormalMapOp.ComponentA = (Component)itemsToMerge[itemsToMerge.Count - 1];
                                        }
                                        else if (itemsToMerge.Count > 0)
                                        {
                                            componentNormalMapOp.ComponentB = (Component)itemsToMerge[itemsToMerge.Count - 1];
                                        }

                                        break;
                                    }
                                    else if (CurrentOperation == uvDeformOp)
                                    {
                                        if (!uvDeformOp.PickingB && !uvDeformOp.PickingC)
                                        {
                                            singlePointSelected.Add(itemsToMerge[itemsToMerge.Count - 1]);
                                            ((Component)itemsToMerge[itemsToMerge.Count - 1]).characterHolder.MergeComponentSelection(singlePointSelected, SelectionOperator.replace);
                                            uvDeformOp.ComponentA = (Component)itemsToMerge[itemsToMerge.Count - 1];
                                        }
                                        else if (itemsToMerge.Count > 0)
                                        {
                                            if (!uvDeformOp.PickingC)
                                            {
                                                uvDeformOp.ComponentB = (Component)itemsToMerge[itemsToMerge.Count - 1];
                                            }
                                            else
                                            {
                                                uvDeformOp.ComponentC = (Component)itemsToMerge[itemsToMerge.Count - 1];
                                            }
                                        }

                                        break;
                                    }


                                    // A cycle-button click restarts component cycling, just as
                                    // object cycling does.
                                    if (me.Button == MouseButtons.Left && !SwitchObjectCycleSelectionFromMMBToLMB ||
                                        me.Button == MouseButtons.Middle && SwitchObjectCycleSelectionFromMMBToLMB)
                                    {
                                        lastPointSelectComponentIndex = -1;
                                    }

                                    // Same wrap-around as object cycling. For example, with two
                                    // hits, successive clicks with the other button pick item 1,
                                    // then item 0, then item 1.
                                    int selectableObjectIdexToSelect = lastPointSelectComponentIndex + 1;
                                    if (selectableObjectIdexToSelect > itemsToMerge.Count - 1)
                                    {
                                        selectableObjectIdexToSelect = 0;
                                    }

                                    lastPointSelectComponentIndex = selectableObjectIdexToSelect;

                                    if (itemsToMerge.Count == 1)
                                    {
                                        lastPointSelectComponentIndex = -1;
                                    }

                                    singlePointSelected.Add(itemsToMerge[itemsToMerge.Count - 1 - selectableObjectIdexToSelect]);

                                    // The operator is decided from the last sorted component's
                                    // state, and the merge goes through that component's
                                    // character. The item merged is the cycled pick.
                                    Component comp = (Component)itemsToMerge[itemsToMerge.Count - 1];

                                    SelectionOperator selOpToUse = selOp;

                                    if (UseInitialUnderCursorItemSelectStateForSelectionOperator)
                                    {
                                        if (comp.selected)
                                        {
                                            selOpToUse = SelectionOperator.exclude;
                                        }
                                        else
                                        {
                                            selOpToUse = SelectionOperator.include;
                                        }
                                    }

                                    comp.characterHolder.MergeComponentSelection(singlePointSelected, selOpToUse);

                                    // Replace clears every selected editable mesh character that
                                    // holds neither the component nor its base mesh component.
                                    if (selOpToUse == SelectionOperator.replace)
                                    {
                                        foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
                                        {
                                            if (!ch.components.Contains(comp) && !ch.components.Contains(comp.baseMeshComponent))
                                            {
                                                ch.ClearItemSelection();
                                            }
                                        }
                                    }
                                }

                                break;
                            case ObjectMode.body:
                                // A body-mode pick reached here merges the last sorted character
                                // with MergeCharacterSelection's own default operator, not selOp.
                                if (itemsToMerge.Count > 1)
                                {
                                    itemsToMerge.Sort(new CharacterHolderSortByRayIntersectPointClass(graphicWindow));
                                }

                                singlePointSelected.Add(itemsToMerge[itemsToMerge.Count - 1]);
                                MergeCharacterSelection(singlePointSelected);
                                break;
                        }

                        // Soft selection is rebuilt only if an element case set activeSelectMesh
                        // and the current mode, after any mode switch above, is vertex, edge or
                        // polygon.
                        if (activeSelectMesh != null)
                        {
                            if (currentObjectMode == ObjectMode.vertex ||
                                currentObjectMode == ObjectMode.edge ||
                                currentObjectMode == ObjectMode.polygon)
                            {
                                BuildSoftSelection();
                            }
                        }
                    }

                    // Marks the selection as changed for whatever reads changeFlags.
                    changeFlags.selectionChanged = true;
                    pointSelectionMade = true;
                }
            }

            // The internal double-click records are kept only for the mode this click worked in.
            // Records for the other element types are dropped, so a later double click in another
            // mode cannot match a stale element.
            selectingObjects = false;

            if (modelingMode != ObjectMode.polygon)
            {
                prevPointSelectedQuadPolyInternal = null;
            }

            if (modelingMode != ObjectMode.edge)
            {
                prevPointSelectedEdgeInternal = null;
            }

            if (modelingMode != ObjectMode.vertex)
            {
                prevPointSelectedVertexInternal = null;
            }

            // The result is stored as well as returned, so other code can read whether the last
            // point click selected anything.
            singelePointSelectionMade = pointSelectionMade;

            return pointSelectionMade;
        }
    }
}
