using System;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class Strln_DrawRetopo
        {
            /// <summary>
            /// A round screen-space area of the MASK option: line intersection points inside it are
            /// left out of intersection testing and snapping. It is placed by a click and can be
            /// dragged.
            /// </summary>
            public class Mask
            {
                public Vector2 vPos;
                public float radius;

                public Mask(Vector2 vPos, float radius)
                {
                    this.vPos = vPos;
                    this.radius = radius;
                }

                public bool Contains(float x, float y)
                {
                    float dx = x - this.vPos.X;
                    float dy = y - this.vPos.Y;
                    return dx * dx + dy * dy <= this.radius * this.radius;
                }
            }
        }
    }
}
