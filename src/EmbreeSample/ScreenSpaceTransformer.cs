using Embree;
using System;
using System.CodeDom;
using System.Numerics;
using System.Runtime.InteropServices;

namespace EmbreeSample
{
    [StructLayout(LayoutKind.Sequential)]
    public struct Vertex4f
    {
        public float X;
        public float Y;
        public float Z;
        public float R;

        public Vertex4f(float X, float Y, float Z, float R)
        {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
            this.R = R;
        }
    }
    public class ScreenSpaceTransformer
    {
        /// <summary>
        /// Transforms a world position into pixel space.
        /// This is useful when projecting world coordinates to screen and adding geometry at those screen points.
        /// </summary>
        /// <param name="worldPos">The world position of the point.</param>
        /// <param name="viewProjection">The combined view-projection matrix.</param>
        /// <param name="screenWidth">Screen width in pixels.</param>
        /// <param name="screenHeight">Screen height in pixels.</param>
        /// <returns>The projected point in pixel space.</returns>
        public static Vector3 WorldToPixelSpace(Vector3 worldPos, Matrix4x4 viewProjection, float screenWidth, float screenHeight)
        {
            // W is 1 so the matrix translation applies.
            Vector4 clip = Vector4.Transform(new Vector4(worldPos, 1f), viewProjection);

            // A point behind the eye (W <= 0) would be mirrored onto the screen by the divide, so it
            // gets the off-screen marker (-1000, -1000) with depth 0.
            if (clip.W <= 0f)
            {
                return new Vector3(-1000f, -1000f, 0f);
            }

            float ndcX = clip.X / clip.W;
            float ndcY = clip.Y / clip.W;
            float depth = clip.Z / clip.W;

            // NDC -1..1 maps to 0..width; ndcX 0 on an 800-pixel screen gives x 400.
            float xPix = (ndcX + 1f) * 0.5f * screenWidth;
            // NDC Y points up and pixel rows go down, so ndcY 1 lands on row 0.
            float yPix = (1f - ndcY) * 0.5f * screenHeight; // Flip Y

            // Z holds NDC depth, not pixels, so hits can still be ordered front to back.
            return new Vector3(xPix, yPix, depth);
        }

        public static Vector3 ProjectAndClampLinePoint(
                Vector3 currentPoint,
                Vector3 siblingPoint,
                Matrix4x4 viewProjection,
                float screenWidth,
                float screenHeight)
        {
           

            // Transform to clip space
            Vector4 clipCurr = Vector4.Transform(new Vector4(currentPoint, 1f), viewProjection);
            // The sibling's clip position is used to clip the line where the current point lies behind the camera.
            Vector4 clipSibling = Vector4.Transform(new Vector4(siblingPoint, 1f), viewProjection);

            const float minW = 1e-5f;
            if (clipCurr.W <= minW && clipSibling.W > minW)
            {
                float t = (minW - clipCurr.W) / (clipSibling.W - clipCurr.W);
                clipCurr = Vector4.Lerp(clipCurr, clipSibling, t);
            }
            // A point still behind the eye (W <= 0) would be mirrored by the divide, so it gets the
            // off-screen marker.
            if (clipCurr.W <= 0f)
            {
                return new Vector3(-1000f, -1000f, 0f);
            }

            // Project to normalized device coordinates
            float ndcX = clipCurr.X / clipCurr.W;
            float ndcY = clipCurr.Y / clipCurr.W;
            float depth = clipCurr.Z / clipCurr.W;

            // Convert NDC to screen-space pixels
            float screenX = (ndcX + 1f) * 0.5f * screenWidth;
            float screenY = (1f - ndcY) * 0.5f * screenHeight;

            // Clamp to screen with a margin to avoid clipping issues
            screenX = Math.Max(-100f, Math.Min(screenWidth + 100f, screenX));
            screenY = Math.Max(-100f, Math.Min(screenHeight + 100f, screenY));
         
            return new Vector3(screenX, screenY, depth);
        }
    }
}
