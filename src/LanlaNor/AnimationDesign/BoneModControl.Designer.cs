namespace LanlaNor.AnimationDesign
{
    partial class BoneModControl
    {
        public System.Windows.Forms.CheckBox cbxPoser;
        public System.Windows.Forms.CheckBox cbxList;
        public System.Windows.Forms.CheckBox cbxHierarchy;
        public System.Windows.Forms.CheckBox cbxScale;
        public System.Windows.Forms.CheckBox cbxRelink;
        public System.Windows.Forms.CheckBox cbxTailing;
        private System.Windows.Forms.Panel gbxMod;
        public System.Windows.Forms.GroupBox gbxParams;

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
            this.cbxPoser = new System.Windows.Forms.CheckBox();
            this.cbxList = new System.Windows.Forms.CheckBox();
            this.cbxHierarchy = new System.Windows.Forms.CheckBox();
            this.cbxScale = new System.Windows.Forms.CheckBox();
            this.cbxRelink = new System.Windows.Forms.CheckBox();
            this.cbxTailing = new System.Windows.Forms.CheckBox();
            this.gbxMod = new System.Windows.Forms.Panel();
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.gbxMod.SuspendLayout();
            this.SuspendLayout();
            // 
            // tool buttons, two per row
            // 
            System.Windows.Forms.CheckBox[] toolButtons = new System.Windows.Forms.CheckBox[] { this.cbxPoser, this.cbxList, this.cbxHierarchy, this.cbxScale, this.cbxRelink, this.cbxTailing };
            string[] toolTexts = new string[] { "Pose", "Bone List", "Hierarchy", "Bone Scale", "Relink", "Tailing" };
            string[] toolNames = new string[] { "cbxPoser", "cbxList", "cbxHierarchy", "cbxScale", "cbxRelink", "cbxTailing" };
            for (int i = 0; i < toolButtons.Length; i++)
            {
                toolButtons[i].Appearance = System.Windows.Forms.Appearance.Button;
                toolButtons[i].FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                toolButtons[i].Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                toolButtons[i].Location = new System.Drawing.Point(8 + (i % 2) * 100, 8 + (i / 2) * 26);
                toolButtons[i].Name = toolNames[i];
                toolButtons[i].Size = new System.Drawing.Size(96, 23);
                toolButtons[i].TabIndex = i;
                toolButtons[i].Text = toolTexts[i];
                toolButtons[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                this.gbxMod.Controls.Add(toolButtons[i]);
            }
            // 
            // gbxParams
            // 
            this.gbxParams.Location = new System.Drawing.Point(8, 90);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(196, 500);
            this.gbxParams.TabIndex = 6;
            this.gbxParams.TabStop = false;
            // 
            // gbxMod
            // 
            this.gbxMod.Controls.Add(this.gbxParams);
            this.gbxMod.Location = new System.Drawing.Point(0, 0);
            this.gbxMod.Name = "gbxMod";
            this.gbxMod.Size = new System.Drawing.Size(211, 602);
            this.gbxMod.TabIndex = 0;
            // 
            // BoneModControl
            // 
            this.Controls.Add(this.gbxMod);
            this.Name = "BoneModControl";
            this.Size = new System.Drawing.Size(211, 602);
            this.gbxMod.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
