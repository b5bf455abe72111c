/*
 * Asks for a name in a dialog and accepts it only after checks: the caption titles both the window
 * and the prompt, and OK trims the text, refuses an empty name unless allowed, then rejects a
 * match with any existing name before closing with DialogResult.OK.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Asks for a name. OK is taken only for a name that is not empty (unless allowed) and not one
    /// of the names already in use; the name is then in ChosenName.
    /// </summary>
    public partial class GenericNameInputForm : FrontOperationForm
    {
        private bool allowEmptyName;
        /// <summary>
        /// Any objects; each non-null one is compared through its ToString(). When null, no
        /// duplicate check is made.
        /// </summary>
        private IEnumerable existingNames;

        public GenericNameInputForm(string caption, string defaultName, bool allowEmptyName, IEnumerable existingNames, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.Text = caption;
            this.lblName.Text = caption;
            // A null default shows as an empty box.
            this.txtName.Text = defaultName ?? string.Empty;
            this.allowEmptyName = allowEmptyName;
            this.existingNames = existingNames;
        }

        public string ChosenName
        {
            // Surrounding spaces never count, so "  Arm " is both checked and returned as "Arm".
            get { return this.txtName.Text.Trim(); }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = this.ChosenName;
            if (name.Length == 0 && !this.allowEmptyName)
            {
                this.txtName.Focus();
                return;
            }
            if (this.existingNames != null)
            {
                foreach (object existing in this.existingNames)
                {
                    // Case is ignored, so "arm" clashes with an existing "Arm".
                    if (existing != null && string.Equals(existing.ToString(), name, StringComparison.OrdinalIgnoreCase))
                    {
                        MessageBox.Show(this, "The name \"" + name + "\" is already in use.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.txtName.SelectAll();
                        this.txtName.Focus();
                        return;
                    }
                }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
