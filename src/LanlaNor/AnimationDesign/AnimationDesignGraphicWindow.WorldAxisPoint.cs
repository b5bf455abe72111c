using System;
using System.Collections;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        /// <summary>
        /// One end of a world axis in the view-corner axis gadget (positive or negative X, Y or Z).
        /// </summary>
        public class WorldAxisPoint
        {
            public AnimationDesignGraphicWindow graphicWindow;
            public int axisIndex;
            public string label;
            public bool negative;
            public bool highlighted;
            /// <summary>
            /// Screen position of the axis end and its depth, set by SetPosition.
            /// </summary>
            public Vector2 scrPos;
            public float depth;
            public const float PickRadius = 8f;

            public WorldAxisPoint(AnimationDesignGraphicWindow graphicWindow, int axisIndex, string label, bool negative)
            {
                this.graphicWindow = graphicWindow;
                this.axisIndex = axisIndex;
                this.label = label;
                this.negative = negative;
            }

            /// <summary>
            /// The unit axis this point stands for.
            /// </summary>
            public Vector3 Axis
            {
                get
                {
                    Vector3 axis = axisIndex == 0 ? Vector3.UnitX : (axisIndex == 1 ? Vector3.UnitY : Vector3.UnitZ);
                    return negative ? -axis : axis;
                }
            }

            /// <summary>
            /// Places the axis end on screen: the axis turned by the view rotation, scaled to
            /// axisLength pixels from the gadget centre (screen Y grows downwards).
            /// </summary>
            public void SetPosition(float axisLength, Matrix viewMatrix, Vector2 center)
            {
                Vector3 v = Vector3.TransformNormal(Axis, viewMatrix);
                scrPos = new Vector2(center.X + v.X * axisLength, center.Y - v.Y * axisLength);
                depth = v.Z;
            }

            public bool IsUnderCursor(int x, int y)
            {
                return (new Vector2(x, y) - scrPos).Length() <= PickRadius;
            }

            /// <summary>
            /// Draws the axis from the gadget centre with its letter at the end; the negative end
            /// is drawn dimmer and without a letter.
            /// </summary>
            public void Draw(bool highlight, Line line, SpriteFont font, Vector2 center)
            {
                Color color = axisIndex == 0 ? Color.Red : (axisIndex == 1 ? Color.Lime : Color.Blue);
                if (highlight)
                {
                    color = Color.Yellow;
                }
                else if (negative)
                {
                    color = Color.FromArgb(color.R / 2, color.G / 2, color.B / 2);
                }
                line.Draw(new Vector2[] { center, scrPos }, new Color4(color));
                if (!negative)
                {
                    font.DrawText((int)scrPos.X, (int)scrPos.Y, color, label);
                }
            }
        }

        /// <summary>
        /// Orders axis points back to front (largest depth first), so nearer ones draw on top.
        /// </summary>
        public class WorldAxisPointSortClass : IComparer
        {
            public int Compare(object left, object right)
            {
                return ((WorldAxisPoint)right).depth.CompareTo(((WorldAxisPoint)left).depth);
            }
        }
    }
}
