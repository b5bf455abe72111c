namespace LanlaNor.AnimationDesign
{
    partial class BodyModControl
    {
        public System.Windows.Forms.CheckBox cbxList;
        public System.Windows.Forms.CheckBox cbxPivot;
        public System.Windows.Forms.CheckBox cbxGroupPivot;
        public System.Windows.Forms.CheckBox cbxMeasure;
        public System.Windows.Forms.CheckBox cbxBGImg;
        public System.Windows.Forms.CheckBox cbxCurve;
        public System.Windows.Forms.CheckBox cbxSphere;
        public System.Windows.Forms.CheckBox cbxGeoSphere;
        public System.Windows.Forms.CheckBox cbxCylinder;
        public System.Windows.Forms.CheckBox cbxPlane;
        public System.Windows.Forms.CheckBox cbxTorus;
        public System.Windows.Forms.CheckBox cbxNGon;
        public System.Windows.Forms.CheckBox cbxText;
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
            this.cbxList = new System.Windows.Forms.CheckBox();
            this.cbxPivot = new System.Windows.Forms.CheckBox();
            this.cbxGroupPivot = new System.Windows.Forms.CheckBox();
            this.cbxMeasure = new System.Windows.Forms.CheckBox();
            this.cbxBGImg = new System.Windows.Forms.CheckBox();
            this.cbxCurve = new System.Windows.Forms.CheckBox();
            this.cbxSphere = new System.Windows.Forms.CheckBox();
            this.cbxGeoSphere = new System.Windows.Forms.CheckBox();
            this.cbxCylinder = new System.Windows.Forms.CheckBox();
            this.cbxPlane = new System.Windows.Forms.CheckBox();
            this.cbxTorus = new System.Windows.Forms.CheckBox();
            this.cbxNGon = new System.Windows.Forms.CheckBox();
            this.cbxText = new System.Windows.Forms.CheckBox();
            this.gbxMod = new System.Windows.Forms.Panel();
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.gbxMod.SuspendLayout();
            this.SuspendLayout();
            // 
            // tool buttons, two per row
            // 
            System.Windows.Forms.CheckBox[] toolButtons = new System.Windows.Forms.CheckBox[] { this.cbxList, this.cbxPivot, this.cbxGroupPivot, this.cbxMeasure, this.cbxBGImg, this.cbxCurve, this.cbxSphere, this.cbxGeoSphere, this.cbxCylinder, this.cbxPlane, this.cbxTorus, this.cbxNGon, this.cbxText };
            string[] toolTexts = new string[] { "Object List", "Pivot", "Group Pivot", "Measure", "Background Image", "Spline", "Sphere", "Geo Sphere", "Cylinder", "Plane", "Torus", "N-Gon", "Text" };
            string[] toolNames = new string[] { "cbxList", "cbxPivot", "cbxGroupPivot", "cbxMeasure", "cbxBGImg", "cbxCurve", "cbxSphere", "cbxGeoSphere", "cbxCylinder", "cbxPlane", "cbxTorus", "cbxNGon", "cbxText" };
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
            this.gbxParams.Location = new System.Drawing.Point(8, 194);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(196, 396);
            this.gbxParams.TabIndex = 13;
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
            // BodyModControl
            // 
            this.Controls.Add(this.gbxMod);
            this.Name = "BodyModControl";
            this.Size = new System.Drawing.Size(211, 602);
            this.gbxMod.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
