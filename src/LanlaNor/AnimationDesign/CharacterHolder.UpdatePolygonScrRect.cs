namespace LanlaNor.AnimationDesign
{
    public partial class CharacterHolder : BaseCharacterHolder
    {
        /// <summary>Rebuilds the screen rectangles of every component's polygons.</summary>
        public void UpdatePolygonScrRect()
        {
            foreach (Component component in this.components)
            {
                component.UpdatePolygonScrRect();
            }
        }
    }
}
