using System;
using System.Collections;
using System.Drawing;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Polygons of one auto-generation direction baked together: their UVs as seen by the
    /// orthographic bake camera, the rectangle those UVs cover, and the offset and scale that
    /// place the group in its tile and then in the final texture.
    /// </summary>
    public class TxBakingPolyGroup
    {
        public ArrayList polys;
        public RectangleF rect;
        public Vector2 offset = Vector2.Zero;
        public float scale = 1.0f;
        /// <summary>
        /// Vertex to its UV in the bake view, filled by ComputeInitialUVData.
        /// </summary>
        public Hashtable tb_vert_uv = new Hashtable();

        public TxBakingPolyGroup(ArrayList polys)
        {
            this.polys = polys;
        }

        /// <summary>
        /// Projects every vertex through the bake camera that looks at vCenter from vDir with a
        /// view fovy wide (0..1 across the view, v downwards), and sets rect to their bounds.
        /// </summary>
        public void ComputeInitialUVData(Vector3 vCenter, float fovy, Vector3 vDir, float tMarginRateForExpandingBound)
        {
            // Same up vector choice as the bake camera.
            Vector3 vUp = new Vector3(0, 1f, 0);
            if (vDir == new Vector3(0, 1, 0) || vDir == new Vector3(0, -1, 0))
            {
                vUp = new Vector3(0, 0, 1f);
            }
            Matrix matView = Matrix.LookAtLH(vCenter + vDir, vCenter, vUp);

            this.tb_vert_uv.Clear();
            float uMin = float.MaxValue, vMin = float.MaxValue, uMax = float.MinValue, vMax = float.MinValue;
            foreach (Polygon poly in this.polys)
            {
                foreach (Vertex vert in BasePolygon.GetVertexArray(poly))
                {
                    if (this.tb_vert_uv.ContainsKey(vert))
                    {
                        continue;
                    }
                    Vector3 pos = Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, vert.component.frame.CombinedTransformationMatrix);
                    Vector3 pView = Vector3.TransformCoordinate(pos, matView);
                    Vector2 uv = new Vector2(0.5f + pView.X / fovy, 0.5f - pView.Y / fovy);
                    this.tb_vert_uv[vert] = uv;
                    uMin = Math.Min(uMin, uv.X);
                    uMax = Math.Max(uMax, uv.X);
                    vMin = Math.Min(vMin, uv.Y);
                    vMax = Math.Max(vMax, uv.Y);
                }
            }
            if (this.tb_vert_uv.Count == 0)
            {
                this.rect = RectangleF.Empty;
                return;
            }
            this.rect = new RectangleF(uMin, vMin, uMax - uMin, vMax - vMin);
        }
    }
}
