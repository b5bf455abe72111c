namespace LanlaNor.AnimationDesign
{
    partial class ToolCustomizeForm
    {
        protected System.Windows.Forms.Panel panel1;
        protected System.Windows.Forms.Panel panel2;
        protected System.Windows.Forms.VScrollBar vScrollBar1;
        protected System.Windows.Forms.ComboBox cmbxToolGroup;
        protected System.Windows.Forms.ComboBox cmbxSearchInput;
        protected System.Windows.Forms.ListBox listBxNames;
        protected System.Windows.Forms.RichTextBox richTxtToolDescription;
        protected System.Windows.Forms.Button btnMoveUp;
        protected System.Windows.Forms.Button btnMoveDown;
        protected System.Windows.Forms.Button btnReset;
        protected System.Windows.Forms.Button btnExport;
        protected System.Windows.Forms.Button btnImport;
        protected System.Windows.Forms.Button btnExportToTextFile;
        protected System.Windows.Forms.Button btnOK;
        protected System.Windows.Forms.Button btnCancel;
        protected System.Windows.Forms.ContextMenuStrip contextMenuStrip1_Used;
        protected System.Windows.Forms.ToolStripMenuItem selectToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem executeToolStripMenuItem;
        protected System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        protected System.Windows.Forms.ToolStripMenuItem toggleCollapseExpandToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem collapseAllToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem expandAllToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem newCombinedToolToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem editCompositeToolToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem cloneCompositeToolToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem exportCompositeToolToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem deleteCombinedToolToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem compositeToolAssignmentInfoToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem editRadialMenuToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem customizeStreamLineToolToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem viewToolIDToolStripMenuItem;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.cmbxToolGroup = new System.Windows.Forms.ComboBox();
            this.cmbxSearchInput = new System.Windows.Forms.ComboBox();
            this.listBxNames = new System.Windows.Forms.ListBox();
            this.richTxtToolDescription = new System.Windows.Forms.RichTextBox();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExportToTextFile = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.contextMenuStrip1_Used = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.executeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.toggleCollapseExpandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newCombinedToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editCompositeToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cloneCompositeToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportCompositeToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteCombinedToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.compositeToolAssignmentInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editRadialMenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.customizeStreamLineToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolIDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // cmbxToolGroup
            // 
            this.cmbxToolGroup.Location = new System.Drawing.Point(12, 12);
            this.cmbxToolGroup.Name = "cmbxToolGroup";
            this.cmbxToolGroup.Size = new System.Drawing.Size(200, 21);
            this.cmbxToolGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(12, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(520, 440);
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(500, 440);
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Location = new System.Drawing.Point(532, 40);
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new System.Drawing.Size(17, 440);
            this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
            this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
            // 
            // cmbxSearchInput
            // 
            this.cmbxSearchInput.Location = new System.Drawing.Point(560, 12);
            this.cmbxSearchInput.Name = "cmbxSearchInput";
            this.cmbxSearchInput.Size = new System.Drawing.Size(220, 21);
            // 
            // listBxNames
            // 
            this.listBxNames.Location = new System.Drawing.Point(560, 40);
            this.listBxNames.Name = "listBxNames";
            this.listBxNames.Size = new System.Drawing.Size(220, 200);
            // 
            // richTxtToolDescription
            // 
            this.richTxtToolDescription.Location = new System.Drawing.Point(560, 248);
            this.richTxtToolDescription.Name = "richTxtToolDescription";
            this.richTxtToolDescription.Size = new System.Drawing.Size(220, 232);
            this.richTxtToolDescription.ReadOnly = true;
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Location = new System.Drawing.Point(12, 490);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(90, 26);
            this.btnMoveUp.Text = "Up";
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.Location = new System.Drawing.Point(108, 490);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(90, 26);
            this.btnMoveDown.Text = "Down";
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(204, 490);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(90, 26);
            this.btnReset.Text = "Reset";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(300, 490);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(90, 26);
            this.btnExport.Text = "Export";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(396, 490);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(90, 26);
            this.btnImport.Text = "Import";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExportToTextFile
            // 
            this.btnExportToTextFile.Location = new System.Drawing.Point(492, 490);
            this.btnExportToTextFile.Name = "btnExportToTextFile";
            this.btnExportToTextFile.Size = new System.Drawing.Size(90, 26);
            this.btnExportToTextFile.Text = "Export Text";
            this.btnExportToTextFile.Click += new System.EventHandler(this.btnExportToTextFile_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(600, 490);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 26);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(690, 490);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 26);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.contextMenuStrip1_Used.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.selectToolStripMenuItem, this.executeToolStripMenuItem, this.toolStripMenuItem2, this.toggleCollapseExpandToolStripMenuItem, this.collapseAllToolStripMenuItem, this.expandAllToolStripMenuItem, this.newCombinedToolToolStripMenuItem, this.editCompositeToolToolStripMenuItem, this.cloneCompositeToolToolStripMenuItem, this.exportCompositeToolToolStripMenuItem, this.deleteCombinedToolToolStripMenuItem, this.compositeToolAssignmentInfoToolStripMenuItem, this.editRadialMenuToolStripMenuItem, this.customizeStreamLineToolToolStripMenuItem, this.viewToolIDToolStripMenuItem });
            this.selectToolStripMenuItem.Text = "Select";
            this.selectToolStripMenuItem.Click += new System.EventHandler(this.selectToolStripMenuItem_Click);
            this.executeToolStripMenuItem.Text = "Execute";
            this.executeToolStripMenuItem.Click += new System.EventHandler(this.executeToolStripMenuItem_Click);
            this.toggleCollapseExpandToolStripMenuItem.Text = "Collapse/Expand";
            this.toggleCollapseExpandToolStripMenuItem.Click += new System.EventHandler(this.toggleCollapseExpandToolStripMenuItem_Click);
            this.collapseAllToolStripMenuItem.Text = "Collapse All";
            this.collapseAllToolStripMenuItem.Click += new System.EventHandler(this.collapseAllToolStripMenuItem_Click);
            this.expandAllToolStripMenuItem.Text = "Expand All";
            this.expandAllToolStripMenuItem.Click += new System.EventHandler(this.expandAllToolStripMenuItem_Click);
            this.newCombinedToolToolStripMenuItem.Text = "New Composite Tool";
            this.newCombinedToolToolStripMenuItem.Click += new System.EventHandler(this.newCombinedToolToolStripMenuItem_Click);
            this.editCompositeToolToolStripMenuItem.Text = "Edit Composite Tool";
            this.editCompositeToolToolStripMenuItem.Click += new System.EventHandler(this.editCompositeToolToolStripMenuItem_Click);
            this.cloneCompositeToolToolStripMenuItem.Text = "Clone Composite Tool";
            this.cloneCompositeToolToolStripMenuItem.Click += new System.EventHandler(this.cloneCompositeToolToolStripMenuItem_Click);
            this.exportCompositeToolToolStripMenuItem.Text = "Export Composite Tool";
            this.exportCompositeToolToolStripMenuItem.Click += new System.EventHandler(this.exportCompositeToolToolStripMenuItem_Click);
            this.deleteCombinedToolToolStripMenuItem.Text = "Delete Composite Tool";
            this.deleteCombinedToolToolStripMenuItem.Click += new System.EventHandler(this.deleteCombinedToolToolStripMenuItem_Click);
            this.compositeToolAssignmentInfoToolStripMenuItem.Text = "Assignment Info";
            this.compositeToolAssignmentInfoToolStripMenuItem.Click += new System.EventHandler(this.compositeToolAssignmentInfoToolStripMenuItem_Click);
            this.editRadialMenuToolStripMenuItem.Text = "Edit Radial Menu";
            this.editRadialMenuToolStripMenuItem.Click += new System.EventHandler(this.editRadialMenuToolStripMenuItem_Click);
            this.customizeStreamLineToolToolStripMenuItem.Text = "Customize Stream Line Tool";
            this.customizeStreamLineToolToolStripMenuItem.Click += new System.EventHandler(this.customizeStreamLineToolToolStripMenuItem_Click);
            this.viewToolIDToolStripMenuItem.Text = "View Tool ID";
            this.viewToolIDToolStripMenuItem.Click += new System.EventHandler(this.viewToolIDToolStripMenuItem_Click);
            // 
            // ToolCustomizeForm
            // 
            this.ClientSize = new System.Drawing.Size(792, 526);
            this.Controls.Add(this.cmbxToolGroup);
            this.Controls.Add(this.panel1);
            this.panel1.Controls.Add(this.panel2);
            this.Controls.Add(this.vScrollBar1);
            this.Controls.Add(this.cmbxSearchInput);
            this.Controls.Add(this.listBxNames);
            this.Controls.Add(this.richTxtToolDescription);
            this.Controls.Add(this.btnMoveUp);
            this.Controls.Add(this.btnMoveDown);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnExportToTextFile);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "ToolCustomizeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Tool Customizing";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
