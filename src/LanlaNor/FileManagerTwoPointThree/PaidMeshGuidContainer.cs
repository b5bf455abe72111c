using System;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// The GUIDs of the protected meshes the user has paid for (MiscData.mis), as stored by
	/// AnimationStorer. Plain data: it grants nothing by itself.
	/// </summary>
	[Serializable]
	public class PaidMeshGuidContainer
	{
		public string[] paidCopyRightProtectedMeshGuids;
		public string[] paidShareProtectedMeshGuids;
	}
}
