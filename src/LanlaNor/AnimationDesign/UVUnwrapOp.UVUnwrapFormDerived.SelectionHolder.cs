using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        private partial class UVUnwrapFormDerived
        {
            private SelectionHolder selectionHolder;

            /// <summary>
            /// A stored UV selection: the indexes of the selected UV vertices, and the soft-selected
            /// ones with their weights in two parallel lists (entry i of each belongs together).
            /// </summary>
            private class SelectionHolder
            {
                public ArrayList selectionIndices = new ArrayList();
                public ArrayList softSelectionIndices = new ArrayList();
                public ArrayList softSelectionWeights = new ArrayList();
            }
        }
    }
}
