namespace LanlaNor.AnimationDesign
{
    partial class RadialMenuCustomizeForm
    {
        protected System.Windows.Forms.Button btnNew;
        protected System.Windows.Forms.Button btnNewGroup;
        protected System.Windows.Forms.Button btnDelete;
        protected System.Windows.Forms.Button btnSetHotkey;
        protected System.Windows.Forms.Button btnResetItemName;
        protected System.Windows.Forms.Button btnResetAllItemNames;
        protected System.Windows.Forms.Button btnResetSelected;
        protected System.Windows.Forms.Button btnReset;
        protected System.Windows.Forms.Button btnSetAsViewportMenu;
        protected System.Windows.Forms.Button btnClearViewportMenu;
        protected System.Windows.Forms.Button btnExport;
        protected System.Windows.Forms.Button btnImport;
        protected System.Windows.Forms.Button btnOK;
        protected System.Windows.Forms.Button btnCancel;
        protected System.Windows.Forms.TreeView treeView1;
        protected System.Windows.Forms.TreeView treeViewItem;
        protected System.Windows.Forms.ListBox listBxNames;
        protected System.Windows.Forms.TextBox txtToolName;
        protected System.Windows.Forms.TextBox txtItemName;
        protected System.Windows.Forms.ComboBox cmbxMouseBtn;
        protected System.Windows.Forms.ComboBox cmbxSearchInput;
        protected System.Windows.Forms.ComboBox cmbxToolGroup;
        protected System.Windows.Forms.ListView listViewMenus;
        protected System.Windows.Forms.ListView listViewMenuItems;
        protected System.Windows.Forms.RichTextBox richTxtToolDescription;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Label lblc0;
        protected System.Windows.Forms.Label lblc1;
        protected System.Windows.Forms.Label lblc2;
        protected System.Windows.Forms.Label lblc3;
        protected System.Windows.Forms.Label lblc4;
        protected System.Windows.Forms.Label lblc5;
        protected System.Windows.Forms.Label lblc6;
        protected System.Windows.Forms.Label lblc7;
        protected System.Windows.Forms.Label lblh0;
        protected System.Windows.Forms.Label lblh1;
        protected System.Windows.Forms.Label lblh2;
        protected System.Windows.Forms.Label lblh3;
        protected System.Windows.Forms.Label lblh4;
        protected System.Windows.Forms.Label lblh5;
        protected System.Windows.Forms.Label lblh6;
        protected System.Windows.Forms.Label lblh7;
        protected System.Windows.Forms.Label lblh8;
        protected System.Windows.Forms.Label lblh9;
        protected System.Windows.Forms.Label lblh10;
        protected System.Windows.Forms.Label lblh11;
        protected System.Windows.Forms.Label lblh12;
        protected System.Windows.Forms.Label lblh13;
        protected System.Windows.Forms.Label lblh14;
        protected System.Windows.Forms.Label lblh15;
        protected System.Windows.Forms.Label lblh16;
        protected System.Windows.Forms.Label lblh17;
        protected System.Windows.Forms.Label lblh18;
        protected System.Windows.Forms.Label lblh19;
        protected System.Windows.Forms.Label lblh20;
        protected System.Windows.Forms.Label lblh21;
        protected System.Windows.Forms.Label lblh22;
        protected System.Windows.Forms.Label lblh23;
        protected System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        protected System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem newGroupToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem newToolToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        protected System.Windows.Forms.ToolTip toolTip1;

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
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnNew = new System.Windows.Forms.Button();
            this.btnNewGroup = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSetHotkey = new System.Windows.Forms.Button();
            this.btnResetItemName = new System.Windows.Forms.Button();
            this.btnResetAllItemNames = new System.Windows.Forms.Button();
            this.btnResetSelected = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnSetAsViewportMenu = new System.Windows.Forms.Button();
            this.btnClearViewportMenu = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.treeViewItem = new System.Windows.Forms.TreeView();
            this.listBxNames = new System.Windows.Forms.ListBox();
            this.txtToolName = new System.Windows.Forms.TextBox();
            this.txtItemName = new System.Windows.Forms.TextBox();
            this.cmbxMouseBtn = new System.Windows.Forms.ComboBox();
            this.cmbxSearchInput = new System.Windows.Forms.ComboBox();
            this.cmbxToolGroup = new System.Windows.Forms.ComboBox();
            this.listViewMenus = new System.Windows.Forms.ListView();
            this.listViewMenuItems = new System.Windows.Forms.ListView();
            this.richTxtToolDescription = new System.Windows.Forms.RichTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblc0 = new System.Windows.Forms.Label();
            this.lblc1 = new System.Windows.Forms.Label();
            this.lblc2 = new System.Windows.Forms.Label();
            this.lblc3 = new System.Windows.Forms.Label();
            this.lblc4 = new System.Windows.Forms.Label();
            this.lblc5 = new System.Windows.Forms.Label();
            this.lblc6 = new System.Windows.Forms.Label();
            this.lblc7 = new System.Windows.Forms.Label();
            this.lblh0 = new System.Windows.Forms.Label();
            this.lblh1 = new System.Windows.Forms.Label();
            this.lblh2 = new System.Windows.Forms.Label();
            this.lblh3 = new System.Windows.Forms.Label();
            this.lblh4 = new System.Windows.Forms.Label();
            this.lblh5 = new System.Windows.Forms.Label();
            this.lblh6 = new System.Windows.Forms.Label();
            this.lblh7 = new System.Windows.Forms.Label();
            this.lblh8 = new System.Windows.Forms.Label();
            this.lblh9 = new System.Windows.Forms.Label();
            this.lblh10 = new System.Windows.Forms.Label();
            this.lblh11 = new System.Windows.Forms.Label();
            this.lblh12 = new System.Windows.Forms.Label();
            this.lblh13 = new System.Windows.Forms.Label();
            this.lblh14 = new System.Windows.Forms.Label();
            this.lblh15 = new System.Windows.Forms.Label();
            this.lblh16 = new System.Windows.Forms.Label();
            this.lblh17 = new System.Windows.Forms.Label();
            this.lblh18 = new System.Windows.Forms.Label();
            this.lblh19 = new System.Windows.Forms.Label();
            this.lblh20 = new System.Windows.Forms.Label();
            this.lblh21 = new System.Windows.Forms.Label();
            this.lblh22 = new System.Windows.Forms.Label();
            this.lblh23 = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // listViewMenus
            // 
            this.listViewMenus.Location = new System.Drawing.Point(12, 12);
            this.listViewMenus.Name = "listViewMenus";
            this.listViewMenus.Size = new System.Drawing.Size(300, 200);
            this.listViewMenus.FullRowSelect = true;
            this.listViewMenus.HideSelection = false;
            this.listViewMenus.MultiSelect = false;
            this.listViewMenus.View = System.Windows.Forms.View.Details;
            this.listViewMenus.Columns.Add("Menu", 130);
            this.listViewMenus.Columns.Add("Type", 60);
            this.listViewMenus.Columns.Add("Button", 50);
            this.listViewMenus.Columns.Add("Hot Key", 56);
            // 
            // treeView1
            // 
            this.treeView1.Location = new System.Drawing.Point(12, 220);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(300, 200);
            this.treeView1.HideSelection = false;
            this.treeView1.LabelEdit = true;
            this.treeView1.ContextMenuStrip = this.contextMenuStrip1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 428);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 18);
            this.label2.Text = "Search";
            // 
            // cmbxSearchInput
            // 
            this.cmbxSearchInput.Location = new System.Drawing.Point(76, 426);
            this.cmbxSearchInput.Name = "cmbxSearchInput";
            this.cmbxSearchInput.Size = new System.Drawing.Size(236, 21);
            // 
            // listBxNames
            // 
            this.listBxNames.Location = new System.Drawing.Point(12, 452);
            this.listBxNames.Name = "listBxNames";
            this.listBxNames.Size = new System.Drawing.Size(300, 90);
            // 
            // cmbxToolGroup
            // 
            this.cmbxToolGroup.Location = new System.Drawing.Point(324, 12);
            this.cmbxToolGroup.Name = "cmbxToolGroup";
            this.cmbxToolGroup.Size = new System.Drawing.Size(200, 21);
            this.cmbxToolGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // treeViewItem
            // 
            this.treeViewItem.Location = new System.Drawing.Point(324, 40);
            this.treeViewItem.Name = "treeViewItem";
            this.treeViewItem.Size = new System.Drawing.Size(200, 230);
            this.treeViewItem.HideSelection = false;
            this.treeViewItem.AllowDrop = true;
            // 
            // txtToolName
            // 
            this.txtToolName.Location = new System.Drawing.Point(324, 280);
            this.txtToolName.Name = "txtToolName";
            this.txtToolName.Size = new System.Drawing.Size(200, 20);
            // 
            // cmbxMouseBtn
            // 
            this.cmbxMouseBtn.Location = new System.Drawing.Point(324, 306);
            this.cmbxMouseBtn.Name = "cmbxMouseBtn";
            this.cmbxMouseBtn.Size = new System.Drawing.Size(200, 21);
            this.cmbxMouseBtn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxMouseBtn.Items.AddRange(new object[] { "LMB", "MMB", "RMB", "X1", "X2" });
            // 
            // txtItemName
            // 
            this.txtItemName.Location = new System.Drawing.Point(324, 332);
            this.txtItemName.Name = "txtItemName";
            this.txtItemName.Size = new System.Drawing.Size(200, 20);
            // 
            // richTxtToolDescription
            // 
            this.richTxtToolDescription.Location = new System.Drawing.Point(324, 358);
            this.richTxtToolDescription.Name = "richTxtToolDescription";
            this.richTxtToolDescription.Size = new System.Drawing.Size(200, 184);
            this.richTxtToolDescription.ReadOnly = true;
            // 
            // listViewMenuItems
            // 
            this.listViewMenuItems.Location = new System.Drawing.Point(536, 12);
            this.listViewMenuItems.Name = "listViewMenuItems";
            this.listViewMenuItems.Size = new System.Drawing.Size(300, 160);
            this.listViewMenuItems.AllowDrop = true;
            this.listViewMenuItems.FullRowSelect = true;
            this.listViewMenuItems.HideSelection = false;
            this.listViewMenuItems.View = System.Windows.Forms.View.Details;
            this.listViewMenuItems.Columns.Add("Item", 200);
            this.listViewMenuItems.Columns.Add("Slot", 90);
            this.listViewMenuItems.DragDrop += new System.Windows.Forms.DragEventHandler(this.listViewMenuItems_DragDrop);
            this.listViewMenuItems.DragEnter += new System.Windows.Forms.DragEventHandler(this.listViewMenuItems_DragEnter);
            // 
            // lblc0 .. lblc7: the radial slots, clockwise from the top
            // 
            System.Windows.Forms.Label[] radialLabels = new System.Windows.Forms.Label[] { this.lblc0, this.lblc1, this.lblc2, this.lblc3, this.lblc4, this.lblc5, this.lblc6, this.lblc7 };
            for (int i = 0; i < radialLabels.Length; i++)
            {
                double a = -System.Math.PI / 2 + i * System.Math.PI / 4;
                radialLabels[i].BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                radialLabels[i].Location = new System.Drawing.Point((int)(686 + 90 * System.Math.Cos(a)) - 40, (int)(290 + 90 * System.Math.Sin(a)) - 9);
                radialLabels[i].Name = "lblc" + i;
                radialLabels[i].Size = new System.Drawing.Size(80, 18);
                radialLabels[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                this.Controls.Add(radialLabels[i]);
            }
            // 
            // lblh0 .. lblh23: the linear slots, two columns of twelve
            // 
            System.Windows.Forms.Label[] linearLabels = new System.Windows.Forms.Label[] { this.lblh0, this.lblh1, this.lblh2, this.lblh3, this.lblh4, this.lblh5, this.lblh6, this.lblh7, this.lblh8, this.lblh9, this.lblh10, this.lblh11,
                this.lblh12, this.lblh13, this.lblh14, this.lblh15, this.lblh16, this.lblh17, this.lblh18, this.lblh19, this.lblh20, this.lblh21, this.lblh22, this.lblh23 };
            for (int i = 0; i < linearLabels.Length; i++)
            {
                linearLabels[i].Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
                linearLabels[i].Location = new System.Drawing.Point(536 + (i / 12) * 152, 400 + (i % 12) * 12);
                linearLabels[i].Name = "lblh" + i;
                linearLabels[i].Size = new System.Drawing.Size(148, 12);
                this.Controls.Add(linearLabels[i]);
            }
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(848, 12);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(110, 26);
            this.btnNew.Text = "New";
            // 
            // btnNewGroup
            // 
            this.btnNewGroup.Location = new System.Drawing.Point(848, 42);
            this.btnNewGroup.Name = "btnNewGroup";
            this.btnNewGroup.Size = new System.Drawing.Size(110, 26);
            this.btnNewGroup.Text = "New Group";
            this.btnNewGroup.Click += new System.EventHandler(this.btnNewGroup_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(848, 72);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(110, 26);
            this.btnDelete.Text = "Delete";
            // 
            // btnSetHotkey
            // 
            this.btnSetHotkey.Location = new System.Drawing.Point(848, 102);
            this.btnSetHotkey.Name = "btnSetHotkey";
            this.btnSetHotkey.Size = new System.Drawing.Size(110, 26);
            this.btnSetHotkey.Text = "Hot Key";
            // 
            // btnResetItemName
            // 
            this.btnResetItemName.Location = new System.Drawing.Point(848, 132);
            this.btnResetItemName.Name = "btnResetItemName";
            this.btnResetItemName.Size = new System.Drawing.Size(110, 26);
            this.btnResetItemName.Text = "Reset Name";
            // 
            // btnResetAllItemNames
            // 
            this.btnResetAllItemNames.Location = new System.Drawing.Point(848, 162);
            this.btnResetAllItemNames.Name = "btnResetAllItemNames";
            this.btnResetAllItemNames.Size = new System.Drawing.Size(110, 26);
            this.btnResetAllItemNames.Text = "Reset Names";
            // 
            // btnResetSelected
            // 
            this.btnResetSelected.Location = new System.Drawing.Point(848, 192);
            this.btnResetSelected.Name = "btnResetSelected";
            this.btnResetSelected.Size = new System.Drawing.Size(110, 26);
            this.btnResetSelected.Text = "Reset Selected";
            this.btnResetSelected.Click += new System.EventHandler(this.btnResetSelected_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(848, 222);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(110, 26);
            this.btnReset.Text = "Reset All";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnSetAsViewportMenu
            // 
            this.btnSetAsViewportMenu.Location = new System.Drawing.Point(848, 252);
            this.btnSetAsViewportMenu.Name = "btnSetAsViewportMenu";
            this.btnSetAsViewportMenu.Size = new System.Drawing.Size(110, 26);
            this.btnSetAsViewportMenu.Text = "Viewport Menu";
            this.btnSetAsViewportMenu.Click += new System.EventHandler(this.btnSetAsViewportMenu_Click);
            // 
            // btnClearViewportMenu
            // 
            this.btnClearViewportMenu.Location = new System.Drawing.Point(848, 282);
            this.btnClearViewportMenu.Name = "btnClearViewportMenu";
            this.btnClearViewportMenu.Size = new System.Drawing.Size(110, 26);
            this.btnClearViewportMenu.Text = "Clear Viewport";
            this.btnClearViewportMenu.Click += new System.EventHandler(this.btnClearViewportMenu_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(848, 312);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(110, 26);
            this.btnExport.Text = "Export";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnImport
            // 
            this.btnImport.Location = new System.Drawing.Point(848, 342);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(110, 26);
            this.btnImport.Text = "Import";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(848, 520);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(54, 26);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(904, 520);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(54, 26);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.newToolToolStripMenuItem, this.newGroupToolStripMenuItem, this.renameToolStripMenuItem, this.deleteToolStripMenuItem });
            this.newToolToolStripMenuItem.Text = "New Tool";
            this.newToolToolStripMenuItem.Click += new System.EventHandler(this.newToolToolStripMenuItem_Click);
            this.newGroupToolStripMenuItem.Text = "New Group";
            this.newGroupToolStripMenuItem.Click += new System.EventHandler(this.newGroupToolStripMenuItem_Click);
            this.renameToolStripMenuItem.Text = "Rename";
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // RadialMenuCustomizeForm
            // 
            this.ClientSize = new System.Drawing.Size(970, 556);
            this.Controls.Add(this.listViewMenus);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbxSearchInput);
            this.Controls.Add(this.listBxNames);
            this.Controls.Add(this.cmbxToolGroup);
            this.Controls.Add(this.treeViewItem);
            this.Controls.Add(this.txtToolName);
            this.Controls.Add(this.cmbxMouseBtn);
            this.Controls.Add(this.txtItemName);
            this.Controls.Add(this.richTxtToolDescription);
            this.Controls.Add(this.listViewMenuItems);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnNewGroup);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnSetHotkey);
            this.Controls.Add(this.btnResetItemName);
            this.Controls.Add(this.btnResetAllItemNames);
            this.Controls.Add(this.btnResetSelected);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnSetAsViewportMenu);
            this.Controls.Add(this.btnClearViewportMenu);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RadialMenuCustomizeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Radial Menu Customizing";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
