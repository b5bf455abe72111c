/*
 * A modal dialog that lists basic tools in a group combo box, a tree and a tile panel, which a
 * vertical bar placed beside its frame scrolls. The constructor finishes the layout after
 * InitializeComponent. The empty virtual tree handlers and btnOK_Click are hooks that a derived
 * form overrides.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Picks a basic tool for a stream line tool slot: the tools by group in a tree and as tiles in
    /// a scrolling panel (panel2 inside panel1). The derived form fills both and keeps the pick;
    /// a double-click on a tool counts as OK.
    /// </summary>
    public class ModelingStreamLineBasicToolForm : FrontOperationForm
    {
        protected System.Windows.Forms.ComboBox cmbxToolGroup;
        protected System.Windows.Forms.TreeView treeView1;
        protected System.Windows.Forms.Panel panel1;
        protected System.Windows.Forms.Panel panel2;
    protected System.Windows.Forms.VScrollBar vScrollBar1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        public ModelingStreamLineBasicToolForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            // InitializeComponent never adds panel2 to any container, so it joins panel1 here as
            // the scrolled content.
            this.panel1.Controls.Add(this.panel2);
        this.vScrollBar1 = new VScrollBar();
        // The bar sits just right of panel1, 17 pixels wide and as tall as panel1.
        this.vScrollBar1.Location = new System.Drawing.Point(this.panel1.Right, this.panel1.Top);
        this.vScrollBar1.Size = new System.Drawing.Size(17, this.panel1.Height);
        this.vScrollBar1.ValueChanged += new EventHandler(this.vScrollBar1_ValueChanged);
        this.Controls.Add(this.vScrollBar1);
            // OK no longer closes the dialog by itself; btnOK_Click sets the result, so an
            // override can choose not to. Enter still reaches that handler because btnOK is the
            // AcceptButton.
            this.btnOK.DialogResult = DialogResult.None;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.treeView1.MouseDown += new MouseEventHandler(this.treeView1_MouseDown);
            this.treeView1.MouseUp += new MouseEventHandler(this.treeView1_MouseUp);
        }

        /// <summary>
    /// Moves the tile panel inside its frame to the scroll bar position.
    /// </summary>
    protected void SetControlPosition()
    {
        // range is the highest value a user can scroll to. Example: with panel2 900 high in the
        // 300-high panel1, hidden is 600; with the default 0 to 100 and LargeChange 10, range is
        // 91, so Value 45 gives Top -297 and Value 91 gives -600.
        int range = this.vScrollBar1.Maximum - this.vScrollBar1.LargeChange + 1 - this.vScrollBar1.Minimum;
        int hidden = Math.Max(0, this.panel2.Height - this.panel1.Height);
        float per = range > 0 ? (float)(this.vScrollBar1.Value - this.vScrollBar1.Minimum) / range : 0f;
        this.panel2.Top = -(int)(hidden * per + 0.5f);
    }

    private void vScrollBar1_ValueChanged(object sender, EventArgs e)
    {
        this.SetControlPosition();
    }

    protected virtual void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        protected virtual void treeView1_MouseDown(object sender, MouseEventArgs e)
        {
        }

        protected virtual void treeView1_MouseUp(object sender, MouseEventArgs e)
        {
        }


        private void InitializeComponent()
        {
            this.cmbxToolGroup = new System.Windows.Forms.ComboBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.cmbxToolGroup.Location = new System.Drawing.Point(12, 12);
            this.cmbxToolGroup.Name = "cmbxToolGroup";
            this.cmbxToolGroup.Size = new System.Drawing.Size(486, 21);
            this.cmbxToolGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.treeView1.Location = new System.Drawing.Point(12, 39);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(180, 300);
            this.treeView1.HideSelection = false;
            this.panel1.Location = new System.Drawing.Point(198, 39);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(280, 300);
                        this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Location = new System.Drawing.Point(0, 345);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(300, 300);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(418, 655);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.Text = "Cancel";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(332, 655);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.Text = "OK";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(510, 693);
            this.Controls.Add(this.cmbxToolGroup);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModelingStreamLineBasicToolForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Basic Tool";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
