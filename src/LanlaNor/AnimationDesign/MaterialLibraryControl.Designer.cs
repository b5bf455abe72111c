namespace LanlaNor.AnimationDesign
{
	public partial class MaterialLibraryControl
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem assignToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteUnusedToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem setAsDefaultToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem setAsFixedDefaultMaterialToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem clearFixedDefaultMaterialToolStripMenuItem;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.listView1 = new System.Windows.Forms.ListView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.assignToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteUnusedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.setAsDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.setAsFixedDefaultMaterialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearFixedDefaultMaterialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(48, 48);
			// 
			// listView1
			// 
			this.listView1.ContextMenuStrip = this.contextMenuStrip1;
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.HideSelection = false;
			this.listView1.LargeImageList = this.imageList1;
			this.listView1.LabelEdit = true;
			this.listView1.Location = new System.Drawing.Point(0, 0);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(220, 300);
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.LargeIcon;
			this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
			this.listView1.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView1_AfterLabelEdit);
			this.listView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseDown);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.newToolStripMenuItem,
			this.assignToolStripMenuItem,
			this.deleteToolStripMenuItem,
			this.deleteUnusedToolStripMenuItem,
			this.toolStripMenuItem1,
			this.copyToolStripMenuItem,
			this.pasteToolStripMenuItem,
			this.setAsDefaultToolStripMenuItem,
			this.setAsFixedDefaultMaterialToolStripMenuItem,
			this.clearFixedDefaultMaterialToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.newToolStripMenuItem.Text = "New";
			this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
			this.assignToolStripMenuItem.Text = "Assign To Selection";
			this.assignToolStripMenuItem.Click += new System.EventHandler(this.assignToolStripMenuItem_Click);
			this.deleteToolStripMenuItem.Text = "Delete";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			this.deleteUnusedToolStripMenuItem.Text = "Delete Unused Materials";
			this.deleteUnusedToolStripMenuItem.Click += new System.EventHandler(this.deleteUnusedToolStripMenuItem_Click);
			this.copyToolStripMenuItem.Text = "Copy";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			this.pasteToolStripMenuItem.Text = "Paste To";
			this.pasteToolStripMenuItem.Click += new System.EventHandler(this.cbxPasteTo_Click);
			this.setAsDefaultToolStripMenuItem.Text = "Set As Default";
			this.setAsDefaultToolStripMenuItem.Click += new System.EventHandler(this.cbxSetAsDefault_Click);
			this.setAsFixedDefaultMaterialToolStripMenuItem.Text = "Set As Fixed Default Material";
			this.setAsFixedDefaultMaterialToolStripMenuItem.Click += new System.EventHandler(this.setAsFixedDefaultMaterialToolStripMenuItem_Click);
			this.clearFixedDefaultMaterialToolStripMenuItem.Text = "Clear Fixed Default Material";
			this.clearFixedDefaultMaterialToolStripMenuItem.Click += new System.EventHandler(this.clearFixedDefaultMaterialToolStripMenuItem_Click);
			// 
			// MaterialLibraryControl
			// 
			this.Controls.Add(this.listView1);
			this.Name = "MaterialLibraryControl";
			this.Size = new System.Drawing.Size(220, 300);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
