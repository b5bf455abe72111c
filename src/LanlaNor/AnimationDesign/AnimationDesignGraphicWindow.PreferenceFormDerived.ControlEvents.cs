/*
 * Handles events of the animation designer's preference dialog: checkbox changes go to the owning
 * window's model designer, the multisample controls are reloaded from the shared graphic-window
 * settings, and on close the dialog detaches from its window and checks whether any look or scale
 * setting differs from its value at start.
 */
using System;
using SlimDX;
using LanlaNor;
using System.IO;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class PreferenceFormDerived : PreferenceForm
        {
            private void cbxUsingSavedManualTransform_CheckedChanged(object sender, EventArgs e)
            {
                // The value is written back only while the box has focus, so setting Checked from
                // code without focus changes nothing in the designer.
                if (this.cbxUsingSavedManualTransform.Focused == true)
                {
                    ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.UsingSavedManualTransform = this.cbxUsingSavedManualTransform.Checked;
                }
            }

            private void cbxProportionalSubobjectSlide_CheckedChanged(object sender, EventArgs e)
            {
                // With no focus check, any change to Checked, including one made from code, is
                // applied.
                aniGraphicWindow.modelDesigner.ProportionalSubobjectSlide = this.cbxProportionalSubobjectSlide.Checked;
            }

            public void OnMultisampleSettingChanged()
            {
                // Clamps the index into the list, e.g. type 8 with 4 items selects index 3, and -1
                // selects 0.
                cmbxMultisampleType.SelectedIndex = Math.Max(0, Math.Min(cmbxMultisampleType.Items.Count - 1, AbstractGraphicWindow.MultisampleType));
                // Clamped into 0 to Maximum, since NumericUpDown rejects a Value above its
                // Maximum.
                nudMultisampleQuality.Value = Math.Max((decimal)0, Math.Min(nudMultisampleQuality.Maximum, (decimal)AbstractGraphicWindow.MultisampleQuality));
            }

            /// <summary>
            /// Clearing the window's reference lets it see that the dialog is closed.
            /// </summary>
            private void PreferenceFormDerived_FormClosed(object sender, FormClosedEventArgs e)
            {
                ((AnimationDesignGraphicWindow)graphicWindow).preferenceForm = null;

                bool notification = false;

                if ((GraphicForm.UseVisualStyle != useVisualStyle) || (GraphicForm.IsDarkScheme != IsDarkScheme))
                {
                    notification = true;
                }

                if ((viewPortBtnScaleOnStart != My3DUtil.viewPortBtnScaleSet) ||
                    (menuScaleOnStart != My3DUtil.menuItemScaleSet) ||
                    (treeViewScaleOnStart != My3DUtil.treeViewItemScaleSet) || (
                   tooltipsScaleOnStart != My3DUtil.tooltipScaleSet) ||
                   (overallScaleOnStart != My3DUtil.OverallScale) ||
                   (textFontScaleOnStart != My3DUtil.TextFontScale)
                   || (ToolbarScaleOnStart != My3DUtil.ToolbarScale))
                {
                    notification = true;
                    // Scale changes are also applied to the designer right away, though a restart
                    // is still advised.
                    aniGraphicWindow.modelDesigner.UpdateOnGeneralScaleValueChanged();
                }

                // One message is shown however many settings changed.
                if (notification == true)
                {
                    MessageBox.Show("Some changes made requires the restart of the program in order for the program to be able to run properly.\r\rIf the 'Overall GUI scale' value has been changed, this option can be used to reset the docking settings for a good docking layout, File > Reset User Settings > Dockings of windows and bars.", "Restart Needed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
    }
}
