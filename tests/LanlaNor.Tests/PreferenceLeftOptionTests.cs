using System;
using System.Linq;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Further Edit > Preference options: set in the dialog, applied, then seen in what the viewport draws.</summary>
    [Collection("GraphicWindow")]
    public class PreferenceLeftOptionTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public PreferenceLeftOptionTests(DesignerFixture f) { this.f = f; }

        /// <summary>Opens Edit > Preference, ticks or clears the named boxes and presses Apply.</summary>
        void Preference(bool check, params string[] boxes)
        {
            f.Click("mnuitemPreference");
            Application.DoEvents();
            PreferenceForm preference = Application.OpenForms.OfType<PreferenceForm>().Single();
            try
            {
                foreach (string box in boxes) DesignerFixture.Field<CheckBox>(preference, box).Checked = check;
                DesignerFixture.Field<Button>(preference, "btnApply").PerformClick();
            }
            finally
            {
                if (!preference.IsDisposed) preference.Close();
            }
        }

        /// <summary>
        /// GUI and Display: with the active tool name shown in the viewport, the HUD drawn each frame
        /// puts the open tool's name (the Pivot tool) on the top line, and with "Active tool name
        /// display near pivot" beside the manipulator's pivot instead.
        /// </summary>
        [Fact]
        public void ActiveToolNameIsDrawnNearThePivot()
        {
            AnimationDesignGraphicWindow gw = (AnimationDesignGraphicWindow)f.form.graphicWindow;
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.Click("mnuCreateBox");
            f.md.CharacterCurrent.Selected = true;
            f.Click("mnuPivotTool");
            try
            {
                string tool = f.md.currentOperation.toolName;
                Preference(true, "cbxActiveToolNameViewportDisplayEnabled");
                f.form.Render();
                Assert.Contains(gw.selectedPresentTarget.device.Texts, t => t.Key.StartsWith(tool) && t.Value.Y == gw.GetViewportScaledSize(2));

                Preference(true, "cbxActiveToolNameViewportDisplayNearPivot");
                f.form.Render();
                Matrix m = f.md.transformManager.MatTransform;
                Vector2 pivot = gw.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(m.M41, m.M42, m.M43));
                System.Drawing.Point near = new System.Drawing.Point((int)pivot.X + gw.GetViewportScaledSize(16), (int)pivot.Y + gw.GetViewportScaledSize(16));
                Assert.Contains(gw.selectedPresentTarget.device.Texts, t => t.Key == tool && t.Value == near);
                Assert.DoesNotContain(gw.selectedPresentTarget.device.Texts, t => t.Key.StartsWith(tool) && t.Value.Y == gw.GetViewportScaledSize(2));
            }
            finally
            {
                Preference(false, "cbxActiveToolNameViewportDisplayNearPivot", "cbxActiveToolNameViewportDisplayEnabled");
                f.Click("mnuPivotTool");
            }
        }
    }
}
