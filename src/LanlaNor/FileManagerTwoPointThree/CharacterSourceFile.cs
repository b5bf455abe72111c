using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// The source file of one library mesh (MeshSource.srm): the model, the X file bytes, the
	/// height field used for ground following and the morph data. The model is kept in the file
	/// as compressed bytes; ConvertModelInfoToFile packs it before saving and
	/// ConvertFileToModelInfo unpacks it after loading.
	/// </summary>
	[Serializable]
	public class CharacterSourceFile
	{
		[NonSerialized]
		public ModelInfo modelInfo;
		private byte[] modelInfoBytes;
		public byte[] xFileBytes;
		public int heigtshArrayDimension0;
		public int heigtshArrayDimension1;
		public float[][] heigtArray;
		public float minX;
		public float maxX;
		public float minZ;
		public float maxZ;
		public int[] morphIndices;
		public float[] morphWeights;

		public void ConvertModelInfoToFile()
		{
			if(this.modelInfo == null)
			{
				this.modelInfoBytes = null;
				return;
			}
			using(MemoryStream memory = new MemoryStream())
			{
				using(GZipStream zip = new GZipStream(memory, CompressionMode.Compress, true))
				{
					new BinaryFormatter().Serialize(zip, this.modelInfo);
				}
				this.modelInfoBytes = memory.ToArray();
			}
		}

		/// <summary>
		/// Fills modelInfo from the packed bytes. A file without a packed model leaves modelInfo
		/// as it is.
		/// </summary>
		public void ConvertFileToModelInfo()
		{
			if(this.modelInfoBytes == null)
			{
				return;
			}
			using(MemoryStream memory = new MemoryStream(this.modelInfoBytes))
			using(GZipStream zip = new GZipStream(memory, CompressionMode.Decompress))
			{
				this.modelInfo = (ModelInfo)new BinaryFormatter().Deserialize(zip);
			}
		}
	}
}
