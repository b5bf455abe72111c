using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Sorts picked components by the depth of the ray intersection point that
    /// FindShortestScrRayIntersectPoint set on each: far ones first, so the front-most component
    /// ends up last. A component without a hit point sorts before every component with one.
    /// </summary>
    public class ComponentSortByRayIntersectPointClass : IComparer
    {
        Vector3 vEye;
        Vector3 globalDirection;

        public ComponentSortByRayIntersectPointClass(AbstractGraphicWindow graphicWindow)
        {
            vEye = graphicWindow.selectedPresentTarget.vEyePt;
            globalDirection = graphicWindow.selectedPresentTarget.vEyeLookAtPt - graphicWindow.selectedPresentTarget.vEyePt;
        }

        public int Compare(object left, object right)
        {
            if (left == null || right == null)
                return 0;

            ReferenceVector3 ptLeft = ((Component)left).rayIntersetPoint;
            ReferenceVector3 ptRight = ((Component)right).rayIntersetPoint;
            if (ptLeft == null || ptRight == null)
            {
                if (ptLeft == ptRight)
                    return 0;
                return ptLeft == null ? -1 : 1;
            }

            float dot1 = Vector3.Dot(ptLeft.v - vEye, globalDirection);
            float dot2 = Vector3.Dot(ptRight.v - vEye, globalDirection);
            // The larger depth returns -1, so far components come before near ones.
            if (dot1 == dot2)
                return 0;
            else if (dot1 < dot2)
                return 1;
            else
                return -1;
        }
    }
}
