using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// One skin material of a saved model.
	/// </summary>
	[Serializable]
	public partial class ModelSkinMaterialInfo
	{
		public int ambient;
		public int diffuse;
		public int emissive;
		public string name;
		public int specular;
		public float specularSharpness;
		public string textureFileName;
	}
}
