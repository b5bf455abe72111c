/*
 * Computes a least-squares conformal UV layout in which two pinned vertices are removed from the
 * unknowns rather than added as equations. The nested class has a flat-array overload that unpacks
 * positions and index triples, forwards the caller's two pin indices and repacks interleaved u,v
 * floats. The list overload renumbers the free vertices and builds a 2*nTris by 2*freeVertCount
 * sparse system, sending pinned terms to the right-hand side. It then forms the normal equations
 * and solves them iteratively with BiCgStab.
 */
using System;
using System.Collections.Generic;

namespace LanlaNor
{
    public class LscmParameterizer_2
    {
        public struct Vertex3D { public double X, Y, Z; public bool pinned; }
        public struct Triangle { public int I0, I1, I2; public Triangle(int i0, int i1, int i2) { I0 = i0; I1 = i1; I2 = i2; } }
        public struct Vector2D { public double U, V; public Vector2D(double u, double v) { U = u; V = v; } }

        /// <summary>
        /// Computes the Least Squares Conformal Map (LSCM) directly on a triangular 3D mesh 
        /// to map it onto a 2D plane, allowing exactly two vertices to be pinned.
        /// </summary>
        public class LscmParameterizer
        {
            public static float[] ComputeLscm(float[] verts, int[] faces, int pinnedIdx1, int pinnedIdx2)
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
                    var t = new Triangle { I0 = faces[3 * i], I1 = faces[3 * i + 1], I2 = faces[3 * i + 2] };
                    triList.Add(t);
                }

                var uvs = ComputeLscm(vertList, triList, pinnedIdx1, pinnedIdx2);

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

                // Free vertices get compact indices 0..freeVertCount−1 and pinned ones −1.
                // Example: nVerts 5 with pins 1 and 3 gives {0, −1, 1, −1, 2} and freeVertCount 3.
                int[] vertIndexMap = new int[nVerts];
                int freeVertCount = 0;
                for (int i = 0; i < nVerts; i++)
                {
                    if (i == pinnedIdx1 || i == pinnedIdx2)
                    {
                        vertIndexMap[i] = -1;
                    }
                    else
                    {
                        vertIndexMap[i] = freeVertCount++;
                    }
                }

                // Columns come in pairs per free vertex, u at 2*freeIdx and v at 2*freeIdx+1,
                // interleaved rather than in separate u and v blocks.
                var sparseA = new MathNet.Numerics.LinearAlgebra.Double.SparseMatrix(2 * nTris, 2 * freeVertCount);
                var bVec = new MathNet.Numerics.LinearAlgebra.Double.DenseVector(2 * nTris);


                // pinnedIdx1 is fixed at (0,0) and pinnedIdx2 at (1,1); if the two indices are
                // equal, that vertex always takes the pinnedIdx1 branch.
                double uPinned1 = 0.0, vPinned1 = 0.0, uPinned2 = 1.0, vPinned2 = 1.0;

                for (int i = 0; i < nTris; i++)
                {
                    var tri = triangles[i];
                    var v0 = vertices[tri.I0];
                    var v1 = vertices[tri.I1];
                    var v2 = vertices[tri.I2];


                    double e1x = v1.X - v0.X, e1y = v1.Y - v0.Y, e1z = v1.Z - v0.Z;
                    double e2x = v2.X - v0.X, e2y = v2.Y - v0.Y, e2z = v2.Z - v0.Z;


                    double eLen = Math.Sqrt(e1x * e1x + e1y * e1y + e1z * e1z);
                    double eX = e1x / eLen;
                    double eY = e1y / eLen;
                    double eZ = e1z / eLen;


                    double crossX = e1y * e2z - e1z * e2y;
                    double crossY = e1z * e2x - e1x * e2z;
                    double crossZ = e1x * e2y - e1y * e2x;
                    // The normal is normalized by its own length, so f = n × e below is already a
                    // unit in-plane axis perpendicular to e.
                    double crossLen = Math.Sqrt(crossX * crossX + crossY * crossY + crossZ * crossZ);
                    double nX = crossX / crossLen;
                    double nY = crossY / crossLen;
                    double nZ = crossZ / crossLen;


                    double fX = nY * eZ - nZ * eY;
                    double fY = nZ * eX - nX * eZ;
                    double fZ = nX * eY - nY * eX;


                    // Corner 0 is the origin, corner 1 lies on the x-axis at eLen, and corner 2 is
                    // projected onto the (e, f) axes.
                    double p0_x = 0, p0_y = 0;
                    double p1_x = eLen, p1_y = 0;
                    double p2_x = e2x * eX + e2y * eY + e2z * eZ;
                    double p2_y = e2x * fX + e2y * fY + e2z * fZ;

                    // Entry j is the coordinate difference of the two corners other than j, taken
                    // cyclically. Example: local corners (0,0), (2,0), (0,3) give a_diff {2, 0,
                    // −2} and b_diff {−3, 3, 0}.
                    double[] b_diff = { p1_y - p2_y, p2_y - p0_y, p0_y - p1_y };
                    double[] a_diff = { p1_x - p2_x, p2_x - p0_x, p0_x - p1_x };

                    int[] vIdx = { tri.I0, tri.I1, tri.I2 };
                    int rowU = 2 * i;
                    int rowV = 2 * i + 1;


                    for (int j = 0; j < 3; j++)
                    {
                        int vj = vIdx[j];
                        double bj = b_diff[j];
                        double aj = a_diff[j];


                        // A pinned corner's block [aj −bj; bj aj] times its fixed (u, v) is
                        // subtracted from both rows' right-hand sides instead of becoming matrix
                        // entries.
                        if (vj == pinnedIdx1)
                        {
                            bVec[rowU] -= aj * uPinned1 - bj * vPinned1;
                            bVec[rowV] -= bj * uPinned1 + aj * vPinned1;
                        }
                        else if (vj == pinnedIdx2)
                        {
                            bVec[rowU] -= aj * uPinned2 - bj * vPinned2;
                            bVec[rowV] -= bj * uPinned2 + aj * vPinned2;
                        }
                        else
                        {
                            int freeIdx = vertIndexMap[vj];
                            int colU = 2 * freeIdx;
                            int colV = 2 * freeIdx + 1;



                            // Free corners add the same block into their own u and v columns.
                            sparseA[rowU, colU] += aj;
                            sparseA[rowU, colV] += -(bj);

                            sparseA[rowV, colU] += (bj);
                            sparseA[rowV, colV] += aj;
                        }
                    }
                }



                // The normal equations AᵀA x = Aᵀb give the least-squares solution of the
                // rectangular system; AᵀA is square and symmetric, 2*freeVertCount on a side.
                var AT = sparseA.Transpose();
                var ATA = AT.Multiply(sparseA);
                var ATb = AT.Multiply(bVec);


                var solver = new MathNet.Numerics.LinearAlgebra.Double.Solvers.BiCgStab();
                // xFree is in free-vertex order with interleaved u,v, so it is read back through
                // vertIndexMap below.
                MathNet.Numerics.LinearAlgebra.Vector<double> xFree = ATA.SolveIterative(ATb, solver, (MathNet.Numerics.LinearAlgebra.Solvers.Iterator<double>)null, null);


                // Pinned vertices get their fixed targets back directly; the others read their
                // pair from xFree.
                var uvs = new Vector2D[nVerts];
                for (int i = 0; i < nVerts; i++)
                {
                    if (i == pinnedIdx1)
                    {
                        uvs[i] = new Vector2D(uPinned1, vPinned1);
                    }
                    else if (i == pinnedIdx2)
                    {
                        uvs[i] = new Vector2D(uPinned2, vPinned2);
                    }
                    else
                    {
                        int freeIdx = vertIndexMap[i];
                        uvs[i] = new Vector2D(xFree[2 * freeIdx], xFree[2 * freeIdx + 1]);
                    }
                }

                return uvs;
            }
        }




    }
}
