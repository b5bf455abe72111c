using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// The texture files of a saved model; entries are string file names, null where unknown.
	/// </summary>
	[Serializable]
	public partial class ModelTextureFileTable
	{
		public ArrayList arTexturOriginalFileNames = new ArrayList();
	}
}
