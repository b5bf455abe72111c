namespace LanlaNor.AnimationDesign
{
    partial class FlagSettingForm
    {
        protected System.Windows.Forms.Panel pnlDirection;
        protected System.Windows.Forms.RadioButton rdbWorldDirection;
        protected System.Windows.Forms.RadioButton rdbLocaleDirection;
        protected System.Windows.Forms.CheckBox cbxRandomDirection;
        protected System.Windows.Forms.GroupBox gbxRandom;
        protected System.Windows.Forms.RadioButton rdbAround;
        protected System.Windows.Forms.RadioButton rdbHorizontalOnly;
        protected System.Windows.Forms.RadioButton rdbHorizontalAndUpward;
        protected System.Windows.Forms.RadioButton rdbHorizontalAndDownward;
        protected System.Windows.Forms.RadioButton rdbAllDirection;
        protected System.Windows.Forms.CheckBox cbxRandomDirectionLocal;
        protected System.Windows.Forms.Label lblWind;
        protected System.Windows.Forms.TrackBar trbrWindStrength;
        protected System.Windows.Forms.Label lblTurbulence;
        protected System.Windows.Forms.TrackBar trbrTurbulenceStrength;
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
            this.pnlDirection = new System.Windows.Forms.Panel();
            this.rdbWorldDirection = new System.Windows.Forms.RadioButton();
            this.rdbLocaleDirection = new System.Windows.Forms.RadioButton();
            this.cbxRandomDirection = new System.Windows.Forms.CheckBox();
            this.gbxRandom = new System.Windows.Forms.GroupBox();
            this.rdbAround = new System.Windows.Forms.RadioButton();
            this.rdbHorizontalOnly = new System.Windows.Forms.RadioButton();
            this.rdbHorizontalAndUpward = new System.Windows.Forms.RadioButton();
            this.rdbHorizontalAndDownward = new System.Windows.Forms.RadioButton();
            this.rdbAllDirection = new System.Windows.Forms.RadioButton();
            this.cbxRandomDirectionLocal = new System.Windows.Forms.CheckBox();
            this.lblWind = new System.Windows.Forms.Label();
            this.trbrWindStrength = new System.Windows.Forms.TrackBar();
            this.lblTurbulence = new System.Windows.Forms.Label();
            this.trbrTurbulenceStrength = new System.Windows.Forms.TrackBar();
            this.btnCreateKey = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.trbrWindStrength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbrTurbulenceStrength)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlDirection
            // 
            this.pnlDirection.Location = new System.Drawing.Point(8, 8);
            this.pnlDirection.Name = "pnlDirection";
            this.pnlDirection.Size = new System.Drawing.Size(240, 24);
            // 
            // rdbWorldDirection
            // 
            this.rdbWorldDirection.Location = new System.Drawing.Point(0, 2);
            this.rdbWorldDirection.Name = "rdbWorldDirection";
            this.rdbWorldDirection.Size = new System.Drawing.Size(110, 20);
            this.rdbWorldDirection.Checked = true;
            this.rdbWorldDirection.Text = "World direction";
            // 
            // rdbLocaleDirection
            // 
            this.rdbLocaleDirection.Location = new System.Drawing.Point(116, 2);
            this.rdbLocaleDirection.Name = "rdbLocaleDirection";
            this.rdbLocaleDirection.Size = new System.Drawing.Size(120, 20);
            this.rdbLocaleDirection.Text = "Local direction";
            // 
            // cbxRandomDirection
            // 
            this.cbxRandomDirection.Location = new System.Drawing.Point(8, 36);
            this.cbxRandomDirection.Name = "cbxRandomDirection";
            this.cbxRandomDirection.Size = new System.Drawing.Size(200, 20);
            this.cbxRandomDirection.Text = "Random direction";
            // 
            // gbxRandom
            // 
            this.gbxRandom.Location = new System.Drawing.Point(8, 58);
            this.gbxRandom.Name = "gbxRandom";
            this.gbxRandom.Size = new System.Drawing.Size(240, 150);
            // 
            // rdbAround
            // 
            this.rdbAround.Location = new System.Drawing.Point(8, 16);
            this.rdbAround.Name = "rdbAround";
            this.rdbAround.Size = new System.Drawing.Size(220, 20);
            this.rdbAround.Checked = true;
            this.rdbAround.Text = "Around wind direction";
            // 
            // rdbHorizontalOnly
            // 
            this.rdbHorizontalOnly.Location = new System.Drawing.Point(8, 38);
            this.rdbHorizontalOnly.Name = "rdbHorizontalOnly";
            this.rdbHorizontalOnly.Size = new System.Drawing.Size(220, 20);
            this.rdbHorizontalOnly.Text = "Horizontal only";
            // 
            // rdbHorizontalAndUpward
            // 
            this.rdbHorizontalAndUpward.Location = new System.Drawing.Point(8, 60);
            this.rdbHorizontalAndUpward.Name = "rdbHorizontalAndUpward";
            this.rdbHorizontalAndUpward.Size = new System.Drawing.Size(220, 20);
            this.rdbHorizontalAndUpward.Text = "Horizontal and upward";
            // 
            // rdbHorizontalAndDownward
            // 
            this.rdbHorizontalAndDownward.Location = new System.Drawing.Point(8, 82);
            this.rdbHorizontalAndDownward.Name = "rdbHorizontalAndDownward";
            this.rdbHorizontalAndDownward.Size = new System.Drawing.Size(220, 20);
            this.rdbHorizontalAndDownward.Text = "Horizontal and downward";
            // 
            // rdbAllDirection
            // 
            this.rdbAllDirection.Location = new System.Drawing.Point(8, 104);
            this.rdbAllDirection.Name = "rdbAllDirection";
            this.rdbAllDirection.Size = new System.Drawing.Size(220, 20);
            this.rdbAllDirection.Text = "All directions";
            // 
            // cbxRandomDirectionLocal
            // 
            this.cbxRandomDirectionLocal.Location = new System.Drawing.Point(8, 126);
            this.cbxRandomDirectionLocal.Name = "cbxRandomDirectionLocal";
            this.cbxRandomDirectionLocal.Size = new System.Drawing.Size(220, 20);
            this.cbxRandomDirectionLocal.Text = "Around local direction";
            // 
            // lblWind
            // 
            this.lblWind.Location = new System.Drawing.Point(8, 214);
            this.lblWind.Name = "lblWind";
            this.lblWind.Size = new System.Drawing.Size(120, 18);
            this.lblWind.Text = "Wind strength";
            // 
            // trbrWindStrength
            // 
            this.trbrWindStrength.Location = new System.Drawing.Point(8, 232);
            this.trbrWindStrength.Name = "trbrWindStrength";
            this.trbrWindStrength.Size = new System.Drawing.Size(240, 40);
            this.trbrWindStrength.Maximum = 100;
            this.trbrWindStrength.TickFrequency = 10;
            this.trbrWindStrength.Value = 30;
            // 
            // lblTurbulence
            // 
            this.lblTurbulence.Location = new System.Drawing.Point(8, 274);
            this.lblTurbulence.Name = "lblTurbulence";
            this.lblTurbulence.Size = new System.Drawing.Size(120, 18);
            this.lblTurbulence.Text = "Turbulence";
            // 
            // trbrTurbulenceStrength
            // 
            this.trbrTurbulenceStrength.Location = new System.Drawing.Point(8, 292);
            this.trbrTurbulenceStrength.Name = "trbrTurbulenceStrength";
            this.trbrTurbulenceStrength.Size = new System.Drawing.Size(240, 40);
            this.trbrTurbulenceStrength.Maximum = 100;
            this.trbrTurbulenceStrength.TickFrequency = 10;
            this.trbrTurbulenceStrength.Value = 10;
            // 
            // btnCreateKey
            // 
            this.btnCreateKey.Location = new System.Drawing.Point(168, 340);
            this.btnCreateKey.Name = "btnCreateKey";
            this.btnCreateKey.Size = new System.Drawing.Size(80, 26);
            this.btnCreateKey.Text = "Create Key";
            // 
            // FlagSettingForm
            // 
            this.ClientSize = new System.Drawing.Size(256, 374);
            this.Controls.Add(this.pnlDirection);
            this.pnlDirection.Controls.Add(this.rdbWorldDirection);
            this.pnlDirection.Controls.Add(this.rdbLocaleDirection);
            this.Controls.Add(this.cbxRandomDirection);
            this.Controls.Add(this.gbxRandom);
            this.gbxRandom.Controls.Add(this.rdbAround);
            this.gbxRandom.Controls.Add(this.rdbHorizontalOnly);
            this.gbxRandom.Controls.Add(this.rdbHorizontalAndUpward);
            this.gbxRandom.Controls.Add(this.rdbHorizontalAndDownward);
            this.gbxRandom.Controls.Add(this.rdbAllDirection);
            this.gbxRandom.Controls.Add(this.cbxRandomDirectionLocal);
            this.Controls.Add(this.lblWind);
            this.Controls.Add(this.trbrWindStrength);
            this.Controls.Add(this.lblTurbulence);
            this.Controls.Add(this.trbrTurbulenceStrength);
            this.Controls.Add(this.btnCreateKey);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FlagSettingForm";
            this.Text = "Flag Settings";
            ((System.ComponentModel.ISupportInitialize)(this.trbrWindStrength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbrTurbulenceStrength)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
