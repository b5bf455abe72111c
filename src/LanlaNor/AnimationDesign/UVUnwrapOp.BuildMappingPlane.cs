namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        /// <summary>
        /// Texture group naming is not in use (the name box is hidden and the grouping helpers
        /// are empty), so there is no name to set.
        /// </summary>
        private void SetTextureGroupName()
        {
        }

        /// <summary>
        /// Planar mapping needs no mapping object: MakeTextureGroup projects on the plane fitted to
        /// the selected polygons, so mappingCharacter stays null.
        /// </summary>
        private void BuildMappingPlane()
        {
        }
    }
}
