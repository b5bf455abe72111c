using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>The mesh shell tool, tied to its button and option panel.</summary>
    public class ComponentShellOp : BaseModelingOperation
    {
        public ComponentShellOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.componentModControl.cbxShell, modelDesigner.mainForm.componentModControl.componentShellCtrl)
        {
            gbxSettings = modelDesigner.mainForm.componentModControl.componentShellCtrl.gbxMain;
        }
    }
}
