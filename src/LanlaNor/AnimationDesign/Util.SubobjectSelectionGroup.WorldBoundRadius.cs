using System;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        public partial class SubobjectSelectionGroup
        {
            /// <summary>
            /// Half the diagonal of the world-space box around the group's vertices: the size
            /// copies are scaled by relative to the largest group.
            /// </summary>
            public float worldBoundRadius
            {
                get
                {
                    Vector3 min = new Vector3(float.MaxValue), max = new Vector3(float.MinValue);
                    bool any = false;
                    foreach (BaseVertex v in vertices)
                    {
                        Component c = (Component)v.component;
                        Vector3 w = Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix);
                        min = new Vector3(Math.Min(min.X, w.X), Math.Min(min.Y, w.Y), Math.Min(min.Z, w.Z));
                        max = new Vector3(Math.Max(max.X, w.X), Math.Max(max.Y, w.Y), Math.Max(max.Z, w.Z));
                        any = true;
                    }
                    return any ? (max - min).Length() * 0.5f : 0f;
                }
            }
        }
    }
}
