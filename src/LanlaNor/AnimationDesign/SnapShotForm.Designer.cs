namespace LanlaNor.AnimationDesign
{
    partial class SnapShotForm
    {
        protected System.Windows.Forms.CheckBox cbxKeepSceneObjectsOnly;
        protected System.Windows.Forms.CheckBox cbxTransparentBackground;
        protected System.Windows.Forms.CheckBox cbxShowBackgroundImg;
        protected System.Windows.Forms.CheckBox cbxShowEdges;
        protected System.Windows.Forms.CheckBox cbxAOEnabled;
        protected System.Windows.Forms.CheckBox cbxShadowEnabled;
        protected System.Windows.Forms.CheckBox cbxOpenFolderAfterSave;
        protected System.Windows.Forms.Button btnOK;
        protected System.Windows.Forms.Button btnCancel;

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
            this.cbxKeepSceneObjectsOnly = new System.Windows.Forms.CheckBox();
            this.cbxTransparentBackground = new System.Windows.Forms.CheckBox();
            this.cbxShowBackgroundImg = new System.Windows.Forms.CheckBox();
            this.cbxShowEdges = new System.Windows.Forms.CheckBox();
            this.cbxAOEnabled = new System.Windows.Forms.CheckBox();
            this.cbxShadowEnabled = new System.Windows.Forms.CheckBox();
            this.cbxOpenFolderAfterSave = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            System.Windows.Forms.CheckBox[] boxes = new System.Windows.Forms.CheckBox[] {
                this.cbxKeepSceneObjectsOnly, this.cbxTransparentBackground, this.cbxShowBackgroundImg,
                this.cbxShowEdges, this.cbxAOEnabled, this.cbxShadowEnabled, this.cbxOpenFolderAfterSave };
            string[] texts = new string[] { "Scene objects only", "Transparent background", "Show background image",
                "Show edges", "Ambient occlusion", "Shadow", "Open folder after saving" };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Location = new System.Drawing.Point(12, 12 + i * 24);
                boxes[i].Name = "cbx" + i;
                boxes[i].Size = new System.Drawing.Size(220, 20);
                boxes[i].TabIndex = i;
                boxes[i].Text = texts[i];
                this.Controls.Add(boxes[i]);
            }
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(56, 186);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(146, 186);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            // 
            // SnapShotForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(244, 224);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SnapShotForm";
            this.Text = "Snapshot";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
