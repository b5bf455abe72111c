using System.Windows.Forms;

namespace WorkShop
{
    /// <summary>
    /// pure sub class that serves to mark this panel as a D3dPanelHostControl
    /// </summary>
    class VerifiedD3dPanelHostControl : Panel
    {
    }
}
