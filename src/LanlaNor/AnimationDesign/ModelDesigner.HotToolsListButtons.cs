namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        #region hot tools list buttons

        /// <summary>
        /// False while an item of a hot tools list is pressed or dragged, so the buttons that open
        /// the hot tools lists do not react meanwhile.
        /// </summary>
        public bool hotToolsListButtonsEnabled = true;

        public void DisableHotToolsListButtons()
        {
            this.hotToolsListButtonsEnabled = false;
        }

        /// <summary>The hot tools list was closed after a drag left it: its buttons work again.</summary>
        public void EnableHotToolsListButtons2()
        {
            this.hotToolsListButtonsEnabled = true;
        }

        #endregion

        #region startup

        /// <summary>
        /// Last step of the designer's startup, after the user tool windows were applied: the user
        /// tool window commands take their names and menu captions from the (renamed) panels.
        /// </summary>
        public void mainForm_Load()
        {
            this.OnUserToolsWindowNameChanged();
        }

        #endregion
    }
}
