/*
 * Lets the user pick a character's shadow image and scale, on top of ParticleImageForm. The
 * constructor hides Cancel and renames OK to Close. Changing the file or the scale redraws the
 * scene, and the scale is written to character.boneAction.shadowScale.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ShadowImageForm : ParticleImageForm
    {
        public ShadowImageForm()
        {
            InitializeComponent();
        }
        public ShadowImageForm(Character character, SlimDX.Direct3D9.Device device, string selectedFileName,
            string folderParth, AnimationDesignGraphicWindow graphicWindow, FrontOperationForm parentForm) : 
            base(character, device, selectedFileName, folderParth, graphicWindow, parentForm)
        {
            InitializeComponent();
            btnCancel.Visible = false;
            btnOK.Text = "Close";
            NudScale.LostFocus += Nud_LostFocus;
        }
        protected override void SelectedFileChanged(string imgFileName)
        {
            UpdateScene();
        }
        private void Nud_LostFocus(object sender, EventArgs e)
        {
            // Reading Value commits any text typed into the box, so an edit takes effect even when
            // focus leaves without Enter.
            NudScale.Value = NudScale.Value;
        }
        private void ShadowImageForm_Resize(object sender, EventArgs e)
        {
            // Keeps the bottom controls 40 pixels above the form's lower edge; e.g. Height 386
            // with a 26-pixel button gives Y 320.
            btnNoShadow.Location = new Point(btnNoShadow.Location.X, Height - btnNoShadow.Height - 40);
            lblScale.Location = new Point(lblScale.Location.X, Height - lblScale.Height - 40);
            NudScale.Location = new Point(NudScale.Location.X, Height - NudScale.Height - 40);
        }
        private void btnNoShadow_Click(object sender, EventArgs e)
        {
            // A null file name means no shadow; setting DialogResult closes the dialog.
            selectedFileName = null;
            DialogResult = DialogResult.OK;
        }
        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            // The designer limits the value to 0–20 in 0.1 steps.
            character.boneAction.shadowScale = (float)NudScale.Value;
            UpdateScene();
        }
        private void ShadowImageForm_MouseDown(object sender, MouseEventArgs e)
        {
            lblScale.Focus();
        }
    }
}
