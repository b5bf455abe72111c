using SlimDX;
using LanlaNor;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StreamLineEngine
        {
            /// <summary>The second item color: handles and items drawn beside the highlighted one.</summary>
            public static int itemColor2 = Color.Orange.ToArgb();

            /// <summary>The point moved a little towards the eye, so it draws in front of the surface it lies on.</summary>
            public static Vector3 AdvanceVertexRenderPositionInView_Static(ModelDesigner modelDesigner, Vector3 pos)
            {
                return AdvanceVertexRenderPositionInView_Static(modelDesigner, pos, true);
            }

            /// <summary>As RenderPoint; an enlarged point is drawn 2 pixels wider, as a border for a point drawn over it.</summary>
            public void RenderPoint(Vector3 pos, Matrix viewProj, float size, int color, int alpha, bool depthTest, bool enlarged)
            {
                RenderPoint(pos, viewProj, enlarged ? size + 2f : size, color, alpha, depthTest);
            }
        }
    }
}
