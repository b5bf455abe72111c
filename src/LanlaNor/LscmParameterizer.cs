/*
 * Computes a least-squares conformal UV layout for a 3D triangle mesh. The flat-array overload
 * unpacks packed x,y,z positions and index triples into object lists, calls the list overload with
 * vertices 0 and 1 pinned, and repacks the result as interleaved u,v floats. The list overload
 * assembles a sparse system with two rows per triangle and one column per vertex coordinate: u
 * columns come first and v columns are offset by nVerts. It then moves the pinned columns to the
 * right-hand side, appends four pin rows and solves by QR.
 */
using System;
using System.Collections.Generic;

namespace LanlaNor
{
    public class LscmParameterizer
    {
        public class Vertex3D { public double X, Y, Z; }
        public class Triangle { public int V1, V2, V3; }
        public class Vector2D { public double U, V; }

        /// <summary>
        /// The mesh needs at least two vertices because indices 0 and 1 are pinned; faces must
        /// index into verts.
        /// </summary>
        public static float[] ComputeLscm(float[] verts, int[] faces)
        {
            int nVerts = verts.Length / 3;
            var vertList = new List<Vertex3D>(nVerts);
            for (int i = 0; i < nVerts; i++)
            {
                var v = new Vertex3D { X = verts[3 * i], Y = verts[3 * i + 1], Z = verts[3 * i + 2] };
                vertList.Add(v);
            }

            int nTris = faces.Length / 3;
            var triList = new List<Triangle>(nTris);
            for (int i = 0; i < nTris; i++)
            {
                var t = new Triangle { V1 = faces[3 * i], V2 = faces[3 * i + 1], V3 = faces[3 * i + 2] };
                triList.Add(t);
            }

            var uvs = ComputeLscm(vertList, triList, 0, 1);

            // Output is interleaved: vertex i's U is at 2i and its V at 2i+1.
            var result = new float[2 * uvs.Length];
            for (int i = 0; i < uvs.Length; i++)
            {
                result[2 * i] = (float)uvs[i].U;
                result[2 * i + 1] = (float)uvs[i].V;
            }
            return result;
        }

        public static Vector2D[] ComputeLscm(List<Vertex3D> vertices, List<Triangle> triangles, int pinnedIdx1, int pinnedIdx2)
        {
            int nVerts = vertices.Count;
            int nTris = triangles.Count;
            
            var triplets = new List<Tuple<int, int, double>>();
            // b has 2*nTris rows for the per-triangle equations plus 4 trailing rows for the pin
            // equations written after assembly.
            var b = MathNet.Numerics.LinearAlgebra.Double.DenseVector.Create(2 * nTris + 4, 0.0);
            
            for (int i = 0; i < nTris; i++)
            {
                var tri = triangles[i];
                var v0 = vertices[tri.V1];
                var v1 = vertices[tri.V2];
                var v2 = vertices[tri.V3];

                double e1x = v1.X - v0.X;
                double e1y = v1.Y - v0.Y;
                double e1z = v1.Z - v0.Z;

                double u2x = v2.X - v0.X;
                double u2y = v2.Y - v0.Y;
                double u2z = v2.Z - v0.Z;

                // Build local 2D frame
                double eLen = Math.Sqrt(e1x * e1x + e1y * e1y + e1z * e1z);
                // A zero-length first edge makes eLen zero and these axis components NaN.
                double eX = e1x / eLen, eY = e1y / eLen, eZ = e1z / eLen;

                // Normal = cross(e1, u2)
                double nX = e1y * u2z - e1z * u2y;
                double nY = e1z * u2x - e1x * u2z;
                double nZ = e1x * u2y - e1y * u2x;

                // Half the cross-product length is the area, so m = 2*area equals the normal's
                // length; dividing cross(n, e) by m gives a unit second axis because n is
                // perpendicular to the unit vector e.
                double area = 0.5 * Math.Sqrt(nX * nX + nY * nY + nZ * nZ);

                double m = 2.0 * area;

                // bX = cross(normal, eX) / (2 * area)
                double bX = (nY * eZ - nZ * eY) / m;
                double bY = (nZ * eX - nX * eZ) / m;
                double bZ = (nX * eY - nY * eX) / m;

                double v0p_x = 0, v0p_y = 0;
                double v1p_x = eLen, v1p_y = 0;
                // v0 sits at the origin and v1 on the local x-axis, so only v2 is projected onto
                // the (e, b) axes. Example: v0 (0,0,0), v1 (2,0,0), v2 (0,3,0) give eLen 2, n
                // (0,0,6), m 6, b (0,1,0), so v2 maps to (0,3).
                double v2p_x = u2x * eX + u2y * eY + u2z * eZ, v2p_y = u2x * bX + u2y * bY + u2z * bZ;

                double[] xP = { v0p_x, v1p_x, v2p_x };
                double[] yP = { v0p_y, v1p_y, v2p_y };

                int[] vIdx = { tri.V1, tri.V2, tri.V3 };

                for (int j = 0; j < 3; j++)
                {
                    // k and l are the other two corners in cyclic order, so (w, x) is the local
                    // edge opposite corner j; for j = 0 in the example, v2p − v1p = (−2, 3) gives
                    // w = −2 and x = 3.
                    int k = (j + 1) % 3;
                    int l = (j + 2) % 3;
                    double w = xP[l] - xP[k];
                    double x = yP[l] - yP[k];
                    int r1 = 2 * i;
                    int r2 = 2 * i + 1;

                    // Each corner adds the 2x2 block [w −x; x w], linking its u column (vIdx) and
                    // v column (vIdx + nVerts) to the triangle's rows r1 and r2.
                    triplets.Add(new Tuple<int, int, double>(r1, vIdx[j], w));
                    triplets.Add(new Tuple<int, int, double>(r2, vIdx[j], x));
                    triplets.Add(new Tuple<int, int, double>(r1, vIdx[j] + nVerts, -x));
                    triplets.Add(new Tuple<int, int, double>(r2, vIdx[j] + nVerts, w));
                }
            }
                        
            var A = MathNet.Numerics.LinearAlgebra.Double.SparseMatrix.OfIndexed(2 * nTris + 4, 2 * nVerts, triplets);

            System.Diagnostics.Debug.WriteLine(nTris.ToString() + ", " + nVerts.ToString() + "\r" + triplets.Count.ToString());
            
            // Vertex pinnedIdx1 is pinned to UV (0,0) and pinnedIdx2 to (1,1).
            double uP1 = 0.0, vP1 = 0.0, uP2 = 1.0, vP2 = 1.0;

            // Each call scans every row, moves val*target into the right-hand side and zeroes the
            // entry; entries no larger than 1e-9 in magnitude stay in place.
            ApplyPinConstraint(A, b, pinnedIdx1, uP1, nVerts);
            ApplyPinConstraint(A, b, pinnedIdx1 + nVerts, vP1, nVerts);
            ApplyPinConstraint(A, b, pinnedIdx2, uP2, nVerts);
            ApplyPinConstraint(A, b, pinnedIdx2 + nVerts, vP2, nVerts);

            // These are written after column elimination so the 1.0 entries survive; each row
            // states that one pinned coordinate equals its target.
            A[2 * nTris, pinnedIdx1] = 1.0; b[2 * nTris] = uP1;
            A[2 * nTris + 1, pinnedIdx1 + nVerts] = 1.0; b[2 * nTris + 1] = vP1;
            A[2 * nTris + 2, pinnedIdx2] = 1.0; b[2 * nTris + 2] = uP2;
            A[2 * nTris + 3, pinnedIdx2 + nVerts] = 1.0; b[2 * nTris + 3] = vP2;

            // After pinning, the last four rows fix the pinned values and the system is
            // overdetermined (2*nTris + 4 rows), so QR gives the least-squares solution.
            var sol = A.QR().Solve(b);

            // sol holds all u values in its first nVerts entries and all v values in the next
            // nVerts.
            var uvs = new Vector2D[nVerts];
            for (int i = 0; i < nVerts; i++)
            {
                uvs[i] = new Vector2D { U = sol[i], V = sol[i + nVerts] };
            }
            return uvs;
        }

        /// <summary>
        /// Changes A and rhs in place and visits every row, so the pin rows written after the calls
        /// are untouched by it.
        /// </summary>
        private static void ApplyPinConstraint(MathNet.Numerics.LinearAlgebra.Matrix<double> A, MathNet.Numerics.LinearAlgebra.Vector<double> rhs, int varIdx, double targetValue, int nVerts)
        {
            for (int r = 0; r < A.RowCount; r++)
            {
                double val = A[r, varIdx];
                if (Math.Abs(val) > 1e-09)
                {
                    rhs[r] -= val * targetValue;
                    A[r, varIdx] = 0.0;
                }
            }
        }
    }
}
