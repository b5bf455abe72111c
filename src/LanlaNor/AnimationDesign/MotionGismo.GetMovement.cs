using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public partial class MotionGismo : BaseMotionGismo
	{
		/// <summary>
		/// World length of a cursor drag along the first selected axis, scaled by the gizmo's depth
		/// as in PresentGismo.GetMovement.
		/// </summary>
		public float GetMovement(Vector2 cursorMovedVector)
		{
			if (cursorMovedVector.Length() == 0.0f)
				return 0.0f;

			float eyeToScreenCenterDist = graphicWindow.cursorClerk.GetScreenCenterPtToEyeLength();
			float eyeToWorldPtDist = graphicWindow.cursorClerk.GetWorldPtToEyeScreenDistance(Vector3.TransformCoordinate(Vector3.Zero, matrix));
			float eyeToWorldPtNorm = graphicWindow.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(cursorMovedVector).Length();

			float expRatio = eyeToWorldPtNorm / cursorMovedVector.Length() * eyeToWorldPtDist / eyeToScreenCenterDist;
			if (graphicWindow.orthographicView)
				expRatio = eyeToWorldPtNorm / cursorMovedVector.Length();

			return expRatio * Vector2.Dot(SelectedAxisIndex1Dir, cursorMovedVector);
		}
	}
}
