// Stand-in for SlimDX.Direct3D9: the frame hierarchy and skinning data holders (Frame, MeshContainer,
// IAllocateHierarchy, SkinInfo, BoneCombination), the hierarchy loader of text X files, and an
// AnimationController/AnimationSet that keep their tracks and time and, for sets read from a file, move the
// registered frames by their keys. Frame and MeshContainer are subclassed by the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SlimDX.Direct3D9
{
    public interface IAllocateHierarchy
    {
        Frame CreateFrame(string name);
        MeshContainer CreateMeshContainer(string name, MeshData meshData, ExtendedMaterial[] materials, EffectInstance[] effectInstances, int[] adjacency, SkinInfo skinInfo);
        void DestroyFrame(Frame frame);
        void DestroyMeshContainer(MeshContainer container);
    }

    public class Frame
    {
        public Frame()
        {
            this.TransformationMatrix = Matrix.Identity;
        }

        public virtual string Name { get; set; }
        public virtual Matrix TransformationMatrix { get; set; }
        public virtual MeshContainer MeshContainer { get; set; }
        public virtual Frame FirstChild { get; set; }
        public virtual Frame Sibling { get; set; }

        /// <summary>Adds the child at the end of this frame's child list.</summary>
        public void AppendChild(Frame child)
        {
            if (this.FirstChild == null)
            {
                this.FirstChild = child;
                return;
            }
            Frame last = this.FirstChild;
            while (last.Sibling != null) last = last.Sibling;
            last.Sibling = child;
        }

        public Frame FindChild(string name)
        {
            if (this.Name == name) return this;
            Frame found = this.FirstChild != null ? this.FirstChild.FindChild(name) : null;
            return found ?? (this.Sibling != null ? this.Sibling.FindChild(name) : null);
        }

        /// <summary>Reads the frames, meshes and animation sets of a text X file, as D3DXLoadMeshHierarchyFromX does.</summary>
        public static Frame LoadHierarchyFromX(Device device, string fileName, MeshFlags options, IAllocateHierarchy allocator, object userDataLoader, out AnimationController animationController)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                return LoadHierarchyFromX(device, stream, options, allocator, userDataLoader, out animationController);
            }
        }

        /// <summary>
        /// The device, options and userDataLoader are not used here; D3DX creates the meshes on the
        /// device with those options and passes user data to the loader.
        /// </summary>
        public static Frame LoadHierarchyFromX(Device device, Stream stream, MeshFlags options, IAllocateHierarchy allocator, object userDataLoader, out AnimationController animationController)
        {
            return XFile.ReadHierarchy(device, stream, options, allocator, out animationController);
        }

        /// <summary>Lets the controller move the named frames of the hierarchy.</summary>
        public static void RegisterNamedMatrices(Frame root, AnimationController controller)
        {
            for (Frame f = root; f != null; f = f.Sibling)
            {
                if (f.Name != null) controller.outputs[f.Name] = f;
                if (f.FirstChild != null) RegisterNamedMatrices(f.FirstChild, controller);
            }
        }

        /// <summary>Writes the hierarchy (frames, transforms, meshes with normals, texture coordinates and materials) as a text X file.</summary>
        public static Result SaveHierarchyToFile(string fileName, XFileFormat format, Frame root, AnimationController animationController, object userDataSaver)
        {
            // The format, animationController and userDataSaver are ignored: the file is always
            // written as text and holds no animation sets, whereas D3DX writes the chosen format
            // and the controller's sets.
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                XFile.WriteHierarchy(writer, root);
            }
            return ResultCode.Success;
        }
    }

    public class MeshContainer
    {
        private ExtendedMaterial[] materials = new ExtendedMaterial[0];
        private EffectInstance[] effects = new EffectInstance[0];
        private int[] adjacency = new int[0];

        public virtual string Name { get; set; }
        public virtual MeshData MeshData { get; set; }
        public virtual SkinInfo SkinInfo { get; set; }
        public virtual MeshContainer NextMeshContainer { get; set; }

        public ExtendedMaterial[] GetMaterials() { return this.materials; }
        public void SetMaterials(ExtendedMaterial[] value) { this.materials = value ?? new ExtendedMaterial[0]; }
        public EffectInstance[] GetEffects() { return this.effects; }
        public void SetEffects(EffectInstance[] value) { this.effects = value ?? new EffectInstance[0]; }
        public int[] GetAdjacency() { return this.adjacency; }
        public void SetAdjacency(int[] value) { this.adjacency = value ?? new int[0]; }
    }

    public class BoneCombination
    {
        public int AttributeId { get; set; }
        public int FaceStart { get; set; }
        public int FaceCount { get; set; }
        public int VertexStart { get; set; }
        public int VertexCount { get; set; }
        public int[] BoneIds { get; set; }
    }

    /// <summary>Bones of a skinned mesh: names, offset matrices and the vertices/weights each bone moves.</summary>
    public class SkinInfo : Resource
    {
        private readonly string[] names;
        private readonly Matrix[] offsets;
        private readonly int[][] vertices;
        private readonly float[][] weights;

        public SkinInfo(int vertexCount, VertexFormat vertexFormat, int boneCount)
        {
            this.VertexCount = vertexCount;
            this.VertexFormat = vertexFormat;
            this.BoneCount = boneCount;
            this.names = new string[boneCount];
            this.offsets = Enumerable.Repeat(Matrix.Identity, boneCount).ToArray();
            this.vertices = Enumerable.Repeat(new int[0], boneCount).ToArray();
            this.weights = Enumerable.Repeat(new float[0], boneCount).ToArray();
        }

        public int VertexCount { get; private set; }
        public int BoneCount { get; private set; }
        public VertexFormat VertexFormat { get; private set; }

        public string GetBoneName(int bone) { return this.names[bone]; }
        public Result SetBoneName(int bone, string name) { this.names[bone] = name; return ResultCode.Success; }
        public Matrix GetBoneOffsetMatrix(int bone) { return this.offsets[bone]; }
        public Result SetBoneOffsetMatrix(int bone, Matrix transform) { this.offsets[bone] = transform; return ResultCode.Success; }
        public int GetBoneInfluenceCount(int bone) { return this.vertices[bone].Length; }

        public Result GetBoneInfluence(int bone, out int[] vertices, out float[] weights)
        {
            vertices = (int[])this.vertices[bone].Clone();
            weights = (float[])this.weights[bone].Clone();
            return ResultCode.Success;
        }

        public Result SetBoneInfluence(int bone, int[] vertices, float[] weights)
        {
            this.vertices[bone] = (int[])vertices.Clone();
            this.weights[bone] = (float[])weights.Clone();
            return ResultCode.Success;
        }

        /// <summary>The largest number of distinct bones acting on the three vertices of one face.</summary>
        public int GetMaxFaceInfluences(IndexBuffer indexBuffer, int faceCount)
        {
            List<int>[] bonesOf = new List<int>[this.VertexCount];
            for (int b = 0; b < this.BoneCount; b++)
            {
                foreach (int v in this.vertices[b])
                {
                    if (v < 0 || v >= bonesOf.Length) continue;
                    (bonesOf[v] ?? (bonesOf[v] = new List<int>())).Add(b);
                }
            }
            bool sixteenBit = indexBuffer.Description.Format != Format.Index32;
            int max = 0;
            for (int f = 0; f < faceCount; f++)
            {
                HashSet<int> bones = new HashSet<int>();
                for (int k = 0; k < 3; k++)
                {
                    int i = 3 * f + k;
                    int v = sixteenBit ? BitConverter.ToUInt16(indexBuffer.data, 2 * i) : BitConverter.ToInt32(indexBuffer.data, 4 * i);
                    if (v < bonesOf.Length && bonesOf[v] != null) bones.UnionWith(bonesOf[v]);
                }
                max = Math.Max(max, bones.Count);
            }
            return max;
        }

        /// <summary>The stand-in has no skinning converter; callers build blended meshes themselves.</summary>
        public Mesh ConvertToBlendedMesh(Mesh mesh, int[] adjacency, out int maxVertexInfluence, out BoneCombination[] boneCombinationTable)
        {
            throw new NotSupportedException("SkinInfo.ConvertToBlendedMesh is not available in the SlimDX stand-in.");
        }

        public Mesh ConvertToIndexedBlendedMesh(Mesh mesh, int paletteSize, int[] adjacency, out int maxVertexInfluence, out BoneCombination[] boneCombinationTable)
        {
            throw new NotSupportedException("SkinInfo.ConvertToIndexedBlendedMesh is not available in the SlimDX stand-in.");
        }

        public Mesh ConvertToIndexedBlendedMesh(Mesh mesh, int paletteSize, int[] adjacency, out int[] faceRemap, out int[] vertexRemap, out int maxVertexInfluence, out BoneCombination[] boneCombinationTable)
        {
            throw new NotSupportedException("SkinInfo.ConvertToIndexedBlendedMesh is not available in the SlimDX stand-in.");
        }
    }

    /// <summary>A named set of animations with a period; sets read from a file hold each animation's keys (times in seconds).</summary>
    public class AnimationSet : IDisposable
    {
        private readonly string[] animationNames;
        internal Keys[] keys;

        internal class Keys
        {
            public readonly SortedList<double, Quaternion> Rotation = new SortedList<double, Quaternion>();
            public readonly SortedList<double, Vector3> Scale = new SortedList<double, Vector3>();
            public readonly SortedList<double, Vector3> Translation = new SortedList<double, Vector3>();
            public readonly SortedList<double, Matrix> Transform = new SortedList<double, Matrix>();
        }

        /// <summary>The keys around the time and how far it lies between them (0 to 1).</summary>
        private static bool Around<T>(SortedList<double, T> keys, double time, out T a, out T b, out float t)
        {
            a = b = default(T);
            t = 0f;
            if (keys.Count == 0) return false;
            int i = 0;
            while (i + 1 < keys.Count && keys.Keys[i + 1] <= time) i++;
            a = keys.Values[i];
            b = i + 1 < keys.Count ? keys.Values[i + 1] : a;
            double span = i + 1 < keys.Count ? keys.Keys[i + 1] - keys.Keys[i] : 0;
            t = span > 0 ? (float)Math.Max(0, Math.Min(1, (time - keys.Keys[i]) / span)) : 0f;
            return true;
        }

        /// <summary>The local matrix of the animation at the time (linear between keys), or null without keys.</summary>
        internal Matrix? Sample(int animation, double time)
        {
            if (this.keys == null || animation >= this.keys.Length) return null;
            Keys k = this.keys[animation];
            Matrix ma, mb;
            float t;
            if (Around(k.Transform, time, out ma, out mb, out t)) return Matrix.Lerp(ma, mb, t);
            Vector3 sa, sb, pa, pb;
            Quaternion qa, qb;
            bool any = false;
            Matrix m = Matrix.Identity;
            if (Around(k.Scale, time, out sa, out sb, out t)) { m = Matrix.Scaling(Vector3.Lerp(sa, sb, t)); any = true; }
            if (Around(k.Rotation, time, out qa, out qb, out t))
            {
                float sign = qa.X * qb.X + qa.Y * qb.Y + qa.Z * qb.Z + qa.W * qb.W < 0 ? -1f : 1f;
                Quaternion q = new Quaternion(qa.X + (sign * qb.X - qa.X) * t, qa.Y + (sign * qb.Y - qa.Y) * t, qa.Z + (sign * qb.Z - qa.Z) * t, qa.W + (sign * qb.W - qa.W) * t);
                float length = (float)Math.Sqrt(q.X * q.X + q.Y * q.Y + q.Z * q.Z + q.W * q.W);
                if (length > 0) m = m * Matrix.RotationQuaternion(new Quaternion(q.X / length, q.Y / length, q.Z / length, q.W / length));
                any = true;
            }
            if (Around(k.Translation, time, out pa, out pb, out t)) { m = m * Matrix.Translation(Vector3.Lerp(pa, pb, t)); any = true; }
            return any ? m : (Matrix?)null;
        }

        public AnimationSet(string name, double period, params string[] animationNames)
        {
            this.Name = name;
            this.Period = period;
            this.animationNames = animationNames ?? new string[0];
        }

        public string Name { get; private set; }
        public double Period { get; private set; }
        public int AnimationCount { get { return this.animationNames.Length; } }
        public string GetAnimationName(int index) { return this.animationNames[index]; }
        /// <summary>
        /// Always wraps the position as a loop, and gives 0 when the period is zero or negative; a
        /// D3DX keyframed set also clamps or ping-pongs depending on its playback type.
        /// </summary>
        public double GetPeriodicPosition(double position) { return this.Period > 0 ? position % this.Period : 0; }
        public void Dispose() { }
    }

    /// <summary>
    /// Holds the registered animation sets, the set on each track and the track positions; advancing the time
    /// poses the registered frames that the sets on the tracks animate.
    /// </summary>
    public class AnimationController : IDisposable
    {
        private readonly List<AnimationSet> sets = new List<AnimationSet>();
        internal readonly Dictionary<string, Frame> outputs = new Dictionary<string, Frame>();
        private readonly AnimationSet[] tracks;
        private readonly double[] positions;
        private readonly bool[] disabled;

        /// <summary>
        /// The maxAnimationOutputs and maxEvents limits are ignored, so any number of frames can be
        /// registered as outputs; a track count of zero or less still gives one track.
        /// </summary>
        public AnimationController(int maxAnimationOutputs, int maxAnimationSets, int maxTracks, int maxEvents)
        {
            this.MaxAnimationSets = maxAnimationSets;
            this.tracks = new AnimationSet[Math.Max(1, maxTracks)];
            this.positions = new double[this.tracks.Length];
            this.disabled = new bool[this.tracks.Length];
        }

        public int MaxAnimationSets { get; private set; }
        public int AnimationSetCount { get { return this.sets.Count; } }
        public int TrackCount { get { return this.tracks.Length; } }
        public double Time { get; private set; }

        /// <summary>
        /// The stub accepts any number of sets and never checks MaxAnimationSets, while D3DX fails
        /// a registration beyond the maximum.
        /// </summary>
        public Result RegisterAnimationSet(AnimationSet set) { this.sets.Add(set); return ResultCode.Success; }
        public Result UnregisterAnimationSet(AnimationSet set) { this.sets.Remove(set); return ResultCode.Success; }
        public AnimationSet GetAnimationSet(int index) { return this.sets[index]; }
        public AnimationSet GetTrackAnimationSet(int track) { return this.tracks[track]; }

        public Result SetTrackAnimationSet(int track, AnimationSet set)
        {
            this.tracks[track] = set;
            return ResultCode.Success;
        }

        /// <summary>The set on a disabled track moves no frame when the time advances.</summary>
        public Result DisableTrack(int track) { this.disabled[track] = true; return ResultCode.Success; }

        public Result SetTrackPosition(int track, double position) { this.positions[track] = position; return ResultCode.Success; }
        public double GetTrackPosition(int track) { return this.positions[track]; }

        /// <summary>
        /// Each track's position grows by the full time, with no track speed, and each set poses
        /// its frames outright with no track weights or blending, so a later track overwrites a
        /// frame that an earlier track posed in the same call; D3DX scales by track speed and
        /// blends the enabled tracks by weight. The handler is ignored, so no callback keys fire.
        /// </summary>
        public Result AdvanceTime(double time, object handler)
        {
            this.Time += time;
            for (int i = 0; i < this.positions.Length; i++)
            {
                this.positions[i] += time;
                AnimationSet set = this.disabled[i] ? null : this.tracks[i];
                for (int a = 0; set != null && a < set.AnimationCount; a++)
                {
                    Frame frame;
                    Matrix? m = this.outputs.TryGetValue(set.GetAnimationName(a), out frame) ? set.Sample(a, set.GetPeriodicPosition(this.positions[i])) : null;
                    if (m.HasValue) frame.TransformationMatrix = m.Value;
                }
            }
            return ResultCode.Success;
        }

        public Result ResetTime() { this.Time = 0; return ResultCode.Success; }
        public void Dispose() { }
    }
}
