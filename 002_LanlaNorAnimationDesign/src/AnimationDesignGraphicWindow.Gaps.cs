namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignGraphicWindow
	{
		/// <summary>
		/// The modeling engine of this window, created in the constructor with the window itself.
		/// </summary>
		public ModelDesigner modelDesigner;
	}
}
