/*
 * Builds the soft selection panel in two layers of WinForms controls. The base control creates
 * three crossing check boxes stacked 22 pixels apart from y = 80, with only the shells box
 * checked. The derived constructor runs after the base one. It adds the enable box, the surface
 * and spherical radio buttons, the falloff curve panel, the falloff number box and a two-panel
 * weight bar, then grows the panel to 284 pixels high. Clicking a radio button forwards to the
 * main form's soft selection menu items, while the Set methods change the radio buttons directly.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The soft selection options of modeling: how far the falloff may spread across shells,
    /// objects and meshes. The selection code reads these; SoftSelectionControl adds the rest of
    /// the panel.
    /// </summary>
    public class ModelingSoftSelectionControl : UserControl
    {
        /// <summary>
        /// Public fields; the constructor below creates, places and adds all three boxes.
        /// </summary>
        public CheckBox cbxAllowCrossingShells;
        public CheckBox cbxAllowCrossingObjects;
        public CheckBox cbxAllowCrossingMeshes;

        public ModelingSoftSelectionControl()
        {
            this.cbxAllowCrossingShells = new CheckBox();
            this.cbxAllowCrossingObjects = new CheckBox();
            this.cbxAllowCrossingMeshes = new CheckBox();
            this.SuspendLayout();
            // The two arrays pair each box with its caption by index, so boxes[i] gets texts[i];
            // both must keep the same length and order.
            CheckBox[] boxes = new CheckBox[] { this.cbxAllowCrossingShells, this.cbxAllowCrossingObjects, this.cbxAllowCrossingMeshes };
            string[] texts = new string[] { "Cross shells", "Cross objects", "Cross meshes" };
            for (int i = 0; i < boxes.Length; i++)
            {
                // Rows sit 22 pixels apart: shells at y = 80, objects at 102 and meshes at 124,
                // each 20 high.
                boxes[i].Location = new System.Drawing.Point(8, 80 + i * 22);
                // Control names come from the index, giving cbxAllowCrossing0 to
                // cbxAllowCrossing2, not the field names.
                boxes[i].Name = "cbxAllowCrossing" + i;
                boxes[i].Size = new System.Drawing.Size(176, 20);
                // Tab order 10, 11 and 12 follows the rows from top to bottom.
                boxes[i].TabIndex = 10 + i;
                boxes[i].Text = texts[i];
                this.Controls.Add(boxes[i]);
            }
            // Only crossing shells starts on; objects and meshes start off.
            this.cbxAllowCrossingShells.Checked = true;
            // A height of 150 leaves room below the last row, which ends at 124 + 20; the derived
            // control replaces this size.
            this.Size = new System.Drawing.Size(192, 150);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// The soft selection panel of the designer: soft selection on or off and its falloff style,
    /// over the surface or spherical in space.
    /// </summary>
    public class SoftSelectionControl : ModelingSoftSelectionControl
    {
        public CheckBox cbxVertexSoftSelectionEnable;
        /// <summary>The falloff curve the designer's soft selection clerk draws and edits, and its falloff distance with its weight bar.</summary>
        public Panel panelCurve;
        public NumericUpDown nudFallOut;
        public Panel panelWeightParent_FallOut;
        public Panel panelWeightChild_FallOut;
        /// <summary>
        /// Both radio buttons have this control as parent, so checking one unchecks the other;
        /// SurfaceSoftSelectionStyle reads only the surface button.
        /// </summary>
        private RadioButton rdbSurface;
        private RadioButton rdbSpherical;
        /// <summary>
        /// Used by the click forwarding and by the focus registration at the end of the
        /// constructor.
        /// </summary>
        private AnimationDesignForm mainForm;

        /// <summary>
        /// The base constructor has already run here, so the crossing boxes exist and sit between
        /// the spherical button at y = 54 and the curve panel at y = 150.
        /// </summary>
        public SoftSelectionControl(AnimationDesignForm mainForm)
        {
            this.mainForm = mainForm;
            this.cbxVertexSoftSelectionEnable = new CheckBox();
            this.rdbSurface = new RadioButton();
            this.rdbSpherical = new RadioButton();
            this.SuspendLayout();
            this.cbxVertexSoftSelectionEnable.Location = new System.Drawing.Point(8, 8);
            this.cbxVertexSoftSelectionEnable.Name = "cbxVertexSoftSelectionEnable";
            this.cbxVertexSoftSelectionEnable.Size = new System.Drawing.Size(176, 20);
            this.cbxVertexSoftSelectionEnable.Text = "Soft selection";
            this.rdbSurface.Location = new System.Drawing.Point(8, 32);
            this.rdbSurface.Name = "rdbSurface";
            this.rdbSurface.Size = new System.Drawing.Size(176, 20);
            this.rdbSurface.Text = "Over surface";
            // Spherical is the starting style, so SurfaceSoftSelectionStyle is false until surface
            // is checked.
            this.rdbSpherical.Checked = true;
            this.rdbSpherical.Location = new System.Drawing.Point(8, 54);
            this.rdbSpherical.Name = "rdbSpherical";
            this.rdbSpherical.Size = new System.Drawing.Size(176, 20);
            this.rdbSpherical.Text = "Spherical";
            // the panel's style goes the Selection menu's way, which weights the selection again
            this.rdbSurface.Click += delegate { this.mainForm.mnuSoftSelectionSurface.PerformClick(); };
            this.rdbSpherical.Click += delegate { this.mainForm.mnuSoftSelectionSpherical.PerformClick(); };
            this.panelCurve = new Panel();
            this.panelCurve.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelCurve.Location = new System.Drawing.Point(8, 150);
            this.panelCurve.Name = "panelCurve";
            this.panelCurve.Size = new System.Drawing.Size(176, 88);
            this.nudFallOut = new NumericUpDown();
            // Two decimals, from the default minimum of 0 up to 100000, starting at 1.
            this.nudFallOut.DecimalPlaces = 2;
            this.nudFallOut.Location = new System.Drawing.Point(8, 244);
            this.nudFallOut.Maximum = 100000;
            this.nudFallOut.Name = "nudFallOut";
            this.nudFallOut.Size = new System.Drawing.Size(176, 20);
            this.nudFallOut.Value = 1;
            this.panelWeightParent_FallOut = new Panel();
            this.panelWeightChild_FallOut = new Panel();
            this.panelWeightParent_FallOut.BackColor = System.Drawing.Color.DarkSlateGray;
            this.panelWeightParent_FallOut.Controls.Add(this.panelWeightChild_FallOut);
            this.panelWeightParent_FallOut.Location = new System.Drawing.Point(8, 266);
            this.panelWeightParent_FallOut.Name = "panelWeightParent_FallOut";
            this.panelWeightParent_FallOut.Size = new System.Drawing.Size(176, 10);
            this.panelWeightChild_FallOut.BackColor = System.Drawing.Color.Gray;
            this.panelWeightChild_FallOut.Location = new System.Drawing.Point(0, 0);
            this.panelWeightChild_FallOut.Name = "panelWeightChild_FallOut";
            // The fill starts at width 0 inside its 176-wide parent, so at first the bar shows
            // only the dark parent.
            this.panelWeightChild_FallOut.Size = new System.Drawing.Size(0, 10);
            this.Controls.Add(this.cbxVertexSoftSelectionEnable);
            this.Controls.Add(this.rdbSurface);
            this.Controls.Add(this.rdbSpherical);
            this.Controls.Add(this.panelCurve);
            this.Controls.Add(this.nudFallOut);
            this.Controls.Add(this.panelWeightParent_FallOut);
            // Replaces the base size of 192 by 150 so that the curve, the number box and the bar
            // ending at y = 276 all fit.
            this.Size = new System.Drawing.Size(192, 284);
            this.Name = "SoftSelectionControl";
            this.ResumeLayout(false);
            // Runs after ResumeLayout, so the main form receives the panel with all its children
            // already added.
            this.mainForm.SetShiftFocusControl(this);
        }

        /// <summary>True when the falloff follows the surface rather than a sphere.</summary>
        public bool SurfaceSoftSelectionStyle
        {
            get { return this.rdbSurface.Checked; }
        }

        /// <summary>
        /// Setting Checked in code raises CheckedChanged but not Click, so this does not go back
        /// through the Selection menu the way a user click does.
        /// </summary>
        public void SetSurfaceStyleSoftSelection()
        {
            this.rdbSurface.Checked = true;
        }

        /// <summary>
        /// Checking spherical clears the surface button, which turns SurfaceSoftSelectionStyle
        /// false; as above, no Click is raised.
        /// </summary>
        public void SetSphericalStyleSoftSelection()
        {
            this.rdbSpherical.Checked = true;
        }
    }
}
