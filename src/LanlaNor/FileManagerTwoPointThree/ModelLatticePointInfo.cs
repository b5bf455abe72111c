using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// One lattice point of a saved lattice; vertexIndex is -1 when no vertex stands for it.
	/// </summary>
	[Serializable]
	public partial class ModelLatticePointInfo
	{
		public int vertexIndex = -1;
		public float x;
		public float y;
		public float z;
	}
}
