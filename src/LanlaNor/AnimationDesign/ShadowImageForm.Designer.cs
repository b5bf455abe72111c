namespace LanlaNor.AnimationDesign
{
    partial class ShadowImageForm
    {
        private System.Windows.Forms.NumericUpDown NudScale;
        private System.Windows.Forms.Label lblScale;
        private System.Windows.Forms.Button btnNoShadow;

        private void InitializeComponent()
        {
            this.btnNoShadow = new System.Windows.Forms.Button();
            this.NudScale = new System.Windows.Forms.NumericUpDown();
            this.lblScale = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NudScale)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.Location = new System.Drawing.Point(211, 306);
            this.btnCancel.Size = new System.Drawing.Size(90, 26);
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.ForeColor = System.Drawing.Color.Black;
            this.btnOK.Location = new System.Drawing.Point(326, 306);
            this.btnOK.Size = new System.Drawing.Size(90, 26);
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(10, 9);
            this.panel1.Size = new System.Drawing.Size(441, 213);
            // 
            // vScrollBar
            // 
            this.vScrollBar.Location = new System.Drawing.Point(416, 0);
            this.vScrollBar.Size = new System.Drawing.Size(21, 189);
            // 
            // hScrollBar
            // 
            this.hScrollBar.Location = new System.Drawing.Point(0, 189);
            this.hScrollBar.Size = new System.Drawing.Size(437, 20);
            // 
            // btnNoShadow
            // 
            this.btnNoShadow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNoShadow.Location = new System.Drawing.Point(19, 305);
            this.btnNoShadow.Name = "btnNoShadow";
            this.btnNoShadow.Size = new System.Drawing.Size(96, 26);
            this.btnNoShadow.TabIndex = 6;
            this.btnNoShadow.Text = "No shadow";
            this.btnNoShadow.Click += new System.EventHandler(this.btnNoShadow_Click);
            // 
            // NudScale
            // 
            this.NudScale.DecimalPlaces = 1;
            this.NudScale.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.NudScale.Location = new System.Drawing.Point(221, 305);
            this.NudScale.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.NudScale.Name = "NudScale";
            this.NudScale.Size = new System.Drawing.Size(67, 22);
            this.NudScale.TabIndex = 7;
            this.NudScale.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.NudScale.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // lblScale
            // 
            this.lblScale.Location = new System.Drawing.Point(173, 305);
            this.lblScale.Name = "lblScale";
            this.lblScale.Size = new System.Drawing.Size(38, 26);
            this.lblScale.TabIndex = 6;
            this.lblScale.Text = "scale";
            this.lblScale.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ShadowImageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.ClientSize = new System.Drawing.Size(462, 348);
            this.Controls.Add(this.lblScale);
            this.Controls.Add(this.NudScale);
            this.Controls.Add(this.btnNoShadow);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(27)))), ((int)(((byte)(27)))));
            this.MinimumSize = new System.Drawing.Size(240, 286);
            this.Name = "ShadowImageForm";
            this.Text = "Shadow Images";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ShadowImageForm_MouseDown);
            this.Resize += new System.EventHandler(this.ShadowImageForm_Resize);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnNoShadow, 0);
            this.Controls.SetChildIndex(this.NudScale, 0);
            this.Controls.SetChildIndex(this.lblScale, 0);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NudScale)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
