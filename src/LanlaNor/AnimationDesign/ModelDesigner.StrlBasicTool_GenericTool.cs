using System;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Base of the StreamLine basic tools that work on whole objects rather than on a kind of
        /// subobject (such as pasting objects): a basic tool bound to the designer it works in.
        /// </summary>
        public class StrlBasicTool_GenericTool : StreamLineBasicTool
        {
            protected ModelDesigner modelDesigner;

            public StrlBasicTool_GenericTool()
            {
            }

            public StrlBasicTool_GenericTool(ModelDesigner modelDesigner)
            {
                this.modelDesigner = modelDesigner;
            }
        }
    }
}
