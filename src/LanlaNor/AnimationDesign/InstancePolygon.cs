using System;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// A polygon of an instance component: the source polygon it repeats, and its own index and
    /// flags in the instance's per-polygon arrays.
    /// </summary>
    public class InstancePolygon : BasePolygon
    {
        public Polygon polygon;

        public InstancePolygon(BaseComponent component, Polygon polygon, int polyIndexInArray)
            : base(component)
        {
            this.polygon = polygon;
            this.polyIndexInArray = polyIndexInArray;
        }

        public int NumVertexs
        {
            get { return polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX; }
        }
    }
}
