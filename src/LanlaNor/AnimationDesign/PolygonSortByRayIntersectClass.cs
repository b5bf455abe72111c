using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Sorts picked polygons (Polygon or InstancePolygon) by the depth of their ray intersection
    /// point along the view direction: far ones first, so the front-most polygon ends up last.
    /// The hit points are the world points FindUnderScrPtPolys stored in the owning component's
    /// ar_PolygonScrPresentInfos.
    /// </summary>
    public class PolygonSortByRayIntersectClass : IComparer
    {
        Vector3 vEye;
        Vector3 globalDirection;

        public PolygonSortByRayIntersectClass(AbstractGraphicWindow graphicWindow)
        {
            vEye = graphicWindow.selectedPresentTarget.vEyePt;
            globalDirection = graphicWindow.selectedPresentTarget.vEyeLookAtPt - graphicWindow.selectedPresentTarget.vEyePt;
        }

        private static Vector3 GetRayIntersectPoint(object item)
        {
            if (item is InstancePolygon)
            {
                InstancePolygon ip = (InstancePolygon)item;
                return ((Component)ip.component).ar_PolygonScrPresentInfos[ip.polyIndexInArray].rayIntersetPoint;
            }
            Polygon poly = (Polygon)item;
            return ((Component)poly.component).ar_PolygonScrPresentInfos[poly.polyIndexInArray].rayIntersetPoint;
        }

        public int Compare(object left, object right)
        {
            if (left == null || right == null)
                return 0;

            float dot1 = Vector3.Dot(GetRayIntersectPoint(left) - vEye, globalDirection);
            float dot2 = Vector3.Dot(GetRayIntersectPoint(right) - vEye, globalDirection);
            // The larger depth returns -1, so far polygons come before near ones.
            if (dot1 == dot2)
                return 0;
            else if (dot1 < dot2)
                return 1;
            else
                return -1;
        }
    }
}
