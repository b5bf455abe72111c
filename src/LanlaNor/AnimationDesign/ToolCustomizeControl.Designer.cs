namespace LanlaNor.AnimationDesign
{
    partial class ToolCustomizeControl
    {
        public System.Windows.Forms.Label lblOperationName;
        public System.Windows.Forms.Label lblElementType;
        public System.Windows.Forms.Label lblKey1;
        public System.Windows.Forms.Label lblKey2;
        public System.Windows.Forms.Label lblKey3;
        public System.Windows.Forms.Label lblKey4;
        public System.Windows.Forms.ComboBox cmbxMouseBtn;
        public System.Windows.Forms.CheckBox cbxEnabled;
        public System.Windows.Forms.CheckBox cbxShowInSmartTips;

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
            this.lblOperationName = new System.Windows.Forms.Label();
            this.lblElementType = new System.Windows.Forms.Label();
            this.lblKey1 = new System.Windows.Forms.Label();
            this.lblKey2 = new System.Windows.Forms.Label();
            this.lblKey3 = new System.Windows.Forms.Label();
            this.lblKey4 = new System.Windows.Forms.Label();
            this.cmbxMouseBtn = new System.Windows.Forms.ComboBox();
            this.cbxEnabled = new System.Windows.Forms.CheckBox();
            this.cbxShowInSmartTips = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblOperationName
            // 
            this.lblOperationName.Location = new System.Drawing.Point(2, 3);
            this.lblOperationName.Name = "lblOperationName";
            this.lblOperationName.Size = new System.Drawing.Size(170, 18);
            this.lblOperationName.TabIndex = 0;
            this.lblOperationName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblElementType
            // 
            this.lblElementType.Location = new System.Drawing.Point(174, 3);
            this.lblElementType.Name = "lblElementType";
            this.lblElementType.Size = new System.Drawing.Size(56, 18);
            this.lblElementType.TabIndex = 1;
            this.lblElementType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            System.Windows.Forms.Label[] keys = new System.Windows.Forms.Label[] { this.lblKey1, this.lblKey2, this.lblKey3, this.lblKey4 };
            for (int i = 0; i < keys.Length; i++)
            {
                // 
                // lblKey1 .. lblKey4
                // 
                keys[i].BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                keys[i].Location = new System.Drawing.Point(232 + i * 44, 3);
                keys[i].Name = "lblKey" + (i + 1);
                keys[i].Size = new System.Drawing.Size(42, 18);
                keys[i].TabIndex = 2 + i;
                keys[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            }
            // 
            // cmbxMouseBtn
            // 
            this.cmbxMouseBtn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxMouseBtn.Location = new System.Drawing.Point(410, 2);
            this.cmbxMouseBtn.Name = "cmbxMouseBtn";
            this.cmbxMouseBtn.Size = new System.Drawing.Size(48, 21);
            this.cmbxMouseBtn.TabIndex = 6;
            // 
            // cbxEnabled
            // 
            this.cbxEnabled.Location = new System.Drawing.Point(462, 4);
            this.cbxEnabled.Name = "cbxEnabled";
            this.cbxEnabled.Size = new System.Drawing.Size(16, 16);
            this.cbxEnabled.TabIndex = 7;
            // 
            // cbxShowInSmartTips
            // 
            this.cbxShowInSmartTips.Location = new System.Drawing.Point(482, 4);
            this.cbxShowInSmartTips.Name = "cbxShowInSmartTips";
            this.cbxShowInSmartTips.Size = new System.Drawing.Size(16, 16);
            this.cbxShowInSmartTips.TabIndex = 8;
            // 
            // ToolCustomizeControl
            // 
            this.Controls.Add(this.lblOperationName);
            this.Controls.Add(this.lblElementType);
            this.Controls.Add(this.lblKey1);
            this.Controls.Add(this.lblKey2);
            this.Controls.Add(this.lblKey3);
            this.Controls.Add(this.lblKey4);
            this.Controls.Add(this.cmbxMouseBtn);
            this.Controls.Add(this.cbxEnabled);
            this.Controls.Add(this.cbxShowInSmartTips);
            this.Name = "ToolCustomizeControl";
            this.Size = new System.Drawing.Size(500, 24);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
