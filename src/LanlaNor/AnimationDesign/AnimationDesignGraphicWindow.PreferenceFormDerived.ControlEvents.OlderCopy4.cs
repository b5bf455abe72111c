/*
 * Handles preference form control events for the animation design window: checkbox changes go to
 * the model designer, the multisample controls are re-synced from the window's static settings,
 * and on close the window's form reference is cleared and a restart notice appears if any GUI
 * scale changed.
 */
using System;
using System.Linq;
using System.Windows.Forms;


using SlimDX;


namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : LanlaNor.BaseGraphicWindow
    {
     
        
        
        public class PreferenceFormDerived : PreferenceForm
        {
            private void cbxUsingSavedManualTransform_CheckedChanged(object sender, EventArgs e)
            {
                // The focus check skips changes made in code, such as loading saved state, so only
                // user clicks reach the designer.
                if (cbxUsingSavedManualTransform.Focused)
                    ((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.UsingSavedManualTransform = cbxUsingSavedManualTransform.Checked;
            }

            private void cbxProportionalSubobjectSlide_CheckedChanged(object sender, EventArgs e)
            {
                aniGraphicWindow.modelDesigner.ProportionalSubobjectSlide = cbxProportionalSubobjectSlide.Checked;
            }

            public void OnMultisampleSettingChanged()
            {
                // Clamps into valid indexes: with 4 items, a stored 9 selects index 3 and a
                // negative value selects 0.
                cmbxMultisampleType.SelectedIndex = Math.Max(0, Math.Min(cmbxMultisampleType.Items.Count - 1, AbstractGraphicWindow.MultisampleType));
                nudMultisampleQuality.Value = Math.Max(0, Math.Min(nudMultisampleQuality.Maximum, AbstractGraphicWindow.MultisampleQuality));
            }

            private void PreferenceFormDerived_FormClosed(object sender, FormClosedEventArgs e)
            {
                ((AnimationDesignGraphicWindow)graphicWindow).preferenceForm = null;
                // Compares each scale captured when the form opened against its current value.
                if (viewPortBtnScaleOnStart != My3DUtil.viewPortBtnScaleSet || menuScaleOnStart != My3DUtil.menuItemScaleSet ||
                    treeViewScaleOnStart != My3DUtil.treeViewItemScaleSet || tooltipsScaleOnStart != My3DUtil.tooltipScaleSet ||
                    overallScaleOnStart != My3DUtil.OverallScale || textFontScaleOnStart != My3DUtil.TextFontScale)
                {
                    MessageBox.Show("Some GUI scale values have been modified and the GUI layout may not be correct. You can restart the program to apply the changes.", "Restart Needed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Tooltip size is refreshed at once, while the other scale changes need a
                    // restart.
                    aniGraphicWindow.modelDesigner.UpdateToolTipSize();
                }
            }
        }
       
       
    }
}
