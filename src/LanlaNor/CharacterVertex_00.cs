/*
 * Vertex record, 44 bytes in sequential layout: position p, three blend floats, normal n, then tu
 * and tv.
 */
namespace LanlaNor
{
	using System.Windows.Forms;
	using SlimDX;
	using SlimDX.Direct3D9;
	
	
	
	public struct CharacterVertex_00
	{
		public SlimDX.Vector3 p;
		
		public float blend1;
		
		public float blend2;
		
		public float blend3;
		
		public SlimDX.Vector3 n;
		
		public float tu;
		
		public float tv;
	}
}
