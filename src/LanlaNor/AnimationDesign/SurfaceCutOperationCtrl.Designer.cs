namespace LanlaNor.AnimationDesign
{
    partial class SurfaceCutOperationCtrl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.CheckBox cbxSnapToEdgeMidPoint;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.cbxSnapToEdgeMidPoint = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxSnapToEdgeMidPoint
            // 
            this.cbxSnapToEdgeMidPoint.Location = new System.Drawing.Point(8, 16);
            this.cbxSnapToEdgeMidPoint.Name = "cbxSnapToEdgeMidPoint";
            this.cbxSnapToEdgeMidPoint.Size = new System.Drawing.Size(176, 20);
            this.cbxSnapToEdgeMidPoint.Text = "Snap to edge middle";
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.cbxSnapToEdgeMidPoint);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 46);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // SurfaceCutOperationCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "SurfaceCutOperationCtrl";
            this.Size = new System.Drawing.Size(192, 46);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
