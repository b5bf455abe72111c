using Embree;

namespace EmbreeSample
{
    /// <summary>
    /// Ray from an origin along a direction; PointAt(t) is origin + t * direction.
    /// </summary>
    public struct Ray : IEmbreeRay
    {
        public Ray(Point origin, Vector direction) : this()
        {
            Origin = origin;
            Direction = direction;
        }

        public Point Origin { get; private set; }

        public Vector Direction { get; private set; }

        IEmbreePoint IEmbreeRay.Origin
        {
            get { return Origin; }
        }

        IEmbreeVector IEmbreeRay.Direction
        {
            get { return Direction; }
        }

        public Point PointAt(float t)
        {
            return Origin + Direction * t;
        }
    }
}
