/*
 * Three SlimDX vectors and three floats held as one serializable value.
 */
namespace LanlaNor
{
	using System.Windows.Forms;
	using SlimDX;
	using SlimDX.Direct3D9;
	
	
	
	/// <summary>
	/// Every field is included in runtime serialization, as none is marked NonSerialized.
	/// </summary>
	[System.Serializable]
	public struct VertexBaryBindingInfo
	{
		
		public SlimDX.Vector3 vPos;
		
		public float distToFace;
		
		public SlimDX.Vector3 intersectPt;
		
		public float distToIntersectPt;
		
		public SlimDX.Vector3 vPosOriginal;
		
		public float weight;
	}
}
