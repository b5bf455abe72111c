using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The key chart: one button per keyboard key, on which a hot key is picked or the chart's
    /// key mapping is customized. The derived forms bind the buttons to keys and handle the
    /// clicks; the base closes with OK or Cancel.
    /// </summary>
    public partial class KeyLayoutForm : FrontOperationForm
    {
        /// <summary>
        /// Custom chart mapping, button Name to Keys, shared by every chart; null uses the
        /// built-in mapping.
        /// </summary>
        public static Hashtable Custom_BtnName_Key_Table = null;

        public KeyLayoutForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
        }

        protected virtual void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected virtual void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected virtual void btnResetHotKeys_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnResetMouseButton_Click(object sender, EventArgs e)
        {
        }
    }
}
