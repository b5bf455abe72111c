using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Shared names of the designer's graphic window: the indices of its four present targets
    /// (viewports), the menu strip colour, and putting a tool form back on top.
    /// </summary>
    public static class GraphicWindow
    {
        /// <summary>Index of a present target in the graphic window's presentTargets.</summary>
        public enum PresentTargetIndex
        {
            Target_0 = 0,
            Target_1 = 1,
            Target_2 = 2,
            Target_3 = 3
        }

        public static Color MnuStripBackColor
        {
            get { return GraphicForm.MnuStripBackColor; }
        }

        /// <summary>
        /// Makes a tool form top-most again and brings it to the front, after a modal dialog it
        /// opened had to come above it.
        /// </summary>
        public static void SetFormTopMost(Form form)
        {
            if (form == null || form.IsDisposed)
            {
                return;
            }
            form.TopMost = true;
            form.BringToFront();
        }
    }
}
