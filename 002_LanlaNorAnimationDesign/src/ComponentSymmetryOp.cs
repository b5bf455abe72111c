using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>The mesh mirror tool, tied to its button and option panel (the panel takes no options).</summary>
    public class ComponentSymmetryOp : BaseModelingOperation
    {
        public ComponentSymmetryOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.componentModControl.cbxSymmetry, modelDesigner.mainForm.componentModControl.componentSymmetryCtrl)
        {
            gbxSettings = modelDesigner.mainForm.componentModControl.componentSymmetryCtrl.gbxMain;
        }
    }
}
