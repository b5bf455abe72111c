/*
 * Same layout as CharacterVertex_00 without tu and tv, so 36 bytes instead of 44.
 */
namespace LanlaNor
{
	using System.Windows.Forms;
	using SlimDX;
	using SlimDX.Direct3D9;
	
	
	
	public struct CharacterVertex_01
	{
		public SlimDX.Vector3 p;
		
		public float blend1;
		
		public float blend2;
		
		public float blend3;
		
		public SlimDX.Vector3 n;
	}
}
