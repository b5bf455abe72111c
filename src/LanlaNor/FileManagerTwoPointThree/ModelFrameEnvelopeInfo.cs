/*
 * Stores the skinning envelope of one frame as a 4x4 matrix in sixteen floats, a length, and inner
 * and outer radius pairs.
 */
using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// The skinning envelope of one frame of a saved model.
	/// </summary>
	[Serializable]
	public partial class ModelFrameEnvelopeInfo
	{
		/// <summary>
		/// Named by row then column, from MatrixM11 to MatrixM44, the same layout as the other
		/// saved matrices.
		/// </summary>
		public float MatrixM11;
		public float MatrixM12;
		public float MatrixM13;
		public float MatrixM14;
		public float MatrixM21;
		public float MatrixM22;
		public float MatrixM23;
		public float MatrixM24;
		public float MatrixM31;
		public float MatrixM32;
		public float MatrixM33;
		public float MatrixM34;
		public float MatrixM41;
		public float MatrixM42;
		public float MatrixM43;
		public float MatrixM44;
		public float Length;
		/// <summary>
		/// Nothing here requires an inner radius to be smaller than its outer one.
		/// </summary>
		public float R1Inner;
		public float R2Inner;
		public float R1Outer;
		public float R2Outer;
	}
}
