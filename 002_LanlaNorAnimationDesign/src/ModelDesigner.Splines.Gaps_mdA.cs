using System;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region spline vertex buttons

        /// <summary>Opens each closed curve at its first selected point.</summary>
        public void cbxDiscloseCurve_Click(object sender, EventArgs e)
        {
            EditSplineCurves("Disclose spline", delegate (CurveCharacter cc, int ci, Curve curve)
            {
                if (!curve.isEnclosed) return false;
                for (int i = 0; i < curve.points.Count; i++)
                {
                    if (((CubicPoint)curve.points[i]).selected)
                    {
                        return CurveCharacter.OpenCurveAt(cc, ci, i);
                    }
                }
                return false;
            });
        }

        // The spline vertex panel's buttons.
        public void cbxNaturalize_Click(object sender, EventArgs e) { NaturalizeSplineSelectedPoints(); }
        public void cbxNaturalizeAll_Click(object sender, EventArgs e) { NaturalizeSplineWhole(); }
        public void cbxZeroInTagent_Click(object sender, EventArgs e) { ZeroInTagent(); }
        public void cbxZeroOutTagent_Click(object sender, EventArgs e) { ZeroOutTagent(); }
        public void cbxReverseOrder_Click(object sender, EventArgs e) { ReverseCurveOrder(); }
        public void cbxDeleteCurvePoints_Click(object sender, EventArgs e) { RemoveCurvePointInternal(false); }

        #endregion
    }
}
