namespace LanlaNor.AnimationDesign
{
    public partial class DifferentialSnapOptionCotrol
    {
        /// <summary>Designer container of the control's components; disposed with the control.</summary>
        private System.ComponentModel.Container appContainer = null;
    }
}
