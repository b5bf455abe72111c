using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class SceneExplorerControlDerived
        {
            /// <summary>
            /// The tree node of an object or object group in the scene explorer and hierarchy
            /// trees; an object keeps its nodes (CharacterHolder.parentNode, hierarchyNode) so its
            /// selection can be mirrored in the tree's check state.
            /// </summary>
            public partial class ObjectGroupTreeNode : TreeNode
            {
                public ObjectGroupTreeNode(string text)
                    : base(text)
                {
                }
            }
        }
    }
}
