using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// One control point of a saved spline's CB section.
	/// </summary>
	[Serializable]
	public partial class CBCurvePointInfo
	{
		public bool isCirclePt;
		public bool isControlPt;
		public float tangentTwist;
		public float x;
		public float y;
		public float z;
	}
}
