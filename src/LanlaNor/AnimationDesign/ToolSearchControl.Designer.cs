namespace LanlaNor.AnimationDesign
{
    partial class ToolSearchControl
    {
        private System.Windows.Forms.ComboBox cmbxSearchInput;
        private System.Windows.Forms.ListBox listBxNames;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.cmbxSearchInput = new System.Windows.Forms.ComboBox();
            this.listBxNames = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // cmbxSearchInput
            // 
            this.cmbxSearchInput.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbxSearchInput.Name = "cmbxSearchInput";
            this.cmbxSearchInput.TabIndex = 0;
            this.cmbxSearchInput.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cmbxSearchInput_KeyUp);
            this.cmbxSearchInput.SelectedIndexChanged += new System.EventHandler(this.cmbxSearchInput_SelectedIndexChanged);
            // 
            // listBxNames
            // 
            this.listBxNames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBxNames.IntegralHeight = false;
            this.listBxNames.Name = "listBxNames";
            this.listBxNames.TabIndex = 1;
            this.listBxNames.DoubleClick += new System.EventHandler(this.listBxNames_DoubleClick);
            // 
            // ToolSearchControl
            // 
            this.Controls.Add(this.listBxNames);
            this.Controls.Add(this.cmbxSearchInput);
            this.Name = "ToolSearchControl";
            this.Size = new System.Drawing.Size(260, 300);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
