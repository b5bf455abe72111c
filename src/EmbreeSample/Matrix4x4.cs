/*
 * Defines a sixteen-float matrix struct that converts implicitly to System.Numerics.Matrix4x4,
 * passing each field to the constructor argument of the same name.
 */
using System.Runtime.InteropServices;

namespace EmbreeSample
{
	/// <summary>
	/// Sequential layout keeps the sixteen floats in memory in declared order, M11 through M44.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct Matrix4x4
	{
		public float M11;

		public float M12;

		public float M13;

		public float M14;

		public float M21;

		public float M22;

		public float M23;

		public float M24;

		public float M31;

		public float M32;

		public float M33;

		public float M34;

		public float M41;

		public float M42;

		public float M43;

		public float M44;

		public static implicit operator System.Numerics.Matrix4x4(Matrix4x4 m)
		{
			return new System.Numerics.Matrix4x4(m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24, m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44);
		}
	}
}
