using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Data;


namespace LanlaNor.AnimationDesign
{

    /// <summary>
    /// This class inherits CreateBasicObjectOp, it creates the primitive plane.
    /// </summary>
    public class CreatePlaneOp : CreateBasicObjectOp
    {

        /// <summary>
        /// Defaults captured by SavePrimitiveSettingsAsDefault together with the volume scale at
        /// that moment, so LoadDefaultPrimitiveSettings can rescale width and length when the scene
        /// scale has changed since.
        /// </summary>
        float defaultSceneScale;
        float defaultWidth;
        float defaultLength;
        int defaultWidthSegs;
        int defaultLengthSegs;

        /// <summary>
        /// Image material built by CreatePlaneWithImage; while it is non-null, CreateComponent ties
        /// the plane's aspect ratio to the image, and the material factory uses it instead of the
        /// library default. Begin and ClearInternalInfo reset it to null.
        /// </summary>
        SkinMaterial mtrlImage;
        /// <summary>
        /// Chooses which dimension follows the image ratio: true keeps length and derives width,
        /// false keeps width and derives length.
        /// </summary>
        bool heightFixed;

        /// <summary>
        /// Hover state of the four outline edges, written by UpdateLineHighlightState, read by
        /// RenderTwo for colour and line width, and turned into a side selection by OnMouseUp.
        /// </summary>
        bool isFrontLineHighlighted;
        bool isBackLineHighlighted;
        bool isLeftLineHighlighted;
        bool isRightLineHighlighted;
        /// <summary>
        /// Screen-space endpoints of the four outline edges as last drawn by RenderTwo; a pair
        /// stays null when that edge was clipped away, which keeps it from being hovered. Hit tests
        /// therefore use the positions from the most recent frame.
        /// </summary>
        ReferencePointF pt_frontA;
        ReferencePointF pt_frontB;
        ReferencePointF pt_backA;
        ReferencePointF pt_backB;
        ReferencePointF pt_leftA;
        ReferencePointF pt_leftB;
        ReferencePointF pt_rightA;
        ReferencePointF pt_rightB;

        /// <summary>
        /// Fixed when a segment drag locks its direction (Ctrl held at that moment); while set,
        /// Update changes the size along segAxis instead of the segment count.
        /// </summary>
        bool isInSizeMode;
        float sizeBeforeChange;
        /// <summary>
        /// False until the current left-drag has moved more than 16 pixels from its reference
        /// point; once true, isSizeDir and segAxis are frozen for the rest of the drag.
        /// </summary>
        bool VHChangingDirSet;
        bool isSizeDir;
        /// <summary>
        /// mouseDownPtPrev is the reference from which each move's drag delta is measured;
        /// cursorPrevPt holds the mouse-down point, and the cursor is warped back there on every
        /// move so the drag is not limited by the screen edges.
        /// </summary>
        Point mouseDownPtFixed;
        Point mouseDownPt;
        Point mouseDownPtPrev;
        Point cursorPrevPt;
        /// <summary>
        /// Rectangle of the plane being drag-created, expressed in dragMatrix space: the corner
        /// with the smaller X and Z, plus non-negative extents along X (width) and Z (length).
        /// </summary>
        float draggedPlaneWidth;
        float draggedPlaneLength;
        Vector3 draggedPlaneInitialPoint;

        /// <summary>
        /// Mirrors the panel's link-segments check box; there is no backing field, so the panel is
        /// the single source of truth.
        /// </summary>
        bool IsSegmentsLinked
        {
            get
            {
                return modelDesigner.mainForm.bodyModControl.planeParamControl.cbxLinkSegments.Checked;
            }
            set
            {
                modelDesigner.mainForm.bodyModControl.planeParamControl.cbxLinkSegments.Checked = value;
            }
        }
        /// <summary>
        /// Mirrors the panel's square check box; when checked, CreatePlaneDataFromDragPoints forces
        /// equal sides, and Shift+RMB toggles it before a plane exists.
        /// </summary>
        bool IsSquareType
        {
            get
            {
                return modelDesigner.mainForm.bodyModControl.planeParamControl.cbxSquare.Checked;
            }
            set
            {
                modelDesigner.mainForm.bodyModControl.planeParamControl.cbxSquare.Checked = value;
            }
        }
        /// <summary>
        /// Inverted view of the organic check box: Organic is true while the box is unchecked. The
        /// getter and setter both invert, so saving and reloading the value round-trips correctly.
        /// </summary>
        protected override bool Organic
        {
            get
            {
                return !modelDesigner.mainForm.bodyModControl.planeParamControl.cbxOrganic.Checked;
            }

            set
            {
                modelDesigner.mainForm.bodyModControl.planeParamControl.cbxOrganic.Checked = !value;
            }
        }
        /// <summary>
        /// Pass-through flags read from the panel; DropToCreate blocks drag creation in OnMouseDown
        /// and OnMouseUp.
        /// </summary>
        protected override bool UsingSnapPtNormal
        {
            get
            {
                return modelDesigner.mainForm.bodyModControl.planeParamControl.UsingSnapNormal;
            }
        }
        protected override bool DropToCreate
        {
            get
            {
                return modelDesigner.mainForm.bodyModControl.planeParamControl.DropToCreate;
            }
        }
        public override bool TabControlFocused
        {
            get
            {
                return modelDesigner.mainForm.bodyModControl.planeParamControl.TabControlFocused;
            }
        }

        // parameters 

        /// <summary>
        /// source image's width / height
        /// </summary>
        float sourceImagHeightWidthRatio = 1;
        /// <summary>
        /// Segment count of the locked axis at the start of a segment drag; -1 means no value has
        /// been recorded yet for the current drag.
        /// </summary>
        int segsBeforeChange = -1;
        /// <summary>
        /// Hooks the panel's create, create-with-image, parameter-changed, reset and facing events
        /// to this creator, and routes edits of the size text boxes and segment spinners to
        /// DeleteSavedCharacter. The two size pairs get a back reference to this object through
        /// primitiveCreator. The final call snapshots the panel's starting values as the defaults,
        /// which must happen after the panel exists because every value is read from it.
        /// </summary>
        public CreatePlaneOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.bodyModControl.cbxPlane, modelDesigner.mainForm.bodyModControl.planeParamControl)
        {
            this.gbxSettings = this.modelDesigner.mainForm.bodyModControl.planeParamControl.gbxParams;
            this.objectName = "Plane";
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.create += new PlaneParamControl.Create(CreateObject);
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.createWithImage += new PlaneParamControl.CreateWithImage(CreatePlaneWithImage);
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.txtLength.TextChanged += DeleteSavedCharacter;
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.txtWidth.TextChanged += DeleteSavedCharacter;
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudLSegs.ValueChanged += DeleteSavedCharacter;
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudWSegs.ValueChanged += DeleteSavedCharacter;
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.onObjectParamValueChanged += new PlaneParamControl.OnObjectParamValueChanged(OnObjectParamValueChanged);
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.cbxReset.Click += new EventHandler(cbxReset_Click);
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.onFacingOptionChanged += new PlaneParamControl.OnFacingOptionChanged(OnFacingOptionChanged);
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairLength.primitiveCreator = this;
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairWidth.primitiveCreator = this;
            // load plane settings
            SavePrimitiveSettingsAsDefault();
        }
        /// <summary>
        /// Builds the hint list for the status area. Before a plane exists it offers the square
        /// toggle; afterwards, while no drag points are active, it offers segment and size drags.
        /// The snapping hint is appended in every case, because strsOut is never null at that
        /// point.
        /// </summary>
        public override ArrayList GetOperationCueStrs()
        {
            ArrayList strsOut = new ArrayList();
            SetCommonOperationCueStrs(strsOut);
            if (createdCharacter == null)
            {
                strsOut.Add("Toggle sqare<>Shift+RMB");
            }
            else
            {
                if (CreatedCharacter != null)
                {
                    if (dragStartPt == null && dragSecondPt == null && dragThirdPt == null && dragFourthPt == null)
                    {
                        strsOut.Add("Segment<>LMB-Drag");
                        strsOut.Add("Size<>Ctrl+LMB-Drag");
                    }
                }
            }
            if (strsOut != null)
            {
                strsOut.Add("Disable snapping<>Space Ctrl+Space");
            }
            return strsOut;
        }
        /// <summary>
        /// called to create planes other than drag for create
        /// </summary>
        /// <param name="width"></param>
        /// <param name="length"></param>
        /// <param name="widthSegs"></param>
        /// <param name="lengthSegs"></param>
        public void Create(float width, float length, int widthSegs, int lengthSegs)
        {
            // The object currently being edited is set aside for the duration of the call and put
            // back at the end, so the new plane does not replace it as the tool's target.
            CharacterHolder createdCharacterBefore = createdCharacter;
            createdCharacter = null;
            bool isSquare = IsSquareType;
            bool isLinked = IsSegmentsLinked;
            bool createInOriginBeforeCall = this.createInOrigin;
            bool createInSelectedObjectsWorldBoundingBoxBeforeCall = this.createInSelectedObjectsWorldBoundingBox;
            bool createInSelectedObjectsBoundingBoxBeforeCall = this.createInSelectedObjectsBoundingBox;
            bool createInSelectedSubobjctsBoundingBoxBeforeCall = this.createInSelectedSubobjctsBoundingBox;
            // Placement is forced to the origin, with every selection-bounding-box placement
            // switched off, so the plane does not take its size or matrix from the current
            // selection.
            this.createInOrigin = true;
            this.createInSelectedObjectsWorldBoundingBox = false;
            this.createInSelectedObjectsBoundingBox = false;
            this.createInSelectedSubobjctsBoundingBox = false;
            // Panel values are saved here because CreateObject_Params reads its parameters from
            // the panel, so the arguments have to be written there temporarily.
            float widthOld = this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairWidth.Value;
            float lengthOld = this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairLength.Value;
            int wSegsCountOld = (int)this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairWidthSegs.GetValue();    // the seg count for width
            int lSegsCountOld = (int)this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairLengthSegs.GetValue();   // the seg count for length
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairWidth.Value = width;
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairLength.Value = length;
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairWidthSegs.SetValue(widthSegs);
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairLengthSegs.SetValue(lengthSegs);
            CreateObject_Params();
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairWidth.Value = widthOld;
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairLength.Value = lengthOld;
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairWidthSegs.SetValue(wSegsCountOld);
            this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairLengthSegs.SetValue(lSegsCountOld);
            this.createInOrigin = createInOriginBeforeCall;
            this.createInSelectedObjectsWorldBoundingBox = createInSelectedObjectsWorldBoundingBoxBeforeCall;
            this.createInSelectedObjectsBoundingBox = createInSelectedObjectsBoundingBoxBeforeCall;
            this.createInSelectedSubobjctsBoundingBox = createInSelectedSubobjctsBoundingBoxBeforeCall;
            createdCharacter = createdCharacterBefore;
        }
        /// <summary>
        /// called to generate a composite tool recording for the current creation settings
        /// </summary>
        public override void CreateCompositeToolFromSettings()
        {
            string compositeOperatioName = "Create Plane";
            string toolGroupName = modelDesigner.shortCutToolManager.objectToolGroupName;
            string shortcutStr = "P_Create Plane";
            ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType value = ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType.Object;
            float planeWidthOld = this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairWidth.Value;
            float planeLengthOld = this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairLength.Value;
            int planeWidthSegsOld = (int)this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairWidthSegs.GetValue();    // the seg count for width
            int planeLengthSegsOld = (int)this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairLengthSegs.GetValue();   // the seg count for length
            // Parameter string has the form "width; length; widthSegs; lengthSegs", with sizes to
            // four decimals; for example 100, 200, 9, 12 gives "100.0000; 200.0000; 9; 12".
            // ToString uses the current culture, so the decimal separator follows the user's
            // locale.
            string parameterSetting = planeWidthOld.ToString("f4") + "; " + planeLengthOld.ToString("f4") + "; " +
                planeWidthSegsOld.ToString() + "; " + planeLengthSegsOld.ToString();
            modelDesigner.AddNewCompositeTool(compositeOperatioName, toolGroupName, shortcutStr, parameterSetting, value);
        }
        public override void OnPreferenceCustomized()
        {
            modelDesigner.mainForm.bodyModControl.planeParamControl.OnPreferenceCustomized();
        }
        /// <summary>
        /// Placement flags are stored on the panel; CreateObject reads them, and Create temporarily
        /// overrides them.
        /// </summary>
        bool createInOrigin
        {
            get
            {
                return this.modelDesigner.mainForm.bodyModControl.planeParamControl.createInOrigin;
            }
            set
            {
                this.modelDesigner.mainForm.bodyModControl.planeParamControl.createInOrigin = value;
            }
        }
        bool createInSelectedObjectsWorldBoundingBox
        {
            get
            {
                return this.modelDesigner.mainForm.bodyModControl.planeParamControl.createInSelectedObjectsWorldBoundingBox;
            }
            set
            {
                this.modelDesigner.mainForm.bodyModControl.planeParamControl.createInSelectedObjectsWorldBoundingBox = value;
            }
        }
        bool createInSelectedObjectsBoundingBox
        {
            get
            {
                return this.modelDesigner.mainForm.bodyModControl.planeParamControl.createInSelectedObjectsBoundingBox;
            }
            set
            {
                this.modelDesigner.mainForm.bodyModControl.planeParamControl.createInSelectedObjectsBoundingBox = value;
            }
        }
        bool createInSelectedSubobjctsBoundingBox
        {
            get
            {
                return this.modelDesigner.mainForm.bodyModControl.planeParamControl.createInSelectedSubobjctsBoundingBox;
            }
            set
            {
                this.modelDesigner.mainForm.bodyModControl.planeParamControl.createInSelectedSubobjctsBoundingBox = value;
            }
        }
        /// <summary>
        /// this is called externally to create a primitive, substantially not a part of this object
        /// </summary>
        public override void CreateObject()
        {
            ReferenceMatrix refMatrix = null;
            float width = 0;
            float length = 0;
            float height = 0;
            if (modelDesigner.currentOperation == this && createdCharacter == null)
            {
                if (createInSelectedObjectsBoundingBox || createInSelectedSubobjctsBoundingBox || createInSelectedObjectsWorldBoundingBox)
                {
                    CreateBasicObjectOp.GetSelectionSpaceInfo(this.modelDesigner, createInSelectedObjectsWorldBoundingBox, createInSelectedObjectsBoundingBox,
                        createInSelectedSubobjctsBoundingBox, out width, out length, out height, out refMatrix);
                }
            }
            if (refMatrix != null)
            {
                // A zero width or height is filled with the larger of the other two, then width
                // goes to the width field and height to the length field. Example: width 5, length
                // 3, height 0 gives height = max(3, 5) = 5, so the panel shows 5 by 5. If all
                // three are zero, the panel values are left unchanged.
                if (width > 0 || length > 0 || height > 0)
                {
                    if (width == 0)
                    {
                        width = Math.Max(length, height);
                    }
                    if (height == 0)
                    {
                        height = Math.Max(length, width);
                    }
                    this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairWidth.Value = width;
                    this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairLength.Value = height;
                }
                // Once the object exists, it is placed at the selection's matrix, and that matrix
                // is recorded as the creation matrix before SetFacing adjusts the orientation.
                CreateTheObject(true);
                if (createdCharacter != null)
                {
                    createdCharacter.CharacterObject.BaseMatrix = refMatrix.matrix;
                    objectOriginalCreationMatrix = createdCharacter.character.baseMatrix;   // after my modification(orientation I added), the object matrix didn't always equal id. 
                    SetFacing(createdCharacter);
                }
            }
            else
            {
                base.CreateObject();
            }
        }
        /// <summary>
        /// Rebuilds the existing plane in place from the current panel values. Nothing happens
        /// before an object exists. If the user declines the large-mesh prompt, the method returns
        /// with the old mesh untouched.
        /// </summary>
        protected override void OnObjectParamValueChanged()
        {
            if (createdCharacter != null)
            {
                int wCount = My3DUtil.GetIntegerValueFromNudControl(this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudWSegs);
                int lCount = My3DUtil.GetIntegerValueFromNudControl(this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudLSegs);
                // Each grid cell is counted as two triangles. Example: 2000 by 2000 segments gives
                // 8,000,000 triangles, which is above 6553500 and triggers the prompt; 1000 by
                // 1000 gives 2,000,000 and does not.
                int triangleCount = wCount * lCount * 2;
                if (triangleCount > 6553500)
                {
                    // The en-US number format gives the count comma grouping (8,000,000) whatever
                    // the user's culture is.
                    System.Globalization.NumberFormatInfo myNumFormatInf = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
                    if (this.modelDesigner.graphicWindow.myMessageBox.Show("The plane object will have " + triangleCount.ToString("N0", myNumFormatInf) +
                        " triangle faces. Do you realy want to creat it?", "Create Plane Object", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return;
                    }
                }
                // The material list is taken from the character before the component is cleared,
                // so the rebuilt polygons receive the same first material.
                ArrayList materials = createdCharacter.GetMaterialList();
                Component component = createdCharacter.components[0] as Component;
                // The existing component is emptied and refilled rather than replaced, so the
                // character keeps the same component object; the mesh, the profile data and the
                // views are then refreshed in that order.
                component.Clear(false, false);
                CreateComponent(component, materials, true);
                component.UpdateMesh();
                createdCharacter.ComputeProfileData();
                this.graphicWindow.UpdateAllViews();
            }
        }
        protected override void OnCharacterCreated()
        {
            modelDesigner.mainForm.bodyModControl.planeParamControl.OnCharacterCreated();
        }
        protected override void OnToolBegin()
        {
            modelDesigner.mainForm.bodyModControl.planeParamControl.OnToolBegin();
        }
        /// <summary>
        /// Setting the facing axis updates the panel's facing check boxes before storing the value
        /// in the base class, so loaded settings and the UI stay in step.
        /// </summary>
        protected override int FacingAxis
        {
            get
            {
                return base.FacingAxis;
            }

            set
            {
                modelDesigner.mainForm.bodyModControl.planeParamControl.SetFacingOptionsCheckState(value);
                base.FacingAxis = value;
            }
        }
        /// <summary>
        /// A new tool session starts without an image material, so a plain plane is created unless
        /// CreatePlaneWithImage runs again.
        /// </summary>
        public override void Begin()
        {
            mtrlImage = null;
            base.Begin();
        }
        protected override void ClearCreationInfo()
        {
            ClearInternalInfo();
            base.ClearCreationInfo();
        }
        /// <summary>
        /// Resets the hover flags, the four side selections and the image material; called both
        /// when creation info is cleared and when the tool exits.
        /// </summary>
        void ClearInternalInfo()
        {
            isFrontLineHighlighted = false;
            isBackLineHighlighted = false;
            isLeftLineHighlighted = false;
            isRightLineHighlighted = false;
            leftSideSelected = false;
            rightSideSelected = false;
            frontSideSelected = false;
            backSideSelected = false;
            mtrlImage = null;
        }
        public override void Exit()
        {
            ClearInternalInfo();
            base.Exit();
        }
        public override void OnVolumeScaleChanged(float volumeScalePrev, float volumeScaleCurrent)
        {
            modelDesigner.mainForm.bodyModControl.planeParamControl.OnVolumeScaleChanged(volumeScalePrev, volumeScaleCurrent);
        }
        /// <summary>
        /// Writes a one-row "PlaneCreationSettings" table holding the saved defaults, the current
        /// panel values and the current scene scale. Column names must match those read by
        /// LoadPrimitiveSettings. Any exception is swallowed (shown only in debug mode), and the
        /// base class still saves its own settings afterwards.
        /// </summary>
        public override void SavePrimitiveSettings(DataSet ds)
        {
            try
            {
                DataTable dt = new DataTable("PlaneCreationSettings");
                ds.Tables.Add(dt);
                dt.Columns.Add(new DataColumn("defaultSceneScale", typeof(float)));
                dt.Columns.Add(new DataColumn("defaultWidth", typeof(float)));
                dt.Columns.Add(new DataColumn("defaultLength", typeof(float)));
                dt.Columns.Add(new DataColumn("defaultWidthSegs", typeof(int)));
                dt.Columns.Add(new DataColumn("defaultLengthSegs", typeof(int)));
                dt.Columns.Add(new DataColumn("scenScale", typeof(float)));
                dt.Columns.Add(new DataColumn("Width", typeof(float)));
                dt.Columns.Add(new DataColumn("Length", typeof(float)));
                dt.Columns.Add(new DataColumn("WidthSegs", typeof(int)));
                dt.Columns.Add(new DataColumn("LengthSegs", typeof(int)));
                dt.Columns.Add(new DataColumn("Organic", typeof(bool)));
                dt.Columns.Add(new DataColumn("Square", typeof(bool)));
                dt.Columns.Add(new DataColumn("LinkSegments", typeof(bool)));
                dt.Columns.Add(new DataColumn("FacingAxis", typeof(int)));
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
                dr["defaultSceneScale"] = defaultSceneScale;
                dr["defaultWidth"] = defaultWidth;
                dr["defaultLength"] = defaultLength;
                dr["defaultWidthSegs"] = defaultWidthSegs;
                dr["defaultLengthSegs"] = defaultLengthSegs;
                // The scene scale is stored so that a later load into a scene with a different
                // volume scale can rescale width and length.
                dr["scenScale"] = graphicWindow.volumeScale;
                dr["Width"] = this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairWidth.Value;
                dr["Length"] = this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairLength.Value;
                dr["WidthSegs"] = (int)this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairWidthSegs.GetValue();    // the seg count for width
                dr["LengthSegs"] = (int)this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairLengthSegs.GetValue();   // the seg count for length
                dr["Organic"] = Organic;
                dr["Square"] = this.modelDesigner.mainForm.bodyModControl.planeParamControl.cbxSquare.Checked; // the state of the square type check box
                dr["LinkSegments"] = this.modelDesigner.mainForm.bodyModControl.planeParamControl.cbxLinkSegments.Checked;
                dr["FacingAxis"] = FacingAxis;
            }
            catch (Exception ex)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            base.SavePrimitiveSettings(ds);
        }
        /// <summary>
        /// Reads back the table written by SavePrimitiveSettings. The defaults are restored as
        /// stored. The current width and length are multiplied by currentScale / savedScale; for
        /// example, width 100 saved at scale 1 and loaded at scale 2 becomes 200. Segment counts
        /// are restored unscaled. An empty table or a bad cast throws on the way in, which skips
        /// the remaining fields but still runs the base load.
        /// </summary>
        public override void LoadPrimitiveSettings(DataSet ds)
        {
            try
            {
                DataTable dt = ds.Tables["PlaneCreationSettings"];
                if (dt != null)
                {
                    DataRow dr = dt.Rows[0];
                    defaultSceneScale = (float)dr["defaultSceneScale"];
                    defaultWidth = (float)dr["defaultWidth"];
                    defaultLength = (float)dr["defaultLength"];
                    defaultWidthSegs = (int)dr["defaultWidthSegs"];
                    defaultLengthSegs = (int)dr["defaultLengthSegs"];
                    float scenScale = (float)dr["scenScale"];
                    // The sizes and segment counts are skipped when the saved scale is not
                    // positive, which avoids dividing by zero or flipping the sign.
                    if (scenScale > 0)
                    {
                        modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairWidth.Value = (float)dr["Width"] * graphicWindow.volumeScale / scenScale;
                        modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairLength.Value = (float)dr["Length"] * graphicWindow.volumeScale / scenScale;
                        modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairWidthSegs.SetValue((int)dr["WidthSegs"], false);
                        modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairLengthSegs.SetValue((int)dr["LengthSegs"], false);
                    }
                    // Organic, Square and FacingAxis are read only when their columns exist, so
                    // tables without them still load; LinkSegments is read under the Square check,
                    // so the two are expected together.
                    if (dt.Columns["Organic"] != null)
                    {
                        Organic = (bool)dr["Organic"];
                    }
                    if (dt.Columns["Square"] != null)
                    {
                        modelDesigner.mainForm.bodyModControl.planeParamControl.cbxSquare.Checked = (bool)dr["Square"];
                        modelDesigner.mainForm.bodyModControl.planeParamControl.cbxLinkSegments.Checked = (bool)dr["LinkSegments"];
                    }
                    if (dt.Columns["FacingAxis"] != null)
                    {
                        FacingAxis = (int)dr["FacingAxis"];
                    }
                }
            }
            catch (Exception ex)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            base.LoadPrimitiveSettings(ds);
        }
        /// <summary>
        /// Snapshots the current panel sizes and segment counts, together with the current volume
        /// scale, as the defaults.
        /// </summary>
        public override void SavePrimitiveSettingsAsDefault()
        {
            defaultSceneScale = graphicWindow.volumeScale;
            defaultWidth = this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairWidth.Value;
            defaultLength = this.modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairLength.Value;
            defaultWidthSegs = (int)this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairWidthSegs.GetValue();    // the seg count for width
            defaultLengthSegs = (int)this.modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairLengthSegs.GetValue();   // the seg count for length
            base.SavePrimitiveSettingsAsDefault();
        }
        /// <summary>
        /// Restores the defaults, rescaled from the scale at which they were saved; for example,
        /// width 50 saved at scale 1 becomes 25 at scale 0.5. This relies on defaultSceneScale
        /// having been set, which the constructor does through SavePrimitiveSettingsAsDefault.
        /// </summary>
        public override void LoadDefaultPrimitiveSettings()
        {
            modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairWidth.Value = defaultWidth * graphicWindow.volumeScale / defaultSceneScale;
            modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairLength.Value = defaultLength * graphicWindow.volumeScale / defaultSceneScale;
            modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairWidthSegs.SetValue(defaultWidthSegs, false);
            modelDesigner.mainForm.bodyModControl.planeParamControl.nudCtrlPairLengthSegs.SetValue(defaultLengthSegs, false);
            base.LoadDefaultPrimitiveSettings();
        }
        /// <summary>
        /// Left empty for planes: segment counts change through Update during a drag and through
        /// OnMouseWheel instead.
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
        /// Edge hover detection runs only once a plane exists, because before that there is no
        /// outline to hit.
        /// </summary>
        bool canSelectSidePolys
        {
            get
            {
                return createdCharacter != null;
            }
        }
        /// <summary>
        /// Steps the side selection in the order back, front, right, left, then back again.
        /// Example: right selected (index 2) becomes left (index 3). If only top or bottom is
        /// selected, the index stays -1 and the selection moves to back. The side polygons, the
        /// selection flag and the views are then refreshed.
        /// </summary>
        protected override void CycleSideSelection()
        {
            if (frontSideSelected || backSideSelected || leftSideSelected || rightSideSelected || topSideSelected || bottomSideSelected)
            {
                int currentIndex = -1;
                if (backSideSelected)
                {
                    currentIndex = 0;
                }
                else if (frontSideSelected)
                {
                    currentIndex = 1;
                }
                else if (rightSideSelected)
                {
                    currentIndex = 2;
                }
                else if (leftSideSelected)
                {
                    currentIndex = 3;
                }
                currentIndex = (currentIndex + 1) % 4;
                if (currentIndex == 0)
                {
                    frontSideSelected = false;
                    backSideSelected = true;
                    leftSideSelected = false;
                    rightSideSelected = false;
                }
                else if (currentIndex == 1)
                {
                    frontSideSelected = true;
                    backSideSelected = false;
                    leftSideSelected = false;
                    rightSideSelected = false;
                }
                else if (currentIndex == 2)
                {
                    frontSideSelected = false;
                    backSideSelected = false;
                    leftSideSelected = false;
                    rightSideSelected = true;
                }
                else if (currentIndex == 3)
                {
                    frontSideSelected = false;
                    backSideSelected = false;
                    leftSideSelected = true;
                    rightSideSelected = false;
                }
                UpdateSidePolySelection();
                modelDesigner.changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
            }
        }
        /// <summary>
        /// Two-stage hit test of a screen point against an outline edge. A quick box check, widened
        /// by the allowance plus 0.1 pixel and written for either endpoint order, rejects far
        /// points before the exact distance test. Example: an edge from (10,10) to (50,10) with
        /// allowance 3 passes the box test only for x in (6.9, 53.1) and y in (6.9, 13.1).
        /// </summary>
        bool IsLineUnderCursor(int x, int y, ReferencePointF startPtIn, ReferencePointF endPtIn)
        {
            PointF exactMouseDownPt = new PointF(x, y);
            PointF lineStartPt = new PointF(startPtIn.X, startPtIn.Y);
            PointF lineEndPt = new PointF(endPtIn.X, endPtIn.Y);
            float allowance = ModelDesigner.mouseSelectionAllowance;
            float allowanceExpand = allowance + 0.1f;
            if ((x > lineStartPt.X - allowanceExpand && x < lineEndPt.X + allowanceExpand) || (x > lineEndPt.X - allowanceExpand && x < lineStartPt.X + allowanceExpand))
            {
                if ((y > lineStartPt.Y - allowanceExpand && y < lineEndPt.Y + allowanceExpand) || (y > lineEndPt.Y - allowanceExpand && y < lineStartPt.Y + allowanceExpand))
                {
                    float unused = 0;
                    if (My3DUtil.FindMouseOverLinePosition(exactMouseDownPt, lineStartPt, lineEndPt,
                    allowance, false, out unused))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Only the first edge hit, checked in the order front, back, left, right, is highlighted,
        /// so overlapping edges never light up together. A side that is already selected is not
        /// highlighted. The flags are computed in locals and assigned at the end, so they change
        /// all at once.
        /// </summary>
        void UpdateLineHighlightState(int x, int y)
        {
            bool isFrontLineHighlighted = false;
            bool isBackLineHighlighted = false;
            bool isLeftLineHighlighted = false;
            bool isRightLineHighlighted = false;
            if (pt_frontA != null && pt_frontB != null && IsLineUnderCursor(x, y, pt_frontA, pt_frontB))
            {
                isFrontLineHighlighted = true;
            }
            else if (pt_backA != null && pt_backB != null && IsLineUnderCursor(x, y, pt_backA, pt_backB))
            {
                isBackLineHighlighted = true;
            }
            else if (pt_leftA != null && pt_leftB != null && IsLineUnderCursor(x, y, pt_leftA, pt_leftB))
            {
                isLeftLineHighlighted = true;
            }
            else if (pt_rightA != null && pt_rightB != null && IsLineUnderCursor(x, y, pt_rightA, pt_rightB))
            {
                isRightLineHighlighted = true;
            }
            if (frontSideSelected)
            {
                isFrontLineHighlighted = false;
            }
            if (backSideSelected)
            {
                isBackLineHighlighted = false;
            }
            if (leftSideSelected)
            {
                isLeftLineHighlighted = false;
            }
            if (rightSideSelected)
            {
                isRightLineHighlighted = false;
            }
            this.isFrontLineHighlighted = isFrontLineHighlighted;
            this.isBackLineHighlighted = isBackLineHighlighted;
            this.isLeftLineHighlighted = isLeftLineHighlighted;
            this.isRightLineHighlighted = isRightLineHighlighted;
        }
        /// <summary>
        /// Draws the creation overlays. While both drag points exist, it outlines the pending
        /// rectangle. After creation, it draws the four outline edges of the plane and records
        /// their screen positions for hover testing. The base overlay is drawn last.
        /// </summary>
        public override void RenderTwo()
        {
            if (dragStartPt != null && dragSecondPt != null)
            {
                // The Z buffer is cleared so the outline stays visible over existing geometry. The
                // rectangle is recomputed each frame from the current drag points, and its four
                // edges walk initial point, +Z, +X+Z, +X and back to the initial point in
                // dragMatrix space.
                modelDesigner.graphicWindow.ClearZBuffer();
                Line line = graphicWindow.line_WD1;
                Vector3 ptA = dragStartPt.v;
                Vector3 ptB = dragSecondPt.v;
                CreatePlaneDataFromDragPoints();
                for (int i = 0; i < 4; i++)
                {
                    switch (i)
                    {
                        case 0:
                            ptA = draggedPlaneInitialPoint;
                            ptB = draggedPlaneInitialPoint + new Vector3(0, 0, draggedPlaneLength);
                            break;
                        case 1:
                            ptA = draggedPlaneInitialPoint + new Vector3(0, 0, draggedPlaneLength);
                            ptB = draggedPlaneInitialPoint + new Vector3(draggedPlaneWidth, 0, draggedPlaneLength);
                            break;
                        case 2:
                            ptA = draggedPlaneInitialPoint + new Vector3(draggedPlaneWidth, 0, draggedPlaneLength);
                            ptB = draggedPlaneInitialPoint + new Vector3(draggedPlaneWidth, 0, 0);
                            break;
                        case 3:
                            ptA = draggedPlaneInitialPoint + new Vector3(draggedPlaneWidth, 0, 0);
                            ptB = draggedPlaneInitialPoint;
                            break;
                    }
                    Character.DrawLineFrom2PointsCliping(line, IndicationColor, graphicWindow,
                         ptA, ptB, dragMatrix);
                }
            }
            // Corners are built in component space around the plane's centre, with SizeW along X
            // and SizeL along Z. Example: SizeW 4 and SizeL 2 give A(-2,0,-1), B(-2,0,1),
            // C(2,0,1), D(2,0,-1). Front is D to A (minimum Z), back is C to B, left is B to A
            // (minimum X), and right is C to D.
            if (createdCharacter != null)
            {
                ReferencePointF pt_frontA = null;
                ReferencePointF pt_frontB = null;
                ReferencePointF pt_backA = null;
                ReferencePointF pt_backB = null;
                ReferencePointF pt_leftA = null;
                ReferencePointF pt_leftB = null;
                ReferencePointF pt_rightA = null;
                ReferencePointF pt_rightB = null;
                float lengthV = modelDesigner.mainForm.bodyModControl.planeParamControl.SizeW;
                float lengthH = modelDesigner.mainForm.bodyModControl.planeParamControl.SizeL;
                Vector3 ptA = new Vector3(-0.5f * lengthV, 0f, -0.5f * lengthH);
                Vector3 ptB = new Vector3(-0.5f * lengthV, 0f, 0.5f * lengthH);
                Vector3 ptC = new Vector3(0.5f * lengthV, 0f, 0.5f * lengthH);
                Vector3 ptD = new Vector3(0.5f * lengthV, 0f, -0.5f * lengthH);
                // Corners go through the component's combined frame matrix, the same transform
                // GetSideSettingMatrix and SetSizeCore use, so the outline, the gizmo and the
                // edits agree.
                Matrix SolidMatrix = ((Component)createdCharacter.components[0]).frame.CombinedTransformationMatrix;
                ptA = Vector3.TransformCoordinate(ptA, SolidMatrix);
                ptB = Vector3.TransformCoordinate(ptB, SolidMatrix);
                ptC = Vector3.TransformCoordinate(ptC, SolidMatrix);
                ptD = Vector3.TransformCoordinate(ptD, SolidMatrix);
                ptA = ModelDesigner.StreamLineEngine.AdvanceVertexRenderPositionInView_Static(this.modelDesigner, ptA);
                ptB = ModelDesigner.StreamLineEngine.AdvanceVertexRenderPositionInView_Static(this.modelDesigner, ptB);
                ptC = ModelDesigner.StreamLineEngine.AdvanceVertexRenderPositionInView_Static(this.modelDesigner, ptC);
                ptD = ModelDesigner.StreamLineEngine.AdvanceVertexRenderPositionInView_Static(this.modelDesigner, ptD);
                Line line = this.graphicWindow.line_WD1;
                Line lineHighlighted = this.graphicWindow.line_WD4;
                Line line_selected = graphicWindow.line_WD1;
                // The width of the selected-side line follows the larger of the selected and
                // unselected mesh edge widths: 2, 3 and 4 map to the matching line objects, and
                // any other value keeps the one-pixel line.
                int lineWidthInt = Math.Max(AnimationDesignGraphicWindow.edgeWidthSelectedMesh, AnimationDesignGraphicWindow.edgeWidthUnselectedMesh);
                switch (lineWidthInt)
                {
                    case 2:
                        line_selected = graphicWindow.line_WD2;
                        break;
                    case 3:
                        line_selected = graphicWindow.line_WD3;
                        break;
                    case 4:
                        line_selected = graphicWindow.line_WD4;
                        break;
                }

                int color = Color.Blue.ToArgb();
                int colorHighlighted = AbstractGraphicWindow.modelHighlightColor.ToArgb();
                int colorSelected = ModelDesigner.ModelSelectionColor.ToArgb();
                bool drawWireFrame = false;
                Vector2 pickedPtVector2A = new Vector2();
                Vector2 pickedPtVector2B = new Vector2();
                {
                    // front
                    {
                        Vector3 v1 = ptD;
                        Vector3 v2 = ptA;
                        drawWireFrame = true;
                        // A hovered side draws with the highlight colour on the wide line, and a
                        // selected side with the selection colour on the selection-width line;
                        // drawWireFrame is turned off for both.
                        if (isFrontLineHighlighted)
                        {
                            color = colorHighlighted;
                            drawWireFrame = false;
                            line = lineHighlighted;
                        }
                        else if (frontSideSelected)
                        {
                            color = colorSelected;
                            drawWireFrame = false;
                            line = line_selected;
                        }
                        line.Begin();
                        Vector3 A = Vector3.Zero;
                        Vector3 B = Vector3.Zero;
                        // When the edge survives clipping, the clipped world endpoints come back
                        // in A and B and are projected to screen points for
                        // UpdateLineHighlightState. If the edge is clipped away, that side's
                        // screen points stay null.
                        if (Character.DrawLineFrom2PointsCliping(line, color, graphicWindow,
                         v1, v2, Matrix.Identity, false, false, drawWireFrame, ref A, ref B))
                        {
                            pickedPtVector2A = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(A);
                            pickedPtVector2B = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(B);
                            pt_frontA = new ReferencePointF(pickedPtVector2A.X, pickedPtVector2A.Y);
                            pt_frontB = new ReferencePointF(pickedPtVector2B.X, pickedPtVector2B.Y);
                        }
                        line.End();
                    }
                    // back
                    {
                        Vector3 v1 = ptC;
                        Vector3 v2 = ptB;
                        drawWireFrame = true;
                        if (isBackLineHighlighted)
                        {
                            color = colorHighlighted;
                            drawWireFrame = false;
                            line = lineHighlighted;
                        }
                        else if (backSideSelected)
                        {
                            color = colorSelected;
                            drawWireFrame = false;
                            line = line_selected;
                        }
                        line.Begin();
                        Vector3 A = Vector3.Zero;
                        Vector3 B = Vector3.Zero;
                        if (Character.DrawLineFrom2PointsCliping(line, color, graphicWindow,
                         v1, v2, Matrix.Identity, false, false, drawWireFrame, ref A, ref B))
                        {
                            pickedPtVector2A = graphicWindow.selectedPresentTarget
                            .cursorClerk.GetScreenPtFromWorldSpacePt(A);
                            pickedPtVector2B = graphicWindow.selectedPresentTarget
                            .cursorClerk.GetScreenPtFromWorldSpacePt(B);
                            pt_backA = new ReferencePointF(pickedPtVector2A.X, pickedPtVector2A.Y);
                            pt_backB = new ReferencePointF(pickedPtVector2B.X, pickedPtVector2B.Y);
                        }
                        line.End();
                    }
                    // left
                    {
                        Vector3 v1 = ptB;
                        Vector3 v2 = ptA;
                        drawWireFrame = true;
                        if (isLeftLineHighlighted)
                        {
                            color = colorHighlighted;
                            drawWireFrame = false;
                            line = lineHighlighted;
                        }
                        else if (leftSideSelected)
                        {
                            color = colorSelected;
                            drawWireFrame = false;
                            line = line_selected;
                        }
                        line.Begin();
                        Vector3 A = Vector3.Zero;
                        Vector3 B = Vector3.Zero;
                        if (Character.DrawLineFrom2PointsCliping(line, color, graphicWindow,
                         v1, v2, Matrix.Identity, false, false, drawWireFrame, ref A, ref B))
                        {
                            pickedPtVector2A = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(A);
                            pickedPtVector2B = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(B);
                            pt_leftA = new ReferencePointF(pickedPtVector2A.X, pickedPtVector2A.Y);
                            pt_leftB = new ReferencePointF(pickedPtVector2B.X, pickedPtVector2B.Y);
                        }
                        line.End();
                    }
                    // right
                    {
                        Vector3 v1 = ptC;
                        Vector3 v2 = ptD;
                        drawWireFrame = true;
                        if (isRightLineHighlighted)
                        {
                            color = colorHighlighted;
                            drawWireFrame = false;
                            line = lineHighlighted;
                        }
                        else if (rightSideSelected)
                        {
                            color = colorSelected;
                            drawWireFrame = false;
                            line = line_selected;
                        }
                        line.Begin();
                        Vector3 A = Vector3.Zero;
                        Vector3 B = Vector3.Zero;
                        if (Character.DrawLineFrom2PointsCliping(line, color, graphicWindow,
                         v1, v2, Matrix.Identity, false, false, drawWireFrame, ref A, ref B))
                        {
                            pickedPtVector2A = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(A);
                            pickedPtVector2B = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(B);
                            pt_rightA = new ReferencePointF(pickedPtVector2A.X, pickedPtVector2A.Y);
                            pt_rightB = new ReferencePointF(pickedPtVector2B.X, pickedPtVector2B.Y);
                        }
                        line.End();
                    }
                }
                // The new screen points replace the previous frame's only after all four edges are
                // drawn; an edge that was not drawn this frame has its points cleared.
                this.pt_frontA = pt_frontA;
                this.pt_frontB = pt_frontB;
                this.pt_backA = pt_backA;
                this.pt_backB = pt_backB;
                this.pt_leftA = pt_leftA;
                this.pt_leftB = pt_leftB;
                this.pt_rightA = pt_rightA;
                this.pt_rightB = pt_rightB;
            }
            base.RenderTwo();
        }
        /// <summary>
        /// Setting this true also clears every hover flag, so the mouse-up that ends a segment or
        /// size drag does not turn a hovered edge into a side selection.
        /// </summary>
        bool segChangedInternal = false;
        bool segChanged
        {
            get
            {
                return segChangedInternal;
            }
            set
            {
                segChangedInternal = value;
                if (value)
                {
                    isFrontLineHighlighted = false;
                    isBackLineHighlighted = false;
                    isLeftLineHighlighted = false;
                    isRightLineHighlighted = false;
                }
            }
        }
        /// <summary>
        /// Applies at most one pending drag step per update: OnMouseMove stores it in
        /// segModeCueInfo, and it is cleared here whether or not it was used.
        /// </summary>
        public override void Update()
        {
            SegModeCueInfo cueInfo = segModeCueInfo;
            if (cueInfo != null)
            {
                float extrudeScrLength = cueInfo.extrudeScrLength;
                if (isInSizeMode)
                {
                    // Size mode turns the screen drag into a world distance, passes it through
                    // ComputeIncreaseValue, and adds it to the size of segAxis, clamped at zero.
                    // Example: size 3 with a step of -5 becomes 0, not -2.
                    float realMoveAmount = GetCursorWorldMoveAmount(extrudeScrLength, cueInfo.mouseDragX, cueInfo.mouseDragY);
                    realMoveAmount = ComputeIncreaseValue(realMoveAmount);
                    float oldSize = modelDesigner.mainForm.bodyModControl.planeParamControl.GetSize(segAxis);
                    float newSize = Math.Max(0f, oldSize + realMoveAmount);
                    modelDesigner.mainForm.bodyModControl.planeParamControl.SetSize(segAxis, newSize);
                    segChanged = true;
                }
                else
                {
                    // Segment mode adds or removes exactly one segment depending on the sign of
                    // the drag, and only when the axis currently has a positive count. Example: 5
                    // segments with an upward or rightward step becomes 6.
                    int segCount = modelDesigner.mainForm.bodyModControl.planeParamControl.GetSegments(segAxis);
                    if (segCount > 0)
                    {
                        if (extrudeScrLength > 0)
                        {
                            segCount++;
                        }
                        else
                        {
                            segCount--;
                        }
                        modelDesigner.mainForm.bodyModControl.planeParamControl.SetSegments(segCount, segAxis);
                        segChanged = true;
                    }
                }
            }
            segModeCueInfo = null;
            base.Update();
        }
        /// <summary>
        /// Once a plane exists and no creation drag is in progress, a left press starts a segment
        /// drag and resets the direction lock and all reference points to the press position.
        /// Before creation, a left press starts drag creation unless drop-to-create is on.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (createdCharacter != null && dragSecondPt == null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    isInSegMode = true;
                    segsBeforeChange = -1;
                    segChanged = false;
                    VHChangingDirSet = false;
                    mouseDownPtFixed = new Point(e.X, e.Y);
                    mouseDownPt = new Point(e.X, e.Y);
                    mouseDownPtPrev = new Point(e.X, e.Y);
                    cursorPrevPt = new Point(e.X, e.Y);
                    InitializeSteppingValues();
                }
            }
            else
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (createdCharacter == null && !DropToCreate)
                    {
                        DetectFirstDragePoint(e.X, e.Y);
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // Shift+RMB, without Ctrl and before a plane exists, toggles square mode. It
                    // then replays a left-button move at the same point so the pending rectangle
                    // is reshaped at once.
                    if (modelDesigner.mainForm.Key_Shift_Down && !modelDesigner.mainForm.Key_Ctrl_Down && createdCharacter == null)
                    {
                        IsSquareType = !IsSquareType;
                        OnMouseMove(sender, new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta));
                    }
                }
            }
            base.OnMouseDown(sender, e);
        }
        /// <summary>
        /// Handles hover, the segment/size drag, and the second point of drag creation; the base
        /// handler always runs afterwards.
        /// </summary>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None)
            {
                if (canSelectSidePolys)
                {
                    UpdateLineHighlightState(e.X, e.Y);
                }
            }
            if (createdCharacter != null && dragSecondPt == null)
            {
                if (isInSegMode && ((e.Button & MouseButtons.Left) == MouseButtons.Left))
                {
                    // Deltas are measured from mouseDownPtPrev. Because the cursor is warped back
                    // after each move and the reference is shifted by the same amount, these
                    // deltas add up the whole movement since the last step.
                    int diffXAllValue = e.X - mouseDownPtPrev.X;
                    int diffYAllValue = e.Y - mouseDownPtPrev.Y;
                    int diffXStepValue = diffXAllValue;
                    int diffYStepValue = diffYAllValue;
                    float screenVfloat = -diffYAllValue;
                    if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert)
                    {
                        screenVfloat = -screenVfloat;
                    }

                    if (AnimationDesignGraphicWindow.cursorLeftRightTransforming ||
                        AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                    {
                        screenVfloat = -diffXAllValue;

                        if (AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                        {
                            screenVfloat = -screenVfloat;
                        }
                    }
                    if (!VHChangingDirSet)
                    {
                        // The first movement beyond 16 pixels locks the drag. A mainly vertical
                        // movement sets isSizeDir, and the movement's direction in the object's
                        // local space picks segAxis by its largest component; for example, a drag
                        // that maps mostly onto local X gives axis 0.
                        if (Math.Max(Math.Abs(diffXAllValue), Math.Abs(diffYAllValue)) > 16)
                        {
                            VHChangingDirSet = true;
                            isSizeDir = (Math.Abs(diffYAllValue) > Math.Abs(diffXAllValue));
                            {
                                Vector2 offsetScreenVector = new Vector2(diffXAllValue, diffYAllValue);
                                Vector3 vOffset = graphicWindow.selectedPresentTarget.cursorClerk
                                    .TransformScreenNormalVectorIntoWoldSpaceNormalVector(offsetScreenVector);
                                // The world direction is brought into object space with the
                                // inverse base matrix, so the axis choice follows the plane's own
                                // orientation and not the view's.
                                vOffset = Vector3.TransformNormal(vOffset, Matrix.Invert(createdCharacter.character.baseMatrix));
                                float absOffsetX = Math.Abs(vOffset.X);
                                float absOffsetY = Math.Abs(vOffset.Y);
                                float absOffsetZ = Math.Abs(vOffset.Z);
                                if (absOffsetX >= absOffsetY && absOffsetX >= absOffsetZ)
                                {
                                    segAxis = 0;
                                }
                                else if (absOffsetY >= absOffsetZ && absOffsetY >= absOffsetX)
                                {
                                    segAxis = 1;
                                }
                                else
                                {
                                    segAxis = 2;
                                }
                                // Size mode requires exactly Ctrl as the modifier at lock time;
                                // Ctrl+Shift does not qualify. The starting size and segment count
                                // are recorded, and an undo key is opened here, which the mouse-up
                                // confirms.
                                isInSizeMode = (Control.ModifierKeys == Keys.Control) ? true : false;
                                sizeBeforeChange = modelDesigner.mainForm.bodyModControl.planeParamControl.GetSize(segAxis);
                                segsBeforeChange = modelDesigner.mainForm.bodyModControl.planeParamControl.GetSegments(segAxis);
                                CreateUndoRedoKey(true);
                            }
                        }
                    }
                    else
                    {
                        // After the lock, only the chosen screen component counts: vertical
                        // movement (up is positive) in size direction, horizontal movement
                        // otherwise.
                        if (isSizeDir)
                        {
                            screenVfloat = -diffYAllValue;
                        }
                        else
                        {
                            screenVfloat = diffXAllValue;
                        }
                        // The step threshold is 1 pixel in size mode and 16 pixels in segment
                        // mode. Example: in segment mode a 20-pixel horizontal drag posts one
                        // step, and the reference resets to the current point.
                        int steps = isInSizeMode ? 1 : 16;
                        if (Math.Abs(screenVfloat) > steps)
                        {
                            segModeCueInfo = new SegModeCueInfo(screenVfloat, diffXStepValue, diffYStepValue);
                            mouseDownPtPrev = new Point(e.X, e.Y);
                        }
                    }
                    // The cursor is warped back to the press point, and the reference moves by the
                    // same displacement, so the next delta still counts from the last step.
                    // Example: press at (100,100), move to (105,100), giving delta 5 and no step;
                    // the cursor returns to (100,100) and the reference becomes (95,100); the next
                    // move to (108,100) gives delta 13.
                    Point displacement = new Point(cursorPrevPt.X - e.X, cursorPrevPt.Y - e.Y);
                    Cursor.Position = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.PointToScreen(cursorPrevPt);
                    mouseDownPtPrev.X = mouseDownPtPrev.X + displacement.X;
                    mouseDownPtPrev.Y = mouseDownPtPrev.Y + displacement.Y;
                }
            }
            else
            {
                // During drag creation, each left-button move tries to fix the second point. Once
                // it exists, the facing is reset and the rectangle's width and length are pushed
                // into the panel live.
                if (e.Button == MouseButtons.Left)
                {
                    if (dragStartPt != null)
                    {
                        DetectSecondDragePoint();
                        if (dragSecondPt != null)
                        {
                            ResetFacingAxis();
                            CreatePlaneDataFromDragPoints();
                            modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairWidth.Value = draggedPlaneWidth;
                            modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairLength.Value = draggedPlaneLength;
                        }
                    }
                }
                // The views are redrawn during a creation drag only when the transform manager
                // requests updates while transforming.
                if (dragStartPt != null && modelDesigner.transformManager.updateAllViewsOnTransforming)
                {
                    graphicWindow.UpdateAllViews();
                }
            }
            base.OnMouseMove(sender, e);
        }
        /// <summary>
        /// A left release finishes the current gesture. A segment drag that changed nothing counts
        /// as a click: all sides are deselected, and then the hovered edge, if any, becomes the
        /// single selected side. Hover and segment mode are then cleared, and the pending undo key
        /// is confirmed.
        /// </summary>
        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                segModeCueInfo = null;
                if (isInSegMode)
                {

                    if (!segChanged)
                    {
                        leftSideSelected = false;
                        rightSideSelected = false;
                        frontSideSelected = false;
                        backSideSelected = false;
                        if (isFrontLineHighlighted)
                        {
                            frontSideSelected = true;
                        }
                        else if (isBackLineHighlighted)
                        {
                            backSideSelected = true;
                        }
                        else if (isLeftLineHighlighted)
                        {
                            leftSideSelected = true;
                        }
                        else if (isRightLineHighlighted)
                        {
                            rightSideSelected = true;
                        }
                    }
                }
                isFrontLineHighlighted = false;
                isBackLineHighlighted = false;
                isLeftLineHighlighted = false;
                isRightLineHighlighted = false;
                isInSegMode = false;
                ConfirmTemporaryUndoRedoKey();
            }
            // Completing a creation drag builds the object and centres it on the dragged
            // rectangle. The drag points are cleared on every left release, so a drag that never
            // got its second point is abandoned.
            if (e.Button == MouseButtons.Left)
            {
                if (dragStartPt != null && dragSecondPt != null)
                {
                    if (createdCharacter == null && !DropToCreate)
                    {
                        CreateObject2();
                        if (createdCharacter != null)
                        {
                            // Translation to the rectangle centre, then the drag matrix. Example:
                            // initial point (-4,0,-2), width 4, length 2 gives a centre of
                            // (-2,0,-1) in drag space.
                            Matrix baseMatrix = Matrix.Translation(draggedPlaneInitialPoint +
                                new Vector3(draggedPlaneWidth / 2, 0, draggedPlaneLength / 2)) * dragMatrix;
                            createdCharacter.CharacterObject.BaseMatrix = baseMatrix;
                            dragStartPt = null;
                            dragSecondPt = null;
                            TidyUpObjectMatrix(createdCharacter);
                            objectOriginalCreationMatrix = createdCharacter.character.baseMatrix;
                        }
                    }
                }
                dragStartPt = null;
                dragSecondPt = null;
            }
            base.OnMouseUp(sender, e);
        }
        /// <summary>
        /// Ctrl+wheel on an existing plane sets the segments from the smaller of the two counts,
        /// plus or minus one, clamped to 1..100. Example: counts 5 and 8 with the wheel turned up
        /// gives 6.
        /// </summary>
        public override void OnMouseWheel(object sender, MouseEventArgs e)
        {
            if (modelDesigner.mainForm.Key_Ctrl_Down && createdCharacter != null)
            {
                int wSegsCount = My3DUtil.GetIntegerValueFromNudControl(modelDesigner.mainForm.bodyModControl.planeParamControl.nudWSegs);
                int lSegsCount = My3DUtil.GetIntegerValueFromNudControl(modelDesigner.mainForm.bodyModControl.planeParamControl.nudLSegs);
                int segCount = Math.Min(wSegsCount, lSegsCount);
                if (e.Delta > 0)
                {
                    segCount = Math.Min(100, segCount + 1);
                }
                else if (e.Delta < 0)
                {
                    segCount = Math.Max(1, segCount - 1);
                }
                modelDesigner.mainForm.bodyModControl.planeParamControl.SetSegments(segCount);
            }
            base.OnMouseWheel(sender, e);
        }
        #region SetSize

        /// <summary>
        /// The plane is in side-setting mode whenever one of its four sides is selected; top and
        /// bottom are not checked here.
        /// </summary>
        public override bool IsInSizeSettingMode
        {
            get
            {
                return leftSideSelected || rightSideSelected || frontSideSelected || backSideSelected;
            }

        }
        /// <summary>
        /// Builds the gizmo frame for the selected side. The origin is the midpoint of that side in
        /// world space, and the orientation is the base matrix turned so local X points outward
        /// through the side. SetSizeCore relies on this frame, since its X component means push or
        /// pull.
        /// </summary>
        public override Matrix GetSideSettingMatrix()
        {

            float lengthV = modelDesigner.mainForm.bodyModControl.planeParamControl.SizeL;
            float lengthH = modelDesigner.mainForm.bodyModControl.planeParamControl.SizeW;
            Matrix refMatrix = createdCharacter.character.baseMatrix;
            Vector3 baseLocation = Vector3.Zero;
            // Midpoints in component space, with X half-extent SizeW/2 and Z half-extent SizeL/2.
            // Example: SizeW 4 and SizeL 2 put the left midpoint at (-2,0,0) and the front
            // midpoint at (0,0,-1).
            if (leftSideSelected)
            {
                baseLocation = new Vector3(-0.5f * lengthH, 0f, 0f);
            }
            else if (rightSideSelected)
            {
                baseLocation = new Vector3(0.5f * lengthH, 0f, 0f);
            }
            else if (frontSideSelected)
            {
                baseLocation = new Vector3(0f, 0f, -0.5f * lengthV);
            }
            else if (backSideSelected)
            {
                baseLocation = new Vector3(0f, 0f, 0.5f * lengthV);
            }
            // The position comes from the component's combined frame, while the rotation part
            // still comes from the character's base matrix.
            baseLocation = Vector3.TransformCoordinate(baseLocation, ((Component)createdCharacter.components[0]).frame.CombinedTransformationMatrix);

            refMatrix.M41 = baseLocation.X;
            refMatrix.M42 = baseLocation.Y;
            refMatrix.M43 = baseLocation.Z;
            // In Direct3D's row-vector convention, a 180-degree Z turn sends X to -X (left), +90
            // degrees about Y sends X to -Z (front), and -90 degrees sends X to +Z (back).
            // Pre-multiplying leaves the translation row just set unchanged.
            if (leftSideSelected)
            {
                refMatrix = Matrix.RotationZ(Geometry.DegreeToRadian(180)) * refMatrix;
            }
            else if (rightSideSelected)
            {
                refMatrix = refMatrix;
            }
            else if (frontSideSelected)
            {
                refMatrix = Matrix.RotationY(Geometry.DegreeToRadian(90)) * refMatrix;
            }
            else if (backSideSelected)
            {
                refMatrix = Matrix.RotationY(-Geometry.DegreeToRadian(90)) * refMatrix;
            }
            return refMatrix;
        }
        /// <summary>
        /// called when puch pulling a model from source, such as cube, sphere, pineapple and etc
        /// </summary>
        /// <param name="vMoveIn">in the currect view</param>
        /// <param name="snapPt"></param>
        /// <param name="refVMove">vector in the plane refrence matrix</param>
        public override void SetSizeCore(Vector3 vMoveIn, ReferenceVector3 snapPt, ReferenceVector3 refVMove)
        {
            // The whole-object handler gets the first chance; when it reports that it handled the
            // move, side editing is skipped.
            if (SetSizeCore_WholeObject(ref vMoveIn, snapPt, refVMove))
            {
                return;
            }
            if (snapPt != null)
            {
                this.refSnapPt = new ReferenceVector3(snapPt.v);
            }
            else
            {
                this.refSnapPt = null;
            }
            // Fixed value used only by the Y-axis snap branch below, which subtracts half of it
            // from the snap point's Y magnitude.
            float height = 300;
            float lengthV = modelDesigner.mainForm.bodyModControl.planeParamControl.SizeL;
            float lengthH = modelDesigner.mainForm.bodyModControl.planeParamControl.SizeW;
            // The component frame captured here, before the rebuild, is also used at the end to
            // place the new centre.
            Matrix characterMatrix = ((Component)createdCharacter.components[0]).frame.CombinedTransformationMatrix;
            Vector3 vEdit = Vector3.TransformNormal(vMoveIn, Matrix.Invert(characterMatrix));
            if (snapPt != null)
            {
                snapPt.v = Vector3.TransformCoordinate(snapPt.v, Matrix.Invert(characterMatrix));
            }

            // Side frame relative to the component, normalised. The view move is expressed in it
            // unless refVMove supplies a vector already in side-frame terms, as OnValueChanged
            // does.
            Matrix refMatrix = My3DUtil.NormalizeMatrix(GetSideSettingMatrix() * Matrix.Invert(characterMatrix));
            Vector3 vEditAdjusted = Vector3.TransformNormal(vEdit, Matrix.Invert(refMatrix));
            if (refVMove != null)
            {
                vEditAdjusted = refVMove.v;
            }
            ReferenceVector3 refSnapPt = null;
            if (snapPt != null)
            {
                refSnapPt = new ReferenceVector3(Vector3.TransformCoordinate(snapPt.v, Matrix.Invert(refMatrix)));
            }
            // With a snap point, and when the gizmo's third axis index is negative, each axis
            // named by the first two indices takes its value from the snap point: X directly, Y
            // and Z as distances beyond the plane's half extents.
            if (refSnapPt != null && modelDesigner.transformManager.motionGismo.selectedAxisIndex3 < 0)
            {
                if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 ||
                modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
                {
                    vEditAdjusted.X = refSnapPt.v.X;
                }
                if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 ||
                modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
                {
                    if (leftSideSelected)
                    {
                        vEditAdjusted.Y = Math.Abs(refSnapPt.v.Y) - 0.5f * height;
                    }
                    else if (rightSideSelected)
                    {
                        vEditAdjusted.Y = Math.Abs(refSnapPt.v.Y) - 0.5f * height;
                    }
                    else if (frontSideSelected)
                    {
                        vEditAdjusted.Y = Math.Abs(refSnapPt.v.Y) - 0.5f * height;
                    }
                    else if (backSideSelected)
                    {
                        vEditAdjusted.Y = Math.Abs(refSnapPt.v.Y) - 0.5f * height;
                    }
                }
                if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 ||
                modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)
                {
                    if (leftSideSelected)
                    {
                        vEditAdjusted.Z = -(Math.Abs(refSnapPt.v.Z) - 0.5f * lengthV);
                    }
                    else if (rightSideSelected)
                    {
                        vEditAdjusted.Z = -(Math.Abs(refSnapPt.v.Z) - 0.5f * lengthV);
                    }
                    else if (frontSideSelected)
                    {
                        vEditAdjusted.Z = -(Math.Abs(refSnapPt.v.Z) - 0.5f * lengthH);
                    }
                    else if (backSideSelected)
                    {
                        vEditAdjusted.Z = -(Math.Abs(refSnapPt.v.Z) - 0.5f * lengthH);
                    }
                }
            }
            // Stays zero when no X change applies, which makes the code after the rebuild restore
            // the previous base matrix instead of moving the plane.
            Vector3 vDeltaTranslation = Vector3.Zero;
            if (leftSideSelected)
            {
                // The along-side component resizes the perpendicular dimension about the centre:
                // new = max(0, 2 * (half - z)). Example: length 2 and z = 0.5 gives 2 * (1 - 0.5)
                // = 1.
                if (Math.Abs(vEditAdjusted.Z) > 0.0001f * Math.Abs(vEditAdjusted.X))
                {
                    float newWidth = Math.Max(0, 2 * (0.5f * lengthV - vEditAdjusted.Z));
                    this.modelDesigner.mainForm.bodyModControl.planeParamControl.SizeL = newWidth;
                }
                // The outward component is applied only when it is not negligible next to the
                // other two components.
                if (Math.Abs(vEditAdjusted.X) > 0.0001f * Math.Abs(vEditAdjusted.Y) &&
                    Math.Abs(vEditAdjusted.X) > 0.0001f * Math.Abs(vEditAdjusted.Z))
                {
                    // The left edge moves outward while the right edge stays put. Example: width 4
                    // and outward move 1 give bbox_min_X = min(-1,4) - 2 = -3, width = 3 + 2 = 5,
                    // and a centre shift of 0.5 * (-3 + 2) = -0.5. An inward move of 1 gives width
                    // 3 and shift +0.5.
                    float bbox_length = lengthH;
                    float bbox_min_X = Math.Min(-vEditAdjusted.X, bbox_length) - 0.5f * bbox_length;
                    float translate_x = -bbox_min_X + 0.5f * bbox_length;
                    float lengthValue = 0.5f * (bbox_min_X + 0.5f * bbox_length);
                    if (translate_x < 0)
                    {
                        translate_x = 0;
                        lengthValue = bbox_min_X;
                    }
                    // Pushing past the opposite edge (outward below -width) is treated as a flip:
                    // the size drops to zero, and HandleSideToggle is told about it only for
                    // interactive moves, not for numeric entry.
                    bool isFlipMode = -vEditAdjusted.X > bbox_length;
                    HandleSideToggle(isFlipMode && (refVMove == null));
                    if (isFlipMode)
                    {
                        translate_x = 0;
                    }
                    vDeltaTranslation = new Vector3(lengthValue, 0f, 0f);
                    this.modelDesigner.mainForm.bodyModControl.planeParamControl.SizeW = translate_x;
                }
            }
            else if (rightSideSelected)
            {
                // Mirror of the left case on +X. Example: width 4 and outward move 1 give
                // bbox_max_x = 1 + 2 = 3, width = 5, and a centre shift of 0.5 * (3 - 2) = +0.5.
                if (Math.Abs(vEditAdjusted.Z) > 0.0001f * Math.Abs(vEditAdjusted.X))
                {
                    float newWidth = Math.Max(0, 2 * (0.5f * lengthV - vEditAdjusted.Z));
                    this.modelDesigner.mainForm.bodyModControl.planeParamControl.SizeL = newWidth;
                }
                if (Math.Abs(vEditAdjusted.X) > 0.0001f * Math.Abs(vEditAdjusted.Y) &&
                    Math.Abs(vEditAdjusted.X) > 0.0001f * Math.Abs(vEditAdjusted.Z))
                {
                    float bbox_length = lengthH;
                    float bbox_max_x = Math.Max(vEditAdjusted.X, -bbox_length) + 0.5f * bbox_length; // 可能是负数
                    float translate_x = bbox_max_x + 0.5f * bbox_length;
                    float lengthValue = 0.5f * (bbox_max_x - 0.5f * bbox_length); // 可能是负数
                    if (translate_x < 0)
                    {
                        translate_x = 0;
                        lengthValue = bbox_max_x;
                    }
                    bool isFlipMode = vEditAdjusted.X < -bbox_length;
                    HandleSideToggle(isFlipMode && (refVMove == null));
                    if (isFlipMode)
                    {
                        translate_x = 0;
                    }
                    vDeltaTranslation = new Vector3(lengthValue, 0f, 0f);
                    this.modelDesigner.mainForm.bodyModControl.planeParamControl.SizeW = translate_x;
                }
            }
            else if (frontSideSelected)
            {
                // The front side sits at minimum Z, so it uses the left-side formulas with the
                // length as the outward extent, shifts the centre along Z, and resizes width from
                // the along-side component.
                if (Math.Abs(vEditAdjusted.Z) > 0.0001f * Math.Abs(vEditAdjusted.X))
                {
                    float newWidth = Math.Max(0, 2 * (0.5f * lengthH - vEditAdjusted.Z));
                    this.modelDesigner.mainForm.bodyModControl.planeParamControl.SizeW = newWidth;
                }
                if (Math.Abs(vEditAdjusted.X) > 0.0001f * Math.Abs(vEditAdjusted.Y) &&
                    Math.Abs(vEditAdjusted.X) > 0.0001f * Math.Abs(vEditAdjusted.Z))
                {
                    float bbox_length = lengthV;
                    float bbox_min_X = Math.Min(-vEditAdjusted.X, bbox_length) - 0.5f * bbox_length;
                    float translate_x = -bbox_min_X + 0.5f * bbox_length;
                    float lengthValue = 0.5f * (bbox_min_X + 0.5f * bbox_length);
                    if (translate_x < 0)
                    {
                        translate_x = 0;
                        lengthValue = bbox_min_X;
                    }
                    bool isFlipMode = -vEditAdjusted.X > bbox_length;
                    HandleSideToggle(isFlipMode && (refVMove == null));
                    if (isFlipMode)
                    {
                        translate_x = 0;
                    }
                    vDeltaTranslation = new Vector3(0f, 0f, lengthValue);
                    this.modelDesigner.mainForm.bodyModControl.planeParamControl.SizeL = translate_x;
                }
            }
            else if (backSideSelected)
            {
                // The back side sits at maximum Z and mirrors the right-side formulas along Z.
                if (Math.Abs(vEditAdjusted.Z) > 0.0001f * Math.Abs(vEditAdjusted.X))
                {
                    float newWidth = Math.Max(0, 2 * (0.5f * lengthH - vEditAdjusted.Z));
                    this.modelDesigner.mainForm.bodyModControl.planeParamControl.SizeW = newWidth;
                }
                if (Math.Abs(vEditAdjusted.X) > 0.0001f * Math.Abs(vEditAdjusted.Y) &&
                    Math.Abs(vEditAdjusted.X) > 0.0001f * Math.Abs(vEditAdjusted.Z))
                {
                    float bbox_length = lengthV;
                    float bbox_max_x = Math.Max(vEditAdjusted.X, -bbox_length) + 0.5f * bbox_length; // 可能是负数
                    float translate_x = bbox_max_x + 0.5f * bbox_length;
                    float lengthValue = 0.5f * (bbox_max_x - 0.5f * bbox_length); // 可能是负数
                    if (translate_x < 0)
                    {
                        translate_x = 0;
                        lengthValue = bbox_max_x;
                    }
                    bool isFlipMode = vEditAdjusted.X < -bbox_length;
                    HandleSideToggle(isFlipMode && (refVMove == null));
                    if (isFlipMode)
                    {
                        translate_x = 0;
                    }
                    vDeltaTranslation = new Vector3(0f, 0f, lengthValue);
                    this.modelDesigner.mainForm.bodyModControl.planeParamControl.SizeL = translate_x;
                }
            }
            // The rebuild can change the base matrix, so the value from before is kept to restore
            // when there is no translation to apply. OnObjectParamValueChanged may also return
            // early if the user declines the large-mesh prompt.
            Matrix matrixBeforeChange = createdCharacter.character.baseMatrix;
            OnObjectParamValueChanged();
            {
                if (vDeltaTranslation == Vector3.Zero)
                {
                    createdCharacter.character.baseMatrix = matrixBeforeChange;
                    return;
                }
                // The local delta is a point relative to the plane's centre, so transforming it by
                // the frame captured before the rebuild gives the new centre in world space, which
                // becomes the translation. Example: centre at world (10,0,0), identity rotation,
                // and delta -0.5 along X give (9.5,0,0).
                vDeltaTranslation = Vector3.TransformCoordinate(vDeltaTranslation, characterMatrix);
                Matrix deltaMatrix = createdCharacter.character.baseMatrix;
                deltaMatrix.M41 = vDeltaTranslation.X;
                deltaMatrix.M42 = vDeltaTranslation.Y;
                deltaMatrix.M43 = vDeltaTranslation.Z;
                createdCharacter.character.baseMatrix = deltaMatrix;
                createdCharacter.character.UpdateFrameMatrices();
            }
        }
        /// <summary>
        /// called when a parameter in line control changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="valOld"></param>
        /// <param name="valNew"></param>
        public override void OnValueChanged(object sender, float valOld, float valNew)
        {
            bool alreadyProcessed = false;
            if (IsInSizeSettingMode)
            {
                if (sender == modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairWidth)
                {
                    if ((leftSideSelected || rightSideSelected))
                    {
                        alreadyProcessed = true;
                        // The field is set back to the old value first because SetSizeCore reads
                        // the current size from the panel and applies the difference itself.
                        modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairWidth.Value = valOld;
                        Vector3 dragVector = new Vector3(valNew - valOld, 0, 0);
                        SetSizeCore(Vector3.Zero, null, new ReferenceVector3(dragVector));
                    }
                }
                else if (sender == modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairLength)
                {
                    if ((frontSideSelected || backSideSelected))
                    {
                        alreadyProcessed = true;
                        modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairLength.Value = valOld;
                        Vector3 dragVector = new Vector3(valNew - valOld, 0, 0);
                        SetSizeCore(Vector3.Zero, null, new ReferenceVector3(dragVector));
                    }
                }
            }
            // Any other edit is written straight to the control and rebuilds the plane
            // symmetrically about its centre.
            if (!alreadyProcessed)
            {
                ((NTxtUnitPair)sender).Value = valNew;
                OnObjectParamValueChanged();
            }
            // The selection-changed flag and the transform manager update are both needed after an
            // edit so the gizmo follows the new geometry.
            modelDesigner.changeFlags.selectionChanged = true;
            modelDesigner.transformManager.Update();
            base.OnValueChanged(sender, valOld, valNew);
        }
        #endregion

        /// <summary>
        /// Converts the second drag point into dragMatrix space and derives a rectangle from the
        /// origin to it. Example: v = (-3, _, 1) gives width 3, length 1 and initial point
        /// (-3,0,0); in square mode both extents become 3, with the signs kept, and the initial
        /// point stays (-3,0,0).
        /// </summary>
        void CreatePlaneDataFromDragPoints()
        {
            if (dragStartPt != null && dragSecondPt != null)
            {
                Vector3 v = Vector3.TransformCoordinate(dragSecondPt.v, Matrix.Invert(dragMatrix));
                if (IsSquareType)
                {
                    float nv = Math.Max(Math.Abs(v.X), Math.Abs(v.Z));
                    v.X = Math.Sign(v.X) * nv;
                    v.Z = Math.Sign(v.Z) * nv;
                }
                draggedPlaneWidth = Math.Abs(v.X);
                draggedPlaneLength = Math.Abs(v.Z);
                float x = Math.Min(0, v.X);
                float z = Math.Min(0, v.Z);
                draggedPlaneInitialPoint = new Vector3(x, 0, z);
            }
        }
        /// <summary>
        /// called internally
        /// </summary>
        /// <param name="component"></param>
        /// <param name="materials"></param>
        /// <param name="final">if the component has to be final for display</param>
        protected override void CreateComponent(Component component, ArrayList materials, bool final)
        {
            float width = 0;
            try
            {
                width = modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairWidth.Value;
            }
            catch
            {
            }
            float length = 0;
            try
            {
                length = modelDesigner.mainForm.bodyModControl.planeParamControl.nTxtPairLength.Value;
            }
            catch
            {
            }
            // With an image material the aspect ratio is locked to the image. Example: ratio 1.5
            // and length 2 with height fixed gives width 3; without it, width 3 gives length 2.
            if (mtrlImage != null)
            {
                if (heightFixed)
                {
                    width = sourceImagHeightWidthRatio * length;
                }
                else
                {
                    length = width / sourceImagHeightWidthRatio;
                }
            }
            int columns = My3DUtil.GetIntegerValueFromNudControl(modelDesigner.mainForm.bodyModControl.planeParamControl.nudWSegs);
            int rows = My3DUtil.GetIntegerValueFromNudControl(modelDesigner.mainForm.bodyModControl.planeParamControl.nudLSegs);
            // A final build asks for confirmation above 6553500 triangles, and declining throws to
            // abort creation. A preview build instead collapses grids of more than 10000 cells to
            // a single cell and marks the component as simplified.
            if (final)
            {
                componentSimplified = false;
                System.Globalization.NumberFormatInfo myNumFormatInf = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
                int triangleCount = columns * rows * 2;
                if (triangleCount > 6553500)
                {
                    if (modelDesigner.graphicWindow.myMessageBox.Show("The plane object will have " + triangleCount.ToString("N0", myNumFormatInf) +
                        " triangle faces. Do you realy want to creat it?", "Create Plane Object", MessageBoxButtons.YesNo, MessageBoxIcon.Question) !=
                        DialogResult.Yes)
                    {
                        throw new System.Exception();
                    }
                }
            }
            else if ((columns * rows) > 10000)
            {
                componentSimplified = true;
                columns = 1;
                rows = 1;
            }

            // Vertices are stored row by row, index = y * (columns + 1) + x, starting at the
            // (-width/2, -length/2) corner. Example: 2 columns, 1 row, width 4 and length 2 give 6
            // vertices at x = -2, 0, 2 on z = -1 and z = 1.
            int vCount = (rows + 1) * (columns + 1);
            component.ExpandVertexArray(vCount);
            for (int i = 0; i < vCount; i++)
            {
                Vertex v = new Vertex(component);
                component.AddVertexIntoArray(v);
            }
            ArrayList[] ar_vertexLists = new ArrayList[rows + 1];
            Vector3 bottomLeftCornerPosition = new Vector3(-width / 2, 0, -length / 2);
            float xStep = width / (float)columns;
            float zStep = length / (float)rows;
            int ve_index = 0;
            for (int y = 0; y < rows + 1; y++)
            {
                ar_vertexLists[y] = new ArrayList();
                for (int x = 0; x < columns + 1; x++)
                {
                    Vertex v = (Vertex)component.ar_Vertexs[ve_index];
                    ve_index++;
                    ar_vertexLists[y].Add(v);
                    {
                        float pos_x = bottomLeftCornerPosition.X + x * xStep;
                        float pos_z = bottomLeftCornerPosition.Z + y * zStep;
                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = new Vector3(pos_x, 0, pos_z);
                    }
                }
            }
            // Edge slots are allocated up front, and the two loops below use exactly (rows + 1) *
            // columns X-direction edges followed by rows * (columns + 1) Z-direction edges.
            // Example: 2 columns and 1 row give 4 + 3 = 7.
            int edgeCount = (rows * (columns + 1)) + (columns * (rows + 1));
            component.ExpandEdgeArray(edgeCount);
            for (int e_i = 0; e_i < edgeCount; e_i++)
            {
                Edge e = new Edge(component);
                component.AddEdgeIntoArray(e);
            }
            int edgeIndex = 0;
            ArrayList[] X_edges = new ArrayList[rows + 1];
            for (int j = 0; j < rows + 1; j++)
            {
                X_edges[j] = new ArrayList();
                ArrayList l = ar_vertexLists[j];
                for (int k = 0; k < l.Count - 1; k++)
                {
                    Edge e = (Edge)component.ar_Edges[edgeIndex];
                    edgeIndex++;
                    X_edges[j].Add(e);
                    Vertex ptA = (Vertex)l[k];
                    Vertex ptB = (Vertex)l[k + 1];
                    component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertA = ptA.vertexIndexInArray;
                    component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertB = ptB.vertexIndexInArray;
                    // Each edge is registered on both of its vertices; the smoothing and attaching
                    // groups built later gather polygons through these vertex-edge links.
                    BaseVertex.AddEdge(BaseEdge.GetVertA(e), e);
                    BaseVertex.AddEdge(BaseEdge.GetVertB(e), e);
                }
            }
            ArrayList[] Z_edges = new ArrayList[rows];
            for (int j = 0; j < rows; j++)
            {
                Z_edges[j] = new ArrayList();
                ArrayList l = ar_vertexLists[j];
                ArrayList L = ar_vertexLists[j + 1];
                for (int k = 0; k < columns + 1; k++)
                {
                    Edge e = (Edge)component.ar_Edges[edgeIndex];
                    edgeIndex++;
                    Z_edges[j].Add(e);
                    Vertex ptA = (Vertex)l[k];
                    Vertex ptB = (Vertex)L[k];
                    component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertA = ptA.vertexIndexInArray;
                    component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertB = ptB.vertexIndexInArray;
                    BaseVertex.AddEdge(BaseEdge.GetVertA(e), e);
                    BaseVertex.AddEdge(BaseEdge.GetVertB(e), e);
                }
            }
            // One polygon per cell. Edges are given in the order left, top, right, bottom, and
            // vertices in the order bottom-left, top-left, top-right, bottom-right; the loops that
            // link edges to polygons depend on ar_polys[row][column] matching this layout.
            int polyCount = columns * rows;
            component.ExpandPolyArray(polyCount);
            for (int i = 0; i < polyCount; i++)
            {
                Polygon p = new Polygon(component);
                component.AddPolyIntoArray(p);
            }
            int polyIndex = 0;
            ArrayList[] ar_polys = new ArrayList[rows];
            for (int j = 0; j < rows; j++)
            {
                ar_polys[j] = new ArrayList();
                ArrayList Z_edges_this = Z_edges[j];
                ArrayList X_edges_bottom = X_edges[j];
                ArrayList X_edges_top = X_edges[j + 1];
                ArrayList bottom_left_vertex_list = ar_vertexLists[j];
                ArrayList top_left_vertex_list = ar_vertexLists[j + 1];
                for (int k = 0; k < columns; k++)
                {
                    Polygon p = (Polygon)component.ar_Polys[polyIndex];
                    polyIndex++;
                    ar_polys[j].Add(p);
                    Edge left_vertical_line = (Edge)Z_edges_this[k];
                    Edge top_line = (Edge)X_edges_top[k];
                    Edge right_vertical_line = (Edge)Z_edges_this[k + 1];
                    Edge bottom_line = (Edge)X_edges_bottom[k];
                    BasePolygon.AssignEdges(p, new BaseEdge[] { left_vertical_line, top_line,
                       right_vertical_line, bottom_line });
                    Vertex p_bottom_left = (Vertex)bottom_left_vertex_list[k];
                    Vertex p_top_left = (Vertex)top_left_vertex_list[k];
                    Vertex p_top_right = (Vertex)top_left_vertex_list[k + 1];
                    Vertex p_bottom_right = (Vertex)bottom_left_vertex_list[k + 1];
                    Polygon.SetPolygonVertices(p, new BaseVertex[] { p_bottom_left, p_top_left, p_top_right, p_bottom_right });
                }
            }
            // An X-direction edge on grid line i has the cell below it (row i-1) as poly A and the
            // cell above it (row i) as poly B. The first and last lines are border edges and get
            // only one of the two.
            for (int i = 0; i < X_edges.Length; i++)
            {
                ArrayList X_edges_this = X_edges[i];
                ArrayList ar_polys_below = null;
                if (i > 0)
                {
                    ar_polys_below = ar_polys[i - 1];
                }
                ArrayList ar_polys_this = null;
                if (i < X_edges.Length - 1)
                {
                    ar_polys_this = ar_polys[i];
                }
                for (int j = 0; j < columns; j++)
                {
                    Edge e = (Edge)X_edges_this[j];
                    if (ar_polys_below != null)
                    {
                        BaseEdge.SetPolyA(e, (BasePolygon)ar_polys_below[j]);
                    }
                    if (ar_polys_this != null)
                    {
                        BaseEdge.SetPolyB(e, (BasePolygon)ar_polys_this[j]);
                    }
                }
            }
            // A Z-direction edge at column j has the cell to its left as poly A and the cell to
            // its right as poly B; the outer columns get only one.
            for (int i = 0; i < Z_edges.Length; i++)
            {
                ArrayList Z_edges_this = Z_edges[i];
                for (int j = 0; j < columns + 1; j++)
                {
                    Edge e = (Edge)Z_edges_this[j];
                    if (j > 0)
                    {
                        BaseEdge.SetPolyA(e, (BasePolygon)ar_polys[i][j - 1]);
                    }
                    if (j < columns)
                    {
                        BaseEdge.SetPolyB(e, (BasePolygon)ar_polys[i][j]);
                    }
                }
            }
            // Each vertex gets one smoothing group and one attaching group containing every
            // polygon around it, so shading stays continuous across the grid.
            foreach (BaseVertex v in component.ar_Vertexs)
            {
                Vertex vertex = (Vertex)v;
                ArrayList plys = BaseVertex.GetAllPolysFromEdges(vertex);

                VertexSmoothGroup theSmoothGroup = new VertexSmoothGroup();
                theSmoothGroup.AddPolys(plys);
                BaseVertex.AddSmoothGroup(vertex, ref theSmoothGroup);
                VertexAttachingGroup attachingGroupAutoMatch = new VertexAttachingGroup();
                attachingGroupAutoMatch.AssignPolys(plys);
                BaseVertex.AssignAttachingGroup(vertex, ref attachingGroupAutoMatch);
                BaseVertex.AssignAttachingSmoothGroup(vertex);
            }
            // UVs run u = j / columns from left to right and v = 1 - i / rows, so the minimum-Z
            // row gets v = 1. Example: 2 rows give v = 1, 0.5 and 0.
            for (int i = 0; i < (rows + 1); i++)
            {
                for (int j = 0; j < (columns + 1); j++)
                {
                    Vertex p = (Vertex)ar_vertexLists[i][j];
                    float u = (float)j / (float)columns;
                    float v = 1 - (float)i / (float)rows;
                    p.component.ar_VertexAttachingGroupInfos[p.vertexIndexInArray].attachingGroup0.u = u;
                    p.component.ar_VertexAttachingGroupInfos[p.vertexIndexInArray].attachingGroup0.v = v;
                }
            }
            // Every polygon uses the first material and smoothing group 1, and all edges are
            // marked always visible while modelling.
            SkinMaterial planeMaterial = (SkinMaterial)materials[0];
            foreach (BasePolygon p in component.ar_Polys)
            {
                Polygon p0 = (Polygon)p;
                p0.skinMaterial = planeMaterial;
                Polygon.AddSmoothGroup(p0, 1);
            }
            // by default set all the edges to be visibble for mod
            foreach (Edge e in component.ar_Edges)
            {
                component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].visibleAllTime = true;
            }
        }
        /// <summary>
        /// Chooses the plane's material and then builds the geometry. The library default is used
        /// unless an image material is pending; that material itself is switched to flat shading
        /// with white diffuse and black ambient and emissive, so the texture shows unlit by those
        /// terms.
        /// </summary>
        protected override void CreateComponent(bool final, out Component component, out ArrayList materials)
        {
            component = new Component();
            materials = new ArrayList();
            SkinMaterial planeMaterialToUse;
            if (mtrlImage == null)
            {
                planeMaterialToUse = GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials);
            }
            else
            {
                planeMaterialToUse = mtrlImage;
                planeMaterialToUse.isFlatShading = true;
                planeMaterialToUse.material = new Material();
                planeMaterialToUse.material.Diffuse = (Color4)Color.White;
                planeMaterialToUse.material.Ambient = (Color4)Color.Black;
                planeMaterialToUse.material.Emissive = (Color4)Color.Black;
            }
            materials.Add(planeMaterialToUse);
            CreateComponent(component, materials, final);
        }
        /// <summary>
        /// Lets the user pick a texture, builds a material from it, orients the plane, and creates
        /// an image plane. Nothing is created if the dialog is cancelled, the fetch fails, or no
        /// file data comes back.
        /// </summary>
        void CreatePlaneWithImage(bool heightFixed, bool alignToFront, bool alignToSide)
        {
            // material
            SkinMaterial materialToAssign = new SkinMaterial("Mtrl_01");
            TextureSourceSelectionForm tssf = new TextureSourceSelectionForm(graphicWindow, null);
            graphicWindow.ShowDialog(tssf);
            // OK means the image comes from the file system; Yes means the dialog's other source.
            // Both continue.
            if (DialogResult.OK == tssf.DialogResult || DialogResult.Yes == tssf.DialogResult)
            {
                byte[] fileData; Bitmap thumbnail;
                bool alphaState; string extensionName; string fileName; float heightWidthRatio; string fileNameOriginal;
                bool imageFromFileSystem = (DialogResult.OK == tssf.DialogResult);
                if (ImageFileFetcher.GetTextureFromSource(imageFromFileSystem, null, false, graphicWindow,
                    graphicWindow.device, 64, 64, Color.Gray, out fileData, out thumbnail, out alphaState, out extensionName,
                    out fileName, out heightWidthRatio, out fileNameOriginal))
                {
                    // The thumbnail is not needed here and is disposed at once.
                    if (thumbnail != null)
                    {
                        thumbnail.Dispose();
                        thumbnail = null;
                    }
                    if (fileData != null)
                    {
                        // The texture is loaded from the fetched bytes, and the paint and compare
                        // buffers are left empty. A temporary copy of the file is written so the
                        // material has a file on the machine.
                        DeviceTextureBundle textureBundle = DeviceTextureBundle.Create(new System.IO.MemoryStream(fileData), graphicWindow);
                        materialToAssign.characterID = -1;
                        materialToAssign.meshID = -1;
                        materialToAssign.fileNameOnObject = fileName;
                        materialToAssign.textureBundle = textureBundle;
                        materialToAssign.dataCompare = null;
                        materialToAssign.dataCompare2 = null;
                        materialToAssign.dataPaintOn = null;
                        materialToAssign.dataWeight = null;
                        materialToAssign.dataPaintFlags = null;
                        materialToAssign.alphaState = alphaState;
                        materialToAssign.fileNameOnMachine = AnimationStorer.WriteTemperaryTextureFile(fileData);
                        materialToAssign.fileNameOriginal = fileNameOriginal;
                        materialToAssign.fileNameOnSource = null;
                        materialToAssign.painted = false;
                        materialToAssign.paintedLately = false;
                        mtrlImage = materialToAssign;
                        // The aspect ratio falls back to 1 for NaN or infinite values, so
                        // CreateComponent never divides by or multiplies with a non-finite ratio.
                        if (!float.IsNaN(heightWidthRatio) && !float.IsInfinity(heightWidthRatio))
                        {
                            sourceImagHeightWidthRatio = heightWidthRatio;
                        }
                        else
                        {
                            sourceImagHeightWidthRatio = 1;
                        }
                        this.heightFixed = heightFixed;
                        // Front alignment turns the plane -90 degrees about X so it stands upright
                        // like a wall; side alignment adds a -90 degree turn about Z; otherwise it
                        // lies flat.
                        if (alignToFront)
                        {
                            characterMatrix = new ReferenceMatrix(Matrix.RotationX(-(float)System.Math.PI / 2)); // to stand on the ground facing front as a wall
                        }
                        else if (alignToSide)
                        {
                            characterMatrix = new ReferenceMatrix(Matrix.RotationZ((-(float)System.Math.PI / 2)) *
                                (Matrix.RotationX(-(float)System.Math.PI / 2)));
                        }
                        else
                        {
                            characterMatrix = new ReferenceMatrix(Matrix.Identity);
                        }
                        // Because the matrix contains only rotation, transforming (0,1,0) gives
                        // the plane's normal. If the normal points along the view direction, away
                        // from the camera, the plane is turned 180 degrees so its face is toward
                        // the viewer.
                        Vector3 matrixY = Vector3.TransformCoordinate(new Vector3(0, 1, 0), characterMatrix.matrix);
                        Vector3 vLookDirInCurrentView = graphicWindow.CurrentPresentTarget.vEyeLookAtPt - graphicWindow.CurrentPresentTarget.vEyePt;
                        if (Vector3.Dot(matrixY, vLookDirInCurrentView) > 0)
                        {
                            if (alignToFront)
                            {
                                characterMatrix.matrix = Matrix.RotationZ((float)System.Math.PI) * characterMatrix.matrix;
                            }
                            else if (alignToSide)
                            {
                                characterMatrix.matrix = Matrix.RotationZ((float)System.Math.PI) * characterMatrix.matrix;
                            }
                            else
                            {
                                characterMatrix.matrix = Matrix.RotationX((float)System.Math.PI) * characterMatrix.matrix;
                            }
                        }
                        // The image-plane flag is set only when a character actually came back.
                        // characterMatrix is cleared afterwards so later creations do not inherit
                        // this orientation.
                        CharacterHolder character =
                            CreateObjectAndCloseTool(false, "ImgPlane");  // does not call tool close
                        if (character != null)
                        {
                            if (character.character != null)
                            {
                                character.character.isImagePlane = true;
                            }
                        }
                        characterMatrix = null;
                    }
                }
            }
        }
        /// <summary>
        /// Snapshot of size and segment counts for undo and redo; the initial values are
        /// overwritten by RetrieveUndoRedoExtraData before use.
        /// </summary>
        class UndorRedoExtraData
        {
            public float width = 100f;
            public float length = 200f;
            public int widthSegs = 9;
            public int lengthSegs = 12;
        }
        protected override object RetrieveUndoRedoExtraData()
        {
            UndorRedoExtraData theData = new UndorRedoExtraData();
            theData.width = modelDesigner.mainForm.bodyModControl.planeParamControl.SizeW;
            theData.length = modelDesigner.mainForm.bodyModControl.planeParamControl.SizeL;
            theData.widthSegs = modelDesigner.mainForm.bodyModControl.planeParamControl.WidthSeg;
            theData.lengthSegs = modelDesigner.mainForm.bodyModControl.planeParamControl.LenthSeg;
            return theData;
        }
        /// <summary>
        /// Writes the snapshot back to the panel and rebuilds the mesh, so undoing a drag restores
        /// both the parameters and the geometry.
        /// </summary>
        protected override void ApplyUndoRedoExtraData(object dataIn)
        {
            UndorRedoExtraData theData = (UndorRedoExtraData)dataIn;
            modelDesigner.mainForm.bodyModControl.planeParamControl.SizeW = theData.width;
            modelDesigner.mainForm.bodyModControl.planeParamControl.SizeL = theData.length;
            modelDesigner.mainForm.bodyModControl.planeParamControl.WidthSeg = theData.widthSegs;
            modelDesigner.mainForm.bodyModControl.planeParamControl.LenthSeg = theData.lengthSegs;
            OnObjectParamValueChanged();
        }
    }
}
