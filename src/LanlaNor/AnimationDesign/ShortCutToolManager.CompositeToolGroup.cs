using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            /// <summary>The groups the composite tools are sorted into, saved with the tool settings.</summary>
            public ArrayList compositeToolGroups = new ArrayList();

            /// <summary>A named group of composite tools; parent is null for a top-level group.</summary>
            public class CompositeToolGroup
            {
                public string name;
                public CompositeToolGroup parent = null;

                public CompositeToolGroup(string name)
                {
                    this.name = name;
                }
            }
        }
    }
}
