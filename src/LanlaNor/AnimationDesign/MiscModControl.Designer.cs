namespace LanlaNor.AnimationDesign
{
    public partial class MiscModControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbxMain = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panelWeightParent_BrushWeight = new System.Windows.Forms.Panel();
            this.panelWeightChild_BrushWeight = new System.Windows.Forms.Panel();
            this.txt_BrushWeight = new System.Windows.Forms.TextBox();
            this.panelWeightParent_BrushSize = new System.Windows.Forms.Panel();
            this.panelWeightChild_BrushSize = new System.Windows.Forms.Panel();
            this.txt_BrushSize = new System.Windows.Forms.TextBox();
            this.panelWeightParent_TweakSpeed = new System.Windows.Forms.Panel();
            this.panelWeightChild_TweakSpeed = new System.Windows.Forms.Panel();
            this.txt_TweakSpeed = new System.Windows.Forms.TextBox();
            this.panelWeightParent_BrushStyle = new System.Windows.Forms.Panel();
            this.panelWeightChild_BrushStyle = new System.Windows.Forms.Panel();
            this.txt_BrushStyle = new System.Windows.Forms.TextBox();
            this.panelBrushCurve = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxMain.SuspendLayout();
            this.panelWeightParent_BrushWeight.SuspendLayout();
            this.panelWeightParent_BrushSize.SuspendLayout();
            this.panelWeightParent_TweakSpeed.SuspendLayout();
            this.panelWeightParent_BrushStyle.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.panel1);
            this.gbxMain.Controls.Add(this.label6);
            this.gbxMain.Controls.Add(this.label5);
            this.gbxMain.Controls.Add(this.label4);
            this.gbxMain.Controls.Add(this.label3);
            this.gbxMain.Controls.Add(this.panelWeightParent_BrushWeight);
            this.gbxMain.Controls.Add(this.txt_BrushWeight);
            this.gbxMain.Controls.Add(this.panelWeightParent_BrushSize);
            this.gbxMain.Controls.Add(this.txt_BrushSize);
            this.gbxMain.Controls.Add(this.panelWeightParent_TweakSpeed);
            this.gbxMain.Controls.Add(this.txt_TweakSpeed);
            this.gbxMain.Controls.Add(this.panelWeightParent_BrushStyle);
            this.gbxMain.Controls.Add(this.txt_BrushStyle);
            this.gbxMain.Controls.Add(this.panelBrushCurve);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(191, 174);
            this.gbxMain.TabIndex = 135;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(96, 27);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(2, 13);
            this.panel1.TabIndex = 162;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 6);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(74, 13);
            this.label6.TabIndex = 161;
            this.label6.Text = "Tweak Speed";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 126);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 13);
            this.label5.TabIndex = 160;
            this.label5.Text = "Brush Style";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 86);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 13);
            this.label4.TabIndex = 159;
            this.label4.Text = "Brush Weight";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 46);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 158;
            this.label3.Text = "Brush Size";
            // 
            // panelWeightParent_BrushWeight
            // 
            this.panelWeightParent_BrushWeight.BackColor = System.Drawing.Color.DarkSlateGray;
            this.panelWeightParent_BrushWeight.Controls.Add(this.panelWeightChild_BrushWeight);
            this.panelWeightParent_BrushWeight.Location = new System.Drawing.Point(7, 108);
            this.panelWeightParent_BrushWeight.Name = "panelWeightParent_BrushWeight";
            this.panelWeightParent_BrushWeight.Size = new System.Drawing.Size(178, 10);
            this.panelWeightParent_BrushWeight.TabIndex = 157;
            // 
            // panelWeightChild_BrushWeight
            // 
            this.panelWeightChild_BrushWeight.BackColor = System.Drawing.Color.Aquamarine;
            this.panelWeightChild_BrushWeight.Location = new System.Drawing.Point(0, 0);
            this.panelWeightChild_BrushWeight.Name = "panelWeightChild_BrushWeight";
            this.panelWeightChild_BrushWeight.Size = new System.Drawing.Size(70, 10);
            this.panelWeightChild_BrushWeight.TabIndex = 146;
            // 
            // txt_BrushWeight
            // 
            this.txt_BrushWeight.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_BrushWeight.Location = new System.Drawing.Point(146, 85);
            this.txt_BrushWeight.Name = "txt_BrushWeight";
            this.txt_BrushWeight.Size = new System.Drawing.Size(39, 13);
            this.txt_BrushWeight.TabIndex = 156;
            this.txt_BrushWeight.Text = "0.0000";
            // 
            // panelWeightParent_BrushSize
            // 
            this.panelWeightParent_BrushSize.BackColor = System.Drawing.Color.DarkSlateGray;
            this.panelWeightParent_BrushSize.Controls.Add(this.panelWeightChild_BrushSize);
            this.panelWeightParent_BrushSize.Location = new System.Drawing.Point(7, 68);
            this.panelWeightParent_BrushSize.Name = "panelWeightParent_BrushSize";
            this.panelWeightParent_BrushSize.Size = new System.Drawing.Size(178, 10);
            this.panelWeightParent_BrushSize.TabIndex = 155;
            // 
            // panelWeightChild_BrushSize
            // 
            this.panelWeightChild_BrushSize.BackColor = System.Drawing.Color.Orange;
            this.panelWeightChild_BrushSize.Location = new System.Drawing.Point(0, 0);
            this.panelWeightChild_BrushSize.Name = "panelWeightChild_BrushSize";
            this.panelWeightChild_BrushSize.Size = new System.Drawing.Size(70, 10);
            this.panelWeightChild_BrushSize.TabIndex = 146;
            // 
            // txt_BrushSize
            // 
            this.txt_BrushSize.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_BrushSize.Location = new System.Drawing.Point(146, 45);
            this.txt_BrushSize.Name = "txt_BrushSize";
            this.txt_BrushSize.Size = new System.Drawing.Size(39, 13);
            this.txt_BrushSize.TabIndex = 154;
            this.txt_BrushSize.Text = "0.0000";
            this.txt_BrushSize.Visible = false;
            // 
            // panelWeightParent_TweakSpeed
            // 
            this.panelWeightParent_TweakSpeed.BackColor = System.Drawing.Color.DarkSlateGray;
            this.panelWeightParent_TweakSpeed.Controls.Add(this.panelWeightChild_TweakSpeed);
            this.panelWeightParent_TweakSpeed.Location = new System.Drawing.Point(7, 28);
            this.panelWeightParent_TweakSpeed.Name = "panelWeightParent_TweakSpeed";
            this.panelWeightParent_TweakSpeed.Size = new System.Drawing.Size(178, 10);
            this.panelWeightParent_TweakSpeed.TabIndex = 153;
            // 
            // panelWeightChild_TweakSpeed
            // 
            this.panelWeightChild_TweakSpeed.BackColor = System.Drawing.Color.Aquamarine;
            this.panelWeightChild_TweakSpeed.Location = new System.Drawing.Point(0, 0);
            this.panelWeightChild_TweakSpeed.Name = "panelWeightChild_TweakSpeed";
            this.panelWeightChild_TweakSpeed.Size = new System.Drawing.Size(89, 10);
            this.panelWeightChild_TweakSpeed.TabIndex = 146;
            // 
            // txt_TweakSpeed
            // 
            this.txt_TweakSpeed.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_TweakSpeed.Location = new System.Drawing.Point(146, 5);
            this.txt_TweakSpeed.Name = "txt_TweakSpeed";
            this.txt_TweakSpeed.Size = new System.Drawing.Size(39, 13);
            this.txt_TweakSpeed.TabIndex = 152;
            this.txt_TweakSpeed.Text = "0.0000";
            // 
            // panelWeightParent_BrushStyle
            // 
            this.panelWeightParent_BrushStyle.BackColor = System.Drawing.Color.DarkSlateGray;
            this.panelWeightParent_BrushStyle.Controls.Add(this.panelWeightChild_BrushStyle);
            this.panelWeightParent_BrushStyle.Location = new System.Drawing.Point(7, 148);
            this.panelWeightParent_BrushStyle.Name = "panelWeightParent_BrushStyle";
            this.panelWeightParent_BrushStyle.Size = new System.Drawing.Size(122, 10);
            this.panelWeightParent_BrushStyle.TabIndex = 151;
            // 
            // panelWeightChild_BrushStyle
            // 
            this.panelWeightChild_BrushStyle.BackColor = System.Drawing.Color.Orange;
            this.panelWeightChild_BrushStyle.Location = new System.Drawing.Point(0, 0);
            this.panelWeightChild_BrushStyle.Name = "panelWeightChild_BrushStyle";
            this.panelWeightChild_BrushStyle.Size = new System.Drawing.Size(70, 10);
            this.panelWeightChild_BrushStyle.TabIndex = 146;
            // 
            // txt_BrushStyle
            // 
            this.txt_BrushStyle.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_BrushStyle.Location = new System.Drawing.Point(104, 125);
            this.txt_BrushStyle.Name = "txt_BrushStyle";
            this.txt_BrushStyle.Size = new System.Drawing.Size(25, 13);
            this.txt_BrushStyle.TabIndex = 150;
            this.txt_BrushStyle.Text = "0000";
            // 
            // panelBrushCurve
            // 
            this.panelBrushCurve.Location = new System.Drawing.Point(133, 125);
            this.panelBrushCurve.Name = "panelBrushCurve";
            this.panelBrushCurve.Size = new System.Drawing.Size(52, 42);
            this.panelBrushCurve.TabIndex = 93;
            // 
            // MiscModControl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "MiscModControl";
            this.Size = new System.Drawing.Size(191, 174);
            this.gbxMain.ResumeLayout(false);
            this.gbxMain.PerformLayout();
            this.panelWeightParent_BrushWeight.ResumeLayout(false);
            this.panelWeightParent_BrushSize.ResumeLayout(false);
            this.panelWeightParent_TweakSpeed.ResumeLayout(false);
            this.panelWeightParent_BrushStyle.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.Panel gbxMain;
        private System.Windows.Forms.Panel panelBrushCurve;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelWeightParent_BrushWeight;
        private System.Windows.Forms.Panel panelWeightChild_BrushWeight;
        public System.Windows.Forms.TextBox txt_BrushWeight;
        private System.Windows.Forms.Panel panelWeightParent_BrushSize;
        private System.Windows.Forms.Panel panelWeightChild_BrushSize;
        public System.Windows.Forms.TextBox txt_BrushSize;
        private System.Windows.Forms.Panel panelWeightParent_TweakSpeed;
        private System.Windows.Forms.Panel panelWeightChild_TweakSpeed;
        public System.Windows.Forms.TextBox txt_TweakSpeed;
        private System.Windows.Forms.Panel panelWeightParent_BrushStyle;
        private System.Windows.Forms.Panel panelWeightChild_BrushStyle;
        public System.Windows.Forms.TextBox txt_BrushStyle;
        private System.Windows.Forms.Panel panel1;
    }
}
