using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>The spline lathe tool as a spline vertex tool, tied to its button and option panel.</summary>
    public partial class CurveLatheOp : BaseModelingOperation
    {
        public CurveLatheOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxLathe, modelDesigner.mainForm.vertexModControl.curveLatheCtrl)
        {
            gbxSettings = modelDesigner.mainForm.vertexModControl.curveLatheCtrl.gbxMain;
        }
    }
}
