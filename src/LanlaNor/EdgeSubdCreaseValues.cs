/*
 * Mutable record of five floats, an integer creaseGroup and a bool; default construction leaves
 * every number zero and the bool false.
 */
namespace LanlaNor
{
	using System.Windows.Forms;
	using SlimDX;
	using SlimDX.Direct3D9;
	
	
	
	public struct EdgeSubdCreaseValues
	{
		
		public float creaseWeight;
		
		public float creaseBias;
		
		public float creaseBiasWeightA;
		
		public float creaseBiasWeightB;
		
		public int creaseGroup;
		
		public float selectionTime;
		
		public bool autCreaseWeightSet;
	}
}
