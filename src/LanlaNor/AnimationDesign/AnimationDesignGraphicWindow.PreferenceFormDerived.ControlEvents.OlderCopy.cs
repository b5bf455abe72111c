/*
 * Handles control events of the preferences form nested in the animation design window. Checkbox
 * states are copied into the window's model designer, and the stored multisample settings are
 * clamped to what the controls can show. On close, the form clears the window's reference to
 * itself. It then compares the current visual style, color scheme and scale settings with the
 * *OnStart fields to decide whether to show a restart notice.
 */
using LanlaNor.AnimationDesign;
using System;
using System.IO;
using System.Security.Cryptography;
using LanlaNor;
using SlimDX;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public class PreferenceFormDerived : PreferenceForm
        {
            #region preferenceform mods
            private void cbxUsingSavedManualTransform_CheckedChanged(object sender, EventArgs e)
            {
                // Writes back only when the checkbox has focus, so setting Checked in code does
                // not change the designer.
                if (cbxUsingSavedManualTransform.Focused)
                {
                    AnimationDesignGraphicWindow myAniGraphicWindow
                        = ((AnimationDesignGraphicWindow)this.graphicWindow);

                    myAniGraphicWindow.modelDesigner.UsingSavedManualTransform
                        = this.cbxUsingSavedManualTransform.Checked;
                }

            }

            private void cbxProportionalSubobjectSlide_CheckedChanged(object sender, EventArgs e)
            {
                aniGraphicWindow.modelDesigner.ProportionalSubobjectSlide
                    = cbxProportionalSubobjectSlide.Checked;
            }

            public void OnMultisampleSettingChanged()
            {
                // Clamps the stored type to a valid index, e.g. a type of 7 with 5 items selects
                // index 4 and a negative type selects 0.
                cmbxMultisampleType.SelectedIndex = (int)Math.Max(0, Math.Min(cmbxMultisampleType.Items.Count - 1, AbstractGraphicWindow.MultisampleType));
                // Keeps the quality between 0 and the control's Maximum, since an out-of-range
                // Value would be rejected.
                nudMultisampleQuality.Value = Math.Max(0, Math.Min(nudMultisampleQuality.Maximum, AbstractGraphicWindow.MultisampleQuality));
            }

            private void PreferenceFormDerived_FormClosed(object sender, FormClosedEventArgs e)
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).preferenceForm = null;
                // Set to true if the style or scheme changed, or if any scale differs from its
                // start value.
                bool restartNeeded = false;
                if (GraphicForm.UseVisualStyle != useVisualStyle ||
                    GraphicForm.IsDarkScheme != IsDarkScheme)
                {
                    restartNeeded = true;
                }
                if (viewPortBtnScaleOnStart != My3DUtil.viewPortBtnScaleSet ||
                    menuScaleOnStart != My3DUtil.menuItemScaleSet ||
                    treeViewScaleOnStart != My3DUtil.treeViewItemScaleSet ||
                    tooltipsScaleOnStart != My3DUtil.tooltipScaleSet ||
                    overallScaleOnStart != My3DUtil.OverallScale ||
                    textFontScaleOnStart != My3DUtil.TextFontScale ||
                    ToolbarScaleOnStart != My3DUtil.ToolbarScale)
                {
                    restartNeeded = true;
                    // Scale changes are pushed to the designer at once even though a restart is
                    // still requested.
                    aniGraphicWindow.modelDesigner.UpdateOnGeneralScaleValueChanged();

                }
                
                // One message covers both causes.
                if (restartNeeded){
                    MessageBox.Show("Some changes made requires the restart of the program in order for the program to be able to run properly.\r\r"
                        +"If the 'Overall GUI scale' value has been changed, this option can be used to reset the docking settings for a good docking layout, File > Reset User Settings > Dockings of windows and bars.",
                        "Restart Needed", MessageBoxButtons.OK, MessageBoxIcon.Information);                
                }

            }


            #endregion preferenceform mods
        }
    }
}
