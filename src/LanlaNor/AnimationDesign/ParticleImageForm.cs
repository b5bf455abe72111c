/*
 * Lists the image files of a folder as clickable 64-pixel thumbnails on an inner panel that two
 * scroll bars move by hand. The constructor stores the starting selection twice, as the current
 * value and as the value to restore, then builds the grid. Each click updates the current value
 * and calls the overridable hook, and Cancel puts the starting value back through the same hook.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Picks an image for a particle-like effect of a character from the image files of a folder,
    /// shown as thumbnails. A click selects the image (selectedFileName, a path in the folder) and
    /// lets the derived form apply it at once; OK keeps it, Cancel gives back the one the form
    /// opened with.
    /// </summary>
    public partial class ParticleImageForm : FrontOperationForm
    {
        /// <summary>
        /// Side of each thumbnail in pixels; the grid pitch adds a 4-pixel gap, giving 68.
        /// </summary>
        private const int ThumbSize = 64;
        protected Character character;
        protected SlimDX.Direct3D9.Device device;
        protected string selectedFileName;
        protected string folderPath;
        /// <summary>
        /// Selection the form opened with; Cancel restores it.
        /// </summary>
        private string selectedFileNameOriginal;
        private Panel panelThumbs;

        public ParticleImageForm()
        {
            // Leaves character, device and folder unset and builds no thumbnails.
            this.InitializeComponent();
        }

        public ParticleImageForm(Character character, SlimDX.Direct3D9.Device device, string selectedFileName, string folderPath, AnimationDesignGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.character = character;
            this.device = device;
            this.selectedFileName = selectedFileName;
            this.selectedFileNameOriginal = selectedFileName;
            this.folderPath = folderPath;
            this.FillThumbnails();
        }

        public string SelectedFileName
        {
            get { return this.selectedFileName; }
        }

        /// <summary>
        /// Called when another image is chosen; the derived form applies it.
        /// </summary>
        protected virtual void SelectedFileChanged(string imgFileName)
        {
        }

        protected void UpdateScene()
        {
            // Does nothing when the form has no graphic window.
            if (this.graphicWindow != null)
            {
                this.graphicWindow.UpdateAllViews();
            }
        }

        private void FillThumbnails()
        {
            this.panelThumbs.Controls.Clear();
            // Clearing first means a null or missing folder leaves an empty grid.
            if (this.folderPath == null || !Directory.Exists(this.folderPath))
            {
                return;
            }
            // Columns that fit beside the vertical scroll bar, at least one: with 401 usable
            // pixels, 401 / 68 gives 5.
            int perRow = Math.Max(1, (this.panel1.ClientSize.Width - this.vScrollBar.Width) / (ThumbSize + 4));
            int i = 0;
            foreach (string file in Directory.GetFiles(this.folderPath))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                // Only these extensions, compared in lower case, become thumbnails; other files
                // are skipped without taking a grid slot.
                if (ext != ".png" && ext != ".jpg" && ext != ".jpeg" && ext != ".bmp" && ext != ".gif" && ext != ".tga")
                {
                    continue;
                }
                PictureBox ptx = new PictureBox();
                ptx.Size = new Size(ThumbSize, ThumbSize);
                ptx.Location = new Point((i % perRow) * (ThumbSize + 4), (i / perRow) * (ThumbSize + 4));
                ptx.SizeMode = PictureBoxSizeMode.Zoom;
                // The file matching the starting selection, ignoring case, gets the raised border
                // that marks the selection.
                ptx.BorderStyle = string.Equals(file, this.selectedFileName, StringComparison.OrdinalIgnoreCase) ? BorderStyle.Fixed3D : BorderStyle.FixedSingle;
                ptx.Tag = file;
                try
                {
                    // Image.FromFile keeps the file open until the image is disposed, so a 64 by
                    // 64 copy is kept and the source is released.
                    using (Image img = Image.FromFile(file))
                    {
                        ptx.Image = new Bitmap(img, ThumbSize, ThumbSize);
                    }
                }
                catch (Exception)
                {
                    // A file the image decoder cannot read still shows as an empty frame.
                }
                ptx.Click += new EventHandler(this.ptx_Click);
                this.panelThumbs.Controls.Add(ptx);
                i++;
            }
            // Rounds up: 11 images at 5 per row give (11 + 4) / 5 = 3 rows.
            int rows = (i + perRow - 1) / perRow;
            // The panel is at least as tall as the visible area, so it fills it even when there
            // are few images.
            this.panelThumbs.Size = new Size(perRow * (ThumbSize + 4), Math.Max(this.panel1.ClientSize.Height, rows * (ThumbSize + 4)));
            // A scroll bar's Value only reaches Maximum - LargeChange + 1, so adding LargeChange -
            // 1 lets Value reach exactly the overflow: an overflow of 6 with LargeChange 10 gives
            // Maximum 15 and a top Value of 6.
            this.vScrollBar.Maximum = Math.Max(0, this.panelThumbs.Height - this.panel1.ClientSize.Height + this.vScrollBar.LargeChange - 1);
            this.hScrollBar.Maximum = Math.Max(0, this.panelThumbs.Width - this.panel1.ClientSize.Width + this.hScrollBar.LargeChange - 1);
        }

        private void ptx_Click(object sender, EventArgs e)
        {
            // The cast holds because FillThumbnails adds only PictureBoxes here; the clicked one
            // gets the raised border and the others the flat one.
            foreach (Control c in this.panelThumbs.Controls)
            {
                ((PictureBox)c).BorderStyle = c == sender ? BorderStyle.Fixed3D : BorderStyle.FixedSingle;
            }
            this.selectedFileName = (string)((Control)sender).Tag;
            this.SelectedFileChanged(this.selectedFileName);
        }

        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Moving the panel up by the scroll value brings the lower rows into view.
            this.panelThumbs.Top = -this.vScrollBar.Value;
        }

        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            this.panelThumbs.Left = -this.hScrollBar.Value;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The hook runs only when the selection changed, so the derived form re-applies the
            // starting image just when needed.
            if (this.selectedFileName != this.selectedFileNameOriginal)
            {
                this.selectedFileName = this.selectedFileNameOriginal;
                this.SelectedFileChanged(this.selectedFileName);
            }
        }
    }
}
