/*
 * Event handlers for a nested preferences form pass checkbox states to the owning window's model
 * designer and load the shared multisample settings into the form's controls. On close, the
 * handler detaches the form from its window and shows a restart notice when style, color scheme or
 * scale settings no longer match the values in the form's OnStart fields.
 */
using System;
using System.Windows.Forms;
using LanlaNor;
namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : LanlaNor.BaseGraphicWindow
    {
       //***********************************
        //classes
        //***********************************
        public class PreferenceFormDerived:PreferenceForm
        {
            private void cbxUsingSavedManualTransform_CheckedChanged(object sender, EventArgs e)
            {
                // Changes raised while the checkbox lacks focus, such as when code sets Checked,
                // are not written to the designer.
                if (this.cbxUsingSavedManualTransform.Focused == true)
                {
                    ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.UsingSavedManualTransform = this.cbxUsingSavedManualTransform.Checked;
                }
            }

            private void cbxProportionalSubobjectSlide_CheckedChanged(object sender, EventArgs e)
            {
                // Unlike the handler above, this has no focus check, so changes made in code also
                // reach the designer.
                this.aniGraphicWindow.modelDesigner.ProportionalSubobjectSlide = cbxProportionalSubobjectSlide.Checked;
            }

            public void OnMultisampleSettingChanged()
            {
                // Clamps the stored type into the item range: with 4 items, a stored 9 selects
                // index 3 and a negative value selects 0.
                this.cmbxMultisampleType.SelectedIndex = Math.Max(0,Math.Min(this.cmbxMultisampleType.Items.Count - 1, LanlaNor.AbstractGraphicWindow.MultisampleType));
                this.nudMultisampleQuality.Value = Math.Max(0, Math.Min(this.nudMultisampleQuality.Maximum, LanlaNor.AbstractGraphicWindow.MultisampleQuality));
            }

            private void PreferenceFormDerived_FormClosed(object sender, FormClosedEventArgs e)
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).preferenceForm = null;

                bool needRestart = false;
                if (LanlaNor.GraphicForm.UseVisualStyle != this.useVisualStyle || LanlaNor.GraphicForm.IsDarkScheme != this.IsDarkScheme )
                {
                    needRestart = true;
                }

                // Any scale differing from its OnStart value also resizes tooltips at once, while
                // still asking for a restart.
                if (viewPortBtnScaleOnStart != My3DUtil.viewPortBtnScaleSet || menuScaleOnStart != My3DUtil.menuItemScaleSet || treeViewScaleOnStart != My3DUtil.treeViewItemScaleSet ||
                    tooltipsScaleOnStart != My3DUtil.tooltipScaleSet || 
                    overallScaleOnStart != My3DUtil.OverallScale || textFontScaleOnStart != My3DUtil.TextFontScale)
                {
                    needRestart = true;
                    this.aniGraphicWindow.modelDesigner.UpdateToolTipSize();
                }

                if (needRestart == true)
                {

                    System.Windows.Forms.MessageBox.Show("Some changes made requires the restart of the program in order for the program to be able to run properly.", "Restart Needed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
        }


    }
}
