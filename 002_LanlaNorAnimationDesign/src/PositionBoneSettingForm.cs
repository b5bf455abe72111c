namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// The eye bone setting dialog for the position bone: the same matrix display, copy and
	/// paste (its copied matrix kept apart from the eye dialog's), under its own captions.
	/// </summary>
	public class PositionBoneSettingForm : EyeBoneSettingForm
	{
		public PositionBoneSettingForm()
		{
			SetCaptions();
		}

		public PositionBoneSettingForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, string currentPosBoneName, string selectedBoneName, ObjectAnimationLevelSettingForm objectAnimationLevelSettingForm, SlimDX.Matrix matrix)
			: base(graphicWindow, parentForm, currentPosBoneName, selectedBoneName, objectAnimationLevelSettingForm, matrix)
		{
			SetCaptions();
		}

		private void SetCaptions()
		{
			this.label3.Text = "Current position bone name";
			this.label2.Text = "Matrix setting in position holding bone space";
			this.Name = "PositionBoneSettingForm";
			this.Text = "Position Bone Setting Form";
		}
	}
}
