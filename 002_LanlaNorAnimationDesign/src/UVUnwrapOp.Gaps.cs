using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        /// <summary>
        /// Bounding-box area of pts (Vector3 UV points, z unused) after turning them by -theta
        /// about center, the same turn Orient applies for the winning angle. The box starts from
        /// maxR on every side, so points are expected within that radius of the origin.
        /// </summary>
        private static void ComputeOrientRegionInfo(Vector3 center, float theta, float maxR, ArrayList pts, out float area)
        {
            Matrix xform = Matrix.Invert(Matrix.Translation(center)) * Matrix.RotationZ(-theta) * Matrix.Translation(center);
            float minX = maxR, minY = maxR, maxX = -maxR, maxY = -maxR;
            foreach (Vector3 pt in pts)
            {
                Vector3 p = Vector3.TransformCoordinate(pt, xform);
                minX = Math.Min(minX, p.X);
                minY = Math.Min(minY, p.Y);
                maxX = Math.Max(maxX, p.X);
                maxY = Math.Max(maxY, p.Y);
            }
            area = Math.Max(0, maxX - minX) * Math.Max(0, maxY - minY);
        }

        /// <summary>
        /// Makes the pelt flag of every edge of the edited components follow its UV seam state,
        /// so pelt marks left over from an edit do not disagree with the actual seams.
        /// </summary>
        public void UnifyEdgeUVSeamPeltFlags()
        {
            if (uvUnwrapForm == null || uvUnwrapForm.components == null) return;
            foreach (Component component in uvUnwrapForm.components)
            {
                foreach (Edge edge in component.ar_Edges)
                {
                    component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isUVPeltEdge = edge.IsUVSeamEdge();
                }
            }
        }
    }
}
