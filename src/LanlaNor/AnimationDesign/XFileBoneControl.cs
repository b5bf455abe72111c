/*
 * Bone-editing panel for an animation design form: the designer builds the buttons, check boxes
 * and scale spinners, and each handler here passes its sender and event args straight to the
 * like-named handler on the owning AnimationDesignForm, so the behavior lives in that form.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class XFileBoneControl : UserControl
    {
        /// <summary>
        /// Set once in the constructor; every handler and graphicWindow dereference it.
        /// </summary>
        private AnimationDesignForm mainForm;
        private AnimationDesignGraphicWindow graphicWindow
        {
            // The cast throws InvalidCastException if the form holds another window type.
            get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
        }

        public XFileBoneControl(AnimationDesignForm mainForm)
        {
            // Must run before the next lines, because toolTip1 is created here and only then
            // handed to AbstractGraphicWindow.
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            AbstractGraphicWindow.AddToolTipControl(toolTip1);
        }
        public void animationControl_Click_StopAnimationPlaying_Return(object sender, EventArgs e)
        {
            mainForm.animationControl_Click_StopAnimationPlaying_Return(sender, e);
        }
        public void animationControl_Click_StopAnimationPlaying_NotReturn(object sender, EventArgs e)
        {
            mainForm.animationControl_Click_StopAnimationPlaying_NotReturn(sender, e);
        }
        public void animationControl_Click_NotStopAnimationPlaying_NotReturn(object sender, EventArgs e)
        {
            mainForm.animationControl_Click_NotStopAnimationPlaying_NotReturn(sender, e);
        }
        public void cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn(object sender, MouseEventArgs e)
        {
            mainForm.cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn(sender, e);
        }
        public void cbxAnimationControl_MouseUp_NotStopAnimationPlay_NotReturn(object sender, MouseEventArgs e)
        {
            mainForm.cbxAnimationControl_MouseUp_NotStopAnimationPlay_NotReturn(sender, e);
        }
        public void CheckBox_KeyDown(object sender, KeyEventArgs e)
        {
            mainForm.CheckBox_KeyDown(sender, e);
        }
        public void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            mainForm.RadioButton_CheckedChanged(sender, e);
        }
    }
}
