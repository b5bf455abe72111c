/*
 * Holds two bool flags, xOrZOnly and yOnly, alongside a SlimDX direction vector.
 */
namespace LanlaNor
{
	using System.Windows.Forms;
	using SlimDX;
	using SlimDX.Direct3D9;
	
	
	
	public struct FaceBaryBindingDirectionInfo
	{
		
		public bool xOrZOnly;
		
		public bool yOnly;
		
		public SlimDX.Vector3 direction;
	}
}
