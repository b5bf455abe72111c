/*
 * Stores one point of a saved spline: its position, its in and out tangents, twists, bitangents,
 * scale and rotation, and user-set tangent overrides. Some vectors are held twice, once as a
 * SlimDX.Vector3 field and once as separate X, Y and Z floats, and nothing here keeps the two
 * copies equal.
 */
using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// One point of a saved spline.
	/// </summary>
	[Serializable]
	public partial class ModelCurvePointInfo
	{
		/// <summary>
		/// The Vector3 form of the in bitangent. inBiTangentX to inBiTangentZ below hold it again
		/// as separate floats.
		/// </summary>
		public SlimDX.Vector3 inBiTangent;
		public bool inTangentCutomed;
		public float inTgnX;
		public float inTgnY;
		public float inTgnZ;
		public float inTwist;
		public bool isCBSubPt;
		public bool isIniCubicPt;
		public SlimDX.Vector3 outBiTangent;
		public bool outTangentCutomed;
		public float outTgnX;
		public float outTgnY;
		public float outTgnZ;
		public float outTwist;
		public float posInSplineSegment;
		public SlimDX.Vector3 refCuspPtTangent;
		public SlimDX.Vector3 refSnapNormal;
		public SlimDX.Vector3 refTangentNormal;
		public float rotationAngle;
		public float scale;
		public bool snappedToSymmetryCenter;
		/// <summary>
		/// An int index paired with the float posInSplineSegment above. Neither value is
		/// range-checked here.
		/// </summary>
		public int splineSegmentIndex;
		public bool useRotatedOrientation;
		public SlimDX.Vector3 vScale;
		public float x;
		public float y;
		public float z;
		public float inBiTangentX;
		public float inBiTangentY;
		public float inBiTangentZ;
		/// <summary>
		/// Each boolean here goes with the three floats that follow it. The DT group has its own
		/// flag, separate from the plain user group.
		/// </summary>
		public bool inTgnUser;
		public float inTgnXUser;
		public float inTgnYUser;
		public float inTgnZUser;
		public bool inTgnDTUser;
		public float inTgnXDTUser;
		public float inTgnYDTUser;
		public float inTgnZDTUser;
		public float outBiTangentX;
		public float outBiTangentY;
		public float outBiTangentZ;
		public bool outTgnUser;
		public float outTgnXUser;
		public float outTgnYUser;
		public float outTgnZUser;
		public bool outTgnDTUser;
		public float outTgnXDTUser;
		public float outTgnYDTUser;
		public float outTgnZDTUser;
	}
}
