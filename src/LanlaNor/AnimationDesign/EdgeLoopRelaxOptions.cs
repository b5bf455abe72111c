/*
 * Dialog collecting edge loop relax options: an iteration count, one of three exclusive direction
 * constraints and two checkboxes. A static CustomSettings carries the last accepted choices across
 * dialog instances; the constructor restores the controls from it and the OK handler replaces it.
 * After OK, Iteration and reversed read the controls live, while snapToMiddle, normalDir and
 * oppositeNormalDir are fields filled only by the OK handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Summary description for EdgeLoopRelaxOptions.
    /// </summary>
    public class EdgeLoopRelaxOptions : FrontOperationForm
    {	
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
        private GroupBox groupBox1;
        private Label label1;
        private NumericUpDown nudIteration;
        private RadioButton rdbOppositeNormalDir;
        private RadioButton rdbNormalDir;
        private RadioButton rdbNone;
        private CheckBox cbxReversed;
        private CheckBox cbxMiddlePos;
        private Label label2;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// These stay false after Cancel, since only btnOK_Click sets them; normalDir and
        /// oppositeNormalDir both false means no direction constraint, which has no field of its
        /// own.
        /// </summary>
        public bool snapToMiddle;
        public bool normalDir;
        public bool oppositeNormalDir;

        /// <summary>
        /// The spinner's minimum is 1, so this never returns less than 1.
        /// </summary>
        public int Iteration { get { return (int)nudIteration.Value; } }
        public bool reversed { get { return cbxReversed.Checked; } }


        /// <summary>
        /// Shared by every dialog instance for the life of the process; the first dialog creates it
        /// with 10 iterations and all options off.
        /// </summary>
        private static CustomSettings customSettings;
        public EdgeLoopRelaxOptions(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
            if(customSettings==null)
            {
                customSettings = new CustomSettings();
            }           
            My3DUtil.SetNudControlValue((float)customSettings.iteration, nudIteration);
            cbxMiddlePos.Checked = customSettings.snapToMiddle;
            // Checking a radio button clears the others in groupBox1, so restoring either
            // direction unchecks rdbNone; if both are false, rdbNone keeps its designer default.
            rdbNormalDir.Checked = customSettings.normalDir;
            rdbOppositeNormalDir.Checked = customSettings.oppositeNormalDir;
            cbxReversed.Checked = customSettings.reversed;
            CheckBoxTwin.Create(new Control[]{ btnCancel, btnOK});
            this.ScaleUI_Core();
        }        
        protected override void ScaleUI()
        {
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
		{
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}      
		private void InitializeComponent()
		{
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxMiddlePos = new System.Windows.Forms.CheckBox();
            this.cbxReversed = new System.Windows.Forms.CheckBox();
            this.rdbOppositeNormalDir = new System.Windows.Forms.RadioButton();
            this.rdbNormalDir = new System.Windows.Forms.RadioButton();
            this.rdbNone = new System.Windows.Forms.RadioButton();
            this.nudIteration = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudIteration)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(144, 224);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(67, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(29, 224);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(67, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxMiddlePos);
            this.groupBox1.Controls.Add(this.cbxReversed);
            this.groupBox1.Controls.Add(this.rdbOppositeNormalDir);
            this.groupBox1.Controls.Add(this.rdbNormalDir);
            this.groupBox1.Controls.Add(this.rdbNone);
            this.groupBox1.Controls.Add(this.nudIteration);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(10, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(220, 182);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // cbxMiddlePos
            // 
            this.cbxMiddlePos.Location = new System.Drawing.Point(12, 155);
            this.cbxMiddlePos.Name = "cbxMiddlePos";
            this.cbxMiddlePos.Size = new System.Drawing.Size(97, 17);
            this.cbxMiddlePos.TabIndex = 7;
            this.cbxMiddlePos.Text = "Middle Position";
            this.cbxMiddlePos.UseVisualStyleBackColor = true;
            // 
            // cbxReversed
            // 
            this.cbxReversed.Location = new System.Drawing.Point(12, 132);
            this.cbxReversed.Name = "cbxReversed";
            this.cbxReversed.Size = new System.Drawing.Size(137, 17);
            this.cbxReversed.TabIndex = 4;
            this.cbxReversed.Text = "Relax adjacent vertices";
            this.cbxReversed.UseVisualStyleBackColor = true;
            // 
            // rdbOppositeNormalDir
            // 
            this.rdbOppositeNormalDir.Location = new System.Drawing.Point(12, 97);
            this.rdbOppositeNormalDir.Name = "rdbOppositeNormalDir";
            this.rdbOppositeNormalDir.Size = new System.Drawing.Size(192, 17);
            this.rdbOppositeNormalDir.TabIndex = 6;
            this.rdbOppositeNormalDir.Text = "Oppsite vertex normal direction only";
            this.rdbOppositeNormalDir.UseVisualStyleBackColor = true;
            // 
            // rdbNormalDir
            // 
            this.rdbNormalDir.Location = new System.Drawing.Point(12, 74);
            this.rdbNormalDir.Name = "rdbNormalDir";
            this.rdbNormalDir.Size = new System.Drawing.Size(154, 17);
            this.rdbNormalDir.TabIndex = 5;
            this.rdbNormalDir.Text = "Vertex normal direction only";
            this.rdbNormalDir.UseVisualStyleBackColor = true;
            // 
            // rdbNone
            // 
            this.rdbNone.Checked = true;
            this.rdbNone.Location = new System.Drawing.Point(12, 51);
            this.rdbNone.Name = "rdbNone";
            this.rdbNone.Size = new System.Drawing.Size(131, 17);
            this.rdbNone.TabIndex = 4;
            this.rdbNone.TabStop = true;
            this.rdbNone.Text = "No direction constraint";
            this.rdbNone.UseVisualStyleBackColor = true;
            // 
            // nudIteration
            // 
            this.nudIteration.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudIteration.Location = new System.Drawing.Point(124, 18);
            this.nudIteration.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudIteration.Name = "nudIteration";
            this.nudIteration.Size = new System.Drawing.Size(79, 20);
            this.nudIteration.TabIndex = 1;
            this.nudIteration.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Num Iterations";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 191);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(195, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "(Hidden vertices will remain unchanged)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // EdgeLoopRelaxOptions
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(242, 263);
            this.ControlBox = false;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "EdgeLoopRelaxOptions";
            this.Text = "  Edge Loop Relax Options";       
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudIteration)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        private class CustomSettings
        {
            public decimal iteration = 10;
            public bool snapToMiddle;
            public bool normalDir;
            public bool oppositeNormalDir;
            public bool reversed;
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
           
            // A fresh instance replaces the shared one, so the next dialog opens with these
            // choices; Cancel leaves the previous ones in place.
            customSettings = new CustomSettings();
            customSettings.iteration = nudIteration.Value;
            customSettings.snapToMiddle = cbxMiddlePos.Checked;
            customSettings.normalDir = rdbNormalDir.Checked;
            customSettings.oppositeNormalDir = rdbOppositeNormalDir.Checked;
            customSettings.reversed = cbxReversed.Checked;

            this.snapToMiddle = cbxMiddlePos.Checked;
            this.normalDir = rdbNormalDir.Checked;
            this.oppositeNormalDir = rdbOppositeNormalDir.Checked;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
	}    
}
