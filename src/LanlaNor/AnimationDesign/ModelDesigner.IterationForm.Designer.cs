namespace LanlaNor.AnimationDesign
{
    partial class ModelDesigner
    {
        partial class IterationForm
        {
            private System.Windows.Forms.Label lblIteration;
            private System.Windows.Forms.CheckBox cbxFiniteLoop;

            #region Windows Form Designer generated code

            private void InitializeComponent()
            {
                this.lblIteration = new System.Windows.Forms.Label();
                this.cbxFiniteLoop = new System.Windows.Forms.CheckBox();
                this.SuspendLayout();
                // 
                // lblIteration
                // 
                this.lblIteration.Location = new System.Drawing.Point(12, 92);
                this.lblIteration.Name = "lblIteration";
                this.lblIteration.Size = new System.Drawing.Size(180, 18);
                this.lblIteration.TabIndex = 3;
                // 
                // cbxFiniteLoop
                // 
                this.cbxFiniteLoop.Location = new System.Drawing.Point(196, 92);
                this.cbxFiniteLoop.Name = "cbxFiniteLoop";
                this.cbxFiniteLoop.Size = new System.Drawing.Size(120, 18);
                this.cbxFiniteLoop.TabIndex = 4;
                this.cbxFiniteLoop.Text = "Stop automatically";
                this.cbxFiniteLoop.Checked = true;
                // 
                // IterationForm
                // 
                this.ClientSize = new System.Drawing.Size(324, 116);
                this.Controls.Add(this.lblIteration);
                this.Controls.Add(this.cbxFiniteLoop);
                this.Name = "IterationForm";
                this.ResumeLayout(false);
            }
            #endregion
        }
    }
}
