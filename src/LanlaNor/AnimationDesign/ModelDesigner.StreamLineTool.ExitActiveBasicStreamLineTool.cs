namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StreamLineTool
        {
            /// <summary>Captions of the options; an option without one gets no checkbox in the settings form.</summary>
            public string[] optionStrings = new string[NumOptions];

            /// <summary>Ends the basic tool the StreamLine engine is running for this tool.</summary>
            public void ExitActiveBasicStreamLineTool()
            {
                if (modelDesigner.streamLineEngine.activatedStrlTool != null)
                {
                    modelDesigner.streamLineEngine.ExitBasicStreamLineTool();
                }
            }
        }
    }
}
