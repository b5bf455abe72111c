/*
 * A picker dialog that shows every image file in a data folder as a 56-by-56 thumbnail on a
 * scrollable grid. Each file is loaded first as a GDI+ bitmap and, failing that, as a Direct3D
 * texture; files that fail both are left out. Thumbnails keep an unscrolled grid position, and the
 * scroll bars shift every box from it by the bar value times a pixels-per-unit ratio. Resize
 * recomputes columns, ratios and bar visibility. A mouse press selects a thumbnail and moves a
 * two-label frame around it; a second press on it within the double-click interval sets
 * DialogResult OK, and Escape sets Cancel.
 */
using System;
using System.Collections;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;
using SlimDX.Direct3D9;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public class TextureFileSearchForm : FrontOperationForm
	{
        /// <summary>
        /// Folder relative to AbstractGraphicWindow.ApplicationFolderPathData.
        /// </summary>
        protected string folderParth;
        public string selectedFileName;
        /// <summary>
        /// Grid layout: 15-pixel margin, 10-pixel gaps, maxHNum columns. It starts at 6 and is
        /// reset to fit the panel width.
        /// </summary>
        private Point imageStartPoint = new Point(15, 15);
        private static Size imageSize = new Size(56, 56);
        private int hGap = 10;
        private int vGap = 10;
        private int maxHNum = 6;
        /// <summary>
        /// Pixels moved per scroll unit; a negative value means the content fits and that bar is
        /// hidden.
        /// </summary>
        private float hScrallRatio;
        private float vScrallRatio;
        private ArrayList imgObjects = new ArrayList();
        private PictureBox pbxSelected;
        /// <summary>
        /// Selection frame: a blue label 10 pixels larger than a thumbnail, under one in the panel
        /// colour 6 pixels larger, leaving a 2-pixel blue ring with a 3-pixel gap.
        /// </summary>
        private Label pbxSelectionHilight = new Label();
        private Label pbxSelectionHilight2 = new Label();
        public Bitmap selectedBitmap;
        /// <summary>
        /// Time of the last press that changed the selection, used to spot a double press.
        /// </summary>
        private DateTime mouseDownTimeSave;
        protected Panel panel1;
        protected VScrollBar vScrollBar;
        protected HScrollBar hScrollBar;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Returns a thumbnail scaled to imageSize, or null when neither loader can read the file.
        /// </summary>
        public static Bitmap GenerateParticleBitmap(Device device, string fileName, string folderParth)
        {
            string fileFullName = AbstractGraphicWindow.ApplicationFolderPathData + folderParth;
            try
            {
                Bitmap bitmap = new Bitmap(fileFullName + "\\" + fileName);
                // Pixels are copied into a fresh bitmap so the file-backed one can be disposed,
                // releasing the file.
                Bitmap pixelCopy = new Bitmap(bitmap.Width, bitmap.Height);
                for (int i = 0; i < bitmap.Width; i++)
                {
                    for (int j = 0; j < bitmap.Height; j++)
                    {
                        pixelCopy.SetPixel(i, j, bitmap.GetPixel(i, j));
                    }
                }
                bitmap.Dispose();
                return new Bitmap(pixelCopy, imageSize);
            }
            catch (Exception)
            {
                try
                {
                    // Direct3D path taken when GDI+ cannot read the file; this path uses
                    // folderParth as given, without the data-folder prefix.
                    Texture texture = Texture.FromFile(device, folderParth + "\\" + fileName);
                    SurfaceDescription levelDescription = texture.GetLevelDescription(0);
                    Bitmap bitmap = new Bitmap(levelDescription.Width, levelDescription.Height);
                    int[,] colorIntArrayFromTexture = My3DUtil.GetColorIntArrayFromTexture2(texture);
                    for (int i = 0; i < levelDescription.Width; i++)
                    {
                        for (int j = 0; j < levelDescription.Height; j++)
                        {
                            // The colour array is indexed [row, column], so j (y) comes first.
                            bitmap.SetPixel(i, j, Color.FromArgb(colorIntArrayFromTexture[j, i]));
                        }
                    }
                    texture.UnlockRectangle(0);
                    texture.Dispose();
                    return new Bitmap(bitmap, imageSize);
                }
                catch
                {
                }
                return null;
            }
        }
        public TextureFileSearchForm()
        {
            InitializeComponent();
		}
        /// <summary>
        /// Lists the folder, builds one PictureBox per readable file, lays them out in order and
        /// marks the box whose name matches selectedFileName. Highlight positions are set later,
        /// when Form_Load runs CreateControlGeometry.
        /// </summary>
        public TextureFileSearchForm(Device device, string selectedFileName, string folderParth, AnimationDesignGraphicWindow graphicWindow, FrontOperationForm parentForm) : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.KeyDown += this.Form_KeyDown;
            this.Resize += this.Form_Resize;
            this.Load += this.Form_Load;
            this.panel1.MouseDown += this.panel1_MouseDown;
            this.folderParth = folderParth;
            this.panel1.Controls.Add(this.hScrollBar);
            this.panel1.Controls.Add(this.vScrollBar);
            // A missing folder leaves the grid empty, and CreateControlGeometry then does nothing.
            DirectoryInfo directoryInfo = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + folderParth);
            if (directoryInfo.Exists)
            {
                foreach (FileInfo fileInfo in directoryInfo.GetFiles())
                {
                    Bitmap bitmap = TextureFileSearchForm.GenerateParticleBitmap(device, fileInfo.Name, this.folderParth);
                    if (bitmap != null)
                    {
                        PictureBox pictureBox = new PictureBox();
                        pictureBox.Size = TextureFileSearchForm.imageSize;
                        pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                        pictureBox.Image = bitmap;
                        this.panel1.Controls.Add(pictureBox);
                        this.imgObjects.Add(new ImageObject(pictureBox, fileInfo.FullName, fileInfo.Name, bitmap));
                    }
                }
                this.SetImageObjectOriginalPosition();
                this.pbxSelectionHilight.BorderStyle = BorderStyle.None;
                this.pbxSelectionHilight.Visible = false;
                this.pbxSelectionHilight.BackColor = Color.Blue;
                this.pbxSelectionHilight.Size = new Size(TextureFileSearchForm.imageSize.Width + 10, TextureFileSearchForm.imageSize.Height + 10);
                this.panel1.Controls.Add(this.pbxSelectionHilight);
                this.pbxSelectionHilight2.BorderStyle = BorderStyle.None;
                this.pbxSelectionHilight2.Visible = false;
                this.pbxSelectionHilight2.BackColor = this.panel1.BackColor;
                this.pbxSelectionHilight2.Size = new Size(TextureFileSearchForm.imageSize.Width + 6, TextureFileSearchForm.imageSize.Height + 6);
                this.panel1.Controls.Add(this.pbxSelectionHilight2);
                foreach (object obj in this.imgObjects)
                {
                    ImageObject imageObject = (ImageObject)obj;
                    imageObject.pbx.MouseDown += this.PictureBox_MouseDown;
                    // The name match ignores case; selectedBitmap is filled in Form_Load.
                    if (string.Compare(imageObject.fileName, selectedFileName, true) == 0)
                    {
                        this.pbxSelectionHilight.Visible = true;
                        this.pbxSelectionHilight2.Visible = true;
                        this.pbxSelected = imageObject.pbx;
                        this.selectedFileName = selectedFileName;
                    }
                }
            }
		}
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.vScrollBar);
            this.panel1.Controls.Add(this.hScrollBar);
            this.panel1.Location = new System.Drawing.Point(10, 9);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(441, 213);
            this.panel1.TabIndex = 4;
            // 
            // vScrollBar
            // 
            this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar.Location = new System.Drawing.Point(416, 0);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(21, 189);
            this.vScrollBar.TabIndex = 1;
            this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
            // 
            // hScrollBar
            // 
            this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hScrollBar.Location = new System.Drawing.Point(0, 189);
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(437, 20);
            this.hScrollBar.TabIndex = 2;
            this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            // 
            // TextureFileSearchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.ClientSize = new System.Drawing.Size(462, 233);
            this.Controls.Add(this.panel1);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "TextureFileSearchForm";
            this.Text = "Texture File Search";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        /// <summary>
        /// One thumbnail with its file names and bitmap; originalPosition is its unscrolled grid
        /// location.
        /// </summary>
        protected class ImageObject
        {
            public PictureBox pbx;

            public string fullName;

            public string fileName;

            public Bitmap bitmap;

            public Point originalPosition;

            public ImageObject(PictureBox pbx, string fullName, string fileName, Bitmap bitmap)
            {
                this.pbx = pbx;
                this.fullName = fullName;
                this.fileName = fileName;
                this.bitmap = bitmap;
                this.originalPosition = this.pbx.Location;
            }

            /// <summary>
            /// Shifts only X from the unscrolled position; MoveY does the same for Y, so calling
            /// both gives the full scroll offset.
            /// </summary>
            public void MoveX(int moveAmount)
            {
                this.pbx.Location = new Point(this.originalPosition.X + moveAmount, this.pbx.Location.Y);
            }

            public void MoveY(int moveAmount)
            {
                this.pbx.Location = new Point(this.pbx.Location.X, this.originalPosition.Y + moveAmount);
            }
        }
        private void ExitWithSelection()
        {
            base.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Places item i at column i % maxHNum and row i / maxHNum. Example: i = 7 with 6 columns
        /// gives column 1, row 1, at (15 + 66, 15 + 66) = (81, 81).
        /// </summary>
        private void SetImageObjectOriginalPosition()
        {
            for (int i = 0; i < this.imgObjects.Count; i++)
            {
                ImageObject imageObject = (ImageObject)this.imgObjects[i];
                int x = this.imageStartPoint.X + i % this.maxHNum * (TextureFileSearchForm.imageSize.Width + this.hGap);
                int y = this.imageStartPoint.Y + i / this.maxHNum * (TextureFileSearchForm.imageSize.Height + this.vGap);
                imageObject.originalPosition = new Point(x, y);
                imageObject.pbx.Location = imageObject.originalPosition;
            }
        }
        private void SetImageOriginalPosition()
        {
            foreach (object obj in this.imgObjects)
            {
                ImageObject imageObject = (ImageObject)obj;
                int x = this.imageStartPoint.X + this.imgObjects.Count % this.maxHNum * (TextureFileSearchForm.imageSize.Width + this.hGap);
                int y = this.imageStartPoint.Y + this.imgObjects.Count / this.maxHNum * (TextureFileSearchForm.imageSize.Height + this.vGap);
                imageObject.originalPosition = new Point(x, y);
                imageObject.pbx.Location = imageObject.originalPosition;
            }
        }
        /// <summary>
        /// A second press on the already selected box within
        /// BaseAppForm.MouseBtnDoubleClickInterval milliseconds confirms; any other press selects
        /// the box and restarts the timer.
        /// </summary>
        private void PictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            DateTime now = DateTime.Now;
            TimeSpan interval = now - this.mouseDownTimeSave;
            if ((this.pbxSelected == sender) && (interval.TotalMilliseconds < BaseAppForm.MouseBtnDoubleClickInterval))
            {
                this.ExitWithSelection();
            }
            else
            {
                this.mouseDownTimeSave = now;
                this.pbxSelected = (PictureBox)sender;
                foreach (object value in this.imgObjects)
                {
                    ImageObject imageObject = (ImageObject)value;
                    if (this.pbxSelected == imageObject.pbx)
                    {
                        this.selectedFileName = imageObject.fileName;
                        this.selectedBitmap = imageObject.bitmap;
                    }
                }
                this.pbxSelectionHilight.Visible = true;
                // Offsets of 5 and 3 match the label sizes, centring the ring. Z-order, from the
                // back: blue label, panel-coloured label, thumbnail, then the scroll bars so
                // thumbnails never cover them.
                this.pbxSelectionHilight.Location = new Point(this.pbxSelected.Location.X - 5, this.pbxSelected.Location.Y - 5);
                this.pbxSelected.BringToFront();
                this.pbxSelectionHilight2.Visible = true;
                this.pbxSelectionHilight2.Location = new Point(this.pbxSelected.Location.X - 3, this.pbxSelected.Location.Y - 3);
                this.pbxSelectionHilight2.BringToFront();
                this.pbxSelected.BringToFront();
                this.hScrollBar.BringToFront();
                this.vScrollBar.BringToFront();
            }
            // Called after both single and double presses; subclasses override it to react to the
            // choice.
            this.SelectedFileChanged(this.selectedFileName);
        }
        /// <summary>
        /// Runs on load and on every resize; with no thumbnails nothing is laid out.
        /// </summary>
        protected virtual void CreateControlGeometry()
        {
            if (this.imgObjects.Count > 0)
            {
                // The panel fills the form less 24 pixels of width and 88 of height.
                this.panel1.Size = new Size(base.Width - 24, base.Height - 8 - 80);
                // Columns that fit: (width - 30 + 10) / 66. Example: a 441-pixel panel gives 421 /
                // 66 = 6. Never fewer than 3.
                int imagesPerRow = (this.panel1.Width - 2 * this.imageStartPoint.X + this.hGap) / (TextureFileSearchForm.imageSize.Width + this.hGap);
                if (imagesPerRow < 3)
                {
                    imagesPerRow = 3;
                }
                // Re-gridding only on a column change keeps resizes cheap.
                if (imagesPerRow != this.maxHNum)
                {
                    this.maxHNum = imagesPerRow;
                    this.SetImageObjectOriginalPosition();
                }
                bool showHScroll;
                bool showVScroll;
                this.SetupScroll(out showHScroll, out showVScroll);
                this.hScrollBar.Visible = showHScroll;
                this.vScrollBar.Visible = showVScroll;
                // A hidden bar is reset to 0 so no scroll offset remains.
                if (!this.hScrollBar.Visible)
                {
                    this.hScrollBar.Value = 0;
                }
                if (!this.vScrollBar.Visible)
                {
                    this.vScrollBar.Value = 0;
                }
                this.AdjustImageObjectPosition();
            }
        }
        /// <summary>
        /// Decides bar visibility from content size against panel size. The Visible properties read
        /// here are the bars' previous state, since the caller assigns the new flags only after
        /// this returns.
        /// </summary>
        private void SetupScroll(out bool isHScrollVisible, out bool isVScrollVisible)
        {
            int columnCount;
            // One full row or more means maxHNum columns; otherwise the columns equal the item
            // count.
            if (this.imgObjects.Count / this.maxHNum > 0)
            {
                columnCount = this.maxHNum;
            }
            else
            {
                columnCount = this.imgObjects.Count;
            }
            // Content width is margins plus thumbnails plus the gaps between them: 6 columns give
            // 30 + 336 + 50 = 416.
            int contentWidth = 2 * this.imageStartPoint.X + TextureFileSearchForm.imageSize.Width * columnCount + this.hGap * (columnCount - 1);
            int width = this.panel1.Width;
            // The divisor is the bar's reachable value range, Maximum - LargeChange + 1, so the
            // ratio turns a bar value into a pixel offset.
            this.hScrallRatio = (float)(contentWidth - width) / (float)(this.hScrollBar.Maximum - this.hScrollBar.LargeChange + 1);
            if (this.hScrallRatio < 0f)
            {
                isHScrollVisible = false;
            }
            else
            {
                isHScrollVisible = true;
            }
            // Rounds the row count up, so a partial last row counts.
            int rowCount = this.imgObjects.Count / this.maxHNum;
            if (this.imgObjects.Count > rowCount * this.maxHNum)
            {
                rowCount++;
            }
            int contentHeight = 2 * this.imageStartPoint.Y + TextureFileSearchForm.imageSize.Height * rowCount + this.vGap * (rowCount - 1);
            // Height available is reduced by the horizontal bar when it is showing.
            int viewHeight = this.panel1.Height - (this.hScrollBar.Visible ? this.hScrollBar.Height : 0);
            this.vScrallRatio = (float)(contentHeight - viewHeight) / (float)(this.vScrollBar.Maximum - this.vScrollBar.LargeChange + 1);
            if (this.vScrallRatio < 0f)
            {
                isVScrollVisible = false;
            }
            else
            {
                isVScrollVisible = true;
            }
            // With the vertical bar showing, width is rechecked with that bar's width taken off.
            if (this.vScrollBar.Visible)
            {
                int recomputedColumnCount;
                if (this.imgObjects.Count / this.maxHNum > 0)
                {
                    recomputedColumnCount = this.maxHNum;
                }
                else
                {
                    recomputedColumnCount = this.imgObjects.Count;
                }
                int recomputedContentWidth = 2 * this.imageStartPoint.X + TextureFileSearchForm.imageSize.Width * recomputedColumnCount + this.hGap * (recomputedColumnCount - 1);
                int recomputedViewWidth = this.panel1.Width - (this.vScrollBar.Visible ? this.vScrollBar.Width : 0);
                this.hScrallRatio = (float)(recomputedContentWidth - recomputedViewWidth) / (float)(this.hScrollBar.Maximum - this.hScrollBar.LargeChange + 1);
                if (this.hScrallRatio < 0f)
                {
                    isHScrollVisible = false;
                }
                else
                {
                    isHScrollVisible = true;
                }
            }
        }
        /// <summary>
        /// After layout, scrolls the preselected thumbnail into view and fills selectedBitmap for
        /// it.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            this.CreateControlGeometry();
            if (this.pbxSelected != null)
            {
                // Negative when the thumbnail's right edge passes the visible width. Example:
                // overflow -40 at ratio 2 gives -19.5, truncated to -19, so Value rises by 19.
                int overflow = this.panel1.Width - (this.vScrollBar.Visible ? this.vScrollBar.Width : 0) - (this.pbxSelected.Location.X + TextureFileSearchForm.imageSize.Width);
                if (overflow < 0)
                {
                    // Changing Value raises ValueChanged, which moves the thumbnails.
                    this.hScrollBar.Value -= (int)((float)overflow / this.hScrallRatio + 0.5f);
				}
				overflow = this.panel1.Height - (this.hScrollBar.Visible ? this.hScrollBar.Height : 0) - (this.pbxSelected.Location.Y + TextureFileSearchForm.imageSize.Height);
                if (overflow < 0)
                {
                    this.vScrollBar.Value -= (int)((float)overflow / this.vScrallRatio + 0.5f);
                }
                foreach (object value in this.imgObjects)
                {
                    ImageObject imageObject = (ImageObject)value;
                    if (this.pbxSelected == imageObject.pbx)
                    {
                        this.selectedFileName = imageObject.fileName;
                        this.selectedBitmap = imageObject.bitmap;
                    }
                }
            }
        }
        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            this.AdjustImageObjectPosition();
        }
        private void AdjustImageObjectPosition()
        {
            // Rounds the pixel offset; the minus sign moves content left as the bar goes right.
            // Example: ratio 1.5 at value 10 gives 15.5, truncated to 15, so each box moves 15
            // pixels left.
            int moveAmount = -(int)(this.hScrallRatio * (float)this.hScrollBar.Value + 0.5f);
            foreach (object obj in this.imgObjects)
            {
                ImageObject imageObject = (ImageObject)obj;
                imageObject.MoveX(moveAmount);
			}
            int moveAmount2 = -(int)(this.vScrallRatio * (float)this.vScrollBar.Value + 0.5f);
            foreach (object obj2 in this.imgObjects)
            {
                ImageObject imageObject2 = (ImageObject)obj2;
                imageObject2.MoveY(moveAmount2);
            }
            if (this.pbxSelected != null)
            {
                // The frame follows the selected box after each scroll.
                this.pbxSelectionHilight.Location = new Point(this.pbxSelected.Location.X - 6, this.pbxSelected.Location.Y - 4);
                this.pbxSelectionHilight2.Location = new Point(this.pbxSelected.Location.X - 3, this.pbxSelected.Location.Y - 3);
                this.pbxSelectionHilight2.BringToFront();
                this.pbxSelected.BringToFront();
                this.hScrollBar.BringToFront();
                this.vScrollBar.BringToFront();
            }
        }
        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            this.AdjustImageObjectPosition();
        }
        /// <summary>
        /// Empty here; overriding it is how a subclass sees each selection change.
        /// </summary>
        protected virtual void SelectedFileChanged(string imgFileName)
        {
        }
        private void Form_Resize(object sender, EventArgs e)
        {
            this.CreateControlGeometry();
        }
        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            this.panel1.Focus();
        }
        /// <summary>
        /// Escape closes the choice with Cancel, leaving any selection unconfirmed.
        /// </summary>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                base.DialogResult = DialogResult.Cancel;
            }
        }
    }
}
