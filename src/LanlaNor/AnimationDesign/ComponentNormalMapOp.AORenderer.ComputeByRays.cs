using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ComponentNormalMapOp : BaseModelingOperation
    {
        partial class AORenderer
        {
            /// <summary>Distance of the near clipping plane of the AO and shadow views.</summary>
            public float NearPlane
            {
                get { return this.nearPlanePos; }
            }

            /// <summary>
            /// Ray-cast ambient occlusion without the device, for rs[indexStart .. indexStart +
            /// amount - 1]: each point (with its normal, in the mesh's own space like tris and ccc)
            /// sends the rays arRays, given in the normal frame (X along the normal), and gets the
            /// share of them that reach no triangle. ccc lists per cell the indices into tris.
            /// Points with a zero normal keep their value.
            /// </summary>
            public void ComputeByRays(float[] rs, int indexStart, int amount, Vector3[] arRays, Vector3[] rayPts, Vector3[] rayPtNormals, My3DUtil.TriObj[] tris, Component.CubicCellContainer ccc)
            {
                if (arRays == null || arRays.Length == 0)
                {
                    return;
                }
                // Hits closer than this are the surface the ray leaves from.
                float minHit = Math.Max(this.nearPlanePos, 1e-6f);
                for (int i = indexStart; i < indexStart + amount; i++)
                {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                    {
                        break;
                    }
                    AbstractGraphicWindow.RefProcessCount.f += 0.9f;
                    Vector3 normal = My3DUtil.NormalizeVector3(rayPtNormals[i]);
                    if (normal == Vector3.Zero)
                    {
                        continue;
                    }
                    Matrix matBaseFrame = My3DUtil.BuildMatrixFromXAxis(normal);
                    Vector3 origin = rayPts[i] + minHit * normal;
                    int open = 0;
                    foreach (Vector3 localRay in arRays)
                    {
                        Vector3 dir = My3DUtil.NormalizeVector3(Vector3.TransformNormal(localRay, matBaseFrame));
                        if (!RayHitsTriangle(origin, dir, minHit, tris, ccc))
                        {
                            open++;
                        }
                    }
                    rs[i] = (float)open / arRays.Length;
                }
            }

            private static bool RayHitsTriangle(Vector3 origin, Vector3 dir, float minHit, My3DUtil.TriObj[] tris, Component.CubicCellContainer ccc)
            {
                foreach (int[] cellTris in ccc.RetrieveObjects(origin, dir))
                {
                    foreach (int t in cellTris)
                    {
                        if (t > -1 && t < tris.Length && tris[t] != null && tris[t].Intersect(origin, dir) > minHit)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
    }
}
