/*
 * Asks the user for a new group name. The constructor copies the given names into a list of
 * strings and fills the text box with the first unused "Group N", selected so that typing replaces
 * it. OK checks the trimmed text and closes with OK only when the name is non-empty and unused.
 * Callers then read Groupname.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Asks for the name of a new polygon, edge or vertex group. It proposes the first free
    /// "Group N" and turns down empty names and names the character already uses.
    /// </summary>
    public partial class PolygonNewGroupNameForm : FrontOperationForm
    {
        /// <summary>
        /// Holds the ToString of each non-null input name; a null sequence leaves it empty.
        /// </summary>
        private ArrayList existingNames = new ArrayList();

        public PolygonNewGroupNameForm(IEnumerable existingGroupNames, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.Text = "New Group";
            this.lblName.Text = "Group name";
            if (existingGroupNames != null)
            {
                foreach (object name in existingGroupNames)
                {
                    if (name != null) this.existingNames.Add(name.ToString());
                }
            }
            // Example: with "Group 1" and "group 2" already present, the loop stops at 3, because
            // the comparison ignores case.
            int index = 1;
            while (this.IsNameUsed("Group " + index)) index++;
            this.txtName.Text = "Group " + index;
            this.txtName.SelectAll();
        }

        public string Groupname
        {
            // Trimmed, so " Arms " returns "Arms", and that trimmed text is what the duplicate
            // check tests.
            get { return this.txtName.Text.Trim(); }
        }

        private bool IsNameUsed(string name)
        {
            foreach (string existing in this.existingNames)
            {
                // OrdinalIgnoreCase, so "GROUP 1" counts as a clash with "Group 1".
                if (string.Equals(existing, name, StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = this.Groupname;
            // An empty or whitespace-only name only moves focus back to the box; no message is
            // shown and the dialog stays open.
            if (name.Length == 0)
            {
                this.txtName.Focus();
                return;
            }
            if (this.IsNameUsed(name))
            {
                MessageBox.Show(this, "A group named \"" + name + "\" already exists.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.txtName.SelectAll();
                this.txtName.Focus();
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
