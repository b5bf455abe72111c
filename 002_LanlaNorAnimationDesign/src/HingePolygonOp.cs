using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>The polygon hinge tool, tied to its button and option panel.</summary>
    public class HingePolygonOp : BaseModelingOperation
    {
        public HingePolygonOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.polygonModControl.cbxHinge, modelDesigner.mainForm.polygonModControl.hingeOperationCtrl)
        {
            gbxSettings = modelDesigner.mainForm.polygonModControl.hingeOperationCtrl.gbxParam;
        }
    }
}
