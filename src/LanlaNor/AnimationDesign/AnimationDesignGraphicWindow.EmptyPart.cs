namespace LanlaNor.AnimationDesign {
	public partial class AnimationDesignGraphicWindow : BaseGraphicWindow {
	}
}
