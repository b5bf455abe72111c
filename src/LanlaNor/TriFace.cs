/*
 * Three short fields pt0 to pt2, each limited to -32768 through 32767.
 */
namespace LanlaNor
{
	using System.Windows.Forms;
	using SlimDX;
	using SlimDX.Direct3D9;
	
	
	public struct TriFace
	{
		
		public short pt0;
		
		public short pt1;
		
		public short pt2;
	}
}
