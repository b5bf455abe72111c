namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The designer's snapping, instance, skinning, background image and scene-state helpers, the soft selection
    /// falloff curve and the two floating tool panels.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        public SnappingManager snappingManager;
        /// <summary>The falloff curve of soft selection (weight for a distance ratio) and its falloff distance.</summary>
        public VertexSoftSelectionClerk softSelectionClerk;
        public InstanceManager instanceManager;
        public SkinManager skinManager;
        public SceneMiscInfo sceneMiscInfo;
        public BackGroundImageManager backGroundImageManager;
        public VisualToolFloatControl visualToolFloatControl;
        public StreamLineToolOptionControl streamLineToolOptionControl;
    }
}
