/*
 * Wraps Embree geometry in instances that the renderer can place with a transform and query for
 * per-mesh materials. Each of the three classes owns one Geometry, a transform with its cached
 * inverse transpose, a mesh-to-material map, a caller-supplied source object and a hidden flag. A
 * caller constructs an instance with a transform, then adds meshes, then looks up materials by
 * mesh. SetTransform keeps both matrices in step. Model also has static builders that turn lists
 * of points into triangle meshes: capped prisms or tubes around point pairs, open tubes, a tube
 * along a polyline, and one tetrahedron per point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using LanlaNor.AnimationDesign;
using EmbreeSample;
using Embree;

using VECTOR = SlimDX.Vector3;
using DevExpress.XtraEditors;
using Device = Embree.Device;

namespace EmbreeSample
{
    /// <summary>
    /// Instance whose geometry is created empty with the Dynamic scene flag and filled later
    /// through AddMesh. Only meshes passed with a material through AddMesh(IMesh, IMaterial) get an
    /// entry in materials, so Material throws for line meshes added from raw arrays.
    /// </summary>
    public class Model_Vertex : IInstance, IDisposable
    {
        public LineMesh lineMesh;
        /// <summary>
        /// The constructors and SetTransform always replace transform and inverseTranspose
        /// together, so CorrectNormal always matches the current transform.
        /// </summary>
        Matrix transform;
        Matrix inverseTranspose;
        readonly Embree.Geometry geometry;
        /// <summary>
        /// Keyed by mesh reference. An entry exists only for meshes added together with a material.
        /// </summary>
        Dictionary<IMesh, IMaterial> materials = new Dictionary<IMesh, IMaterial>();
        /// <summary>
        /// Stored as given and not read in this class. The (Device, Matrix) constructor leaves it
        /// null.
        /// </summary>
        public readonly object objSrc;
        public bool hidden = false;

        public Geometry Geometry
        {
            get { return geometry; }
        }

        public bool Enabled
        {
            get;
            set;
        }

        public uint InstanceID
        {
            get;
            set;
        }

        /// <summary>
        /// This is a plain dictionary lookup, so a mesh with no entry raises KeyNotFoundException
        /// rather than returning null.
        /// </summary>
        public IMaterial Material(Embree.IMesh mesh)
        {
            return materials[mesh];
        }

        public IEmbreeMatrix Transform
        {
            get { return transform; }
        }

        /// <summary>
        /// The twelve values are read row by row into four three-component vectors: r0 from
        /// m11–m13, r1 from m21–m23, r2 from m31–m33 and r3 from m41–m43. They are passed to Matrix
        /// in that order. For example, 1,0,0, 0,1,0, 0,0,1, 0,0,0 gives rows (1,0,0), (0,1,0),
        /// (0,0,1) and (0,0,0).
        /// </summary>
        public Model_Vertex(object objSrc, Device device, float m11, float m12, float m13,
                     float m21, float m22, float m23,
                     float m31, float m32, float m33,
                     float m41, float m42, float m43)
        {
            this.objSrc = objSrc;

            var r0 = new Vector(m11, m12, m13);
            var r1 = new Vector(m21, m22, m23);
            var r2 = new Vector(m31, m32, m33);
            var r3 = new Vector(m41, m42, m43);

            Enabled = true;
            transform = new Matrix(r0, r1, r2, r3);
            // Computed once here, so CorrectNormal does not invert the matrix on every call.
            inverseTranspose = Matrix.InverseTranspose(transform);

            // Single | Packet4 | Packet8 lets the geometry be traversed by single rays and by
            // 4-ray and 8-ray packets.
            var t = TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8;
            geometry = new Geometry(device, SceneFlags.Dynamic, t);
        }

        /// <summary>
        /// Takes an existing Matrix directly. objSrc stays null and the geometry starts empty with
        /// the Dynamic flag, like the float constructor.
        /// </summary>
        public Model_Vertex(Device device, Matrix transform)
        {
            Enabled = true;
            this.transform = transform;
            inverseTranspose = Matrix.InverseTranspose(transform);

            var t = TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8;
            geometry = new Geometry(device, SceneFlags.Dynamic, t);
        }

        /// <summary>
        /// Replaces both matrices together. Assigning transform alone would leave CorrectNormal
        /// using the old inverse transpose.
        /// </summary>
        public void SetTransform(Matrix transform)
        {
            this.transform = transform;
            inverseTranspose = Matrix.InverseTranspose(transform);
        }

        /// <summary>
        /// The mesh goes into the geometry before the dictionary. Adding the same mesh twice
        /// therefore throws ArgumentException from materials.Add after geometry.Add has already run
        /// for it.
        /// </summary>
        public void AddMesh(IMesh mesh, IMaterial material)
        {
            geometry.Add(mesh, MeshFlags.Deformable);
            materials.Add(mesh, material);
        }
        /// <summary>
        /// verticesIn is read as packed x,y,z triplets, and integer division drops any trailing one
        /// or two floats, so 7 floats give 2 vertices. Every vertex gets the same radius and the
        /// indices are copied unchanged. The LineMesh is added Static with no material entry.
        /// </summary>
        public void AddMesh(Device device, IntPtr scenePtr, float[] verticesIn, int[] indicesIn, float radius)
        {
            var physicalVertexCount = (int)(verticesIn.Length / 3);
            var vertices = new List<EmbreeLineVertex>(physicalVertexCount);
            for (var i = 0; i < physicalVertexCount; i++)
                vertices.Add(new EmbreeLineVertex(verticesIn[i * 3 + 0], verticesIn[i * 3 + 1], verticesIn[i * 3 + 2], radius));
            var indices = new List<int>(indicesIn.Length);
            indices.AddRange(indicesIn);

            var r = new LineMesh(device, indices, vertices);   
            geometry.Add(r, MeshFlags.Static);
        }

        /// <summary>
        /// Normals are multiplied by the inverse transpose rather than the transform so they stay
        /// perpendicular to surfaces under non-uniform scaling. The result is renormalized because
        /// that product generally changes the normal's length.
        /// </summary>
        public Vector CorrectNormal(Vector normal)
        {
            return (inverseTranspose * normal).Normalize();
        }

        #region IDisposable
        /// <summary>
        /// The finalizer calls Dispose(false), which releases nothing. The geometry is freed only
        /// by an explicit Dispose call.
        /// </summary>
        ~Model_Vertex()
        {
            Dispose(false);
        }

        /// <summary>
        /// SuppressFinalize after the release stops the finalizer from running later on an already
        /// disposed object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both constructors assign geometry, so it is not null here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                geometry.Dispose();
            }
        }
        #endregion
    }

    /// <summary>
    /// Same instance structure as Model_Vertex, with three differences. The float constructor
    /// creates a Static geometry. A second float constructor swaps in a point geometry built from
    /// vertices. The raw-array AddMesh checks the device error state after adding.
    /// </summary>
    public class Model_Edge : IInstance, IDisposable
    {
        public Embree.LineMesh lineMesh;

        Matrix transform;
        Matrix inverseTranspose;
        readonly Embree.Geometry geometry;
        Dictionary<IMesh, IMaterial> materials = new Dictionary<IMesh, IMaterial>();
        public readonly object objSrc;
        public bool hidden = false;

        public Geometry Geometry
        {
            get { return geometry; }
        }

        public bool Enabled
        {
            get;
            set;
        }

        public uint InstanceID
        {
            get;
            set;
        }

        public IMaterial Material(Embree.IMesh mesh)
        {
            return materials[mesh];
        }

        public IEmbreeMatrix Transform
        {
            get { return transform; }
        }

        /// <summary>
        /// Unlike Model_Vertex, this constructor starts the geometry with the Static scene flag.
        /// The Matrix constructor below still uses Dynamic.
        /// </summary>
        public Model_Edge(object objSrc, Device device, float m11, float m12, float m13,
                     float m21, float m22, float m23,
                     float m31, float m32, float m33,
                     float m41, float m42, float m43)
        {
            this.objSrc = objSrc;

            var r0 = new Vector(m11, m12, m13);
            var r1 = new Vector(m21, m22, m23);
            var r2 = new Vector(m31, m32, m33);
            var r3 = new Vector(m41, m42, m43);

            Enabled = true;
            transform = new Matrix(r0, r1, r2, r3);
            inverseTranspose = Matrix.InverseTranspose(transform);

            var t = TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8;
            geometry = new Geometry(device, SceneFlags.Static, t);
        }

        /// <summary>
        /// Creates an empty geometry like the constructor above, then builds a point geometry from
        /// verticesIn and pixelRadius, disposes the empty one and stores the result. A readonly
        /// field may be reassigned only inside a constructor, which is what allows the swap.
        /// </summary>
        public Model_Edge(object objSrc, Device device, float m11, float m12, float m13,
                     float m21, float m22, float m23,
                     float m31, float m32, float m33,
                     float m41, float m42, float m43, VECTOR[] verticesIn,float pixelRadius)
        {
            this.objSrc = objSrc;

            var r0 = new Vector(m11, m12, m13);
            var r1 = new Vector(m21, m22, m23);
            var r2 = new Vector(m31, m32, m33);
            var r3 = new Vector(m41, m42, m43);

            Enabled = true;
            transform = new Matrix(r0, r1, r2, r3);
            inverseTranspose = Matrix.InverseTranspose(transform);

            var t = TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8;
            geometry = new Geometry(device, SceneFlags.Static, t);

            // Copies each vertex component by component into a new List of SlimDX.Vector3, the
            // type BuildPointGeometry is given.
            var totalVCount = verticesIn.Length;
            var verts = new List<SlimDX.Vector3>(totalVCount);
            for (var i = 0; i < totalVCount; i++)
                verts.Add(new SlimDX.Vector3() { X = verticesIn[i].X, Y = verticesIn[i].Y, Z = verticesIn[i].Z});
           
            var bp = Embree.LineMesh.BuildPointGeometry(device,verts,pixelRadius);

            // The placeholder created above is disposed before the field is pointed at the new
            // geometry, so it is released here rather than left behind.
            geometry.Dispose();
            geometry = bp;
        }

        /// <summary>
        /// Takes an existing Matrix. objSrc stays null and the empty geometry uses the Dynamic
        /// flag.
        /// </summary>
        public Model_Edge(Device device, Matrix transform)
        {
            Enabled = true;
            this.transform = transform;
            inverseTranspose = Matrix.InverseTranspose(transform);

            var t = TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8;
            geometry = new Geometry(device, SceneFlags.Dynamic, t);
        }

        /// <summary>
        /// Keeps transform and inverseTranspose in step, as in Model_Vertex.
        /// </summary>
        public void SetTransform(Matrix transform)
        {
            this.transform = transform;
            inverseTranspose = Matrix.InverseTranspose(transform);
        }

        /// <summary>
        /// Adds the mesh to the geometry first, then records its material. A repeated mesh throws
        /// from materials.Add after geometry.Add has run.
        /// </summary>
        public void AddMesh(IMesh mesh, IMaterial material)
        {
            geometry.Add(mesh, MeshFlags.Deformable);
            materials.Add(mesh, material);
        }
        /// <summary>
        /// Follows the same triplet packing as Model_Vertex.AddMesh: trailing floats are dropped
        /// and every vertex gets one radius. Afterwards it calls CheckLastError on the shared
        /// RTC.device, not on the device argument.
        /// </summary>
        public void AddMesh(Device device, IntPtr scenePtr, float[] verticesIn, int[] indicesIn,float radius)
        {
            var physicalVertexCount = (int)(verticesIn.Length / 3);
            var vertices = new List<EmbreeLineVertex>(physicalVertexCount);
            for (var i = 0; i < physicalVertexCount; i++)
                vertices.Add(new EmbreeLineVertex(verticesIn[i * 3 + 0], verticesIn[i * 3 + 1], verticesIn[i * 3 + 2], radius));
            var indices = new List<int>(indicesIn.Length);
            indices.AddRange(indicesIn);

            var r = new LineMesh(device, indices, vertices);
            geometry.Add(r, MeshFlags.Static);
            RTC.device.CheckLastError();
        }
        public void AddMesh(Device device, IntPtr scenePtr, VECTOR[] verticesIn,  float radius)
        {
           
        }
        /// <summary>
        /// Uses the inverse transpose so normals stay perpendicular under non-uniform scaling, then
        /// renormalizes the result.
        /// </summary>
        public Vector CorrectNormal(Vector normal)
        {
            return (inverseTranspose * normal).Normalize();
        }

        #region IDisposable
        /// <summary>
        /// Dispose(false) releases nothing, so only an explicit Dispose frees the geometry.
        /// </summary>
        ~Model_Edge()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Every constructor leaves geometry assigned, including the one that swaps in the point
        /// geometry, so no null check is needed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                geometry.Dispose();
            }
        }
        #endregion
    }

    /// <summary>
    /// Face-model instance that also hosts static mesh builders. Every builder puts a single Static
    /// TriangleMesh2 inside a new Dynamic geometry. The pair builders read rawPoints as consecutive
    /// start/end pairs and return null for a null list, fewer than two points or an odd count.
    /// </summary>
    public class Model : IInstance, IDisposable
    {
        /// <summary>
        /// Turns each point pair into a capped triangular prism. Each pair adds three ring vertices
        /// at the start, three at the end and the two centre points: 8 vertices and 12 triangles
        /// (36 indices). Pairs shorter than 1e-6 add nothing, so input made only of such pairs
        /// gives an empty mesh, not null.
        /// </summary>
        public static Embree.Geometry BuildLineSegmentsTriPrismGeometry(Device device, List<SlimDX.Vector3> rawPoints, float radius)
        {
            if (rawPoints == null || rawPoints.Count < 2 || (rawPoints.Count & 1) != 0)
                return null;

            var vertices = new List<Point>();
            var faces = new List<int>();
            var lineCount = rawPoints.Count / 2;
            for (var lineIndex = 0; lineIndex < lineCount; lineIndex++)
            {
                var start = rawPoints[lineIndex * 2];
                var end = rawPoints[lineIndex * 2 + 1];
                var axis = end - start;
                var axisLength = axis.Length();
                if (axisLength < 1e-6f)
                    continue;

                axis /= axisLength;

                // Y is the reference unless the axis is within about 8 degrees of Y (|axis.Y| ≥
                // 0.99). Near Y the cross product would be almost zero, so X is used instead.
                var reference = Math.Abs(axis.Y) < 0.99f ? new SlimDX.Vector3(0f, 1f, 0f) : new SlimDX.Vector3(1f, 0f, 0f);
                // Example: axis (0,0,1) with reference (0,1,0) gives tangent (1,0,0) and bitangent
                // (0,1,0). Axis and tangent are unit length and perpendicular, so the bitangent
                // needs no normalizing.
                var tangent = SlimDX.Vector3.Normalize(SlimDX.Vector3.Cross(reference, axis));
                var bitangent = SlimDX.Vector3.Cross(axis, tangent);

                var startIndex = vertices.Count;
                for (var p = 0; p < 2; p++)
                {
                    var basePoint = p == 0 ? start : end;
                    for (var segment = 0; segment < 3; segment++)
                    {
                        // The angles are 0, 120 and 240 degrees. Each ring vertex lies exactly
                        // radius away from its end point in the tangent/bitangent plane.
                        var theta = segment * 2f * 3.14159265f / 3;
                        var dx = (float)Math.Cos(theta) * radius;
                        var dy = (float)Math.Sin(theta) * radius;
                        var offset = tangent * dx + bitangent * dy;
                        vertices.Add(new Point(basePoint.X + offset.X, basePoint.Y + offset.Y, basePoint.Z + offset.Z));
                    }
                }

                // The centres are appended after both rings. For the k-th kept pair, the start
                // ring is at 8k..8k+2, the end ring at 8k+3..8k+5 and the centres at 8k+6 and
                // 8k+7.
                var startCenter = vertices.Count;
                vertices.Add(new Point(start.X, start.Y, start.Z));
                var endCenter = vertices.Count;
                vertices.Add(new Point(end.X, end.Y, end.Z));

                var startRing = startIndex;
                var endRing = startIndex + 3;
                for (var segment = 0; segment < 3; segment++)
                {
                    var nextSegment = (segment + 1) % 3;
                    var a0 = startRing + segment;
                    var a1 = startRing + nextSegment;
                    var b0 = endRing + segment;
                    var b1 = endRing + nextSegment;

                    // Each side quad is split into triangles (a0,a1,b0) and (a1,b1,b0). The start
                    // cap lists its ring in the reverse order of the end cap, so the two caps wind
                    // in opposite directions.
                    faces.Add(a0);
                    faces.Add(a1);
                    faces.Add(b0);
                    faces.Add(a1);
                    faces.Add(b1);
                    faces.Add(b0);

                    faces.Add(startCenter);
                    faces.Add(startRing + nextSegment);
                    faces.Add(startRing + segment);

                    faces.Add(endCenter);
                    faces.Add(endRing + segment);
                    faces.Add(endRing + nextSegment);
                }
            }

            // All pairs share one vertex list and one index list, so the whole set becomes a
            // single mesh.
            var lineMesh = new TriangleMesh2<Point>(device, faces, vertices);
            var result = new Geometry(device, SceneFlags.Dynamic, TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8) { { lineMesh, MeshFlags.Static } };
            return result;
        }

        /// <summary>
        /// Same layout as the prism builder with a chosen ring size. Each pair adds 2·segments ring
        /// vertices plus two centres, and 4·segments triangles. With the default of 4, theta steps
        /// through 0, 90, 180 and 270 degrees, giving a square cross-section with its corners
        /// radius from the axis. With 6 segments, each pair adds 14 vertices and 24 triangles.
        /// </summary>
        public static Embree.Geometry BuildLineSegmentsTubeGeometry(Device device, List<SlimDX.Vector3> rawPoints, float radius, int segments = 4)
        {
            if (rawPoints == null || rawPoints.Count < 2 || (rawPoints.Count & 1) != 0)
                return null;

            var vertices = new List<Point>();
            var faces = new List<int>();
            var lineCount = rawPoints.Count / 2;
            for (var lineIndex = 0; lineIndex < lineCount; lineIndex++)
            {
                var start = rawPoints[lineIndex * 2];
                var end = rawPoints[lineIndex * 2 + 1];
                var axis = end - start;
                var axisLength = axis.Length();
                if (axisLength < 1e-6f)
                    continue;

                axis /= axisLength;

                // Falls back to X when the axis is nearly parallel to Y, which keeps the cross
                // product below from collapsing toward zero.
                var reference = Math.Abs(axis.Y) < 0.99f ? new SlimDX.Vector3(0f, 1f, 0f) : new SlimDX.Vector3(1f, 0f, 0f);
                var tangent = SlimDX.Vector3.Normalize(SlimDX.Vector3.Cross(reference, axis));
                var bitangent = SlimDX.Vector3.Cross(axis, tangent);

                var startIndex = vertices.Count;
                for (var p = 0; p < 2; p++)
                {
                    var basePoint = p == 0 ? start : end;
                    for (var segment = 0; segment < segments; segment++)
                    {
                        var theta = segment * 2f * 3.14159265f / segments;
                        var dx = (float)Math.Cos(theta) * radius;
                        var dy = (float)Math.Sin(theta) * radius;
                        var offset = tangent * dx + bitangent * dy;
                        vertices.Add(new Point(basePoint.X + offset.X, basePoint.Y + offset.Y, basePoint.Z + offset.Z));
                    }
                }

                // The centres follow both rings, so each kept pair occupies a block of 2·segments
                // + 2 vertices.
                var startCenter = vertices.Count;
                vertices.Add(new Point(start.X, start.Y, start.Z));

                var endCenter = vertices.Count;
                vertices.Add(new Point(end.X, end.Y, end.Z));

                var startRing = startIndex;
                // The end ring starts right after the start ring. For 4 segments and the first
                // kept pair, the start ring is 0..3, the end ring 4..7 and the centres 8 and 9.
                var endRing = startIndex + segments;
                for (var segment = 0; segment < segments; segment++)
                {
                    // Wraps the last ring vertex back to the first to close the tube: with 4
                    // segments, segment 3 pairs with 0.
                    var nextSegment = (segment + 1) % segments;
                    var a0 = startRing + segment;
                    var a1 = startRing + nextSegment;
                    var b0 = endRing + segment;
                    var b1 = endRing + nextSegment;

                    faces.Add(a0);
                    faces.Add(a1);
                    faces.Add(b0);
                    faces.Add(a1);
                    faces.Add(b1);
                    faces.Add(b0);

                    faces.Add(startCenter);
                    faces.Add(startRing + nextSegment);
                    faces.Add(startRing + segment);

                    faces.Add(endCenter);
                    faces.Add(endRing + segment);
                    faces.Add(endRing + nextSegment);
                }
            }

            var lineMesh = new TriangleMesh2<Point>(device, faces, vertices);
            var result = new Geometry(device, SceneFlags.Dynamic, TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8){ { lineMesh, MeshFlags.Static } };
            return result;
        }
        /// <summary>
        /// Builds the same side walls as BuildLineSegmentsTubeGeometry but without centre points or
        /// caps, so the ends stay open. Each pair adds 2·segments vertices and 2·segments
        /// triangles. It also appends every ring point to ModelDesigner.testPtsBold and three
        /// points per triangle to ModelDesigner.testLinePts. Neither collection is cleared here.
        /// </summary>
        public static Embree.Geometry BuildLineSegmentsTubeGeometry_OpenHole(Device device, List<SlimDX.Vector3> rawPoints, float radius, int segments = 4)
        {
            if (rawPoints == null || rawPoints.Count < 2 || (rawPoints.Count & 1) != 0)
                return null;

            var vertices = new List<Point>();
            var faces = new List<int>();
            var lineCount = rawPoints.Count / 2;
            for (var lineIndex = 0; lineIndex < lineCount; lineIndex++)
            {
                var start = rawPoints[lineIndex * 2];
                var end = rawPoints[lineIndex * 2 + 1];
                var axis = end - start;
                var axisLength = axis.Length();
                if (axisLength < 1e-6f)
                    continue;

                axis /= axisLength;

                var reference = Math.Abs(axis.Y) < 0.99f ? new SlimDX.Vector3(0f, 1f, 0f) : new SlimDX.Vector3(1f, 0f, 0f);
                var tangent = SlimDX.Vector3.Normalize(SlimDX.Vector3.Cross(reference, axis));
                var bitangent = SlimDX.Vector3.Cross(axis, tangent);

                var startIndex = vertices.Count;
                for (var p = 0; p < 2; p++)
                {
                    var basePoint = p == 0 ? start : end;
                    for (var segment = 0; segment < segments; segment++)
                    {
                        var theta = segment * 2f * 3.14159265f / segments;
                        var dx = (float)Math.Cos(theta) * radius;
                        var dy = (float)Math.Sin(theta) * radius;
                        var offset = tangent * dx + bitangent * dy;
                        ModelDesigner.testPtsBold.Add(basePoint + offset);
                        vertices.Add(new Point(basePoint.X + offset.X, basePoint.Y + offset.Y, basePoint.Z + offset.Z));
                    }
                }

                // With no centres, the ring blocks are contiguous: the k-th kept pair's start ring
                // begins at index 2·segments·k.
                var startRing = startIndex;
                var endRing = startIndex + segments;
                for (var segment = 0; segment < segments; segment++)
                {
                    var nextSegment = (segment + 1) % segments;
                    var a0 = startRing + segment;
                    var a1 = startRing + nextSegment;
                    var b0 = endRing + segment;
                    var b1 = endRing + nextSegment;

                    faces.Add(a0);
                    faces.Add(a1);
                    faces.Add(b0);
                    faces.Add(a1);
                    faces.Add(b1);
                    faces.Add(b0);

                    // These six points mirror the two triangles just added, corner for corner.
                    // They are read back from vertices, so they match the mesh exactly.
                    ModelDesigner.testLinePts.Add(new SlimDX.Vector3(vertices[a0].X, vertices[a0].Y, vertices[a0].Z));
                    ModelDesigner.testLinePts.Add(new SlimDX.Vector3(vertices[a1].X, vertices[a1].Y, vertices[a1].Z));
                    ModelDesigner.testLinePts.Add(new SlimDX.Vector3(vertices[b0].X, vertices[b0].Y, vertices[b0].Z));

                    ModelDesigner.testLinePts.Add(new SlimDX.Vector3(vertices[a1].X, vertices[a1].Y, vertices[a1].Z));
                    ModelDesigner.testLinePts.Add(new SlimDX.Vector3(vertices[b1].X, vertices[b1].Y, vertices[b1].Z));
                    ModelDesigner.testLinePts.Add(new SlimDX.Vector3(vertices[b0].X, vertices[b0].Y, vertices[b0].Z));



                }
            }

            var lineMesh = new TriangleMesh2<Point>(device, faces, vertices);
            var result = new Geometry(device, SceneFlags.Dynamic, TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8) { { lineMesh, MeshFlags.Static } };
            return result;
        }

        /// <summary>
        /// Treats points as one connected polyline rather than as pairs. It adds one ring of
        /// segments vertices per point and a band of quads between each neighbouring pair of rings,
        /// with no caps. N points give N·segments vertices and 2·(N−1)·segments triangles; for
        /// example, 3 points with 4 segments give 12 vertices and 16 triangles. A null list or
        /// fewer than two points returns null.
        /// </summary>
        public static Geometry BuildLineTubeGeometry(Device device, List<SlimDX.Vector3> points, float radius, int segments = 4)
        {
            var verts = new List<Point>();
            var faces = new List<int>();
            if (points == null || points.Count < 2)
                return null;

            for (int i = 0; i < points.Count; i++)
            {
                var p = points[i];
                SlimDX.Vector3 tangent;
                // End points use their single neighbouring segment. For interior points the two
                // differences summed here cancel p, leaving points[i+1] − points[i−1], the sum of
                // both adjoining segment vectors.
                if (i == 0)
                    tangent = Vector3.Normalize(points[1] - p);
                else if (i == points.Count - 1)
                    tangent = Vector3.Normalize(p - points[i - 1]);
                else
                    tangent = Vector3.Normalize(points[i + 1] - p + (p - points[i - 1]));

                // Each point builds its own frame from its own tangent. The quads below join
                // vertex s of one ring to vertex s of the next, so a switch of reference axis
                // between neighbouring points rotates the band that connects them.
                var reference = Math.Abs(tangent.Y) < 0.99f
                    ? new SlimDX.Vector3(0f, 1f, 0f)
                    : new SlimDX.Vector3(1f, 0f, 0f);
                var tangent2 = Vector3.Normalize(Vector3.Cross(reference, tangent));
                var bitangent = Vector3.Cross(tangent, tangent2);

                for (int s = 0; s < segments; s++)
                {
                    float theta = s * 2 * (float)Math.PI / segments;
                    float dx = (float)Math.Cos(theta) * radius;
                    float dy = (float)Math.Sin(theta) * radius;

                    var offset = tangent2 * dx + bitangent * dy;
                    verts.Add(new Point((p.X + offset.X), (p.Y + offset.Y), (p.Z + offset.Z)));
                }
            }

            for (int i = 0; i < points.Count - 1; i++)
            {
                // Ring i occupies indices i·segments to i·segments + segments − 1, in the order
                // the loop above appended them.
                int thisStart = i * segments;
                int nextStart = (i + 1) * segments;

                for (int s = 0; s < segments; s++)
                {
                    // Wraps the last vertex of each ring back to the first so every band closes
                    // around the tube.
                    int nextS = (s + 1) % segments;

                    int v0 = thisStart + s;
                    int v1 = thisStart + nextS;
                    int v2 = nextStart + s;
                    int v3 = nextStart + nextS;

                    faces.Add(v0); faces.Add(v1); faces.Add(v2);
                    faces.Add(v1); faces.Add(v3); faces.Add(v2);
                }
            }

            var lineMesh = new TriangleMesh2<Point>(device, faces, verts);
            var result = new Geometry(device, SceneFlags.Dynamic, TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8) { { lineMesh, MeshFlags.Static } };

            return result;
        }

        /// <summary>
        /// Turns each input point into a tetrahedron: an apex radius above on Y and three base
        /// corners radius below, offset on X and Z. Each point adds 4 vertices and 4 triangles (12
        /// indices). For point (0,0,0) and radius 1 the corners are (0,1,0), (−1,−1,−1), (1,−1,−1)
        /// and (0,−1,1). There is no count check: an empty list reaches TriangleMesh2 with empty
        /// lists, and a null list throws in the foreach.
        /// </summary>
        public static Embree.Geometry BuildPointDiamondGeometry(Device device, List<Point> rawPoints,float radius)
        {
            List<int> faces = new List<int>();
            var vertices = new List<Point>();
            var offset = 0;
            foreach (var p in rawPoints)
            {
                // 上顶点（沿Y轴正方向）
                vertices.Add(new Point(p.X, p.Y + radius    , p.Z));
                vertices.Add(new Point(p.X - radius    , p.Y - radius    , p.Z - radius    ));
                vertices.Add(new Point(p.X + radius    , p.Y - radius    , p.Z - radius    ));
                vertices.Add(new Point(p.X             , p.Y - radius    , p.Z + radius   ));

                // The three side faces share the apex at offset+0, and the fourth face, (1,2,3),
                // is the base.
                faces.Add(offset + 0); faces.Add(offset + 1); faces.Add(offset + 3);
                faces.Add(offset + 0); faces.Add(offset + 3); faces.Add(offset + 2);
                faces.Add(offset + 0); faces.Add(offset + 2); faces.Add(offset + 1);
                faces.Add(offset + 1); faces.Add(offset + 2); faces.Add(offset + 3);


                // Advancing by 4 makes each point's indices address only its own four vertices.
                offset += 4;

            }

            var lineMesh = new TriangleMesh2<Point>(device, faces, vertices);
            var result = new Geometry(device, SceneFlags.Dynamic, TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8) { { lineMesh, MeshFlags.Static } };
           
            return result;
        }

        Matrix transform;
        Matrix inverseTranspose;
        readonly Embree.Geometry geometry;
        public readonly object objSrc;
        /// <summary>
        /// Lookup arrays stored exactly as passed by the latest AddMesh call. A later call replaces
        /// them rather than appending.
        /// </summary>
        public int[] facePolyIndices,faceInPolyIndices;
        public bool hidden = false;

        public Geometry Geometry
        {
            get { return geometry; }
        }

        public bool Enabled
        {
            get;
            set;
        }

        public uint InstanceID
        {
            get;
            set;
        }

        public IMaterial Material(Embree.IMesh mesh)
        {
            return materials[mesh];
        }

        public IEmbreeMatrix Transform
        {
            get { return transform; }
        }

        private readonly Dictionary<IMesh, IMaterial> materials = new Dictionary<IMesh, IMaterial>();

        /// <summary>
        /// Reads the twelve floats row by row into r0..r3 as in the other classes. The geometry
        /// starts empty with the Dynamic flag.
        /// </summary>
        public Model(object objSrc, Device device, float m11, float m12, float m13,
                     float m21, float m22, float m23,
                     float m31, float m32, float m33,
                     float m41, float m42, float m43)
        {
            this.objSrc = objSrc;

            var r0 = new Vector(m11, m12, m13);
            var r1 = new Vector(m21, m22, m23);
            var r2 = new Vector(m31, m32, m33);
            var r3 = new Vector(m41, m42, m43);

            Enabled = true;
            transform = new Matrix(r0, r1, r2, r3);
            inverseTranspose = Matrix.InverseTranspose(transform);

            var t = TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8;
            geometry = new Geometry(device, SceneFlags.Dynamic, t);
        }

        /// <summary>
        /// Builds the geometry directly from verticesIn instead of starting empty, with both shapes
        /// sized by pixelRadius. With isForEdge the array is read as start/end pairs and each pair
        /// becomes a triangular prism; otherwise each vertex becomes a tetrahedron. The prism
        /// builder returns null for an odd or short array, which leaves geometry null; Dispose
        /// checks for that case.
        /// </summary>
        public Model(object objSrc, Device device, float m11, float m12, float m13,
                     float m21, float m22, float m23,
                     float m31, float m32, float m33,
                     float m41, float m42, float m43, VECTOR[] verticesIn,float pixelRadius,bool isForEdge)
        {
            this.objSrc = objSrc;

            var r0 = new Vector(m11, m12, m13);
            var r1 = new Vector(m21, m22, m23);
            var r2 = new Vector(m31, m32, m33);
            var r3 = new Vector(m41, m42, m43);

            Enabled = true;
            transform = new Matrix(r0, r1, r2, r3);
            inverseTranspose = Matrix.InverseTranspose(transform);

         
            Embree.Geometry result;
            if (isForEdge)
            {
                var totalVCount = verticesIn.Length;
                var verts = new List<SlimDX.Vector3>(totalVCount);
                for (var i = 0; i < totalVCount; i++)
                    verts.Add(new SlimDX.Vector3() { X = verticesIn[i].X, Y = verticesIn[i].Y, Z = verticesIn[i].Z });
                result = BuildLineSegmentsTriPrismGeometry(device, verts, pixelRadius);
            }
            else
            {
                var totalVCount = verticesIn.Length;
                var verts = new List<Point>(totalVCount);
                for (var i = 0; i < totalVCount; i++)
                    verts.Add(new Point() { X = verticesIn[i].X, Y = verticesIn[i].Y, Z = verticesIn[i].Z });
                result = BuildPointDiamondGeometry(device, verts, pixelRadius);
            }

            geometry = result;

        }

        /// <summary>
        /// Takes an existing Matrix. objSrc stays null and the empty geometry uses the Dynamic
        /// flag.
        /// </summary>
        public Model(Device device, Matrix transform)
        {
            Enabled = true;
            this.transform = transform;
            inverseTranspose = Matrix.InverseTranspose(transform);

            var t = TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8;
            geometry = new Geometry(device, SceneFlags.Dynamic, t);
        }

        /// <summary>
        /// Replaces both matrices together so CorrectNormal keeps using the matching inverse
        /// transpose.
        /// </summary>
        public void SetTransform(Matrix transform)
        {
            this.transform = transform;
            inverseTranspose = Matrix.InverseTranspose(transform);
        }

        public void AddMesh(IMesh mesh, IMaterial material)
        {
            geometry.Add(mesh, MeshFlags.Deformable);
            materials.Add(mesh, material);
        }

        /// <summary>
        /// Uses the same x,y,z triplet packing as the other raw AddMesh methods, but builds a
        /// triangle mesh, so each run of three indices forms one triangle. The mesh is added
        /// Deformable and registered with a new Diffuse material, colour (0.95, 0.85, 0.05) scaled
        /// by 0.318, so Material returns it for this mesh.
        /// </summary>
        public void AddMesh(Device device, float[] verticesIn, int[] indicesIn, int[] facePolyIndices, int[] faceInPolyIndices)
        {
            var physicalVertexCount = (int)(verticesIn.Length / 3);
            var vertices = new List<Point>(physicalVertexCount);
            for (var i = 0; i < physicalVertexCount; i++)
                vertices.Add(new Point(verticesIn[i * 3 + 0], verticesIn[i * 3 + 1], verticesIn[i * 3 + 2]));
            var indices = new List<int>(indicesIn.Length);
            indices.AddRange(indicesIn);
            this.facePolyIndices = facePolyIndices;
            this.faceInPolyIndices = faceInPolyIndices;
            var r = new TriangleMesh2<Point>(device, indices, vertices);

            var diffuse = new Diffuse(new Vector(0.95f, 0.85f, 0.05f) * 0.318f);
            geometry.Add(r, MeshFlags.Deformable);
            materials.Add(r, diffuse);
        }
        /// <summary>
        /// Runs the same steps as AddMesh, but collects the vertices as IEmbreePoint and builds a
        /// TriangleMesh instead of a TriangleMesh2&lt;Point&gt;.
        /// </summary>
        public void AddMesh_Old(Device device, float[] verticesIn, int[] indicesIn, int[] facePolyIndices, int[] faceInPolyIndices)
        {

            // Process vertices
            var vertices = new List<Embree.IEmbreePoint>(verticesIn.Length / 3);
            for (var i = 0; i < verticesIn.Length / 3; i++)
                vertices.Add(new Point(verticesIn[i * 3 + 0], verticesIn[i * 3 + 1], verticesIn[i * 3 + 2]));

            // Process indices
            var indices = new List<int>(indicesIn.Length);
            indices.AddRange(indicesIn);
            this.facePolyIndices = facePolyIndices;
            this.faceInPolyIndices = faceInPolyIndices;

            // Process the mesh
            var r = new TriangleMesh(device, indices, vertices);

            // Determine the material for the mesh
            var diffuse = new Diffuse(new Vector(0.95f, 0.85f, 0.05f) * 0.318f);
            // Create the geometry and add the mesh into it
            geometry.Add(r, MeshFlags.Deformable);
            // Bookeeping to tell us what the material is for the mesh
            materials.Add(r, diffuse);
        }

        /// <summary>
        /// Multiplies by the cached inverse transpose so normals stay perpendicular under
        /// non-uniform scaling, then renormalizes the result.
        /// </summary>
        public Vector CorrectNormal(Vector normal)
        {
            return (inverseTranspose * normal).Normalize();
        }

        #region IDisposable
        /// <summary>
        /// Dispose(false) releases nothing, so only an explicit Dispose frees the geometry.
        /// </summary>
        ~Model()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// geometry is null when the point-based constructor was given a null result by the pair
        /// builder, so it is checked before disposal.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && geometry != null)
            {
                geometry.Dispose();
            }
        }
        #endregion
    }
}
