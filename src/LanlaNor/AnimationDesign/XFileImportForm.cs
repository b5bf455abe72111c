/*
 * Dialog asking whether to import an X file's animations and how many time slots each animation
 * set gets. The constructor adds name, period and slot columns, then wires the events. Selecting a
 * row calls SetControlByAniLength, and changing the number box calls UpdateAniLengthFromControl;
 * both hooks are empty virtuals in this class. The import check box enables or disables the list
 * and the box together.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Options of importing an X file: whether its animations are imported, and for each animation
    /// set how many time slots it is stretched over. The derived form fills the list and keeps the
    /// slot counts.
    /// </summary>
    public class XFileImportForm : FrontOperationForm
    {
        protected System.Windows.Forms.CheckBox cbxImportAnimation;
        protected System.Windows.Forms.ListView listViewAni;
        private System.Windows.Forms.Label lblAniLength;
        protected System.Windows.Forms.NumericUpDown nudAniLength;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        public XFileImportForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.listViewAni.Columns.Add("Animation", 140);
            this.listViewAni.Columns.Add("Period (s)", 80);
            this.listViewAni.Columns.Add("Slots", 50);
            this.listViewAni.SelectedIndexChanged += new EventHandler(this.listViewAni_SelectedIndexChanged);
            this.nudAniLength.ValueChanged += new EventHandler(this.nudAniLength_ValueChanged);
            this.cbxImportAnimation.CheckedChanged += new EventHandler(this.cbxImportAnimation_CheckedChanged);
        }

        /// <summary>
        /// The designer checks the box, so animations are imported unless the user clears it.
        /// </summary>
        public bool ImportAnimation
        {
            get { return this.cbxImportAnimation.Checked; }
        }

        /// <summary>Stores the slot count in the box for the selected animation.</summary>
        protected virtual void UpdateAniLengthFromControl()
        {
        }

        /// <summary>Shows the slot count of the selected animation in the box.</summary>
        protected virtual void SetControlByAniLength()
        {
        }

        private void listViewAni_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Fires on deselection as well, when no row is selected, so an override must handle an
            // empty selection.
            this.SetControlByAniLength();
        }

        private void nudAniLength_ValueChanged(object sender, EventArgs e)
        {
            // This also fires when an override of SetControlByAniLength sets Value to a different
            // number, which calls UpdateAniLengthFromControl back for the newly selected row.
            this.UpdateAniLengthFromControl();
        }

        private void cbxImportAnimation_CheckedChanged(object sender, EventArgs e)
        {
            // Runs only on a change; both controls start enabled because the box starts checked.
            this.listViewAni.Enabled = this.cbxImportAnimation.Checked;
            this.nudAniLength.Enabled = this.cbxImportAnimation.Checked;
        }


        /// <summary>
        /// The slot box runs from 1 to 100000 and starts at 10, so the slot count is never zero.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbxImportAnimation = new System.Windows.Forms.CheckBox();
            this.listViewAni = new System.Windows.Forms.ListView();
            this.lblAniLength = new System.Windows.Forms.Label();
            this.nudAniLength = new System.Windows.Forms.NumericUpDown();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.cbxImportAnimation.Location = new System.Drawing.Point(12, 12);
            this.cbxImportAnimation.Name = "cbxImportAnimation";
            this.cbxImportAnimation.Size = new System.Drawing.Size(296, 20);
            this.cbxImportAnimation.Text = "Import animations";
            this.cbxImportAnimation.Checked = true;
            this.listViewAni.Location = new System.Drawing.Point(12, 38);
            this.listViewAni.Name = "listViewAni";
            this.listViewAni.Size = new System.Drawing.Size(296, 180);
            this.listViewAni.FullRowSelect = true;
            this.listViewAni.HideSelection = false;
            this.listViewAni.MultiSelect = false;
            this.listViewAni.View = System.Windows.Forms.View.Details;
            this.lblAniLength.Location = new System.Drawing.Point(12, 224);
            this.lblAniLength.Name = "lblAniLength";
            this.lblAniLength.Size = new System.Drawing.Size(80, 18);
            this.lblAniLength.Text = "Time slots";
            this.nudAniLength.Location = new System.Drawing.Point(100, 224);
            this.nudAniLength.Name = "nudAniLength";
            this.nudAniLength.Size = new System.Drawing.Size(80, 20);
            this.nudAniLength.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudAniLength.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudAniLength.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(228, 254);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.Text = "Cancel";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(142, 254);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.Text = "OK";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(320, 292);
            this.Controls.Add(this.cbxImportAnimation);
            this.Controls.Add(this.listViewAni);
            this.Controls.Add(this.lblAniLength);
            this.Controls.Add(this.nudAniLength);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "XFileImportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import X File";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
