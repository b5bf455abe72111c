/*
 * Holds the creation and modeling tools of the designer, builds them once, and routes the menu's
 * Open...Tool commands through OpenTool. CreateCreationAndModelingTools first creates the
 * selection operations, then copies two tweakOp settings into the hold fields, and then creates
 * each tool of this part. OpenTool is the single gate for every command. It does nothing while the
 * UI is blocked or the tool does not exist yet. It refuses mesh tools on a non-mesh current object
 * and spline tools on a mesh, switches the object mode, and sets the tool as current. Calling a
 * command again while its tool is current closes the tool instead.
 */
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The Open...Tool commands of the menus: each opens its tool, or closes it when it is already
    /// the current operation, switching the object mode the tool works in first.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        #region tools of this part

        /// <summary>Tweak settings set through the designer, held until ApplyCustomSettings passes them to tweakOp.</summary>
        private bool tweakShortcutPointPickInHold;
        private bool tweakSubobjectPickModeDependentInHold;

        /// <summary>
        /// Each field holds one instance for the designer's lifetime. OpenTool tells "open" from
        /// "close" by comparing these references with currentOperation.
        /// </summary>
        public CreatePlaneOp createPlaneOp;
        public CreateSphereOp createSphereOp;
        public CreateGeoSphereOp createGeoSphereOp;
        public CreateCylinderOp createCylinderOp;
        public CreateTorusOp createTorusOp;
        public CreateNGonOp createNGonOp;
        public MeasureOp measureOp;
        public ComponentListOp componentListOp;
        public BevelPolygonOp bevelPolygonOp;
        public InsetPolygonOp insetPolygonOp;
        public ChamferPolygonOp chamferPolygonOp;
        public PolygonGroupOp polygonGroupOp;
        public MaterialOp materialOp;
        public SubdivideOp subdivideOp;
        public VertexWeldOp vertexWeldOp;
        public VertexChamferOp vertexChamferOp;
        public VertexCreateOp vertexCreateOp;
        public SimplifyOp simplifyOp;
        public VertexGroupOp vertexGroupOp;
        public CurveTangentOp curveTangentOp;
        public FlipCurvePointOp flipCurvePointOp;
        public CurveSnapOp curveSnapOp;
        public CurveSlideOp curveSlideOp;
        public CurveTubeOp curveTubeOp;
        public CurveLoftOp curveLoftOp;

        /// <summary>Creates the tools of this part; called from the constructor with the other tools.</summary>
        private void CreateCreationAndModelingTools()
        {
            // Runs before the tweak settings below are read, because those lines dereference
            // tweakOp, which must already exist here.
            this.CreateSelectionOperations();
            // The hold fields start equal to the tool's own settings, so applying them unchanged
            // leaves tweakOp as it was.
            this.tweakShortcutPointPickInHold = this.tweakOp.PointPickShortcut;
            this.tweakSubobjectPickModeDependentInHold = this.tweakOp.SubobjectPickModeDependent;
            this.createPlaneOp = new CreatePlaneOp(this);
            this.createSphereOp = new CreateSphereOp(this);
            this.createGeoSphereOp = new CreateGeoSphereOp(this);
            this.createCylinderOp = new CreateCylinderOp(this);
            this.createTorusOp = new CreateTorusOp(this);
            this.createNGonOp = new CreateNGonOp(this);
            this.measureOp = new MeasureOp(this);
            this.componentListOp = new ComponentListOp(this);
            this.bevelPolygonOp = new BevelPolygonOp(this);
            this.insetPolygonOp = new InsetPolygonOp(this);
            this.chamferPolygonOp = new ChamferPolygonOp(this);
            this.polygonGroupOp = new PolygonGroupOp(this);
            this.materialOp = new MaterialOp(this);
            this.subdivideOp = new SubdivideOp(this);
            this.vertexWeldOp = new VertexWeldOp(this);
            this.vertexChamferOp = new VertexChamferOp(this);
            this.vertexCreateOp = new VertexCreateOp(this);
            this.simplifyOp = new SimplifyOp(this);
            this.vertexGroupOp = new VertexGroupOp(this);
            this.curveTangentOp = new CurveTangentOp(this);
            this.flipCurvePointOp = new FlipCurvePointOp(this);
            this.curveSnapOp = new CurveSnapOp(this);
            this.curveSlideOp = new CurveSlideOp(this);
            this.curveTubeOp = new CurveTubeOp(this);
            this.curveLoftOp = new CurveLoftOp(this);
            // The UV, deform, normal and copy-shape tools are created last, after every tool of
            // this part.
            this.CreateUVDeformNormalCopyShapeTools();
        }

        #endregion

        /// <summary>
        /// Opens op in the given object mode, or closes it when it is the current operation. Mesh
        /// tools ignore a current object that is not a mesh, spline tools one that is.
        /// </summary>
        private void OpenTool(BaseModelingOperation op, ObjectMode mode, bool meshTool, bool splineTool)
        {
            // A null op means the command ran before the tools were created. Returning keeps
            // CurrentOperation from being set to null.
            if (UIProcessBlocked || op == null)
            {
                return;
            }
            // With no current object the kind checks are skipped, so any tool can open.
            if (this.characterCurrent != null)
            {
                // For example, OpenVertexWeldTool passes meshTool true. With a spline current
                // object it returns here, leaving the mode and the operation unchanged.
                if (meshTool && !this.characterCurrent.isMeshObject) return;
                if (splineTool && this.characterCurrent.isMeshObject) return;
            }
            // The comparison is by reference, so only the same instance counts as already open.
            if (this.currentOperation != op)
            {
                // The mode changes before the operation is set, so the new tool starts in its own
                // mode. The setter is skipped when the mode already matches.
                if (this.currentObjectMode != mode)
                {
                    this.CurrentObjectMode = mode;
                }
                // Set through the property rather than the field, so the property's own handling
                // of a tool change runs.
                this.CurrentOperation = op;
            }
            else
            {
                // The second call of the same command lands here. The object mode switched by the
                // first call is left as it is.
                this.CloseCurrentOperation();
            }
        }

        /// <summary>
        /// Body-mode commands pass neither flag, so they open whatever kind of object is current.
        /// </summary>
        private void OpenBoxTool() { OpenTool(this.createBoxOp, ObjectMode.body, false, false); }
        private void OpenPlaneTool() { OpenTool(this.createPlaneOp, ObjectMode.body, false, false); }
        private void OpenSphereTool() { OpenTool(this.createSphereOp, ObjectMode.body, false, false); }
        private void OpenGeoSphereTool() { OpenTool(this.createGeoSphereOp, ObjectMode.body, false, false); }
        private void OpenCylinderTool() { OpenTool(this.createCylinderOp, ObjectMode.body, false, false); }
        private void OpenTorusTool() { OpenTool(this.createTorusOp, ObjectMode.body, false, false); }
        private void OpenNGonTool() { OpenTool(this.createNGonOp, ObjectMode.body, false, false); }
        private void OpenTextTool() { OpenTool(this.createTextOp, ObjectMode.body, false, false); }
        private void OpenSplineCreateTool() { OpenTool(this.createCurveOp, ObjectMode.body, false, false); }
        private void OpenBGImageTool() { OpenTool(this.setBackgroundImageOp, ObjectMode.body, false, false); }
        private void OpenMeasureTool() { OpenTool(this.measureOp, ObjectMode.body, false, false); }
        private void OpenPivotTool() { OpenTool(this.characterPivotOp, ObjectMode.body, false, false); }
        private void OpenObjectListTool() { OpenTool(this.characterListOp, ObjectMode.body, false, false); }
        /// <summary>
        /// Component-mode mesh tools.
        /// </summary>
        private void OpenComponentListTool() { OpenTool(this.componentListOp, ObjectMode.component, true, false); }
        private void OpenComponentBakeMapsTool() { OpenTool(this.componentNormalMapOp, ObjectMode.component, true, false); }
        private void OpenComponentBooleanTool() { OpenTool(this.booleanOp, ObjectMode.component, true, false); }
        /// <summary>
        /// Polygon-mode mesh tools. Material and UV unwrap also work on polygons.
        /// </summary>
        private void OpenPolygonSliceTool() { OpenTool(this.sliceOperation, ObjectMode.polygon, true, false); }
        private void OpenPolygonBelvelTool() { OpenTool(this.bevelPolygonOp, ObjectMode.polygon, true, false); }
        private void OpenPolygonExtrudeTool() { OpenTool(this.extrudePolygonOp, ObjectMode.polygon, true, false); }
        private void OpenPolygonInsetTool() { OpenTool(this.insetPolygonOp, ObjectMode.polygon, true, false); }
        private void OpenPolygonChamferTool() { OpenTool(this.chamferPolygonOp, ObjectMode.polygon, true, false); }
        private void OpenPolygonGroupTool() { OpenTool(this.polygonGroupOp, ObjectMode.polygon, true, false); }
        private void OpenMaterialTool() { OpenTool(this.materialOp, ObjectMode.polygon, true, false); }
        private void OpenUVUnwrapTool() { OpenTool(this.uvUnwrapOp, ObjectMode.polygon, true, false); }
        private void OpenPolygonSubdivisionTool() { OpenTool(this.subdivideOp, ObjectMode.polygon, true, false); }
        private void OpenPolygonCutTool() { OpenTool(this.cutOperation_Polygon, ObjectMode.polygon, true, false); }
        /// <summary>
        /// Vertex-mode mesh tools, including the spline-driven vertex modifiers, which act on
        /// meshes.
        /// </summary>
        private void OpenVertexWeldTool() { OpenTool(this.vertexWeldOp, ObjectMode.vertex, true, false); }
        private void OpenVertexChamferTool() { OpenTool(this.vertexChamferOp, ObjectMode.vertex, true, false); }
        private void OpenVertexTweakTool() { OpenTool(this.tweakOp, ObjectMode.vertex, true, false); }
        private void OpenVertexCreateTool() { OpenTool(this.vertexCreateOp, ObjectMode.vertex, true, false); }
        private void OpenVertexSimplifyTool() { OpenTool(this.simplifyOp, ObjectMode.vertex, true, false); }
        private void OpenSubobjectGroupTool() { OpenTool(this.vertexGroupOp, ObjectMode.vertex, true, false); }
        private void OpenVertexSplineModifyTool() { OpenTool(this.vertexPathModifyOp, ObjectMode.vertex, true, false); }
        private void OpenVertexSplineRigTool() { OpenTool(this.vertexPathRigOp, ObjectMode.vertex, true, false); }
        private void OpenVertexSplineModifySimpleTool() { OpenTool(this.vertexPathModifyOpSimple, ObjectMode.vertex, true, false); }
        private void OpenVertexSplineModifyTaperTool() { OpenTool(this.vertexPathModifyOp_Taper, ObjectMode.vertex, true, false); }
        private void OpenVertexSplineModifyTwistTool() { OpenTool(this.vertexPathModifyOp_Twist, ObjectMode.vertex, true, false); }
        private void OpenVertexCalculateSymmetryTool() { OpenTool(this.calculateSymmetryOp, ObjectMode.vertex, true, false); }
        /// <summary>
        /// Spline tools: vertex mode, refused when the current object is a mesh.
        /// </summary>
        private void OpenSplineVertexAddTool() { OpenTool(this.addCurvePointOp, ObjectMode.vertex, false, true); }
        private void OpenSplineVertexInsertTool() { OpenTool(this.insertCurvePointOp, ObjectMode.vertex, false, true); }
        private void OpenSplineVertexQuickMoveTool() { OpenTool(this.moveCurvePointOp, ObjectMode.vertex, false, true); }
        private void OpenSplineVertexTangentTool() { OpenTool(this.curveTangentOp, ObjectMode.vertex, false, true); }
        private void OpenSplineVertexFlipTool() { OpenTool(this.flipCurvePointOp, ObjectMode.vertex, false, true); }
        private void OpenSplineVertexSnapTool() { OpenTool(this.curveSnapOp, ObjectMode.vertex, false, true); }
        private void OpenSplineVertexSlideTool() { OpenTool(this.curveSlideOp, ObjectMode.vertex, false, true); }
        private void OpenSplineVertexTubeTool() { OpenTool(this.curveTubeOp, ObjectMode.vertex, false, true); }
        private void OpenSplineVertexLoftTool() { OpenTool(this.curveLoftOp, ObjectMode.vertex, false, true); }
    }
}
