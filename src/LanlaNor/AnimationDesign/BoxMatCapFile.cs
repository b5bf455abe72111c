/*
 * Picks the six faces of a cube matcap and builds a preview bitmap from them. Four parallel arrays
 * indexed 0 to 5 in FaceNames order hold each face's button, label, loaded path and image.
 * btnFace_Click finds its slot with Array.IndexOf on the sender. OK stays disabled until every
 * slot has a path. btnOK_Click then copies the paths into the public fields, draws the cross into
 * bitmap and closes with OK. The owner later calls DisposeImages, naming a bitmap to keep.
 * FetchFile and FetchFiles need no instance.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Picks the six face images of a cube (box) matcap, X- X+ Y- Y+ Z- Z+, and composes them
    /// into one preview bitmap laid out as a cross. The static helpers load single matcap images.
    /// </summary>
    public class BoxMatCapFile : FrontOperationForm
    {
        /// <summary>
        /// The six public paths stay null until OK copies them from files.
        /// </summary>
        public string fileXMinus;
        public string fileXPlus;
        public string fileYMinus;
        public string fileYPlus;
        public string fileZMinus;
        public string fileZPlus;
        /// <summary>
        /// The composed cross of the six faces, made on OK.
        /// </summary>
        public Bitmap bitmap;

        /// <summary>
        /// This order is the slot index shared by files, images, btnFaces, lblFaces and the cells
        /// table in btnOK_Click.
        /// </summary>
        private static readonly string[] FaceNames = new string[] { "X-", "X+", "Y-", "Y+", "Z-", "Z+" };
        private const string ImageFilter = "Image files (*.bmp;*.jpg;*.jpeg;*.png;*.gif;*.tif;*.tiff)|*.bmp;*.jpg;*.jpeg;*.png;*.gif;*.tif;*.tiff|All files (*.*)|*.*";

        private AnimationDesignGraphicWindow graphicWindow;
        /// <summary>
        /// A null entry marks a face not yet loaded, and btnFace_Click enables OK only when none is
        /// null.
        /// </summary>
        private string[] files = new string[6];
        /// <summary>
        /// The dialog owns these images. A replaced face image is disposed in btnFace_Click, and
        /// the rest are disposed in DisposeImages.
        /// </summary>
        private Image[] images = new Image[6];
        private Button[] btnFaces = new Button[6];
        private Label[] lblFaces = new Label[6];
        private Button btnOK;
        private Button btnCancel;

        public BoxMatCapFile(AnimationDesignGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.graphicWindow = graphicWindow;
            this.InitializeComponent();
        }

        /// <summary>
        /// Loads one image file. fetchedFile is its full path. False, with a message, when the
        /// file is missing or is not an image.
        /// </summary>
        public static bool FetchFile(AnimationDesignGraphicWindow graphicWindow, string file, out string fetchedFile, out Image img)
        {
            fetchedFile = null;
            img = null;
            try
            {
                // GetFullPath rejects malformed paths with an exception, which lands in the same
                // catch as read and decode errors.
                fetchedFile = Path.GetFullPath(file);
                // Read through a copy in memory so the file is not kept locked.
                img = Image.FromStream(new MemoryStream(File.ReadAllBytes(fetchedFile)));
                return true;
            }
            catch (Exception e)
            {
                // The message shows the file argument as passed, not the resolved full path, and
                // img stays null on this path.
                graphicWindow.myMessageBox.Show("Failed to load image " + file + ".\r" + e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                fetchedFile = null;
                return false;
            }
        }

        /// <summary>
        /// Lets the user pick image files; files and imgs hold those that loaded, in the same order
        /// (both empty on cancel).
        /// </summary>
        public static void FetchFiles(AnimationDesignGraphicWindow graphicWindow, out ArrayList files, out ArrayList imgs)
        {
            files = new ArrayList();
            imgs = new ArrayList();
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = ImageFilter;
                dlg.Multiselect = true;
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                foreach (string file in dlg.FileNames)
                {
                    string fetchedFile;
                    Image img;
                    // A file that fails is skipped after its message, so files and imgs stay
                    // index-aligned but can hold fewer entries than were selected.
                    if (FetchFile(graphicWindow, file, out fetchedFile, out img))
                    {
                        files.Add(fetchedFile);
                        imgs.Add(img);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the face images and the composed bitmap, except keep.
        /// </summary>
        public void DisposeImages(Bitmap keep)
        {
            for (int i = 0; i < this.images.Length; i++)
            {
                // keep is compared by reference, so only that exact object survives.
                if (this.images[i] != null && this.images[i] != keep)
                    this.images[i].Dispose();
                // Every slot is cleared whether or not it was disposed, so a second call disposes
                // no face twice.
                this.images[i] = null;
            }
            if (this.bitmap != null && this.bitmap != keep)
                this.bitmap.Dispose();
        }

        private void btnFace_Click(object sender, EventArgs e)
        {
            // The lookup works because btnFaces holds the same button objects that
            // InitializeComponent wired to this handler.
            int i = Array.IndexOf(this.btnFaces, sender);
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = ImageFilter;
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                string fetchedFile;
                Image img;
                if (FetchFile(this.graphicWindow, dlg.FileName, out fetchedFile, out img))
                {
                    // The old image is disposed only after the new one has loaded, so a failed
                    // pick leaves the previous face and label in place.
                    if (this.images[i] != null)
                        this.images[i].Dispose();
                    this.images[i] = img;
                    this.files[i] = fetchedFile;
                    this.lblFaces[i].Text = Path.GetFileName(fetchedFile);
                }
            }
            // This is re-evaluated after every click, including a cancelled dialog. It turns true
            // once no slot in files is null.
            this.btnOK.Enabled = Array.IndexOf(this.files, null) < 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.fileXMinus = this.files[0];
            this.fileXPlus = this.files[1];
            this.fileYMinus = this.files[2];
            this.fileYPlus = this.files[3];
            this.fileZMinus = this.files[4];
            this.fileZPlus = this.files[5];
            // Cross layout, 4 x 3 cells of the first face's size:
            //        Y+
            //    X-  Z+  X+  Z-
            //        Y-
            int s = Math.Max(1, Math.Max(this.images[0].Width, this.images[0].Height));
            // Grid cells in face order: X- (0,1), X+ (2,1), Y- (1,2), Y+ (1,0), Z- (3,1), Z+
            // (1,1). s is the first face's larger side, at least 1. For example, a 256x200 first
            // face gives s = 256 and a 1024x768 bitmap, with Z- drawn at (768,256). Every face is
            // stretched to s by s, and the two unused corner columns stay black.
            Point[] cells = new Point[] { new Point(0, 1), new Point(2, 1), new Point(1, 2), new Point(1, 0), new Point(3, 1), new Point(1, 1) };
            this.bitmap = new Bitmap(4 * s, 3 * s);
            using (Graphics g = Graphics.FromImage(this.bitmap))
            {
                g.Clear(Color.Black);
                for (int i = 0; i < 6; i++)
                {
                    g.DrawImage(this.images[i], new Rectangle(cells[i].X * s, cells[i].Y * s, s, s));
                }
            }
            // Setting DialogResult on a modal form closes it and returns OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Face rows are stacked 30 pixels apart. Cancel closes through its DialogResult without
        /// touching bitmap or the public paths.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            for (int i = 0; i < 6; i++)
            {
                this.btnFaces[i] = new System.Windows.Forms.Button();
                this.btnFaces[i].Location = new System.Drawing.Point(12, 12 + i * 30);
                this.btnFaces[i].Name = "btnFace" + i;
                this.btnFaces[i].Size = new System.Drawing.Size(60, 24);
                this.btnFaces[i].Text = FaceNames[i] + "...";
                this.btnFaces[i].Click += new System.EventHandler(this.btnFace_Click);
                this.lblFaces[i] = new System.Windows.Forms.Label();
                this.lblFaces[i].Location = new System.Drawing.Point(80, 17 + i * 30);
                this.lblFaces[i].Name = "lblFace" + i;
                this.lblFaces[i].Size = new System.Drawing.Size(200, 18);
                this.lblFaces[i].Text = "(none)";
                this.Controls.Add(this.btnFaces[i]);
                this.Controls.Add(this.lblFaces[i]);
            }
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(124, 200);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 26);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(205, 200);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 26);
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(292, 238);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BoxMatCapFile";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Cube Matcap Images";
            this.ResumeLayout(false);
        }
    }
}
