namespace LanlaNor.AnimationDesign
{
    partial class PaintModControl
    {
        public System.Windows.Forms.CheckBox cbxBrushPaint;
        public System.Windows.Forms.CheckBox cbxImgPaint;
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
            this.cbxBrushPaint = new System.Windows.Forms.CheckBox();
            this.cbxImgPaint = new System.Windows.Forms.CheckBox();
            this.gbxMod = new System.Windows.Forms.Panel();
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.gbxMod.SuspendLayout();
            this.SuspendLayout();
            // 
            // tool buttons, two per row
            // 
            System.Windows.Forms.CheckBox[] toolButtons = new System.Windows.Forms.CheckBox[] { this.cbxBrushPaint, this.cbxImgPaint };
            string[] toolTexts = new string[] { "Brush Paint", "Image Paint" };
            string[] toolNames = new string[] { "cbxBrushPaint", "cbxImgPaint" };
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
            this.gbxParams.Location = new System.Drawing.Point(8, 38);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(196, 552);
            this.gbxParams.TabIndex = 2;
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
            // PaintModControl
            // 
            this.Controls.Add(this.gbxMod);
            this.Name = "PaintModControl";
            this.Size = new System.Drawing.Size(211, 602);
            this.gbxMod.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
