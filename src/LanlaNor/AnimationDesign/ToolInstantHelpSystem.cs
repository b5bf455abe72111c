using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The instant help of the current tool: a floating panel (with the help text panel inside
    /// it) whose position and height are kept in the preferences.
    /// </summary>
    public class ToolInstantHelpSystem
    {
        /// <summary>Height of the help panel; the preferences load it capped at 700.</summary>
        public static int menuHeightStatic = 300;

        private readonly AbstractGraphicWindow graphicWindow;
        private readonly Panel panel;
        private readonly Panel panelHelp;

        /// <summary>True while the help is on screen.</summary>
        public bool menuShown = false;

        public ToolInstantHelpSystem(AbstractGraphicWindow graphicWindow, Panel panel, Panel panelHelp)
        {
            this.graphicWindow = graphicWindow;
            this.panel = panel;
            this.panelHelp = panelHelp;
            if (panel != null)
                panel.Visible = false;
        }

        public int LocationX
        {
            get { return panel != null ? panel.Location.X : 0; }
        }

        public int LocationY
        {
            get { return panel != null ? panel.Location.Y : 0; }
        }

        public void HideMenu()
        {
            if (panel != null)
                panel.Visible = false;
            menuShown = false;
        }
    }
}
