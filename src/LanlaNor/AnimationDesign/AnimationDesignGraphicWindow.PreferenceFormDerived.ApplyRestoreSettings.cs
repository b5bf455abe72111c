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

            /// <summary>
            /// Cancel lands here: the controls get back the values the settings had when the dialog
            /// opened (the fields the constructor filled), and these are applied, which takes back
            /// what the live change handlers already applied.
            /// </summary>
            public override void RestoreSettings()
            {
                this.UpdateControlValuesWithUsedData();
                this.ApplySettings(true);
            }
        }
    }
}
