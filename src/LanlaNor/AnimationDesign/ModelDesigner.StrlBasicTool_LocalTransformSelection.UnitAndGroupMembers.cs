using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        private partial class StrlBasicTool_LocalTransformSelection
        {
            private partial class SelectionUnit
            {
                /// <summary>The component whose selected groups this unit transforms.</summary>
                public Component component;
                /// <summary>The SelectionGroup of each selected group, chained by StringSelectionGroups.</summary>
                public ArrayList selectionGroups = new ArrayList();
                /// <summary>Vertices whose normals change when the groups move, rebuilt after each transform.</summary>
                public ArrayList normalAffectedVertices = new ArrayList();
            }

            private partial class SelectionGroup
            {
                /// <summary>Position in the unit's selectionGroups, rewritten before each chaining pass.</summary>
                public int index;
            }
        }
    }
}
