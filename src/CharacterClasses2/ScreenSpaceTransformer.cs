using System;
using System.Linq;
using System.Numerics;

namespace CharacterClasses2
{
    public class ScreenSpaceTransformer
    {
        // Projects a world coordinate to a 2D pixel coordinate, keeping NDC depth in Z
        public static Vector3 WorldToPixelSpace(Vector3 worldPos, Matrix4x4 viewProjection, float screenWidth, float screenHeight)
        {
            // W is set to 1 so the translation part of the matrix applies. Vector4.Transform
            // treats the vector as a row vector multiplied by the matrix.
            Vector4 clipSpacePos = Vector4.Transform(new Vector4(worldPos, 1.0f), viewProjection);

            // A point behind the eye (W <= 0) would be mirrored onto the screen by the divide, so it
            // gets the off-screen marker (-1000, -1000) with depth 0, where no pick ray reaches it.
            if (clipSpacePos.W <= 0.0f)
            {
                return new Vector3(-1000.0f, -1000.0f, 0.0f);
            }

            // Perform perspective divide to get Normalized Device Coordinates (NDC)
            float ndcX = clipSpacePos.X / clipSpacePos.W;
            float ndcY = clipSpacePos.Y / clipSpacePos.W;
            // Depth stays in NDC units rather than pixels, so nearer geometry has a smaller Z and
            // the +Z pick ray reaches it first.
            float ndcZ = clipSpacePos.Z / clipSpacePos.W; // Maintain depth for Embree z-axis sorting

            // Map NDC (-1 to +1) directly onto screen pixel bounds
            float screenX = (ndcX + 1.0f) * 0.5f * screenWidth;
            // NDC Y points up and pixel Y points down, so Y is flipped. For a height of 600, ndcY
            // 1 gives row 0, ndcY -1 gives row 600, and ndcY 0 gives row 300.
            float screenY = (1.0f - ndcY) * 0.5f * screenHeight;

            return new Vector3(screenX, screenY, ndcZ);
        }
        public static Vector3 ProjectAndClampLinePoint(Vector3 currentPoint, Vector3 siblingPoint, Matrix4x4 viewProjection, float screenWidth, float screenHeight)
        {
            Vector4 clipCurrent = Vector4.Transform(new Vector4(currentPoint, 1.0f), viewProjection);
            Vector4 clipSibling = Vector4.Transform(new Vector4(siblingPoint, 1.0f), viewProjection);

            // A vertex behind the near plane (clip Z below zero) is moved along the segment onto
            // that plane, so a negative W never flips it across the screen.
            if (clipCurrent.Z < 0.0f && clipSibling.Z > 0.0f)
            {
                float t = clipCurrent.Z / (clipCurrent.Z - clipSibling.Z);
                clipCurrent = Vector4.Lerp(clipCurrent, clipSibling, t);
            }
            // A vertex still behind the eye (W <= 0) would be mirrored by the divide, so it gets the
            // off-screen marker.
            if (clipCurrent.W <= 0.0f)
            {
                return new Vector3(-1000.0f, -1000.0f, 0.0f);
            }

            float ndcX = clipCurrent.X / clipCurrent.W;
            float ndcY = clipCurrent.Y / clipCurrent.W;
            float ndcZ = clipCurrent.Z / clipCurrent.W;

            float screenX = (ndcX + 1.0f) * 0.5f * screenWidth;
            float screenY = (1.0f - ndcY) * 0.5f * screenHeight;

            // Dynamically clamp the screen-space vertex to stay within viewport edges
            screenX = Math.Max(-100f, Math.Min(screenWidth + 100f, screenX));
            // Keeps the vertex within 100 pixels outside the viewport. For a width of 800, X stays
            // within [-100, 900], so far-off points never yield huge pixel values.
            screenY = Math.Max(-100f, Math.Min(screenHeight + 100f, screenY));

            return new Vector3(screenX, screenY, ndcZ);
        }
    }
    // Encapsulates native Embree 2.x instruction sets
    public class Embree2Native
    {
        // The unmanaged embree.dll must be deployed alongside the binaries
        private const string DllName = "embree";

        [System.Runtime.InteropServices.DllImport(DllName)]
        public static extern IntPtr rtcNewDevice();

        [System.Runtime.InteropServices.DllImport(DllName)]
        public static extern IntPtr rtcDeviceNewScene(IntPtr device, int sceneFlags, int algorithmFlags);

        [System.Runtime.InteropServices.DllImport(DllName)]
        public static extern uint rtcNewHairGeometry(IntPtr scene, int flags, UIntPtr indices_Length, UIntPtr screenVertices_Length);

        [System.Runtime.InteropServices.DllImport(DllName)]
        public static extern IntPtr rtcMapBuffer(IntPtr scene, uint geomId, int RTC_BUFFER_TYPE_VERTEX);

        [System.Runtime.InteropServices.DllImport(DllName)]
        public static extern void rtcUnmapBuffer(IntPtr scene, uint geomId, int RTC_BUFFER_TYPE_VERTEX);

        [System.Runtime.InteropServices.DllImport(DllName)]
        public static extern void rtcCommit(IntPtr scene);

        [System.Runtime.InteropServices.DllImport(DllName)]
        public static extern void rtcIntersect(IntPtr scene, ref RTCRay ray);

        [System.Runtime.InteropServices.DllImport(DllName)]
        public static extern uint rtcNewTriangleGeometry(IntPtr scene, int flags, UIntPtr triangles_Length, UIntPtr screenVertices_Length);

        [System.Runtime.InteropServices.DllImport(DllName)]
        public static extern void rtcDeleteScene(IntPtr scene);

        [System.Runtime.InteropServices.DllImport(DllName)]
        public static extern void rtcDeleteDevice(IntPtr device);

        [System.Runtime.InteropServices.DllImport(DllName)]
        public static extern void rtcUpdate(IntPtr scene, uint geomID);
    }

    // Screen-space Ray structure layout, matching the native ray including its padding fields
    public struct RTCRay
    {
        /// <summary>
        /// Fields are marshalled in declaration order. Reordering or retyping them changes the
        /// layout the native call reads and writes.
        /// </summary>
        public float org_x, org_y, org_z;    // Ray Origin Start point

        public float align0;

        public float dir_x, dir_y, dir_z;    // Ray Direction Vector

        public float align1;

        public float tnear;       // Start distance boundary (0.0f)

        public float tfar;        // End distance boundary (float.PositiveInfinity)

        public float time;

        public uint mask;

        public float Ng_x, Ng_y, Ng_z;

        public float align2;

        public float u, v;

        public int geomID;        // Returned hit geometry ID

        public int primID;        // Returned hit primitive index

        public int instID;

        public RTCRay(float org_x, float org_y, float org_z, float dir_x, float dir_y, float dir_z, float tnear, float tfar, int geomID, int primID)
        {
            this.org_x = org_x;
            this.org_y = org_y;
            this.org_z = org_z;
            this.dir_x = dir_x;
            this.dir_y = dir_y;
            this.dir_z = dir_z;
            this.tnear = tnear;
            this.tfar = tfar;
            this.geomID = geomID;
            this.primID = primID;
        }
    }

    // Vertex struct supporting the fourth float (radius/hit width)
    public struct Vertex4f
    {
        /// <summary>
        /// The order X, Y, Z, R is the 16-byte layout copied into the vertex buffer.
        /// </summary>
        public float X, Y, Z, R; // R = Radius/selection buffer width in screen pixels

        public Vertex4f(float X, float Y, float Z, float R)
        {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
            this.R = R;
        }
    }

    // Managed controller class to handle lifecycle, allocation, and pointer pinning
    public class ScreenSpaceSelectionEngine
    {
        private IntPtr device;
        private IntPtr scene;

        // Buffer Type flags defined by Embree API
        private const int RTC_BUFFER_TYPE_VERTEX = 0x02000000;
        /// <summary>
        /// Other methods pass these buffer types through these constants.
        /// </summary>
        private const int RTC_BUFFER_TYPE_INDEX = 0x01000000;

        public void Initialize()
        {
            // Generates the core device context handle
            device = Embree2Native.rtcNewDevice();
        }

        /// <summary>
        /// Each consecutive pair of vertices becomes one segment, and hitBufferPixels is its
        /// radius. Returns the geometry id and commits the scene.
        /// </summary>
        public uint PopulateScreenSpaceLines(Vector3[] worldLinesVertices, Matrix4x4 viewProj, float width, float height, float hitBufferPixels)
        {
            ClearExistingScene();
            scene = Embree2Native.rtcDeviceNewScene(device, 1, 1);

            // 1. Prepare flipped, screen-space adjusted vertex array
            // Each segment becomes four control points p0, p0, p1, p1, a straight cubic curve
            Vertex4f[] screenSpaceVertices = new Vertex4f[(worldLinesVertices.Length / 2) * 4];
            for (int i = 0; i < screenSpaceVertices.Length; i++)
            {
                Vector3 pixelPos = ScreenSpaceTransformer.WorldToPixelSpace(worldLinesVertices[(i / 4) * 2 + (i % 4) / 2], viewProj, width, height);

                screenSpaceVertices[i] = new Vertex4f(
                    pixelPos.X,
                    pixelPos.Y,
                    pixelPos.Z,
                    hitBufferPixels // This tells Embree how wide/thick each line is for mouse clicking
                );
            }

            // 2. Prepare Index array for GL_LINES structure ({0, 1}, {2, 3}, {4, 5}...)
            int[] indices = new int[worldLinesVertices.Length / 2];
            // Each index is the first of four control points of a segment, and segment k uses
            // vertices 2k and 2k+1. Six vertices give {0, 4, 8}. With an odd count, integer
            // division drops the last vertex.
            for (int i = 0; i < indices.Length; i++) indices[i] = i * 4;

            // 3. Create the Hair Geometry context using our struct lengths
            uint geomId = Embree2Native.rtcNewHairGeometry(
                scene,
                0, // flags
                (UIntPtr)indices.Length,
                (UIntPtr)screenSpaceVertices.Length
            );

            // 4. Map Vertex Buffer and copy our managed pixel coordinates in
            IntPtr vertexBufferPtr = Embree2Native.rtcMapBuffer(scene, geomId, RTC_BUFFER_TYPE_VERTEX);

            long vStructSize = System.Runtime.InteropServices.Marshal.SizeOf<Vertex4f>();
            for (int i = 0; i < screenSpaceVertices.Length; i++)
            {
                // Each Vertex4f is four floats, 16 bytes, so vertex 3 starts at byte 48. The
                // offset is cast to int. false is passed because the struct holds no references to
                // free.
                System.Runtime.InteropServices.Marshal.StructureToPtr(screenSpaceVertices[i], vertexBufferPtr + (int)(i * vStructSize), false);
            }
            Embree2Native.rtcUnmapBuffer(scene, geomId, RTC_BUFFER_TYPE_VERTEX);

            // 5. Map Index Buffer and write our line index mapping
            IntPtr indexBufferPtr = Embree2Native.rtcMapBuffer(scene, geomId, RTC_BUFFER_TYPE_INDEX);
            // This copies indices.Length ints, 4 bytes each, into the mapped index buffer.
            System.Runtime.InteropServices.Marshal.Copy(indices, 0, indexBufferPtr, indices.Length);
            Embree2Native.rtcUnmapBuffer(scene, geomId, RTC_BUFFER_TYPE_INDEX);

            // 6. Commit scene modifications
            Embree2Native.rtcCommit(scene);

            return geomId;
        }

        /// <summary>
        /// Returns the primID of the nearest hit, or -1 with hitDepth -1. The ray starts at z -1
        /// with direction +Z, so tfar equals the hit's NDC depth plus 1. For example, ndcZ 0.5
        /// gives a hitDepth of 1.5.
        /// </summary>
        public int CastScreenSpaceRay(float mouseX, float mouseY, out float hitDepth)
        {
            // Set up a raw ray right at mouse coordinate cursor (orthographic pass through Z-axis)
            RTCRay ray = new RTCRay
            {
                org_x = mouseX,
                org_y = mouseY,
                org_z = -1.0f,     // Start boundary behind screen depth
                dir_x = 0.0f,
                dir_y = 0.0f,
                dir_z = 1.0f,      // Shoot forward into screen depth
                tnear = 0.0f,
                tfar = float.PositiveInfinity,
                geomID = -1,
                primID = -1
            };

            // Execute the ray trace query against line/points
            Embree2Native.rtcIntersect(scene, ref ray);

            // geomID is written only on a hit. Otherwise it keeps the -1 set above.
            if (ray.geomID != -1)
            {
                // Line/point hit found under mouse! primID contains the matched geometry index
                hitDepth = ray.tfar;
                // Only primID is returned. For lines it is the segment index; for points it is a
                // triangle index.
                return ray.primID;
            }

            hitDepth = -1.0f;
            return -1; // No click intersection found
        }
        /// <summary>
        /// Builds one diamond of two triangles per point. It does not commit, so UpdateSceneData
        /// commits afterwards.
        /// </summary>
        public uint PopulateScreenSpacePoints(Vector3[] worldPoints, Matrix4x4 viewProj, float width, float height, float clickRadiusPixels)
        { 
            int pointCount = worldPoints.Length;
            int quadVertexCount = pointCount * 4; // 4 vertices per quad
            // This counts triangles, not indices. Point i owns triangles 2i and 2i+1.
            int quadIndicesCount = pointCount * 2; // 2 triangles per quad (6 indices total)

            Vertex3f[] screenSpaceVertices = new Vertex3f[quadVertexCount];
            TriangleIndexed[] triangleIndices = new TriangleIndexed[quadIndicesCount];

            for (int i = 0; i < pointCount; i++)
            {
                // 1. Project 3D World Coordinate to 2D Screen Pixel Space
                Vector3 centerPixelPos = ScreenSpaceTransformer.WorldToPixelSpace(
                    worldPoints[i], viewProj, width, height);

                // 2. Generate a flat 4-vertex quad centered around the projected pixel coordinate
                // Z-axis is retained to keep depth sorting intact for hidden-line culling
                int vStart = i * 4;
                // The four vertices are top, bottom, left and right at clickRadiusPixels from the
                // centre, forming a diamond. For centre (100, 50) and radius 5 they are (100, 45),
                // (100, 55), (95, 50) and (105, 50).
                screenSpaceVertices[vStart] = new Vertex3f(centerPixelPos.X, centerPixelPos.Y - clickRadiusPixels, centerPixelPos.Z);
                screenSpaceVertices[vStart + 1] = new Vertex3f(centerPixelPos.X, centerPixelPos.Y + clickRadiusPixels, centerPixelPos.Z);
                screenSpaceVertices[vStart + 2] = new Vertex3f(centerPixelPos.X - clickRadiusPixels, centerPixelPos.Y, centerPixelPos.Z);
                screenSpaceVertices[vStart + 3] = new Vertex3f(centerPixelPos.X + clickRadiusPixels, centerPixelPos.Y, centerPixelPos.Z);

                // 3. Define index mappings to construct two solid clickable triangles per quad
                int tStart = i * 2;
                // Two triangles share the left-right edge. (top, right, left) and (bottom, left,
                // right) together cover the whole diamond.
                triangleIndices[tStart] = new TriangleIndexed(vStart, vStart + 3, vStart + 2);
                triangleIndices[tStart + 1] = new TriangleIndexed(vStart + 1, vStart + 2, vStart + 3);
            }

            // 4. Create the Triangle Mesh geometry and fill its buffers
            uint triMeshId = Embree2Native.rtcNewTriangleGeometry(
                scene, 0, (UIntPtr)triangleIndices.Length, (UIntPtr)screenSpaceVertices.Length);

            IntPtr vBufferPtr = Embree2Native.rtcMapBuffer(scene, triMeshId, RTC_BUFFER_TYPE_VERTEX);
            long vStructSize = System.Runtime.InteropServices.Marshal.SizeOf<Vertex3f>();
            for (int i = 0; i < screenSpaceVertices.Length; i++)
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr(screenSpaceVertices[i], vBufferPtr + (int)(i * vStructSize), false);
            }
            Embree2Native.rtcUnmapBuffer(scene, triMeshId, RTC_BUFFER_TYPE_VERTEX);

            IntPtr iBufferPtr = Embree2Native.rtcMapBuffer(scene, triMeshId, RTC_BUFFER_TYPE_INDEX);
            long iStructSize = System.Runtime.InteropServices.Marshal.SizeOf<TriangleIndexed>();
            for (int i = 0; i < triangleIndices.Length; i++)
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr(triangleIndices[i], iBufferPtr + (int)(i * iStructSize), false);
            }
            Embree2Native.rtcUnmapBuffer(scene, triMeshId, RTC_BUFFER_TYPE_INDEX);

            return triMeshId;
        }
        public void ProcessSelection(float mouseX, float mouseY)
        {
            float depth;
            int hitPrimitiveID = CastScreenSpaceRay(mouseX, mouseY, out depth);

            // Point i owns triangles 2i and 2i+1, so the hit triangle divided by 2 gives the point
            // index.
            if (hitPrimitiveID != -1)
            {
                // Map the hit triangle back to its point: two triangles were added per point
                int clickedQuadIndex = hitPrimitiveID / 2;
            }
        }
        /// <summary>
        /// The field is reset to Zero, so a second call or a later Dispose does not delete the same
        /// scene twice.
        /// </summary>
        private void ClearExistingScene()
        {
            if (this.scene != IntPtr.Zero)
            {
                Embree2Native.rtcDeleteScene(this.scene);
                this.scene = IntPtr.Zero;
            }
        }
        /// <summary>
        /// The old scene is deleted before a new one is created in the same field. Null or empty
        /// arrays add no geometry. Lines get a radius of 2 pixels and points a radius of 5.
        /// </summary>
        public void UpdateSceneData(Vector3[] worldLines, Vector3[] worldPoints,
                            Matrix4x4 viewProj, float width, float height)
        {
            // 1. Safely destroy the obsolete scene wrapper container
            ClearExistingScene();

            // 2. Instantiate a fresh scene structure to run Commit against
            this.scene = Embree2Native.rtcDeviceNewScene(this.device, 1, 1);

            // 3. Repopulate geometry using the newly shifted screen coordinate matrix bounds
            if (worldLines != null && worldLines.Length > 0)
            {
                PopulateScreenSpaceLines(worldLines, viewProj, width, height, 2.0f);
            }

            if (worldPoints != null && worldPoints.Length > 0)
            {
                PopulateScreenSpacePoints(worldPoints, viewProj, width, height, 5.0f);
            }

            // 4. Commit updated mesh boundaries directly for interactive selection accuracy
            Embree2Native.rtcCommit(this.scene);
        }

        /// <summary>
        /// Rewrites the vertex buffers in place. The arrays must have the same length and order as
        /// in the last UpdateSceneData call, because the buffers were sized then.
        /// </summary>
        public void UpdateGeometryPositions(Vector3[] worldLines, Vector3[] worldPoints,
                                            Matrix4x4 viewProj, float width, float height)
        {
            uint lineGeomId = 0;
            uint pointGeomId = (worldLines != null && worldLines.Length > 0) ? 1u : 0u;

            // 1. Update Line Segments Vertex Buffer
            if (lineGeomId != uint.MaxValue && worldLines != null && worldLines.Length > 0)
            {
                IntPtr vBufferPtr = Embree2Native.rtcMapBuffer(scene, lineGeomId, RTC_BUFFER_TYPE_VERTEX);
                long vStructSize = System.Runtime.InteropServices.Marshal.SizeOf<Vertex4f>();

                for (int i = 0; i < (worldLines.Length / 2) * 4; i++)
                {
                    Vector3 pixelPos = ScreenSpaceTransformer.WorldToPixelSpace(worldLines[(i / 4) * 2 + (i % 4) / 2], viewProj, width, height);
                    // The radius 2.0f matches the line radius used in UpdateSceneData.
                    Vertex4f freshVertex = new Vertex4f(pixelPos.X, pixelPos.Y, pixelPos.Z, 2.0f);
                    System.Runtime.InteropServices.Marshal.StructureToPtr(freshVertex, vBufferPtr + (int)(i * vStructSize), false);
                }

                Embree2Native.rtcUnmapBuffer(scene, lineGeomId, RTC_BUFFER_TYPE_VERTEX);
                // Marks the geometry as modified so the next commit rebuilds it.
                Embree2Native.rtcUpdate(scene, lineGeomId); // Specific call for fast geometric updates
            }

            // 2. Update Point Triangle Quads Vertex Buffer
            if (pointGeomId != uint.MaxValue && worldPoints != null && worldPoints.Length > 0)
            {
                float clickRadiusPixels = 5.0f; // Same radius as used in UpdateSceneData
                IntPtr vBufferPtr = Embree2Native.rtcMapBuffer(scene, pointGeomId, RTC_BUFFER_TYPE_VERTEX);
                long vStructSize = System.Runtime.InteropServices.Marshal.SizeOf<Vertex3f>();

                for (int i = 0; i < worldPoints.Length; i++)
                {
                    Vector3 centerPixelPos = ScreenSpaceTransformer.WorldToPixelSpace(worldPoints[i], viewProj, width, height);
                    // Vertices go in the same top, bottom, left, right order as
                    // PopulateScreenSpacePoints, so the existing triangle indices stay valid.
                    int vStart = i * 4;

                    var v0 = new Vertex3f(centerPixelPos.X, centerPixelPos.Y - clickRadiusPixels, centerPixelPos.Z);
                    var v1 = new Vertex3f(centerPixelPos.X, centerPixelPos.Y + clickRadiusPixels, centerPixelPos.Z);
                    var v2 = new Vertex3f(centerPixelPos.X - clickRadiusPixels, centerPixelPos.Y, centerPixelPos.Z);
                    var v3 = new Vertex3f(centerPixelPos.X + clickRadiusPixels, centerPixelPos.Y, centerPixelPos.Z);

                    System.Runtime.InteropServices.Marshal.StructureToPtr(v0, vBufferPtr + (int)(vStart * vStructSize), false);
                    System.Runtime.InteropServices.Marshal.StructureToPtr(v1, vBufferPtr + (int)((vStart + 1) * vStructSize), false);
                    System.Runtime.InteropServices.Marshal.StructureToPtr(v2, vBufferPtr + (int)((vStart + 2) * vStructSize), false);
                    System.Runtime.InteropServices.Marshal.StructureToPtr(v3, vBufferPtr + (int)((vStart + 3) * vStructSize), false);
                }

                Embree2Native.rtcUnmapBuffer(scene, pointGeomId, RTC_BUFFER_TYPE_VERTEX);
                Embree2Native.rtcUpdate(scene, pointGeomId);
            }

            // 3. Commit the updated buffers
            Embree2Native.rtcCommit(scene);
        }

        // Ensure safe memory deallocated upon program exit
        public void Dispose()
        {
            // The scene is deleted before the device it was created from.
            ClearExistingScene();
            if (device != IntPtr.Zero)
            {
                Embree2Native.rtcDeleteDevice(device);
                device = IntPtr.Zero;
            }
        }
    }
}
