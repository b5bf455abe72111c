using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class SceneExplorerControl
    {
        /// <summary>
        /// Draws the grid axes over the centre line halves the floor leaves free for them (+X and
        /// -Z) and up from the floor (+Y), in Preference's grid axis colours and alpha, when the
        /// grid axis is on and the floor grid was drawn.
        /// </summary>
        public void RenderGridAxis(bool floorGridVisible)
        {
            AnimationDesignGraphicWindow gw = this.graphicWindow;
            if (!floorGridVisible || gw == null || !gw.canRenderGridAxis || gw.line_WD1 == null)
            {
                return;
            }

            float halfWidth = gw.floor.scale * gw.floor.meshSize.Width / 2f;
            float halfHeight = gw.floor.scale * gw.floor.meshSize.Height / 2f;
            Line line = gw.line_WD1;
            line.Begin();
            LanlaNor.Character.DrawLineFrom2PointsCliping(line, GridAxisColor(ModelDesigner.GridAxisColorX), gw, Vector3.Zero, new Vector3(halfWidth, 0f, 0f), Matrix.Identity);
            LanlaNor.Character.DrawLineFrom2PointsCliping(line, GridAxisColor(ModelDesigner.GridAxisColorY), gw, Vector3.Zero, new Vector3(0f, halfHeight, 0f), Matrix.Identity);
            LanlaNor.Character.DrawLineFrom2PointsCliping(line, GridAxisColor(ModelDesigner.GridAxisColorZ), gw, Vector3.Zero, new Vector3(0f, 0f, -halfHeight), Matrix.Identity);
            line.End();
        }

        static int GridAxisColor(int argb)
        {
            return System.Drawing.Color.FromArgb(System.Math.Min(255, System.Math.Max(0, ModelDesigner.GridAxisAlpha)), System.Drawing.Color.FromArgb(argb)).ToArgb();
        }
    }
}
