using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The polygon extrude tool. Besides the cursor-driven extrusion of BaseExtrudeOp, it extrudes
    /// the selected polygons by the amount set on its panel (the Extrude button), shows a preview
    /// whose amount can still be changed (the Preview button), and takes its options from the
    /// panel, or from the flags of an external (channel) call.
    /// </summary>
    public class ExtrudePolygonOp : BaseExtrudeOp
    {
        protected ExtrusionPreviewFormDerived extrudPreviewForm;
        protected ExtrudePolygonAlongSplineForm extrudePolygonAlongSplineForm;

        /// <summary>Direction options of an external call that does not use the panel options.</summary>
        protected bool exteranlCallInVertexNormalDir;
        protected bool exteranlCallInAverageNormalDir;
        protected bool exteranlCallInCursorDir;

        private Point ptxExtrudeMousePt;
        private bool updateInWait;
        /// <summary>A viewport drag in progress and the cursor point of its last move.</summary>
        private bool dragging;
        private Point dragPt;

        ExtrudePolygonCtrl Ctrl
        {
            get
            {
                return modelDesigner.mainForm.polygonModControl.extrudePolygonCtrl;
            }
        }

        public ExtrudePolygonOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.polygonModControl.cbxExtrude, modelDesigner.mainForm.polygonModControl.extrudePolygonCtrl)
        {
            gbxSettings = Ctrl.gbxParam;
            Ctrl.btnExtrude.Click += new EventHandler(this.btnExtrude_Click);
            Ctrl.btnPreview.Click += new EventHandler(this.btnPreview_Click);
            Ctrl.onExtrudStyleChanged += new ExtrudePolygonCtrl.OnExtrudStyleChanged(this.OnExtrudStyleChanged);
            Ctrl.onExtrudValueChanged += new ExtrudePolygonCtrl.OnExtrudValueChanged(this.OnExtrudValueChanged);
            Ctrl.ptxExtrude.MouseDown += new MouseEventHandler(this.ptxExtrude_MouseDown);
            Ctrl.ptxExtrude.MouseMove += new MouseEventHandler(this.ptxExtrude_MouseMove);
        }

        /// <summary>For the tools built on this one (bevel); they hook their own panel.</summary>
        public ExtrudePolygonOp(ModelDesigner modelDesigner, CheckBox cbxControl, Control opControl)
            : base(modelDesigner, cbxControl, opControl)
        {
        }

        #region options

        /// <summary>True when the Options menu turns both auto-weld and its snapping on, so push-pull is always on.</summary>
        public bool BothAutoWeldSnapEnabled
        {
            get
            {
                return modelDesigner.PolygonExtrusionAutoWeldEnabled && modelDesigner.PolygonExtrusionAutoWeldSnapEnabled;
            }
        }

        /// <summary>The Options menu's setting, or push-pull: the panel's Push-Pull box or the Push-Pull tools (Ctrl+Alt toggles them).</summary>
        protected override bool AutoWeldEnabled
        {
            get
            {
                return modelDesigner.PolygonExtrusionAutoWeldEnabled || Ctrl.PushPull || AutoWeldAutoWeldSnapAlways;
            }
        }

        protected override bool AutoWeldSnapEnabled
        {
            get
            {
                return modelDesigner.PolygonExtrusionAutoWeldSnapEnabled || Ctrl.PushPull || AutoWeldAutoWeldSnapAlways;
            }
        }

        /// <summary>An extrusion of amount zero changes nothing.</summary>
        protected virtual bool EmptyExtrusion
        {
            get
            {
                return Ctrl.nudPtxPairExtrude.Value == 0;
            }
        }

        protected override bool createNewPoly
        {
            get
            {
                return extrudePolygonAlongSplineForm != null || Ctrl.cbxCreatNewPoly.Checked;
            }
        }

        protected override int Segment
        {
            get
            {
                return Ctrl.Segment;
            }
            set
            {
                Ctrl.Segment = value;
            }
        }

        protected override bool AxisDirection
        {
            get
            {
                return !ExternalCallAndNotUsingInternalOptions && Ctrl.AxisDiretion;
            }
        }

        /// <summary>External calls: channel direction 2 (or the external flag) is the vertex normal.</summary>
        protected override bool extrudeIndividualNormalInternal
        {
            get
            {
                if (ExternalCallAndNotUsingInternalOptions)
                {
                    return channelStyleExtrudeDir != null ? channelStyleExtrudeDir.i == 2 : exteranlCallInVertexNormalDir;
                }
                return Ctrl.rdbInVertexNormal.Checked;
            }
        }

        /// <summary>External calls: channel direction 1 (or the external flag) is the per-polygon direction.</summary>
        protected override bool extrudeSeparatelyInternal
        {
            get
            {
                if (ExternalCallAndNotUsingInternalOptions)
                {
                    return channelStyleExtrudeDir != null ? channelStyleExtrudeDir.i == 1 : exteranlCallInAverageNormalDir;
                }
                return Ctrl.rdbIndividualDir.Checked;
            }
        }

        protected override bool extrudeIndividualPolyInternal
        {
            get
            {
                if (ExternalCallAndNotUsingInternalOptions)
                {
                    return PolygonGroupingInversed;
                }
                return Ctrl.rdbIndividual.Checked;
            }
        }

        protected override bool extrudeInCursorDirectionInternal
        {
            get
            {
                if (ExternalCallAndNotUsingInternalOptions)
                {
                    return exteranlCallInCursorDir;
                }
                return Ctrl.rdbCursorControlDir.Checked || AxisDirection;
            }
        }

        protected override bool extrudeAlongSplineLine
        {
            get
            {
                return !ExternalCallAndNotUsingInternalOptions && Ctrl.rdbSnapToSpline.Checked;
            }
        }

        protected override float RandomWeight
        {
            get
            {
                return Ctrl.RandomWeight;
            }
        }

        protected override float RandomWeight2
        {
            get
            {
                return Ctrl.RandomWeight2;
            }
        }

        protected override float RandomPercent
        {
            get
            {
                return Ctrl.RandomPercent;
            }
        }

        protected override bool AllowIndividualVertexRandom
        {
            get
            {
                return Ctrl.AllowIndividualVertexRandom;
            }
        }

        protected override float totalExtrudeAmountOnControl
        {
            get
            {
                return Ctrl.nudPtxPairExtrude.Value;
            }
        }

        public override void OnTotalExtrudeAmountChanged()
        {
            Ctrl.nudPtxPairExtrude.Value = this.totalExtrudeAmount;
        }

        /// <summary>Push-pull forced on by the Push-Pull tools lasts while the tool is open.</summary>
        public override void Exit()
        {
            AutoWeldAutoWeldSnapAlways = false;
            base.Exit();
        }

        #endregion

        #region panel

        /// <summary>Drag handle of the panel's amount: its anchor is the press point.</summary>
        protected virtual void ptxExtrude_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ptxExtrudeMousePt = new Point(e.X, e.Y);
            }
        }

        /// <summary>An upward drag on the handle raises the amount; the preview follows on the next update.</summary>
        protected virtual void ptxExtrude_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                float move = e.Y - ptxExtrudeMousePt.Y;
                ptxExtrudeMousePt = new Point(e.X, e.Y);
                this.TotalExtrudeAmount = Ctrl.nudPtxPairExtrude.Value + ComputeExtrudeAmountFromMouseMove(-move);
                updateInWait = true;
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>The direction choices are locked while the spline form is open.</summary>
        protected virtual void OnExtrudSplineFormStart()
        {
            Ctrl.rdbInOneDirection.Enabled = false;
            Ctrl.rdbIndividualDir.Enabled = false;
            Ctrl.rdbInVertexNormal.Enabled = false;
            Ctrl.rdbCursorControlDir.Enabled = false;
        }

        protected virtual void OnExtrudSplineFormEnd()
        {
            Ctrl.rdbInOneDirection.Enabled = true;
            Ctrl.rdbIndividualDir.Enabled = true;
            Ctrl.rdbInVertexNormal.Enabled = true;
            Ctrl.rdbCursorControlDir.Enabled = true;
        }

        /// <summary>During preview the drag handle shows, and cursor and spline modes are off.</summary>
        protected virtual void OnExtrudPreviewStart()
        {
            Ctrl.rdbCursorControlDir.Enabled = false;
            Ctrl.rdbSnapToSpline.Enabled = false;
            Ctrl.ptxExtrude.Visible = true;
        }

        protected virtual void OnExtrudPreviewEnd()
        {
            Ctrl.rdbCursorControlDir.Enabled = true;
            Ctrl.rdbSnapToSpline.Enabled = true;
            Ctrl.ptxExtrude.Visible = false;
        }

        protected virtual void OnExtrudStyleChanged()
        {
            if (extrudPreviewForm != null)
            {
                extrudPreviewForm.OnExtrudStyleChanged();
            }
        }

        protected virtual void OnExtrudValueChanged()
        {
            if (extrudPreviewForm != null)
            {
                updateInWait = true;
                graphicWindow.UpdateAllViews();
            }
        }

        public override void Update()
        {
            if (updateInWait)
            {
                updateInWait = false;
                if (extrudPreviewForm != null && modelDesigner.characterCurrent != null)
                {
                    extrudPreviewForm.OnExtrudValueChanged(Ctrl.nudPtxPairExtrude.Value, 0f);
                }
            }
            base.Update();
        }

        private void btnExtrude_Click(object sender, EventArgs e)
        {
            if (modelDesigner.UIProcessBlocked || extrudePolygonAlongSplineForm != null || extrudPreviewForm != null)
            {
                return;
            }
            // cursor and spline extrusion need a drag in the viewport
            if ((extrudeInCursorDirectionInternal && !AxisDirection) || extrudeAlongSplineLine)
            {
                return;
            }
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
            {
                float amount = Ctrl.nudPtxPairExtrude.Value;
                if (amount != 0f || AxisDirection)
                {
                    Extrude(amount, 0f, extrudeDir, true);
                }
            }
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            if (modelDesigner.UIProcessBlocked || extrudeInCursorDirectionInternal || extrudeAlongSplineLine ||
                extrudePolygonAlongSplineForm != null || extrudPreviewForm != null || extrudeGroupSorted)
            {
                return;
            }
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
            {
                extrudPreviewForm = new ExtrusionPreviewFormDerived(this, "Polygon Extrude Preview", graphicWindow, null);
                extrudPreviewForm.Show();
            }
        }

        #endregion

        #region extrusion

        /// <summary>
        /// Makes a temporary undo key over the editable mesh objects that have selected polygons.
        /// Returns false when there is nothing to extrude.
        /// </summary>
        protected bool CreateUndoKey()
        {
            ArrayList characters = new ArrayList();
            foreach (CharacterHolder character in modelDesigner.AllSelectedEditableMeshCharacters)
            {
                bool hasSelection = false;
                foreach (Component component in character.components)
                {
                    Component c = component.Subdivided ? (Component)component.baseMeshComponent : component;
                    if (component.Disabled || c == null)
                    {
                        continue;
                    }
                    foreach (Polygon poly in c.ar_Polys)
                    {
                        if (poly.selected)
                        {
                            hasSelection = true;
                            break;
                        }
                    }
                    if (hasSelection)
                    {
                        break;
                    }
                }
                if (hasSelection)
                {
                    characters.Add(character);
                }
            }
            if (characters.Count == 0)
            {
                return false;
            }
            ModelDesigner.UndoRedoManager.UndoRedoFlags urf = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
            urf.createVertexPositionKey = true;
            if (modelDesigner.IsSymmetryFlagOn || !createNewPoly)
            {
                urf.vertexSymmetryInfoClearingSuppressed = true;
            }
            modelDesigner.undoRedoManager.CreateTemperary(isExtrudeBevelTool ? "Bevel polygon" : "Extrude polygon", urf, characters);
            return true;
        }

        /// <summary>Builds the extrusion for the preview from the panel amounts, under a temporary key.</summary>
        protected virtual bool ExtrudPreview()
        {
            if (!CreateUndoKey())
            {
                return false;
            }
            try
            {
                if (BuildExtrusion(Ctrl.nudPtxPairExtrude.Value, 0f, Vector3.Zero))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            ResetExtrusionState();
            modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
            return false;
        }

        /// <summary>Groups the selection and builds the extrusion in place.</summary>
        bool StartExtrusion()
        {
            extrudeIndividualPoly = extrudeIndividualPolyInternal;
            ResetExtrusionState();
            SortExtrudeGroup();
            if (extrudeUnits.Count == 0)
            {
                return false;
            }
            foreach (ExtrudeUnit eu in extrudeUnits)
            {
                eu.RecordVertexOriginalPositions();
            }
            return true;
        }

        /// <summary>Groups the selection, moves it by amount, bevels it and adds the segments.</summary>
        bool BuildExtrusion(float amount, float bevelAmount, Vector3 dir)
        {
            if (!StartExtrusion())
            {
                return false;
            }
            MoveExtrudeGroup(amount, dir, null, null, false, false, null, 1f, 1f, 0f, 0f);
            if (bevelAmount != 0f)
            {
                ComputeExtrudeCenter();
                BevelExtrudeGroup(bevelAmount);
            }
            totalExtrudeAmount = amount;
            totalBevelAmount = bevelAmount;
            if (Segment > 1)
            {
                foreach (ExtrudeUnit eu in extrudeUnits)
                {
                    eu.CreateSegments(Segment);
                }
            }
            return true;
        }

        void ResetExtrusionState()
        {
            extruded = false;
            beveled = false;
            extrudeGroupSorted = false;
            ClearExtrudeUnitsArray();
        }

        /// <summary>
        /// Extrudes the selected polygons by amount (and bevels them by bevelAmount) with the
        /// current options, as one undo step when createKey is set.
        /// </summary>
        public void Extrude(float amount, float bevelAmount, Vector3 dir, bool createKey)
        {
            if (createKey && !CreateUndoKey())
            {
                return;
            }
            try
            {
                bool done = BuildExtrusion(amount, bevelAmount, dir);
                if (createKey)
                {
                    if (done)
                    {
                        modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                        modelDesigner.undoRedoManager.RemoveRedundantData();
                    }
                    else
                    {
                        modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                    }
                }
                if (done)
                {
                    UpdateExtrudedComponents();
                }
            }
            catch (Exception ex)
            {
                if (createKey)
                {
                    modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                }
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            ResetExtrusionState();
            ConstraintExtrusionSegment();
            modelDesigner.changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        #endregion

        #region viewport drag

        /// <summary>As the inset tool: there is a selection when a selected editable mesh has a selected polygon.</summary>
        public override void SetSelectionState()
        {
            hasSelection = modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject
                && modelDesigner.transformManager.HasPolygonSelection();
        }

        /// <summary>A left press with polygons selected anchors a drag that extrudes them.</summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && hasSelection && extrudPreviewForm == null && extrudePolygonAlongSplineForm == null && !modelDesigner.UIProcessBlocked)
            {
                mouseLeftBtnDownPt = new Vector2(e.X, e.Y);
                dragPt = new Point(e.X, e.Y);
                dragging = true;
            }
            base.OnMouseDown(sender, e);
        }

        /// <summary>
        /// Once the cursor leaves the threshold box around the press, the selected polygons are
        /// extruded in place under a temporary undo key; every move then queues its vertical move
        /// (upward pulls out) for Update. In push-pull mode the drag ends its move once the step
        /// has jumped (a weld or a snap starts a new push-pull extrusion).
        /// </summary>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (dragging && (e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                int move = -(e.Y - dragPt.Y);
                if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert)
                {
                    move = -move;
                }
                if (AnimationDesignGraphicWindow.cursorLeftRightTransforming || AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                {
                    move = AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert ? e.X - dragPt.X : dragPt.X - e.X;
                }
                dragPt = new Point(e.X, e.Y);
                if (!extrudeGroupSorted)
                {
                    if (Math.Abs(mouseLeftBtnDownPt.X - e.X) <= ModelDesigner.MinMouseMoveExtrusionThreshold && Math.Abs(mouseLeftBtnDownPt.Y - e.Y) <= ModelDesigner.MinMouseMoveExtrusionThreshold)
                    {
                        move = 0;
                    }
                    else if (!CreateUndoKey())
                    {
                        dragging = false;
                    }
                    else if (!StartExtrusion())
                    {
                        modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        dragging = false;
                    }
                }
                else if (pushPullExtrudeWaiting)
                {
                    // the push-pull step has jumped (welded or snapped): this drag is done with it
                    move = 0;
                }
                if (dragging && move != 0 && extrudeGroupSorted)
                {
                    MoveExtrudeGroupFromSCR(move, Vector3.Zero, null, null, false, false);
                    graphicWindow.UpdateAllViews();
                }
            }
            base.OnMouseMove(sender, e);
        }

        /// <summary>The release applies the last queued move and keeps the drag as one undo step, or undoes a drag that moved nothing.</summary>
        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (dragging && e.Button == MouseButtons.Left)
            {
                dragging = false;
                if (extrudeGroupSorted)
                {
                    Update();
                    AbstractGraphicWindow.strTransformationValueDisplay = null;
                    if (somethingWasChanged)
                    {
                        modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                        modelDesigner.undoRedoManager.RemoveRedundantData();
                        UpdateExtrudedComponents();
                    }
                    else
                    {
                        modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                    }
                    ResetExtrusionState();
                    ClearPushPullStateInfo();
                    modelDesigner.changeFlags.selectionChanged = true;
                    graphicWindow.UpdateAllViews();
                }
            }
            base.OnMouseUp(sender, e);
        }

        #endregion

        /// <summary>
        /// The preview dialog: it builds the extrusion under a temporary key when it opens,
        /// rebuilds it when the style or amount changes, and keeps or undoes it when closed.
        /// </summary>
        protected class ExtrusionPreviewFormDerived : ExtrusionPreviewForm
        {
            ExtrudePolygonOp operation;
            bool keyCreated = false;

            public ExtrusionPreviewFormDerived(ExtrudePolygonOp operation, string title, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                : base(title, graphicWindow, parentForm)
            {
                this.operation = operation;
                RunWaiting(delegate { keyCreated = operation.ExtrudPreview(); });
                operation.OnExtrudPreviewStart();
            }

            void RunWaiting(MethodInvoker action)
            {
                Cursor original = Cursor;
                Cursor mainOriginal = operation.modelDesigner.mainForm.Cursor;
                Cursor = Cursors.WaitCursor;
                operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                action();
                Cursor = original;
                operation.modelDesigner.mainForm.Cursor = mainOriginal;
                graphicWindow.UpdateAllViews();
            }

            public override void CloseForm(bool cancel)
            {
                AbstractGraphicWindow.strTransformationValueDisplay = null;
                // an empty extrusion is never committed
                if (operation.EmptyExtrusion)
                {
                    cancel = true;
                }
                RunWaiting(delegate
                {
                    if (keyCreated)
                    {
                        keyCreated = false;
                        if (cancel)
                        {
                            if (operation.modelDesigner.undoRedoManager.HasTemperaryRecord)
                            {
                                operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                            }
                        }
                        else
                        {
                            operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                            operation.modelDesigner.undoRedoManager.RemoveRedundantData();
                            operation.UpdateExtrudedComponents();
                        }
                    }
                    operation.ResetExtrusionState();
                    operation.ConstraintExtrusionSegment();
                    operation.modelDesigner.changeFlags.selectionChanged = true;
                });
                operation.extrudPreviewForm = null;
                operation.OnExtrudPreviewEnd();
                Close();
            }

            /// <summary>A style change cannot be applied on the current geometry: the preview is rebuilt.</summary>
            public void OnExtrudStyleChanged()
            {
                if (keyCreated)
                {
                    RunWaiting(delegate
                    {
                        operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        keyCreated = operation.ExtrudPreview();
                    });
                }
            }

            /// <summary>An amount change moves the extruded vertices again from their original positions.</summary>
            public void OnExtrudValueChanged(float amount, float bevelAmount)
            {
                if (keyCreated)
                {
                    RunWaiting(delegate
                    {
                        foreach (ExtrudeUnit eu in operation.extrudeUnits)
                        {
                            eu.RestoreVertexOriginalPositions();
                        }
                        operation.MoveExtrudeGroup(amount, Vector3.Zero, null, null, false, false, null, 1f, 1f, 0f, 0f);
                        if (bevelAmount != 0f)
                        {
                            operation.ComputeExtrudeCenter();
                            operation.BevelExtrudeGroup(bevelAmount);
                        }
                        operation.totalExtrudeAmount = amount;
                        operation.totalBevelAmount = bevelAmount;
                    });
                }
            }
        }
    }
}
