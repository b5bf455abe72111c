using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The viewport background images: one per directional view and one custom image for the
    /// other views, which stays facing the camera at the look-at point. An image shows the first
    /// of its picture contents; cycling brings the next one to the front.
    /// </summary>
    public class BackGroundImageManager
    {
        /// <summary>The images of the views; null where a view has none.</summary>
        public class ViewPortBackgroundImageSet
        {
            public ViewPortBackgroundImage backgroundImage_Front;
            public ViewPortBackgroundImage backgroundImage_Back;
            public ViewPortBackgroundImage backgroundImage_Right;
            public ViewPortBackgroundImage backgroundImage_Left;
            public ViewPortBackgroundImage backgroundImage_Top;
            public ViewPortBackgroundImage backgroundImage_Bottom;
            public ViewPortBackgroundImage backgroundImage_Custom;

            /// <summary>The image of the given view: its directional image in an orthographic directional view, else the custom one.</summary>
            public ViewPortBackgroundImage this[AbstractGraphicWindow.PresentTarget target]
            {
                get
                {
                    switch (ViewOf(target))
                    {
                        case AbstractGraphicWindow.ViewType.Front: return this.backgroundImage_Front;
                        case AbstractGraphicWindow.ViewType.Back: return this.backgroundImage_Back;
                        case AbstractGraphicWindow.ViewType.Right: return this.backgroundImage_Right;
                        case AbstractGraphicWindow.ViewType.Left: return this.backgroundImage_Left;
                        case AbstractGraphicWindow.ViewType.Top: return this.backgroundImage_Top;
                        case AbstractGraphicWindow.ViewType.Bottom: return this.backgroundImage_Bottom;
                        default: return this.backgroundImage_Custom;
                    }
                }
                set
                {
                    switch (ViewOf(target))
                    {
                        case AbstractGraphicWindow.ViewType.Front: this.backgroundImage_Front = value; break;
                        case AbstractGraphicWindow.ViewType.Back: this.backgroundImage_Back = value; break;
                        case AbstractGraphicWindow.ViewType.Right: this.backgroundImage_Right = value; break;
                        case AbstractGraphicWindow.ViewType.Left: this.backgroundImage_Left = value; break;
                        case AbstractGraphicWindow.ViewType.Top: this.backgroundImage_Top = value; break;
                        case AbstractGraphicWindow.ViewType.Bottom: this.backgroundImage_Bottom = value; break;
                        default: this.backgroundImage_Custom = value; break;
                    }
                }
            }

            public ViewPortBackgroundImage[] All
            {
                get
                {
                    return new ViewPortBackgroundImage[] { backgroundImage_Front, backgroundImage_Back, backgroundImage_Right,
                        backgroundImage_Left, backgroundImage_Top, backgroundImage_Bottom, backgroundImage_Custom };
                }
            }

            /// <summary>The directional view type of an orthographic view, else Custom.</summary>
            public static AbstractGraphicWindow.ViewType ViewOf(AbstractGraphicWindow.PresentTarget target)
            {
                if (target == null || !target.orthographicView || target.viewType == AbstractGraphicWindow.ViewType.Camera)
                    return AbstractGraphicWindow.ViewType.Custom;
                return target.viewType;
            }
        }

        private ModelDesigner modelDesigner;
        public ViewPortBackgroundImageSet viewPortBackgroundImageSet = new ViewPortBackgroundImageSet();
        /// <summary>Background images are drawn over the objects rather than behind them.</summary>
        public bool RenderBGImageInFront;
        private ViewPortBackgroundImage selectedImage;
        private CustomVertex.PositionColoredTextured[] quad = new CustomVertex.PositionColoredTextured[4];

        public BackGroundImageManager(ModelDesigner modelDesigner)
        {
            this.modelDesigner = modelDesigner;
            // A 1000 x 1000 quad at Z 0, UV 0..1 from top left to bottom right, like the object background images.
            float size = 500f;
            float[] xs = { -size, size, -size, size };
            float[] ys = { size, size, -size, -size };
            for (int i = 0; i < 4; i++)
            {
                this.quad[i].Position = new Vector3(xs[i], ys[i], 0f);
                this.quad[i].Tu = i % 2;
                this.quad[i].Tv = i / 2;
            }
        }

        private AbstractGraphicWindow.PresentTarget SelectedTarget
        {
            get { return this.modelDesigner.graphicWindow.selectedPresentTarget; }
        }

        /// <summary>The image of the selected view, selected or not, or null.</summary>
        public ViewPortBackgroundImage GetWorkableBGViewportImage()
        {
            return this.viewPortBackgroundImageSet[this.SelectedTarget];
        }

        /// <summary>The selected image when it belongs to the selected view, else null.</summary>
        public ViewPortBackgroundImage SelectedViewportImage
        {
            get
            {
                ViewPortBackgroundImage img = GetWorkableBGViewportImage();
                return img != null && img == this.selectedImage ? img : null;
            }
        }

        public bool CustomImageExist
        {
            get { return this.viewPortBackgroundImageSet.backgroundImage_Custom != null; }
        }

        /// <summary>
        /// Asks for a picture (from the file system or the object library, as the image plane
        /// does) and puts it in front of the selected view's image, giving the view an image when
        /// it has none; the view's image is then selected. Nothing is made when no picture is chosen.
        /// </summary>
        public void Create()
        {
            AnimationDesignGraphicWindow graphicWindow = this.modelDesigner.graphicWindow;
            TextureSourceSelectionForm tssf = new TextureSourceSelectionForm(graphicWindow, null);
            graphicWindow.ShowDialog(tssf);
            if (DialogResult.OK != tssf.DialogResult && DialogResult.Yes != tssf.DialogResult) return;
            byte[] fileData; Bitmap thumbnail; bool alphaState; string skinName; string fileName; float heightWidthRatio; string fileNameOriginal;
            if (!ImageFileFetcher.GetTextureFromSource(DialogResult.OK == tssf.DialogResult, null, false, graphicWindow, graphicWindow.device, 64, 64,
                Color.Gray, out fileData, out thumbnail, out alphaState, out skinName, out fileName, out heightWidthRatio, out fileNameOriginal)) return;
            if (thumbnail != null) thumbnail.Dispose();
            if (fileData == null) return;
            DeviceTextureBundle textureBundle = DeviceTextureBundle.Create(new MemoryStream(fileData), graphicWindow);
            if (textureBundle == null) return;
            BaseCharacterHolder.ViewBackgroundImage content = new BaseCharacterHolder.ViewBackgroundImage(textureBundle,
                AnimationStorer.WriteTemperaryTextureFile(fileData), fileNameOriginal, fileName);
            // the square quad takes the picture's proportions
            if (!float.IsNaN(heightWidthRatio) && !float.IsInfinity(heightWidthRatio)) content.vScale.Y *= heightWidthRatio;

            ViewPortBackgroundImage img = GetWorkableBGViewportImage();
            if (img == null)
            {
                img = new ViewPortBackgroundImage();
                img.opacity = 1f - ViewPortBackgroundImage.BGImgTransparency;
                this.viewPortBackgroundImageSet[this.SelectedTarget] = img;
            }
            img.imgContents.Insert(0, content);
            this.selectedImage = img;
        }

        public void SetOpacity(float opacity)
        {
            ViewPortBackgroundImage img = this.SelectedViewportImage ?? GetWorkableBGViewportImage();
            if (img != null)
            {
                img.opacity = Math.Max(0f, Math.Min(1f, opacity));
                this.modelDesigner.graphicWindow.UpdateAllViews();
            }
        }

        public void RemoveSelectedImag()
        {
            ViewPortBackgroundImage img = this.SelectedViewportImage;
            if (img == null) return;
            this.viewPortBackgroundImageSet[this.SelectedTarget] = null;
            this.selectedImage = null;
            this.modelDesigner.graphicWindow.UpdateAllViews();
        }

        public void RemoveAllImages()
        {
            this.viewPortBackgroundImageSet = new ViewPortBackgroundImageSet();
            this.selectedImage = null;
            this.modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>Shows the next picture of the selected view's image.</summary>
        public void CycleBGImages()
        {
            ViewPortBackgroundImage img = GetWorkableBGViewportImage();
            if (img == null || img.imgContents.Count < 2) return;
            object first = img.imgContents[0];
            img.imgContents.RemoveAt(0);
            img.imgContents.Add(first);
            this.modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>Shows the previous picture of the selected view's image.</summary>
        public void CycleBGImagesDown()
        {
            ViewPortBackgroundImage img = GetWorkableBGViewportImage();
            if (img == null || img.imgContents.Count < 2) return;
            int last = img.imgContents.Count - 1;
            object o = img.imgContents[last];
            img.imgContents.RemoveAt(last);
            img.imgContents.Insert(0, o);
            this.modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Draws the image of the view being rendered when it is visible and its front/back
        /// setting (its own, or the shared one) matches inFront. With applyTransparency the shared
        /// background image transparency is applied on top of the image's opacity.
        /// </summary>
        public void DrawBackgroundImages(bool inFront, bool applyTransparency)
        {
            AbstractGraphicWindow.PresentTarget target = this.modelDesigner.graphicWindow.CurrentPresentTarget;
            ViewPortBackgroundImage img = this.viewPortBackgroundImageSet[target];
            if (img == null || !img.visible || img.opacity <= 0f || img.imgContents.Count == 0) return;
            if ((img.renderInFront || this.RenderBGImageInFront) != inFront) return;
            BaseCharacterHolder.ViewBackgroundImage content = img.imgContents[0] as BaseCharacterHolder.ViewBackgroundImage;
            Device dev = target.device;
            Texture tex = null;
            if (content != null && content.textureBundle != null)
            {
                int i = content.textureBundle.devices.IndexOf(dev);
                if (i >= 0) tex = (Texture)content.textureBundle.textures[i];
            }
            if (tex == null) return;

            float alpha = img.opacity * (applyTransparency ? 1f - ViewPortBackgroundImage.BGImgTransparency : 1f);
            int color = Color.FromArgb((int)(Math.Max(0f, Math.Min(1f, alpha)) * 255f), Color.FromArgb(content.color)).ToArgb();
            for (int i = 0; i < 4; i++) this.quad[i].Color = color;

            // The custom image faces the camera at the look-at point; a directional image lies in its view's plane.
            Matrix place = Matrix.Translation(target.vEyeLookAtPt);
            if (img == this.viewPortBackgroundImageSet.backgroundImage_Custom)
            {
                ReferenceMatrix screen = target.CreateScreenViewMatrix(target.vEyeLookAtPt, true);
                if (screen != null) place = screen.matrix;
            }
            else
            {
                place = ViewPlaneRotation(target.viewType);
            }
            Matrix world = Matrix.Scaling(content.vScale.X, content.vScale.Y, 1f) * img.matrix * place;

            dev.SetRenderState(RenderState.AlphaBlendEnable, true);
            dev.SetRenderState(RenderState.ZEnable, false);
            dev.VertexFormat = CustomVertex.PositionColoredTextured.Format;
            dev.SetTransform(TransformState.World, world);
            dev.SetTexture(0, tex);
            dev.DrawUserPrimitives(PrimitiveType.TriangleStrip, 2, this.quad);
            dev.SetTexture(0, null);
            dev.SetRenderState(RenderState.ZEnable, true);
            dev.SetRenderState(RenderState.AlphaBlendEnable, false);
        }

        /// <summary>Turns the image plane (XY, facing -Z) to face the camera of a directional view.</summary>
        private static Matrix ViewPlaneRotation(AbstractGraphicWindow.ViewType viewType)
        {
            float half = (float)Math.PI / 2f;
            switch (viewType)
            {
                case AbstractGraphicWindow.ViewType.Back: return Matrix.RotationY((float)Math.PI);
                case AbstractGraphicWindow.ViewType.Right: return Matrix.RotationY(-half);
                case AbstractGraphicWindow.ViewType.Left: return Matrix.RotationY(half);
                case AbstractGraphicWindow.ViewType.Top: return Matrix.RotationX(half);
                case AbstractGraphicWindow.ViewType.Bottom: return Matrix.RotationX(-half);
                default: return Matrix.Identity;
            }
        }
    }
}
