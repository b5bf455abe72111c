/*
 * Lazily creates the selected and soft-selected lists on first read, so base-form code never sees
 * null. It admits only UVVertex items flagged selectable and counts every UV vertex as an item.
 */
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        private partial class UVUnwrapFormDerived : UVUnwrapForm
        {
            // The form's selection members work on the UV vertex lists of this class.
            protected override ArrayList SelectedItemList
            {
                get
                {
                    // Assigning null through the setter is allowed; the next read replaces it with
                    // a fresh empty list.
                    if (selectedUVVerticesInternal == null) selectedUVVerticesInternal = new ArrayList();
                    return selectedUVVerticesInternal;
                }
                set { selectedUVVerticesInternal = value; }
            }

            protected override ArrayList SoftSelectedItemList
            {
                get
                {
                    if (softSelectedUVVertices == null) softSelectedUVVertices = new ArrayList();
                    return softSelectedUVVertices;
                }
                set { softSelectedUVVertices = value; }
            }

            protected override bool IsSelectableItem(object item)
            {
                // Any non-UVVertex item, including null, gives null here and so is not selectable.
                UVVertex vertex = item as UVVertex;
                return vertex != null && vertex.selectable;
            }

            protected override int TotalItemCount
            {
                // Zero while no UV vertices have been built yet.
                get { return uvVerticesInternal == null ? 0 : uvVerticesInternal.Count; }
            }
        }
    }
}
