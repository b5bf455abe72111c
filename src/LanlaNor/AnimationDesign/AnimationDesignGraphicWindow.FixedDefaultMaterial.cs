namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        /// <summary>The material new objects take whatever the library's default is; null when none is fixed.</summary>
        public static LanlaNor.SkinMaterial fixedDefaultMaterial;
    }
}
