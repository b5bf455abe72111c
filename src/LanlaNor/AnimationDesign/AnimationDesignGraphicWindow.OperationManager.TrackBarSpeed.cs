using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            // The speed track bar's value at speed 1 (its designer default, shown as "1.000").
            private const int TrackBarSpeedValueAtStandardSpeed = 61;

            /// <summary>Sets the speed track bar to the speed that secondsPerScale gives, kept within the bar's range.</summary>
            public void SetTrackBarSpeedValue(float secondsPerScale)
            {
                TrackBar bar = ((AnimationDesignForm)this.graphicWindow.mainForm).TrackBarSpeed;
                int value = (int)Math.Round(TrackBarSpeedValueAtStandardSpeed * GetAnimationSpeedIndicationFromSecondsPerTimeScale(secondsPerScale));
                bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, value));
            }

            /// <summary>Puts the speed track bar back to the standard speed.</summary>
            public void ReSetTrackBarSpeedValue()
            {
                SetTrackBarSpeedValue(standardSecondsPerTimeScale);
            }
        }
    }
}
