using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// The objects a saved lattice deforms: one entry per character, holding ModelLatticeComponentInfo entries.
	/// </summary>
	[Serializable]
	public partial class ModelLatticeCharacterInfo
	{
		public string characterName;
		public ArrayList modelLatticeComponentInfos = new ArrayList();
	}
}
