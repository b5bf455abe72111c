using System;

namespace EmbreeSample
{
    /// <summary>
    /// Pinhole camera. Trace takes screen coordinates from -1 to 1 (x to the right, y downwards)
    /// and returns the ray through that point of the image.
    /// </summary>
    public class Camera
    {
        private readonly float tanHalfFov;
        private readonly Point position;
        private readonly Vector forward;
        private readonly Vector right;
        private readonly Vector up;

        /// <param name="fieldOfView">Vertical field of view in radians.</param>
        /// <param name="skew">Roll of the image around the view direction, in radians.</param>
        public Camera(float fieldOfView, float aspectRatio, Point position, Vector direction, float skew)
        {
            tanHalfFov = (float)Math.Tan(fieldOfView / 2);
            AspectRatio = aspectRatio;
            this.position = position;
            forward = direction.Normalize();

            // World up unless the view looks straight up or down.
            Vector worldUp = Math.Abs(forward.Y) > 0.999f ? new Vector(0, 0, 1) : new Vector(0, 1, 0);
            Vector r = Cross(worldUp, forward).Normalize();
            Vector u = Cross(forward, r);
            float c = (float)Math.Cos(skew), s = (float)Math.Sin(skew);
            right = r * c + u * s;
            up = u * c - r * s;
        }

        public float AspectRatio { get; set; }

        public Ray Trace(float x, float y)
        {
            Vector d = forward + right * (x * tanHalfFov * AspectRatio) - up * (y * tanHalfFov);
            return new Ray(position, d.Normalize());
        }

        private static Vector Cross(Vector a, Vector b)
        {
            return new Vector(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }
    }
}
