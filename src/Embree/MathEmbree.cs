namespace Embree
{
    /// <summary>
    /// Matrix given by three axis vectors and a translation, the layout passed to the Embree
    /// instance transform.
    /// </summary>
    public interface IEmbreeMatrix
    {
        /// <summary>
        /// The xAxis of the matrix.
        /// </summary>
        IEmbreeVector U { get; }
        /// <summary>
        /// The yAxis of the matrix.
        /// </summary>
        IEmbreeVector V { get; }
        /// <summary>
        /// The zAxis of the matrix.
        /// </summary>
        IEmbreeVector W { get; }
        /// <summary>
        /// The translation of the matrix.
        /// </summary>
        IEmbreeVector T { get; }
    }

    /// <summary>
    /// A point and a vector expose the same X Y Z, but stay separate types so ray origin and
    /// direction cannot be swapped.
    /// </summary>
    public interface IEmbreePoint
    {
        /// <summary>
        /// X component of the point.
        /// </summary>
        float X { get; }
        /// <summary>
        /// Y component of the point.
        /// </summary>
        float Y { get; }
        /// <summary>
        /// Z component of the point.
        /// </summary>
        float Z { get; }
    }

    /// <summary>
    /// Read-only ray used to query an Embree scene.
    /// </summary>
    public interface IEmbreeRay
    {
        /// <summary>
        /// Position the ray originates from.
        /// </summary>
        IEmbreePoint Origin { get; }
        /// <summary>
        /// Direction the ray travels from the origin.
        /// </summary>
        IEmbreeVector Direction { get; }
    }

    /// <summary>
    /// Direction or axis; no length is required by this contract.
    /// </summary>
    public interface IEmbreeVector
    {
        /// <summary>
        /// X component of the vector.
        /// </summary>
        float X { get; }
        /// <summary>
        /// Y component of the vector.
        /// </summary>
        float Y { get; }
        /// <summary>
        /// Z component of the vector.
        /// </summary>
        float Z { get; }
    }
}
