using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the simplify tool: the share of vertices to keep, border thickness, even
    /// spacing, and whether only the selection is simplified; Generate runs it and Select Border
    /// picks the border vertices. SimplifyOp reads the values and handles the buttons.
    /// </summary>
    public partial class SimplifyCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private VertexModControl parent;
        public delegate void BtnClick(object sender, EventArgs e);
        public event BtnClick cbxSelectBorderVerticesClick;
        public event BtnClick cbxGenerateClick;

        public SimplifyCtrl(AnimationDesignForm mainForm, VertexModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
            this.cbxGenerate.Click += new EventHandler(this.cbx_Click);
            this.cbxSelectBorderVertices.Click += new EventHandler(this.cbx_Click);
        }

        public float Thickness
        {
            get { return (float)this.nudThickness.Value; }
            set { this.nudThickness.Value = (decimal)Math.Max((float)this.nudThickness.Minimum, Math.Min((float)this.nudThickness.Maximum, value)); }
        }

        public bool EvenSpacing { get { return this.cbxEvenSpacing.Checked; } }
        public bool SelectionOnly { get { return this.cbxSelectionOnly.Checked; } }

        /// <summary>
        /// Outside the vertex, edge and polygon modes (noElementMode) the whole mesh is simplified,
        /// so Selection only is disabled there; Generate and Select Border always stay enabled.
        /// </summary>
        public void UpdateUI(bool noElementMode)
        {
            this.cbxSelectionOnly.Enabled = !noElementMode;
        }

        /// <summary>
        /// The two buttons act as push buttons: each click is passed on and the button pops up.
        /// </summary>
        private void cbx_Click(object sender, EventArgs e)
        {
            ((CheckBox)sender).Checked = false;
            BtnClick handler = sender == this.cbxGenerate ? this.cbxGenerateClick : this.cbxSelectBorderVerticesClick;
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
