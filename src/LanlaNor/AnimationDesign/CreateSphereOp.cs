/*
 * Implements the interactive sphere tool of the model designer. It reads radius, slice, stack and
 * quad-cap values from the sphere parameter panel, builds a latitude-ring sphere mesh with
 * CreateComponentStatic, and keeps the created object in step as those values change. A left drag
 * from a first to a second point creates the sphere and sizes it by the distance between them.
 * After creation, a left drag changes the segment count or size along an axis chosen from the drag
 * direction, while a plain click picks one of six sides; with a side picked, SetSizeCore turns
 * gizmo moves, snap points or radius edits into a new radius plus a centre shift that keeps the
 * opposite pole in place. Shared state is the panel controls, which hold every parameter, the
 * static side-polygon lists of CreateBasicObjectOp, which each mesh build refills, and a cache of
 * unit vertex directions used for rescaling without a rebuild.
 */
using LanlaNor;
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public class CreateSphereOp : CreateBasicObjectOp
    {
        /// <summary>
        /// Unit direction of each vertex of the created sphere's first component, indexed like
        /// ar_VertexGeometryInfos. Radius changes set each position to radius times its direction
        /// instead of rebuilding the mesh. CreateVerteDirs refills the cache only when it is null
        /// or its length differs from the vertex count, and Exit drops it.
        /// </summary>
        Vector3[] vertexDirs = null;

        /// <summary>
        /// Snapshot taken by SavePrimitiveSettingsAsDefault. defaultSceneScale is the graphic
        /// window's volume scale at that moment, so LoadDefaultPrimitiveSettings can convert
        /// defaultRadius to whatever scale is current; all four values are also written to and read
        /// from the settings table.
        /// </summary>
        float defaultSceneScale;
        float defaultRadius;
        int defaultSlices;
        int defaultStacks;

        /// <summary>
        /// Press position of the current left drag; in this class mouseDownPtFixed and mouseDownPt
        /// are only assigned in OnMouseDown.
        /// </summary>
        Point mouseDownPtFixed;
        Point mouseDownPt;
        /// <summary>
        /// mouseDownPtPrev is the reference from which OnMouseMove measures drag deltas, and
        /// cursorPrevPt is the press point to which the cursor is moved back after every move of a
        /// segment drag.
        /// </summary>
        Point mouseDownPtPrev;
        Point cursorPrevPt;

        /// <summary>
        /// Inverse of the panel's cbxOrganic checkbox: the getter is true when the box is unchecked
        /// and the setter stores the negation, so a value written here reads back unchanged. It is
        /// saved and loaded with the primitive settings.
        /// </summary>
        protected override bool Organic
        {
            get
            {
                return !modelDesigner.mainForm.bodyModControl.sphereParamControl.cbxOrganic.Checked;
            }
            set
            {
                modelDesigner.mainForm.bodyModControl.sphereParamControl.cbxOrganic.Checked = !value;
            }
        }

        /// <summary>
        /// These creation options are read live from the sphere panel on every access; nothing is
        /// cached in this class.
        /// </summary>
        protected override bool UsingSnapPtNormal { get { return modelDesigner.mainForm.bodyModControl.sphereParamControl.UsingSnapNormal; } }

        protected override bool DropToCreate { get { return modelDesigner.mainForm.bodyModControl.sphereParamControl.DropToCreate; } }

        public override bool TabControlFocused { get { return modelDesigner.mainForm.bodyModControl.sphereParamControl.TabControlFocused; } }

        /// <summary>
        /// Hands the base class the sphere checkbox and panel, then subscribes to the panel.
        /// Creation requests go to CreateObject, parameter changes and quad-cap toggles rebuild the
        /// mesh, radius changes rescale it, and reset clicks and facing changes go to their
        /// handlers.
        /// </summary>
        public CreateSphereOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.bodyModControl.cbxSphere, modelDesigner.mainForm.bodyModControl.sphereParamControl)
        {
            gbxSettings = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.gbxParams;
            objectName = "Sphere";
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.create += new SphereParamControl.Create(this.CreateObject);
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.onObjectParamValueChanged += new SphereParamControl.OnObjectParamValueChanged(this.OnObjectParamValueChanged);
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.onObjectRadiusValueChanged += new SphereParamControl.OnObjectRadiusValueChanged(this.OnObjectRadiusValueChanged);
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.cbxQuadCap.CheckedChanged += new EventHandler(cbxQuadCap_CheckedChanged);
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.cbxReset.Click += new EventHandler(cbxReset_Click);
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.onFacingOptionChanged += new SphereParamControl.OnFacingOptionChanged(this.OnFacingOptionChanged);
            // The radius pair is given this tool as its primitiveCreator.
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.primitiveCreator = this;
            // Runs last so the defaults capture the panel values as they stand after setup; this
            // is also where defaultSceneScale, the divisor used by LoadDefaultPrimitiveSettings,
            // is first set.
            SavePrimitiveSettingsAsDefault();
        }

        /// <summary>
        /// Each entry is a description and a key hint joined by "&lt;&gt;". The segment and size
        /// hints are added only while an object exists and none of the four drag points is set,
        /// that is, after creation has finished and no drag is pending.
        /// </summary>
        public override ArrayList GetOperationCueStrs()
        {
            ArrayList ret = new ArrayList();
            SetCommonOperationCueStrs(ret);
            ret.Add("Toggle quad<>Ctrl+Alt+RMB");
            if (this.CreatedCharacter != null && this.dragStartPt == null && this.dragSecondPt == null && this.dragThirdPt == null && this.dragFourthPt == null)
            {
                ret.Add("Segment<>LMB-Drag");
                ret.Add("Size<>Ctrl+LMB-Drag");
            }
            if (ret != null) ret.Add("Disable snapping<>Space Ctrl+Space");
            return ret;
        }

        /// <summary>
        /// Builds a sphere from explicit values without disturbing the interactive tool. The
        /// parameters follow the order of the string written by CreateCompositeToolFromSettings. It
        /// saves the current object, the placement flags and the panel values, forces origin
        /// placement, writes the arguments into the panel, calls CreateObject_Params, and then
        /// writes every saved value back.
        /// </summary>
        public void Create(float radius, int slices, int stacks, bool QuadCap)
        {
            CharacterHolder createdCharacterBefore = this.createdCharacter;
            // Cleared for the call and put back at the end, so whatever object the call leaves in
            // createdCharacter is not kept as this tool's object. While it is null, the handlers
            // in this class that the control writes below can fire, such as the quad-cap rebuild,
            // return without touching any mesh.
            this.createdCharacter = null;
            Boolean origInOrigin = this.createInOrigin;
            Boolean origInSelectedObjectsWorldBoundingBox = this.createInSelectedObjectsWorldBoundingBox;
            Boolean origInSelectedObjectsBoundingBox = this.createInSelectedObjectsBoundingBox;
            Boolean origInSelectedSubobjctsBoundingBox = this.createInSelectedSubobjctsBoundingBox;
            // The placement flags live on the panel, reached through the private properties below;
            // origin placement is forced here and all four flags are restored after creation.
            this.createInOrigin = true;
            this.createInSelectedObjectsWorldBoundingBox = false;
            this.createInSelectedObjectsBoundingBox = false;
            this.createInSelectedSubobjctsBoundingBox = false;

            float origRadius = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value;
            int origSlices = (int)this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairSlice.GetValue();
            int origStacks = (int)this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairStack.GetValue();
            bool origQuadCap = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.cbxQuadCap.Checked;

            // The creation path reads its parameters from the panel controls, so the arguments are
            // written there for the call and the values read above are restored right after it.
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value = radius;
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairSlice.SetValue(slices);
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairStack.SetValue(stacks);
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.cbxQuadCap.Checked = QuadCap;
            this.CreateObject_Params();

            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value = origRadius;
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairSlice.SetValue(origSlices);
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairStack.SetValue(origStacks);
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.cbxQuadCap.Checked = origQuadCap;

            this.createInOrigin = origInOrigin;
            this.createInSelectedObjectsWorldBoundingBox = origInSelectedObjectsWorldBoundingBox;
            this.createInSelectedObjectsBoundingBox = origInSelectedObjectsBoundingBox;
            this.createInSelectedSubobjctsBoundingBox = origInSelectedSubobjctsBoundingBox;
            // Restored last, after the panel writes, so those writes still see a null object.
            this.createdCharacter = createdCharacterBefore;
        }

        /// <summary>
        /// Registers a composite tool that replays the current sphere settings. The parameter
        /// string is the radius with four decimals, slices, stacks and the quad-cap flag separated
        /// by "; ": radius 1.25, 16 slices, 9 stacks and quad cap on give "1.2500; 16; 9; True".
        /// Number formatting follows the current culture.
        /// </summary>
        public override void CreateCompositeToolFromSettings()
        {
            String name = "Create Sphere";
            String category = this.modelDesigner.shortCutToolManager.objectToolGroupName;
            String command = "P_Create Sphere";
            ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType type = ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType.Object;

            float radius = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value;
            int slices = (int)this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairSlice.GetValue();
            int stacks = (int)this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairStack.GetValue();
            bool QuadCap = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.cbxQuadCap.Checked;

            String parameter = radius.ToString("f4") + "; " + slices.ToString() + "; " + stacks.ToString() + "; " + QuadCap.ToString();
            this.modelDesigner.AddNewCompositeTool(name, category, command, parameter, type);
        }

        public override void OnPreferenceCustomized()
        {
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.OnPreferenceCustomized();
        }

        /// <summary>
        /// Placement-mode flags stored on the panel. CreateObject consults them to size and place a
        /// new sphere from the selection, and Create overrides them for the length of one call.
        /// </summary>
        private bool createInOrigin
        {
            get { return this.modelDesigner.mainForm.bodyModControl.sphereParamControl.createInOrigin; }
            set { this.modelDesigner.mainForm.bodyModControl.sphereParamControl.createInOrigin = value; }
        }

        private bool createInSelectedObjectsWorldBoundingBox
        {
            get { return this.modelDesigner.mainForm.bodyModControl.sphereParamControl.createInSelectedObjectsWorldBoundingBox; }
            set { this.modelDesigner.mainForm.bodyModControl.sphereParamControl.createInSelectedObjectsWorldBoundingBox = value; }
        }

        private bool createInSelectedObjectsBoundingBox
        {
            get { return this.modelDesigner.mainForm.bodyModControl.sphereParamControl.createInSelectedObjectsBoundingBox; }
            set { this.modelDesigner.mainForm.bodyModControl.sphereParamControl.createInSelectedObjectsBoundingBox = value; }
        }

        private bool createInSelectedSubobjctsBoundingBox
        {
            get { return this.modelDesigner.mainForm.bodyModControl.sphereParamControl.createInSelectedSubobjctsBoundingBox; }
            set { this.modelDesigner.mainForm.bodyModControl.sphereParamControl.createInSelectedSubobjctsBoundingBox = value; }
        }

        /// <summary>
        /// Creates the sphere on request from the panel. When this tool is the current operation,
        /// no object exists yet and one of the bounding-box modes is on, the selection's extents
        /// and matrix are fetched. With a matrix, the sphere gets half the largest extent as radius
        /// and is placed with that matrix; without one, the base class creates it. Extents 2, 4 and
        /// 3 give a radius of 0.5 * 4 = 2.
        /// </summary>
        public override void CreateObject()
        {
            ReferenceMatrix selectionMatrix = null;
            float sizeX = 0;
            float sizeY = 0;
            float sizeZ = 0;
            if (this.modelDesigner.currentOperation == this && this.createdCharacter == null)
            {
                if (this.createInSelectedObjectsBoundingBox || this.createInSelectedSubobjctsBoundingBox || this.createInSelectedObjectsWorldBoundingBox)
                {
                    CreateBasicObjectOp.GetSelectionSpaceInfo(this.modelDesigner, this.createInSelectedObjectsWorldBoundingBox, this.createInSelectedObjectsBoundingBox, this.createInSelectedSubobjctsBoundingBox, out sizeX, out sizeY, out sizeZ, out selectionMatrix);
                }
            }
            if (selectionMatrix != null)
            {
                // A selection with no positive extent leaves the panel radius as it was.
                if (sizeX > 0 || sizeY > 0 || sizeZ > 0)
                {
                    this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value = 0.5f * Math.Max(sizeX, Math.Max(sizeY, sizeZ));
                }
                CreateTheObject(true);
                // If creation produced no object, the method ends without falling back to
                // base.CreateObject.
                if (this.createdCharacter != null)
                {
                    // The selection matrix becomes the base matrix; the matrix then read back from
                    // the character is recorded as the original creation matrix before facing is
                    // applied.
                    this.createdCharacter.CharacterObject.BaseMatrix = selectionMatrix.matrix;
                    this.objectOriginalCreationMatrix = this.createdCharacter.character.baseMatrix;
                    SetFacing(this.createdCharacter);
                    return;
                }
            }
            else
            {
                base.CreateObject();
            }
        }

        public override void Begin()
        {
            base.Begin();
        }

        /// <summary>
        /// Resets this tool's side and highlight state before the base class clears its own
        /// creation state.
        /// </summary>
        protected override void ClearCreationInfo()
        {

            this.ClearInternalInfo();

            base.ClearCreationInfo();
        }

        /// <summary>
        /// Empties the six side-polygon lists, which are static in CreateBasicObjectOp and refilled
        /// by each mesh build, clears all six side flags and drops the hover highlight.
        /// </summary>
        void ClearInternalInfo()
        {
            PolysTop.Clear();
            PolysBottom.Clear();
            PolysLeft.Clear();
            PolysRight.Clear();
            PolysFront.Clear();
            PolysBack.Clear();
            this.leftSideSelected = false;
            this.rightSideSelected = false;
            this.topSideSelected = false;
            this.bottomSideSelected = false;
            this.frontSideSelected = false;
            this.backSideSelected = false;
            this.highlightedPoly = null;
        }

        /// <summary>
        /// Besides the shared reset, drops the direction cache so the next object builds a fresh
        /// one.
        /// </summary>
        public override void Exit()
        {
            ClearInternalInfo();
            vertexDirs = null;
            base.Exit();
        }

        /// <summary>
        /// Side picking and hover highlighting are available whenever an object has been created.
        /// </summary>
        bool canSelectSidePolys { get { return this.createdCharacter != null; } }

        Polygon highlightedPolyInternal = null;
        /// <summary>
        /// The getter returns the stored polygon only while it belongs to the first component of
        /// the current object, so a polygon kept from another object reads as null. The setter
        /// stores any value.
        /// </summary>
        Polygon highlightedPoly
        {
            get
            {
                if (this.createdCharacter != null && this.highlightedPolyInternal != null && this.highlightedPolyInternal.component.characterHolder == this.createdCharacter && this.highlightedPolyInternal.component == createdCharacter.components[0])
                {
                    return this.highlightedPolyInternal;
                }
                else return null;
            }
            set
            {
                this.highlightedPolyInternal = value;
            }
        }

        /// <summary>
        /// Draws the hovered polygon, then renders the created component's polygons with the
        /// selection material, unlit and alpha-blended by source alpha, before the base pass.
        /// Lighting and cull mode are saved first and put back afterwards; alpha blending is
        /// switched off at the end.
        /// </summary>
        public override void RenderOneHalf()
        {
            if (canSelectSidePolys)
            {
                if (this.highlightedPoly != null && this.highlightedPoly != null)
                {
                    modelDesigner.streamLineEngine.RenderPolygon(highlightedPoly, false, false);
                }

                Device device = this.graphicWindow.device;
                //backup render states:
                Cull dwOldCull = (Cull)device.GetRenderState(RenderState.CullMode);
                bool dwOldLighting = device.GetRenderState(RenderState.Lighting) != 0;
                device.SetRenderState(RenderState.Lighting, false);
                device.SetRenderState(RenderState.AlphaBlendEnable, true);
                device.SetRenderState<Blend>(RenderState.SourceBlend, Blend.SourceAlpha);
                device.SetRenderState<Blend>(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
                // Position-plus-colour vertices with no texture on stage 0, matching the overlay
                // pass.
                device.VertexFormat = LanlaNor.CustomVertex.PositionColored.Format;
                device.SetTexture(0, null);
                device.Material = Component.polygonSelectionMaterial;
                ((Component)this.createdCharacter.components[0]).RenderPolygons();
                device.SetRenderState(RenderState.Lighting, dwOldLighting);
                device.SetRenderState(RenderState.AlphaBlendEnable, false);
                device.SetRenderState<Cull>(RenderState.CullMode, dwOldCull);
            }

            base.RenderOneHalf();
        }

        /// <summary>
        /// Rebuilds the created sphere in place from the panel values, reusing the object's
        /// material list. Afterwards the face count is recomputed, mesh and profile data are
        /// refreshed, the picked side is reapplied to the new polygons (CreateComponent refilled
        /// the static side lists), the highlight is dropped since the component now holds new
        /// polygon objects, and all views redraw.
        /// </summary>
        protected override void OnObjectParamValueChanged()
        {
            if (this.createdCharacter != null)
            {
                ArrayList materials = createdCharacter.GetMaterialList();
                Component component = (Component)createdCharacter.components[0];
                component.Clear(false, false);
                CreateComponent(component, materials, true);
                
                //fill in the number of faces.
                component.numFaces = 0;
                // Counts triangles: a polygon with n vertices adds n - 2. For 8 slices and 5
                // stacks without quad cap there are 16 pole triangles adding 1 each and 16 quads
                // adding 2 each, so numFaces is 48.
                for (int i = 0; i < component.ar_Polys.Length; i++) component.numFaces += component.ar_PolyVertexInfos[i].numVertexs_XXX - 2;
                component.UpdateElementSceneInfoDataHolder();
                component.UpdateMesh();
                createdCharacter.ComputeProfileData();
                
                // Polygon screen rectangles are stale after the rebuild and are flagged for
                // recomputation.
                createdCharacter.updatePolyScrRectRequired = true;
                UpdateSidePolySelection();

                this.highlightedPoly = null;

                this.graphicWindow.UpdateAllViews();
            }
        }
        /// <summary>
        /// Resizes the created sphere without rebuilding: each vertex becomes the panel radius
        /// times its cached unit direction, so direction (0, 1, 0) with radius 2.5 puts the vertex
        /// at (0, 2.5, 0). Topology, polygons and side lists stay as they are, so the picked side
        /// survives.
        /// </summary>
        private void OnObjectRadiusValueChanged()
        {
            if (this.createdCharacter != null)
            {
                Component component = (Component)createdCharacter.components[0];
                float radius = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value;
                CreateVerteDirs();

                for (int i = 0; i < component.ar_Vertexs.Length; i++)
                {
                    component.ar_VertexGeometryInfos[i].vPos_XXX = radius * this.vertexDirs[i];
                }
                createdCharacter.ComputeProfileData();

                createdCharacter.updatePolyScrRectRequired = true;
                // The selection-changed flag is raised because the object's extent changed.
                modelDesigner.changeFlags.selectionChanged = true;
                this.graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Lets the panel react when a new object has been created.
        /// </summary>
        protected override void OnCharacterCreated()
        {
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.OnCharacterCreated();
        }

        protected override void OnToolBegin()
        {
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.OnToolBegin();
        }

        /// <summary>
        /// The setter first updates the panel's facing checkboxes so they match, then stores the
        /// axis in the base class; the getter is the base value.
        /// </summary>
        protected override int FacingAxis
        {
            get
            {
                return base.FacingAxis;
            }
            set
            {
                this.modelDesigner.mainForm.bodyModControl.sphereParamControl.SetFacingOptionsCheckState(value);
                base.FacingAxis = value;
            }
        }

        /// <summary>
        /// Volume-scale changes go to the panel, which holds the radius value.
        /// </summary>
        public override void OnVolumeScaleChanged(float volumeScalePrev, float volumeScaleCurrent)
        {
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.OnVolumeScaleChanged(volumeScalePrev, volumeScaleCurrent);
        }

        /// <summary>
        /// Writes one row into a new "SphereCreationSettings" table of the data set: the stored
        /// defaults, the current volume scale and the current panel values. If adding the table
        /// fails (DataSet throws DuplicateNameException when one with that name is already present)
        /// the error is shown only in debugging mode and swallowed, and base.SavePrimitiveSettings
        /// still runs.
        /// </summary>
        public override void SavePrimitiveSettings(DataSet ds)
        {
            try
            {
                DataTable dt = new DataTable("SphereCreationSettings");
                ds.Tables.Add(dt);
                dt.Columns.Add(new DataColumn("defaultSceneScale", typeof(float)));
                dt.Columns.Add(new DataColumn("defaultRadius", typeof(float)));
                dt.Columns.Add(new DataColumn("defaultSlices", typeof(int)));
                dt.Columns.Add(new DataColumn("defaultStacks", typeof(int)));

                dt.Columns.Add(new DataColumn("scenScale", typeof(float)));
                dt.Columns.Add(new DataColumn("Radius", typeof(float)));
                dt.Columns.Add(new DataColumn("Slices", typeof(int)));
                dt.Columns.Add(new DataColumn("Stacks", typeof(int)));
                dt.Columns.Add(new DataColumn("QuadCap", typeof(bool)));
                dt.Columns.Add(new DataColumn("Organic", typeof(bool)));
                dt.Columns.Add(new DataColumn("FacingAxis", typeof(int)));

                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
                dr["defaultSceneScale"] = defaultSceneScale;
                dr["defaultRadius"] = defaultRadius;
                dr["defaultSlices"] = defaultSlices;
                dr["defaultStacks"] = defaultStacks;

                // The volume scale is saved next to the radius so LoadPrimitiveSettings can
                // convert the radius to the scale current at load time.
                dr["scenScale"] = graphicWindow.volumeScale;
                dr["Radius"] = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value;
                dr["Slices"] = (int)this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairSlice.GetValue();
                dr["Stacks"] = (int)this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairStack.GetValue();
                dr["QuadCap"] = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.cbxQuadCap.Checked;
                dr["Organic"] = this.Organic;
                dr["FacingAxis"] = this.FacingAxis;
            }
            catch (Exception exp)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(exp.ToString());
                }
            }
            base.SavePrimitiveSettings(ds);
        }

        /// <summary>
        /// Restores settings from the first row of "SphereCreationSettings"; a missing table goes
        /// straight to the base class. Defaults are read whenever the table exists. An empty table
        /// or a value of another type throws and is swallowed as in saving, and the base class
        /// loads in either case.
        /// </summary>
        public override void LoadPrimitiveSettings(DataSet ds)
        {
            try
            {
                DataTable dt = ds.Tables["SphereCreationSettings"];
                if (dt != null)
                {
                    DataRow dr = dt.Rows[0];
                    defaultSceneScale = (float)dr["defaultSceneScale"];
                    defaultRadius = (float)dr["defaultRadius"];
                    defaultSlices = (int)dr["defaultSlices"];
                    defaultStacks = (int)dr["defaultStacks"];

                    // Radius, slices, stacks and quad cap are applied only when the saved scale is
                    // positive, which keeps the division away from zero. The radius is converted
                    // to the current scale: 2 saved at scale 1 loads as 2 * 10 / 1 = 20 when the
                    // current scale is 10.
                    float scenSceneScaleOld = (float)dr["scenScale"];
                    if (scenSceneScaleOld > 0)
                    {
                        float valOld = (float)dr["Radius"];
                        this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value = valOld * graphicWindow.volumeScale / scenSceneScaleOld;
                        this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairSlice.SetValue((int)dr["Slices"]);
                        this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairStack.SetValue((int)dr["Stacks"]);
                        // QuadCap, Organic and FacingAxis are read only if their columns exist, so
                        // a table written without them still loads.
                        if (dt.Columns["QuadCap"] != null) this.modelDesigner.mainForm.bodyModControl.sphereParamControl.cbxQuadCap.Checked = (bool)dr["QuadCap"];
                    }

                    if (dt.Columns["Organic"] != null) this.Organic = (bool)dr["Organic"];
                    if (dt.Columns["FacingAxis"] != null) this.FacingAxis = (int)dr["FacingAxis"];


                }
            }
            catch (Exception exp)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(exp.ToString());
                }
            }
            base.LoadPrimitiveSettings(ds);
        }

        /// <summary>
        /// Captures the volume scale, radius, slices and stacks; quad cap is not part of the
        /// defaults.
        /// </summary>
        public override void SavePrimitiveSettingsAsDefault()
        {
            defaultSceneScale = graphicWindow.volumeScale;
            defaultRadius = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value;
            defaultSlices = (int)this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairSlice.GetValue();
            defaultStacks = (int)this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairStack.GetValue();

            base.SavePrimitiveSettingsAsDefault();
        }

        /// <summary>
        /// Applies the defaults, converting the radius to the current volume scale: a default of 1
        /// captured at scale 1 becomes 0.5 at scale 0.5. Quad cap is left as it is.
        /// </summary>
        public override void LoadDefaultPrimitiveSettings()
        {
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value = defaultRadius * graphicWindow.volumeScale / defaultSceneScale;
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairSlice.SetValue(defaultSlices, false);
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudCtrlPairStack.SetValue(defaultStacks, false);
            base.LoadDefaultPrimitiveSettings();
        }

        /// <summary>
        /// These overrides do nothing; for the sphere, segment counts change in Update through the
        /// panel's SetSegments.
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
        /// Toggling quad cap changes the topology, so the whole mesh is rebuilt from the panel.
        /// </summary>
        private void cbxQuadCap_CheckedChanged(object sender, EventArgs e)
        {
            this.OnObjectParamValueChanged();
        }

        /// <summary>
        /// Marks that the current left drag has already changed segments or size. OnMouseUp treats
        /// the press as a side pick only while this is false, and setting it true also drops the
        /// hover highlight.
        /// </summary>
        bool segChangedInternal = false;
        bool segChanged
        {
            get
            {
                return this.segChangedInternal;
            }
            set
            {
                this.segChangedInternal = value;
                if (value == true)
                {
                    this.highlightedPoly = null;
                }
            }
        }

        /// <summary>
        /// Applies at most one pending drag step recorded by OnMouseMove, then clears it so each
        /// step counts once. In size mode the drag becomes a world amount added to the size along
        /// segAxis; otherwise the segment count along segAxis moves by one in the drag's direction.
        /// </summary>
        public override void Update()
        {
            SegModeCueInfo t = this.segModeCueInfo;
            if (t != null)
            {
                float multiplier = t.extrudeScrLength;
                if (this.isInSizeMode)
                {
                    float val = this.GetCursorWorldMoveAmount(multiplier, t.mouseDragX, t.mouseDragY);
                    val = this.ComputeIncreaseValue(val);
                    float sizePre = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.GetSize(this.segAxis);
                    // Clamped at zero: a size of 1.0 with a step of -1.5 becomes 0, not -0.5.
                    float sizeOfAfterChange = Math.Max(0, sizePre + val);
                    this.modelDesigner.mainForm.bodyModControl.sphereParamControl.SetSize(this.segAxis, sizeOfAfterChange);
                    segChanged = true;
                }
                else
                {
                    int seg = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.GetSegments(this.segAxis);

                    // Counts of zero or less are left alone. For a positive count, a positive
                    // multiplier (an upward drag with default cursor settings) raises 12 to 13 and
                    // a negative one lowers it to 11.
                    if (seg > 0)
                    {
                        if (multiplier > 0) seg++; else seg--;
                        this.modelDesigner.mainForm.bodyModControl.sphereParamControl.SetSegments(seg, this.segAxis);
                        segChanged = true;
                    }
                }
            }
            this.segModeCueInfo = null;
            base.Update();
        }

        /// <summary>
        /// Set to -1 on each left press and to the panel's segment count once OnMouseMove has fixed
        /// the drag axis.
        /// </summary>
        int segsBeforeChange = -1;
        /// <summary>
        /// Routes a press by state. Ctrl+Alt+right is kept out of the first branch. With an object
        /// and no second drag point, a left press starts a segment drag. With no object, a left
        /// press records the first drag point unless drop-to-create is on. Otherwise,
        /// Ctrl+Alt+right while a drag has started or an object exists flips quad cap, which fires
        /// the checkbox handler and rebuilds. The base handler runs in every case.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            Boolean shouldNotContain = (e.Button == MouseButtons.Right && this.modelDesigner.mainForm.Key_Ctrl_Down == true && this.modelDesigner.mainForm.Key_Alt_Down == true);
            if (this.createdCharacter != null && this.dragSecondPt == null && !(shouldNotContain))
            {
                if (e.Button == MouseButtons.Left)
                {
                    this.isInSegMode = true;
                    this.segsBeforeChange = -1;
                    this.segChanged = false;
                    this.VHChangingDirSet = false;
                    this.mouseDownPtFixed = new Point(e.X, e.Y);
                    this.mouseDownPt = new Point(e.X, e.Y);
                    this.mouseDownPtPrev = new Point(e.X, e.Y);
                    this.cursorPrevPt = new Point(e.X, e.Y);
                    // All four points start at the press position, so the first move is measured
                    // from there.
                    this.InitializeSteppingValues();
                }
            }            
            else if (e.Button == MouseButtons.Left)
            {
                if (this.createdCharacter == null && !DropToCreate)
                {
                    this.DetectFirstDragePoint(e.X, e.Y);
                }
            }
            else if (this.dragStartPt != null || this.createdCharacter != null)
            {
                if (shouldNotContain)
                {
                    this.QuadCap = !this.QuadCap;
                }
            }
            base.OnMouseDown(sender, e);
        }

        /// <summary>
        /// Handles, in this order of checks, hover picking, segment dragging and drag-create
        /// sizing, then passes the event to the base class.
        /// </summary>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            // With no button held, the polygon under the cursor becomes the highlight, or the
            // highlight is cleared when no object exists. A face count of zero is taken as not yet
            // computed and is filled in before picking.
            if (e.Button == System.Windows.Forms.MouseButtons.None)
            {
                Polygon polyUnderCursorSave = null;
                if (canSelectSidePolys)
                {
                    Component component = (Component)createdCharacter.components[0];

                    //fill in the number of faces.
                    if (component.numFaces == 0)
                    {
                        for (int i = 0; i < component.ar_Polys.Length; i++) component.numFaces += component.ar_PolyVertexInfos[i].numVertexs_XXX - 2;
                        component.UpdateElementSceneInfoDataHolder();
                    }
                    polyUnderCursorSave = this.FetchUnderCursorPolygon(component, e);
                }
                this.highlightedPoly = polyUnderCursorSave;
            }

            // Segment drag: only after creation has finished (no second drag point) and while the
            // left button is held in segment mode.
            if (this.createdCharacter != null && this.dragSecondPt == null)
            {
                if (this.isInSegMode && ((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left))
                {
                    // Deltas are measured from mouseDownPtPrev, which the end of this block keeps
                    // shifted as the cursor is pinned.
                    int dragX = e.X - mouseDownPtPrev.X;
                    int dragY = e.Y - mouseDownPtPrev.Y;
                    int updateIncrementalDragX = dragX;
                    int updateIncrementalDragY = dragY;
                    // Upward movement is positive because screen Y grows downwards; window
                    // preferences can invert it or switch to horizontal movement.
                    float multiplier = -dragY;

                    if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert) multiplier = -multiplier;
                    if (AnimationDesignGraphicWindow.cursorLeftRightTransforming || AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                    {
                        multiplier = -dragX;
                        if (AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert) multiplier = -multiplier;
                    }

                    // The drag's meaning is fixed once, when movement on either axis first exceeds
                    // 16 pixels. A mainly vertical first move sets isSizeDir, the drag vector is
                    // taken into the object's local space, and the local axis with the largest
                    // component becomes segAxis, ties going to X and then Y.
                    if (this.VHChangingDirSet == false)
                    {
                        if (Math.Max(Math.Abs(dragX), Math.Abs(dragY)) > 16)
                        {
                            this.VHChangingDirSet = true;
                            this.isSizeDir = Math.Abs(dragY) > Math.Abs(dragX);

                            Vector2 vScrDrag = new Vector2(dragX, dragY);
                            Vector3 vWorldNormalizedDrag = Vector3.TransformNormal(this.graphicWindow.selectedPresentTarget.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(vScrDrag), Matrix.Invert(this.createdCharacter.character.baseMatrix));
                            float absX = Math.Abs(vWorldNormalizedDrag.X);
                            float absY = Math.Abs(vWorldNormalizedDrag.Y);
                            float absZ = Math.Abs(vWorldNormalizedDrag.Z);
                            if (absX >= absY && absX >= absZ) this.segAxis = 0;
                            else if (absY >= absX && absY >= absZ) this.segAxis = 1;
                            else this.segAxis = 2;
                            // Size mode is chosen only when Control is the sole modifier held, so
                            // Ctrl+Shift still changes segments.
                            this.isInSizeMode = (Control.ModifierKeys == Keys.Control);
                            this.sizeBeforeChange = modelDesigner.mainForm.bodyModControl.sphereParamControl.GetSize(this.segAxis);
                            this.segsBeforeChange = modelDesigner.mainForm.bodyModControl.sphereParamControl.GetSegments(this.segAxis);

                            // Size and segment count are saved and a temporary undo key is
                            // created, which OnMouseUp confirms.
                            this.CreateUndoRedoKey(true);
                        }
                    }
                    else
                    {
                        // After the axis is fixed, segment mode reads only the locked screen
                        // direction, while size mode takes whichever screen axis moved more in
                        // this event.
                        if (this.isSizeDir)
                        {
                            multiplier = -dragY;                            
                        }
                        else
                        {
                            multiplier = dragX;
                        }

                        if (this.isInSizeMode)
                        {
                            
                            if (Math.Abs(dragY) > Math.Abs(dragX))
                            {
                                multiplier = -dragY;
                            }
                            else
                            {
                                multiplier = dragX;
                            }

                        }

                        // A step is queued for Update once the movement passes 1 pixel in size
                        // mode or 16 pixels for segments, and the reference then moves to the
                        // current position. Below the threshold the reference stays, so small
                        // moves add up.
                        if (Math.Abs(multiplier) > (this.isInSizeMode ? 1 : 16))
                        {
                            this.segModeCueInfo = new SegModeCueInfo(multiplier, updateIncrementalDragX, updateIncrementalDragY);
                            this.mouseDownPtPrev = new Point(e.X, e.Y);
                        }
                    }
                    // Pins the cursor to the press point after every move, so the drag cannot run
                    // into the screen edge, and shifts mouseDownPtPrev by the same offset so
                    // pending movement is kept. After a 10-pixel upward move below the threshold,
                    // the reference sits 10 pixels below the press point and the next 10-pixel
                    // upward move reads as 20, which queues a step.
                    Point cursorMovedLength = new Point(cursorPrevPt.X-e.X, cursorPrevPt.Y-e.Y);
                    System.Windows.Forms.Cursor.Position = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.PointToScreen(cursorPrevPt);
                    mouseDownPtPrev.X += cursorMovedLength.X; 
                    mouseDownPtPrev.Y += cursorMovedLength.Y; 

                }
            }
            else
            {
                // Drag-create: once a second point exists the segment branch above no longer
                // applies, so every left-drag move lands here until OnMouseUp clears both drag
                // points.
                if (e.Button == System.Windows.Forms.MouseButtons.Left && this.dragStartPt != null)
                {
                    this.DetectSecondDragePoint();
                    if (this.dragSecondPt != null)
                    {
                        // Facing is reset each time the radius is taken from the drag.
                        this.ResetFacingAxis();

                        // The radius is the distance between the two drag points. The panel holds
                        // MinRadius times the volume scale while CreateTheObject runs, and the
                        // drag distance is written to it at the end.
                        float radius = (this.dragSecondPt.v - this.dragStartPt.v).Length();
                            const float MinRadius = 0.001f;
                            const float MaxRadius = 10000;
                            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value = (float)(MinRadius * this.graphicWindow.volumeScale);
                        if (this.createdCharacter == null)
                        {
                            CreateTheObject(false);

                            if (this.createdCharacter != null)
                            {
                                // A zero translation times dragMatrix equals dragMatrix, so the
                                // new sphere takes the drag matrix as its base matrix.
                                Matrix dragMatrixWithTranslationOnly = Matrix.Translation(Vector3.Zero) * this.dragMatrix;
                                this.createdCharacter.CharacterObject.BaseMatrix = dragMatrixWithTranslationOnly;
                                this.objectOriginalCreationMatrix = this.createdCharacter.character.baseMatrix;
                            }
                        }
                        else if (radius > MinRadius * this.graphicWindow.volumeScale && radius < MaxRadius * this.graphicWindow.volumeScale)
                        {
                            Component component = (Component)createdCharacter.components[0];
                            CreateVerteDirs();
                            for (int i = 0; i < component.ar_Vertexs.Length; i++)
                            {
                                component.ar_VertexGeometryInfos[i].vPos_XXX = radius * this.vertexDirs[i];
                            }
                            createdCharacter.ComputeProfileData();
                        }

                        this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value = radius;
                    }
                }

                // Views redraw on every move of a started drag when the transform manager asks for
                // that.
                if (this.dragStartPt != null)
                {
                    if (this.modelDesigner.transformManager.updateAllViewsOnTransforming)
                        this.graphicWindow.UpdateAllViews();
                }
            }
            base.OnMouseMove(sender, e);

        }

        /// <summary>
        /// Set when a segment drag is fixed with Control held, so the drag changes size instead of
        /// segment count; sizeBeforeChange is the size along segAxis at that moment.
        /// </summary>
        bool isInSizeMode = false;
        float sizeBeforeChange = 0;

        /// <summary>
        /// Builds the unit-direction cache from the current vertex positions of the created sphere.
        /// It is rebuilt only when missing or when its length differs from the vertex count.
        /// </summary>
        private void CreateVerteDirs()
        {
            if (this.createdCharacter != null)
            {
                Component component = (Component)createdCharacter.components[0];

                if (vertexDirs == null || vertexDirs.Length != component.ar_Vertexs.Length)
                {
                    vertexDirs = new Vector3[component.ar_Vertexs.Length];
                    for (int i = 0; i < component.ar_Vertexs.Length; i++)
                    {
                        // Normalising current positions keeps rescaling from compounding: a vertex
                        // at (0, 3, 0) gives (0, 1, 0) whatever the radius was.
                        vertexDirs[i] = My3DUtil.NormalizeVector3(component.ar_VertexGeometryInfos[i].vPos_XXX);
                    }
                }
            }
        }

        /// <summary>
        /// VHChangingDirSet turns true once a segment drag has moved far enough for its axis and
        /// mode to be fixed; isSizeDir records whether that first movement was mainly vertical.
        /// </summary>
        bool VHChangingDirSet = false;
        bool isSizeDir = false;
        /// <summary>
        /// On left release, a segment-mode press that changed nothing counts as a click: it picks
        /// the side whose static list holds the highlighted polygon, or clears the pick when
        /// nothing is highlighted, and applies it to the mesh. Segment mode then ends and the
        /// temporary undo key is confirmed; the drag points are cleared and the object's matrix is
        /// tidied.
        /// </summary>
        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.segModeCueInfo = null;
                if (this.isInSegMode && this.segChanged == false)
                {
                    this.topSideSelected = false;
                    this.bottomSideSelected = false;
                    this.leftSideSelected = false;
                    this.rightSideSelected = false;
                    this.frontSideSelected = false;
                    this.backSideSelected = false;
                    if (this.highlightedPoly != null)
                    {
                        // Lists are checked in the order top, bottom, left, right, front, back, so
                        // a polygon held by more than one list picks the first.
                        if (CreateBasicObjectOp.PolysTop.Contains(this.highlightedPoly))
                        {
                            this.topSideSelected = true;
                        }
                        else if (CreateBasicObjectOp.PolysBottom.Contains(this.highlightedPoly))
                        {
                            this.bottomSideSelected = true;
                        }
                        else if (CreateBasicObjectOp.PolysLeft.Contains(this.highlightedPoly))
                        {
                            this.leftSideSelected = true;
                        }
                        else if (CreateBasicObjectOp.PolysRight.Contains(this.highlightedPoly))
                        {
                            this.rightSideSelected = true;
                        }
                        else if (CreateBasicObjectOp.PolysFront.Contains(this.highlightedPoly))
                        {
                            this.frontSideSelected = true;
                        }
                        else if (CreateBasicObjectOp.PolysBack.Contains(this.highlightedPoly))
                        {
                            this.backSideSelected = true;
                        }
                    }

                    this.UpdateSidePolySelection();
                    this.highlightedPoly = null;
                }
                this.isInSegMode = false;
                // Confirms the undo key that OnMouseMove created when the drag axis was fixed.
                this.ConfirmTemporaryUndoRedoKey();
            }
            if (e.Button == MouseButtons.Left)
            {
                this.dragStartPt = null;
                this.dragSecondPt = null;
                this.TidyUpObjectMatrix(this.createdCharacter);
            }
            base.OnMouseUp(sender, e);
        }

        /// <summary>
        /// True while any side is picked; OnValueChanged then routes radius edits through
        /// SetSizeCore.
        /// </summary>
        public override bool IsInSizeSettingMode
        {
            get
            {
                return leftSideSelected || rightSideSelected || topSideSelected || bottomSideSelected || frontSideSelected || backSideSelected;
            }
        }

        /// <summary>
        /// Returns a frame on the picked side: the object's base matrix with its translation
        /// replaced by the world position of that side's pole, turned so local +X points out of the
        /// side. Top uses -Y, bottom +Y, left -X, right +X, front -Z and back +Z, the directions
        /// CreateComponentStatic sorts polygons by. With radius 2 and top picked, the origin is
        /// component point (0, -2, 0) and RotationZ(-90°) maps +X to -Y.
        /// </summary>
        public override Matrix GetSideSettingMatrix()
        {
            Matrix ret = this.createdCharacter.character.baseMatrix;
            float radius = this.CreatedRadius;

            Vector3 v = Vector3.Zero;
            // With no side picked, v stays zero and the frame sits at the component origin.
            if (topSideSelected) v = new Vector3(0, -radius, 0);
            else if (bottomSideSelected) v = new Vector3(0, radius, 0);
            else if (leftSideSelected) v = new Vector3(-radius, 0, 0);
            else if (rightSideSelected) v = new Vector3(radius, 0, 0);
            else if (frontSideSelected) v = new Vector3(0, 0, -radius);
            else if (backSideSelected) v = new Vector3(0, 0, radius);
            v = Vector3.TransformCoordinate(v, ((Component)createdCharacter.components[0]).frame.CombinedTransformationMatrix);
            ret.M41 = v.X;
            ret.M42 = v.Y;
            ret.M43 = v.Z;


            // Each rotation is multiplied in on the left, which turns the axes but leaves the
            // translation set above unchanged.
            if (leftSideSelected) ret = Matrix.RotationZ(Geometry.DegreeToRadian(180.0f)) * ret;
            else if (rightSideSelected) ret = ret;
            else if (topSideSelected) ret = Matrix.RotationZ(-Geometry.DegreeToRadian(90.0f)) * ret;
            else if (bottomSideSelected) ret = Matrix.RotationZ(Geometry.DegreeToRadian(90.0f)) * ret;
            else if (frontSideSelected) ret = Matrix.RotationY(Geometry.DegreeToRadian(90.0f)) * ret;
            else if (backSideSelected) ret = Matrix.RotationY(-Geometry.DegreeToRadian(90.0f)) * ret;

            return ret;
        }

        /// <summary>
        /// Resizes from a move of the top or bottom side, converting the move into the picked
        /// side's frame and using its X part as how far the side moves out. For bottom with radius
        /// 1 and v.X = 0.5: rad1 = 1.5, newRadBase = 2.5, AssignSize receives 1.25 and the centre
        /// shifts 0.25 along Y. The vertices are then rescaled through OnObjectRadiusValueChanged
        /// and the base translation set to the shifted centre.
        /// </summary>
        public void SetSize_Old(Vector3 vMoveIn, ReferenceVector3 snapPt)
        {
            // A copy of the snap point is kept in refSnapPt before snapPt.v is rewritten in place
            // into component space.
            if (snapPt != null) refSnapPt = new ReferenceVector3(snapPt.v);
            else refSnapPt = null;
            Matrix combMat = ((Component)createdCharacter.components[0]).frame.CombinedTransformationMatrix;
            Vector3 vMove = Vector3.TransformNormal(vMoveIn, Matrix.Invert(combMat));
            if (snapPt != null) snapPt.v = Vector3.TransformCoordinate(snapPt.v, Matrix.Invert(combMat));

            Matrix matCalc = My3DUtil.NormalizeMatrix(GetSideSettingMatrix() * Matrix.Invert(combMat));

            Vector3 v = Vector3.TransformNormal(vMove, Matrix.Invert(matCalc));

            ReferenceVector3 snapCalc = null;
            if (snapPt != null) snapCalc = new ReferenceVector3(Vector3.TransformCoordinate(snapPt.v, Matrix.Invert(matCalc)));
            bool forceAddition;
            forceAddition = this.modelDesigner.mainForm.Key_Alt_Down ? this.modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated : false;

            if (snapCalc != null && this.modelDesigner.transformManager.motionGismo.selectedAxisIndex3 < 0)
            {
                if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
                {
                    v.X = snapCalc.v.X;
                }
            }

            Vector3 vTranslation = Vector3.Zero;
            Matrix matOld;
            if (bottomSideSelected)
            {
                // The X part counts only when it is above a ten-thousandth of both other parts, so
                // a zero move changes nothing.
                if (Math.Abs(v.X) > 0.0001f * Math.Abs(v.Y) && Math.Abs(v.X) > 0.0001f * Math.Abs(v.Z))
                {
                    float cylHeight = this.CreatedCylinderHeight;

                    float rad1 = Math.Max(v.X, -0.5f * cylHeight) + 0.5f * cylHeight;
                    float newRadBase = rad1 + 0.5f * cylHeight;
                    float translationY = 0.5f * (rad1 - 0.5f * cylHeight);
                    if (newRadBase < 0)
                    {
                        newRadBase = 0;
                        translationY = rad1;
                    }

                    vTranslation = new Vector3(0, translationY, 0);
                    this.modelDesigner.mainForm.bodyModControl.sphereParamControl.AssignSize(0.5f * newRadBase);
                }
            }
            else if (topSideSelected)
            {
                if (Math.Abs(v.X) > 0.0001f * Math.Abs(v.Y) && Math.Abs(v.X) > 0.0001f * Math.Abs(v.Z))
                {
                    float cylHeight = this.CreatedCylinderHeight;

                    float rad1 = Math.Min(-v.X, 0.5f * cylHeight) - 0.5f * cylHeight;
                    float newRadTop = -rad1 + 0.5f * cylHeight;
                    float translationY = 0.5f * (rad1 + 0.5f * cylHeight);
                    if (newRadTop < 0)
                    {
                        newRadTop = 0;
                        translationY = rad1;
                    }
                    vTranslation = new Vector3(0, translationY, 0);
                    this.modelDesigner.mainForm.bodyModControl.sphereParamControl.AssignSize(0.5f * newRadTop);
                }
            }

            // The base matrix read here is written back when no translation results, and the
            // method returns.
            matOld = this.createdCharacter.character.baseMatrix;
            this.OnObjectRadiusValueChanged();
            if (vTranslation == Vector3.Zero)
            {
                this.createdCharacter.character.baseMatrix = matOld;
                return;
            }
            // The component-space centre offset is taken to world space through the combined
            // matrix and becomes the base translation.
            vTranslation = Vector3.TransformCoordinate(vTranslation, combMat);
            Matrix mat = this.createdCharacter.character.baseMatrix;
            mat.M41 = vTranslation.X;
            mat.M42 = vTranslation.Y;
            mat.M43 = vTranslation.Z;
            this.createdCharacter.character.baseMatrix = mat;
            this.createdCharacter.character.UpdateFrameMatrices();
        }
        /// <summary>
        /// Main side-resize routine, driven by gizmo moves in world space, snap points, or an exact
        /// move in refVMove. The move is converted into the picked side's frame, where +X points
        /// out of the side: X grows or shrinks the sphere with the far pole fixed, while Y or Z
        /// changes the radius directly. The new radius goes to the panel, the mesh is rebuilt, and
        /// the centre shifts so the pole opposite the picked side stays in place.
        /// </summary>
        public override void SetSizeCore(Vector3 vMoveIn, ReferenceVector3 snapPt, ReferenceVector3 refVMove)
        {
            // When SetSizeCore_WholeObject reports true it has handled the move, and nothing else
            // happens here.
            if (this.SetSizeCore_WholeObject(ref vMoveIn, snapPt, refVMove)) return;
            // A copy of the snap point is kept in refSnapPt before snapPt.v is rewritten in place
            // into component space.
            if (snapPt != null) refSnapPt = new ReferenceVector3(snapPt.v);
            else refSnapPt = null;
            Matrix combMat = ((Component)createdCharacter.components[0]).frame.CombinedTransformationMatrix;
            Vector3 vMove = Vector3.TransformNormal(vMoveIn, Matrix.Invert(combMat));
            if (snapPt != null) snapPt.v = Vector3.TransformCoordinate(snapPt.v, Matrix.Invert(combMat));

            // matCalc is the side frame expressed in component space with scale removed, and v is
            // the move in that frame. For the top side, whose frame maps +X to -Y, a component
            // move of (0, -0.5, 0) becomes v = (0.5, 0, 0).
            Matrix matCalc = My3DUtil.NormalizeMatrix(GetSideSettingMatrix() * Matrix.Invert(combMat));

            Vector3 v = Vector3.TransformNormal(vMove, Matrix.Invert(matCalc));

            // An explicit move replaces the converted one; it is already in side-frame units, as
            // OnValueChanged supplies it.
            if (refVMove != null) v = refVMove.v;
            
            ReferenceVector3 snapCalc = null;
            if (snapPt != null) snapCalc = new ReferenceVector3(Vector3.TransformCoordinate(snapPt.v, Matrix.Invert(matCalc)));
            bool forceAddition;
            forceAddition = this.modelDesigner.mainForm.Key_Alt_Down ? this.modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated : false;

            // locOldRadius is the panel radius before this change; loc1 in each branch below is
            // twice it, the diameter.
            float locOldRadius = this.CreatedCylinderRadia1;

            // With a snap point and no more than two gizmo axes picked, the move is replaced by
            // one that makes the sphere reach the snap point. The far pole lies at (-2r, 0, 0) in
            // the side frame.
            if (snapCalc != null && this.modelDesigner.transformManager.motionGismo.selectedAxisIndex3 < 0)
            {
                if ((this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
                    && (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1))
                {
                    // In the XY plane, a circle through the far pole with its centre on X and
                    // passing through a snap point at distance L and angle θ from X has radius R =
                    // L / (2 cos θ), so the side moves by 2R - 2r. With r = 1 and snap (1, 0, 0):
                    // L = 3, θ = 0, R = 1.5, v.X = 1. Angles of 85° or more are ignored, keeping
                    // cos θ away from zero.
                    Vector3 vCP1 = new Vector3(-2 * locOldRadius, 0, 0);
                    Vector3 vCP2 = new Vector3(snapCalc.v.X, snapCalc.v.Y, 0);
                    Vector3 vDiff = vCP2 - vCP1;
                    float lengthSelectedPt1 = vDiff.Length();
                    float angleOfCP2 = My3DUtil.GetAngleBetweenTwoVectors(vCP2 - vCP1, new Vector3(1, 0, 0));
                    if (angleOfCP2 < Geometry.DegreeToRadian(85))
                    {
                        float selectedX2 = 0.5f * lengthSelectedPt1 / (float)Math.Cos(angleOfCP2);
                        float rad1 = vCP1.X + 2 * selectedX2;
                        v.X = rad1;
                        v.Y = 0;
                        v.Z = 0;
                    }
                }
                else if ((this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
                    && (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2))
                {
                    // Same construction in the XZ plane.
                    Vector3 vCP1 = new Vector3(-2 * locOldRadius, 0, 0);
                    Vector3 vCP2 = new Vector3(snapCalc.v.X, 0, snapCalc.v.Z);
                    Vector3 vDiff = vCP2 - vCP1;
                    float lengthSelectedPt1 = vDiff.Length();
                    float angleOfCP2 = My3DUtil.GetAngleBetweenTwoVectors(vCP2 - vCP1, new Vector3(1, 0, 0));
                    if (angleOfCP2 < Geometry.DegreeToRadian(85))
                    {
                        float selectedX2 = 0.5f * lengthSelectedPt1 / (float)Math.Cos(angleOfCP2);
                        float rad1 = vCP1.X + 2 * selectedX2;
                        v.X = rad1;
                        v.Y = 0;
                        v.Z = 0;
                    }
                }
                else if ((this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
                    && (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2))
                {
                    // In the YZ plane, Y becomes the snap point's distance from the X axis minus
                    // the old radius, which is the radius change itself; v.X is kept.
                    v.Z = 0;
                    v.Y = (float)Math.Sqrt(snapCalc.v.Y * snapCalc.v.Y + snapCalc.v.Z * snapCalc.v.Z) - locOldRadius;
                }
                else if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
                {
                    // For the Y axis alone, Y carries the snap's Y magnitude minus the old radius,
                    // so Y = -1.4 with r = 1 gives 0.4; the Z axis alone feeds its magnitude into
                    // Y the same way, and the X axis alone sets X to the snap's X.
                    v.X = 0;
                    v.Y = Math.Abs(snapCalc.v.Y) - locOldRadius;
                    v.Z = 0;
                }
                else if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)
                {
                    v.X = 0;
                    v.Y = Math.Abs(snapCalc.v.Z) - locOldRadius;
                    v.Z = 0;
                }
                else if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
                {
                    v.X = snapCalc.v.X;
                    v.Y = 0;
                    v.Z = 0;
                }
            }

            Vector3 vTranslation = Vector3.Zero;
            Matrix matOld;
            if (bottomSideSelected)
            {
                // Bottom side (+Y). The X part moves the side: the new diameter is 2r + v.X, held
                // at 0 or more. A move beyond -2r asks HandleSideToggle to switch sides (never for
                // explicit moves) and sets the size to zero. With r = 1 and v.X = 1 the diameter
                // is 3, giving radius 1.5.
                float loc1 = 2 * locOldRadius;
                float xRadiusOfBaseBranch = 0;
                bool baseBranchMoved = false;
                if (Math.Abs(v.X) > 0.0001f * Math.Abs(v.Y) && Math.Abs(v.X) > 0.0001f * Math.Abs(v.Z))
                {
                    float newRadBase = Math.Max(v.X, -loc1) + 0.5f * loc1 + 0.5f * loc1;
                    if (newRadBase < 0)
                    {
                        newRadBase = 0;
                    }

                    bool neegativeBasedSwitchToPositiveApex = v.X < -loc1;
                    HandleSideToggle(neegativeBasedSwitchToPositiveApex && refVMove == null);

                    if (neegativeBasedSwitchToPositiveApex) newRadBase = 0;
                    xRadiusOfBaseBranch = 0.5f * newRadBase;
                    baseBranchMoved = true;
                }

                // The Y or Z part sets the radius directly, using Y when it is larger and
                // otherwise -Z: radius 1 with v.Y = 0.5 becomes 1.5, and the result stays at 0 or
                // more.
                float yRadiusOfHeadBranch = 0;
                bool headBranchMoved = false;
                if (Math.Abs(v.Y) > 0.0001f * Math.Abs(v.X) || Math.Abs(v.Z) > 0.0001f * Math.Abs(v.X))
                {
                    float inv;
                    if (Math.Abs(v.Y) > Math.Abs(v.Z)) inv = v.Y; else inv = -v.Z;
                    yRadiusOfHeadBranch = Math.Max(0, locOldRadius + inv);
                    headBranchMoved = true;
                }

                // When both parts moved, the larger radius wins; otherwise the one that moved is
                // used.
                float choosenRadius = Math.Max(xRadiusOfBaseBranch, yRadiusOfHeadBranch);
                if (baseBranchMoved && headBranchMoved)
                {
                    choosenRadius = Math.Max(xRadiusOfBaseBranch, yRadiusOfHeadBranch);
                }
                else if (baseBranchMoved)
                {
                    choosenRadius = xRadiusOfBaseBranch;
                }
                else if (headBranchMoved)
                {
                    choosenRadius = yRadiusOfHeadBranch;
                }

                if (baseBranchMoved || headBranchMoved)
                {
                    // The centre moves by R - r along +Y, which keeps the -Y pole in place: with r
                    // = 1 and R = 1.5 it shifts 0.5 and the pole stays at -1.5 + 0.5 = -1.
                    float translationY = 0.5f * (2 * choosenRadius - 0.5f * loc1 - 0.5f * loc1);
                    vTranslation = new Vector3(0, translationY, 0);
                    this.modelDesigner.mainForm.bodyModControl.sphereParamControl.AssignSize(choosenRadius);
                }
            }
            else if (topSideSelected)
            {
                // Top side (-Y) mirrors the bottom case with the same new diameter 2r + v.X; the
                // centre shift r - R along Y keeps the +Y pole in place.
                float loc1 = 2 * locOldRadius;
                float xRadiusOfTopBranch = 0;
                bool topBranchMoved = false;
                if (Math.Abs(v.X) > 0.0001f * Math.Abs(v.Y) && Math.Abs(v.X) > 0.0001f * Math.Abs(v.Z))
                {
                    float newRadTop = -(Math.Min(-v.X, loc1) - 0.5f * loc1) + 0.5f * loc1;
                    if (newRadTop < 0)
                    {
                        newRadTop = 0;
                    }

                    bool neegativeBasedSwitchToPositiveApex = -v.X > loc1;
                    HandleSideToggle(neegativeBasedSwitchToPositiveApex && refVMove == null);

                    if (neegativeBasedSwitchToPositiveApex) newRadTop = 0;
                    xRadiusOfTopBranch = 0.5f * newRadTop;
                    topBranchMoved = true;
                }

                float yRadiusOfHeadBranch = 0;
                bool headBranchMoved = false;
                if (Math.Abs(v.Y) > 0.0001f * Math.Abs(v.X) || Math.Abs(v.Z) > 0.0001f * Math.Abs(v.X))
                {
                    float inv;
                    if (Math.Abs(v.Y) > Math.Abs(v.Z)) inv = v.Y; else inv = -v.Z;
                    yRadiusOfHeadBranch = Math.Max(0, locOldRadius + inv);
                    headBranchMoved = true;
                }

                float choosenRadius = Math.Max(xRadiusOfTopBranch, yRadiusOfHeadBranch);
                if (topBranchMoved && headBranchMoved)
                {
                    choosenRadius = Math.Max(xRadiusOfTopBranch, yRadiusOfHeadBranch);
                }
                else if (topBranchMoved)
                {
                    choosenRadius = xRadiusOfTopBranch;
                }
                else if (headBranchMoved)
                {
                    choosenRadius = yRadiusOfHeadBranch;
                }

                if (topBranchMoved || headBranchMoved)
                {
                    float translationY = 0.5f * (0.5f * loc1 - 2 * choosenRadius + 0.5f * loc1);
                    vTranslation = new Vector3(0, translationY, 0);
                    this.modelDesigner.mainForm.bodyModControl.sphereParamControl.AssignSize(choosenRadius);
                }
            }

            else if (rightSideSelected)
            {
                // Right side (+X): same radius rules, and the centre shift R - r along X keeps the
                // -X pole in place.
                float loc1 = 2 * locOldRadius;
                float xRadiusOfRightBranch = 0;
                bool rightBranchMoved = false;
                if (Math.Abs(v.X) > 0.0001f * Math.Abs(v.Y) && Math.Abs(v.X) > 0.0001f * Math.Abs(v.Z))
                {
                    float newRadRight = Math.Max(v.X, -loc1) + 0.5f * loc1 + 0.5f * loc1;
                    if (newRadRight < 0)
                    {
                        newRadRight = 0;
                    }

                    bool neegativeBasedSwitchToPositiveApex = v.X < -loc1;
                    HandleSideToggle(neegativeBasedSwitchToPositiveApex && refVMove == null);

                    if (neegativeBasedSwitchToPositiveApex) newRadRight = 0;
                    xRadiusOfRightBranch = 0.5f * newRadRight;
                    rightBranchMoved = true;
                }

                float yRadiusOfSingleMovingBranch = 0;
                bool singleBranchMoved = false;
                if (Math.Abs(v.Y) > 0.0001f * Math.Abs(v.X) || Math.Abs(v.Z) > 0.0001f * Math.Abs(v.X))
                {
                    float mod;
                    if (Math.Abs(v.Y) > Math.Abs(v.Z)) mod = v.Y; else mod = -v.Z;
                    yRadiusOfSingleMovingBranch = Math.Max(0, locOldRadius + mod);
                    singleBranchMoved = true;
                }

                float choosenRadius = Math.Max(xRadiusOfRightBranch, yRadiusOfSingleMovingBranch);
                if (rightBranchMoved && singleBranchMoved)
                {
                    choosenRadius = Math.Max(xRadiusOfRightBranch, yRadiusOfSingleMovingBranch);
                }
                else if (rightBranchMoved)
                {
                    choosenRadius = xRadiusOfRightBranch;
                }
                else if (singleBranchMoved)
                {
                    choosenRadius = yRadiusOfSingleMovingBranch;
                }

                if (rightBranchMoved || singleBranchMoved)
                {
                    float translationX = 0.5f * (2 * choosenRadius - 0.5f * loc1 - 0.5f * loc1);
                    vTranslation = new Vector3(translationX, 0, 0);
                    this.modelDesigner.mainForm.bodyModControl.sphereParamControl.AssignSize(choosenRadius);
                }
            }

            else if (leftSideSelected)
            {
                // Left side (-X): same radius rules, and the centre shift r - R along X keeps the
                // +X pole in place.
                float loc1 = 2 * locOldRadius;
                float xRadiusOfLeftBranch = 0;
                bool leftBranchMoved = false;
                if (Math.Abs(v.X) > 0.0001f * Math.Abs(v.Y) && Math.Abs(v.X) > 0.0001f * Math.Abs(v.Z))
                {
                    float newRadLeft = -(Math.Min(-v.X, loc1) - 0.5f * loc1) + 0.5f * loc1;
                    if (newRadLeft < 0)
                    {
                        newRadLeft = 0;
                    }

                    bool neegativeBasedSwitchToPositiveApex = -v.X > loc1;
                    HandleSideToggle(neegativeBasedSwitchToPositiveApex && refVMove == null);

                    if (neegativeBasedSwitchToPositiveApex) newRadLeft = 0;
                    xRadiusOfLeftBranch = 0.5f * newRadLeft;
                    leftBranchMoved = true;
                }

                float yRadiusOfSingleMovingBranch = 0;
                bool singleBranchMoved = false;
                if (Math.Abs(v.Y) > 0.0001f * Math.Abs(v.X) || Math.Abs(v.Z) > 0.0001f * Math.Abs(v.X))
                {
                    float mod;
                    if (Math.Abs(v.Y) > Math.Abs(v.Z)) mod = v.Y; else mod = -v.Z;
                    yRadiusOfSingleMovingBranch = Math.Max(0, locOldRadius + mod);
                    singleBranchMoved = true;
                }

                float choosenRadius = Math.Max(xRadiusOfLeftBranch, yRadiusOfSingleMovingBranch);
                if (leftBranchMoved && singleBranchMoved)
                {
                    choosenRadius = Math.Max(xRadiusOfLeftBranch, yRadiusOfSingleMovingBranch);
                }
                else if (leftBranchMoved)
                {
                    choosenRadius = xRadiusOfLeftBranch;
                }
                else if (singleBranchMoved)
                {
                    choosenRadius = yRadiusOfSingleMovingBranch;
                }

                if (leftBranchMoved || singleBranchMoved)
                {
                    float translationX = 0.5f * (0.5f * loc1 - 2 * choosenRadius + 0.5f * loc1);
                    vTranslation = new Vector3(translationX, 0, 0);
                    this.modelDesigner.mainForm.bodyModControl.sphereParamControl.AssignSize(choosenRadius);
                }
            }

            else if (backSideSelected)
            {
                // Back side (+Z): same radius rules, and the centre shift R - r along Z keeps the
                // -Z pole in place.
                float loc1 = 2 * locOldRadius;
                float xRadiusOfBackBranch = 0;
                bool backBranchMoved = false;
                if (Math.Abs(v.X) > 0.0001f * Math.Abs(v.Y) && Math.Abs(v.X) > 0.0001f * Math.Abs(v.Z))
                {
                    float newRadBack = Math.Max(v.X, -loc1) + 0.5f * loc1 + 0.5f * loc1;
                    if (newRadBack < 0)
                    {
                        newRadBack = 0;
                    }

                    bool neegativeBasedSwitchToPositiveApex = v.X < -loc1;
                    HandleSideToggle(neegativeBasedSwitchToPositiveApex && refVMove == null);

                    if (neegativeBasedSwitchToPositiveApex) newRadBack = 0;
                    xRadiusOfBackBranch = 0.5f * newRadBack;
                    backBranchMoved = true;
                }

                float zRadiusOfSingleMovingBranch = 0;
                bool singleBranchMoved = false;
                if (Math.Abs(v.Y) > 0.0001f * Math.Abs(v.X) || Math.Abs(v.Z) > 0.0001f * Math.Abs(v.X))
                {
                    float inv;
                    if (Math.Abs(v.Y) > Math.Abs(v.Z)) inv = v.Y; else inv = -v.Z;
                    zRadiusOfSingleMovingBranch = Math.Max(0, locOldRadius + inv);
                    singleBranchMoved = true;
                }

                float choosenRadius = Math.Max(xRadiusOfBackBranch, zRadiusOfSingleMovingBranch);
                if (backBranchMoved && singleBranchMoved)
                {
                    choosenRadius = Math.Max(xRadiusOfBackBranch, zRadiusOfSingleMovingBranch);
                }
                else if (backBranchMoved)
                {
                    choosenRadius = xRadiusOfBackBranch;
                }
                else if (singleBranchMoved)
                {
                    choosenRadius = zRadiusOfSingleMovingBranch;
                }

                if (backBranchMoved || singleBranchMoved)
                {
                    float translationZ = 0.5f * (2 * choosenRadius - 0.5f * loc1 - 0.5f * loc1);
                    vTranslation = new Vector3(0, 0, translationZ);
                    this.modelDesigner.mainForm.bodyModControl.sphereParamControl.AssignSize(choosenRadius);
                }
            }
            else if (frontSideSelected)
            {
                // Front side (-Z): same radius rules, and the centre shift r - R along Z keeps the
                // +Z pole in place.
                float loc1 = 2 * locOldRadius;
                float xRadiusOfFrontBranch = 0;
                bool frontBranchMoved = false;
                if (Math.Abs(v.X) > 0.0001f * Math.Abs(v.Y) && Math.Abs(v.X) > 0.0001f * Math.Abs(v.Z))
                {
                    float newRadFront = -(Math.Min(-v.X, loc1) - 0.5f * loc1) + 0.5f * loc1;
                    if (newRadFront < 0)
                    {
                        newRadFront = 0;
                    }

                    bool neegativeBasedSwitchToPositiveApex = -v.X > loc1;
                    HandleSideToggle(neegativeBasedSwitchToPositiveApex && refVMove == null);

                    if (neegativeBasedSwitchToPositiveApex) newRadFront = 0;
                    xRadiusOfFrontBranch = 0.5f * newRadFront;
                    frontBranchMoved = true;
                }

                float zRadiusOfSingleMovingBranch = 0;
                bool singleBranchMoved = false;
                if (Math.Abs(v.Y) > 0.0001f * Math.Abs(v.X) || Math.Abs(v.Z) > 0.0001f * Math.Abs(v.X))
                {
                    float inv;
                    if (Math.Abs(v.Y) > Math.Abs(v.Z)) inv = v.Y; else inv = -v.Z;
                    zRadiusOfSingleMovingBranch = Math.Max(0, locOldRadius + inv);
                    singleBranchMoved = true;
                }

                float choosenRadius = Math.Max(xRadiusOfFrontBranch, zRadiusOfSingleMovingBranch);
                if (frontBranchMoved && singleBranchMoved)
                {
                    choosenRadius = Math.Max(xRadiusOfFrontBranch, zRadiusOfSingleMovingBranch);
                }
                else if (frontBranchMoved)
                {
                    choosenRadius = xRadiusOfFrontBranch;
                }
                else if (singleBranchMoved)
                {
                    choosenRadius = zRadiusOfSingleMovingBranch;
                }

                if (frontBranchMoved || singleBranchMoved)
                {
                    float translationZ = 0.5f * (0.5f * loc1 - 2 * choosenRadius + 0.5f * loc1);
                    vTranslation = new Vector3(0, 0, translationZ);
                    this.modelDesigner.mainForm.bodyModControl.sphereParamControl.AssignSize(choosenRadius);
                }
            }

            // The rebuild reads the newly assigned size from the panel; the base matrix read just
            // before it is written back when no shift is needed.
            matOld = this.createdCharacter.character.baseMatrix;
            this.OnObjectParamValueChanged();
            if (vTranslation == Vector3.Zero)
            {
                this.createdCharacter.character.baseMatrix = matOld;
                return;
            }
            // The shift is a point in component space; the combined matrix, taken before the
            // rebuild, turns it into the world position of the new centre, which replaces the base
            // translation before the frame matrices are recomputed.
            vTranslation = Vector3.TransformCoordinate(vTranslation, combMat);
            Matrix mat = this.createdCharacter.character.baseMatrix;
            mat.M41 = vTranslation.X;
            mat.M42 = vTranslation.Y;
            mat.M43 = vTranslation.Z;
            this.createdCharacter.character.baseMatrix = mat;
            this.createdCharacter.character.UpdateFrameMatrices();
        }

        /// <summary>
        /// Marks the picked side's polygons as selected on the created component and clears every
        /// other polygon. If a side is picked but its list is empty, every polygon is selected. The
        /// lists are the static ones, so this has to run after the latest mesh build has refilled
        /// them.
        /// </summary>
        protected override void UpdateSidePolySelection()
        {
            if (canSelectSidePolys)
            {
                Component component = (Component)createdCharacter.components[0];

                foreach (BasePolygon cPoly in component.ar_Polys)
                {
                    ((Polygon)cPoly).selected = false;
                }

                // An empty list stands in when no side is picked, which leaves every polygon
                // unselected.
                ArrayList selectedPolys = new ArrayList();
                if (topSideSelected) selectedPolys = CreateBasicObjectOp.PolysTop;
                else if (bottomSideSelected) selectedPolys = CreateBasicObjectOp.PolysBottom;
                else if (leftSideSelected) selectedPolys = CreateBasicObjectOp.PolysLeft;
                else if (rightSideSelected) selectedPolys = CreateBasicObjectOp.PolysRight;
                else if (frontSideSelected) selectedPolys = CreateBasicObjectOp.PolysFront;
                else if (backSideSelected) selectedPolys = CreateBasicObjectOp.PolysBack;

                foreach (object cPoly in selectedPolys)
                {
                    ((Polygon)cPoly).selected = true;
                }
                if (selectedPolys.Count == 0)
                {
                    if (topSideSelected || bottomSideSelected || leftSideSelected || rightSideSelected || frontSideSelected || backSideSelected)
                    {
                        foreach (BasePolygon cPoly in component.ar_Polys)
                        {
                            ((Polygon)cPoly).selected = true;
                        }
                    }
                }

                component.changeFlags.subObjectSelectionChanged = true;
                component.UpdateElementsRenderInfo();
            }

        }

        /// <summary>
        /// CreatedCylinderHeight is twice the panel radius, the diameter; the three properties
        /// after it return the panel radius itself.
        /// </summary>
        private float CreatedCylinderHeight
        {
            get
            {
                float height = 2 * this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value;
                return height;
            }
        }
        private float CreatedCylinderRadia1
        {
            get
            {
                float radius = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value;
                return radius;
            }
        }
        private float CreatedCylinderRadia2
        {
            get
            {
                float radius = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value;
                return radius;
            }
        }
        private float CreatedRadius
        {
            get
            {
                float radius = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value;
                return radius;
            }
        }

        /// <summary>
        /// Receives edits from the panel's value controls. With a side picked and the radius pair
        /// as sender, the edit is undone on the control and replayed as a side move of twice the
        /// change along the side frame's X, so the far pole stays in place: 1 to 1.5 gives v.X = 1,
        /// a new radius of 1.5 and a 0.5 shift. Other edits are applied to the sender, which must
        /// be an NTxtUnitPair, and the mesh is rebuilt.
        /// </summary>
        public override void OnValueChanged(object sender, float valOld, float valNew)
        {
            bool proc = false;
            if (this.IsInSizeSettingMode && sender == modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius)
            {
                proc = true;
                modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value = valOld;
                Vector3 vMove = new Vector3(2 * (valNew - valOld), 0, 0);
                SetSizeCore(Vector3.Zero, null, new ReferenceVector3(vMove));
            }
            if (proc == false)
            {
                ((NTxtUnitPair)sender).Value = valNew;
                this.OnObjectParamValueChanged();
            }
            // Both paths end by flagging the selection as changed and updating the transform
            // manager.
            modelDesigner.changeFlags.selectionChanged = true;
            modelDesigner.transformManager.Update();
            base.OnValueChanged(sender, valOld, valNew);
        }

        /// <summary>
        /// Polygon screen rectangles depend on the view, so they are marked for recomputation when
        /// it changes.
        /// </summary>
        public override void OnViewChanged()
        {
            if (this.canSelectSidePolys)
            {
                this.createdCharacter.updatePolyScrRectRequired = true;
            }
            base.OnViewChanged();
        }

        /// <summary>
        /// Creates a new component and a one-entry material list, holding the given material or the
        /// library default when none is given, and builds the sphere into them.
        /// </summary>
        public static void CreateComponentStatic(ModelDesigner modelDesigner, bool quadCap, float radius, int slices, int stacks, int style, LanlaNor.SkinMaterial mtrlIn, out Component component, out ArrayList materials)
        {
            component = new Component();
            materials = new ArrayList();
            LanlaNor.SkinMaterial material;
            if (mtrlIn != null) material = mtrlIn;
            else material = CreateBasicObjectOp.GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials);

            materials.Add(material);
            CreateComponentStatic(quadCap, component, materials, radius, slices, stacks, style);
        }
        /// <summary>
        /// Builds a sphere of latitude rings around the origin into an empty component. Stack 0 is
        /// the -Y pole and stack stacks-1 the +Y pole, each a single vertex; the stacks between are
        /// rings of slices vertices. Without quad cap the pole bands are triangle fans and the rest
        /// quads; with quad cap the poles and fans are left out and Util.QuadCap is run on the two
        /// open rings. Smooth groups, UVs and material follow, and the six static side lists are
        /// refilled from polygon normals.
        /// </summary>
        private static void CreateComponentStatic(bool quadCap, Component component, ArrayList materials, float radius, int slices, int stacks, int style)
        {
            // The static lists are cleared first; the polygons are sorted into them again at the
            // end.
            PolysTop.Clear();
            PolysBottom.Clear();
            PolysLeft.Clear();
            PolysRight.Clear();
            PolysFront.Clear();
            PolysBack.Clear();

            ReferenceFloat newSize = null;
            // Radii below 1 are built at radius 1 and scaled down at the end by setting each
            // vertex to length newSize: for 0.2 every vertex ends 0.2 from the origin, and 0 puts
            // every vertex at the origin.
            if (radius < 1)
            {
                newSize = new ReferenceFloat(radius);
                radius = 1;
            }

            LanlaNor.SkinMaterial material = (LanlaNor.SkinMaterial)materials[0];
            // Two poles plus (stacks - 2) rings of vertices; edges are slices per ring plus slices
            // per band of vertical edges; polygons are one per slice per band. For 8 slices and 5
            // stacks that is 26 vertices, 24 + 32 = 56 edges and 32 polygons; quad cap removes the
            // 2 poles, 16 spoke edges and 16 fan triangles, leaving 24, 40 and 16.
            int numVerts = 2 + (stacks - 2) * slices;
            if (quadCap) numVerts -= 2;
            component.ExpandVertexArray(numVerts);

            for (int i = 0; i < numVerts; i++)
            {
                component.AddVertexIntoArray(new Vertex(component));
            }
            int numEdges = (stacks - 2) * slices + (stacks - 1) * slices;
            if (quadCap) numEdges -= (2 * slices);
            component.ExpandEdgeArray(numEdges);
            for (int i = 0; i < numEdges; i++)
            {
                component.AddEdgeIntoArray(new Edge(component));
            }
            int numPolys = (stacks - 1) * slices;
            if (quadCap) numPolys -= (2 * slices);
            component.ExpandPolyArray(numPolys);
            for (int i = 0; i < numPolys; i++)
            {
                component.AddPolyIntoArray(new Polygon(component));
            }

            // subdivision is a quarter of the slice count, rounded down. With quad cap and an odd
            // subdivision every ring turns by half a slice, -π / slices: 12 slices give
            // subdivision 3 and a turn of -15°, while 8 slices give 2 and no turn.
            int subdivision;
            subdivision = slices / 4;
            int vertexIndex = 0;

            // Vertices of each stack in order: one for a pole, none for a pole left out by quad
            // cap, slices for a ring.
            ArrayList[] vertexArraysSave = new ArrayList[stacks];

            float offset = 0;
            if (quadCap)
            {
                if (subdivision % 2 != 0)
                    offset = -(float)Math.PI / slices;
            }

            for (int stack = 0; stack < stacks; stack++)
            {
                vertexArraysSave[stack] = new ArrayList();
                if (stack == 0)
                {
                    if (!quadCap)
                    {
                        // The pole
                        Vertex v0 = (Vertex)component.ar_Vertexs[vertexIndex]; vertexIndex++;
                        vertexArraysSave[stack].Add(v0);
                        v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX = new Vector3(0, -radius, 0);
                    }
                }
                else if (stack == stacks - 1)
                {
                    if (!quadCap)
                    {
                        // The other pole
                        Vertex v0 = (Vertex)component.ar_Vertexs[vertexIndex]; vertexIndex++;
                        vertexArraysSave[stack].Add(v0);
                        v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX = new Vector3(0, radius, 0);
                    }
                }
                else
                {
                    // The polar angle runs evenly from 0 to π over the stacks. Style 1 pulls rings
                    // toward the poles: with 5 stacks, stack 1 at π/4 becomes π/2 * 0.5² = π/8.
                    // Both CreateComponent overrides in this class pass style 0.
                    float thetaStack = stack * (float)Math.PI / (stacks - 1);
                    if (style == 1 && stack != 0 && stack != (stacks - 1))
                    {
                        float maxTheta = (float)Math.PI / 2;

                        float diffTheta = thetaStack - maxTheta;
                        int diffThetaSign = Math.Sign(diffTheta);
                        float normalizedTheta = Math.Abs(diffTheta / maxTheta);
                        normalizedTheta = 1 - normalizedTheta;
                        diffTheta = maxTheta * normalizedTheta * normalizedTheta;
                        if (diffThetaSign < 0) thetaStack = diffTheta;
                        else thetaStack = (float)Math.PI - diffTheta;
                    }

                    // rXZ is the ring's height and y its horizontal radius: radius 1 at π/2 gives
                    // height 0 and ring radius 1. Positions are (y sin θ, rXZ, y cos θ), so with 4
                    // slices that ring is (0,0,1), (1,0,0), (0,0,-1), (-1,0,0).
                    float rXZ = -radius * (float)(Math.Cos(thetaStack));
                    float y = radius * (float)Math.Sin(thetaStack);

                    for (int slice = 0; slice < slices; slice++)
                    {
                        Vertex v = (Vertex)component.ar_Vertexs[vertexIndex]; vertexIndex++;
                        vertexArraysSave[stack].Add(v);
                        float theta = slice * 2.0f * (float)Math.PI / slices;
                        if (quadCap)
                            theta += offset;
                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = new Vector3(y * (float)Math.Sin(theta), rXZ, y * (float)Math.Cos(theta));
                    }
                }
            }

            // First edge pass: each ring gets slices edges joining neighbours with wrap-around,
            // and edgeArrays1[k] belongs to ring k + 1. AddEdge registers each edge with both of
            // its end vertices.
            int edgeIndex = 0;
            ArrayList[] edgeArrays1 = new ArrayList[stacks - 2];
            for (int stack = 0; stack < stacks - 2; stack++)
            {
                edgeArrays1[stack] = new ArrayList();
                ArrayList vertexArray = vertexArraysSave[stack + 1];

                for (int i = 0; i < vertexArray.Count; i++)
                {
                    Edge e = (Edge)component.ar_Edges[edgeIndex]; edgeIndex++;
                    edgeArrays1[stack].Add(e);
                    Vertex v0 = (Vertex)vertexArray[i];
                    Vertex v1 = (Vertex)vertexArray[(i + 1) % vertexArray.Count];

                    component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertA = v0.vertexIndexInArray;
                    component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertB = v1.vertexIndexInArray;
                    BaseVertex.AddEdge(BaseEdge.GetVertA(e), e);
                    BaseVertex.AddEdge(BaseEdge.GetVertB(e), e);
                }
            }

            // Second edge pass: slices vertical edges per band between stack k and k + 1, where a
            // pole side reuses its single vertex, which makes the fan spokes. With quad cap the
            // first and last bands are skipped and their entries stay null.
            ArrayList[] edgeArrays2 = new ArrayList[stacks - 1];
            for (int stack = 0; stack < stacks - 1; stack++)
            {
                if (!quadCap || (stack != 0 && stack != stacks - 2))
                {
                    edgeArrays2[stack] = new ArrayList();
                    ArrayList vertexArray1 = vertexArraysSave[stack];
                    ArrayList vertexArray2 = vertexArraysSave[stack + 1];
                    for (int i = 0; i < slices; i++)
                    {
                        Edge e = (Edge)component.ar_Edges[edgeIndex]; edgeIndex++;
                        edgeArrays2[stack].Add(e);
                        Vertex v1, v2;
                        if (vertexArray1.Count == 1) v1 = (Vertex)vertexArray1[0];
                        else v1 = (Vertex)vertexArray1[i];
                        if (vertexArray2.Count == 1) v2 = (Vertex)vertexArray2[0];
                        else v2 = (Vertex)vertexArray2[i];
                        component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertA = v1.vertexIndexInArray;
                        component.ar_EdgeGeometryInfos[e.edgeIndexInArray].vertB = v2.vertexIndexInArray;
                        BaseVertex.AddEdge(BaseEdge.GetVertA(e), e);
                        BaseVertex.AddEdge(BaseEdge.GetVertB(e), e);
                    }
                }
            }

            // Polygons per band. Band 0 is a fan around the -Y pole and band stacks-2 a fan around
            // the +Y pole, both left as empty lists with quad cap; middle bands are quads with
            // vertices ordered upper i, lower i, lower i+1, upper i+1 and edges in matching order.
            // The sorting into PolysTop and PolysBottom here is provisional, since the lists are
            // rebuilt from normals at the end.
            int polyIndex = 0;
            ArrayList[] polyArrays = new ArrayList[stacks - 1];
            for (int stack = 0; stack < stacks - 1; stack++)
            {
                polyArrays[stack] = new ArrayList();
                if (stack == 0)
                {
                    if (!quadCap)
                    {
                        ArrayList edgeArray1 = edgeArrays2[stack];
                        ArrayList edgeArray2 = edgeArrays1[stack];
                        ArrayList vertexArray1 = vertexArraysSave[stack];
                        ArrayList vertexArray2 = vertexArraysSave[stack + 1];

                        for (int i = 0; i < slices; i++)
                        {
                            Polygon p = (Polygon)component.ar_Polys[polyIndex]; polyIndex++;
                            PolysTop.Add(p);
                            polyArrays[stack].Add(p);
                            Edge e0 = (Edge)edgeArray1[i];
                            Edge e1 = (Edge)edgeArray1[(i + 1) % slices];
                            Edge e2 = (Edge)edgeArray2[i];
                            p.AssignEdges(e0, e1, e2);
                            Vertex v0 = (Vertex)vertexArray2[i];
                            Vertex v1 = (Vertex)vertexArray1[0];
                            Vertex v2 = (Vertex)vertexArray2[(i + 1) % slices];

                            p.SetPolygonVertices(v0, v1, v2);
                        }
                    }
                }
                else if (stack == stacks - 2)
                {
                    if (!quadCap)
                    {
                        ArrayList edgeArray1 = edgeArrays2[stack];
                        ArrayList edgeArray2 = edgeArrays1[stack - 1];
                        ArrayList vertexArray1 = vertexArraysSave[stack];
                        ArrayList vertexArray2 = vertexArraysSave[stack + 1];

                        for (int i = 0; i < slices; i++)
                        {
                            Polygon p = (Polygon)component.ar_Polys[polyIndex]; polyIndex++;
                            PolysBottom.Add(p);
                            polyArrays[stack].Add(p);
                            Edge e0 = (Edge)edgeArray1[i];
                            Edge e1 = (Edge)edgeArray2[i];
                            Edge e2 = (Edge)edgeArray1[(i + 1) % slices];
                            p.AssignEdges(e0, e1, e2);
                            Vertex v0 = (Vertex)vertexArray2[0];
                            Vertex v1 = (Vertex)vertexArray1[i];
                            Vertex v2 = (Vertex)vertexArray1[(i + 1) % slices];
                            p.SetPolygonVertices(v0, v1, v2);
                        }
                    }
                }
                else
                {
                    ArrayList edgeArray1 = edgeArrays2[stack];
                    ArrayList edgeArray2 = edgeArrays1[stack - 1];
                    ArrayList edgeArray3 = edgeArrays1[stack];
                    ArrayList vertexArray1 = vertexArraysSave[stack];
                    ArrayList vertexArray2 = vertexArraysSave[stack + 1];

                    for (int i = 0; i < slices; i++)
                    {
                        Polygon p = (Polygon)component.ar_Polys[polyIndex]; polyIndex++;
                        if (stack < (stacks - 2) / 2) PolysTop.Add(p);
                        if (stacks - 2 - stack < (stacks - 2) / 2) PolysBottom.Add(p);
                        polyArrays[stack].Add(p);
                        Edge e0 = (Edge)edgeArray1[i];
                        Edge e1 = (Edge)edgeArray2[i];
                        Edge e2 = (Edge)edgeArray1[(i + 1) % slices];
                        Edge e3 = (Edge)edgeArray3[i];
                        p.AssignEdges(e0, e1, e2, e3);
                        Vertex v0 = (Vertex)vertexArray2[i];
                        Vertex v1 = (Vertex)vertexArray1[i];
                        Vertex v2 = (Vertex)vertexArray1[(i + 1) % slices];
                        Vertex v3 = (Vertex)vertexArray2[(i + 1) % slices];

                        p.SetPolygonVertices(v0, v1, v2, v3);

                    }
                }
            }

            // Each ring edge gets the polygon of the band below it as A and of the band above it
            // as B; an empty band under quad cap gives null.
            for (int stack = 0; stack < stacks - 2; stack++)
            {
                ArrayList edgeArray = edgeArrays1[stack];
                ArrayList polyArray1 = polyArrays[stack];
                ArrayList polyArray2 = polyArrays[stack + 1];

                for (int i = 0; i < slices; i++)
                {
                    Edge e = (Edge)edgeArray[i];
                    e.SetPolyA(polyArray1.Count > 0 ? (Polygon)polyArray1[i] : null);
                    e.SetPolyB(polyArray2.Count > 0 ? (Polygon)polyArray2[i] : null);
                }
            }

            // Vertical edge i sits between polygons i - 1 and i of its band; (slices + i - 1) %
            // slices pairs edge 0 with the last polygon.
            for (int stack = 0; stack < stacks - 1; stack++)
            {
                if (!quadCap || (stack != 0 && stack != stacks - 2))
                {
                    ArrayList edgeArray = edgeArrays2[stack];
                    ArrayList polyArray = polyArrays[stack];

                    for (int i = 0; i < slices; i++)
                    {
                        Edge e = (Edge)edgeArray[i];
                        e.SetPolyA((Polygon)polyArray[(slices + i - 1) % slices]);
                        e.SetPolyB((Polygon)polyArray[i]);
                    }
                }
            }

            //define smooth groups for each vertices.
            foreach (BaseVertex baseVertex in component.ar_Vertexs)
            {
                // Each vertex starts with one smooth group and one attaching group, both holding
                // every polygon around it.
                Vertex vertex = (Vertex)baseVertex;
                ArrayList arPolys = BaseVertex.GetAllPolysFromEdges(vertex);
                VertexSmoothGroup smoothGroup = new VertexSmoothGroup();
                VertexSmoothGroup.AddPolys(ref smoothGroup, arPolys);
                BaseVertex.AddSmoothGroup(vertex, ref smoothGroup);
                VertexAttachingGroup attachingGroup = new VertexAttachingGroup();
                VertexAttachingGroup.AssignPolys(ref attachingGroup, arPolys);
                BaseVertex.AssignAttachingGroup(vertex, ref attachingGroup);
                BaseVertex.AssignAttachingSmoothGroup(vertex);
            }

            // UVs: v is the angle from +Y divided by π, so rings near +Y approach 0 and the -Y
            // pole gets 1; u is the signed angle around +Y from the seam direction +Z, turned by
            // the ring offset under quad cap, divided by 2π. Poles get u = 0.5.
            for (int stack = 0; stack < stacks; stack++)
            {
                ArrayList vertexArray = vertexArraysSave[stack];
                if (stack == 0)
                {
                    if (!quadCap)
                    {
                        Vertex vertexTop = (Vertex)vertexArray[0];
                        vertexTop.component.ar_VertexAttachingGroupInfos[vertexTop.vertexIndexInArray].attachingGroup0.u = 0.5f;
                        vertexTop.component.ar_VertexAttachingGroupInfos[vertexTop.vertexIndexInArray].attachingGroup0.v = 1;
                    }
                }
                else if (stack == stacks - 1)
                {
                    if (!quadCap)
                    {
                        Vertex vertexBottom = (Vertex)vertexArray[0];
                        vertexBottom.component.ar_VertexAttachingGroupInfos[vertexBottom.vertexIndexInArray].attachingGroup0.u = 0.5f;
                        vertexBottom.component.ar_VertexAttachingGroupInfos[vertexBottom.vertexIndexInArray].attachingGroup0.v = 0;
                    }
                }
                else
                {
                    for (int i = 0; i < slices; i++)
                    {
                        Vertex v = (Vertex)vertexArray[i];
                        Vector3 diff = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                        Vector3 diffXZ = diff;
                        //now the part of cylindrical coordinate is flattened.
                        diffXZ.Y = 0;
                        diff.Normalize();
                        diffXZ.Normalize();
                        float radianV;
                        {
                            float teta = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(0f, 1f, 0f), diff);
                            radianV = teta / (float)Math.PI;
                        }
                        Vector3 baseSeam = new Vector3(0, 0, 1);
                        if (quadCap)
                            baseSeam = Vector3.TransformNormal(baseSeam, Matrix.RotationY(offset));
                        float radianU = My3DUtil.GetAngleBetweenTwoVectors(baseSeam, diffXZ, new Vector3(0, 1, 0), true);
                        float radianU1 = 0.5f * radianU / (float)Math.PI;

                        // The seam vertex of each ring gets two attaching groups so its UV can
                        // differ on each side: u = 1 for the last slice's polygons and u = 0 for
                        // the first slice's, both with the ring's v.
                        if (i == 0)
                        {
                            ArrayList adjacentPolyUp = polyArrays[stack];
                            ArrayList adjacentPolyDown = polyArrays[stack - 1];
                            VertexAttachingGroup attachingGroup = new VertexAttachingGroup();
                            if (adjacentPolyUp.Count > 0) VertexAttachingGroup.AddPoly(ref attachingGroup, (Polygon)adjacentPolyUp[slices - 1]);
                            if (adjacentPolyDown.Count > 0) VertexAttachingGroup.AddPoly(ref attachingGroup, (Polygon)adjacentPolyDown[slices - 1]);
                            attachingGroup.u = 1;
                            attachingGroup.v = radianV;
                            VertexAttachingGroup attachingGroup1 = new VertexAttachingGroup();
                            if (adjacentPolyUp.Count > 0) VertexAttachingGroup.AddPoly(ref attachingGroup1, (Polygon)adjacentPolyUp[0]);
                            if (adjacentPolyDown.Count > 0) VertexAttachingGroup.AddPoly(ref attachingGroup1, (Polygon)adjacentPolyDown[0]);
                            attachingGroup1.u = 0;
                            attachingGroup1.v = radianV;
                            ArrayList attachingGroups = new ArrayList();
                            attachingGroups.Add(attachingGroup);
                            attachingGroups.Add(attachingGroup1);
                            BaseVertex.AssignAttachingGroups(v, attachingGroups);
                            BaseVertex.AssignAttachingSmoothGroup(v);
                        }
                        else
                        {
                            v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u = radianU1;
                            v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.v = radianV;
                        }
                    }
                }
            }
            // Every u is then mirrored to 1 - u, the seam groups included: 0.25 becomes 0.75 and
            // the seam's 1 and 0 swap, while pole u stays 0.5.
            foreach (Vertex v in component.ar_Vertexs)
            {
                for (int i = 0; i < v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups; i++)
                {
                    if (i == 0) v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u = 1 - v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u;
                    else v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1].u = 1 - v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1].u;
                }
            }

            // With quad cap the body's u range is halved to 0 through 0.5, the two open rings are
            // passed to Util.QuadCap, and the rings and new cap vertices get planar UVs.
            if (quadCap)
            {
                foreach (Vertex v in component.ar_Vertexs)
                {

                    for (int i = 0; i < component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups; i++)
                    {
                        if (i == 0) component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u *= 0.5f;
                        else component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1].u *= 0.5f;
                    }
                }

                {

                    // vertsToBescaled collects the vertices that get planar cap UVs: ring 1, ring
                    // stacks-2 when there are more than 3 stacks, and later each cap's new outer
                    // vertices.
                    ArrayList vertsToBescaled = new ArrayList();
                    foreach (Vertex v in vertexArraysSave[1])
                    {
                        vertsToBescaled.Add(v);
                    }
                    if (stacks > 3)
                    {
                        foreach (Vertex v in vertexArraysSave[stacks - 2])
                        {
                            vertsToBescaled.Add(v);
                        }
                    }


                    ArrayList polysTop = new ArrayList();
                    ArrayList polysBot = new ArrayList();

                    // polysTop becomes the body band above ring 1 and polysBot the band below ring
                    // stacks-2; their polygons mark body-side attaching groups further down.
                    for (int stack = 0; stack < stacks; stack++)
                    {
                        if (stack == 1)
                        {
                            polysTop = polyArrays[stack];
                        }
                        else if (stack == stacks - 2)
                        {
                            polysBot = polyArrays[stack - 1];
                        }
                    }


                    {
                        for (int n = 0; n < 2; n++)
                        {
                            // n = 0 handles ring 1 and n = 1 ring stacks-2. Two ring vertices
                            // subdivision apart get weight 1 before Util.QuadCap runs: for 12
                            // slices, with subdivision 3, those are indices 11 and 2.
                            ArrayList arayDummy;
                            if (n == 0) arayDummy = vertexArraysSave[1];
                            else arayDummy = vertexArraysSave[vertexArraysSave.Length - 2];

                            ((Vertex)arayDummy[(arayDummy.Count - subdivision / 2) % arayDummy.Count]).weight = 1;
                            ((Vertex)arayDummy[(arayDummy.Count - subdivision / 2 + subdivision) % arayDummy.Count]).weight = 1;
                            ArrayList newVertsOuter;
                            ArrayList newPolys;
                            Vertex[,] newVerticesBycurl;
                            // Util.QuadCap returns new outer vertices and polygons for the ring;
                            // the polygons join PolysTop for ring 1 and PolysBottom for the other
                            // ring, provisionally as above.
                            Util.QuadCap(component, arayDummy, float.NaN, 0, true, null, null, out newVertsOuter
                                , out newPolys, out newVerticesBycurl);


                            foreach (Vertex v in newVertsOuter)
                            {
                                vertsToBescaled.Add(v);
                            }
                            if (n == 0)
                            {
                                foreach (Polygon p in newPolys)
                                {
                                    PolysTop.Add(p);
                                }
                            }
                            else if (n == 1)
                            {
                                foreach (Polygon p in newPolys)
                                {
                                    PolysBottom.Add(p);
                                }

                            }

                            // Ring weights go back to 0 and each ring vertex is smoothed.
                            foreach (Vertex v in arayDummy)
                            {
                                v.weight = 0;
                                BaseVertex.SmoothWhole(v);
                            }

                            // Each new outer vertex moves vertically onto the sphere, to whichever
                            // of ±sqrt(r² - x² - z²) is nearer: with r = 1 and (0.6, -0.5, 0) the
                            // choices are ±0.8, and Y becomes -0.8.
                            foreach (Vertex v in newVertsOuter)
                            {
                                Vector3 vec = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                                float disp1 = (float)Math.Sqrt((radius * radius) - (vec.X * vec.X) - (vec.Z * vec.Z)) - vec.Y;
                                float disp2 = -(float)Math.Sqrt((radius * radius) - (vec.X * vec.X) - (vec.Z * vec.Z)) - vec.Y;
                                float vMove = disp1;
                                if (Math.Abs(disp1) > Math.Abs(disp2)) vMove = disp2;
                                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y += vMove;
                            }

                        }
                        // Planar cap UVs: x and z divided by 4r, with values that are not finite
                        // or exceed 1 in size set to 0. Vertices above y = 0 get v negated and an
                        // offset of (0.75, 0.25); the rest get (0.75, 0.75). For r = 1, (0.5,
                        // -0.8, 0.2) maps to (0.875, 0.8).
                        float unitCap = 4f * radius;
                        foreach (Vertex v in vertsToBescaled)
                        {
                            // Only vertices still registered in the component are mapped.
                            if (BaseVertex.ContainedInComponent(v))
                            {
                                Vector3 vec = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                                float vecU = vec.X / unitCap;
                                if (float.IsInfinity(vecU) || float.IsNaN(vecU) || Math.Abs(vecU) > 1) vecU = 0;
                                float vecV = vec.Z / unitCap;
                                if (float.IsInfinity(vecV) || float.IsNaN(vecV) || Math.Abs(vecV) > 1) vecV = 0;
                                if (component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y > 0)
                                {
                                    if (true)
                                    {
                                        vecV = -vecV;
                                        vecU += 0.75f;
                                        vecV += 0.25f;
                                    }
                                }
                                else
                                {
                                    vecU += 0.75f;
                                    vecV += 0.75f;
                                }
                                // A vertex with one attaching group takes the cap UV. Otherwise a
                                // group gets it only when none of its polygons lies in polysTop or
                                // polysBot: generalFlag is cleared on the group's polygons, set on
                                // those two bands, then tested, so ring vertices keep their body
                                // UVs on the body side.
                                if (v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups == 1)
                                {
                                    v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u = vecU;
                                    v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.v = vecV;
                                }
                                else
                                {
                                    for (int n = 0; n < v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups; n++)
                                    {
                                        VertexAttachingGroup attachingGroup;
                                        if (n == 0) attachingGroup = v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0; else attachingGroup = v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[n - 1];
                                        bool vecEdit = true;
                                        if ((attachingGroup.polysExtended != null) && (attachingGroup.polysExtended.Length > 0))
                                        {
                                            for (int i = 0; i < attachingGroup.polysExtended.Length; i++) v.component.ar_Polys[attachingGroup.polysExtended[i]].generalFlag = false;
                                            foreach (Polygon poly in polysTop) poly.generalFlag = true;
                                            foreach (Polygon poly in polysBot) poly.generalFlag = true;
                                            for (int i = 0; i < attachingGroup.polysExtended.Length; i++)
                                            {
                                                if (v.component.ar_Polys[attachingGroup.polysExtended[i]].generalFlag)
                                                {
                                                    vecEdit = false; break;
                                                }
                                            }
                                        }
                                        else vecEdit = true;
                                        if (vecEdit)
                                        {
                                            if (n == 0)
                                            {
                                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u = vecU;
                                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.v = vecV;
                                            }
                                            else
                                            {
                                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[n - 1].u = vecU;
                                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[n - 1].v = vecV;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // Every polygon takes the first material and smooth group 1.
            foreach (Polygon polygon in component.ar_Polys)
            {
                polygon.skinMaterial = material;
                Polygon.AddSmoothGroup(polygon, 1);
            }


            // Deferred scaling for radii below 1, described at the top of the method.
            if (newSize != null)
            {
                foreach (Vertex v in component.ar_Vertexs)
                {
                    Vector3 vn = My3DUtil.NormalizeVector3(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                    v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = newSize.f * vn;
                }
            }

            //The following codes are for side selection

            ArrayList polysTemp = new ArrayList();
            // The provisional top and bottom lists are copied, then all six are cleared and
            // refilled from each polygon's averaged normal.
            foreach (Polygon p in PolysTop)
            {
                polysTemp.Add(p);
            }
            ArrayList polysTemp1 = new ArrayList();
            foreach (Polygon p in PolysBottom)
            {
                polysTemp1.Add(p);
            }
            PolysTop.Clear();
            PolysBottom.Clear();
            PolysLeft.Clear();
            PolysRight.Clear();
            PolysFront.Clear();
            PolysBack.Clear();

            // A polygon joins a side when its unit normal is within 45° of that side's axis (dot
            // above cos 45°, about 0.707), first match winning in the order +Y, -Y, +X, -X, +Z,
            // -Z. +Y faces go to PolysBottom, -Y to PolysTop, +X to PolysRight, -X to PolysLeft,
            // +Z to PolysBack and -Z to PolysFront, the directions GetSideSettingMatrix uses.
            // Polygons near no axis join no list.
            float minSignVal = (float)Math.Cos(Geometry.DegreeToRadian(45));
            float minSignVal1 = (float)Math.Cos(Geometry.DegreeToRadian(60));

            Vector3 vRight = new Vector3(1, 0, 0);
            Vector3 vLeft = new Vector3(-1, 0, 0);
            Vector3 vTop = new Vector3(0, 1, 0);
            Vector3 vBottom = new Vector3(0, -1, 0);
            Vector3 vFront = new Vector3(0, 0, 1);
            Vector3 vBack = new Vector3(0, 0, -1);

            foreach (Polygon poly in component.ar_Polys)
            {
                Vector3 n1 = poly.GetAverageNormal();
                n1 = My3DUtil.NormalizeVector3(n1);
                if (Vector3.Dot(n1, vTop) > minSignVal)
                {
                    CreateBasicObjectOp.PolysBottom.Add(poly);
                }
                else if (Vector3.Dot(n1, vBottom) > minSignVal)
                {
                    CreateBasicObjectOp.PolysTop.Add(poly);
                }
                else if (Vector3.Dot(n1, vRight) > minSignVal)
                {
                    CreateBasicObjectOp.PolysRight.Add(poly);
                }
                else if (Vector3.Dot(n1, vLeft) > minSignVal)
                {
                    CreateBasicObjectOp.PolysLeft.Add(poly);
                }
                else if (Vector3.Dot(n1, vFront) > minSignVal)
                {
                    CreateBasicObjectOp.PolysBack.Add(poly);
                }
                else if (Vector3.Dot(n1, vBack) > minSignVal)
                {
                    CreateBasicObjectOp.PolysFront.Add(poly);
                }
            }

            // A side left empty is filled with every polygon within 60° of its axis (dot above
            // 0.5), which can include polygons already in another list.
            if (CreateBasicObjectOp.PolysBottom.Count == 0)
            {
                foreach (Polygon poly in component.ar_Polys)
                {
                    if (Vector3.Dot(My3DUtil.NormalizeVector3(poly.GetAverageNormal()), vTop) > minSignVal1)
                    {
                        CreateBasicObjectOp.PolysBottom.Add(poly);
                    }
                }
            }

            if (CreateBasicObjectOp.PolysTop.Count == 0)
            {
                foreach (Polygon poly in component.ar_Polys)
                {
                    if (Vector3.Dot(My3DUtil.NormalizeVector3(poly.GetAverageNormal()), vBottom) > minSignVal1)
                    {
                        CreateBasicObjectOp.PolysTop.Add(poly);
                    }
                }
            }

            if (CreateBasicObjectOp.PolysRight.Count == 0)
            {
                foreach (Polygon poly in component.ar_Polys)
                {
                    if (Vector3.Dot(My3DUtil.NormalizeVector3(poly.GetAverageNormal()), vRight) > minSignVal1)
                    {
                        CreateBasicObjectOp.PolysRight.Add(poly);
                    }
                }
            }

            if (CreateBasicObjectOp.PolysLeft.Count == 0)
            {
                foreach (Polygon poly in component.ar_Polys)
                {
                    if (Vector3.Dot(My3DUtil.NormalizeVector3(poly.GetAverageNormal()), vLeft) > minSignVal1)
                    {
                        CreateBasicObjectOp.PolysLeft.Add(poly);
                    }
                }
            }

            if (CreateBasicObjectOp.PolysBack.Count == 0)
            {
                foreach (Polygon poly in component.ar_Polys)
                {
                    if (Vector3.Dot(My3DUtil.NormalizeVector3(poly.GetAverageNormal()), vFront) > minSignVal1)
                    {
                        CreateBasicObjectOp.PolysBack.Add(poly);
                    }
                }
            }

            if (CreateBasicObjectOp.PolysFront.Count == 0)
            {
                foreach (Polygon poly in component.ar_Polys)
                {
                    if (Vector3.Dot(My3DUtil.NormalizeVector3(poly.GetAverageNormal()), vBack) > minSignVal1)
                    {
                        CreateBasicObjectOp.PolysFront.Add(poly);
                    }
                }
            }

        }

        /// <summary>
        /// Rebuilds into an existing component with the given materials. The radius comes from the
        /// panel, falling back to 0 if reading it throws. Quad cap applies only with an even slice
        /// count, more than 3 stacks and the checkbox set, so 9 slices never get a cap.
        /// </summary>
        protected override void CreateComponent(Component component, ArrayList materials, bool final)
        {
            float radius = 0;
            try
            {
                radius = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value;
            }
            catch
            {
            }
            int slices = My3DUtil.GetIntegerValueFromNudControl(this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudSlices);
            int stacks = My3DUtil.GetIntegerValueFromNudControl(this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudStacks);
            bool QuadCap = slices % 2 == 0 && stacks > 3 && this.QuadCap;
            CreateComponentStatic(QuadCap, component, materials, radius, slices, stacks, 0);
        }

        /// <summary>
        /// Same parameter rules, but creates a new component with the library's default material.
        /// </summary>
        protected override void CreateComponent(bool final, out Component component, out ArrayList materials)
        {
            float radius = 0;
            try
            {
                radius = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nTxtPairRadius.Value;
            }
            catch
            {
            }
            int slices = My3DUtil.GetIntegerValueFromNudControl(this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudSlices);
            int stacks = My3DUtil.GetIntegerValueFromNudControl(this.modelDesigner.mainForm.bodyModControl.sphereParamControl.nudStacks);
            bool QuadCap = slices % 2 == 0 && stacks > 3 && this.QuadCap;
            CreateComponentStatic(modelDesigner, QuadCap, radius, slices, stacks, 0, null, out component, out materials);
        }
        /// <summary>
        /// Mirrors the panel checkbox; writing it fires the checkbox handler, which rebuilds the
        /// object.
        /// </summary>
        private bool QuadCap
        {
            get { return this.modelDesigner.mainForm.bodyModControl.sphereParamControl.cbxQuadCap.Checked; }
            set { this.modelDesigner.mainForm.bodyModControl.sphereParamControl.cbxQuadCap.Checked = value; }
        }

        /// <summary>
        /// Undo state for this tool: the panel's slice and stack segment values and the current
        /// radius.
        /// </summary>
        protected override object RetrieveUndoRedoExtraData()
        {
            UndorRedoExtraData ret = new UndorRedoExtraData();
            ret.SegSlice = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.SegSlice;
            ret.SegStack = this.modelDesigner.mainForm.bodyModControl.sphereParamControl.SegStack;
            ret.radius = this.CreatedRadius;
            return ret;
        }

        /// <summary>
        /// Restores segments and size on the panel, rescales the vertices, then rebuilds the mesh
        /// from the restored panel values. dataIn must be the object RetrieveUndoRedoExtraData
        /// produced.
        /// </summary>
        protected override void ApplyUndoRedoExtraData(object dataIn)
        {
            UndorRedoExtraData dataLoc = (UndorRedoExtraData)dataIn;

            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.SegSlice = dataLoc.SegSlice;
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.SegStack = dataLoc.SegStack;
            this.modelDesigner.mainForm.bodyModControl.sphereParamControl.AssignSize(dataLoc.radius);
            this.OnObjectRadiusValueChanged();
            this.OnObjectParamValueChanged();
        }

        /// <summary>
        /// Plain holder for the values RetrieveUndoRedoExtraData captures.
        /// </summary>
        private class UndorRedoExtraData
        {
            public int SegSlice = 0;
            public int SegStack = 0;
            public float radius = 0;
        }
    }
}
