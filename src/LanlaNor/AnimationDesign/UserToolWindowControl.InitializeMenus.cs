using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class UserToolWindowControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Builds the customization context menus the first time one is needed; InitializeMenus_Core
        /// sets menuInitialized, so later calls do nothing.
        /// </summary>
        private void InitializeMenus()
        {
            if (menuInitialized) return;
            if (this.components == null) this.components = new System.ComponentModel.Container();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            InitializeMenus_Core();
        }
    }
}
