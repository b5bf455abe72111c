namespace LanlaNor.AnimationDesign
{
    public partial class CharacterHolder : BaseCharacterHolder
    {
        /// <summary>The object receives the shadows of the others; drawn in the snapshot's shadow holder pass.</summary>
        public bool isShadowHolder;
    }
}
