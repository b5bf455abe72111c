namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>Opens the floor texture settings of the floor and redraws the views with the result.</summary>
        private void SetFloor()
        {
            this.floor.SetTexture();
            this.UpdateAllViews();
        }

        /// <summary>Adds the object held in the pending IDs (newAddedCharacterID, newAddedMeshID, newAddedActionID) to the scene.</summary>
        private Character AddCharacterToScene()
        {
            return this.AddCharacterToSceneDetail();
        }
    }
}
