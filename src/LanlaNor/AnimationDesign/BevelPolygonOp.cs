/*
 * Drives the bevel variant of the polygon extrude tool. Each option the shared extrude base reads
 * through an overridden property comes from the bevel panel's controls, or from external-call
 * fields when ExternalCallAndNotUsingInternalOptions is set. Work reaches the mesh by three
 * routes: the Extrude button (clicked, or called through ApplyExtrudeBevelByPreValues), the
 * Preview button that opens a preview form, and the explicit-argument Extrude overload, which
 * rewrites the panel for one call. The numeric fields nudPtxPairExtrude and nudPtxPairBevel are
 * the shared state that drags, preview, stored totals and composite-tool export all read or write.
 * Value changes during a preview set updateInWait, and the next Update hands the current pair to
 * the preview form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    // the operation for the bevel polygon tool
    public class BevelPolygonOp : ExtrudePolygonOp
    {
        /// <summary>
        /// last mouse position seen on the extrude drag box; each move measures its Y delta from
        /// here and then replaces it, so a drag adds up in small steps instead of from the press
        /// point
        /// </summary>
        private System.Drawing.Point ptxExtrudeMousePt;
        /// <summary>
        /// same role as the extrude anchor, for the bevel drag box
        /// </summary>
        private System.Drawing.Point ptxBevelMousePt;

        /// <summary>
        /// set by the drag and value-change handlers and cleared by Update; while set, the next
        /// Update passes the panel's extrude and bevel values to the open preview form
        /// </summary>
        private bool updateInWait = false;

        /// <summary>
        /// empty only when both amounts are zero: extrude 0 with bevel 0.5 is not empty, and
        /// neither is extrude 0.5 with bevel 0
        /// </summary>
        protected override bool EmptyExtrusion
        {
            get
            {
                float extrudeAmount = (float)modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairExtrude.Value;
                float bevelAmount = (float)modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairBevel.Value;

                if (extrudeAmount == 0 && bevelAmount == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// auto-weld is always off for the bevel tool, with no panel setting that changes it
        /// </summary>
        protected override bool AutoWeldEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// weld snapping is likewise fixed off
        /// </summary>
        protected override bool AutoWeldSnapEnabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// while the along-spline form exists a new polygon is always created, whatever the check
        /// box says; otherwise the check box decides
        /// </summary>
        protected override bool createNewPoly
        {
            get
            {
                if (extrudePolygonAlongSplineForm != null)
                {
                    return true; //force create poly in certain cases
                }
                else
                {
                    return modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.cbxCreatNewPoly.Checked;
                }
            }
        }

        /// <summary>
        /// the segment count lives on the panel control, so setting it here also changes what the
        /// user sees; the explicit Extrude overload relies on this to set it and later restore it
        /// </summary>
        protected override int Segment
        {
            get
            {
                return modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.Segment;
            }
            set
            {
                modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.Segment = value;
            }
        }
        /// <summary>
        /// external calls that ignore the panel options never use axis direction; otherwise the
        /// panel flag decides, and it also feeds extrudeInCursorDirectionInternal and the guard in
        /// btnExtrude_Click
        /// </summary>
        protected override bool AxisDirection
        {
            get
            {
                if (this.ExternalCallAndNotUsingInternalOptions == true)
                {
                    return false;
                }
                else
                {
                    return modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.AxisDiretion;
                }
            }
        }

        /// <summary>
        /// for external calls channelStyleExtrudeDir decides when it is set, where a value of 2 in
        /// its i gives true, and exteranlCallInVertexNormalDir decides when it is null; the panel
        /// path reads the vertex-normal radio button
        /// </summary>
        protected override bool extrudeIndividualNormalInternal
        {
            get
            {
                if (this.ExternalCallAndNotUsingInternalOptions == true)
                {
                    if (this.channelStyleExtrudeDir != null)
                    {
                        if (this.channelStyleExtrudeDir.i == 2)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return exteranlCallInVertexNormalDir;
                    }
                }
                else
                {
                    return modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbInVertexNormal.Checked;
                }
            }
        }

        /// <summary>
        /// same pattern as the vertex-normal choice: a channel value of 1 gives true, a null
        /// channel falls back to exteranlCallInAverageNormalDir, and the panel path reads the
        /// individual-direction radio button
        /// </summary>
        protected override bool extrudeSeparatelyInternal
        {
            get
            {
                if (this.ExternalCallAndNotUsingInternalOptions == true)
                {
                    if (this.channelStyleExtrudeDir != null)
                    {
                        if (this.channelStyleExtrudeDir.i == 1)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (exteranlCallInAverageNormalDir)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbIndividualDir.Checked;
                }
            }
        }


        /// <summary>
        /// external calls use individual-polygon grouping only when PolygonGroupingInversed is set;
        /// the panel path reads the individual radio button
        /// </summary>
        protected override bool extrudeIndividualPolyInternal
        {
            get
            {
                if (this.ExternalCallAndNotUsingInternalOptions == true)
                {
                    if (this.PolygonGroupingInversed)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbIndividual.Checked;
                }
            }
        }

        /// <summary>
        /// on the panel path the axis flag also counts as cursor direction, so turning it on routes
        /// through the cursor logic even with the cursor radio clear; btnExtrude_Click still lets
        /// it through because AxisDirection is true, while btnPreview_Click refuses it
        /// </summary>
        protected override bool extrudeInCursorDirectionInternal
        {
            get
            {
                if (this.ExternalCallAndNotUsingInternalOptions == true)
                {
                    return exteranlCallInCursorDir;
                }
                else
                {
                    return modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbCursorControlDir.Checked || this.AxisDirection;
                }
            }
        }

        /// <summary>
        /// spline snapping is never used for external calls
        /// </summary>
        protected override bool extrudeAlongSplineLine
        {
            get
            {
                if (this.ExternalCallAndNotUsingInternalOptions == true)
                {
                    return false;
                }
                else
                {
                    return modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbSnapToSpline.Checked;
                }
            }
        }

        /// <summary>
        /// the random-offset settings are fixed for this tool: both weights are zero, the percent
        /// is 0.5 and per-vertex randomness is off, none of them read from the panel
        /// </summary>
        protected override float RandomWeight
        {
            get
            {
                return 0f;
            }
        }

        protected override float RandomWeight2
        {
            get
            {
                return 0f;
            }
        }

        protected override float RandomPercent
        {
            get
            {
                return 0.5f;
            }
        }

        protected override bool AllowIndividualVertexRandom
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// binds the tool to the bevel check box and panel, then subscribes this instance to the
        /// panel's two buttons, its style and value events and both drag boxes; handlers are added
        /// once per construction
        /// </summary>
        public BevelPolygonOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.polygonModControl.cbxBevel, modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl)
        {
            this.helpKeyString = "Topics\\Modeling\\Polygon Section\\Bevel Polygon.htm";

            gbxSettings = this.modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.gbxParam;

            this.isExtrudeBevelTool = true;

            // add event handler for button Click in the instaitiation of the derived classess since the handler will be different for each of the derived class
            // the button Click event for the form BevelPolygonCtrl
            this.modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.btnExtrude.Click += new EventHandler(this.btnExtrude_Click);
            // the button Click event for the form BevelPolygonCtrl
            this.modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.btnPreview.Click += new EventHandler(this.btnPreview_Click);

            // the extrud style changed event for the form BevelPolygonCtrl
            this.modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.onExtrudStyleChanged += new LanlaNor.AnimationDesign.BevelPolygonCtrl.OnExtrudStyleChanged(this.OnExtrudStyleChanged);
            // the extrud value changed event for the form BevelPolygonCtrl
            this.modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.onExtrudValueChanged += new LanlaNor.AnimationDesign.BevelPolygonCtrl.OnExtrudValueChanged(this.OnExtrudValueChanged);

            // vertical drags in the extrude box change the extrude amount: the press records the
            // anchor and each move applies the delta since the last event
            this.modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.ptxExtrude.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ptxExtrude_MouseDown);
            this.modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.ptxExtrude.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ptxExtrude_MouseMove);

            // the bevel box works the same way for the bevel amount
            this.modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.ptxBevel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ptxBevel_MouseDown);
            this.modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.ptxBevel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ptxBevel_MouseMove);
        }

        /// <summary>
        /// only a left press sets the anchor, matching the only button the move handler reacts to
        /// </summary>
        protected override void ptxExtrude_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Left)
            {
                this.ptxExtrudeMousePt = new System.Drawing.Point(e.X, e.Y);
            }
        }

        protected override void ptxExtrude_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // a bitwise test, so the drag keeps working while other buttons are held as well
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // screen Y grows downward and the delta is negated before conversion, so dragging
                // up raises the extrude amount: anchor at y 100 and a move to y 90 give -10 here
                // and +10 into ComputeExtrudeAmountFromMouseMove
                float amoutMove = e.Y - this.ptxExtrudeMousePt.Y;
                this.ptxExtrudeMousePt = new Point(e.X, e.Y);

                // the increment is added to the field's current value rather than to a stored
                // total, so a value typed into the field between drags is kept
                float currentTotalExtrudAmount = (float)(modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairExtrude.Value);
                float extrudeAmountInMouseMove = ComputeExtrudeAmountFromMouseMove(-amoutMove);
                this.TotalExtrudeAmount = currentTotalExtrudAmount + extrudeAmountInMouseMove;

                // the preview form learns of the change through the flag, which Update consumes,
                // and the views are redrawn
                updateInWait = true;
                ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
            }
        }

        private void ptxBevel_MouseDown(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Left)
            {
                this.ptxBevelMousePt = new System.Drawing.Point(e.X, e.Y);
            }
        }

        private void ptxBevel_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // unlike the extrude drag the delta is not negated, so dragging down raises the
                // bevel amount: anchor at y 100 and a move to y 110 pass +10 into
                // ComputeBevelAmountFromMouseMove
                float amoutMove = e.Y - this.ptxBevelMousePt.Y;
                this.ptxBevelMousePt = new Point(e.X, e.Y);

                // as with extrusion, the increment is added to whatever the bevel field currently
                // holds
                float currentTotalBevelAmount = (float)(modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairBevel.Value);
                float bevelAmountInMouseMove = this.ComputeBevelAmountFromMouseMove(amoutMove);
                this.TotalBevelAmount = currentTotalBevelAmount + bevelAmountInMouseMove;

                this.updateInWait = true;
                ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
            }
        }

        /// <summary>
        /// while the along-spline form is open the four direction radio buttons are disabled;
        /// OnExtrudSplineFormEnd enables exactly the same four again
        /// </summary>
        protected override void OnExtrudSplineFormStart()
        {
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbInOneDirection.Enabled = false;
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbIndividualDir.Enabled = false;
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbInVertexNormal.Enabled = false;
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbCursorControlDir.Enabled = false;
        }

        protected override void OnExtrudSplineFormEnd()
        {
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbInOneDirection.Enabled = true;
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbIndividualDir.Enabled = true;
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbInVertexNormal.Enabled = true;
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbCursorControlDir.Enabled = true;
        }

        /// <summary>
        /// during a preview the cursor and spline directions are blocked and both drag boxes
        /// appear; OnExtrudPreviewEnd reverses each of these four changes
        /// </summary>
        protected override void OnExtrudPreviewStart()
        {
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbCursorControlDir.Enabled = false;
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbSnapToSpline.Enabled = false;
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.ptxExtrude.Visible = true;
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.ptxBevel.Visible = true;
        }

        protected override void OnExtrudPreviewEnd()
        {
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbCursorControlDir.Enabled = true;
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.rdbSnapToSpline.Enabled = true;
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.ptxExtrude.Visible = false;
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.ptxBevel.Visible = false;
        }

        /// <summary>
        /// reads the live extrude field, not the stored total
        /// </summary>
        protected override float totalExtrudeAmountOnControl
        {
            get
            {
                return (float)modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairExtrude.Value;
            }
        }

        /// <summary>
        /// writes the stored total back into the extrude field, so the panel shows the value the
        /// tool holds
        /// </summary>
        public override void OnTotalExtrudeAmountChanged()
        {
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairExtrude.Value = this.totalExtrudeAmount;
        }


        /// <summary>
        /// the bevel counterpart, writing the stored bevel total into the bevel field
        /// </summary>
        public override void OnTotalBevelAmountChanged()
        {
            modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairBevel.Value = this.totalBevelAmount;
        }

        /// <summary>
        /// builds the preview from the panel's two amounts: state is reset, an undo key is taken,
        /// the group is sorted, originals are recorded, the move is applied, then the bevel, then
        /// optional segmentation. It returns true only when the group holds units and nothing threw
        /// </summary>
        protected override bool ExtrudPreview()
        {
            // grouping mode is copied into its field before the group is sorted, so sorting sees
            // the current panel choice
            extrudeIndividualPoly = this.extrudeIndividualPolyInternal;

            // leftovers from an earlier run are cleared so SortExtrudeGroup starts from nothing
            ou = false;
            beveled = false;
            extrudeGroupSorted = false;

            ot.Clear();

            // without an undo key nothing is changed and the method returns false
            if (CreateUndoKey() == true)
            {
                try
                {
                    // get the total amount
                    float totalAmount = (float)modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairExtrude.Value;
                    float totalBevelAmount = (float)modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairBevel.Value;

                    SortExtrudeGroup();

                    // record vertices orignal positions so the every extrusion are done based on original positions
                    foreach (ExtrudeUnit eu in ot)
                    {
                        eu.RecordVertexOriginalPositions();
                    }

                    foreach (ExtrudeUnit eu in ot)
                    {
                        eu.component.SynclonizeSelectionByPolygons();
                    }

                    if (ot != null && ot.Count > 0)
                    {
                        // first move
                        MoveExtrudeGroup(totalAmount, SlimDX.Vector3.Zero, null, null, false, false, null, 1f, 1f, 0f, 0f);

                        // the center is computed after the move, so the bevel works from the moved
                        // positions rather than the originals
                        ComputeExtrudeCenter();

                        // second bevel
                        this.BevelExtrudeGroup(totalBevelAmount);

                        // for future showing modification preview and control dialog
                        this.totalExtrudeAmount = totalAmount;
                        // these stored totals are what OnTotalExtrudeAmountChanged and
                        // OnTotalBevelAmountChanged write back into the fields
                        this.totalBevelAmount = totalBevelAmount;

                        // one segment means no subdivision; with a count of 3 each unit receives
                        // CreateSegments(3)
                        if (this.Segment > 1)
                        {
                            foreach (ExtrudeUnit eu in ot)
                            {
                                eu.CreateSegments(this.Segment);
                            }
                        }

                        return true;
                    }
                }
                catch
                {
                    // on any exception the state is reset as at the start and the undo manager
                    // recovers from its temporary key, then false is returned
                    ou = false;
                    beveled = false;
                    extrudeGroupSorted = false;
                    ot.Clear();
                    modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                }
            }

            return false;
        }

        /// <summary>
        /// style changes are passed on only while a preview form is open; with none, nothing
        /// happens
        /// </summary>
        protected override void OnExtrudStyleChanged()
        {
            if (extrudPreviewForm != null)
            {
                this.extrudPreviewForm.OnExtrudStyleChanged();
            }
        }

        /// <summary>
        /// value changes matter only during a preview; they set the flag and redraw, and Update
        /// forwards the values
        /// </summary>
        protected override void OnExtrudValueChanged()
        {
            if (extrudPreviewForm != null)
            {
                this.updateInWait = true;
                ((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
            }
        }


        /// <summary>
        /// forwards at most one pending value change per call, then always runs the base update
        /// </summary>
        public override void Update()
        {
            // support transparent extrud control to adapt to the new data
            if (updateInWait)
            {
                updateInWait = false;
                // the flag is cleared even when no preview form or character exists, so a stale
                // request is dropped rather than kept for later
                if (this.extrudPreviewForm != null && modelDesigner.characterCurrent != null)
                {
                    float extrudeAmount = (float)modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairExtrude.Value;

                    float bevelAmount = (float)modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairBevel.Value;
                    // user-triggered change in the extrude control (we are in preview mode)
                    this.extrudPreviewForm.OnExtrudValueChanged(extrudeAmount, bevelAmount);
                }
            }

            base.Update();
        }

        // applies extrude/bevel with the values currently set on the control
        public void ApplyExtrudeBevelByPreValues()
        {
            // runs the same guarded path as a click; the handler reads neither argument, so
            // passing nulls changes nothing
            this.btnExtrude_Click(null, null);
        }

        /// <summary>
        /// applies the panel values once, outside preview. Each guard returns silently: a blocked
        /// UI, cursor direction without axis (unless a channeled call asks for an axis move),
        /// spline snapping, or an open spline or preview form
        /// </summary>
        private void btnExtrude_Click(object sender, EventArgs e)
        {
            if (this.modelDesigner.UIProcessBlocked)
            {
                return;
            }

            // && binds tighter than ||, so spline snapping alone is enough to return
            if ((this.extrudeInCursorDirectionInternal == true && this.AxisDirection == false) && (!this.isInChanneledOperationMode || !externalCallAxisMove)
                || this.extrudeAlongSplineLine == true)
            {
                return;
            }

            if (this.extrudePolygonAlongSplineForm != null)
            {
                return;
            }

            if (this.extrudPreviewForm != null)
            {
                return;
            }

            // only a current mesh object is extruded; with no character, or one that is not a
            // mesh, the click does nothing
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject == true)
            {
                float amount = (float)(modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairExtrude.Value);

                float bevelAmount = (float)(modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairBevel.Value);

                // zero extrude with zero bevel does nothing unless an axis move is requested: 0
                // with 0.2 extrudes, 0 with 0 and no axis does not
                if (amount != 0f || bevelAmount != 0f || this.AxisDirection == true || (this.isInChanneledOperationMode && this.externalCallAxisMove))
                    this.Extrude(amount, bevelAmount, this.extrudeDir, true);
            }
        }

        /// <summary>
        /// opens the preview form instead of applying. Its guards mirror btnExtrude_Click, except
        /// that any cursor direction, the axis flag included, is refused, and so is a group still
        /// marked as sorted
        /// </summary>
        private void btnPreview_Click(object sender, EventArgs e)
        {
            if (this.modelDesigner.UIProcessBlocked)
            {
                return;
            }

            if (this.extrudeInCursorDirectionInternal == true || this.extrudeAlongSplineLine == true)
            {
                return;
            }

            if (this.extrudePolygonAlongSplineForm != null)
            {
                return;
            }

            if (this.extrudPreviewForm != null)
            {
                return;
            }

            // extrudeGroupSorted is cleared at the start of ExtrudPreview and after a failure
            // there; while it is set no new preview opens
            if (this.extrudeGroupSorted == true)
            {
                return;
            }

            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject == true)
            {
                float totalAmount = (float)modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairExtrude.Value;

                float totalBevelAmount = (float)modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl.nudPtxPairBevel.Value;

                // the form receives this tool and the graphic window; while extrudPreviewForm is
                // set, both buttons return early and value changes go to the form
                this.extrudPreviewForm = new LanlaNor.AnimationDesign.ExtrudePolygonOp.ExtrusionPreviewFormDerived(this, "Polygon Bevel Preview", this.graphicWindow, null);
                this.extrudPreviewForm.Show();
            }
        }

        /// <summary>
        /// This runs a bevel with explicit settings by writing them into the panel controls. The
        /// panel-based Extrude overload is called, and then the user's panel state is written back.
        /// The panel state is written back even if anything throws while the temporary settings
        /// are in place.
        /// </summary>
        public void Extrude(float amount, float bevelAmount, int segs, Vector3 extrudeDir, bool createNewPolygon, bool byIndividualPolygon, bool inOneDirection, bool inIndividualDirection, bool inVertexNormalDirection, bool inSelectedPolygSideVertexNormalDirection, bool inCursorDirection)
        {
            // the outer try swallows any error and shows it only when
            // AbstractGraphicWindow.DebugingStatic is set; refUsingVertexOriginalNormal is cleared
            // afterwards either way
            try
            {
                BevelPolygonCtrl extCtrl = modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl;

                // save current setting
                float saveAmount = (float)extCtrl.nudPtxPairExtrude.Value;

                float saveBevelAmount = (float)extCtrl.nudPtxPairBevel.Value;

                // every panel setting the call overwrites is saved first, including the spline
                // radio, which the call forces off
                int saveSegment = this.Segment;

                bool saveCreateNewPolyState = extCtrl.cbxCreatNewPoly.Checked;
                bool saveIndividualState = extCtrl.rdbIndividual.Checked;
                bool saveGroupState = extCtrl.rdbGroup.Checked;
                bool saveInOneDirectionState = extCtrl.rdbInOneDirection.Checked;
                bool saveIndividualDirectionState = extCtrl.rdbIndividualDir.Checked;
                bool saveInVertexNormalDirectionState = extCtrl.rdbInVertexNormal.Checked;
                bool saveInCursorDirState = extCtrl.rdbCursorControlDir.Checked;
                bool saveInSplineDirState = extCtrl.rdbSnapToSpline.Checked;

                try
                {
                    // change setting
                    extCtrl.nudPtxPairExtrude.Value = amount;
                    extCtrl.nudPtxPairBevel.Value = bevelAmount;
                    this.Segment = segs;

                    // stores the negation of the side-normal argument, so passing true for
                    // inSelectedPolygSideVertexNormalDirection stores false here
                    this.refUsingVertexOriginalNormal = new ReferenceBoolean(!inSelectedPolygSideVertexNormalDirection);

                    extCtrl.cbxCreatNewPoly.Checked = createNewPolygon;
                    extCtrl.rdbIndividual.Checked = byIndividualPolygon;
                    // group is always set opposite to individual, so the pair stays consistent
                    // whatever is passed
                    extCtrl.rdbGroup.Checked = !byIndividualPolygon;
                    extCtrl.rdbInOneDirection.Checked = inOneDirection;
                    extCtrl.rdbIndividualDir.Checked = inIndividualDirection;
                    extCtrl.rdbInVertexNormal.Checked = inVertexNormalDirection;
                    extCtrl.rdbCursorControlDir.Checked = inCursorDirection;
                    // spline snapping is forced off, so extrudeAlongSplineLine reads false for the
                    // length of the call
                    extCtrl.rdbSnapToSpline.Checked = false;

                    // extrude
                    this.Extrude(amount, bevelAmount, extrudeDir, true);
                }
                finally
                {
                    // recover setting
                    extCtrl.nudPtxPairExtrude.Value = saveAmount;
                    // the finally restores every saved setting even when Extrude throws; the
                    // exception then reaches the outer catch
                    extCtrl.nudPtxPairBevel.Value = saveBevelAmount;
                    this.Segment = saveSegment;
                    extCtrl.cbxCreatNewPoly.Checked = saveCreateNewPolyState;
                    extCtrl.rdbIndividual.Checked = saveIndividualState;
                    extCtrl.rdbGroup.Checked = saveGroupState;
                    extCtrl.rdbInOneDirection.Checked = saveInOneDirectionState;
                    extCtrl.rdbIndividualDir.Checked = saveIndividualDirectionState;
                    extCtrl.rdbInVertexNormal.Checked = saveInVertexNormalDirectionState;
                    extCtrl.rdbCursorControlDir.Checked = saveInCursorDirState;
                    extCtrl.rdbSnapToSpline.Checked = saveInSplineDirState;
                }
            }
            catch(Exception exp)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(exp.ToString());
                }
            }

            // cleared only after the settings are restored, on the error path too, so later
            // panel-driven runs do not inherit it
            this.refUsingVertexOriginalNormal = null;
        }

        /// <summary>
        /// records the current panel state as a composite polygon tool under the shortcut manager's
        /// polygon group; nothing is added when cursor or spline direction is selected
        /// </summary>
        public override void CreateCompositeToolFromSettings()
        {
            string opName = "Extrude/Bevel Polygon";

            string gpName = modelDesigner.shortCutToolManager.polygonToolGroupName;
            string toolName = "P_Extrude/Bevel Polygon";
			ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType etype = ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType.Polygon;

            BevelPolygonCtrl extCtrl = modelDesigner.mainForm.polygonModControl.bevelPolygonCtrl;

            // both amounts are written with four decimals, so 0.5 becomes 0.5000 in the parameter
            // string
            float amount = (float)extCtrl.nudPtxPairExtrude.Value;
            float bevelAmount = (float)extCtrl.nudPtxPairBevel.Value;

            int segs = this.Segment;

            bool createNewPolygon = extCtrl.cbxCreatNewPoly.Checked;
            bool byIndividualPolygon = extCtrl.rdbIndividual.Checked;
            bool byGroup = extCtrl.rdbGroup.Checked;
            bool inOneDirection = extCtrl.rdbInOneDirection.Checked;
            bool inIndividualDirection = extCtrl.rdbIndividualDir.Checked;
            bool inVertexNormalDirection = extCtrl.rdbInVertexNormal.Checked;
            bool inCursorDirection = extCtrl.rdbCursorControlDir.Checked;
            bool inSplineDirection = extCtrl.rdbSnapToSpline.Checked;

            if (!inCursorDirection && !inSplineDirection)
            {
                // fields are joined with "; " in the order the inline markers show; the last four
                // are literals, so the side-normal flag is always recorded as true and cursor
                // direction as false
                string paramStr = /*amount*/ amount.ToString("f4") + "; " + /*bevelAmount=*/ bevelAmount.ToString("f4") + "; " +

                 /*segs=*/ segs.ToString() + "; " +

            /*createNewPolygon=*/ createNewPolygon.ToString() + "; " +

            /*byIndividualPolygon=*/ byIndividualPolygon.ToString() + "; " +
            /*inOneDirection=*/ inOneDirection.ToString() + "; " +
            /*inIndividualDirection=*/ inIndividualDirection.ToString() + "; " +
            /*inVertexNormalDirection=*/ inVertexNormalDirection.ToString() + "; " +
            /*inSelectedPolygSideVertexNormalDirection=*/ "true" + "; " +
            /*inCursorDirection=*/ "false" + "; " + "false" + "; " + "false";

                // call
                modelDesigner.AddNewCompositeTool(opName, gpName, toolName, paramStr, etype);
            }
        }
    }
}
