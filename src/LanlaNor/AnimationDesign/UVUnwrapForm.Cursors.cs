using System;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapForm
    {
        /// <summary>
        /// Creates the cursors of the UV window. The hover cursor also selects what a drag does
        /// (move, rotate, scale, weld), so every tool cursor is a distinct cursor. The brush circles
        /// are drawn like the graphic window's; the current brush follows the checked brush button.
        /// </summary>
        private void CreateCursors()
        {
            normalCursor = Cursors.Default;
            moveCursor = LoadCursor("MoveCursor.cur", Cursors.SizeAll);
            rotateCursor = LoadCursor("UVRotateCursor.cur", Cursors.UpArrow);
            scaleCursor = Cursors.SizeNWSE;
            moveCursorU = Cursors.SizeWE;
            moveCursorV = Cursors.SizeNS;
            scaleCursorU = Cursors.VSplit;
            scaleCursorV = Cursors.HSplit;
            vertexCursor = Cursors.Cross;
            uvWeldCursor = Cursors.Hand;
            panViewCursor = Cursors.NoMove2D;
            zoomViewCursor = Cursors.NoMoveVert;

            circleCorsor_R8 = CreateCircleCursor(8);
            circleCorsor_R16 = CreateCircleCursor(16);
            circleCorsor_R32 = CreateCircleCursor(32);
            circleCorsor_R48 = CreateCircleCursor(48);
            circleCorsor_R80 = CreateCircleCursor(80);
            circleCorsor_R120 = CreateCircleCursor(120);
            rdbBrush_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>Loads a file of the designer's cursor folder; defaultCursor when it is missing or unreadable.</summary>
        private static Cursor LoadCursor(string fileName, Cursor defaultCursor)
        {
            try
            {
                return new Cursor(AbstractGraphicWindow.ApplicationFolderPath + "\\Media\\AnimationDesign\\Cursors\\" + fileName);
            }
            catch
            {
                return defaultCursor;
            }
        }

        /// <summary>A dashed brush circle of the given radius (before GUI scaling), SizeAll when it cannot be drawn.</summary>
        private static Cursor CreateCircleCursor(int radius)
        {
            return AnimationDesignGraphicWindow.CreateBrushCursor((int)(My3DUtil.GUIScale * radius + 0.5f), System.Drawing.Color.White).cursor ?? Cursors.SizeAll;
        }
    }
}
