using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// One component deformed by a saved lattice, with its ModelLatticeComponentVertexInfo entries.
	/// </summary>
	[Serializable]
	public partial class ModelLatticeComponentInfo
	{
		public string componentName;
		public bool isContentFixed;
		public ArrayList modelLatticeComponentVertexInfos = new ArrayList();
	}
}
