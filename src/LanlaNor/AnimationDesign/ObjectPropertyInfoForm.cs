using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Shows the number of files and bytes a library item takes and its protection. When
    /// protection may be edited, ItemProtected holds the chosen state and ApplyProtection tells
    /// whether it differs from the state the item had.
    /// </summary>
    public partial class ObjectPropertyInfoForm : FrontOperationForm
    {
        protected bool protectedInitially;

        public ObjectPropertyInfoForm(string itemName, string strNumFiles, string strTotalBytes, bool containsProtected, bool canEditProtection, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.Text = "Properties - " + itemName;
            this.lblName.Text = itemName;
            this.lblNumFiles.Text = "Files: " + strNumFiles;
            this.lblTotalBytes.Text = "Size: " + strTotalBytes;
            this.protectedInitially = containsProtected;
            this.cbxProtected.Checked = containsProtected;
            this.cbxProtected.Enabled = canEditProtection;
        }

        public bool ItemProtected
        {
            get { return this.cbxProtected.Checked; }
        }

        public bool ApplyProtection
        {
            get { return this.cbxProtected.Enabled && this.cbxProtected.Checked != this.protectedInitially; }
        }
    }
}
