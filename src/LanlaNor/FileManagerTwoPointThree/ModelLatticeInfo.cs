using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// A saved lattice object: its size, points and the objects it deforms.
	/// </summary>
	[Serializable]
	public partial class ModelLatticeInfo
	{
		public int numX;
		public int numY;
		public int numZ;
		public float lattice_length;
		public float lattice_height;
		public float lattice_width;
		public ArrayList modelLatticePointInfos = new ArrayList();
		public ArrayList modelLatticePointHiddenInfos = new ArrayList();
		public ArrayList modelLatticeCharacterInfos = new ArrayList();
	}
}
