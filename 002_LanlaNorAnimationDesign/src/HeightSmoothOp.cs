using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>The vertex height tool, tied to its button and option panel (the panel takes no options).</summary>
    public class HeightSmoothOp : BaseModelingOperation
    {
        public HeightSmoothOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxHTSmooth, modelDesigner.mainForm.vertexModControl.heightSmoothCtrl)
        {
            gbxSettings = modelDesigner.mainForm.vertexModControl.heightSmoothCtrl.gbxMain;
        }
    }
}
