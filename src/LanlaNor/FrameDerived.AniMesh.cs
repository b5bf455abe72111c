/*
 * Computes an axis-aligned bounding box over the vertex positions of every mesh container chained
 * on a frame. Each read of aniMesh builds a new AniMesh, which walks the container list, locks
 * each vertex buffer read-only, takes the first three floats of each vertex as its position and
 * widens the min and max corners. Containers without mesh data are skipped; when no vertex is
 * read, both corners stay at the zero vector.
 */
namespace LanlaNor
{
    using System;
    using SlimDX;
    using SlimDX.Direct3D9;

    public partial class FrameDerived
    {
        /// <summary>
        /// The mesh hung on this frame, with the bounds of all its mesh containers (the animation
        /// saver pivots keys about their centre).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public AniMesh aniMesh
        {
            // Every read locks and scans all vertex buffers again, so a caller should keep the
            // result rather than read the property repeatedly.
            get { return new AniMesh(this); }
        }

        public class AniMesh
        {
            public AniMeshContainer container = new AniMeshContainer();

            public AniMesh(FrameDerived frame)
            {
                bool any = false;
                for (MeshContainer meshContainer = frame.MeshContainer; meshContainer != null; meshContainer = meshContainer.NextMeshContainer)
                {
                    if (meshContainer.MeshData == null || meshContainer.MeshData.Mesh == null)
                    {
                        continue;
                    }
                    Mesh mesh = meshContainer.MeshData.Mesh;
                    int stride = mesh.BytesPerVertex;
                    // At least 12 bytes, so the reads at offsets 0, 4 and 8 stay inside the array
                    // even for a stride under 12; a 32-byte stride gives a 32-byte buffer with the
                    // position in its first 12 bytes.
                    byte[] vertex = new byte[Math.Max(12, stride)];
                    DataStream stream = mesh.LockVertexBuffer(LockFlags.ReadOnly);
                    for (int i = 0; i < mesh.VertexCount; i++)
                    {
                        // The offset is computed as long so that i times stride cannot overflow
                        // int on large meshes.
                        stream.Position = (long)i * stride;
                        stream.Read(vertex, 0, stride);
                        Vector3 p = new Vector3(BitConverter.ToSingle(vertex, 0), BitConverter.ToSingle(vertex, 4), BitConverter.ToSingle(vertex, 8));
                        Vector3 min = this.container.boundingBoxMin, max = this.container.boundingBoxMax;
                        // The first vertex seeds both corners instead of being compared with the
                        // zero vector, which would pull the origin in: vertices with X from 5 to 9
                        // give min X 5, not 0.
                        this.container.boundingBoxMin = any ? new Vector3(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z)) : p;
                        this.container.boundingBoxMax = any ? new Vector3(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z)) : p;
                        any = true;
                    }
                    mesh.UnlockVertexBuffer();
                }
            }
        }

        public class AniMeshContainer
        {
            public Vector3 boundingBoxMin;
            public Vector3 boundingBoxMax;
        }
    }
}
