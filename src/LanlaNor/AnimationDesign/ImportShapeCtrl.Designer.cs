namespace LanlaNor.AnimationDesign
{
    partial class ImportShapeCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.ListView characterListView;
        public System.Windows.Forms.Button btnApply;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.characterListView = new System.Windows.Forms.ListView();
            this.btnApply = new System.Windows.Forms.Button();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // characterListView
            // 
            this.characterListView.Location = new System.Drawing.Point(8, 16);
            this.characterListView.Name = "characterListView";
            this.characterListView.Size = new System.Drawing.Size(176, 200);
            this.characterListView.FullRowSelect = true;
            this.characterListView.HideSelection = false;
            this.characterListView.MultiSelect = false;
            this.characterListView.View = System.Windows.Forms.View.List;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(8, 220);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(176, 24);
            this.btnApply.Text = "Apply";
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.characterListView);
            this.gbxMain.Controls.Add(this.btnApply);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 254);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // ImportShapeCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "ImportShapeCtrl";
            this.Size = new System.Drawing.Size(192, 254);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
