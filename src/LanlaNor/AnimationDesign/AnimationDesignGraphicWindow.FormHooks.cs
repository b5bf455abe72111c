using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        #region form hooks

        /// <summary>
        /// Sets the number of time scale units; refused while a key of the scene lies beyond it,
        /// so the form falls back to the larger range.
        /// </summary>
        public override bool SetTimeScalerMaxNumber(int num)
        {
            if (!base.SetTimeScalerMaxNumber(num))
            {
                return false;
            }
            foreach (Character ch in this.containedCharacters)
            {
                if (ch.boneAction != null && ch.boneAction.maxActionKeyTime > num)
                {
                    return false;
                }
            }
            this.timeScaler.NumScales = num;
            return true;
        }

        /// <summary>The focus stays where it is while a control of the form is being typed in.</summary>
        public override bool CanShiftFocusToViewport()
        {
            return base.CanShiftFocusToViewport() && !My3DUtil.IsAnyControlInTextEditingState(this.mainForm);
        }

        /// <summary>The sound menu items: the capture device setup and the keys-from-sound-files window.</summary>
        public override void OnSoundControlClick(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item == null)
            {
                return;
            }
            if (item.Text == "Select Sound Capture Device and Format")
            {
                using (WaveDeviceAndFormatSepupForm form = new WaveDeviceAndFormatSepupForm(this, null))
                {
                    form.ShowDialog(this.mainForm);
                }
            }
            else if (item.Text == "Set Keys for Sound Recording from Sound Files")
            {
                if (this.fileSoundRecordingSettingForm == null || this.fileSoundRecordingSettingForm.IsDisposed)
                {
                    this.fileSoundRecordingSettingForm = new FileSoundRecordingSettingForm(this, null);
                }
                this.fileSoundRecordingSettingForm.Show();
                this.fileSoundRecordingSettingForm.BringToFront();
            }
        }

        /// <summary>
        /// The application may close once a modified animation is saved or given up and, as
        /// New Scene asks, unsaved scene changes are given up; Cancel, or a save dialog that is
        /// not confirmed, keeps it open. Once agreed, closing the window asks no more.
        /// </summary>
        public override bool CloseApplication()
        {
            if (this.closeAgreed)
            {
                return base.CloseApplication();
            }
            if (this.modelDesigner != null && this.modelDesigner.SceneHasUnsavedChanges &&
                this.myMessageBox.Show("The scene has changes that were not saved. Close anyway?", "Closing",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return false;
            }
            if (this.keyChanged && this.containedCharacters.Count > 0)
            {
                DialogResult result = this.myMessageBox.Show("The animation has been modified. Do you want to save it?", "Closing",
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                if (result == DialogResult.Yes && !SaveAnimation())
                {
                    return false;
                }
            }
            this.closeAgreed = base.CloseApplication();
            return this.closeAgreed;
        }

        private bool closeAgreed;

        /// <summary>
        /// Closing the window (not through File > Close) asks as File > Close does; a refusal keeps
        /// it open. With Clear clipboard on shut down the clipboard folder is emptied.
        /// </summary>
        protected override void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!CloseApplication())
            {
                e.Cancel = true;
                return;
            }
            if (this.modelDesigner.ClearClipboardOnShutDown)
            {
                this.modelDesigner.ClearClipboard();
            }
            base.OnClosing(sender, e);
        }

        /// <summary>The manipulator is rebuilt for the new orientation style, as on a selection change.</summary>
        public override void OnManipulatorOrientationStyleChanged()
        {
            if (this.modelDesigner != null)
            {
                this.modelDesigner.changeFlags.selectionChanged = true;
            }
            base.OnManipulatorOrientationStyleChanged();
        }

        #endregion

        /// <summary>
        /// Draws the value of the running transformation (AbstractGraphicWindow.strTransformationValueDisplay)
        /// beside the cursor or at the viewport's top left, as the display menu sets it.
        /// </summary>
        public void Render_AbstractGraphicWindow_strTransformationValueDisplay()
        {
            string text = AbstractGraphicWindow.strTransformationValueDisplay;
            AbstractGraphicWindow.PresentTarget ptv = this.SelectedPresentTarget;
            if (!this.transformationValueDisplayEnabled || string.IsNullOrEmpty(text) || ptv == null)
            {
                return;
            }
            Point pt;
            if (this.transformationValueDisplayAtCursorPt)
            {
                pt = ptv.renderTarget.PointToClient(Cursor.Position);
                pt.Offset(GetViewportScaledSize(16), GetViewportScaledSize(16));
            }
            else
            {
                pt = new Point(GetViewportScaledSize(4), GetViewportScaledSize(20));
            }
            DrawHUDScreenText(this.spriteFont, pt.X, pt.Y, Color.FromArgb(AbstractGraphicWindow.clrTransformationValueDisplay), text);
        }
    }
}
