namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The UV deform, copy shape and vertex normal tools and their menu commands.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        public UVDeformOp uvDeformOp;
        public ImportShapeOp importShapeOp;
        public NormalOp normalOp;
        public SkinEnvelopeOp skinEnvelopeOp;

        /// <summary>Creates the tools of this file; called from CreateCreationAndModelingTools.</summary>
        private void CreateUVDeformNormalCopyShapeTools()
        {
            this.uvDeformOp = new UVDeformOp(this);
            this.importShapeOp = new ImportShapeOp(this);
            this.normalOp = new NormalOp(this);
            this.skinEnvelopeOp = new SkinEnvelopeOp(this);
            this.edgePathSelectOp = new EdgePathSelectOp(this);
        }

        private void OpenComponentUVDeformTool() { OpenTool(this.uvDeformOp, ObjectMode.component, true, false); }
        private void OpenVertexNormalTool() { OpenTool(this.normalOp, ObjectMode.vertex, true, false); }
        private void OpenVertexCopyShapeTool() { OpenTool(this.importShapeOp, ObjectMode.vertex, true, false); }
    }
}
