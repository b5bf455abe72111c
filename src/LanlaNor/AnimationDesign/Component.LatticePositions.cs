/*
 * Maps normalized coordinates onto a 3D lattice of control vertices held in ar_LatticeVertexs, and
 * decides when screen data is updated and which overlays are drawn for the component. Position
 * lookups split the unit cube into (n - 1) equal steps per axis. The hidden-state and in-cell
 * queries snap a point to the lower vertex of its cell, allowing a small tolerance. The hard
 * lookup blends the eight corners of one cell, and the smooth lookup sums Bernstein-weighted
 * positions of every lattice vertex. The Bernstein weights use memoized factorial tables, chosen
 * by degree so binomial coefficients stay within float or double range. RenderInternal checks the
 * two gating properties before resetting counters, refreshing scene and render info and drawing,
 * while RenderBoundingPoints draws screen-space markers and polygon rectangles.
 */
using System.Collections;
using System.Collections.Generic;


using System;
using System.Windows.Forms;
using System.Drawing;

using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Component : BaseComponent
    {
        /// <summary>
        /// Tolerance for deciding whether a point lies on a lattice plane; it is ten times the
        /// offset refVal_Lattice that the lookups add to each coordinate, so a point shifted by
        /// that offset still counts as on the plane.
        /// </summary>
        public static double refValBig_Lattice
        {
            get { return 10.0 * refVal_Lattice; }
        }

        /// <summary>
        /// Tells whether the lattice vertices touching a normalized point are hidden. The point is
        /// snapped to the cell whose lower corner is (x, y, z), and the vertices tested depend on
        /// how many axes it lies on a grid plane. On three planes it is a vertex, on two an edge
        /// with two ends, on one a face with four corners, and otherwise a cell interior with eight
        /// corners. The result is true if any tested vertex is hidden.
        /// </summary>
        public bool RetrieveLatticeVertexHiddenState(double fx, double fy, double fz)
        {
            // Shifting by refVal_Lattice keeps a coordinate that lies exactly on a grid plane from
            // being truncated into the lower cell by rounding; the same shift then shows up in
            // dfX, dfY and dfZ, which the tolerance below allows for.
            fx += refVal_Lattice;
            fy += refVal_Lattice;
            fz += refVal_Lattice;

            int numX;
            int numY;
            int numZ;

            numX = ar_LatticeVertexs.GetLength(0);
            numY = ar_LatticeVertexs.GetLength(1);
            numZ = ar_LatticeVertexs.GetLength(2);

            // The lattice spans 0..1 on each axis with numX vertices, so cells are 1/(numX - 1)
            // wide; for numX = 5 the step is 0.25.
            double stepX = 1.0f / ((double)numX - 1);
            double stepY = 1.0f / ((double)numY - 1);
            double stepZ = 1.0f / ((double)numZ - 1);

            double cX = fx / stepX;
            // A non-finite quotient, such as one from a NaN coordinate, falls back to cell 0
            // instead of going through an unspecified int conversion.
            if (double.IsInfinity(cX) || double.IsNaN(cX)) cX = 0.0;
            double cY = fy / stepY;
            if (double.IsInfinity(cY) || double.IsNaN(cY)) cY = 0.0;
            double cZ = fz / stepZ;
            if (double.IsInfinity(cZ) || double.IsNaN(cZ)) cZ = 0.0;

            // Truncation picks the lower vertex, and the index is capped at the last vertex so a
            // coordinate at or past 1.0 still maps into the array. Example: numX = 5 and fx = 0.5
            // + offset give cX just above 2, so x = 2.
            int x = Math.Min(numX - 1, (int)cX);
            int y = Math.Min(numY - 1, (int)cY);
            int z = Math.Min(numZ - 1, (int)cZ);

            // Distance from the lower vertex along each axis; continuing the example, dfX = |0.5 +
            // offset - 0.5| = offset, which is below the tolerance, so the point counts as on the
            // x = 2 plane.
            double dfX = Math.Abs(fx - x * stepX);
            double dfY = Math.Abs(fy - y * stepY);
            double dfZ = Math.Abs(fz - z * stepZ);

            // All three distances are small, so the point sits on vertex (x, y, z) itself.
            if (dfX < refValBig_Lattice && dfY < refValBig_Lattice && dfZ < refValBig_Lattice)
            {
                return ar_LatticeVertexs[x, y, z].hidden;
            }
            else if (dfY < refValBig_Lattice && dfZ < refValBig_Lattice)
            {
                // Only x is off-plane: the point lies on the edge running along x between (x, y,
                // z) and (x + 1, y, z).
                return ar_LatticeVertexs[x, y, z].hidden || ar_LatticeVertexs[x + 1, y, z].hidden;
            }
            else if (dfX < refValBig_Lattice && dfZ < refValBig_Lattice)
            {
                // Only y is off-plane: the point lies on the edge along y, so both ends of that
                // edge are tested.
                return ar_LatticeVertexs[x, y, z].hidden || ar_LatticeVertexs[x, y + 1, z].hidden;
            }
            else if (dfX < refValBig_Lattice && dfY < refValBig_Lattice)
            {
                // Only z is off-plane: the point lies on the edge along z, so both ends of that
                // edge are tested.
                return ar_LatticeVertexs[x, y, z].hidden || ar_LatticeVertexs[x, y, z + 1].hidden;
            }
            else if (dfX < refValBig_Lattice)
            {
                // Only x is on-plane: the point lies on a face of constant x, so the four corners
                // spanning y and z are tested.
                return ar_LatticeVertexs[x, y, z].hidden ||
                        ar_LatticeVertexs[x, y + 1, z].hidden ||
                        ar_LatticeVertexs[x, y, z + 1].hidden ||
                        ar_LatticeVertexs[x, y + 1, z + 1].hidden;
            }
            else if (dfY < refValBig_Lattice)
            {
                // Only y is on-plane: the point lies on a face of constant y, so the four corners
                // spanning x and z are tested.
                return ar_LatticeVertexs[x, y, z].hidden ||
                        ar_LatticeVertexs[x + 1, y, z].hidden ||
                        ar_LatticeVertexs[x, y, z + 1].hidden ||
                        ar_LatticeVertexs[x + 1, y, z + 1].hidden;
            }
            else if (dfZ < refValBig_Lattice)
            {
                // Only z is on-plane: the point lies on a face of constant z, so the four corners
                // spanning x and y are tested.
                return ar_LatticeVertexs[x, y, z].hidden ||
                        ar_LatticeVertexs[x + 1, y, z].hidden ||
                        ar_LatticeVertexs[x, y + 1, z].hidden ||
                        ar_LatticeVertexs[x + 1, y + 1, z].hidden;
            }
            else
            {
                // No axis is on-plane: the point is inside the cell, so all eight corners are
                // tested.
                return ar_LatticeVertexs[x, y, z].hidden ||
                        ar_LatticeVertexs[x + 1, y, z].hidden ||
                        ar_LatticeVertexs[x, y + 1, z].hidden ||
                        ar_LatticeVertexs[x, y, z + 1].hidden ||

                        ar_LatticeVertexs[x + 1, y + 1, z].hidden ||
                        ar_LatticeVertexs[x, y + 1, z + 1].hidden ||
                        ar_LatticeVertexs[x + 1, y, z + 1].hidden ||
                        ar_LatticeVertexs[x + 1, y + 1, z + 1].hidden;
            }


        }

        /// <summary>
        /// Runs the same snapping as RetrieveLatticeVertexHiddenState and returns its intermediate
        /// results: the lower-corner indices (x, y, z) and the distances dfX, dfY and dfZ of the
        /// offset point from that corner, which can be compared against refValBig_Lattice.
        /// </summary>
        public void RetrieveLatticeVertexInCellPosition(double fx, double fy, double fz,
            out double dfX, out double dfY, out double dfZ, out int x, out int y, out int z)
        {
            fx += refVal_Lattice;
            fy += refVal_Lattice;
            fz += refVal_Lattice;

            int numX;
            int numY;
            int numZ;

            numX = ar_LatticeVertexs.GetLength(0);
            numY = ar_LatticeVertexs.GetLength(1);
            numZ = ar_LatticeVertexs.GetLength(2);

            double stepX = 1.0f / ((double)numX - 1);
            double stepY = 1.0f / ((double)numY - 1);
            double stepZ = 1.0f / ((double)numZ - 1);

            double cX = fx / stepX;
            if (double.IsInfinity(cX) || double.IsNaN(cX)) cX = 0.0;
            double cY = fy / stepY;
            if (double.IsInfinity(cY) || double.IsNaN(cY)) cY = 0.0;
            double cZ = fz / stepZ;
            if (double.IsInfinity(cZ) || double.IsNaN(cZ)) cZ = 0.0;

            // Capped at numX - 1, so on the top boundary the index names the last vertex rather
            // than the lower corner of a cell.
            x = Math.Min(numX - 1, (int)cX);
            y = Math.Min(numY - 1, (int)cY);
            z = Math.Min(numZ - 1, (int)cZ);

            dfX = Math.Abs(fx - x * stepX);
            dfY = Math.Abs(fy - y * stepY);
            dfZ = Math.Abs(fz - z * stepZ);


        }


        /// <summary>
        /// Returns the position for a normalized point by finding its cell and passing the cell's
        /// eight corner positions and the local fractions to My3DUtil.ComputeLatticeValue. Unlike
        /// the hidden-state lookup, it works in float and adds no offset.
        /// </summary>
        public Vector3 RetrieveLatticePosition_Hard(float fx, float fy, float fz)
        {
            int numX;
            int numY;
            int numZ;

            numX = ar_LatticeVertexs.GetLength(0);
            numY = ar_LatticeVertexs.GetLength(1);
            numZ = ar_LatticeVertexs.GetLength(2);

            float stepX = 1.0f / ((float)numX - 1);
            float stepY = 1.0f / ((float)numY - 1);
            float stepZ = 1.0f / ((float)numZ - 1);

            float cX = fx / stepX;
            if (float.IsInfinity(cX) || float.IsNaN(cX)) cX = 0.0f;
            float cY = fy / stepY;
            if (float.IsInfinity(cY) || float.IsNaN(cY)) cY = 0.0f;
            float cZ = fz / stepZ;
            if (float.IsInfinity(cZ) || float.IsNaN(cZ)) cZ = 0.0f;

            // Capped at numX - 2 so that x + 1 stays a valid index and the cell is addressed by
            // its lower corner. Example: numX = 5 and fx = 1.0 give cX = 4, which is capped to x =
            // 3.
            int x = Math.Min(numX - 2, (int)cX);
            int y = Math.Min(numY - 2, (int)cY);
            int z = Math.Min(numZ - 2, (int)cZ);

            // Local fraction within the cell, 0 at the lower corner and 1 at the upper one;
            // continuing the example, u = (1.0 - 0.75) / 0.25 = 1, so the top boundary lands on
            // the far face of the last cell.
            float u = (fx - x * stepX) / stepX;
            float v = (fy - y * stepY) / stepY;
            float w = (fz - z * stepZ) / stepZ;
            if (float.IsInfinity(u) || float.IsNaN(u)) u = 0.0f;
            if (float.IsInfinity(v) || float.IsNaN(v)) v = 0.0f;
            if (float.IsInfinity(w) || float.IsNaN(w)) w = 0.0f;

            // Corners are named pnt<x><y><z>, where a 1 means the +1 index on that axis.
            Vector3 pnt000 = ar_LatticeVertexs[x, y, z].vPos;
            Vector3 pnt001 = ar_LatticeVertexs[x, y, z + 1].vPos;
            Vector3 pnt100 = ar_LatticeVertexs[x + 1, y, z].vPos;
            Vector3 pnt101 = ar_LatticeVertexs[x + 1, y, z + 1].vPos;
            Vector3 pnt010 = ar_LatticeVertexs[x, y + 1, z].vPos;
            Vector3 pnt011 = ar_LatticeVertexs[x, y + 1, z + 1].vPos;
            Vector3 pnt110 = ar_LatticeVertexs[x + 1, y + 1, z].vPos;
            Vector3 pnt111 = ar_LatticeVertexs[x + 1, y + 1, z + 1].vPos;

            // The fractions are passed in the order w, u, v (z, x, y), not in x, y, z order.
            return My3DUtil.ComputeLatticeValue(pnt000, pnt001, pnt100, pnt101, pnt010, pnt011, pnt110, pnt111, w, u, v);
        }


        /// <summary>
        /// Evaluates the whole lattice as a trivariate Bernstein (Bezier) volume at the raw
        /// coordinates, so every vertex affects the result and the mapping is smooth across cells;
        /// the weights act as blending factors for coordinates in 0..1.
        /// </summary>
        public Vector3 RetrieveLatticePosition_Smooth(float fx, float fy, float fz)
        {
            int numX;
            int numY;
            int numZ;

            numX = ar_LatticeVertexs.GetLength(0);
            numY = ar_LatticeVertexs.GetLength(1);
            numZ = ar_LatticeVertexs.GetLength(2);

            float stepX = 1.0f / ((float)numX - 1);
            float stepY = 1.0f / ((float)numY - 1);
            float stepZ = 1.0f / ((float)numZ - 1);

            float bx = fx;
            float by = fy;
            float bz = fz;

            // The vertex counts are passed on; evalTrivariate uses numX - 1 and its counterparts
            // as the Bernstein degrees.
            return this.evalTrivariate(bx, by, bz, numX, numY, numZ);
        }

        /// <summary>
        /// Flattens (i, j, k) into a row-major index with k varying fastest; for numY = 3 and numZ
        /// = 4, (1, 2, 3) gives 12 + 8 + 3 = 23.
        /// </summary>
        private int getIndex(int i, int j, int k, int numX, int numY, int numZ)
        {
            return i * numY * numZ + j * numZ + k;
        }

        /// <summary>
        /// Blends a numX × numY × numZ block of lattice vertices, starting at offset (bx, by, bz),
        /// with Bernstein weights in s, t and u. The full weight grid is computed first and divided
        /// by its sum, so the weights add up to 1 even when rounding in the individual Bernstein
        /// values would not, and the result is an affine combination of the vertices.
        /// </summary>
        private Vector3 evalTrivariate3(float nSpan, float sP, float tP, float uP, float s, float t, float u,
                            int numX, int numY, int numZ, int bx, int by, int bz)
        {
            // Temporary grid holding one weight per block vertex; its size grows with the product
            // of the three counts.
            float[,,] bijk = new float[numX, numY, numZ];
            float total = 0.0f;
            Vector3 P;

            for (int i = 0; i < numX; i++)
            {
                float bi = this.bernstein(numX - 1, i, s);

                for (int j = 0; j < numY; j++)
                {
                    float bj = this.bernstein(numY - 1, j, t);

                    for (int k = 0; k < numZ; k++)
                    {
                        float bk = bernstein(numZ - 1, k, u);
                        bijk[i, j, k] = bi * bj * bk;
                        total += bijk[i, j, k];
                    }
                }
            }
            for (int i = 0; i < numX; i++)
            {
                for (int j = 0; j < numY; j++)
                {
                    for (int k = 0; k < numZ; k++)
                    {
                        bijk[i, j, k] = bijk[i, j, k] / total;
                    }
                }
            }


            P = new Vector3(0, 0, 0);

            for (int i = 0; i < numX; i++)
            {
                Vector3 Pi = new Vector3(0, 0, 0);

                for (int j = 0; j < numY; j++)
                {
                    Vector3 Pj = new Vector3(0, 0, 0);

                    for (int k = 0; k < numZ; k++)
                    {
                        // The lattice index is the block offset plus the local index, so bx + numX
                        // - 1 and its counterparts on the other axes must lie within
                        // ar_LatticeVertexs.
                        Vector3 vLattice = ar_LatticeVertexs[i + bx, j + by, k + bz].vPos;
                        Pj = Pj + bijk[i, j, k] * vLattice;
                    }
                    Pi = Pi + Pj;
                }
                P = P + Pi;
            }

            return P;
        }


        /// <summary>
        /// Same blend as evalTrivariate3 over an offset block, but without normalization. The sum
        /// is factored axis by axis: k is collapsed into Pj, then j into Pi, then i into P, each
        /// scaled by its own Bernstein factor.
        /// </summary>
        private Vector3 evalTrivariate2(float s, float t, float u,
                            int numX, int numY, int numZ, int bx, int by, int bz)
        {
            Vector3 P = new Vector3(0, 0, 0);

            for (int i = 0; i < numX; i++)
            {
                Vector3 Pi = new Vector3(0, 0, 0);

                for (int j = 0; j < numY; j++)
                {
                    Vector3 Pj = new Vector3(0, 0, 0);

                    for (int k = 0; k < numZ; k++)
                    {
                        Vector3 vLattice = ar_LatticeVertexs[i + bx, j + by, k + bz].vPos;
                        float bk = bernstein(numZ - 1, k, u);
                        Pj = Pj + bk * vLattice;
                    }

                    // Scaling the k-sum afterwards by bj is the same as weighting each term by bj
                    // * bk, because bj does not depend on k.
                    float bj = bernstein(numY - 1, j, t);
                    Pi = Pi + bj * Pj;
                }
                float bi = bernstein(numX - 1, i, s);
                P = P + bi * Pi;
            }
            return P;

        }

        /// <summary>
        /// Evaluates the Bezier volume over the full lattice: P(s, t, u) = Σ Bi(s) Bj(t) Bk(u) P[i,
        /// j, k], with degrees numX - 1, numY - 1 and numZ - 1. At s = t = u = 0 only the i = j = k
        /// = 0 weights equal 1 (Math.Pow(0, 0) is 1), so the result is vertex [0, 0, 0]; at 1, 1, 1
        /// it is the last vertex.
        /// </summary>
        private Vector3 evalTrivariate(float s, float t, float u,
                            int numX, int numY, int numZ)
        {
            Vector3 P = new Vector3(0, 0, 0);
            for (int i = 0; i < numX; i++)
            {
                Vector3 Pi = new Vector3(0, 0, 0);

                for (int j = 0; j < numY; j++)
                {
                    Vector3 Pj = new Vector3(0, 0, 0);

                    for (int k = 0; k < numZ; k++)
                    {
                        Vector3 vLattice = ar_LatticeVertexs[i, j, k].vPos;
                        float bk = bernstein(numZ - 1, k, u);
                        Pj = Pj + bk * vLattice;
                    }

                    float bj = bernstein(numY - 1, j, t);
                    Pi = Pi + bj * Pj;
                }
                float bi = bernstein(numX - 1, i, s);
                P = P + bi * Pi;
            }
            return P;

        }

        /// <summary>
        /// Returns n! from the cache Table_Int_Facto_Float, where 0 marks an entry not yet
        /// computed. The product is formed in int, which holds factorials up to 12!, and bernstein
        /// calls this only for n below 12.
        /// </summary>
        private float facto_float(int n)
        {
            if (Table_Int_Facto_Float[n] > 0)
            {
                return Table_Int_Facto_Float[n];
            }

            int fValue = 1;
            for (int i = n; i > 0; i--)
            {
                fValue *= i;
            }

            Table_Int_Facto_Float[n] = fValue;

            return fValue;
        }

        /// <summary>
        /// Double counterpart of facto_float, cached in Table_Int_Facto; double represents
        /// factorials as finite values up to 170!, and bernstein calls this only for n below 170.
        /// </summary>
        private double facto_double(int n)
        {
            if (Table_Int_Facto[n] > 0)
            {
                return Table_Int_Facto[n];
            }

            double fValue = 1.0;
            for (int i = n; i > 0; i--)
            {
                fValue *= i;
            }

            Table_Int_Facto[n] = fValue;

            return fValue;
        }

        /// <summary>
        /// Returns n! as a list of partial products whose product is n!, each a finite double, so
        /// factorials beyond 170! can be handled without overflow. Results are cached in
        /// Table_Int_Factos, and the cache and the caller each get a separate copy because
        /// bernstein divides the returned entries in place.
        /// </summary>
        private double[] factos(int n)
        {
            if (Table_Int_Factos[n] != null)
            {
                double[] arFactosCopy = new double[Table_Int_Factos[n].Length];
                Table_Int_Factos[n].CopyTo(arFactosCopy, 0);
                return arFactosCopy;
            }



            ArrayList arResults = new ArrayList();

            double fValue = 1.0;

            // Multiplies downward from n; when the next factor would push the running product to
            // infinity, the product so far is stored and a new one starts at i. For n = 3 no
            // overflow occurs and the result is the single entry 6.
            for (int i = n; i > 0; i--)
            {
                double result = fValue * i;
                if (!double.IsInfinity(result))
                {
                    fValue = result;
                }
                else
                {
                    arResults.Add(fValue);
                    fValue = i;
                }
            }
            // Stores the last partial product, so the result has at least one entry; for n = 0 the
            // loop is skipped and that entry is 1.
            arResults.Add(fValue);


            double[] arFactos = new double[arResults.Count];
            for (int i = 0; i < arResults.Count; i++)
            {
                arFactos[i] = (double)arResults[i];
            }

            arResults.Clear();

            double[] arFactosCopy2 = new double[arFactos.Length];
            arFactos.CopyTo(arFactosCopy2, 0);
            Table_Int_Factos[n] = arFactosCopy2;

            return arFactos;


        }

        /// <summary>
        /// Computes u to the power n by splitting the exponent into chunks of 170 and multiplying
        /// the chunk powers; for n = 400 that is u^170 · u^170 · u^60.
        /// </summary>
        private static double Pow(float u, int n)
        {
            int bNumTable = 170;

            if (n > bNumTable)
            {
                int bN = (n) / bNumTable;
                int reminder = (n) - bN * bNumTable;

                double result = 1.0;
                for (int i = 0; i < bN; i++)
                {
                    result *= Math.Pow(u, bNumTable);
                }

                result *= Math.Pow(u, reminder);

                return result;

            }
            else
            {
                return Math.Pow(u, n);
            }
        }

        /// <summary>
        /// Returns the Bernstein basis value C(n, k) (1 - u)^(n - k) u^k, choosing the factorial
        /// source by n so the binomial coefficient stays in range: float factorials below 12,
        /// double below 170, and chunked products below 1000. For n of 1000 or more it returns 1
        /// without evaluating. Example: n = 2, k = 1, u = 0.5 gives 2 / 1 / 1 × 0.5 × 0.5 = 0.5.
        /// </summary>
        private float bernstein(int n, int k, float u)
        {

            if (n < 12)
            {
                return (float)(this.facto_float(n) /
                        this.facto_float(k) / this.facto_float(n - k) *
                        (Math.Pow(1 - u, n - k) * Math.Pow(u, k)));
            }
            else if (n < 170)
            {
                return (float)(this.facto_double(n) /
                        this.facto_double(k) / this.facto_double(n - k) *
                        (Math.Pow(1 - u, n - k) * Math.Pow(u, k)));
            }
            else if (n < 1000)
            {
                double[] factos = this.factos(n);
                double[] factosK = this.factos(k);
                double[] factosNK = this.factos(n - k);

                // When n! has at least as many chunks as k!, chunk i of n! is divided by chunk i
                // of k!; otherwise every chunk of k! divides the first chunk of n!. Either way,
                // the product of all entries becomes n!/k!.
                if (factos.Length >= factosK.Length)
                {
                    for (int i = 0; i < factosK.Length; i++)
                    {
                        factos[i] = factos[i] / factosK[i];
                    }

                }
                else
                {
                    for (int i = 0; i < factosK.Length; i++)
                    {
                        factos[0] = factos[0] / factosK[i];
                    }
                }


                // Same division for (n - k)!, leaving the product of the entries equal to C(n, k).
                if (factos.Length >= factosNK.Length)
                {
                    for (int i = 0; i < factosNK.Length; i++)
                    {
                        factos[i] = factos[i] / factosNK[i];
                    }
                }
                else
                {
                    for (int i = 0; i < factosNK.Length; i++)
                    {
                        factos[0] = factos[0] / factosNK[i];
                    }
                }


                // Multiplying the reduced chunks rebuilds the binomial coefficient without forming
                // any factorial above the double limit.
                double F = 1.0;
                for (int i = 0; i < factos.Length; i++)
                {
                    F *= factos[i];
                }

                return (float)(F * (Math.Pow(1 - u, n - k) * Math.Pow(u, k)));
            }

            return 1.0f;
        }

        /// <summary>
        /// True only when isRenderingBackFaceInBlack2 and CanRenderVertex2 are both off, the face
        /// cull mode is None and the model designer forces screen-data updates; RenderInternal
        /// returns at once when it is true.
        /// </summary>
        public bool updateScrData_Forced
        {
            get
            {
                if (Character.isRenderingBackFaceInBlack2 || this.CanRenderVertex2) return false;

                Cull faceCullMode = Cull.None;
                // An instance reads the cull mode from its source component's character rather
                // than from its own.
                if (this.IsInstance)
                    faceCullMode = instanceSourceBaseComponent.characterHolder.CharacterObject.FaceCullMode;
                else
                    faceCullMode = characterHolder.CharacterObject.FaceCullMode;

                if (faceCullMode == Cull.None &&
                    modelDesigner.updateScrData_Forced)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Reports whether screen-data work is skipped for a frozen character that is not in spline
        /// modify mode while SnapToFrozenObjectEnabled is off. In that state it is blocked when
        /// isRenderingBackFaceInBlack2 is off and culling is None, or when IsRetopoReference is
        /// set. The block is lifted if the selection, vertex world positions or render options
        /// changed, or if the holder was just added to the scene.
        /// </summary>
        public bool ScrDataUpdateBlocked
        {
            get
            {
                bool blocked = false;
                // Casting to object makes the null test a reference comparison, bypassing any
                // overloaded == on the holder's type.
                if ((object)this.characterHolder != null &&
                    ((CharacterHolder)this.characterHolder).freezed &&
                    !((CharacterHolder)this.characterHolder).isInSplineModifyMode)
                {
                    Cull faceCullMode = Cull.None;
                    if (this.IsInstance)
                        faceCullMode = instanceSourceBaseComponent.characterHolder.CharacterObject.FaceCullMode;
                    else
                        faceCullMode = characterHolder.CharacterObject.FaceCullMode;

                    if (!CharacterHolder.SnapToFrozenObjectEnabled)
                    {
                        // && binds tighter than ||, so this reads (!isRenderingBackFaceInBlack2 &&
                        // cull is None) || IsRetopoReference.
                        if (!Character.isRenderingBackFaceInBlack2 && faceCullMode == Cull.None || this.IsRetopoReference)
                        {
                            blocked = true;
                            // Any of these changes lifts the block for this pass, so the screen
                            // data picks up the change.
                            if (modelDesigner.changeFlags.selectionChanged ||
                            this.VertexWorldPositionChanged ||
                            modelDesigner.changeFlags.renderOptionChanged)
                            {
                                blocked = false;
                            }

                            if ((object)this.characterHolder != null && ((CharacterHolder)this.characterHolder).changeFlags.newAddedIntoScene)
                            {
                                blocked = false;
                            }
                        }
                    }
                }
                return blocked;
            }
        }


        /// <summary>
        /// Refreshes scene and render info for the component and draws its vertices and base-mesh
        /// screen lines, unless one of the two gating properties says to skip the pass.
        /// </summary>
        private void RenderInternal(bool canRenderVertices)
        {
            if (this.updateScrData_Forced)
            {
                return;
            }
            if (this.ScrDataUpdateBlocked)
            {
                return;
            }




            // Counters are reset before the hidden check, so a hidden component reports zero
            // render vertices for this pass.
            this.vertexAdvancePerformed = false;

            this.numRenderVertices = 0;
            this.numRenderVerticesIso = 0;
            this.numRenderVerticesUV = 0;


            // Slots 0 through 3 of the three per-slot counter arrays are zeroed along with the
            // totals.
            this.arNumRenderVertices[0] = 0;
            this.arNumRenderVerticesIso[0] = 0;
            this.arNumRenderVerticesUV[0] = 0;

            this.arNumRenderVertices[1] = 0;
            this.arNumRenderVerticesIso[1] = 0;
            this.arNumRenderVerticesUV[1] = 0;

            this.arNumRenderVertices[2] = 0;
            this.arNumRenderVerticesIso[2] = 0;
            this.arNumRenderVerticesUV[2] = 0;

            this.arNumRenderVertices[3] = 0;
            this.arNumRenderVerticesIso[3] = 0;
            this.arNumRenderVerticesUV[3] = 0;

            if (!this.hidden)
            {
                // With no regular vertices the redundant data is cleared; the pass ends only if
                // there are no iso vertices either, and that return also skips
                // DrawBaseMeshScrLines.
                if (this.totalNumVertexs == 0)
                {
                    this.ClearRedundantData();
                    if (this.totalNumISOVertexs == 0)
                    {
                        return;
                    }
                }





                // The scene-info holder, the scene info and the render info are refreshed in this
                // order before any drawing.
                this.UpdateElementSceneInfoDataHolder();
                this.UpdateElementSceneInfo(true);
                this.UpdateElementsRenderInfo();


                if (canRenderVertices)
                {
                    if (this.CanRenderVertex2)
                    {
                        Device device = ((AbstractGraphicWindow)this.modelDesigner.graphicWindow).device;

                        // Vertex drawing uses pre-transformed, colored screen-space vertices, so
                        // the format is switched and texture stage 0 is unbound before
                        // RenderVerticesInternal.
                        device.VertexFormat = CustomVertex.TransformedColored.Format;
                        device.SetTexture(0, null);

                        RenderVerticesInternal();


                    }

                }

            }


            // Runs for hidden components too, as long as neither early return was taken.
            this.DrawBaseMeshScrLines();
        }

        /// <summary>
        /// Draws a cross at each screen-space bounding point, then outlines the screen rectangle of
        /// each polygon in SpringGreen. Instances iterate ar_Polys as InstancePolygon and ordinary
        /// components as Polygon, and the instance branch returns after its loop.
        /// </summary>
        public void RenderBoundingPoints()
        {
            foreach (Vector3 vector in boundingPointsSCR)
            {
                // Only X and Y of each stored screen point are used.
                modelDesigner.RenderScreenPointInCross(new Vector2(vector.X, vector.Y));
            }


            if (this.IsInstance)
            {
                int j = ((AbstractGraphicWindow)modelDesigner.graphicWindow).CurrentPresentTargetIndex;

                foreach (InstancePolygon iPolyTest in this.ar_Polys)
                {
                    Vector2[] vAvgP2 = new Vector2[2];
                    Line line = ((AbstractGraphicWindow)modelDesigner.graphicWindow).line_WD1;
                    // The rectangle is looked up by the polygon's index into the per-polygon
                    // screen info array.
                    RectangleF rectF = this.ar_PolygonScrPresentInfos[iPolyTest.polyIndexInArray].scrRect;
                    // Four passes draw the edges clockwise in screen coordinates (top, right,
                    // bottom, left), each running from one corner to the next.
                    for (int i = 0; i < 4; i++)
                    {
                        //注意,<==>Top Left
                        if (i == 0)
                        {
                            vAvgP2[0] = new Vector2(rectF.Location.X, rectF.Location.Y);
                            vAvgP2[1] = new Vector2(rectF.Location.X + rectF.Width, rectF.Location.Y);
                        }
                        else if (i == 1)
                        {
                            vAvgP2[0] = new Vector2(rectF.Location.X + rectF.Width, rectF.Location.Y);
                            vAvgP2[1] = new Vector2(rectF.Location.X + rectF.Width, rectF.Location.Y + rectF.Height);
                        }
                        else if (i == 2)
                        {
                            vAvgP2[0] = new Vector2(rectF.Location.X + rectF.Width, rectF.Location.Y + rectF.Height);
                            vAvgP2[1] = new Vector2(rectF.Location.X, rectF.Location.Y + rectF.Height);
                        }
                        else
                        {
                            vAvgP2[0] = new Vector2(rectF.Location.X, rectF.Location.Y + rectF.Height);
                            vAvgP2[1] = new Vector2(rectF.Location.X, rectF.Location.Y);
                        }

                        // Each edge is drawn with its own Begin/Draw/End on the shared line_WD1
                        // object.
                        line.Begin();
                        line.Draw(vAvgP2, new SlimDX.Color4(Color.SpringGreen));
                        line.End();
                    }
                }

                return;
            }
            int k = ((AbstractGraphicWindow)modelDesigner.graphicWindow).CurrentPresentTargetIndex;

            foreach (Polygon iPolyTest in this.ar_Polys)
            {
                Vector2[] vAvgP2 = new Vector2[2];
                Line line = ((AbstractGraphicWindow)modelDesigner.graphicWindow).line_WD1;
                // Same rectangle lookup and four-edge outline as the instance branch, for ordinary
                // polygons.
                RectangleF rectF = this.ar_PolygonScrPresentInfos[iPolyTest.polyIndexInArray].scrRect;
                for (int i = 0; i < 4; i++)
                {
                    //注意,<==>Top Left
                    if (i == 0)
                    {
                        vAvgP2[0] = new Vector2(rectF.Location.X, rectF.Location.Y);
                        vAvgP2[1] = new Vector2(rectF.Location.X + rectF.Width, rectF.Location.Y);
                    }
                    else if (i == 1)
                    {
                        vAvgP2[0] = new Vector2(rectF.Location.X + rectF.Width, rectF.Location.Y);
                        vAvgP2[1] = new Vector2(rectF.Location.X + rectF.Width, rectF.Location.Y + rectF.Height);
                    }
                    else if (i == 2)
                    {
                        vAvgP2[0] = new Vector2(rectF.Location.X + rectF.Width, rectF.Location.Y + rectF.Height);
                        vAvgP2[1] = new Vector2(rectF.Location.X, rectF.Location.Y + rectF.Height);
                    }
                    else
                    {
                        vAvgP2[0] = new Vector2(rectF.Location.X, rectF.Location.Y + rectF.Height);
                        vAvgP2[1] = new Vector2(rectF.Location.X, rectF.Location.Y);
                    }

                    line.Begin();
                    line.Draw(vAvgP2, new SlimDX.Color4(Color.SpringGreen));
                    line.End();
                }
            }
        }

    }
}
