using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Embree
{
    /// <summary>
    /// Scene flags. Can be combined with the bitwise OR operator, i.e. 
    /// (SceneFlags.Static | SceneFlags.Compact)
    /// </summary>
    [Flags]
    public enum SceneFlags
    {
        /// <summary>
        /// Static scene contents.
        /// </summary>
        Static = 0,
        /// <summary>
        /// Dynamic scene contents.
        /// </summary>
        Dynamic = 1,
        /// <summary>
        /// Memory consumption flag.
        /// </summary>
        Compact = 256,
        /// <summary>
        /// Optimize scene for coherent rays (single rays and coherent ray 
        /// packets).
        /// </summary>
        Coherent = 512,
        /// <summary>
        /// Optimize scene for incoherent rays.
        /// </summary>
        Incoherent = 1024,
        /// <summary>
        /// Build acceleration structure with spatial splits. Achieves faster
        /// ray tracing at the expense of slow building.
        /// </summary>
        HighQuality = 2048,
        /// <summary>
        /// Disable optimizations that could cause loss of floating-point 
        /// accuracy.
        /// </summary>
        Robust = 65536
    }

    /// <summary>
    /// Defines how arrays of rays should be traversed.
    /// Embree is run in stream mode if one or multiple of the streamStream 
    /// flags are enabled. In this case, the following restrictions apply:
    ///    1. Must use the rtcIntersect or rtcOccluded stream functions only
    ///    2. Stream functions currently always perform a full traversal
    ///       (higher flags override lower flags)
    ///       Single &lt; Packet4 &lt; Packet8 &lt; Packet16
    ///    3. Different stream functions may only be called between 
    ///       calls to rtcCommit (using sequential execution)
    /// </summary>
    [Flags]
    public enum TraversalFlags
    {
        /// <summary>
        /// Use to intersect/occlude individual rays.
        /// </summary>
        Single = 1,
        /// <summary>
        /// Use to intersect/occlude 4-sized packets of ray. 
        /// </summary>
        Packet4 = 2,
        /// <summary>
        /// Use to intersect/occlude 8-sized packets of ray.
        /// </summary>
        Packet8 = 4,
        /// <summary>
        /// Use to intersect/occlude 16-sized packets of ray.
        /// </summary>
        Packet16 = 8,
        /// <summary>
        /// Use to additionally return tiangle vertices in object space of 
        /// instance.
        /// Requires ray packets to work.
        /// </summary>
        Interpolate = 16,
        /// <summary>
        /// Use to intersect/occlude streams using the AoS layout.
        /// </summary>
        IntersectStream = 32
    }
}
