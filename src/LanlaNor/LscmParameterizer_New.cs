/*
 * Computes a two-pin conformal UV layout with hand-rolled sparse storage instead of a matrix
 * library. LscmUnwrapper.ComputeLscm adds a 2x2 block for every ordered pair of corners in each
 * triangle into a square matrix of 2*nVertices rows, with u rows first and v rows offset by
 * nVertices, and skips near-degenerate triangles. ApplyPin then turns the four pinned coordinates
 * into identity rows and moves their columns into b. AᵀA and Aᵀb are formed and solved by
 * conjugate gradient. All matrices are row-to-column-to-value dictionaries, so absent entries act
 * as zero in MultiplySparse.
 */
using System;
using System.Collections.Generic;

namespace LanlaNor
{
    public class LscmParameterizer_New
    {

        public struct Vertex3D
        {
            public double X, Y, Z;
            public Vertex3D(double x, double y, double z)
            {
                X = x;
                Y = y;
                Z = z;
            }
        }

        public struct Vector2D
        {
            public double X, Y;
            public Vector2D(double x, double y)
            {
                X = x;
                Y = y;
            }
        }

        public struct Triangle
        {
            public int V1, V2, V3;
            public Triangle(int v1, int v2, int v3)
            {
                V1 = v1;
                V2 = v2;
                V3 = v3;
            }
        }

        public class LscmUnwrapper
        {
            public static Vector2D[] ComputeLscm(List<Vertex3D> vertices, List<Triangle> triangles, int pinnedIdx1, int pinnedIdx2)
            {
                int nVertices = vertices.Count;
                int nTriangles = triangles.Count;

                // Sparse dictionary for global matrix representation
                // row -> (col -> value)
                var A = new Dictionary<int, Dictionary<int, double>>();
                // b stays zero until ApplyPin writes the pin targets and their folded column
                // terms.
                double[] b = new double[2 * nVertices];

                // Initialize matrix
                for (int i = 0; i < 2 * nVertices; i++)
                {
                    // Every row needs its inner dictionary up front, since AddMatrixValue and
                    // ApplyPin index mat[row] directly.
                    A[i] = new Dictionary<int, double>();
                }

                for (int ti = 0; ti < nTriangles; ti++)
                {
                    var tri = triangles[ti];
                    var v0 = vertices[tri.V1];
                    var v1 = vertices[tri.V2];
                    var v2 = vertices[tri.V3];

                    double e1x = v1.X - v0.X;
                    double e1y = v1.Y - v0.Y;
                    double e1z = v1.Z - v0.Z;

                    double e2x = v2.X - v0.X;
                    double e2y = v2.Y - v0.Y;
                    double e2z = v2.Z - v0.Z;


                    double e1Len = Math.Sqrt(e1x*e1x + e1y*e1y + e1z*e1z);
                    // Triangles whose first edge is shorter than 1e-9 contribute nothing.
                    if (e1Len < 1e-9) continue;

                    // Local X-axis
                    double ux = e1x / e1Len;
                    double uy = e1y / e1Len;
                    double uz = e1z / e1Len;

                    // In-plane projection of edge vector e2
                    double dotE = e2x * ux + e2y * uy + e2z * uz;
                    // Removing the component along the first edge leaves e2's perpendicular part;
                    // its non-negative length becomes corner 2's local y.
                    double lx = e2x - dotE * ux;
                    double ly = e2y - dotE * uy;
                    double lz = e2z - dotE * uz;

                    // Local Y-axis
                    double lyLen = Math.Sqrt(lx*lx + ly*ly + lz*lz);

                    // Example: triangle (0,0,0), (2,0,0), (0,3,0) lays out as (0,0), (2,0), (0,3).
                    double x0 = 0, y0 = 0;
                    double x1 = e1Len, y1 = 0;
                    double x2 = dotE, y2 = lyLen;

                    // Double area of triangle
                    double area2d_x2 = (x1 - x0) * (y2 - y0) - (x2 - x0) * (y1 - y0);
                    // With y0 = y1 = 0 this is e1Len*lyLen (6 in the example), so near-collinear
                    // triangles are skipped.
                    if (Math.Abs(area2d_x2) < 1e-9) continue;

                    // y12 and x12 are the y and x differences of the edge opposite corner 0: 3 and
                    // −2 in the example.
                    double y12 = y2 - y1;
                    double x12 = x2 - x1;

                    double area2_x2 = area2d_x2; // Actually area * 2
                    double invA2d = 1.0 / area2_x2;

                    int[] vIndices = { tri.V1, tri.V2, tri.V3 };

                    for (int i = 0; i < 3; i++)
                    {
                        int vi = vIndices[i];

                        double w_y_i, w_x_i;
                        // Each corner's pair is its opposite edge's coordinate differences divided
                        // by twice the area. In the example corner 0 gets (3/6, 2/6), corner 1
                        // (−3/6, 0) and corner 2 (0, −2/6).
                        if (i == 0) { w_y_i = y12 * invA2d; w_x_i = -x12 * invA2d; }
                        else if (i == 1) { w_y_i = -(y2-y0) * invA2d; w_x_i = (x2-x0) * invA2d; }
                        else { w_y_i = (y1-y0) * invA2d; w_x_i = -(x1-x0) * invA2d; }

                        // The inner loop repeats the same case split, so all nine ordered corner
                        // pairs are visited, including i = j.
                        for (int j = 0; j < 3; j++)
                        {
                            int vj = vIndices[j];

                            double w_y_j, w_x_j;
                            if (j == 0) { w_y_j = y12 * invA2d; w_x_j = -x12 * invA2d; }
                            else if (j == 1) { w_y_j = -(y2-y0) * invA2d; w_x_j = (x2-x0) * invA2d; }
                            else { w_y_j = (y1-y0) * invA2d; w_x_j = -(x1-x0) * invA2d; }

                            // L_xx is symmetric in i and j and L_xy antisymmetric, both scaled by
                            // twice the area. Example i = j = 0: L_xx = (9/36 + 4/36)*6 = 13/6 and
                            // L_xy = 0.
                            double L_xx = (w_y_i * w_y_j + w_x_i * w_x_j) * area2_x2;
                            double L_xy = (w_y_i * w_x_j - w_x_i * w_y_j) * area2_x2;


                            // The block [L_xx −L_xy; L_xy L_xx] couples vi's u and v rows to vj's
                            // u and v columns; vertices shared by triangles accumulate every
                            // triangle's contribution.
                            AddMatrixValue(A, vi, vj, L_xx);
                            AddMatrixValue(A, vi, vj + nVertices, -L_xy);
                            AddMatrixValue(A, vi + nVertices, vj, L_xy);
                            AddMatrixValue(A, vi + nVertices, vj + nVertices, L_xx);
                        }
                    }
                }

                // Pin constraints
                // 1 * u1 = 0, 1 * v1 = 0
                ApplyPin(A, b, pinnedIdx1, 0.0, nVertices);
                // Pins u of pinnedIdx1 to 0 and of pinnedIdx2 to 1, then their v coordinates
                // likewise, placing the two vertices at (0,0) and (1,1).
                ApplyPin(A, b, pinnedIdx2, 1.0, nVertices);
                ApplyPin(A, b, pinnedIdx1 + nVertices, 0.0, nVertices);
                ApplyPin(A, b, pinnedIdx2 + nVertices, 1.0, nVertices);

                // Each row r of A adds val*val2 to ATA[col, col2] for every pair of its entries
                // and val*b[r] to ATb[col], which sums to the full products without forming Aᵀ.
                var ATA = new Dictionary<int, Dictionary<int, double>>();
                double[] ATb = new double[2 * nVertices];

                for (int i = 0; i < 2 * nVertices; i++)
                {
                    ATA[i] = new Dictionary<int, double>();
                }

                // Compute A^T * A and A^T * b
                for (int row = 0; row < 2 * nVertices; row++)
                {
                    foreach (var kv in A[row])
                    {
                        int col = kv.Key;
                        double val = kv.Value;
                        ATb[col] += val * b[row];

                        // Add to AT * A
                        foreach (var kv2 in A[row])
                        {
                            int col2 = kv2.Key;
                            double val2 = kv2.Value;
                            AddMatrixValue(ATA, col, col2, val * val2);
                        }
                    }
                }

                // Solve using Conjugate Gradient (CG)
                var solvedUV = SolveConjugateGradient(ATA, ATb, 2 * nVertices);

                // u is read from index i and v from i + nVertices.
                var output = new Vector2D[nVertices];
                for (int i = 0; i < nVertices; i++)
                {
                    output[i] = new Vector2D(solvedUV[i], solvedUV[i + nVertices]);
                }
                return output;
            }

            /// <summary>
            /// Inserts 0 first so += works on a new key; mat[row] must already exist.
            /// </summary>
            private static void AddMatrixValue(Dictionary<int, Dictionary<int, double>> mat, int row, int col, double val)
            {
                if (!mat[row].ContainsKey(col)) mat[row][col] = 0.0;
                mat[row][col] += val;
            }

            /// <summary>
            /// The pinned row becomes x[pinIdx] = targetVal, and every other row's entry in that
            /// column is folded into b as −entry*target and removed. pinIdx below nVertices
            /// addresses a u coordinate, and at or above nVertices a v coordinate.
            /// </summary>
            private static void ApplyPin(Dictionary<int, Dictionary<int, double>> mat, double[] b, int pinIdx, double targetVal, int nVertices)
            {
                // Zero row pinIdx
                mat[pinIdx].Clear();
                mat[pinIdx][pinIdx] = 1.0;
                b[pinIdx] = targetVal;

                // Adjust other rows for columns
                for (int i = 0; i < 2 * nVertices; i++)
                {
                    if (i != pinIdx && mat[i].ContainsKey(pinIdx))
                    {
                        b[i] -= mat[i][pinIdx] * targetVal;
                        mat[i].Remove(pinIdx);
                    }
                }
            }

            /// <summary>
            /// Conjugate gradient starting from x = 0, so the first residual and direction both
            /// equal b. It runs at most 2*size iterations, stops once the residual norm is below
            /// 1e-6, and keeps the current x if p·Ap is zero and alpha becomes NaN or infinite.
            /// </summary>
            private static double[] SolveConjugateGradient(Dictionary<int, Dictionary<int, double>> A, double[] b, int size)
            {
                double[] x = new double[size];
                double[] r = new double[size];
                double[] p = new double[size];

                double[] Ax = MultiplySparse(A, x, size);
                for (int i = 0; i < size; i++)
                {
                    r[i] = b[i] - Ax[i];
                    p[i] = r[i];
                }

                double rsOld = DotProduct(r, r);
                for (int it = 0; it < size * 2; it++)
                {
                    double[] Ap = MultiplySparse(A, p, size);
                    double pAp = DotProduct(p, Ap);
                    double alpha = rsOld / pAp;

                    if (double.IsNaN(alpha) || double.IsInfinity(alpha)) break;

                    for (int i = 0; i < size; i++)
                    {
                        x[i] += alpha * p[i];
                        r[i] -= alpha * Ap[i];
                    }

                    double rsNew = DotProduct(r, r);
                    if (Math.Sqrt(rsNew) < 1e-6) break;

                    for (int i = 0; i < size; i++)
                    {
                        // rsNew / rsOld is the factor that keeps each new direction conjugate to
                        // the previous ones.
                        p[i] = r[i] + (rsNew / rsOld) * p[i];
                    }
                    rsOld = rsNew;
                }

                return x;
            }

            /// <summary>
            /// Rows without stored entries give 0; every stored column index must be a valid index
            /// into x.
            /// </summary>
            private static double[] MultiplySparse(Dictionary<int, Dictionary<int, double>> A, double[] x, int size)
            {
                double[] result = new double[size];
                for (int i = 0; i < size; i++)
                {
                    double sum = 0.0;
                    foreach (var kv in A[i])
                    {
                        sum += kv.Value * x[kv.Key];
                    }
                    result[i] = sum;
                }
                return result;
            }

            /// <summary>
            /// Loops over a.Length, so b must be at least as long as a.
            /// </summary>
            private static double DotProduct(double[] a, double[] b)
            {
                double sum = 0.0;
                for (int i = 0; i < a.Length; i++) sum += a[i] * b[i];
                return sum;
            }
        }
    }
}
