/*
 * Chamfers corner points of spline characters: each eligible point is split so one copy slides
 * toward its previous neighbour and another toward its next, joined by a computed middle control
 * point on CB curves or by set tangents on cubic curves. CreateExtrudeGroup picks the points,
 * inserts the new ones, opens a temporary undo key and fills one ExtrudeUnit per character.
 * MoveExtrudeGroup places the points for a given amount, capped at each neighbour. The amount
 * comes from the chamfer control via ApplyExtrudeCommand, or from a mouse drag queued in
 * MoveExtrudeGroupCueInfo and applied in Update. Committing confirms the key and runs FinalUpdate;
 * cancelling recovers the key.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
        public class ChamferCurveOp : BaseExtrudeOp
        {
            /// <summary>
            /// While this is non-null, the lock and hanging properties below report the operation
            /// as busy. CloseForm sets it back to null before closing the form.
            /// </summary>
            protected ExtrusionPreviewFormDerived extrudPreviewForm;
            private bool externalCallAxisConstrained;
            /// <summary>
            /// True from the moment CreateExtrudeGroup has built a group and opened a temporary
            /// undo key until the chamfer is committed or cancelled. It drives InAction, and while
            /// it is set ApplyExtrudeCommand refuses to start.
            /// </summary>
            public bool extrudeGroupSorted;
            /// <summary>
            /// Holds one ExtrudeUnit per character that has points being chamfered. It is cleared
            /// on commit, cancel, exit and ClearInnerInfo, and SetSelectionState only re-evaluates
            /// the selection while it is empty.
            /// </summary>
            private ArrayList extrudeUnits = new ArrayList();
            /// <summary>
            /// Set by MoveExtrudeGroup once points have actually been moved. OnMouseUp uses it to
            /// choose between confirming and unconfirming the temporary undo key, and
            /// ClearHoldingData reports true while it is set.
            /// </summary>
            private bool extruded = false;
            /// <summary>
            /// Mouse position from the previous event, so each OnMouseMove can work with the
            /// per-event delta rather than the distance from the press point.
            /// </summary>
            private int xSave;
            private int ySave;
            /// <summary>
            /// Average world position of every point of every curve in the group, not only the
            /// chamfered ones. The drag code measures its depth from the eye to scale pixel moves
            /// into world units.
            /// </summary>
            private Vector3 selectionCenter;
            /// <summary>
            /// When true, cubic-curve chamfers get zero-length tangents on the cut edge.
            /// OnMouseMove sets it on each drag step from the channeled mode and the tool option
            /// cycler.
            /// </summary>
            private bool isFlatCut=false;
            /// <summary>
            /// Coalesces drag moves that arrive between two Update calls. The first move creates
            /// the object with its direction, and later moves only add their distance, so Update
            /// moves the group once per frame with the summed distance.
            /// </summary>
            private class MoveExtrudeGroupCueInfo
            {
                private ChamferCurveOp extrudeEdgeOp;
                private float cursorMove;
                private Vector3 cursorDir;
                public MoveExtrudeGroupCueInfo(ChamferCurveOp extrudeEdgeOp, float cursorMove, Vector3 cursorDir)
                { 
                    this.extrudeEdgeOp = extrudeEdgeOp;
                    this.cursorMove = cursorMove;
                    this.cursorDir = cursorDir;
                }
                /// <summary>
                /// Runs the queued move through the owning operation. Update calls it and then
                /// drops the object.
                /// </summary>
                public void Apply()
                {
                   extrudeEdgeOp.MoveExtrudeGroupFromSCRFromCueInfo(cursorMove, cursorDir);
                }
                /// <summary>
                /// Adds one more mouse delta to the queued distance; the direction captured when
                /// the object was created is kept.
                /// </summary>
                public void AddAmount(float cursorMove)
                {
                    this.cursorMove += cursorMove;
                }
            }
            /// <summary>
            /// Null when no drag move is waiting. MoveExtrudeGroupFromSCR fills it, Update consumes
            /// and clears it, and OnMouseUp discards it.
            /// </summary>
            private MoveExtrudeGroupCueInfo moveExtrudeGroupCueInfo = null;
            protected override System.Windows.Forms.Cursor cursor
            {
                get
                {
                    return modelDesigner.cursorExtrudeCursor;
                }
            }
            /// <summary>
            /// Mirrors the "update all" checkbox on the modelling top bar. When it is set, each
            /// drag step redraws every view instead of waiting.
            /// </summary>
            private bool updateAllViews
            {
                get
                {
                    return modelDesigner.mainForm.modellingControlTopBar.cbxUpdateAll.Checked;
                }
            }
            /// <summary>
            /// True when the chamfer control's numeric value is exactly zero. CloseForm treats this
            /// as a cancel.
            /// </summary>
            public bool EmptyExtrusion
            {
                get
                {
                    return ((float)this.modelDesigner.mainForm.vertexModControl.curveChamferCtrl.nudPtxPairExtrude.Value == 0);
                }
            }

            /// <summary>
            /// The setter pushes every new value into the numeric control through
            /// OnTotalExtrudeAmountChanged, so the control tracks the drag. Assigning the backing
            /// field directly skips that update.
            /// </summary>
            protected override float TotalExtrudeAmount
            {
                get
                {
                    return totalExtrudeAmount;
                }
                set
                {
                    totalExtrudeAmount = value;
                    OnTotalExtrudeAmountChanged();
                }
            }
            /// <summary>
            /// Selection operations are locked while the preview form is open; otherwise the base
            /// class decides.
            /// </summary>
            public override bool ItemSelectionOpLocked
            {
                get
                {
                    if (extrudPreviewForm != null)
                    {
                        return true;
                    }
                    return base.ItemSelectionOpLocked;
                }
            }

            /// <summary>
            /// Transform operations are locked only while the preview form is open.
            /// </summary>
            public override bool ItemTransformOpLocked
            {
                get
                {
                    if (extrudPreviewForm != null)
                    {
                        return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Forced off while the preview form is open; otherwise the base class value applies.
            /// </summary>
            public override bool ItemTransformOpOnAllTime
            {
                get
                {
                    if (extrudPreviewForm != null)
                    {
                        return false;
                    }

                    return base.ItemTransformOpOnAllTime;
                }
            }
            /// <summary>
            /// Clearing is disabled only while the preview form is open.
            /// </summary>
            public override bool ItemClearActionDisabled
            {
                get
                {
                    if (extrudPreviewForm != null)
                    {
                        return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Reports the operation as unfinished for as long as the preview form is open.
            /// </summary>
            public override bool OperationHanging
            {
                get
                {
                    if (extrudPreviewForm != null)
                    {
                        return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Modeless preview window bound to one operation. keyCreated records whether the
            /// preview produced a temporary undo key, and every handler below acts only when it
            /// did.
            /// </summary>
            protected class ExtrusionPreviewFormDerived : ExtrusionPreviewForm
            {
                private ChamferCurveOp operation;
                private bool keyCreated;

                /// <summary>
                /// Shows a wait cursor on both this form and the main form while the preview is
                /// built, then restores the cursors the forms had before.
                /// </summary>
                public ExtrusionPreviewFormDerived(ChamferCurveOp operation, LanlaNor.BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                    : base("Edge Extrude Preview", graphicWindow, parentForm)
                {
                    this.operation = operation;
                    Cursor formerCursor = this.Cursor;
                    Cursor formerMainFormCursor = operation.modelDesigner.mainForm.Cursor;

                    this.Cursor = Cursors.WaitCursor;
                    operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

                    // Records whether the preview produced a temporary key; CloseForm decides
                    // between recover and confirm only when this is true.
                    keyCreated = operation.ExtrudPreview();
                    
                    this.Cursor = formerCursor;
                    operation.modelDesigner.mainForm.Cursor = formerMainFormCursor;

                    this.operation.graphicWindow.UpdateAllViews();

                    // While the preview is open, the direction, inset and style options on the
                    // edge extrude control are disabled and its amount box is shown. CloseForm
                    // reverses each of these settings.
                    operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbCursorControlDir.Enabled = false;
                    operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbInset.Enabled = false;
                    operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.ptxExtrude.Visible = true;

                    operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbFlatStyle.Enabled = false;
                    operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbShoulderStyle.Enabled = false;
                }

                /// <summary>
                /// Ends the preview either by discarding or by keeping its result, then resets the
                /// operation's chamfer state and restores the controls.
                /// </summary>
                public override void CloseForm(bool cancel)
                {
                    LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = null;
                    // A zero amount is always handled as a cancel, whatever the caller passed.
                    if (operation.EmptyExtrusion)
                    {
                        cancel = true;
                    }
                    Cursor formerCursor = this.Cursor;
                    Cursor formerMainFormCursor = operation.modelDesigner.mainForm.Cursor;

                    this.Cursor = Cursors.WaitCursor;
                    operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

                    // keyCreated is cleared before acting, so a second call cannot recover or
                    // confirm the same key again.
                    if (keyCreated)
                    {
                        keyCreated = false;
                        if (cancel)
                        {
                            // Cancel rolls the characters back to the state saved in the temporary
                            // key.
                            operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        }
                        else
                        {
                            // Keeping the result confirms the key, removes the redundant data left
                            // behind and then updates the extruded components.
                            operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                            operation.modelDesigner.undoRedoManager.RemoveRedundantData(); 
                            operation.UpdateExtrudedComponents(true);
                        }
                    }

                    // These resets run on both the cancel and the keep path, so the next press or
                    // Apply starts from an empty group.
                    operation.extruded = false;
                    operation.beveled = false;
                    operation.extrudeGroupSorted = false;
                    operation.extrudeUnits.Clear();
                    operation.modelDesigner.changeFlags.selectionChanged = true;

                    this.Cursor = formerCursor;
                    operation.modelDesigner.mainForm.Cursor = formerMainFormCursor;
                       
                    // Cleared before Close so that the operation's lock properties already report
                    // free while the form is closing.
                    operation.extrudPreviewForm = null;
                    this.Close();
                  
                    operation.graphicWindow.UpdateAllViews();
                    operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbCursorControlDir.Enabled = true;
                    operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbInset.Enabled = true;
                    operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.ptxExtrude.Visible = false;

                    operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbFlatStyle.Enabled = true;
                    operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbShoulderStyle.Enabled = true;
                }

                /// <summary>
                /// Rebuilds the preview for a new style by first rolling back to the temporary key
                /// and then running the preview again. Nothing happens if no key was created.
                /// </summary>
                public void OnExtrudStyleChanged()
                {
                    if (keyCreated)
                    {
                        Cursor formerCursor = this.Cursor;
                        Cursor formerMainFormCursor = operation.modelDesigner.mainForm.Cursor;

                        this.Cursor = Cursors.WaitCursor;
                        operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

                        // The rollback must come first; without it the new preview would be built
                        // on top of the old one.
                        operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        keyCreated = operation.ExtrudPreview();

                        this.Cursor = formerCursor;
                        operation.modelDesigner.mainForm.Cursor = formerMainFormCursor;

                        operation.graphicWindow.UpdateAllViews();
                    }
                }

                /// <summary>
                /// Moves the existing group to the given amount without snapping and with a zero
                /// direction, then redraws. It does nothing unless a key was created.
                /// </summary>
                public void OnExtrudValueChanged(float amount)
                {
                    if (keyCreated)
                    {
                        Cursor formerCursor = this.Cursor;
                        Cursor formerMainFormCursor = operation.modelDesigner.mainForm.Cursor;

                        this.Cursor = Cursors.WaitCursor;
                        operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                      
                        operation.MoveExtrudeGroup(false, amount, Vector3.Zero);

                        this.Cursor = formerCursor;
                        operation.modelDesigner.mainForm.Cursor = formerMainFormCursor;

                        operation.graphicWindow.UpdateAllViews();
                    }
                }
            }

            /// <summary>
            /// Hooks the operation to the spline chamfer checkbox and the chamfer control, and uses
            /// the control's main group box as its settings panel.
            /// </summary>
            public ChamferCurveOp(ModelDesigner modelDesigner)
                : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxSplineChamfer, modelDesigner.mainForm.vertexModControl.curveChamferCtrl)
            {
                this.gbxSettings = this.modelDesigner.mainForm.vertexModControl.curveChamferCtrl.gbxMain;
               
                // Both flags are switched off, so the base class does not use its normal sleep and
                // interrupt handling for the activation thread.
                isNormalSleepMethod = false;
                isNormalInterruptMethod = false;

                // The chamfer control's Apply button runs ApplyExtrudeCommand with the amount
                // shown in its numeric box.
                this.modelDesigner.mainForm.vertexModControl.curveChamferCtrl.btnApply.Click += new EventHandler(btnExtrude_Click);
                
                // Sets the base-class option to extrude in the cursor direction.
                this.extrudeInCursorDirection = true;
            }

            /// <summary>
            /// Passes only left-button presses on, after converting the point with
            /// ConvertMousePoint.
            /// </summary>
            private void ptxExtrude_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    OnMouseDown(sender, ConvertMousePoint(e));
                }
            }

            /// <summary>
            /// Passes only left-button drags on, then redraws every view.
            /// </summary>
            private void ptxExtrude_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    OnMouseMove(sender, ConvertMousePoint(e));
                    this.graphicWindow.UpdateAllViews();
                }
            }

            /// <summary>
            /// entrance of API, enabled script 
            /// </summary>
            public void Apply()
            {
                // Same path as the Apply button: the numeric control's value is used, and a zero
                // value does nothing.
                this.ApplyExtrudeCommand(false, null);
            }
        
            /// <summary>
            /// After the base start-up, the group data is built and the activation thread is put to
            /// sleep.
            /// </summary>
            public override void Begin()
            {
                base.Begin();
                this.BuildExtrudeGroupData();
            
                PutActivationThreadToSleep();
            }

            /// <summary>
            /// Closes an open preview first, passing whether the exit is a cancel, so its temporary
            /// key is resolved before the base exit and the local reset run.
            /// </summary>
            public override void Exit()
            {
                if (this.extrudPreviewForm != null)
                {
                    this.extrudPreviewForm.CloseForm(this.ExitingOnCancleMode);
                }
                base.Exit();
                this.extrudeGroupSorted = false;
                this.extruded = false;
                this.extrudeUnits.Clear();
                this.graphicWindow.RestoreCursor();
                this.InterruptActivationThread();
            }

            /// <summary>
            /// Applies the drag move queued since the last frame, then handles a cancel before the
            /// base update.
            /// </summary>
            public override void Update()
            {
                // The queue is cleared whether or not it held a move, so each queued move is
                // applied only once.
                if (moveExtrudeGroupCueInfo != null)
                {
                    moveExtrudeGroupCueInfo.Apply();
                }
                moveExtrudeGroupCueInfo = null;

                // On cancel, the on-screen value text, the transform origin and the snap point are
                // always cleared.
                if (this.modelDesigner.changeFlags.actionCanceled)
                {
                    LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = null;
                    LanlaNor.AbstractGraphicWindow.ptTransformationOrigin = null;
                    this.snapPt = null;
                    if (extrudPreviewForm == null)
                    {
                        // The rollback runs only when no preview form is open, a group is built
                        // and the undo manager still holds a temporary record; a preview form
                        // resolves its own key in CloseForm.
                        if (this.extrudeGroupSorted && this.modelDesigner.undoRedoManager.HasTemperaryRecord)
                        {
                            this.extrudeGroupSorted = false;
                            this.extruded = false;
                            this.extrudeUnits.Clear();
                            this.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                            this.OnActionCanceled();
                        }
                    }
                }
                base.Update();
            }
            /// <summary>
            /// While a moved group is pending, true is returned without consulting the base class.
            /// </summary>
            public override bool ClearHoldingData()
            {
                if (extruded)
                {
                    return true;
                }
                return base.ClearHoldingData(); 
            }
            /// <summary>
            /// Drops the group and both flags before the base class clears its own data.
            /// </summary>
            public override void ClearInnerInfo()
            {
                this.extrudeUnits.Clear();
                this.extrudeGroupSorted = false;
                this.extruded = false;
                base.ClearInnerInfo();
            }

            /// <summary>
            /// The operation is "in action" exactly while a chamfer group exists.
            /// </summary>
            public override bool InAction
            {
                get
                {
                    if (extrudeGroupSorted)
                    {
                        return true;
                    }
                    return false;
                }
            }
            /// <summary>
            /// Mirrors the point-picking rules of CreateExtrudeGroup without changing anything. It
            /// returns true as soon as one eligible point is found, so it is cheap to call on each
            /// selection change.
            /// </summary>
            public bool HasValidSelection()
            {
                bool hasValidSelection = false;
                bool hasJointSelection = false;
                foreach (CharacterHolder characterHolder in modelDesigner.AllSelectedEditableSplineCharacters)
                {
                    // Characters whose curve has break points are skipped, and only the first
                    // curve of each character is checked.
                    if (!characterHolder.HasCurveBreakPoints)
                    {
                        Curve curve = (Curve)(((CurveCharacter)characterHolder.CharacterObject).curves[0]);
                        // On a CB curve a point qualifies if it is a selected joint point on a
                        // curve with more than two points and both of its list neighbours exist
                        // and are joint points.
                        if (curve.IsCBCurve)
                        {
                            for (int v = 0; v < curve.curveCBPts.Count; v++)
                            {
                                LanlaNor.CBCurvePoint cbPt = (LanlaNor.CBCurvePoint)curve.curveCBPts[v];
                                if (cbPt.IsJointPoint && cbPt.selected)
                                {
                                    hasJointSelection = true;
                                    // Only joint points count as selected here. If one is found
                                    // but fails the neighbour test, hasJointSelection still blocks
                                    // the highlight fallback below.
                                    if (curve.curveCBPts.Count > 2)
                                    {
                                        CBCurvePoint adjPreviousJoint = null;
                                        CBCurvePoint adjNextJoint = null;

                                        // On a closed curve the neighbours wrap around. Example:
                                        // with 6 points and v = 0, the previous index is (6 + 0 -
                                        // 1) % 6 = 5 and the next is 1.
                                        if (curve.isEnclosed)
                                        {
                                            adjPreviousJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + v - 1) % curve.curveCBPts.Count];
                                            adjNextJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + v + 1) % curve.curveCBPts.Count];
                                        }
                                        else
                                        {
                                            // On an open curve the first point has no previous
                                            // neighbour and the last has no next one, so both fail
                                            // the test below.
                                            if (v > 0)
                                            {
                                                adjPreviousJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + v - 1) % curve.curveCBPts.Count];
                                            }
                                            if (v < curve.curveCBPts.Count - 1)
                                            {
                                                adjNextJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + v + 1) % curve.curveCBPts.Count];
                                            }
                                        }

                                        // This break leaves only the point loop; the check after
                                        // the loop then ends the character loop as well.
                                        if (adjPreviousJoint != null && adjPreviousJoint.IsJointPoint && adjNextJoint != null && adjNextJoint.IsJointPoint)
                                        {
                                            hasValidSelection = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // On other curves, any selected point on a curve with more than two
                            // points qualifies, except the two ends of an open curve. On a closed
                            // curve every point qualifies.
                            for (int v = 0; v < curve.points.Count; v++)
                            {
                                LanlaNor.CubicPoint cbPt = (LanlaNor.CubicPoint)curve.points[v];
                                if (cbPt.selected)
                                {
                                    hasJointSelection = true;
                                    if (curve.points.Count > 2)
                                    {
                                        // Example: on an open curve of 4 points, only indices 1
                                        // and 2 qualify; on a closed curve of 4 points, indices 0
                                        // to 3 all do.
                                        if (v != 0 && v != curve.points.Count - 1)
                                        {
                                            hasValidSelection = true;
                                            break;
                                        }
                                        else if (curve.isEnclosed)
                                        {
                                            hasValidSelection = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Stops scanning further characters once one eligible point is known.
                        if (hasValidSelection)
                        {
                            break;
                        }
                    }
                }
                // The highlighted point under the cursor is used only when no point at all was
                // selected. A selection that exists but is ineligible gives false rather than
                // falling back.
                if (!hasValidSelection && !hasJointSelection)
                {
                    CharacterHolder hightLightedCharacterHolder = modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter;
                    if(hightLightedCharacterHolder != null)
                    {
                        if(!hightLightedCharacterHolder.HasCurveBreakPoints)
                        {
                            Curve curve = (Curve)(((CurveCharacter)hightLightedCharacterHolder.CharacterObject).curves[0]);
                            // The highlighted CB point must pass the same joint and neighbour test
                            // as a selected one.
                            if (hightLightedCharacterHolder.IsCBCurve)
                            {
                                int highlightedPtIndex = modelDesigner.streamLineEngine.highlightedCBCurvePtIndex;
                                // An index of -1 means no point is highlighted.
                                if (highlightedPtIndex > -1)
                                {
                                    LanlaNor.CBCurvePoint cbPt = (LanlaNor.CBCurvePoint)curve.curveCBPts[highlightedPtIndex];
                                    if (cbPt.IsJointPoint && curve.curveCBPts.Count > 2)
                                    {
                                        CBCurvePoint adjPreviousJoint = null;
                                        CBCurvePoint adjNextJoint = null;

                                        if (curve.isEnclosed)
                                        {
                                            adjPreviousJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + highlightedPtIndex - 1) % curve.curveCBPts.Count];
                                            adjNextJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + highlightedPtIndex + 1) % curve.curveCBPts.Count];
                                        }
                                        else
                                        {
                                            if (highlightedPtIndex > 0)
                                            {
                                                adjPreviousJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + highlightedPtIndex - 1) % curve.curveCBPts.Count];
                                            }
                                            if (highlightedPtIndex < curve.curveCBPts.Count - 1)
                                            {
                                                adjNextJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + highlightedPtIndex + 1) % curve.curveCBPts.Count];
                                            }
                                        }

                                        if (adjPreviousJoint != null && adjPreviousJoint.IsJointPoint && adjNextJoint != null && adjNextJoint.IsJointPoint)
                                        {
                                            hasValidSelection = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The highlighted cubic point must pass the same end-point rule as
                                // a selected one.
                                int highlightedPtIndex = modelDesigner.streamLineEngine.highlightedCubicPtIndex;
                                if (highlightedPtIndex > -1)
                                {
                                    LanlaNor.CubicPoint cubicPt = (LanlaNor.CubicPoint)curve.points[highlightedPtIndex];

                                    if (curve.points.Count > 2)
                                    {
                                        if (highlightedPtIndex != 0 && highlightedPtIndex != curve.points.Count - 1)
                                        {
                                            hasValidSelection = true;
                                        }
                                        else if (curve.isEnclosed)
                                        {
                                            hasValidSelection = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return hasValidSelection;
            }

            /// <summary>
            /// The selection is re-evaluated only while no group is being built, so an active
            /// chamfer keeps hasSelection unchanged.
            /// </summary>
            public override void SetSelectionState()
            {
                if (this.extrudeUnits == null || extrudeUnits.Count == 0)
                {
                    base.hasSelection = HasValidSelection();
                }
            }
            /// <summary>
            /// Writes the running total into the numeric control. The control only holds the value;
            /// the total is not read back from it here.
            /// </summary>
            public override void OnTotalExtrudeAmountChanged()
            {
                this.modelDesigner.mainForm.vertexModControl.curveChamferCtrl.nudPtxPairExtrude.Value = this.totalExtrudeAmount;
            }

            /// <summary>
            /// Builds the chamfer group. It picks eligible points with the same rules as
            /// HasValidSelection, opens a temporary undo key for the affected characters, and
            /// splits each picked point. CB curves get two extra points, cubic curves get one. It
            /// records the data MoveExtrudeGroup needs and sets extrudeGroupSorted only when at
            /// least one character qualified.
            /// </summary>
            private void CreateExtrudeGroup()
            {
                this.extrudeUnits.Clear();

                ArrayList characterHolders = new ArrayList();
                ArrayList verts = new ArrayList();
                bool hasValidJointSelection=false; 

                bool hasJointSelection = false;
                // First pass: collect the eligible selected points per character. characterHolders
                // and verts stay parallel, so verts[i] holds the points for characterHolders[i].
                foreach (CharacterHolder characterHolder in modelDesigner.AllSelectedEditableSplineCharacters)
                {
                   if (!characterHolder.HasCurveBreakPoints)
                    {
                        Curve curve = (Curve)(((CurveCharacter)characterHolder.CharacterObject).curves[0]);
                        ArrayList jointPtList = new ArrayList();

                        if (curve.IsCBCurve)
                        {
                            for (int v = 0; v < curve.curveCBPts.Count; v++)
                            {
                                LanlaNor.CBCurvePoint cbPt = (LanlaNor.CBCurvePoint)curve.curveCBPts[v];
                                if (cbPt.IsJointPoint && cbPt.selected)
                                {
                                    hasJointSelection = true;
                                    if (curve.curveCBPts.Count > 2)
                                    {
                                        CBCurvePoint adjPreviousJoint = null;
                                        CBCurvePoint adjNextJoint = null;
                                        if (curve.isEnclosed)
                                        {
                                            adjPreviousJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + v - 1) % curve.curveCBPts.Count];
                                            adjNextJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + v + 1) % curve.curveCBPts.Count];
                                        }
                                        else
                                        {
                                            if (v > 0)
                                            {
                                                adjPreviousJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + v - 1) % curve.curveCBPts.Count];
                                            }
                                            if (v < curve.curveCBPts.Count - 1)
                                            {
                                                adjNextJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + v + 1) % curve.curveCBPts.Count];
                                            }
                                        }

                                        if (adjPreviousJoint != null && adjPreviousJoint.IsJointPoint && adjNextJoint != null && adjNextJoint.IsJointPoint)
                                        {
                                            hasValidJointSelection = true;
                                            jointPtList.Add(cbPt);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int v = 0; v < curve.points.Count; v++)
                            {
                                LanlaNor.CubicPoint cbPt = (LanlaNor.CubicPoint)curve.points[v];
                                if (cbPt.selected)
                                {
                                    hasJointSelection = true;
                                    if (curve.points.Count > 2)
                                    {
                                        if (v != 0 && v != curve.points.Count - 1)
                                        {
                                            hasValidJointSelection = true;
                                            jointPtList.Add(cbPt);
                                        }
                                        else if (curve.isEnclosed)
                                        {
                                            hasValidJointSelection = true;
                                            jointPtList.Add(cbPt);
                                        }
                                    }
                                }
                            }
                        }

                        // Characters with no eligible point are left out, so every unit built
                        // below has at least one point.
                        if (jointPtList.Count > 0)
                        {
                            characterHolders.Add(characterHolder);
                            verts.Add(jointPtList);
                        }
                    }
                }
                // Falls back to the single highlighted point only when nothing is selected,
                // matching HasValidSelection. Any selected point, eligible or not, prevents the
                // fallback.
                if (!hasJointSelection && !hasValidJointSelection)
                {
                    characterHolders = new ArrayList();
                    verts = new ArrayList();
                    CharacterHolder chExtrusion = modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter;
                    if (chExtrusion != null && !chExtrusion.HasCurveBreakPoints)
                    {
                        Curve curve = (Curve)(((LanlaNor.CurveCharacter)chExtrusion.CharacterObject).curves[0]);
                        if (chExtrusion.IsCBCurve)
                        {
                            int highlightedPtIndex = modelDesigner.streamLineEngine.highlightedCBCurvePtIndex;
                            if (highlightedPtIndex > -1)
                            {
                                LanlaNor.CBCurvePoint cbPt = (LanlaNor.CBCurvePoint)curve.curveCBPts[highlightedPtIndex];
                                if (cbPt.IsJointPoint && curve.curveCBPts.Count > 2)
                                {
                                    CBCurvePoint adjPreviousJoint = null;
                                    CBCurvePoint adjNextJoint = null;
                                    if (curve.isEnclosed)
                                    {
                                        adjPreviousJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + highlightedPtIndex - 1) % curve.curveCBPts.Count];
                                        adjNextJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + highlightedPtIndex + 1) % curve.curveCBPts.Count];
                                    }
                                    else
                                    {
                                        if (highlightedPtIndex > 0)
                                        {
                                            adjPreviousJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + highlightedPtIndex - 1) % curve.curveCBPts.Count];
                                        }
                                        if (highlightedPtIndex < curve.curveCBPts.Count - 1)
                                        {
                                            adjNextJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + highlightedPtIndex + 1) % curve.curveCBPts.Count];
                                        }
                                    }

                                    if (adjPreviousJoint != null && adjPreviousJoint.IsJointPoint && adjNextJoint != null && adjNextJoint.IsJointPoint)
                                    {
                                        characterHolders.Add(chExtrusion);
                                        ArrayList list = new ArrayList();
                                        list.Add(cbPt);
                                        verts.Add(list);
                                    }
                                }
                            }
                        }
                        else
                        {
                            int highlightedPtIndex = modelDesigner.streamLineEngine.highlightedCubicPtIndex;
                            if (highlightedPtIndex > -1)
                            {
                                LanlaNor.CubicPoint cubicPt = (LanlaNor.CubicPoint)curve.points[highlightedPtIndex];

                                if (curve.points.Count > 2)
                                {
                                    if (highlightedPtIndex != 0 && highlightedPtIndex != curve.points.Count - 1)
                                    {
                                        characterHolders.Add(chExtrusion);
                                        ArrayList list = new ArrayList();
                                        list.Add(cubicPt);
                                        verts.Add(list);
                                    }
                                    else if (curve.isEnclosed)
                                    {
                                        characterHolders.Add(chExtrusion);
                                        ArrayList list = new ArrayList();
                                        list.Add(cubicPt);
                                        verts.Add(list);
                                    }
                                }
                            }
                        }
                    }
                }
                // Nothing is changed and no undo key is opened when no character qualified;
                // extrudeGroupSorted then stays false and callers do nothing more.
                if (characterHolders.Count > 0)
                {
                    // The temporary key is created before any curve is edited, so
                    // RecoverFromTemperaryKey can restore the curves exactly.
                    modelDesigner.undoRedoManager.CreateTemperarySplineKey("Chamfer spline", characterHolders, true);
                    this.extrudeGroupSorted = true;
                    this.totalExtrudeAmount = 0;
                    // j counts every point added into selectionCenter so that the sum can be
                    // averaged at the end.
                    selectionCenter = Vector3.Zero;
                    int j = 0;
                    for (int i = 0; i < characterHolders.Count; i++)
                    {
                        CharacterHolder ch = (CharacterHolder)characterHolders[i];
                        ArrayList chVerts = (ArrayList)verts[i];
                        CurveCharacter mCharacter = (CurveCharacter)ch.CharacterObject;
                        Curve curve = (Curve)mCharacter.curves[0];

                        // Curve points are stored in the character's local space; this matrix maps
                        // them to world space for the centre and for the highlighted clamp points.
                        Matrix curveHoldingMatrix = mCharacter.GetCurveHoldingMatrix();
                        ArrayList vertsA = new ArrayList();
                        ArrayList vertsC = new ArrayList();
                        ArrayList vertsB = new ArrayList();

                        ArrayList vertsAdjA = new ArrayList();
                        ArrayList vertsAdjB = new ArrayList();

                        ArrayList originalPositionsA = new ArrayList();
                        ArrayList originalPositionsB = new ArrayList();
                        ArrayList originalDirsA = new ArrayList();
                        ArrayList originalDirsB = new ArrayList();
                        ArrayList angles = new ArrayList();
                        ArrayList maxDistsA = new ArrayList();
                        ArrayList maxDistsB = new ArrayList();


                        if (curve.IsCBCurve)
                        {
                            ArrayList curveCBPts = new ArrayList();

                            // Rebuilds the point list, inserting two new points right after each
                            // picked point. A picked point P becomes the ordered run P, newPt,
                            // newHandle: P is the A side, newPt the C middle point and newHandle
                            // the B side.
                            for (int k = 0; k < curve.curveCBPts.Count; k++)
                            {

                                LanlaNor.CBCurvePoint pt = (LanlaNor.CBCurvePoint)curve.curveCBPts[k];
                                curveCBPts.Add(pt);
                                // Every point of the curve is added to the centre, not only picked
                                // ones.
                                selectionCenter += Vector3.TransformCoordinate(pt.vPos, curveHoldingMatrix);
                                j++;
                                // Neighbours are read from the original list, which has not been
                                // replaced yet. Modulo only matters on closed curves, since on
                                // open curves the end points are never picked.
                                if (chVerts.Contains(pt))
                                {
                                    LanlaNor.CBCurvePoint preJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + k - 1) % curve.curveCBPts.Count];
                                    LanlaNor.CBCurvePoint nextJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(k + 1) % curve.curveCBPts.Count];

                                    // The picked point is deselected because it becomes the A end
                                    // of the cut.
                                    pt.selected = false;
                                    // Both new points start at the picked point's position, so the
                                    // curve shape is unchanged until a non-zero amount is applied.
                                    CBCurvePoint newPt = new CBCurvePoint(pt.vPos, true, false);

                                    curveCBPts.Add(newPt);
                                    CBCurvePoint newHandle = new CBCurvePoint(pt.vPos, false, false);
                                    curveCBPts.Add(newHandle);

                                    vertsA.Add(pt);
                                    vertsC.Add(newPt);
                                    vertsB.Add(newHandle);

                                    originalPositionsA.Add(pt.vPos);
                                    originalPositionsB.Add(pt.vPos);

                                    // dirA points toward the previous neighbour and dirB toward
                                    // the next one. Both are unit vectors taken before any move,
                                    // so later moves are measured from the original corner.
                                    originalDirsA.Add(My3DUtil.NormalizeVector3(preJoint.vPos - pt.vPos));
                                    originalDirsB.Add(My3DUtil.NormalizeVector3(nextJoint.vPos - pt.vPos));

                                    // Stores half the corner angle. MoveExtrudeGroup passes it to
                                    // Sin and Cos to place the middle point.
                                    angles.Add(0.5f * My3DUtil.GetAngleBetweenTwoVectors(preJoint.vPos - pt.vPos, nextJoint.vPos - pt.vPos));

                                    // The travel limit on each side is the full edge length,
                                    // halved when the neighbour on that side is also picked so the
                                    // two cuts meet in the middle. Example: an edge of 4 between
                                    // two picked points gives each side a limit of 2.
                                    float dA = (preJoint.vPos - pt.vPos).Length();
                                    if (chVerts.Contains(preJoint))
                                    {
                                        dA *= 0.5f;
                                    }
                                    float dB = (nextJoint.vPos - pt.vPos).Length();
                                    if (chVerts.Contains(nextJoint))
                                    {
                                        dB *= 0.5f;
                                    }

                                    maxDistsA.Add(dA);
                                    maxDistsB.Add(dB);
                                }
                            }
                            // The curve now holds the expanded list. From here on, neighbour
                            // lookups must use this list.
                            curve.curveCBPts = curveCBPts;

                            // Each A point's neighbour is the point before it in the new list.
                            // That is the original previous point, or the B point of that point's
                            // own chamfer when it was also picked.
                            foreach (LanlaNor.CBCurvePoint oldPt in vertsA)
                            {
                                for (int k = 0; k < curve.curveCBPts.Count; k++)
                                {
                                    LanlaNor.CBCurvePoint pt = (LanlaNor.CBCurvePoint)curve.curveCBPts[k];
                                    LanlaNor.CBCurvePoint preJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + k - 1) % curve.curveCBPts.Count];
                                    LanlaNor.CBCurvePoint nextJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(k + 1) % curve.curveCBPts.Count];
                                    if (pt == oldPt)
                                    {
                                        vertsAdjA.Add(preJoint);
                                        break;
                                    }
                                }
                            }

                            // Each B point's neighbour is the point after it in the new list,
                            // which is always an original point because the inserted run ends with
                            // the B point.
                            foreach (LanlaNor.CBCurvePoint oldPt in vertsB)
                            {
                                for (int k = 0; k < curve.curveCBPts.Count; k++)
                                {
                                    LanlaNor.CBCurvePoint pt = (LanlaNor.CBCurvePoint)curve.curveCBPts[k];
                                    LanlaNor.CBCurvePoint preJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(curve.curveCBPts.Count + k - 1) % curve.curveCBPts.Count];
                                    LanlaNor.CBCurvePoint nextJoint = (LanlaNor.CBCurvePoint)curve.curveCBPts[(k + 1) % curve.curveCBPts.Count];
                                    if (pt == oldPt)
                                    {
                                        vertsAdjB.Add(nextJoint);
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Cubic curves get one new point per picked point: P stays as the A
                            // side and the copy becomes the B side. vertsC stays empty here
                            // because the middle is shaped by tangents.
                            ArrayList curvePts = new ArrayList();
                            for (int k = 0; k < curve.points.Count; k++)
                            {
                                LanlaNor.CubicPoint pt = (LanlaNor.CubicPoint)curve.points[k];
                                curvePts.Add(pt);
                                selectionCenter += Vector3.TransformCoordinate(pt.vPos, curveHoldingMatrix);
                                j++;
                                if (chVerts.Contains(pt))
                                {
                                    LanlaNor.CubicPoint preJoint = (LanlaNor.CubicPoint)curve.points[(curve.points.Count + k - 1) % curve.points.Count];
                                    LanlaNor.CubicPoint nextJoint = (LanlaNor.CubicPoint)curve.points[(k + 1) % curve.points.Count];

                                    pt.selected = false;

                                    // The copy starts at the same position, so the curve is
                                    // unchanged until it is moved.
                                    LanlaNor.CubicPoint newPt = new CubicPoint(pt.vPos);
                                    curvePts.Add(newPt);

                                    vertsA.Add(pt);
                                    vertsB.Add(newPt);

                                    originalPositionsA.Add(pt.vPos);
                                    originalPositionsB.Add(pt.vPos);

                                    originalDirsA.Add(My3DUtil.NormalizeVector3(preJoint.vPos - pt.vPos));
                                    originalDirsB.Add(My3DUtil.NormalizeVector3(nextJoint.vPos - pt.vPos));

                                    angles.Add(0.5f * My3DUtil.GetAngleBetweenTwoVectors(preJoint.vPos - pt.vPos, nextJoint.vPos - pt.vPos));

                                    float dA = (preJoint.vPos - pt.vPos).Length();
                                    if (chVerts.Contains(preJoint))
                                    {
                                        dA *= 0.5f;
                                    }
                                    float dB = (nextJoint.vPos - pt.vPos).Length();
                                    if (chVerts.Contains(nextJoint))
                                    {
                                        dB *= 0.5f;
                                    }

                                    maxDistsA.Add(dA);
                                    maxDistsB.Add(dB);
                                }
                            }
                            // From here on the expanded list is in use, so the neighbour lookups
                            // below see the new points.
                            curve.points = curvePts;

                            // As for CB curves, the A neighbour is the point just before A in the
                            // new list, which may be the copy made for a picked previous point.
                            foreach (LanlaNor.CubicPoint oldPt in vertsA)
                            {
                                for (int k = 0; k < curve.points.Count; k++)
                                {
                                    LanlaNor.CubicPoint pt = (LanlaNor.CubicPoint)curve.points[k];
                                    LanlaNor.CubicPoint preJoint = (LanlaNor.CubicPoint)curve.points[(curve.points.Count + k - 1) % curve.points.Count];
                                    LanlaNor.CubicPoint nextJoint = (LanlaNor.CubicPoint)curve.points[(k + 1) % curve.points.Count];
                                    if (pt == oldPt)
                                    {
                                        vertsAdjA.Add(preJoint);
                                        break;
                                    }
                                }
                            }

                            // The B neighbour is the point just after the copy, an original point
                            // of the curve.
                            foreach (LanlaNor.CubicPoint oldPt in vertsB)
                            {
                                for (int k = 0; k < curve.points.Count; k++)
                                {
                                    LanlaNor.CubicPoint pt = (LanlaNor.CubicPoint)curve.points[k];
                                    LanlaNor.CubicPoint preJoint = (LanlaNor.CubicPoint)curve.points[(curve.points.Count + k - 1) % curve.points.Count];
                                    LanlaNor.CubicPoint nextJoint = (LanlaNor.CubicPoint)curve.points[(k + 1) % curve.points.Count];
                                    if (pt == oldPt)
                                    {
                                        vertsAdjB.Add(nextJoint);
                                        break;
                                    }
                                }
                            }

                        }


                        // All the lists of a unit are parallel: index i in each refers to the same
                        // picked point.
                        ExtrudeUnit extrudeUnit;
                        extrudeUnit = new ExtrudeUnit();
                        this.extrudeUnits.Add(extrudeUnit);
                        extrudeUnit.ch = ch;
                        extrudeUnit.vertsA = vertsA;
                        extrudeUnit.vertsC = vertsC;
                        extrudeUnit.vertsB = vertsB;

                        extrudeUnit.vertsAdjA = vertsAdjA;
                        extrudeUnit.vertsAdjB = vertsAdjB;

                        extrudeUnit.originalPositionsA = originalPositionsA;
                        extrudeUnit.originalPositionsB = originalPositionsB;

                        extrudeUnit.originalDirsA = originalDirsA;
                        extrudeUnit.originalDirsB = originalDirsB;
                        extrudeUnit.angles = angles;

                        extrudeUnit.maxDistsA = maxDistsA;
                        extrudeUnit.maxDistsB = maxDistsB;

                        // One flag per picked point and side, set by MoveExtrudeGroup when that
                        // side reached its limit and read by FinalUpdate.
                        extrudeUnit.maxAFlags = new bool[maxDistsA.Count];
                        extrudeUnit.maxBFlags = new bool[maxDistsB.Count];
                    }
                    // Averages the summed world positions. j is at least 3 here, because a
                    // qualifying curve needs more than two points.
                    selectionCenter *= 1.0f / j;
                }
            }

            /// <summary>
            /// Per-character record of a chamfer in progress. Each list is indexed by the picked
            /// point's position in vertsA; vertsC is filled only for CB curves.
            /// </summary>
            private class ExtrudeUnit
            {
                public CharacterHolder ch;

                /// <summary>
                /// vertsA are the original points moving toward the previous neighbour, and vertsB
                /// are the new points moving toward the next one.
                /// </summary>
                public ArrayList vertsA;
                /// <summary>
                /// The middle control point for each CB chamfer; MoveExtrudeGroup places it between
                /// A and B.
                /// </summary>
                public ArrayList vertsC;
                public ArrayList vertsB;

                /// <summary>
                /// The points just before each A and just after each B in the expanded list.
                /// FinalUpdate removes them when a cut reaches them.
                /// </summary>
                public ArrayList vertsAdjA;
                public ArrayList vertsAdjB;

                /// <summary>
                /// Both position lists hold the original corner position. MoveExtrudeGroup always
                /// places A and B from these values, so moves are absolute, not cumulative.
                /// </summary>
                public ArrayList originalPositionsA;
                public ArrayList originalPositionsB;
                public ArrayList originalDirsA;
                public ArrayList originalDirsB;
                /// <summary>
                /// Half corner angles, used to place the CB middle point.
                /// </summary>
                public ArrayList angles;
                /// <summary>
                /// Per-side travel limits, either the full edge length or half of it when the
                /// neighbour is also picked.
                /// </summary>
                public ArrayList maxDistsA;
                public ArrayList maxDistsB;

                /// <summary>
                /// True when the last move clamped that side to its limit, meaning the cut end sits
                /// on its neighbour.
                /// </summary>
                public bool[] maxAFlags;
                public bool[] maxBFlags;

                /// <summary>
                /// Runs once after the undo key is confirmed. Every neighbour that a clamped cut
                /// end landed on is removed, because it now coincides with that end. The curve's
                /// segments and the profile data are then rebuilt.
                /// </summary>
                internal void FinalUpdate()
                {
                    CurveCharacter cChar = (CurveCharacter)ch.CharacterObject;
                    Curve curve = (Curve)cChar.curves[0];

                    if (curve.IsCBCurve)
                    {
                        // Collects the neighbours to delete. A side is skipped when its own end
                        // point is already marked for deletion, so two cuts meeting on a shared
                        // edge remove only one point. Example: adjacent picked P and Q, both
                        // clamped: P's B side marks Q, then Q's A side sees Q marked and adds
                        // nothing.
                        ArrayList adjVerts = new ArrayList();
                        for (int i = 0; i < vertsA.Count; i++)
                        {
                            if (maxAFlags[i])
                            {
                                CBCurvePoint ptA = (CBCurvePoint)vertsA[i];
                                // The test checks the A point itself, not its neighbour, so a
                                // point already scheduled for deletion does not delete its own
                                // neighbour as well.
                                if (!adjVerts.Contains(ptA))
                                {
                                    CBCurvePoint ptAdjA = (CBCurvePoint)vertsAdjA[i];
                                    adjVerts.Add(ptAdjA);
                                }
                            }
                            if (maxBFlags[i])
                            {
                                CBCurvePoint ptB = (CBCurvePoint)vertsB[i];
                                if (!adjVerts.Contains(ptB))
                                {
                                    CBCurvePoint ptAdjB = (CBCurvePoint)vertsAdjB[i];
                                    adjVerts.Add(ptAdjB);
                                }
                            }
                        }
                        // generalFlag serves as a temporary keep mark: every point is marked true,
                        // points to delete are set false, and the survivors are copied in their
                        // original order. Any earlier flag value on these points is overwritten.
                        if (adjVerts.Count > 0)
                        {
                            ArrayList newCBCurvePoints = new ArrayList();
                            foreach (LanlaNor.CBCurvePoint pt in curve.curveCBPts)
                            {
                                pt.generalFlag = true;
                            }
                            foreach (LanlaNor.CBCurvePoint pt in adjVerts)
                            {
                                pt.generalFlag = false;
                            }
                            foreach (LanlaNor.CBCurvePoint pt in curve.curveCBPts)
                            {
                                if (pt.generalFlag)
                                {
                                    newCBCurvePoints.Add(pt);
                                }
                            }
                            curve.curveCBPts = newCBCurvePoints;
                        }
                        // CB curve units are rebuilt in every case, including when nothing was
                        // removed.
                        LanlaNor.Curve.BuildCBCurveUnits(cChar, curve);
                    }
                    else
                    {
                        ArrayList adjVerts = new ArrayList();
                        for (int i = 0; i < vertsA.Count; i++)
                        {
                            if (maxAFlags[i])
                            {
                                CubicPoint ptA = (CubicPoint)vertsA[i];
                                if (!adjVerts.Contains(ptA))
                                {
                                    CubicPoint ptAdjA = (CubicPoint)vertsAdjA[i];
                                    adjVerts.Add(ptAdjA);

                                    // Before the neighbour is dropped, the A end takes over its
                                    // inTangent so the incoming segment keeps the neighbour's
                                    // shape.
                                    ptA.inTangent = ptAdjA.inTangent;
                                }
                            }
                            if (maxBFlags[i])
                            {
                                CubicPoint ptB = (CubicPoint)vertsB[i];
                                if (!adjVerts.Contains(ptB))
                                {
                                    CubicPoint ptAdjB = (CubicPoint)vertsAdjB[i];
                                    adjVerts.Add(ptAdjB);

                                    // Likewise the B end takes over the removed neighbour's
                                    // outTangent.
                                    ptB.outTangent = ptAdjB.outTangent;
                                }
                            }
                        }

                        if (adjVerts.Count > 0)
                        {
                            ArrayList newCBCurvePoints = new ArrayList();
                            foreach (LanlaNor.CubicPoint pt in curve.points)
                            {
                                pt.generalFlag = true;
                            }
                            foreach (LanlaNor.CubicPoint pt in adjVerts)
                            {
                                pt.generalFlag = false;
                            }
                            foreach (LanlaNor.CubicPoint pt in curve.points)
                            {
                                if (pt.generalFlag)
                                {
                                    newCBCurvePoints.Add(pt);
                                }
                            }
                            curve.points = newCBCurvePoints;
                        }
                        // Rebuilds the segment data of curve 0 after points were removed.
                        LanlaNor.CurveCharacter.SetupCurveSegment(cChar, 0);
                    }
                    // Profile data is recomputed after the curve changes.
                    ch.ComputeProfileData();
                }
            }

            /// <summary>
            /// Apply button handler: the numeric control supplies the amount, and zero is not
            /// allowed.
            /// </summary>
            void btnExtrude_Click(object sender, EventArgs e)
            {
                this.ApplyExtrudeCommand(false, null);
            }
            /// <summary>
            /// One-shot chamfer with a fixed amount. It builds the group, moves it to the amount,
            /// confirms the undo key, runs FinalUpdate for each unit and then reports the modified
            /// curves. extrudeAmountIn, when given, overrides the numeric control.
            /// </summary>
            private void ApplyExtrudeCommand(bool allow0Extrusion, LanlaNor.ReferenceFloat extrudeAmountIn)
            {
                // Nothing happens while the UI is blocked, while a drag group is active or while a
                // preview form is open.
                if (this.modelDesigner.UIProcessBlocked)
                {
                    return;
                }

                if (this.extrudeGroupSorted)
                {
                    return;
                }
                if (this.extrudPreviewForm != null)
                {
                    return;
                }
                float extrudedAmount = 0.0f;
                // The numeric control's value is read first and replaced by extrudeAmountIn when
                // one is passed.
                extrudedAmount = (float)modelDesigner.mainForm.vertexModControl.curveChamferCtrl.nudPtxPairExtrude.Value;
                if (extrudeAmountIn != null)
                {
                    extrudedAmount = extrudeAmountIn.f;
                }

                // A zero amount returns early unless allow0Extrusion is set.
                if (extrudedAmount == 0 && !allow0Extrusion)
                {
                    return;
                }


                // Clears any leftover state so CreateExtrudeGroup starts from scratch.
                this.extruded = false;
                this.beveled = false;
                this.extrudeGroupSorted = false;
                this.extrudeUnits.Clear();
                if (extrudedAmount != 0)
                {
                    try
                    {
                        // CreateExtrudeGroup opens the temporary key. If no point qualifies,
                        // extrudeGroupSorted stays false and nothing else is done.
                        this.CreateExtrudeGroup();
                        if (this.extrudeGroupSorted)
                        {
                            // Snapping is off and no direction is given, so the points are placed
                            // purely by the amount.
                            this.MoveExtrudeGroup(false, extrudedAmount, Vector3.Zero);
                            //apply the temporary keys
                            modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                            // FinalUpdate runs after the key is confirmed, so neighbour removal
                            // happens on the confirmed state.
                            ArrayList detailHolders = new ArrayList();
                            foreach (ExtrudeUnit extrudeUnit in extrudeUnits)
                            {
                                extrudeUnit.FinalUpdate();
                                detailHolders.Add(extrudeUnit.ch);
                            }
                            modelDesigner.OnCurveModified(detailHolders);
                        }
                    }
                    catch (Exception exc)
                    {
                        // The exception text is shown only in debug mode; otherwise the failure
                        // shows no message.
                        if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
                        {
                            System.Windows.Forms.MessageBox.Show(exc.ToString());
                        }
                        this.extruded = false;
                        this.beveled = false;
                        this.extrudeGroupSorted = false;
                        this.extrudeUnits.Clear();
                        // Any failure rolls the characters back to the temporary key.
                        modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                    }

                    // Both flags are cleared on success and on failure. extrudeUnits keeps the
                    // finished units until the next clear.
                    this.extruded = false;
                    this.extrudeGroupSorted = false;

                }
            }

            /// <summary>
            /// Opens the preview form only when the UI is free, cursor-direction extrusion is off,
            /// no group or preview exists, and the current character is a mesh object.
            /// </summary>
            void btnPreview_Click(object sender, EventArgs e)
            {
                if (this.modelDesigner.UIProcessBlocked)
                {
                    return;
                }
                if (this.extrudeInCursorDirectionInternal)
                {
                    return;
                }

                if (this.extrudeGroupSorted)
                {
                    return;
                }
                if (this.extrudPreviewForm != null)
                {
                    return;
                }

                if (this.modelDesigner.characterCurrent != null && this.modelDesigner.characterCurrent.isMeshObject)
                {
                    this.extrudPreviewForm = new ExtrusionPreviewFormDerived(this, this.graphicWindow, null);
                    this.extrudPreviewForm.Show();
                }
            }

            private bool ExtrudPreview()
            {
                return false;
            }

            /// <summary>
            /// Forwards the numeric control's current value to an open preview form; without a form
            /// it does nothing.
            /// </summary>
            private void OnExtrudValueChanged()
            {
                if (this.extrudPreviewForm != null)
                {
                    float currentExtrudeAmount = (float)modelDesigner.mainForm.vertexModControl.curveChamferCtrl.nudPtxPairExtrude.Value;
                    this.extrudPreviewForm.OnExtrudValueChanged(currentExtrudeAmount);
                }
            }
            /// <summary>
            /// Queues a drag move instead of applying it at once. Moves that arrive before the next
            /// Update add to the queued distance.
            /// </summary>
            private void MoveExtrudeGroupFromSCR(float cursorMove, Vector3 cursorDir)
            {
                if (moveExtrudeGroupCueInfo != null)
                {
                    moveExtrudeGroupCueInfo.AddAmount(cursorMove);
                    return;
                }
                moveExtrudeGroupCueInfo = new MoveExtrudeGroupCueInfo(this, cursorMove, cursorDir);
            }
            /// <summary>
            /// Turns a queued pixel distance into a world-space amount and applies it. The world
            /// size of one pixel is taken at the depth of selectionCenter, so a drag feels the same
            /// whether the curve is near or far.
            /// </summary>
            private void MoveExtrudeGroupFromSCRFromCueInfo(float cursorMove, Vector3 cursorDir)
            {
                if (this.extrudeUnits.Count > 0)
                {
                    // Fine mode scales the pixel move down by fineTransformNavigateSpeed.
                    if (modelDesigner.IsSmallTransformIncreament)
                    {
                        cursorMove = cursorMove * LanlaNor.AbstractGraphicWindow.fineTransformNavigateSpeed;
                    }

                    float deltaExtrusion = 0.0f;
                    LanlaNor.AbstractGraphicWindow.PresentTarget renderTarget = this.graphicWindow.selectedPresentTarget;

                    Vector3 vEyePt = renderTarget.vEyePt;
                    Vector3 eyeLookAtDir = renderTarget.vEyeLookAtPt - renderTarget.vEyePt;
                    eyeLookAtDir.Normalize();
                    // Removes the part of cursorDir along the view direction, leaving its
                    // direction within the screen plane.
                    cursorDir = My3DUtil.NormalizeVector3(cursorDir - Vector3.Dot(cursorDir, eyeLookAtDir) * eyeLookAtDir);

                    // Depth is measured to the selection centre. If that centre lies outside the
                    // clipping planes, the look-at point is used instead.
                    Vector3 view = this.selectionCenter - renderTarget.vEyePt;
                    if (!renderTarget.cursorClerk.IsWorldPointBetweenClippingPlane(selectionCenter))
                    {
                        view = renderTarget.vEyeLookAtPt - renderTarget.vEyePt;
                    }
                    // tan 22.5° is the half-angle of a 45° view, so 2 * distance spans that view's
                    // height at this depth.
                    float distance = System.Math.Abs(Vector3.Dot(eyeLookAtDir, view)) *
                            (float)System.Math.Tan((double)LanlaNor.Geometry.DegreeToRadian(22.5f));

                    // Clamps the distance to between 0 and 1000 times the current object's radius.
                    distance = Math.Max(0.0f * modelDesigner.characterCurrent.CharacterObject.ObjectRadius, distance);
                    distance = Math.Min(1000.0f * modelDesigner.characterCurrent.CharacterObject.ObjectRadius, distance);
                    // Example: depth 10 gives distance 10 * 0.4142 = 4.142, and a 20-pixel move on
                    // an 800-pixel-high buffer adds 2 * 4.142 * 20 / 800 ≈ 0.207.
                    deltaExtrusion = 2.0f * distance * cursorMove / this.graphicWindow.selectedPresentTarget.backBufferHeight;
                    // The total is signed and accumulates; MoveExtrudeGroup takes its absolute
                    // value, and the on-screen text shows the absolute value too.
                    this.TotalExtrudeAmount = this.TotalExtrudeAmount + deltaExtrusion;
                    this.MoveExtrudeGroup(true, this.TotalExtrudeAmount, cursorDir);
                    // Shows the current amount in the graphic window as a unit string.
                    LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = LanlaNor.My3DUtil.ConvertFloatValueToUnitString(System.Math.Abs(this.TotalExtrudeAmount));
                    if (updateAllViews)
                    {
                        this.graphicWindow.UpdateAllViews();
                    }
                }
            }

            /// <summary>
            /// Places every A, B and C point for the given amount, measuring from the original
            /// corner each time, so calling it again with a new amount replaces the previous
            /// placement. The snappingAlowed and cursorDir arguments are not read here.
            /// </summary>
            private void MoveExtrudeGroup(bool snappingAlowed, float amount, Vector3 cursorDir)
            {
                // testPtsBold is rebuilt on each call with the world positions of the ends clamped
                // by this move.
                ModelDesigner.testPtsBold.Clear();
                if (this.extrudeUnits != null && this.extrudeUnits.Count > 0)
                {
                    this.extruded = true;
                    // Negative amounts chamfer the same as positive ones. Example: -0.5 and 0.5
                    // give identical points.
                    amount = (float)System.Math.Abs(amount);

                    foreach (ExtrudeUnit extrudeUnit in this.extrudeUnits)
                    {
                        CurveCharacter cChar = (CurveCharacter)extrudeUnit.ch.CharacterObject;
                        Curve curve = (Curve)cChar.curves[0];
                        Matrix curveHoldingMatrix = cChar.GetCurveHoldingMatrix();
                        if (curve.IsCBCurve)
                        {
                            for (int i = 0; i < extrudeUnit.vertsA.Count; i++)
                            {
                                LanlaNor.CBCurvePoint ptA = (LanlaNor.CBCurvePoint)extrudeUnit.vertsA[i];
                                LanlaNor.CBCurvePoint ptB = (LanlaNor.CBCurvePoint)extrudeUnit.vertsB[i];

                                LanlaNor.CBCurvePoint adjPtA = (LanlaNor.CBCurvePoint)extrudeUnit.vertsAdjA[i];
                                LanlaNor.CBCurvePoint adjPtB = (LanlaNor.CBCurvePoint)extrudeUnit.vertsAdjB[i];

                                Vector3 vA = (Vector3)extrudeUnit.originalPositionsA[i];
                                Vector3 vB = (Vector3)extrudeUnit.originalPositionsB[i];

                                Vector3 dirA = (Vector3)extrudeUnit.originalDirsA[i];
                                Vector3 dirB = (Vector3)extrudeUnit.originalDirsB[i];
                                float angle = (float)extrudeUnit.angles[i];

                                // Each side is clamped separately to its limit, and its flag
                                // records the clamp. Example: with amount 3 and limits 2 and 5, A
                                // moves 2 with its flag set and B moves 3.
                                float amountA = amount;
                                extrudeUnit.maxAFlags[i] = false;
                                if (amountA >= (float)extrudeUnit.maxDistsA[i])
                                {
                                    amountA = (float)extrudeUnit.maxDistsA[i];
                                    extrudeUnit.maxAFlags[i] = true;
                                }

                                float amountB = amount;
                                extrudeUnit.maxBFlags[i] = false;
                                if (amountB >= (float)extrudeUnit.maxDistsB[i])
                                {
                                    amountB = (float)extrudeUnit.maxDistsB[i];
                                    extrudeUnit.maxBFlags[i] = true;
                                }


                                // A moves from the original corner toward the previous neighbour,
                                // and B moves toward the next one.
                                ptA.vPos = vA + (amountA) * (dirA);

                                ptB.vPos = vB + amountB * (dirB);


                                // The CB middle point sits on the bisector between A and B, pulled
                                // back toward the corner.
                                LanlaNor.CBCurvePoint handle = (LanlaNor.CBCurvePoint)extrudeUnit.vertsC[i];

                                Vector3 po1 = ptA.vPos;
                                Vector3 po2 = ptB.vPos;
                                Vector3 mid = 0.5f * (po1 + po2);

                                Vector3 handlePos = mid;
                                // dirA + dirB points from the corner into the angle, so the
                                // negated unit vector points from the chord midpoint back toward
                                // the corner.
                                Vector3 dirAB = (dirA + dirB);
                                dirAB = -My3DUtil.NormalizeVector3(dirAB);

                                // Offset of the middle point from the chord midpoint: half the
                                // chord length times (1 - sin θ) / cos θ, where θ is the stored
                                // half angle. Example: a 90° corner moved by 1 gives a half chord
                                // of 0.7071 and θ = 45°, so dd = 0.7071 * 0.4142 ≈ 0.293.
                                float dd = (po1 - mid).Length() * (1 - (float)System.Math.Sin(angle)) / (float)System.Math.Cos(angle);

                                // For a straight corner (θ = 90°) the formula gives 0/0; the guard
                                // then leaves the middle point at the chord midpoint.
                                if (!float.IsNaN(dd) && !float.IsInfinity(dd))
                                {
                                    handlePos = mid + dd * dirAB;
                                }
                                handle.vPos = handlePos;

                                // Clamped ends are added in world space through the curve holding
                                // matrix.
                                if (extrudeUnit.maxAFlags[i])
                                {
                                    ModelDesigner.testPtsBold.Add(Vector3.TransformCoordinate(ptA.vPos, curveHoldingMatrix));
                                  
                                }
                                if (extrudeUnit.maxBFlags[i])
                                {
                                    ModelDesigner.testPtsBold.Add(Vector3.TransformCoordinate(ptB.vPos, curveHoldingMatrix));
                                  
                                }
                            }
                            // CB curve units are rebuilt so the new positions take effect.
                            LanlaNor.Curve.BuildCBCurveUnits(cChar, curve);
                        }
                        else
                        {
                            for (int i = 0; i < extrudeUnit.vertsA.Count; i++)
                            {
                                LanlaNor.CubicPoint ptA = (LanlaNor.CubicPoint)extrudeUnit.vertsA[i];
                                LanlaNor.CubicPoint ptB = (LanlaNor.CubicPoint)extrudeUnit.vertsB[i];

                                LanlaNor.CubicPoint adjPtA = (LanlaNor.CubicPoint)extrudeUnit.vertsAdjA[i];
                                LanlaNor.CubicPoint adjPtB = (LanlaNor.CubicPoint)extrudeUnit.vertsAdjB[i];

                                Vector3 vA = (Vector3)extrudeUnit.originalPositionsA[i];
                                Vector3 vB = (Vector3)extrudeUnit.originalPositionsB[i];

                                Vector3 dirA = (Vector3)extrudeUnit.originalDirsA[i];
                                Vector3 dirB = (Vector3)extrudeUnit.originalDirsB[i];
                                float angle = (float)extrudeUnit.angles[i];

                                float amountA = amount;
                                extrudeUnit.maxAFlags[i] = false;
                                if (amountA >= (float)extrudeUnit.maxDistsA[i])
                                {
                                    amountA = (float)extrudeUnit.maxDistsA[i];
                                    extrudeUnit.maxAFlags[i] = true;
                                }

                                float amountB = amount;
                                extrudeUnit.maxBFlags[i] = false;
                                if (amountB >= (float)extrudeUnit.maxDistsB[i])
                                {
                                    amountB = (float)extrudeUnit.maxDistsB[i];
                                    extrudeUnit.maxBFlags[i] = true;
                                }


                                ptA.vPos = vA + (amountA) * (dirA);

                                ptB.vPos = vB + amountB * (dirB);

                                // Tangent length on the cut side is 1.7 times the distance each
                                // end moved. Example: amountA 2 gives an outTangent of length 3.4
                                // along -dirA.
                                float inTangentA = 1.7f * amountA;
                                float inTangentB = 1.7f * amountB;

                                ptA.outTangent = -inTangentA * dirA;
                                ptB.inTangent = inTangentB * dirB;

                                // A flat cut zeroes the tangents on the cut side, so the cut edge
                                // has no bulge.
                                if (this.isFlatCut)
                                {
                                    ptA.outTangent = 0 * dirA;
                                    ptB.inTangent = 0 * dirB;
                                }

                                // The outer tangents point along the edge to the neighbour with a
                                // quarter of its length, which is the same as -0.25 * (adjPtA -
                                // ptA). Example: a neighbour 8 units away gives length 2.
                                ptA.inTangent = -0.25f * (adjPtA.vPos - ptA.vPos).Length() * My3DUtil.NormalizeVector3((adjPtA.vPos - ptA.vPos));
                               ptB.outTangent = 0.25f * (adjPtB.vPos - ptB.vPos).Length() * My3DUtil.NormalizeVector3((adjPtB.vPos - ptB.vPos));

                                if (extrudeUnit.maxAFlags[i])
                                {
                                    ModelDesigner.testPtsBold.Add(Vector3.TransformCoordinate(ptA.vPos, curveHoldingMatrix));
                                }
                                if (extrudeUnit.maxBFlags[i])
                                {
                                    ModelDesigner.testPtsBold.Add(Vector3.TransformCoordinate(ptB.vPos, curveHoldingMatrix));
                                }
                            }
                            // Rebuilds the segment data of curve 0 for the cubic curve.
                            CurveCharacter.SetupCurveSegment(cChar, 0);

                        }
                        // Profile data is recomputed after each move so the views show the new
                        // shape.
                        extrudeUnit.ch.ComputeProfileData();


                    }
                }
            }

            /// <summary>
            /// Ends a drag. If points were moved, the key is confirmed, each unit runs FinalUpdate
            /// and the curves are reported as modified; otherwise the key is unconfirmed. The group
            /// state is reset either way on a left-button release.
            /// </summary>
            public override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                // Without a selection, the event goes on only in channeled mode, with a
                // highlighted curve and a highlighted cubic index above 0. An index of 0 or -1
                // returns before the base handler runs.
                if (!hasSelection)
                {
                    if(!isInChanneledOperationMode || modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter == null)
                    {
                        return;
                    }
                    if(modelDesigner.streamLineEngine.highlightedCubicPtIndex <= 0) 
                    {
                        return;
                    }
                }
                // An open preview form owns the result, so releases are ignored, including the
                // base handler.
                if (this.extrudPreviewForm != null)
                {
                    return;
                }

                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    ModelDesigner.testPtsBold.Clear();
                    LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = null;
                    LanlaNor.AbstractGraphicWindow.ptTransformationOrigin = null;
                    this.snapPt = null;
                    // The key is touched only when a group was built; a press and release without
                    // enough movement leaves the undo state unchanged.
                    if (this.extrudeGroupSorted)
                    {
                        if (extruded)
                        {
                             // Confirmation comes before FinalUpdate, the same order
                             // ApplyExtrudeCommand uses.
                             modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                            ArrayList detailHolders = new ArrayList();
                            foreach (ExtrudeUnit extrudeUnit in extrudeUnits)
                            {
                                extrudeUnit.FinalUpdate();
                                detailHolders.Add(extrudeUnit.ch);
                            }
                            modelDesigner.OnCurveModified(detailHolders);
                        }
                        else
                        {
                            // A group that was built but never moved has its key unconfirmed
                            // rather than confirmed.
                            modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                        }
                    }

                    // Any queued move is also dropped, so a late Update cannot move points after
                    // the release.
                    extruded = false;
                    this.extrudeGroupSorted = false;
                    this.extrudeUnits.Clear();
                    this.moveExtrudeGroupCueInfo = null;

                    modelDesigner.changeFlags.selectionChanged = true;
                }
                

                base.OnMouseUp(sender, e);
            }


            /// <summary>
            /// Records the press point that OnMouseMove measures both the drag threshold and
            /// per-event deltas from. The selection gate is the same as in OnMouseUp.
            /// </summary>
            public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
            {

                if (!hasSelection)
                {
                    if (!isInChanneledOperationMode || modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter == null)
                    {
                        return;
                    }
                    if(modelDesigner.streamLineEngine.highlightedCubicPtIndex <= 0)
                    {
                        return;
                    }
                }
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {

                    // The saved position and the press point start out equal.
                    xSave = e.X;
                    ySave = e.Y;
                    mouseLeftBtnDownPt = new Vector2(e.X, e.Y);

                }
                base.OnMouseDown(sender, e);
            }


            /// <summary>
            /// Turns a left-button drag into chamfer amount. The group is built once the cursor
            /// leaves the threshold box around the press point, and after that each event's delta
            /// is queued for Update. Without a selection, the same channeled-mode gate as OnMouseUp
            /// applies.
            /// </summary>
            public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                if (!hasSelection)
                {
                    if (!isInChanneledOperationMode || modelDesigner.streamLineEngine.highlightedCubicPtCurveCharacter == null)
                    {
                        return;
                    }
                    if(modelDesigner.streamLineEngine.highlightedCubicPtIndex <= 0)
                    {
                        return;
                    }
                }
                if (((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left) && this.mouseLeftBtnDown)
                {
                    // The delta is taken from the previous event, and the saved position moves on
                    // right away.
                    int xDif = e.X - this.xSave;
                    int yDif = e.Y - this.ySave;

                    this.xSave = e.X;
                    this.ySave = e.Y;

                    // By default moving up gives a positive amount, since screen y grows downward;
                    // the invert option flips it.
                    float moveDistance = -yDif;
                    if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert)
                    {
                        moveDistance = -moveDistance;
                    }

                    // In left-right mode the horizontal delta replaces the vertical one, with its
                    // own invert option.
                    if ((AnimationDesignGraphicWindow.cursorLeftRightTransforming || AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert))
                    {
                        moveDistance = -xDif;
                        if (AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                        {
                            moveDistance = -moveDistance;
                        }
                    }
                    // Zero-length events are skipped unless cursor-direction mode is on
                    // internally.
                    if (System.Math.Abs(moveDistance) > 0 || this.extrudeInCursorDirectionInternal)
                    {
                        // The group is built only once per drag and never while a preview form is
                        // open. The move counters and the transform origin are reset first.
                        if (this.extrudeGroupSorted == false)
                        {
                            if (extrudPreviewForm == null)
                            {
                                this.accumulatedMove = 0;
                                performedMove = 0;
                                this.lastScaleReading = 0;
                                LanlaNor.AbstractGraphicWindow.ptTransformationOrigin = new LanlaNor.ReferencePoint(e.X, e.Y);
                                this.modelDesigner.transformManager.ResetMoveGizmoTransformationStartData();
                                // Example: with a threshold of 5, the cursor must move more than 5
                                // pixels from the press point on either axis before points are
                                // split.
                                int mouseMoveThreshold = ModelDesigner.MinMouseMoveExtrusionThreshold;
                                if (System.Math.Abs(this.mouseLeftBtnDownPt.X - e.X) > mouseMoveThreshold || System.Math.Abs(this.mouseLeftBtnDownPt.Y - e.Y) > mouseMoveThreshold)
                                {
                                    this.CreateExtrudeGroup();
                                }
                            }
                        }
                        // Moves are queued only after the group exists, so small jitter before the
                        // threshold does not change the curve.
                        if (this.extrudeGroupSorted)
                        {
                            // The flat-cut choice is re-read on every event, so switching the tool
                            // option mid-drag changes the next placement.
                            isFlatCut = isInChanneledOperationMode && modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated;

                            this.MoveExtrudeGroupFromSCR(moveDistance, Vector3.Zero);
                        }
                    }
                }

                base.OnMouseMove(sender, e);

            }
            /// <summary>
            /// When the mouse point is offset, the saved position is moved by the same difX and
            /// difY, so the next delta counts only real cursor movement.
            /// </summary>
            public override void OffsetMousePoint(System.Drawing.Point ptOld, System.Drawing.Point ptNew, int difX, int difY)
            {
                this.xSave = this.xSave + difX;
                this.ySave = this.ySave + difY;
                base.OffsetMousePoint(ptOld, ptNew, difX, difY);
            }
        }
}
