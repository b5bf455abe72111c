using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Lists the tools that already use the chosen keys. OK keeps the keys shared with them,
    /// Cancel makes the caller undo the change.
    /// </summary>
    public partial class HotKeyContradictInfoDialog : FrontOperationForm
    {
        public HotKeyContradictInfoDialog(string contradictTools, BaseGraphicWindow graphicWindow)
            : this(contradictTools, graphicWindow, null)
        {
        }

        public HotKeyContradictInfoDialog(string contradictTools, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.txtTools.Text = contradictTools;
        }
    }
}
