using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        /// <summary>
        /// A candidate under the cursor (vertex, edge or polygon) with the world point it was hit
        /// at.
        /// </summary>
        public class UnderCursorItem
        {
            public object item;
            public Vector3 pt;

            public UnderCursorItem(object item, Vector3 pt)
            {
                this.item = item;
                this.pt = pt;
            }
        }

        /// <summary>
        /// Sorts UnderCursorItems by the depth of their points along the current view direction:
        /// the one nearest the eye first.
        /// </summary>
        public class UnderCursorItemSortClass : IComparer
        {
            Vector3 vEye;
            Vector3 globalDirection;

            public UnderCursorItemSortClass(AbstractGraphicWindow graphicWindow)
            {
                vEye = graphicWindow.selectedPresentTarget.vEyePt;
                globalDirection = graphicWindow.selectedPresentTarget.vEyeLookAtPt - graphicWindow.selectedPresentTarget.vEyePt;
            }

            public int Compare(object left, object right)
            {
                if (left == null || right == null)
                    return 0;
                float dot1 = Vector3.Dot(((UnderCursorItem)left).pt - vEye, globalDirection);
                float dot2 = Vector3.Dot(((UnderCursorItem)right).pt - vEye, globalDirection);
                return dot1.CompareTo(dot2);
            }
        }
    }
}
