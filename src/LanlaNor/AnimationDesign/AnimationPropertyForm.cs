/*
 * Extends the object property dialog with two labels for the count and total size of sound files.
 * The base constructor receives every other value, and this constructor creates and fills the two
 * labels.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The property dialog of an animation library item: the object property dialog plus the
    /// number and size of the sound files the animations use.
    /// </summary>
    public class AnimationPropertyForm : ObjectPropertyInfoForm
    {
        private Label lblNumSoundFiles;
        private Label lblTotalSoundBytes;

        public AnimationPropertyForm(string itemName, string strNumFiles, string strTotalBytes, string strNumSoundFiles, string strTotalSoundBytes, bool containsProtected, bool canEditProtection, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(itemName, strNumFiles, strTotalBytes, containsProtected, canEditProtection, graphicWindow, parentForm)
        {
            // The labels exist only after InitializeComponent runs, so their text is set
            // afterwards.
            this.InitializeComponent();
            this.lblNumSoundFiles.Text = "Sound files: " + strNumSoundFiles;
            this.lblTotalSoundBytes.Text = "Sound size: " + strTotalSoundBytes;
        }

        private void InitializeComponent()
        {
            this.lblNumSoundFiles = new System.Windows.Forms.Label();
            this.lblTotalSoundBytes = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblNumSoundFiles
            // 
            this.lblNumSoundFiles.Location = new System.Drawing.Point(12, 78);
            this.lblNumSoundFiles.Name = "lblNumSoundFiles";
            this.lblNumSoundFiles.Size = new System.Drawing.Size(260, 18);
            this.lblNumSoundFiles.TabIndex = 6;
            // 
            // lblTotalSoundBytes
            // 
            this.lblTotalSoundBytes.Location = new System.Drawing.Point(12, 100);
            this.lblTotalSoundBytes.Name = "lblTotalSoundBytes";
            this.lblTotalSoundBytes.Size = new System.Drawing.Size(260, 18);
            this.lblTotalSoundBytes.TabIndex = 7;
            // 
            // AnimationPropertyForm
            // 
            this.Controls.Add(this.lblNumSoundFiles);
            this.Controls.Add(this.lblTotalSoundBytes);
            this.Name = "AnimationPropertyForm";
            this.ResumeLayout(false);
        }
    }
}
