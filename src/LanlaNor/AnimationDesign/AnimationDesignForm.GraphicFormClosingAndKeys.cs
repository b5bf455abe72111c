/*
 * Tears down the animation design form when it closes and keeps held-key state in step on key-up.
 * Closing first offers to save when the model reports notification enabled. It then stops the
 * container's clock and renderer thread, records whether each side panel is collapsed, frees the
 * model and graphic window, clears the model, project and file name, and finally calls
 * SaveOnClose. Key-up removes the released key from the controller's Keys collection. A
 * drawing-menu double-click updates its item before also calling SaveOnClose.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign {
    public partial class AnimationDesignForm : GraphicForm {
        private string _fileName = "";

        private void UpdateQualityMenu()
        {
            graphicWindow.UpdateQualityMenu();
        }

        private void AnimationDesignForm_FormClosing(object sender, FormClosingEventArgs e) {
            // A close before the form has loaded skips the prompt, the teardown and SaveOnClose.
            if (!b_FormLoaded) return;
            if (graphicModel != null && graphicModel.EnableNotification()) {
                DialogResult A = MessageBox.Show("Save file " + FileName + "?",
                    "WorkShop 3D", MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning);
                switch (A) {
                    case DialogResult.OK:
                    case DialogResult.Yes: sM_Save_Click(sender, null); break;
                    case DialogResult.No: break;
                    // Cancel or a dismissed dialog sets e.Cancel, keeping the form open, and
                    // returns before anything is stopped or freed.
                    default: e.Cancel = true; return;
                }
            }
            if (mainContainer != null) {
                mainContainer.StopMS_Clock();
                mainContainer.StopMS_GraphicRendererThread();
            }
            // Any width under 50 pixels counts as collapsed: 30 gives true, 50 gives false.
            b_CollapseLeftViewContainer = mainContainer.Panel1.Width <= 0 || mainContainer.Panel1.Width < 50;
            b_CollapseRightViewContainer = mainContainer.Panel2.Width <= 0 || mainContainer.Panel2.Width < 50;

            if (graphicModel != null) {
                graphicModel.Free();
            }
            StopThreads();
            if (graphicWindow != null) {
                graphicWindow.Free();
                graphicWindow = null;
                graphicModel = null;
            }
            graphicModel = null;
            FileName = "";
            // Runs after graphicModel is already null, so the tab is told of the change with no
            // model present.
            tabBoneAnimation.ModelChanged();
            modelProject = null;
            graphicModel = null;
            Runtime = false;
            // Runs last, after the panel-collapse flags above have been recorded.
            SaveOnClose();
        }

        private void AnimationDesignForm_KeyDown(object sender, KeyEventArgs e) {
            this.ProcessMainKeyDown(e.KeyCode, e.Modifiers);
        }

        private void AnimationDesignForm_KeyUp(object sender, KeyEventArgs e) {
            AnimationDesignController controller = Controller;
            if (controller == null) return;
            // Releasing a key while the tools are visible, Zoom is active and Ctrl is not held
            // returns the canvas to Rectangle mode.
            if (xC_tools.Visible && controller.CanvasMouseMode == TMouseMode.Zoom && !ctrlIsPressed) {
                controller.CanvasMouseMode = TMouseMode.Rectangle;
            }
            if (!controller.Keys.Contains(e.KeyData)) return;
            controller.Keys.Remove(e.KeyData);
        }

        private void sM_Drawing_DoubleClick(object sender, EventArgs e) {
            ToolStripMenuItem btn = (ToolStripMenuItem)sender;
            AnimationDesignController Controller = this.Controller;
            // Dispatches on the item's Name; any other name changes nothing, yet SaveOnClose still
            // runs.
            switch (btn.Name) {
                case "sM_ResetTriangulationDensity":
                    btn.Checked = true;
                    break;
                case "sM_ResetTriangulationDensity0":
                    break;
                case "sM_EnableNotification":
                    {
                        btn.Checked = !btn.Checked;
                        if (graphicWindow != null)
                            graphicWindow.graphicView.enableOperationNotification = btn.Checked;
                    }
                    break;
            }
            SaveOnClose();
        }
    }
}
