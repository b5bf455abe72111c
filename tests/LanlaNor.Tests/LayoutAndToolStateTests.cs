using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Viewport layouts after a restart, composite tools beside an open creation tool, selection mode, group pivot undo.</summary>
    [Collection("GraphicWindow")]
    public class LayoutAndToolStateTests
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        static void Menu(AnimationDesignForm form, string item)
        {
            ((MenuItem)typeof(AnimationDesignForm).GetField(item, Any).GetValue(form)).PerformClick();
        }

        /// <summary>After File > Save User Settings and a restart, Four Views and Three Views show each view on the form where the layout puts it.</summary>
        [Fact]
        public void LayoutsAfterSavedSettingsAndARestartShowEveryViewInTheForm()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                using (new Modal(DialogResult.OK)) Menu(form, "mnuSaveUserSettings");
                Designer.Close(form);
                form = Designer.Start(keepUserSettings: true);
                foreach (string layout in new[] { "mnuFourViews", "mnuThreeViewsLeft" })
                {
                    Menu(form, layout);
                    foreach (Control view in form.graphicWindow.presentTargets.Cast<AbstractGraphicWindow.PresentTarget>().Select(t => t.renderTarget).Where(v => v.Visible))
                    {
                        Assert.Equal(form.PointToScreen(view.Location), view.PointToScreen(Point.Empty));
                    }
                }
            }
            finally
            {
                Designer.Close(form);
            }
        }
    }
}
