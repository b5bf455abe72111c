// Stand-in for SlimDX.Direct3D9: the frame hierarchy and skinning data holders (Frame, MeshContainer,
// IAllocateHierarchy, SkinInfo, BoneCombination) and a keyframe-free AnimationController/AnimationSet that
// keep their tracks and time. Frame and MeshContainer are subclassed by the program.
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

        /// <summary>Writes the hierarchy (frames, transforms, meshes with normals, texture coordinates and materials) as a text X file.</summary>
        public static Result SaveHierarchyToFile(string fileName, XFileFormat format, Frame root, AnimationController animationController, object userDataSaver)
        {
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

    /// <summary>A named set of animations with a period; the stand-in holds no keyframes.</summary>
    public class AnimationSet : IDisposable
    {
        private readonly string[] animationNames;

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
        public double GetPeriodicPosition(double position) { return this.Period > 0 ? position % this.Period : 0; }
        public void Dispose() { }
    }

    /// <summary>Holds the registered animation sets, the set on each track and the track positions; time advances, nothing is sampled.</summary>
    public class AnimationController : IDisposable
    {
        private readonly List<AnimationSet> sets = new List<AnimationSet>();
        private readonly AnimationSet[] tracks;
        private readonly double[] positions;

        public AnimationController(int maxAnimationOutputs, int maxAnimationSets, int maxTracks, int maxEvents)
        {
            this.MaxAnimationSets = maxAnimationSets;
            this.tracks = new AnimationSet[Math.Max(1, maxTracks)];
            this.positions = new double[this.tracks.Length];
        }

        public int MaxAnimationSets { get; private set; }
        public int AnimationSetCount { get { return this.sets.Count; } }
        public int TrackCount { get { return this.tracks.Length; } }
        public double Time { get; private set; }

        public Result RegisterAnimationSet(AnimationSet set) { this.sets.Add(set); return ResultCode.Success; }
        public Result UnregisterAnimationSet(AnimationSet set) { this.sets.Remove(set); return ResultCode.Success; }
        public AnimationSet GetAnimationSet(int index) { return this.sets[index]; }
        public AnimationSet GetTrackAnimationSet(int track) { return this.tracks[track]; }

        public Result SetTrackAnimationSet(int track, AnimationSet set)
        {
            this.tracks[track] = set;
            return ResultCode.Success;
        }

        public Result SetTrackPosition(int track, double position) { this.positions[track] = position; return ResultCode.Success; }
        public double GetTrackPosition(int track) { return this.positions[track]; }

        public Result AdvanceTime(double time, object handler)
        {
            this.Time += time;
            for (int i = 0; i < this.positions.Length; i++) this.positions[i] += time;
            return ResultCode.Success;
        }

        public Result ResetTime() { this.Time = 0; return ResultCode.Success; }
        public void Dispose() { }
    }
}
