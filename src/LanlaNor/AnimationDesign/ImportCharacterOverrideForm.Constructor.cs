namespace LanlaNor.AnimationDesign
{
    public partial class ImportCharacterOverrideForm
    {
        /// <summary>
        /// The dialog without a parent form.
        /// </summary>
        public ImportCharacterOverrideForm(string captionString, string infoString, LanlaNor.BaseGraphicWindow graphicWindow)
            : this(captionString, infoString, graphicWindow, null)
        {
        }
    }
}
