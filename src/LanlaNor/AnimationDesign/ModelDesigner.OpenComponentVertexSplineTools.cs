/*
 * Creates and holds thirteen more modeling tools of the designer (component, polygon, vertex and
 * spline operations, plus the manipulator setting tool) and gives each tool a toggle command.
 * CreateComponentVertexSplineTools must run before any of these commands is used, because OpenTool
 * returns at once when the operation is null. Every command goes through OpenTool in
 * ModelDesigner.OpenTools.cs. That method switches to the tool's object mode and makes the tool
 * current, or closes the tool when it is already current. The mesh and spline flags stop a tool
 * from opening on an object of the other kind.
 */
namespace LanlaNor.AnimationDesign
{
    /// <summary>More Open...Tool commands of the menus, each a toggle as its siblings in ModelDesigner.OpenTools.cs.</summary>
    public partial class ModelDesigner
    {
        /// <summary>
        /// OpenTool compares these instances by reference with the current operation. Replacing one
        /// while it is current would make its command open the new instance instead of closing the
        /// old one.
        /// </summary>
        public HingePolygonOp hingePolygonOp;
        public SmoothGroupOp smoothGroupOp;
        public VertexAlignOp vertexAlignOp;
        public VertexColorOp vertexColorOp;
        public HeightSmoothOp heightSmoothOp;
        public CurveLatheOp curveLatheOp;
        public CurveLatheSimpleOp curveLatheSimpleOp;
        public ChamferCurveOp chamferCurveOp;
        public ExtrudeCurveOp extrudeCurveOp;
        public ComponentShellOp componentShellOp;
        public ComponentSymmetryOp componentSymmetryOp;
        public ComponentShapeReplaceOp componentShapeReplaceOp;
        public TransformRotateOp transformRotateOp;

        /// <summary>Creates the tools opened below; called from the constructor with the other tools.</summary>
        private void CreateComponentVertexSplineTools()
        {
            // Each tool gets the designer itself as its owner. Each is made once here and reused
            // on every open.
            this.hingePolygonOp = new HingePolygonOp(this);
            this.smoothGroupOp = new SmoothGroupOp(this);
            this.vertexAlignOp = new VertexAlignOp(this);
            this.vertexColorOp = new VertexColorOp(this);
            this.heightSmoothOp = new HeightSmoothOp(this);
            this.curveLatheOp = new CurveLatheOp(this);
            this.curveLatheSimpleOp = new CurveLatheSimpleOp(this);
            this.chamferCurveOp = new ChamferCurveOp(this);
            this.extrudeCurveOp = new ExtrudeCurveOp(this);
            this.componentShellOp = new ComponentShellOp(this);
            this.componentSymmetryOp = new ComponentSymmetryOp(this);
            this.componentShapeReplaceOp = new ComponentShapeReplaceOp(this);
            this.transformRotateOp = new TransformRotateOp(this);
        }

        /// <summary>
        /// Component-mode mesh tools: they do nothing while the current object is not a mesh.
        /// </summary>
        private void OpenComponentShellTool() { OpenTool(this.componentShellOp, ObjectMode.component, true, false); }
        private void OpenComponentReplaceTool() { OpenTool(this.componentShapeReplaceOp, ObjectMode.component, true, false); }
        private void OpenComponentSymmetryTool() { OpenTool(this.componentSymmetryOp, ObjectMode.component, true, false); }
        /// <summary>
        /// Polygon-mode mesh tools.
        /// </summary>
        private void OpenPolygonHingeTool() { OpenTool(this.hingePolygonOp, ObjectMode.polygon, true, false); }
        private void OpenPolygonSmoothGroupTool() { OpenTool(this.smoothGroupOp, ObjectMode.polygon, true, false); }
        /// <summary>
        /// Vertex-mode mesh tools.
        /// </summary>
        private void OpenVertexAlignTool() { OpenTool(this.vertexAlignOp, ObjectMode.vertex, true, false); }
        private void OpenVertexHeightTool() { OpenTool(this.heightSmoothOp, ObjectMode.vertex, true, false); }
        private void OpenVertexColorTool() { OpenTool(this.vertexColorOp, ObjectMode.vertex, true, false); }
        /// <summary>
        /// Spline tools: they still switch to vertex mode, but they do nothing while the current
        /// object is a mesh.
        /// </summary>
        private void OpenSplineVertexLatheTool() { OpenTool(this.curveLatheOp, ObjectMode.vertex, false, true); }
        /// <summary>Opens (or closes) the visual manipulator setting tool, staying in the current object mode.</summary>
        private void OpenSetManipulatorTool() { OpenTool(this.transformRotateOp, this.currentObjectMode, false, false); }
        private void OpenSplineVertexLatheSimpleTool() { OpenTool(this.curveLatheSimpleOp, ObjectMode.vertex, false, true); }
        /// <summary>The Spline Tools panel's Spline Chamfer (the selected spline corners) and Spline Extrude (the selected splines, by a drag in the view).</summary>
        private void OpenSplineVertexChamferTool() { OpenTool(this.chamferCurveOp, ObjectMode.vertex, false, true); }
        private void OpenSplineVertexExtrudeTool() { OpenTool(this.extrudeCurveOp, ObjectMode.vertex, false, true); }
    }
}
