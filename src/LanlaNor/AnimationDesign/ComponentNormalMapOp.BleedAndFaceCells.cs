using System;
using System.Collections;
using System.Drawing;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ComponentNormalMapOp : BaseModelingOperation
    {
        /// <summary>How many texels bleeding grows the baked areas into the empty ones.</summary>
        private const int bleedTexels = 4;

        /// <summary>
        /// With Bleed on, grows the recorded heights into the unrecorded (NaN) texels around them,
        /// one texel ring per pass: an empty texel takes the mean of its recorded 8 neighbours.
        /// </summary>
        private float[,] BleedHeightMap(float[,] heights)
        {
            if (!this.Bleed)
            {
                return heights;
            }
            int w = heights.GetLength(0);
            int h = heights.GetLength(1);
            for (int pass = 0; pass < bleedTexels; pass++)
            {
                float[,] result = (float[,])heights.Clone();
                bool changed = false;
                for (int x = 0; x < w; x++)
                {
                    for (int y = 0; y < h; y++)
                    {
                        if (!float.IsNaN(heights[x, y]))
                        {
                            continue;
                        }
                        float sum = 0f;
                        int count = 0;
                        for (int dx = -1; dx <= 1; dx++)
                        {
                            for (int dy = -1; dy <= 1; dy++)
                            {
                                int nx = x + dx, ny = y + dy;
                                if ((dx != 0 || dy != 0) && nx >= 0 && ny >= 0 && nx < w && ny < h && !float.IsNaN(heights[nx, ny]))
                                {
                                    sum += heights[nx, ny];
                                    count++;
                                }
                            }
                        }
                        if (count > 0)
                        {
                            result[x, y] = sum / count;
                            changed = true;
                        }
                    }
                }
                heights = result;
                if (!changed)
                {
                    break;
                }
            }
            return heights;
        }

        /// <summary>
        /// With Bleed on, grows the baked colours into the texels still holding the background
        /// colour, one texel ring per pass: an empty texel takes the mean of its baked 8 neighbours.
        /// </summary>
        private Color[,] BleedMapColor(Color[,] colors)
        {
            if (!this.Bleed)
            {
                return colors;
            }
            int empty = this.backColor.ToArgb();
            int w = colors.GetLength(0);
            int h = colors.GetLength(1);
            for (int pass = 0; pass < bleedTexels; pass++)
            {
                Color[,] result = (Color[,])colors.Clone();
                bool changed = false;
                for (int x = 0; x < w; x++)
                {
                    for (int y = 0; y < h; y++)
                    {
                        if (colors[x, y].ToArgb() != empty)
                        {
                            continue;
                        }
                        int r = 0, g = 0, b = 0, count = 0;
                        for (int dx = -1; dx <= 1; dx++)
                        {
                            for (int dy = -1; dy <= 1; dy++)
                            {
                                int nx = x + dx, ny = y + dy;
                                if ((dx != 0 || dy != 0) && nx >= 0 && ny >= 0 && nx < w && ny < h && colors[nx, ny].ToArgb() != empty)
                                {
                                    r += colors[nx, ny].R;
                                    g += colors[nx, ny].G;
                                    b += colors[nx, ny].B;
                                    count++;
                                }
                            }
                        }
                        if (count > 0)
                        {
                            result[x, y] = Color.FromArgb(0xff, r / count, g / count, b / count);
                            changed = true;
                        }
                    }
                }
                colors = result;
                if (!changed)
                {
                    break;
                }
            }
            return colors;
        }

        /// <summary>
        /// Puts the faces of the high model into a uniform cell grid over their bounds (about twice
        /// the cube root of the face count cells per axis, at most 64), so a ray only tests the
        /// faces near it.
        /// </summary>
        public static void BuildFaceCellContainer(Component component, Component.FaceNormalInfo[] faceNormalInfos, out My3DUtil.CubicCellContainer faceCellContainer)
        {
            Vector3 min = Vector3.Zero;
            Vector3 max = Vector3.Zero;
            for (int i = 0; i < faceNormalInfos.Length; i++)
            {
                Vector3 fMin, fMax;
                GetFaceBounds(faceNormalInfos[i], out fMin, out fMax);
                min = i == 0 ? fMin : new Vector3(Math.Min(min.X, fMin.X), Math.Min(min.Y, fMin.Y), Math.Min(min.Z, fMin.Z));
                max = i == 0 ? fMax : new Vector3(Math.Max(max.X, fMax.X), Math.Max(max.Y, fMax.Y), Math.Max(max.Z, fMax.Z));
            }
            int cellsPerAxis = Math.Max(1, Math.Min(64, 2 * (int)Math.Ceiling(Math.Pow(faceNormalInfos.Length, 1.0 / 3.0))));
            faceCellContainer = new My3DUtil.CubicCellContainer(min, max, cellsPerAxis);
            foreach (Component.FaceNormalInfo info in faceNormalInfos)
            {
                Vector3 fMin, fMax;
                GetFaceBounds(info, out fMin, out fMax);
                faceCellContainer.Add(info, fMin, fMax);
            }
        }

        private static void GetFaceBounds(Component.FaceNormalInfo info, out Vector3 min, out Vector3 max)
        {
            min = new Vector3(Math.Min(info.vPos1.X, Math.Min(info.vPos2.X, info.vPos3.X)), Math.Min(info.vPos1.Y, Math.Min(info.vPos2.Y, info.vPos3.Y)), Math.Min(info.vPos1.Z, Math.Min(info.vPos2.Z, info.vPos3.Z)));
            max = new Vector3(Math.Max(info.vPos1.X, Math.Max(info.vPos2.X, info.vPos3.X)), Math.Max(info.vPos1.Y, Math.Max(info.vPos2.Y, info.vPos3.Y)), Math.Max(info.vPos1.Z, Math.Max(info.vPos2.Z, info.vPos3.Z)));
        }

        /// <summary>
        /// The faces in the cells along the line through origin, from rayRange behind it to
        /// rayRange ahead of it along direction, without duplicates.
        /// </summary>
        public static ArrayList GetCellFaces(My3DUtil.CubicCellContainer faceCellContainer, Vector3 origin, Vector3 direction, float rayRange)
        {
            ArrayList result = new ArrayList();
            Hashtable seen = new Hashtable();
            Vector3 dir = My3DUtil.NormalizeVector3(direction);
            float step = faceCellContainer.cellSize;
            int steps = Math.Max(1, (int)Math.Ceiling(2f * rayRange / step));
            for (int i = 0; i <= steps; i++)
            {
                Vector3 p = origin + (-rayRange + i * (2f * rayRange / steps)) * dir;
                foreach (object face in faceCellContainer.GetItems(p, step))
                {
                    if (!seen.ContainsKey(face))
                    {
                        seen[face] = true;
                        result.Add(face);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Intersects the line through origin along direction (either way) with the triangle
        /// v1 v2 v3, taking points within snapRange of the triangle's edges as inside. A hit
        /// counts only when it is nearer to origin than snapResult, which it then replaces.
        /// hitU and hitV are the texture coordinates interpolated from the face's corner UVs.
        /// </summary>
        private static bool GetProjectLineCrossTriangleFacePosition(FaceMatrixInfo faceMatrixInfo, Vector3 v1, Vector3 v2, Vector3 v3, Vector3 origin, Vector3 direction,
            float snapRange, ref float snapResult, out Vector3 hitPos, out float hitU, out float hitV)
        {
            hitPos = Vector3.Zero;
            hitU = 0f;
            hitV = 0f;
            Vector3 normal = Vector3.Cross(v2 - v1, v3 - v1);
            float denom = Vector3.Dot(normal, direction);
            if (Math.Abs(denom) < 1e-12f)
            {
                return false;
            }
            float t = Vector3.Dot(normal, v1 - origin) / denom;
            float distance = Math.Abs(t) * direction.Length();
            if (distance >= snapResult)
            {
                return false;
            }
            Vector3 p = origin + t * direction;
            float a, b, c;
            GetBarycentric(p, v1, v2, v3, out a, out b, out c);
            if (a < 0f || b < 0f || c < 0f)
            {
                float edgeDist = Math.Min(DistanceToSegment(p, v1, v2), Math.Min(DistanceToSegment(p, v2, v3), DistanceToSegment(p, v3, v1)));
                if (edgeDist > snapRange)
                {
                    return false;
                }
            }
            snapResult = distance;
            hitPos = p;
            Vector2 uv = a * faceMatrixInfo.uv1 + b * faceMatrixInfo.uv2 + c * faceMatrixInfo.uv3;
            hitU = uv.X;
            hitV = uv.Y;
            return true;
        }

        private static void GetBarycentric(Vector3 p, Vector3 v1, Vector3 v2, Vector3 v3, out float a, out float b, out float c)
        {
            Vector3 e0 = v2 - v1, e1 = v3 - v1, e2 = p - v1;
            float d00 = Vector3.Dot(e0, e0), d01 = Vector3.Dot(e0, e1), d11 = Vector3.Dot(e1, e1);
            float d20 = Vector3.Dot(e2, e0), d21 = Vector3.Dot(e2, e1);
            float den = d00 * d11 - d01 * d01;
            if (Math.Abs(den) < 1e-20f)
            {
                a = b = c = -1f;
                return;
            }
            b = (d11 * d20 - d01 * d21) / den;
            c = (d00 * d21 - d01 * d20) / den;
            a = 1f - b - c;
        }

        private static float DistanceToSegment(Vector3 p, Vector3 s0, Vector3 s1)
        {
            Vector3 d = s1 - s0;
            float len2 = Vector3.Dot(d, d);
            float k = len2 > 0f ? Math.Max(0f, Math.Min(1f, Vector3.Dot(p - s0, d) / len2)) : 0f;
            return (p - (s0 + k * d)).Length();
        }
    }
}
