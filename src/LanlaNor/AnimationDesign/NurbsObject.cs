using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// A rational B-spline (NURBS) curve read from a file: degree, control points (Vector3),
    /// knots and weights (float), evaluated at evenly spaced parameters over its valid range.
    /// </summary>
    public class NurbsObject
    {
        private int degree;
        private Vector3[] ctrlPts;
        private double[] knots;
        private double[] weights;

        public NurbsObject(int degree, ArrayList ctrlPts, ArrayList knots, ArrayList weights)
        {
            this.degree = degree;
            this.ctrlPts = new Vector3[ctrlPts.Count];
            for (int i = 0; i < ctrlPts.Count; i++)
                this.ctrlPts[i] = (Vector3)ctrlPts[i];
            this.knots = new double[knots.Count];
            for (int i = 0; i < knots.Count; i++)
                this.knots[i] = (float)knots[i];
            this.weights = new double[weights.Count];
            for (int i = 0; i < weights.Count; i++)
                this.weights[i] = (float)weights[i];
        }

        /// <summary>
        /// num points from the start to the end of the curve's parameter range
        /// [knots[degree], knots[count of control points]], both ends included.
        /// </summary>
        public Vector3[] evaluate(int num)
        {
            int n = this.ctrlPts.Length;
            if (num < 1 || n == 0 || this.knots.Length < n + this.degree + 1)
                throw new ArgumentException("Knot vector does not match the control points and degree.");
            double u0 = this.knots[this.degree];
            double u1 = this.knots[n];
            Vector3[] result = new Vector3[num];
            for (int i = 0; i < num; i++)
            {
                double u = num == 1 ? u0 : u0 + (u1 - u0) * i / (num - 1);
                result[i] = this.PointAt(u);
            }
            return result;
        }

        /// <summary>
        /// Cox-de Boor basis over the knot span holding u, weighted and divided by the weight sum.
        /// </summary>
        private Vector3 PointAt(double u)
        {
            int p = this.degree;
            int n = this.ctrlPts.Length;
            // Span: knots[span] <= u < knots[span + 1], the last non-empty span at the end.
            int span = n - 1;
            if (u < this.knots[n])
            {
                span = p;
                while (span < n - 1 && u >= this.knots[span + 1])
                    span++;
            }
            double[] basis = new double[p + 1];
            double[] left = new double[p + 1];
            double[] right = new double[p + 1];
            basis[0] = 1.0;
            for (int j = 1; j <= p; j++)
            {
                left[j] = u - this.knots[span + 1 - j];
                right[j] = this.knots[span + j] - u;
                double saved = 0.0;
                for (int r = 0; r < j; r++)
                {
                    double denom = right[r + 1] + left[j - r];
                    double temp = denom == 0.0 ? 0.0 : basis[r] / denom;
                    basis[r] = saved + right[r + 1] * temp;
                    saved = left[j - r] * temp;
                }
                basis[j] = saved;
            }
            double x = 0, y = 0, z = 0, w = 0;
            for (int j = 0; j <= p; j++)
            {
                int idx = span - p + j;
                double bw = basis[j] * (idx < this.weights.Length ? this.weights[idx] : 1.0);
                x += bw * this.ctrlPts[idx].X;
                y += bw * this.ctrlPts[idx].Y;
                z += bw * this.ctrlPts[idx].Z;
                w += bw;
            }
            if (w == 0.0)
                return this.ctrlPts[span];
            return new Vector3((float)(x / w), (float)(y / w), (float)(z / w));
        }
    }
}
