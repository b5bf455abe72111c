/*
 * Handles preference form events for the animation design window. Checkbox changes are copied to
 * the window's model designer, and the multisample controls are refreshed from the shared graphic
 * window settings. On close, the form clears the window's reference to itself and shows one
 * restart notice if the visual style, color scheme or any scale setting differs from its value
 * when the form started.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        #region Operation Utilities
        public class PreferenceFormDerived : PreferenceForm
        {
            private void cbxUsingSavedManualTransform_CheckedChanged(object sender, EventArgs e)
            {
                // The focus check means only a change the user makes is copied; setting Checked
                // from code while the box lacks focus is not written back.
                if (this.cbxUsingSavedManualTransform.Focused)
                {
                    ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.UsingSavedManualTransform = this.cbxUsingSavedManualTransform.Checked;
                }
            }

            private void cbxProportionalSubobjectSlide_CheckedChanged(object sender, EventArgs e)
            {
                // No focus check here, so every change, including one set from code, is copied.
                this.aniGraphicWindow.modelDesigner.ProportionalSubobjectSlide = cbxProportionalSubobjectSlide.Checked;
            }

            public void OnMultisampleSettingChanged()
            {
                // Clamps the stored type into the item range; with 4 items, a stored 7 selects
                // index 3 and a negative value selects 0.
                this.cmbxMultisampleType.SelectedIndex = Math.Max(0, Math.Min(this.cmbxMultisampleType.Items.Count - 1, LanlaNor.AbstractGraphicWindow.MultisampleType));
                // Clamps quality to between 0 and the control's Maximum before assigning it.
                nudMultisampleQuality.Value = Math.Max(0, Math.Min(nudMultisampleQuality.Maximum, LanlaNor.AbstractGraphicWindow.MultisampleQuality));
            }

            private void PreferenceFormDerived_FormClosed(object sender, FormClosedEventArgs e)
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).preferenceForm = null;
                bool majorChange = false;

                //the following functionality is put in place to alert the need for a restart of the
                //software when you have made some change to some overall program attribute
                if ((GraphicForm.UseVisualStyle != this.useVisualStyle) ||
                    (GraphicForm.IsDarkScheme != this.IsDarkScheme))
                {
                    majorChange = true;
                }

                // Compares the scale values captured when the form started with the current ones.
                if ((this.viewPortBtnScaleOnStart != My3DUtil.viewPortBtnScaleSet) ||
                    (this.menuScaleOnStart != My3DUtil.menuItemScaleSet) ||
                    (this.treeViewScaleOnStart != My3DUtil.treeViewItemScaleSet) ||
                    (this.tooltipsScaleOnStart != My3DUtil.tooltipScaleSet) ||
                    (this.overallScaleOnStart != My3DUtil.OverallScale) ||
                    (this.textFontScaleOnStart != My3DUtil.TextFontScale) ||
                    (this.ToolbarScale != My3DUtil.ToolbarScale))
                {
                    majorChange = true;
                    // The model designer is updated at once, even though a restart is still
                    // advised.
                    this.aniGraphicWindow.modelDesigner.UpdateOnGeneralScaleValueChanged();
                }

                // Only one message is shown, even when both groups of settings changed.
                if (majorChange == true)
                {
                    MessageBox.Show("Some changes made requires the restart of the program in order for the program to be able to run properly.", "Restart Needed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
        #endregion
    }
}
