namespace LanlaNor.AnimationDesign
{
    partial class BodyPaintWaitForm
    {
        protected System.Windows.Forms.Label lblInfo;
        protected System.Windows.Forms.Label lblProgressFrame;
        protected System.Windows.Forms.Label lblProgressBar;
        protected System.Windows.Forms.Button button1;
        protected System.Windows.Forms.Timer timer;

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
            this.button1 = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(12, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(300, 20);
            this.lblInfo.TabIndex = 0;
            // 
            // lblProgressFrame
            // 
            this.lblProgressFrame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblProgressFrame.Controls.Add(this.lblProgressBar);
            this.lblProgressFrame.Location = new System.Drawing.Point(12, 36);
            this.lblProgressFrame.Name = "lblProgressFrame";
            this.lblProgressFrame.Size = new System.Drawing.Size(300, 14);
            this.lblProgressFrame.TabIndex = 1;
            // 
            // lblProgressBar
            // 
            this.lblProgressBar.BackColor = System.Drawing.Color.SteelBlue;
            this.lblProgressBar.Location = new System.Drawing.Point(0, 0);
            this.lblProgressBar.Name = "lblProgressBar";
            this.lblProgressBar.Size = new System.Drawing.Size(0, 12);
            this.lblProgressBar.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(122, 60);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 26);
            this.button1.TabIndex = 2;
            this.button1.Text = "Stop";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // timer
            // 
            this.timer.Interval = 50;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // BodyPaintWaitForm
            // 
            this.ClientSize = new System.Drawing.Size(324, 96);
            this.ControlBox = false;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblProgressFrame);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "BodyPaintWaitForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Processing";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
