/*
 * Implements an interactive curve-creation tool with two modes: circle-bezier mode, which edits a
 * list of CB points, and standard mode, which edits cubic points with tangents. Begin syncs the
 * spline option controls, resumes editing when exactly one suitable curve character is selected,
 * and otherwise has OnBegin create a new curve object. Exit and ExitChannelOperation both go
 * through OnExit. OnExit hands a curve with more than one point to the designer and tidies
 * per-point state. In both modes it then clears the character so the next run starts fresh. Key
 * handling inserts or removes CB points for height and chamfer edits, RenderTwo draws arc centres
 * and connection lines, and the tool options persist in a DataSet table named "CreateCurveOp".
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;

using SlimDX;
using Matrix = SlimDX.Matrix;


namespace LanlaNor.AnimationDesign
{
    public partial class CreateCurveOp : BaseModelingOperation
    {
        /// <summary>
        /// Fires when the op is done; implying: the op is transforming into noraml editing state
        /// </summary>
        private void btnDone_Click(object sender, EventArgs e)
        {
            // A curve with zero or one point is never handed to the designer from this button; it
            // needs at least two points to be added.
            if (this.curveCharacter != null && this.curveCharacter.curves.Count > 0 && ((Curve)this.curveCharacter.curves[0]).points.Count > 1)
            {
                this.AddObjectIntoDesigner();
            }
        }

        private void OnCurveModified()
        {
            // modifyingExistingSpline is set in Begin only for a resumed spline that the designer
            // already lists in meshSplineCharacters, so newly created curves are not reported
            // through this path.
            if (this.modifyingExistingSpline)
            {
                this.modelDesigner.OnCurveModified(this.character);
            }
        }
        
        public override void BeforeUndoRedo()
        {
            // Runs before the base class does its undo/redo work, so the temporary point is
            // already gone by the time base.BeforeUndoRedo is called.
            RemoveTemporaryPoint();
            base.BeforeUndoRedo();
        }

        public override void Begin()
        {
            // Each run starts with tangent display off, and the auto-depth checkbox mirrors the
            // designer's current setting.
            this.modelDesigner.mainForm.bodyModControl.splineParamControl.cbxShowTangent.Checked = false;
            this.modelDesigner.mainForm.bodyModControl.splineParamControl.cbxAutoDepthInSplineCreation.Checked = this.modelDesigner.AutoDepthInSplineCreation;
            if (!this.iniTaskPerformed)
            {
                this.iniTaskPerformed = true;    
            }
            // refIsInCBMode is filled by LoadPrimitiveSettings. It is applied once here to restore
            // the spline-type radio button, then set to null so later Begin calls keep whatever
            // the user picked.
            if (this.modelDesigner.mainForm.bodyModControl.splineParamControl.refIsInCBMode != null)
            {
                this.modelDesigner.mainForm.bodyModControl.splineParamControl.rdbCBSpline.Checked = this.modelDesigner.mainForm.bodyModControl.splineParamControl.refIsInCBMode.b;
                this.modelDesigner.mainForm.bodyModControl.splineParamControl.refIsInCBMode = null;
            }
            base.Begin();

            // Selected CB points are gathered into this local list first. They are copied into the
            // selectedCBPts field only after OnBegin has set up the character.
            ArrayList selectedCBPts = new ArrayList();

            CharacterHolder tempCharacterHolder = null;
            ArrayList selCharList = this.modelDesigner.AllSelectedCharacters;
            // Editing resumes only when exactly one character is selected and it holds a
            // CurveCharacter. In every other case tempCharacterHolder stays null and a new curve
            // is created.
            if (selCharList.Count == 1)
            {
                CharacterHolder tmpHolder = (CharacterHolder)selCharList[0];
                if (tmpHolder.character != null && tmpHolder.character is CurveCharacter)
                {
                    Curve curve = (Curve)((CurveCharacter)tmpHolder.character).curves[0];
                    // A curve that has CB points is resumed in circle-bezier mode, and the CB
                    // points it already had selected are remembered.
                    if (curve.curveCBPts != null)
                    {
                        this.modelDesigner.mainForm.bodyModControl.splineParamControl.rdbCBSpline.Checked = true;
                        tempCharacterHolder = tmpHolder;
                        character = tempCharacterHolder;

                        foreach (CBCurvePoint cbPt in curve.curveCBPts)
                        {
                            if (cbPt.selected)
                            {
                                selectedCBPts.Add(cbPt);
                            }
                        }
                    }
                    else if (!curve.IsCBCurve && !curve.HasCurveBreakPoints)
                    {
                        // A plain cubic curve with no CB flag and no break points is resumed in
                        // standard mode. cpStart goes back to -1, and every existing point is
                        // flagged as having a customized tangent.
                        this.modelDesigner.mainForm.bodyModControl.splineParamControl.rdbStandardSpline.Checked = true;
                        tempCharacterHolder = tmpHolder;
                        character = tempCharacterHolder;
                        this.cpStart = -1;

                        this.refSnapPt_New = null;
                        foreach (CubicPoint cbPt in this.curve.points)
                        {
                            cbPt.tangentCustomized = true;
                        }
                    }
                }
            }


            // Only true when a curve was resumed and the designer already tracks it as a mesh
            // spline; OnCurveModified and the selection clearing in OnExit both depend on this
            // flag.
            this.modifyingExistingSpline = tempCharacterHolder != null && this.modelDesigner.meshSplineCharacters.Contains(tempCharacterHolder);
            // createNewObj is true only when nothing was resumed, so OnBegin builds a fresh curve
            // object.
            this.OnBegin(tempCharacterHolder == null);
            if (this.character != null)
            {
                this.curveCharacter.isInCurveEditMode = true;
                ((Curve)this.curveCharacter.curves[0]).highLightingCurveLine = true;
            }


            // The field list is replaced, not merged. Each carried-over point is marked
            // selectedInCreationTool, and the designer is told the selection changed.
            if (selectedCBPts.Count > 0)
            {
                this.selectedCBPts.Clear();
                foreach (CBCurvePoint cbPt in selectedCBPts)
                {
                    this.selectedCBPts.Add(cbPt);
                    cbPt.selectedInCreationTool = true;
                }

                this.modelDesigner.changeFlags.selectionChanged = true;
            }

            PutActivationThreadToSleep();
        }

        private void OnBegin(bool createNewObj)
        {
            // Every begin gets its own undo manager. It is cleared at the end of OnBegin, so the
            // setup steps below leave no history behind.
            this.undoRedoManager = new UndoRedoManager(this);
            this.refSnapPt_New = null;

            if (createNewObj)
            {
                // In circle-bezier mode a new curve starts with an empty CB point list and is
                // never a line list; its closed state comes from IsClosedCBCurve. In standard mode
                // lineList follows isLineListType.
                this.CreateACurveObject();
                if (this.curveCharacter != null)
                {
                    if (this.IsInCircleBezierMode)
                    {
                        this.curveCharacter.lineList = false;
                        this.curve.curveCBPts = new ArrayList();
                        this.curve.isEnclosed = this.IsClosedCBCurve;
                    }
                    else
                    {
                        this.curveCharacter.lineList = this.isLineListType;
                    }
                    this.curveCharacter.isInCurveEditMode = true;
                    ((Curve)this.curveCharacter.curves[0]).highLightingCurveLine = true;
                }
            }
            else
            {
                if (this.IsInCircleBezierMode)
                {
                    // For a resumed curve the direction is reversed: the tool's UI and options are
                    // read back from the curve rather than written to it.
                    this.modelDesigner.mainForm.bodyModControl.splineParamControl.cbxClosed.Checked = this.curve.isEnclosed;
                }
                else
                {
                    this.isLineListType = this.curveCharacter.lineList;
                }
            }
            this.undoRedoManager.Clear();
        }

        public override void Exit()
        {
            // The tooltip and the tangent screen-point lists are cleared before OnExit runs. The
            // mode flags are reset after it, together with the capture and highlight state.
            AbstractGraphicWindow.strToolTips = null;

            this.scrTangentPoints.Clear();
            this.scrTangentPoints_Temp.Clear();

            this.OnExit();

            this.IsMergingCBCurve = false;
            this.IsConvertingCBCurve = false;
            this.IsConvertingCubicCurve = false;
            this.chamfering = false;
            this.settingHeigh = false;

            this.capturedPt = null;
            this.capturedPtCB = null; 
            this.changeMade = false;
            this.inHandleHighLighted = false; 
            this.outHandleHighLighted = false; 
            this.cpturedTangentMoved = false;

            this.updateCueInfo = null;
            
            base.Exit();
        }

        private void OnExit()
        {
            // OnExit has two mode-specific branches. After either branch, a shared reset at the
            // end clears the selection and the per-run flags.
            if (this.IsInCircleBezierMode)
            {
                if (this.undoRedoManager != null)
                {
                    this.undoRedoManager.Clear();
                    this.undoRedoManager = null;
                }

                // Only a newly created curve loses its CB point selection on exit; a resumed
                // spline keeps it.
                if (!this.modifyingExistingSpline)
                {
                    this.ClearSelectedCBPts();
                }

                if (this.character != null && this.curveCharacter != null && this.curveCharacter.curves.Count > 0)
                {
                    this.character.changeFlags.transformed = true;
                    CharacterHolder targetCbHolder = this.character;


                    // The curve is added only when it has at least two points and the designer's
                    // own undo/redo is not running. Profile data is recomputed right after the
                    // add.
                    if (((Curve)this.curveCharacter.curves[0]).points.Count > 1 && !this.modelDesigner.undoRedoManager.inAction)
                    {
                        this.AddObjectIntoDesigner();
                        targetCbHolder.ComputeProfileData();
                    }


                    ((AbstractGraphicWindow)this.graphicWindow).UpdateAllViews();
                }

                // Clearing character here means the next Begin either resumes a selection or
                // builds a new curve.
                this.character = null;
                this.capturedCurvePt = null;
            }
            else
            {
                // The standard-mode branch first drops the last-created point and the snap
                // references, and clears the static transformation readout.
                this.lastCreatedCubicPt = null;
                this.refSnapPt_New = null;
                this.refSnapPt2 = null;
                AbstractGraphicWindow.strTransformationValueDisplay = null;

                if (undoRedoManager != null)
                {
                    this.undoRedoManager.Clear();
                    this.undoRedoManager = null;
                }

                if (this.character != null && this.curveCharacter != null && this.curveCharacter.curves.Count > 0)
                {
                    CharacterHolder targetCbHolder = (CharacterHolder)this.character;
                    Curve targetCurveCB = (Curve)this.curveCharacter.curves[0];

                    // Uses the same guard as the CB branch: at least two points, and no designer
                    // undo/redo in progress.
                    if (targetCurveCB.points.Count > 1 && !this.modelDesigner.undoRedoManager.inAction)
                    {
                        this.AddObjectIntoDesigner();
                    }

                    RemoveTemporaryPoint();

                    // Tangents are naturalized from index 0 onward, unless the curve contains a
                    // custom control shape.
                    if (!CurveCharacter.CurveContainsCusomeControlShape(this.curveCharacter))
                    {
                        ArrayList customizedPoints;
                        CurveCharacter.NaturalizeAllTangents(this.curveCharacter, 0, out customizedPoints);
                    }

                    // On an open curve, the outer tangents of the end points copy their inner
                    // ones. For points P0..Pn, P0.in becomes P0.out and Pn.out becomes Pn.in. A
                    // single-point curve only has its start adjusted.
                    if (!targetCurveCB.isEnclosed && targetCurveCB.points.Count > 0)
                    {
                        CubicPoint startPoint = (CubicPoint)targetCurveCB.points[0];
                        startPoint.inTangent = startPoint.outTangent;
                        if (targetCurveCB.points.Count > 1)
                        {
                            CubicPoint endPoint = (CubicPoint)targetCurveCB.points[targetCurveCB.points.Count - 1];
                            endPoint.outTangent = endPoint.inTangent;
                        }
                    }

                    // Resets the per-point editing state on every point, including the
                    // tangentCustomized flag that Begin set when resuming a curve.
                    foreach (CubicPoint cbPt in targetCurveCB.points)
                    {
                        cbPt.snappedToSplineVertex = false;
                        cbPt.ctrlPtA = null;
                        cbPt.ctrlPtB = null;
                        cbPt.isLineSegment = false;
                        cbPt.tangentCustomized = false;
                    }
                    targetCurveCB.NaturalizeWithOwnMethodEnabled = false;

                    targetCbHolder.ComputeProfileData();
                    ((AbstractGraphicWindow)this.graphicWindow).UpdateAllViews();
                }

                this.character = null;
                // byClicking and createMethodSet go back to their starting values, so the next run
                // chooses its creation method again.
                this.byClicking = true;
                this.createMethodSet = false;
                this.mouseDownSnapPt = null;
            }
            // This shared reset runs in both modes. cpStart returns to -1, the same value Begin
            // uses when resuming a standard curve.
            selectedCBPts.Clear();
            // Reset for the next run; Begin sets it again when a spline is resumed.
            this.modifyingExistingSpline = false;
            this.cpStart = -1;
            this.IsMergingCBCurve = false;
            this.IsConvertingCBCurve = false;
            this.IsConvertingCubicCurve = false;
            this.chamfering = false;
            this.settingHeigh = false;
            AbstractGraphicWindow.strTransformationValueDisplay = null;
            AbstractGraphicWindow.ptTransformationOrigin = null;
        }

        public override void OnActionCancelPerformed()
        {
            base.OnActionCancelPerformed();
        }

        public void GetBestFitViewInfo(out Vector3 vPos, out float radius, out bool emptyScene)
        {
            // These defaults are returned whenever the curve has fewer than two points: an empty
            // scene at the origin with radius 0. The method assumes curveCharacter is set and has
            // at least one curve.
            vPos = Vector3.Zero;
            radius = 0;
            emptyScene = true;

            Curve curve = (Curve)this.curveCharacter.curves[0];

            if (curve.points.Count > 1)
            {
                emptyScene = false;
                float minX = float.MaxValue;
                float minY = float.MaxValue;
                float minZ = float.MaxValue;
                float maxX = float.MinValue;
                float maxY = float.MinValue;
                float maxZ = float.MinValue;

                // Points are transformed by the curve's holding matrix, so the box is measured in
                // the space that matrix maps into, not in the curve's local space.
                Matrix curveHoldingMatrix = this.curveCharacter.GetCurveHoldingMatrix();

                foreach (CubicPoint cp in curve.points)
                {
                    Vector3 pt = Vector3.TransformCoordinate(cp.vPos, curveHoldingMatrix);

                    //calculate the bounding box
                    if (minX > pt.X)
                        minX = pt.X;
                    if (maxX < pt.X)
                        maxX = pt.X;
                    if (minY > pt.Y)
                        minY = pt.Y;
                    if (maxY < pt.Y)
                        maxY = pt.Y;
                    if (minZ > pt.Z)
                        minZ = pt.Z;
                    if (maxZ < pt.Z)
                        maxZ = pt.Z;
                }
                // The box's half-extents give both the centre and a radius equal to the
                // half-diagonal. For example, points (0,0,0) and (2,4,4) give half-extents
                // (1,2,2), centre (1,2,2) and radius 3.
                float rX = 0.5f * (maxX - minX);
                float rY = 0.5f * (maxY - minY);
                float rZ = 0.5f * (maxZ - minZ);

                vPos = new Vector3((minX + rX), (minY + rY), (minZ + rZ));
                radius = (float)Math.Sqrt(rX * rX + rY * rY + rZ * rZ);
                // If every point coincides, the radius is clamped to 1e-10 instead of 0.
                radius = Math.Max(radius, 0.0000000001f);
            }
        }
    

        #region Util methods

        #region IChannel members

        public override void SetAsChannelOperation()
        {
            // As a channel operation the tool always builds a new curve and never resumes a
            // selection. It records the designer's current character as the main selected one.
            this.firstSnapPtDetectedOnChannelOperation = false;
            this.mainSelectedCh = this.modelDesigner.characterCurrent;
            this.undoRedoManager = new UndoRedoManager(this);
            this.refSnapPt_New = null;


            this.CreateACurveObject();
            if (this.curveCharacter != null)
            {
                // Only the line-list flag is applied here; none of the circle-bezier setup that
                // OnBegin does is repeated.
                this.curveCharacter.lineList = this.isLineListType;
            }
            
            this.undoRedoManager.Clear();


            base.SetAsChannelOperation();
        }

        public override void ExitChannelOperation()
        {
            // Leaving channel mode runs the same commit and cleanup as a normal exit before the
            // base class runs.
            OnExit();
            base.ExitChannelOperation();                
        }
        #endregion IChannel members

        public override void SavePrimitiveSettings(System.Data.DataSet ds)
        {
            try
            {

                System.Data.DataTable dt = new System.Data.DataTable("CreateCurveOp");
                // The settings are written as a single-row table. If ds already holds a table with
                // this name, Add throws and none of this tool's settings are written.
                ds.Tables.Add(dt);

                
                dt.Columns.Add(new DataColumn("DeleteTemporaryPointOnExit", typeof(bool)) );
                dt.Columns.Add(new DataColumn("isLineListType", typeof(bool)));
                dt.Columns.Add(new DataColumn("numPoints", typeof(int)));

                dt.Columns.Add(new DataColumn("isRectangleType", typeof(bool)));
                dt.Columns.Add(new DataColumn("isSquareType", typeof(bool)));
                dt.Columns.Add(new DataColumn("isZeroCircleCenter", typeof(bool)));
                dt.Columns.Add(new DataColumn("IsInCircleBezierMode", typeof(bool)));


                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);

                dr["DeleteTemporaryPointOnExit"] = this.DeleteTemporaryPointOnExit;
                dr["isLineListType"] = this.isLineListType;
                dr["numPoints"] = this.numPoints;

                dr["isRectangleType"] = this.isRectangleType;
                dr["isSquareType"] = this.isSquareType;
                dr["isZeroCircleCenter"] = this.isZeroCircleCenter;
                // The circle-bezier flag is read from the radio button, not from
                // IsInCircleBezierMode.
                dr["IsInCircleBezierMode"] = this.modelDesigner.mainForm.bodyModControl.splineParamControl.rdbCBSpline.Checked;
            }
            catch(Exception err)
            {
                // Errors are swallowed and only shown in a message box in debugging mode.
                // base.SavePrimitiveSettings is still called either way.
                if(AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(err.ToString());
            }

            base.SavePrimitiveSettings(ds);
        }

        public override void LoadPrimitiveSettings(System.Data.DataSet ds)
        {
            try
            {
                System.Data.DataTable dt = ds.Tables["CreateCurveOp"];
                if (dt != null)
                {
                    // Only row 0 is read. An empty table throws here, and the catch below absorbs
                    // it.
                    DataRow dr = dt.Rows[0];
                    this.DeleteTemporaryPointOnExit = (bool)dr["DeleteTemporaryPointOnExit"];
                    // These column checks let a table that lacks the later columns still load. The
                    // three shape flags are read only when the numPoints column exists.
                    if (dt.Columns["isLineListType"] != null)
                        this.isLineListType = (bool)dr["isLineListType"];

                    if (dt.Columns["numPoints"] != null)
                    {
                        this.numPoints = (int)dr["numPoints"];

                        this.isRectangleType = (bool)dr["isRectangleType"];
                        this.isSquareType = (bool)dr["isSquareType"];
                        this.isZeroCircleCenter = (bool)dr["isZeroCircleCenter"];
                    }
                    // The mode is not applied directly. It is stored in refIsInCBMode, and the
                    // next Begin uses it once to set the radio button.
                    if (dt.Columns["IsInCircleBezierMode"] != null)
                        this.modelDesigner.mainForm.bodyModControl.splineParamControl.refIsInCBMode = new LanlaNor.ReferenceBoolean((bool)dr["IsInCircleBezierMode"]);
                }

            }
            catch(Exception err)
            {
                if(AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(err.ToString());
            }

            base.LoadPrimitiveSettings(ds);
        }
        

        #endregion Util methods


        public override void OnAppFormKeyDown(Object sender, KeyEventArgs e)
        {
            // Enter finishes the current spline in either mode.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                if (this.IsInCircleBezierMode)
                {
                    this.FinishCurrentSpline();
                }
                else
                {
                    this.FinishCurrentSpline();
                }
            }
            else if (this.IsInCircleBezierMode)
            {
                if (e.KeyCode == Keys.ShiftKey) // increased by a power of 2
                {
                    // Applies only in circle-bezier mode, on a curve that is not a full circle,
                    // when the first height item is circle-type.
                    if (this.curve != null && !this.curve.IsCBFullCircleCurve && this.heightItems != null && this.heightItems.Count > 0 && ((HeighItem)this.heightItems[0]).IsCircleType)
                    {
                        foreach (HeighItem item in this.heightItems)
                        {
                            // Pass 0 works on the item's previous neighbour and pass 1 on its
                            // next. Each pass adds a CB point offset from that neighbour's
                            // original position by the item's own displacement. If cp moved by
                            // (0,1,0), the new point sits at vPosOriginalPrev + (0,1,0).
                            for (int i = 0; i < 2; i++)
                            {
                                bool doPrev = (i == 0);
                                CBCurvePoint cbPt = doPrev ? item.cpPrev : item.cpNext;
                                Vector3 vPtOriginal = doPrev ? item.vPosOriginalPrev : item.vPosOriginalNext;
                                // find the index of the cpPrev
                                for (int j = 0; j < this.curve.curveCBPts.Count; j++)
                                {
                                    if (this.curve.curveCBPts[j] == cbPt)
                                    {
                                        // insert a new point after the prev point
                                        CBCurvePoint newCbPt = new CBCurvePoint(vPtOriginal + (item.cp.vPos - item.vPosOriginal), false, false);
                                        // The new point goes after the previous neighbour (j+1)
                                        // and before the next neighbour (j). On a closed curve the
                                        // index wraps: with 5 points and j=4, j+1 becomes 0.
                                        int indToInsert = (doPrev ? (j + 1) : (j + 0));
                                        if(this.curve.isEnclosed)
                                        {
                                            indToInsert = (this.curve.curveCBPts.Count + indToInsert) % this.curve.curveCBPts.Count;
                                        }
                                        // On an open curve, an index equal to the count fails this
                                        // check, so nothing is inserted after a last-point
                                        // neighbour.
                                        if (indToInsert > -1 && indToInsert < this.curve.curveCBPts.Count)
                                        {
                                            this.curve.curveCBPts.Insert(indToInsert, newCbPt);
                                            // The item now tracks the inserted point as its
                                            // neighbour, and the selection moves from the old
                                            // neighbour to the new one.
                                            if (doPrev)
                                            {
                                                item.cpPrev = newCbPt;
                                                item.vPosOriginalPrev = newCbPt.vPos;
                                            }
                                            else
                                            {
                                                item.cpNext = newCbPt;
                                                item.vPosOriginalNext = newCbPt.vPos;
                                            }
                                            newCbPt.selected = true;
                                            cbPt.selected = false;
                                        }
                                        break;
                                    }
                                }
                            }
                            // The item's reference position becomes the midpoint of its two new
                            // neighbour originals, and newPointsAdded records that points were
                            // inserted.
                            item.vPosOriginal = 0.5f * (item.vPosOriginalPrev + item.vPosOriginalNext);
                            item.newPointsAdded = true;
                        }
                        // The curve units are rebuilt from the changed point list, and the extrude
                        // length and stepping state are reset.
                        this.BuildCBCurveUnits();
                        this.totalExtrudeScrLength = 0;
                        this.ClearSteppingInfo();
                    }
                }
                else if (e.KeyCode == Keys.ControlKey)// reduced by a power of 2 ( when there are adjacent selected joint points, only one mid point will be inserted)
                {
                    if (this.curve != null && !this.curve.IsCBFullCircleCurve && this.chamferItems != null && this.chamferItems.Count > 0)
                    {
                        ChamferItem item1 = (ChamferItem)this.chamferItems[0];

                        // Acts as a toggle. If the first chamfer midpoint is already in the list,
                        // every item's midpoint is removed and the selection cleared; otherwise
                        // the midpoints are inserted.
                        if (this.curve.curveCBPts.Contains(item1.cpM))
                        {
                            //undo chamfer
                            this.selectedCBPts.Clear();
                            foreach (ChamferItem item in this.chamferItems)
                            {
                                this.curve.curveCBPts.Remove(item.cpM);
                            }
                        }
                        else
                        {
                            ArrayList newList = new ArrayList();
                            // Rebuilds the point list, putting each item's cpM between the
                            // adjacent pair cpA/cpB in either order. On a closed curve the last
                            // point pairs with the first, so a midpoint can land at the end of the
                            // list.
                            for (int i = 0; i < this.curve.curveCBPts.Count; i++)
                            {
                                CBCurvePoint thisItem = (CBCurvePoint)this.curve.curveCBPts[i];
                                CBCurvePoint thatItem = null;

                                int thatIndex = (i+1);
                                if (this.curve.isEnclosed)
                                {
                                    thatIndex = (thatIndex % this.curve.curveCBPts.Count);
                                }
                                if (thatIndex > -1 && thatIndex < this.curve.curveCBPts.Count)
                                {
                                    thatItem = (CBCurvePoint)this.curve.curveCBPts[thatIndex];
                                }

                                newList.Add(thisItem);
                                if (thatItem != null)
                                {
                                    foreach (ChamferItem item in this.chamferItems)
                                    {
                                        if ((item.cpA == thisItem && item.cpB == thatItem) || (item.cpB == thisItem && item.cpA == thatItem))
                                        {
                                            newList.Add(item.cpM);
                                            // A selected midpoint joins the selection. An
                                            // unselected one becomes capturedCurvePt, so with
                                            // several unselected midpoints the last one wins.
                                            if (item.cpM.selected)
                                            {
                                                this.AddSelectedCBPt(item.cpM);
                                            }
                                            else
                                            {
                                                this.capturedCurvePt = item.cpM;
                                            }
                                            // Each adjacent pair receives at most one midpoint.
                                            break;
                                        }
                                    }
                                }
                            }
                            this.curve.curveCBPts = newList;
                        }
                    
                        this.BuildCBCurveUnits();
                        this.modelDesigner.changeFlags.selectionChanged = true;
                    }
                }
            }
            base.OnAppFormKeyDown(sender, e);
        }

        public override void Render()
        {
            // Nothing is rendered in this pass while the tool runs as a channel operation.
            if (!this.IsInChanneledOperationMode)
                this.RenderItems();
        }

        public override void RenderTwo()
        {
            // Overlays are drawn only for the selected present target, in circle-bezier mode, and
            // not while chamfering.
            if (((AbstractGraphicWindow)this.graphicWindow).IsCurrentPresentTargetSelected)
            {
                if (this.IsInCircleBezierMode && this.curve.curveCBPts != null)
                {
                    if (!chamfering)
                    {
                        if (this.ShowArcCenter && this.curve.curveCBPts.Count > 1)
                        {
                            // A full-circle curve uses its first three CB points. If the second
                            // one is a control point it is swapped with the third, so cbPt2 is
                            // always the circle point.
                            if (this.curve.IsCBFullCircleCurve)
                            {
                                CBCurvePoint cbPt0 = (CBCurvePoint)this.curve.curveCBPts[0];
                                CBCurvePoint cbPt2 = (CBCurvePoint)this.curve.curveCBPts[1];
                                CBCurvePoint cbPt6 = (CBCurvePoint)this.curve.curveCBPts[2];
                                if (cbPt2.isControlPt) // one-sided-arc
                                {
                                    CBCurvePoint tmp = cbPt6;
                                    cbPt6 = cbPt2;
                                    cbPt2 = tmp;
                                }
                                Vector3 points = 0.5f * (cbPt0.vPos + cbPt2.vPos); // start- and end-points
                                Vector3 dir = My3DUtil.NormalizeVector3(cbPt0.vPos - cbPt2.vPos);
                                Vector3 vProjected = cbPt2.vPos + Vector3.Dot(cbPt6.vPos - cbPt2.vPos, dir) * dir;
                                // The marker normally sits at the chord midpoint. If the third
                                // point projects more than 0.75 of the chord length from cbPt2
                                // toward cbPt0, the marker moves to cbPt0. For a chord of 4, a
                                // projection of 3.5 exceeds 3.
                                if (Vector3.Dot(vProjected - cbPt2.vPos, cbPt0.vPos - cbPt2.vPos) > 0)
                                {
                                    float length = (cbPt0.vPos - cbPt2.vPos).Length();
                                    if ((vProjected - cbPt2.vPos).Length() > 0.75f * length)
                                        points = cbPt0.vPos;
                                }
                                points = Vector3.TransformCoordinate(points, this.curveCharacter.GetCurveHoldingMatrix());

                                this.modelDesigner.RenderSnapPoint(points);
                            }
                            else
                            {
                                CBCurvePoint cbPtLeft = null;
                                CBCurvePoint cbPtRight = null;
                                // The loop runs one index past the end and wraps, so the first
                                // joint is visited again and the last arc gets its centre too.
                                for (int i = 0; i < (this.curve.curveCBPts.Count+1); i++)
                                {
                                    CBCurvePoint cbPt = (CBCurvePoint)this.curve.curveCBPts[i % this.curve.curveCBPts.Count];
                                    if (cbPt.IsJointPoint)
                                    {
                                        // An arc centre is computed only when a joint has both a
                                        // previous joint and a circle point after it. cbPtRight
                                        // holds the last circle point seen since that joint. NaN
                                        // results are skipped.
                                        if (cbPtLeft != null && cbPtRight != null)
                                        {
                                            Vector3 pt = CBCurveUnit.GetCirclePointArcCenter(cbPtLeft, cbPtRight, cbPt);
                                            if (!float.IsNaN(pt.X))
                                            {
                                                pt = Vector3.TransformCoordinate(pt, this.curveCharacter.GetCurveHoldingMatrix());

                                                this.modelDesigner.RenderSnapPoint(pt);
                                            }
                                        }
                                        cbPtLeft = cbPt;
                                        cbPtRight = null;
                                    }
                                    else if (cbPt.isCirclePt)
                                    {
                                        cbPtRight = cbPt;
                                    }
                                }
                            }
                        }
                        if (ShowConnections)
                        {
                            for (int i = 0; i < this.curve.curveCBPts.Count; i++)
                            {
                                // On an open curve the last point has no following segment; on a
                                // closed curve it connects back to point 0.
                                if (i == this.curve.curveCBPts.Count - 1 && !this.curve.isEnclosed)
                                {
                                    break;
                                }
                                CBCurvePoint thisCbPt = (CBCurvePoint)this.curve.curveCBPts[(i) % this.curve.curveCBPts.Count];
                                CBCurvePoint nextCbPt = (CBCurvePoint)this.curve.curveCBPts[(i + 1) % this.curve.curveCBPts.Count];
                                // A control point at either end of the pair is replaced by its
                                // adjacent circle point, so the line runs to the circle point.
                                if (nextCbPt.isControlPt)
                                {
                                    CBCurvePoint temp1, temp2;
                                    Curve.GetAdjCBCurvePoints(this.curve.curveCBPts, this.curve.isEnclosed, nextCbPt, out temp1, out temp2);
                                    if (temp2 != null && temp2.isCirclePt)
                                    {
                                        nextCbPt = temp2;
                                    }
                                }


                                if (thisCbPt.isControlPt)
                                {
                                    CBCurvePoint temp1, temp2;
                                    Curve.GetAdjCBCurvePoints(this.curve.curveCBPts, this.curve.isEnclosed, thisCbPt, out temp1, out temp2);
                                    if (temp1 != null && temp1.isCirclePt)
                                    {
                                        thisCbPt = temp1;
                                    }
                                }

                                // Only pairs involving a circle or control point are drawn.
                                if (thisCbPt.isCirclePt || thisCbPt.isControlPt || nextCbPt.isCirclePt || nextCbPt.isControlPt)
                                {
                                    Vector3 p1 = ((AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(Vector3.TransformCoordinate(thisCbPt.vPos, this.curveCharacter.GetCurveHoldingMatrix()));
                                    Vector3 p2 = ((AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(Vector3.TransformCoordinate(nextCbPt.vPos, this.curveCharacter.GetCurveHoldingMatrix()));
                                    // Both screen depths must lie strictly between 0 and 1,
                                    // otherwise the segment is skipped. A solid white line is
                                    // drawn first, then a black stippled line over it.
                                    if (p1.Z > 0 && p1.Z < 1 && p2.Z > 0 && p2.Z < 1)
                                    {
                                        ((AbstractGraphicWindow)this.graphicWindow).line_WD1.Begin();
                                        ((AbstractGraphicWindow)this.graphicWindow).line_WD1.Draw(new Vector2[] { new Vector2(p1.X, p1.Y), new Vector2(p2.X, p2.Y) }, new Color4(Color.White.ToArgb()));
                                        ((AbstractGraphicWindow)this.graphicWindow).line_WD1.End();
                                        ((AbstractGraphicWindow)this.graphicWindow).line_Stipple_WD1.Begin();
                                        ((AbstractGraphicWindow)this.graphicWindow).line_Stipple_WD1.Draw(new Vector2[] { new Vector2(p1.X, p1.Y), new Vector2(p2.X, p2.Y) }, new Color4(Color.Black.ToArgb()));
                                        ((AbstractGraphicWindow)this.graphicWindow).line_Stipple_WD1.End();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The base class renders after the overlays.
            base.RenderTwo();
        }
    }
}
