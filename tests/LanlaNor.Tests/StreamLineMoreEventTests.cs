using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>
    /// A StreamLine tool's Redirect, button Move, two-button Down and wheel event actions (its settings form's Event
    /// Actions, with User event action enabled): the tool's key on the form, the viewport's mouse and wheel.
    /// </summary>
    [Collection("GraphicWindow")]
    public class StreamLineMoreEventTests
    {
        /// <summary>
        /// A started designer whose Draw Mesh StreamLine tool has key L and, on the events given, the Light Setting Window
        /// command; the test sees the light panel toggled.
        /// </summary>
        static void WithTool(int[] events, Action<AnimationDesignForm, Func<bool>> test)
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                AnimationDesignGraphicWindow window = (AnimationDesignGraphicWindow)form.graphicWindow;
                ModelDesigner.StreamLineTool tool = window.modelDesigner.streamLineEngine.strln_DrawRetopo;
                ShortCutOperation light = ((System.Collections.ArrayList)typeof(AnimationDesignGraphicWindow).GetMethod("GetAllShortCutOperations",
                    BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, null))
                    .Cast<ShortCutOperation>().First(t => t.GetToolIDName() == "Light Setting Window");
                tool.SetHotKeys(new System.Collections.ArrayList { Keys.L });
                tool.userActionEnabled = true;
                foreach (int i in events) tool.userTools[i] = light;
                DockPanel panel = DesignerFixture.Field<DockPanel>(form, "dockPanelLightSettings");
                test(form, () => panel.Visibility == DockVisibility.Visible);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        static void Mouse(AnimationDesignForm form, string name, MouseButtons button, int x, int delta = 0)
        {
            Control c = ((AnimationDesignGraphicWindow)form.graphicWindow).selectedPresentTarget.renderTarget;
            typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(MouseEventArgs) }, null)
                .Invoke(c, new object[] { new MouseEventArgs(button, name == "OnMouseDown" || name == "OnMouseUp" ? 1 : 0, x, 40, delta) });
        }

        /// <summary>
        /// While the tool runs: On LMB Move once per CursorMoveResolution (4) pixels of a left drag, On LMB+MMB Down as the
        /// middle button goes down under the left, On WMB Up on a wheel scroll up (not down); none once the tool ended.
        /// </summary>
        [Fact]
        public void MoveChordAndWheelActionsRunWhileTheToolRuns()
        {
            WithTool(new[] { 7, 13, 15 }, (form, shown) =>
            {
                bool before = shown();
                StartInputTests.Key(form, "OnKeyDown", Keys.L);
                StartInputTests.Key(form, "OnKeyUp", Keys.L);
                Assert.Equal(before, shown());
                Mouse(form, "OnMouseDown", MouseButtons.Left, 40);
                Mouse(form, "OnMouseMove", MouseButtons.Left, 44);
                Assert.NotEqual(before, shown());
                Mouse(form, "OnMouseMove", MouseButtons.Left, 46);
                Assert.NotEqual(before, shown());
                Mouse(form, "OnMouseMove", MouseButtons.Left, 48);
                Assert.Equal(before, shown());
                Mouse(form, "OnMouseDown", MouseButtons.Middle, 48);
                Assert.NotEqual(before, shown());
                Mouse(form, "OnMouseUp", MouseButtons.Middle, 48);
                Mouse(form, "OnMouseUp", MouseButtons.Left, 48);
                Mouse(form, "OnMouseWheel", MouseButtons.None, 48, 120);
                Assert.Equal(before, shown());
                Mouse(form, "OnMouseWheel", MouseButtons.None, 48, -120);
                Assert.Equal(before, shown());
                StartInputTests.Key(form, "OnKeyDown", Keys.Escape);
                StartInputTests.Key(form, "OnKeyUp", Keys.Escape);
                Mouse(form, "OnMouseWheel", MouseButtons.None, 48, 120);
                Assert.Equal(before, shown());
            });
        }

        /// <summary>The tool's key pressed with Caps Lock (the Redirect Modifier) held runs On Redirect and starts no tool; alone it starts the tool.</summary>
        [Fact]
        public void RedirectActionRunsInsteadOfTheToolWithCapsLockHeld()
        {
            WithTool(new[] { 0 }, (form, shown) =>
            {
                ModelDesigner.StreamLineEngine engine = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner.streamLineEngine;
                bool before = shown();
                StartInputTests.Key(form, "OnKeyDown", Keys.Capital);
                StartInputTests.Key(form, "OnKeyDown", Keys.L);
                Assert.NotEqual(before, shown());
                Assert.False(engine.HasToolActivated);
                StartInputTests.Key(form, "OnKeyUp", Keys.L);
                StartInputTests.Key(form, "OnKeyUp", Keys.Capital);
                StartInputTests.Key(form, "OnKeyDown", Keys.L);
                Assert.NotEqual(before, shown());
                Assert.True(engine.HasToolActivated);
            });
        }
    }
}
