/*
 * Pair of integers, indexInPolyA and indexInPolyB, with no behaviour of its own.
 */
namespace LanlaNor
{
	using System.Windows.Forms;
	using SlimDX;
	using SlimDX.Direct3D9;
	
	
	
	public struct EdgeIndexInPolyInfo
	{
		
		public int indexInPolyA;
		
		public int indexInPolyB;
	}
}
