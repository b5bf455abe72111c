using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Edits the description and web link stored with a studio entry of the library. The texts
    /// are read back through StudioInfo and StudioLink after the dialog closes; Cancel gives back
    /// the texts it was opened with.
    /// </summary>
    public partial class StudioEditWindow : FrontOperationForm
    {
        private string studioInfoOriginal;
        private string studioLinkOriginal;
        private string uniqueIndex;

        public StudioEditWindow(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, string studioInfo, string studioLink, string uniqueIndex, bool editable)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.studioInfoOriginal = studioInfo ?? string.Empty;
            this.studioLinkOriginal = studioLink ?? string.Empty;
            this.uniqueIndex = uniqueIndex;
            this.txtInfo.Text = this.studioInfoOriginal;
            this.txtLink.Text = this.studioLinkOriginal;
            this.txtInfo.ReadOnly = !editable;
            this.txtLink.ReadOnly = !editable;
            this.lblIndex.Text = "ID: " + uniqueIndex;
        }

        public string StudioInfo
        {
            get { return this.DialogResult == DialogResult.Cancel ? this.studioInfoOriginal : this.txtInfo.Text; }
        }

        public string StudioLink
        {
            get { return this.DialogResult == DialogResult.Cancel ? this.studioLinkOriginal : this.txtLink.Text.Trim(); }
        }
    }
}
