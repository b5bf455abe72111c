using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// One unit of a saved spline's control-point (CB) section, given by its start and end indices.
	/// </summary>
	[Serializable]
	public partial class CBCurveUnitInfo
	{
		public int endCBIndexInCurve;
		public int endIndexInCurve;
		public int startCBIndexInCurve;
		public int startIndexInCurve;
	}
}
