namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>Action > Save Scene To File: the modeler writes its scene and the lights.</summary>
        public override void SaveScene()
        {
            this.modelDesigner.SaveSceneToFile();
        }

        /// <summary>Action > Load Scene From File: the modeler reads a scene file's objects and lights.</summary>
        public override void LoadScene()
        {
            this.modelDesigner.LoadSceneFromFile();
        }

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
