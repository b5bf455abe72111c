/*
 * Three floats, angle0 to angle2, held as plain public fields.
 */
namespace LanlaNor
{
	using System.Windows.Forms;
	using SlimDX;
	using SlimDX.Direct3D9;
	
	
	
	public struct FaceAngles
	{
		
		public float angle0;
		
		public float angle1;
		
		public float angle2;
	}
}
