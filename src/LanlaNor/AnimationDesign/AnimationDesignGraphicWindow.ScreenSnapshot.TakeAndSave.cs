using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        // The snapshot form of the snapshot being taken; null when none is in progress.
        private SnapShotFormDerived snapshotForm;
        // The last rendered snapshot and its size.
        private Texture scrSnapShotTexture;
        private Bitmap scrSnapShotBitmap;
        private byte[] scrSnapShotBitmapData;
        private int scrSnapShotBitmapDataWidth;
        private int scrSnapShotBitmapDataHeight;

        /// <summary>The second (vertical) blur pass: the same blur with gHorizontalBlur off.</summary>
        Texture RenderScreenSnapShot_BlurAOTexture(int sw, int sh, ref bool resetDeviceRequired, ref bool textureFailedToCreate, Texture txDepth, Texture txNormal, Texture txAO, Texture blureTexture, VertexBuffer squareVertexBuffer)
        {
            return RenderScreenSnapShot_BlurAOTexture(sw, sh, ref resetDeviceRequired, ref textureFailedToCreate, txDepth, txNormal, txAO, blureTexture, squareVertexBuffer, false);
        }

        /// <summary>
        /// Opens the snapshot options; on OK renders the selected view into scrSnapShotTexture.
        /// A snapshot already in progress is left alone.
        /// </summary>
        public void TakeScreenSnapShot()
        {
            if (this.takingScreenSnapShot)
            {
                return;
            }
            this.takingScreenSnapShot = true;
            this.snapshotForm = new SnapShotFormDerived(this, null);
            if (this.ShowDialog(this.snapshotForm) != DialogResult.OK)
            {
                this.snapshotForm = null;
                this.takingScreenSnapShot = false;
                return;
            }
            this.snapshotForm.renderCanBeProcessed = true;
            this.RenderScreenSnapShot();
            this.UpdateAllViews();
        }

        /// <summary>Saves the last snapshot to an image file the user picks (PNG keeps transparency).</summary>
        public void SaveScreenSnapShot()
        {
            if (this.scrSnapShotTexture == null)
            {
                myMessageBox.Show("No snapshot has been taken yet.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|Bitmap (*.bmp)|*.bmp";
                if (SnapShotForm.customSettings != null && SnapShotForm.customSettings.FileNameUsedPrev != string.Empty)
                {
                    dialog.FileName = SnapShotForm.customSettings.FileNameUsedPrev;
                }
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                ImageFileFormat format = dialog.FilterIndex == 2 ? ImageFileFormat.Jpg : dialog.FilterIndex == 3 ? ImageFileFormat.Bmp : ImageFileFormat.Png;
                Texture.ToFile(this.scrSnapShotTexture, dialog.FileName, format);
                if (SnapShotForm.customSettings != null)
                {
                    SnapShotForm.customSettings.FileNameUsedPrev = Path.GetFileName(dialog.FileName);
                    SnapShotForm.customSettings.FileNameUsedPrevFull = dialog.FileName;
                }
                if (SnapShotForm.openFolderAfterSaveToFile)
                {
                    System.Diagnostics.Process.Start(Path.GetDirectoryName(dialog.FileName));
                }
            }
        }

        /// <summary>
        /// Save snap shot when save to file: the selected view rendered as the snapshot's scene
        /// pass, FileSnapShotSize pixels square, written to fileName as PNG.
        /// </summary>
        public void SaveFileSnapShot(string fileName)
        {
            bool resetDeviceRequired = false;
            bool textureFailedToCreate = false;
            Texture texture = RenderScreenSnapShot_SceneTexture(FileSnapShotSize, FileSnapShotSize, ref resetDeviceRequired, ref textureFailedToCreate);
            if (texture != null)
            {
                Texture.ToFile(texture, fileName, ImageFileFormat.Png);
                texture.Dispose();
            }
        }

        public partial class SnapShotFormDerived
        {
            // Cleared when the form can no longer take the render (closed while waiting).
            public bool renderCanBeProcessed = true;
            // Set when the render was cancelled or failed.
            public bool actionCancled;

            /// <summary>Shows in the title how many of the snapshot's render passes are done.</summary>
            public void UpdateProgress()
            {
                AnimationDesignGraphicWindow window = (AnimationDesignGraphicWindow)this.graphicWindow;
                bool[] passes = { window.renderingScrSnapShot_DepthMapDone1, window.renderingScrSnapShot_DepthMapDone2, window.renderingScrSnapShot_DepthMapDone3,
                    window.renderingScrSnapShot_NormalMapDone, window.renderingScrSnapShot_AOMapDone, window.renderingScrSnapShot_AOBlurMapDone };
                int done = 0;
                foreach (bool pass in passes)
                {
                    if (pass) done++;
                }
                this.Text = "Snapshot " + (100 * done / passes.Length) + "%";
                this.Update();
            }
        }
    }
}
