using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>The smoothing group tool as a polygon tool, tied to its button and option panel.</summary>
    public partial class SmoothGroupOp : BaseModelingOperation
    {
        public SmoothGroupOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.polygonModControl.cbxSmoothGroup, modelDesigner.mainForm.polygonModControl.smoothGroupCtrl)
        {
            gbxSettings = modelDesigner.mainForm.polygonModControl.smoothGroupCtrl.gbxMain;
        }
    }
}
