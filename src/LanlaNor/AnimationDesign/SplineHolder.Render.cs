namespace LanlaNor.AnimationDesign
{
    public partial class SplineHolder
    {
        /// <summary>Draws the spline the point was picked on; a selected holder draws it highlighted.</summary>
        public void Render()
        {
            Curve curve = (Curve)this.curveCharacter.curves[this.curveIndex];
            curve.DrawCurve(this.curveCharacter, curve, true, this.Selected ? 255 : 128);
        }
    }
}
