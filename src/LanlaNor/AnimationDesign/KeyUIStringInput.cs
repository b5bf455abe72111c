/*
 * Fills a dialog for one layout button and hands the edited label and key index back to the caller
 * after it closes. The constructor lists the valid keys in their ArrayList order, so a combo index
 * is also an index into validKeys. The caller reads StrKey and SelectedKeyIndex once the result is
 * OK.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using ReferenceKey = LanlaNor.KeyboardControler.ReferenceKey;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Edits one button of the key layout: the text shown on it (StrKey) and the key it stands
    /// for, chosen from the valid keys (SelectedKeyIndex). When the key is fixed (it was pressed
    /// on the keyboard) the list only shows it. Clear returns OK with SelectedKeyIndex -1, which
    /// tells the caller to empty the button.
    /// </summary>
    public class KeyUIStringInput : FrontOperationForm
    {
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblKey;
        private System.Windows.Forms.ComboBox cmbxKey;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        /// <summary>
        /// Stays -1 unless OK or Clear writes it. Cancel closes through the button's own
        /// DialogResult and never touches it.
        /// </summary>
        private int selectedKeyIndex = -1;

        public KeyUIStringInput(ReferenceKey key, ArrayList validKeys, string strKey, bool keySelectable, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            foreach (Keys k in validKeys)
            {
                this.cmbxKey.Items.Add(k.ToString());
            }
            // A null key, or one missing from validKeys (IndexOf gives -1), leaves the list with
            // nothing selected.
            this.cmbxKey.SelectedIndex = key != null ? validKeys.IndexOf(key.key) : -1;
            this.cmbxKey.Enabled = keySelectable;
            this.txtName.Text = strKey;
        }

        public string StrKey
        {
            get { return this.txtName.Text; }
        }

        public int SelectedKeyIndex
        {
            get { return this.selectedKeyIndex; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With nothing selected this stores -1, which the caller treats the same as Clear.
            this.selectedKeyIndex = this.cmbxKey.SelectedIndex;
            this.DialogResult = DialogResult.OK;
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            this.selectedKeyIndex = -1;
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblKey = new System.Windows.Forms.Label();
            this.cmbxKey = new System.Windows.Forms.ComboBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblName.Location = new System.Drawing.Point(12, 15);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(50, 18);
            this.lblName.Text = "Name:";
            this.txtName.Location = new System.Drawing.Point(68, 12);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(180, 20);
            this.lblKey.Location = new System.Drawing.Point(12, 43);
            this.lblKey.Name = "lblKey";
            this.lblKey.Size = new System.Drawing.Size(50, 18);
            this.lblKey.Text = "Key:";
            this.cmbxKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxKey.Location = new System.Drawing.Point(68, 40);
            this.cmbxKey.Name = "cmbxKey";
            this.cmbxKey.Size = new System.Drawing.Size(180, 21);
            this.btnClear.Location = new System.Drawing.Point(12, 74);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(70, 26);
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(178, 74);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 26);
            this.btnCancel.Text = "Cancel";
            this.btnOK.Location = new System.Drawing.Point(102, 74);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(70, 26);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(260, 112);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.cmbxKey);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KeyUIStringInput";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Key";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
