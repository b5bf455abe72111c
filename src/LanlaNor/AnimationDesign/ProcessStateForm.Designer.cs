namespace LanlaNor.AnimationDesign
{
    partial class ProcessStateForm
    {
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblProgressFrame;
        private System.Windows.Forms.Label lblProgressBar;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Timer timer;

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
            this.components = new System.ComponentModel.Container();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblProgressFrame = new System.Windows.Forms.Label();
            this.lblProgressBar = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(8, 6);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(200, 18);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "Processing...";
            // 
            // lblProgressFrame
            // 
            this.lblProgressFrame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblProgressFrame.Controls.Add(this.lblProgressBar);
            this.lblProgressFrame.Location = new System.Drawing.Point(8, 28);
            this.lblProgressFrame.Name = "lblProgressFrame";
            this.lblProgressFrame.Size = new System.Drawing.Size(200, 12);
            this.lblProgressFrame.TabIndex = 1;
            // 
            // lblProgressBar
            // 
            this.lblProgressBar.BackColor = System.Drawing.Color.SteelBlue;
            this.lblProgressBar.Location = new System.Drawing.Point(0, 0);
            this.lblProgressBar.Name = "lblProgressBar";
            this.lblProgressBar.Size = new System.Drawing.Size(0, 10);
            this.lblProgressBar.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(216, 20);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // timer
            // 
            this.timer.Interval = 100;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // ProcessStateForm
            // 
            this.ClientSize = new System.Drawing.Size(288, 52);
            this.ControlBox = false;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblProgressFrame);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ProcessStateForm";
            this.ShowInTaskbar = false;
            this.Text = "Process";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
