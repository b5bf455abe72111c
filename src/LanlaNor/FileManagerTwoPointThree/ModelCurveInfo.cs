/*
 * Holds one saved spline: its points, its CB points and units, the names of what it is attached
 * to, and the A and B connection data. The arrays start null and the two ArrayLists start empty.
 */
using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// A saved spline object.
	/// </summary>
	[Serializable]
	public partial class ModelCurveInfo
	{
		/// <summary>
		/// Stays null until the writer assigns it, so readers of a new instance must allow for
		/// null.
		/// </summary>
		public ModelCurvePointInfo[] curvePointInfos;
		public CBCurvePointInfo[] CBCurvePointInfos;
		public CBCurveUnitInfo[] CBCurveUnitInfos;
		public ArrayList attachedVertices = new ArrayList();
		public int[] breakPts;
		public string attachedCharacterHolderName;
		public ArrayList attachedVertexPositionsInCurve = new ArrayList();
		public string attachedComponentName;
		public string cpACharacterHolderName;
		public string cpAComponentName;
		public string cpBCharacterHolderName;
		public string cpBComponentName;
		public bool lineList;
		public bool enclosed;
		public LanlaNor.ReferenceInt refColor;
		public bool isSplineNormalProjection;
		public bool isSplineSnapNormalProjection;
		public int lineListFlowStyle;
		public bool autoAdjustTangentFlow;
		/// <summary>
		/// The A and B connections are each stored as a vertex index and an edge index, next to the
		/// holder and component names above.
		/// </summary>
		public int cpAVertexIndex;
		public int cpAEdgeIndex;
		public int cpBVertexIndex;
		public int cpBEdgeIndex;
	}
}
