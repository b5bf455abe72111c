using System.Collections;

namespace LanlaNor
{
    public partial struct VertexSmoothGroup
    {
        /// <summary>Instance form of AddPolys(ref, polys): adds the polygons to this group.</summary>
        public void AddPolys(ArrayList polysIn) { AddPolys(ref this, polysIn); }

        /// <summary>Instance form of AssignPolys(ref, polys): sets this group's polygons.</summary>
        public void AssignPolys(ArrayList polys) { AssignPolys(ref this, polys); }
    }
}
