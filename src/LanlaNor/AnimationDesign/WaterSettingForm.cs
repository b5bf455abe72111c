/*
 * Keeps the drops of one water key as fractions of the design square and draws them scaled to the
 * panel's current client size. Update fills the list from a key step, and mouse clicks on the
 * panel add or remove drops. Every change invalidates the panel so that Paint redraws from the
 * dropings list. The Random check box switches the max-drop count and max-weight controls on and
 * off.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Settings of a water key: the drops placed by hand on the design square (left click adds a
    /// drop with the current weight, right click removes the nearest one), or random drops up to a
    /// maximum count and weight. Update shows a key; CreateKey is done by the owning operation's
    /// form.
    /// </summary>
    public partial class WaterSettingForm : FrontOperationForm
    {
        /// <summary>
        /// A drop on the design square; AbstractPosition runs from 0 to 1 on both axes.
        /// </summary>
        public class WaterDrop
        {
            public Vector2 AbstractPosition;
            public bool isDropDown = true;
            public float Weight;

            public WaterDrop(Vector2 abstractPosition, bool isDropDown, float weight)
            {
                this.AbstractPosition = abstractPosition;
                this.isDropDown = isDropDown;
                this.Weight = weight;
            }
        }

        /// <summary>The drops placed on the design square, as WaterDrop.</summary>
        protected ArrayList dropings = new ArrayList();

        public WaterSettingForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            for (int i = 1; i <= 20; i++)
            {
                this.cmbxMaxDrops.Items.Add(i.ToString());
            }
            // The items run "1" to "20", so index 4 makes 5 the default maximum drop count.
            this.cmbxMaxDrops.SelectedIndex = 4;
            this.Layout += new LayoutEventHandler(this.WaterSettingForm_Layout);
            this.cbxRandom.CheckedChanged += new EventHandler(this.cbxRandom_CheckedChanged);
            // Called once by hand so that the random controls start disabled, matching the box's
            // designer default of unchecked.
            this.cbxRandom_CheckedChanged(null, null);
        }

        /// <summary>
        /// Shows the drops and random settings of a key.
        /// </summary>
        public void Update(WaterCharacter.WaterActionStep step)
        {
            // Cleared first, so a null step leaves the square empty while the random controls keep
            // their previous values.
            this.dropings.Clear();
            if (step != null)
            {
                this.cbxRandom.Checked = step.randomSet;
                // The count is picked by item text, and a count of zero or less shows as "1".
                this.cmbxMaxDrops.Text = Math.Max(1, step.maxRandomDrops).ToString();
                // The 0..1 weight is scaled to the track bar, rounded and clamped. For example,
                // 0.337 gives 34.2, stored as 34, and 1.2 gives 120.5, cut to the maximum of 100.
                this.trbrRandomWeight.Value = Math.Max(this.trbrRandomWeight.Minimum, Math.Min(this.trbrRandomWeight.Maximum, (int)(step.randomMaxWeight * this.trbrRandomWeight.Maximum + 0.5f)));
                foreach (WaterCharacter.WaterActionStep.WaterDrop drop in step.drops)
                {
                    // New WaterDrop objects are made, so adding or removing drops on the square
                    // leaves step.drops unchanged.
                    this.dropings.Add(new WaterDrop(drop.position, drop.isDropDown, drop.dropWeight));
                }
            }
            this.pnlDesign.Invalidate();
        }

        protected virtual void CreateKey(bool setUndoRedoRecord)
        {
        }

        /// <summary>
        /// Paint scales positions by the panel size, so the square is redrawn on each layout pass.
        /// </summary>
        protected virtual void WaterSettingForm_Layout(object sender, LayoutEventArgs e)
        {
            this.pnlDesign.Invalidate();
        }

        private void cbxRandom_CheckedChanged(object sender, EventArgs e)
        {
            this.cmbxMaxDrops.Enabled = this.cbxRandom.Checked;
            this.trbrRandomWeight.Enabled = this.cbxRandom.Checked;
        }

        private void pnlDesign_MouseDown(object sender, MouseEventArgs e)
        {
            // Converts the click from pixels to 0..1. On a 200-pixel-wide client area, x = 50
            // gives 0.25. Math.Max(1, ...) avoids dividing by zero on a collapsed panel.
            Vector2 p = new Vector2((float)e.X / Math.Max(1, this.pnlDesign.ClientSize.Width), (float)e.Y / Math.Max(1, this.pnlDesign.ClientSize.Height));
            if (e.Button == MouseButtons.Left)
            {
                // The weight is the track bar's share of its maximum (the designer default of
                // 50/100 gives 0.5). Clicked drops are always marked as dropped down.
                this.dropings.Add(new WaterDrop(p, true, (float)this.trbrDropWeight.Value / this.trbrDropWeight.Maximum));
            }
            else if (e.Button == MouseButtons.Right && this.dropings.Count > 0)
            {
                WaterDrop nearest = null;
                // Squared distances keep the same order as real distances, so no square root is
                // needed. Because the test is strict, a tie keeps the drop found first.
                float best = float.MaxValue;
                foreach (WaterDrop drop in this.dropings)
                {
                    Vector2 d = drop.AbstractPosition - p;
                    float dist = d.X * d.X + d.Y * d.Y;
                    if (dist < best)
                    {
                        best = dist;
                        nearest = drop;
                    }
                }
                // Count > 0 was checked above, so a nearest drop has always been found by this
                // point.
                this.dropings.Remove(nearest);
            }
            this.pnlDesign.Invalidate();
        }

        private void pnlDesign_Paint(object sender, PaintEventArgs e)
        {
            int w = this.pnlDesign.ClientSize.Width;
            int h = this.pnlDesign.ClientSize.Height;
            foreach (WaterDrop drop in this.dropings)
            {
                // The radius grows from 3 to 9 pixels as the weight goes from 0 to 1. For example,
                // a weight of 0.5 gives 3 + 3 = 6, a 12-pixel circle.
                int r = 3 + (int)(drop.Weight * 6);
                int x = (int)(drop.AbstractPosition.X * w);
                int y = (int)(drop.AbstractPosition.Y * h);
                // Only drops loaded from a key can have isDropDown false; those are drawn in the
                // lighter blue.
                e.Graphics.FillEllipse(drop.isDropDown ? Brushes.RoyalBlue : Brushes.LightBlue, x - r, y - r, 2 * r, 2 * r);
            }
        }
    }
}
