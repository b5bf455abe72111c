/*
 * Drives creation of a torus primitive in one of four ways: interactively with the mouse, from the
 * bounding box of the selection, from explicit values, or from saved settings. Interactive
 * creation has three steps: drag out the outer radius on a plane, release, then move the cursor to
 * set the inner radius, and click to finish. The torus panel on the main form holds the shared
 * state: its radius and segment fields are read and written here, and CreateComponent builds the
 * mesh from them. Once a torus exists, hovering highlights one of six sides and a click selects
 * it; dragging or typing a radius then resizes the torus with that side as the moving face, while
 * other left-drags step segment counts or, with Ctrl, sizes. Settings are saved to a DataSet table
 * and rescaled by the scene volume scale when restored, and undo/redo snapshots the same four
 * parameters.
 */
using System;

using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;
using System.Collections;
using SlimDX.Direct3D9;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public class CreateTorusOp : CreateBasicObjectOp
    {
        /// <summary>
        /// Defaults captured by SavePrimitiveSettingsAsDefault; the radii are kept with the volume
        /// scale current at capture so LoadDefaultPrimitiveSettings can rescale them, e.g. a radius
        /// of 2 saved at scale 1 becomes 6 at scale 3.
        /// </summary>
        private float defaultSceneScale;
        private float defaultRadius1;
        private float defaultRadius2;

        private int defaultSlides;
        private int defaultRings;

        /// <summary>
        /// Outer radius measured from the first to the second drag point; in the third step the
        /// inner radius is capped at half of it, so an outer radius of 4 allows an inner radius of
        /// at most 2.
        /// </summary>
        private float rOuter;
        /// <summary>
        /// Live inner radius while the cursor moves in the third step; when non-null,
        /// CreateComponent uses it instead of the panel value. It is cleared when a click finishes
        /// creation and on Exit.
        /// </summary>
        private ReferenceFloat rInner;

        /// <summary>
        /// Reads as the inverse of the organic checkbox, and the setter stores the negation, so
        /// reading after a set returns the value that was set; SavePrimitiveSettings and
        /// LoadPrimitiveSettings go through this property.
        /// </summary>
        protected override bool Organic
        {
            get
            {
                return !this.modelDesigner.mainForm.bodyModControl.torusParamControl.cbxOrganic.Checked;
            }
            set
            {
                this.modelDesigner.mainForm.bodyModControl.torusParamControl.cbxOrganic.Checked = !value;
            }
        }

        /// <summary>
        /// These overrides just forward to the torus panel, so the base creation logic follows the
        /// torus panel's own options.
        /// </summary>
        protected override bool UsingSnapPtNormal
        {
            get { return modelDesigner.mainForm.bodyModControl.torusParamControl.UsingSnapNormal; }
        }

        protected override bool DropToCreate
        {
            get { return modelDesigner.mainForm.bodyModControl.torusParamControl.DropToCreate; }
        }

        public override bool TabControlFocused
        {
            get { return modelDesigner.mainForm.bodyModControl.torusParamControl.TabControlFocused; }
        }

        /// <summary>
        /// Binds the tool to the torus checkbox and panel, subscribes to the panel's create,
        /// parameter-change, reset and facing events, and registers this object as primitive
        /// creator of both radius fields. The last call records the panel's starting values as
        /// defaults, which LoadDefaultPrimitiveSettings divides by, so it must have run before any
        /// default is loaded.
        /// </summary>
        public CreateTorusOp(ModelDesigner modelDesigner) :
            base(modelDesigner, modelDesigner.mainForm.bodyModControl.cbxTorus, modelDesigner.mainForm.bodyModControl.torusParamControl)
        {
            this.gbxSettings = this.modelDesigner.mainForm.bodyModControl.torusParamControl.gbxParams;
            this.objectName = "Torus";
            this.modelDesigner.mainForm.bodyModControl.torusParamControl
                .create += new TorusParamControl.Create(CreateObject);
            this.modelDesigner.mainForm.bodyModControl.torusParamControl
                .onObjectParamValueChanged += new TorusParamControl.OnObjectParamValueChanged(OnObjectParamValueChanged);
            this.modelDesigner.mainForm.bodyModControl.torusParamControl.cbxReset.Click += new EventHandler(cbxReset_Click);
            this.modelDesigner.mainForm.bodyModControl.torusParamControl.onFacingOptionChanged += new TorusParamControl.OnFacingOptionChanged(OnFacingOptionChanged);

            this.modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusOuter.primitiveCreator = this;
            this.modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusInner.primitiveCreator = this;
            SavePrimitiveSettingsAsDefault();
        }

        /// <summary>
        /// Builds the hint strings for the status area; the segment and size drag hints are added
        /// only when a torus exists and none of the four drag points is set.
        /// </summary>
        public override ArrayList GetOperationCueStrs()
        {
            ArrayList list = new ArrayList();
            base.SetCommonOperationCueStrs(list);
            if (CreatedCharacter != null && dragStartPt == null && dragSecondPt == null && dragThirdPt == null && dragFourthPt == null)
            {
                list.Add("Segment<>LMB-Drag");
                list.Add("Size<>Ctrl+LMB-Drag");
            }
            if (list != null) list.Add("Disable snapping<>Space Ctrl+Space");
            return list;
        }

        /// <summary>
        /// Creates a torus at the origin from explicit values without leaving the panel changed:
        /// the placement flags and the four panel values are saved, overwritten, used, and
        /// restored. Radius1 goes to the inner field and Radius2 to the outer, the same order
        /// CreateCompositeToolFromSettings writes into its parameter string.
        /// </summary>
        public void Create(float Radius1, float Radius2, int Slides, int Rings)
        {
            CharacterHolder createdCharacterBefore = this.createdCharacter;
            // The current creation is cleared for the call and put back at the end, so whatever
            // torus the tool was editing is the current one again afterwards.
            this.createdCharacter = null;
            bool createInOrigin = this.createInOrigin;
            bool createInSelectedObjectsWorldBoundingBox = this.createInSelectedObjectsWorldBoundingBox;
            bool createInSelectedObjectsBoundingBox = this.createInSelectedObjectsBoundingBox;
            bool createInSelectedSubobjctsBoundingBox = this.createInSelectedSubobjctsBoundingBox;
            // Origin placement is forced and the three selection bounding-box modes are turned off
            // for the call; the saved values are written back below.
            this.createInOrigin = true;
            this.createInSelectedObjectsWorldBoundingBox = false;
            this.createInSelectedObjectsBoundingBox = false;
            this.createInSelectedSubobjctsBoundingBox = false;

            float savedRadius1 = modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusInner.Value;
            float savedRadius2 = modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusOuter.Value;
            int savedSlides = (int)modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairSlide.GetValue();
            int savedRings = (int)modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairRing.GetValue();
            modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusInner.Value = Radius1;
            modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusOuter.Value = Radius2;
            modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairSlide.SetValue(Slides);
            modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairRing.SetValue(Rings);

            // CreateObject_Params runs while the panel holds the passed values; the saved panel
            // values are put back right after it returns.
            this.CreateObject_Params();
            modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusInner.Value = savedRadius1;
            modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusOuter.Value = savedRadius2;
            modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairSlide.SetValue(savedSlides);
            modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairRing.SetValue(savedRings);

            this.createInOrigin = createInOrigin;
            this.createInSelectedObjectsWorldBoundingBox = createInSelectedObjectsWorldBoundingBox;
            this.createInSelectedObjectsBoundingBox = createInSelectedObjectsBoundingBox;
            this.createInSelectedSubobjctsBoundingBox = createInSelectedSubobjctsBoundingBox;
            this.createdCharacter = createdCharacterBefore;
        }

        /// <summary>
        /// Registers a shortcut tool holding the current panel values as one string of inner
        /// radius, outer radius, slides and rings joined by "; ", radii with four decimals; with a
        /// point as decimal separator, 0.5, 2, 24 and 12 give "0.5000; 2.0000; 24; 12".
        /// </summary>
        public override void CreateCompositeToolFromSettings()
        {
            string compositeToolName = "Create Torus";
            string groupName = modelDesigner.shortCutToolManager.objectToolGroupName;
            string primitiveTypeName = "P_Create Torus";
            ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType paramType = ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType.Object;

            float savedRadius1 = modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusInner.Value;
            float savedRadius2 = modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusOuter.Value;
            int savedSlides = (int)modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairSlide.GetValue();
            int savedRings = (int)modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairRing.GetValue();
            string paramStr = savedRadius1.ToString("f4") + "; " + savedRadius2.ToString("f4") + "; " + savedSlides.ToString() + "; " + savedRings.ToString();

            modelDesigner.AddNewCompositeTool(compositeToolName, groupName, primitiveTypeName, paramStr, paramType);
        }

        /// <summary>
        /// Like OnCharacterCreated, OnToolBegin and OnVolumeScaleChanged below, this only passes
        /// the event on to the torus panel.
        /// </summary>
        public override void OnPreferenceCustomized()
        {
            modelDesigner.mainForm.bodyModControl.torusParamControl.OnPreferenceCustomized();
        }

        /// <summary>
        /// The placement flags live on the torus panel; these four properties let Create save,
        /// override and restore them and let CreateObject test them.
        /// </summary>
        private bool createInOrigin
        {
            get { return modelDesigner.mainForm.bodyModControl.torusParamControl.createInOrigin; }
            set { modelDesigner.mainForm.bodyModControl.torusParamControl.createInOrigin = value; }
        }

        private bool createInSelectedObjectsWorldBoundingBox
        {
            get { return modelDesigner.mainForm.bodyModControl.torusParamControl.createInSelectedObjectsWorldBoundingBox; }
            set { modelDesigner.mainForm.bodyModControl.torusParamControl.createInSelectedObjectsWorldBoundingBox = value; }
        }

        private bool createInSelectedObjectsBoundingBox
        {
            get { return modelDesigner.mainForm.bodyModControl.torusParamControl.createInSelectedObjectsBoundingBox; }
            set { modelDesigner.mainForm.bodyModControl.torusParamControl.createInSelectedObjectsBoundingBox = value; }
        }

        private bool createInSelectedSubobjctsBoundingBox
        {
            get { return modelDesigner.mainForm.bodyModControl.torusParamControl.createInSelectedSubobjctsBoundingBox; }
            set { modelDesigner.mainForm.bodyModControl.torusParamControl.createInSelectedSubobjctsBoundingBox = value; }
        }

        /// <summary>
        /// When this tool is current, no torus exists yet and a selection-based placement mode is
        /// on, the torus is sized and placed from the selection's bounding box: the radii come from
        /// the larger of the X and Z extents and the box matrix becomes the base matrix. In every
        /// other case creation is left to the base class.
        /// </summary>
        override public void CreateObject()
        {
            ReferenceMatrix refBoundingBoxMatrix = null;
            float sx = 0.0f;
            float sy = 0.0f;
            float sz = 0.0f;
            if (modelDesigner.currentOperation == this)
            {
                if (createdCharacter == null)
                {
                    // create from selectedObjects bounding box
                    if (createInSelectedObjectsBoundingBox ||
                       createInSelectedSubobjctsBoundingBox ||
                       createInSelectedObjectsWorldBoundingBox)
                    {
                        CreateBasicObjectOp.GetSelectionSpaceInfo(modelDesigner,
                            createInSelectedObjectsWorldBoundingBox,
                            createInSelectedObjectsBoundingBox,
                            createInSelectedSubobjctsBoundingBox,
                            out sx, out sy, out sz, out refBoundingBoxMatrix);
                    }
                }
            }
            if (refBoundingBoxMatrix != null)
            {
                if (sx > 0 || sy > 0 || sz > 0)
                {
                    // An extent only along Y is treated as a square footprint of that size, e.g.
                    // sx = 0, sy = 4, sz = 0 becomes sx = sz = 4.
                    if (sx == 0 && sz == 0)
                    {
                        sx = sz = sy;
                    }
                    // The outer radius is half the larger extent, so the torus' overall width
                    // equals that extent, and the inner radius is a quarter of the outer: a
                    // footprint of 4 gives inner 0.125 × 4 = 0.5 and outer 0.5 × 4 = 2.
                    modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusInner.Value = 0.125f * Math.Max(sx, sz);
                    modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusOuter.Value = 0.5f * Math.Max(sx, sz);
                }

                // Runs even when all extents are zero, in which case the panel radii are kept; the
                // new torus is then given the box matrix, that matrix is recorded as the creation
                // matrix, and facing is applied.
                CreateTheObject(true);
                if (createdCharacter != null)
                {
                    createdCharacter.CharacterObject.BaseMatrix = refBoundingBoxMatrix.matrix;
                    objectOriginalCreationMatrix = createdCharacter.character.baseMatrix;
                    SetFacing(createdCharacter);
                }
            }
            else
            {
                base.CreateObject();
            }
        }

        /// <summary>
        /// Runs after any torus parameter change: after the base handling, the torus' polygon
        /// screen rectangles are flagged for update and the selected side is marked again on the
        /// first component, and the hover highlight is dropped until the next mouse move finds one.
        /// </summary>
        protected override void OnObjectParamValueChanged()
        {
            this.modelDesigner.changeFlags.selectionChanged = true;

            base.OnObjectParamValueChanged();

            if (createdCharacter != null)
            {
                createdCharacter.updatePolyScrRectRequired = true;
                UpdateSidePolySelection();
            }
            highlightedPoly = null;
        }

        protected override void OnCharacterCreated()
        {
            modelDesigner.mainForm.bodyModControl.torusParamControl.OnCharacterCreated();
        }

        protected override void OnToolBegin()
        {
            modelDesigner.mainForm.bodyModControl.torusParamControl.OnToolBegin();
        }

        /// <summary>
        /// The setter updates the panel's facing checkboxes before the base value, so the panel
        /// shows the applied axis, including when LoadPrimitiveSettings restores it.
        /// </summary>
        protected override int FacingAxis
        {
            get
            {
                return base.FacingAxis;
            }
            set
            {
                modelDesigner.mainForm.bodyModControl.torusParamControl.SetFacingOptionsCheckState(value);
                base.FacingAxis = value;
            }
        }

        public override void OnVolumeScaleChanged(float volumeScalePrev, float volumeScaleCurrent)
        {
            modelDesigner.mainForm.bodyModControl.torusParamControl.OnVolumeScaleChanged(volumeScalePrev, volumeScaleCurrent);
        }

        /// <summary>
        /// Writes one row to a new TorusCreationSettings table: the stored defaults with their
        /// scene scale, and the current radii, segment counts, organic flag and facing axis with
        /// the current volume scale. Any exception is swallowed and shown only when DebugingStatic
        /// is set, and the base settings are saved in every case.
        /// </summary>
        public override void SavePrimitiveSettings(System.Data.DataSet ds)
        {
            try
            {
                System.Data.DataTable table = new System.Data.DataTable("TorusCreationSettings");
                ds.Tables.Add(table);
                table.Columns.Add(new System.Data.DataColumn("defaultSceneScale", typeof(float)));
                table.Columns.Add(new System.Data.DataColumn("defaultRadius1", typeof(float)));
                table.Columns.Add(new System.Data.DataColumn("defaultRadius2", typeof(float)));
                table.Columns.Add(new System.Data.DataColumn("defaultSlides", typeof(int)));
                table.Columns.Add(new System.Data.DataColumn("defaultRings", typeof(int)));

                // scenScale records the volume scale the current radii belong to;
                // LoadPrimitiveSettings divides by it when rescaling.
                table.Columns.Add(new System.Data.DataColumn("scenScale", typeof(float)));
                table.Columns.Add(new System.Data.DataColumn("Radius1", typeof(float)));
                table.Columns.Add(new System.Data.DataColumn("Radius2", typeof(float)));
                table.Columns.Add(new System.Data.DataColumn("Slides", typeof(int)));
                table.Columns.Add(new System.Data.DataColumn("Rings", typeof(int)));
                table.Columns.Add(new System.Data.DataColumn("Organic", typeof(bool)));
                table.Columns.Add(new System.Data.DataColumn("FacingAxis", typeof(int)));

                System.Data.DataRow dataRow = table.NewRow();
                table.Rows.Add(dataRow);
                dataRow["defaultSceneScale"] = this.defaultSceneScale;
                dataRow["defaultRadius1"] = this.defaultRadius1;
                dataRow["defaultRadius2"] = this.defaultRadius2;
                dataRow["defaultSlides"] = this.defaultSlides;
                dataRow["defaultRings"] = this.defaultRings;

                dataRow["scenScale"] = graphicWindow.volumeScale;
                dataRow["Radius1"] = this.modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusInner.Value;
                dataRow["Radius2"] = this.modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusOuter.Value;
                dataRow["Slides"] = (int)this.modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairSlide.GetValue();
                dataRow["Rings"] = (int)this.modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairRing.GetValue();
                dataRow["Organic"] = Organic;
                dataRow["FacingAxis"] = FacingAxis;
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(e.ToString());
                }
            }

            base.SavePrimitiveSettings(ds);
        }

        /// <summary>
        /// Reads row 0 of the TorusCreationSettings table when the table exists; a missing table
        /// leaves everything unchanged. Exceptions are handled as in SavePrimitiveSettings, and the
        /// base settings load afterwards in every case.
        /// </summary>
        public override void LoadPrimitiveSettings(System.Data.DataSet ds)
        {
            try
            {
                System.Data.DataTable table = ds.Tables["TorusCreationSettings"];
                if (table != null)
                {
                    System.Data.DataRow row = table.Rows[0];
                    this.defaultSceneScale = (float)row["defaultSceneScale"];
                    this.defaultRadius1 = (float)row["defaultRadius1"];
                    this.defaultRadius2 = (float)row["defaultRadius2"];
                    this.defaultSlides = (int)row["defaultSlides"];
                    this.defaultRings = (int)row["defaultRings"];

                    float prevSceneScale = (float)row["scenScale"];
                    // A non-positive saved scale leaves the panel's radii and segment counts as
                    // they are; otherwise radii scale by current over saved scale, e.g. 1.5 saved
                    // at scale 2 and loaded at scale 4 becomes 3.
                    if (prevSceneScale > 0)
                    {
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusInner.Value =
                            (float)row["Radius1"] * graphicWindow.volumeScale / prevSceneScale;
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusOuter.Value =
                            (float)row["Radius2"] * graphicWindow.volumeScale / prevSceneScale;
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairSlide.SetValue((int)row["Slides"]);
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairRing.SetValue((int)row["Rings"]);
                    }

                    // Organic and FacingAxis are applied only when the table has those columns, so
                    // tables written without them still load.
                    if (table.Columns["Organic"] != null) Organic = (bool)row["Organic"];
                    if (table.Columns["FacingAxis"] != null) FacingAxis = (int)row["FacingAxis"];
                }
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    System.Windows.Forms.MessageBox.Show(e.ToString());
                }
            }

            base.LoadPrimitiveSettings(ds);
        }

        /// <summary>
        /// Snapshots the current panel values and volume scale as the defaults that
        /// LoadDefaultPrimitiveSettings restores and SavePrimitiveSettings writes out.
        /// </summary>
        public override void SavePrimitiveSettingsAsDefault()
        {
            this.defaultSceneScale = graphicWindow.volumeScale;
            this.defaultRadius1 = this.modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusInner.Value;
            this.defaultRadius2 = this.modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusOuter.Value;
            this.defaultSlides = (int)this.modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairSlide.GetValue();
            this.defaultRings = (int)this.modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairRing.GetValue();
            // Save Creating settings
            base.SavePrimitiveSettingsAsDefault();
        }

        /// <summary>
        /// Restores the default radii multiplied by the current volume scale over the scale at
        /// capture, and the default segment counts, each set with a second argument of false.
        /// </summary>
        public override void LoadDefaultPrimitiveSettings()
        {
            this.modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusInner.Value = 
                this.defaultRadius1 * graphicWindow.volumeScale / defaultSceneScale;
            this.modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusOuter.Value =
                this.defaultRadius2 * graphicWindow.volumeScale / defaultSceneScale;
            this.modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairSlide.SetValue(this.defaultSlides, false);
            this.modelDesigner.mainForm.bodyModControl.torusParamControl.nudCtrlPairRing.SetValue(this.defaultRings, false);
            base.LoadDefaultPrimitiveSettings();
        }

        /// <summary>
        /// The three segment-step hooks are empty here; segment counts change through Update, from
        /// cues built in OnMouseMove.
        /// </summary>
        protected override void IncreaseSeg1(int val)
        {
        }

        protected override void IncreaseSeg2(int val)
        {
        }

        protected override void IncreaseSeg3(int val)
        {
        }

        /// <summary>
        /// The side lists and side selection are cleared before the base clears its own creation
        /// state.
        /// </summary>
        protected override void ClearCreationInfo()
        {
            this.ClearInternalInfo();
            base.ClearCreationInfo();
        }

        /// <summary>
        /// Empties the six side polygon lists, resets every side flag and drops the highlight;
        /// afterwards IsInSizeSettingMode is false until a side is selected again.
        /// </summary>
        private void ClearInternalInfo()
        {
            PolysTop.Clear();
            PolysBottom.Clear();
            PolysLeft.Clear();
            PolysRight.Clear();
            PolysFront.Clear();
            PolysBack.Clear();
            leftSideSelected = false;
            rightSideSelected = false;
            topSideSelected = false;
            bottomSideSelected = false;
            frontSideSelected = false;
            backSideSelected = false;
            highlightedPoly = null;
        }

        /// <summary>
        /// On leaving the tool, side state is cleared, mouse capture on the render target is
        /// released, and the live inner radius is dropped so a later build uses the panel value.
        /// </summary>
        public override void Exit()
        {
            this.ClearInternalInfo();
            graphicWindow.selectedPresentTarget.renderTarget.Capture = false;
            this.rInner = null;
            base.Exit();
        }

        /// <summary>
        /// Storage behind highlightedPoly; read it through that property, which checks that it
        /// still belongs to the current torus.
        /// </summary>
        private Polygon highlightedPolyInternal;

        /// <summary>
        /// Set when a segment-mode drag locks its direction: true when Ctrl alone is held at that
        /// moment, so Update changes a size instead of a segment count.
        /// </summary>
        bool isInSizeMode = false;

        /// <summary>
        /// Size of the locked axis, read from the panel when the drag direction locks in
        /// OnMouseMove.
        /// </summary>
        float sizeBeforeChange = 0.0f;

        /// <summary>
        /// Whether the current left-drag has changed a segment count or size; OnMouseUp treats a
        /// drag that changed nothing as a click that selects a side.
        /// </summary>
        bool segChangedInternal = false;

        /// <summary>
        /// Direction lock for a segment-mode drag: no direction is set until the cursor has moved
        /// more than 16 pixels on either axis, and isSizeDir then records whether the movement was
        /// mainly vertical.
        /// </summary>
        bool VHChangingDirSet = false;
        bool isSizeDir = false;
        /// <summary>
        /// Cursor bookkeeping for segment-mode drags: mouseDownPtPrev is the reference movement is
        /// measured from, cursorPrevPt is where the cursor is warped back to, and both are reset on
        /// each left press.
        /// </summary>
        System.Drawing.Point mouseDownPtFixed = new System.Drawing.Point(0, 0);
        System.Drawing.Point mouseDownPt = new System.Drawing.Point(0, 0);
        System.Drawing.Point mouseDownPtPrev = new System.Drawing.Point(0, 0);
        System.Drawing.Point cursorPrevPt = new System.Drawing.Point(0, 0);

        /// <summary>
        /// Side hover, selection and highlight rendering apply only once a torus exists.
        /// </summary>
        bool canSelectSidePolys
        {
            get
            {
                return createdCharacter != null;
            }
        }

        /// <summary>
        /// Returns the stored polygon only if it belongs to the first component of the current
        /// torus, so a polygon from another object or an earlier component reads as null.
        /// </summary>
        private Polygon highlightedPoly
        {
            get
            {
                if (createdCharacter != null &&
                    highlightedPolyInternal != null &&
                    highlightedPolyInternal.component.characterHolder == createdCharacter &&
                    highlightedPolyInternal.component == this.createdCharacter.components[0])
                {
                    return highlightedPolyInternal;
                }
                return null;
            }
            set
            {
                highlightedPolyInternal = value;
            }
        }

        /// <summary>
        /// With a torus present, draws the hovered polygon, then the torus' polygons with lighting
        /// off, alpha blending on and the polygon selection material. Lighting and cull mode are
        /// set back to the values read before drawing, and alpha blending is switched off, before
        /// the base render runs.
        /// </summary>
        public override void RenderOneHalf()
        {
            if (canSelectSidePolys)
            {
                // Render highlighted polygons
                if (highlightedPoly != null)
                {
                    if (highlightedPoly != null)
                    {
                        modelDesigner.streamLineEngine.RenderPolygon(highlightedPoly, false, false);
                    }
                }

                Device device = graphicWindow.device;
                SlimDX.Direct3D9.Cull cullbak = device.GetRenderState<SlimDX.Direct3D9.Cull>(SlimDX.Direct3D9.RenderState.CullMode);
                bool backupSpecularRenderState = device.GetRenderState(SlimDX.Direct3D9.RenderState.Lighting) != 0;
                device.SetRenderState(SlimDX.Direct3D9.RenderState.Lighting, false);
                device.SetRenderState(SlimDX.Direct3D9.RenderState.AlphaBlendEnable, true);
                device.SetRenderState<SlimDX.Direct3D9.Blend>(SlimDX.Direct3D9.RenderState.SourceBlend, SlimDX.Direct3D9.Blend.SourceAlpha);
                device.SetRenderState<SlimDX.Direct3D9.Blend>(SlimDX.Direct3D9.RenderState.DestinationBlend, SlimDX.Direct3D9.Blend.InverseSourceAlpha);
                device.VertexFormat = LanlaNor.CustomVertex.PositionColored.Format;
                device.SetTexture(0, null);
                device.Material = Component.polygonSelectionMaterial;

                ((Component)this.createdCharacter.components[0]).RenderPolygons();

                device.SetRenderState(SlimDX.Direct3D9.RenderState.Lighting, backupSpecularRenderState);
                device.SetRenderState(SlimDX.Direct3D9.RenderState.AlphaBlendEnable, false);
                device.SetRenderState<SlimDX.Direct3D9.Cull>(SlimDX.Direct3D9.RenderState.CullMode, cullbak);
            }
            base.RenderOneHalf();
        }

        /// <summary>
        /// While the outer radius is being dragged and no torus exists yet, draws a 20-segment
        /// guide circle of radius |second − start|, with points in the XZ plane transformed by
        /// dragMatrix; deltaAngle = 2π / 20, so each chord spans 18 degrees.
        /// </summary>
        public override void RenderTwo()
        {
            if (createdCharacter == null && dragStartPt != null && dragSecondPt != null)
            {
                modelDesigner.graphicWindow.ClearZBuffer();

                Line line = modelDesigner.graphicWindow.line_WD1;
                Vector3 vp1 = dragStartPt.v;
                Vector3 vp2 = dragSecondPt.v;
                float radius = (dragSecondPt.v - dragStartPt.v).Length();
                int eslides = 20;
                float deltaAngle = 2.0f * (float)Math.PI / eslides;
                for (int i = 0; i < eslides; i++)
                {
                    float angle1 = i * deltaAngle;
                    float angle2 = ((i + 1) * deltaAngle);
                    vp1 = new Vector3(radius * (float)Math.Sin(angle1), 0.0f, radius * (float)Math.Cos(angle1));
                    vp2 = new Vector3(radius * (float)Math.Sin(angle2), 0.0f, radius * (float)Math.Cos(angle2));
                    Character.DrawLineFrom2PointsCliping(line, CreateBasicObjectOp.IndicationColor,
                       graphicWindow, vp1, vp2, dragMatrix);
                }
            }
            base.RenderTwo();
        }

        /// <summary>
        /// Setting it to true also drops the hover highlight, so no side is picked when the drag
        /// ends.
        /// </summary>
        bool segChanged {
            get {
                return segChangedInternal;
            }
            set {
                segChangedInternal = value;
                if (value)
                {
                    highlightedPoly = null;
                }
            }
        }

        /// <summary>
        /// Applies the pending cue from OnMouseMove, if any. In size mode the screen drag becomes a
        /// world amount stepped by ComputeIncreaseValue and added to the locked axis' size;
        /// otherwise the locked axis' segment count moves by one.
        /// </summary>
        public override void Update()
        {
            SegModeCueInfo segInfo = this.segModeCueInfo;

            if (segInfo != null)
            {
                float dragSegLength = segInfo.extrudeScrLength;
                if (isInSizeMode)
                {
                    float canculatedValue = GetCursorWorldMoveAmount(dragSegLength, segInfo.mouseDragX, segInfo.mouseDragY);
                    canculatedValue = ComputeIncreaseValue(canculatedValue);
                    float currentValue = modelDesigner.mainForm.bodyModControl.torusParamControl.GetSize(segAxis);
                    float newValue = currentValue + canculatedValue;
                    // Clamping keeps the size non-negative: a size of 2 with a step of −3 becomes
                    // 0, not −1.
                    newValue = Math.Max(0.0f, newValue);
                    modelDesigner.mainForm.bodyModControl.torusParamControl.SetSize(segAxis, newValue);
                    segChanged = true;
                }
                else
                {
                    int currentValue0 = modelDesigner.mainForm.bodyModControl.torusParamControl.GetSegments(segAxis);
                    // A count of zero or less is left alone; otherwise one cue changes it by
                    // exactly one whatever the drag length, so 5 becomes 6 for a positive drag and
                    // 4 for a negative one.
                    if (currentValue0 > 0)
                    {
                        int increaseValue = 1;
                        if (dragSegLength > 0)
                        {
                            currentValue0 = currentValue0 + increaseValue;
                        }
                        else
                        {
                            currentValue0 = currentValue0 - increaseValue;
                        }
                        modelDesigner.mainForm.bodyModControl.torusParamControl.SetSegments(currentValue0, segAxis);
                        segChanged = true;
                    }
                }
            }
            // The cue is cleared after use, so a cue built by one mouse move is applied once even
            // if Update runs again before the next move.
            segModeCueInfo = null;

            base.Update();
        }

        /// <summary>
        /// Segment count of the locked axis captured when the direction locks; −1 marks that no
        /// lock has happened since the last left press.
        /// </summary>
        private int segsBeforeChange = -1;

        /// <summary>
        /// Presses outside the viewport are ignored entirely, including by the base class. With a
        /// torus and no second drag point, a left press starts segment mode and resets the drag
        /// bookkeeping; otherwise a left press either finishes the inner-radius step or, with no
        /// torus and drag-to-create off, looks for the first drag point.
        /// </summary>
        override public void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (!this.IsCursorWithinViewport(e.X, e.Y))
            {
                return;
            }

            if (createdCharacter != null && dragSecondPt == null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    isInSegMode = true;
                    segsBeforeChange = -1;
                    segChanged = false;
                    VHChangingDirSet = false;
                    mouseDownPtFixed = new System.Drawing.Point(e.X, e.Y);
                    mouseDownPt = new System.Drawing.Point(e.X, e.Y);
                    mouseDownPtPrev = new System.Drawing.Point(e.X, e.Y);
                    cursorPrevPt = new System.Drawing.Point(e.X, e.Y);
                    InitializeSteppingValues();
                }
            }
            else
            {
                // If mouse-LB down
                if (e.Button == MouseButtons.Left)
                {
                    // A press while the inner radius is being set finishes creation: the drag
                    // points and live inner radius are cleared, so later builds use the panel's
                    // inner radius, and TidyUpObjectMatrix runs on the torus.
                    if (dragThirdPt != null)
                    {
                        dragStartPt = null;
                        dragSecondPt = null;
                        dragThirdPt = null;
                        this.rInner = null;
                        TidyUpObjectMatrix(createdCharacter);
                    }
                    else
                    {
                        if (createdCharacter == null && !DropToCreate)
                        {
                            DetectFirstDragePoint(e.X, e.Y);
                        }
                    }
                }
            }
            
            base.OnMouseDown(sender, e);
        }

        /// <summary>
        /// Presses outside the viewport are ignored. With no button down, a side polygon under the
        /// cursor is hover-picked. After creation a left drag in segment mode locks a direction,
        /// emits cues and warps the cursor; during creation a left drag sets the outer radius, and
        /// plain movement after release sets the inner radius and builds or updates the torus.
        /// </summary>
        public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!this.IsCursorWithinViewport(e.X, e.Y))
            {
                return;
            }

            if (e.Button == MouseButtons.None)
            {
                Polygon polyIntersect = null;
                if (canSelectSidePolys) {
                    Component component = (Component)createdCharacter.components[0];
                    // numFaces is filled on first use as the triangle count of all polygons, each
                    // n-sided polygon counting n − 2, so 24 quads give 48; the component's scene
                    // info is then refreshed before picking.
                    if (component.numFaces == 0)
                    {
                        for (int i = 0; i < component.ar_Polys.Length; i++)
                        {
                            component.numFaces += component.ar_PolyVertexInfos[i].numVertexs_XXX - 2;
                        }
                        component.UpdateElementSceneInfoDataHolder();
                    }

                    ArrayList polyList = new ArrayList();
                    LanlaNor.Edge undeMin;
                    // Polygons under the cursor are collected; when several are hit they are
                    // ordered with PolygonSortByRayIntersectClass and the last one is taken.
                    component.FindUnderScrPtPolys(new Vector2((float)e.X, (float)e.Y), false, polyList, false, true, out undeMin);
                    if (polyList.Count > 0)
                    {
                        if (polyList.Count > 1)
                        {
                            polyList.Sort(new PolygonSortByRayIntersectClass(graphicWindow));
                        }
                        polyIntersect = (Polygon)polyList[polyList.Count - 1];
                    }

                    // Only polygons in one of the six side lists can be highlighted, and polygons
                    // of the side already selected are excluded, so hovering the selected side
                    // highlights nothing.
                    if (!PolysTop.Contains(polyIntersect) && !PolysBottom.Contains(polyIntersect) && !PolysLeft.Contains(polyIntersect) &&
                        !PolysRight.Contains(polyIntersect) && !PolysFront.Contains(polyIntersect) && !PolysBack.Contains(polyIntersect))
                    {
                        polyIntersect = null;
                    }
                    if (polyIntersect != null)
                    {
                        if (topSideSelected && PolysTop.Contains(polyIntersect))
                        {
                            polyIntersect = null;
                        }
                        else if (bottomSideSelected && PolysBottom.Contains(polyIntersect))
                        {
                            polyIntersect = null;
                        }
                        else if (leftSideSelected && PolysLeft.Contains(polyIntersect))
                        {
                            polyIntersect = null;
                        }
                        else if (rightSideSelected && PolysRight.Contains(polyIntersect))
                        {
                            polyIntersect = null;
                        }
                        else if (frontSideSelected && PolysFront.Contains(polyIntersect))
                        {
                            polyIntersect = null;
                        }
                        else if (backSideSelected && PolysBack.Contains(polyIntersect))
                        {
                            polyIntersect = null;
                        }
                    }
                }
                highlightedPoly = polyIntersect;
            }

            if (createdCharacter != null && dragSecondPt == null)
            {
                if (isInSegMode)
                {
                    // Calculate the mouse's movement on the view plane
                    if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
                    {
                        // Movement is measured from mouseDownPtPrev rather than the press point,
                        // because the cursor is warped back after every move and that reference is
                        // shifted to match.
                        int newMouseX = e.X - mouseDownPtPrev.X;
                        int newMouseY = e.Y - mouseDownPtPrev.Y;
                        int mouseDraggedMoveOnViewX = newMouseX;
                        int mouseDraggedMoveOnViewY = newMouseY;
                        float mouseHorizentalDrag = -newMouseY;

                        if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert)
                        {
                            mouseHorizentalDrag = -mouseHorizentalDrag;
                        }

                        if (AnimationDesignGraphicWindow.cursorLeftRightTransforming || AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                        {
                            mouseHorizentalDrag = -newMouseX;
                            if (AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                            {
                                mouseHorizentalDrag = -mouseHorizentalDrag;
                            }
                        }
                        if (!VHChangingDirSet)
                        {
                            // The lock happens once movement exceeds 16 pixels on either axis. The
                            // screen direction is turned into a world direction and then into the
                            // torus' local space, and the local axis with the largest component
                            // becomes segAxis, ties going to X, then Y. The current size and
                            // segment count are recorded and an undo key is created.
                            if (Math.Max(Math.Abs(newMouseX), Math.Abs(newMouseY)) > 16)
                            {
                                VHChangingDirSet = true;
                                isSizeDir = (Math.Abs(newMouseY) > Math.Abs(newMouseX));
                                Vector2 v2ScreenNormalVector = new Vector2((float)newMouseX, (float)newMouseY);
                                Vector3 v3NormalVectorSpaceNormalVector = Vector3.TransformNormal(
                                    graphicWindow.selectedPresentTarget.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(v2ScreenNormalVector),
                                    Matrix.Invert(createdCharacter.character.baseMatrix));

                                float dx = Math.Abs(v3NormalVectorSpaceNormalVector.X);
                                float dy = Math.Abs(v3NormalVectorSpaceNormalVector.Y);
                                float dz = Math.Abs(v3NormalVectorSpaceNormalVector.Z);

                                // Example: a local direction of (0.2, −0.9, 0.3) has dy = 0.9 as
                                // the largest component, so segAxis = 1.
                                if (dx >= dy && dx >= dz)
                                {
                                    segAxis = 0;
                                }
                                else if (dy >= dx && dy >= dz)
                                {
                                    segAxis = 1;
                                }
                                else
                                {
                                    segAxis = 2;
                                }

                                isInSizeMode = (System.Windows.Forms.Control.ModifierKeys == Keys.Control);
                                sizeBeforeChange = modelDesigner.mainForm.bodyModControl.torusParamControl.GetSize(segAxis);
                                segsBeforeChange = modelDesigner.mainForm.bodyModControl.torusParamControl.GetSegments(segAxis);
                                CreateUndoRedoKey(true);
                            }
                        }
                        else
                        {
                            // After the lock, a vertical lock measures upward movement and a
                            // horizontal lock rightward movement. A cue is emitted once that
                            // exceeds 1 pixel in size mode or 16 in segment mode, and the
                            // reference moves to the cursor so the next cue needs fresh movement.
                            if (isSizeDir)
                            {
                                mouseHorizentalDrag = -newMouseY;
                            }
                            else
                            {
                                mouseHorizentalDrag = newMouseX;
                            }
                            if (Math.Abs(mouseHorizentalDrag) > (isInSizeMode ? 1 : 16))
                            {
                                segModeCueInfo = new SegModeCueInfo(mouseHorizentalDrag, mouseDraggedMoveOnViewX, mouseDraggedMoveOnViewY);
                                mouseDownPtPrev = new System.Drawing.Point(e.X, e.Y);
                            }
                        }
                        // The cursor is put back at cursorPrevPt and the reference shifted by the
                        // same offset, so movement adds up while the cursor stays put. Example:
                        // reference and cursorPrevPt at (100,100), move to (110,100): 10 px makes
                        // no cue, the cursor returns to (100,100) and the reference becomes
                        // (90,100), so a second 10-px move reads as 20 and passes 16.
                        Point ptDelta = new Point(cursorPrevPt.X - e.X, cursorPrevPt.Y - e.Y);
                        System.Windows.Forms.Cursor.Position = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.PointToScreen(cursorPrevPt);
                        mouseDownPtPrev.X = mouseDownPtPrev.X + ptDelta.X;
                        mouseDownPtPrev.Y = mouseDownPtPrev.Y + ptDelta.Y;
                    }
                }
            }
            else
            {
                ReferenceVector3 snapPtSecond = null;
                if (e.Button == MouseButtons.Left)
                {
                    // While dragging from the first point, each move looks for the second point;
                    // once one is found the facing axis is reset and the distance between the two
                    // points becomes both rOuter and the panel's outer radius.
                    if (dragStartPt != null)
                    {
                        DetectSecondDragePoint();
                        if (dragSecondPt != null)
                        {
                            ResetFacingAxis();
                            Vector3 plainDir = dragSecondPt.v - dragStartPt.v;
                            float length = plainDir.Length();
                            rOuter = length;
                            modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusOuter.Value = length;
                        }
                    }
                }
                else if (e.Button == MouseButtons.None)
                {
                    // Get the Y dragging diviation
                    if (dragThirdPt != null)
                    {
                        // In the third step, after the outer-radius drag is released, plain cursor
                        // movement sets the inner radius from an offset perpendicular to the drag
                        // plane.
                        this.SetViewportCaptured();

                        AbstractGraphicWindow.PresentTarget presentTargetPtr = graphicWindow.selectedPresentTarget;
                        ReferenceVector3 vstart0 = modelDesigner.GetSnapPoint(false, null,
                                                presentTargetPtr.cursorClerk.xCurrent,
                                                presentTargetPtr.cursorClerk.yCurrent,
                                                false, this.SnapToGridPoint, this.SnapToGridLine, this.SnapToFace,
                                                this.SnapToPolyCenter, this.SnapToEdge, this.SnapToEdgeMidPoint, this.SnapToVertex,
                                                this.SnapToSpline, this.SnapToObject, this.SnapToMesh);

                        float increasement;
                        // With a snap point the offset is its Y in the drag plane's space, taken
                        // directly, and the pixel reference is reset to the cursor so later
                        // unsnapped movement continues from here; without one, vertical pixel
                        // movement is scaled into world units below.
                        if (vstart0 != null)
                        {
                            snapPtSecond = vstart0;
                            Vector3 v3Pnt = Vector3.TransformCoordinate(vstart0.v, Matrix.Invert(this.dragMatrix));
                            this.movementFromdragSecondPt = v3Pnt.Y;
                            dragThirdPtCursorPt = new System.Drawing.Point(e.X, e.Y);
                        }
                        else
                        {
                            AbstractGraphicWindow.PresentTarget presentTarget = graphicWindow.selectedPresentTarget;
                            Vector3 vEyePt0 = presentTarget.vEyePt;
                            Vector3 vEyeLookAtPt0 = presentTarget.vEyeLookAtPt;
                            Vector3 v3LookDir = vEyeLookAtPt0 - vEyePt0;
                            v3LookDir.Normalize();
                            Vector3 v3FocusedCentrePoint = 0.5f * (this.dragStartPt.v + this.dragSecondPt.v);
                            Vector3 vEyePtToFocusedCentrePoint = v3FocusedCentrePoint - presentTarget.vEyePt;
                            // f is the eye-to-midpoint distance along the view direction times tan
                            // 22.5°, clamped to between 0 and 1000 × half the drag length. Moving
                            // up lowers e.Y, so dY is negative and the offset grows: with a
                            // distance of 10 (f ≈ 4.14), dY = −50 and a 500-pixel back buffer it
                            // rises by 2 × 4.14 × 50 / 500 ≈ 0.83.
                            float f = (float)Math.Abs(Vector3.Dot(v3LookDir, vEyePtToFocusedCentrePoint));
                            f = ((float)Math.Tan(Geometry.DegreeToRadian(22.5f))) * f;
                            float nearDistanceNegative = 0.0f;
                            float farDistancePositive = 1000;
                            float n = 0.5F;
                            Vector3 v3Diff = dragStartPt.v - dragSecondPt.v;
                            float length = n * v3Diff.Length();
                            nearDistanceNegative *= length;
                            farDistancePositive *= length;
                            f = Math.Max(nearDistanceNegative, f);
                            f = Math.Min(farDistancePositive, f);
                            float dY = (float)(e.Y - dragThirdPtCursorPt.Y);
                            dragThirdPtCursorPt = new System.Drawing.Point(e.X, e.Y);
                            this.movementFromdragSecondPt += -2.0f * f * dY / (float)(graphicWindow.selectedPresentTarget.backBufferHeight);
                        }

                        // The inner radius is the absolute offset capped at half the outer radius:
                        // with rOuter = 4, an offset of 3 or −3 gives 2 and an offset of 1.5 gives
                        // 1.5.
                        increasement = Math.Min(0.5f * rOuter, Math.Abs(movementFromdragSecondPt));
                        this.rInner = new ReferenceFloat(increasement);
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusInner.Value = rInner.f;

                        // When no torus exists yet and drag-to-create is off, the torus is built
                        // and given the drag matrix as its base matrix; in every other case the
                        // change goes through OnObjectParamValueChanged.
                        if (createdCharacter == null && !this.DropToCreate)
                        {
                            CreateTheObject(false);
                            // Transform the character by the drag matrix.
                            if (createdCharacter != null)
                            {
                                Matrix matrix = Matrix.Translation(Vector3.Zero) * dragMatrix;
                                createdCharacter.CharacterObject.BaseMatrix = matrix;
                                objectOriginalCreationMatrix = createdCharacter.character.baseMatrix;
                            }
                        }
                        else
                        {
                            OnObjectParamValueChanged();
                        }
                    }
                }
                // refSnapPtSecond holds the snap point found in the third step, or null when none
                // was found or the third step is not active.
                refSnapPtSecond = snapPtSecond;
                if (dragStartPt != null && modelDesigner.transformManager.updateAllViewsOnTransforming)
                {
                    graphicWindow.UpdateAllViews();
                }
            }

            base.OnMouseMove(sender, e);
        }

        /// <summary>
        /// A left release ends segment mode and confirms the temporary undo key. If the drag
        /// changed nothing it acts as a click: every side flag is cleared and at most one side, the
        /// one whose list holds the highlighted polygon, is selected.
        /// </summary>
        public override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                segModeCueInfo = null;

                if (isInSegMode && !segChanged)
                {
                    topSideSelected = false;
                    bottomSideSelected = false;
                    leftSideSelected = false;
                    rightSideSelected = false;
                    frontSideSelected = false;
                    backSideSelected = false;

                    if (highlightedPoly != null)
                    {
                        // The lists are tested in the order top, bottom, left, right, front, back,
                        // so a polygon that is in more than one list selects only the first side
                        // found.
                        if (PolysTop.Contains(highlightedPoly))
                        {
                            topSideSelected = true;
                        }
                        else if (PolysBottom.Contains(highlightedPoly))
                        {
                            bottomSideSelected = true;
                        }
                        else if (PolysLeft.Contains(highlightedPoly))
                        {
                            leftSideSelected = true;
                        }
                        else if (PolysRight.Contains(highlightedPoly))
                        {
                            rightSideSelected = true;
                        }
                        else if (PolysFront.Contains(highlightedPoly))
                        {
                            frontSideSelected = true;
                        }
                        else if (PolysBack.Contains(highlightedPoly))
                        {
                            backSideSelected = true;
                        }
                    }
                    UpdateSidePolySelection();
                    highlightedPoly = null;
                }
                isInSegMode = false;

                ConfirmTemporaryUndoRedoKey();
            }
            if (e.Button == MouseButtons.Left)
            {
                // Releasing after the outer-radius drag creates the third point at the second
                // point with a zero offset, so the inner radius starts at 0 and follows later
                // movement.
                if (dragStartPt != null && dragSecondPt != null && dragThirdPt == null)
                {
                    dragThirdPt = new ReferenceVector3(dragSecondPt.v);
                    dragThirdPtCursorPt = new System.Drawing.Point(e.X, e.Y);
                    movementFromdragSecondPt = 0.0f;
                }
            }

            base.OnMouseUp(sender, e);
        }

        /// <summary>
        /// True while any side is selected; it switches OnValueChanged to routing radius edits
        /// through SetSizeCore.
        /// </summary>
        public override bool IsInSizeSettingMode
        {
            get
            {
                return leftSideSelected || rightSideSelected || topSideSelected || bottomSideSelected
                    || frontSideSelected || backSideSelected;
            }
        }

        /// <summary>
        /// Builds a frame on the selected side whose X axis points outward. The point is chosen in
        /// component space (top at −Y, bottom at +Y by the inner radius; left −X, right +X, front
        /// −Z, back +Z by the outer radius), moved by the component frame, and becomes the
        /// translation of the base matrix. A rotation then turns X toward the side: RotationZ(−90°)
        /// maps X to −Y for top, RotationY(90°) maps X to −Z for front. SetSizeCore reads outward
        /// movement as positive local X through this frame.
        /// </summary>
        public override Matrix GetSideSettingMatrix()
        {
            Matrix matrix = createdCharacter.character.baseMatrix;
            float fullRadia = CreatedCylinderRadia1;
            Vector3 localPos1 = Vector3.Zero;
            if (topSideSelected) localPos1 = new Vector3(0, -0.5f * CreatedCylinderHeight, 0);
            else if (bottomSideSelected) localPos1 = new Vector3(0, 0.5f * CreatedCylinderHeight, 0);
            else if (leftSideSelected) localPos1 = new Vector3(-fullRadia, 0, 0);
            else if (rightSideSelected) localPos1 = new Vector3(fullRadia, 0, 0);
            else if (frontSideSelected) localPos1 = new Vector3(0, 0, -fullRadia);
            else if (backSideSelected) localPos1 = new Vector3(0, 0, fullRadia);
            localPos1 = Vector3.TransformCoordinate(localPos1, ((Component)createdCharacter.components[0]).frame.CombinedTransformationMatrix);
            matrix.M41 = localPos1.X;
            matrix.M42 = localPos1.Y;
            matrix.M43 = localPos1.Z;
            if (leftSideSelected)
            {
                matrix = Matrix.RotationZ(Geometry.DegreeToRadian(180)) * matrix;
            }
            else if (rightSideSelected)
            {
                matrix = matrix;
            }
            else if (topSideSelected)
            {
                matrix = Matrix.RotationZ(-Geometry.DegreeToRadian(90)) * matrix;
            }
            else if (bottomSideSelected)
            {
                matrix = Matrix.RotationZ(Geometry.DegreeToRadian(90)) * matrix;
            }
            else if (frontSideSelected)
            {
                matrix = Matrix.RotationY(Geometry.DegreeToRadian(90)) * matrix;
            }
            else if (backSideSelected)
            {
                matrix = Matrix.RotationY(-Geometry.DegreeToRadian(90)) * matrix;
            }
            return matrix;
        }

        /// <summary>
        /// Resizes from a world-space move or snap point, handling only the top and bottom sides,
        /// and writes the results through cylinderParamControl.AssignSize with indices 0, 1 and 2.
        /// The move and the snap point, which is changed in place, are first brought into component
        /// space.
        /// </summary>
        public void SetSize_Old(Vector3 vMoveIn, ReferenceVector3 snapPt)
        {
            Matrix fMatrix = ((Component)createdCharacter.components[0]).frame.CombinedTransformationMatrix;
            Vector3 vMove = Vector3.TransformNormal(vMoveIn, Matrix.Invert(fMatrix));
            if (snapPt != null)
            {
                snapPt.v = Vector3.TransformCoordinate(snapPt.v, Matrix.Invert(fMatrix));
            }

            //这个矩阵和组建矩阵的流向一致，是从物体末尾矩阵进入组建的矩阵
            Matrix m = My3DUtil.NormalizeMatrix(GetSideSettingMatrix() * Matrix.Invert(fMatrix));
            Vector3 localV = Vector3.TransformNormal(vMove, Matrix.Invert(m));

            bool sizingAdjusted = modelDesigner.mainForm.Key_Alt_Down && modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated;

            // With a snap point and no third gizmo axis, the snap's distance from the side frame's
            // X axis, along the selected gizmo axis or axes, becomes the radius, and the method
            // returns after the parameter-change path.
            if (snapPt != null &&
                modelDesigner.transformManager.motionGismo.selectedAxisIndex3 < 0)
            {
                Vector3 localPt = Vector3.TransformCoordinate(snapPt.v, Matrix.Invert(m));

                float r = -1;
                if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 &&
                    modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
                {
                    r = Math.Abs(localPt.Y);
                }
                else if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 &&
                    modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
                {
                    r = Math.Abs(localPt.Z);
                }
                else if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 &&
                    modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2 ||
                    modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 &&
                    modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
                {
                    r = (float)Math.Sqrt(localPt.Y * localPt.Y + localPt.Z * localPt.Z);
                }
                if (r >= 0)
                {
                    // Unless Alt is down with the stream-line option cycler active, sizes 0 and 2
                    // both take the value; with it, only the one matching the selected top or
                    // bottom side changes.
                    if (!sizingAdjusted || topSideSelected)
                    {
                        modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r);
                    }
                    if (!sizingAdjusted || bottomSideSelected)
                    {
                        modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r);
                    }
                    OnObjectParamValueChanged();
                    return;
                }
            }

            Vector3 localMove = Vector3.Zero;
            if (bottomSideSelected)
            {
                if (snapPt != null || (Math.Abs(vMove.Y) > 0.0001f * Math.Abs(vMove.X) 
                    && Math.Abs(vMove.Y) > 0.0001f * Math.Abs(vMove.Z)))
                {
                    float height = CreatedCylinderHeight;
                    // The new height is max(Y, −h/2) + h, and half of the growth beyond h/2
                    // becomes a shift along Y; a snap point's Y replaces the moved value.
                    float y12 = Math.Max(vMove.Y, -0.5f * height) + 0.5f * height;

                    if (snapPt != null)
                    {
                        y12 = snapPt.v.Y;
                    }

                    float yneg2 = y12 + 0.5f * height;
                    float ymove = 0.5f * (y12 - 0.5f * height);
                    if (yneg2 < 0)
                    {
                        yneg2 = 0;
                        ymove = y12;
                    }
                    localMove = new Vector3(0, ymove, 0);
                    modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(1, yneg2);
                }

                if (Math.Abs(vMove.X) > 0.0001f * Math.Abs(vMove.Y) || Math.Abs(vMove.Z) > 0.0001f * Math.Abs(vMove.Y))
                {
                    float moveAmount;
                    if (Math.Abs(localV.Y) > Math.Abs(localV.Z))
                    {
                        moveAmount = localV.Y;
                    }
                    else
                    {
                        moveAmount = -localV.Z;
                    }
                    float adjustedRadius = Math.Max(0.0f, CreatedCylinderRadia1 + moveAmount);
                    float adjustedRadius2 = Math.Max(0.0f, CreatedCylinderRadia2 + moveAmount);

                    if (!sizingAdjusted || topSideSelected)
                    {
                        modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, adjustedRadius);
                    }
                    if (!sizingAdjusted || bottomSideSelected)
                    {
                        modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, adjustedRadius2);
                    }
                }
            }
            else if (topSideSelected)
            {
                if (snapPt != null || (Math.Abs(vMove.Y) > 0.0001f * Math.Abs(vMove.X) && Math.Abs(vMove.Y) > 0.0001f *
                    Math.Abs(vMove.Z)))
                {
                    float height = CreatedCylinderHeight;
                    float yneg1 = Math.Min(vMove.Y, 0.5f * height) - 0.5f * height;

                    if (snapPt != null)
                    {
                        yneg1 = snapPt.v.Y;
                    }

                    float y2 = -yneg1 + 0.5f * height;
                    float ymove = 0.5f * (yneg1 + 0.5f * height);
                    if (y2 < 0)
                    {
                        y2 = 0;
                        ymove = yneg1;
                    }
                    localMove = new Vector3(0, ymove, 0);
                    modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(1, y2);
                }

                if (Math.Abs(vMove.X) > 0.0001f * Math.Abs(vMove.Y) || Math.Abs(vMove.Z) > 0.0001f * Math.Abs(vMove.Y))
                {
                    float moveAmount;
                    if (Math.Abs(localV.Y) > Math.Abs(localV.Z))
                    {
                        moveAmount = localV.Y;
                    }
                    else
                    {
                        moveAmount = -localV.Z;
                    }
                    float adjustedRadius = Math.Max(0.0f, CreatedCylinderRadia1 + moveAmount);
                    float adjustedRadius2 = Math.Max(0.0f, CreatedCylinderRadia2 + moveAmount);

                    if (!sizingAdjusted || topSideSelected)
                    {
                        modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, adjustedRadius);
                    }
                    if (!sizingAdjusted || bottomSideSelected)
                    {
                        modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, adjustedRadius2);
                    }
                }
            }

            OnObjectParamValueChanged();

            if (localMove != Vector3.Zero)
            {
                localMove = Vector3.TransformCoordinate(localMove, fMatrix);
                Matrix matrix = createdCharacter.character.baseMatrix;
                matrix.M41 = localMove.X;
                matrix.M42 = localMove.Y;
                matrix.M43 = localMove.Z;
                createdCharacter.character.baseMatrix = matrix;
                createdCharacter.character.UpdateFrameMatrices();
            }
        }

        /// <summary>
        /// Resizes the torus by moving the selected side. The move is expressed in the frame from
        /// GetSideSettingMatrix, where X points outward, optionally rebuilt from a snap point
        /// according to the gizmo axes, and then turned per side into a new inner or outer radius
        /// and a center shift. A supplied refVMove replaces the computed move; OnValueChanged uses
        /// this for typed values.
        /// </summary>
        public override void SetSizeCore(Vector3 vMoveIn, ReferenceVector3 snapPt, ReferenceVector3 refVMove)
        {
            // SetSizeCore_WholeObject gets the move first; when it returns true nothing else here
            // runs.
            if (SetSizeCore_WholeObject(ref vMoveIn, snapPt, refVMove))
            {
                return;
            }

            // A copy of the world-space snap point is kept in refSnapPt before snapPt.v is
            // overwritten with its component-space position below; the caller's snapPt is changed
            // in place.
            if (snapPt != null)
            {
                this.refSnapPt = new ReferenceVector3(snapPt.v);
            }
            else
            {
                this.refSnapPt = null;
            }

            Matrix fMatrix = ((Component)createdCharacter.components[0]).frame.CombinedTransformationMatrix;
            Vector3 vMove = Vector3.TransformNormal(vMoveIn, Matrix.Invert(fMatrix));
            if (snapPt != null)
            {
                snapPt.v = Vector3.TransformCoordinate(snapPt.v, Matrix.Invert(fMatrix));
            }

            //这个矩阵和组建矩阵的流向一致，是从物体末尾矩阵进入组建的矩阵
            Matrix m = My3DUtil.NormalizeMatrix(GetSideSettingMatrix() * Matrix.Invert(fMatrix));
            Vector3 localV = Vector3.TransformNormal(vMove, Matrix.Invert(m));

            // A supplied refVMove is taken as already being in the side frame and replaces the
            // converted move.
            if (refVMove != null)
            {
                localV = refVMove.v;
            }


            ReferenceVector3 v3LocalSnapPt = null;
            if (snapPt != null)
            {
                v3LocalSnapPt = new ReferenceVector3(Vector3.TransformCoordinate(snapPt.v, Matrix.Invert(m)));
            }

            // The tube diameter and outer radius are read before any change, because the branches
            // below write the panel and these properties would then return the new values.
            float initialHeight = this.CreatedCylinderHeight;
            float initialRadia = this.CreatedCylinderRadia1;

            // With a snap point and no third gizmo axis, the move is rebuilt from the snap
            // position. For top and bottom, an X gizmo axis takes the snap's X directly, Y and Z
            // together take its distance from the frame's X axis minus the outer radius, and Y or
            // Z alone take the absolute coordinate minus the outer radius, negated for Z.
            if (v3LocalSnapPt != null && modelDesigner.transformManager.motionGismo.selectedAxisIndex3 < 0)
            {
                if (topSideSelected || bottomSideSelected)
                {
                    // switch refSnap and a axis expend
                    if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 ||
                        modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
                    {
                        localV.X = v3LocalSnapPt.v.X;
                    }
                    if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 ||
                        modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
                    {
                        if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 ||
                        modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)
                        {
                            localV.Z = 0;
                            localV.Y = (float)Math.Sqrt(v3LocalSnapPt.v.Y * v3LocalSnapPt.v.Y + v3LocalSnapPt.v.Z * v3LocalSnapPt.v.Z)
                                - this.CreatedCylinderRadia1;
                            goto label1;
                        }
                    }

                    if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 ||
                        modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
                    {
                        localV.Z = 0.0f;
                        float yL = Math.Abs(v3LocalSnapPt.v.Y);
                        localV.Y = yL - this.CreatedCylinderRadia1;
                    }
                    else if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 ||
                        modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)
                    {
                        localV.Y = 0.0f;
                        float zL = Math.Abs(v3LocalSnapPt.v.Z);
                        localV.Z = -(zL - this.CreatedCylinderRadia1);
                    }

                }
                else // left right backFront
                {
                    // switch refSnap and a axis expend
                    if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 ||
                        modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
                    {
                        if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 ||
                            modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
                        {
                            if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 ||
                                modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
                            {
                                // X with Y (or Z) fits the circle through vCentre = (−2h, 0, 0)
                                // and the snap point whose center lies on the X axis: radius =
                                // length / (2 cos angle), and its far X crossing becomes localV.X.
                                // Example: h = 2, snap (0, 2, 0): length ≈ 4.47, cos ≈ 0.894,
                                // radius 2.5, so localV.X = −4 + 5 = 1. The fit is used only
                                // within 85° of the X axis.
                                Vector3 vCentre = new Vector3(-2.0f * this.CreatedCylinderHeight, 0.0f, 0.0f);
                                Vector3 v = new Vector3(v3LocalSnapPt.v.X, v3LocalSnapPt.v.Y, 0.0f);
                                Vector3 vDiff = v - vCentre;
                                float length = vDiff.Length();
                                float angle = My3DUtil.GetAngleBetweenTwoVectors(v - vCentre, new Vector3(1.0f, 0, 0));
                                if (angle < Geometry.DegreeToRadian(85))
                                {
                                    float radius = 0.5f * length / (float)Math.Cos(angle);
                                    float x = vCentre.X + 2.0f * radius;
                                    localV.X = x;
                                    localV.Y = 0;
                                    localV.Z = 0;
                                    goto label1;
                                }
                            }
                        }
                        if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 ||
                            modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
                        {
                            if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 ||
                            modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)
                            {
                                Vector3 vCentre = new Vector3(-2.0f * this.CreatedCylinderHeight, 0.0f, 0.0f);
                                Vector3 v = new Vector3(v3LocalSnapPt.v.X, 0.0f, v3LocalSnapPt.v.Z);
                                Vector3 vDiff = v - vCentre;
                                float length = vDiff.Length();
                                float angle = My3DUtil.GetAngleBetweenTwoVectors(v - vCentre, new Vector3(1.0f, 0, 0));
                                if (angle < Geometry.DegreeToRadian(85))
                                {
                                    float radius = 0.5f * length / (float)Math.Cos(angle);
                                    float x = vCentre.X + 2.0f * radius;
                                    localV.X = x;
                                    localV.Y = 0;
                                    localV.Z = 0;
                                    goto label1;
                                }
                            }
                        }
                    }
                    // Otherwise, for these sides, Y and Z together, Y alone or Z alone put the
                    // snap's radial distance minus the outer radius into localV.Y, and X alone
                    // copies the snap's X into localV.X.
                    if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 ||
                        modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
                    {
                        if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 ||
                        modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)
                        {
                            localV.Z = 0;
                            localV.Y = (float)Math.Sqrt(v3LocalSnapPt.v.Y * v3LocalSnapPt.v.Y + v3LocalSnapPt.v.Z * v3LocalSnapPt.v.Z)
                                - this.CreatedCylinderRadia1;
                            goto label1;
                        }
                    }

                    if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 ||
                        modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
                    {
                        localV.X = 0.0f;
                        float yL = Math.Abs(v3LocalSnapPt.v.Y);
                        localV.Y = yL - this.CreatedCylinderRadia1;
                        localV.Z = 0;
                    }
                    else if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 ||
                        modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)
                    {
                        localV.X = 0.0f;
                        float zL = Math.Abs(v3LocalSnapPt.v.Z);
                        localV.Y = zL - this.CreatedCylinderRadia1;
                        localV.Z = 0;
                    }
                    else if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 ||
                        modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
                    {
                        localV.X = v3LocalSnapPt.v.X;
                        localV.Y = 0;
                        localV.Z = 0;
                    }
                }
            }
            // All snap cases meet here; from this point localV is the move in the side frame, with
            // X pointing outward.
            label1:
            Vector3 localMove = Vector3.Zero;
            // Bottom: outward X grows the tube. With tube diameter h, the new diameter is max(X,
            // −h) + h and the center shifts by half the growth; inner radius 1 (h = 2) and X = 1
            // give diameter 3, inner radius 1.5 and a shift of 0.5. X below −h calls
            // HandleSideToggle (only without refVMove) and sets the diameter to 0.
            if (bottomSideSelected)
            {
                if (Math.Abs(localV.X) > 0.0001f * Math.Abs(localV.Y) && Math.Abs(localV.X) > 0.0001f * Math.Abs(localV.Z))
                {
                    float height = CreatedCylinderHeight;
                    float y12 = Math.Max(localV.X, -height) + 0.5f * height;
                    float yneg2 = y12 + 0.5f * height;
                    float ymove = 0.5f * (y12 - 0.5f * height);
                    if (yneg2 < 0)
                    {
                        yneg2 = 0;
                        ymove = y12;
                    }

                    bool doSwitch = localV.X < -height;
                    HandleSideToggle((doSwitch) && refVMove == null);
                    if (doSwitch)
                    {
                        yneg2 = 0;
                    }

                    localMove = new Vector3(0, ymove, 0);
                    this.modelDesigner.mainForm.bodyModControl.torusParamControl.InnerRadius = 0.5f * yneg2;
                }

                // A Y or Z component adjusts the outer radius by whichever of Y and −Z is larger
                // in magnitude, floored at zero; outer radius 2 with Y = 0.5 becomes 2.5. This can
                // run together with the X change above.
                if (Math.Abs(localV.Y) > 0.0001f * Math.Abs(localV.X) || Math.Abs(localV.Z) > 0.0001f * Math.Abs(localV.X))
                {
                    float moveAmount;
                    if (Math.Abs(localV.Y) > Math.Abs(localV.Z))
                    {
                        moveAmount = localV.Y;
                    }
                    else
                    {
                        moveAmount = -localV.Z;
                    }
                    float adjustedRadius = Math.Max(0.0f, CreatedCylinderRadia1 + moveAmount);
                    this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = adjustedRadius;
                }
            }
            else if (topSideSelected)
            {
                // Top uses the same diameter rule as bottom, max(X, −h) + h, written through
                // yneg1; with h = 2 and X = 1 the inner radius becomes 1.5 but the shift is −0.5,
                // the opposite sign, since the top lies at −Y.
                if (Math.Abs(localV.X) > 0.0001f * Math.Abs(localV.Y) && Math.Abs(localV.X) > 0.0001 * Math.Abs(localV.Z))
                {
                    float height = CreatedCylinderHeight;
                    float yneg1 = Math.Min(-localV.X, height) - 0.5f * height;
                    float y2 = -yneg1 + 0.5f * height;
                    float ymove = 0.5f * (yneg1 + 0.5f * height);
                    if (y2 < 0)
                    {
                        y2 = 0;
                        ymove = yneg1;
                    }

                    bool doSwitch = -localV.X > height;
                    HandleSideToggle((doSwitch)&& refVMove == null);
                    if(doSwitch)
                    {
                        y2 = 0;
                    }

                    localMove = new Vector3(0, ymove, 0);
                    this.modelDesigner.mainForm.bodyModControl.torusParamControl.InnerRadius = 0.5f * y2;
                }

                if (Math.Abs(localV.Y) > 0.0001f * Math.Abs(localV.X) || Math.Abs(localV.Z) > 0.0001 * Math.Abs(localV.X))
                {
                    float moveAmount;
                    if (Math.Abs(localV.Y) > Math.Abs(localV.Z))
                    {
                        moveAmount = localV.Y;
                    }
                    else
                    {
                        moveAmount = -localV.Z;
                    }
                    float adjustedRadius = Math.Max(0.0f, CreatedCylinderRadia1 + moveAmount);
                    this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = adjustedRadius;
                }
            }
            else if (leftSideSelected)
            {
                // Left with the X gizmo axis: with R the starting outer radius, outward X gives a
                // candidate of half of max(X, −2R) + 2R, and Y or Z gives R plus the larger of Y
                // and −Z; when both occur the larger candidate wins. The center moves by R − newR
                // along X: R = 2 and X = 2 give outer radius 3 and a shift of −1. X below −2R
                // toggles the side when there is no second gizmo axis and no refVMove.
                if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 ||
                    modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
                {
                    float height = 2.0f * initialRadia;
                    float x0 = 0;
                    bool changedHorizontal = false;
                    // X
                    if (Math.Abs(localV.X) > 0.0001f * Math.Abs(localV.Y) && Math.Abs(localV.X) > 0.0001 * Math.Abs(localV.Z))
                    {
                        float xneg1 = Math.Min(-localV.X, height) - 0.5f * height;
                        float x2 = -xneg1 + 0.5f * height;
                        if (x2 < 0)
                        {
                            x2 = 0;
                        }

                        if (modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
                        {
                            bool doSwitch = -localV.X > height;
                            HandleSideToggle(doSwitch && refVMove == null);
                            if (doSwitch)
                            {
                                x2 = 0;
                            }
                        }
                        x0 = 0.5f * x2;
                        changedHorizontal = true;
                    }

                    // Y Z
                    float rNew = 0;
                    bool changed = false;
                    if (Math.Abs(localV.Y) > 0.0001f * Math.Abs(localV.X) || Math.Abs(localV.Z) > 0.0001 * Math.Abs(localV.X))
                    {
                        float moveAmount;
                        if (Math.Abs(localV.Y) > Math.Abs(localV.Z))
                        {
                            moveAmount = localV.Y;
                        }
                        else
                        {
                            moveAmount = -localV.Z;
                        }
                        rNew = Math.Max(0.0f, initialRadia + moveAmount);
                        changed = true;
                    }

                    float adjustedRadius = Math.Max(x0, rNew);
                    if (changedHorizontal && changed)
                    {
                        adjustedRadius = Math.Max(x0, rNew);
                    }
                    else if (changedHorizontal)
                    {
                        adjustedRadius = x0;
                    }
                    else if (changed)
                    {
                        adjustedRadius = rNew;
                    }
                    if (changedHorizontal || changed)
                    {
                        float centerX = 0.5f * (0.5f * height - 2.0f * adjustedRadius + 0.5f * height);
                        localMove = new Vector3(centerX, 0, 0);
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = adjustedRadius;
                    }
                }
                else
                {
                    // Left without the X gizmo axis: Y changes the inner radius by Y, floored at
                    // zero (1 with Y = 0.5 gives 1.5). A dominant Z, else X, sets the outer radius
                    // to half of max(−Z, −R) + 2R or max(X, −R) + 2R, e.g. R = 2 and X = 2 give 3,
                    // and the full value before halving becomes the X shift.
                    if (Math.Abs(localV.Y) > 0.0001f * Math.Abs(localV.X) && Math.Abs(localV.Y) > 0.0001 * Math.Abs(localV.Z))
                    {
                        // Y
                        float y2 = Math.Max(0, 2 * (0.5f * initialHeight + localV.Y));
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.InnerRadius = 0.5f * y2;
                    }
                    if(Math.Abs(localV.Z) > Math.Abs(localV.X) && Math.Abs(localV.Z) > 0.0001f * Math.Abs(localV.X)
                        && Math.Abs(localV.Z) > 0.0001f * Math.Abs(localV.Y))
                    {
                        float height = 2.0f * initialRadia;
                        float xneg1 = Math.Min(localV.Z, 0.5f * height) - 0.5f * height;
                        float x2 = -xneg1 + 0.5f * height;
                        if (x2 < 0)
                        {
                            x2 = 0;
                        }
                        localMove = new Vector3(x2, 0, 0);
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = 0.5f * x2;
                    }
                    else if (Math.Abs(localV.X) > 0.0001f * Math.Abs(localV.Y) && Math.Abs(localV.X) > 0.0001 * Math.Abs(localV.Z))
                    {
                        float height = 2.0f * initialRadia;
                        float xneg1 = Math.Min(-localV.X, 0.5f * height) - 0.5f * height;
                        float x2 = -xneg1 + 0.5f * height;
                        if (x2 < 0)
                        {
                            x2 = 0;
                        }
                        localMove = new Vector3(x2, 0, 0);
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = 0.5f * x2;
                    }
                }
            }
            else if (rightSideSelected)
            {
                // Right with the X gizmo axis uses the same candidates as left, but the center
                // moves by newR − R, toward +X; R = 2 and X = 2 give outer radius 3 and a shift of
                // +1.
                if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 ||
                    modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
                {
                    float height = 2.0f * initialRadia;

                    float x0 = 0;
                    bool changedHorizontal = false;
                    // X
                    if (Math.Abs(localV.X) > 0.0001f * Math.Abs(localV.Y) && Math.Abs(localV.X) > 0.0001 * Math.Abs(localV.Z))
                    {
                        float height0 = 2.0f * initialRadia;
                        float xneg1 = Math.Max(localV.X, -height0) + 0.5f * height0;
                        float x2 = xneg1 + 0.5f * height0;
                        x0 = 0.5f * (xneg1 - 0.5f * height0);
                        if (x2 < 0)
                        {
                            x2 = 0;
                            x0 = xneg1;
                        }

                        if (modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
                        {
                            bool doSwitch = localV.X < -height0;
                            HandleSideToggle((doSwitch) && refVMove == null);
                            if (doSwitch)
                            {
                                x2 = 0;
                            }
                        }
                        x0 = 0.5f * x2;
                        changedHorizontal = true;
                    }

                    // Y Z
                    float rNew = 0;
                    bool changed = false;
                    if (Math.Abs(localV.Y) > 0.0001f * Math.Abs(localV.X) || Math.Abs(localV.Z) > 0.0001 * Math.Abs(localV.X))
                    {
                        float moveAmount;
                        if (Math.Abs(localV.Y) > Math.Abs(localV.Z))
                        {
                            moveAmount = localV.Y;
                        }
                        else
                        {
                            moveAmount = -localV.Z;
                        }
                        rNew = Math.Max(0.0f, initialRadia + moveAmount);
                        changed = true;
                    }

                    float adjustedRadius = Math.Max(x0, rNew);
                    if (changedHorizontal && changed)
                    {
                        adjustedRadius = Math.Max(x0, rNew);
                    }
                    else if (changedHorizontal)
                    {
                        adjustedRadius = x0;
                    }
                    else if (changed)
                    {
                        adjustedRadius = rNew;
                    }
                    if (changedHorizontal || changed)
                    {
                        float centerX = 0.5f * (2 * adjustedRadius - 0.5f * height - 0.5f * height);
                        localMove = new Vector3(centerX, 0, 0);
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = adjustedRadius;
                    }
                }
                else
                {
                    // Right without the X gizmo axis: the same inner and outer radius rules as
                    // left, but the X shift is half of max(move, −R); X = 2 with R = 2 gives outer
                    // radius 3 and a shift of 1.
                    if (Math.Abs(localV.Y) > 0.0001f * Math.Abs(localV.X) && Math.Abs(localV.Y) > 0.0001 * Math.Abs(localV.Z))
                    {
                        // Y
                        float y2 = Math.Max(0, 2 * (0.5f * initialHeight + localV.Y));

                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.InnerRadius = 0.5f * y2;
                    }
                    if(Math.Abs(localV.Z) > Math.Abs(localV.X) && Math.Abs(localV.Z) > 0.0001f * Math.Abs(localV.X)
                        && Math.Abs(localV.Z) > 0.0001f * Math.Abs(localV.Y))
                    {
                        float height = 2.0f * initialRadia;
                        float xneg1 = Math.Max(-localV.Z, -0.5f * height) + 0.5f * height;
                        float x2 = xneg1 + 0.5f * height;
                        float x3 = 0.5f * (xneg1 - 0.5f * height);
                        if (x2 < 0)
                        {
                            x2 = 0;
                            x3 = xneg1;
                        }
                        localMove = new Vector3(x3, 0, 0);
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = 0.5f * x2;
                    }
                    else if (Math.Abs(localV.X) > 0.0001f * Math.Abs(localV.Y) && Math.Abs(localV.X) > 0.0001f * Math.Abs(localV.Z))
                    {
                        float height = 2.0f * initialRadia;
                        float xneg1 = Math.Max(localV.X, -0.5f * height) + 0.5f * height;
                        float x2 = xneg1 + 0.5f * height;
                        float x3 = 0.5f * (xneg1 - 0.5f * height);
                        if (x2 < 0)
                        {
                            x2 = 0;
                            x3 = xneg1;
                        }
                        localMove = new Vector3(x3, 0, 0);
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = 0.5f * x2;
                    }
                }
            }
            else if (frontSideSelected)
            {
                // Front with the X gizmo axis repeats the left-side computation with the shift
                // along Z: R = 2 and X = 2 give outer radius 3 and a Z shift of R − newR = −1.
                if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 ||
                    modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
                {
                    float height = 2.0f * initialRadia;
                    float x0 = 0;
                    bool changedHorizontal = false;
                    // X
                    if (Math.Abs(localV.X) > 0.0001f * Math.Abs(localV.Y) && Math.Abs(localV.X) > 0.0001 * Math.Abs(localV.Z))
                    {
                        float xneg1 = Math.Min(-localV.X, height) - 0.5f * height;
                        float x2 = -xneg1 + 0.5f * height;
                        if (x2 < 0)
                        {
                            x2 = 0;
                        }
                        
                        if (modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
                        {
                            bool doSwitch = -localV.X > height;
                            HandleSideToggle(doSwitch && refVMove == null);
                            if (doSwitch)
                            {
                                x2 = 0;
                            }
                        }
                        x0 = 0.5f * x2;
                        changedHorizontal = true;
                    }

                    // Y Z
                    float rNew = 0;
                    bool changed = false;
                    if (Math.Abs(localV.Y) > 0.0001f * Math.Abs(localV.X) || Math.Abs(localV.Z) > 0.0001 * Math.Abs(localV.X))
                    {
                        float moveAmount;
                        if (Math.Abs(localV.Y) > Math.Abs(localV.Z))
                        {
                            moveAmount = localV.Y;
                        }
                        else
                        {
                            moveAmount = -localV.Z;
                        }
                        rNew = Math.Max(0.0f, initialRadia + moveAmount);
                        changed = true;
                    }

                    float adjustedRadius = Math.Max(x0, rNew);
                    if (changedHorizontal && changed)
                    {
                        adjustedRadius = Math.Max(x0, rNew);
                    }
                    else if (changedHorizontal)
                    {
                        adjustedRadius = x0;
                    }
                    else if (changed)
                    {
                        adjustedRadius = rNew;
                    }
                    if (changedHorizontal || changed)
                    {
                        float centerZ = 0.5f * (0.5f * height - 2.0f * adjustedRadius + 0.5f * height);
                        localMove = new Vector3(0, 0, centerZ);
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = adjustedRadius;
                    }
                }
                else
                {
                    // Front without the X gizmo axis: Y changes the inner radius as for left; a
                    // dominant Z, else X, sets the outer radius as for left, with a Z shift of
                    // half of min(Z, R) or of min(−X, R), e.g. X = 2, R = 2 gives outer radius 3
                    // and a shift of −1.
                    if (Math.Abs(localV.Y) > 0.0001f * Math.Abs(localV.X) && Math.Abs(localV.Y) > 0.0001 * Math.Abs(localV.Z))
                    {
                        float y2 = Math.Max(0, 2 * (0.5f * initialHeight + localV.Y));

                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.InnerRadius = 0.5f * y2;
                    }
                    if (Math.Abs(localV.Z) > Math.Abs(localV.X) && Math.Abs(localV.Z) > 0.0001f * Math.Abs(localV.X)
                        && Math.Abs(localV.Z) > 0.0001f * Math.Abs(localV.Y))
                    {
                        float height = 2.0f * initialRadia;
                        float xneg1 = Math.Min(localV.Z, 0.5f * height) - 0.5f * height;
                        float x2 = -xneg1 + 0.5f * height;
                        float x3 = 0.5f * (xneg1 + 0.5f * height);
                        if (x2 < 0)
                        {
                            x2 = 0;
                            x3 = xneg1;
                        }
                        localMove = new Vector3(0, 0, x3);
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = 0.5f * x2;
                    }
                    else if (Math.Abs(localV.X) > 0.0001f * Math.Abs(localV.Y) && Math.Abs(localV.X) > 0.0001 * Math.Abs(localV.Z))
                    {
                        float height = 2.0f * initialRadia;
                        float xneg1 = Math.Min(-localV.X, 0.5f * height) - 0.5f * height;
                        float x2 = -xneg1 + 0.5f * height;
                        float x3 = 0.5f * (xneg1 + 0.5f * height);
                        if (x2 < 0)
                        {
                            x2 = 0;
                            x3 = xneg1;
                        }
                        localMove = new Vector3(0, 0, x3);
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = 0.5f * x2;
                    }
                }
            }
            else if (backSideSelected)
            {
                // Back with the X gizmo axis repeats the right-side computation along Z: the
                // candidate is half of max(X, −2R) + 2R and the Z shift is newR − R.
                if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 ||
                    modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
                {
                    float height = 2.0f * initialRadia;
                    float x0 = 0;
                    bool changedHorizontal = false;
                    // X
                    if (Math.Abs(localV.X) > 0.0001f * Math.Abs(localV.Y) && Math.Abs(localV.X) > 0.0001 * Math.Abs(localV.Z))
                    {
                        float xneg1 = Math.Max(localV.X, -height) + 0.5f * height + 0.5f * height;
                        if (xneg1 < 0)
                        {
                            xneg1 = 0;
                        }
                        if (modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
                        {
                            bool doSwitch = localV.X < -height;
                            HandleSideToggle((doSwitch) && refVMove == null);
                            if (doSwitch)
                            {
                                xneg1 = 0;
                            }
                        }
                        x0 = 0.5f * xneg1;
                        changedHorizontal = true;
                    }

                    // Y Z
                    float rNew = 0;
                    bool changed = false;
                    if (Math.Abs(localV.Y) > 0.0001f * Math.Abs(localV.X) || Math.Abs(localV.Z) > 0.0001 * Math.Abs(localV.X))
                    {
                        float moveAmount;
                        if (Math.Abs(localV.Y) > Math.Abs(localV.Z))
                        {
                            moveAmount = localV.Y;
                        }
                        else
                        {
                            moveAmount = -localV.Z;
                        }
                        rNew = Math.Max(0.0f, initialRadia + moveAmount);
                        changed = true;
                    }

                    float adjustedRadius = Math.Max(x0, rNew);
                    if (changedHorizontal && changed)
                    {
                        adjustedRadius = Math.Max(x0, rNew);
                    }
                    else if (changedHorizontal)
                    {
                        adjustedRadius = x0;
                    }
                    else if (changed)
                    {
                        adjustedRadius = rNew;
                    }
                    if (changedHorizontal || changed)
                    {
                        float centerZ = 0.5f * (2 * adjustedRadius - 0.5f * height - 0.5f * height);
                        localMove = new Vector3(0, 0, centerZ);
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = adjustedRadius;
                    }
                }
                else
                {
                    // Back without the X gizmo axis mirrors the right side along Z: the outer
                    // radius follows max(−Z, −R) + 2R or max(X, −R) + 2R, halved, and the Z shift
                    // is half of max(−Z, −R) or of max(X, −R).
                    if (Math.Abs(localV.Y) > 0.0001f * Math.Abs(localV.X) && Math.Abs(localV.Y) > 0.0001 * Math.Abs(localV.Z))
                    {
                        float y2 = Math.Max(0, 2 * (0.5f * initialHeight + localV.Y));
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.InnerRadius = 0.5f * y2;
                    }
                    if (Math.Abs(localV.Z) > Math.Abs(localV.X) && Math.Abs(localV.Z) > 0.0001f * Math.Abs(localV.X)
                        && Math.Abs(localV.Z) > 0.0001f * Math.Abs(localV.Y))
                    {
                        float height = 2.0f * initialRadia;
                        float xneg1 = Math.Max(-localV.Z, -0.5f * height) + 0.5f * height;
                        float x2 = xneg1 + 0.5f * height;
                        float x3 = 0.5f * (xneg1 - 0.5f * height);
                        if (x2 < 0)
                        {
                            x2 = 0;
                            x3 = xneg1;
                        }

                        localMove = new Vector3(0, 0, x3);
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = 0.5f * x2;
                    }
                    else if (Math.Abs(localV.X) > 0.0001f * Math.Abs(localV.Y) && Math.Abs(localV.X) > 0.0001 * Math.Abs(localV.Z))
                    {
                        float height = 2.0f * initialRadia;
                        float xneg1 = Math.Max(localV.X, -0.5f * height) + 0.5f * height;
                        float x2 = xneg1 + 0.5f * height;
                        float x3 = 0.5f * (xneg1 - 0.5f * height);
                        if (x2 < 0)
                        {
                            x2 = 0;
                            x3 = xneg1;
                        }
                        localMove = new Vector3(0, 0, x3);
                        this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = 0.5f * x2;
                    }
                }
            }

            // The base matrix is read before the parameter-change path and written back when there
            // is no shift, so the torus keeps the base matrix it had before
            // OnObjectParamValueChanged ran.
            Matrix newMatrix = createdCharacter.character.baseMatrix;
            OnObjectParamValueChanged();
            
            if (localMove == Vector3.Zero)
            {
                createdCharacter.character.baseMatrix = newMatrix;
                return;
            }

            // Otherwise the shift is transformed by the component frame and becomes the
            // translation of the base matrix, its rotation kept, and the frame matrices are
            // refreshed.
            localMove = Vector3.TransformCoordinate(localMove, fMatrix);
            Matrix matrix = createdCharacter.character.baseMatrix;
            matrix.M41 = localMove.X;
            matrix.M42 = localMove.Y;
            matrix.M43 = localMove.Z;
            createdCharacter.character.baseMatrix = matrix;
            createdCharacter.character.UpdateFrameMatrices();
        }

        /// <summary>
        /// Clears the selection on every polygon of the first component, then marks only the
        /// polygons of the selected side. The component is flagged as having a changed sub-object
        /// selection and its render info is updated.
        /// </summary>
        protected override void UpdateSidePolySelection()
        {
            if (canSelectSidePolys)
            {
                Component bodyObject = (Component)createdCharacter.components[0];

                foreach (LanlaNor.BasePolygon polygon in bodyObject.ar_Polys)
                {
                    ((Polygon)polygon).selected = false;
                }

                ArrayList arrListPoly = new ArrayList();
                if (topSideSelected)
                {
                    arrListPoly = PolysTop;
                }
                else if (bottomSideSelected)
                {
                    arrListPoly = PolysBottom;
                }
                else if (leftSideSelected)
                {
                    arrListPoly = PolysLeft;
                }
                else if (rightSideSelected)
                {
                    arrListPoly = PolysRight;
                }
                else if (frontSideSelected)
                {
                    arrListPoly = PolysFront;
                }
                else if (backSideSelected)
                {
                    arrListPoly = PolysBack;
                }

                foreach (object polyObj in arrListPoly)
                {
                    ((Polygon)polyObj).selected = true;
                }

                // If a side is selected but its list is empty, every polygon is marked instead, so
                // a selected side always shows something.
                if (arrListPoly.Count == 0)
                {
                    if (topSideSelected || bottomSideSelected || leftSideSelected || rightSideSelected
                        || frontSideSelected || backSideSelected)
                    {
                        foreach (LanlaNor.BasePolygon polygon in bodyObject.ar_Polys)
                        {
                            ((Polygon)polygon).selected = true;
                        }
                    }
                }

                bodyObject.changeFlags.subObjectSelectionChanged = true;
                bodyObject.UpdateElementsRenderInfo();
            }
        }

        /// <summary>
        /// In size mode, an outer-radius edit with left, right, front or back selected, or an
        /// inner-radius edit with top or bottom selected, is reverted in the field and replayed
        /// through SetSizeCore as an outward move of 2 × (new − old). E.g. inner 1 → 1.5 with top
        /// selected gives X = 1, a tube diameter of 3 and inner radius 1.5. Every other edit just
        /// stores the new value and runs the parameter-change path.
        /// </summary>
        public override void OnValueChanged(object sender, float valOld, float valNew)
        {
            bool rejectClearCreationInfo = false;

            if (IsInSizeSettingMode)
            {
                if (sender == this.modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusOuter)
                {
                    if (leftSideSelected || rightSideSelected
                        || frontSideSelected || backSideSelected)
                    {
                        rejectClearCreationInfo = true;
                        modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusOuter.Value = valOld;
                        Vector3 v = Vector3.Zero;
                        v = new Vector3(2 * (valNew - valOld), 0, 0);
                        SetSizeCore(Vector3.Zero, null, new ReferenceVector3(v));
                    }
                }
                else if (sender == this.modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusInner)
                {
                    if (topSideSelected || bottomSideSelected)
                    {
                        rejectClearCreationInfo = true;
                        modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusInner.Value = valOld;
                        Vector3 v = Vector3.Zero;
                        v = new Vector3(2 * (valNew - valOld), 0, 0);
                        SetSizeCore(Vector3.Zero, null, new ReferenceVector3(v));
                    }
                }
            }
            if (!rejectClearCreationInfo)
            {
                ((NTxtUnitPair)sender).Value = valNew;
                OnObjectParamValueChanged();
            }
            // Selection and transform manager are refreshed for every edit, whichever path above
            // was taken.
            this.modelDesigner.changeFlags.selectionChanged = true;
            modelDesigner.transformManager.Update();
            base.OnValueChanged(sender, valOld, valNew);
        }

        /// <summary>
        /// The torus' polygon screen rectangles depend on the view, so a view change flags them for
        /// update.
        /// </summary>
        public override void OnViewChanged()
        {
            if (canSelectSidePolys)
            {
                this.createdCharacter.updatePolyScrRectRequired = true;
            }
            base.OnViewChanged();
        }

        /// <summary>
        /// Size terms used by the side logic: the "height" is the tube diameter, twice the panel's
        /// inner radius, and both "radia" return the panel's outer radius.
        /// </summary>
        private float CreatedCylinderHeight
        {
            get
            {
                return 2 * modelDesigner.mainForm.bodyModControl.torusParamControl.InnerRadius;
            }
        }

        private float CreatedCylinderRadia1
        {
            get
            {
                return modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius;
            }
        }

        private float CreatedCylinderRadia2
        {
            get
            {
                return modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius;
            }
        }

        /// <summary>
        /// Builds the mesh as a rings × sides grid of vertices wrapping in both directions, with
        /// two edges per vertex, one around the tube and one along the ring, and one quad per cell.
        /// It then links edges to polygons, sets smoothing and attaching groups with split seams,
        /// assigns the default material, and sorts polygons into the six side lists by normal.
        /// </summary>
        protected override void CreateComponent(bool final, out Component component, out ArrayList materials)
        {
            PolysTop.Clear();
            PolysBottom.Clear();
            PolysLeft.Clear();
            PolysRight.Clear();
            PolysFront.Clear();
            PolysBack.Clear();

            component = new Component();
            materials = new ArrayList();
            SkinMaterial defaultSkinMaterial = CreateBasicObjectOp.GetDefaultMaterial(this.modelDesigner.materialLibraryControl.skinMaterials);
            materials.Add(defaultSkinMaterial);


            // A failing read leaves the radius at 0; during the interactive third step rInner
            // replaces the inner value.
            float R = 0.0f;
            try
            {
                R = modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusOuter.Value;
            }
            catch
            { }
            float r = 0.0f;
            try
            {
                r = modelDesigner.mainForm.bodyModControl.torusParamControl.nTxtPairRadiusInner.Value;
            }
            catch { }
            if (rInner != null)
            {
                r = rInner.f;
            }

            // The tube's center circle has radius R − r, so the tube's outer edge lies at R: R = 2
            // and r = 0.5 give 1.5, with the innermost point at 1.0 and the outermost at 2.0. When
            // r exceeds R the center circle shrinks to 0.
            float offsetDist = Math.Max(0, R - r);
            int iNumSided = My3DUtil.GetIntegerValueFromNudControl(
                modelDesigner.mainForm.bodyModControl.torusParamControl.nudSides);
            int iNumSegment = My3DUtil.GetIntegerValueFromNudControl(
                modelDesigner.mainForm.bodyModControl.torusParamControl.nudRings);
            // With 12 rings and 24 sides this makes 288 vertices, 576 edges and 288 quads.
            int iNumVert = iNumSegment * iNumSided;
            component.ExpandVertexArray(iNumVert);
            for (int i = 0; i < iNumVert; i++)
            {
                component.AddVertexIntoArray(new Vertex(component));
            }

            // Creating the positions of the vertexs of the skeletal lines of the torus.
            int iVert = 0;
            // rows[j] holds the vertices of cross-section j in order around the tube; the edge and
            // polygon loops below index into it.
            ArrayList[] rows = new ArrayList[iNumSegment];
            for (int j = 0; j < iNumSegment; j++)
            {
                rows[j] = new ArrayList();
                float rotAngle = j * 2.0f * (float)Math.PI / iNumSegment;

                for (int i = 0; i < iNumSided; i++)
                {
                    Vertex vertex = (Vertex)component.ar_Vertexs[iVert];
                    iVert++;
                    rows[j].Add(vertex);

                    // Each cross-section is a circle of radius r in the YZ plane starting at −π/2,
                    // pushed out along +Z by offsetDist and rotated about Y by the ring angle. For
                    // i = 0 the point (0, 0, −r) becomes (0, 0, offsetDist − r), the innermost
                    // point of ring 0.
                    float angleOfRing = i * 2.0f * (float)Math.PI / iNumSided - (float)(Math.PI / 2);
                    float y = r * (float)Math.Cos(angleOfRing);
                    float z = r * (float)Math.Sin(angleOfRing);
                    Vector3 v3Result = new Vector3(0, y, z);
                    Matrix m = Matrix.Translation(0.0f, 0.0f, offsetDist)
                        * Matrix.RotationY(rotAngle);
                    v3Result = Vector3.TransformCoordinate(v3Result, m);


                    vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = v3Result;
                }
            }

            // Generate edges
            int iNumEdges = 2 * iNumSegment * iNumSided;
            // The first rings × sides edges form the loops around each cross-section, vertex i to
            // i + 1 with wrap; the next rings × sides join vertex i of ring j to vertex i of ring
            // j + 1, the last ring joining ring 0.
            component.ExpandEdgeArray(iNumEdges);
            for (int i = 0; i < iNumEdges; i++)
            {
                component.AddEdgeIntoArray(new Edge(component));
            }
            int iEdge = 0;
            ArrayList[] hedges = new ArrayList[iNumSegment];
            for (int j = 0; j < iNumSegment; j++)
            {
                hedges[j] = new ArrayList();
                ArrayList iRow = rows[j];

                for (int i = 0; i < iRow.Count; i++)
                {
                    Edge edge = (Edge)component.ar_Edges[iEdge];
                    iEdge++;
                    hedges[j].Add(edge);

                    Vertex vertA = (Vertex)iRow[i];
                    Vertex vertB = (Vertex)iRow[(i + 1) % iRow.Count];

                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = vertA.vertexIndexInArray;
                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = vertB.vertexIndexInArray;
                    vertA.AddEdge(edge);
                    vertB.AddEdge(edge);
                }
            }

            ArrayList[] vedges = new ArrayList[iNumSegment];
            for (int j = 0; j < iNumSegment; j++)
            {
                vedges[j] = new ArrayList();
                ArrayList iRow = rows[j];
                ArrayList iRowNext = rows[(j + 1) % iNumSegment];

                for (int i = 0; i < iRow.Count; i++)
                {
                    Edge edge = (Edge)component.ar_Edges[iEdge];
                    iEdge++;
                    vedges[j].Add(edge);

                    Vertex vertA = (Vertex)iRow[i];
                    Vertex vertB = (Vertex)iRowNext[i];

                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = vertA.vertexIndexInArray;
                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = vertB.vertexIndexInArray;
                    vertA.AddEdge(edge);
                    vertB.AddEdge(edge);
                }
            }

            // Generate Polygons
            int iNumPolys = iNumSegment * iNumSided;

            component.ExpandPolyArray(iNumPolys);
            for (int i = 0; i < iNumPolys; i++)
            {
                component.AddPolyIntoArray(new Polygon(component));
            }
            int iPoly = 0;
            ArrayList[] polys = new ArrayList[iNumSegment];
            for (int j = 0; j < iNumSegment; j++)
            {
                polys[j] = new ArrayList();
                ArrayList iRowE = hedges[j];
                ArrayList iRowENext = hedges[(j + 1) % iNumSegment];
                ArrayList jColE = vedges[j];
                ArrayList jRowVert = rows[j];
                ArrayList jRowVertNext = rows[(j + 1) % iNumSegment];


                // Quad (j, i) is bounded by vedges[j][i], hedges[j][i], vedges[j][i + 1] and
                // hedges[j + 1][i], with corners from rings j and j + 1 at positions i and i + 1,
                // all indices wrapping.
                for (int i = 0; i < iRowE.Count; i++)
                {
                    Polygon polygon = (Polygon)component.ar_Polys[iPoly];
                    iPoly++;

                    if (i < (iRowE.Count - 1) / 2)
                    {
                        PolysBottom.Add(polygon);
                    }
                    if ((iRowE.Count - 1) - i < (iRowE.Count - 1) / 2)
                    {
                        PolysTop.Add(polygon);
                    }

                    polys[j].Add(polygon);
                    Edge edgeA = (Edge)jColE[i];
                    Edge edgeB = (Edge)iRowE[i];
                    Edge edgeC = (Edge)jColE[(i + 1) % iRowE.Count];
                    Edge edgeD = (Edge)iRowENext[i];
                    polygon.AssignEdges(edgeA, edgeB, edgeC, edgeD);

                    Vertex vertA = (Vertex)jRowVertNext[i];
                    Vertex vertB = (Vertex)jRowVert[i];
                    Vertex vertC = (Vertex)jRowVert[(i + 1) % iRowE.Count];
                    Vertex vertD = (Vertex)jRowVertNext[(i + 1) % iRowE.Count];
                    polygon.SetPolygonVertices(vertA, vertB, vertC, vertD);
                }
            }

            // Assign polygons on edges.
            for (int j = 0; j < iNumSegment; j++)
            {
                // hedges[j][i] lies between quad i of ring j − 1 and quad i of ring j, and
                // vedges[j][i] between quads i − 1 and i of ring j; the modulo links ring 0 and
                // position 0 to the last ones.
                ArrayList iRow = hedges[j];
                ArrayList prevCol = polys[(polys.Length + j - 1) % polys.Length];
                ArrayList nextCol = polys[j];
                for (int i = 0; i < iNumSided; i++)
                {
                    Edge edge = (Edge)iRow[i];
                    edge.PolyA = (Polygon)prevCol[i];
                    edge.PolyB = (Polygon)nextCol[i];
                }
            }

            for (int i = 0; i < iNumSegment; i++)
            {
                ArrayList iCol = vedges[i];
                ArrayList iRow = polys[i];
                for (int j = 0; j < iNumSided; j++)
                {
                    Edge edge = (Edge)iCol[j];
                    edge.PolyA = (Polygon)iRow[(iNumSided + j - 1) % iNumSided];
                    edge.PolyB = (Polygon)iRow[j];
                }
            }

            // Computes vertex Smooth Groups
            foreach (LanlaNor.BaseVertex vert in component.ar_Vertexs)
            {
                // Every vertex first gets one smoothing group and one attaching group containing
                // all polygons around it; the seam pass below replaces these for seam vertices.
                Vertex vertex = (Vertex)vert;
                ArrayList polyList = vertex.GetAllPolysFromEdges();
                VertexSmoothGroup smoothGroup = new VertexSmoothGroup();
                smoothGroup.AddPolys(polyList);
                vertex.AddSmoothGroup(ref smoothGroup);

                VertexAttachingGroup vertexAttachingGroup = new VertexAttachingGroup();
                vertexAttachingGroup.AssignPolys(polyList);
                vertex.AssignAttachingGroup(ref vertexAttachingGroup);

                vertex.AssignAttachingSmoothGroup();
            }

            // Compute uvs and vertex attaching groups
            for (int i = 0; i < iNumSegment; i++)
            {
                // Seam vertices get split attaching groups so each side of a seam has its own
                // coordinates. A group's u holds j / sides and its v holds i / rings; on ring 0
                // the previous ring's quads get v = 1 and the current ring's v = 0, and at
                // position 0 the last position gets u = 1 and the first u = 0, so vertex 0 of ring
                // 0 gets four groups. With 24 sides and 12 rings, vertex 6 of ring 3 gets u =
                // 0.25, v = 0.25.
                ArrayList iRow = rows[i];
                float u = ((float)i) / ((float)iNumSegment);
                if (i == 0)
                {
                    ArrayList prevCol = polys[(polys.Length + i - 1) % polys.Length];
                    ArrayList nextCol = polys[i];
                    for (int j = 0; j < iNumSided; j++)
                    {
                        Vertex vertex = (Vertex)iRow[j];
                        float v = ((float)j) / ((float)iNumSided);
                        if (j == 0)
                        {
                            VertexAttachingGroup vertexAttachingGroupA = new VertexAttachingGroup();
                            vertexAttachingGroupA.u = 1;
                            vertexAttachingGroupA.v = 1;
                            vertexAttachingGroupA.AddPoly((BasePolygon)prevCol[(iNumSided + j - 1) % iNumSided]);

                            VertexAttachingGroup vertexAttachingGroupB = new VertexAttachingGroup();
                            vertexAttachingGroupB.u = 0;
                            vertexAttachingGroupB.v = 1;
                            vertexAttachingGroupB.AddPoly((BasePolygon)prevCol[j]);

                            VertexAttachingGroup vertexAttachingGroupC = new VertexAttachingGroup();
                            vertexAttachingGroupC.u = 1;
                            vertexAttachingGroupC.v = 0;
                            vertexAttachingGroupC.AddPoly((BasePolygon)nextCol[(iNumSided + j - 1) % iNumSided]);

                            VertexAttachingGroup vertexAttachingGroupD = new VertexAttachingGroup();
                            vertexAttachingGroupD.u = 0;
                            vertexAttachingGroupD.v = 0;
                            vertexAttachingGroupD.AddPoly((BasePolygon)nextCol[j]);

                            vertex.ClearAttachingGroups();

                            ArrayList attachingGroupList = new ArrayList();
                            attachingGroupList.Add(vertexAttachingGroupA);
                            attachingGroupList.Add(vertexAttachingGroupB);
                            attachingGroupList.Add(vertexAttachingGroupC);
                            attachingGroupList.Add(vertexAttachingGroupD);
                            vertex.AssignAttachingGroups(attachingGroupList);

                            vertex.AssignAttachingSmoothGroup();
                        }
                        else
                        {
                            VertexAttachingGroup vertexAttachingGroupA = new VertexAttachingGroup();
                            vertexAttachingGroupA.u = v;
                            vertexAttachingGroupA.v = 1;
                            vertexAttachingGroupA.AddPoly((BasePolygon)prevCol[(iNumSided + j - 1) % iNumSided]);
                            vertexAttachingGroupA.AddPoly((BasePolygon)prevCol[j]);

                            VertexAttachingGroup vertexAttachingGroupB = new VertexAttachingGroup();
                            vertexAttachingGroupB.u = v;
                            vertexAttachingGroupB.v = 0;
                            vertexAttachingGroupB.AddPoly((BasePolygon)nextCol[(iNumSided + j - 1) % iNumSided]);
                            vertexAttachingGroupB.AddPoly((BasePolygon)nextCol[j]);

                            vertex.ClearAttachingGroups();

                            ArrayList attachingGroupList = new ArrayList();
                            attachingGroupList.Add(vertexAttachingGroupA);
                            attachingGroupList.Add(vertexAttachingGroupB);
                            vertex.AssignAttachingGroups(attachingGroupList);

                            vertex.AssignAttachingSmoothGroup();
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < iNumSided; j++)
                    {
                        Vertex vertex = (Vertex)iRow[j];
                        float v = ((float)j) / ((float)iNumSided);
                        vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = v;
                        vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = u;

                        if (j == 0)
                        {
                            ArrayList prevCol = polys[(polys.Length + i - 1) % polys.Length];
                            ArrayList nextCol = polys[i];

                            VertexAttachingGroup vertexAttachingGroupB = new VertexAttachingGroup();
                            vertexAttachingGroupB.u = 1;
                            vertexAttachingGroupB.v = u;
                            vertexAttachingGroupB.AddPoly((BasePolygon)prevCol[iNumSided - 1]);
                            vertexAttachingGroupB.AddPoly((BasePolygon)nextCol[iNumSided - 1]);

                            VertexAttachingGroup vertexAttachingGroupC = new VertexAttachingGroup();
                            vertexAttachingGroupC.u = 0;
                            vertexAttachingGroupC.v = u;
                            vertexAttachingGroupC.AddPoly((BasePolygon)prevCol[0]);
                            vertexAttachingGroupC.AddPoly((BasePolygon)nextCol[0]);

                            vertex.ClearAttachingGroups();

                            ArrayList attachingGroupList = new ArrayList();
                            attachingGroupList.Add(vertexAttachingGroupB);
                            attachingGroupList.Add(vertexAttachingGroupC);
                            vertex.AssignAttachingGroups(attachingGroupList);

                            vertex.AssignAttachingSmoothGroup();
                        }
                    }
                }
            }

            // Computes propetities use default skin material.
            foreach (LanlaNor.BasePolygon poly in component.ar_Polys)
            {
                // Every polygon gets the default skin material and smoothing group 1.
                Polygon polygon = (Polygon)poly;
                polygon.skinMaterial = defaultSkinMaterial;
                Polygon.AddSmoothGroup(polygon, 1);
            }

            // The side lists are rebuilt from average normals: a normal within 45° of an axis puts
            // the polygon on that side, tested in the order +Y, −Y, +X, −X, +Z, −Z. +Y goes to
            // PolysBottom, −Y to PolysTop, +Z to PolysBack and −Z to PolysFront, matching
            // GetSideSettingMatrix, which places the top at −Y and the front at −Z.
            PolysTop.Clear();
            PolysBottom.Clear();
            PolysLeft.Clear();
            PolysRight.Clear();
            PolysFront.Clear();
            PolysBack.Clear();

            float thr30 = (float)Math.Cos(Geometry.DegreeToRadian(45));
            float thr30All = (float)Math.Cos(Geometry.DegreeToRadian(60));
            Vector3 vecR = new Vector3(1, 0, 0);
            Vector3 vecL = new Vector3(-1, 0, 0);
            Vector3 vecU = new Vector3(0, 1, 0);
            Vector3 vecD = new Vector3(0, -1, 0);
            Vector3 vecF = new Vector3(0, 0, 1);
            Vector3 vecB = new Vector3(0, 0, -1);

            foreach (Polygon polygon in component.ar_Polys)
            {
                Vector3 normal = polygon.GetAverageNormal();
                normal = My3DUtil.NormalizeVector3(normal);

                if (Vector3.Dot(normal, vecU) > thr30)
                {
                    PolysBottom.Add(polygon);
                }
                else if (Vector3.Dot(normal, vecD) > thr30)
                {
                    PolysTop.Add(polygon);
                }
                else if (Vector3.Dot(normal, vecR) > thr30)
                {
                    PolysRight.Add(polygon);
                }
                else if (Vector3.Dot(normal, vecL) > thr30)
                {
                    PolysLeft.Add(polygon);
                }
                else if (Vector3.Dot(normal, vecF) > thr30)
                {
                    PolysBack.Add(polygon);
                }
                else if (Vector3.Dot(normal, vecB) > thr30)
                {
                    PolysFront.Add(polygon);
                }
            }

            // A side left empty at 45° is filled with every polygon within 60° of its direction;
            // such polygons may already be in another list, which is why OnMouseUp takes the first
            // list that matches.
            if (PolysBottom.Count == 0)
            {
                foreach (Polygon polygon in component.ar_Polys)
                {
                    Vector3 normal = polygon.GetAverageNormal();
                    normal = My3DUtil.NormalizeVector3(normal);

                    if (Vector3.Dot(normal, vecU) > thr30All)
                    {
                        PolysBottom.Add(polygon);
                    }
                }
            }
            if (PolysTop.Count == 0)
            {
                foreach (Polygon polygon in component.ar_Polys)
                {
                    Vector3 normal = polygon.GetAverageNormal();
                    normal = My3DUtil.NormalizeVector3(normal);

                    if (Vector3.Dot(normal, vecD) > thr30All)
                    {
                        PolysTop.Add(polygon);
                    }
                }
            }
            if (PolysRight.Count == 0)
            {
                foreach (Polygon polygon in component.ar_Polys)
                {
                    Vector3 normal = polygon.GetAverageNormal();
                    normal = My3DUtil.NormalizeVector3(normal);

                    if (Vector3.Dot(normal, vecR) > thr30All)
                    {
                        PolysRight.Add(polygon);
                    }
                }
            }
            if (PolysLeft.Count == 0)
            {
                foreach (Polygon polygon in component.ar_Polys)
                {
                    Vector3 normal = polygon.GetAverageNormal();
                    normal = My3DUtil.NormalizeVector3(normal);

                    if (Vector3.Dot(normal, vecL) > thr30All)
                    {
                        PolysLeft.Add(polygon);
                    }
                }
            }
            if (PolysBack.Count == 0)
            {
                foreach (Polygon polygon in component.ar_Polys)
                {
                    Vector3 normal = polygon.GetAverageNormal();
                    normal = My3DUtil.NormalizeVector3(normal);

                    if (Vector3.Dot(normal, vecF) > thr30All)
                    {
                        PolysBack.Add(polygon);
                    }
                }
            }
            if (PolysFront.Count == 0)
            {
                foreach (Polygon polygon in component.ar_Polys)
                {
                    Vector3 normal = polygon.GetAverageNormal();
                    normal = My3DUtil.NormalizeVector3(normal);

                    if (Vector3.Dot(normal, vecB) > thr30All)
                    {
                        PolysFront.Add(polygon);
                    }
                }
            }
        }

        /// <summary>
        /// Snapshot stored with an undo/redo key: the panel's segment counts and radii, radius1
        /// being the outer radius and radius2 the inner.
        /// </summary>
        private class UndorRedoExtraData
        {
            public int SegSide;
            public int SegRing;
            public float radius1;
            public float radius2;
        }

        protected override object RetrieveUndoRedoExtraData()
        {
            return new UndorRedoExtraData
            {
                SegSide = this.modelDesigner.mainForm.bodyModControl.torusParamControl.SegSide,
                SegRing = this.modelDesigner.mainForm.bodyModControl.torusParamControl.SegRing,
                radius1 = this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius,
                radius2 = this.modelDesigner.mainForm.bodyModControl.torusParamControl.InnerRadius
            };
        }

        /// <summary>
        /// Writes the snapshot back to the panel and runs the parameter-change path so the torus
        /// matches the restored values.
        /// </summary>
        protected override void ApplyUndoRedoExtraData(object dataIn)
        {
            UndorRedoExtraData data = (UndorRedoExtraData)dataIn;
            this.modelDesigner.mainForm.bodyModControl.torusParamControl.SegSide = data.SegSide;
            this.modelDesigner.mainForm.bodyModControl.torusParamControl.SegRing = data.SegRing;
            this.modelDesigner.mainForm.bodyModControl.torusParamControl.OuterRadius = data.radius1;
            this.modelDesigner.mainForm.bodyModControl.torusParamControl.InnerRadius = data.radius2;
            OnObjectParamValueChanged();
        }
    }
}
