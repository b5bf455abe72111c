using System;

namespace LanlaNor.FileManager
{
	/// <summary>
	/// A matrix as sixteen plain floats, for records written to file.
	/// </summary>
	[Serializable]
	public class ReferenceMatrix
	{
		public float M11, M12, M13, M14;
		public float M21, M22, M23, M24;
		public float M31, M32, M33, M34;
		public float M41, M42, M43, M44;
	}
}
