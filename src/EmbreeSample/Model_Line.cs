/*
 * Builds pick geometry in pixel space for Embree. Each world point is projected by
 * ScreenSpaceTransformer and surrounded by a diamond of four vertices and two triangles. The
 * vertex and index arrays are copied into unmanaged blocks, and those blocks become the buffers of
 * a new triangle mesh in the given scene. The instance owns both blocks: a rebuild frees the
 * earlier pair before allocating, and Dispose frees the current pair.
 */
using Embree;
using System;
using System.Numerics;
using System.Runtime.InteropServices;

namespace EmbreeSample
{
    public class Model_Line
    {

        // Buffer Slot Defines
        private const int RTC_INDEX_BUFFER = (1 << 24);
        private const int RTC_VERTEX_BUFFER = (1 << 25);
        private const int RTC_INDEX_BUFFER_ALT = 0;
        private const int RTC_VERTEX_BUFFER_ALT = 1;
        /// <summary>
        /// Mesh id from rtcNewTriangleMesh; both rtcSetBuffer calls use it to attach their buffers
        /// to that mesh.
        /// </summary>
        public uint geomId;
        public object objSrc;

        /// <summary>
        /// Blocks passed to Embree as buffers; they hold IntPtr.Zero before the first build and
        /// after Dispose.
        /// </summary>
        private IntPtr unmanagedVertexPtr = IntPtr.Zero;
        private IntPtr unmanagedIndexPtr = IntPtr.Zero;


        public Model_Line(object objSrc, IntPtr scene, Vector3[] worldPoints, Matrix4x4 viewProj, float width, float height, float clickRadiusPixels)
        {
        }

        private void BuildPointsGeometry(object objSrc, IntPtr scene, Vector3[] worldPoints, Matrix4x4 viewProj, float width, float height, float clickRadiusPixels)
        {
            clickRadiusPixels = 20.0f;
            this.objSrc = objSrc;
            int pointCount = worldPoints.Length;
            // Each point yields four vertices and two triangles, so 3 points give 12 vertices and
            // 6 triangles.
            Vertex4f[] projectedVertices = new Vertex4f[pointCount * 4];
            TriangleIndexed[] quads = new TriangleIndexed[pointCount * 2];

            // Project and generate clipping quads
            for (int i = 0; i < pointCount; i++)
            {
                Vector3 screenPos = ScreenSpaceTransformer.WorldToPixelSpace(worldPoints[i], viewProj, width, height);
                int vertexIndex = i * 4;
                // The vertices are top, bottom, left and right of the projected point, 20 pixels
                // away, at the point's depth with a fourth component of 0. For example, a point at
                // (100, 50) gives (100, 30), (100, 70), (80, 50) and (120, 50).
                projectedVertices[vertexIndex] = new Vertex4f(screenPos.X, screenPos.Y - clickRadiusPixels, screenPos.Z, 0);
                projectedVertices[vertexIndex + 1] = new Vertex4f(screenPos.X, screenPos.Y + clickRadiusPixels, screenPos.Z, 0);
                projectedVertices[vertexIndex + 2] = new Vertex4f(screenPos.X - clickRadiusPixels, screenPos.Y, screenPos.Z, 0);
                projectedVertices[vertexIndex + 3] = new Vertex4f(screenPos.X + clickRadiusPixels, screenPos.Y, screenPos.Z, 0);
                int quadIndex = i * 2;
                // Top-right-left plus bottom-left-right cover the diamond. Offsetting by
                // vertexIndex keeps each point's triangles on its own four vertices.
                quads[quadIndex] = new TriangleIndexed(vertexIndex, vertexIndex + 3, vertexIndex + 2);    // Triangle 1
                quads[quadIndex + 1] = new TriangleIndexed(vertexIndex + 1, vertexIndex + 2, vertexIndex + 3); // Triangle 2
            }


            // 🛑 Free old unmanaged memory if not null
            if (unmanagedVertexPtr != IntPtr.Zero)
            {
                // Without this free, each rebuild would leave the previous block allocated once
                // its pointer is overwritten.
                Marshal.FreeHGlobal(unmanagedVertexPtr);
            }
            if (unmanagedIndexPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(unmanagedIndexPtr);
            }

            // Vertex4f is four sequential floats, 16 bytes; these sizes set the allocation
            // lengths, copy offsets and buffer strides.
            int vertexSize = Marshal.SizeOf<Vertex4f>();
            int indexSize = Marshal.SizeOf<TriangleIndexed>();

            // ✅ Allocate new unmanaged memory
            unmanagedVertexPtr = Marshal.AllocHGlobal(projectedVertices.Length * vertexSize);
            RTC.device.CheckLastError();

            unmanagedIndexPtr = Marshal.AllocHGlobal(quads.Length * indexSize);

            // ✅ Copy new data
            for (int i = 0; i < projectedVertices.Length; i++)
            {
                Marshal.StructureToPtr(projectedVertices[i], unmanagedVertexPtr + (i * vertexSize), false);
            }
            for (int i = 0; i < quads.Length; i++)
            {
                Marshal.StructureToPtr(quads[i], unmanagedIndexPtr + (i * indexSize), false);
            }


            // The triangle and vertex counts passed here must match the arrays just copied,
            // because they size the buffers read below.
            geomId = RTC.rtcNewTriangleMesh(scene, 0, (UIntPtr)quads.Length, (UIntPtr)projectedVertices.Length, (UIntPtr)1);

            RTC.device.CheckLastError();
            int vertexSlot = RTC_VERTEX_BUFFER; // or RTC_VERTEX_BUFFER_ALT if needed
            int indexSlot = RTC_INDEX_BUFFER;   // or RTC_INDEX_BUFFER_ALT
            RTC.rtcSetBuffer(scene, geomId, vertexSlot, unmanagedVertexPtr, (UIntPtr)0, (UIntPtr)vertexSize);
            RTC.rtcSetBuffer(scene, geomId, indexSlot, unmanagedIndexPtr, (UIntPtr)0, (UIntPtr)indexSize);
            RTC.device.CheckLastError();

        }
  
       


        public void Dispose()
        {
            if (unmanagedVertexPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(unmanagedVertexPtr);
                unmanagedVertexPtr = IntPtr.Zero;
            }
            if (unmanagedIndexPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(unmanagedIndexPtr);
                unmanagedIndexPtr = IntPtr.Zero;
            }
        }

    }

}
