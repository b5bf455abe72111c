/*
 * Enumeration whose implicit values are Direct3D9 = 0 and Direct3D10 = 1.
 */
namespace LanlaNor
{
	using System.Windows.Forms;
	using SlimDX;
	using SlimDX.Direct3D9;
	
	
	public enum DeviceVersion
	{
		
		Direct3D9,
		
		Direct3D10,
	}
}
