namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StreamLineEngine
        {
            private partial class StreamLineToolsCustomizeFormDerived
            {
                /// <summary>The dialog editing the StreamLine tools of the designer.</summary>
                public StreamLineToolsCustomizeFormDerived(ModelDesigner modelDesigner, FrontOperationForm parentForm)
                    : base(modelDesigner.graphicWindow, parentForm)
                {
                    this.modelDesigner = modelDesigner;
                }
            }
        }
    }
}
