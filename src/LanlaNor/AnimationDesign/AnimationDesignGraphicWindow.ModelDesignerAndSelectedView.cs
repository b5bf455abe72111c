namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignGraphicWindow
	{
		/// <summary>
		/// The modeling engine of this window, created in the constructor with the window itself.
		/// </summary>
		public ModelDesigner modelDesigner;

		/// <summary>
		/// A click in, or entry into, another view moves the selection frame round that view.
		/// </summary>
		protected override void OnSelectedPresentTargetSelected()
		{
			AnimationDesignForm.ViewPortLayoutManager.PlaceSelectionBorder(this.mainForm as AnimationDesignForm);
		}
	}
}
