using System;
using System.Collections;
using System.Drawing;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// One square tile of a texture bake: a txSize x txSize render target that the polygon groups
    /// packed into it are drawn into, one after another, between BeginScene and EndScene.
    /// </summary>
    public class BakingTextureUnit : IDisposable
    {
        public ArrayList txBakingPolygonGroups = new ArrayList();
        public int txSize;

        private AnimationDesignGraphicWindow graphicWindow;
        private Device device;
        private RenderToSurface renderToSurface;
        private Texture texture;
        private Surface surface;

        public BakingTextureUnit(AnimationDesignGraphicWindow graphicWindow, Device device, int txSize)
        {
            this.graphicWindow = graphicWindow;
            this.device = device;
            this.txSize = txSize;
            this.renderToSurface = new RenderToSurface(device, txSize, txSize, Format.A8R8G8B8, Format.D16);
            this.texture = new Texture(device, txSize, txSize, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
            this.surface = this.texture.GetSurfaceLevel(0);
        }

        /// <summary>
        /// Directs drawing into this tile; the caller sets the view and clears the tile itself.
        /// </summary>
        public void BeginScene()
        {
            Viewport viewport = new Viewport();
            viewport.Width = this.txSize;
            viewport.Height = this.txSize;
            viewport.MaxZ = 1;
            this.renderToSurface.BeginScene(this.surface, viewport);
        }

        public void EndScene()
        {
            this.renderToSurface.EndScene(Filter.None);
        }

        /// <summary>
        /// The baked texels as [x, y]. Texels no group painted keep the alpha 0 of the clear and
        /// come back as bgColor.
        /// </summary>
        public Color[,] GetColorData(Color bgColor, float tMarginRateForExpandingBound)
        {
            Color[,] colors = new Color[this.txSize, this.txSize];
            DataRectangle data = this.texture.LockRectangle(0, LockFlags.ReadOnly);
            for (int y = 0; y < this.txSize; y++)
            {
                data.Data.Seek(y * data.Pitch, SeekOrigin.Begin);
                for (int x = 0; x < this.txSize; x++)
                {
                    Color c = Color.FromArgb(data.Data.Read<int>());
                    colors[x, y] = (c.A == 0) ? bgColor : Color.FromArgb(255, c);
                }
            }
            this.texture.UnlockRectangle(0);
            return colors;
        }

        public void Dispose()
        {
            if (this.surface != null)
            {
                this.surface.Dispose();
                this.surface = null;
            }
            if (this.texture != null)
            {
                this.texture.Dispose();
                this.texture = null;
            }
            if (this.renderToSurface != null)
            {
                this.renderToSurface.Dispose();
                this.renderToSurface = null;
            }
        }
    }
}
