namespace LanlaNor.AnimationDesign
{
    /// <summary>Option panel of the spline lathe tool: the simple lathe tool's panel.</summary>
    public class CurveLatheCtrl : CurveLatheSimpleCtrl
    {
        public CurveLatheCtrl(AnimationDesignForm mainForm, VertexModControl parent)
            : base(mainForm, parent)
        {
        }
    }
}
