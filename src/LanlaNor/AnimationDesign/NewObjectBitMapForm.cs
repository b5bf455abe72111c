/*
 * Builds a fixed-size dialog that shows two bitmaps side by side, each zoomed to fit a 150-pixel
 * box. The buttons, Enter and Escape close it with DialogResult.OK or Cancel, and the caller
 * decides what that result does.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Shows the thumbnail just rendered for an object beside the one stored in the library; OK
    /// replaces the stored thumbnail with the new one.
    /// </summary>
    public class NewObjectBitMapForm : FrontOperationForm
    {
        private System.Windows.Forms.Label lblOld;
        private System.Windows.Forms.Label lblNew;
        private System.Windows.Forms.PictureBox ptxOld;
        private System.Windows.Forms.PictureBox ptxNew;
        private System.Windows.Forms.Label lblQuestion;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        public NewObjectBitMapForm(Character character, System.Drawing.Bitmap newBitmap, System.Drawing.Bitmap oldBitmap, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            // InitializeComponent must come first: it creates the picture boxes that are filled
            // next and sets the title to "Object Image", which would otherwise overwrite the title
            // built here.
            this.InitializeComponent();
            // A null character leaves the title ending in the dash with nothing after it.
            this.Text = "Object Image - " + (character != null ? character.characterName : string.Empty);
            this.ptxOld.Image = oldBitmap;
            this.ptxNew.Image = newBitmap;
        }


        private void InitializeComponent()
        {
            this.lblOld = new System.Windows.Forms.Label();
            this.lblNew = new System.Windows.Forms.Label();
            this.ptxOld = new System.Windows.Forms.PictureBox();
            this.ptxNew = new System.Windows.Forms.PictureBox();
            this.lblQuestion = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblOld.Location = new System.Drawing.Point(12, 12);
            this.lblOld.Name = "lblOld";
            this.lblOld.Size = new System.Drawing.Size(150, 18);
            this.lblOld.Text = "Current";
            this.lblNew.Location = new System.Drawing.Point(170, 12);
            this.lblNew.Name = "lblNew";
            this.lblNew.Size = new System.Drawing.Size(150, 18);
            this.lblNew.Text = "New";
            this.ptxOld.Location = new System.Drawing.Point(12, 36);
            this.ptxOld.Name = "ptxOld";
            this.ptxOld.Size = new System.Drawing.Size(150, 150);
            this.ptxOld.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ptxOld.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ptxNew.Location = new System.Drawing.Point(170, 36);
            this.ptxNew.Name = "ptxNew";
            this.ptxNew.Size = new System.Drawing.Size(150, 150);
            this.ptxNew.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ptxNew.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.lblQuestion.Location = new System.Drawing.Point(12, 192);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(308, 18);
            this.lblQuestion.Text = "Replace the current image with the new one?";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(240, 220);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.Text = "Cancel";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(154, 220);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.Text = "OK";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(332, 258);
            this.Controls.Add(this.lblOld);
            this.Controls.Add(this.lblNew);
            this.Controls.Add(this.ptxOld);
            this.Controls.Add(this.ptxNew);
            this.Controls.Add(this.lblQuestion);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewObjectBitMapForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Object Image";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
