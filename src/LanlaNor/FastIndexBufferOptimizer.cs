using System;

namespace LanlaNor
{
    /// <summary>
    /// Utility class for reordering triangles in index buffers to improve vertex cache usage on the GPU.
    /// </summary>
    public static class FastIndexBufferOptimizer
    {
        public static int[] Optimize(int[] indices)
        {
            // This is a very basic example: it just sorts triangles by the average index they reference
            // so that nearby indices are used together.
            int triCount = indices.Length / 3;
            var triangles = new Triangle[triCount];
            for (int i = 0; i < triCount; i++)
            {
                int i0 = indices[i * 3];
                int i1 = indices[i * 3 + 1];
                int i2 = indices[i * 3 + 2];
                // Integer division truncates the key. For example, indices 0, 1 and 3 give 4 / 3 =
                // 1.
                triangles[i] = new Triangle { I0 = i0, I1 = i1, I2 = i2, SortKey = (i0 + i1 + i2) / 3 };
            }

            // Array.Sort is not stable, so triangles with equal keys may come out in any order
            // rather than their input order.
            Array.Sort(triangles, (a, b) => a.SortKey.CompareTo(b.SortKey));

            var newIndices = new int[indices.Length];
            int idx = 0;
            foreach (var tri in triangles)
            {
                // Each triangle's three indices are written in their original order, so its
                // winding is kept.
                newIndices[idx++] = tri.I0;
                newIndices[idx++] = tri.I1;
                newIndices[idx++] = tri.I2;
            }
            return newIndices;
        }

        private struct Triangle
        {
            public int I0, I1, I2, SortKey;
        }
    }
}
