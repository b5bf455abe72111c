namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Tools added to this part later: the UV deform tool and its menu command.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        public UVDeformOp uvDeformOp;

        /// <summary>Creates the tools of this file; called from CreateOperations_mdB.</summary>
        private void CreateOperations_mdB2()
        {
            this.uvDeformOp = new UVDeformOp(this);
        }

        private void OpenComponentUVDeformTool() { OpenTool(this.uvDeformOp, ObjectMode.component, true, false); }
    }
}
