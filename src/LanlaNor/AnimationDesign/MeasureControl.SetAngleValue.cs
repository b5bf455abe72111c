using System;

namespace LanlaNor.AnimationDesign
{
    public partial class MeasureControl
    {
        /// <summary>
        /// Shows the angle given as text (degrees); an empty string clears the value, as when the
        /// measured points give no surface angle.
        /// </summary>
        public void SetAngleValue_General(string angle)
        {
            if (string.IsNullOrEmpty(angle))
            {
                this.lblAngle.Text = "Angle: ";
                return;
            }
            this.SetAngleValue_General(float.Parse(angle));
        }
    }
}
