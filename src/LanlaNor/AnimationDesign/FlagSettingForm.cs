using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Settings of a flag (cloth) wind key: world or local wind direction, optional random
    /// direction and its range, and the wind and turbulence strengths. Update shows a key;
    /// CreateKey is done by the owning operation's form.
    /// </summary>
    public partial class FlagSettingForm : FrontOperationForm
    {
        /// <summary>Set when a strength bar changed while it had focus.</summary>
        protected bool tbrValueChanged = false;
        private bool updating = false;

        public FlagSettingForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            foreach (TrackBar trbr in new TrackBar[] { this.trbrWindStrength, this.trbrTurbulenceStrength })
            {
                trbr.GotFocus += new EventHandler(this.OnTrackBar_GotFocus);
                trbr.LostFocus += new EventHandler(this.OnTrackBar_LostFocus);
                trbr.ValueChanged += new EventHandler(this.trbr_ValueChanged);
            }
            this.cbxRandomDirection.CheckedChanged += new EventHandler(this.cbxRandomDirection_CheckedChanged);
            this.cbxRandomDirection_CheckedChanged(null, null);
        }

        /// <summary>
        /// Shows the settings of a key without creating one.
        /// </summary>
        public void Update(FlagCharacter.ClothActionStep step)
        {
            if (step == null)
            {
                return;
            }
            this.updating = true;
            this.rdbLocaleDirection.Checked = step.isLocalWind;
            this.rdbWorldDirection.Checked = !step.isLocalWind;
            this.cbxRandomDirection.Checked = step.randomDirection;
            this.rdbAround.Checked = step.randomAround;
            this.rdbHorizontalOnly.Checked = step.randomHorizontalOnly;
            this.rdbHorizontalAndUpward.Checked = step.randomHorizontalAndUpward;
            this.rdbHorizontalAndDownward.Checked = step.randomHorizontalAndDownward;
            this.rdbAllDirection.Checked = step.randomAllDirection;
            this.cbxRandomDirectionLocal.Checked = step.randomAroundLocal;
            SetTrackBar(this.trbrWindStrength, step.windStrength);
            SetTrackBar(this.trbrTurbulenceStrength, step.turbulenceStrength);
            this.updating = false;
        }

        private static void SetTrackBar(TrackBar trbr, float ratio)
        {
            trbr.Value = Math.Max(trbr.Minimum, Math.Min(trbr.Maximum, (int)(ratio * trbr.Maximum + 0.5f)));
        }

        public virtual void CreateKey(bool setUndoRedoRecord)
        {
        }

        protected virtual void OnTrackBar_GotFocus(object sender, System.EventArgs e)
        {
            this.tbrValueChanged = false;
        }

        /// <summary>
        /// A strength edited with the bar makes a key once the bar loses focus.
        /// </summary>
        protected virtual void OnTrackBar_LostFocus(object sender, System.EventArgs e)
        {
            if (this.tbrValueChanged)
            {
                this.CreateKey(false);
            }
        }

        private void trbr_ValueChanged(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                this.tbrValueChanged = true;
            }
        }

        private void cbxRandomDirection_CheckedChanged(object sender, EventArgs e)
        {
            this.gbxRandom.Enabled = this.cbxRandomDirection.Checked;
        }
    }
}
