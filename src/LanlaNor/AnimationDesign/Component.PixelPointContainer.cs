using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class Component
    {
        /// <summary>
        /// The texels of one painted texture that lie on this component: their points, grouped
        /// into ControlVertsContainers for the screen search, and the texture they belong to
        /// (its size, bundle and index in the used material list).
        /// </summary>
        public class PixelPointContainer
        {
            public PixelPoint[] pixelPoints;
            /// <summary>
            /// ControlVertsContainers over pixelPoints.
            /// </summary>
            public ArrayList pixelPtContainers;
            public DeviceTextureBundle paintingTextureBundle;
            public int paintingTextureIndex;
            public int textureWidth;
            public int textureHeight;
        }

        /// <summary>
        /// A group of neighbouring texel points (PixelPoint) searched together.
        /// </summary>
        public partial class ControlVertsContainer
        {
            public ArrayList verts = new ArrayList();
        }
    }
}
