using Embree;
using System;

namespace EmbreeSample
{
    /// <summary>
    /// Affine transform given by the images of the three axes (U, V, W) and a translation (T):
    /// a point p maps to p.X * U + p.Y * V + p.Z * W + T. Combine applies its matrices in the order
    /// given.
    /// </summary>
    public struct Matrix : IEmbreeMatrix
    {
        public Matrix(Vector u, Vector v, Vector w, Vector t) : this()
        {
            U = u;
            V = v;
            W = w;
            T = t;
        }

        public Vector U { get; private set; }
        public Vector V { get; private set; }
        public Vector W { get; private set; }
        public Vector T { get; private set; }

        IEmbreeVector IEmbreeMatrix.U { get { return U; } }
        IEmbreeVector IEmbreeMatrix.V { get { return V; } }
        IEmbreeVector IEmbreeMatrix.W { get { return W; } }
        IEmbreeVector IEmbreeMatrix.T { get { return T; } }

        /// <summary>
        /// Transforms a direction (the translation does not apply).
        /// </summary>
        public static Vector operator *(Matrix m, Vector d)
        {
            return m.U * d.X + m.V * d.Y + m.W * d.Z;
        }

        public static Matrix Scaling(float s)
        {
            return new Matrix(new Vector(s, 0, 0), new Vector(0, s, 0), new Vector(0, 0, s), Vector.Zero);
        }

        public static Matrix Translation(Vector t)
        {
            return new Matrix(new Vector(1, 0, 0), new Vector(0, 1, 0), new Vector(0, 0, 1), t);
        }

        public static Matrix RotationX(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new Matrix(new Vector(1, 0, 0), new Vector(0, c, s), new Vector(0, -s, c), Vector.Zero);
        }

        public static Matrix RotationY(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new Matrix(new Vector(c, 0, -s), new Vector(0, 1, 0), new Vector(s, 0, c), Vector.Zero);
        }

        public static Matrix RotationZ(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new Matrix(new Vector(c, s, 0), new Vector(-s, c, 0), new Vector(0, 0, 1), Vector.Zero);
        }

        /// <summary>
        /// Rotation about X, then Y, then Z by the given angles in radians.
        /// </summary>
        public static Matrix Rotation(float x, float y, float z)
        {
            return Combine(RotationX(x), RotationY(y), RotationZ(z));
        }

        /// <summary>
        /// The transform that applies each given matrix in turn, first to last.
        /// </summary>
        public static Matrix Combine(params Matrix[] matrices)
        {
            Matrix result = Scaling(1);
            foreach (Matrix m in matrices)
            {
                result = new Matrix(m * result.U, m * result.V, m * result.W, m * result.T + m.T);
            }
            return result;
        }

        /// <summary>
        /// Inverse transpose of the linear part, which carries normals; no translation.
        /// </summary>
        public static Matrix InverseTranspose(Matrix m)
        {
            Vector a = m.U, b = m.V, c = m.W;
            float det = a.X * (b.Y * c.Z - b.Z * c.Y) - a.Y * (b.X * c.Z - b.Z * c.X) + a.Z * (b.X * c.Y - b.Y * c.X);
            if (det == 0)
            {
                throw new InvalidOperationException("The matrix is singular.");
            }
            // The axes of the inverse transpose are the cross products of the other two axes over
            // the determinant.
            Vector u = new Vector(b.Y * c.Z - b.Z * c.Y, b.Z * c.X - b.X * c.Z, b.X * c.Y - b.Y * c.X) / det;
            Vector v = new Vector(c.Y * a.Z - c.Z * a.Y, c.Z * a.X - c.X * a.Z, c.X * a.Y - c.Y * a.X) / det;
            Vector w = new Vector(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X) / det;
            return new Matrix(u, v, w, Vector.Zero);
        }
    }
}
