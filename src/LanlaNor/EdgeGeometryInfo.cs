/*
 * Plain record of four integers, vertA, vertB, polyA and polyB, declared partial.
 */
namespace LanlaNor
{
	using System.Windows.Forms;
	using SlimDX;
	using SlimDX.Direct3D9;
	
	
	
	public partial struct EdgeGeometryInfo
	{
		
		public int vertA;
		
		public int vertB;
		
		public int polyA;
		
		public int polyB;
	}
}
