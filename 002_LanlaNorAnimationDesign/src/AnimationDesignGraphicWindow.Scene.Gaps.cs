namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Every view is to be drawn anew after a change; a change of the scene's objects or of
        /// their selection also shows in the scene explorer.
        /// </summary>
        public override void UpdateAllViews()
        {
            base.UpdateAllViews();
            if (this.modelDesigner != null && this.modelDesigner.changeFlags.selectionChanged && this.modelDesigner.sceneExplorerControl != null)
            {
                ((ModelDesigner.SceneExplorerControlDerived)this.modelDesigner.sceneExplorerControl).OnSceneChanged();
            }
        }
    }
}
