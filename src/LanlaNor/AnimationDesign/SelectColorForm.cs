/*
 * Builds a small colour picker. The constructor turns each preset into a clickable swatch in a row
 * above the preview label. Clicking a swatch or choosing in the full colour dialog updates color
 * and the preview together, and double-clicking a swatch also accepts the form at once. Since
 * color changes with every pick, even one followed by Cancel, callers should read it only after
 * OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Picks a colour from a row of preset swatches or from the full colour dialog. The picked
    /// colour is in color after OK; it starts as the colour passed in.
    /// </summary>
    public partial class SelectColorForm : FrontOperationForm
    {
        public Color color;
        private int[] customColors;

        /// <param name="customColors">Preset colours as Win32 COLORREF values (0x00BBGGRR).</param>
        public SelectColorForm(Color initialColor, int[] customColors, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.color = initialColor;
            // A null preset list becomes an empty array, so the swatch loop and the dialog's
            // CustomColors still get an array.
            this.customColors = customColors ?? new int[0];
            this.lblPreview.BackColor = initialColor;
            for (int i = 0; i < this.customColors.Length; i++)
            {
                int c = this.customColors[i];
                Label swatch = new Label();
                swatch.BorderStyle = BorderStyle.FixedSingle;
                // COLORREF keeps red in the low byte, so 0x00102030 gives R 0x30, G 0x20, B 0x10,
                // with full alpha.
                swatch.BackColor = Color.FromArgb(c & 0xFF, (c >> 8) & 0xFF, (c >> 16) & 0xFF);
                // Swatches are 24 px wide and 28 px apart, so the fourth (i = 3) starts at x = 96.
                swatch.Location = new Point(12 + i * 28, 12);
                swatch.Size = new Size(24, 24);
                swatch.Click += new EventHandler(swatch_Click);
                swatch.DoubleClick += new EventHandler(swatch_DoubleClick);
                this.Controls.Add(swatch);
            }
        }

        private void swatch_Click(object sender, EventArgs e)
        {
            this.color = ((Label)sender).BackColor;
            this.lblPreview.BackColor = this.color;
        }

        private void swatch_DoubleClick(object sender, EventArgs e)
        {
            // Reuses the click handler so color is set before the form closes with OK.
            this.swatch_Click(sender, e);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnMore_Click(object sender, EventArgs e)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.FullOpen = true;
                dialog.Color = this.color;
                dialog.CustomColors = this.customColors;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Cancel in the dialog leaves color and the preview unchanged.
                    this.color = dialog.Color;
                    this.lblPreview.BackColor = this.color;
                }
            }
        }
    }
}
