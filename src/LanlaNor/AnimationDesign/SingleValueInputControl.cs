/*
 * A small input box with a label, a text field and an Apply button, built to be subclassed: txt
 * and gbx are protected, and the Apply click goes to a virtual handler that does nothing here. Key
 * presses are filtered through My3DUtil, and hiding the control clears the text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;



namespace LanlaNor.AnimationDesign
{
    public class SingleValueInputControl : UserControl
    {
        protected GroupBox gbx;
        public CheckBox cbxInputXApply;
        private Label label6;
        protected TextBox txt;
        private System.ComponentModel.Container components;

        public SingleValueInputControl()
        {
            InitializeComponent();
        }
        #region IDisposable Members
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbx = new System.Windows.Forms.GroupBox();
            this.cbxInputXApply = new System.Windows.Forms.CheckBox();
            this.txt = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.gbx.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbx
            // 
            this.gbx.Controls.Add(this.cbxInputXApply);
            this.gbx.Controls.Add(this.txt);
            this.gbx.Controls.Add(this.label6);
            this.gbx.Location = new System.Drawing.Point(0, -5);
            this.gbx.Name = "gbx";
            this.gbx.Size = new System.Drawing.Size(175, 39);
            this.gbx.TabIndex = 76;
            this.gbx.TabStop = false;
            // 
            // cbxInputXApply
            // 
            this.cbxInputXApply.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxInputXApply.AutoCheck = false;
            this.cbxInputXApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxInputXApply.Location = new System.Drawing.Point(115, 12);
            this.cbxInputXApply.Name = "cbxInputXApply";
            this.cbxInputXApply.Size = new System.Drawing.Size(50, 22);
            this.cbxInputXApply.TabIndex = 99;
            this.cbxInputXApply.TabStop = false;
            this.cbxInputXApply.Text = "Apply";
            this.cbxInputXApply.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxInputXApply.Click += new System.EventHandler(this.cbxInputXApply_Click);
            // 
            // txt
            // 
            this.txt.Location = new System.Drawing.Point(43, 13);
            this.txt.Name = "txt";
            this.txt.Size = new System.Drawing.Size(65, 20);
            this.txt.TabIndex = 75;
            this.txt.Text = "";
            this.txt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtXInputXSingle_KeyPress);
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(9, 16);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(30, 13);
            this.label6.TabIndex = 74;
            this.label6.Text = "Input";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SingleValueInputControl
            // 
            this.Controls.Add(this.gbx);
            this.Name = "SingleValueInputControl";
            this.Size = new System.Drawing.Size(175, 34);
            this.VisibleChanged += new System.EventHandler(this.SingleValueInputControl_VisibleChanged);
            this.gbx.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region single input
        private void txtXInputXSingle_KeyPress(object sender, KeyPressEventArgs e)
        {
            My3DUtil.HandleKeyInputForSingledotDigitTextBox((TextBox)sender, e, 4, 4, false);
        }

        /// <summary>
        /// Does nothing unless a subclass overrides it. The button has AutoCheck off, so a click
        /// leaves Checked unchanged.
        /// </summary>
        protected virtual void cbxInputXApply_Click(object sender, EventArgs e)
        {
        }
        #endregion


        /// <summary>
        /// Clears the text only on hide, so a value typed earlier is gone when the control is shown
        /// again.
        /// </summary>
        private void SingleValueInputControl_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
                txt.Text = String.Empty;
        }
    }
}
