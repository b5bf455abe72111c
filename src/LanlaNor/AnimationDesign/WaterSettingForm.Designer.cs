namespace LanlaNor.AnimationDesign
{
    partial class WaterSettingForm
    {
        protected System.Windows.Forms.Panel pnlDesign;
        protected System.Windows.Forms.Label lblDropWeight;
        protected System.Windows.Forms.TrackBar trbrDropWeight;
        protected System.Windows.Forms.CheckBox cbxRandom;
        protected System.Windows.Forms.Label lblMaxDrops;
        protected System.Windows.Forms.ComboBox cmbxMaxDrops;
        protected System.Windows.Forms.Label lblRandomWeight;
        protected System.Windows.Forms.TrackBar trbrRandomWeight;
        protected System.Windows.Forms.Button btnCreateKey;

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
            this.pnlDesign = new System.Windows.Forms.Panel();
            this.lblDropWeight = new System.Windows.Forms.Label();
            this.trbrDropWeight = new System.Windows.Forms.TrackBar();
            this.cbxRandom = new System.Windows.Forms.CheckBox();
            this.lblMaxDrops = new System.Windows.Forms.Label();
            this.cmbxMaxDrops = new System.Windows.Forms.ComboBox();
            this.lblRandomWeight = new System.Windows.Forms.Label();
            this.trbrRandomWeight = new System.Windows.Forms.TrackBar();
            this.btnCreateKey = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.trbrDropWeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbrRandomWeight)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlDesign
            // 
            this.pnlDesign.Location = new System.Drawing.Point(8, 8);
            this.pnlDesign.Name = "pnlDesign";
            this.pnlDesign.Size = new System.Drawing.Size(240, 240);
            this.pnlDesign.BackColor = System.Drawing.Color.Azure;
            this.pnlDesign.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDesign.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlDesign_MouseDown);
            this.pnlDesign.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlDesign_Paint);
            // 
            // lblDropWeight
            // 
            this.lblDropWeight.Location = new System.Drawing.Point(8, 254);
            this.lblDropWeight.Name = "lblDropWeight";
            this.lblDropWeight.Size = new System.Drawing.Size(100, 18);
            this.lblDropWeight.Text = "Drop weight";
            // 
            // trbrDropWeight
            // 
            this.trbrDropWeight.Location = new System.Drawing.Point(108, 252);
            this.trbrDropWeight.Name = "trbrDropWeight";
            this.trbrDropWeight.Size = new System.Drawing.Size(140, 40);
            this.trbrDropWeight.Maximum = 100;
            this.trbrDropWeight.TickFrequency = 10;
            this.trbrDropWeight.Value = 50;
            // 
            // cbxRandom
            // 
            this.cbxRandom.Location = new System.Drawing.Point(8, 294);
            this.cbxRandom.Name = "cbxRandom";
            this.cbxRandom.Size = new System.Drawing.Size(120, 20);
            this.cbxRandom.Text = "Random drops";
            // 
            // lblMaxDrops
            // 
            this.lblMaxDrops.Location = new System.Drawing.Point(8, 320);
            this.lblMaxDrops.Name = "lblMaxDrops";
            this.lblMaxDrops.Size = new System.Drawing.Size(100, 18);
            this.lblMaxDrops.Text = "Max drops";
            // 
            // cmbxMaxDrops
            // 
            this.cmbxMaxDrops.Location = new System.Drawing.Point(108, 318);
            this.cmbxMaxDrops.Name = "cmbxMaxDrops";
            this.cmbxMaxDrops.Size = new System.Drawing.Size(60, 21);
            this.cmbxMaxDrops.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // lblRandomWeight
            // 
            this.lblRandomWeight.Location = new System.Drawing.Point(8, 348);
            this.lblRandomWeight.Name = "lblRandomWeight";
            this.lblRandomWeight.Size = new System.Drawing.Size(100, 18);
            this.lblRandomWeight.Text = "Max weight";
            // 
            // trbrRandomWeight
            // 
            this.trbrRandomWeight.Location = new System.Drawing.Point(108, 346);
            this.trbrRandomWeight.Name = "trbrRandomWeight";
            this.trbrRandomWeight.Size = new System.Drawing.Size(140, 40);
            this.trbrRandomWeight.Maximum = 100;
            this.trbrRandomWeight.TickFrequency = 10;
            this.trbrRandomWeight.Value = 100;
            // 
            // btnCreateKey
            // 
            this.btnCreateKey.Location = new System.Drawing.Point(168, 392);
            this.btnCreateKey.Name = "btnCreateKey";
            this.btnCreateKey.Size = new System.Drawing.Size(80, 26);
            this.btnCreateKey.Text = "Create Key";
            // 
            // WaterSettingForm
            // 
            this.ClientSize = new System.Drawing.Size(256, 426);
            this.Controls.Add(this.pnlDesign);
            this.Controls.Add(this.lblDropWeight);
            this.Controls.Add(this.trbrDropWeight);
            this.Controls.Add(this.cbxRandom);
            this.Controls.Add(this.lblMaxDrops);
            this.Controls.Add(this.cmbxMaxDrops);
            this.Controls.Add(this.lblRandomWeight);
            this.Controls.Add(this.trbrRandomWeight);
            this.Controls.Add(this.btnCreateKey);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "WaterSettingForm";
            this.Text = "Water Settings";
            ((System.ComponentModel.ISupportInitialize)(this.trbrDropWeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbrRandomWeight)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
