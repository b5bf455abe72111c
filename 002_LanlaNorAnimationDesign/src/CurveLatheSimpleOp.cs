using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>The simple spline lathe tool, tied to its button and option panel.</summary>
    public class CurveLatheSimpleOp : BaseModelingOperation
    {
        public CurveLatheSimpleOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxLatheSimple, modelDesigner.mainForm.vertexModControl.curveLatheSimpleCtrl)
        {
            gbxSettings = modelDesigner.mainForm.vertexModControl.curveLatheSimpleCtrl.gbxMain;
        }
    }
}
