using System.Collections;

namespace LanlaNor
{
	public partial struct VertexAttachingGroup
	{
		/// <summary>Instance form of AddPoly(ref, poly): adds a polygon to this group.</summary>
		public void AddPoly(BasePolygon poly) { AddPoly(ref this, poly); }

		/// <summary>Instance form of AssignPolys(ref, polys): sets this group's polygons.</summary>
		public void AssignPolys(ArrayList polys) { AssignPolys(ref this, polys); }

		/// <summary>Instance form of ContainsPoly(ref, poly).</summary>
		public bool ContainsPoly(BasePolygon poly) { return ContainsPoly(ref this, poly); }
	}
}
