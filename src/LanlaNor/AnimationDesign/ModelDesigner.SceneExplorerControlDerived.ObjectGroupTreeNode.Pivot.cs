using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class SceneExplorerControlDerived
        {
            public partial class ObjectGroupTreeNode
            {
                /// <summary>The pivot of the group (read and set by the group pivot tool).</summary>
                public Matrix matrix = Matrix.Identity;
            }
        }
    }
}
