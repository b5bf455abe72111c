/*
 * Holds the snapshot options as static fields and lets a dialog edit seven of them. The
 * constructor copies the static values into the check boxes, and only OK copies them back, so
 * closing any other way leaves the statics as they were. Whenever the form closes, for any reason,
 * its location and size are saved in a shared CustomSettings object, and the location is used
 * again at the next opening.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Options of the screen snapshot. The options are static so the renderer and the preference
    /// file read and write them whether or not the form is open; the form shows and edits them.
    /// </summary>
    public partial class SnapShotForm : FrontOperationForm
    {
        /// <summary>
        /// Window placement and the file names used last, kept between openings.
        /// </summary>
        public class CustomSettings
        {
            public Point location = new Point(100, 100);
            public Size size = new Size(360, 420);
            public string FileNameUsedPrev = string.Empty;
            public string FileNameUsedPrevFull = string.Empty;
        }
        /// <summary>
        /// Stays null until the first SnapShotForm is constructed; that constructor creates it
        /// once, and every later form reuses the same object, so placement carries over between
        /// openings.
        /// </summary>
        public static CustomSettings customSettings = null;

        public static bool isFullEdgeOptionUI = false;
        public static bool isFullAOOptionUI = false;
        public static bool isFullNormalMapOptionUI = false;
        public static bool isFullShadowOptionUI = false;
        public static bool isHelpInfoVisible = true;
        public static bool keepSceneObjectsOnly = false;
        public static bool transparentBackground = false;
        /// <summary>
        /// The background actually made transparent in the last shot (only when the image format
        /// can hold alpha).
        /// </summary>
        public static bool transparentBackgroundUsed = false;
        public static bool showBackgroundImg = true;
        public static bool showEdges = false;
        public static bool normalEdges = true;
        public static bool showHardEdges = false;
        public static bool openFolderAfterSaveToFile = false;
        public static bool eightBit = true;
        public static int ImageSize = 0;
        public static int saveToSize = 0;
        // Ambient occlusion
        public static bool AOEnabled = false;
        public static bool ShowRawAO = false;
        public static bool ShowNormalMap = false;
        public static bool ShowNormalMapWorld = false;
        public static int xi = 8;
        public static int yi = 8;
        public static int zi = 8;
        public static float g_sample_rad = 1.0f;
        public static float g_intensity = 1.0f;
        public static float g_scale = 1.0f;
        public static float g_bias = 0.0f;
        // Shadow
        public static bool ShadowEnabled = false;
        public static bool ShowShadowMap = false;
        public static bool ShadowAcceptorOnly = false;
        public static float ShadowStrength1 = 0.5f;
        public static float ShadowStrength2 = 0.5f;
        public static float ShadowStrength3 = 0.5f;

        public SnapShotForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            if (customSettings == null)
            {
                customSettings = new CustomSettings();
            }
            // Manual start position is needed for the Location set next to take effect; otherwise
            // Windows Forms picks the window's position itself.
            this.StartPosition = FormStartPosition.Manual;
            this.Location = customSettings.location;

            // The designer leaves every box unchecked, so these copies make the form open showing
            // the current static settings.
            this.cbxKeepSceneObjectsOnly.Checked = keepSceneObjectsOnly;
            this.cbxTransparentBackground.Checked = transparentBackground;
            this.cbxShowBackgroundImg.Checked = showBackgroundImg;
            this.cbxShowEdges.Checked = showEdges;
            this.cbxAOEnabled.Checked = AOEnabled;
            this.cbxShadowEnabled.Checked = ShadowEnabled;
            this.cbxOpenFolderAfterSave.Checked = openFolderAfterSaveToFile;
            // The handler runs on every close, after OK, Cancel or the window's close box alike.
            this.FormClosed += new FormClosedEventHandler(SnapShotForm_FormClosed);
        }

        protected virtual void btnOK_Click(object sender, EventArgs e)
        {
            // Only these seven statics are written back; the edge, AO, normal map and shadow
            // details above are not changed by this form.
            keepSceneObjectsOnly = this.cbxKeepSceneObjectsOnly.Checked;
            transparentBackground = this.cbxTransparentBackground.Checked;
            showBackgroundImg = this.cbxShowBackgroundImg.Checked;
            showEdges = this.cbxShowEdges.Checked;
            AOEnabled = this.cbxAOEnabled.Checked;
            ShadowEnabled = this.cbxShadowEnabled.Checked;
            openFolderAfterSaveToFile = this.cbxOpenFolderAfterSave.Checked;
            // DialogResult is set before Close so a caller of ShowDialog sees OK; Cancel reaches
            // the caller through btnCancel's own DialogResult.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void SnapShotForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saved even when the edits were discarded, because this runs however the form was
            // closed.
            customSettings.location = this.Location;
            customSettings.size = this.Size;
        }
    }
}
