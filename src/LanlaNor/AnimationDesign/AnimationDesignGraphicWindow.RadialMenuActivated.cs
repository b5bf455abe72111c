namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>A radial menu of the model designer is open, so the mouse goes to it.</summary>
        public override bool RadialMenuActivated
        {
            get { return this.modelDesigner != null && this.modelDesigner.RadialMenuActivated; }
        }
    }
}
