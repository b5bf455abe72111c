using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The spline lathe tool as a spline vertex tool, tied to its button and option panel: it lathes
    /// the selected splines as the simple lathe tool does.
    /// </summary>
    public partial class CurveLatheOp : CurveLatheSimpleOp
    {
        public CurveLatheOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxLathe, modelDesigner.mainForm.vertexModControl.curveLatheCtrl)
        {
        }
    }
}
