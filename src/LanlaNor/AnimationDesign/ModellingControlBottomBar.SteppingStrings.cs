using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModellingControlBottomBar
    {
        /// <summary>Whether face snapping is switched on in the bar.</summary>
        public bool SnapToFace2
        {
            get { return this.cbxSnapToFace.Checked; }
        }

        /// <summary>The note shown in the viewport when the move step follows the grid interval ("" otherwise).</summary>
        public string UsingGridIntervalForSteppingString
        {
            get { return this.UsingGridIntervalForStepping ? "(Grid Interval)" : string.Empty; }
        }

        /// <summary>The move, angle and scale steps as viewport text lines.</summary>
        public ArrayList SteppingStrings
        {
            get
            {
                ArrayList list = new ArrayList();
                list.Add("Move: " + this.MoveStepValueSet.ToString());
                list.Add("Angle: " + this.AngleSnapValueSet);
                list.Add("Scale: " + this.ScaleStepValueSet.ToString());
                return list;
            }
        }

        /// <summary>The stepping lines on one line.</summary>
        public string SteppingString
        {
            get { return string.Join("  ", (string[])this.SteppingStrings.ToArray(typeof(string))); }
        }
    }
}
