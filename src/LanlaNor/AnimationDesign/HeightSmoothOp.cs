using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>The vertex height tool: the panel's button smooths the heights of the selected vertices, one undo step a press.</summary>
    public class HeightSmoothOp : BaseModelingOperation
    {
        public HeightSmoothOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxHTSmooth, modelDesigner.mainForm.vertexModControl.heightSmoothCtrl)
        {
            gbxSettings = modelDesigner.mainForm.vertexModControl.heightSmoothCtrl.gbxMain;
            modelDesigner.mainForm.vertexModControl.heightSmoothCtrl.btnSmooth.Click += delegate { this.modelDesigner.HeightSmoothSelection(); };
        }
    }
}
