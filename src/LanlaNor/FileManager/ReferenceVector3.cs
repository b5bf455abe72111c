using System;

namespace LanlaNor.FileManager
{
	/// <summary>
	/// A vector as three plain floats, for records written to file.
	/// </summary>
	[Serializable]
	public class ReferenceVector3
	{
		public float X;
		public float Y;
		public float Z;

		public ReferenceVector3()
		{
		}

		public ReferenceVector3(float x, float y, float z)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}
	}
}
