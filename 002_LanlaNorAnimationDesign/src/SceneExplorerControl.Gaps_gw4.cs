using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class SceneExplorerControl
    {
        /// <summary>
        /// Draws the grid axes over the centre line halves the floor leaves free for them (+X and
        /// -Z, in the axis colours), when the grid axis is on and the floor grid was drawn.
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
            LanlaNor.Character.DrawLineFrom2PointsCliping(line, LanlaNor.Character.selectedBaseLineColorX, gw, Vector3.Zero, new Vector3(halfWidth, 0f, 0f), Matrix.Identity);
            LanlaNor.Character.DrawLineFrom2PointsCliping(line, LanlaNor.Character.selectedBaseLineColorZ, gw, Vector3.Zero, new Vector3(0f, 0f, -halfHeight), Matrix.Identity);
            line.End();
        }
    }
}
