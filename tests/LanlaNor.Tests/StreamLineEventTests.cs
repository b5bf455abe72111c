using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>
    /// A StreamLine tool's event actions (its settings form's Event Actions, with User event action enabled) run while the
    /// tool runs: started by its key on the form, used with the viewport's mouse.
    /// </summary>
    [Collection("GraphicWindow")]
    public class StreamLineEventTests
    {
        /// <summary>
        /// A started designer whose Draw Mesh StreamLine tool has key L and, on the events given, the Light Setting Window
        /// command; the test sees the light panel toggled.
        /// </summary>
        static void WithTool(int[] events, Action<AnimationDesignForm, Func<bool>> test)
        {
            AnimationDesignForm form = Designer.Start();
            float mb = ModelDesigner.StreamLineMBEventTiming, delay = ModelDesigner.StreamLineDelayEventTiming;
            try
            {
                AnimationDesignGraphicWindow window = (AnimationDesignGraphicWindow)form.graphicWindow;
                ModelDesigner.StreamLineTool tool = window.modelDesigner.streamLineEngine.strln_DrawRetopo;
                ShortCutOperation light = ((System.Collections.ArrayList)typeof(AnimationDesignGraphicWindow).GetMethod("GetAllShortCutOperations",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(window, null))
                    .Cast<ShortCutOperation>().First(t => t.GetToolIDName() == "Light Setting Window");
                // what the tool's settings form and Set Hotkey give it
                tool.SetHotKeys(new System.Collections.ArrayList { Keys.L });
                tool.userActionEnabled = true;
                foreach (int i in events) tool.userTools[i] = light;
                DockPanel panel = DesignerFixture.Field<DockPanel>(form, "dockPanelLightSettings");
                test(form, () => panel.Visibility == DockVisibility.Visible);
            }
            finally
            {
                ModelDesigner.StreamLineMBEventTiming = mb;
                ModelDesigner.StreamLineDelayEventTiming = delay;
                Designer.Close(form);
            }
        }

        static void Key(Form form, string name) { StartInputTests.Key(form, name, Keys.L); }

        static void Mouse(AnimationDesignForm form, string name, int x)
        {
            ModelingCommandTests.Mouse(((AnimationDesignGraphicWindow)form.graphicWindow).selectedPresentTarget.renderTarget, name, MouseButtons.Left, x, 40);
        }

        /// <summary>On Activated as the key starts the tool, On Exit as Escape ends it unused, On LMB Click on a click but not on a drag.</summary>
        [Fact]
        public void ActivatedClickAndExitActionsRunWhileTheToolRuns()
        {
            WithTool(new[] { 1, 19, 25 }, (form, shown) =>
            {
                ModelDesigner.StreamLineMBEventTiming = 1f;
                bool before = shown();
                Key(form, "OnKeyDown");
                Assert.NotEqual(before, shown());
                Key(form, "OnKeyUp");
                StartInputTests.Key(form, "OnKeyDown", Keys.Escape);
                StartInputTests.Key(form, "OnKeyUp", Keys.Escape);
                Assert.Equal(before, shown());

                Key(form, "OnKeyDown");
                Key(form, "OnKeyUp");
                Mouse(form, "OnMouseDown", 40);
                Mouse(form, "OnMouseUp", 40);
                Assert.Equal(before, shown());   // activated, then clicked
                Mouse(form, "OnMouseDown", 40);
                Mouse(form, "OnMouseMove", 60);
                Mouse(form, "OnMouseUp", 80);
                StartInputTests.Key(form, "OnKeyDown", Keys.Escape);
                Assert.Equal(before, shown());   // no click, no exit after use
            });
        }

        /// <summary>
        /// On Tapped as the tool's key is released within the StreamLine delay event timing, not after it (On Delayed then)
        /// nor after a button was pressed while it ran.
        /// </summary>
        [Fact]
        public void TappedActionRunsOnAQuickReleaseOfTheToolsKey()
        {
            WithTool(new[] { 17 }, (form, shown) =>
            {
                bool before = shown();
                ModelDesigner.StreamLineDelayEventTiming = 100f;
                Key(form, "OnKeyDown");
                Key(form, "OnKeyUp");
                Assert.NotEqual(before, shown());
                Key(form, "OnKeyDown");
                Mouse(form, "OnMouseDown", 40);
                Mouse(form, "OnMouseUp", 40);
                Key(form, "OnKeyUp");
                Assert.NotEqual(before, shown());
                ModelDesigner.StreamLineDelayEventTiming = 0f;
                Key(form, "OnKeyDown");
                Key(form, "OnKeyUp");
                Assert.NotEqual(before, shown());
            });
        }
    }
}
