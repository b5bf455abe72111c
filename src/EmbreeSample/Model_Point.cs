/*
 * Turns an array of world points into a triangle mesh in an Embree scene, and does so as soon as
 * an instance is constructed. Every point is projected to pixels by ScreenSpaceTransformer and
 * gets a four-vertex diamond made of two triangles. Both arrays are marshalled into unmanaged
 * memory owned by this instance and attached to the mesh as its vertex and index buffers. A
 * rebuild releases the previous blocks first; Dispose releases the current ones and zeroes the
 * pointers.
 */
using Embree;
using System;
using System.Numerics;
using System.Runtime.InteropServices;

namespace EmbreeSample
{
    public class Model_Point
    {
        private const int RTC_INDEX_BUFFER = (1 << 24);
        private const int RTC_VERTEX_BUFFER = (1 << 25);
        private const int RTC_INDEX_BUFFER_ALT = 0;
        private const int RTC_VERTEX_BUFFER_ALT = 1;
        /// <summary>
        /// Id of the mesh created in BuildPointsGeometry, used when both buffers are set.
        /// </summary>
        public uint geomId;
        public object objSrc;

        /// <summary>
        /// Unmanaged copies of the vertex and index arrays; zero until built and again after
        /// Dispose.
        /// </summary>
        private IntPtr unmanagedVertexPtr = IntPtr.Zero;
        private IntPtr unmanagedIndexPtr = IntPtr.Zero;




        public Model_Point(object objSrc, IntPtr scene, Vector3[] worldPoints, Matrix4x4 viewProj, float width, float height, float clickRadiusPixels)
        {
          
            // The geometry is built in the constructor, so a new instance already has a mesh in
            // scene and a valid geomId.
            BuildPointsGeometry(objSrc, scene, worldPoints, viewProj, width, height, clickRadiusPixels);
        }

        private void BuildPointsGeometry(object objSrc, IntPtr scene, Vector3[] worldPoints, Matrix4x4 viewProj, float width, float height, float clickRadiusPixels)
        {
            clickRadiusPixels = 20.0f;
            this.objSrc = objSrc;
            int pointCount = worldPoints.Length;
            // Four vertices and two triangles per point; an empty array gives empty arrays and
            // zero-length allocations.
            Vertex4f[] projectedVertices = new Vertex4f[pointCount * 4];
            TriangleIndexed[] quads = new TriangleIndexed[pointCount * 2];

            // Project and generate clipping quads
            for (int i = 0; i < pointCount; i++)
            {
                Vector3 screenPos = ScreenSpaceTransformer.WorldToPixelSpace(worldPoints[i], viewProj, width, height);
                int vertexIndex = i * 4;

                // Offsets are 20 pixels up, down, left and right of the projected point. A point
                // at (200, 80) gives (200, 60), (200, 100), (180, 80) and (220, 80), all at its
                // depth.
                projectedVertices[vertexIndex] = new Vertex4f(screenPos.X, screenPos.Y - clickRadiusPixels, screenPos.Z, 0);
                projectedVertices[vertexIndex + 1] = new Vertex4f(screenPos.X, screenPos.Y + clickRadiusPixels, screenPos.Z, 0);
                projectedVertices[vertexIndex + 2] = new Vertex4f(screenPos.X - clickRadiusPixels, screenPos.Y, screenPos.Z, 0);
                projectedVertices[vertexIndex + 3] = new Vertex4f(screenPos.X + clickRadiusPixels, screenPos.Y, screenPos.Z, 0);

                int quadIndex = i * 2;
                // Indices are local to the point's block of four; point 2, for instance, uses
                // vertices 8 to 11 for triangles 4 and 5.
                quads[quadIndex] = new TriangleIndexed(vertexIndex, vertexIndex + 3, vertexIndex + 2);    // Triangle 1
                quads[quadIndex + 1] = new TriangleIndexed(vertexIndex + 1, vertexIndex + 2, vertexIndex + 3); // Triangle 2
            }

            // 🛑 Free old unmanaged memory if not null
            if (unmanagedVertexPtr != IntPtr.Zero)
            {
                // Releases the earlier blocks before the pointers are overwritten by the new
                // allocation.
                Marshal.FreeHGlobal(unmanagedVertexPtr);
            }
            if (unmanagedIndexPtr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(unmanagedIndexPtr);
            }

            // Element sizes drive the allocation length, each element's byte offset in the copy
            // loops, and the stride given to rtcSetBuffer.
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


                // Counts come from the arrays just copied, so the mesh and its buffers agree on
                // element numbers.
                geomId = RTC.rtcNewTriangleMesh(scene, 0, (UIntPtr)quads.Length, (UIntPtr)projectedVertices.Length, (UIntPtr)1);
            RTC.device.CheckLastError();
            int vertexSlot = RTC_VERTEX_BUFFER; // or RTC_VERTEX_BUFFER_ALT if needed
            int indexSlot = RTC_INDEX_BUFFER;   // or RTC_INDEX_BUFFER_ALT
            RTC.rtcSetBuffer(scene, geomId, vertexSlot, unmanagedVertexPtr, (UIntPtr)0, (UIntPtr)vertexSize);
            RTC.rtcSetBuffer(scene, geomId, indexSlot, unmanagedIndexPtr, (UIntPtr)0, (UIntPtr)indexSize);
            RTC.device.CheckLastError();

        }
  




        /// <summary>
        /// Zeroing each pointer after freeing makes a second Dispose do nothing and keeps a later
        /// rebuild from freeing the same block again.
        /// </summary>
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
