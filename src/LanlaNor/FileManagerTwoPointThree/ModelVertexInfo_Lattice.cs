using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// The lattice-deformed position of one vertex of a saved component.
	/// </summary>
	[Serializable]
	public partial class ModelVertexInfo_Lattice
	{
		public bool vPos_LatticeSet;
		public float x;
		public float y;
		public float z;
	}
}
