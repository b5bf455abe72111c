using System;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Base of the StreamLine basic tools that work on selected subobjects (vertices, edges,
        /// polygons) of the meshes: a basic tool bound to the designer it works in.
        /// </summary>
        public class StrlBasicTool_SubobjectTool : StreamLineBasicTool
        {
            protected ModelDesigner modelDesigner;

            public StrlBasicTool_SubobjectTool()
            {
            }

            public StrlBasicTool_SubobjectTool(ModelDesigner modelDesigner)
            {
                this.modelDesigner = modelDesigner;
            }
        }
    }
}
