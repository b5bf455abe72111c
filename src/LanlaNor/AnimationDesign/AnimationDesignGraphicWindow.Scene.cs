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
        /// their selection also shows in the scene explorer, the counts in the scene info and the
        /// scene's materials in the material library while it or the Simple Material panel is in view.
        /// </summary>
        public override void UpdateAllViews()
        {
            base.UpdateAllViews();
            if (this.modelDesigner != null && this.modelDesigner.changeFlags.selectionChanged && this.modelDesigner.sceneExplorerControl != null)
            {
                ((ModelDesigner.SceneExplorerControlDerived)this.modelDesigner.sceneExplorerControl).OnSceneChanged();
            }
            AnimationDesignForm form = this.mainForm as AnimationDesignForm;
            if (form != null && form.sceneInfoControl != null && form.sceneInfoControl.Visible)
            {
                form.sceneInfoControl.UpdateContents();
            }
            if (this.modelDesigner != null && (this.modelDesigner.materialLibraryControl.Visible || form != null && form.simpleMaterialControl.Visible))
            {
                this.modelDesigner.materialLibraryControl.AddSceneMaterials();
            }
        }
    }
}
