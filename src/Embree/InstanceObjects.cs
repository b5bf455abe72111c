using System;

namespace Embree
{
    /// <summary>
    /// Defines behavior shared by instance classes derived from IInstance.
    /// </summary>
    public interface IInstance
    {
        /// <summary>
        /// The geometry associated with the instance.
        /// </summary>
        Geometry Geometry { get; }
        /// <summary>
        /// Whether the instance is enabled.
        /// </summary>
        bool Enabled { get; }
        /// <summary>
        /// Embree instance ID.
        /// </summary>
        uint InstanceID { get; set; }
        /// <summary>
        /// The transform associated with the instance.
        /// </summary>
        IEmbreeMatrix Transform { get; }
    }

    /// <summary>
    /// Defines behavior shared by mesh classes derived from IMesh.
    /// </summary>
    public interface IMesh
    {
        /// <summary>
        /// Add the mesh to the specified scene.
        /// </summary>
        uint Add(IntPtr scene, MeshFlags flags = MeshFlags.Deformable);
        /// <summary>
        /// Update the geometry.
        /// </summary>
        void Update(uint id, IntPtr scene);
    }

    /// <summary>
    /// Flags for specifying the access pattern/mode with which each geometry
    /// buffer is expected to be modified before each rendering iteration.
    /// </summary>
    [Flags]
    public enum MeshFlags
    {
        /// <summary>
        /// Use when a single modification will be made to a geometry buffer
        /// before rendering.
        /// </summary>
        Static = 0,
        /// <summary>
        /// Use when modifying geometry buffers multiple times between rendering 
        /// iterations. The changes must be completed before the 
        /// first ray tracing operation. Changes can be made between ray tracing 
        /// operations if rtcCommit is called to update the geometry buffer.
        /// </summary>
        Deformable = 1,
        /// <summary>
        /// Use when making some changes to a geometry buffer before rendering 
        /// and some more changes after every ray tracing operation. In the 
        /// dynamic case, an acceleration structure is used that facilitates 
        /// fast rebuild instead of refitting. 
        /// </summary>
        Dynamic = 2
    }

    /// <summary>
    /// Native geometry flags matching MeshFlags.
    /// </summary>
    [Flags]
    public enum RTCGeometryFlags : uint
    {
        /// <summary>
        /// Members keep the same numbers as MeshFlags so a MeshFlags value can be cast straight to
        /// the native flag.
        /// </summary>
        Static = 0u,
        Deformable = 1u,
        Dynamic = 2u
    }
}
