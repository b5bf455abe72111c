namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class PreferenceFormDerived : PreferenceForm
        {
            /// <summary>
            /// Apply, the live change handlers and the reset buttons land here: copies the control
            /// values into the live settings and redraws the views when asked to.
            /// </summary>
            public override void ApplySettings(bool updateSceneView)
            {
                this.ApplyUsingDataWithControlValues();
                if (updateSceneView)
                {
                    this.graphicWindow.UpdateAllViews();
                }
            }
        }
    }
}
