/*
 * Wraps a native solver in AbfSolver.dll that maps each mesh vertex to a 2D coordinate. RunUnwrap
 * derives the counts from the flat arrays, preallocates one UVCoord per vertex for the native call
 * to fill, and turns any nonzero status into an exception.
 */
using System;
using System.Runtime.InteropServices;

namespace LanlaNor
{
    public class AbfUnwrapper
    {
        /// <summary>
        /// Sequential layout keeps U then V as two consecutive floats, so each array element
        /// matches one float pair in the native result buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct UVCoord
        {
            public float U;
            public float V;
        }

        [DllImport("AbfSolver.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int UnwrapMeshABF(
            [In] float[] vertexPositions,
            int vertexCount,
            [In] int[] indices,
            int indexCount,
            [Out] UVCoord[] outUVs);
            
        /// <summary>
        /// Runs the native ABF++ solver on a triangle mesh and returns one UV per vertex.
        /// </summary>
        public static UVCoord[] RunUnwrap(float[] vertices, int[] triangles)
        {
            // Positions are packed x,y,z, so 12 floats give 4 vertices; integer division drops any
            // trailing 1 or 2 floats.
            int vertexCount = vertices.Length / 3;
            int indexCount = triangles.Length;
            var result = new UVCoord[vertexCount];

            int status = UnwrapMeshABF(vertices, vertexCount, triangles, indexCount, result);
            if (status != 0)
            {
                throw new Exception($"ABF++ solver failed with error code: {status}");
            }
            
            return result;
        }
    }
}
