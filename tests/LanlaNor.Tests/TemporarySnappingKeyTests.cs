using System.Collections;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>The temporary snapping commands' keys, tapped and held against the StreamLine click event timing.</summary>
    [Collection("GraphicWindow")]
    public class TemporarySnappingKeyTests
    {
        /// <summary>
        /// With Edit > Preference's sticky option on, the key Edit > Customize > Tools gives Enable Snapping To Edge
        /// Temporary toggles edge snapping (and snapping as a whole with it) when tapped, and leaves it as it was when held
        /// longer than twice the StreamLine click event timing.
        /// </summary>
        [Fact]
        public void ATapOfTheKeyTogglesEdgeSnappingAndAHoldLeavesIt()
        {
            bool sticky = AnimationDesignGraphicWindow.TemporarySnappingHotKeyStickyEnabled;
            float timing = ModelDesigner.StreamLineClickEventTiming;
            AnimationDesignForm form = Designer.Start();
            ITool tool = null;
            try
            {
                DesignerFixture.Field<MenuItem>(form, "mnuitemPreference").PerformClick();
                Application.DoEvents();
                using (PreferenceForm preference = Application.OpenForms.OfType<PreferenceForm>().Single())
                {
                    DesignerFixture.Field<CheckBox>(preference, "cbxTemporarySnappingHotKeyStickyEnabled").Checked = true;
                    NumericUpDown clickTiming = DesignerFixture.Field<NumericUpDown>(preference, "nudStreamLineClickEventTiming");
                    Assert.Equal(0.15m, clickTiming.Value);   // the default its tool tip gives
                    clickTiming.Value = 0.5m;   // a tap is then a press shorter than 1 s
                    DesignerFixture.Field<Button>(preference, "btnApply").PerformClick();
                }
                DesignerFixture.Field<MenuItem>(form, "mnuCustomize").PerformClick();
                using (Form customize = ((AnimationDesignGraphicWindow)form.graphicWindow).customizeFormManager.operationCustomizeForm)
                {
                    tool = DesignerFixture.Field<ArrayList>(customize, "toolControlHolders").Cast<object>().Select(h => (ITool)h.GetType().GetProperty("tool").GetValue(h))
                        .FirstOrDefault(t => t != null && t.GetToolIDName() == "Enable Snapping To Edge Temporary");
                    Assert.NotNull(tool);
                    tool.SetHotKeys(new ArrayList { Keys.F8 });   // what the row's key box gives the tool on OK
                }
                ModellingControlBottomBar bar = DesignerFixture.Field<ModellingControlBottomBar>(form, "modellingControlBottomBar");
                bool edge = bar.SnapToEdge;
                StartInputTests.Key(form, "OnKeyDown", Keys.F8);
                StartInputTests.Key(form, "OnKeyUp", Keys.F8);
                Assert.Equal(!edge, bar.SnapToEdge);
                Assert.Equal(bar.SnapToEdge, bar.IsSnappingEnabled());

                Thread.Sleep(1100);   // a moment later, the key held
                StartInputTests.Key(form, "OnKeyDown", Keys.F8);
                Thread.Sleep(1100);
                StartInputTests.Key(form, "OnKeyUp", Keys.F8);
                Assert.Equal(!edge, bar.SnapToEdge);

                StartInputTests.Key(form, "OnKeyDown", Keys.F8);
                StartInputTests.Key(form, "OnKeyUp", Keys.F8);
                Assert.Equal(edge, bar.SnapToEdge);
                Assert.Equal(bar.SnapToEdge, bar.IsSnappingEnabled());
            }
            finally
            {
                if (tool != null) tool.ResetHotKeys();
                AnimationDesignGraphicWindow.TemporarySnappingHotKeyStickyEnabled = sticky;
                ModelDesigner.StreamLineClickEventTiming = timing;
                Designer.Close(form);
            }
        }
    }
}
