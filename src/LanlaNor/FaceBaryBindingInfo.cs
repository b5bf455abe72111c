/*
 * Three vertex integers with positions vPosA to vPosC, plus an int array verts.
 */
namespace LanlaNor
{
	using System.Windows.Forms;
	using SlimDX;
	using SlimDX.Direct3D9;
	
	
	
	public struct FaceBaryBindingInfo
	{
		
		public int vertA;
		
		public int vertB;
		
		public int vertC;
		
		public SlimDX.Vector3 vPosA;
		
		public SlimDX.Vector3 vPosB;
		
		public SlimDX.Vector3 vPosC;
		
		/// <summary>
		/// Copying the struct copies only this reference, so copies share one array.
		/// </summary>
		public int[] verts;
	}
}
