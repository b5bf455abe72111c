/*
 * Reads vertex color paint options from the form's radio buttons, check boxes and numeric boxes
 * and exposes them to subclasses through read-only properties. A static CustSetting carries the
 * last saved choices from one form instance to the next. The constructor copies those choices into
 * the controls, and SaveCustSetting writes the controls back into it. The apply, new-seed, accept
 * and cancel handlers are empty virtual methods for subclasses to fill in. Two shared handlers
 * turn the noise group and the threshold group on or off as the related radio buttons change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace LanlaNor.AnimationDesign
{
    public partial class VertexColorControlForm : FrontFloatOperationForm
    {
        public enum EdgeStyle
        {
            normal = 0,
            thin = 1,
            thick = 2,
            hard = 3
        }

        /// <summary>
        /// Checks thin, thick and hard in turn and falls back to normal when none of them is
        /// checked.
        /// </summary>
        protected EdgeStyle edgeStyle
        {
            get
            {
                if (rdbThinEdge.Checked) return EdgeStyle.thin;
                else if (rdbThickEdge.Checked) return EdgeStyle.thick;
                else if (rdbHardEdge.Checked) return EdgeStyle.hard;
                else return EdgeStyle.normal;
            }
        }

        protected bool useNoise
        {
            get
            {
                return rdbNoisePaint.Checked;
            }
        }

        protected float noiseModifier
        {
            get
            {
                return (float)nudFrequency.Value;
            }
        }

        protected float threshold
        {
            get
            {
                return (float)nudThreshold.Value;
            }
        }

        protected int iteration
        {
            get
            {
                return (int)nudIteration.Value;
            }
        }

        protected bool includeConnerFactor
        {
            get
            {
                return cbxIncludeConnerFactor.Checked;
            }
        }

        protected bool useVertexOriginalColor
        {
            get
            {
                return cbxUseOriginalVertexColor.Checked;
            }
        }

        /// <summary>
        /// True for both Brightened and Darkened; reverseBrightnessControl then tells them apart,
        /// true only for Darkened.
        /// </summary>
        protected bool controlBrightness
        {
            get
            {
                return !rdbBriteNone.Checked;
            }
        }


        protected bool reverseBrightnessControl
        {
            get
            {
                return rdbBriteDarken.Checked;
            }
        }

        protected bool paintUponPreviousNoise
        {
            get { return cbxPaintUponPreviousNoise.Checked; }
        }

        /// <summary>
        /// Shared by every instance and null until the first form is built, when the constructor
        /// creates it with the defaults below.
        /// </summary>
        static CustSetting custSetting;

        class CustSetting
        {
            public EdgeStyle edgeStyle;
            public bool useNoise = true;
            public bool useVertexOriginalColor;
            public bool controlBrightness;
            public bool reverseBrightnessControl;
            /// <summary>
            /// These defaults replace the designer's starting values on first construction, so the
            /// threshold box shows 0.5 rather than the designer's 0.3.
            /// </summary>
            public float noiseModifier = 0.03f;
            public float threshold = 0.5f;
            public int iteration = 1;
            public bool paintUponPreviousNoise;
        }

        public VertexColorControlForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();

            this.Icon = AbstractGraphicWindow.FormIcon;

            // Setting Checked on a radio button raises CheckedChanged when its state actually
            // changes, so the enable handlers below run as the saved choices are restored.
            if (custSetting == null) custSetting = new CustSetting();
            switch (custSetting.edgeStyle)
            {
                case EdgeStyle.normal:
                    rdbNormalEdge.Checked = true;
                    break;
                case EdgeStyle.thin:
                    rdbThinEdge.Checked = true;
                    break;
                case EdgeStyle.thick:
                    rdbThickEdge.Checked = true;
                    break;
                case EdgeStyle.hard:
                    rdbHardEdge.Checked = true;
                    break;
            }
            if (custSetting.useNoise) rdbNoisePaint.Checked = true;
            else rdbFullPaint.Checked = true;
            cbxUseOriginalVertexColor.Checked = custSetting.useVertexOriginalColor;
            if (!custSetting.controlBrightness) rdbBriteNone.Checked = true;
            else if (custSetting.reverseBrightnessControl) rdbBriteDarken.Checked = true;
            else rdbBriteBrighten.Checked = true;
            cbxPaintUponPreviousNoise.Checked = custSetting.paintUponPreviousNoise;
            My3DUtil.SetNudControlValue(custSetting.noiseModifier, nudFrequency);
            My3DUtil.SetNudControlValue(custSetting.threshold, nudThreshold);
            My3DUtil.SetNudControlValue(custSetting.iteration, nudIteration);

            CheckBoxTwin.Create(new Control[]
                {
                    btnAccept, btnApply, btnApplyNewSeed, btnCancel
                });

            base.ScaleUI_Core();
        }

        /// <summary>
        /// Left empty; the constructor calls base.ScaleUI_Core directly instead.
        /// </summary>
        protected override void ScaleUI()
        {
        }



        /// <summary>
        /// Empty; a subclass overrides it to repaint with a fresh noise seed.
        /// </summary>
        protected virtual void btnApplyNewSeed_Click(object sender, EventArgs e)
        {

        }

        private void rdbFullPaint_CheckedChanged(object sender, EventArgs e)
        {
            // Both paint radio buttons share this handler. The chained assignment gives both
            // targets the same value, so full paint disables the noise group and the new-seed
            // button together.
            btnApplyNewSeed.Enabled = gbxNoise.Enabled = rdbNoisePaint.Checked;
        }

        private void rdbHardEdge_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by all four edge radio buttons, so the threshold box can be edited only while
            // Hard Edge is checked.
            gbxThreshold.Enabled = rdbHardEdge.Checked;
        }

        protected virtual void btnApply_Click(object sender, EventArgs e)
        {

        }

        protected virtual void btnAccept_Click(object sender, EventArgs e)
        {

        }

        protected virtual void btnCancel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds a new CustSetting instead of changing the old one. The next form's constructor
        /// restores from it, so these choices carry over only when this method is called.
        /// </summary>
        protected void SaveCustSetting()
        {
            custSetting = new CustSetting();
            custSetting.edgeStyle = this.edgeStyle;
            custSetting.useNoise = this.useNoise;
            custSetting.noiseModifier = this.noiseModifier;
            custSetting.threshold = this.threshold;
            custSetting.iteration = this.iteration;
            custSetting.useVertexOriginalColor = this.useVertexOriginalColor;
            custSetting.controlBrightness = this.controlBrightness;
            custSetting.reverseBrightnessControl = this.reverseBrightnessControl;
            custSetting.paintUponPreviousNoise = this.paintUponPreviousNoise;
        }
    }
}
