namespace LanlaNor.AnimationDesign
{
    public class PaintTempletForm : FrontOperationForm
    {
        #region Fields

        protected System.Windows.Forms.ListView listViewTemplet;

        private System.Windows.Forms.ColumnHeader columnHeader1;

        protected System.Windows.Forms.PictureBox ptxThumbnail;

        protected System.Windows.Forms.Button btnLoadIntoScene;
        protected System.Windows.Forms.Button btnMergeIntoScene;

        protected System.Windows.Forms.Button btnLoadFromFile;

        protected System.Windows.Forms.Button btnSaveToFile;

        protected System.Windows.Forms.Button btnRename;

        protected System.Windows.Forms.Button btnRemove;

        private System.Windows.Forms.ColumnHeader columnHeader2;

        protected System.Windows.Forms.Button btnBreak;

        #endregion
    
        public PaintTempletForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) : base(graphicWindow, parentForm)
        { 
            InitializeComponent();
            this.Icon = AbstractGraphicWindow.FormIcon;
          }        

        private System.ComponentModel.Container components = null;                

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaintTempletForm));
            this.listViewTemplet = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.ptxThumbnail = new System.Windows.Forms.PictureBox();
            this.btnLoadIntoScene = new System.Windows.Forms.Button();
            this.btnMergeIntoScene = new System.Windows.Forms.Button();
            this.btnLoadFromFile = new System.Windows.Forms.Button();
            this.btnSaveToFile = new System.Windows.Forms.Button();
            this.btnRename = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnBreak = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ptxThumbnail)).BeginInit();
            this.SuspendLayout();
            // 
            // listViewTemplet
            // 
            this.listViewTemplet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewTemplet.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listViewTemplet.FullRowSelect = true;
            this.listViewTemplet.GridLines = true;
            this.listViewTemplet.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewTemplet.HideSelection = false;
            this.listViewTemplet.Location = new System.Drawing.Point(211, 3);
            this.listViewTemplet.Name = "listViewTemplet";
            this.listViewTemplet.Size = new System.Drawing.Size(231, 364);
            this.listViewTemplet.TabIndex = 1;
            this.listViewTemplet.UseCompatibleStateImageBehavior = false;
            this.listViewTemplet.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Templet Name";
            this.columnHeader1.Width = 124;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Num Shapes";
            this.columnHeader2.Width = 74;
            // 
            // ptxThumbnail
            // 
            this.ptxThumbnail.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ptxThumbnail.Location = new System.Drawing.Point(2, 3);
            this.ptxThumbnail.Name = "ptxThumbnail";
            this.ptxThumbnail.Size = new System.Drawing.Size(207, 175);
            this.ptxThumbnail.TabIndex = 2;
            this.ptxThumbnail.TabStop = false;
            // 
            // btnLoadIntoScene
            // 
            this.btnLoadIntoScene.Location = new System.Drawing.Point(38, 222);
            this.btnLoadIntoScene.Name = "btnLoadIntoScene";
            this.btnLoadIntoScene.Size = new System.Drawing.Size(135, 26);
            this.btnLoadIntoScene.TabIndex = 3;
            this.btnLoadIntoScene.Text = "Load Into Scene";
            // 
            // btnMergeIntoScene
            // 
            this.btnMergeIntoScene.Location = new System.Drawing.Point(38, 249);
            this.btnMergeIntoScene.Name = "btnMergeIntoScene";
            this.btnMergeIntoScene.Size = new System.Drawing.Size(135, 27);
            this.btnMergeIntoScene.TabIndex = 4;
            this.btnMergeIntoScene.Text = "Merge Into Scene";
            // 
            // btnLoadFromFile
            // 
            this.btnLoadFromFile.Location = new System.Drawing.Point(38, 305);
            this.btnLoadFromFile.Name = "btnLoadFromFile";
            this.btnLoadFromFile.Size = new System.Drawing.Size(135, 26);
            this.btnLoadFromFile.TabIndex = 5;
            this.btnLoadFromFile.Text = "Load From File";
            // 
            // btnSaveToFile
            // 
            this.btnSaveToFile.Location = new System.Drawing.Point(38, 332);
            this.btnSaveToFile.Name = "btnSaveToFile";
            this.btnSaveToFile.Size = new System.Drawing.Size(135, 27);
            this.btnSaveToFile.TabIndex = 6;
            this.btnSaveToFile.Text = "Save To File";
            // 
            // btnRename
            // 
            this.btnRename.Location = new System.Drawing.Point(140, 185);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(68, 26);
            this.btnRename.TabIndex = 7;
            this.btnRename.Text = "Rename";
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(6, 185);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(67, 26);
            this.btnRemove.TabIndex = 8;
            this.btnRemove.Text = "Delete";
            // 
            // btnBreak
            // 
            this.btnBreak.Location = new System.Drawing.Point(73, 185);
            this.btnBreak.Name = "btnBreak";
            this.btnBreak.Size = new System.Drawing.Size(67, 26);
            this.btnBreak.TabIndex = 9;
            this.btnBreak.Text = "Break";
            // 
            // PaintTempletForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.ClientSize = new System.Drawing.Size(445, 370);
            this.Controls.Add(this.btnBreak);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnRename);
            this.Controls.Add(this.btnSaveToFile);
            this.Controls.Add(this.btnLoadFromFile);
            this.Controls.Add(this.btnMergeIntoScene);
            this.Controls.Add(this.btnLoadIntoScene);
            this.Controls.Add(this.ptxThumbnail);
            this.Controls.Add(this.listViewTemplet);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(27)))), ((int)(((byte)(27)))));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PaintTempletForm";
            this.Text = "Paint Templet Cache Management Form";
            ((System.ComponentModel.ISupportInitialize)(this.ptxThumbnail)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
