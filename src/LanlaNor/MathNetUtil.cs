/*
 * Small MathNet.Numerics demonstrations that build dense matrices and vectors, multiply or solve
 * them, and show the results in Windows Forms message boxes. The sample methods share no state and
 * need no call order.
 */
using System;

// Add references to System.Windows.Forms and on the package MathNet.Numerics ... MathNet.Numerics.MKL.Win-x64/6.0.0 if using the MKL or MathNet.Numerics.OpenBlas.Win-x64 if using OpenBlas

using MathNet.Numerics.LinearAlgebra;

namespace LanlaNor
{
    public class MathNetUtil
    {
        public static bool UseNativeMKL = false;

        public static void TestFunction()
        {

            // A*b gives (14, 32, 50): 1+4+9, 4+10+18 and 7+16+27.
            var A = Matrix<double>.Build.DenseOfArray(new double[,] {
                { 1, 2, 3 },
                { 4, 5, 6 },
                { 7, 8, 9 }
            });

            var b = Vector<double>.Build.Dense(new double[] { 1, 2, 3 });

            System.Windows.Forms.MessageBox.Show((A*b).ToString());
        }


        public static void solving_linear_equations_sample_3()
        {
            // Create the matrix and vector for A*x=b
            // 3*x + 2*y - z = 1
            // 2*x - 2*y + 4*z = -2
            // -x + 1/2*y - z = 0
            //
            // Solving coefficients x,y and z.
            var A = Matrix<double>.Build.DenseOfArray(new double[,] {
                { 3, 2, -1 },
                { 2, -2, 4 },
                { -1, 0.5, -1 }
            });

            var b = Vector<double>.Build.Dense(new double[] { 1, -2, 0 });
            // The solution is x = 1, y = −2, z = −2; for example, the first equation gives 3 − 4 +
            // 2 = 1.
            var x = A.Solve(b);

            System.Windows.Forms.MessageBox.Show(x.ToString());
        }

        public static void solving_linear_equations_sample_4()
        {
            
            var A = Matrix<double>.Build.DenseOfArray(new double[,] {
                { 3, 2, -1, 1 },
                { 2, -2, 4, -1 },
                { -1, 0.5, -1, 2 },
                { 3, -1, 2, -3 }
            });

            var b = Vector<double>.Build.Dense(new double[] { 2, -3, 2, -2 });
            
            var x = A.Solve(b);
            double x1 = x[0];
            double x2 = x[1];
            double x3 = x[2];
            double x4 = x[3];

            System.Windows.Forms.MessageBox.Show(A.ToString() + "\r" + b.ToString() + "\r" + x.ToString() + "\r" + x1.ToString() + ", " + x2.ToString() + ", " + x3.ToString() + ", " + x4.ToString());

            // t1..t4 recompute each row of A times x, so they should reproduce b = (2, −3, 2, −2)
            // up to rounding, which checks the solve.
            var t1 = 3*x1 + 2*x2 - x3 + x4;
            var t2 = 2 * x1 - 2 * x2 + 4 * x3 - x4;
            var t3 = -x1 + 0.5 * x2 - x3 + 2 * x4;
            var t4 = 3 * x1 - x2 + 2 * x3 - 3 * x4;

            System.Windows.Forms.MessageBox.Show(t1.ToString() + ", " + t2.ToString() + ", " + t3.ToString() + ", " + t4.ToString());
        }

        public MathNetUtil()
        {
        }
    }
}
