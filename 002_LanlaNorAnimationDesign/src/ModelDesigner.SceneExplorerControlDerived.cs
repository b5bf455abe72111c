namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class SceneExplorerControlDerived
        {
            public SceneExplorerControlDerived(AnimationDesignForm mainForm) : base(mainForm)
            {
            }
        }
    }
}
