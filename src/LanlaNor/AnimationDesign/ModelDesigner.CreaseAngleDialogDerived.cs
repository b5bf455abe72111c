/*
 * Shows a small fixed dialog for picking a crease angle (0 to 180 degrees, one decimal place, 30
 * by default) and a selection mode. Pressing OK hands the angle and the three mode flags to the
 * owning designer's SelectCreasedEdges.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        /// <summary>
        /// Selects the edges whose crease angle is at least the given angle, replacing, adding to or
        /// removing from the current edge selection.
        /// </summary>
        public class CreaseAngleDialogDerived : FrontOperationForm
        {
            private System.Windows.Forms.Label lblAngle;
            private System.Windows.Forms.NumericUpDown nudAngle;
            private System.Windows.Forms.RadioButton rdbReplace;
            private System.Windows.Forms.RadioButton rdbInclude;
            private System.Windows.Forms.RadioButton rdbExclude;
            private System.Windows.Forms.Button btnCancel;
            private System.Windows.Forms.Button btnOK;

            private ModelDesigner modelDesigner;

            public CreaseAngleDialogDerived(ModelDesigner modelDesigner, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                : base(graphicWindow, parentForm)
            {
                // The controls are created here, so this has to run before btnOK's Click is
                // hooked.
                this.InitializeComponent();
                this.modelDesigner = modelDesigner;
                this.btnOK.Click += new EventHandler(this.btnOK_Click);
            }

            /// <summary>
            /// The three radio buttons share one container, so exactly one flag is true. Replace
            /// starts checked.
            /// </summary>
            private void btnOK_Click(object sender, EventArgs e)
            {
                this.modelDesigner.SelectCreasedEdges((float)this.nudAngle.Value, this.rdbReplace.Checked, this.rdbInclude.Checked, this.rdbExclude.Checked);
            }


            private void InitializeComponent()
            {
                this.lblAngle = new System.Windows.Forms.Label();
                this.nudAngle = new System.Windows.Forms.NumericUpDown();
                this.rdbReplace = new System.Windows.Forms.RadioButton();
                this.rdbInclude = new System.Windows.Forms.RadioButton();
                this.rdbExclude = new System.Windows.Forms.RadioButton();
                this.btnCancel = new System.Windows.Forms.Button();
                this.btnOK = new System.Windows.Forms.Button();
                this.SuspendLayout();
                this.lblAngle.Location = new System.Drawing.Point(12, 12);
                this.lblAngle.Name = "lblAngle";
                this.lblAngle.Size = new System.Drawing.Size(100, 18);
                this.lblAngle.Text = "Crease angle";
                this.nudAngle.Location = new System.Drawing.Point(120, 12);
                this.nudAngle.Name = "nudAngle";
                this.nudAngle.Size = new System.Drawing.Size(80, 20);
                this.nudAngle.DecimalPlaces = 1;
                this.nudAngle.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
                this.nudAngle.Value = new decimal(new int[] { 30, 0, 0, 0 });
                this.rdbReplace.Location = new System.Drawing.Point(12, 38);
                this.rdbReplace.Name = "rdbReplace";
                this.rdbReplace.Size = new System.Drawing.Size(80, 20);
                this.rdbReplace.Text = "Replace";
                this.rdbReplace.Checked = true;
                this.rdbInclude.Location = new System.Drawing.Point(96, 38);
                this.rdbInclude.Name = "rdbInclude";
                this.rdbInclude.Size = new System.Drawing.Size(70, 20);
                this.rdbInclude.Text = "Add";
                this.rdbExclude.Location = new System.Drawing.Point(170, 38);
                this.rdbExclude.Name = "rdbExclude";
                this.rdbExclude.Size = new System.Drawing.Size(80, 20);
                this.rdbExclude.Text = "Remove";
                this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.btnCancel.Location = new System.Drawing.Point(168, 68);
                this.btnCancel.Name = "btnCancel";
                this.btnCancel.Size = new System.Drawing.Size(80, 26);
                this.btnCancel.Text = "Cancel";
                this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.btnOK.Location = new System.Drawing.Point(82, 68);
                this.btnOK.Name = "btnOK";
                this.btnOK.Size = new System.Drawing.Size(80, 26);
                this.btnOK.Text = "OK";
                this.AcceptButton = this.btnOK;
                this.CancelButton = this.btnCancel;
                this.ClientSize = new System.Drawing.Size(260, 106);
                this.Controls.Add(this.lblAngle);
                this.Controls.Add(this.nudAngle);
                this.Controls.Add(this.rdbReplace);
                this.Controls.Add(this.rdbInclude);
                this.Controls.Add(this.rdbExclude);
                this.Controls.Add(this.btnCancel);
                this.Controls.Add(this.btnOK);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "CreaseAngleDialogDerived";
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                this.Text = "Select Creased Edges";
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        }
    }
}
