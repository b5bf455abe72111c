using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// Where one deformed vertex sits in the lattice: its cell, position in the cell and weight.
	/// </summary>
	[Serializable]
	public partial class ModelLatticeComponentVertexInfo
	{
		public int cellIndexX;
		public int cellIndexY;
		public int cellIndexZ;
		public float cellPosX;
		public float cellPosY;
		public float cellPosZ;
		public int vertexIndex;
		public float weight;
	}
}
